using UnityEngine;

/// <summary>
/// Lists the races of one career group, the way RaceGroupListHandler lists the groups.
/// </summary>
public class CareerRaceListHandler : MonoBehaviour {

	public ItemList list;
	public GameObject panelPrefab;
	public static CareerRaceListHandler Instance;

	void OnEnable () {
		// The last enabled instance becomes the singleton, as with RaceScreen.
		Instance = this;
	}

	public void Populate(int groupID) {
		// Locked races get a panel too; each panel shows its own lock.
		list.Instantiate (panelPrefab, Race.GroupRaces (groupID));
	}
}

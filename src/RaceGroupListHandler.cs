/*
 * On Start, claims the static Instance if none is set and hands every race group plus the panel
 * prefab to the item list.
 */
using UnityEngine;
using System.Collections;

public class RaceGroupListHandler : MonoBehaviour {

	public ItemList list;
	public GameObject panelPrefab;
	public static RaceGroupListHandler Instance;
	private Hashtable cache = new Hashtable();

	void Start () {

		if (Instance == null) Instance = this;

		Populate ();
	}

	public void Populate() {
		list.Instantiate (panelPrefab, RaceGroup.Groups);
	}
}

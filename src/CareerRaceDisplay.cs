using UnityEngine;

/// <summary>
/// One career race in the group's list: name, opponent, payout and track, locked until the career
/// reaches it.
/// </summary>
public class CareerRaceDisplay : MonoBehaviour, IListItem {

	public Race race;
	public UILabel name, opponent, payout, track;
	public GameObject lockedScreen;

	public void SetData(object dataObject)
	{
		if (dataObject is Race) Populate((Race)dataObject);
	}

	public void IsActive()
	{
	}

	public void Populate(Race race)
	{
		this.race = race;
		name.text = race.name;
		opponent.text = race.opponentName;
		payout.text = race.payout.ToString("$0,0");
		track.text = race.LocationName;
		lockedScreen.SetActive (race.IsLocked);
	}

	public void StartRace ()
	{
		if (race.IsLocked) return;
		GameState.currentRace = race;
		RaceScreen.Instance.StartCareerRace ();
	}
}

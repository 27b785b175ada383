/*
 * Fills one list panel from a RaceGroup, keeping the lock overlay up until career progress reaches
 * the group's first race; GoRacing loads that group's races into the career race list and switches
 * the race screen to them.
 */
using UnityEngine;

public class RaceGroupDisplay : MonoBehaviour, IListItem {

	public RaceGroup raceGroup;
	public UILabel name, description, complete;
	public UITexture background;
	public GameObject lockedScreen;

	public void SetData(object dataObject)
	{
		if (dataObject is RaceGroup) Populate((RaceGroup)dataObject);
	}

	public void IsActive()
	{
	}

	public void Populate(RaceGroup group)
	{
		raceGroup = group;
		name.text = group.name;
		description.text = group.description;
		// For example, with CareerProgress 9 the County group (first race 10) stays locked.
		lockedScreen.SetActive (group.firstRaceID > GameState.CareerProgress);
		background.mainTexture = (Texture)Resources.Load (raceGroup.background);
	}

	public void GoRacing ()
	{
		CareerRaceListHandler.Instance.Populate(raceGroup.groupID);
		RaceScreen.Instance.ShowCareerRaces ();
	}
}

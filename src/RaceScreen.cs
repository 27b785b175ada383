/*
 * Controls the race menu: it switches between named sub-screens and records the player's lane,
 * ghost, tree and location choices in fields. It starts test-and-tune or career races through
 * UIController. Opening the QuickRace sub-screen generates random races and passes them to
 * QuickRacesLoaded subscribers. Opening Multiplayer connects to Photon when needed and resets the
 * multiplayer screen to its main panel.
 */
using UnityEngine;

public class RaceScreen : ScreenController
{

	public delegate void QuickRacesLoadedHandler(Race[] races);
	public event QuickRacesLoadedHandler QuickRacesLoaded;
	public static RaceScreen Instance;
	public GameObject[] screens;
	public UIButton leftLane;
	public UIButton rightLane;
	public UIButton ghostYes;
	public UIButton ghostNo;

	public UIButton fullTree;
	public UIButton proTree;

	public UIButton streetLocation;
	public UIButton stripLocation;

	public bool ghostOn = true;

	public Transform joinArea;
	public GameObject raceLine;
	private GameObject[] raceLines = new GameObject[5];
	public MultiplayerScreen multiplayerScreen;
	/// <summary>
	/// 0 for the left lane and 1 for the right; passed to UIController.StartRace by both start
	/// methods.
	/// </summary>
	public int playerLaneIndex;
	public GameObject careerRaces;
	public GameObject careerRaceGroups;
	/// <summary>
	/// Location id copied into test-and-tune races; street picks give 7 or 8, and strip picks give
	/// 1 to 6.
	/// </summary>
	public int location = 1;
	public TreeType treeType;

	public void ShowCareerRaces ()
	{
		careerRaces.SetActive (true);
		careerRaceGroups.SetActive (false);
	}

	public void ShowRaceGroups ()
	{
		careerRaces.SetActive (false);
		careerRaceGroups.SetActive (true);
	}

	public void SetRightLane ()
	{
		UIUtility.SetState (leftLane, false);
		UIUtility.SetState (rightLane, true);
		playerLaneIndex = 1;
	}

	public void SetLeftLane ()
	{
		UIUtility.SetState (leftLane, true);
		UIUtility.SetState (rightLane, false);
		playerLaneIndex = 0;
	}

	public void SetGhostOn ()
	{
		UIUtility.SetState (ghostYes, true);
		UIUtility.SetState (ghostNo, false);
		ghostOn = true;
	}

	public void SetGhostOff ()
	{
		UIUtility.SetState (ghostYes, false);
		UIUtility.SetState (ghostNo, true);
		ghostOn = false;
	}

	public void SetLocationStreet ()
	{
		UIUtility.SetState (streetLocation, true);
		UIUtility.SetState (stripLocation, false);
		// Unity's integer Random.Range excludes the upper bound, so this yields 7 or 8.
		location = Random.Range (7, 9);
	}

	public void SetTreePro ()
	{
		UIUtility.SetState (fullTree, false);
		UIUtility.SetState (proTree, true);
		treeType = TreeType.PRO;
	}

	public void SetTreeFull ()
	{
		UIUtility.SetState (fullTree, true);
		UIUtility.SetState (proTree, false);
		treeType = TreeType.FULL;

	}

	public void SetLocationStrip ()
	{
		UIUtility.SetState (streetLocation, false);
		UIUtility.SetState (stripLocation, true);
		// The upper bound is excluded, so this yields 1 through 6.
		location = Random.Range (1, 7);
	}

	public void StartTuningRace ()
	{ 

		// A fresh Race replaces the current one, then the chosen location and tree are copied in.
		// StartRace gets false here where StartCareerRace passes true.
		GameState.currentRace = new Race (RaceType.TESTNTUNE);
		GameState.currentRace.locationID = location;
		GameState.currentRace.treeType = treeType;
		UIController.Instance.StartRace (playerLaneIndex, false);
	}

	public void StartMultiplayerRace ()
	{
	}

	public void StartCareerRace ()
	{
		// The career list has already made the chosen race current.
		UIController.Instance.StartRace (playerLaneIndex, true);
	}

	public void ModifyTune ()
	{
		UIController.Instance.ShowScreen ("Tune");
	}

	void OnEnable ()
	{
		// Set on every enable, so the most recently enabled instance wins; the Career sub-screen
		// then opens showing its race groups.
		Instance = this;
		ShowScreen ("Career");
	}

	public void SetupRaces ()
	{
		Debug.Log ("SETTING UP RACES");

		// Ten new random races are made on each call; with no subscriber to QuickRacesLoaded they
		// are only logged and dropped.
		Race[] races = Race.RandomRaces (10);
					
		if (QuickRacesLoaded != null)
			QuickRacesLoaded (races);
		else
			Debug.Log ("Nothing subscribed");
	}

	public override void ShowScreen (string screenName)
	{
		// Screens are matched by GameObject name, and a name with no match deactivates every
		// screen. The matching screen is activated before its extra setup runs.
		foreach (GameObject screen in screens) {
			if (screen.name == screenName) {
				screen.SetActive (true);

				if (screen.name == "Career") {
					ShowRaceGroups ();
				}

				if (screen.name == "QuickRace") {
					SetupRaces ();
				}

				if (screen.name == "Multiplayer") {
					// Connects only when not already connected, then resets the multiplayer screen
					// to its main panel with the host screen and lobbies hidden.
					if (!PhotonNetwork.connected) {
						MultiplayerManager.Instance.Connect ();
					}

					multiplayerScreen.HideHostScreen ();
					multiplayerScreen.HideLobbys ();
					multiplayerScreen.main.SetActive (true);
				}
				
			} else {
				screen.SetActive (false);
			}

		}
	}

}

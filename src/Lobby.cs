/*
 * Fills a scrolling grid with race lines for a lobby. In MULTIPLAYER mode it lists
 * GameState.MultiplayerRaces and subscribes to MultiplayerScreen.RacesLoaded so each fetch result
 * rebuilds the list; in QUICK mode it lists ten random races and fetches nothing. Each rebuild
 * destroys the previous lines, and the count label reflects only the lines added.
 */
using UnityEngine;

public class Lobby : MonoBehaviour {

	public enum LobbyType
	{
		MULTIPLAYER,
		QUICK
	};

	public LobbyType lobbyType;

	public MultiplayerRaceType raceType;
	
	public GameObject raceLineTemplate;
	
	public GameObject hostButton;
	
	public GameObject refreshButton;
	
	public string nameValue;
	
	public UIGrid grid;
	
	public UILabel name;
	public UILabel raceCount;
	public UIDraggablePanel scrollPanel;
	
	//How many items were populated
	public GameObject[] currentRaces = new GameObject[0];
	
	public bool showHostRace = true;
	public bool showRefresh = true;
	
	void Start()
	{
		if(lobbyType == LobbyType.MULTIPLAYER)
		{
			MultiplayerScreen.Instance.RacesLoaded += new MultiplayerScreen.RacesLoadedHandler(HandleRacesLoaded);
		}
	}
	
	void HandleRacesLoaded ()
	{
		LoadRaces();
	}
	
	void OnEnable()
	{
		name.text = nameValue;
		
		hostButton.SetActive(showHostRace);
		refreshButton.SetActive(showRefresh);

		
		//Request new list of races
		if(lobbyType != LobbyType.QUICK)
		{
			// Only requests the fetch; LoadRaces below redraws from the list already held, and the
			// RacesLoaded handler redraws again when that event fires.
			MultiplayerScreen.Instance.LoadRaces();
		}
		
		//Load the lobby list
		LoadRaces();	
	}
	
	void LoadRaces()
	{
		Debug.Log ("Looks like the races were loaded");
		
		ClearOldRaces();
		
		// Grid and panel stay hidden while lines are rebuilt, then are shown again before
		// repositioning and resetting the scroll.
		scrollPanel.gameObject.SetActive(false);
		grid.gameObject.SetActive(false);
		
		//Load the race lobby
		Race[] races = Race.RandomRaces(10);
		
		if(lobbyType == LobbyType.MULTIPLAYER)
		{
			races = GameState.MultiplayerRaces;
		}
		
		foreach(Race race in races)
		{
			if(race != null)
			{
				// Non-multiplayer races always pass; multiplayer ones pass only when their type
				// matches raceType and they carry no password, which keeps private races out.
				if(race.GetType() != typeof(MultiplayerRace) || 
					(race is MultiplayerRace && ((MultiplayerRace)race).multiplayerRaceType == raceType))
				{
					if(race is MultiplayerRace)
					{
						if(((MultiplayerRace)race).password == null || ((MultiplayerRace)race).password == string.Empty)
						{
							AddRace(race);
						}
					}
					else
					{
						AddRace(race);
						
						if(!race.isBracket)
						{
							Debug.Log ("Add race min: " + race.opponentPowerMin);
						}
					}
				}
			}
		}
		
		grid.gameObject.SetActive(true);
		scrollPanel.gameObject.SetActive(true);
		
		grid.repositionNow = true;
		grid.Reposition();
		scrollPanel.ResetPosition();
		
		//Display number of races
		raceCount.text = currentRaces.Length.ToString() + " races";
	}
	
	public void JoinPrivate()
	{
		UIController.Instance.EnterPIN();
	}
	
	public void HostRace()
	{
		Debug.Log ("Getting hosting details: " + raceType);
		
		MultiplayerScreen.Instance.HostRace(raceType);
	}
	
	private void ClearOldRaces()
	{
		foreach(GameObject raceLine in currentRaces)
		{
			Destroy(raceLine);
		}
		
		currentRaces = new GameObject[0];
	}
	
	private void AddRace(Race race)
	{
		GameObject raceLine = (GameObject)Instantiate(raceLineTemplate);
		
		raceLine.GetComponent<MultiplayerRaceLine>().Populate(race);
		
		raceLine.transform.parent = grid.transform;
		raceLine.transform.localScale = new Vector3(1,1,1);
		raceLine.transform.localPosition = Vector3.zero;
		
		currentRaces = Utility.AddToGameObjectArray( raceLine, currentRaces);
		
	}
}

/*
 * Drives the multiplayer lobby menu by showing one lobby panel at a time in place of the main
 * panel, opening the host screen for a chosen race type, and filling in how many races each lobby
 * has. On enable it picks the newbie or VIP join entry from the player's race count. While races
 * are not marked loaded, enabling it also hides every panel and loads races. LoadRaces pulls the
 * race list into GameState.MultiplayerRaces and raises RacesLoaded. It then labels each lobby by
 * running RaceCount over that shared array.
 */
using UnityEngine;

public class MultiplayerScreen : Photon.MonoBehaviour
{
		public delegate void RacesLoadedHandler();
		/// <summary>
		/// Raised from LoadRaces after GameState.MultiplayerRaces has been assigned but before the
		/// count labels are written, so handlers can already read the new list.
		/// </summary>
		public event RacesLoadedHandler RacesLoaded;
		public static MultiplayerScreen Instance;
		public GameObject grudgeLobby;
		public GameObject bracketLobby;
		public GameObject headsupLobby;
		public GameObject index1050Lobby;
		public GameObject index890Lobby;
		public GameObject newbieLobby;
		public GameObject vipLobby;
		public GameObject newbieLobbyJoinScreen;
		public GameObject vipLobbyJoinScreen;
		public HostScreen hostScreen;
		public UILabel grudgeCount;
		public UILabel bracketCount;
		public UILabel headsupCount;
		public UILabel index1050Count;
		public UILabel index890Count;
		public UILabel index590Count;
		public UILabel newbieCount;
		public UILabel vipCount;
		public GameObject main;
		int laneIndex;
		/// <summary>
		/// Checked in OnEnable; while it is false, enabling the screen hides the host screen and
		/// lobbies and reloads the race list.
		/// </summary>
		bool racesLoaded = false;

		/// <summary>
		/// Closes any open lobby and hands the race type to the host screen before activating it,
		/// so the type is already set when the host screen becomes active.
		/// </summary>
		public void HostRace (MultiplayerRaceType type)
		{
				HideLobbys ();
				hostScreen.raceType = type;
				hostScreen.gameObject.SetActive (true);

		}

		// Use this for initialization
		void OnEnable ()
		{
				// Only the first enabled instance is kept; later instances leave the static
				// reference as it is.
				if (Instance == null) {
						Instance = this;
						Debug.Log ("Set MultiplayerScreen Instance");
				}

				// Fewer than 25 races shows the newbie join entry, and 25 or more shows the VIP
				// one; for example, 24 gives newbie and 25 gives VIP.
				if (GameState.RaceCount < 25) {
						newbieLobbyJoinScreen.SetActive (true);
						vipLobbyJoinScreen.SetActive (false);
				} else {
						newbieLobbyJoinScreen.SetActive (false);
						vipLobbyJoinScreen.SetActive (true);
				}
				
				if (!racesLoaded) {
						HideHostScreen ();
						HideLobbys ();
						
						LoadRaces ();
						
				}

		}

		public void HideHostScreen ()
		{
				hostScreen.gameObject.SetActive (false);	
		}

		/// <summary>
		/// Turns off all seven lobby panels but leaves main alone. Every Show*Lobby method calls
		/// this first, so only one lobby ends up visible.
		/// </summary>
		public void HideLobbys ()
		{
				grudgeLobby.SetActive (false);
				bracketLobby.SetActive (false);
				headsupLobby.SetActive (false);
				index1050Lobby.SetActive (false);
				index890Lobby.SetActive (false);
				newbieLobby.SetActive (false);
				vipLobby.SetActive (false);
		}

		public void Show1050Lobby ()
		{
			
				HideLobbys ();
				main.SetActive (false);
				index1050Lobby.SetActive (true);	
		}
	
		public void Show890Lobby ()
		{
			
				HideLobbys ();
				main.SetActive (false);
				index890Lobby.SetActive (true);	
		}

		public void ShowNewbieLobby ()
		{
				HideLobbys ();
				main.SetActive (false);
				newbieLobby.SetActive (true);

		}

		public void ShowVIPLobby ()
		{
				// The VIP lobby opens only when ads are disabled; otherwise the player gets a gold
				// purchase prompt instead.
				if (!GameState.EnableAds) {
						HideLobbys ();
						main.SetActive (false);
						vipLobby.SetActive (true);
				} else {
						UIController.Instance.BuyGold ("You are not a VIP. To become a VIP, you must buy any gold package.");
				}
		}

		public void ShowGrudgeLobby ()
		{
				HideLobbys ();
				main.SetActive (false);
				grudgeLobby.SetActive (true);
		}

		public void ShowBracketLobby ()
		{
				HideLobbys ();
				main.SetActive (false);
			
				bracketLobby.SetActive (true);
		}

		public void ShowHeadsupLobby ()
		{
				HideLobbys ();
				main.SetActive (false);
				headsupLobby.SetActive (true);
		}

		public void LoadRaces ()
		{
				Debug.Log ("Loaded Races");
				GameState.MultiplayerRaces = MultiplayerManager.Instance.GetRaces ();
				if (RacesLoaded != null)
						RacesLoaded ();
				Debug.Log ("Races: " + GameState.MultiplayerRaces.Length);

				// Each label shows the count of open races of one type, or "--" when there are
				// none.
				bracketCount.text = RaceCount (MultiplayerRaceType.BRACKET) + " races";
				grudgeCount.text = RaceCount (MultiplayerRaceType.GRUDGE) + " races";
				headsupCount.text = RaceCount (MultiplayerRaceType.HEADS_UP) + " races";
				index1050Count.text = RaceCount (MultiplayerRaceType.INDEX990) + " races";
				index890Count.text = RaceCount (MultiplayerRaceType.INDEX690) + " races";
				newbieCount.text = RaceCount (MultiplayerRaceType.NEWBIE) + " races";
				vipCount.text = RaceCount (MultiplayerRaceType.SUPPORTER) + " races";
		}

		/// <summary>
		/// Counts races of the given type that have no password (null or empty), so locked races
		/// are left out. For example, three GRUDGE races with one passworded gives "2", and none
		/// gives "--".
		/// </summary>
		public string RaceCount (MultiplayerRaceType type)
		{
				int count = 0;
				foreach (MultiplayerRace race in GameState.MultiplayerRaces) {
						if (race.multiplayerRaceType == type) {
								if (race.password == null || race.password == string.Empty)
										count++;
						}
				}
		
				return count == 0 ? "--" : count.ToString (); 
		}

}

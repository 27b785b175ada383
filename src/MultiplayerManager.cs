/*
 * Drives two-player online races over Photon: it connects, lists open rooms in the lobby, creates
 * or joins a room, and then relays race events between the two clients through RPCs. A host goes
 * through CreateRace and then DialInComplete, which builds room options; if the client is still in
 * a room, the room is left first and OnJoinedLobby creates the new room from the pending
 * currentRoomOptions. A joiner goes through JoinRace, and sometimes through DialInComplete, before
 * reaching OnJoinedRoom, which picks the lane and sends this client's dial-in and vehicle. The
 * Send and Set methods are the outgoing side of the matching Receive RPCs, which update
 * RaceTiming, the opponent's car proxy and networkCarStyle.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class MultiplayerManager : Photon.MonoBehaviour {
	// UI has access
	public MobileCarControllerProxy networkCar;
	/// <summary>
	/// Assigned in Start, so it is null until this component's Start has run.
	/// </summary>
	public static MultiplayerManager Instance;
	// So that OnPhotonRandomJoinFailed can see what you're creating
	public MultiplayerRace currentRace;
	/// <summary>
	/// Set from the room name in OnJoinedRoom and cleared in LeaveRace.
	/// </summary>
	public string currentRoom;
	// To prevent from joining AND creating a race
	public bool requestWaiting;
	/// <summary>
	/// Chooses the lane and whether DialInComplete creates a room or joins one; CreateRace sets it
	/// to true and JoinRace sets it to false.
	/// </summary>
	public bool isHost;
	/// <summary>
	/// Pending options for a room that still has to be created; OnJoinedLobby consumes this and
	/// then clears it, so each set of options creates at most one room.
	/// </summary>
	public RoomOptions currentRoomOptions;
	/// <summary>
	/// Set once HaveNetworkCar has run.
	/// </summary>
	public bool hadNetworkedCar;
	
	// Set when ready to load a race
	public string networkCarStyle = string.Empty;
	public string networkPlayerName = string.Empty;
	
	// Use this for initialization
	public void Start() {
        // Other code reaches this component through the static Instance.
        Instance = this;
	}
	
	public void Connect() {
		PhotonNetwork.autoJoinLobby = true;
		// The version string is passed to Photon as the game version when connecting.
		PhotonNetwork.ConnectUsingSettings("10.3"); // Version
	}
	
	public virtual void OnConnectedToMaster() {
		Debug.Log("Connected to Photon Master Server");
	}

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) {
        Debug.LogError("Cause: " + cause);
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player) {
        // HaveNetworkCar later overwrites this with the first other player's name, or with
        // "Guest".
        networkPlayerName = player.name;
    }
	
	public void OnPhotonCreateRoomFailed() {
		UIController.Instance.PopMessage("Could not create race right now. Please try back - sorry!");
	}
	
	public void OnPhotonJoinRoomFailed() {
		UIController.Instance.PopMessage("Could not join that race. It was either already full, or the host gave up.");
		UIController.Instance.HideWaiting();
		// Refreshes the race list so that the room that failed can drop out of it.
		MultiplayerScreen.Instance.LoadRaces();
	}
	
	public void OnJoinedRoom() {
		// start _the race_
        Debug.Log("Race joined! Starting it up. Room name is: " + PhotonNetwork.room.name);
		UIController.Instance.enterDialIn.SetActive(false);
		currentRoom = PhotonNetwork.room.name;
		// The host stores its lane in the room properties; the joiner takes whichever of lanes 0
		// and 1 is left.
		int hostLane = (int)PhotonNetwork.room.customProperties["lane"]; // defined by host
        Debug.Log("Name: " + (string)PhotonNetwork.room.customProperties["racerName"]);
        Debug.Log("Host lane: " + hostLane);
		if ( isHost ) {
			UIController.Instance.ShowWaiting();
			Debug.Log("I am the host.");
		} else {
			Debug.Log("Not the host.");
			// no point in having a second race the same place
			PhotonNetwork.room.visible = false;
			PhotonNetwork.room.open = false;
		}
		// Example: with hostLane 1 the host races in lane 1 and the joiner in lane 0; any hostLane
		// other than 0 puts the joiner in lane 0.
		int lane = (isHost ? hostLane : hostLane == 0 ? 1 : 0);
		// Only bracket and index races send a dial-in, and it goes out buffered so the opponent
		// still receives it if it enters the room later.
		if (((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.BRACKET || ((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.INDEX990 || ((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.INDEX690) {
			Debug.Log("Current dial: " + GameState.CurrentVehicle.dialIn);
			MultiplayerManager.Instance.SetDialIn(GameState.CurrentVehicle.dialIn);
		}
		Debug.Log("Sending vehicle...");
		// The payload has the form "name|dialIn|serialized vehicle", and HaveNetworkCar splits it
		// on '|', so the player name must stay at index 0 and the dial-in at index 1.
		MultiplayerManager.Instance.SendVehicle(PhotonNetwork.playerName + "|" + GameState.CurrentVehicle.dialIn + "|" + GameState.CurrentVehicle.Serialized());
		UIController.Instance.StartRace(lane, false);
	}
	
	public virtual void OnJoinedLobby() {
		Debug.Log("Lobby joined");
		if (MultiplayerScreen.Instance != null) {
			// Delays the race list refresh by one second.
			Invoke("LoadRaces", 1);
		}
		
		// Name is saved here because this is called when (re)joining the lobby and before
		// created, so it's safe to put this here
		PhotonNetwork.playerName = GameState.RacerName;
		
		// Finishes the host flow after DialInComplete had to leave a room first: leaving returns
		// the client to the lobby, and the room is created here.
		if( currentRoomOptions != null ) {
			PhotonNetwork.CreateRoom(null, currentRoomOptions, null);
		}
		currentRoomOptions = null;
	}
	
	public void LoadRaces() {
		MultiplayerScreen.Instance.LoadRaces();
	}
	
	public void CreateRace(MultiplayerRace race) {
		Debug.Log("Creating race type" + race.multiplayerRaceType);
        // The race is stored in GameState here so that DialInComplete can read it back as a
        // MultiplayerRace.
        GameState.currentRace = race; // don't mind hijacking it here
		isHost = true;
		
		// Bracket races show the dial-in entry first; index races use a fixed dial-in of 9.9 or
		// 6.9, and all other types go on with 0.
		if (race.multiplayerRaceType == MultiplayerRaceType.BRACKET) {
			UIController.Instance.enterDialIn.SetActive(true);
		} else if (race.multiplayerRaceType == MultiplayerRaceType.INDEX990) {
			this.DialInComplete(9.9f);
		} else if (race.multiplayerRaceType == MultiplayerRaceType.INDEX690) {
			this.DialInComplete(6.9f);
		} else {
			this.DialInComplete(0);
		}
	}
	
	public void DialInComplete(float value) {
		// Clears any vehicle string left over from an earlier opponent.
		networkCarStyle = string.Empty;
		MultiplayerRace race = GameState.currentRace as MultiplayerRace;
		Debug.Log("Dial in complete! " + value);
		// This uses the same lane rule as OnJoinedRoom, so the dial-in is written to the timing
		// slot of the lane this client will race in.
		int lane = isHost ? race.hostLane : race.hostLane == 0 ? 1 : 0;
		
		UIController.Instance.timing.dialIn[lane] = value;
		GameState.CurrentVehicle.dialIn = value;
		
		GameState.CurrentVehicle.Save();
		
		// A joiner only enters the room here; the dial-in and vehicle are sent later, in
		// OnJoinedRoom.
		if (!isHost) {
			UIController.Instance.PopInfo("Joining race...");
			Debug.Log("Not the host...");
			PhotonNetwork.JoinRoom(race.name);
		} else {
			UIController.Instance.PopInfo("Creating race...");
			this.currentRoomOptions = new RoomOptions();
			// Any password that is not empty marks the race as private, and the text the user
			// entered is replaced by a generated code.
			if (race.password != null && race.password != string.Empty) {
				string password = string.Empty;
				Debug.Log("Private race!");
				// probably tons of better ways, but it should only happen if the user
				// wants a private race and its rare(?) so this should work TM
				bool isUnique = false;
				// The loop draws 6-character strings until none of the rooms in the current lobby
				// list uses the same password.
				while (!isUnique) {
					password = Utility.RandomString(6);
					isUnique = true;
					foreach (RoomInfo r in PhotonNetwork.GetRoomList()) {
						string roomPassword = (string)r.customProperties["password"];
						if (roomPassword == password) {
							isUnique = false;
							Debug.Log("Password in use.");
						}
					}
				}
				race.password = password;
			}
			Debug.Log("Creating race.. " + GameState.CurrentVehicle.tires);
	        // Color is written as "r,g,b" with the invariant culture, for example "0.5,0.25,1", so
	        // that GetRaces can parse it on a client that uses a different decimal separator.
	        this.currentRoomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable() {
				{ "racerName", GameState.RacerName },
                { "password", race.password },
                { "type", (int)race.multiplayerRaceType },
                { "wager", race.payout },
				{ "powerAdder", GameState.CurrentVehicle.PowerAdder },
				{ "tires", GameState.CurrentVehicle.tires },
                { "dial", value },
            	{ "treeType", (int)race.treeType },
            	{ "lane", race.hostLane },
				{ "isMember", GameState.IsMember },
				{ "color", GameState.CurrentVehicle.color.r.ToString(CultureInfo.InvariantCulture) + "," + GameState.CurrentVehicle.color.g.ToString(CultureInfo.InvariantCulture) + "," + GameState.CurrentVehicle.color.b.ToString(CultureInfo.InvariantCulture) },
				{ "wheelieBars", GameState.CurrentVehicle.hasWheelieBar },
				{ "location", race.locationID }
	        };
			// Limits the room to the host and one opponent.
			this.currentRoomOptions.maxPlayers = 2;
			// Only the keys listed here are visible to lobby clients in GetRaces before they join
			// the room.
			this.currentRoomOptions.customRoomPropertiesForLobby = new string[] { "racerName", "password", "type", "wager", "powerAdder", "tires", "dial", "treeType", "lane", "isMember", "location", "color", "wheelieBars" };
			
			// A room cannot be created while still in another room, so the pending options wait
			// until OnJoinedLobby runs.
			if (PhotonNetwork.inRoom) {
				PhotonNetwork.LeaveRoom();
			} else {
				PhotonNetwork.CreateRoom(null, this.currentRoomOptions, null);
			}
		
		}
	}
	
	// Called by UIButtonToggle on MultiplayerScreen.cs
	public MultiplayerRace[] GetRaces() {
		MultiplayerRace[] races = new MultiplayerRace[0];
		if (PhotonNetwork.inRoom) PhotonNetwork.LeaveRoom(); // Can't be inroom to see what's in lobby (hopefully)
		
		if (!PhotonNetwork.insideLobby) {
			Debug.Log("Wasn't in the lobby");
		}

		// Reads the cached lobby room list and turns each open room that holds only its host into
		// a MultiplayerRace.
		foreach (RoomInfo r in PhotonNetwork.GetRoomList()) {
			Debug.Log("Got a room: " + r.name);
			// We only want ones with one player
			if (r.open && r.playerCount == 1) {
				string playerName = (string)r.customProperties["racerName"];
				string password = (string)r.customProperties["password"];
				MultiplayerRaceType type = (MultiplayerRaceType)(int)r.customProperties["type"];
				int wager = (int)r.customProperties["wager"];
				string powerAdder = (string)r.customProperties["powerAdder"];
				string tires = (string)r.customProperties["tires"];
				float dial = (float)r.customProperties["dial"];
				TreeType treeType = (TreeType)(int)r.customProperties["treeType"];
				int hostLane = (int)r.customProperties["lane"];
				
				bool hasWheelieBar = false;
				
				// Rooms without a "location" property default to location 1, and rooms without
				// "wheelieBars" default to no wheelie bar.
				int locationID = 1;
				if( r.customProperties["location"] != null )
					locationID = (int)r.customProperties["location"];
				
				if( r.customProperties["wheelieBars"] != null ) {
					hasWheelieBar = (bool)r.customProperties["wheelieBars"];
				}
				
				MultiplayerRace newRace = new MultiplayerRace(playerName, dial, wager, powerAdder, tires, type, password, treeType, hostLane);
				newRace.locationID = locationID;
				newRace.hostedByMember = (bool)r.customProperties["isMember"];
				
				try { 
					string colorText = (string)r.customProperties["color"];
					if( colorText != null ) {
						string[] vals = colorText.Split(new char[] { ',' });
						// Parses the host's "r,g,b" string back into the opponent's color with the
						// invariant culture.
						newRace.opponentColor = new Color(float.Parse(vals[0], CultureInfo.InvariantCulture), float.Parse(vals[1], CultureInfo.InvariantCulture), float.Parse(vals[2], CultureInfo.InvariantCulture));
					}
				} catch (UnityException u) {
					Debug.Log("Could not set color: " + u.Message);
				}
			
				// Keeps the Photon room name, which JoinRoom needs later.
				newRace.name = r.name;
				races = Utility.AddToMultiplayerRaceArray(newRace, races);
			}
		}
		
		Debug.Log("Multiplayer Race Count: " + races.Length);
		foreach( MultiplayerRace r in races ) {
			Debug.Log(r.multiplayerRaceType);
		}
		return races;
	}
	
	public void JoinRace(MultiplayerRace race) {
		if (PhotonNetwork.inRoom) LeaveRace();
		// Clears any earlier opponent's vehicle string before the new join.
		networkCarStyle = string.Empty;
		isHost = false;
		GameState.currentRace = race;
		
		Debug.Log("Joining race: " + race.name);
		
		// This follows the same dial-in choice as CreateRace, but any other race type joins the
		// room at once without calling DialInComplete.
		if (race.multiplayerRaceType == MultiplayerRaceType.BRACKET) {
			UIController.Instance.enterDialIn.SetActive(true);
			Debug.Log("It's a bracket race, should ask for dial-in");
		} else if (race.multiplayerRaceType == MultiplayerRaceType.INDEX990) {
			this.DialInComplete(9.9f);
		} else if (race.multiplayerRaceType == MultiplayerRaceType.INDEX690) {
			this.DialInComplete(6.9f);
		} else {
			UIController.Instance.PopInfo("Joining race...");
			PhotonNetwork.JoinRoom(race.name);
		}
	}
	
	public void LeaveRace() {
		Debug.Log("Leaving race");
		if( PhotonNetwork.inRoom ) {
			Debug.Log("Was in a room, now leaving.");
			PhotonNetwork.LeaveRoom();
			// Rejoining the lobby lets the room list fill in again for GetRaces.
			PhotonNetwork.JoinLobby();
		}
		currentRoom = null;
		UIController.Instance.ClearCars();
	}
	
	public void HaveNetworkCar() {
		Instance.hadNetworkedCar = true;
		string carInfo = string.Empty;
		float carDial = 0;
		try {
			if (this.networkCar != null) {
				Debug.Log(networkCarStyle);
				// Splits the string sent through SendVehicle: index 0 holds the name, 1 the
				// dial-in and 2 the color, and later fields come from the serialized vehicle.
				string[] carData = networkCarStyle.Split(new char[] { '|' });
				ApplyVehicleStyle opponentStyle = this.networkCar.gameObject.GetComponent<ApplyVehicleStyle>();
				if (opponentStyle != null && carData.Length > 5) {
					Style style = new Style();
					style.HasWheelieBar = System.Boolean.Parse(carData[7]);
					
					string[] vals = carData[2].Split(new char[] { ',' });
					style.Color = new Color(float.Parse(vals[0], CultureInfo.InvariantCulture), float.Parse(vals[1], CultureInfo.InvariantCulture), float.Parse(vals[2], CultureInfo.InvariantCulture));
					
					// Longer payloads carry hood, wheels, spoiler and rider material; shorter ones
					// only give a supercharger flag at index 3, which sets the hood, and the stock
					// spoiler is used.
					if (carData.Length > 11) {
						style.Hood = carData[10];
						style.Wheels = carData[11];
						style.Spoiler = carData[12];
						style.RiderMaterial = carData[14];
					} else {
						style.Wheels = null;
						if (System.Boolean.Parse(carData[3]))
							style.Hood = "Supercharger";
						else
							style.Hood = null;
						style.Spoiler = "Stock";
					}
					
					
					opponentStyle.useAlternativeMaterial = true; //just don't use textures!
					
					opponentStyle.SetAccessories(style);
					
					opponentStyle.ChangeRiderMaterial(style.RiderMaterial);
					
					// Fields 9 and 8 form the mods line, for example "X on Y".
					carInfo = carData[9] + " on " + carData[8];
					Debug.Log("Mods: " + carInfo);
					
					// A dial-in that cannot be parsed leaves carDial at 0, which keeps the dial
					// line out of the message.
					float.TryParse(carData[1], out carDial);

					Debug.Log("Network car style set");
				} else {
					Debug.Log("Network style was null");
				}
			} else {
				Debug.Log("Network car was null when trying to set style");
			}
		} catch (UnityException ue) {
			Debug.Log("Could not set network style: " + ue.Message);
		}
		
		// Uses the first other player's name when it is not empty, and "Guest" otherwise.
		if( PhotonNetwork.otherPlayers.Length >= 1 && PhotonNetwork.otherPlayers[0].name != string.Empty) {
			networkPlayerName = PhotonNetwork.otherPlayers[0].name;
		} else {
			networkPlayerName = "Guest";
		}
		
		string message = "Now racing: " + networkPlayerName;
		if( carInfo != string.Empty ) {
			message += "\r\n" + carInfo;
		}
		// The dial-in is shown only for a positive dial in a bracket race.
		if (carDial > 0 && RaceTiming.Instance.isBracket) {
			message += "\r\n" + "Dial: " + carDial;
		}
		
		UIController.Instance.PopMessage(message);
	}
	
	public void SetBaseDelay(float baseDelay) {
		// OthersBuffered keeps the call on the server, so a player who joins later still receives
		// it.
		photonView.RPC("ReceiveBaseDelay", PhotonTargets.OthersBuffered, baseDelay);
	}
	
	public void SetDialIn(float dialIn) {
		photonView.RPC("ReceiveDialIn", PhotonTargets.OthersBuffered, dialIn);
	}
	
	public void RunComplete(int laneIndex, Timeslip timeslip) {
		// Sent to Others without buffering, so only players already in the room receive it.
		photonView.RPC("ReceiveRunComplete", PhotonTargets.Others, laneIndex, timeslip.Serialize());
	}
	
	public void UpdateStatus(TreeStatus treeStatus, RunStage runStage, Timeslip timeslip, int laneIndex) {
		photonView.RPC("ReceiveUpdate", PhotonTargets.Others, (int)treeStatus, (int)runStage, timeslip.Serialize(), laneIndex);
	}
	
	public void SignalLeaveRace() {
		photonView.RPC("ReceiveLeaveRace", PhotonTargets.Others);
	}
	
	public void SendRep() {
		photonView.RPC("ReceiveRep", PhotonTargets.Others);
	}
	
	public void SendRPM(int rpm) {
		photonView.RPC("ReceiveRPM", PhotonTargets.Others, rpm);
	}
	
	public void SendBurnoutState(int state) {
		photonView.RPC("ReceiveBurnoutState", PhotonTargets.Others, state);
	}
	
	public void SendThrottle(bool full) {
		photonView.RPC("ReceiveThrottle", PhotonTargets.Others, full);
	}

	public void SendVehicle(string vehicle) {
		// Buffered, so whichever player enters the room second still gets the other player's
		// vehicle.
		photonView.RPC("ReceiveVehicle", PhotonTargets.OthersBuffered, vehicle);
	}
	
	// PHOTON METHODS! Leave them alone.
	
	[RPC]
	void ReceiveVehicle(string vehicle) {
		// Only stores the raw string; HaveNetworkCar parses and applies it.
		networkCarStyle = vehicle;
	}

	[RPC]
	void ReceiveRep() {
		GameState.AddRep();
	}
	
	[RPC]
	void ReceiveLeaveRace() {
	}
	
	[RPC]
	void ReceiveThrottle(bool full) {
		// Car events that arrive before networkCar is assigned are dropped.
		if (networkCar != null) {
			networkCar.SetThrottle(full);
		}
	}
	
	[RPC]
	void ReceiveRPM(int rpm) {
		if (networkCar != null) {
			networkCar.SetRPM(rpm);
		}
	}

	
	[RPC]
	void ReceiveBurnoutState(int state) {
		Debug.Log("Recieved Burnout State: " + state);
		if (networkCar != null)
			networkCar.SetBurnout(state);
	}
	
	[RPC]
	void ReceiveRunComplete(int laneIndex, string timeslip) {
		Debug.Log("Received RunComplete");
		// Rebuilds the Timeslip from its serialized form before passing it to RaceTiming.
		RaceTiming.Instance.MultiplayerRunComplete(laneIndex, new Timeslip(timeslip));
	}
	
	[RPC]
	void ReceiveBaseDelay(float baseDelay) {
		Debug.Log("Received BaseDelay");
		Debug.Log("\tDelay is: " + baseDelay);
		RaceTiming.Instance.baseDelay = baseDelay;
	}
	
	[RPC]
	void ReceiveDialIn(float dialIn) {
		RaceTiming.Instance.SetOpponentDialIn(dialIn);
	}
	
	[RPC]
	void ReceiveUpdate(int treeStatus, int runStage, string timeslip, int laneIndex) {
		Debug.Log("Received Update!");
		Debug.Log("\t" + treeStatus);
		// The integers are cast back to the enums they were cast from in UpdateStatus.
		RaceTiming.Instance.MultiplayerUpdate((TreeStatus)treeStatus, (RunStage)runStage, new Timeslip(timeslip), laneIndex);
		if (networkCar != null) {
			networkCar.SetRunState(runStage);
		}
	}
}

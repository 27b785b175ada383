// Builds the game's scenes and prefabs from code, as the Unity editor's scene files would hold them:
// blank placeholders (no art) named as the scripts look them up, with every reference the scripts
// read. The host program and the tests both start the game through it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds scenes by name for Engine to load, plus the prefabs in Resources. Objects carry no art.
/// The game code reaches them through the fields set here. Commands reaches them by component type
/// (tap), collider name (touch) and label path (type). So names, sizes and positions here carry the
/// meaning: the touch boxes, ground, beams and tree.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// The first scene Commands.Boot loads. BuildBoot gives it one object, the Loading script, and
	/// nothing else.
	/// </summary>
	public const string BootScene = "Loading";
	/// <summary>
	/// Also loaded by name from the prototype level's Back object in BuildPrototype.
	/// </summary>
	public const string GameScene = "TrackWork";
	/// <summary>
	/// Reached from the Credits screen's Prototype node, whose LoadScene holds this name.
	/// </summary>
	public const string PrototypeScene = "DragBike";

	// Where the bikes stand before the burnout, and the beams they roll up to.
	const float StartZ = -75.8639f;
	/// <summary>
	/// Worked from this value: the pre-stage beam goes half a unit before it at z -73.9 and the
	/// staged beam on it at -73.4. The camera start goes six units behind StartZ, at z -81.8639.
	/// </summary>
	const float StartingLineZ = -73.4f;

	/// <summary>
	/// Has to run before any of these scenes loads, as Commands.Boot does. BuildGame, MakeLobby and
	/// the screen builders fetch by name the templates that RegisterPrefabs puts into Resources.
	/// </summary>
	public static void RegisterAll()
	{
		Engine.RegisterScene(BootScene, BuildBoot);
		Engine.RegisterScene(GameScene, BuildGame);
		Engine.RegisterScene(PrototypeScene, BuildPrototype);
		// The prefabs go through Engine.Build instead of RegisterScene, so no scene name is
		// attached to them.
		Engine.Build(RegisterPrefabs);
	}

	/// <summary>
	/// The usual case: most nodes are built active. Screens, popups and optional parts pass false.
	/// </summary>
	static GameObject Node(string name, GameObject parent)
	{
		return Node(name, parent, true);
	}

	/// <summary>
	/// Parents first, then sets the flag. A node built active under an inactive screen stays hidden
	/// until that screen is shown, because activeInHierarchy follows the parent. Commands' show
	/// tests screens and bulbs that way.
	/// </summary>
	static GameObject Node(string name, GameObject parent, bool active)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The label's node takes the name, so its path is the chain of node names. For example, the
	/// racer name label is UI Root/Settings/RacerName, and "type RacerName ..." finds it by the
	/// path's last part.
	/// </summary>
	static UILabel Label(GameObject parent, string name)
	{
		return Node(name, parent).AddComponent<UILabel>();
	}

	/// <summary>
	/// One row node named after the timeslip line. Index 0 is its child Mine and index 1 its child
	/// Theirs, and DisplayResults receives them in that order.
	/// </summary>
	static UILabel[] LabelPair(GameObject parent, string name)
	{
		GameObject row = Node(name, parent);
		return new UILabel[] { Label(row, "Mine"), Label(row, "Theirs") };
	}

	static UIButton Button(GameObject parent, string name)
	{
		return Node(name, parent).AddComponent<UIButton>();
	}

	static UISlider Slider(GameObject parent, string name)
	{
		return Node(name, parent).AddComponent<UISlider>();
	}

	// A button with its caption, which show prints while the button is visible.
	static GameObject Captioned(GameObject parent, string name, string caption)
	{
		// The caption sits on a child named Label. This leaves the button's own node free for
		// other components, as PurchaseButton uses it in BuildBuyCoins.
		GameObject go = Node(name, parent);
		Label(go, "Label").text = caption;
		return go;
	}

	// A screen button the finger can touch: a box in the UI camera's plane, one unit a pixel.
	static GameObject TouchButton(GameObject parent, string name, float x, float y, string caption)
	{
		// The box is 160 wide and 120 tall, centred on (x, y). Under the UI camera BuildGame
		// makes, world units equal screen pixels. So Shift at (1150, 100) covers x 1070 to 1230
		// and y 40 to 160, and Commands' touch presses the screen point (1150, 100).
		GameObject go = Captioned(parent, name, caption);
		go.transform.position = new Vector3(x, y, 0f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(160f, 120f, 1f);
		return go;
	}

	/// <summary>
	/// Gives the renderer a count of fresh materials named after the node plus an index. For
	/// example, Mesh(car, "body", 2) yields body0 and body1.
	/// </summary>
	static MeshRenderer Mesh(GameObject parent, string name, int materialCount)
	{
		MeshRenderer renderer = Node(name, parent).AddComponent<MeshRenderer>();
		renderer.materials = Materials(name, materialCount);
		return renderer;
	}

	/// <summary>
	/// Makes new materials each time and loads none; Material below is the one that reads
	/// Resources.
	/// </summary>
	static Material[] Materials(string name, int count)
	{
		Material[] materials = new Material[count];
		for (int i = 0; i < count; i++)
		{
			materials[i] = new Material(name + i);
		}
		return materials;
	}

	/// <summary>
	/// Looks up a shared material by name in Resources. It is used for the tree's LightOn and
	/// LightOff and for the two skyboxes, where a newly made material would not be the one the
	/// scripts compare against.
	/// </summary>
	static Material Material(string name)
	{
		return (Material)Resources.Load(name, typeof(Material));
	}

	/// <summary>
	/// Adds two child nodes, Medium and High, one in each LOD array. Used for TrackCity and for
	/// every track accessory prefab.
	/// </summary>
	static LOD Lod(GameObject go)
	{
		LOD lod = go.AddComponent<LOD>();
		lod.medium = new GameObject[] { Node("Medium", go) };
		lod.high = new GameObject[] { Node("High", go) };
		return lod;
	}

	/// <summary>
	/// The list starts with an empty items array and recycling on. Panel, Next and Previous are
	/// children the ItemList reads. Every list in these scenes is built with spacing 600.
	/// </summary>
	static ItemList List(GameObject parent, string name, float spacing)
	{
		GameObject go = Node(name, parent);
		ItemList list = go.AddComponent<ItemList>();
		list.parentPanel = Node("Panel", go);
		list.items = new GameObject[0];
		list.spacing = spacing;
		list.recycle = true;
		list.nextButton = Node("Next", go);
		list.previousButton = Node("Previous", go);
		return list;
	}

	/// <summary>
	/// The caller sets the range, step and number format. For example, first gear runs 0.5 to 4.5
	/// in steps of 0.01, shown as "0.00". The UISlider shares the TuningSlider's node; the value
	/// label, fill and background sprites are its children.
	/// </summary>
	static TuningSlider Tuning(GameObject parent, string name, float min, float max, float step, string format)
	{
		GameObject go = Node(name, parent);
		TuningSlider slider = go.AddComponent<TuningSlider>();
		slider.mySlider = go.AddComponent<UISlider>();
		slider.valueLabel = Label(go, "Value");
		slider.fillTexture = Node("Fill", go).AddComponent<UISprite>();
		slider.backgroundTexture = Node("Background", go).AddComponent<UISprite>();
		slider.backgroundTexture.width = 300;
		slider.minRatio = min;
		slider.maxRatio = max;
		slider.step = step;
		slider.labelFormat = format;
		// UISlider's change event calls the TuningSlider's ValueChange through its name as a
		// string, so that method must keep this name for the link to hold.
		slider.mySlider.onChange.Add(new EventDelegate(slider, "ValueChange"));
		return slider;
	}

	/// <summary>
	/// Tooth range for one sprocket: BuildTune gives 14 to 18 for the front and 36 to 48 for the
	/// rear. The shown value goes to the child label Value.
	/// </summary>
	static SprocketSelector Sprocket(GameObject parent, string name, int min, int max)
	{
		GameObject go = Node(name, parent);
		SprocketSelector selector = go.AddComponent<SprocketSelector>();
		selector.MinTeeth = min;
		selector.MaxTeeth = max;
		selector.valueLabel = Label(go, "Value");
		return selector;
	}

	/// <summary>
	/// active decides whether the lobby shows at once. The quick lobby is built active inside its
	/// inactive QuickRace parent; every online lobby is built inactive.
	/// </summary>
	static Lobby MakeLobby(GameObject parent, string name, Lobby.LobbyType type, MultiplayerRaceType raceType, string title, bool active)
	{
		GameObject go = Node(name, parent, active);
		Lobby lobby = go.AddComponent<Lobby>();
		lobby.lobbyType = type;
		lobby.raceType = raceType;
		lobby.nameValue = title;
		// This is the Lobby's own name field, taking the title label. Object names are read
		// through a cast to UnityEngine.Object, as PathOf in Commands does.
		lobby.name = Label(go, "Title");
		lobby.raceCount = Label(go, "RaceCount");
		lobby.hostButton = Node("HostRace", go);
		lobby.refreshButton = Node("Refresh", go);
		lobby.scrollPanel = Node("ScrollPanel", go).AddComponent<UIDraggablePanel>();
		lobby.grid = Node("Grid", lobby.scrollPanel.gameObject).AddComponent<UIGrid>();
		// Found only because RegisterPrefabs registers MultiplayerRaceLine; this is the row
		// template each listed race is made from.
		lobby.raceLineTemplate = (GameObject)Resources.Load("MultiplayerRaceLine");
		// Only quick lobbies turn showHostRace off; multiplayer lobbies keep whatever Lobby sets
		// it to.
		if (type == Lobby.LobbyType.QUICK)
		{
			lobby.showHostRace = false;
		}
		return lobby;
	}

	/// <summary>
	/// A single root node with the Loading script. Commands.Boot then runs two frames.
	/// </summary>
	static void BuildBoot()
	{
		Node("Loading", null).AddComponent<Loading>();
	}

	// The TrackWork scene: the menus, the race UI, the track and every controller they reach.
	static void BuildGame()
	{
		// Three roots. UI Root holds the controller, camera, header, screens and overlays. World
		// holds the 3D objects. Managers holds the components with no visible part.
		GameObject uiRoot = Node("UI Root", null);
		GameObject controllerObject = Node("UIController", uiRoot);
		UIController ui = controllerObject.AddComponent<UIController>();

		GameObject uiCameraObject = Node("UICamera", uiRoot);
		// Centred on the screen, 50 units back, with orthographic size half the screen height, so
		// world x and y map to the same screen pixels. TouchButton's placements depend on this.
		// Commands' touch picks its camera by the orthographic flag.
		uiCameraObject.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -50f);
		ui.uiCamera = uiCameraObject.AddComponent<Camera>();
		ui.uiCamera.orthographic = true;
		ui.uiCamera.orthographicSize = Screen.height / 2f;

		GameObject world = Node("World", null);
		GameObject managers = Node("Managers", null);

		MultiplayerManager multiplayer = Node("MultiplayerManager", managers).AddComponent<MultiplayerManager>();
		// Sharing the node with MultiplayerManager lets Commands' "other call" find that manager's
		// RPC methods, since it searches the scripts on every object with a PhotonView.
		multiplayer.gameObject.AddComponent<PhotonView>();
		Node("UnibillProxy", managers).AddComponent<UnibillProxy>();
		ui.replayManager = Node("ReplayRecorder", managers).AddComponent<Replay>();
		ui.replayManagerReplay = Node("ReplayPlayer", managers).AddComponent<Replay>();

		// The header with the balances, and the screens UIController switches between.
		ui.header = Node("Header", uiRoot);
		ui.cash = Label(ui.header, "Cash");
		ui.gold = Label(ui.header, "Gold");
		ui.rep = Label(ui.header, "Rep");
		ui.topHeader = Node("TopHeader", uiRoot);
		ui.background = Node("Background", uiRoot);

		// All nine screens start inactive. Show prints the active ones in the order of the screens
		// array below.
		GameObject main = Node("Main", uiRoot, false);
		GameObject race = Node("Race", uiRoot, false);
		GameObject upgrade = Node("Upgrade", uiRoot, false);
		GameObject tune = Node("Tune", uiRoot, false);
		GameObject play = Node("Play", uiRoot, false);
		GameObject raceOver = Node("RaceOver", uiRoot, false);
		GameObject buyCoins = Node("BuyCoins", uiRoot, false);
		GameObject credits = Node("Credits", uiRoot, false);
		GameObject settings = Node("Settings", uiRoot, false);
		ui.screens = new GameObject[] { main, race, upgrade, tune, play, raceOver, buyCoins, credits, settings };
		ui.vehicles = new GameObject[0];

		// The order of these calls matters. BuildPlay assigns ui.tachometer, which RaceSetup's
		// Redline node is parented to further down. BuildRaceOver returns the DisplayResults that
		// gets the timing once RaceTiming exists.
		BuildMain(ui, main, race, upgrade, settings, credits, buyCoins);
		BuildOverlays(ui, uiRoot);
		BuildRaceScreen(ui, race);
		BuildUpgrade(upgrade);
		BuildTune(tune);
		BuildPlay(ui, play);
		DisplayResults results = BuildRaceOver(raceOver);
		ui.displayResultsScript = results;
		BuildBuyCoins(buyCoins);
		BuildSettings(settings);
		// A LoadScene named Prototype under Credits, set to the DragBike scene.
		LoadScene prototype = Node("Prototype", credits).AddComponent<LoadScene>();
		prototype.sceneName = PrototypeScene;

		// The 3D world: the track with its start line and tree, the cameras and the garage.
		GameObject track = Node("Track", world);
		ui.track = track;
		GameObject ground = Node("Ground", world);
		// Centred at y -0.5 and one unit thick, so its top is at y 0. It is 600 long, centred on z
		// 160, so it runs from z -140 to 460 and covers the start area near z -76.
		ground.transform.position = new Vector3(0f, -0.5f, 160f);
		ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 600f);

		// The race's clock runs on the Play screen, so it stops with the race when the screen goes.
		RaceTiming timing = Node("RaceTiming", play).AddComponent<RaceTiming>();
		ui.timing = timing;
		results.timing = timing;
		timing.startingLine = Node("StartingLine", world).transform;
		timing.startingLine.position = new Vector3(0f, 0f, StartingLineZ);
		timing.preStagedBeam = Node("PreStagedBeam", world).transform;
		// The pre-stage beam sits half a unit before the starting line, at -73.9; the staged beam
		// sits on the line at -73.4.
		timing.preStagedBeam.position = new Vector3(0f, 0f, StartingLineZ - 0.5f);
		timing.stagedBeam = Node("StagedBeam", world).transform;
		timing.stagedBeam.position = new Vector3(0f, 0f, StartingLineZ);
		// Two contact slots, left empty here; the lane arrays below hold seven bulbs each.
		timing.vehicleContact = new Transform[2];
		timing.leftLights = new GameObject[7];
		timing.rightLights = new GameObject[7];
		GameObject tree = Node("Tree", world);
		GameObject left = Node("Left", tree);
		GameObject right = Node("Right", tree);
		// The bulbs in the order RaceTiming lights them: pre-stage, stage, three ambers, green, red.
		string[] bulbs = { "PreStage", "Stage", "Amber1", "Amber2", "Amber3", "Green", "Red" };
		// Each lane gets its own seven bulb objects, indexed as the names list. Each is a mesh
		// with one new material named like PreStage0, not the LightOn material. Commands' LitBulbs
		// counts a bulb as lit only while its material is LightOn.
		for (int i = 0; i < 7; i++)
		{
			timing.leftLights[i] = Mesh(left, bulbs[i], 1).gameObject;
			timing.rightLights[i] = Mesh(right, bulbs[i], 1).gameObject;
		}
		// Both tree materials come from Resources by name, so RaceTiming swaps the bulbs between
		// these two shared materials.
		timing.lightOn = Material("LightOn");
		timing.lightOff = Material("LightOff");

		GameObject carCamera = Node("CarCamera", world);
		ui.carCamera = carCamera;
		carCamera.AddComponent<Camera>();
		carCamera.AddComponent<AudioListener>();
		CarCameras chase = carCamera.AddComponent<CarCameras>();
		Transform cameraStart = Node("CameraStart", world).transform;
		// Six units behind StartZ and two up, at z -81.8639.
		cameraStart.position = new Vector3(0f, 2f, StartZ - 6f);
		ui.cameraStart = cameraStart;
		GameObject mirror = Node("MirrorCamera", world);
		mirror.AddComponent<Camera>();
		mirror.AddComponent<InvertCamera>();

		RaceSetup setup = Node("RaceSetup", world).AddComponent<RaceSetup>();
		ui.raceSetup = setup;
		setup.timing = timing;
		setup.carCamera = chase;
		setup.multiplayerManager = multiplayer;
		setup.cameraStart = cameraStart;
		setup.track = track;
		// TrackCity is built inactive with Medium and High children from Lod; TrackDrag below is
		// inactive too.
		setup.trackCity = Node("TrackCity", track, false);
		Lod(setup.trackCity);
		setup.trackDrag = Node("TrackDrag", track, false);
		// Must stay after BuildPlay, which assigns ui.tachometer; without it this line has no
		// gauge to attach to. Redline becomes a child of the tachometer gauge node.
		setup.redline = Node("Redline", ui.tachometer.gameObject);
		setup.daySkybox = Material("DaySkybox");
		setup.nightSkybox = Material("NightSkybox");

		ui.turnTable = Node("TurnTable", world);
		ui.turnTable.AddComponent<Rotate>();
		ui.lobbyBiker = Node("LobbyBiker", world);
		// The helmet renderer gets two new materials, Helmet0 and Helmet1.
		SkinnedMeshRenderer helmet = Node("biker-v3", ui.lobbyBiker).AddComponent<SkinnedMeshRenderer>();
		helmet.materials = Materials("Helmet", 2);
	}

	static void BuildMain(UIController ui, GameObject main, GameObject race, GameObject upgrade, GameObject settings, GameObject credits, GameObject buyCoins)
	{
		// Home holds the tab buttons. Garage, TutorialNag and NoCar are built hidden beside it.
		ui.homeUI = Node("Home", main);
		// The bottom tabs; the Upgrade tab takes the shop back to its categories. Tune is reached from
		// the Race screen (RaceScreen.ModifyTune) and the results, where there is a bike to tune.
		GameObject[] tabs = { race, upgrade, settings, credits, buyCoins };
		List<GameObject> tabButtons = new List<GameObject>();
		foreach (GameObject target in tabs)
		{
			// Tab names follow the target screen: RaceButton, UpgradeButton, SettingsButton,
			// CreditsButton and BuyCoinsButton. Each has a Background sprite child.
			GameObject tab = Node(target.name + "Button", ui.homeUI);
			Node("Background", tab).AddComponent<UISprite>();
			MainScreenButton button = tab.AddComponent<MainScreenButton>();
			button.targetWindow = target;
			if (target == upgrade)
			{
				button.modificationListFilter = ModificationType.ENGINE;
			}
			tabButtons.Add(tab);
		}
		// The sixth tab targets Main itself, with showGarage set and showBackground off.
		GameObject garageTab = Node("GarageButton", ui.homeUI);
		Node("Background", garageTab).AddComponent<UISprite>();
		MainScreenButton garage = garageTab.AddComponent<MainScreenButton>();
		garage.targetWindow = main;
		garage.showGarage = true;
		garage.showBackground = false;
		tabButtons.Add(garageTab);
		// Filled only after all six tabs exist, so every tab's buttonsInGroup holds the same six,
		// itself included.
		foreach (GameObject tab in tabButtons)
		{
			tab.GetComponent<MainScreenButton>().buttonsInGroup = tabButtons.ToArray();
		}

		ui.vehicleUI = Node("Garage", main, false);
		GameObject stats = Node("Stats", ui.vehicleUI);
		ui.vehiclePower = Slider(stats, "Power");
		ui.vehicleGrip = Slider(stats, "Grip");
		ui.vehicleWeight = Slider(stats, "Weight");
		ui.vehicleStrength = Slider(stats, "Strength");
		ui.vehicleClass = Label(stats, "Class");
		ui.purchaseVehicle = Node("Purchase", ui.vehicleUI);
		ui.vehicleCostCash = Label(ui.purchaseVehicle, "CostCash");
		ui.vehicleCostGold = Label(ui.purchaseVehicle, "CostGold");
		ui.lockedVehicle = Node("Locked", ui.vehicleUI);
		// Fixed texts like this one give show something to print while their node is visible.
		Label(ui.lockedVehicle, "Text").text = "Gold only until your career unlocks this class";
		ui.activateVehicle = Node("Activate", ui.vehicleUI);
		ui.vehicleActive = Node("Active", ui.vehicleUI);
		Label(ui.vehicleActive, "Text").text = "Active";
		ui.repairSection = Node("Repair", ui.vehicleUI);
		ui.engineState = Label(ui.repairSection, "Engine");
		ui.tiresState = Label(ui.repairSection, "Tires");
		ui.repairCost = Label(ui.repairSection, "Cost");
		ui.repairCostGold = Label(ui.repairSection, "CostGold");
		ui.colorPicker = Node("ColorPicker", ui.vehicleUI);
		ui.riderColorPicker = Node("RiderColorPicker", ui.vehicleUI);
		ui.customColorPicker = Node("CustomColorPicker", ui.vehicleUI);
		// The custom picker's ColorSelector shows the current choice on its Selected texture
		// child.
		ColorSelector swatch = ui.customColorPicker.AddComponent<ColorSelector>();
		swatch.selectedColor = Node("Selected", ui.customColorPicker).AddComponent<UITexture>();

		ui.tutorialNag = Node("TutorialNag", main, false);
		Label(ui.tutorialNag, "Text").text = "New here? Take the tutorial!";
		ui.noCar = Node("NoCar", main, false);
		Label(ui.noCar, "Text").text = "You have no bike yet: browse the garage.";
		ui.buyMembership = Node("BuyMembership", main);
		ui.quitButton = Node("Quit", main);
		ui.leaderboardButton = Node("Leaderboards", main);
		ui.gpgsAgent = Node("GPGSAgent", main);
	}

	static void BuildOverlays(UIController ui, GameObject uiRoot)
	{
		ui.loadingScreen = Node("LoadingScreen", uiRoot, false);
		ui.pauseScreen = Node("PauseScreen", uiRoot, false);
		// A child of the pause screen, so it can only be visible while the pause screen is active.
		ui.quitWarning = Node("QuitWarning", ui.pauseScreen, false);
		ui.quitWarningCost = Label(ui.quitWarning, "Cost");
		ui.messageScreen = Node("Message", uiRoot, false);
		ui.messageLabel = Label(ui.messageScreen, "Text");
		ui.buyGoldPopUp = Node("BuyGoldPopUp", uiRoot, false);
		ui.infoBox = Node("InfoBox", uiRoot, false);
		ui.waitingLabel = Label(ui.infoBox, "Text");
		ui.startWarning = Node("StartWarning", uiRoot, false);
		ui.startCountdown = Label(ui.startWarning, "Countdown");
		ui.playerDQ = Node("PlayerDQ", uiRoot, false);
		Label(ui.playerDQ, "Text").text = "Disqualified!";
		ui.blownEngine = Node("BlownEngine", uiRoot, false);
		Label(ui.blownEngine, "Text").text = "Engine blown!";

		ui.enterDialIn = Node("EnterDialIn", uiRoot, false);
		// Both entry popups keep the value being entered in a child label named Current.
		ui.enterDialIn.AddComponent<SetDialIn>().current = Label(ui.enterDialIn, "Current");
		ui.enterCode = Node("EnterPIN", uiRoot, false);
		ui.enterCode.AddComponent<EnterPINScreen>().current = Label(ui.enterCode, "Current");
	}

	static void BuildRaceScreen(UIController ui, GameObject race)
	{
		// RaceScreen lives on the Race screen node. Its screens array at the end lists Career,
		// QuickRace and Multiplayer, all built inactive.
		RaceScreen screen = race.AddComponent<RaceScreen>();
		GameObject choices = Node("Choices", race);
		screen.leftLane = Button(choices, "LeftLane");
		screen.rightLane = Button(choices, "RightLane");
		screen.ghostYes = Button(choices, "GhostOn");
		screen.ghostNo = Button(choices, "GhostOff");
		screen.fullTree = Button(choices, "FullTree");
		screen.proTree = Button(choices, "ProTree");
		screen.streetLocation = Button(choices, "Street");
		screen.stripLocation = Button(choices, "Strip");

		GameObject career = Node("Career", race, false);
		CareerRaceListHandler raceList = career.AddComponent<CareerRaceListHandler>();
		// Inside Career, the groups list is built active and the races list inactive. Each list
		// copies a panel template that RegisterPrefabs registers.
		screen.careerRaceGroups = Node("CareerRaceGroups", career);
		RaceGroupListHandler groups = screen.careerRaceGroups.AddComponent<RaceGroupListHandler>();
		groups.list = List(screen.careerRaceGroups, "Groups", 600f);
		groups.panelPrefab = (GameObject)Resources.Load("RaceGroupPanel");
		screen.careerRaces = Node("CareerRaces", career, false);
		raceList.list = List(screen.careerRaces, "Races", 600f);
		raceList.panelPrefab = (GameObject)Resources.Load("CareerRacePanel");
		ui.careerRaceList = raceList;

		GameObject quickRace = Node("QuickRace", race, false);
		MakeLobby(quickRace, "QuickLobby", Lobby.LobbyType.QUICK, MultiplayerRaceType.HEADS_UP, "Quick Race", true);

		GameObject multiplayer = Node("Multiplayer", race, false);
		MultiplayerScreen online = multiplayer.AddComponent<MultiplayerScreen>();
		screen.multiplayerScreen = online;
		online.main = Node("Main", multiplayer);
		online.grudgeCount = Label(online.main, "GrudgeCount");
		online.bracketCount = Label(online.main, "BracketCount");
		online.headsupCount = Label(online.main, "HeadsUpCount");
		// Show prints these labels under their node names, Index990Count and Index690Count, not
		// the field names.
		online.index1050Count = Label(online.main, "Index990Count");
		online.index890Count = Label(online.main, "Index690Count");
		online.newbieCount = Label(online.main, "NewbieCount");
		online.vipCount = Label(online.main, "VIPCount");
		online.newbieLobbyJoinScreen = Node("NewbieJoin", online.main);
		online.vipLobbyJoinScreen = Node("VIPJoin", online.main);
		// Each lobby is built inactive with its race type and title. MultiplayerScreen keeps the
		// nodes, hence .gameObject.
		online.grudgeLobby = MakeLobby(multiplayer, "GrudgeLobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.GRUDGE, "Grudge", false).gameObject;
		online.bracketLobby = MakeLobby(multiplayer, "BracketLobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.BRACKET, "Bracket", false).gameObject;
		online.headsupLobby = MakeLobby(multiplayer, "HeadsUpLobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.HEADS_UP, "Heads Up", false).gameObject;
		online.index1050Lobby = MakeLobby(multiplayer, "Index990Lobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.INDEX990, "9.90 Index", false).gameObject;
		online.index890Lobby = MakeLobby(multiplayer, "Index690Lobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.INDEX690, "6.90 Index", false).gameObject;
		online.newbieLobby = MakeLobby(multiplayer, "NewbieLobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.NEWBIE, "Newbie", false).gameObject;
		online.vipLobby = MakeLobby(multiplayer, "VIPLobby", Lobby.LobbyType.MULTIPLAYER, MultiplayerRaceType.SUPPORTER, "VIP", false).gameObject;

		GameObject host = Node("HostScreen", multiplayer, false);
		HostScreen hostScreen = host.AddComponent<HostScreen>();
		online.hostScreen = hostScreen;
		hostScreen.left = Button(host, "Left");
		hostScreen.right = Button(host, "Right");
		hostScreen.city = Button(host, "City");
		hostScreen.world = Button(host, "World");
		hostScreen.warhouse = Button(host, "Warehouse");
		hostScreen.cityCenter = Button(host, "CityCenter");
		hostScreen.proTree = Button(host, "ProTree");
		hostScreen.fullTree = Button(host, "FullTree");
		hostScreen.privateRace = Button(host, "Private");
		hostScreen.publicRace = Button(host, "Public");
		hostScreen.wager = Label(host, "Wager");
		hostScreen.title = Label(host, "Title");

		screen.screens = new GameObject[] { career, quickRace, multiplayer };
	}

	static void BuildUpgrade(GameObject upgrade)
	{
		// The handler sits on the Upgrade screen itself. Categories are built visible and the
		// Parts list hidden.
		UpgradeListHandler shop = upgrade.AddComponent<UpgradeListHandler>();
		shop.categories = Node("Categories", upgrade);
		shop.listPanel = Node("Parts", upgrade, false);
		shop.list = List(shop.listPanel, "List", 600f);
		shop.panelPrefab = (GameObject)Resources.Load("ModificationDisplayPanel");
	}

	static void BuildTune(GameObject tuneScreen)
	{
		TuneScreen tune = tuneScreen.AddComponent<TuneScreen>();
		GameObject drivetrain = Node("Drivetrain", tuneScreen);
		GameObject suspension = Node("Suspension", tuneScreen, false);
		GameObject launch = Node("Launch", tuneScreen, false);
		GameObject help = Node("Help", tuneScreen, false);
		// Drivetrain is the only tab built active. tune.screens keeps this order: drivetrain,
		// suspension, launch, help.
		tune.screens = new GameObject[] { drivetrain, suspension, launch, help };

		tune.firstRatio = Tuning(drivetrain, "First", 0.5f, 4.5f, 0.01f, "0.00");
		tune.secondRatio = Tuning(drivetrain, "Second", 0.5f, 4.5f, 0.01f, "0.00");
		tune.thirdRatio = Tuning(drivetrain, "Third", 0.5f, 4.5f, 0.01f, "0.00");
		tune.fourthRatio = Tuning(drivetrain, "Fourth", 0.5f, 4.5f, 0.01f, "0.00");
		tune.fifthRatio = Tuning(drivetrain, "Fifth", 0.5f, 4.5f, 0.01f, "0.00");
		tune.sixthRatio = Tuning(drivetrain, "Sixth", 0.5f, 4.5f, 0.01f, "0.00");
		// The final drive runs 2 to 8, against 0.5 to 4.5 for each gear.
		tune.rearRatio = Tuning(drivetrain, "Final", 2f, 8f, 0.01f, "0.00");
		tune.frontSprocket = Sprocket(drivetrain, "FrontSprocket", 14, 18);
		tune.rearSprocket = Sprocket(drivetrain, "RearSprocket", 36, 48);
		tune.transmissionBlock = Node("TransmissionBlock", drivetrain);
		tune.rearRebound = Tuning(suspension, "Rebound", 0f, 5f, 0.1f, "0.0");
		tune.rearCompression = Tuning(suspension, "Compression", 0f, 5f, 0.1f, "0.0");
		tune.rearTravel = Tuning(suspension, "Travel", 0.1f, 0.5f, 0.01f, "0.00");
		tune.rearStiffness = Tuning(suspension, "Stiffness", 5f, 30f, 0.1f, "0.0");
		tune.wheelieBarHeight = Tuning(suspension, "WheelieBar", 0f, 5f, 0.1f, "0.0");
		tune.tirePSI = Tuning(suspension, "TirePSI", 0f, 40f, 0.5f, "0.0");
		tune.suspensionBlock = Node("SuspensionBlock", suspension);
		// The RPM sliders step by 100 and show no decimals. The launch RPM range 2000 to 9000 sits
		// below the rev limiter's 8000 to 13000 at its low end.
		tune.launchRPM = Tuning(launch, "LaunchRPM", 2000f, 9000f, 100f, "0");
		tune.revLimiter = Tuning(launch, "RevLimiter", 8000f, 13000f, 100f, "0");
		tune.shiftLight = Tuning(launch, "ShiftLight", 6000f, 13000f, 100f, "0");
		tune.launchBlock = Node("LaunchBlock", launch);
		tune.mechanicBlock = Node("MechanicBlock", help);
		tune.clearTuneLabel = Label(tuneScreen, "ClearTune");
		tune.customeTuneCashCost = Label(tuneScreen, "TuneCash");
		tune.customeTuneGoldCost = Label(tuneScreen, "TuneGold");
	}

	static void BuildPlay(UIController ui, GameObject play)
	{
		ui.raceUI = Node("RaceUI", play);
		GameObject dash = Node("Dash", ui.raceUI);
		ui.gear = Label(dash, "Gear");
		ui.speed = Label(dash, "Speed");
		ui.aiGear = Label(dash, "AIGear");
		ui.aiRPM = Label(dash, "AIRPM");
		ui.shiftLabel = Label(dash, "ShiftLabel");
		// The tachometer's angles run from 120 at 0 rpm to -120 at 13000. Tire temperature runs
		// from 90 at 0 to -90 at 100.
		ui.tachometer = Gauge(dash, "Tachometer", 0f, 13000f, 120f, -120f);
		ui.tireTemp = Gauge(dash, "TireTemp", 0f, 100f, 90f, -90f);
		ui.shiftLight = Node("ShiftLight", dash).AddComponent<UITexture>();
		// Alpha starts at 0. Show reports the shift light as on only when alpha is exactly 1, so
		// it reads off until something sets it.
		ui.shiftLight.color = new Color(1f, 0f, 0f, 0f);
		ui.tractionControl = Node("TractionControl", dash).AddComponent<UITexture>();
		ui.tractionControl.color = new Color(1f, 1f, 0f, 0f);
		ui.shiftLightOn = Node("ShiftLightOn", dash, false);
		ui.shiftLightOff = Node("ShiftLightOff", dash);
		ui.pauseButton = Node("Pause", ui.raceUI);
		// Pixel positions under the UI camera: Shift and Brake on the right, Launch on the left.
		// Brake's box spans y 240 to 360, clear of Shift's 40 to 160.
		TouchButton(ui.raceUI, "Shift", 1150f, 100f, "Shift");
		TouchButton(ui.raceUI, "LaunchControl", 130f, 100f, "Launch");
		ui.brakeButton = TouchButton(ui.raceUI, "Brake", 1150f, 300f, "Brake");

		// The tutorial's box belongs to the race, so it goes when the race's screen goes.
		ui.tutorial = Node("Tutorial", play, false);
		Tutorial tutorial = ui.tutorial.AddComponent<Tutorial>();
		tutorial.textBox = Label(ui.tutorial, "Text");
		tutorial.button = Node("Next", ui.tutorial);
	}

	/// <summary>
	/// Stores the value range and the two angles on the gauge. The needle is a child transform
	/// named Needle.
	/// </summary>
	static CircularGauage Gauge(GameObject parent, string name, float min, float max, float minAngle, float maxAngle)
	{
		GameObject go = Node(name, parent);
		CircularGauage gauge = go.AddComponent<CircularGauage>();
		gauge.minValue = min;
		gauge.maxValue = max;
		gauge.minAngle = minAngle;
		gauge.maxAngle = maxAngle;
		gauge.needle = Node("Needle", go).transform;
		return gauge;
	}

	static DisplayResults BuildRaceOver(GameObject raceOver)
	{
		DisplayResults results = raceOver.AddComponent<DisplayResults>();
		// Eight Mine/Theirs row pairs under Timeslips, with the two racer name labels beside them.
		GameObject slips = Node("Timeslips", raceOver);
		results.dialIn = LabelPair(slips, "Dial");
		results.rt = LabelPair(slips, "RT");
		results.sixty = LabelPair(slips, "60ft");
		results.sixSixtyET = LabelPair(slips, "660ET");
		results.sixSixtyMPH = LabelPair(slips, "660MPH");
		results.quarterET = LabelPair(slips, "1320ET");
		results.quarterMPH = LabelPair(slips, "1320MPH");
		results.overUnder = LabelPair(slips, "OverUnder");
		results.myName = Label(slips, "MyName");
		results.theirName = Label(slips, "TheirName");
		results.wonLost = Label(raceOver, "WonLost");
		results.margin = Label(raceOver, "Margin");
		results.them = Label(raceOver, "Them");
		results.payout = Label(raceOver, "Payout");
		results.sponsorBonus = Label(raceOver, "SponsorBonus");
		results.totalWinnings = Label(raceOver, "Total");
		results.note = Label(raceOver, "Note");
		GameObject state = Node("VehicleState", raceOver);
		results.engineState = Label(state, "Engine");
		results.tiresState = Label(state, "Tires");
		results.repairCost = Label(state, "RepairCost");
		results.repairCostGold = Label(state, "RepairCostGold");
		// The action buttons are captioned so show can print them. SendRep is a plain UIButton
		// with no caption.
		results.repair = Captioned(state, "Repair", "Repair");
		results.sendRep = Button(raceOver, "SendRep");
		results.watchVideo = Captioned(raceOver, "WatchVideo", "Watch a video");
		results.nextRace = Captioned(raceOver, "NextRace", "Next race");
		results.retry = Captioned(raceOver, "Retry", "Retry");
		results.tune = Captioned(raceOver, "Tune", "Tune");
		// The sponsor window starts hidden, holding its text label and three logo nodes that also
		// start hidden.
		results.sponsorWindow = Node("SponsorWindow", raceOver, false);
		results.sponsorText = Label(results.sponsorWindow, "Text");
		results.ybLogo = Node("TorveTroComLogo", results.sponsorWindow, false);
		results.bangShiftLogo = Node("LanmeTorLogo", results.sponsorWindow, false);
		results.raceIQLogo = Node("TorveTroLogo", results.sponsorWindow, false);
		return results;
	}

	static void BuildBuyCoins(GameObject buyCoins)
	{
		// For example, "250gold" yields the node Buy250gold, the caption "250 gold", and an item
		// ID ending in 250gold.
		string[] golds = { "100gold", "250gold", "500gold", "750gold" };
		foreach (string gold in golds)
		{
			GameObject button = Captioned(buyCoins, "Buy" + gold, gold.Replace("gold", " gold"));
			button.AddComponent<PurchaseButton>().itemID = "com.rendavo.twisted." + gold;
		}
		Node("RestorePurchases", buyCoins);
	}

	static void BuildSettings(GameObject settingsScreen)
	{
		SettingsScreen settings = settingsScreen.AddComponent<SettingsScreen>();
		settings.low = Button(settingsScreen, "Low");
		settings.medium = Button(settingsScreen, "Medium");
		settings.high = Button(settingsScreen, "High");
		settings.racerName = Label(settingsScreen, "RacerName");
		// The collider sits on the label's own node and starts disabled. Commands' touch skips
		// disabled colliders, so the name is entered with type, which writes the label directly.
		settings.inputCollider = settings.racerName.gameObject.AddComponent<BoxCollider>();
		settings.inputCollider.enabled = false;
		settings.enableSound = Button(settingsScreen, "SoundOn");
		settings.disableSound = Button(settingsScreen, "SoundOff");
		settings.enableErrorLogging = Button(settingsScreen, "ErrorLoggingOn");
		settings.disableErrorLogging = Button(settingsScreen, "ErrorLoggingOff");
		settings.googlePlay = Node("GooglePlay", settingsScreen);
		settings.enableGooglePlay = Button(settings.googlePlay, "On");
		settings.disableGooglePlay = Button(settings.googlePlay, "Off");
	}

	// The prototype level: the early DragBike with its OnGUI buttons, and Bike.
	static void BuildPrototype()
	{
		// Top face at y 0. It is 800 long, centred on z 200, so it runs from z -200 to 600.
		GameObject ground = Node("Ground", null);
		ground.transform.position = new Vector3(0f, -0.5f, 200f);
		ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 800f);

		GameObject dragBike = Node("DragBike", null);
		dragBike.AddComponent<Rigidbody>().mass = 250f;
		DragBike bike = dragBike.AddComponent<DragBike>();
		bike.COG = Node("COG", dragBike).transform;
		bike.frontWheel = Node("FrontWheel", dragBike).AddComponent<WheelCollider>();
		bike.rearWheel = Node("RearWheel", dragBike).AddComponent<WheelCollider>();
		bike.frontWheelModel = Node("FrontWheelModel", dragBike).transform;
		bike.rearWheelModel = Node("RearWheelModel", dragBike).transform;
		// Six forward ratios, falling from 3.6 to 0.9. The engine range is 2000 to 11000 rpm.
		bike.GearRatio = new float[] { 3.6f, 2.5f, 1.8f, 1.5f, 1.2f, 0.9f };
		bike.MaxEngineRPM = 11000f;
		bike.MinEngineRPM = 2000f;
		// A child of its bike: ShadowPlacement sets only the shadow's height and yaw.
		GameObject shadow = Node("Shadow", dragBike);
		dragBike.AddComponent<ShadowPlacement>().shadow = shadow.transform;

		GameObject second = Node("Bike", null);
		// Four units to the side of DragBike, with the same 250 mass.
		second.transform.position = new Vector3(4f, 0f, 0f);
		second.AddComponent<Rigidbody>().mass = 250f;
		Bike other = second.AddComponent<Bike>();
		other.COG = Node("COG", second).transform;
		other.frontWheelCollider = Node("FrontWheel", second).AddComponent<WheelCollider>();
		other.rearWheelCollider = Node("RearWheel", second).AddComponent<WheelCollider>();
		other.frontWheelMesh = Mesh(second, "FrontWheelMesh", 1);
		other.rearWheelMesh = Mesh(second, "RearWheelMesh", 1);

		// A root node whose LoadScene returns to TrackWork.
		Node("Back", null).AddComponent<LoadScene>().sceneName = GameScene;
	}

	static void RegisterPrefabs()
	{
		// Six bike prefabs, registered under these exact names.
		foreach (string bike in new string[] { "Bandit", "Cati748", "Augusta", "CBRCustom", "HBusa", "CBR1000" })
		{
			Bike(bike);
		}
		// Sets 2 to 8, formatted to two digits: 02Whl Drag Front and 02Whl Drag Rear up to 08Whl
		// Drag Rear, fourteen wheel prefabs in all.
		for (int set = 2; set <= 8; set++)
		{
			Wheel(set.ToString("00") + "Whl Drag Front");
			Wheel(set.ToString("00") + "Whl Drag Rear");
		}
		foreach (string piece in new string[] { "TrackAccessories_Warehouse", "TrackAccessories_World", "TrackAccessories_CityStreet", "Con_Alley" })
		{
			// Each track accessory prefab gets Medium and High children through Lod.
			GameObject track = Prefab(piece);
			Lod(track);
		}
		// The list and lobby templates. The builders above load these by name.
		ModificationPanel();
		RaceGroupPanel();
		CareerRacePanel();
		RaceLinePanel();
	}

	/// <summary>
	/// Made without Node, so it has no parent. Resources.Register files it under its name, which is
	/// what later Resources.Load calls with the same name find.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Resources.Register(name, go);
		return go;
	}

	/// <summary>
	/// Two new materials named after the prefab plus 0 and 1, and a CustomWheel.
	/// </summary>
	static GameObject Wheel(string name)
	{
		GameObject wheel = Prefab(name);
		wheel.AddComponent<MeshRenderer>().materials = Materials(name, 2);
		wheel.AddComponent<CustomWheel>();
		return wheel;
	}

	// A bike: the vehicle-physics parts, the game's controller, its style and the children the
	// scripts find by name.
	static void Bike(string resourceName)
	{
		GameObject bike = Prefab(resourceName);
		Rigidbody body = bike.AddComponent<Rigidbody>();
		body.mass = 1300f;
		Drivetrain drivetrain = bike.AddComponent<Drivetrain>();
		AxisCarController axis = bike.AddComponent<AxisCarController>();
		bike.AddComponent<Axles>();
		bike.AddComponent<CarDynamics>();
		bike.AddComponent<SoundController>();
		bike.AddComponent<PhotonView>();
		MobileCarControllerProxy proxy = bike.AddComponent<MobileCarControllerProxy>();
		ApplyVehicleStyle style = bike.AddComponent<ApplyVehicleStyle>();
		bike.AddComponent<WheelieBar>();
		bike.AddComponent<FlipStop>();

		// Car holds the renderers ApplyVehicleStyle is given: body, fork and swingarm, plus the
		// rider animation node.
		GameObject car = Node("Car", bike);
		proxy.car = car;
		Node("bikerider", car).AddComponent<Animation>();
		// The body has two materials. fairingsMaterialIndex 1 below points at the second, body1.
		style.bodyRenderer = Mesh(car, "body", 2);
		style.forkRenderer = Mesh(car, "fork", 1);
		style.fairingsMaterialIndex = 1;
		style.swingArm = Mesh(car, "swingarm", 1);
		style.mainMaterial = new Material(resourceName + "Paint");
		Node("Hood", car);
		Node("Spoiler", car);
		MeshCollider hull = Node("Hull", car).AddComponent<MeshCollider>();
		hull.transform.localScale = new Vector3(0.8f, 1.2f, 2f);

		proxy.bikerGroup = Node("BikerGroup", bike);
		proxy.bikerGroup.AddComponent<Animation>();
		proxy.biker = Node("Biker", proxy.bikerGroup);
		style.rider = proxy.biker.AddComponent<SkinnedMeshRenderer>();
		style.rider.materials = Materials("Rider", 2);

		Dashboard dashboard = Node("Dashboard", bike).AddComponent<Dashboard>();
		dashboard.carController = axis;
		dashboard.drivetrain = drivetrain;
		dashboard.controllerProxy = proxy;

		GameObject cameras = Node("Cameras", bike);
		Node("CameraRoof", cameras, false).AddComponent<Camera>();
		Node("CameraDriversAway", cameras, false).AddComponent<Camera>();

		proxy.contactPoint = Node("FrontWheelContact", bike).transform;
		proxy.contactPoint.localPosition = new Vector3(0f, 0f, 0.9f);

		style.frontWheelHolder = Node("FrontWheelHolder", bike);
		style.rearWheelHolder = Node("RearWheelHolder", bike);
		// Each holder gets the child Wheel first, so GetChild(0) below returns it. Adding another
		// child ahead of it would change what style receives.
		foreach (GameObject holder in new GameObject[] { style.frontWheelHolder, style.rearWheelHolder })
		{
			GameObject wheel = Node("Wheel", holder);
			wheel.AddComponent<MeshRenderer>().materials = Materials("Wheel", 2);
			wheel.AddComponent<CustomWheel>();
		}
		style.bikeFrontWheel = style.frontWheelHolder.transform.GetChild(0).GetComponent<MeshRenderer>();
		style.bikeRearWheel = style.rearWheelHolder.transform.GetChild(0).GetComponent<MeshRenderer>();

		// Four wheel nodes, each with a Whl Drag child. The proxy keeps the RL and FL children,
		// and style keeps the two rear nodes.
		GameObject wheelRR = Node("wheelRR", bike);
		GameObject wheelRL = Node("wheelRL", bike);
		GameObject wheelFR = Node("wheelFR", bike);
		GameObject wheelFL = Node("wheelFL", bike);
		Node("Whl Drag RR", wheelRR);
		proxy.rearWheel = Node("Whl Drag RL", wheelRL).transform;
		Node("Whl Drag FR", wheelFR);
		proxy.frontWheel = Node("Whl Drag FL", wheelFL).transform;
		style.swingArmSet = Node("SwingArmSet", bike).transform;
		style.unityCarLeftRearWheelHolder = wheelRL;
		style.unityCarRightRearWheelHolder = wheelRR;
		// Each swingarm level is further negative: -0.7 stock, then -0.9, -1.0 and -1.15.
		style.swingarmStockPos = -0.7f;
		style.swingarmLevel1Pos = -0.9f;
		style.swingarmLevel2Pos = -1.0f;
		style.swingarmLevel3Pos = -1.15f;
		// Wheelie bars and the NOS bottle start hidden.
		style.wheelieBars = Node("WheelieBars", bike, false);
		style.NOSBottle = Node("NOSBottle", bike, false);

		// Three particle systems on their own nodes: two smoke emitters, left and right, and
		// SmokeBlowup.
		proxy.smokeLeft = Node("SmokeLeft", bike).AddComponent<ParticleSystem>();
		proxy.smokeRight = Node("SmokeRight", bike).AddComponent<ParticleSystem>();
		proxy.smokeBlowup = Node("SmokeBlowup", bike).AddComponent<ParticleSystem>();
	}

	// The list-item templates the lists copy.
	static void ModificationPanel()
	{
		GameObject panel = Prefab("ModificationDisplayPanel");
		ModificationDisplay card = panel.AddComponent<ModificationDisplay>();
		// The display's own name field, holding the label node Name.
		card.name = Label(panel, "Name");
		card.cashCost = Label(panel, "Cash");
		card.goldCost = Label(panel, "Gold");
		card.texture = Node("Icon", panel).AddComponent<UITexture>();
		GameObject bars = Node("Bars", panel);
		card.power = Slider(bars, "Power");
		card.newPower = Slider(bars, "NewPower");
		card.powerAddition = Label(bars, "PowerAddition");
		card.grip = Slider(bars, "Grip");
		card.newGrip = Slider(bars, "NewGrip");
		card.gripAddition = Label(bars, "GripAddition");
		card.weight = Slider(bars, "Weight");
		card.newWeight = Slider(bars, "NewWeight");
		card.weightRemoval = Label(bars, "WeightRemoval");
		card.strength = Slider(bars, "Strength");
		card.newStrength = Slider(bars, "NewStrength");
		card.strengthAddition = Label(bars, "StrengthAddition");
		card.installedLabel = Node("Installed", panel);
		Label(card.installedLabel, "Text").text = "Installed";
		card.buyNowButton = Node("BuyNow", panel);
		card.installNowButton = Node("InstallNow", panel);
		card.goldCoins = Node("GoldCoins", panel);
		card.orLabel = Node("Or", panel);
		card.addGold = Node("AddGold", panel);
		card.membersOnly = Node("MembersOnly", panel);
		card.goldOnly = Node("GoldOnly", panel);
		// GoldOnly carries its label on its own node, not on a child, with a fixed text.
		card.goldOnly.AddComponent<UILabel>().text = "Gold only";
	}

	static void RaceGroupPanel()
	{
		GameObject panel = Prefab("RaceGroupPanel");
		RaceGroupDisplay group = panel.AddComponent<RaceGroupDisplay>();
		group.name = Label(panel, "Name");
		group.description = Label(panel, "Description");
		group.complete = Label(panel, "Complete");
		group.background = Node("Background", panel).AddComponent<UITexture>();
		group.lockedScreen = Node("Locked", panel);
		// Locked panels show fixed text, the same as CareerRacePanel below.
		Label(group.lockedScreen, "Text").text = "Locked";
	}

	static void CareerRacePanel()
	{
		GameObject panel = Prefab("CareerRacePanel");
		CareerRaceDisplay entry = panel.AddComponent<CareerRaceDisplay>();
		entry.name = Label(panel, "Name");
		entry.opponent = Label(panel, "Opponent");
		entry.payout = Label(panel, "Payout");
		entry.track = Label(panel, "Track");
		entry.lockedScreen = Node("Locked", panel);
		Label(entry.lockedScreen, "Text").text = "Locked";
	}

	static void RaceLinePanel()
	{
		GameObject line = Prefab("MultiplayerRaceLine");
		MultiplayerRaceLine row = line.AddComponent<MultiplayerRaceLine>();
		// row.name is the line's own field taking the Name label. The prefab itself is registered
		// as MultiplayerRaceLine.
		row.name = Label(line, "Name");
		row.comboDetails = Label(line, "Combo");
		row.dial = Label(line, "Dial");
		row.wager = Label(line, "Wager");
		row.treeType = Label(line, "Tree");
		row.membershipIcon = Node("Member", line);
	}
}

/*
 * Runs the game's menus, garage and in-race display as one scene-wide MonoBehaviour that other
 * code reaches through the static Instance. Start sets up ads, links the race timing's
 * RaceComplete event to a delayed results screen, and either shows the tutorial prompt or builds
 * the garage bikes. ShowScreen is the central navigation path: it hides the other screens, sets
 * the headers and background, refreshes the garage bike for the main screen, and loads or saves
 * tuning when entering or leaving the Tune screen. The garage methods share vehicleIndex, which
 * indexes both the preview objects in vehicles and the data in Vehicle.Vehicles; LoadVehicles
 * sizes the first array to match the second. Pausing, quitting and app suspension each coordinate
 * Time.timeScale, the audio listener, race wagers and the Photon room.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// Instance is assigned only in Start, so any code that reaches this object through Instance before
/// this component's Start has run gets null.
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// ShakeCamera starts the shake with this value as the largest random offset, in world units,
    /// applied to the car camera.
    /// </summary>
    public float cameraShakeMagnitude = 1f;
    /// <summary>
    /// Update uses this as the rate of the Lerp that shrinks the shake, so a larger value ends the
    /// shake sooner. With 2 at 60 fps each frame keeps about 96.7% of the amplitude, so a shake of
    /// 1 drops under the 0.01 cutoff after about 136 frames, roughly 2.3 seconds.
    /// </summary>
    public float cameraShakeDuration = 2f;
    private void Start()
    {
        // Sets up the ad plugin and starts loading an interstitial at once, so one can be ready by
        // the time it is needed.
        AdmobAd.Instance().Init(null, "ADMOB_AD_UNIT_ID_1", null, "ADMOB_AD_UNIT_ID_2", null, null, false);
        AdmobAd.Instance().LoadInterstitialAd(true);
        // The second argument is Unity Ads' test-mode flag; precaching lets ads download before
        // they are requested.
        Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
        Advertisement.allowPrecache = true;
        // Stops the device screen from dimming, since during a race the player may not touch it
        // for long stretches.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // HandleRaceComplete fills in the results at once and shows them after raceOverDelay
        // seconds.
        timing.RaceComplete += HandleRaceComplete;
        // Set before the calls below because RefreshBalances, among others, is reached through
        // Instance.
        Instance = this;
        // At this point vehicles may still be empty, so ShowScreen skips the garage refresh; the
        // next line then hides the background that ShowScreen just turned on.
        ShowScreen("Main");
        background.SetActive(false);
        // The flag is 1 once the player has chosen never to see the tutorial again. Until it is
        // set, bikes are not built here; TutorialLater, TutorialNever or the end of the tutorial
        // race load them instead.
        if (DataStore.GetInt("TutorialComplete", 0) != 1)
        {
            tutorialNag.SetActive(true);
        }
        else
        {
            tutorialNag.SetActive(false);
            LoadVehicles();
        }
        // On iOS and Amazon builds the quit, leaderboard and membership buttons are hidden.
        if ((GameState.isIOS || GameState.isAmazon))
        {
            quitButton.SetActive(false);
            leaderboardButton.SetActive(false);
            buyMembership.SetActive(false);
        }
        HideMessage();
		Instance.RefreshBalances();
        // This test reads the inspector field isAmazon, while the test above reads
        // GameState.isAmazon; the two can differ.
        if(isAmazon || GameState.isIOS)
        {
            gpgsAgent.SetActive(false);
        }
    }

    private void HandleonBillerReady(UnibillState obj)
    {
       
    }

    /// <summary>
    /// ShowScreen finds a screen by its GameObject name and uses the first match, so two screens
    /// must not share a name.
    /// </summary>
    public UnityEngine.GameObject[] screens;
    public RaceTiming timing;
    public GameObject enterCode;
    public UnityEngine.GameObject header;
    public UnityEngine.GameObject topHeader;
    public UnityEngine.GameObject background;
    public UnityEngine.GameObject track;
    public UnityEngine.GameObject carCamera;
    public UnityEngine.Transform cameraStart;
    public UnityEngine.Camera uiCamera;
    public UnityEngine.Transform carCameras;
    /// <summary>
    /// Turntable preview copies of the bikes, in the same order as Vehicle.Vehicles. A null entry
    /// has not been built yet, and ShowVehicle creates it on first view.
    /// </summary>
    public UnityEngine.GameObject[] vehicles;
    public UnityEngine.GameObject turnTable;
    public UnityEngine.GameObject lobbyBiker;
    /// <summary>
    /// The bike shown in the garage. It indexes both vehicles and Vehicle.Vehicles and wraps around
    /// in NextVehicle and PreviousVehicle.
    /// </summary>
    private int vehicleIndex = 0;
    public UnityEngine.GameObject raceUI;
    public UnityEngine.GameObject homeUI;
    public UnityEngine.GameObject enterDialIn;
    public UnityEngine.GameObject loadingScreen;
    public UnityEngine.GameObject pauseScreen;
    public UnityEngine.GameObject pauseButton;
    public UnityEngine.GameObject messageScreen;
    public UnityEngine.GameObject buyGoldPopUp;
    public UnityEngine.GameObject brakeButton;
    public UnityEngine.GameObject quitWarning;
    public UnityEngine.GameObject quitButton;
    public UnityEngine.GameObject leaderboardButton;
    public UITexture tractionControl;
    public UITexture shiftLight;
    public UILabel quitWarningCost;
    public UILabel messageLabel;
    public UILabel engineState;
    public UILabel tiresState;
    public UILabel repairCost;
    public UILabel repairCostGold;
    public UILabel waitingLabel;
    public UnityEngine.GameObject repairSection;
    public UnityEngine.GameObject colorPicker, riderColorPicker, customColorPicker;
    public RaceSetup raceSetup;
    public UnityEngine.GameObject blownEngine;
    public UnityEngine.GameObject infoBox;
    /// <summary>
    /// While this is true, Update blinks the blown-engine indicator. StartRace clears it.
    /// </summary>
    private bool engineBlown = false;
    public bool wantedLeaderboard = false;
    public Replay replayManager;
    public Replay replayManagerReplay;
    public GameObject[] activeVehicles = new GameObject[2];

    public bool amazonAdLogging = false;
    public bool amazonAdTesting = false;
    public AdProvider adProvider;
    public bool isAmazon = false;

    /// <summary>
    /// Name of the last screen shown. ShowScreen reads it to save tuning when the player leaves the
    /// Tune screen.
    /// </summary>
    public string previousScreen = "Main";
    public string amazonAppKey = string.Empty;

    /// <summary>
    /// Current shake amplitude. Update shrinks it every frame and stops shaking once it falls to
    /// 0.01 or below.
    /// </summary>
    public float cameraShakeTargetMagnitude;
    /// <summary>
    /// Camera position taken when the shake starts. The random offsets are added to its x and y.
    /// </summary>
    public Vector3 cameraShakeBasePosition;

    public int swipeThreshold = 100;
    /// <summary>
    /// Seconds between the end of a race and the results screen.
    /// </summary>
    public float raceOverDelay = 3;

    public UILabel gear;
    public UILabel speed;
    public UILabel cash;
    public UILabel gold;
    public UILabel rep;
    public UILabel aiGear;
    public UILabel aiRPM;
    public GameObject tutorial;

    public CircularGauage tachometer, tireTemp;
    public GameObject shiftLightOn, shiftLightOff;
    public UILabel shiftLabel;
    public UISlider vehiclePower, vehicleGrip, vehicleWeight, vehicleStrength; 
    public UILabel vehicleClass;

	public GameObject startWarning;
    public UILabel startCountdown;
    public UnityEngine.GameObject playerDQ;
    public UnityEngine.GameObject vehicleUI;
    public UILabel vehicleCostCash;
    public UILabel vehicleCostGold;
    public GameObject activateVehicle;
    public GameObject vehicleActive;
    public GameObject purchaseVehicle;
    public GameObject lockedVehicle;


	private Vector2 touchDown = new Vector2();
	private Vector2 touchUp = new Vector2();

    /// <summary>
    /// Decides whether the Main screen shows the garage (bike browser) or the home UI. HideNoCar
    /// sets it.
    /// </summary>
    public bool inGarage = false;
    public GameObject noCar;

    public GameObject tutorialNag;
    public GameObject buyMembership;

    public DisplayResults displayResultsScript;
    public CareerRaceListHandler careerRaceList;
    public GameObject gpgsAgent;

    public static UIController Instance;

    /// <summary>
    /// Camera mode counter that cycles 0, 1, 2. It uses the same codes as the saved "Camera"
    /// preference read by ShowView.
    /// </summary>
    private int currentCamera = 0;

    /// <summary>
    /// Opens the PIN dialog in remote mode. EnterPIN opens the same dialog but does not touch
    /// isRemote, so whatever value was last set stays.
    /// </summary>
    public void EnterCode()
    {
        enterCode.SetActive(true);
        EnterPINScreen.Instance.isRemote = true;
    }

    /// <summary>
    /// Alpha is changed only when it is exactly 0 or 1, so calling this every frame does not
    /// reassign the colour once it is in the wanted state. A texture with some other alpha is left
    /// as it is.
    /// </summary>
    public void ShowShiftLight(bool show)
    {
        if (shiftLight == null)
        {
            return;
        }

        if (show && shiftLight.color.a == 0)
        {
            shiftLight.color = new Color(shiftLight.color.r, shiftLight.color.g, shiftLight.color.b, 1f);
        }
        else if (!show && shiftLight.color.a == 1)
        {
            shiftLight.color = new Color(shiftLight.color.r, shiftLight.color.g, shiftLight.color.b, 0f);
        }
    }

    /// <summary>
    /// Works like ShowShiftLight, applied to the traction-control indicator.
    /// </summary>
    public void ShowTractionControl(bool show)
    {
        if (tractionControl == null)
        {
            return;
        }

        if (show && tractionControl.color.a == 0)
        {
            tractionControl.color = new Color(tractionControl.color.r, tractionControl.color.g, tractionControl.color.b, 1f);
        }
        else if (!show && tractionControl.color.a == 1)
        {
            tractionControl.color = new Color(tractionControl.color.r, tractionControl.color.g, tractionControl.color.b, 0f);
        }
    }

    public void ShowCredits()
    {
        ShowScreen("Credits");
    }

    /// <summary>
    /// Reads the saved camera choice. 0 turns on the main car camera and its audio listener, 1 the
    /// roof child camera, and 2 the driver-away child camera. Any other value leaves every camera
    /// off after DisableCameras. Modes 1 and 2 leave the main camera's AudioListener disabled.
    /// </summary>
    public void ShowView()
    {
        DisableCameras();
        
        switch (DataStore.GetInt("Camera", 0))
        {
            case 0:
                carCamera.GetComponent<AudioListener>().enabled = true;
                carCamera.GetComponent<Camera>().enabled = true;
                break;
            case 1:
                carCameras.FindChild("CameraRoof").gameObject.SetActive(true);
                break;
            case 2:
                carCameras.FindChild("CameraDriversAway").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The counter starts at 0, not at the saved preference, so the first press after loading
    /// always picks mode 1. For example, a saved 2 becomes 1. If carCameras is null, the counter
    /// still advances but nothing is saved or re-enabled, so every camera stays off.
    /// </summary>
    public void ChangeView()
    {
        DisableCameras();
        currentCamera++;
        if (currentCamera > 2)
        {
            currentCamera = 0;
        }

        if (carCameras != null)
        {
            DataStore.SetInt("Camera", currentCamera);
            ShowView();
        }
    }
    
    /// <summary>
    /// Turns off the main car camera and deactivates every direct child of carCameras, so that
    /// ShowView can turn on exactly one camera.
    /// </summary>
    public void DisableCameras()
    {
        carCamera.GetComponent<AudioListener>().enabled = false;
        carCamera.GetComponent<Camera>().enabled = false;
        if (carCameras != null)
        {
            foreach(Transform child in carCameras)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// All messages share one label, so a second call before the screen is closed replaces the
    /// first text.
    /// </summary>
    public void PopMessage(string message)
    {
        messageLabel.text = message;
        messageScreen.SetActive(true);
    }

    /// <summary>
    /// Requires GameState.currentRace to be non-null. A null or empty password gives the plain
    /// waiting text. For a race that is not multiplayer, the box still opens but keeps its previous
    /// text.
    /// </summary>
    public void ShowWaiting()
    {
        Debug.Log("Showing waiting...");
        infoBox.SetActive(true);
        if (GameState.currentRace.type == RaceType.MULTIPLAYER)
        {
            MultiplayerRace race = (MultiplayerRace)GameState.currentRace;
            if (race.password != string.Empty && race.password != null)
            {
                waitingLabel.text = "Waiting for competitor to join.\r\nRace PIN: " + race.password;
            }
            else
            {
                waitingLabel.text = "Waiting for competitor to join.";
            }
        }
        else
        {
            Debug.Log("Not multiplayer");
        }
    }

    /// <summary>
    /// Uses the same label and box as ShowWaiting, so the two overwrite each other.
    /// </summary>
    public void PopInfo(string text)
    {
        waitingLabel.text = text;
        infoBox.SetActive(true);
    }

    public void HideWaiting()
    {
        infoBox.SetActive(false);
    }

    public void HideMessage()
    {
        messageScreen.SetActive(false);
    }

    public void BlownUp()
    {
        Instance.ShowBlownEngine();
        Instance.ShakeCamera();
    }

    public void ShowBlownEngine()
    {
        engineBlown = true;
    }

    /// <summary>
    /// Saves where the camera is now. Update then moves it around that point, using one random
    /// value for both x and y, which makes the shake move along a diagonal.
    /// </summary>
    public void ShakeCamera()
    {
        cameraShakeBasePosition = carCamera.transform.position;
        cameraShakeTargetMagnitude = cameraShakeMagnitude;
    }

    public void EnterPIN()
    {
        enterCode.SetActive(true);
    }

    /// <summary>
    /// The tutorial race must be stored in GameState before StartRace, which reads
    /// currentRace.isTutorial and its other settings. The player takes lane 0 against an AI.
    /// </summary>
    public void TutorialNow()
    {
        GameState.currentRace = Race.Tutorial();
        tutorial.GetComponent<Tutorial>().Initialize();
        StartRace(0, true);
    }

    /// <summary>
    /// Does not write TutorialComplete, so the prompt appears again on the next launch.
    /// </summary>
    public void TutorialLater()
    {
        tutorialNag.SetActive(false);
        LoadVehicles();
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Saves the flag that Start checks, so the prompt does not appear on later launches.
    /// </summary>
    public void TutorialNever()
    {
        tutorialNag.SetActive(false);
        DataStore.SetInt("TutorialComplete", 1);
        LoadVehicles();
    }

    /// <summary>
    /// Undoes PauseOn first: audio resumes only when sound is enabled, and time scale goes back to
    /// 1. It then settles the race, leaves any Photon room, and returns to Main without the
    /// background. The cars are cleared last, after ShowScreen has also called
    /// MultiplayerManager.LeaveRace.
    /// </summary>
    public void ExitGame()
    {
        pauseScreen.SetActive(false);
        if (GameState.EnableSound)
        {
            AudioListener.pause = false;
        }
        Time.timeScale = 1f;
        if (GameState.currentRace != null)
        {
            //if tuning race, stop the replay recording and playback
            if (GameState.currentRace.type == RaceType.TESTNTUNE && Instance.replayManager != null && Instance.replayManagerReplay != null)
            {
                Instance.replayManager.StopRecording();
                Instance.replayManagerReplay.StopReplay();
            }
            if (GameState.currentRace.type == RaceType.MULTIPLAYER)
            {
                // A multiplayer wager taken in StartRace is credited back on exit while no opponent
                // is present (the quit warning says leaving then costs it), with the same member
                // discount applied so the refund matches the amount spent.
                if (GameState.currentRace.payout > 0 && MultiplayerManager.Instance.networkCar == null)
                {
                    GameState.AddCash(Utility.MemberDiscount(GameState.currentRace.payout));
                }
            }
        }
        // Leaves only when connected and inside a room, so a single-player exit sends nothing to
        // the network.
        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        if (MultiplayerManager.Instance != null)
        {
            MultiplayerManager.Instance.currentRoomOptions = null;
        }
        ShowScreen("Main", true, true, true, false);
        ClearCars();
    }

    public void CancelDialIn()
    {
        enterDialIn.SetActive(false);
    }

    /// <summary>
    /// No-argument form for UI buttons. It toggles pause and shows the pause screen.
    /// </summary>
    public void PauseGame()
    {
        PauseGame(true);
    }

    /// <summary>
    /// The quit warning appears only in a paid multiplayer race once an opponent car exists. It
    /// shows the full payout, not the member-discounted amount, formatted with "$0,0", for example
    /// 1500 as "$1,500". Pausing the audio and setting timeScale to 0 freezes physics and anything
    /// that uses scaled time.
    /// </summary>
    public void PauseOn(bool showPauseScreen)
    {
        if (showPauseScreen)
        {
            infoBox.SetActive(false);
            pauseScreen.SetActive(true);
            if (GameState.currentRace.type == RaceType.MULTIPLAYER && GameState.currentRace.payout > 0 && MultiplayerManager.Instance.networkCar != null)
            {
                quitWarning.SetActive(true);
                quitWarningCost.text = GameState.currentRace.payout.ToString("$0,0");
            }
            else
            {
                quitWarning.SetActive(false);
            }
        }
        else
        {
            quitWarning.SetActive(false);
        }
        AudioListener.pause = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Counts direct children of the track that carry a car controller. A local player plus one
    /// remote car gives 2, so the result is true.
    /// </summary>
    public bool MultipleCars()
    {
        int playerCount = 0;
        foreach (Transform child in Instance.track.transform)
        {
            if (child != null) {
                MobileCarControllerProxy carController = child.GetComponent<MobileCarControllerProxy>();
                if (carController != null)
                {
                    playerCount++;
                }
            }
        }
        return (playerCount > 1);
    }

    /// <summary>
    /// Networked cars, those with a PhotonView, are removed through PhotonNetwork.Destroy so that
    /// other clients drop them too. Every other car is destroyed locally.
    /// </summary>
    public void ClearCars()
    {
        foreach (Transform child in Instance.track.transform)
        {
            if (child != null) {
                MobileCarControllerProxy carController = child.GetComponent<MobileCarControllerProxy>();
                if (carController != null)
                {
                    carController.Destroy();
                    if (carController.gameObject != null)
                    {
                        if (carController.gameObject.GetComponent<PhotonView>() != null)
                        {
                            PhotonNetwork.Destroy(carController.gameObject.GetComponent<PhotonView>());
                        }
                        else 
                        {
                            Destroy(carController.gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides both pause overlays and restores normal time. Audio stays paused when sound is
    /// disabled.
    /// </summary>
    public void PauseOff()
    {
        pauseScreen.SetActive(false);
        quitWarning.SetActive(false);
        if (GameState.EnableSound)
        {
            AudioListener.pause = false;
        }
        Time.timeScale = 1;
    }

    /// <summary>
    /// A time scale of 0 serves as the paused marker, so anything else that sets timeScale to 0
    /// makes the next call unpause.
    /// </summary>
    public void PauseGame(bool showPauseScreen)
    {
        if (Time.timeScale == 0)
        {
            PauseOff();
        }
        else
        {
            PauseOn(showPauseScreen);
        }
    }

    /// <summary>
    /// When the app is suspended inside a Photon room, the player leaves it unless the current race
    /// is a multiplayer race with a PIN. Rooms of PIN races are left as they are. This also runs
    /// when the current race is not multiplayer at all.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (Instance != null)
        {
            MultiplayerRace race = null;
            if (GameState.currentRace != null && GameState.currentRace is MultiplayerRace)
            {
                race = (MultiplayerRace)GameState.currentRace;
            }
            if (paused && PhotonNetwork.connected && PhotonNetwork.inRoom)
            {
                if (race == null || (race != null && (race.password == string.Empty || race.password == null)))
                {
                    // close the room, completely.
                    PhotonNetwork.room.open = false;
                    PhotonNetwork.room.visible = false;
                    PhotonNetwork.LeaveRoom();
                    // Sends the queued leave right away instead of waiting for the next regular
                    // network send, since the app is being suspended.
                    PhotonNetwork.networkingPeer.SendOutgoingCommands();
                    if (MultiplayerManager.Instance != null)
                    {
                        MultiplayerManager.Instance.currentRoomOptions = null;
                    }
                    ClearCars();
                }
            }
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchDown = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        // Blinks once per second, half on and half off. At t=1.0, 2 % 2 = 0 and it shows; at
        // t=1.5, 3 % 2 = 1 and it hides; at t=1.2, 2.4 rounds to 2 and it shows.
        if (engineBlown)
        {
            if (Mathf.RoundToInt(Time.time * 2f) % 2f == 0)
            {
                blownEngine.SetActive(true);
            }
            else
            {
                blownEngine.SetActive(false);
            }
        }
        else
        {
            if (blownEngine.activeSelf)
            {
                Debug.Log("Disabling blown engine");
                blownEngine.SetActive(false);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            touchUp = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

           CalculateMove();
        }

        // Each frame the offset is a new random value within the current amplitude, and the
        // amplitude eases toward 0. Because deltaTime is 0 while paused, the shake stays frozen
        // during a pause.
        if (cameraShakeTargetMagnitude > 0.01f)
            {
                float rand = UnityEngine.Random.Range(-cameraShakeTargetMagnitude, cameraShakeTargetMagnitude);
                carCamera.transform.position = new Vector3(cameraShakeBasePosition.x + rand, cameraShakeBasePosition.y + rand, carCamera.transform.position.z);
                cameraShakeTargetMagnitude = Mathf.Lerp(cameraShakeTargetMagnitude, 0f, Time.deltaTime * cameraShakeDuration);
            }
        // The pause button is hidden during a multiplayer race once two or more cars are on the
        // track, and shown again in every other case. MultipleCars walks the track's children
        // every frame.
        if (GameState.currentRace != null && GameState.currentRace.type == RaceType.MULTIPLAYER && pauseButton.activeSelf && MultipleCars())
        {
            pauseButton.SetActive(false);
        }
        else if (pauseButton.activeSelf == false)
        {
            if (GameState.currentRace == null || GameState.currentRace.type != RaceType.MULTIPLAYER || !MultipleCars())
            {
                pauseButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// If the player is not signed in, the request is noted in wantedLeaderboard before login
    /// starts, instead of opening the leaderboards now.
    /// </summary>
    public void ShowLeaderboards()
    {
        if (GameState.EnableGooglePlay && GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().ShowAllLeaderboards();
        }
        else
        {
            wantedLeaderboard = true;
            GoogleGPGS.Instance().Login();
        }


    }

    /// <summary>
    /// Opens an external web page in the system browser.
    /// </summary>
    public void ShowFacebook()
    {
        Application.OpenURL("http://www.facebook.com/ExamplePage");
    }

    /// <summary>
    /// Wraps at the end. With 5 bikes, index 4 moves to 0.
    /// </summary>
    public void NextVehicle()
    {
        if (vehicleIndex == vehicles.Length - 1)
        {
            vehicleIndex = 0;
        }
        else
        {
            vehicleIndex++;
        }
        ShowVehicle();
    }

    /// <summary>
    /// Bracket races come here from the dial-in dialog that StartRace opened instead of charging a
    /// wager. A paid quick race is charged its member-discounted payout here, and a bracket
    /// multiplayer race is not charged at either point. The dial-in is written both to the vehicle
    /// (and saved) and to the player's lane in the timing.
    /// </summary>
    public void SetDialIn(float dialIn)
    {
        GameState.CurrentVehicle.dialIn = dialIn;
        timing.dialIn[GameState.playerLaneIndex] = GameState.CurrentVehicle.dialIn;
        GameState.CurrentVehicle.Save();
        if (GameState.currentRace.type == RaceType.QUICK && GameState.currentRace.payout > 0)
        {
            GameState.Spend(Utility.MemberDiscount(GameState.currentRace.payout));
        }
        ShowScreen("Play", true,false,false,false);
        enterDialIn.SetActive(false);
    }

    /// <summary>
    /// Wraps at the start. With 5 bikes, index 0 moves to 4.
    /// </summary>
    public void PreviousVehicle()
    {
        if (vehicleIndex == 0)
        {
            vehicleIndex = vehicles.Length - 1;
        }
        else
        {
            vehicleIndex--;
        }
        ShowVehicle();
    }

	/// <summary>
	/// Requires vehicles[vehicleIndex] to be built already. The colour is written to the data
	/// record, applied to the preview and the custom colour picker, and saved, but only for bikes
	/// with ApplyVehicleStyle.
	/// </summary>
	public void SetColor(Color color)
    {
        if (vehicles[vehicleIndex].GetComponent<ApplyVehicleStyle>() != null)
        {
	        Vehicle.Vehicles[vehicleIndex].color = color;
            vehicles[vehicleIndex].GetComponent<ApplyVehicleStyle>().SetColor(color);
            customColorPicker.GetComponent<ColorSelector>().SetColor(color);
            Vehicle.SaveUserData(Vehicle.Vehicles[vehicleIndex]);
        }
	}

    /// <summary>
    /// Finds the helmet mesh on the lobby rider by child name and puts the loaded material in its
    /// first two slots, so the mesh must have at least two materials. Renderer.materials returns a
    /// copy, so the array is edited and assigned back as a whole. If the material is not found,
    /// those slots become null. The choice is saved only when the preview for the current index
    /// exists.
    /// </summary>
    public void ChangeRiderMaterial(string materialName)
    {
        Transform riderHelmet = lobbyBiker.transform.Find("biker-v3");
        SkinnedMeshRenderer helmet = riderHelmet.GetComponent<SkinnedMeshRenderer>();
        Material myMaterial = Resources.Load(materialName, typeof(Material)) as Material;
        Material[] newMat = new Material[helmet.materials.Length];
        helmet.materials.CopyTo(newMat, 0);
        newMat[1] = myMaterial;
        newMat[0] = myMaterial;
        helmet.materials = newMat;
        if (vehicles[vehicleIndex] != null)
        {
            Vehicle.Vehicles[vehicleIndex].riderMaterial = materialName;
            Vehicle.SaveUserData(Vehicle.Vehicles[vehicleIndex]);
        }
    }

    /// <summary>
    /// Hides the bike now on the turntable, then finds the player's current bike by resourceName
    /// and styles its preview if one exists. ShowVehicle builds the preview if needed. With no
    /// current bike, the no-car panel appears. If no entry matches, nothing new is shown.
    /// </summary>
    public void ShowCurrentVehicle()
    {
        Debug.Log("Showing current vehicle");
        if (vehicles[vehicleIndex] != null)
        {
            vehicles[vehicleIndex].SetActive(false);
        }

        if (GameState.CurrentVehicle == null)
        {
            noCar.SetActive(true);
            return;
        }
        for (int i = 0; i < Vehicle.Vehicles.Length; i++)
        {
            if (Vehicle.Vehicles[i].resourceName == GameState.CurrentVehicle.resourceName)
            {
                vehicleIndex = i;
                if (vehicles[vehicleIndex] != null)
                {
                    ApplyVehicleStyle style = vehicles[vehicleIndex].GetComponent<ApplyVehicleStyle>();
                    style.showWheelieBars = GameState.CurrentVehicle.hasWheelieBar;
                    style.SetColor(GameState.CurrentVehicle.color);
                    style.SetAccessories(Style.Translate(style, GameState.CurrentVehicle), false);
                    style.SetupSwingarmPosition(GameState.CurrentVehicle);
                    style.SetCustomSwingarmStyle(GameState.CurrentVehicle);
                    style.SetCustomWheelStyle(GameState.CurrentVehicle);
                    style.SetupNOS(GameState.CurrentVehicle);
                    style.ChangeRiderMaterial(GameState.CurrentVehicle);
                    SetColor(GameState.CurrentVehicle.color);
                }
                ShowVehicle();
                break;
            }
        }
    }

    public void RestorePurchases()
    {
        UnibillProxy.Instance.RestorePurchases();
    }

    /// <summary>
    /// Builds the preview for the selected bike on first view, shows only that bike, and reapplies
    /// its saved look. SetVehicleInfo then refreshes the stats and buttons.
    /// </summary>
    public void ShowVehicle()
    {
        bool isCurrentVehicle = false;
        
        lobbyBiker.SetActive(true);
        turnTable.SetActive(true);

        // The repair and color controls are shown only for the active bike.
        if (GameState.CurrentVehicle != null && Vehicle.Vehicles[vehicleIndex].resourceName == GameState.CurrentVehicle.resourceName)
        {
            isCurrentVehicle = true;
        }
        repairSection.SetActive(isCurrentVehicle);
        colorPicker.SetActive(isCurrentVehicle);

        // The prefab copy loses its driving, dynamics and drivetrain components, its physics body,
        // and the rest of what RemoveAllComponents strips. It then sits on the turntable at a
        // fixed pose and scale as a display model with no rider.
        if (vehicles[vehicleIndex] == null)
        {
            vehicles[vehicleIndex] = (GameObject) Instantiate(Resources.Load(Vehicle.Vehicles[vehicleIndex].resourceName));
            vehicles[vehicleIndex].SetActive(false);
            Destroy (vehicles[vehicleIndex].GetComponent<AxisCarController>());
            Destroy (vehicles[vehicleIndex].GetComponent<CarDynamics>());
            Destroy (vehicles[vehicleIndex].GetComponent<Drivetrain>());
            Utility.RemoveAllComponents(vehicles[vehicleIndex], true);
            Utility.SetLayer(vehicles[vehicleIndex], 10);
            Destroy(vehicles[vehicleIndex].rigidbody);
            vehicles[vehicleIndex].transform.parent = turnTable.transform;
            vehicles[vehicleIndex].transform.localPosition = new Vector3(-.044f, -.7f, .44f);
            vehicles[vehicleIndex].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            vehicles[vehicleIndex].transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            MobileCarControllerProxy carProxy = vehicles[vehicleIndex].GetComponent<MobileCarControllerProxy>();
            carProxy.bikerGroup.SetActive(false);
            ApplyVehicleStyle style = vehicles[vehicleIndex].GetComponent<ApplyVehicleStyle>();
            if (GameState.CurrentVehicle != null && Vehicle.Vehicles[vehicleIndex].resourceName == GameState.CurrentVehicle.resourceName)
            {
                style.showWheelieBars = GameState.CurrentVehicle.hasWheelieBar;
                style.SetColor(GameState.CurrentVehicle.color);
                style.SetAccessories(Style.Translate(style, GameState.CurrentVehicle), false);
                style.SetupSwingarmPosition(GameState.CurrentVehicle);
                style.SetCustomSwingarmStyle(GameState.CurrentVehicle);
                style.SetCustomWheelStyle(GameState.CurrentVehicle);
                style.SetupNOS(GameState.CurrentVehicle);

                SetColor(GameState.CurrentVehicle.color);
                ChangeRiderMaterial(GameState.CurrentVehicle.riderMaterial);
            }
			else
			{
				style.showWheelieBars = false;
				style.SetAccessories(Style.Translate(style, null), false);
                style.SetColor(Color.black);
				SetColor(Vehicle.Vehicles[vehicleIndex].color);
			}
        }

        // Each call reloads the saved user data, so the preview matches the last save and not any
        // unsaved change. The custom paint and rider colour pickers appear only for the active
        // bike, and only when it has those modifications installed.
        for (int i = 0; i < vehicles.Length; i++)
        {
            if (i != vehicleIndex && vehicles[i] != null)
            {
                vehicles[i].SetActive(false);
            }
            else if (vehicles[i] != null)
            {
                vehicles[i].SetActive(true);
                Vehicle vehicle = Vehicle.Vehicles[i];
                Vehicle.LoadUserData(vehicle);
                ApplyVehicleStyle style = vehicles[i].GetComponent<ApplyVehicleStyle>();
                style.showWheelieBars = vehicle.hasWheelieBar;
                style.SetColor(vehicle.color);
                style.SetAccessories(Style.Translate(style, vehicle), false);
                style.SetupSwingarmPosition(vehicle);
                style.SetCustomSwingarmStyle(vehicle);
                style.SetCustomWheelStyle(vehicle);
                style.SetupNOS(vehicle);
                SetColor(vehicle.color);
                ChangeRiderMaterial(vehicle.riderMaterial);
                if (GameState.CurrentVehicle != null && Vehicle.Vehicles[i].resourceName == GameState.CurrentVehicle.resourceName)
                {
                    ShowCustomColorPicker(vehicle.HasModificationInstalled("Custom Paint Selector"));
                    ShowRiderColorPicker(vehicle.HasModificationInstalled("Rider Color Options"));
                }
                else
                {
                    ShowCustomColorPicker(false);
                    ShowRiderColorPicker(false);
                }
            }
        }


        SetVehicleInfo();
    }

    /// <summary>
    /// On success, engine and tire state are both set to 20 and the stats are refreshed. Any other
    /// purchase result sends the player to the gold store.
    /// </summary>
    public void RepairNow()
    {
        PurchaseStatus purchaseResult = Purchase.Item(GameState.RepairCosts);
        if (purchaseResult == PurchaseStatus.COMPLETE)
        {
            GameState.EngineState = 20;
            GameState.TireState = 20;
            SetVehicleInfo();
        }
        else
        {
            Instance.ShowScreen("BuyCoins");
        }
    }

    /// <summary>
    /// The repair labels are updated only when the previewed bike is the active one. Otherwise they
    /// keep their last values while the repair section is hidden.
    /// </summary>
    public void SetVehicleInfo()
    {
        bool isCurrentVehicle = false;

        if (GameState.CurrentVehicle != null && Vehicle.Vehicles[vehicleIndex].resourceName == GameState.CurrentVehicle.resourceName)
        {
            isCurrentVehicle = true;
            engineState.text = Mathf.RoundToInt(GameState.EngineStatePercentage * 100).ToString() + "%";
            tiresState.text = Mathf.RoundToInt(GameState.TireStatePercentage * 100).ToString() + "%";
            repairCost.text = GameState.RepairCosts.ToString("$0");
            repairCostGold.text = Utility.CashCostToGoldCost(GameState.RepairCosts).ToString();
        }

        Vehicle vehicle = Vehicle.Vehicles[vehicleIndex];
        Vehicle.LoadUserData(vehicle);
        // Each bar maps the bike's total onto the game's range, so the minimum fills nothing and
        // the maximum fills the whole bar.
        vehiclePower.value = (vehicle.TotalPower - GameState.MIN_POWER) / (GameState.MAX_POWER - GameState.MIN_POWER);
        vehicleGrip.value = (vehicle.TotalGrip - GameState.MIN_GRIP) / (GameState.MAX_GRIP - GameState.MIN_GRIP);
        vehicleWeight.value = (vehicle.TotalWeight - GameState.MIN_WEIGHT) / (GameState.MAX_WEIGHT - GameState.MIN_WEIGHT);
        vehicleStrength.value = (vehicle.TotalStrength - GameState.MIN_STRENGTH) / (GameState.MAX_STRENGTH - GameState.MIN_STRENGTH);
        vehicleClass.text = ((VehicleClass.Classification)vehicle.vehicleClass).ToString();

        // Buttons shown: the active bike gets the active badge; another owned bike gets Activate;
        // an unowned bike gets Purchase, plus the lock overlay while its class is not yet unlocked
        // by career progress. Prices include the member discount, with the gold price derived from
        // it.
        if (GameState.CurrentVehicle != null && vehicle.resourceName == GameState.CurrentVehicle.resourceName)
        {
            vehicleActive.SetActive(true);
            purchaseVehicle.SetActive(false);
            activateVehicle.SetActive(false);
            lockedVehicle.SetActive(false);
        }
        else if (vehicle.isOwned)
        {
            vehicleActive.SetActive(false);
            purchaseVehicle.SetActive(false);
            activateVehicle.SetActive(true);
            lockedVehicle.SetActive(false);
        }
        else
        {
            vehicleActive.SetActive(false);
            if (VehicleClass.IsActive(vehicle.vehicleClass, GameState.CareerProgress))
            {
                purchaseVehicle.SetActive(true);
                lockedVehicle.SetActive(false);
            }
            else
            {
                purchaseVehicle.SetActive(true);
                lockedVehicle.SetActive(true);
            }
            activateVehicle.SetActive(false);
            int cost = Utility.MemberDiscount(vehicle.cost);
            vehicleCostCash.text = cost.ToString("$0,0");
            vehicleCostGold.text = Utility.CashCostToGoldCost(cost).ToString();
        }

        colorPicker.SetActive(isCurrentVehicle);
        repairSection.SetActive(isCurrentVehicle);
        ChangeRiderMaterial(vehicle.riderMaterial);
    }

    /// <summary>
    /// ShowCurrentVehicle ends in ShowVehicle, which runs SetVehicleInfo again, so the info is
    /// refreshed twice.
    /// </summary>
    public void ActivateVehicle()
    {
        GameState.CurrentVehicle = Vehicle.Vehicles[vehicleIndex];
        SetVehicleInfo();
        ShowCurrentVehicle();
    }

    /// <summary>
    /// Runs its work only once. After the array is sized, later calls from TutorialLater,
    /// TutorialNever or ShowResults return at once. The array gets one null slot per vehicle, and
    /// the previews are built lazily.
    /// </summary>
    public void LoadVehicles()
    {
        if (vehicles.Length > 0) return;
        vehicles = new GameObject[Vehicle.Vehicles.Length];

        if (GameState.CurrentVehicle != null)
        {
            for(int i = 0; i < Vehicle.Vehicles.Length; i++)
            {
                if (GameState.CurrentVehicle.resourceName == Vehicle.Vehicles[i].resourceName)
                {
                    vehicleIndex = i;
                    break;
                }
            }
            ShowCurrentVehicle();
            noCar.SetActive(false);
        }
        else
        {
            noCar.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the first screen with a matching name, with all sections visible. An unknown name does
    /// nothing.
    /// </summary>
    public void ShowScreen(string screenName)
    {
        
        foreach(GameObject window in screens)
        {
            if (window.name == screenName)
            {
                ShowScreen(window, true, true, true, true);
                break;
            }
        }
    }

    public void ShowScreen(string screenName, bool hideAll, bool showHeader, bool showTopHeader, bool showBackground)
    {
        foreach(GameObject window in screens)
        {
            if (window.name == screenName)
            {
                ShowScreen(window, hideAll, showHeader, showTopHeader, showBackground);
                break;
            }
        }
    }

    /// <summary>
    /// Resets the blown-engine state and builds the race before any screen changes. Non-bracket
    /// races go straight to Play, and paid multiplayer or quick races are charged their
    /// member-discounted payout here; ExitGame refunds it if no opponent ever joined. Bracket races
    /// open the dial-in dialog instead.
    /// </summary>
    public void StartRace(int playerLaneIndex, bool createAI)
    {
        engineBlown = false;
        raceSetup.Setup(playerLaneIndex, createAI);
        tutorial.SetActive(GameState.currentRace.isTutorial);
        raceUI.SetActive(true);
        if (!GameState.currentRace.isBracket)
        {
            ShowScreen("Play", true, false, false, false);
            if (GameState.currentRace.type == RaceType.MULTIPLAYER || GameState.currentRace.type == RaceType.QUICK)
            {
                if (GameState.currentRace.payout > 0)
                {
                    Debug.Log("TAKING WAGER (UI): " + Utility.MemberDiscount(GameState.currentRace.payout));
                    GameState.Spend(Utility.MemberDiscount(GameState.currentRace.payout));
                }
            }
        }
        else
        {
            HideAll();
            enterDialIn.SetActive(true);
        }

        if (GameState.currentRace.RaceMessage != string.Empty && !GameState.currentRace.IsLocked)
        {
            Instance.PopMessage(GameState.currentRace.RaceMessage);
        }

        // PopMessage overwrites the same label, so on a Pro Tree race this text replaces any race
        // message set just above.
        if (GameState.currentRace.treeType == TreeType.PRO)
        {
            Instance.PopMessage("This is a Pro Tree race. All 3 yellows will come on, and four tenths of a second after that the green will turn on. Be ready!");
        }
    }

    public void ShowScreen(GameObject window)
    {
        ShowScreen(window, true, true, true, true);
    }

    /// <summary>
    /// Every screen except Play hides the info box and leaves any multiplayer race, even when the
    /// method then returns early. Without a current bike, Race and Upgrade cannot be opened, and
    /// the previous screen stays visible.
    /// </summary>
    public void ShowScreen(GameObject window, bool hideAll, bool showHeader, bool showTopHeader, bool showBackground)
    {
        GoogleAnalytics.instance.LogScreen(window.name);
        if (window.name == "Play")
        {
            loadingScreen.SetActive(true);
        }
        else
        {
            infoBox.SetActive(false);
            if (MultiplayerManager.Instance != null)
            {
                MultiplayerManager.Instance.LeaveRace();
            }
        }

        if (GameState.CurrentVehicle == null && (window.name == "Race" || window.name == "Upgrade"))
        {
            return;
        }

        // The Google Play login is attempted only once per session, because the flag is set right
        // after Login is called, whatever the outcome. Once more than 10 races have been run, the
        // rating prompt appears until it is marked as rated.
        if (window.name == "Race" && GameState.googlePlayReady && !GameState.googlePlayLoggedIn && !GameState.isAmazon)
        {
            GoogleGPGS.Instance().Login();
            GameState.googlePlayLoggedIn = true;
        }
        else if (window.name == "Race" && DataStore.GetInt("Rated", 0) == 0 && GameState.RaceCount > 10 && !GameState.isAmazon)
        {
            RateMe.askToRate("com.rendavo.twisted", "Be nice!",
                "Like No Limit? Rate it!",
                "Rate Now",
                "Remind Me Later",
                "Don't ask again");
        }

        // For Main, the garage or the home bike is refreshed depending on inGarage.
        if (window.name == "Main" && vehicles.Length > 0)
        {
            homeUI.SetActive(!inGarage);
            if (!inGarage)
            {
                ShowCurrentVehicle();
            }
            else
            {
                ShowVehicle();
            }
    
        }
        
        if (hideAll)
        {
            HideAll();
        }
        
        header.SetActive(showHeader);
        topHeader.SetActive(showTopHeader);
        background.SetActive(showBackground);

        if (inGarage)
        {
            vehicleUI.SetActive(true);
        }
        else
        {
            vehicleUI.SetActive(false);
        }
        window.SetActive(true);
        // Entering Tune loads the tuning; leaving it saves. Showing Tune again straight from Tune
        // loads without saving first.
        if (window.name == "Tune" && vehicles.Length > 0)
        {
            TuneScreen.Instance.LoadTune();
        }
        else if (previousScreen == "Tune")
        {
            TuneScreen.Instance.SaveTune();
        }
        previousScreen = window.name;
        loadingScreen.SetActive(false);
    }

    public void ShowTune()
    {
        ShowScreen("Tune", true, true, true, true);
    }

    public void BuyGold()
    {
        BuyGold(false, false);
    }

    /// <summary>
    /// With a message, non-members buying a gold-only item get the gold explanation, and everyone
    /// else gets the not-enough-cash text. The store opens in both cases.
    /// </summary>
    public void BuyGold(bool showMessage, bool membershipRequired)
    {
        if (showMessage)
        {
            if (membershipRequired && !GameState.IsMember)
            {
                Instance.PopMessage("The item you tried to purchase must be purchased with gold. You can buy gold on this screen.");
            }
            else
            {
                Instance.PopMessage("Looks like you don't have enough cash! You can buy gold to continue");
            }
            
        }
        ShowScreen("BuyCoins", true, true, true, true);
    }

    public void BuyGold(string message)
    {
        Instance.PopMessage(message);
        ShowScreen("BuyCoins", true, true, true, true);
    }

    public void BuyGold(bool showMessage)
    {
        BuyGold(showMessage, false);
    }

    public void BuyGoldPopUp()
    {
        buyGoldPopUp.SetActive(true);
    }

    public void HideAll()
    {
        foreach(GameObject window in screens)
        {
            window.SetActive(false);
        }
    }

    /// <summary>
    /// Switches to the garage: inGarage is set before ShowScreen, so Main hides the home UI and
    /// refreshes the bike through ShowVehicle.
    /// </summary>
    public void HideNoCar()
    {
        noCar.SetActive(false);
        ShowVehicle();
        inGarage = true;
        ShowScreen("Main", true, true, true, false);
    }

    public void BuyVehicle()
    {
        Vehicle purchasedVehicle = Vehicle.Vehicles[vehicleIndex];
        PurchaseStatus purchaseResult;

        // Payment choice: bikes in a class still locked for the career always cost gold. Otherwise
        // cash is used when the discounted price fits the balance, and gold when it does not. For
        // example, a discounted price of 8,000 with 5,000 cash is paid in gold.
        if (!VehicleClass.IsActive(purchasedVehicle.vehicleClass, GameState.CareerProgress))
        {
            purchaseResult = Purchase.Item(Utility.MemberDiscount(purchasedVehicle.cost), PaymentType.GOLD);
        }
        else if (Utility.MemberDiscount(purchasedVehicle.cost) <= GameState.Cash)
        {
            purchaseResult = Purchase.Item(Utility.MemberDiscount(purchasedVehicle.cost), PaymentType.CASH);
        }
        else
        {
            purchaseResult = Purchase.Item(Utility.MemberDiscount(purchasedVehicle.cost), PaymentType.GOLD);
        }
        
        // A completed purchase marks the bike owned, saves it and makes it the current bike.
        // Insufficient funds opens the gold store with a message. Any other result does nothing.
        if (purchaseResult == PurchaseStatus.COMPLETE)
        {
            purchasedVehicle.isOwned = true;
            purchasedVehicle.Save();
            GameState.CurrentVehicle = purchasedVehicle;
            SetVehicleInfo();
        }
        else
        if (purchaseResult == PurchaseStatus.INSUFFICIENT_FUNDS)
        {
            BuyGold(true);
        }
    }

    /// <summary>
    /// Invoke calls the method by name and runs on scaled time, so renaming ShowResults breaks the
    /// call, and a pause delays the results screen.
    /// </summary>
    void HandleRaceComplete(Timeslip[] timeslips)
    {
        displayResultsScript.Populate(timeslips);
        Invoke("ShowResults", raceOverDelay);
    }

    /// <summary>
    /// Zero is handled separately because the "0,0" pattern pads to two digits: 0 would show as
    /// "$00" and 7 as "$07", while 12345 shows as "$12,345".
    /// </summary>
    public void RefreshBalances()
    {
        if (GameState.Cash == 0)
        {
            cash.text = "$0";
        }
        else
        {
            cash.text = GameState.Cash.ToString("$0,0");
        }
        if (GameState.Gold == 0)
        {
            gold.text = "Gold: 0";
        }
        else
        {
            gold.text = "Gold: " + GameState.Gold.ToString("0,0");
        }
        if (GameState.Rep == 0)
        {
            rep.text = "Rep: 0";
        }
        else
        {
            rep.text = "Rep: " + GameState.Rep.ToString("0,0");	
        }
    }

    /// <summary>
    /// After the tutorial race, the game returns to Main without the background and builds the
    /// bikes if they are not built yet. Any other race opens the results screen.
    /// </summary>
    void ShowResults()
    {
        if (GameState.currentRace.isTutorial)
        {
            Instance.tutorialNag.SetActive(false);
            Instance.ShowScreen("Main", true, true, true, false);
            LoadVehicles();
        }
        else
        {
            ShowScreen("RaceOver");
        }
    }
    
	void CalculateMove()
	{
	}

    public void PurchaseStart()
    {
    }

    public void PurchaseSucceeded()
    {
        PopMessage("Transaction complete! Good luck with your racing!");
    }

    public void PurchaseFailed()
    {
        PopMessage("Purchase failed. Maybe try again later?");
    }

    public void PurchaseCancelled()
    {
    }

	/// <summary>
	/// ShowVehicle turns this on only for the active bike when it has the custom paint
	/// modification.
	/// </summary>
	public void ShowCustomColorPicker(bool active)
	{
		customColorPicker.SetActive(active);
	}

	public void ShowRiderColorPicker(bool active)
	{
		riderColorPicker.SetActive(active);
	}
}

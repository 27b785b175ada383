/*
 * Builds a drag race scene from the current race in GameState. Setup spawns the player car and,
 * when asked, an AI opponent or a replay ghost. It then configures the cars' power, grip, mass,
 * gearing and suspension from tune tables, turns the tach redline, and wires lanes and dial-ins
 * into RaceTiming. Last, it activates the scenery, fog and skybox for the race location. The steps
 * run in a fixed order because the car, controller and lane fields are filled by one step and read
 * by the later ones.
 */
using UnityEngine;

public class RaceSetup : MonoBehaviour {
    public RaceTiming timing;
    public CarCameras carCamera;
    public MultiplayerManager multiplayerManager;
    public Transform cameraStart;
    public GameObject trackCity;
    public GameObject trackCounty;
    public GameObject trackState;
    public GameObject trackNational;
    public GameObject trackCityCenter;
    public GameObject trackWarehouse;
    public GameObject trackWorld;
    public GameObject trackDrag;
    public GameObject trackAvenue;
    public GameObject redline;
    public GameObject track;
    /// <summary>
    /// Holds the ghost built for a test-and-tune replay, so the next SetupCars call can destroy it
    /// before spawning another.
    /// </summary>
    public GameObject ghostCar;

    public Material daySkybox;
    public Material nightSkybox;

    /// <summary>
    /// Copied from Setup's argument; decides whether SetupCars spawns an opponent and whether
    /// SetupTiming registers it in RaceTiming.
    /// </summary>
    private bool createAI;

    /// <summary>
    /// Lane 0 or 1 for the player; Setup gives the opponent the other lane.
    /// </summary>
    private int playerLaneIndex;
    private int opponentLaneIndex;

    /// <summary>
    /// X offsets of the two lanes, indexed by lane. Setup resets them on every call, and SetupCars
    /// uses them to place the ghost in the lane opposite the player.
    /// </summary>
    public float[] lanePositions = new float[] { -3.5f, 3.5f };

	private GameObject playerCar;
	private GameObject aiCar;

    /// <summary>
    /// Read from the spawned cars by SetupCars; aiCarController is only assigned when createAI is
    /// true.
    /// </summary>
    private MobileCarControllerProxy playerCarController;
    private MobileCarControllerProxy aiCarController;

    public void Setup(int playerLaneIndex, bool createAI) {
	    UIController.Instance.ClearCars();

		this.playerLaneIndex	=	playerLaneIndex;
		// Example: player lane 0 gives opponent lane 1, and any other index gives opponent lane 0.
		opponentLaneIndex		=	playerLaneIndex == 0 ? 1 : 0;

		this.createAI			=	createAI;

		lanePositions			=	new float[] { -3.5f, 3.5f };

		// The camera is moved to its start pose first; the car it follows is attached only at the
		// end of Setup, once the car exists.
		SetupCamera();
		// Must run before the other car steps. It creates playerCar and aiCar, and in hired-gun
		// races it fills GameState.CurrentHiredGunVehicle, which ConfigureCars and SetRedline
		// read.
		SetupCars();
		ConfigureCars();

		// SetRedline may switch on trackDrag, but SetupTrack then hides it and re-enables it per
		// location, so the track step decides the final state.
		SetRedline();

		SetupTiming();
		SetupTrack();

		// Pausing the global listener silences or resumes every audio source in the scene
		// together, following the sound setting.
		if(!GameState.EnableSound)
            AudioListener.pause = true;
        else
            AudioListener.pause = false;

        carCamera.SetCar(playerCar.transform);
    }

	/// <summary>
	/// Applies stats and tune to the player car. Outside multiplayer and test-and-tune races it
	/// then derives the opponent's power, grip, mass and gearing, and finally it styles both cars.
	/// Hired-gun races use the borrowed vehicle's base stats with no engine or tire condition
	/// scaling.
	/// </summary>
	public void ConfigureCars() {
        if (GameState.currentRace.type != RaceType.HIREDGUN)
        {
            // The player's vehicle loads its user data before its totals and tune are read below.
            GameState.CurrentVehicle.LoadUserData();
        }

        // When CurrentVehicle is null these come from the hired-gun vehicle; the hired-gun branch
        // below replaces them with base values anyway.
        float power = GameState.CurrentVehicle == null ? GameState.CurrentHiredGunVehicle.TotalPower : GameState.CurrentVehicle.TotalPower;
        float mass = GameState.CurrentVehicle == null ? GameState.CurrentHiredGunVehicle.TotalWeight : GameState.CurrentVehicle.TotalWeight;
        float grip = GameState.CurrentVehicle == null ? GameState.CurrentHiredGunVehicle.TotalGrip : GameState.CurrentVehicle.TotalGrip;

        WheelieBar playerWheelieBars = playerCar.GetComponent<WheelieBar>();

        Drivetrain playerDrivetrain = playerCar.GetComponent<Drivetrain>();
        Axles playerAxles = playerCar.GetComponent<Axles>();
        MobileCarControllerProxy playerController = playerCar.GetComponent<MobileCarControllerProxy>();
        Dashboard playerDashboard = playerCar.transform.Find("Dashboard").GetComponent<Dashboard>();
        // Both branches below together cover every race type, so a tune is assigned before the
        // gear-ratio block reads it.
        TuneTable tune = null;

        if (GameState.currentRace.type != RaceType.HIREDGUN)
        {
            tune = GameState.CurrentVehicle.tune;

            Debug.Log("RaceSetup|EffectiveTune: " + tune.maxRPM + " PowerLevel: " + tune.powerLevel + " ShiftLight: " + tune.shiftLight + " ShiftRPM: " + tune.shiftRPM);

            if(playerWheelieBars != null) {
                // An installed wheelie bar takes the tuned height; without the modification the
                // bar is still initialized, at a fixed height of 3.
                if(GameState.CurrentVehicle.HasModificationInstalled(Modification.GetByName("Wheelie Bar").id)) {
                    playerWheelieBars.Height = GameState.CurrentVehicle.tune.wheelieBarHeight;
                    playerWheelieBars.Initialize();
                } else {
                    Debug.Log("No wheelie bar!");
                    playerWheelieBars.Height = 3f;
                    playerWheelieBars.Initialize();
                }
            }

            // One figure feeds both maxPower and maxTorque. Example: power 200 with engine state
            // 0.9 gives 180 for both.
            playerDrivetrain.maxPower = power * GameState.EngineStatePercentage;
            playerDrivetrain.maxTorque = power * GameState.EngineStatePercentage;
            playerCar.GetComponent<Rigidbody>().mass = mass;
            // Grip is written to the axle and to both rear wheels, so all three agree.
            playerAxles.rearAxle.forwardGripFactor = grip * GameState.TireStatePercentage;
            playerAxles.rearAxle.wheels[0].forwardGripFactor = grip * GameState.TireStatePercentage;
            playerAxles.rearAxle.wheels[1].forwardGripFactor = grip * GameState.TireStatePercentage;
        }
        else if (GameState.currentRace.type == RaceType.HIREDGUN)
        {
            // The tune is looked up from the borrowed vehicle's base power, and its rear ratio is
            // replaced by the tune's own FinalRatio.
            tune = TuneTable.GetTune(GameState.CurrentHiredGunVehicle.basePower);
            tune.rearRatio = tune.FinalRatio();

            power = GameState.CurrentHiredGunVehicle.basePower;
            mass = GameState.CurrentHiredGunVehicle.baseWeight;
            grip = GameState.CurrentHiredGunVehicle.baseGrip;

			// playerCarController is assigned in SetupCars, so this method must run after it.
			playerCarController.canBlowUp			=	false;
            playerDrivetrain.maxPower = power;
            playerDrivetrain.maxTorque = power;
            playerCar.GetComponent<Rigidbody>().mass = mass;
            playerAxles.rearAxle.forwardGripFactor = grip;
            playerAxles.rearAxle.wheels[0].forwardGripFactor = grip;
            playerAxles.rearAxle.wheels[1].forwardGripFactor = grip;
            // Hired-gun cars skip the height step and only initialize the wheelie bar.
            if (playerWheelieBars != null) {
                playerWheelieBars.Initialize();
            }

            if (playerCar.GetComponent<ApplyVehicleStyle>() != null)
            {
                ApplyVehicleStyle playerStyle = playerCar.GetComponent<ApplyVehicleStyle>();

                // The hired-gun car takes the opponent's look: the alternative material, a scoop
                // when the opponent's power adder contains BLOWN in any letter case, wheelie bars
                // when rear grip exceeds 3, and the opponent's body and rider colors.
                playerCar.GetComponent<WheelieBar>().Initialize();

                playerStyle.useAlternativeMaterial = true;

                if (GameState.currentRace.opponentPoweradder.ToUpper().Contains("BLOWN"))
                {
                    playerStyle.showScoop = true;
                }
                else
                {
                    playerStyle.showScoop = false;
                }

                if (playerAxles.rearAxle.forwardGripFactor > 3f)
                {
                    playerStyle.showWheelieBars = true;
                }
                else
                {
                    playerStyle.showWheelieBars = false;
                }

                playerStyle.SetAccessories(Style.Translate(playerStyle, null));
                playerStyle.SetColor(GameState.currentRace.opponentColor);
                ApplyVehicleStyle.ChangeRiderMaterial(playerStyle.rider, GameState.currentRace.opponentRiderColor);

                Debug.Log("Set color to AI: " + playerStyle.alternativeMaterial.color);
            }
        }

        if (GameState.currentRace.isTutorial) {
            Tutorial.Instance.Reset();
            Tutorial.Instance.ShowStep();
            Tutorial.Instance.Show();
        }

        // Indices 2 through 7 take the six forward ratios from the tune; the other entries keep
        // the prefab's values.
        playerDrivetrain.gearRatios[2] = tune.firstRatio ;
        playerDrivetrain.gearRatios[3] = tune.secondRatio ;
        playerDrivetrain.gearRatios[4] = tune.thirdRatio ;
        playerDrivetrain.gearRatios[5] = tune.fourthRatio ;
        playerDrivetrain.gearRatios[6] = tune.fifthRatio ;
        playerDrivetrain.gearRatios[7] = tune.sixthRatio ;

        playerDrivetrain.finalDriveRatio = tune.rearRatio;

        playerDrivetrain.maxRPM = tune.maxRPM;

        playerController.launchRPM = tune.launchRPM;

        playerDashboard.shiftLightRPM = tune.shiftLight;

        // Tune values are scaled by 1000, so a rearCompression of 2.5 becomes a bump rate of 2500.
        // Suspension travel is used unscaled.
        playerAxles.rearAxle.bumpRate = tune.rearCompression * 1000f;
        playerAxles.rearAxle.reboundRate = tune.rearRebound * 1000f;
        playerAxles.rearAxle.suspensionTravel = tune.rearTravel;
        playerAxles.rearAxle.suspensionRate = tune.rearStiffness * 1000f;

        Debug.Log("TuneMaxRPM: " + playerDrivetrain.maxRPM);
        Debug.Log("Tune_ShiftLightRPM: " + playerDashboard.shiftLightRPM);

        // Opponent tuning is skipped in multiplayer and test-and-tune races, and the opponent car
        // keeps its prefab values there.
        if (GameState.currentRace.type != RaceType.MULTIPLAYER && GameState.currentRace.type != RaceType.TESTNTUNE)
        {
            Debug.Log("=========================");
            Debug.Log("My Power: " + power);
            Debug.Log("His Power: " + GameState.currentRace.opponentPowerMin);

            // Starts at the race's minimum power. It changes only in hired-gun races, or when the
            // player outpowers a non-bracket opponent.
            float newOpponentPower = GameState.currentRace.opponentPowerMin;

            bool matchPlayerMass = false;

            if (GameState.currentRace.type == RaceType.HIREDGUN)
            {
                // Example: base power 300 with opponent skill 0.9 gives an opponent power of 270.
                newOpponentPower = (power * GameState.currentRace.opponentSkill);
            }
            else if (power > newOpponentPower && !GameState.currentRace.isBracket)
            {
                // Example: power 200, range 0.1 and minimum 150 roll between 176 and 220. The
                // result is then capped at 1.1 times the minimum, which is 165.
                float calculatedPower = Random.Range( power - ( power * ( GameState.currentRace.opponentPowerRange *1.20f)), power + ( power * ( GameState.currentRace.opponentPowerRange)));

                if (calculatedPower > (GameState.currentRace.opponentPowerMin * 1.10f))
                {
                    calculatedPower = GameState.currentRace.opponentPowerMin * 1.10f;
                }

                Debug.Log("Calc Power: " + calculatedPower);

                if (GameState.currentRace.type != RaceType.QUICK) {
                    // The per-race key returns the first stored value on later visits. The first
                    // visit stores the roll, so the opponent keeps the same power across attempts
                    // at that race. The value is then capped at 1.3 times the race minimum.
                    float currentPowerWanted = DataStore.GetFloat("RacePower_" + GameState.currentRace.id, calculatedPower);

                    Debug.Log("Wanted power is: " + currentPowerWanted);

                    newOpponentPower = currentPowerWanted;

                    DataStore.SetFloat("RacePower_" + GameState.currentRace.id, currentPowerWanted);

                    newOpponentPower = Mathf.Min( GameState.currentRace.opponentPowerMin * 1.30f , newOpponentPower);
                }

                // Set whenever the player outpowers a non-bracket opponent, so the AI's mass below
                // copies the player's.
                matchPlayerMass = true;
            }

            Debug.Log("Opponent's Power Range: " + GameState.currentRace.opponentPowerRange);
            Debug.Log("Opponent's Calculated Power: " + newOpponentPower);

            aiCar.GetComponent<Drivetrain>().maxPower = newOpponentPower;
            aiCar.GetComponent<Drivetrain>().maxTorque = newOpponentPower;

            // The AI's tune, grip and gearing all follow from the final power figure.
            TuneTable aiTune = TuneTable.GetTune( newOpponentPower );

            // Grip is jittered by up to 10 percent either way: a tune grip of 3.5 gives 3.15 to
            // 3.85.
            float jitteredGrip = aiTune.grip * Random.Range(0.90f, 1.10f);

            aiCar.GetComponent<Drivetrain>().finalDriveRatio = aiTune.FinalRatio();

            aiCar.GetComponent<Axles>().rearAxle.forwardGripFactor = jitteredGrip;
            aiCar.GetComponent<Axles>().rearAxle.wheels[0].forwardGripFactor = jitteredGrip;
            aiCar.GetComponent<Axles>().rearAxle.wheels[1].forwardGripFactor = jitteredGrip;

            aiCar.GetComponent<Drivetrain>().maxRPM = aiTune.maxRPM;

            // In non-bracket races the AI is never heavier than the player. Example: tune weight
            // 250 against player mass 220 gives the AI 220. Otherwise it gets the player's mass
            // when matchPlayerMass is set, or else the tune weight.
            if (aiTune.weight > mass && !GameState.currentRace.isBracket) {
                aiCar.GetComponent<Rigidbody>().mass = mass;

                Debug.Log("Modifying opponents weight");
            }else if(matchPlayerMass) {
                aiCar.GetComponent<Rigidbody>().mass = mass;
            } else {
                aiCar.GetComponent<Rigidbody>().mass = aiTune.weight;
            }

            // Also read later by the AI styling, which shows wheelie bars above 3.8.
            aiCarController.originalRearGrip = jitteredGrip;
            // Example: skill 0.9 and maxRPM 10100 give a shift point of 0.9 times 10000, which is
            // 9000.
            float aiShiftPoint = GameState.currentRace.opponentSkill * (aiTune.maxRPM - 100f);
            aiCarController.shiftPoints = Mathf.RoundToInt(aiShiftPoint);
            aiCarController.maxReaction = aiTune.reaction;
            aiCarController.launchRPM = aiTune.launchRPM;

            aiCar.GetComponent<Drivetrain>().gearRatios[2] = aiTune.firstRatio ;
            aiCar.GetComponent<Drivetrain>().gearRatios[3] = aiTune.secondRatio ;
            aiCar.GetComponent<Drivetrain>().gearRatios[4] = aiTune.thirdRatio ;
            aiCar.GetComponent<Drivetrain>().gearRatios[5] = aiTune.fourthRatio ;
            aiCar.GetComponent<Drivetrain>().gearRatios[6] = aiTune.fifthRatio ;
            aiCar.GetComponent<Drivetrain>().gearRatios[7] = aiTune.sixthRatio ;

            Debug.Log("=========================");
        }

        // Styles the player's own vehicle from its owned parts; hired-gun races fall through to
        // the next branch.
        if (playerCar.GetComponent<ApplyVehicleStyle>() != null && GameState.currentRace.type != RaceType.HIREDGUN)
        {
            ApplyVehicleStyle playerStyle = playerCar.GetComponent<ApplyVehicleStyle>();
            playerStyle.showScoop = GameState.CurrentVehicle.hasBlower;
            playerStyle.showWheelieBars = GameState.CurrentVehicle.hasWheelieBar;
            playerStyle.SetAccessories(Style.Translate(playerStyle, GameState.CurrentVehicle));

            playerStyle.SetupSwingarmPosition(GameState.CurrentVehicle);
            playerStyle.SetCustomSwingarmStyle(GameState.CurrentVehicle);
            playerStyle.SetCustomWheelStyle(GameState.CurrentVehicle);
            playerStyle.SetupNOS(GameState.CurrentVehicle);

            playerStyle.ChangeRiderMaterial(GameState.CurrentVehicle);

            //hack to set ghost car style
            if(GameState.currentRace.type == RaceType.TESTNTUNE && RaceScreen.Instance.ghostOn && aiCar != null)
            {
                // The ghost copies the player's blower and wheelie bar flags and takes accessories
                // translated from the player's style, so the replay looks like the player's car.
                ApplyVehicleStyle ghostStyle = aiCar.GetComponent<ApplyVehicleStyle>();
                ghostStyle.showScoop = GameState.CurrentVehicle.hasBlower;
                ghostStyle.showWheelieBars = GameState.CurrentVehicle.hasWheelieBar;
                ghostStyle.SetAccessories(Style.Translate(playerStyle, GameState.CurrentVehicle));
            }
        }
        else if (playerCar.GetComponent<ApplyVehicleStyle>() != null)
        {
            // In hired-gun races this runs after the opponent-look block above, and it applies the
            // borrowed vehicle's color, accessories, swingarm, wheels, NOS and rider again.
            playerCar.GetComponent<ApplyVehicleStyle>().SetColor(GameState.CurrentHiredGunVehicle.color);
            playerCar.GetComponent<ApplyVehicleStyle>().SetAccessories(Style.Translate(playerCar.GetComponent<ApplyVehicleStyle>(), GameState.CurrentHiredGunVehicle));
            playerCar.GetComponent<ApplyVehicleStyle>().SetupSwingarmPosition(GameState.CurrentHiredGunVehicle);
            playerCar.GetComponent<ApplyVehicleStyle>().SetCustomSwingarmStyle(GameState.CurrentHiredGunVehicle);
            playerCar.GetComponent<ApplyVehicleStyle>().SetCustomWheelStyle(GameState.CurrentHiredGunVehicle);
            playerCar.GetComponent<ApplyVehicleStyle>().SetupNOS(GameState.CurrentHiredGunVehicle);
            playerCar.GetComponent<ApplyVehicleStyle>().ChangeRiderMaterial(GameState.CurrentHiredGunVehicle);
        }

        // The AI car's styling is skipped in test-and-tune races, where aiCar holds the ghost
        // styled above.
        if(aiCar != null && aiCar.GetComponent<ApplyVehicleStyle>() != null && GameState.currentRace.type != RaceType.TESTNTUNE) {
            ApplyVehicleStyle aiStyle = aiCar.GetComponent<ApplyVehicleStyle>();
		    aiCar.GetComponent<WheelieBar>().Initialize();

            aiStyle.useAlternativeMaterial = true;

            // ToUpper makes the NITROUS match ignore letter case.
            if(GameState.currentRace.opponentPoweradder.ToUpper().Contains("NITROUS")) {
                aiStyle.ShowNOS(true);
            } else {
                aiStyle.ShowNOS(false);
            }

            // originalRearGrip is written only in races where the opponent is tuned above; the
            // wheelie-bar threshold here is 3.8.
            if(aiCarController != null && aiCarController.originalRearGrip > 3.8f) {
                aiStyle.showWheelieBars = true;
            } else {
                aiStyle.showWheelieBars = false;
            }

            Style style = Style.Translate(aiStyle, null);
            // The opponent color is put on the style before SetAccessories, then applied again
            // through SetColor.
            style.Color = GameState.currentRace.opponentColor;

            aiStyle.SetAccessories(style);
            aiStyle.SetColor(GameState.currentRace.opponentColor);
            ApplyVehicleStyle.ChangeRiderMaterial(aiStyle.rider, GameState.currentRace.opponentRiderColor);

            Debug.Log("Set color to AI from alternative material: " + aiStyle.alternativeMaterial.color);
            Debug.Log("Set opponent color: " + GameState.currentRace.opponentColor);
            Debug.Log("Fairings material index: " + aiStyle.fairingsMaterialIndex);
        }
    }

	private void SetupCamera() {
		// Puts the camera on the start pose before any car exists.
		carCamera.transform.position	=	cameraStart.position;
		carCamera.transform.rotation	=	cameraStart.rotation;
	}

    private GameObject CreateTrack(string resourceName)
    {
        // Loads the prefab by resource name and places it under the track with a uniform scale. It
        // is returned inactive, so only the location switch in SetupTrack shows it.
        GameObject trackPiece = (GameObject)GameObject.Instantiate(Resources.Load(resourceName));
        trackPiece.transform.parent = track.transform;
        trackPiece.transform.localScale = new Vector3(0.9784736f, 0.9784736f, 0.9784736f);
        trackPiece.SetActive(false);
        return trackPiece;
    }
    /// <summary>
    /// A piece that already exists is only hidden. Otherwise it is created just when the current
    /// location is in trackIDs, and left null when it is not. Created pieces persist in their
    /// fields across later Setup calls.
    /// </summary>
    private void SetupOrDisableTrack(ref GameObject trackPiece, string resourceName, int[] trackIDs)
    {
        if (trackPiece != null)
        {
            trackPiece.SetActive(false);
        }
        else
        {
            foreach (var id in trackIDs)
            {
                if (GameState.currentRace.locationID == id)
                {
                    trackPiece = CreateTrack(resourceName);
                    break;
                }
            }
        }
    }
    private void SetupTrack()
    {
        // Graphics quality, 2 when unset, is passed to each shown piece's LOD.
        int quality = DataStore.GetInt("GraphicsQuality", 2);

        // The fixed scene pieces start hidden; county, state and national are never re-enabled in
        // this method.
        if (trackCity != null) trackCity.SetActive(false);
        if (trackCounty != null) trackCounty.SetActive(false);
        if (trackState != null) trackState.SetActive(false);
        if (trackNational != null) trackNational.SetActive(false);

        SetupOrDisableTrack(ref trackWarehouse, "TrackAccessories_Warehouse", new int[] { 8 });
        SetupOrDisableTrack(ref trackWorld, "TrackAccessories_World", new int[] { 4, 5, 6 });
        SetupOrDisableTrack(ref trackCityCenter, "TrackAccessories_CityStreet", new int[] { 7 });


        SetupOrDisableTrack(ref trackAvenue, "Con_Alley", new int[] { 9 });

        // Hidden here and re-enabled by the switch only for locations 1 through 6.
        if (trackDrag != null) trackDrag.SetActive(false);

        // Locations 1 to 3 share the city scenery and 4 to 6 share the world scenery, each with
        // the drag strip. Locations 7, 8 and 9 use their own pieces, and 8 sets no LOD.
        switch (GameState.currentRace.locationID)
        {
            case 1:
                trackCity.SetActive(true);
                trackDrag.SetActive(true);
                trackCity.GetComponent<LOD>().SetLOD(quality);
                break;
            case 2:
                trackCity.SetActive(true);
                trackCity.GetComponent<LOD>().SetLOD(quality);
                trackDrag.SetActive(true);
                break;
            case 3:
                trackCity.SetActive(true);
                trackCity.GetComponent<LOD>().SetLOD(quality);
                trackDrag.SetActive(true);
                break;
            case 4:
                trackWorld.SetActive(true);
                trackWorld.GetComponent<LOD>().SetLOD(quality);
                trackDrag.SetActive(true);
                break;
            case 5:
                trackWorld.SetActive(true);
                trackWorld.GetComponent<LOD>().SetLOD(quality);
                trackDrag.SetActive(true);
                break;
            case 6:
                trackWorld.SetActive(true);
                trackWorld.GetComponent<LOD>().SetLOD(quality);
                trackDrag.SetActive(true);
                break;
            case 7: // CITY CENTER
                trackCityCenter.SetActive(true);
                trackCityCenter.GetComponent<LOD>().SetLOD(quality);
                break;
            case 8: // WAREHOUSE
                trackWarehouse.SetActive(true);
                break;
            case 9: // THE AVENUE
                trackAvenue.SetActive(true);
                trackAvenue.GetComponent<LOD>().SetLOD(quality);
                break;
        }

        // The far clip plane equals the fog end distance, so geometry is fully fogged where it
        // gets clipped. Locations 7 and 8 are close, dark and night-lit; all others use long pale
        // fog and the day skybox.
        if (GameState.currentRace.locationID == 7)
        {
            carCamera.gameObject.GetComponent<Camera>().farClipPlane = 300f;

            RenderSettings.fogStartDistance = 250f;
            RenderSettings.fogEndDistance = 300f;

            RenderSettings.fog = true;
            // A dark grey with each channel at 28 out of 255.
            RenderSettings.fogColor = new Color(28f / 255f, 28f / 255f, 28f / 255f);

            RenderSettings.skybox = nightSkybox;
        }
        else if (GameState.currentRace.locationID == 8)
        {
            carCamera.gameObject.GetComponent<Camera>().farClipPlane = 500f;

            RenderSettings.fogStartDistance = 200f;
            RenderSettings.fogEndDistance = 500f;

            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color(28f / 255f, 28f / 255f, 28f / 255f);

            RenderSettings.skybox = nightSkybox;
        }
        else
        {
            carCamera.gameObject.GetComponent<Camera>().farClipPlane = 2500f;

            RenderSettings.fog = true;
            RenderSettings.fogStartDistance = 1000f;
            RenderSettings.fogEndDistance = 2500f;
            RenderSettings.fogColor = new Color(144f / 255f, 162f / 255f, 165f / 255f);

            RenderSettings.skybox = daySkybox;
        }
	}

	private void SetRedline() {
        // Locations below 7 show the drag strip, matching the drag-strip cases in SetupTrack.
        if (GameState.currentRace.locationID < 7)
        {
            trackDrag.SetActive(true);
        }

		if(redline != null) {
            // The default of 10000 is replaced by one of the two branches below.
            float maxRev = 10000f;
            if (GameState.currentRace.type == RaceType.HIREDGUN)
            {
                maxRev = GameState.CurrentHiredGunVehicle.MaxRevs();
            }
            else
            {
                maxRev = GameState.CurrentVehicle.MaxRevs();
            }

            // Every 2500 rpm turns the needle mark 39 degrees. Example: 10000 gives -2 degrees,
            // 12500 gives -41, and 7500 gives 37.
            float redlineAngle = (1f - (12500f - maxRev) / 2500f) * -39f - 2f;

            Debug.Log("Max RPM: " + maxRev);
            Debug.Log("Calculated angle for redline: " + redlineAngle);

			redline.transform.rotation = Quaternion.Euler(0f, 0f, redlineAngle);
		} else {
			Debug.Log("REDLINE WAS NULL");
		}
	}

	private void SetupCars() {
	    // Ordinary races load the vehicle prefab locally. Multiplayer spawns it through the
	    // network, and hired-gun races load the borrowed vehicle.
	    if(GameState.currentRace.type != RaceType.HIREDGUN && GameState.currentRace.type != RaceType.MULTIPLAYER) {
            playerCar = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(GameState.CurrentVehicle.resourceName));
        }
        else if(GameState.currentRace.type == RaceType.MULTIPLAYER) {
            // When the network spawn returns null, a fixed resource is spawned instead.
            playerCar = (GameObject)PhotonNetwork.Instantiate(GameState.CurrentVehicle.resourceName, Vector3.zero, Quaternion.identity, 0);

            if(playerCar == null) {
                playerCar = (GameObject)PhotonNetwork.Instantiate("HBusa", Vector3.zero, Quaternion.identity, 0);
            }
        }
        else if(GameState.currentRace.type == RaceType.HIREDGUN) {
            // Stored in GameState so that ConfigureCars and SetRedline read the same vehicle.
            GameState.CurrentHiredGunVehicle = Race.HiredGunVehicle(GameState.currentRace.id);

            playerCar = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(GameState.CurrentHiredGunVehicle.resourceName));
        }

        // Points the UI's camera set at the new car's Cameras child before showing the view.
        UIController.Instance.carCameras = playerCar.transform.Find("Cameras");
        UIController.Instance.ShowView();

        // Any ghost from a previous setup is destroyed, so only one exists at a time.
        if(ghostCar != null) {
            Debug.Log("Destroying old ghost car");
            GameObject.Destroy(ghostCar);
            ghostCar = null;
        }

        if (GameState.currentRace.type == RaceType.TESTNTUNE && RaceScreen.Instance.ghostOn) {
            // Loads the replay named after the vehicle resource plus _Replay, and clears the
            // recorder so it records the new player car.
            UIController.Instance.replayManagerReplay.Load(GameState.CurrentVehicle.resourceName + "_Replay");

            UIController.Instance.replayManager.Clear();
            UIController.Instance.replayManager.recordTarget = playerCar.transform;
        }

        GameState.playerLaneIndex = playerLaneIndex;

        if (createAI)
        {
            Debug.Log("Creating AI");
            aiCar = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(GameState.currentRace.opponentResourceName));
        }else if(GameState.currentRace.type == RaceType.TESTNTUNE && UIController.Instance.replayManagerReplay.replayLoaded && RaceScreen.Instance.ghostOn) {
            // The ghost only appears when no AI is requested and the replay actually loaded.
            Debug.Log("Creating Ghost Car");
            aiCar = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(GameState.CurrentVehicle.resourceName));
            ghostCar = aiCar;

            // Control, dynamics, drivetrain, other components, the rigidbody and all mesh
            // colliders are removed, so the replay moves the ghost's transform with no physics or
            // collisions.
            GameObject.Destroy(aiCar.GetComponent<AxisCarController>());
            GameObject.Destroy(aiCar.GetComponent<CarDynamics>());
            GameObject.Destroy(aiCar.GetComponent<Drivetrain>());
            Utility.RemoveAllComponents(aiCar, true);
            GameObject.Destroy(aiCar.GetComponent<Rigidbody>());

            var meshColliders = aiCar.transform.GetComponentsInChildren<MeshCollider>();
    
            foreach(var meshCollider in meshColliders) {
                GameObject.Destroy(meshCollider);
            }

            UIController.Instance.replayManagerReplay.replayTarget = aiCar.transform;
            // Overrides the X position with the opposite lane's offset. Example: player lane 0
            // places the ghost at x 3.5.
            UIController.Instance.replayManagerReplay.overridePositions = new Vector3(1f, 0f, 0f);
            UIController.Instance.replayManagerReplay.positionOverrideValue = new Vector3(lanePositions[playerLaneIndex == 0 ? 1 : 0], 0f, 0f);

            // Starts hidden.
            aiCar.SetActive(false);
        }

        playerCarController	=	playerCar.GetComponent<MobileCarControllerProxy>();
		playerCarController.myLaneIndex		=	playerLaneIndex;
		playerCarController.isAI				=	false;
		timing.playerCarController			=	playerCarController;

        if (createAI) {
            aiCarController = aiCar.GetComponent<MobileCarControllerProxy>();
            // SetupTiming later sets this lane to opponentLaneIndex.
            aiCarController.myLaneIndex     = playerLaneIndex;
            aiCarController.isAI            = true;
            timing.aiCarController          = aiCarController;
        }

        // A fresh two-slot array, filled by lane index in SetupTiming.
        UIController.Instance.activeVehicles    = new GameObject[2];

		// Both cars are parented under the track, along with the scenery pieces.
		playerCar.transform.parent			=	track.transform;

        if (createAI) {
            aiCar.transform.parent      =   track.transform;
        }
	}

    private void SetupTiming() {
        timing.playerCarController = playerCar.GetComponent<MobileCarControllerProxy>();

        // Multiplayer bracket and index race types count as bracket races; other races use their
        // own isBracket flag.
        if (GameState.currentRace is MultiplayerRace)
        {
            var mpRace = (MultiplayerRace) GameState.currentRace;
            if (mpRace.multiplayerRaceType == MultiplayerRaceType.BRACKET || mpRace.multiplayerRaceType == MultiplayerRaceType.INDEX690 || mpRace.multiplayerRaceType == MultiplayerRaceType.INDEX990)
            {
                timing.isBracket = true;
            }
            else
            {
                timing.isBracket = false;
            }
        }
        else
        {
            timing.isBracket = GameState.currentRace.isBracket;
        }

        if (timing.isBracket) {
            // In bracket races only the opponent's dial-in is written, and the player's lane keeps
            // its current value. Otherwise both lanes are zeroed.
            timing.dialIn[opponentLaneIndex] = GameState.currentRace.opponentDialIn;
        }
        else {
            timing.dialIn[opponentLaneIndex] = 0.0f;
            timing.dialIn[playerLaneIndex] = 0.0f;
        }

        if (createAI) {
            timing.aiCarController = aiCar.GetComponent<MobileCarControllerProxy>();
            timing.aiCarController.myLaneIndex	= opponentLaneIndex;
            timing.aiCarController.isAI			= true;
        }

        timing.playerLaneIndex = playerLaneIndex;

        // Timing tracks each lane through the car's FrontWheelContact child; an empty opponent
        // lane gets null.
        timing.vehicleContact[playerLaneIndex] = playerCar.transform.Find("FrontWheelContact");
        UIController.Instance.activeVehicles[playerLaneIndex] = playerCar;

        if (createAI) {
            timing.vehicleContact[opponentLaneIndex] = aiCar.transform.Find("FrontWheelContact");
            UIController.Instance.activeVehicles[opponentLaneIndex] = aiCar;
        }
        else {
            timing.vehicleContact[opponentLaneIndex] = null;
        }

        // Called last, after the controllers, lanes, dial-ins and contacts are all set.
        timing.Initialize();
    }
}

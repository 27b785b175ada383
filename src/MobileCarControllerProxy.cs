/*
 * Runs one drag-race vehicle through the burnout, pre-stage, stage, launch and run phases, for a
 * human player or an AI opponent, and mirrors a remote player's vehicle in multiplayer races.
 * RaceTiming events for reset, staging, expected green light and disqualification set the phase
 * flags. Update then moves the phases forward from pointer presses on named UI colliders or from
 * timers, and writes one throttlePercentage into the AxisCarController each frame. FixedUpdate
 * adds the roll-forward and launch-assist forces. Initialize must run before the per-frame methods
 * do useful work, because it caches the car components and subscribes the handlers; Destroy
 * removes the handlers again. For a remote Photon view, OnPhotonSerializeView and SyncedMovement
 * set the position instead of physics, and the public Set methods apply the owner's messages.
 */
using System;
using UnityEngine;

public class MobileCarControllerProxy : Photon.MonoBehaviour
{
    public GameObject car;

    public GameObject bikerGroup;

    public GameObject biker;

    /// <summary>
    /// Every RaceTiming event carries a lane index, and handlers act only when it equals this
    /// value.
    /// </summary>
    public int myLaneIndex;

    /// <summary>
    /// Selects timer-driven behaviour (automatic burnout, staging, launch and shifting) instead of
    /// reading pointer input.
    /// </summary>
    public bool isAI;

    /// <summary>
    /// Rev ceiling written into Drivetrain.maxRPM while launch control holds the vehicle on the
    /// line; the stored maxRPM is restored at launch.
    /// </summary>
    public float launchRPM = 4000f;

    /// <summary>
    /// Rear grip when tire temperature is worst; SetTireGrip scales from here up to
    /// originalRearGrip.
    /// </summary>
    private float tireGripLow = 1.5f;

    private bool launchAnimationPlayed;

    private bool raceAnimationPlayed;

    /// <summary>
    /// AI shift target in RPM; each shift picks a new target randomly within
    /// shiftPointSwingPercentage of this value.
    /// </summary>
    public int shiftPoints = 9700;

    /// <summary>
    /// AI delay in seconds after the expected green-light time before it launches; copied into
    /// randomReaction by Initialize.
    /// </summary>
    public float maxReaction = 1f;

    /// <summary>
    /// Minimum seconds between AI upshifts, measured from lastShift.
    /// </summary>
    private float shiftDelay = 0.5f;

    public float lastShift;

    public float fullStageDelayMin = 1f;

    public float fullStageDelayMax = 4f;

    /// <summary>
    /// Seconds the AI waits after pre-staging before it rolls into the staged beam; drawn between
    /// the min and max on each Initialize.
    /// </summary>
    public float fullStageDelay;

    public float burnoutDelay = 2f;

    private float minBurnoutTime = 3f;

    private float maxBurnoutTime = 5f;

    /// <summary>
    /// AI burnout length in seconds, drawn between minBurnoutTime and maxBurnoutTime on each
    /// Initialize.
    /// </summary>
    public float burnoutTime;

    private float gripGainTime = 2f;

    /// <summary>
    /// Large starting value that keeps Time.time - preStagedTime negative until HandleStaged stores
    /// the real pre-stage time.
    /// </summary>
    private float preStagedTime = 5000f;

    private float lastRPM;

    public float shiftPointSwingPercentage = 0.01f;

    /// <summary>
    /// Seconds the RPM must stay above maximumRevs without a break before the engine blows up.
    /// </summary>
    private float blowUpThreshold = 0.6f;

    public ParticleSystem smokeLeft;

    public ParticleSystem smokeRight;

    public ParticleSystem smokeBlowup;

    private int previousThrottle = -1;

    private float loadTime = 0f;

    private float burnoutStartTime = 0f;

    private bool braking = false;

    /// <summary>
    /// Negative means the launch push has not been computed for this launch yet; FixedUpdate fills
    /// it on the first launched step.
    /// </summary>
    private float launchHelperAmount = -1f;

    /// <summary>
    /// Share of peak grip from tire temperature (0 to 1), set by SetTireGrip at launch and also
    /// used to scale the human launch push.
    /// </summary>
    private float gripPercentage = 1f;

    /// <summary>
    /// Launch push force for a vehicle whose maxPower equals launchHelperPowerMax, with full grip.
    /// </summary>
    private float launchHelperMax = 10000f;

    private float launchHelperDuration = 1f;

    private float launchHelperPowerMax = 900f;

    private float launchHelperPowerMin = 500f;

    /// <summary>
    /// Over-rev limit for the blow-up check; HandleReset replaces it with the current vehicle's
    /// MaxRevs.
    /// </summary>
    private float maximumRevs = 13000f;

    public bool canBlowUp = true;

    public Transform preStagedBeam;

    public Transform stagedBeam;

    public Transform contactPoint;

    public Transform frontWheel;

    public Transform rearWheel;

    private float randomReaction;

    /// <summary>
    /// RPM at which the AI makes its next upshift.
    /// </summary>
    private float nextShiftRPM;

    private bool launched;

    private bool staged;

    private bool preStaged;

    private bool greenLight;

    private float greenLightTime;

    private float launchedTime;

    /// <summary>
    /// Time at which RaceTiming expects the green light for this lane; zero means none has been
    /// announced, and the AI will not launch.
    /// </summary>
    private float expectedGreenTime;

    private bool startedPreStage;

    private bool burnoutComplete;

    private bool burnoutStarted;

    private float burnoutStoppedTime;

    public bool blewUp;

    /// <summary>
    /// Refreshed every frame the engine is not over-revving, so Time.time minus this value is the
    /// length of the current over-rev.
    /// </summary>
    private float startedToOverrevTime;

    private bool isDQd;

    private Transform throttleHandle;

    private AxisCarController carController;

    private Drivetrain carDrivetrain;

    private Axles carAxles;

    private SoundController carSounds;

    private float maxRPM;

    /// <summary>
    /// The one throttle value for local control; Update copies it into throttleOverride each frame,
    /// so other direct writes last only one frame.
    /// </summary>
    private float throttlePercentage;

    /// <summary>
    /// True while launch control is engaged at the line; launching the run clears it.
    /// </summary>
    private bool launchControlActivated;

    private bool rollForward;

    private float originalDrag;

    private float rotationAngle = 3f;

    private float sideToSideSpeed = 2f;

    private float originalFrontGrip;

    /// <summary>
    /// Rear forward grip recorded the first time Initialize runs; the burnout, launch grip and grip
    /// ramp are all set relative to it.
    /// </summary>
    public float originalRearGrip;

    private bool started;

    private bool justFullyStaged;

    private bool destroyed;

    private Quaternion qStart;

    private Quaternion qEnd;

    private Quaternion origRotation;

    private bool shouldPlayPreStage;

    private bool rollForwardAnimationComplete;

    private bool preStagedAnimationComplete;

    private bool raceOverAnimationComplete;

    private Vector3 correctPlayerPos = Vector3.zero;

    private Quaternion correctPlayerRot = Quaternion.identity;

    /// <summary>
    /// Latest position received from the owner; the remote copy moves toward it.
    /// </summary>
    private Vector3 latestCorrectPos;

    /// <summary>
    /// Local position when the last packet arrived; the start point for the interpolation in
    /// SyncedMovement.
    /// </summary>
    private Vector3 onUpdatePos;

    /// <summary>
    /// Seconds since the last packet arrived; reset to zero on each receive.
    /// </summary>
    private float fraction;

    /// <summary>
    /// Distance between the last two received positions, used as a speed estimate for lead-ahead
    /// and wheel spin.
    /// </summary>
    private float offsetValue;

    private float lastUpdate;

    private bool playStagedAnimation = true;

    /// <summary>
    /// Accumulated wheel angles used to turn the visible wheel transforms to match the physics
    /// wheels.
    /// </summary>
    private float unityCarRearWheelRotation;

    private float unityCarFrontWheelRotation;

    private void Start()
    {
    }

    /// <summary>
    /// Runs when RaceTiming resets. It re-initializes the run, then takes the over-rev limit from
    /// the current vehicle, or from the hired-gun vehicle only when there is no current vehicle.
    /// </summary>
    private void HandleReset()
    {
        this.Initialize();
        if (GameState.CurrentVehicle == null && GameState.CurrentHiredGunVehicle != null)
        {
            this.maximumRevs = GameState.CurrentHiredGunVehicle.MaxRevs();
        }
        else if (GameState.CurrentVehicle != null)
        {
            this.maximumRevs = GameState.CurrentVehicle.MaxRevs();
        }
    }

    /// <summary>
    /// A disqualification in this lane locks the brakes and stops any roll toward the beams. isDQd
    /// stays set until the next Initialize.
    /// </summary>
    private void HandleDQ(int laneIndex)
    {
        if (laneIndex == this.myLaneIndex && this.carController != null)
        {
            Debug.Log("Applyin brakes");
            this.isDQd = true;
            this.carController.brakeOverride = true;
            this.CancelRollForward();
        }
    }

    /// <summary>
    /// Removes all four RaceTiming subscriptions. The destroyed flag then makes Initialize, the
    /// handlers, Update and FixedUpdate return at once.
    /// </summary>
    public void Destroy()
    {
        RaceTiming.Instance.Reset -= new RaceTiming.ResetHandler(this.HandleReset);
        RaceTiming.Instance.Staged -= new RaceTiming.StagedHandler(this.HandleStaged);
        RaceTiming.Instance.DQ -= new RaceTiming.DQHandler(this.HandleDQ);
        RaceTiming.Instance.GreenLightExpected -= new RaceTiming.GreenLightExpectedHandler(this.HandleGreenLightExpected);
        this.destroyed = true;
    }

    public bool IsMine
    {
        get
        {
            return this.photonView.isMine;
        }
    }

    /// <summary>
    /// Resets the vehicle to a standing start and clears every per-run flag so a new run can begin.
    /// It returns at once for a destroyed proxy, and in multiplayer for a view this client does not
    /// own, so remote copies never subscribe to lane events.
    /// </summary>
    public void Initialize()
    {
        if (this == null || this.destroyed || ((this.photonView == null || (this.photonView && !this.photonView.isMine)) && GameState.currentRace.type == RaceType.MULTIPLAYER))
        {
            return;
        }

        if (this.bikerGroup != null)
        {
            this.biker.SetActive(true);
        }

        // The components are fetched again on each call. Every later method dereferences these
        // four fields without a null check.
        this.carController = base.gameObject.GetComponent<AxisCarController>();
        this.carDrivetrain = base.gameObject.GetComponent<Drivetrain>();
        this.carAxles = base.gameObject.GetComponent<Axles>();
        this.carSounds = base.gameObject.GetComponent<SoundController>();

        if (MultiplayerManager.Instance != null)
        {
            MultiplayerManager.Instance.hadNetworkedCar = false;
        }

        // Reset calls Initialize again, so each handler is removed before it is added: one
        // subscription each, however many resets.
        RaceTiming.Instance.Reset -= new RaceTiming.ResetHandler(this.HandleReset);
        RaceTiming.Instance.Reset += new RaceTiming.ResetHandler(this.HandleReset);
        // The grips are recorded once, before a burnout or launch changes them.
        if (!this.started)
        {
            this.originalFrontGrip = this.carAxles.frontAxle.forwardGripFactor;
            this.originalRearGrip = this.carAxles.rearAxle.forwardGripFactor;
            this.started = true;
        }
        // Stops the body, drivetrain and all four wheels, then selects gear index 2, the same gear
        // the burnout and launch use.
        this.carDrivetrain.gameObject.rigidbody.velocity = Vector3.zero;
        this.carDrivetrain.gear = 2;
        this.carDrivetrain.rpm = 0f;
        this.carDrivetrain.wheelTireVelo = 0f;
        this.carAxles.allWheels[0].angularVelocity = 0f;
        this.carAxles.allWheels[1].angularVelocity = 0f;
        this.carAxles.allWheels[2].angularVelocity = 0f;
        this.carAxles.allWheels[3].angularVelocity = 0f;
        this.isDQd = false;
        this.launched = false;
        this.staged = false;
        this.preStaged = false;
        this.greenLight = false;
        this.greenLightTime = 0f;
        this.launchedTime = 0f;
        this.expectedGreenTime = 0f;
        this.preStagedTime = 5000f;
        this.startedPreStage = false;
        this.burnoutComplete = false;
        this.burnoutStarted = false;
        this.burnoutStoppedTime = 0f;
        this.burnoutStartTime = 0f;
        this.lastShift = 0f;
        this.throttlePercentage = 0f;
        this.launchControlActivated = false;
        this.rollForward = false;
        this.loadTime = 0f;
        this.launchHelperAmount = -1f;
        // Releases the brake and throttle overrides and disengages the clutch, so the engine can
        // rev freely until the burnout or launch engages it.
        this.carController.brakeOverride = false;
        this.carController.throttleOverride = 0f;
        this.carController.clutchDisengaged = true;
        // The first AI upshift happens at exactly shiftPoints; later ones are randomized.
        this.nextShiftRPM = (float)this.shiftPoints;
        this.randomReaction = this.maxReaction;
        this.fullStageDelay = UnityEngine.Random.Range(this.fullStageDelayMin, this.fullStageDelayMax);
        this.burnoutTime = UnityEngine.Random.Range(this.minBurnoutTime, this.maxBurnoutTime);
        RaceTiming.Instance.GreenLightExpected -= new RaceTiming.GreenLightExpectedHandler(this.HandleGreenLightExpected);
        RaceTiming.Instance.GreenLightExpected += new RaceTiming.GreenLightExpectedHandler(this.HandleGreenLightExpected);
        UIController.Instance.brakeButton.SetActive(false);
        RaceTiming.Instance.Staged -= new RaceTiming.StagedHandler(this.HandleStaged);
        RaceTiming.Instance.Staged += new RaceTiming.StagedHandler(this.HandleStaged);
        RaceTiming.Instance.DQ -= new RaceTiming.DQHandler(this.HandleDQ);
        RaceTiming.Instance.DQ += new RaceTiming.DQHandler(this.HandleDQ);
        this.maxRPM = this.carDrivetrain.maxRPM;
        // Drag is zeroed before it is stored, so restoring originalDrag later restores zero drag.
        this.carController.gameObject.rigidbody.drag = 0f;
        this.originalDrag = this.carController.gameObject.rigidbody.drag;
        this.qStart = Quaternion.AngleAxis(this.rotationAngle, Vector3.up);
        this.qEnd = Quaternion.AngleAxis(-this.rotationAngle, Vector3.up);
        this.origRotation = base.transform.rotation;
        if (!this.isAI)
        {
            UIController.Instance.shiftLabel.text = "Burnout";
            UIController.Instance.tireTemp.SetValue(0f);
        }
        // Stored last; the AI's burnout delay is measured from this time.
        this.loadTime = Time.time;
    }

    private void CancelRollForward()
    {
        this.rollForward = false;
    }

    private void StartRollForward()
    {
        this.rollForward = true;
    }

    /// <summary>
    /// RaceTiming reports either the pre-stage beam (fullyStaged false) or the staged beam (true).
    /// In both cases the vehicle stops where it is, with the brake on, no throttle and no roll
    /// forward.
    /// </summary>
    private void HandleStaged(int laneIndex, bool fullyStaged)
    {
        if (this == null || this.destroyed || (!this.photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER))
        {
            return;
        }

        if (laneIndex == this.myLaneIndex)
        {
            this.carController.brakeOverride = true;
            this.throttlePercentage = 0f;
            this.CancelRollForward();
            // Full staging turns the Shift button label to "Shift" and sets justFullyStaged, which
            // lets the AI engage launch control once.
            if (fullyStaged)
            {
                if (!this.isAI)
                {
                    UIController.Instance.shiftLabel.text = "Shift";
                }

                this.staged = true;
                this.justFullyStaged = true;
                if (!this.isAI && GameState.currentRace.isTutorial)
                {
                    Tutorial.Instance.Staged();
                }
            }
            else
            {
                // Recording the time starts the AI's fullStageDelay countdown toward rolling into
                // the staged beam.
                this.preStagedTime = Time.time;
                this.preStaged = true;
                if (!this.isAI && GameState.currentRace.isTutorial)
                {
                    Tutorial.Instance.PreStaged();
                }
            }
        }
    }

    /// <summary>
    /// Stores when the green light is due for this lane; the AI measures its reaction delay from
    /// this time.
    /// </summary>
    private void HandleGreenLightExpected(int laneIndex, float expectedTime)
    {
        if (this == null || this.destroyed || (!this.photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER))
        {
            return;
        }

        if (laneIndex == this.myLaneIndex)
        {
            this.expectedGreenTime = expectedTime;
        }
    }

    /// <summary>
    /// Physics step for the locally controlled vehicle only: it pushes the vehicle toward the next
    /// beam while rolling forward, and adds a fading launch assist during the first
    /// launchHelperDuration seconds of a run.
    /// </summary>
    private void FixedUpdate()
    {
        if (this == null || this.destroyed || (!this.photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER))
        {
            return;
        }

        // The brake is released here because HandleStaged and HandleDQ turn it on and call
        // CancelRollForward; otherwise the forces below would push against locked wheels.
        if (this.rollForward)
        {
            this.carController.brakeOverride = false;
            // Before pre-staging the target is the pre-stage beam; after it, the staged beam.
            float targetBeamZ = RaceTiming.Instance.preStagedBeam.position.z;
            if (this.preStaged)
            {
                targetBeamZ = RaceTiming.Instance.stagedBeam.position.z;
            }

            // After pre-staging the push never drops below 500, so the vehicle keeps creeping into
            // the staged beam even when it is close to it.
            float minPushForce = 1f;
            if (this.preStaged)
            {
                minPushForce = 500f;
            }

            // The gap is taken between absolute z values, so it is the same whichever side of zero
            // the track lies on.
            float distanceToBeam = Mathf.Abs(Mathf.Abs(this.contactPoint.position.z) - Mathf.Abs(targetBeamZ));
            // The push grows with the gap, e.g. a 10-unit gap gives 1800, and is limited to
            // between minPushForce and 500000.
            float pushForce = Mathf.Clamp(distanceToBeam * 180f, minPushForce, 500000f);
            // Used only within 5 units, where it ranges from 2400 at 5 units to 3400 at 0 units,
            // e.g. 3000 at 2 units.
            float brakeForce = (17f - distanceToBeam) * 200f;
            // The push is added only below speed 3, so the vehicle approaches at a crawl instead
            // of speeding up.
            if (this.carController.gameObject.rigidbody.velocity.magnitude < 3f)
            {
                this.carDrivetrain.gameObject.rigidbody.AddForce(Vector3.forward * pushForce);
            }

            // Within 1 unit of the pre-stage beam, HandleRiderAnimations is told to play the
            // pre-stage entry animation.
            if (!this.preStaged && distanceToBeam < 1f)
            {
                this.shouldPlayPreStage = true;
            }

            // Near the pre-stage beam and still moving above 0.7, a braking force slows the
            // vehicle so it stops at the beam.
            if (!this.preStaged && distanceToBeam < 5f && this.carController.gameObject.rigidbody.velocity.magnitude > 0.7f)
            {
                this.carDrivetrain.gameObject.rigidbody.AddForce(-Vector3.forward * brakeForce);
            }

            // Above speed 5 a fixed 4000 backward force holds the roll to a crawl.
            if (this.carController.gameObject.rigidbody.velocity.magnitude > 5f)
            {
                this.carDrivetrain.gameObject.rigidbody.AddForce(-Vector3.forward * 4000f);
            }
        }

        if (this.launched && Time.time - this.launchedTime < this.launchHelperDuration)
        {
            // Falls linearly from 1 at launch to 0 at launchHelperDuration; e.g. 0.25 s after a 1
            // s helper gives 0.75.
            float helperFade = 1f - (Time.time - this.launchedTime) / this.launchHelperDuration;
            if (this.launchHelperAmount < 0f)
            {
                // Maps maxPower onto the helper range, e.g. 700 gives (700 - 500) / (900 - 500) =
                // 0.5, so a full-grip push starts at 5000. A maxPower of 500 or less gives a value
                // of zero or below, and no push is applied.
                this.launchHelperAmount = (this.carDrivetrain.maxPower - this.launchHelperPowerMin) / (this.launchHelperPowerMax - this.launchHelperPowerMin);
                if (!this.isAI)
                {
                    // The human player's push is also scaled by the grip earned from tire
                    // temperature; the AI always gets the full amount. This is computed once per
                    // launch because launchHelperAmount starts negative, and Initialize resets it.
                    this.launchHelperAmount *= this.launchHelperMax * this.gripPercentage;
                }
                else
                {
                    this.launchHelperAmount *= this.launchHelperMax;
                }
            }

            if (helperFade > 0f && this.launchHelperAmount > 0f)
            {
                this.carDrivetrain.gameObject.rigidbody.AddForce(Vector3.forward * (helperFade * this.launchHelperAmount));
            }
        }
    }

    /// <summary>
    /// Per-frame logic. Animations and wheel visuals update for every copy. A remote multiplayer
    /// copy only follows network data. A local copy advances its phases from AI timers or pointer
    /// input, then pushes the throttle and sends its RPM.
    /// </summary>
    private void Update()
    {
        if (this == null || this.destroyed)
        {
            return;
        }

        this.HandleRiderAnimations();
        this.SyncWheelRotationWithUnityCar();

        // A proxy with no parent is placed under the track, so localPosition, which is what gets
        // sent and received, is relative to the track.
        if (this.transform.parent == null)
        {
            this.transform.parent = UIController.Instance.track.transform;
        }

        // The first frame a remote copy runs, it registers itself with MultiplayerManager and is
        // placed at the lane that is not the player's lane: lane 0 if the player's lane index is
        // not 0, otherwise lane 1.
        if (!this.photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER)
        {
            if (MultiplayerManager.Instance.networkCar != this)
            {
                MultiplayerManager.Instance.networkCar = this;
                MultiplayerManager.Instance.HaveNetworkCar();
                UIController.Instance.HideWaiting();
                base.gameObject.GetComponent<Drivetrain>().isNetworkedCar = true;
                this.carDrivetrain = base.gameObject.GetComponent<Drivetrain>();
                this.carAxles = base.gameObject.GetComponent<Axles>();
                // Both interpolation points start at the spawn position, so SyncedMovement does
                // not slide the vehicle in from the origin.
                this.transform.position = new Vector3(RaceTiming.Instance.lanePositionsX[(RaceTiming.Instance.playerLaneIndex != 0) ? 0 : 1], 0.437494f, -73.8639f);
                this.latestCorrectPos = this.transform.position;
                this.onUpdatePos = this.transform.position;
            }

            // A remote copy returns here, so no input, AI or throttle logic runs for it.
            this.SyncedMovement();
            return;
        }

        // In multiplayer the local vehicle stays idle until MultiplayerManager.hadNetworkedCar is
        // true; Initialize sets it to false.
        if (GameState.currentRace.type == RaceType.MULTIPLAYER && !MultiplayerManager.Instance.hadNetworkedCar)
        {
            return;
        }

        // Once RaceTiming marks this lane's run complete, the throttle is cut, the brake is
        // applied, the clutch is opened and drag is added, every frame from then on.
        if (RaceTiming.Instance.runComplete[this.myLaneIndex])
        {
            this.throttlePercentage = 0f;
            this.carController.throttleOverride = 0f;
            this.carController.fullThrottleOverride = false;
            this.carController.brakeOverride = true;
            this.carController.clutchDisengaged = true;
            this.carDrivetrain.gameObject.rigidbody.drag = 0.2f;
        }

        if (this.isAI)
        {
            // The AI shifts when RPM passes its target and at least shiftDelay has passed since
            // the last shift; the gear is never raised past the last gear ratio.
            if (this.launched && this.carDrivetrain.rpm > this.nextShiftRPM && Time.time - this.lastShift > this.shiftDelay)
            {
                Debug.Log(string.Concat(new object[]
                {
                    "AI Shift @ ",
                    this.carDrivetrain.rpm,
                    " since last shift ",
                    (Time.time - this.lastShift).ToString()
                }));
                if (this.carDrivetrain.gear < this.carDrivetrain.gearRatios.Length - 1)
                {
                    this.carDrivetrain.gear++;
                }

                this.lastShift = Time.time;
                // With the defaults the next target is 9700 × 0.99 to 1.01, that is about 9603 to
                // 9797 RPM.
                this.nextShiftRPM = (float)this.shiftPoints * UnityEngine.Random.Range(1f - this.shiftPointSwingPercentage, 1f + this.shiftPointSwingPercentage);
            }

            // The AI rolls into the staged beam fullStageDelay seconds after pre-staging.
            if (!this.staged && this.preStaged && Time.time - this.preStagedTime > this.fullStageDelay)
            {
                this.StartRollForward();
            }

            // Runs once after full staging, because justFullyStaged is cleared here. The clutch
            // stays open and the throttle is full, so the engine holds at launchRPM until the
            // green light.
            if (this.staged && !this.launched && this.justFullyStaged)
            {
                this.carController.clutchDisengaged = true;
                this.carController.gameObject.rigidbody.drag = this.originalDrag;
                this.carDrivetrain.maxRPM = this.launchRPM;
                this.carDrivetrain.revLimiterTime = 0f;
                this.throttlePercentage = 1f;
                this.launchControlActivated = true;
                this.justFullyStaged = false;
            }

            // The AI starts its burnout burnoutDelay seconds after Initialize and stops it
            // burnoutTime seconds later.
            if (!this.burnoutStarted && !this.burnoutComplete && Time.time - this.loadTime > this.burnoutDelay)
            {
                this.StartBurnout();
                this.BurnoutMovement(1);
            }

            if (this.burnoutStarted && !this.burnoutComplete && Time.time - this.burnoutStartTime > this.burnoutTime)
            {
                this.StopBurnout();
                this.BurnoutMovement(2);
            }
        }

        if (!this.isAI)
        {
            this.CheckSpin();
            // Holding the pointer on the LaunchControl collider while staged limits revs to
            // launchRPM at full throttle, with the brake held; the release below launches the run.
            if (this.staged && !this.launched && Input.GetMouseButton(0))
            {
                RaycastHit hit;
                Ray ray = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100f) && hit.collider.gameObject.name == "LaunchControl" && !this.launchControlActivated)
                {
                    this.carController.gameObject.rigidbody.drag = this.originalDrag;
                    this.carDrivetrain.maxRPM = this.launchRPM;
                    this.carDrivetrain.revLimiterTime = 0f;
                    this.throttlePercentage = 1f;
                    this.launchControlActivated = true;
                    this.carController.brakeOverride = true;
                }
            }

            // An over-rev must last longer than blowUpThreshold without a break; any frame at or
            // below maximumRevs refreshes startedToOverrevTime in the else branch and restarts the
            // count. After a blow-up only 20% throttle remains.
            if (this.launched && this.carDrivetrain.rpm > this.maximumRevs && !this.blewUp && this.canBlowUp)
            {
                if (Time.time - this.startedToOverrevTime > this.blowUpThreshold)
                {
                    if (this.smokeBlowup != null)
                    {
                        this.smokeBlowup.Play();
                    }

                    UIController.Instance.BlownUp();
                    this.carController.fullThrottleOverride = false;
                    this.throttlePercentage = 0.2f;
                    this.blewUp = true;
                }
            }
            else
            {
                this.startedToOverrevTime = Time.time;
            }

            // Releasing the pointer anywhere while launch control is engaged launches the run:
            // tire temperature sets the rear grip, the clutch engages, full throttle is applied,
            // and maxRPM and the rev limiter return to their normal values.
            if (this.staged && !this.launched && Input.GetMouseButtonUp(0) && this.launchControlActivated)
            {
                this.SetTireGrip();
                this.carDrivetrain.gear = 2;
                this.carController.fullThrottleOverride = true;
                this.carController.clutchDisengaged = false;
                this.launchedTime = Time.time;
                this.launched = true;
                this.carDrivetrain.maxRPM = this.maxRPM;
                this.carDrivetrain.revLimiterTime = 0.1f;
                this.launchControlActivated = false;
                this.carController.brakeOverride = false;
                if (GameState.currentRace.isTutorial)
                {
                    Tutorial.Instance.Launched();
                }

                UIController.Instance.brakeButton.SetActive(true);
            }

            // The human burnout lasts only as long as the pointer is held; any release ends it and
            // starts the roll forward.
            if (this.burnoutStarted && !this.burnoutComplete && Input.GetMouseButtonUp(0))
            {
                this.StopBurnout();
                this.BurnoutMovement(2);
            }

            if (this.burnoutStarted && !this.burnoutComplete)
            {
                // The gauge rises 15 per second of burnout, so about 3.3 s reaches 50, the reading
                // SetTireGrip treats as peak grip.
                UIController.Instance.tireTemp.SetValue((Time.time - this.burnoutStartTime) * 15f);
                this.BurnoutMovement(1);
            }
            else if (this.burnoutComplete)
            {
                // After the burnout the gauge cools by 0.1 per second until launch.
                UIController.Instance.tireTemp.SetValue(UIController.Instance.tireTemp.value - Time.deltaTime * 0.1f);
                this.BurnoutMovement(2);
            }

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    // The single Shift button depends on the phase: it upshifts after launch; it
                    // rolls into the staged beam after pre-staging unless this player's lane is
                    // disqualified; before the burnout is complete it starts the burnout.
                    if (hit.collider.gameObject.name == "Shift")
                    {
                        if (this.launched)
                        {
                            if (this.carDrivetrain.gearRatios.Length - 1 > this.carDrivetrain.gear)
                            {
                                this.carDrivetrain.gear++;
                            }
                        }
                        else if (this.preStaged && !this.staged && !RaceTiming.Instance.disqualified[RaceTiming.Instance.playerLaneIndex])
                        {
                            this.StartRollForward();
                        }
                        else if (!this.burnoutComplete)
                        {
                            this.StartBurnout();
                        }
                    }

                    // Pressing Brake during a run cuts the throttle and brakes; releasing the
                    // pointer over Brake gives full throttle back. Neither works after a blow-up.
                    if (hit.collider.gameObject.name == "Brake" && !this.blewUp)
                    {
                        this.braking = true;
                        if (this.launched)
                        {
                            Debug.Log("BRAKING!");
                            this.carController.fullThrottleOverride = false;
                            this.carController.brakeOverride = true;
                            this.throttlePercentage = 0f;
                        }
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                RaycastHit hit;
                Ray ray = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100f) && hit.collider.gameObject.name == "Brake" && !this.blewUp)
                {
                    this.braking = false;
                    if (this.launched)
                    {
                        this.carController.fullThrottleOverride = true;
                        this.carController.brakeOverride = false;
                        this.throttlePercentage = 1f;
                    }
                }
            }
        }
        else if (this.staged && !this.launched && this.expectedGreenTime != 0f && Time.time - this.expectedGreenTime > this.randomReaction)
        {
            // The AI launches randomReaction seconds after the expected green time. It also
            // restores the original rear grip, because StopBurnout left the rear at a fixed 5.
            this.carDrivetrain.gear = 2;
            this.carController.brakeOverride = false;
            this.carController.fullThrottleOverride = true;
            this.carController.clutchDisengaged = false;
            this.launchedTime = Time.time;
            this.launched = true;
            this.lastShift = Time.time;
            this.carAxles.rearAxle.forwardGripFactor = this.originalRearGrip;
            this.carAxles.rearAxle.wheels[0].forwardGripFactor = this.originalRearGrip;
            this.carAxles.rearAxle.wheels[1].forwardGripFactor = this.originalRearGrip;
            this.carDrivetrain.maxRPM = this.maxRPM;
            this.carDrivetrain.revLimiterTime = 0.1f;
            this.launchControlActivated = false;
        }

        // During the first gripGainTime seconds of a human run, whenever rear grip is below 80% of
        // the original it is set on a ramp from zero to 0.8 × original. For example, with an
        // original of 3, one second into a 2 s ramp gives 1.2.
        if (!this.isAI && this.launched && Time.time - this.launchedTime < this.gripGainTime && this.carAxles.rearAxle.forwardGripFactor < this.originalRearGrip * 0.8f)
        {
            float rampProgress = (Time.time - this.launchedTime) / this.gripGainTime;
            float rampedGrip = this.originalRearGrip * 0.8f * rampProgress;
            this.carAxles.rearAxle.forwardGripFactor = rampedGrip;
            this.carAxles.rearAxle.wheels[0].forwardGripFactor = rampedGrip;
            this.carAxles.rearAxle.wheels[1].forwardGripFactor = rampedGrip;
        }

        // This is the only place the throttle reaches the car controller, so whatever the branches
        // above set in throttlePercentage takes effect here.
        if (this.carController != null)
        {
            this.carController.throttleOverride = this.throttlePercentage;
        }

        // The owner sends RPM only when it has moved more than 500 from the last value sent; the
        // remote copy applies it through SetRPM.
        if (GameState.currentRace.type == RaceType.MULTIPLAYER && this.photonView.isMine && Mathf.Abs(this.carDrivetrain.rpm - this.lastRPM) > 500f)
        {
            MultiplayerManager.Instance.SendRPM((int)this.carDrivetrain.rpm);
            this.lastRPM = this.carDrivetrain.rpm;
        }
    }

    /// <summary>
    /// Shows the traction-control indicator when drive-wheel slip per gear exceeds 3 and hides it
    /// at the race's end. For example, slip 9 in gear 2 gives 4.5 and shows it; slip 9 in gear 6
    /// gives 1.5 and hides it.
    /// </summary>
    private void CheckSpin()
    {
        float slipPerGear = this.carDrivetrain.poweredWheels[0].slipVelo / Mathf.Clamp((float)this.carDrivetrain.gear, 1f, 6f);
        if (!RaceTiming.Instance.raceOver)
        {
            if (slipPerGear > 3f)
            {
                UIController.Instance.ShowTractionControl(true);
            }
            else if (slipPerGear <= 3f)
            {
                UIController.Instance.ShowTractionControl(false);
            }
        }
        else if (RaceTiming.Instance.raceOver)
        {
            UIController.Instance.ShowTractionControl(false);
        }
    }

    /// <summary>
    /// Sets human launch grip from the tire-temperature gauge. AI vehicles keep their grip here and
    /// get it restored at their own launch.
    /// </summary>
    private void SetTireGrip()
    {
        if (this.isAI)
        {
            return;
        }

        float gripRange = this.originalRearGrip - this.tireGripLow;
        // Grip peaks when the tire temperature gauge reads 50 and falls off linearly on both
        // sides, e.g. 50 gives 1, 25 or 75 gives 0.5, and 0, 100 or more gives 0.
        this.gripPercentage = Mathf.Clamp01(1f - Mathf.Abs(UIController.Instance.tireTemp.value / 50f - 1f));
        // Rear grip runs from tireGripLow to originalRearGrip; e.g. an original of 3 at 0.5 gives
        // 1.5 + 1.5 × 0.5 = 2.25.
        float rearGrip = this.tireGripLow + gripRange * this.gripPercentage;
        this.carAxles.rearAxle.forwardGripFactor = rearGrip;
        this.carAxles.rearAxle.wheels[0].forwardGripFactor = rearGrip;
        this.carAxles.rearAxle.wheels[1].forwardGripFactor = rearGrip;
    }

    /// <summary>
    /// Chooses the rider animation from the phase flags. The pre-stage entry, burnout roll,
    /// finish-line and launch animations each play only once, guarded by their own flags; the
    /// others are requested every frame their condition holds.
    /// </summary>
    private void HandleRiderAnimations()
    {
        // Between the burnout and pre-staging, the rider plays the pre-stage entry when near the
        // beam, otherwise the roll animation once the vehicle moves. A remote copy has no velocity
        // check.
        if (this.burnoutComplete && !this.preStaged)
        {
            if (this.shouldPlayPreStage && !this.preStagedAnimationComplete)
            {
                if (!this.preStagedAnimationComplete)
                {
                    this.bikerGroup.animation.Play("rig|PreStageEntry");
                    this.preStagedAnimationComplete = true;
                }
            }
            else if ((this.photonView.isMine && this.carController.gameObject.rigidbody.velocity.magnitude > 0.7f) || !this.photonView.isMine)
            {
                if (!this.rollForwardAnimationComplete)
                {
                    this.bikerGroup.animation.Play("rig|BurnoutRoll");
                    this.rollForwardAnimationComplete = true;
                }
            }
        }

        // Neither started nor finished means the vehicle is still waiting to start its burnout.
        if (!this.burnoutStarted && !this.burnoutComplete)
        {
            this.bikerGroup.animation.Play("rig|CharacterIdle");
        }

        if (this.burnoutStarted && !this.burnoutComplete)
        {
            this.bikerGroup.animation.Play("rig|Burnout");
        }

        // A remote copy plays Stage once after it is reported staged; a local human plays it on a
        // pointer release while pre-staged.
        if (!this.photonView.isMine && this.staged && this.playStagedAnimation || (!this.isAI && this.photonView.isMine && this.preStaged && !this.staged && Input.GetMouseButtonUp(0)))
        {
            this.bikerGroup.animation.Play("rig|Stage");
            this.playStagedAnimation = false;
        }

        // At the race's end the finish-line animation starts once, then the stop animation is
        // requested once the local vehicle slows below 0.7; a remote copy requests it at once.
        if (RaceTiming.Instance.raceOver)
        {
            if (!this.raceOverAnimationComplete)
            {
                this.bikerGroup.animation.Play("rig|FinishLine");
                this.raceOverAnimationComplete = true;
            }

            if ((this.photonView.isMine && this.carController.gameObject.rigidbody.velocity.magnitude < 0.7f) || !this.photonView.isMine)
            {
                if (this.raceOverAnimationComplete)
                {
                    this.bikerGroup.animation.Play("rig|RaceOverStop");
                }
            }
        }

        if (this.launched && !this.launchAnimationPlayed)
        {
            this.launchAnimationPlayed = true;
            this.bikerGroup.animation.Play("rig|Launch");
        }
    }

    /// <summary>
    /// Starts a burnout. In multiplayer the owner broadcasts the state so remote copies show smoke.
    /// </summary>
    private void StartBurnout()
    {
        if (GameState.currentRace.type == RaceType.MULTIPLAYER && this.photonView.isMine)
        {
            MultiplayerManager.Instance.SendBurnoutState(1);
        }

        // High front grip holds the vehicle, and zero rear forward and sideways grip lets the rear
        // wheels spin in place.
        this.carAxles.frontAxle.forwardGripFactor = 2f;
        this.carAxles.frontAxle.wheels[0].forwardGripFactor = 2f;
        this.carAxles.frontAxle.wheels[1].forwardGripFactor = 2f;
        this.carAxles.rearAxle.forwardGripFactor = 0f;
        this.carAxles.rearAxle.wheels[0].forwardGripFactor = 0f;
        this.carAxles.rearAxle.wheels[1].forwardGripFactor = 0f;
        this.carAxles.rearAxle.wheels[0].sidewaysGripFactor = 0f;
        this.carAxles.rearAxle.wheels[1].sidewaysGripFactor = 0f;
        this.burnoutStartTime = Time.time;
        this.burnoutStarted = true;
        // The clutch is engaged in gear index 2 at 70% throttle, so the engine drives the freely
        // spinning rear wheels.
        this.carController.clutchDisengaged = false;
        this.carDrivetrain.gear = 2;
        this.throttlePercentage = 0.7f;
        this.smokeLeft.Play();
        this.smokeRight.Play();
    }

    /// <summary>
    /// Ends the burnout, broadcasting it in multiplayer, and sets burnoutComplete, which the Shift
    /// button and rider animations use as the next phase.
    /// </summary>
    private void StopBurnout()
    {
        if (GameState.currentRace.type == RaceType.MULTIPLAYER && this.photonView.isMine)
        {
            MultiplayerManager.Instance.SendBurnoutState(0);
        }

        this.burnoutComplete = true;
        this.burnoutStarted = false;
        this.burnoutStoppedTime = Time.time;
        this.carController.clutchDisengaged = true;
        this.throttlePercentage = 0f;
        this.carAxles.frontAxle.forwardGripFactor = this.originalFrontGrip;
        this.carAxles.frontAxle.wheels[0].forwardGripFactor = this.originalFrontGrip;
        this.carAxles.frontAxle.wheels[1].forwardGripFactor = this.originalFrontGrip;
        // The rear gets a fixed high grip and extra wheel inertia for the roll to the beams;
        // SetTireGrip or the AI launch replaces this grip at launch.
        this.carAxles.rearAxle.forwardGripFactor = 5f;
        this.carAxles.rearAxle.wheels[0].forwardGripFactor = 5f;
        this.carAxles.rearAxle.wheels[1].forwardGripFactor = 5f;
        this.carAxles.rearAxle.wheels[0].rotationalInertia = 3f;
        this.carAxles.rearAxle.wheels[1].rotationalInertia = 3f;
        // The vehicle then rolls toward the pre-stage beam under FixedUpdate.
        this.StartRollForward();
        this.smokeLeft.Stop();
        this.smokeRight.Stop();
        if (!this.isAI)
        {
            UIController.Instance.shiftLabel.text = "Stage";
            if (GameState.currentRace.isTutorial)
            {
                Tutorial.Instance.BurnoutComplete();
            }
        }
    }

    private void BurnoutMovement(int phase)
    {
    }

    /// <summary>
    /// Applies the owner's burnout state to a remote copy. Whether left smoke is playing serves as
    /// the current state, so repeated messages with the same state change nothing.
    /// </summary>
    public void SetBurnout(int state)
    {
        if (state == 0 && this.smokeLeft.isPlaying)
        {
            this.burnoutComplete = true;
            this.smokeLeft.Stop();
            this.smokeRight.Stop();
        }
        else if (state != 0 && !this.smokeLeft.isPlaying)
        {
            this.burnoutStarted = true;
            this.smokeLeft.Play();
            this.smokeRight.Play();
        }
    }

    /// <summary>
    /// Applies the owner's run stage to a remote copy by setting the matching flags, which drive
    /// the rider animations and the forward-only rule in SyncedMovement.
    /// </summary>
    public void SetRunState(int state)
    {
        if (state == (int)RunStage.STAGED)
        {
            this.staged = true;
        }

        if (state == (int)RunStage.PRESTAGED)
        {
            this.shouldPlayPreStage = true;
            this.preStaged = true;
        }

        if (state == (int)RunStage.STARTED)
        {
            this.launched = true;
        }
    }

    /// <summary>
    /// Fetches the controller each call, so it also works on a remote copy that never ran
    /// Initialize.
    /// </summary>
    public void SetThrottle(bool full)
    {
        base.gameObject.GetComponent<AxisCarController>().fullThrottleOverride = full;
    }

    /// <summary>
    /// Uses carDrivetrain, which a remote copy gets in its first Update.
    /// </summary>
    public void SetRPM(int rpm)
    {
        this.carDrivetrain.rpm = (float)rpm;
    }

    /// <summary>
    /// Photon serialization. The owner writes local position and rotation. A receiver reads them,
    /// notes how far the position moved since the last packet, and restarts interpolation from
    /// where the vehicle is now.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            Vector3 localPosition = this.transform.localPosition;
            Quaternion localRotation = this.transform.localRotation;
            stream.Serialize(ref localPosition);
            stream.Serialize(ref localRotation);
            return;
        }

        Vector3 receivedPosition = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        stream.Serialize(ref receivedPosition);
        stream.Serialize(ref rotation);
        this.offsetValue = (receivedPosition - this.latestCorrectPos).magnitude;
        this.latestCorrectPos = receivedPosition;
        this.onUpdatePos = this.transform.localPosition;
        this.fraction = 0f;
        // A proxy that is not active when data arrives is activated and jumps straight to the
        // received position.
        if (!base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(true);
            this.transform.localPosition = this.latestCorrectPos;
        }
    }

    /// <summary>
    /// Moves a remote copy toward the latest received position, arriving half a second after each
    /// packet, since the Lerp factor is fraction × 2 and Lerp stops at 1.
    /// </summary>
    private void SyncedMovement()
    {
        this.fraction += Time.deltaTime;
        Vector3 targetPosition = this.latestCorrectPos;
        // A jump of more than 2 units between packets moves the target ahead in z by four times
        // the jump, e.g. 3 units puts it 12 units past the received z.
        if (this.offsetValue > 2f)
        {
            targetPosition = new Vector3(this.latestCorrectPos.x, this.latestCorrectPos.y, this.latestCorrectPos.z + this.offsetValue * 4f);
        }

        // After launch the copy moves only when the target is ahead of where the last packet found
        // it, so it never slides backward during the run.
        if (!this.launched || targetPosition.z > this.onUpdatePos.z)
        {
            this.transform.localPosition = Vector3.Lerp(this.onUpdatePos, targetPosition, this.fraction * 2f);
        }

        this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        // Wheel spin comes from distance between packets rather than physics, e.g. a 1-unit step
        // gives 15, and almost no movement stops the wheels.
        if (this.offsetValue > 0.05f)
        {
            this.carAxles.rearAxle.leftWheel.angularVelocity = this.offsetValue * 15f;
            this.carAxles.rearAxle.rightWheel.angularVelocity = this.offsetValue * 15f;
            this.carAxles.frontAxle.leftWheel.angularVelocity = this.offsetValue * 15f;
            this.carAxles.frontAxle.rightWheel.angularVelocity = this.offsetValue * 15f;
        }
        else
        {
            this.carAxles.rearAxle.leftWheel.angularVelocity = 0f;
            this.carAxles.rearAxle.rightWheel.angularVelocity = 0f;
            this.carAxles.frontAxle.leftWheel.angularVelocity = 0f;
            this.carAxles.frontAxle.rightWheel.angularVelocity = 0f;
        }
    }

    private void RotateWheel(Transform wheel)
    {
        wheel.Rotate(100f, 0f, 0f);
    }

    /// <summary>
    /// Adds each physics wheel's angular velocity times frame time into a running angle and turns
    /// the wheel transform to it. 57.29578 is 180/π, so the running angle is treated as radians and
    /// converted to the degrees AngleAxis takes.
    /// </summary>
    private void SyncWheelRotationWithUnityCar()
    {
        if (this.carAxles != null)
        {
            this.unityCarRearWheelRotation += this.carAxles.rearAxle.leftWheel.angularVelocity * Time.deltaTime;
            this.rearWheel.rotation = Quaternion.AngleAxis(57.29578f * this.unityCarRearWheelRotation, Vector3.right);
            this.unityCarFrontWheelRotation += this.carAxles.frontAxle.rightWheel.angularVelocity * Time.deltaTime;
            this.frontWheel.rotation = Quaternion.AngleAxis(57.29578f * this.unityCarFrontWheelRotation, Vector3.right);
        }
    }
}

using UnityEngine;

/// <summary>
/// Prototype bike. The on-screen buttons set the race, burnout and stage flags that FixedUpdate
/// acts on.
/// </summary>
public class DragBike : MonoBehaviour
{
    public WheelCollider frontWheel;
    public WheelCollider rearWheel;
    public Transform frontWheelModel;
    public Transform rearWheelModel;
    public Transform COG;
    public float[] GearRatio; // Ratio of the gears, the higher the value, the higher the speed but the lower the torque and vice versa.
    public float currentRPM; // The current RPM value.
    public Tune tune; // The gearing class.

    bool race = false;
    bool burnout = false;
    bool stage = false;    
    public int horsepower;
    public float torqueFtlbs;
    float frontWheelRotation = 0.0f;
    float backWheelRotation = 0.0f;

	// Drag race variables
    float launchTime = 0.0f;
    public float elapsedTime = 0.0f;
    float throttlePercentage = 0.0f;
	float maxReversingSpeed = 0;
    float curvedSpeedFactor = 0.0f;
    bool reversing;

	// Default Unity car variables
    public int CurrentGear = 0;// Current gear.
    public float EngineRPM = 0.0f; // Current RPM on the engine.
    public float MaxEngineRPM = 0.0f; // High limit of the RPM value.
    public float MinEngineRPM = 0.0f; // Low limit of the RPM value.
    int AppropriateGear = 0; // When shifting gears because of the current speed, this value will tell the script which gear we should be in.

	// Engine torque
    public float EngineTorque = 600.0f; // The engine torque exerted by each wheel.
	
	float torqueFactor = 0.41f;

    public string trackPos = "Start";
    /// <summary>
    /// Track marks in meters (feet × 0.3048): 60, 600, 660, 1000, 1260 and 1320 ft.
    /// </summary>
    float sixtyFootDistance = 18.288f;
    float sixSixtyMPHTrapDistance = 182.880f;
    float sixSixtyFootDistance = 201.168f;
    float thousandFootDistance = 304.800f;
    float finishMPHTrapDistance = 384.048f;
    float finishDistance = 402.336f;
    [SerializeField]
    float maxSpeed = 150f;
	
    // Use this for initialization
    void Start()
    {
        rigidbody.centerOfMass = COG.localPosition;

        // Replaces any Tune set in the Inspector with a fresh default one.
        tune = new Tune();
        tune.LoadDefaults();
    }

    public float CurrentSpeed { get; private set; }

    public float SpeedFactor { get; private set; }// How close the car is to top speed

    /// <summary>
    /// Ease-out curve: 0.5 becomes 0.75, while 0 and 1 are unchanged.
    /// </summary>
    private float CurveFactor(float factor)
    {
        return 1 - (1 - factor) * (1 - factor);
    }

    /// <summary>
    /// CurrentSpeed is local forward speed and is negative when rolling back. At maxSpeed 150, a
    /// speed of 75 gives SpeedFactor 0.5. With maxReversingSpeed 0, InverseLerp returns 0 while
    /// reversing.
    /// </summary>
    private void CalculateSpeedValues()
    {
        CurrentSpeed = transform.InverseTransformDirection(rigidbody.velocity).z;
        SpeedFactor = Mathf.InverseLerp(0, reversing ? maxReversingSpeed : maxSpeed, Mathf.Abs(CurrentSpeed));
        curvedSpeedFactor = reversing ? 0 : CurveFactor(SpeedFactor);
    }
	
    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        ShowTrackPosition();

        if (race)
        {
            // launchTime 0 means not yet launched; the first race step stores the launch time.
            if (launchTime == 0)
            {
                launchTime = Time.time;
            }
            elapsedTime = Time.time - launchTime;
            EngineRPM = rearWheel.rpm * GearRatio[CurrentGear];
            // Shifting before throttle makes the torque use the new gear's ratio.
            ShiftGears(); // Shift the gear

            ApplyThrottle(); // Apply the forward force

            CalculateSpeedValues();
            
			
        }

        if (burnout)
        {
            Burnout();
        }

        if (stage)
        {
            // With the defaults this holds throttle at 4000 / 11000 ≈ 0.36.
            throttlePercentage = tune.launchRPM / tune.maxRPM;
        }

        // Skipped during burnout so Burnout's spin is not overwritten by the collider-driven
        // angle.
        if (!burnout)
        {
            RotateWheels();
        }
    }

    void ApplyAcceleration()
    {
        Vector3 vertAcc = new Vector3();

        vertAcc.x = 0;
        vertAcc.y = 0;
        vertAcc.z = rigidbody.mass * 2.6f;

        rigidbody.AddForce(vertAcc);
    }

    void ApplyThrottle()
    {

        // Mathf.Lerp clamps t to 1, so this sets throttlePercentage to 1.
        throttlePercentage = Mathf.Lerp(throttlePercentage, 1f, 4f);

        // Torque falls as the ratio rises: 600 / 2 gives 300. GearRatio must have an entry for
        // CurrentGear.
        rearWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
    }

    void RotateWheels()
    {
        // Update wheel mesh rotation with the wheel colliders' RPM.
        backWheelRotation = Mathf.Repeat(backWheelRotation + Time.deltaTime * rearWheel.rpm * 360 / 60, 360);
        frontWheelRotation = Mathf.Repeat(frontWheelRotation + Time.deltaTime * frontWheel.rpm * 360 / 60, 360);
        rearWheelModel.localRotation = Quaternion.Euler(backWheelRotation, 0.0f, 0.0f);
        frontWheelModel.localRotation = Quaternion.Euler(frontWheelRotation, 0.0f, 0.0f);
    }


    void Burnout()
    {
        // 50 degrees a second, whatever the frame rate.
        rearWheelModel.Rotate(new Vector3(50f * Time.deltaTime, 0, 0));
    }

    void Stage()
    {
        // Disabled
    }
    void CheckWheelie()
    {
        // Drive torque is cut while the front wheel is off the ground.
        if (frontWheel.isGrounded == false)
        {
            rearWheel.motorTorque = 0;
            Debug.Log("New Motor Torque value: " + rearWheel.motorTorque);
        }
        else
        {

            ApplyThrottle();
        }
    }

    /// <summary>
    /// Assumes the run goes along +z from z = 0. Below 60 ft trackPos keeps its previous value, and
    /// a position exactly on a mark changes nothing.
    /// </summary>
    void ShowTrackPosition()
    {
        if (transform.position.z > sixtyFootDistance)
        {
            if (transform.position.z < sixSixtyFootDistance)
            {
                trackPos = "60 ft";
            }

        }

        if (transform.position.z > sixSixtyFootDistance)
        {
            if (transform.position.z < thousandFootDistance)
            {
                trackPos = "660 ft";
            }

        }

        if (transform.position.z > thousandFootDistance)
        {
            if (transform.position.z < finishDistance)
            {
                trackPos = "1000 ft";
            }
        }

        if (transform.position.z > finishDistance)
        {
            trackPos = "Finished";
            race = false;
        }
    }
    // Gear shifting function
    void ShiftGears()
    {
        // the engine RPM is too high, we need SHIFT DAT SHIT
        if (EngineRPM >= MaxEngineRPM)
        {
            // Up-shift picks the lowest gear whose rear-wheel rpm × ratio stays under
            // MaxEngineRPM; if none does, the gear is unchanged.
            int AppropriateGear = CurrentGear;

            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (rearWheel.rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }

            }
            CurrentGear = AppropriateGear; // Gear is now set to the perfect value
        }

        // Reaaalllly too slow, decrease the engine RPM. SHIFT DAT SHIT
        if (EngineRPM <= MinEngineRPM)
        {
            // Down-shift picks the highest gear whose rpm × ratio exceeds MinEngineRPM; if none
            // does, the gear is unchanged.
            AppropriateGear = CurrentGear;
            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (rearWheel.rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }

            CurrentGear = AppropriateGear; // Gear is now set! 
        }
    }
	
	void OnGUI()
	{
        if (GUI.Button(new Rect(10, 70, 80, 30), "Launch"))
        {
            race = true;
        }

        if (GUI.Button(new Rect(10, 115, 80, 30), "Burnout"))
        {
            burnout = true;
        }

        if (GUI.Button(new Rect(90, 70, 80, 30), "Stage"))
        {
            stage = true;
        }

        GUI.Label(new Rect(10, 10, 150, 20), "Speed: " + CurrentSpeed);
        GUI.Label(new Rect(170, 10, 150, 20), "ElapsdedTime: " + elapsedTime);
        GUI.Label(new Rect(10, 50, 150, 20), trackPos);
	} 
	
	[System.Serializable]
    public class Tune
    {
        public float idleRPM = 1000f; // Idle RPM.
        public float maxRPM = 11000f; // Max RPM in the engines
        public float launchRPM = 4000f; // The RPM when we do that burnout
        public float shiftRPM = 8500f;

        /// <summary>
        /// Resets to the same values as the field initializers.
        /// </summary>
        public void LoadDefaults()
        {
            idleRPM = 1000;
            maxRPM = 11000;
            launchRPM = 4000;
            shiftRPM = 8500;
        }
    }
	
}

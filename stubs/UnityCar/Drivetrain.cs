// Stands in for the vehicle-physics asset's Drivetrain: a small model of its own that turns the
// controller's throttle, the gearing and the engine's torque and power into a forward force on the bike.
// The constants are tuned in the game's own races: a bike set up and driven as the AI sets up a
// TuneTable row runs the quarter mile at or above that row's dial-in, so a bracket AI seldom breaks out,
// and the stock bike runs about 14 s.
using System;
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	// The tyre passes at most forwardGripFactor times this times the bike's weight.
	const float GripPerFactor = 0.45f;
	// A spinning tyre passes this share of that grip.
	const float SlideGrip = 0.85f;
	// The share of the crank's torque that reaches the rear wheel.
	const float Efficiency = 0.445f;
	// Crank inertia in kg m²; the wheel feels it times the total ratio squared.
	const float EngineInertia = 0.1f;
	// Engine friction in N m per rad/s of crank speed.
	const float EngineFriction = 0.03f;
	const float IdleRPM = 1000f;
	// Air drag in N per (m/s)², rolling resistance as a share of the weight, the brake in m/s².
	const float AeroDrag = 1.0f;
	const float RollingResistance = 0.01f;
	const float BrakeDeceleration = 9f;
	const float Gravity = 9.81f;
	const float WattsPerHorsepower = 745.7f;
	const float NewtonMetresPerPoundFoot = 1.3558f;
	const float RadiansToRPM = 60f / (2f * Mathf.PI);
	const int Substeps = 10;

	public float rpm;
	public int gear = 1;
	public float maxRPM = 10000f;
	// Horsepower, and pound-feet: equal figures cross at 5252 rpm.
	public float maxPower = 350f;
	public float maxTorque = 350f;
	// 0 is reverse, 1 neutral, 2 to 7 first to sixth.
	public float[] gearRatios = new float[] { -3f, 0f, 3.664f, 2.514f, 1.79f, 1.47f, 1.16f, 0.868f };
	public float finalDriveRatio = 6.09f;
	public float revLimiterTime = 0.1f;
	public Wheel[] poweredWheels;
	// The powered wheels' surface speed in m/s.
	public float wheelTireVelo;
	// A networked copy: its position comes from the network and the model leaves it alone.
	public bool isNetworkedCar;

	[NonSerialized]
	AxisCarController controller;

	[NonSerialized]
	Axles axles;

	// Whether the engine drove the wheel last step.
	[NonSerialized]
	bool wasCoupled;

	void Awake()
	{
		FindParts();
	}

	void FixedUpdate()
	{
		if (isNetworkedCar || !FindParts())
		{
			return;
		}
		Rigidbody body = rigidbody;
		float dt = Time.fixedDeltaTime;
		float mass = Mathf.Max(body.mass, 1f);
		Vector3 forward = transform.forward;
		float speed = Vector3.Dot(body.velocity, forward);
		float radius = Mathf.Max(poweredWheels[0].radius, 0.05f);
		float throttle = controller.fullThrottleOverride ? 1f : Mathf.Clamp01(controller.throttleOverride);
		bool braking = controller.brakeOverride;
		float ratio = TotalRatio();
		bool coupled = !controller.clutchDisengaged && ratio != 0f && !braking;

		// Air, rolling and brake forces oppose the motion and never reverse it.
		float resistance = AeroDrag * speed * speed + RollingResistance * mass * Gravity * Mathf.Clamp01(Mathf.Abs(speed));
		if (braking)
		{
			resistance += BrakeDeceleration * mass;
		}
		resistance = -Mathf.Sign(speed) * Mathf.Min(resistance, mass * Mathf.Abs(speed) / dt);

		float wheelOmega = poweredWheels[0].angularVelocity;
		float tyreForce = 0f;
		if (coupled)
		{
			if (!wasCoupled)
			{
				wheelOmega = Engage(wheelOmega, ratio);
			}
			tyreForce = Drive(ref wheelOmega, ratio, throttle, speed, resistance, mass, radius, dt);
			rpm = Mathf.Max(IdleRPM, wheelOmega * ratio * RadiansToRPM);
		}
		else
		{
			// The wheel rolls with the bike, braked or free.
			wheelOmega = speed / radius;
			if (!controller.clutchDisengaged && ratio != 0f)
			{
				rpm = Mathf.Max(IdleRPM, wheelOmega * ratio * RadiansToRPM);
			}
			else
			{
				rpm = RevFree(throttle, dt);
			}
		}
		wasCoupled = coupled;

		body.AddForce(forward * (tyreForce + resistance));
		UpdateWheels(wheelOmega, speed + (tyreForce + resistance) / mass * dt);
	}

	// Letting the clutch in locks engine and wheel together: they share their angular momentum.
	float Engage(float wheelOmega, float ratio)
	{
		float wheelInertia = WheelInertia();
		float engineOmega = rpm / RadiansToRPM;
		return (wheelInertia * wheelOmega + EngineInertia * ratio * engineOmega) / (wheelInertia + EngineInertia * ratio * ratio);
	}

	// Clutch in: the engine turns the wheel; the tyre passes the torque while it grips, and the wheel
	// spins up against the sliding grip when the torque is more than the tyre can take.
	// Returns the mean force on the bike over the step.
	float Drive(ref float wheelOmega, float ratio, float throttle, float speed, float resistance, float mass, float radius, float dt)
	{
		float grip = GripPerFactor * Mathf.Max(axles.rearAxle.forwardGripFactor, 0f) * mass * Gravity;
		float inertia = WheelInertia() + EngineInertia * ratio * ratio;
		float limitOmega = maxRPM / RadiansToRPM / ratio;
		float h = dt / Substeps;
		float v = speed;
		float total = 0f;
		for (int i = 0; i < Substeps; i++)
		{
			float wheelTorque = EngineTorque(wheelOmega * ratio, throttle) * ratio * Efficiency;
			float slip = wheelOmega * radius - v;
			float force;
			if (Mathf.Abs(slip) < 0.01f && Mathf.Abs(wheelTorque) <= grip * radius)
			{
				force = wheelTorque / radius;
				v += (force + resistance) / mass * h;
				wheelOmega = v / radius;
			}
			else
			{
				float direction = Mathf.Abs(slip) >= 0.01f ? Mathf.Sign(slip) : Mathf.Sign(wheelTorque);
				force = direction * grip * SlideGrip;
				float before = wheelOmega;
				wheelOmega += (wheelTorque - force * radius) / inertia * h;
				v += (force + resistance) / mass * h;
				if ((wheelOmega * radius - v) * direction <= 0f)
				{
					// The tyre has caught up with the road.
					wheelOmega = v / radius;
				}
				else if (before <= limitOmega && wheelOmega > limitOmega)
				{
					// The rev limiter holds the spinning wheel's revs.
					wheelOmega = Mathf.Max(limitOmega, v / radius);
				}
			}
			total += force;
		}
		return total / Substeps;
	}

	// Clutch out: throttle revs the engine toward maxRPM, where the limiter holds it; without throttle
	// friction brings it back down to idle.
	float RevFree(float throttle, float dt)
	{
		float omega = rpm / RadiansToRPM;
		float limitOmega = maxRPM / RadiansToRPM;
		float h = dt / Substeps;
		for (int i = 0; i < Substeps; i++)
		{
			float before = omega;
			omega += EngineTorque(omega, throttle) / EngineInertia * h;
			if (before <= limitOmega && omega > limitOmega)
			{
				omega = limitOmega;
			}
		}
		return Mathf.Max(IdleRPM, omega * RadiansToRPM);
	}

	// Net crank torque: full torque up to the power peak, constant power above it, nothing at the
	// limiter, less friction.
	float EngineTorque(float engineOmega, float throttle)
	{
		float drive = 0f;
		if (engineOmega * RadiansToRPM < maxRPM)
		{
			drive = throttle * Mathf.Min(maxTorque * NewtonMetresPerPoundFoot, maxPower * WattsPerHorsepower / Mathf.Max(engineOmega, 1f));
		}
		return drive - EngineFriction * engineOmega;
	}

	float TotalRatio()
	{
		if (gearRatios == null || gear < 0 || gear >= gearRatios.Length)
		{
			return 0f;
		}
		return gearRatios[gear] * finalDriveRatio;
	}

	float WheelInertia()
	{
		float sum = 0f;
		foreach (Wheel wheel in poweredWheels)
		{
			sum += wheel != null ? wheel.rotationalInertia : 0f;
		}
		return Mathf.Max(sum, 0.1f);
	}

	void UpdateWheels(float wheelOmega, float speed)
	{
		foreach (Wheel wheel in poweredWheels)
		{
			if (wheel != null)
			{
				wheel.angularVelocity = wheelOmega;
				wheel.slipVelo = wheelOmega * wheel.radius - speed;
			}
		}
		wheelTireVelo = wheelOmega * poweredWheels[0].radius;
		foreach (Wheel wheel in axles.frontAxle.wheels)
		{
			if (wheel != null)
			{
				wheel.angularVelocity = speed / Mathf.Max(wheel.radius, 0.05f);
				wheel.slipVelo = 0f;
			}
		}
	}

	// The controller and the rear axle's wheels on the same GameObject; false while one is missing.
	bool FindParts()
	{
		if (controller == null)
		{
			controller = GetComponent<AxisCarController>();
		}
		if (axles == null)
		{
			axles = GetComponent<Axles>();
		}
		if (axles == null || axles.rearAxle == null || axles.frontAxle == null)
		{
			return false;
		}
		if (poweredWheels == null || poweredWheels.Length == 0 || poweredWheels[0] != axles.rearAxle.leftWheel)
		{
			poweredWheels = axles.rearAxle.wheels;
		}
		return controller != null && rigidbody != null && poweredWheels[0] != null;
	}
}

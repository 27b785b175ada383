// Stands in for the vehicle-physics asset's Wheel: a plain record of one wheel's spin, grip and size;
// the Drivetrain keeps the powered wheels' spin and slip up to date.
using System;

[Serializable]
public class Wheel
{
	// Radians per second; positive rolls the bike forward.
	public float angularVelocity;
	public float forwardGripFactor = 1f;
	public float sidewaysGripFactor = 1f;
	public float rotationalInertia = 1f;
	public float radius = 0.3f;

	// The tyre's surface speed minus the bike's forward speed, in m/s.
	public float slipVelo { get; internal set; }
}

// Stands in for the vehicle-physics asset's Axle: a plain record of two wheels, the axle's grip
// (read by the Drivetrain) and suspension settings (held only).
using System;

[Serializable]
public class Axle
{
	public Wheel leftWheel = new Wheel();
	public Wheel rightWheel = new Wheel();
	public float forwardGripFactor = 1f;
	public float bumpRate;
	public float reboundRate;
	public float suspensionTravel;
	public float suspensionRate;

	public Wheel[] wheels
	{
		get { return new Wheel[] { leftWheel, rightWheel }; }
	}
}

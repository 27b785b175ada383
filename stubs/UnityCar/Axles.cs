// Stands in for the vehicle-physics asset's Axles: holds the front and rear axles with their wheels
// (Instantiate copies them whole, as Unity's serializer does).
using UnityEngine;

public class Axles : MonoBehaviour
{
	public Axle frontAxle = new Axle();
	public Axle rearAxle = new Axle();

	// Front left, front right, rear left, rear right.
	public Wheel[] allWheels
	{
		get { return new Wheel[] { frontAxle.leftWheel, frontAxle.rightWheel, rearAxle.leftWheel, rearAxle.rightWheel }; }
	}
}

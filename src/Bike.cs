/*
 * Drives the rear wheel collider with a constant motor torque of 50 on every physics step while
 * race is set, and race starts true.
 */
using UnityEngine;

public class Bike : MonoBehaviour
{
	public WheelCollider frontWheelCollider;
	public WheelCollider rearWheelCollider;
    public MeshRenderer frontWheelMesh;
    public MeshRenderer rearWheelMesh;
	public Transform COG;

    bool burnout = false;
    bool stage = false;
	bool race = true;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void FixedUpdate ()
	{
		if (race) 
		{
            rearWheelCollider.motorTorque = 50;
        }
		
	}
}

/*
 * Adds and configures a WheelCollider on this object to act as a wheelie bar, placed by Height and
 * Distance.
 */
using UnityEngine;

public class WheelieBar : MonoBehaviour {
	
	private WheelCollider wheelCollider;

	private float distance = -20;
	
	private float height = 0.5f;

	public float Height {
		
		get {return height;}
		
		set { height = value;}
		
	}
	
	public float Distance {
		
		get {return distance;}
		
		set { distance = value;}
		
	}
	
	/// <summary>
	/// Does nothing when the object has no Rigidbody. Height and Distance are read only here, so
	/// set them before calling. A repeat call reuses the existing collider and reapplies every
	/// setting. Example: the defaults 0.5 and -20 give a local center of (0, 0.5, -20) with 0.5 of
	/// suspension travel.
	/// </summary>
	public void Initialize ()
	{
		//only set up when a Rigidbody is present on the object
		if (gameObject.rigidbody == null) 
		{
			return;
		}
		
		if (wheelCollider == null) {
			
			wheelCollider = gameObject.AddComponent<WheelCollider>();
		
		}
		
		wheelCollider.mass = 10;
		
		wheelCollider.radius = 0.3f;
		
		wheelCollider.suspensionDistance = height;
		
		wheelCollider.center = new Vector3(0, height, distance);
		
		JointSpring spring = new JointSpring();
		
		spring.spring = 10;
		
		spring.damper = 5;
		
		spring.targetPosition = 0;
		
		wheelCollider.suspensionSpring = spring;
		
		// The forward and sideways curves use identical values.
		WheelFrictionCurve forwardCurve = new WheelFrictionCurve();
		
		forwardCurve.extremumSlip = 1;
		
		forwardCurve.extremumValue = 20000;
		
		forwardCurve.asymptoteSlip = 2;
		
		forwardCurve.asymptoteValue = 10000;
		
		forwardCurve.stiffness = 1;
		
		wheelCollider.forwardFriction = forwardCurve;
		
		WheelFrictionCurve sidewaysCurve = new WheelFrictionCurve();
		
		sidewaysCurve.extremumSlip = 1;
		
		sidewaysCurve.extremumValue = 20000;
		
		sidewaysCurve.asymptoteSlip = 2;
		
		sidewaysCurve.asymptoteValue = 10000;
		
		sidewaysCurve.stiffness = 1;
		
		wheelCollider.sidewaysFriction = sidewaysCurve;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}

using UnityEngine;

/// <summary>
/// Adds a WheelCollider and sets it up as the wheelie bar.
/// </summary>
public class WheelieBar : MonoBehaviour {
	
	private WheelCollider collider;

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
	/// Set Height and Distance before calling this, since their values are copied into the collider
	/// here. Calling it again reuses the same collider.
	/// </summary>
	public void Initialize ()
	{
		//only set up when a Rigidbody is present on the object
		if (gameObject.rigidbody == null) 
		{
			return;
		}
		
		if (collider == null) {
			
			collider = gameObject.AddComponent<WheelCollider>();
		
		}
		
		collider.mass = 10;
		
		collider.radius = 0.3f;
		
		collider.suspensionDistance = height;
		
		// The default Distance of -20 puts the contact 20 units behind along local z. Height also
		// sets the suspension travel.
		collider.center = new Vector3(0, height, distance);
		
		JointSpring spring = new JointSpring();
		
		spring.spring = 10;
		
		spring.damper = 5;
		
		spring.targetPosition = 0;
		
		collider.suspensionSpring = spring;
		
		WheelFrictionCurve curve = new WheelFrictionCurve();
		
		curve.extremumSlip = 1;
		
		curve.extremumValue = 20000;
		
		curve.asymptoteSlip = 2;
		
		curve.asymptoteValue = 10000;
		
		curve.stiffness = 1;
		
		collider.forwardFriction = curve;
		
		WheelFrictionCurve curve2 = new WheelFrictionCurve();
		
		curve2.extremumSlip = 1;
		
		curve2.extremumValue = 20000;
		
		curve2.asymptoteSlip = 2;
		
		curve2.asymptoteValue = 10000;
		
		curve2.stiffness = 1;
		
		collider.sidewaysFriction = curve2;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}

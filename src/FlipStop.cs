using UnityEngine;

/// <summary>
/// Pushes the bike back when its pitch passes a limit, to stop it flipping over backwards.
/// </summary>
public class FlipStop : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}	
	// Called once per physics step
	void FixedUpdate ()
	{
		if ( transform.rotation.eulerAngles.x > 180 )
		{
			if ( transform.eulerAngles.x < 353 )
			{
				// Torque grows as the cube of how far past 353° the bike is. At 343°, t = 11,
				// giving 2000 * 11 * 11 * 8.8 ≈ 2.1M.
				float t = Mathf.Abs( 353 - transform.rotation.eulerAngles.x ) + 1;
				rigidbody.AddRelativeTorque( 2000f * (t*t*(t*0.8f)), 0, 0 );
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
}

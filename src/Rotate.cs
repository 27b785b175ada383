using UnityEngine;

public class Rotate : MonoBehaviour {

	public float step = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Rotates by a fixed number of degrees per physics tick, so the spin speed follows the fixed
	/// timestep, not the frame rate.
	/// </summary>
	void FixedUpdate () {
		transform.Rotate(Vector3.forward, step);
	}
}

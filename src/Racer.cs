using UnityEngine;

/// <summary>
/// Has no behaviour; it can be attached to a racer object.
/// </summary>
public class Racer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

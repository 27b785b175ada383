using UnityEngine;

/// <summary>
/// Holds references to the top menu buttons and has no behaviour of its own.
/// </summary>
public class TopMenu : MonoBehaviour {

	public GameObject[] buttons;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class Loading : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Keeps the screen awake for the whole session, then jumps straight into the TrackWork
		// scene.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Application.LoadLevel("TrackWork");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

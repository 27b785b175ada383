/*
 * Base class whose ShowScreen only logs; RaceScreen and TuneScreen override it.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour {

	public virtual void ShowScreen(string screenName)
	{
		Debug.Log("Not implemented");
	}
}

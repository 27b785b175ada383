/*
 * Loads the scene named by sceneName when OnClick runs.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

	public string sceneName;
	
	public void OnClick()
	{
		Debug.Log ("CLICK!");
		
		Application.LoadLevel(sceneName);
	}
}

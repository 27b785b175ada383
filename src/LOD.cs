/*
 * Switches scene objects on and off by detail level, toggling the medium and high arrays each as a
 * whole.
 */
using UnityEngine;

public class LOD : MonoBehaviour {
	
	public GameObject[] medium;
	public GameObject[] high;

	/// <summary>
	/// Level 1 hides both sets, 2 shows only medium, 3 shows both; any other level leaves every
	/// object as it is.
	/// </summary>
	public void SetLOD(int level)
	{
		switch (level) {
		case 1:
			ToggleObjects (medium, false);
			ToggleObjects (high, false);
			break;
		case 2:
			ToggleObjects (medium, true);
			ToggleObjects (high, false);
			break;
		case 3:
			ToggleObjects (medium, true);
			ToggleObjects (high, true);	
			break;
			
		}
	}
	
	void ToggleObjects (GameObject[] array, bool makeActive) {
		foreach (GameObject o in array) {
			o.SetActive (makeActive);
		}
	}
	
	
}

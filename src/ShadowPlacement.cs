/*
 * Each frame casts a ray straight down and lays the shadow 0.1 above the hit, turned to this
 * object's heading.
 */
using UnityEngine;

public class ShadowPlacement : MonoBehaviour {
	
	public Transform shadow;

	// Update is called once per frame
	void Update () {
	
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(new Ray(transform.position, Vector3.down), out hit)) {
		
			shadow.position = new Vector3(shadow.position.x, hit.point.y+0.1f, shadow.position.z);
			shadow.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
		}
	}
}

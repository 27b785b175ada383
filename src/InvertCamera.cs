/*
 * Mirrors this camera's image horizontally by negating projection x, reversing backface culling
 * during its render because mirroring flips triangle winding.
 */
using UnityEngine;

public class InvertCamera : MonoBehaviour {
		void OnPreCull() 
		{
	       camera.ResetWorldToCameraMatrix();
	       camera.ResetProjectionMatrix();
	       camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3 (-1, 1, 1));
	   }
	   void OnPreRender() 
		 {
	       GL.SetRevertBackfacing (true);
	   }
	   void OnPostRender() 
		 {
	      GL.SetRevertBackfacing (false);
	   }
}

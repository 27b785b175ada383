// Stand-in for Unity's Camera (UnityEngine): it maps screen points to rays and back (the UI camera
// is orthographic, the others perspective) and holds its matrices; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;

		bool customProjection;
		Matrix4x4 projection;

		[System.NonSerialized]
		public Matrix4x4 worldToCameraMatrix = Matrix4x4.identity;

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Component c in Engine.LiveComponents())
				{
					Camera camera = c as Camera;
					if (camera != null && camera.isActiveAndEnabled)
					{
						cameras.Add(camera);
					}
				}
				return cameras.ToArray();
			}
		}

		/// <summary>
		/// Always the screen's width over height, and it has no setter, while Unity's Camera also
		/// lets aspect be set.
		/// </summary>
		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ? projection : DefaultProjection(); }
			set
			{
				projection = value;
				customProjection = true;
			}
		}

		Matrix4x4 DefaultProjection()
		{
			Matrix4x4 m = Matrix4x4.zero;
			if (orthographic)
			{
				m.m00 = 1f / (orthographicSize * aspect);
				m.m11 = 1f / orthographicSize;
				m.m22 = -2f / (farClipPlane - nearClipPlane);
				m.m23 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				m.m33 = 1f;
				return m;
			}
			float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			m.m00 = f / aspect;
			m.m11 = f;
			m.m22 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
			m.m23 = -2f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane);
			m.m32 = -1f;
			return m;
		}

		public void ResetProjectionMatrix()
		{
			customProjection = false;
		}

		public void ResetWorldToCameraMatrix()
		{
			worldToCameraMatrix = Matrix4x4.identity;
		}

		// The half size of the view, in world units, at one unit in front of a perspective camera
		// or anywhere in front of an orthographic one.
		Vector2 HalfView()
		{
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		/// <summary>
		/// Unlike Unity, the ray starts at the camera itself rather than on the near clip plane,
		/// and neither this method nor WorldToScreenPoint uses projectionMatrix or
		/// worldToCameraMatrix.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfView();
			float sx = (position.x / Screen.width * 2f - 1f) * half.x;
			float sy = (position.y / Screen.height * 2f - 1f) * half.y;
			Transform t = transform;
			if (orthographic)
			{
				return new Ray(t.position + t.right * sx + t.up * sy, t.forward);
			}
			return new Ray(t.position, t.forward + t.right * sx + t.up * sy);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector2 half = HalfView();
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depthAlong = local.z;
			float x = local.x;
			float y = local.y;
			if (!orthographic && depthAlong != 0f)
			{
				x /= depthAlong;
				y /= depthAlong;
			}
			return new Vector3((x / half.x + 1f) * 0.5f * Screen.width, (y / half.y + 1f) * 0.5f * Screen.height, depthAlong);
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	// Plays nothing.
	public class Animation : Behaviour
	{
		/// <summary>
		/// Always returns true, even for an unknown name, where Unity returns false.
		/// </summary>
		public bool Play(string animation)
		{
			return true;
		}

	}

	public class ParticleSystem : Component
	{
		[System.NonSerialized]
		bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}

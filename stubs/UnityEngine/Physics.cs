// Stand-in for Unity's Physics (UnityEngine): rays against the bounds of enabled colliders, and the
// fixed step that moves rigidbodies. The world is a flat track: the ground holds every body up, so
// gravity has nothing to do.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider { get; set; }

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents
		{
			get { return size * 0.5f; }
		}

		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		// Where the ray enters the box; a ray that starts inside does not hit it, as in Unity.
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			Vector3 lo = min;
			Vector3 hi = max;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = ray.origin[axis];
				float direction = ray.direction[axis];
				if (Mathf.Abs(direction) < 1e-8f)
				{
					if (origin < lo[axis] || origin > hi[axis])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[axis] - origin) / direction;
				float t2 = (hi[axis] - origin) / direction;
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (enter > exit || enter < 0f)
			{
				return false;
			}
			distance = enter;
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		// The nearest enabled collider whose bounds the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			float nearest = maxDistance;
			foreach (Component c in Engine.LiveComponents())
			{
				Collider collider = c as Collider;
				if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy)
				{
					continue;
				}
				float distance;
				if (collider.bounds.IntersectRay(ray, out distance) && distance <= nearest)
				{
					nearest = distance;
					hit = true;
					hitInfo.distance = distance;
					hitInfo.point = ray.GetPoint(distance);
					hitInfo.normal = -ray.direction;
					hitInfo.collider = collider;
				}
			}
			return hit;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Component c in Engine.LiveComponents())
			{
				WheelCollider wheel = c as WheelCollider;
				if (wheel != null && wheel.enabled && wheel.gameObject.activeInHierarchy)
				{
					wheel.Drive(dt);
				}
				Rigidbody body = c as Rigidbody;
				if (body != null && body.gameObject.activeInHierarchy)
				{
					bodies.Add(body);
				}
			}
			foreach (Rigidbody body in bodies)
			{
				body.Integrate(dt);
			}
		}
	}
}

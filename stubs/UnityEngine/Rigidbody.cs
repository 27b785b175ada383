// Stand-in for Unity's Rigidbody (UnityEngine): forces and torques gathered during a fixed step are
// integrated into velocity, position and rotation at its end.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;

		Vector3 linearVelocity;
		Vector3 spin;

		[NonSerialized]
		Vector3 force;

		[NonSerialized]
		Vector3 torque;

		public Vector3 velocity
		{
			get { return linearVelocity; }
			set { linearVelocity = value; }
		}

		// In radians per second, in world axes.
		public Vector3 angularVelocity
		{
			get { return spin; }
			set { spin = value; }
		}

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		public void AddRelativeTorque(Vector3 t)
		{
			torque += transform.rotation * t;
		}

		public void AddRelativeTorque(float x, float y, float z)
		{
			AddRelativeTorque(new Vector3(x, y, z));
		}

		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				force = Vector3.zero;
				torque = Vector3.zero;
				return;
			}
			float m = Mathf.Max(mass, 1e-4f);
			linearVelocity += force * (dt / m);
			linearVelocity *= Mathf.Clamp01(1f - drag * dt);
			transform.position += linearVelocity * dt;
			spin += torque * (dt / m);
			spin *= Mathf.Clamp01(1f - angularDrag * dt);
			float degrees = spin.magnitude * dt * Mathf.Rad2Deg;
			if (degrees > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(degrees, spin.normalized) * transform.rotation;
			}
			force = Vector3.zero;
			torque = Vector3.zero;
		}
	}
}

// Stand-ins for Unity's colliders (UnityEngine): they give bounds to rays. A WheelCollider's motor
// torque drives its body forward over the flat ground, and its rpm follows the body's speed.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// A unit box around the object, scaled with it.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
			}
		}
	}

	public class MeshCollider : Collider
	{
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float mass = 1f;
		public float suspensionDistance = 0.3f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		public float motorTorque;

		public float rpm { get; private set; }

		/// <summary>
		/// Always true in this stub, while Unity reports whether the wheel actually touches
		/// something.
		/// </summary>
		public bool isGrounded
		{
			get { return true; }
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f); }
		}

		/// <summary>
		/// The force is motorTorque over radius along the body's forward axis, with no friction,
		/// suspension or slip as Unity would apply.
		/// </summary>
		internal void Drive(float dt)
		{
			Rigidbody body = attachedRigidbody;
			if (body == null)
			{
				rpm = 0f;
				return;
			}
			Vector3 forward = body.transform.forward;
			if (radius > 0f)
			{
				body.AddForce(forward * (motorTorque / radius));
				rpm = Vector3.Dot(body.velocity, forward) / (2f * Mathf.PI * radius) * 60f;
			}
		}
	}
}

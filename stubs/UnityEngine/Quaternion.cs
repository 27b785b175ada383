// Stand-in for Unity's Quaternion (UnityEngine): rotations as unit quaternions, real math.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Quaternion, this stub has no Slerp, Lerp, LookRotation, FromToRotation,
	/// RotateTowards or Angle, and no normalized property.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Unity's convention: angles in degrees, applied about Z first, then X, then Y
		// (so the result is qY * qX * qZ).
		public static Quaternion Euler(float x, float y, float z)
		{
			double halfX = x * Math.PI / 360.0;
			double halfY = y * Math.PI / 360.0;
			double halfZ = z * Math.PI / 360.0;
			double sx = Math.Sin(halfX);
			double cx = Math.Cos(halfX);
			double sy = Math.Sin(halfY);
			double cy = Math.Cos(halfY);
			double sz = Math.Sin(halfZ);
			double cz = Math.Cos(halfZ);

			// Expanded product (0, sy, 0, cy) * (sx, 0, 0, cx) * (0, 0, sz, cz).
			double qx = cy * sx * cz + sy * cx * sz;
			double qy = sy * cx * cz - cy * sx * sz;
			double qz = cy * cx * sz - sy * sx * cz;
			double qw = cy * cx * cz + sy * sx * sz;
			return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Degrees, each component in [0, 360); pitch (x) comes back within [-90, 90] before wrapping.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x;
				double qy = y;
				double qz = z;
				double qw = w;
				double norm = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
				if (norm < 1e-12)
				{
					return Vector3.zero;
				}
				qx /= norm;
				qy /= norm;
				qz /= norm;
				qw /= norm;

				// The rotation matrix elements needed for R = Ry * Rx * Rz.
				double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
				double m01 = 2.0 * (qx * qy - qz * qw);
				double m02 = 2.0 * (qx * qz + qy * qw);
				double m10 = 2.0 * (qx * qy + qz * qw);
				double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				double m12 = 2.0 * (qy * qz - qx * qw);
				double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);

				double sinPitch = -m12;
				double cosPitch = Math.Sqrt(m02 * m02 + m22 * m22);
				double pitch;
				double yaw;
				double roll;
				if (cosPitch > 1e-5)
				{
					pitch = Math.Atan2(sinPitch, cosPitch);
					yaw = Math.Atan2(m02, m22);
					roll = Math.Atan2(m10, m11);
				}
				else
				{
					// Gimbal lock: yaw and roll turn about the same axis, so put it all in yaw.
					roll = 0.0;
					if (sinPitch > 0.0)
					{
						pitch = Math.PI / 2.0;
						yaw = Math.Atan2(m01, m00);
					}
					else
					{
						pitch = -Math.PI / 2.0;
						yaw = Math.Atan2(-m01, m00);
					}
				}

				double toDegrees = 180.0 / Math.PI;
				return new Vector3(
					WrapDegrees(pitch * toDegrees),
					WrapDegrees(yaw * toDegrees),
					WrapDegrees(roll * toDegrees));
			}
			set
			{
				this = Euler(value.x, value.y, value.z);
			}
		}

		private static float WrapDegrees(double angle)
		{
			double wrapped = angle % 360.0;
			if (wrapped < 0.0)
			{
				wrapped += 360.0;
			}
			float result = (float)wrapped;
			if (result >= 360f || result == 0f)
			{
				// Also turns -0 into 0.
				result = 0f;
			}
			return result;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double length = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (length < 1e-12)
			{
				return identity;
			}
			double half = angle * Math.PI / 360.0;
			double s = Math.Sin(half) / length;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float sqr = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (sqr <= 0f)
			{
				return q;
			}
			return new Quaternion(-q.x / sqr, -q.y / sqr, -q.z / sqr, q.w / sqr);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// Hamilton product: the result applies rhs first, then lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y - lhs.x * rhs.z + lhs.y * rhs.w + lhs.z * rhs.x,
				lhs.w * rhs.z + lhs.x * rhs.y - lhs.y * rhs.x + lhs.z * rhs.w,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float xx = q.x * q.x;
			float yy = q.y * q.y;
			float zz = q.z * q.z;
			float xy = q.x * q.y;
			float xz = q.x * q.z;
			float yz = q.y * q.z;
			float wx = q.w * q.x;
			float wy = q.w * q.y;
			float wz = q.w * q.z;

			return new Vector3(
				(1f - 2f * (yy + zz)) * v.x + 2f * (xy - wz) * v.y + 2f * (xz + wy) * v.z,
				2f * (xy + wz) * v.x + (1f - 2f * (xx + zz)) * v.y + 2f * (yz - wx) * v.z,
				2f * (xz - wy) * v.x + 2f * (yz + wx) * v.y + (1f - 2f * (xx + yy)) * v.z);
		}

		// Unity treats quaternions as equal when they are nearly the same (dot close to 1).
		public static bool operator ==(Quaternion a, Quaternion b)
		{
			return Dot(a, b) > 0.999999f;
		}

		public static bool operator !=(Quaternion a, Quaternion b)
		{
			return !(a == b);
		}

		// Equals is exact, as in Unity.
		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
			{
				return false;
			}
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z, w);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1", CultureInfo.InvariantCulture) + ", "
				+ y.ToString("F1", CultureInfo.InvariantCulture) + ", "
				+ z.ToString("F1", CultureInfo.InvariantCulture) + ", "
				+ w.ToString("F1", CultureInfo.InvariantCulture) + ")";
		}
	}
}

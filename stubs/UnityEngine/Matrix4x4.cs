// Stand-in for Unity's Matrix4x4 (UnityEngine): a 4x4 transform matrix, real math.
using System;

namespace UnityEngine
{
	/// <summary>
	/// This is much smaller than Unity's Matrix4x4: it has no inverse, transpose, TRS,
	/// MultiplyPoint or GetColumn.
	/// </summary>
	public struct Matrix4x4
	{
		// Field names are m<row><column>.
		public float m00;
		public float m01;
		public float m02;
		public float m03;
		public float m10;
		public float m11;
		public float m12;
		public float m13;
		public float m20;
		public float m21;
		public float m22;
		public float m23;
		public float m30;
		public float m31;
		public float m32;
		public float m33;

		public static Matrix4x4 zero
		{
			get { return new Matrix4x4(); }
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public float this[int row, int column]
		{
			get
			{
				if (row < 0 || row > 3 || column < 0 || column > 3)
				{
					throw new IndexOutOfRangeException("Invalid matrix index!");
				}
				switch (row * 4 + column)
				{
					case 0: return m00;
					case 1: return m01;
					case 2: return m02;
					case 3: return m03;
					case 4: return m10;
					case 5: return m11;
					case 6: return m12;
					case 7: return m13;
					case 8: return m20;
					case 9: return m21;
					case 10: return m22;
					case 11: return m23;
					case 12: return m30;
					case 13: return m31;
					case 14: return m32;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				if (row < 0 || row > 3 || column < 0 || column > 3)
				{
					throw new IndexOutOfRangeException("Invalid matrix index!");
				}
				switch (row * 4 + column)
				{
					case 0: m00 = value; break;
					case 1: m01 = value; break;
					case 2: m02 = value; break;
					case 3: m03 = value; break;
					case 4: m10 = value; break;
					case 5: m11 = value; break;
					case 6: m12 = value; break;
					case 7: m13 = value; break;
					case 8: m20 = value; break;
					case 9: m21 = value; break;
					case 10: m22 = value; break;
					case 11: m23 = value; break;
					case 12: m30 = value; break;
					case 13: m31 = value; break;
					case 14: m32 = value; break;
					case 15: m33 = value; break;
				}
			}
		}

		public static Matrix4x4 Scale(Vector3 v)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = v.x;
			m.m11 = v.y;
			m.m22 = v.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					float sum = 0f;
					for (int k = 0; k < 4; k++)
					{
						sum += a[row, k] * b[k, column];
					}
					r[row, column] = sum;
				}
			}
			return r;
		}

		/// <summary>
		/// Every element is compared exactly here. Unity's == compares the four columns with
		/// Vector4's tolerant ==, so two matrices that differ only by float round-off are equal in
		/// Unity but not here.
		/// </summary>
		public static bool operator ==(Matrix4x4 a, Matrix4x4 b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Matrix4x4 a, Matrix4x4 b)
		{
			return !a.Equals(b);
		}

		public override bool Equals(object other)
		{
			if (!(other is Matrix4x4))
			{
				return false;
			}
			Matrix4x4 m = (Matrix4x4)other;
			return m00.Equals(m.m00) && m01.Equals(m.m01) && m02.Equals(m.m02) && m03.Equals(m.m03)
				&& m10.Equals(m.m10) && m11.Equals(m.m11) && m12.Equals(m.m12) && m13.Equals(m.m13)
				&& m20.Equals(m.m20) && m21.Equals(m.m21) && m22.Equals(m.m22) && m23.Equals(m.m23)
				&& m30.Equals(m.m30) && m31.Equals(m.m31) && m32.Equals(m.m32) && m33.Equals(m.m33);
		}

		public override int GetHashCode()
		{
			HashCode hash = new HashCode();
			hash.Add(m00);
			hash.Add(m01);
			hash.Add(m02);
			hash.Add(m03);
			hash.Add(m10);
			hash.Add(m11);
			hash.Add(m12);
			hash.Add(m13);
			hash.Add(m20);
			hash.Add(m21);
			hash.Add(m22);
			hash.Add(m23);
			hash.Add(m30);
			hash.Add(m31);
			hash.Add(m32);
			hash.Add(m33);
			return hash.ToHashCode();
		}
	}
}

// Stand-in for Unity's Color (UnityEngine): an RGBA colour with float components.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		// Unity's yellow is not pure (1, 1, 0): it is (1, 0.92, 0.016, 1).
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color operator *(Color c, float f)
		{
			return new Color(c.r * f, c.g * f, c.b * f, c.a * f);
		}

		/// <summary>
		/// An exact match on each component, while Unity compares colours with a small tolerance,
		/// so nearly equal colours are equal there.
		/// </summary>
		public static bool operator ==(Color lhs, Color rhs)
		{
			return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;
		}

		public static bool operator !=(Color lhs, Color rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Color))
			{
				return false;
			}
			Color c = (Color)other;
			return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(r, g, b, a);
		}

		public override string ToString()
		{
			return "RGBA(" + r.ToString("F3", CultureInfo.InvariantCulture) + ", "
				+ g.ToString("F3", CultureInfo.InvariantCulture) + ", "
				+ b.ToString("F3", CultureInfo.InvariantCulture) + ", "
				+ a.ToString("F3", CultureInfo.InvariantCulture) + ")";
		}
	}
}

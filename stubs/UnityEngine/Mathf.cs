// Stand-in for Unity's Mathf (UnityEngine): float math helpers, real math.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 360f / (PI * 2f);
		public const float Epsilon = float.Epsilon;

		// Unity rounds halves to the nearest even number (2.5 -> 2, 3.5 -> 4).
		public static float Round(float f)
		{
			return MathF.Round(f, MidpointRounding.ToEven);
		}

		public static int RoundToInt(float f)
		{
			return (int)MathF.Round(f, MidpointRounding.ToEven);
		}

		public static float Floor(float f)
		{
			return MathF.Floor(f);
		}

		public static float Ceil(float f)
		{
			return MathF.Ceiling(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)MathF.Floor(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)MathF.Ceiling(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Abs(float f)
		{
			return MathF.Abs(f);
		}

		public static int Abs(int value)
		{
			return Math.Abs(value);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float InverseLerp(float a, float b, float value)
		{
			if (a == b)
			{
				return 0f;
			}
			return Clamp01((value - a) / (b - a));
		}

		// Wraps t into [0, length]; the clamp only guards against float round-off.
		public static float Repeat(float t, float length)
		{
			return Clamp(t - MathF.Floor(t / length) * length, 0f, length);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		// Like Unity, an empty list gives 0.
		public static float Min(params float[] values)
		{
			if (values == null || values.Length == 0)
			{
				return 0f;
			}
			float result = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] < result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		// Like Unity, an empty list gives 0.
		public static float Max(params float[] values)
		{
			if (values == null || values.Length == 0)
			{
				return 0f;
			}
			float result = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] > result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static float Pow(float f, float p)
		{
			return MathF.Pow(f, p);
		}

		public static float Sqrt(float f)
		{
			return MathF.Sqrt(f);
		}

		public static float Sin(float f)
		{
			return MathF.Sin(f);
		}

		public static float Cos(float f)
		{
			return MathF.Cos(f);
		}

		public static float Tan(float f)
		{
			return MathF.Tan(f);
		}

		public static float Atan2(float y, float x)
		{
			return MathF.Atan2(y, x);
		}

		public static float Exp(float power)
		{
			return MathF.Exp(power);
		}

		public static float Log(float f)
		{
			return MathF.Log(f);
		}

		// Unity's Sign gives 1 for zero.
		public static float Sign(float f)
		{
			return f >= 0f ? 1f : -1f;
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (MathF.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Sign(target - current) * maxDelta;
		}

		public static bool Approximately(float a, float b)
		{
			return MathF.Abs(b - a) < Max(1e-6f * Max(MathF.Abs(a), MathF.Abs(b)), Epsilon * 8f);
		}
	}
}

// Stand-in for Unity's Random (UnityEngine): the engine's shared random number generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int currentSeed = Environment.TickCount;
		private static System.Random generator = new System.Random(currentSeed);

		// Unity 4 API: setting the seed restarts the sequence.
		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		// Float version: max is included.
		public static float Range(float min, float max)
		{
			return (float)(min + (max - (double)min) * NextInclusive());
		}

		// Int version: max is excluded; gives min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return generator.Next(min, max);
		}

		private static double NextInclusive()
		{
			// Next(0, int.MaxValue) yields 0 .. int.MaxValue - 1, so this reaches 1 exactly.
			return generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1);
		}
	}
}

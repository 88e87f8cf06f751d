// Stand-in for the Unity engine (UnityEngine): Random with a deterministic InitState(seed).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(Environment.TickCount);
		static int currentSeed = Environment.TickCount;

		public static void InitState(int seed) { currentSeed = seed; rng = new System.Random(seed); }

		// Unity's value includes both 0 and 1.
		public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return rng.Next(min, max);
			return rng.Next(max + 1, min + 1);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): Random with a deterministic InitState(seed).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(Environment.TickCount);
		static int currentSeed = Environment.TickCount;

		public static void InitState(int seed) { currentSeed = seed; rng = new System.Random(seed); }

		[Obsolete("Use InitState")]
		public static int seed { get => currentSeed; set => InitState(value); }

		// Unity's value includes both 0 and 1.
		public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return rng.Next(min, max);
			return rng.Next(max + 1, min + 1);
		}

		public static Vector2 insideUnitCircle
		{
			get { double a = rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(rng.NextDouble()); return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r)); }
		}

		public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
	}
}

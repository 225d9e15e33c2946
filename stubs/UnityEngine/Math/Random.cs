// Stand-in for the Unity engine (UnityEngine): Random, one seedable generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int currentSeed;

		internal static void Reseed(int? seed)
		{
			currentSeed = seed ?? System.Environment.TickCount;
			rng = new System.Random(currentSeed);
		}

		public static int seed
		{
			get { return currentSeed; }
			set { Reseed(value); }
		}

		public static void InitState(int seed)
		{
			Reseed(seed);
		}

		// max is exclusive.
		public static int Range(int min, int max)
		{
			return min >= max ? min : rng.Next(min, max);
		}

		// max is inclusive: t runs over [0, 1] in 2^24 steps.
		public static float Range(float min, float max)
		{
			float t = rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
			return min + t * (max - min);
		}

		public static float value
		{
			get { return (float)rng.NextDouble(); }
		}
	}
}

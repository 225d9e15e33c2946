// Stand-in for Anti-Cheat Toolkit: the random per-instance keys that the Obscured types mask their values with.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class ObscuredKey
	{
		public static int NextInt()
		{
			int k;
			do
			{
				k = Random.Shared.Next(int.MinValue, int.MaxValue);
			}
			while ((k & ~1) == 0);
			return k;
		}

		public static long NextLong()
		{
			return ((long)NextInt() << 32) ^ (uint)NextInt();
		}
	}
}

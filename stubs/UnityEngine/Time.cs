// Stand-in for the Unity engine (UnityEngine): Time, the simulated clock that UnityEngine.StandIn.Player advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static double scaledTime;
		internal static double unscaled;
		internal static float delta;
		internal static float unscaledDelta;
		internal static int frames;
		static float scale = 1f;
		static float fixedDelta = 1f / 30f;

		internal static void Reset()
		{
			scaledTime = unscaled = 0;
			delta = unscaledDelta = 0f;
			frames = 0;
			scale = 1f;
			fixedDelta = StandIn.Player.FrameTime;
		}

		// One frame of the player loop.
		internal static void Advance(float step)
		{
			frames++;
			unscaledDelta = step;
			delta = step * scale;
			unscaled += step;
			scaledTime += delta;
		}

		public static float time { get { return (float)scaledTime; } }
		public static float deltaTime { get { return delta; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		/// <summary>
		/// Here this is the simulated unscaled clock, unlike Unity, where it is real elapsed time
		/// since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get { return frames; } }

		public static float fixedDeltaTime
		{
			get { return fixedDelta; }
			set { fixedDelta = value; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.StandIn): the touch screen - the host queues touch sets, one per frame.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class TouchScreen
	{
		static readonly LinkedList<Touch[]> frames = new LinkedList<Touch[]>();

		public static int Pending
		{
			get { return frames.Count; }
		}

		public static void Queue(IEnumerable<Touch[]> touchFrames)
		{
			foreach (Touch[] f in touchFrames)
				frames.AddLast(f ?? new Touch[0]);
		}

		public static void Tap(Vector2 screenPos)
		{
			Queue(new[] { new[] { Make(TouchPhase.Began, screenPos) }, new[] { Make(TouchPhase.Ended, screenPos) } });
		}

		// A finger put down at from, moved dx to the side over the given frames, then lifted.
		public static void Drag(Vector2 from, float dx, int frames)
		{
			frames = frames < 1 ? 1 : frames;
			var list = new List<Touch[]> { new[] { Make(TouchPhase.Began, from) } };
			var step = new Vector2(dx / frames, 0f);
			// The finger lifts while it moves (the last step is the Ended frame), as in a flick.
			for (int i = 1; i < frames; i++)
				list.Add(new[] { Make(TouchPhase.Moved, from + step * i, step) });
			list.Add(new[] { Make(TouchPhase.Ended, from + step * frames, step) });
			Queue(list);
		}

		public static Touch Make(TouchPhase phase, Vector2 position, Vector2 deltaPosition = default(Vector2), int fingerId = 0)
		{
			return new Touch
			{
				fingerId = fingerId,
				phase = phase,
				position = position,
				deltaPosition = deltaPosition,
				deltaTime = Player.FrameTime,
				tapCount = 1
			};
		}

		public static void Clear()
		{
			frames.Clear();
		}

		// The set of this frame (none queued: no touches).
		internal static Touch[] Next()
		{
			if (frames.Count == 0)
				return null;
			Touch[] f = frames.First.Value;
			frames.RemoveFirst();
			return f;
		}
	}
}

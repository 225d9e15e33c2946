// Stand-in for the Unity engine (UnityEngine): Coroutine, the handle of a running coroutine.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			None,
			NextFrame,
			Seconds,
			EndOfFrame,
			FixedUpdate,
			Routine,
			Custom
		}

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;

		// What it waits for; waitId changes on every yield so that stale entries are skipped.
		internal Wait wait;
		internal int waitId;
		internal int waitFrame;
		internal double waitTime;
		internal Coroutine waitFor;
		internal CustomYieldInstruction custom;
		// The coroutine that waits for this one to end.
		internal Coroutine parent;

		internal Coroutine()
		{
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.StandIn): runs coroutines and Invoke calls on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	internal static class CoroutineRunner
	{
		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal double time;
			internal float rate;
			internal bool cancelled;
		}

		static readonly List<Coroutine> all = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// This stub logs a null routine and returns null, whereas Unity's StartCoroutine
			// throws a NullReferenceException for it.
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			GameObject go = owner.m_GameObject;
			if (owner.destroyed || (object)go == null || !go.IsLiveSceneObject || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			all.Add(co);
			Step(co);
			return co;
		}

		// Runs the coroutine up to its next yield and notes what it waits for.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				object current;
				try
				{
					if (!co.routine.MoveNext())
					{
						Finish(co);
						return;
					}
					current = co.routine.Current;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.done)
					return;
				co.waitId++;
				co.waitFrame = Time.frameCount + 1;
				switch (current)
				{
					case null:
						co.wait = Coroutine.Wait.NextFrame;
						return;
					case WaitForSeconds w:
						co.wait = Coroutine.Wait.Seconds;
						co.waitTime = Time.scaledTime + w.seconds;
						return;
					case WaitForEndOfFrame _:
						co.wait = Coroutine.Wait.EndOfFrame;
						co.waitFrame = Time.frameCount;
						return;
					case WaitForFixedUpdate _:
						co.wait = Coroutine.Wait.FixedUpdate;
						return;
					case Coroutine other:
						if (other.done || other == co)
							continue;
						WaitFor(co, other);
						return;
					case CustomYieldInstruction custom:
						co.wait = Coroutine.Wait.Custom;
						co.custom = custom;
						return;
					case IEnumerator nested:
						var child = new Coroutine { owner = co.owner, routine = nested };
						all.Add(child);
						Step(child);
						if (child.done)
							continue;
						WaitFor(co, child);
						return;
					default:
						co.wait = Coroutine.Wait.NextFrame;
						return;
				}
			}
		}

		static void WaitFor(Coroutine co, Coroutine other)
		{
			co.wait = Coroutine.Wait.Routine;
			co.waitFor = other;
			other.parent = co;
		}

		// An ended coroutine lets the one that waits for it go on at once.
		static void Finish(Coroutine co)
		{
			co.done = true;
			co.wait = Coroutine.Wait.None;
			Coroutine p = co.parent;
			if (p != null && !p.done && p.wait == Coroutine.Wait.Routine && p.waitFor == co)
				Resume(p);
		}

		static void Resume(Coroutine co)
		{
			co.wait = Coroutine.Wait.None;
			co.waitFor = null;
			co.custom = null;
			Step(co);
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in all.ToArray())
				if (ReferenceEquals(co.owner, owner) && !co.done && which(co))
				{
					co.done = true;
					co.wait = Coroutine.Wait.None;
				}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			Stop(owner, c => true);
		}

		// Resumes, once, the coroutines that were ready when the phase began.
		static void ResumeReady(Func<Coroutine, bool> ready)
		{
			var batch = new List<KeyValuePair<Coroutine, int>>();
			foreach (Coroutine co in all.ToArray())
			{
				if (co.done || co.wait == Coroutine.Wait.None)
					continue;
				bool go;
				try
				{
					go = ready(co);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					continue;
				}
				if (go)
					batch.Add(new KeyValuePair<Coroutine, int>(co, co.waitId));
			}
			foreach (KeyValuePair<Coroutine, int> e in batch)
				if (!e.Key.done && e.Key.waitId == e.Value)
					Resume(e.Key);
		}

		internal static void ResumeFixed()
		{
			ResumeReady(co => co.wait == Coroutine.Wait.FixedUpdate && Time.frameCount >= co.waitFrame);
		}

		internal static void ResumeMain()
		{
			ResumeReady(co =>
			{
				switch (co.wait)
				{
					case Coroutine.Wait.NextFrame:
						return Time.frameCount >= co.waitFrame;
					case Coroutine.Wait.Seconds:
						return Time.frameCount >= co.waitFrame && Time.scaledTime >= co.waitTime;
					case Coroutine.Wait.Routine:
						return co.waitFor.done;
					case Coroutine.Wait.Custom:
						return Time.frameCount >= co.waitFrame && !co.custom.keepWaiting;
					default:
						return false;
				}
			});
		}

		internal static void ResumeEndOfFrame()
		{
			ResumeReady(co => co.wait == Coroutine.Wait.EndOfFrame && Time.frameCount >= co.waitFrame);
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, methodName = methodName, time = Time.scaledTime + Math.Max(0f, time), rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (Invocation i in invokes)
				if (ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName))
					i.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (Invocation i in invokes)
				if (ReferenceEquals(i.owner, owner) && !i.cancelled && (methodName == null || i.methodName == methodName))
					return true;
			return false;
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.cancelled || i.time > Time.scaledTime)
					continue;
				if (i.owner.destroyed)
				{
					i.cancelled = true;
					continue;
				}
				if (i.rate > 0f)
					i.time += i.rate;
				else
					i.cancelled = true;
				Callbacks.CallByName(i.owner, i.methodName);
			}
		}

		internal static void Compact()
		{
			all.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static void Reset()
		{
			foreach (Coroutine co in all)
				co.done = true;
			all.Clear();
			invokes.Clear();
		}
	}
}

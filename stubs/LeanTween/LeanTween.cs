// Stand-in for LeanTween: LeanTween (the static tween API; a hidden "~LeanTween" object advances the tweens each frame on the engine's clock).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static readonly Dictionary<int, List<Action<LTEvent>>> listeners = new Dictionary<int, List<Action<LTEvent>>>();
	static int lastId;

	public static void init()
	{
		if (runner != null)
		{
			return;
		}
		// None yet, or the old one went with the scene objects (Player.Reset): start clean.
		reset();
		GameObject go = new GameObject("~LeanTween");
		DontDestroyOnLoad(go);
		runner = go.AddComponent<LeanTween>();
	}

	// Drops every tween and listener.
	public static void reset()
	{
		foreach (LTDescr d in tweens)
		{
			d.running = false;
		}
		tweens.Clear();
		listeners.Clear();
	}

	void Update()
	{
		if (runner != this)
		{
			return;
		}
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!d.running)
			{
				continue;
			}
			if (d.hasTarget && d.target == null)
			{
				Drop(d);
				continue;
			}
			try
			{
				if (!d.Step())
				{
					continue;
				}
				Drop(d);
				d.Complete();
			}
			catch (Exception e)
			{
				Drop(d);
				Debug.LogException(e);
			}
		}
	}

	static void Drop(LTDescr d)
	{
		d.running = false;
		tweens.Remove(d);
	}

	static LTDescr Add(LTDescr d)
	{
		init();
		// Ids here are a plain running count, and the list has no cap. Real LeanTween packs a pool
		// slot and a reuse counter into the id, and its fixed pool of tweens (400 by default) can
		// run out.
		d.uniqueId = ++lastId;
		tweens.Add(d);
		return d;
	}

	static LTDescr Tween(LTDescr.Kind kind, GameObject go, Vector3 to, float time)
	{
		LTDescr d = new LTDescr(kind, go, time);
		d.to = to;
		return Add(d);
	}

	static LTDescr Tween(LTDescr.Kind kind, GameObject go, float to, float time)
	{
		return Tween(kind, go, new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = Tween(LTDescr.Kind.Value, gameObject, to, time);
		d.from = new Vector3(from, 0f, 0f);
		d.fromSet = true;
		d.onValue = callOnUpdate;
		return d;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.Move, gameObject, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.MoveX, gameObject, to, time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.MoveY, gameObject, to, time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.MoveLocal, gameObject, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.MoveLocalX, gameObject, to, time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.MoveLocalY, gameObject, to, time); }
	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.MoveLocalZ, gameObject, to, time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.Scale, gameObject, to, time); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.RotateZ, gameObject, to, time); }
	public static LTDescr alpha(GameObject gameObject, float to, float time) { return Tween(LTDescr.Kind.Alpha, gameObject, to, time); }
	public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return Tween(LTDescr.Kind.AlphaRect, rectTrans.gameObject, to, time); }

	// Turns the object by add degrees about a world axis.
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = Tween(LTDescr.Kind.RotateAround, gameObject, add, time);
		d.axis = axis;
		return d;
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(new LTDescr(LTDescr.Kind.Call, null, delayTime)).setOnComplete(callback);
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(new LTDescr(LTDescr.Kind.Call, gameObject, delayTime)).setOnComplete(callback);
	}

	public static void cancel(GameObject gameObject)
	{
		cancel(gameObject, false);
	}

	public static void cancel(GameObject gameObject, bool callOnComplete)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.running && d.hasTarget && d.target == gameObject)
			{
				Drop(d);
				if (callOnComplete)
				{
					d.Complete();
				}
			}
		}
	}

	public static void cancel(int uniqueId)
	{
		LTDescr d = tweens.Find(x => x.uniqueId == uniqueId);
		if (d != null)
		{
			Drop(d);
		}
	}

	public static void cancelAll()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			Drop(d);
		}
	}

	public static bool isTweening(GameObject gameObject)
	{
		return tweens.Exists(d => d.running && d.hasTarget && d.target == gameObject);
	}

	public static void pause(GameObject gameObject)
	{
		foreach (LTDescr d in tweens)
		{
			if (d.hasTarget && d.target == gameObject) d.pause();
		}
	}

	public static void resume(GameObject gameObject)
	{
		foreach (LTDescr d in tweens)
		{
			if (d.hasTarget && d.target == gameObject) d.resume();
		}
	}

	public static void addListener(int eventId, Action<LTEvent> callback)
	{
		init();
		List<Action<LTEvent>> list;
		if (!listeners.TryGetValue(eventId, out list))
		{
			listeners[eventId] = list = new List<Action<LTEvent>>();
		}
		list.Add(callback);
	}

	public static bool removeListener(int eventId, Action<LTEvent> callback)
	{
		List<Action<LTEvent>> list;
		return listeners.TryGetValue(eventId, out list) && list.Remove(callback);
	}

	public static void dispatchEvent(int eventId)
	{
		dispatchEvent(eventId, null);
	}

	public static void dispatchEvent(int eventId, object data)
	{
		List<Action<LTEvent>> list;
		if (listeners.TryGetValue(eventId, out list))
		{
			foreach (Action<LTEvent> callback in list.ToArray())
			{
				callback(new LTEvent(eventId, data));
			}
		}
	}
}

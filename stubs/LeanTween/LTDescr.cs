// Stand-in for LeanTween: LTDescr (one tween: its target, values, ease, delay, loops and callbacks; fluent setters).
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	internal enum Kind { Value, Call, Move, MoveX, MoveY, MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, Scale, RotateZ, RotateAround, Alpha, AlphaRect }
	enum Loop { Once, Clamp, PingPong }

	internal readonly Kind kind;
	internal readonly GameObject target;
	internal readonly bool hasTarget;
	internal bool running = true;
	internal bool paused;
	internal Vector3 from, to, axis;
	internal bool fromSet;
	internal Action<float> onValue;
	Quaternion startRotation;
	float time, delay, passed;
	LeanTweenType ease = LeanTweenType.linear;
	bool ignoreTimeScale, started, backward, destroyOnComplete;
	Loop loop = Loop.Once;
	int loopCount;
	Action onComplete, onStart;
	Action<object> onCompleteObject;
	object onCompleteParam;
	Action<float> onUpdate;

	internal LTDescr(Kind kind, GameObject target, float time)
	{
		this.kind = kind;
		this.target = target;
		hasTarget = !ReferenceEquals(target, null);
		this.time = time;
	}

	public int uniqueId { get; internal set; }
	public int id { get { return uniqueId; } }

	public LTDescr init() { return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
	public LTDescr setLoopPingPong() { loop = Loop.PingPong; loopCount = -1; return this; }
	public LTDescr setLoopPingPong(int loops) { loop = Loop.PingPong; loopCount = loops < 0 ? -1 : loops * 2; return this; }
	public LTDescr setLoopClamp() { loop = Loop.Clamp; if (loopCount == 0) loopCount = -1; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { onCompleteObject = onComplete; return this; }
	public LTDescr setOnCompleteParam(object onCompleteParam) { this.onCompleteParam = onCompleteParam; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
	public LTDescr setDestroyOnComplete(bool doesDestroy) { destroyOnComplete = doesDestroy; return this; }
	public LTDescr pause() { paused = true; return this; }
	public LTDescr resume() { paused = false; return this; }

	// setRepeat(n): n runs in all (-1 = forever); a ping-pong counts each leg.
	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		if (loop == Loop.Once)
		{
			loop = Loop.Clamp;
		}
		return this;
	}

	// One frame of the tween; true when it has ended.
	internal bool Step()
	{
		if (paused)
		{
			return false;
		}
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return false;
			}
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			Begin();
			if (onStart != null) onStart();
		}
		passed += dt;
		bool legDone = passed >= time - 1e-5f;
		float r = legDone ? 1f : passed / time;
		float e = Ease(ease, backward ? 1f - r : r);
		Apply(e);
		if (onUpdate != null) onUpdate(kind == Kind.Value ? from.x + (to.x - from.x) * e : e);
		if (!legDone || loop == Loop.Once)
		{
			return legDone;
		}
		if (loopCount > 0 && --loopCount == 0)
		{
			return true;
		}
		passed = Mathf.Max(0f, passed - time);
		if (loop == Loop.PingPong)
		{
			backward = !backward;
		}
		return false;
	}

	internal void Complete()
	{
		if (onComplete != null) onComplete();
		if (onCompleteObject != null) onCompleteObject(onCompleteParam);
		if (destroyOnComplete && hasTarget && target != null)
		{
			UnityEngine.Object.Destroy(target);
		}
	}

	void Begin()
	{
		if (fromSet || !hasTarget)
		{
			return;
		}
		Transform t = target.transform;
		switch (kind)
		{
			case Kind.Move: from = t.position; break;
			case Kind.MoveX: from.x = t.position.x; break;
			case Kind.MoveY: from.x = t.position.y; break;
			case Kind.MoveLocal: from = t.localPosition; break;
			case Kind.MoveLocalX: from.x = t.localPosition.x; break;
			case Kind.MoveLocalY: from.x = t.localPosition.y; break;
			case Kind.MoveLocalZ: from.x = t.localPosition.z; break;
			case Kind.Scale: from = t.localScale; break;
			case Kind.RotateZ:
				from.x = t.localEulerAngles.z;
				to.x = from.x + (((to.x - from.x) % 360f + 540f) % 360f - 180f);
				break;
			case Kind.RotateAround: startRotation = t.rotation; break;
			case Kind.Alpha: from.x = GetAlpha(target); break;
			case Kind.AlphaRect:
				Graphic g = target.GetComponent<Graphic>();
				from.x = g != null ? g.color.a : 1f;
				break;
		}
		fromSet = true;
	}

	void Apply(float e)
	{
		Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		Transform t = hasTarget ? target.transform : null;
		Vector3 p;
		switch (kind)
		{
			case Kind.Value: if (onValue != null) onValue(v.x); break;
			case Kind.Move: t.position = v; break;
			case Kind.MoveX: p = t.position; p.x = v.x; t.position = p; break;
			case Kind.MoveY: p = t.position; p.y = v.x; t.position = p; break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.MoveLocalX: p = t.localPosition; p.x = v.x; t.localPosition = p; break;
			case Kind.MoveLocalY: p = t.localPosition; p.y = v.x; t.localPosition = p; break;
			case Kind.MoveLocalZ: p = t.localPosition; p.z = v.x; t.localPosition = p; break;
			case Kind.Scale: t.localScale = v; break;
			case Kind.RotateZ: p = t.localEulerAngles; p.z = v.x; t.localEulerAngles = p; break;
			case Kind.RotateAround: t.rotation = Quaternion.AngleAxis(v.x, axis) * startRotation; break;
			case Kind.Alpha: SetAlpha(target, v.x); break;
			case Kind.AlphaRect:
				Graphic g = target.GetComponent<Graphic>();
				if (g != null)
				{
					Color c = g.color;
					c.a = v.x;
					g.color = c;
				}
				break;
		}
	}

	static float GetAlpha(GameObject go)
	{
		tk2dBaseSprite s = go.GetComponent<tk2dBaseSprite>();
		if (s != null) return s.color.a;
		tk2dTextMesh m = go.GetComponent<tk2dTextMesh>();
		if (m != null) return m.color.a;
		Renderer r = go.GetComponent<Renderer>();
		return r != null && r.material != null ? r.material.color.a : 1f;
	}

	/// <summary>
	/// tk2d sprites and text meshes are faded here, which LeanTween itself does not handle; child
	/// objects are left alone, though LeanTween's alpha also fades children by default.
	/// </summary>
	static void SetAlpha(GameObject go, float a)
	{
		bool tk2d = false;
		foreach (tk2dBaseSprite s in go.GetComponents<tk2dBaseSprite>())
		{
			Color c = s.color;
			c.a = a;
			s.color = c;
			tk2d = true;
		}
		foreach (tk2dTextMesh m in go.GetComponents<tk2dTextMesh>())
		{
			Color c = m.color;
			c.a = a;
			m.color = c;
			tk2d = true;
		}
		Renderer r = go.GetComponent<Renderer>();
		if (!tk2d && r != null && r.material != null)
		{
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}

	// Eased progress for t in 0..1; punch and easeShake return to the start (a damped oscillation).
	static float Ease(LeanTweenType type, float t)
	{
		const float PI = Mathf.PI, c1 = 1.70158f, c3 = c1 + 1f;
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * PI / 2f);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * PI / 2f);
			case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(PI * t)) / 2f;
			case LeanTweenType.easeInBack: return c3 * t * t * t - c1 * t * t;
			case LeanTweenType.easeOutBack: return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
			case LeanTweenType.easeOutElastic:
				return t <= 0f ? 0f : t >= 1f ? 1f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * PI / 3f) + 1f;
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case LeanTweenType.punch: return Mathf.Sin(t * PI * 4.5f) * (1f - t);
			case LeanTweenType.easeShake: return Mathf.Sin(t * PI * 6f) * (1f - t);
			default: return t;
		}
	}
}

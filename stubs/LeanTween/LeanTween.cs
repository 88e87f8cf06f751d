// Stand-in for LeanTween (LeanTween, LTDescr, LeanTweenType): a small tweener for the calls the scripts
// make, stepped by Time.deltaTime from a hidden runner object that survives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	notUsed, easeOutQuad = 2, easeInQuad, easeOutCubic, easeInCubic, easeInOutCubic, easeOutQuart,
	easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeOutElastic, punch, pingPong
}

public class LTDescr
{
	internal enum Kind { Move, MoveX, MoveY, MoveLocalX, MoveLocalY, Scale, RotateZ, RotateLocal, ColorValue }

	public GameObject gameObject { get; }
	readonly float time;
	float delay;

	internal readonly Kind kind;
	internal bool cancelled;
	Vector3 from, to;
	Color fromColor, toColor;
	float passed;
	bool started;
	Func<float, float> ease = LeanTweenEase.Linear;
	Action onStart, onComplete;
	Action<float> onUpdateFloat;
	Action<Color> onUpdateColor;
	Action<Vector3> onUpdateVector3;
	Action<Vector2> onUpdateVector2;

	internal LTDescr(Kind kind, GameObject gameObject, Vector3 to, float time)
	{
		this.kind = kind;
		this.gameObject = gameObject;
		this.to = to;
		this.time = time;
	}

	internal LTDescr(GameObject gameObject, Color from, Color to, float time) : this(Kind.ColorValue, gameObject, Vector3.zero, time)
	{
		fromColor = from;
		toColor = to;
	}

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setEaseOutElastic() { return setEase(LeanTweenType.easeOutElastic); }
	public LTDescr setEase(AnimationCurve curve)
	{
		ease = curve == null ? LeanTweenEase.Linear : curve.Evaluate;
		return this;
	}
	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = LeanTweenEase.For(easeType);
		return this;
	}

	// An untyped lambda gets the tween's current vector; a typed one (Color, float, Vector3, Vector2) its value.
	public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }
	public LTDescr setOnUpdate<T>(Action<T> onUpdate)
	{
		switch (onUpdate)
		{
			case Action<Color> c: onUpdateColor = c; break;
			case Action<float> f: onUpdateFloat = f; break;
			case Action<Vector3> v3: onUpdateVector3 = v3; break;
			case Action<Vector2> v2: onUpdateVector2 = v2; break;
			default: throw new NotSupportedException("LeanTween setOnUpdate with Action<" + typeof(T).Name + ">");
		}
		return this;
	}

	// Advances the tween; returns true when it is over (finished, or its object is gone).
	internal bool Step(float dt)
	{
		if (!gameObject) return true;
		if (!started)
		{
			delay -= dt;
			if (delay > 0f) return false;
			dt = -delay;
			Begin();
			started = true;
			onStart?.Invoke();
			if (cancelled || !gameObject) return true;
		}
		passed += dt;
		float ratio = time <= 0f || passed >= time ? 1f : passed / time;
		Apply(ease(ratio), ratio);
		if (ratio < 1f) return false;
		cancelled = true;
		onComplete?.Invoke();
		return true;
	}

	Vector3 TransformValue()
	{
		Transform t = gameObject.transform;
		switch (kind)
		{
			case Kind.Move: case Kind.MoveX: case Kind.MoveY: return t.position;
			case Kind.MoveLocalX: case Kind.MoveLocalY: return t.localPosition;
			case Kind.Scale: return t.localScale;
			case Kind.RotateZ: return t.eulerAngles;
			case Kind.RotateLocal: return t.localEulerAngles;
			default: return Vector3.zero;
		}
	}

	// The start value is taken when the tween begins (after its delay), as LeanTween does.
	void Begin()
	{
		if (kind == Kind.ColorValue) return;
		from = TransformValue();
		switch (kind)
		{
			case Kind.MoveX: case Kind.MoveLocalX: to = new Vector3(to.x, from.y, from.z); break;
			case Kind.MoveY: case Kind.MoveLocalY: to = new Vector3(from.x, to.y, from.z); break;
			case Kind.RotateZ: to = new Vector3(from.x, from.y, ClosestRot(from.z, to.z)); break;
			case Kind.RotateLocal: to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z)); break;
		}
	}

	static float ClosestRot(float from, float to)
	{
		float minusWhole = to - 360f, plusWhole = to + 360f;
		float toDiff = Mathf.Abs(to - from), minusDiff = Mathf.Abs(minusWhole - from), plusDiff = Mathf.Abs(plusWhole - from);
		if (toDiff < minusDiff && toDiff < plusDiff) return to;
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}

	void Apply(float e, float ratio)
	{
		if (kind == Kind.ColorValue)
		{
			Color c = fromColor + (toColor - fromColor) * e;
			onUpdateColor?.Invoke(c);
			onUpdateFloat?.Invoke(e);
			return;
		}
		Vector3 v = from + (to - from) * e;
		Transform t = gameObject.transform;
		switch (kind)
		{
			case Kind.Move: case Kind.MoveX: case Kind.MoveY: t.position = v; break;
			case Kind.MoveLocalX: case Kind.MoveLocalY: t.localPosition = v; break;
			case Kind.Scale: t.localScale = v; break;
			case Kind.RotateZ: t.eulerAngles = v; break;
			case Kind.RotateLocal: t.localEulerAngles = v; break;
		}
		onUpdateVector3?.Invoke(v);
		onUpdateVector2?.Invoke(new Vector2(v.x, v.y));
		onUpdateFloat?.Invoke(kind == Kind.MoveX || kind == Kind.MoveLocalX ? v.x : kind == Kind.MoveY || kind == Kind.MoveLocalY ? v.y : kind == Kind.RotateZ ? v.z : ratio);
	}
}

static class LeanTweenEase
{
	public static float Linear(float t) { return t; }

	// LeanTween's punch curve: out to the target and back to the start, shaking less and less.
	static readonly float[] punchKeys = { 0f, 0f, 0.112586f, 0.9976035f, 0.3120486f, -0.1720615f, 0.4316337f, 0.07030682f,
		0.5524869f, -0.03141804f, 0.6549395f, 0.003909959f, 0.770987f, -0.009817753f, 0.8838775f, 0.001939224f, 1f, 0f };

	static float Punch(float t)
	{
		for (int i = 2; i < punchKeys.Length; i += 2)
		{
			if (t > punchKeys[i] && i < punchKeys.Length - 2) continue;
			float t0 = punchKeys[i - 2], v0 = punchKeys[i - 1], t1 = punchKeys[i], v1 = punchKeys[i + 1];
			float u = Mathf.Clamp01((t - t0) / (t1 - t0));
			return v0 + (v1 - v0) * u * u * (3f - 2f * u);
		}
		return 0f;
	}

	static float OutElastic(float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		const float p = 0.3f;
		return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p) + 1f;
	}

	public static Func<float, float> For(LeanTweenType type)
	{
		switch (type)
		{
			case LeanTweenType.easeOutQuad: return t => -t * (t - 2f);
			case LeanTweenType.easeInQuad: return t => t * t;
			case LeanTweenType.easeOutCubic: return t => { t -= 1f; return t * t * t + 1f; };
			case LeanTweenType.easeInCubic: return t => t * t * t;
			case LeanTweenType.easeInOutCubic: return t => t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
			case LeanTweenType.easeOutQuart: return t => { t -= 1f; return 1f - t * t * t * t; };
			case LeanTweenType.easeInOutSine: return t => -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case LeanTweenType.easeInExpo: return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case LeanTweenType.easeOutExpo: return t => t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case LeanTweenType.easeInOutExpo: return t => t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
			case LeanTweenType.easeOutElastic: return OutElastic;
			case LeanTweenType.punch: return Punch;
			// LeanTween has no pingPong ease (it names a loop type); as an ease it tweens linearly.
			default: return Linear;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	static LTDescr Add(LTDescr d)
	{
		if (!runner)
		{
			var go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		tweens.Add(d);
		return d;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Move, gameObject, to, time)); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveX, gameObject, new Vector3(to, 0f, 0f), time)); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveY, gameObject, new Vector3(0f, to, 0f), time)); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, new Vector3(to, 0f, 0f), time)); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveLocalY, gameObject, new Vector3(0f, to, 0f), time)); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Scale, gameObject, to, time)); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.RotateZ, gameObject, new Vector3(0f, 0f, to), time)); }
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.RotateLocal, gameObject, to, time)); }
	public static LTDescr value(GameObject gameObject, Color from, Color to, float time) { return Add(new LTDescr(gameObject, from, to, time)); }

	// Drops the object's tweens; their onComplete is not called.
	public static void cancel(GameObject gameObject)
	{
		for (int i = tweens.Count - 1; i >= 0; i--)
		{
			if ((object)tweens[i].gameObject != gameObject) continue;
			tweens[i].cancelled = true;
			tweens.RemoveAt(i);
		}
	}

	internal static void Update(float dt)
	{
		foreach (var t in tweens.ToArray())
		{
			if (t.cancelled) continue;
			bool done;
			try { done = t.Step(dt); }
			catch (Exception e) { Debug.LogException(e); done = true; }
			if (done) { t.cancelled = true; tweens.Remove(t); }
		}
	}
}

class LeanTweenRunner : MonoBehaviour
{
	void Update() { LeanTween.Update(Time.deltaTime); }
}

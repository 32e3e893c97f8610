// Stand-in for iTween: each call adds an iTween component to its target that moves, scales, rotates, shakes,
// punches or tweens a value over "time" (after "delay") in the frame loop, and sends "onstart", "onupdate"
// (with the value) and "oncomplete" by name to their targets (the tweened object unless "...target" is given),
// with "...params". Easing is linear whatever "easetype" says; "looptype" loop / pingPong repeat the tween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, spring, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic, easeInOutCubic, easeInQuint, easeInOutSine, easeOutBack, easeInOutBack, easeOutBounce }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Value, Shake, Punch }

	Kind mKind;
	Hashtable mArgs;
	bool mLocal;
	float mTime, mDelay, mElapsed;
	LoopType mLoop;
	bool mStarted, mBegun, mReverse;
	Vector3 mOrigin, mFrom, mTo;
	Vector3[] mPath;
	object mValueFrom, mValueTo;

	/// <summary>Builds the argument table from name, value pairs.</summary>
	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom (GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom (GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }
	public static void ShakePosition (GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false); }
	public static void PunchScale (GameObject target, Hashtable args) { Launch(target, args, Kind.Punch, false); }

	/// <summary>Stops (removes) every iTween on the target.</summary>
	public static void Stop (GameObject target) {
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch (GameObject target, Hashtable args, Kind kind, bool from) {
		if (target == null) return;
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in args) lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(lower, kind, from);
	}

	float Float (string key, float def) { return mArgs.Contains(key) ? Convert.ToSingle(mArgs[key]) : def; }

	void Setup (Hashtable args, Kind kind, bool from) {
		mArgs = args;
		mKind = kind;
		mLocal = args.Contains("islocal") && (bool)args["islocal"];
		mTime = Float("time", 1f);
		mDelay = Float("delay", 0f);
		object loop = args["looptype"];
		mLoop = loop is LoopType ? (LoopType)loop : (loop is string ? (LoopType)Enum.Parse(typeof(LoopType), (string)loop, true) : LoopType.none);
		mPath = args["path"] as Vector3[];
		if (kind == Kind.Value) {
			mValueFrom = args["from"];
			mValueTo = args["to"];
		}
		if (from) {
			// ...From: jump to the given value at once and tween back to where the object was.
			Begin();
			mFrom = mTo;
			mTo = mOrigin;
			Apply(mFrom);
		}
	}

	// The tween's start and end, from where the object is when the tween starts (after its delay and "onstart"), not when
	// it was called: the object may be placed in between.
	void Begin () {
		mBegun = true;
		mOrigin = Current();
		mTo = Target(mOrigin);
		mFrom = mOrigin;
	}

	Vector3 Current () {
		Transform t = transform;
		switch (mKind) {
		case Kind.Scale: case Kind.Punch: return t.localScale;
		case Kind.Rotate: return mLocal ? t.localEulerAngles : t.eulerAngles;
		default: return mLocal ? t.localPosition : t.position;
		}
	}

	Vector3 Target (Vector3 current) {
		string key = mKind == Kind.Scale ? "scale" : (mKind == Kind.Rotate ? "rotation" : "position");
		Vector3 to = current;
		object v = mArgs[key];
		if (v is Transform) to = mKind == Kind.Scale ? ((Transform)v).localScale : ((Transform)v).position;
		else if (v is Vector3) to = (Vector3)v;
		if (mKind == Kind.Shake || mKind == Kind.Punch) to = mArgs["amount"] is Vector3 ? (Vector3)mArgs["amount"] : Vector3.zero;
		to.x = Float("x", to.x);
		to.y = Float("y", to.y);
		to.z = Float("z", to.z);
		return to;
	}

	void Apply (Vector3 v) {
		Transform t = transform;
		switch (mKind) {
		case Kind.Scale: case Kind.Punch: t.localScale = v; break;
		case Kind.Rotate: if (mLocal) t.localEulerAngles = v; else t.eulerAngles = v; break;
		default: if (mLocal) t.localPosition = v; else t.position = v; break;
		}
	}

	void Send (string callback) {
		string method = mArgs[callback] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = mArgs[callback + "target"] as GameObject;
		if (target == null) target = gameObject;
		object param = mArgs[callback + "params"];
		if (callback == "onupdate" && mKind == Kind.Value) param = ValueAt(Progress);
		if (param != null) target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	float Progress { get { float p = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f; return mReverse ? 1f - p : p; } }

	object ValueAt (float p) {
		if (mValueFrom is Vector3 || mValueTo is Vector3) return Lerp((Vector3)mValueFrom, (Vector3)mValueTo, p);
		if (mValueFrom is Vector2 || mValueTo is Vector2) return (Vector2)Lerp((Vector2)mValueFrom, (Vector2)mValueTo, p);
		if (mValueFrom is Color || mValueTo is Color) return Color.Lerp((Color)mValueFrom, (Color)mValueTo, p);
		float f0 = Convert.ToSingle(mValueFrom);
		return f0 + (Convert.ToSingle(mValueTo) - f0) * p;
	}

	static Vector3 Lerp (Vector3 from, Vector3 to, float p) { return from + (to - from) * p; }

	void Step (float p) {
		switch (mKind) {
		case Kind.Value:
			break;
		case Kind.Shake:
			// Random offsets within 'amount', shrinking to nothing at the end.
			Vector3 a = mTo * (1f - p);
			Apply(mOrigin + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z)));
			break;
		case Kind.Punch:
			Apply(mOrigin + mTo * (Mathf.Sin(p * Mathf.PI * 2f) * (1f - p)));
			break;
		default:
			if (mPath != null && mPath.Length > 1) {
				float f = p * (mPath.Length - 1);
				int i = Mathf.Min((int)f, mPath.Length - 2);
				Apply(Lerp(mPath[i], mPath[i + 1], f - i));
			} else {
				Apply(Lerp(mFrom, mTo, p));
			}
			break;
		}
		Send("onupdate");
	}

	void Update () {
		if (mArgs == null) return;
		if (!mStarted) {
			if (mDelay > 0f) { mDelay -= Time.deltaTime; return; }
			mStarted = true;
			Send("onstart");
			if (!mBegun) Begin();
		}
		mElapsed += Time.deltaTime;
		if (mElapsed < mTime) {
			Step(Progress);
			return;
		}
		if (mLoop != LoopType.none) {
			mElapsed = 0f;
			if (mLoop == LoopType.pingPong) mReverse = !mReverse;
			Step(Progress);
			return;
		}
		Step(1f);
		if (mKind == Kind.Shake || mKind == Kind.Punch) Apply(mOrigin);
		enabled = false;
		Destroy(this);
		Send("oncomplete");
	}
}

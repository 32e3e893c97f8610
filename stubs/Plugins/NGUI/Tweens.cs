// Stand-in for NGUI's tweens: UITweener moves a value from 'from' to 'to' over 'duration' (after 'delay') in the
// frame loop, once, looping or ping-ponging, and then runs onFinished.
// TweenAlpha, TweenScale, TweenPosition and TweenColor drive a widget's/panel's alpha, the local scale,
// the local position and a widget's colour.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool mStarted;
	float mDelayLeft;
	float mFactor;
	float mDirection = 1f;

	float amountPerDelta { get { return duration > 0f ? mDirection / duration : mDirection * 1000f; } }

	void Update () {
		// The host's frame step is the frame's unscaled time.
		float delta = ignoreTimeScale ? Host.FrameStep : Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f) {
			mDelayLeft -= delta;
			return;
		}
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) {
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		} else {
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Passes the clamped factor straight to OnUpdate. NGUI's own Sample first runs it through the
	/// tween's easing method and animation curve, and this stub has neither, so every tween here is
	/// linear.
	/// </summary>
	public void Sample (float factor, bool isFinished) {
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	public void Play (bool forward) {
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	/// <summary>Back to the start of the current direction, delay included.</summary>
	public void ResetToBeginning () {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Starts a one-off tween of this type on go (reusing one that is there). A zero duration shows the end value
	/// at once and finishes on the next frame.</summary>
	public static T Begin<T> (GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	UIRect mRect;

	UIRect rect {
		get {
			if (mRect == null) mRect = GetComponent<UIRect>();
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			return mRect;
		}
	}

	public float value { get { return rect != null ? rect.alpha : 1f; } set { if (rect != null) rect.alpha = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = NGUIMath.Lerp(from, to, factor); }

	public static TweenAlpha Begin (GameObject go, float duration, float alpha) {
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		// NGUI's Begin also sets enabled to false after this sample, so onFinished never runs
		// there. Here the tween stays enabled. Its factor is still 0 and moves at 1000 per second,
		// so the first frame step above 0.001 takes it past 1 and runs onFinished. The other
		// tweens' Begin methods below behave the same way.
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = NGUIMath.Lerp(from, to, factor); }

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale) {
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = NGUIMath.Lerp(from, to, factor); }

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos) {
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;
	UIWidget mWidget;

	UIWidget widget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }

	public Color value { get { return widget != null ? widget.color : Color.white; } set { if (widget != null) widget.color = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin (GameObject go, float duration, Color color) {
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

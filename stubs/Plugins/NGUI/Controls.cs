// Stand-in for NGUI's input side: UICamera (a tap sent to an object, as NGUI does for a click), UIButton,
// UIButtonScale, UIProgressBar/UISlider/UIScrollBar, UIInput and UIRoot.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject selectedObject;

	/// <summary>A click on go: it gets selected (OnSelect), then receives OnPress(true), OnPress(false) and OnClick,
	/// each sent to every component of the object. An inactive object, or one whose colliders are all off, cannot be hit;
	/// returns whether it was.</summary>
	public static bool Tap (GameObject go) {
		if (go == null || !go.activeInHierarchy || go.GetComponents<Collider>() is var colliders && colliders.Length > 0 && System.Array.TrueForAll(colliders, c => !c.enabled)) return false;
		if (selectedObject != go) {
			if (selectedObject != null) selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			selectedObject = go;
			go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

/// <summary>Runs its onClick delegates when clicked.</summary>
public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick () {
		if (enabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Scales the target while it is pressed.</summary>
public class UIButtonScale : MonoBehaviour {
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	Vector3 mScale;
	bool mStarted;

	void Start () {
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress (bool isPressed) {
		if (!enabled) return;
		Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
	}
}

public class UIProgressBar : MonoBehaviour {
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
	public delegate void OnDragFinished();

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;
	[SerializeField] float mValue = 1f;

	/// <summary>0..1; a change runs onChange.</summary>
	public float value {
		get { return mValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
			ForceUpdate();
		}
	}

	public float alpha {
		get { return foregroundWidget != null ? foregroundWidget.alpha : (backgroundWidget != null ? backgroundWidget.alpha : 1f); }
		set {
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}

	/// <summary>Shows the value on the foreground: a filled sprite is filled that far.</summary>
	public void ForceUpdate () {
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
	}
}

public class UISlider : UIProgressBar {
}

public class UIScrollBar : UIProgressBar {
}

/// <summary>Text input: holds its value, shows it on its label and runs onChange / onSubmit.</summary>
public class UIInput : MonoBehaviour {
	public enum OnReturnKey { Default, Submit, NewLine }

	public UILabel label;
	public int characterLimit = 0;
	public bool hideInput = false;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	bool mSelected;

	public string value {
		get { return mValue; }
		set {
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			if (label != null) label.text = v;
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected { get { return mSelected; } }

	void OnSelect (bool selected) { mSelected = selected; }

	/// <summary>What the return key does on a single-line input: hands the value on through onSubmit.</summary>
	public void Submit () {
		EventDelegate.Execute(onSubmit);
	}
}

public class UIRoot : MonoBehaviour {
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

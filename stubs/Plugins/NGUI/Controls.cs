// Stand-in for NGUI's input side: UICamera (touch 0 turned into the press, drag, release and click of the object under
// it, and a tap sent to an object, as NGUI does for a click), UIButton, UIButtonScale, UIProgressBar/UISlider/UIScrollBar,
// UIInput and UIRoot.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Each frame, touch 0 goes to the object whose collider lies under it through the camera that draws it:
/// OnPress(true) when it begins (the object gets selected), OnDragStart and OnDrag(delta) once it has moved dragThreshold
/// pixels, then OnPress(false), and OnDragEnd after a drag or OnClick when it ends over the object without one.</summary>
public class UICamera : MonoBehaviour {
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject selectedObject;
	/// <summary>The object that the host's touch is aimed at: where colliders of one depth overlap under the touch (nothing
	/// is laid out here), the touch lands on it. Cleared when the touch ends.</summary>
	public static GameObject aim;
	public static float dragThreshold = 40f;
	static GameObject mPressed;
	static Vector2 mTotalDelta;
	static bool mDragging;

	void Update () {
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		lastTouchPosition = touch.position;
		if (touch.phase == TouchPhase.Began) {
			mPressed = Raycast(touch.position);
			mTotalDelta = Vector2.zero;
			mDragging = false;
			Select(mPressed);
			if (mPressed != null) mPressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		} else if (touch.phase == TouchPhase.Moved && mPressed != null) {
			mTotalDelta += touch.deltaPosition;
			if (!mDragging && mTotalDelta.magnitude > dragThreshold) {
				mDragging = true;
				mPressed.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
			}
			if (mDragging) mPressed.SendMessage("OnDrag", touch.deltaPosition, SendMessageOptions.DontRequireReceiver);
		} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			GameObject pressed = mPressed;
			mPressed = null;
			if (pressed != null) {
				pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (mDragging) pressed.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
				else if (Raycast(touch.position) == pressed) pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			aim = null;
		}
	}

	static void Select (GameObject go) {
		if (selectedObject == go) return;
		if (selectedObject != null) selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
		selectedObject = go;
		if (go != null) go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The object hit at a screen point: among the enabled colliders of the active objects that the ray of their
	/// camera hits, the one whose camera has the highest depth (NGUI asks its cameras from the frontmost down), then the
	/// highest depth there (panel depth, then widget depth); of equal ones the aimed object, else the last made.</summary>
	public static GameObject Raycast (Vector2 screen) {
		GameObject best = null;
		float bestCamera = float.MinValue;
		int bestDepth = int.MinValue;
		foreach (GameObject go in Host.ActiveObjects()) foreach (Collider c in go.GetComponents<Collider>()) {
			RaycastHit hit;
			if (!c.enabled || !c.Raycast(ScreenRay(c.gameObject, screen), out hit, float.PositiveInfinity)) continue;
			UIPanel panel = NGUITools.FindInParents<UIPanel>(c.gameObject);
			UIWidget widget = c.GetComponent<UIWidget>();
			int depth = (panel != null ? panel.depth : 0) * 1000 + (widget != null ? widget.depth : 0);
			float camera = CameraOf(c.gameObject)?.depth ?? 0f;
			if (camera > bestCamera || camera == bestCamera && (depth > bestDepth || depth == bestDepth && best != aim)) {
				best = c.gameObject;
				bestCamera = camera;
				bestDepth = depth;
			}
		}
		return best;
	}

	/// <summary>The camera that draws go: the nearest one above it; without one, NGUI's own 2D camera (one unit a pixel,
	/// the screen's centre at the origin, looking along z), which is null here.</summary>
	public static Camera CameraOf (GameObject go) {
		return NGUITools.FindInParents<Camera>(go);
	}

	public static Ray ScreenRay (GameObject go, Vector2 screen) {
		Camera cam = CameraOf(go);
		if (cam != null) return cam.ScreenPointToRay(screen);
		Vector3 origin = new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, -100000f);
		return new Ray(origin, new Vector3(0f, 0f, 1f));
	}

	/// <summary>Where a world point of go shows on the screen.</summary>
	public static Vector2 WorldToScreen (GameObject go, Vector3 world) {
		Camera cam = CameraOf(go);
		if (cam != null) return cam.WorldToScreenPoint(world);
		return new Vector2(world.x + Screen.width * 0.5f, world.y + Screen.height * 0.5f);
	}

	/// <summary>The screen place of go: the centre of its collider, else its position.</summary>
	public static Vector2 ScreenPoint (GameObject go) {
		BoxCollider box = go.GetComponent<BoxCollider>();
		return WorldToScreen(go, box != null ? NGUIMath.TransformPoint(go.transform, box.center) : go.transform.position);
	}

	/// <summary>The point of t's plane (its local z = 0) under a screen point, in t's space.</summary>
	public static Vector3 ScreenToLocal (Transform t, Vector2 screen) {
		Ray ray = ScreenRay(t.gameObject, screen);
		Vector3 normal = t.rotation * new Vector3(0f, 0f, 1f);
		float along = Vector3.Dot(ray.direction, normal);
		float distance = along == 0f ? 0f : Vector3.Dot(t.position - ray.origin, normal) / along;
		return t.InverseTransformPoint(ray.origin + ray.direction * distance);
	}

	/// <summary>A click on go: it gets selected (OnSelect), then receives OnPress(true), OnPress(false) and OnClick,
	/// each sent to every component of the object. An inactive object, or one whose colliders are all off, cannot be hit;
	/// returns whether it was.</summary>
	public static bool Tap (GameObject go) {
		if (go == null || !go.activeInHierarchy || go.GetComponents<Collider>() is var colliders && colliders.Length > 0 && System.Array.TrueForAll(colliders, c => !c.enabled)) return false;
		Select(go);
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

	/// <summary>The value at a screen point: how far along the bar's widget (the background, else the foreground, else
	/// the bar's own) the point lies, in the fill direction.</summary>
	protected float ScreenToValue (Vector2 screen) {
		UIWidget w = backgroundWidget ?? foregroundWidget ?? GetComponent<UIWidget>();
		if (w == null) return mValue;
		Vector3 p = UICamera.ScreenToLocal(w.transform, screen);
		Vector3[] c = w.localCorners;
		float x = (p.x - c[0].x) / (c[2].x - c[0].x), y = (p.y - c[0].y) / (c[2].y - c[0].y);
		switch (fillDirection) {
		case FillDirection.RightToLeft: return 1f - x;
		case FillDirection.BottomToTop: return y;
		case FillDirection.TopToBottom: return 1f - y;
		default: return x;
		}
	}
}

/// <summary>A press or drag on the slider (its collider) puts the value under the touch; the release ends the drag.</summary>
public class UISlider : UIProgressBar {
	void OnPress (bool isPressed) {
		if (!enabled) return;
		value = ScreenToValue(UICamera.lastTouchPosition);
		if (!isPressed && onDragFinished != null) onDragFinished();
	}

	void OnDrag (Vector2 delta) {
		if (enabled) value = ScreenToValue(UICamera.lastTouchPosition);
	}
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

// Stand-in for NGUI's panels and scrolling: UIPanel (alpha, depth, clip region), UIDrawCall's clipping modes,
// UIScrollView (content bounds, moving and restricting the content), SpringPanel, UIGrid, UIWrapContent,
// UICenterOnChild and UIDragScrollView. Nothing is drawn; positions, offsets and sizes are worked out as set.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour {
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect {
	float mAlpha = 1f;
	public int depth = 0;
	public int sortingOrder = 0;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// <summary>Clip rect in local space: x, y centre, z width, w height.</summary>
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipOffset = Vector2.zero;
	public Vector2 clipSoftness = new Vector2(4f, 4f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>The visible rect in local space: the clip region moved by the clip offset, or the screen.</summary>
	public Vector4 finalClipRegion {
		get {
			if (clipping == UIDrawCall.Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize () {
		Vector4 cr = finalClipRegion;
		return new Vector2(cr.z, cr.w);
	}

	public override Vector3[] localCorners {
		get {
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override void SetRect (float x, float y, float width, float height) {
		baseClipRegion = new Vector4(x + width * 0.5f - clipOffset.x, y + height * 0.5f - clipOffset.y, width, height);
	}

	/// <summary>Nothing is drawn, so there are no draw calls to rebuild.</summary>
	public void Refresh () { }
	public void SetDirty () { }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour {
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public float momentumAmount = 35f;
	/// <summary>False until the content bounds are measured; cleared to measure them again.</summary>
	public bool calculatedBounds = false;
	UIProgressBar mHorizontal, mVertical;
	Vector3 mMin, mMax;
	UIPanel mPanel;
	bool mIgnoreCallbacks, mPressed, mDragged;
	Vector3 mLastPos;
	EventDelegate mOnScrollBar;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public bool isDragging { get { return mPressed && mDragged; } }
	public UIProgressBar horizontalScrollBar { get { return mHorizontal; } set { mHorizontal = Hook(mHorizontal, value); } }
	public UIProgressBar verticalScrollBar { get { return mVertical; } set { mVertical = Hook(mVertical, value); } }
	bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// A scroll bar moves the content when its value changes.
	UIProgressBar Hook (UIProgressBar old, UIProgressBar bar) {
		if (mOnScrollBar == null) mOnScrollBar = new EventDelegate(OnScrollBar);
		if (old != null) old.onChange.Remove(mOnScrollBar);
		if (bar != null) bar.onChange.Add(mOnScrollBar);
		return bar;
	}

	/// <summary>Lower and upper corner of the box around the widgets under this object, in this object's space.</summary>
	void GetBounds (out Vector3 min, out Vector3 max) {
		if (!calculatedBounds) {
			calculatedBounds = true;
			bool first = true;
			mMin = mMax = Vector3.zero;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(false)) {
				foreach (Vector3 c in w.localCorners) {
					Vector3 p = transform.InverseTransformPoint(NGUIMath.TransformPoint(w.transform, c));
					mMin = first ? p : new Vector3(Mathf.Min(mMin.x, p.x), Mathf.Min(mMin.y, p.y), Mathf.Min(mMin.z, p.z));
					mMax = first ? p : new Vector3(Mathf.Max(mMax.x, p.x), Mathf.Max(mMax.y, p.y), Mathf.Max(mMax.z, p.z));
					first = false;
				}
			}
		}
		min = mMin;
		max = mMax;
	}

	public void InvalidateBounds () { calculatedBounds = false; }

	/// <summary>Moves the content; the clip offset moves the other way so the visible area stays put.</summary>
	public void MoveRelative (Vector3 relative) {
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
		UpdateScrollbars(false);
	}

	/// <summary>Lines the content up with the view at contentPivot (top-left by default).</summary>
	public void ResetPosition () {
		InvalidateBounds();
		MoveRelative(AlignOffset(true));
	}

	/// <summary>Brings content that has left the view back inside it; returns whether anything had to move.</summary>
	public bool RestrictWithinBounds (bool instant) {
		Vector3 offset = AlignOffset(false);
		if (offset.magnitude < 0.3f) return false;
		if (instant || dragEffect != DragEffect.MomentumAndSpring) MoveRelative(offset);
		else SpringPanel.Begin(panel.gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	// Content smaller than the view (or any content when align is set) is put at contentPivot;
	// larger content is only pulled in so that it covers the view.
	Vector3 AlignOffset (bool align) {
		Vector3 min, max;
		GetBounds(out min, out max);
		Vector3[] c = panel != null ? panel.localCorners : new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
		Vector2 pv = UIWidget.PivotOffset(contentPivot);
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = AxisOffset(c[0].x, c[2].x, min.x, max.x, pv.x, align);
		if (canMoveVertically) offset.y = AxisOffset(c[0].y, c[2].y, min.y, max.y, pv.y, align);
		return offset;
	}

	static float AxisOffset (float viewMin, float viewMax, float min, float max, float pivot, bool align) {
		if (align || max - min < viewMax - viewMin) return NGUIMath.Lerp(viewMin, viewMax, pivot) - NGUIMath.Lerp(min, max, pivot);
		if (min > viewMin) return viewMin - min;
		if (max < viewMax) return viewMax - max;
		return 0f;
	}

	/// <summary>Scroll amount along each axis, 0 at the left/top end of the content and 1 at the other.</summary>
	Vector2 dragAmount {
		get {
			Vector3 min, max;
			GetBounds(out min, out max);
			Vector3[] c = panel.localCorners;
			float sx = (max.x - min.x) - (c[2].x - c[0].x), sy = (max.y - min.y) - (c[2].y - c[0].y);
			return new Vector2(sx > 0f ? (c[0].x - min.x) / sx : 0f, sy > 0f ? (max.y - c[2].y) / sy : 0f);
		}
	}

	void SetDragAmount (float x, float y) {
		Vector3 min, max;
		GetBounds(out min, out max);
		Vector3[] c = panel.localCorners;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = c[0].x - NGUIMath.Lerp(min.x, max.x - (c[2].x - c[0].x), x);
		if (canMoveVertically) offset.y = c[2].y - NGUIMath.Lerp(max.y, min.y + (c[2].y - c[0].y), y);
		mIgnoreCallbacks = true;
		MoveRelative(offset);
		mIgnoreCallbacks = false;
	}

	/// <summary>Measures the content's bounds anew (with or without scroll bars) and puts the scroll bars at its current
	/// scroll amount.</summary>
	public void UpdateScrollbars () { UpdateScrollbars(true); }

	public void UpdateScrollbars (bool recalculateBounds) {
		if (recalculateBounds) InvalidateBounds();
		if (mHorizontal == null && mVertical == null) return;
		Vector2 amount = dragAmount;
		bool ignore = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		if (mHorizontal != null) mHorizontal.value = amount.x;
		if (mVertical != null) mVertical.value = amount.y;
		mIgnoreCallbacks = ignore;
	}

	/// <summary>Measures the content anew and moves it to where the scroll bars point.</summary>
	public void UpdatePosition () {
		if (mHorizontal == null && mVertical == null) return;
		InvalidateBounds();
		Vector2 amount = dragAmount;
		SetDragAmount(mHorizontal != null ? mHorizontal.value : amount.x, mVertical != null ? mVertical.value : amount.y);
	}

	void OnScrollBar () {
		if (!mIgnoreCallbacks) UpdatePosition();
	}

	/// <summary>A touch on the content (UIDragScrollView) begins or ends; at its end, content dragged out of the view
	/// springs back (or jumps back, without a drag effect).</summary>
	public void Press (bool pressed) {
		mPressed = pressed;
		mDragged = false;
		if (pressed) {
			DisableSpring();
			mLastPos = DragPoint();
		} else if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) {
			RestrictWithinBounds(dragEffect == DragEffect.None);
		}
	}

	/// <summary>The touch moved: the content follows it along the directions it can move.</summary>
	public void Drag () {
		if (!mPressed) return;
		mDragged = true;
		Vector3 pos = DragPoint(), offset = pos - mLastPos;
		mLastPos = pos;
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		MoveRelative(offset);
	}

	// The touch on the plane that the content moves in (its parent's).
	Vector3 DragPoint () {
		Transform plane = transform.parent;
		return plane != null ? UICamera.ScreenToLocal(plane, UICamera.lastTouchPosition) : (Vector3)UICamera.lastTouchPosition;
	}

	public void DisableSpring () {
		foreach (SpringPanel sp in GetComponents<SpringPanel>()) sp.enabled = false;
	}
}

/// <summary>Eases a panel's position to a target, shifting its clip offset the other way.</summary>
public class SpringPanel : MonoBehaviour {
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update () {
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
		bool done = (after - target).magnitude < 0.1f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
		if (done) {
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = null;
		foreach (SpringPanel s in go.GetComponents<SpringPanel>()) if (s.GetType() == typeof(SpringPanel)) sp = s;
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.Spring(pos, strength);
		return sp;
	}

	protected void Spring (Vector3 pos, float strength) {
		target = pos;
		this.strength = strength;
		onFinished = null;
		enabled = true;
	}
}

/// <summary>Lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line (0: one line).</summary>
public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	void Start () { Reposition(); }

	public BetterList<Transform> GetChildList () {
		BetterList<Transform> list = new BetterList<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	public Transform GetChild (int index) {
		BetterList<Transform> list = GetChildList();
		return index >= 0 && index < list.size ? list[index] : null;
	}

	public void AddChild (Transform trans) {
		if (trans == null) return;
		trans.SetParent(transform);
		Reposition();
	}

	public void Reposition () {
		BetterList<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list) {
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		// The block of cells is shifted so that its pivot point sits at this object's origin.
		if (arrangement == Arrangement.Vertical) { int tmp = maxX; maxX = maxY; maxY = tmp; }
		Vector2 po = UIWidget.PivotOffset(pivot);
		float dx = NGUIMath.Lerp(0f, maxX * cellWidth, po.x), dy = NGUIMath.Lerp(-maxY * cellHeight, 0f, po.y);
		foreach (Transform t in list) t.localPosition = new Vector3(t.localPosition.x - dx, t.localPosition.y - dy, t.localPosition.z);
	}
}

/// <summary>Endless list: children sit itemSize apart and those that scroll out of view move to the other end.</summary>
public class UIWrapContent : MonoBehaviour {
	public int itemSize = 100;
	public bool initSort = true;
	List<Transform> mChildren = new List<Transform>();

	void Start () {
		if (initSort) SortBasedOnScrollMovement();
		WrapContent();
	}

	bool horizontal {
		get {
			UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			return sv == null || sv.movement == UIScrollView.Movement.Horizontal;
		}
	}

	/// <summary>Orders the children by their place along the scroll direction and lays them out again.</summary>
	public void SortBasedOnScrollMovement () {
		bool h = horizontal;
		mChildren.Clear();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) mChildren.Add(t);
		if (h) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; ++i) {
			Transform t = mChildren[i];
			t.localPosition = h ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}

	public void WrapContent () {
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || mChildren.Count == 0) return;
		Vector3[] c = panel.localCorners;
		Vector3 center = transform.InverseTransformPoint(NGUIMath.TransformPoint(panel.transform, (c[0] + c[2]) * 0.5f));
		float extents = itemSize * mChildren.Count * 0.5f;
		bool h = horizontal;
		foreach (Transform t in mChildren) {
			Vector3 pos = t.localPosition;
			float distance = h ? pos.x - center.x : pos.y - center.y;
			if (distance < -extents) distance = 2f * extents;
			else if (distance > extents) distance = -2f * extents;
			else continue;
			if (h) pos.x += distance; else pos.y += distance;
			t.localPosition = pos;
		}
	}
}

/// <summary>Springs the scroll view so that the child nearest the panel's centre (or a given one) is centred.</summary>
public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable () { Recenter(); }

	public void Recenter () {
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Vector3 center = PanelCenter(panel);
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).magnitude;
			if (d < min) { min = d; closest = t; }
		}
		CenterOn(panel, closest);
	}

	public void CenterOn (Transform target) {
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel != null) CenterOn(panel, target);
	}

	static Vector3 PanelCenter (UIPanel panel) {
		Vector3[] c = panel.localCorners;
		return NGUIMath.TransformPoint(panel.transform, (c[0] + c[2]) * 0.5f);
	}

	void CenterOn (UIPanel panel, Transform target) {
		mCenteredObject = target != null ? target.gameObject : null;
		if (target != null) {
			Transform pt = panel.transform;
			Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(PanelCenter(panel));
			UIScrollView sv = panel.GetComponent<UIScrollView>();
			if (sv != null && sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			if (sv != null && sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
			offset.z = 0f;
			SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
		}
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

/// <summary>Touches dragged on this object scroll the given scroll view (else the one above it).</summary>
public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;

	UIScrollView target { get { return scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject); } }

	void OnPress (bool pressed) {
		if (enabled && target != null) target.Press(pressed);
	}

	void OnDrag (Vector2 delta) {
		if (enabled && target != null) target.Drag();
	}
}

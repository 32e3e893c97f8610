// Stand-in for NGUI's core helpers: EventDelegate (a target's method called by name, or a delegate),
// NGUITools (children, widgets, destroying, looking up parents) and BetterList.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate () { }
	public EventDelegate (Callback call) { mCallback = call; }
	public EventDelegate (MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	/// <summary>Runs the delegate, or the target's parameterless method of that name (any access level).</summary>
	public bool Execute () {
		if (mCallback != null) {
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) {
				m.Invoke(mTarget, null);
				return true;
			}
		}
		Debug.LogWarning("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
		return false;
	}

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute (List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}

	public static EventDelegate Add (List<EventDelegate> list, Callback callback) {
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add (List<EventDelegate> list, EventDelegate ev) {
		if (ev != null) list.Add(ev);
	}

	public static EventDelegate Set (List<EventDelegate> list, Callback callback) {
		list.Clear();
		return Add(list, callback);
	}

	public static void Set (List<EventDelegate> list, EventDelegate del) {
		list.Clear();
		Add(list, del);
	}
}

/// <summary>NGUI's list; size is its count.</summary>
public class BetterList<T> : List<T> {
	public int size { get { return Count; } }
}

public static class NGUITools {
	/// <summary>Instantiates the prefab under the parent with a unit local transform.</summary>
	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Adds a child object holding a new widget drawn above every widget under go.</summary>
	public static T AddWidget<T> (GameObject go) where T : UIWidget {
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
		GameObject child = new GameObject(typeof(T).Name);
		child.transform.SetParent(go.transform, false);
		child.layer = go.layer;
		T widget = child.AddComponent<T>();
		widget.depth = depth + 1;
		return widget;
	}

	/// <summary>Destroys the object; a GameObject leaves its parent at once, so layouts no longer count it.</summary>
	public static void Destroy (UnityEngine.Object obj) {
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.SetParent(null);
		UnityEngine.Object.Destroy(obj);
	}

	public static T FindInParents<T> (GameObject go) where T : Component {
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T> (Transform trans) where T : Component {
		for (Transform t = trans; t != null; t = t.parent) {
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

/// <summary>Interpolation, rounding and local-to-world points for the NGUI stand-ins.</summary>
public static class NGUIMath {
	public static float Lerp (float from, float to, float factor) {
		return from + (to - from) * Mathf.Clamp01(factor);
	}

	public static Vector3 Lerp (Vector3 from, Vector3 to, float factor) {
		return from + (to - from) * Mathf.Clamp01(factor);
	}

	public static float Round (float value) {
		return (float)System.Math.Round(value);
	}

	/// <summary>A point of t's local space in world space.</summary>
	public static Vector3 TransformPoint (Transform t, Vector3 p) {
		for (; t != null; t = t.parent) p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
		return p;
	}
}

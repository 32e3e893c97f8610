// Stands in for Unity's Object: the base of every engine object, with Unity's null rules (a destroyed object equals null),
// Instantiate (copies a whole object tree), Destroy (at the end of the frame) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string m_name = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] static int nextId;
		[NonSerialized] readonly int id = ++nextId;

		public string name {
			get { return this is Component c ? (c.m_go is not null ? c.m_go.m_name : m_name) : m_name; }
			set { if (this is Component c && c.m_go is not null) c.m_go.m_name = value; else m_name = value; }
		}

		public int GetInstanceID() { return id; }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		/// <summary>
		/// Two different destroyed objects are equal here. Unity compares two non-null references
		/// by instance ID, so it finds them unequal, though in both each still equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Instantiate: the copy of a GameObject (or of a component's GameObject) is a new tree in the scene.
		public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, (position, rotation)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, (position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, (position, rotation)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, (position, rotation)); }

		static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at) {
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_go;
			if (src == null) {
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Serial.CopyFields(original, copy, new Dictionary<object, object>());
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject go;
			Loop.hold++;
			try {
				go = CopyTree(src, map);
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) Serial.CopyFields(c, (Component)pair.Value, map);
				go.m_name = src.m_name + "(Clone)";
				var t = go.transform;
				if (parent != null) t.SetParent(parent, worldStays);
				if (at != null) { t.position = at.Value.pos; t.rotation = at.Value.rot; }
			} finally { Loop.hold--; }
			Loop.Awaken(go);
			return original is GameObject ? go : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map) {
			var go = new GameObject(src.m_name);
			map[src] = go;
			go.m_active = src.m_active;
			go.layer = src.layer;
			go.tag = src.tag;
			var s = src.transform; var t = go.transform;
			map[s] = t;
			t.m_pos = s.m_pos; t.m_rot = s.m_rot; t.m_scale = s.m_scale;
			foreach (var c in src.m_components) {
				if (c is Transform || c.destroyed) continue;
				var copy = go.AddComponent(c.GetType(), false);
				if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
				map[c] = copy;
			}
			foreach (var child in s.m_children.ToArray()) {
				if (child.m_go.asset) continue;
				var cc = CopyTree(child.m_go, map);
				cc.transform.SetParent(t, false);
			}
			return go;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (!Alive(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			Loop.QueueDestroy(obj, t);
		}
		/// <summary>
		/// There is no asset check here: Unity refuses to destroy an asset with DestroyImmediate
		/// unless allowDestroyingAssets is passed, and this stub has no overload taking it.
		/// </summary>
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) Loop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.m_go;
			if (go == null) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.keep = true;
		}
	}
}

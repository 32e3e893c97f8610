// Stands in for Unity's GameObject and Component: objects with their components, activation, lookups and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_active = true;
		[NonSerialized] internal bool inScene;
		[NonSerialized] internal bool keep;
		[NonSerialized] internal bool asset;  // the blank of a prefab field (Serial.Fill), which copies of its owner leave out
		[NonSerialized] Transform m_transform;
		public int layer;
		/// <summary>
		/// Any string can be stored as a tag in this stub, while Unity throws a UnityException when
		/// a tag that is not defined in the tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			m_name = name;
			m_transform = new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			inScene = !Loop.template;
			if (inScene) Loop.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (m_transform.m_parent is null || m_transform.m_parent.m_go.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy) Loop.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponent(type, true); }
		internal Component AddComponent(Type type, bool required) {
			if (required)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			m_components.Add(c);
			if (c is MonoBehaviour b && inScene) Loop.behaviours.Add(b);
			if (activeInHierarchy && inScene) Loop.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (var c in m_components) if (Alive(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type) {
			foreach (var c in m_components) if (Alive(c) && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); Collect(this, l, true, false); return l.ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, l, includeInactive, true); return l.ToArray(); }

		static void Collect<T>(GameObject go, List<T> into, bool includeInactive, bool deep) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.m_components) if (Alive(c) && c is T t) into.Add(t);
			if (deep) foreach (var child in go.m_transform.m_children) Collect(child.m_go, into, includeInactive, true);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool got = false;
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour b && Alive(b) && Loop.Send(b, methodName, value)) got = true;
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// This stub ignores the options argument and sends every level with DontRequireReceiver,
		/// so it never logs a missing receiver; Unity logs an error under RequireReceiver when no
		/// component in the tree receives the message.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!activeInHierarchy) return;
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (var child in m_transform.m_children.ToArray()) child.m_go.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		// GameObject.Find: an active object in the scene by name, or by path ("a/b", "/root/b").
		public static GameObject Find(string name) {
			var parts = name.Trim('/').Split('/');
			foreach (var go in Loop.objects.ToArray()) {
				if (!Alive(go) || !go.activeInHierarchy || go.m_name != parts[parts.Length - 1]) continue;
				var t = go.m_transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--) { t = t.m_parent; if (t == null || t.m_go.m_name != parts[i]) break; }
				if (i < 0 && (!name.StartsWith("/") || t.m_parent is null)) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that no live active object carries gives null in this stub whether or not it is
		/// defined, unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (var go in Loop.objects) if (Alive(go) && go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;
		[NonSerialized] internal bool awoken, onEnabled;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go?.transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
	}
}

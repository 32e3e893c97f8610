// Stands in for Unity's player loop: the objects of the scene, the messages (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, ...) called by name through reflection as Unity does, coroutines, Invoke and the end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Loop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static int hold;       // > 0: objects are being built or copied; their messages wait
		internal static bool template;  // true: new objects are templates (prefabs), outside the scene
		static float fixedTime;

		internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at; }

		// Messages: a method of the component's class or a base class, public or private, found by name.
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static MethodInfo Method(Type type, string name, bool withArg) {
			var key = (type, name, withArg);
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1 || m.IsGenericMethodDefinition) continue;
					if (found == null || n == (withArg ? 1 : 0)) found = m;
				}
			return methods[key] = found;
		}

		internal static bool Send(MonoBehaviour b, string name, object arg) {
			var m = Method(b.GetType(), name, arg != null);
			if (m == null) return false;
			try {
				var r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(b, e, name);
			} catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		// Awake and OnEnable for the components of an object that became active (or was created active), children too.
		internal static void Awaken(GameObject go) {
			if (hold > 0 || !go.inScene) return;
			foreach (var c in go.m_components.ToArray()) {
				if (!go.activeInHierarchy) return;
				Awaken(c);
			}
			foreach (var t in go.transform.m_children.ToArray())
				if (t.m_go.activeInHierarchy) Awaken(t.m_go);
		}
		internal static void Awaken(Component c) {
			if (hold > 0 || !Object.Alive(c)) return;
			if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour b) Send(b, "Awake", null); }
			if (!c.onEnabled && Object.Alive(c) && c.m_go.activeInHierarchy && (!(c is Behaviour be) || be.m_enabled)) {
				c.onEnabled = true;
				if (c is MonoBehaviour b) Send(b, "OnEnable", null);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive) {
			if (hold > 0 || !go.inScene) return;
			if (nowActive) { Awaken(go); return; }
			foreach (var c in go.m_components.ToArray()) Disable(c, true);
			foreach (var t in go.transform.m_children.ToArray())
				if (t.m_go.m_active) ActiveChanged(t.m_go, false);
		}
		internal static void EnabledChanged(Behaviour b) {
			if (hold > 0) return;
			if (b.m_enabled) Awaken(b); else Disable(b, false);
		}
		static void Disable(Component c, bool deactivated) {
			if (c.onEnabled) { c.onEnabled = false; if (c is MonoBehaviour b) Send(b, "OnDisable", null); }
			if (deactivated && c is MonoBehaviour mb) StopCoroutines(mb, x => true);
		}

		// An object set under one outside the scene (a template) leaves the scene with its children: a template's part.
		internal static void Leave(GameObject go) {
			go.inScene = false;
			RemoveRef(objects, go);
			foreach (var c in go.m_components) if (c is MonoBehaviour b) RemoveRef(behaviours, b);
			foreach (var t in go.transform.m_children) if (t.m_go.inScene) Leave(t.m_go);
		}

		// Destroy: queued to the end of the frame (or later with a delay).
		internal static void QueueDestroy(Object obj, float delay) { destroys.Add((obj, delay > 0 ? Time.time + delay : float.MinValue)); }
		internal static void DestroyNow(Object obj) {
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go) {
				foreach (var t in go.transform.m_children.ToArray()) DestroyNow(t.m_go);
				foreach (var c in go.m_components.ToArray()) DestroyNow(c);
				if (go.transform.m_parent is not null) RemoveRef(go.transform.m_parent.m_children, go.transform);
				go.destroyed = true;
				RemoveRef(objects, go);
			} else if (obj is Component c) {
				if (c.m_go.inScene) {
					Disable(c, true);
					if (c.awoken && c is MonoBehaviour b) Send(b, "OnDestroy", null);
				}
				c.destroyed = true;
				if (!(c is Transform)) RemoveRef(c.m_go.m_components, c);
				if (c is MonoBehaviour mb) { RemoveRef(behaviours, mb); invokes.RemoveAll(i => i.owner == (object)mb); }
			} else obj.destroyed = true;
		}

		// By reference: a destroyed object equals null and every other destroyed object.
		internal static void RemoveRef<T>(List<T> list, T item) where T : class {
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		// Coroutines: run at once to the first yield, then resumed each frame when what they wait for is done.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method) {
			if (routine == null) return null;
			if (!owner.m_go.inScene || !owner.m_go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (var c in coroutines) if (c.owner == (object)owner && which(c)) c.done = true;
		}
		static void Step(Coroutine co) {
			while (!co.done) {
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				var y = e.Current;
				if (y is IEnumerator nested) {
					co.stack.Push(nested);
					// A yield instruction (a download) is first asked in the next frame, as Unity does.
					if (!(nested is CustomYieldInstruction)) continue;
				}
				co.wait = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
		}
		// As Unity resumes them after Update: those that yielded null first, then WaitForSeconds, then a download (WWW), then
		// another coroutine.
		static void RunCoroutines(bool endOfFrame) {
			var order = coroutines.ToArray();
			Array.Sort(order, (a, b) => Phase(a).CompareTo(Phase(b)) * coroutines.Count + coroutines.IndexOf(a) - coroutines.IndexOf(b));
			foreach (var co in order) {
				if (co.done || endOfFrame != co.wait is WaitForEndOfFrame) continue;
				if (!endOfFrame && co.frame >= Time.frameCount) continue;
				var w = co.wait;
				if (w is WaitForSeconds && Time.time < co.resumeAt) continue;
				if (w is Coroutine c && !c.done) continue;
				if (w is AsyncOperation a && !a.isDone) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
		static int Phase(Coroutine co) {
			return co.wait is WaitForSeconds ? 1 : co.wait is AsyncOperation || co.stack.Count > 0 && co.stack.Peek() is CustomYieldInstruction ? 2 : co.wait is Coroutine ? 3 : 0;
		}

		static void Call(string message, Func<MonoBehaviour, bool> when) {
			foreach (var b in behaviours.ToArray())
				if (Object.Alive(b) && b.awoken && b.m_enabled && b.m_go.activeInHierarchy && when(b)) Send(b, message, null);
		}

		// One frame, in Unity's order.
		internal static void Frame(float step) {
			Time.Advance(step);
			Input.BeginFrame();
			Call("Start", b => { if (b.started) return false; b.started = true; return true; });
			for (fixedTime += Time.deltaTime; Time.deltaTime > 0 && fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
				Call("FixedUpdate", b => b.started);
			Call("Update", b => b.started);
			foreach (var i in invokes.ToArray()) {
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				RemoveRef(invokes, i);
				if (Object.Alive(i.owner)) Send(i.owner, i.method, null);
			}
			RunCoroutines(false);
			Animator.Advance();
			Call("LateUpdate", b => b.started);
			RunCoroutines(true);
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
			SceneManagement.SceneManager.EndOfFrame();
		}

		// The app ends: OnApplicationQuit to the active behaviours, then every object goes, kept ones too (OnDestroy).
		internal static void End() {
			Broadcast("OnApplicationQuit", null);
			foreach (var go in objects.ToArray()) if (Object.Alive(go) && go.transform.m_parent is null) DestroyNow(go);
			coroutines.Clear(); invokes.Clear(); destroys.Clear();
			SceneManagement.SceneManager.End();
		}

		internal static void Broadcast(string message, object arg) {
			foreach (var b in behaviours.ToArray()) if (Object.Alive(b) && b.m_go.activeInHierarchy) Send(b, message, arg);
		}
	}
}

// Stands in for Unity's Behaviour and MonoBehaviour (enabled, coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[NonSerialized] internal bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_go is not null && m_go.inScene && m_go.activeInHierarchy) Loop.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_go is not null && m_go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Loop.Method(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Loop.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Loop.StopCoroutines(this, c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Loop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Loop.StopCoroutines(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Loop.StopCoroutines(this, c => true); }

		/// <summary>
		/// A method name that the class lacks is queued anyway and then skipped without a word by
		/// Loop.Send, whereas Unity logs an error saying the method couldn't be called.
		/// </summary>
		public void Invoke(string methodName, float time) { Loop.invokes.Add(new Loop.Invocation { owner = this, method = methodName, at = Time.time + time }); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}

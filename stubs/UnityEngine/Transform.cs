// Stands in for Unity's Transform: the parent/child hierarchy and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
		[NonSerialized] internal Vector3 m_pos = Vector3.zero, m_scale = Vector3.one;
		[NonSerialized] internal Quaternion m_rot = Quaternion.identity;

		internal Transform() { }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.m_parent is not null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, m_parent)) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			bool was = m_go.activeInHierarchy;
			if (m_parent is not null) Loop.RemoveRef(m_parent.m_children, this);
			m_parent = p;
			p?.m_children.Add(this);
			if (p is not null && !p.m_go.inScene && m_go.inScene) Loop.Leave(m_go);
			if (worldPositionStays) { position = pos; rotation = rot; m_scale = p is null ? scale : Divide(scale, p.lossyScale); }
			if (was != m_go.activeInHierarchy) Loop.ActiveChanged(m_go, !was);
		}
		public void DetachChildren() { foreach (var c in m_children.ToArray()) c.SetParent(null, true); }

		public Transform Find(string name) {
			var t = this;
			foreach (var part in name.Split('/')) {
				Transform hit = null;
				foreach (var c in t.m_children) if (c.m_go.m_name == part && Alive(c)) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public bool IsChildOf(Transform p) {
			for (var t = this; t is not null; t = t.m_parent) if (ReferenceEquals(t, p)) return true;
			return false;
		}

		public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
		public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
		public Vector3 localEulerAngles { get { return m_rot.eulerAngles; } set { m_rot = Quaternion.Euler(value); } }
		public Vector3 position {
			get { return m_parent is null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { m_pos = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return m_parent is null ? m_rot : m_parent.rotation * m_rot; }
			set { m_rot = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// The scales are multiplied axis by axis and the parents' rotation is ignored, so under a
		/// rotated, non-uniformly scaled parent this gives other values than Unity, whose
		/// lossyScale takes rotation into account.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent is null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

		internal Vector3 TransformPoint(Vector3 p) {
			var v = m_pos + m_rot * Vector3.Scale(m_scale, p);
			return m_parent is null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			var v = m_parent is null ? p : m_parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(m_rot) * (v - m_pos), m_scale);
		}
		public void Rotate(Vector3 eulers) { m_rot = m_rot * Quaternion.Euler(eulers); }

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}

// Stands in for Unity's physics: no simulation; rays hit box colliders (the game's and NGUI's touch checks).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Only BoxCollider overrides this, so every other collider type never reports a hit here,
		/// while Unity tests each collider against its own shape.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		// The ray in the box's own space against the box (slab test), then back to world distance.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			if (!enabled || !gameObject.activeInHierarchy) return false;
			var t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 },
				hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(da[i]) < 1e-9f) { if (oa[i] < lo[i] || oa[i] > hi[i]) return false; continue; }
				float a = (lo[i] - oa[i]) / da[i], b = (hi[i] - oa[i]) / da[i];
				near = Math.Max(near, Math.Min(a, b)); far = Math.Min(far, Math.Max(a, b));
			}
			if (near > far || far < 0) return false;
			var point = t.TransformPoint(o + d * Math.Max(near, 0));
			float distance = Vector3.Distance(ray.origin, point);
			if (distance > maxDistance) return false;
			hitInfo = new RaycastHit { point = point, distance = distance, collider = this };
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		internal float distance;
		internal Collider collider;
		public Transform transform { get { return collider?.transform; } }
	}

	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public static class Physics
	{
		// The nearest hit among the enabled colliders of the active objects.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			// No layer mask is checked, so objects on the Ignore Raycast layer are hit as well,
			// unlike Unity, which skips that layer by default.
			hitInfo = default(RaycastHit);
			bool any = false;
			var ray = new Ray(origin, direction);
			foreach (var go in Loop.objects.ToArray()) {
				if (!Object.Alive(go) || !go.activeInHierarchy) continue;
				foreach (var c in go.GetComponents<Collider>())
					if (c.Raycast(ray, out var h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}
	}
}

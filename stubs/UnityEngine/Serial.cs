// Stands in for Unity's serializer: the field copy of Instantiate (references inside the copied tree point at the copies)
// and the filling of serialized fields that Unity's scene/prefab loader does for objects created from the host's tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	internal static class Serial
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The stand-ins' own state (this assembly and the plugin stand-ins) is copied whole; game classes copy what Unity
		// serializes: public fields and [SerializeField] ones.
		static bool StandIn(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "Plugins"; }

		static IEnumerable<FieldInfo> SerializedFields(Type type, bool all) {
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Fields)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
					bool standIn = StandIn(f.DeclaringType);
					if (!all && standIn) continue;
					if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (var f in SerializedFields(from.GetType(), true)) {
				if (!StandIn(f.DeclaringType) && !Serializable(f.FieldType)) continue;
				f.SetValue(to, Copy(f.GetValue(from), map, 0));
			}
		}

		static bool Serializable(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType || Plain(t);
		}

		// A [Serializable] plain class that Unity serializes inline.
		static bool Plain(Type t) {
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static object Copy(object v, Dictionary<object, object> map, int depth) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a) {
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(Copy(e, map, depth));
				return n;
			}
			if (v is IDictionary d && v.GetType().IsGenericType) {
				var n = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in d) n[e.Key] = Copy(e.Value, map, depth);
				return n;
			}
			if (Plain(v.GetType()) && depth < 8) {
				var n = Activator.CreateInstance(v.GetType());
				foreach (var f in SerializedFields(v.GetType(), true)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}

		// Fill: null GameObject/component fields get a blank child object named after the field (with a component of the
		// field's type; outside the scene for a prefab's field), assets a blank one (an NGUI atlas or font a blank template,
		// no child), strings "", arrays and lists empty, [Serializable] classes a new instance. A field of a game component's
		// type that the owner's object or one above it holds points at that one, as a scene's objects point at their managers.
		internal static void Fill(GameObject go) {
			var children = go.transform.m_children.ToArray();
			foreach (var c in go.m_components.ToArray()) Fill(c, c.m_go, new List<Type>());
			foreach (var t in children) Fill(t.m_go);
		}

		// Blank art (textures, sprites, clips) for the empty art fields of the components of a tree from a bundle, whose
		// art is missing here.
		internal static void Art(GameObject go) {
			foreach (var c in go.GetComponentsInChildren<Component>(true))
				foreach (var f in SerializedFields(c.GetType(), true)) {
					if (f.GetValue(c) != null) continue;
					var t = f.FieldType;
					if (t == typeof(Texture) || t == typeof(Texture2D)) f.SetValue(c, new Texture2D(2, 2) { m_name = f.Name });
					else if (t == typeof(Sprite)) f.SetValue(c, Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero));
					else if (t == typeof(AudioClip)) f.SetValue(c, new AudioClip { m_name = f.Name });
				}
		}

		// A field for a prefab that the code copies, as its name says (m_Prefab, m_PagePrefab, m_PrefabCell,
		// MyItemIconPrefabObject; not a component of a class named so, a loader or a parent): its blank stands for the asset
		// Unity points it at, a template outside the scene (beside its owner, so that the host's table completes it), which
		// copies of the owner leave out.
		static bool ForPrefab(FieldInfo f) {
			return Regex.IsMatch(f.Name, "^m_Prefab|Prefab(Object)?$|_prefab$") && !f.FieldType.Name.EndsWith("Prefab");
		}

		// NGUI's atlases and fonts are components of prefab assets, which no scene object holds as a child.
		static bool Asset(Type t) { return t.Name == "UIAtlas" || t.Name == "UIFont"; }

		static Component Above(GameObject go, Type type) {
			for (var t = go.transform; t is not null; t = t.m_parent)
				if (t.m_go.GetComponent(type) is Component c) return c;
			return null;
		}

		static void Fill(object target, GameObject owner, List<Type> path) {
			if (path.Count > 6 || path.Contains(target.GetType())) return;
			path.Add(target.GetType());
			foreach (var f in SerializedFields(target.GetType(), false)) {
				var t = f.FieldType;
				if (f.GetValue(target) != null) continue;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (typeof(Component).IsAssignableFrom(t) && !StandIn(t) && Above(owner, t) is Component up && up != target) v = up;
				else if (Asset(t)) v = Resources.Blank(t, f.Name);
				else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform)) {
					var go = new GameObject(f.Name);
					if (ForPrefab(f)) { go.asset = true; Loop.Leave(go); }
					go.transform.SetParent(owner.transform, false);
					if (t != typeof(GameObject)) { var c = go.AddComponent(t); Fill(c, go, path); v = c; } else v = go;
				} else if (t == typeof(Transform)) {
					var go = new GameObject(f.Name);
					go.transform.SetParent(owner.transform, false);
					v = go.transform;
				} else if (typeof(Object).IsAssignableFrom(t) && StandIn(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) {
					var o = (Object)Activator.CreateInstance(t);
					o.m_name = f.Name;
					v = o;
				} else if (Plain(t)) {
					v = Activator.CreateInstance(t);
					Fill(v, owner, path);
				}
				if (v != null) f.SetValue(target, v);
			}
			path.RemoveAt(path.Count - 1);
		}
	}
}

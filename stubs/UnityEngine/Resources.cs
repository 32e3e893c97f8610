// Stands in for Unity's assets: Resources (prefabs from the host's table, TextAssets from the game's Resources folders,
// blank placeholders for the art that isn't here), TextAsset, AssetBundle (keeps the bytes the server sent) and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[NonSerialized] internal byte[] m_bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly List<string> folders = new List<string>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) {
			var prefab = Prefab(path);
			if (prefab != null) {
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			if (type == typeof(TextAsset) || type == typeof(Object)) {
				var text = Text(path);
				if (text != null || type == typeof(TextAsset)) return text;
			}
			var blank = Blank(type, Path.GetFileName(path));
			if (blank is GameObject || blank is Component) built[path] = blank as GameObject ?? ((Component)blank).gameObject;
			return blank;
		}
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		static GameObject Prefab(string path) {
			if (built.TryGetValue(path, out var go) && Object.Alive(go)) return go;
			if (!prefabs.TryGetValue(path, out var build)) return null;
			return built[path] = Template(build);
		}

		// The host's prefab for a bundle: the longest key registered that begins the bundle's path (the url's, without its
		// extension) below one of its folders: "Prologue/PrList" for that bundle, "Story/Chr/chr" for a family of bundles;
		// its art is blank.
		internal static GameObject BundlePrefab(string path) {
			path = Path.ChangeExtension(path.TrimStart('/'), null);
			string best = null;
			for (int i = 0; ; i = path.IndexOf('/', i) + 1) {
				foreach (var key in prefabs.Keys)
					if (string.CompareOrdinal(path, i, key, 0, key.Length) == 0 && (best == null || key.Length > best.Length)) best = key;
				if (path.IndexOf('/', i) < 0) break;
			}
			var go = best == null ? null : Prefab(best);
			if (go != null) Serial.Art(go);
			return go;
		}

		// Builds a prefab: objects outside the scene, messages held, serialized fields filled.
		internal static GameObject Template(Func<GameObject> build) {
			bool was = Loop.template;
			Loop.template = true;
			Loop.hold++;
			try {
				var go = build();
				Serial.Fill(go);
				return go;
			} finally { Loop.hold--; Loop.template = was; }
		}

		static TextAsset Text(string path) {
			foreach (var folder in folders)
				foreach (var ext in textExtensions) {
					var file = Path.Combine(folder, path + ext);
					if (File.Exists(file)) return new TextAsset { m_name = Path.GetFileName(path), m_bytes = File.ReadAllBytes(file) };
				}
			return null;
		}

		// A blank asset of the asked type, named after it: a template object for prefabs and components, an empty
		// instance for art. A missing TextAsset is null, as in Unity.
		internal static Object Blank(Type type, string name) {
			if (type == typeof(TextAsset)) return null;
			if (type.IsAssignableFrom(typeof(GameObject))) return Template(() => new GameObject(name));
			if (typeof(Component).IsAssignableFrom(type)) return Template(() => new GameObject(name, type)).GetComponent(type);
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.m_name = name;
			return o;
		}
	}

	// A bundle keeps the server's bytes; its objects are the host's prefab for the bundle (Resources.BundlePrefab), the
	// rest of the art in it is blank, named after the asset asked for.
	public class AssetBundle : Object
	{
		[NonSerialized] internal byte[] data;
		[NonSerialized] internal string path = "";
		public Object mainAsset { get { return LoadAsset(m_name, typeof(GameObject)); } }
		public Object LoadAsset(string name, Type type) {
			if (type == typeof(TextAsset)) return new TextAsset { m_name = name, m_bytes = data ?? new byte[0] };
			var prefab = Resources.BundlePrefab(path);
			if (prefab != null && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			if (prefab != null && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			return Resources.Blank(type, name);
		}
		public Object[] LoadAllAssets() { return new[] { mainAsset }; }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
	}
}

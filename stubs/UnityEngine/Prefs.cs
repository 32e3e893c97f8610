// Stands in for Unity's PlayerPrefs: typed values kept in a file under Application.persistentDataPath, written by Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		internal static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File)) {
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}
		internal static void Reset() { values = null; }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Unity also writes the prefs when the application quits, but nothing here reaches the
		/// file without a call to Save.
		/// </summary>
		public static void Save() {
			var sb = new StringBuilder();
			foreach (var kv in Values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t')
					.Append(Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			System.IO.File.WriteAllText(File, sb.ToString());
		}
	}
}

using System;
using System.Collections.Generic;
using LitJson;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// The helpers that the Create overloads, the containers and Connecter call besides those of
	/// JsonExtensions.cs: reading replies and writing request lists.
	/// </summary>
	public static partial class JsonExtensions
	{
		/// <summary>
		/// The value under key, for the Create overloads' cast to their field's type; a key the reply
		/// leaves out gives that type's default (0, false, null), so it does not throw there.
		/// </summary>
		public static JsonValue GetValueOrDefault(this JsonData jsonData, string key)
		{
			JsonData value;
			jsonData.TryGetValue(key, out value);
			return new JsonValue(value);
		}

		public static bool TryGetValue(this JsonData jsonData, string key, out JsonData value)
		{
			if (jsonData == null || !jsonData.IsObject || !jsonData.ContainsKey(key)) {
				value = null;
				return false;
			}
			value = jsonData[key];
			return true;
		}

		/// <summary>
		/// The argument is either a dummy (null) that picks the typed Create(JsonData, T) overload,
		/// or a filler (JsonData data, T result) => { ... } that sets the fields of a new T.
		/// Like the typed overloads, anything but a JSON object gives null.
		/// </summary>
		public static T Create<T>(this JsonData jsonData, object dummyOrFiller = null) where T : class, new()
		{
			var filler = dummyOrFiller as Action<JsonData, T>;
			if (filler == null) {
				var create = typeof(JsonExtensions).GetMethod("Create", new Type[] { typeof(JsonData), typeof(T) });
				return (T)create.Invoke(null, new object[] { jsonData, null });
			}
			if (jsonData == null || !jsonData.IsObject) { return null; }
			var result = new T();
			filler(jsonData, result);
			return result;
		}

		public static int CreateInt(this JsonData jsonData, string key)
		{
			return (int)jsonData.GetValueOrDefault(key);
		}

		/// <summary>
		/// Each element of the array under key goes through parse; an absent key gives null.
		/// </summary>
		public static List<T> CreateList<T>(this JsonData jsonData, string key, Func<JsonData, T> parse)
		{
			JsonData array;
			if (!jsonData.TryGetValue(key, out array) || array == null) { return null; }
			var list = new List<T>();
			for (int i = 0; i < array.Count; i++) {
				list.Add(parse(array[i]));
			}
			return list;
		}

		/// <summary>
		/// Each item goes to the array as it is, so it must be a value JsonData can hold (int,
		/// long, double, bool, string).
		/// </summary>
		public static JsonData ToJsonData<T>(this IEnumerable<T> list)
		{
			return list.ToJsonData(null);
		}

		/// <summary>
		/// A null text is written as defaultValue instead of the literal null.
		/// </summary>
		public static string ToJson(this string item, string defaultValue)
		{
			return ToJson(item ?? defaultValue);
		}
	}

	/// <summary>
	/// A value read by GetValueOrDefault: cast to int, long, bool or string; absent, the type's default.
	/// </summary>
	public struct JsonValue
	{
		readonly JsonData value;
		public JsonValue(JsonData value) { this.value = value; }
		public static explicit operator int(JsonValue v) { return v.value == null ? 0 : (int)v.value; }
		public static explicit operator long(JsonValue v) { return v.value == null ? 0 : (long)v.value; }
		public static explicit operator bool(JsonValue v) { return v.value != null && (bool)v.value; }
		public static explicit operator string(JsonValue v) { return v.value == null ? null : (string)v.value; }
	}
}

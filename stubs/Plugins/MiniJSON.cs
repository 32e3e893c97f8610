// Stand-in for MiniJSON: Json.Deserialize parses with System.Text.Json into Dictionary<string, object>,
// List<object>, string, long, double, bool and null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		/// <summary>The parsed value, or null when the text is not valid JSON.</summary>
		public static object Deserialize (string json) {
			if (json == null) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert (JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}

/*
 * Holds the fields of a first authentication reply and converts them to and from JSON. ToString
 * writes the five properties under snake_case keys. The two Parse overloads turn text into a
 * JsonData tree and hand it to JsonExtensions.Create to fill a new instance.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// [LordeNo]認証応答.
	/// </summary>
	public class FirstAuthResponse
	{
		/// <summary>
		/// セッション情報.
		/// </summary>
		public string SessionId { get; set; }
		public string Shared { get; set; }
		/// <summary>
		/// サーバー情報状態.
		/// </summary>
		public int ServerState { get; set; }
		/// <summary>
		/// サーバー情報要約(url).
		/// </summary>
		public string Summary { get; set; }
		public string KingUrl { get; set; }
		
		/// <summary>
		/// JSONフォーマットに変換.
		/// </summary>
		public override string ToString()
		{
			string[] _params = {
				"\"session_id\":" + JsonExtensions.ToJson(this.SessionId),
				"\"shared\":" + JsonExtensions.ToJson(this.Shared),
				"\"server_state\":" + JsonExtensions.ToJson(this.ServerState),
				"\"summary\":" + JsonExtensions.ToJson(this.Summary),
				"\"king_url\":" + JsonExtensions.ToJson(this.KingUrl),
			};
			// Keys come out in a fixed order, joined by commas, so the result is a single JSON
			// object on one line.
			return "{" + string.Join(",", _params) + "}";
		}
		/// <summary>
		/// JSONをパース.
		/// </summary>
		/// <param name="json">パースするJSON.</param>
		public static FirstAuthResponse Parse(string json)
		{
			JsonData jsonData = JsonMapper.ToObject(json);
			return FirstAuthResponse.Parse(jsonData);
		}
		/// <summary>
		/// jsonDataをパース.
		/// </summary>
		/// <param name="jsonData">パースするJSONData.</param>
		public static FirstAuthResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (FirstAuthResponse)null);
		}
	}
}

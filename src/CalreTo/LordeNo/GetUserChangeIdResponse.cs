using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetUserChangeIdResponse
	{
		public GetUserChangeIdResponse ()
		{

		}

		/// <summary>
		/// レスポンスコード.
		/// </summary>
		public int Rescode { get; set; }

		/// <summary>
		/// 引き継ぎID.
		/// </summary>
		public string ChangeId { get; set; }

		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString ()
		{
			var kvs = new[] {
				"\"rescode\":" + this.Rescode.ToJson(),
				"\"change_id\":" + this.ChangeId.ToJson()
			};
			
			return "{" + String.Join(",", kvs) + "}";
		}

		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">Json.</param>
		public static GetUserChangeIdResponse Parse(string json)
		{
			return Parse( JsonMapper.ToObject(json) );
		}
		
		/// <summary>
		/// Parse the specified jsonData.
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		public static GetUserChangeIdResponse Parse(JsonData jsonData)
		{
			// Create fills the properties from the parsed JSON; Rescode and ChangeId must line up
			// with the response keys.
			return jsonData.Create<GetUserChangeIdResponse>(null);
		}

	}
}

/*
 * Result of the client version check: rescode plus the string Storeurl. Parse builds it from JSON
 * through JsonExtensions.Create, and ToString writes both back under rescode and storeurl.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class CheckClientVersionResponse
	{
		public int Rescode { get; set; }
		public string Storeurl { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"storeurl\":" + JsonExtensions.ToJson(Storeurl)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static CheckClientVersionResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CheckClientVersionResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (CheckClientVersionResponse)null);
		}
	}
}

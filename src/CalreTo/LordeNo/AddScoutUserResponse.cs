/*
 * Holds just a result code, read by Parse through JsonMapper and JsonExtensions.Create and written
 * back by ToString under the key rescode.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class AddScoutUserResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static AddScoutUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddScoutUserResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (AddScoutUserResponse)null);
		}
	}
}

/*
 * Holds a result code and the UserName string, turned into a two-key JSON object and read back
 * through Parse.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SetUserNameResponse
	{
		public int Rescode { get; set; }
		public string UserName { get; set; }

		public override string ToString()
		{
			// UserName is inserted as JsonExtensions.ToJson returns it; no escaping is added here.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"user_name\":" + JsonExtensions.ToJson(UserName)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static SetUserNameResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetUserNameResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (SetUserNameResponse)null);
		}
	}
}

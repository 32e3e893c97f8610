/*
 * Maps a user change reply, a result code and a long account id, to and from JSON; both Parse
 * overloads end in JsonExtensions.Create.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class DoUserChangeResponse
	{
		public int Rescode { get; set; }
		public long AccountId { get; set; }

		public override string ToString()
		{
			// Keys come out as rescode then account_id, joined by one comma.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"account_id\":" + JsonExtensions.ToJson(AccountId)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static DoUserChangeResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static DoUserChangeResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (DoUserChangeResponse)null);
		}
	}
}

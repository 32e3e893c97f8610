/*
 * Holds the rescode of the UpdateRaidResult reply; Parse turns text into JsonData with JsonMapper
 * and hands it to JsonExtensions.Create, and ToString writes rescode back as JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class UpdateRaidResultResponse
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

		public static UpdateRaidResultResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateRaidResultResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (UpdateRaidResultResponse)null);
		}
	}
}

/*
 * Carries four integers, a result code, Count, MaxCount and NeedCount, and converts them to a flat
 * JSON object or builds them from JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class GetQuestSkipItemResponse
	{
		public int Rescode { get; set; }
		public int Count { get; set; }
		public int MaxCount { get; set; }
		public int NeedCount { get; set; }

		public override string ToString()
		{
			// Keys are written in declaration order, rescode, count, max_count, need_count, each
			// value passing through JsonExtensions.ToJson.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"count\":" + JsonExtensions.ToJson(Count),
				"\"max_count\":" + JsonExtensions.ToJson(MaxCount),
				"\"need_count\":" + JsonExtensions.ToJson(NeedCount)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetQuestSkipItemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetQuestSkipItemResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetQuestSkipItemResponse)null);
		}
	}
}

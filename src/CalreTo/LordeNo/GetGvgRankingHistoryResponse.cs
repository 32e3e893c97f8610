/*
 * Maps a gvg ranking history reply, one list of month history entries, between JSON and objects;
 * Parse reads raw text or JsonData.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetGvgRankingHistoryResponse
	{
		public List<GvgMonthRankingHistoryContainer> History { get; set; }

		public override string ToString()
		{
			// A null History throws inside Select, and an empty one writes [].
			string[] fields = new string[]
			{
				"\"history\":[" + string.Join(",", History.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetGvgRankingHistoryResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGvgRankingHistoryResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetGvgRankingHistoryResponse)null);
		}
	}
}

/*
 * Maps a gvg month ranking reply between JSON and objects. It holds a result code, the self
 * ranking entries, the user and clan ranking lists, and three year and month pairs. ToString
 * writes every field under a fixed key, and Parse builds the object from text or JsonData.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetGvgMonthRankingResponse
	{
		public int Rescode { get; set; }
		public List<GvgMonthRankingSelfContainer> RankingSelf { get; set; }
		public List<GvgMonthRankingContainer> RankingListUser { get; set; }
		public List<GvgMonthRankingClanContainer> RankingListClan { get; set; }
		/// <summary>
		/// Year/Monh, NextYear/NextMonh and PrevYear/PrevMonh form three pairs, and each value is
		/// written under its own key as a plain int.
		/// </summary>
		public int Year { get; set; }
		public int Monh { get; set; }
		public int NextYear { get; set; }
		public int NextMonh { get; set; }
		public int PrevYear { get; set; }
		public int PrevMonh { get; set; }

		public override string ToString()
		{
			// All three ranking lists must be non-null, or Select throws and no text is returned.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"ranking_self\":[" + string.Join(",", RankingSelf.Select(i => i.ToJson()).ToArray()) + "]",
				"\"ranking_list_user\":[" + string.Join(",", RankingListUser.Select(i => i.ToJson()).ToArray()) + "]",
				"\"ranking_list_clan\":[" + string.Join(",", RankingListClan.Select(i => i.ToJson()).ToArray()) + "]",
				"\"year\":" + JsonExtensions.ToJson(Year),
				"\"monh\":" + JsonExtensions.ToJson(Monh),
				"\"next_year\":" + JsonExtensions.ToJson(NextYear),
				"\"next_monh\":" + JsonExtensions.ToJson(NextMonh),
				"\"prev_year\":" + JsonExtensions.ToJson(PrevYear),
				"\"prev_monh\":" + JsonExtensions.ToJson(PrevMonh)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetGvgMonthRankingResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGvgMonthRankingResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetGvgMonthRankingResponse)null);
		}
	}
}

/*
 * Result of a cleared Gvg quest: result codes, status, rest time, Ap and MaxAp, map and schedule
 * lists, and the point and bonus values. Parse reads JSON text into a LitJson tree and builds the
 * object through JsonExtensions.Create, and ToString writes every property back as one JSON
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class ClearGvgQuestResponse
	{
		public int Rescode { get; set; }
		public int GvgRescode { get; set; }
		public int GvgStatus { get; set; }
		/// <summary>
		/// GvgRestTime is the only long field; the rest are int values or container lists.
		/// </summary>
		public long GvgRestTime { get; set; }
		public int Ap { get; set; }
		public int MaxAp { get; set; }
		public List<GvgMapContainer> GvgMapList { get; set; }
		public List<GvgScheduleContainer> GvgScheduleList { get; set; }
		public int BoostSp { get; set; }
		public int PointBase { get; set; }
		public int TimeBonus { get; set; }
		public int ComboBonus { get; set; }
		public int Action { get; set; }
		public int IsBring { get; set; }
		public int GvgPoint { get; set; }
		public int BringPoint { get; set; }

		public override string ToString()
		{
			// Keys follow property order in snake_case. ToString needs GvgMapList and
			// GvgScheduleList set, since Select runs on each, and writes them as JSON arrays.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"gvg_rescode\":" + JsonExtensions.ToJson(GvgRescode),
				"\"gvg_status\":" + JsonExtensions.ToJson(GvgStatus),
				"\"gvg_rest_time\":" + JsonExtensions.ToJson(GvgRestTime),
				"\"ap\":" + JsonExtensions.ToJson(Ap),
				"\"max_ap\":" + JsonExtensions.ToJson(MaxAp),
				"\"gvg_map_list\":[" + string.Join(",", GvgMapList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"gvg_schedule_list\":[" + string.Join(",", GvgScheduleList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"boost_sp\":" + JsonExtensions.ToJson(BoostSp),
				"\"point_base\":" + JsonExtensions.ToJson(PointBase),
				"\"time_bonus\":" + JsonExtensions.ToJson(TimeBonus),
				"\"combo_bonus\":" + JsonExtensions.ToJson(ComboBonus),
				"\"action\":" + JsonExtensions.ToJson(Action),
				"\"is_bring\":" + JsonExtensions.ToJson(IsBring),
				"\"gvg_point\":" + JsonExtensions.ToJson(GvgPoint),
				"\"bring_point\":" + JsonExtensions.ToJson(BringPoint)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static ClearGvgQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static ClearGvgQuestResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (ClearGvgQuestResponse)null);
		}
	}
}

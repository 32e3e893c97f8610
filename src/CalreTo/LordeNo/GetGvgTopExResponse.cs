/*
 * Maps the gvg top reply between JSON and objects. Its scalar state covers position, status, rest
 * time, ap and its max, boost and combo counts, and week, alongside map, schedule, state and skill
 * lists and two attack ap lists. ToString writes all fifteen fields in declaration order, and
 * Parse builds the object from text or a JsonData tree.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetGvgTopExResponse
	{
		public int Rescode { get; set; }
		public int Position { get; set; }
		public int GvgStatus { get; set; }
		public long GvgRestTime { get; set; }
		public int Ap { get; set; }
		public int MaxAp { get; set; }
		public List<GvgMapContainer> GvgMapList { get; set; }
		public List<GvgScheduleContainer> GvgScheduleList { get; set; }
		public int BoostSp { get; set; }
		public int ComboCount { get; set; }
		/// <summary>
		/// AttackApStr and AttackAp are plain string and int lists; like the container items, their
		/// elements go through a ToJson extension.
		/// </summary>
		public List<string> AttackApStr { get; set; }
		public List<int> AttackAp { get; set; }
		public int Week { get; set; }
		public List<GvgStateInfoContainer> GvgStateInfo { get; set; }
		public List<GvgSkillInfoContainer> GvgSkillInfo { get; set; }

		public override string ToString()
		{
			// All six lists must be non-null here, or Select throws and nothing is returned;
			// scalars and lists are interleaved in declaration order.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"position\":" + JsonExtensions.ToJson(Position),
				"\"gvg_status\":" + JsonExtensions.ToJson(GvgStatus),
				"\"gvg_rest_time\":" + JsonExtensions.ToJson(GvgRestTime),
				"\"ap\":" + JsonExtensions.ToJson(Ap),
				"\"max_ap\":" + JsonExtensions.ToJson(MaxAp),
				"\"gvg_map_list\":[" + string.Join(",", GvgMapList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"gvg_schedule_list\":[" + string.Join(",", GvgScheduleList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"boost_sp\":" + JsonExtensions.ToJson(BoostSp),
				"\"combo_count\":" + JsonExtensions.ToJson(ComboCount),
				"\"attack_ap_str\":[" + string.Join(",", AttackApStr.Select(i => i.ToJson()).ToArray()) + "]",
				"\"attack_ap\":[" + string.Join(",", AttackAp.Select(i => i.ToJson()).ToArray()) + "]",
				"\"week\":" + JsonExtensions.ToJson(Week),
				"\"gvg_state_info\":[" + string.Join(",", GvgStateInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"gvg_skill_info\":[" + string.Join(",", GvgSkillInfo.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetGvgTopExResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGvgTopExResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetGvgTopExResponse)null);
		}
	}
}

/*
 * Groups a result code, a kill count, rank numbers, quest cost and time values and several lists,
 * namely bosses, user base, current and next rewards and raid info, into one object that ToString
 * renders as JSON and Parse builds from JSON.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetRaidTopResponse
	{
		public int Rescode { get; set; }
		public int KillCount { get; set; }
		public List<RaidBossContainer> BossList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }
		/// <summary>
		/// GetReward and NextReward share PresentContainer, so both arrays use the same element
		/// ToJson.
		/// </summary>
		public List<PresentContainer> GetReward { get; set; }
		public List<PresentContainer> NextReward { get; set; }
		public int QuestCost { get; set; }
		public int QuestCostSp { get; set; }
		public int QuestTime { get; set; }
		public int QuestTimeSp { get; set; }
		public int EnableHelp { get; set; }
		public List<RaidInfoContainer> RaidInfo { get; set; }
		public int TotalRank { get; set; }
		public int MaxRank { get; set; }
		public int ClanRank { get; set; }

		public override string ToString()
		{
			// Fifteen keys are joined in the order listed; each of the five lists is bracketed
			// separately, so a null BossList, UserBase, GetReward, NextReward or RaidInfo makes
			// the whole call throw.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"kill_count\":" + JsonExtensions.ToJson(KillCount),
				"\"boss_list\":[" + string.Join(",", BossList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"get_reward\":[" + string.Join(",", GetReward.Select(i => i.ToJson()).ToArray()) + "]",
				"\"next_reward\":[" + string.Join(",", NextReward.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_cost\":" + JsonExtensions.ToJson(QuestCost),
				"\"quest_cost_sp\":" + JsonExtensions.ToJson(QuestCostSp),
				"\"quest_time\":" + JsonExtensions.ToJson(QuestTime),
				"\"quest_time_sp\":" + JsonExtensions.ToJson(QuestTimeSp),
				"\"enable_help\":" + JsonExtensions.ToJson(EnableHelp),
				"\"raid_info\":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"total_rank\":" + JsonExtensions.ToJson(TotalRank),
				"\"max_rank\":" + JsonExtensions.ToJson(MaxRank),
				"\"clan_rank\":" + JsonExtensions.ToJson(ClanRank)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetRaidTopResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Delegates to JsonExtensions.Create with a typed null so the call resolves for this
		/// class.
		/// </summary>
		public static GetRaidTopResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetRaidTopResponse)null);
		}
	}
}

/*
 * Gathers two result codes, quest records, map and formation XML, card, enemy, boss and
 * help-member card lists, deck values, clan equipment, card boosts, GetMoney and GetOrb values,
 * user base and a collaboration type; ToString emits all sixteen keys and Parse builds the object
 * from JSON.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class StartMusouQuestResponse
	{
		public int Rescode { get; set; }
		public int MusouRescode { get; set; }
		public List<DbResQuest> Quest { get; set; }
		public string MapXml { get; set; }
		public string FormationXml { get; set; }
		public List<UserBattleCardContainer> QuestCardList { get; set; }
		/// <summary>
		/// QuestDeckList is a list of longs rendered with long.ToString, not an element ToJson,
		/// giving bare numbers like [7,8].
		/// </summary>
		public List<long> QuestDeckList { get; set; }
		public List<ClanEquipBattleContainer> ClanEquipList { get; set; }
		public List<EnemyContainer> QuestEnemyList { get; set; }
		public List<BossContainer> QuestBossList { get; set; }
		/// <summary>
		/// GetMoney and GetOrb are plain ints written as scalars, not arrays.
		/// </summary>
		public int GetMoney { get; set; }
		public int GetOrb { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }
		public int CollaborationType { get; set; }
		public List<HelpMemberBattleCardContainer> HelpMemberCardList { get; set; }
		public List<UserCardBoostContainer> QuestCardBoost { get; set; }

		public override string ToString()
		{
			// Keys are written in property order; nine of them are arrays, and any null list among
			// them throws in Select.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"musou_rescode\":" + JsonExtensions.ToJson(MusouRescode),
				"\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]",
				"\"map_xml\":" + JsonExtensions.ToJson(MapXml),
				"\"formation_xml\":" + JsonExtensions.ToJson(FormationXml),
				"\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => i.ToString()).ToArray()) + "]",
				"\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"get_money\":" + JsonExtensions.ToJson(GetMoney),
				"\"get_orb\":" + JsonExtensions.ToJson(GetOrb),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"collaboration_type\":" + JsonExtensions.ToJson(CollaborationType),
				"\"help_member_card_list\":[" + string.Join(",", HelpMemberCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_card_boost\":[" + string.Join(",", QuestCardBoost.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		/// <summary>
		/// Malformed text fails inside JsonMapper.ToObject before any field is set.
		/// </summary>
		public static StartMusouQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Returns the JsonExtensions.Create result; the null argument only makes the call resolve
		/// for this class.
		/// </summary>
		public static StartMusouQuestResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (StartMusouQuestResponse)null);
		}
	}
}

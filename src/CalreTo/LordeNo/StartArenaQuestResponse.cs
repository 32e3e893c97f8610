/*
 * Bundles two result codes, quest records, map and formation XML strings, player, clan-member and
 * enemy card lists, long deck values, clan equipment for both sides, bosses, user base, a chat id
 * and battle messages; ToString writes all sixteen keys as JSON and Parse rebuilds the object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class StartArenaQuestResponse
	{
		public int Rescode { get; set; }
		public int GvgRescode { get; set; }
		public List<DbResQuest> Quest { get; set; }
		public string MapXml { get; set; }
		public string FormationXml { get; set; }
		public List<UserBattleCardContainer> QuestCardList { get; set; }
		public List<ClanMemberBattleCardContainer> ClanMemberCardList { get; set; }
		/// <summary>
		/// QuestDeckList holds plain longs, which have no element ToJson here, so it is written
		/// differently from the other lists.
		/// </summary>
		public List<long> QuestDeckList { get; set; }
		/// <summary>
		/// ClanEquipList and EnemyClanEquipList share ClanEquipBattleContainer, so both arrays use
		/// the same element format.
		/// </summary>
		public List<ClanEquipBattleContainer> ClanEquipList { get; set; }
		public List<ClanEquipBattleContainer> EnemyClanEquipList { get; set; }
		public List<EnemyContainer> QuestEnemyList { get; set; }
		public List<BossContainer> QuestBossList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }
		public long ChatId { get; set; }
		public List<BattleMessageContainer> BattleMessage { get; set; }
		public int CollaborationType { get; set; }

		public override string ToString()
		{
			// Deck entries use long.ToString, giving bare numbers such as [101,102] instead of
			// going through JsonExtensions.ToJson; every other list uses each element's ToJson.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"gvg_rescode\":" + JsonExtensions.ToJson(GvgRescode),
				"\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]",
				"\"map_xml\":" + JsonExtensions.ToJson(MapXml),
				"\"formation_xml\":" + JsonExtensions.ToJson(FormationXml),
				"\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"clan_member_card_list\":[" + string.Join(",", ClanMemberCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => i.ToString()).ToArray()) + "]",
				"\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"enemy_clan_equip_list\":[" + string.Join(",", EnemyClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"chat_id\":" + JsonExtensions.ToJson(ChatId),
				"\"battle_message\":[" + string.Join(",", BattleMessage.Select(i => i.ToJson()).ToArray()) + "]",
				"\"collaboration_type\":" + JsonExtensions.ToJson(CollaborationType)
			};
			// All ten lists must be non-null; a null in any, QuestDeckList included, throws before
			// the braces are added.
			return "{" + string.Join(",", fields) + "}";
		}

		public static StartArenaQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static StartArenaQuestResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (StartArenaQuestResponse)null);
		}
	}
}

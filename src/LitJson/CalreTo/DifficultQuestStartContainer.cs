/*
 * Data needed to start a difficult quest: the quest rows, map and formation as XML strings, player
 * and partner battle data, enemy and boss lists, and rewards. Parse serializes the JsonData to
 * text and reads that text back with JsonMapper.
 */
namespace LitJson.CalreTo {
	public class DifficultQuestStartContainer {
		
		public int rescode;
		public DbResQuest[] quest;
		public string map_xml;
		public string formation_xml;
		public UserBaseContainer[] user_base;
		public UserBattleCardContainer[] quest_card_list;
		public long[] quest_deck_list;
		public ClanEquipBattleContainer[] clan_equip_list;
		/// <summary>
		/// The partner_ fields mirror user_base, quest_card_list, quest_deck_list and
		/// clan_equip_list one for one.
		/// </summary>
		public UserBaseContainer[] partner_user_base;
		public UserBattleCardContainer[] partner_quest_card_list;
		public long[] partner_quest_deck_list;
		public ClanEquipBattleContainer[] partner_clan_equip_list;
		public EnemyContainer[] quest_enemy_list;
		public BossContainer[] quest_boss_list;
		/// <summary>
		/// The get_ values are plain integer amounts, while item, badge, card and story drops come
		/// as separate arrays below.
		/// </summary>
		public int get_exp;
		public int get_money;
		public int get_orb;
		public int get_ap;
		public int get_juel;
		public int get_ticket;
		public UserItemContainer[] quest_item_list;
		public UserBadgeContainer[] quest_badge_list;
		public MasterCardContainer[] quest_get_card_list;
		public StoryEvent2DropContainer[] quest_story_drop_list;
		public int collaboration_type;
		
		public static DifficultQuestStartContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultQuestStartContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

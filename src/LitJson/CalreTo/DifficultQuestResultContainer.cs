/*
 * Result of a difficult quest: rescode, level-up lists for the user, cards and decks, the money
 * and orb time bonus, a novel flag with its id, and user base, card and deck arrays. Parse maps a
 * JsonData tree by round-tripping it through JSON text.
 */
namespace LitJson.CalreTo {
	public class DifficultQuestResultContainer {
		
		public int rescode;
		public QuestLvUpUserContainer[] lv_up_user;
		public QuestLvUpCardContainer[] lv_up_card_list;
		public long[] lv_up_deck_list;
		public int timebonus_money;
		public int timebonus_orb;
		public bool novel;
		public string novel_id;
		public UserBaseContainer[] user_base;
		public UserDetailCardContainer[] user_card_list;
		public UserDeckContainer[] user_deck_list;
		
		public static DifficultQuestResultContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultQuestResultContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

/*
 * Data model for the response to starting a GvG quest, holding result codes, quest data, map and
 * formation XML, card, deck, equipment, enemy and boss lists, user base, chat id, battle messages,
 * GvG state and adjustment data. ToString writes the object back out as a JSON object in a fixed
 * key order using snake_case keys. The two Parse overloads read it in: the string form builds a
 * LitJson JsonData tree with JsonMapper.ToObject and passes it to the JsonData form, which maps it
 * through the Create extension. The properties carry no logic, so callers fill them directly.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class StartGvgQuestResponse
	{
		/// <summary>
		/// [xsd:int] Rescode
		/// </summary>
		public int Rescode { get; set; }

		/// <summary>
		/// [xsd:int] GvgRescode
		/// </summary>
		public int GvgRescode { get; set; }

		/// <summary>
		/// [xsd:DbResQuest] クエストマスタ
		/// </summary>
		public List<DbResQuest> Quest { get; set; }

		/// <summary>
		/// [xsd:string] マップXml
		/// </summary>
		public string MapXml { get; set; }

		/// <summary>
		/// [xsd:string] フォーメーションXml
		/// </summary>
		public string FormationXml { get; set; }

		/// <summary>
		/// [xsd:UserBattleCardContainer] クエスト使用ユーザーカードリスト
		/// </summary>
		public List<UserBattleCardContainer> QuestCardList { get; set; }

		/// <summary>
		/// [xsd:ClanMemberBattleCardContainer] クエスト使用クランメンバーカードリスト
		/// </summary>
		public List<ClanMemberBattleCardContainer> ClanMemberCardList { get; set; }

		/// <summary>
		/// [xsd:long] デッキリスト
		/// </summary>
		public List<long> QuestDeckList { get; set; }

		/// <summary>
		/// [xsd:ClanEquipBattleContainer] クラン装備カードリスト
		/// </summary>
		public List<ClanEquipBattleContainer> ClanEquipList { get; set; }

		/// <summary>
		/// [xsd:ClanEquipBattleContainer] 敵クラン装備カードリスト
		/// </summary>
		public List<ClanEquipBattleContainer> EnemyClanEquipList { get; set; }

		/// <summary>
		/// [xsd:EnemyContainer] クエスト使用エネミーリスト
		/// </summary>
		public List<EnemyContainer> QuestEnemyList { get; set; }

		/// <summary>
		/// [xsd:BossContainer] クエスト使用ボスリスト
		/// </summary>
		public List<BossContainer> QuestBossList { get; set; }

		/// <summary>
		/// [xsd:UserBaseContainer] ユーザーベースリスト
		/// </summary>
		public List<UserBaseContainer> UserBase { get; set; }

		/// <summary>
		/// [xsd:long] チャットID
		/// </summary>
		public long ChatId { get; set; }

		/// <summary>
		/// [xsd:BattleMessageContainer] バトルメッセージリスト
		/// </summary>
		public List<BattleMessageContainer> BattleMessage { get; set; }

		/// <summary>
		/// [xsd:GvgStateInfoContainer] Gvgバトル状態情報リスト
		/// </summary>
		public List<GvgStateInfoContainer> GvgStateInfo { get; set; }

		/// <summary>
		/// [xsd:GvgAdjustParamContainer] Gvgバランス調整パラメータ情報
		/// </summary>
		public List<GvgAdjustParamContainer> GvgAdjustParam { get; set; }

		/// <summary>
		/// [xsd:int] コラボレーション用
		/// </summary>
		public int CollaborationType { get; set; }

		/// <summary>
		/// Builds JSON by hand, one "key":value fragment per property, rather than through a
		/// generic serializer. Every list property must be non-null before calling, because each is
		/// enumerated with Select; an empty list becomes [].
		/// </summary>
		public override string ToString()
		{
			// For list properties, each element's own ToJson output is joined with commas inside
			// brackets, so two quest entries give "quest":[a,b].
			string[] retStrObj = {
				 "\"rescode\":" + Rescode.ToJson()
				,"\"gvg_rescode\":" + GvgRescode.ToJson()
				,"\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"map_xml\":" + MapXml.ToJson()
				,"\"formation_xml\":" + FormationXml.ToJson()
				,"\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"clan_member_card_list\":[" + string.Join(",", ClanMemberCardList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => i.ToString().ToJson()).ToArray()) + "]"
				,"\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"enemy_clan_equip_list\":[" + string.Join(",", EnemyClanEquipList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"chat_id\":" + ChatId.ToString().ToJson()
				,"\"battle_message\":[" + string.Join(",", BattleMessage.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"gvg_state_info\":[" + string.Join(",", GvgStateInfo.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"gvg_adjust_param\":[" + string.Join(",", GvgAdjustParam.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"collaboration_type\":" + CollaborationType.ToJson()
			};

			// The fragments are joined with commas inside braces, so the key order follows the
			// array above.
			return "{" + string.Join(",", retStrObj) + "}";
		}

		/// <summary>
		/// Both overloads end in the same JsonData path, so the mapping stays identical whichever
		/// input the caller has.
		/// </summary>
		public static StartGvgQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}
			
		public static StartGvgQuestResponse Parse(JsonData jsonData)
		{
			// Property values come from the Create extension's mapping of the JSON tree onto a new
			// instance.
			return jsonData.Create<StartGvgQuestResponse>();
		}
	}
}

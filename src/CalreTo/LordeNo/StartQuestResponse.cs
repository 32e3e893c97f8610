using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// Server reply to starting a normal quest, built from JSON by Parse.
	/// </summary>
	public class StartQuestResponse
	{
		/// <summary>
		/// [xsd:int] Rescode
		/// </summary>
		public int Rescode { get; set; }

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
		/// [xsd:long] デッキリスト
		/// </summary>
		public List<long> QuestDeckList { get; set; }

		/// <summary>
		/// [xsd:ClanEquipBattleContainer] クラン装備カードリスト
		/// </summary>
		public List<ClanEquipBattleContainer> ClanEquipList { get; set; }

		/// <summary>
		/// [xsd:EnemyContainer] クエスト使用エネミーリスト
		/// </summary>
		public List<EnemyContainer> QuestEnemyList { get; set; }

		/// <summary>
		/// [xsd:BossContainer] クエスト使用ボスリスト
		/// </summary>
		public List<BossContainer> QuestBossList { get; set; }

		/// <summary>
		/// [xsd:int] クリアで付与される経験値
		/// </summary>
		public int GetExp { get; set; }

		/// <summary>
		/// [xsd:int] クリアで付与されるマニー
		/// </summary>
		public int GetMoney { get; set; }

		/// <summary>
		/// [xsd:int] クリアで付与される指輪
		/// </summary>
		public int GetOrb { get; set; }

		/// <summary>
		/// [xsd:int] クリアで付与されるAP
		/// </summary>
		public int GetAp { get; set; }

		/// <summary>
		/// [xsd:int] クリアで付与されるジュエル
		/// </summary>
		public int GetJuel { get; set; }

		/// <summary>
		/// [xsd:int] クリアで付与されるチケット
		/// </summary>
		public int GetTicket { get; set; }

		/// <summary>
		/// [xsd:UserItemContainer] クリアで付与されるアイテムリスト
		/// </summary>
		public List<UserItemContainer> QuestItemList { get; set; }

		/// <summary>
		/// [xsd:UserBadgeContainer] クリアで付与されるバッジリスト
		/// </summary>
		public List<UserBadgeContainer> QuestBadgeList { get; set; }

		/// <summary>
		/// [xsd:MasterCardContainer] クリアで付与されるカードリスト
		/// </summary>
		public List<MasterCardContainer> QuestGetCardList { get; set; }

		/// <summary>
		/// [xsd:StoryEvent2DropContainer] ストーリー限定ドロップ
		/// </summary>
		public List<StoryEvent2DropContainer> QuestStoryDropList { get; set; }

		/// <summary>
		/// [xsd:UserBaseContainer] ユーザーベースリスト
		/// </summary>
		public List<UserBaseContainer> UserBase { get; set; }

		/// <summary>
		/// [xsd:int] コラボレーション用
		/// </summary>
		public int CollaborationType { get; set; }

		public override string ToString()
		{
			// Every list is read without a null check, so ToString throws if any list was absent
			// from the reply.
			string[] retStrObj = {
				 "\"rescode\":" + Rescode.ToJson()
				,"\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"map_xml\":" + MapXml.ToJson()
				,"\"formation_xml\":" + FormationXml.ToJson()
				,"\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => i.ToString().ToJson()).ToArray()) + "]"
				,"\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"get_exp\":" + GetExp.ToJson()
				,"\"get_money\":" + GetMoney.ToJson()
				,"\"get_orb\":" + GetOrb.ToJson()
				,"\"get_ap\":" + GetAp.ToJson()
				,"\"get_juel\":" + GetJuel.ToJson()
				,"\"get_ticket\":" + GetTicket.ToJson()
				,"\"quest_item_list\":[" + string.Join(",", QuestItemList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_badge_list\":[" + string.Join(",", QuestBadgeList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_get_card_list\":[" + string.Join(",", QuestGetCardList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"quest_story_drop_list\":[" + string.Join(",", QuestStoryDropList.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
				,"\"collaboration_type\":" + CollaborationType.ToJson()
			};

			// The parts are joined in this fixed order, so adding a field means adding it to this
			// array as well.
			return "{" + string.Join(",", retStrObj) + "}";
		}

		/// <summary>
		/// Turns the raw text into JsonData and hands it to the JsonData overload.
		/// </summary>
		public static StartQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}
			
		public static StartQuestResponse Parse(JsonData jsonData)
		{
			// Filling the fields is done entirely by the Create extension.
			return jsonData.Create<StartQuestResponse>();
		}
	}
}

/*
 * Holds the server's reply to starting a raid quest and converts it to and from JSON. ToString
 * builds the JSON text by hand. Each property is written under a snake_case key in a fixed order:
 * scalars go through ToJson, and lists become bracketed, comma-joined arrays of their elements'
 * JSON. Parse accepts either raw text or an already parsed LitJson JsonData tree, and the text
 * overload funnels into the tree overload.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class StartRaidQuestResponse
    {
        public int Rescode { get; set; }

        public int RaidRescode { get; set; }

        public List<LitJson.CalreTo.DbResQuest> Quest { get; set; }

        public string MapXml { get; set; }

        public string FormationXml { get; set; }

        public List<LitJson.CalreTo.UserBattleCardContainer> QuestCardList { get; set; }

        /// <summary>
        /// Deck ids are longs, and each is turned into its decimal text before ToJson, unlike the
        /// int fields, which call ToJson directly.
        /// </summary>
        public List<long> QuestDeckList { get; set; }

        public List<LitJson.CalreTo.ClanEquipBattleContainer> ClanEquipList { get; set; }

        public List<LitJson.CalreTo.EnemyContainer> QuestEnemyList { get; set; }

        public List<LitJson.CalreTo.BossContainer> QuestBossList { get; set; }

        public int GetExp { get; set; }

        public int GetMoney { get; set; }

        public int GetOrb { get; set; }

        public int GetAp { get; set; }

        public int GetJuel { get; set; }

        public int GetTicket { get; set; }

        public List<LitJson.CalreTo.UserItemContainer> QuestItemList { get; set; }

        public List<LitJson.CalreTo.UserBadgeContainer> QuestBadgeList { get; set; }

        public List<LitJson.CalreTo.MasterCardContainer> QuestGetCardList { get; set; }

        public List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }

        public List<LitJson.CalreTo.UserCardBoostContainer> QuestCardBoost { get; set; }

        public int Damage { get; set; }

        public int CollaborationType { get; set; }

        public override string ToString()
        {
            // Each entry is one complete key:value pair with no trailing comma, so entries can be
            // added or reordered freely. Every list property is enumerated with Select, so all of
            // them must be non-null before ToString is called, or LINQ throws
            // ArgumentNullException.
            var json = new string[] {
     "\"rescode\":" + Rescode.ToJson() ,
     "\"raid_rescode\":" + RaidRescode.ToJson() ,
     "\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"map_xml\":" + MapXml.ToJson() ,
     "\"formation_xml\":" + FormationXml.ToJson() ,
     "\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => i.ToString().ToJson()).ToArray() ) + "]" ,
     "\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"get_exp\":" + GetExp.ToJson() ,
     "\"get_money\":" + GetMoney.ToJson() ,
     "\"get_orb\":" + GetOrb.ToJson() ,
     "\"get_ap\":" + GetAp.ToJson() ,
     "\"get_juel\":" + GetJuel.ToJson() ,
     "\"get_ticket\":" + GetTicket.ToJson() ,
     "\"quest_item_list\":[" + string.Join(",", QuestItemList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"quest_badge_list\":[" + string.Join(",", QuestBadgeList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"quest_get_card_list\":[" + string.Join(",", QuestGetCardList.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"quest_card_boost\":[" + string.Join(",", QuestCardBoost.Select(i => i.ToJson()).ToArray() ) + "]" ,
     "\"damage\":" + Damage.ToJson() ,
     "\"collaboration_type\":" + CollaborationType.ToJson()
};
            // An empty list yields an empty array, because string.Join over no items returns an
            // empty string; for example, an empty Quest gives "quest":[].
            return "{" + string.Join(",", json) + "}";
        }

        public static StartRaidQuestResponse Parse(string json)
        {   
            // Parses the text into a JsonData tree with JsonMapper, then reuses the tree overload
            // so both paths build the object the same way.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static StartRaidQuestResponse Parse(LitJson.JsonData jsonData)
        {   
            // The cast null passes no instance; it only fixes StartRaidQuestResponse as the type
            // Create works with.
            return jsonData.Create((StartRaidQuestResponse)null);
        }
    }
}

/*
 * Holds the same fields as DuelStartQuestResponse: a result code, quest records, map and formation
 * text, a collaboration type, and ten lists covering duel parameters, cards, deck ids, equipment,
 * enemies, bosses, user bases and battle messages. ToString serializes them into a single JSON
 * object with snake_case keys. Parse reads JSON text into LitJson data and passes it to
 * JsonExtensions.Create to produce an instance.
 */
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class SparringStartQuestResponse {

        public int Rescode { get; set; }
        public List<DbResQuest> Quest { get; set; }
        public string MapXml { get; set; }
        public string FormationXml { get; set; }
        public List<DuelParamContainer> DuelXml { get; set; }
        public List<UserBattleCardContainer> QuestCardList { get; set; }
        /// <summary>
        /// Before serializing, each id becomes a string via ToString and goes through the string
        /// overload of JsonExtensions.ToJson. For example, 7 is passed as "7", while Rescode and
        /// CollaborationType use the int overload.
        /// </summary>
        public List<Int64> QuestDeckList { get; set; }
        public List<ClanEquipBattleContainer> ClanEquipList { get; set; }
        public List<ClanEquipBattleContainer> EnemyClanEquipList { get; set; }
        public List<EnemyContainer> QuestEnemyList { get; set; }
        public List<BossContainer> QuestBossList { get; set; }
        public List<UserBaseContainer> UserBase { get; set; }
        public List<BattleMessageContainer> BattleMessage { get; set; }
        public int CollaborationType { get; set; }


        public override String ToString() {
            // Each list property must be non-null, since Select on a null list throws. Lists with
            // no items still produce their key followed by an empty [] array.
            String[] elements = {
                "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
                "\"quest\":[" + String.Join(",", this.Quest.Select<DbResQuest, string>(i => i.ToJson()).ToArray()) + "]",
                "\"map_xml\":" + JsonExtensions.ToJson(this.MapXml),
                "\"formation_xml\":" + JsonExtensions.ToJson(this.FormationXml),
                "\"duel_xml\":[" + String.Join(",", this.DuelXml.Select<DuelParamContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"quest_card_list\":[" + String.Join(",", this.QuestCardList.Select<UserBattleCardContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"quest_deck_list\":[" + String.Join(",", this.QuestDeckList.Select<Int64, string>(i => JsonExtensions.ToJson(i.ToString())).ToArray()) + "]",
                "\"clan_equip_list\":[" + String.Join(",", this.ClanEquipList.Select<ClanEquipBattleContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"enemy_clan_equip_list\":[" + String.Join(",", this.EnemyClanEquipList.Select<ClanEquipBattleContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"quest_enemy_list\":[" + String.Join(",", this.QuestEnemyList.Select<EnemyContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"quest_boss_list\":[" + String.Join(",", this.QuestBossList.Select<BossContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"user_base\":[" + String.Join(",", this.UserBase.Select<UserBaseContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"battle_message\":[" + String.Join(",", this.BattleMessage.Select<BattleMessageContainer, string>(i => i.ToJson()).ToArray()) + "]",
                "\"collaboration_type\":" + JsonExtensions.ToJson(this.CollaborationType)
            };
            // Joining with plain commas yields fourteen keys in the fixed order above, with no
            // spaces between them.
            return "{" + String.Join(",", elements) + "}";
        }

        public static SparringStartQuestResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// The typed null only tells the call which class to build; nothing from it is read.
        /// </summary>
        public static SparringStartQuestResponse Parse(LitJson.JsonData jsonData) {
            return JsonExtensions.Create(jsonData, (SparringStartQuestResponse)null);
        }

    }
}

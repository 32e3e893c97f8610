/*
 * Holds the data returned when a tower quest starts: result code, quest rows, map and formation
 * text, duel parameters, the player's cards and deck IDs, clan equipment for both sides, enemies,
 * bosses, user base, battle messages and a collaboration type. ToString assembles a JSON object
 * with one entry per property in declaration order. Parse takes either raw JSON text, turned into
 * a LitJson tree first, or a tree directly, and builds the object through JsonExtensions.Create.
 */
namespace CalreTo.LordeNo {
    
    public class TowerStartQuestResponse
{
    public int Rescode { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.DbResQuest> Quest { get; set; }
    /// <summary>
    /// MapXml and FormationXml are plain strings here and are written through ToJson unchanged,
    /// with no XML handling in this class.
    /// </summary>
    public string MapXml { get; set; }
    public string FormationXml { get; set; }
    /// <summary>
    /// Despite its name, DuelXml is a list of DuelParamContainer objects and is written as a JSON
    /// array of their ToJson output, not as one string.
    /// </summary>
    public System.Collections.Generic.List<LitJson.CalreTo.DuelParamContainer> DuelXml { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.UserBattleCardContainer> QuestCardList { get; set; }
    /// <summary>
    /// Deck entries are plain long IDs rather than containers, so ToString turns each one into a
    /// string before ToJson; a deck of 12 and 34 is written as an array of two string values.
    /// </summary>
    public System.Collections.Generic.List<long> QuestDeckList { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.ClanEquipBattleContainer> ClanEquipList { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.ClanEquipBattleContainer> EnemyClanEquipList { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.EnemyContainer> QuestEnemyList { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.BossContainer> QuestBossList { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.BattleMessageContainer> BattleMessage { get; set; }
    public int CollaborationType { get; set; }
    
    public override string ToString()
    {
        // Keys are snake_case versions of the property names, for example QuestEnemyList becomes
        // quest_enemy_list, and every list field uses the same Select and Join pattern to form its
        // array.
        string[] list = {
            "\"rescode\":" + JsonExtensions.ToJson(Rescode),            "\"quest\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Quest, i => i.ToJson()))) + "]",            "\"map_xml\":" + JsonExtensions.ToJson(MapXml),            "\"formation_xml\":" + JsonExtensions.ToJson(FormationXml),            "\"duel_xml\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(DuelXml, i => i.ToJson()))) + "]",            "\"quest_card_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(QuestCardList, i => i.ToJson()))) + "]",            "\"quest_deck_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(QuestDeckList, i => JsonExtensions.ToJson(i.ToString())))) + "]",            "\"clan_equip_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(ClanEquipList, i => i.ToJson()))) + "]",            "\"enemy_clan_equip_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(EnemyClanEquipList, i => i.ToJson()))) + "]",            "\"quest_enemy_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(QuestEnemyList, i => i.ToJson()))) + "]",            "\"quest_boss_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(QuestBossList, i => i.ToJson()))) + "]",            "\"user_base\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(UserBase, i => i.ToJson()))) + "]",            "\"battle_message\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(BattleMessage, i => i.ToJson()))) + "]",            "\"collaboration_type\":" + JsonExtensions.ToJson(CollaborationType),
        };
        // The entries are joined with commas and wrapped in braces, so the result is one flat JSON
        // object with no spaces between fields.
        return "{" + string.Join(",", list) + "}";
    }
    
    
    public static TowerStartQuestResponse Parse(string json)
    {
        return Parse(LitJson.JsonMapper.ToObject(json));
    }
    
    public static TowerStartQuestResponse Parse(LitJson.JsonData jsonData)
    {
        return JsonExtensions.Create<TowerStartQuestResponse>(jsonData, null);
    }
}

}

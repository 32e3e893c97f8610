/*
 * Holds the reply to a tower recovery of all units: result code, user base data, recovery times
 * and juel cost, the attack and alive-card counts, and the deck and dead-card lists. ToString
 * writes these fields into a hand-built JSON object, and Parse builds an instance from a JSON
 * string or an already parsed LitJson tree.
 */
namespace CalreTo.LordeNo {
    
    public class SetTowerAllUnitRecoveryResponse
{
    public int Rescode { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }
    public long NeedRecoveryTime { get; set; }
    public int NeedRecoveryJuel { get; set; }
    public long NeedRecoveryJuelTime { get; set; }
    public int BonusAttackNum { get; set; }
    public int AliveCardNum { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.TowerDeckContainer> DeckList { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.TowerCardStatusContainer> DeadCardList { get; set; }
    
    public override string ToString()
    {
        // The two long time fields go through ToString first, so they are passed to ToJson as
        // strings rather than as numbers; the list fields are each written as a JSON array of
        // their elements' own ToJson output.
        string[] list = {
            "\"rescode\":" + JsonExtensions.ToJson(Rescode),            "\"user_base\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(UserBase, i => i.ToJson()))) + "]",            "\"need_recovery_time\":" + JsonExtensions.ToJson(NeedRecoveryTime.ToString()),            "\"need_recovery_juel\":" + JsonExtensions.ToJson(NeedRecoveryJuel),            "\"need_recovery_juel_time\":" + JsonExtensions.ToJson(NeedRecoveryJuelTime.ToString()),            "\"bonus_attack_num\":" + JsonExtensions.ToJson(BonusAttackNum),            "\"alive_card_num\":" + JsonExtensions.ToJson(AliveCardNum),            "\"deck_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(DeckList, i => i.ToJson()))) + "]",            "\"dead_card_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(DeadCardList, i => i.ToJson()))) + "]",
        };
        return "{" + string.Join(",", list) + "}";
    }
    
    
    public static SetTowerAllUnitRecoveryResponse Parse(string json)
    {
        return Parse(LitJson.JsonMapper.ToObject(json));
    }
    
    /// <summary>
    /// Both Parse overloads end here, so the mapping from JSON keys to properties rests entirely on
    /// JsonExtensions.Create.
    /// </summary>
    public static SetTowerAllUnitRecoveryResponse Parse(LitJson.JsonData jsonData)
    {
        return JsonExtensions.Create<SetTowerAllUnitRecoveryResponse>(jsonData, null);
    }
}

}

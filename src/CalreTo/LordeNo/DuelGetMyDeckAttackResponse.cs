/*
 * Carries a list of support-deck entries and converts it both ways: ToString writes a JSON object
 * whose only key, battle_card_list, holds each entry's ToJson output, and the Parse overloads turn
 * JSON text into LitJson data and hand it to JsonExtensions.Create.
 */
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// /Duel/GetMyDeckAttack/ のレスポンスクラス
    /// </summary>
    public class DuelGetMyDeckAttackResponse
    {
        public List<SupportDeckContainer> BattleCardList { get; set; }

        public override string ToString()
        {
            string[] json = new string[]
            {
                "\"battle_card_list\":[" + string.Join(",", this.BattleCardList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", json) + "}";
        }

        public static DuelGetMyDeckAttackResponse Parse(string json)
        {
            return Parse(global::LitJson.JsonMapper.ToObject(json));
        }

        public static DuelGetMyDeckAttackResponse Parse(global::LitJson.JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (DuelGetMyDeckAttackResponse)null);
        }
    }
}

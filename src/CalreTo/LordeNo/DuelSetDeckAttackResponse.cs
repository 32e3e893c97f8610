/*
 * Carries a result code and a list of SupportDeckContainer entries. It writes them back as a JSON
 * object string and builds instances from JSON text or an already parsed LitJson tree through
 * JsonExtensions.Create.
 */
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class DuelSetDeckAttackResponse {

        public int Rescode { get; set; }
        public List<SupportDeckContainer> BattleCardList { get; set; }

        public override String ToString() {
            // BattleCardList must be set, because Select throws on a null source. An empty list is
            // written as "battle_card_list":[].
            String[] elements = {
                "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
                "\"battle_card_list\":[" + String.Join(",", this.BattleCardList.Select<SupportDeckContainer, string>(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + String.Join(",", elements) + "}";
        }

        public static DuelSetDeckAttackResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static DuelSetDeckAttackResponse Parse(LitJson.JsonData jsonData) {
            return JsonExtensions.Create(jsonData, (DuelSetDeckAttackResponse)null);
        }

    }
}

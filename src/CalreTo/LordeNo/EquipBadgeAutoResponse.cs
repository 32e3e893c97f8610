/*
 * Holds the result of a batch auto-equip call: a result code with card and badge lists. ToString
 * writes these to a JSON object by hand, and the Parse overloads read one back, the string form
 * parsing text before handing it to the JsonData form.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    // 一括自動装備
    public class EquipBadgeAutoResponse
    {
       public EquipBadgeAutoResponse() {}

       // レスポンスコード
        public int Rescode { get; set; }

        // カード情報配列
        public List<UserDetailCardContainer> UserCardList { get; set; }

        // バッジバック配列
        public List<UserBadgeContainer> UserBadgeList { get; set; }



        public override string ToString()
        {
            // Both lists must be non-null, since Select is called on them; an empty list is
            // written as [].
            var props = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]"
            };

            return "{" + string.Join(",", props) + "}";
        }

        public static EquipBadgeAutoResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static EquipBadgeAutoResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<EquipBadgeAutoResponse>(null);
        }
    }
}

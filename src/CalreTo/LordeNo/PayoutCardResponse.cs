/*
 * Holds a card payout reply made of a result code, a money amount and the user's card and deck
 * lists. ToString writes it as a JSON object string, and the two Parse overloads build it from
 * JSON text or from parsed JsonData.
 */
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class PayoutCardResponse
    {
        public int Rescode { get; set; }
        public int Money { get; set; }
        public List<UserDetailCardContainer> UserCardList { get; set; }
        public List<UserDeckContainer> UserDeckList { get; set; }

        public override string ToString()
        {
            // Keys are written in this fixed order. Both lists must be non-null because Select
            // throws on null. An empty list yields [] since string.Join gets no elements.
            var els = new string[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"money\":" + Money.ToJson(),
                "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return @"{" + string.Join(",", els) + @"}";
        }

        public static PayoutCardResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static PayoutCardResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create(default(PayoutCardResponse));
        }
    }
}

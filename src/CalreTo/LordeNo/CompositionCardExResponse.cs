/*
 * Holds the reply to a card composition request (result code, money, and the user's card and deck
 * lists). It can be read from JSON text or from an already parsed tree, and written back out as a
 * JSON object string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo
{
    public class CompositionCardExResponse
    {
        /// Rescode
        public Int32 Rescode { get; set; }

        /// Money
        public Int32 Money { get; set; }

        /// UserCardList
        public List<global::LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }

        /// UserDeckList
        public List<global::LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }

        public override string ToString()
        {
            // Each list is written element by element inside brackets, so both lists must be
            // non-null here; an empty list gives [].
            var items = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"money\":" + Money.ToJson(),
                "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"            };
            return "{" + string.Join(",", items) + "}";
        }
        public static CompositionCardExResponse Parse(string json)
        {
            // The text is first parsed into a JsonData tree and then mapped by the overload below.
            return Parse(JsonMapper.ToObject(json));
        }

        public static CompositionCardExResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<CompositionCardExResponse>(null);
        }
    }
}

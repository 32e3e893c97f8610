/*
 * Holds a sparring result returned by the server: both decks as card containers and per-card
 * damage lists, plus a result code. Parse builds one through the LitJson mapper, and ToString
 * writes the fields back out as JSON text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
namespace CalreTo.LordeNo {
    public class ViewResultSparringResponse {
        public int Rescode { get; set; }
        public List<LitJson.CalreTo.ZukanDetailCardContainer> Deck { get; set; }
        public List<int> Damage { get; set; }
        public List<LitJson.CalreTo.ZukanDetailCardContainer> EnemyDeck { get; set; }
        public List<int> EnemyDamage { get; set; }
        public override string ToString() {
            // Writes snake_case keys (rescode, deck, damage, enemy_deck, enemy_damage). Each list
            // must be non-null, because a LINQ query over null throws.
            var items = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"deck\":[" + String.Join(",", (from i in Deck select i.ToJson()).ToArray()) + "]",
                "\"damage\":[" + String.Join(",", (from i in Damage select i.ToJson()).ToArray()) + "]",
                "\"enemy_deck\":[" + String.Join(",", (from i in EnemyDeck select i.ToJson()).ToArray()) + "]",
                "\"enemy_damage\":[" + String.Join(",", (from i in EnemyDamage select i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", items) + "}";
        }
        public static ViewResultSparringResponse Parse(string json) {
            // Parses the text into a JsonData tree first, then maps that tree onto the object.
            return Parse(JsonMapper.ToObject(json));
        }
        public static ViewResultSparringResponse Parse(JsonData jsonData) {
            return jsonData.Create((ViewResultSparringResponse)null);
        }
    }
}

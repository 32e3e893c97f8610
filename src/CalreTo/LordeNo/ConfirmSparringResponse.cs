/*
 * Holds the server's reply to a sparring confirmation (a result code, a default message and a list
 * of tower enemy containers) and converts it to and from JSON text.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class ConfirmSparringResponse
    {
        public int Rescode { get; set; }

        public string DefaultMsg { get; set; }

        public List<TowerEnemyContainer> Deck { get; set; }

        /// <summary>
        /// Builds the JSON object by hand in rescode, default_msg, deck order, serialising each
        /// deck entry with its own ToJson.
        /// </summary>
        public override string ToString()
        {
            var fields = new string[]
            {
                "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                "\"default_msg\":" + JsonExtensions.ToJson(DefaultMsg),
                "\"deck\":[" + string.Join(",", Deck.Select(deck => deck.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", fields) + "}";
        }

        public static ConfirmSparringResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static ConfirmSparringResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (ConfirmSparringResponse)null);
        }
    }
}

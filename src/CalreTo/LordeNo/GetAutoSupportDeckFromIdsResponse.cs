/*
 * Reads and writes a response carrying a result code and a list of deck ids as JSON. Text is
 * parsed through JsonMapper.ToObject and then Create, and ToString writes the object back out by
 * hand.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class GetAutoSupportDeckFromIdsResponse
	{
		public int Rescode { get; set; }
		public List<long> QuestDeckList { get; set; }

		public override string ToString()
		{
            // Each id is turned into its decimal string before ToJson is applied. An empty list
            // gives "quest_deck_list":[], and a null list makes Select throw.
            string[] pairs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"quest_deck_list\":[" + string.Join(",",QuestDeckList.Select(i => i.ToString().ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", pairs) + "}";
        }

        public static GetAutoSupportDeckFromIdsResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetAutoSupportDeckFromIdsResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetAutoSupportDeckFromIdsResponse)null);
		}
	}
}

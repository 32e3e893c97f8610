/*
 * Holds a result code and a list of quest deck ids from an auto support deck reply. Parse builds
 * it from JSON text or a parsed tree, and ToString writes both fields back as a JSON object.
 */
using System.Collections.Generic;
using System.Linq;

using LitJson;

namespace CalreTo.LordeNo
{
    public class GetAutoSupportDeckResponse
    {
		public int Rescode {get; set;}
		public List<long> QuestDeckList {get; set;}
		
        public override string ToString()
        {
            var list = new List<string>();
            
			list.Add("\"rescode\":"+Rescode.ToJson());
			// QuestDeckList must be non-null here; each id goes through ToString before ToJson.
			list.Add("\"quest_deck_list\":["+string.Join(",", QuestDeckList.Select(i => i.ToString().ToJson()).ToArray())+"]");
            
            return "{"+string.Join(",", list.ToArray())+"}";
        }

		public static GetAutoSupportDeckResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}
		
		public static GetAutoSupportDeckResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetAutoSupportDeckResponse>();
		}
    }
}

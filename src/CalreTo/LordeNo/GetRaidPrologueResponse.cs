/*
 * Holds the server reply to the raid prologue request: a result code, a raid info list and a quest
 * list. It converts to and from JSON through LitJson. ToString builds the object text by hand
 * under the keys rescode, raid_info and quest_list.
 */
namespace CalreTo.LordeNo{
	using System.Collections.Generic;
	using System.Linq;
	
	using LitJson.CalreTo;

	public class GetRaidPrologueResponse {
		public int Rescode {get;set;}
		public List<RaidInfoContainer> RaidInfo { get; set; }
		public List<EventQuestContainer> QuestList { get; set; }

		/* Json形式の文字列に変換する */
		public override string ToString(){
			List<string> rv = new List<string>();
			rv.Add("\"rescode\":" + Rescode.ToJson());
			// RaidInfo and QuestList must not be null, because Select on a null list throws.
			rv.Add(string.Format("\"raid_info\":[{0}]", string.Join(",", RaidInfo.Select( i => i.ToJson() ).ToArray() )));
			rv.Add(string.Format("\"quest_list\":[{0}]", string.Join(",", QuestList.Select( i => i.ToJson() ).ToArray() )));
			return "{" + string.Join(",", rv.ToArray()) + "}";
		}
		
		public static GetRaidPrologueResponse Parse(string json){
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static GetRaidPrologueResponse Parse(LitJson.JsonData jsonData){
			GetRaidPrologueResponse rv = null;
			// The null local only supplies the result type to the Create extension.
			return jsonData.Create(rv);
		}
	}
}

/*
 * Holds the clans returned by the scout-list request. Parse goes from JSON text through a JsonData
 * tree to the tree overload, and ToString rebuilds a JSON object whose clan_list array joins the
 * ToJson output of each entry.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo {
    public class GetScoutClanListResponse {
      public List<LitJson.CalreTo.ClanListContainer> ClanList { get; set; }

      public override string ToString ()
			{
				string[] list = new string[] {
					"\"clan_list\":" + "["+string.Join(",", ClanList.Select((i) => { return i.ToJson(); }).ToArray())+"]"
				};
				return "{" + string.Join(",", list) + "}";
			}
			public static GetScoutClanListResponse Parse (string json)
			{
				var jsonData = JsonMapper.ToObject (json);
				return Parse (jsonData);
			}
			public static GetScoutClanListResponse Parse (JsonData jsonData)
			{
				return jsonData.Create ((GetScoutClanListResponse)null);
			}
    }
}

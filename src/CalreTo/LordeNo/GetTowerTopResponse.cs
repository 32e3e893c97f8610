/*
 * Holds a tower-top reply and converts it between JSON text and objects. Parse turns a string into
 * JsonData with JsonMapper and hands it to JsonExtensions.Create. ToString builds the JSON object
 * by hand: it writes the scalar fields through JsonExtensions.ToJson and each list element through
 * that element's own ToJson.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetTowerTopResponse
	{
		public int Rescode { get; set; }
		public string EventDate { get; set; }
		public string EventUrlReward { get; set; }
		public string EventUrlHelp { get; set; }
		public List<TowerSelfContainer> Self { get; set; }
		public List<TowerMapContainer> MapDetail { get; set; }
		public List<TowerGridListContainer> GridList { get; set; }

		public override string ToString()
		{
			// Keys are written in snake_case, so EventDate becomes "event_date". Each list's items
			// are comma-joined inside brackets, so an empty list is written as [].
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"event_date\":" + JsonExtensions.ToJson(EventDate),
				"\"event_url_reward\":" + JsonExtensions.ToJson(EventUrlReward),
				"\"event_url_help\":" + JsonExtensions.ToJson(EventUrlHelp),
				"\"self\":[" + string.Join(",", Self.Select( i=> i.ToJson() ).ToArray()) + "]",
				"\"map_detail\":[" + string.Join(",", MapDetail.Select( i=> i.ToJson() ).ToArray()) + "]",
				"\"grid_list\":[" + string.Join(",", GridList.Select( i=> i.ToJson() ).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetTowerTopResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetTowerTopResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetTowerTopResponse)null);
		}
	}
}

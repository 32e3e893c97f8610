/*
 * Pairs a result code with an event list. Parse converts JSON text to JsonData and then to this
 * type, and ToString writes both fields back with snake_case keys.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetEventListResponse
	{
		public int Rescode { get; set; }

		public List<EventContainer> EventList { get; set; }

		public override String ToString()
		{
	        // EventList is written under "event_list", with each item encoded by its own ToJson.
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"event_list\":" + '[' + String.Join(",", EventList.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetEventListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetEventListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as GetEventListResponse);
		}
	}
}

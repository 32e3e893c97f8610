/*
 * Groups three story lists (normal, event and hero) read from JSON. Parse builds the object from
 * text through a JsonData tree and Create, and ToString writes each list back as a JSON array.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetQuestNovelListResponse
	{
		public List<StoryContainer> Normalnovellist { get; set; }

		public List<StoryContainer> Eventnovellist { get; set; }

		public List<StoryContainer> Heronovellist { get; set; }

		public override String ToString()
		{
	        // Each key is the property name in lowercase with no separators, so Heronovellist
	        // becomes "heronovellist". A null list throws from Select.
	        var outputs = new string[]{
				                    "\"normalnovellist\":" + '[' + String.Join(",", Normalnovellist.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"eventnovellist\":" + '[' + String.Join(",", Eventnovellist.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"heronovellist\":" + '[' + String.Join(",", Heronovellist.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetQuestNovelListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetQuestNovelListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as GetQuestNovelListResponse);
		}
	}
}

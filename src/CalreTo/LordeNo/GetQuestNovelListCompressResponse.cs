/*
 * Holds four lists of story containers, grouped as normal, event, raid and sp, and converts them
 * to and from JSON. Parse turns text into JsonData with JsonMapper and then builds the object with
 * Create. ToString writes each list back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetQuestNovelListCompressResponse
	{
		public GetQuestNovelListCompressResponse ()
		{
		}

		public List<StoryContainer> NormalList { get; set; }

		public List<StoryContainer> EventList { get; set; }

		public List<StoryContainer> RaidList { get; set; }

		public List<StoryContainer> SpList { get; set; }

		public override string ToString ()
		{
			// Each key maps to an array made by comma-joining every element's ToJson output.
			// Select throws on a null list, so all four lists must be set before this runs.
			var kvs = new[] {
				"\"normal_list\":[" + String.Join(",",NormalList.Select(i=>i.ToJson()).ToArray()) + "]",
				"\"event_list\":[" + String.Join(",",EventList.Select(i=>i.ToJson()).ToArray()) + "]",
				"\"raid_list\":[" + String.Join(",",RaidList.Select(i=>i.ToJson()).ToArray()) + "]",
				"\"sp_list\":[" + String.Join(",",SpList.Select(i=>i.ToJson()).ToArray()) + "]"
			};
			return "{" + String.Join(",", kvs) + "}";
		}

		public static GetQuestNovelListCompressResponse Parse (string json)
		{
			return Parse (JsonMapper.ToObject (json));
		}

		public static GetQuestNovelListCompressResponse Parse (JsonData jsonData)
		{
			return jsonData.Create<GetQuestNovelListCompressResponse> (null);
		}
	}
}

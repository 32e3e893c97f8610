/*
 * Carries a result code, an event date kept as a string, StoryEvent2InfoContainer entries and
 * StoryEvent2ShopContainer shop items, serialised by ToString and deserialised through Parse.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetStoryEvent2ShopListResponse
	{
		public int Rescode { get; set; }
		/// <summary>
		/// EventDate stays a string; no date parsing happens in this class.
		/// </summary>
		public string EventDate { get; set; }
		public List<StoryEvent2InfoContainer> StoryEventInfo { get; set; }
		public List<StoryEvent2ShopContainer> ShopItemList { get; set; }

		public override string ToString()
		{
			// Both lists are rendered independently, so a null StoryEventInfo throws even when
			// ShopItemList is filled.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"event_date\":" + JsonExtensions.ToJson(EventDate),
				"\"story_event_info\":[" + string.Join(",", StoryEventInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"shop_item_list\":[" + string.Join(",", ShopItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetStoryEvent2ShopListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetStoryEvent2ShopListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetStoryEvent2ShopListResponse)null);
		}
	}
}

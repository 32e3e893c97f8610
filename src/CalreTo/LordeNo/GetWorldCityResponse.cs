/*
 * Holds one world-city reply (user base entries, that world's city list and a chapter-2 unlock
 * flag). It can write itself back out as a JSON object and can be built from a JSON string or from
 * an already parsed LitJson tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;

namespace CalreTo.LordeNo
{
	public class GetWorldCityResponse
	{

		public List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }
		public List<LitJson.CalreTo.WorldCityContainer> WorldCityList { get; set; }
		public int IsUnlockChapter2 { get; set; }

		public override string ToString()
		{
			// Both lists must be non-null, because Select is called on them directly. Each element
			// writes itself through ToJson, so an empty list comes out as [].
			string[] parametors = {
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"world_city_list\":[" + string.Join(",", WorldCityList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"is_unlock_chapter2\":" + IsUnlockChapter2.ToJson()
			};
			return "{" + String.Join(",", parametors) + "}";
		}
		public static GetWorldCityResponse Parse(string json)
		{
			return GetWorldCityResponse.Parse(JsonMapper.ToObject(json));
		}

		public static GetWorldCityResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetWorldCityResponse>(null);
		}
	}

}

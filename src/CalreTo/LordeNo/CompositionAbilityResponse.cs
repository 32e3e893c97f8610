/*
 * Result of ability composition: rescode, the ability list and the user item list. Parse builds it
 * from JSON through JsonExtensions.Create, and ToString writes them back as one JSON object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class CompositionAbilityResponse
	{
		public int Rescode { get; set; }
		public List<AbilityContainer> AbilityList { get; set; }
		public List<UserItemContainer> UserItemList { get; set; }

		public override string ToString()
		{
			// Both lists must be set, since Select runs on each.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"ability_list\":[" + string.Join(",", AbilityList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static CompositionAbilityResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CompositionAbilityResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (CompositionAbilityResponse)null);
		}
	}
}

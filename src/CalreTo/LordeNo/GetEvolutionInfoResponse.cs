/*
 * Maps an evolution info reply, holding cards after evolution, evolution entries and user items,
 * between JSON and objects; ToString writes three arrays, and Parse reads them back.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetEvolutionInfoResponse
	{
		public List<MasterCardContainer> EvolutionAfterCard { get; set; }
		public List<EvolutionContainer> EvolutionInfo { get; set; }
		public List<UserItemContainer> UserItemList { get; set; }

		public override string ToString()
		{
			// Arrays come out in declaration order, so one card, no entries and two items give
			// {"evolution_after_card":[c],"evolution_info":[],"user_item_list":[a,b]}.
			string[] fields = new string[]
			{
				"\"evolution_after_card\":[" + string.Join(",", EvolutionAfterCard.Select(i => i.ToJson()).ToArray()) + "]",
				"\"evolution_info\":[" + string.Join(",", EvolutionInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetEvolutionInfoResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetEvolutionInfoResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetEvolutionInfoResponse)null);
		}
	}
}

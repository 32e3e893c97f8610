/*
 * Result of a duel event shop purchase: rescode, ticket count, the shop item list and user base
 * data. Parse builds it from JSON through JsonExtensions.Create, and ToString writes the fields
 * back in property order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class BuyDuelEventShopItemResponse
	{
		public int Rescode { get; set; }
		public int Ticket { get; set; }
		public List<DuelEventShopContainer> ShopItemList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			// Both lists must be set for Select, and each is written as a JSON array even when it
			// holds one element.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"ticket\":" + JsonExtensions.ToJson(Ticket),
				"\"shop_item_list\":[" + string.Join(",", ShopItemList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static BuyDuelEventShopItemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static BuyDuelEventShopItemResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (BuyDuelEventShopItemResponse)null);
		}
	}
}

/*
 * Result code plus user base data, parsed from JSON through JsonExtensions.Create and written back
 * by ToString as one object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class BuyGPShopItemResponse
	{
		public int Rescode { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			// UserBase must be set for Select, and it is written as a JSON array under user_base.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static BuyGPShopItemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static BuyGPShopItemResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (BuyGPShopItemResponse)null);
		}
	}
}

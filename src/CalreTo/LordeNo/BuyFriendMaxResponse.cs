/*
 * Result code plus user base data; Parse builds it through JsonMapper and JsonExtensions.Create,
 * and ToString writes both back.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class BuyFriendMaxResponse
	{
		public int Rescode { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			// UserBase must be set, and it is written as a JSON array under user_base.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static BuyFriendMaxResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static BuyFriendMaxResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (BuyFriendMaxResponse)null);
		}
	}
}

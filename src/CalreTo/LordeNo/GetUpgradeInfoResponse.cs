/*
 * Bundles three lists, UpgradeAfterCard cards, CardUpgradeContainer info and UserItemContainer
 * items, with no result code, converting them to JSON in ToString and from JSON in Parse.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetUpgradeInfoResponse
	{
		/// <summary>
		/// UpgradeAfterCard is a list, so even a single card is written inside brackets.
		/// </summary>
		public List<UserDetailCardContainer> UpgradeAfterCard { get; set; }
		public List<CardUpgradeContainer> UpgradeInfo { get; set; }
		public List<UserItemContainer> UserItemList { get; set; }

		public override string ToString()
		{
			// All three lists must be non-null for ToString to complete.
			string[] fields = new string[]
			{
				"\"upgrade_after_card\":[" + string.Join(",", UpgradeAfterCard.Select(i => i.ToJson()).ToArray()) + "]",
				"\"upgrade_info\":[" + string.Join(",", UpgradeInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetUpgradeInfoResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetUpgradeInfoResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetUpgradeInfoResponse)null);
		}
	}
}

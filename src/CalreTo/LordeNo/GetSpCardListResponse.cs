/*
 * Wraps a list of UserDetailCardContainer entries under sp_card_list, with ToString building JSON
 * and Parse reading it.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetSpCardListResponse
	{
		public List<UserDetailCardContainer> SpCardList { get; set; }

		public override string ToString()
		{
			// An empty SpCardList still yields {"sp_card_list":[]}; a null list throws in Select.
			string[] fields = new string[]
			{
				"\"sp_card_list\":[" + string.Join(",", SpCardList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetSpCardListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetSpCardListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetSpCardListResponse)null);
		}
	}
}

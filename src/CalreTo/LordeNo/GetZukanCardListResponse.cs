/*
 * Holds ZukanDetailCardContainer entries and an AllCardNum integer, turned into JSON by ToString
 * and built by Parse.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetZukanCardListResponse
	{
		public List<ZukanDetailCardContainer> ZukanCardList { get; set; }
		/// <summary>
		/// AllCardNum is its own stored field, not computed from ZukanCardList.Count, so the two
		/// numbers can differ.
		/// </summary>
		public int AllCardNum { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"zukan_card_list\":[" + string.Join(",", ZukanCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"all_card_num\":" + JsonExtensions.ToJson(AllCardNum)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetZukanCardListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetZukanCardListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetZukanCardListResponse)null);
		}
	}
}

/*
 * Holds the payment_item_list of PaymentItemContainer entries, written as JSON by ToString and
 * created by the two Parse overloads.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetPaymentItemListResponse
	{
		public List<PaymentItemContainer> PaymentItemList { get; set; }

		public override string ToString()
		{
			// Two elements rendered as A and B give {"payment_item_list":[A,B]}, since the lone
			// field is wrapped in braces with no separator.
			string[] fields = new string[]
			{
				"\"payment_item_list\":[" + string.Join(",", PaymentItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetPaymentItemListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetPaymentItemListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetPaymentItemListResponse)null);
		}
	}
}

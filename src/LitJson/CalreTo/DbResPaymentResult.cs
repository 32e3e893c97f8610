/*
 * Holds one payment row, with string payment and user IDs, quantity and unit price, and serializes
 * it to JSON. Its fields match DbResPaymentTmp.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResPaymentResult
	{
		public string payment_id;
		public string user_id;
		public int item_id;
		public int amount;
		public int unit_price;
		public DateTime regist_date;
		public DbResPaymentResult()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

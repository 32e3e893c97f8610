/*
 * Holds the same payment fields as DbResPaymentResult, with a DateTime registration time, and
 * serializes them to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResPaymentTmp
	{
		public string payment_id;
		public string user_id;
		public int item_id;
		public int amount;
		public int unit_price;
		public DateTime regist_date;
		public DbResPaymentTmp()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

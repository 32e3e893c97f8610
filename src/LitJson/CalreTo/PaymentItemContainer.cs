/*
 * Plain data record for one purchasable shop item, with public fields that LitJson maps by member
 * name. ToJson serialises the whole object through JsonMapper.
 */
namespace LitJson.CalreTo {
	public class PaymentItemContainer {
		public int payment_item_id;
		public string product_id;
		public int unit_price;
		public int amount;
		public int amount_item;
		public int amount_lp;
		public string name;
		public string summary;
		public string bundle_url;
		public int layout;
		public int reward_id;
		public int time_limit_id;
		public int add_buy;
		public int add_free;
		public int count_limit;
		public int cnt;
		public string pay_limit_date;
		public string start_date;
		public string end_date;
		public string limit_date;
		public long end_time;
		public int monthly_id;
		public int monthly_limit_date;

		public string ToJson () {
			return JsonMapper.ToJson(this);
		}
	}
}

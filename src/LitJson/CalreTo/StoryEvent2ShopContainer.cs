/*
 * One shop line priced in the three event drop items, with buy_limit and buy_count.
 */
namespace LitJson.CalreTo
{
	public class StoryEvent2ShopContainer
	{
		public int shop_id;
		public string item_name;
		public string item_text;
		public int price1;		// drop_item1 の必要数
		public int price2;
		public int price3;
		public int buy_limit;
		public int buy_count;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

namespace LitJson.CalreTo
{
	/// <summary>
	/// One item of the duel event trade shop.
	/// </summary>
	public class DuelEventShopContainer
	{
		public int shop_id;
		public int contents_type;
		public int item_id;
		public int contents_amount;
		public string item_name;
		public string item_text;
		public int price;
		public int my_item_amount;
		public int cardno;
		public int elementType;
		public int army_type;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

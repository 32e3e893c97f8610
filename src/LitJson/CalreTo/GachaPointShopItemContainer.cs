/*
 * Holds one point-shop entry as read by LitJson, including its nested card details, and can
 * serialize itself back to JSON.
 */
namespace LitJson.CalreTo
{
//	ガチャ券情報(ポイント交換品情報)
	public class GachaPointShopItemContainer
	{
		public int shop_id;
		public int shop_type;
		public int contents_id;
		public int contents_type;
		public int item_id;
		public string name;
		public string item_text;
		public int price;
		public int amount;
		public GachaDetailCardContainer card_info;
		
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

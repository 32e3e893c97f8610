/*
 * Holds one tower shop item's values, including amount, buy limits, army_type and is_sale, as
 * public fields; ToJson serializes it through JsonMapper.
 */
namespace LitJson.CalreTo
{
	public class TowerShopItemContainer
	{

		public int   	shop_id;
		public int   	item_id;
		public string 	name;
		public string 	item_text;
		public int 	 	price;
		public int 	 	amount;
		public int 	 	buy_count;
		public int 	 	buy_limit;
		public int 	 	army_type;
		public int 	 	is_sale;
		public string  	limit_item_bundle_url;
		
		public TowerShopItemContainer()
		{
		}

		public string ToJson()
		{
			return JsonMapper.ToJson( this );
		}
	}
}

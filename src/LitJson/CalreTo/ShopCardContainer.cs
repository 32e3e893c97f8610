/*
 * Adds a shop id and a price to a card; ToJson returns the base serialization.
 */
using LitJson.CalreTo;

namespace LitJson.CalreTo
{	
	public class ShopCardContainer : MasterCardContainer
	{
		public int shop_id;
		public int price;

		public string ToJson()
		{
			return base.ToJson();
		}
	}
}

/*
 * Holds one shop medal entry with buy_count and buy_limit as public fields; ToJson serializes the
 * object with JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	public class ShopMedalContainer
	{

		public int		shop_id;
		public int		item_id;
		public String	item_name;
		public short	item_type;
		public String	item_text;
		public int 		get_id;
		public int 	 	price;
		public int 	 	buy_count;
		public int 	 	buy_limit;

		public ShopMedalContainer()
		{
		}
		
		public string ToJson()
		{
			return JsonMapper.ToJson( this );
		}
	}
}

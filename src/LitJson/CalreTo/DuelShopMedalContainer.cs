/*
 * Holds one duel shop medal entry, including buy_count and buy_limit, as public fields; ToJson
 * serializes the object through JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	public class DuelShopMedalContainer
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

		/// Constructor.
		public DuelShopMedalContainer()
		{
		}
		
		public string ToJson()
		{
			return JsonMapper.ToJson( this );
		}
	}
}

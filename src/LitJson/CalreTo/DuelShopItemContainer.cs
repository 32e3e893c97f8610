/*
 * Holds one duel shop item's values as public fields that LitJson can map to and from JSON; ToJson
 * serializes the object through JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	public class DuelShopItemContainer
	{
		
		public int		shop_id;
		public int		item_id;
		public String	item_name;
		public short	item_type;
		public String	item_text;
		public int		get_id;
		public int		price;
		public short	rarity;
		public int		elementType;
		public String	buy_limit_date;
		public string	limit_item_bundle_url;

		/// Constructor.
		public DuelShopItemContainer()
		{
		}
		
		public string ToJson()
		{
			return JsonMapper.ToJson( this );
		}
	}
}

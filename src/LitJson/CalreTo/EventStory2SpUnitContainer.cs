/*
 * Holds one unit's attack rate and three drop item slots and serializes them to JSON. card_id
 * starts at -1, not 0.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class EventStory2SpUnitContainer
	{
		public int card_id = -1;
		
		// 攻撃ボーナス
		public int atk_rate;
		
		// ドロップアイテム
		public int add_drop_item1;

		public int add_drop_item2;

		public int add_drop_item3;

		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

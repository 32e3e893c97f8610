/*
 * Holds one gacha list entry, a card ID with an integer prob, and serializes it to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResGachaProb
	{
		public int list_id;
		public int card_id;
		public int prob;
		public DbResGachaProb()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

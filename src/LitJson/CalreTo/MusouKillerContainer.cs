/*
 * Holds a user card's damage_bonus and rare_bonus as floats and serializes them to JSON through
 * JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class MusouKillerContainer
	{
		public long user_card_id;
		public int card_id;
		public float damage_bonus;
		public float rare_bonus;
		public MusouKillerContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

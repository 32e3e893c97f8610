/*
 * Extends UserBattleCardContainer with a current_hp value and serializes the whole object through
 * JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class TowerUserBattleCardContainer : UserBattleCardContainer
	{
		public int current_hp;
		public TowerUserBattleCardContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

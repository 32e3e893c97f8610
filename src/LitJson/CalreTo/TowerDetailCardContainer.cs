/*
 * Extends UserBattleCardContainer with maximum and current HP fields and serializes the object
 * through JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class TowerDetailCardContainer : UserBattleCardContainer
	{
		/// 最大ＨＰ
		private int max_hp;

		/// ＨＰ
		private int hp;
		
		public TowerDetailCardContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Holds one grid's number and type plus a PresentContainer reward. When serialized, the reward is
 * written as a nested JSON value.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class TowerGridDetailContainer
	{
		public int grid_num;									// グリッド番号
		public int grid_type;									// グリッドタイプ

		public PresentContainer reward_detail;					// 報酬
		public TowerGridDetailContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

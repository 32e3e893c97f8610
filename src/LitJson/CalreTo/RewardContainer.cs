using System;

namespace LitJson.CalreTo
{
	/// <summary>
	/// 報酬クラス
	/// </summary>
	[Serializable()]
	public class RewardContainer
	{
		public long id;					// 報酬ID
		public int contents_id;			// 報酬コンテンツID
		public int contents_type;		// 報酬種別
		public string name;				// 報酬名
		public string unit_name;		// 単位
		public int amount;				// 数量
		public int sub_param;			// 追加情報
		public RewardContainer()
		{
		}

		/// <summary>
		/// JSON文字列に変換
		/// </summary>
		/// <returns>変換文字列</returns>
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

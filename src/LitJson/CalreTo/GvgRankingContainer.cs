namespace LitJson.CalreTo
{
    /// <summary>
    /// One row of the clan battle ranking. The rank field is 0-based, since the window shows
    /// rank+1.
    /// </summary>
    public class GvgRankingContainer
    {
		//: (long) クランID
		public long clan_id;

		//: (string) クラン名(24byte以下)
		public string clan_name;

		//: (int) 順位
		public int rank;

		//: (int) 勝利数
		public int num_win;

		//: (int) 引き分け数
		public int num_draw;

		//: (int) 敗北数
		public int num_lose;

		//: (int) 合計ポイント
		public int total_point;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
    }
}

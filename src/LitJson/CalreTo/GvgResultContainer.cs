namespace LitJson.CalreTo
{
    /// <summary>
    /// Result of one clan battle against one enemy clan. The first round has unsuffixed fields, and
    /// rounds two and three use the _2r and _3r suffixes. The total fields hold the sum across all
    /// three rounds.
    /// </summary>
    public class GvgResultContainer
    {
		//: (short) 試合前の位置
		public short prev_position;
		
		//: (int) ステータス 結果
		public int status;

		//: (long) 場所ID
		public long map_id;
		
		//: (long) 敵クランID
		public long enemy_clan_id;

		//: (string) 敵クラン名
		public string enemy_clan_name;

		//: (string) MVPユーザ名
		public string fine_player_name;

		//: (int) 自クランのポイント
		public int get_gvg_point;

		//: (int) 相手のポイント
		public int enemy_gvg_point;

		//: (int) 自クランの破壊エレメント数
		public int get_element_num;

		//: (int) 相手の破壊エレメント数
		public int enemy_element_num;

		//: (int) 自クランのホーム撃破
		public int is_home_dead;

		//: (int) 相手クランのホーム撃破
		public int is_home_dead_enemy;

		//: (int) ホームHP
		public int home_hp;

		//: (int) 敵ホームHP
		public int home_hp_enemy;

		//: (int) 自クランのポイント
		public int get_gvg_point_2r;
		
		//: (int) 相手のポイント
		public int enemy_gvg_point_2r;

		//: (int) 自クランの破壊エレメント数
		public int get_element_num_2r;

		//: (int) 相手の破壊エレメント数
		public int enemy_element_num_2r;

		//: (int) 自クランのホーム撃破
		public int is_home_dead_2r;

		//: (int) 相手クランのホーム撃破
		public int is_home_dead_enemy_2r;

		//: (int) ホームHP
		public int home_hp_2r;

		//: (int) 敵ホームHP
		public int home_hp_enemy_2r;

		//: (int) 自クランのポイント
		public int get_gvg_point_3r;
		
		//: (int) 相手のポイント
		public int enemy_gvg_point_3r;

		//: (int) 自クランの破壊エレメント数
		public int get_element_num_3r;

		//: (int) 相手の破壊エレメント数
		public int enemy_element_num_3r;

		//: (int) 自クランのホーム撃破
		public int is_home_dead_3r;

		//: (int) 相手クランのホーム撃破
		public int is_home_dead_enemy_3r;

		//: (int) ホームHP
		public int home_hp_3r;

		//: (int) 敵ホームHP
		public int home_hp_enemy_3r;
		
		//: (int) ①-②-③の合計獲得ポイント
		public int get_total_win_point;

		//: (int) ①-②-③の合計相手獲得ポイント
		public int enemy_total_win_point;

		/// <summary>
		/// Serializes this record through the LitJson extension, so field names become the JSON
		/// keys.
		/// </summary>
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
    }
}

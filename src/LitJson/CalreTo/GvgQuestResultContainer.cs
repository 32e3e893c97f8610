namespace LitJson.CalreTo
{
	/// <summary>
	/// Every field starts at 0 except home_damage_cb, which starts at 100; an instance that never
	/// receives that value keeps 100.
	/// </summary>
	public class GvgQuestResultContainer
	{
		/// <summary>
		/// 獲得GVGポイント
		/// </summary>
		public int gvg_point_base;

		/// <summary>
		/// ボーナス
		/// </summary>
		public int time_bonus;

		/// <summary>
		/// ボーナス
		/// </summary>
		public int combo_bonus;

		/// <summary>
		/// ボーナス
		/// </summary>
		public int unit_bonus;

		/// <summary>
		/// デックボーナス
		/// </summary>
		public int gvg_deck_bonus;

		/// <summary>
		/// 連れていくボーナス 0 = なし、 1 = あり
		/// </summary>
		public int is_bring;

		/// <summary>
		/// 連れていくボーナス
		/// </summary>
		public int bring_bonus;

		/// <summary>
		/// 算出されたGVGポイント
		/// </summary>
		public int gvg_point_total;

		/// <summary>
		/// マップの攻撃状態 
		/// </summary>
		public int map_attack_state;

		/// <summary>
		/// 与えたダメージ
		/// </summary>
		public int home_damage;

		/// <summary>
		/// 累計ダメージ
		/// </summary>
		public int home_damage_total;

		/// <summary>
		/// 総攻撃ボーナス
		/// </summary>
		public int battue_bonus;

		/// <summary>
		/// ダメージボーナス
		/// </summary>
		public int damage_bonus;
        
        /// <summary>
        /// 本拠地に与えるダメージ増加率
        /// </summary>
        public int home_damage_cb = 100;

        /// <summary>
        /// Writes all public fields, keyed by their names as they stand.
        /// </summary>
        public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

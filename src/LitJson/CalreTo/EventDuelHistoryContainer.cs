namespace LitJson.CalreTo
{
	public class EventDuelHistoryContainer {
		/// <summary>
		/// 対戦した相手のuser_id
		/// </summary>
		public long target_user_id;
		/// <summary>
		/// 結果
		/// </summary>
		public int is_win;
		/// <summary>
		/// 防衛戦なら1
		/// </summary>
		public int is_defence;
		/// <summary>
		/// 相手のbp
		/// </summary>
		public int target_user_bp;
		/// <summary>
		/// 対戦した時間
		/// </summary>
		public string dueled_time;
		/// <summary>
		/// 自分のデッキ
		/// </summary>
		public EventDuelHistoryCardContainer[] my_deck;
		/// <summary>
		/// 相手のデッキ
		/// </summary>
		public EventDuelHistoryCardContainer[] enemy_deck;
		/// <summary>
		/// トップページの相手情報
		/// </summary>
		public DuelTopEnemyContainer enemy_user;

		/// <summary>
		/// Serialises every public field, including both deck arrays and enemy_user; null arrays
		/// and objects are written as JSON null.
		/// </summary>
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
    }
}

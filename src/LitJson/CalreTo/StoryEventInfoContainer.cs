using LitJson;

namespace LitJson.CalreTo
{
	public class StoryEventInfoContainer
	{
		// "event_storyquest_id": イベントストーリーID
		// "feever_stat": EVENT中(FEEVERと被っているので注意してください)= 0 , FEEVER中 = 1, FEEVER以外 = -1
		// "feever_limit": FEEVER終了までの秒数(サーバー時間)
		// "feever_start_stat": FEEVER開始タイミング(0は未発生)
		// "feever_up_limit" : FEEVER中上昇効果有終了までの秒数(サーバー時間)
		// "feever_start_stat_next" : feever_up開始のタイミング(0は未発生)
		// "feever_up_start_next": feever_upが開始するまでの秒数
		// "feever_up_limit_next" : feever_upが開始し,終了するまでの秒数
		// "is_new_feever": EVENT中にきてFEEVER発火したか
		// "sp_card_ids" : SP アタックに選ばれている ユニット
		// "sp_card_point_rate" : SP アタックに選ばれているユニットが撃破時にもらえるEVENTポイントの上昇倍率
		public int event_storyquest_id;
		/// <summary>
		/// Starts at -1, meaning not in FEEVER, so the state is correct when no value overwrites
		/// it.
		/// </summary>
		public int feever_stat;
		public long feever_limit;
		public int feever_start_stat;
		public long feever_up_limit;
		public int feever_start_stat_next;
		public long feever_up_start_next;
		public long feever_up_limit_next;
		public int is_new_feever;
		public int[] sp_card_ids;
		public float sp_card_point_rate;

		public StoryEventInfoContainer() {
			// The default must match "not in FEEVER", because 0 would mean the event is running.
			feever_stat = -1;
		}

		/// <summary>
		/// Writes every public field, including the default feever_stat of -1.
		/// </summary>
		public string ToJson ()
		{
			return JsonMapper.ToJson (this);
		}
	} // StoryEventInfoContainer
}

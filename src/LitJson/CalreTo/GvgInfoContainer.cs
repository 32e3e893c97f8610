namespace LitJson.CalreTo
{
	/// <summary>
	/// Clan battle state sent with my page and clan top.
	/// </summary>
	public class GvgInfoContainer
	{
		public int is_event;
		public int[] gvg_join_flag;
		public long[] gvg_time_start;
		public long[] gvg_time_end;
		public int get_campaign_reward_status;
		public GvgRankingContainer[] gvg_ranking_list;
		public GvgTournamentInfoContainer gvg_tournament_info;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

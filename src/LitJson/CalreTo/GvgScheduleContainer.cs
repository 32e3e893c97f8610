namespace LitJson.CalreTo
{
	/// <summary>
	/// One clan battle round of the schedule: the opposing clan and the points of each side.
	/// </summary>
	public class GvgScheduleContainer
	{
		public ClanListContainer enemy_clan;
		public string clan_name;
		public string start_date;
		public string end_date;
		public int status;
		public int get_gvg_point;
		public int get_gvg_point_r1;
		public int get_gvg_point_r2;
		public int get_gvg_point_r3;
		public int enemy_gvg_point;
		public int enemy_gvg_point_r1;
		public int enemy_gvg_point_r2;
		public int enemy_gvg_point_r3;
		public int get_gvg_win_point_r1;
		public int get_gvg_win_point_r2;
		public int get_gvg_win_point_r3;
		public int enemy_gvg_win_point_r1;
		public int enemy_gvg_win_point_r2;
		public int enemy_gvg_win_point_r3;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

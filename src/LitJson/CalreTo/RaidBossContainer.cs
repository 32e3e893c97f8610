namespace LitJson.CalreTo
{
	/// <summary>
	/// One raid boss as the raid top lists it.
	/// </summary>
	public class RaidBossContainer
	{
		public int raid_id;
		public long owner_user_id;
		public int owner_user_status;
		public int boss_seq_id;
		public string name;
		public int level;
		public int hp;
		public int max_hp;
		public int status;
		public int new_flag;
		public long end_time;
		public PresentContainer[] get_rewards;
		public RaidFriendContainer[] attacker_list;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

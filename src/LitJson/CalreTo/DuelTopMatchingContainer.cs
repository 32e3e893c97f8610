namespace LitJson.CalreTo
{
	/// <summary>
	/// The opponents offered on the duel top and the limits on changing them.
	/// </summary>
	public class DuelTopMatchingContainer
	{
		public DuelTopEnemyContainer[] strong_enemy_list;
		public DuelTopEnemyContainer[] other_enemy_list;
		public int limit_change;
		public long limit_lock;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

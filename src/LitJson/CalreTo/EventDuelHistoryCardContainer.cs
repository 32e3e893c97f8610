namespace LitJson.CalreTo
{
	public class EventDuelHistoryCardContainer : MasterCardContainer
	{
		/// <summary>
		/// レベル
		/// </summary>
		public int upgrade_level;

		/// <summary>
		/// ダメージ
		/// </summary>
		public int damage;

		/// <summary>
		/// 死亡判定 0 = 生存、 1 = 死亡
		/// </summary>
		public int is_dead;


		/// <summary>
		/// Output also carries the public fields inherited from MasterCardContainer.
		/// </summary>
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

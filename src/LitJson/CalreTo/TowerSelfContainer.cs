/*
 * Holds a player's tower progress: step, grid, recovery costs, card counts and deck lists. ToJson
 * serializes the whole object through JsonMapper, and GetTowerTopResponse.ToString uses it for
 * each Self entry.
 */
namespace LitJson.CalreTo
{
	public class TowerSelfContainer
	{
		public int now_step;
		public int now_grid;
		public long need_recovery_time;
		public int need_recovery_juel;
		public long need_recovery_juel_time;
		public int bonus_attack_num;
		public int alive_card_num;
		public int alive_card_num_max;
		public TowerDeckContainer[] deck_list;
		public TowerCardStatusContainer[] dead_card_list;
		public GardenManaContainer[] garden_mana;
		public TowerSpecialCardDetailContainer special_card_list;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

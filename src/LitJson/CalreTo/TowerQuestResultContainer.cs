/*
 * Integer result with the enemy cards as a TowerUserBattleCardContainer array.
 */
namespace LitJson.CalreTo {
	public class TowerQuestResultContainer {
		
		
		public int result;
		public TowerUserBattleCardContainer[] enemy_card_list;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

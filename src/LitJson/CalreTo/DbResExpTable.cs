/*
 * Experience row per group, rarity, army type and level, with next and total amounts; rarity is a
 * short.
 */
namespace LitJson.CalreTo {
	public class DbResExpTable {
		
		
		public int id;
		public int group_id;
		public short rarity;
		public int army_type;
		public int lv;
		public int next;
		public int total;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
}

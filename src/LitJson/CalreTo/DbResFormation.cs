/*
 * Formation row placing an enemy by country, area, setpos and questrank, with priority, enemy type
 * and id, and level plus add_lv.
 */
namespace LitJson.CalreTo {
	public class DbResFormation {
		
		
		public int id;
		public int country;
		public int area;
		public int setpos;
		public int questrank;
		public int priority;
		public int enemy_type;
		public int enemy_id;
		public int level;
		public int add_lv;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
}

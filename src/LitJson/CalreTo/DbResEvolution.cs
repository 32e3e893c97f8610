/*
 * Evolution row mapping base_id to after_id with a money cost and three fixed material slots,
 * where each materialN pairs with the neednumN of the same number.
 */
namespace LitJson.CalreTo {
	public class DbResEvolution {
		
		
		public int id;
		public int base_id;
		public int after_id;
		public int money;
		public int material1;
		public int neednum1;
		public int material2;
		public int neednum2;
		public int material3;
		public int neednum3;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
}

/*
 * Material master row with name, summary, element type, rarity and price, serialized as-is through
 * JsonMapper.
 */
namespace LitJson.CalreTo {
	public class DbResEvolutionMaterial {
		
		
		public int material_id;
		public string name;
		public string summary;
		public int elementType;
		public int rarity;
		public int price;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
}

/*
 * Achievement id plus exp, serialized by LitJson's JsonMapper through ToJson.
 */
namespace LitJson.CalreTo {
	
	public class AchievedContainer {
		
		public string achieve_id;
		
		public int exp;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
		
	}
}

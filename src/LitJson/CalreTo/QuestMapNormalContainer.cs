/*
 * Declares no fields, so JsonMapper serializes an instance as an empty object.
 */
namespace LitJson.CalreTo {
	public class QuestMapNormalContainer {
		
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

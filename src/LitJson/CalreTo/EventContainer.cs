/*
 * Declares no fields, so ToJson writes only an empty JSON object.
 */
namespace LitJson.CalreTo {
	public class EventContainer {
		
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

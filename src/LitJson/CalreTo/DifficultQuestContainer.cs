/*
 * Quest row extending DbResQuest with contents_id, reward text, status and disp_level; Parse and
 * ToJson convert through JSON text with JsonMapper.
 */
namespace LitJson.CalreTo {
	public class DifficultQuestContainer : DbResQuest {
		
		public int contents_id;
		public string reward;
		public int status;
		public int disp_level;
		
		public static DifficultQuestContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultQuestContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

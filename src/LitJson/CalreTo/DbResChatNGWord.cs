/*
 * Pairs an integer id with a word; ToJson serializes both fields.
 */
namespace LitJson.CalreTo {
	public class DbResChatNGWord {
		
		
		public int id;
		public string word;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
	
}

/*
 * Pairs a count_limit_id with long current_count and limit_count values, serialized unchanged.
 */
namespace LitJson.CalreTo {
	public class UserLimitCountContainer {
		
		public int count_limit_id;
		public long current_count;
		public long limit_count;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}

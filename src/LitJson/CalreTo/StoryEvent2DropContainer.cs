/*
 * Holds the integer fields of one drop entry and serializes the whole object to JSON through
 * JsonMapper.
 */
namespace LitJson.CalreTo
{
	public class StoryEvent2DropContainer
	{
		public int drop_id;
		public int num;
		public int prob;
		public int contents_id;
		public int contents_type;
		public int item_id;
		public int amount;
		public int sub_param;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
}

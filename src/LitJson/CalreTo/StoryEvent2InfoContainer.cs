/*
 * One story event's info: dates as strings, stage, an after flag and three drop_item values.
 */
namespace LitJson.CalreTo
{
	public class StoryEvent2InfoContainer
	{
		public int event_story2_id;
		public string date_info;
		public string date_after_start;
		public int stage;
		public bool is_after;
		public int drop_item1;
		public int drop_item2;
		public int drop_item3;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Three counts mapped from JSON by field name; ToJson writes them back.
 */
namespace LitJson.CalreTo
{
	public class GetQuestSkipItemContainer
	{
		public int count;
		public int max_count;
		public int need_count;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Declares no fields; ToJson therefore gives an empty JSON object.
 */
namespace LitJson.CalreTo
{
	public class SkipQuestContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

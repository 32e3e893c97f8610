/*
 * Has no fields, so ToJson always returns an empty JSON object.
 */
namespace LitJson.CalreTo
{
	public class GvgMonthRankingContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Same ranking and string point pair as the history container, serialized by JsonMapper.
 */
namespace LitJson.CalreTo
{
	public class GvgMonthRankingSelfContainer
	{
		public int ranking;
		public string point;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * A ranking and point pair, with point kept as a string; ToJson writes both.
 */
namespace LitJson.CalreTo
{
	public class GvgMonthRankingHistoryContainer
	{
		public int ranking;
		public string point;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * One reward step: content type, item id and amount, mapped by LitJson.
 */
namespace LitJson.CalreTo
{
	public class TrophyStampRewardContainer
	{
		public int step;
		public int contents_type;
		public int item_id;
		public int amount;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

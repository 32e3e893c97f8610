/*
 * Plain data for one point reward entry; ToJson serializes its public fields with JsonMapper.
 */
namespace LitJson.CalreTo
{
public class DuelEventPointRewardContainer
{
	public int point;
	public int contents_id;
	public int contents_type;
	public int item_id;
	public int amount;
	public int sub_param;
	public PresentContainer present = null;

	public string ToJson()
	{
		return JsonMapper.ToJson(this);
	}
}
}

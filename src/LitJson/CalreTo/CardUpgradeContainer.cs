/*
 * Upgrade recipe for base_id as two material and count pairs, serialized by LitJson's JsonMapper.
 */
namespace LitJson.CalreTo
{
	public class CardUpgradeContainer
	{
		public int base_id;
		public int material1;
		public int neednum1;
		public int material2;
		public int neednum2;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * One clan facility entry for LitJson mapping; ToJson serializes its public fields back to JSON.
 */
namespace LitJson.CalreTo
{
	public class ClanEquipContainer
	{
		public int    equip_id;
		public string name;
		public string description;
		public int    lv;
		public int    lv_max;
		public int    image_id;
		public int    exp;
		public int    next_exp;
		public float  value;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

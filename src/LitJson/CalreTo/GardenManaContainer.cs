/*
 * One mana entry of id, name and count, mapped by LitJson.
 */
namespace LitJson.CalreTo
{
	public class GardenManaContainer
	{
		public int mana_id;
		public string mana_name;
		public int mana_count;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Profile fields of another user as LitJson maps them: ids, name, rank, clan, leader card fields,
 * emblem and combat total. ToJson writes every public field back out as one JSON object.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// Another user's profile.
	/// </summary>
	public class UserProfileContainer
	{
		public long user_id;
		public long disp_id;
		public string name;
		public int rank;
		public string profile;
		public long time_ago;
		public long clan_id;
		public string clan_name;
		public int leader_card_id;
		public int leader_card_element_type;
		public int leader_card_army_type;
		public int upgrade_level;
		public int user_emblem_id;
		public int all_unit_combat;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * One clan row of a monthly ranking with leader card display fields; point is held as a string, so
 * ToJson writes it quoted.
 */
namespace LitJson.CalreTo
{
	public class GvgMonthRankingClanContainer
	{
		public int ranking;
		public string point;
		public long clan_id;
		public string clan_name;
		public long user_id;
		public string name;
		public int leader_card_id;
		public int elementType;
		public int army_type;
		public int upgrade_level;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Holds one duel opponent as LitJson maps it: ranks, clan, leader card, deck totals and card_param
 * as DuelTopDeckContainer entries. ToJson writes every field back as one JSON object.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// One opponent offered on the duel top.
	/// </summary>
	public class DuelTopEnemyContainer
	{
		public long user_id;
		public int duel_rank;
		public int duel_max_rank;
		public int user_rank;
		public string name;
		public long clan_id;
		public string clan_name;
		public int leader_card_id;
		public int army_type;
		public int elementType;
		public int upgrade_level;
		public int deck_id;
		public int deck_total_status;
		public DuelTopDeckContainer[] card_param;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

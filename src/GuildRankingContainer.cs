/// <summary>
/// One ranking row that GvGRankNode shows: rank, card, player, clan and points.
/// </summary>
public class GuildRankingContainer
{ 
	public int rank;

	public int card_id;

	public int army_type;

	public int elementType;

	public long user_id;

	public long clan_id;

	public int point;

	public string user_name;

	public string guild_name;

	public int upgrade_level;
}

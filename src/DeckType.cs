/// <summary>
/// Icon kinds of DuelCardSmall.ViewIcon: 0 is the leader (its left-top icon).
/// </summary>
public enum DeckType
{
	LEADER = 0,
}

/// <summary>
/// Contents types of the rewards for a number of kills in a rescue (musou) event; they are handed
/// out at once rather than sent to the present box, and ItemIcon draws no item for them.
/// </summary>
public enum PresentCategory
{
	KILLER_REWARD_1 = 7,
	KILLER_REWARD_2 = 8,
}

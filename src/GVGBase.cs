/// <summary>
/// Guild battle names: the round decks are the deck numbers from 200 (dataContainer.GetUserDeckCard).
/// </summary>
public static class GVGBase
{
	public enum eDECK
	{
		ROUND_1 = 200,
	}
}

/// <summary>
/// Names of the item ids the card list checks (ServerConst.ITEM_ID_*): the awakening pieces
/// of rarity 1 to 6 (shown as ★2 to ★7: the ★2 piece, 16, is rarity 1's) and the three stat seeds.
/// </summary>
public static class ItemList
{
	public enum Id
	{
		EvolutionPiece1 = ServerConst.ITEM_ID_AWAKE_R2,
		EvolutionPiece2 = ServerConst.ITEM_ID_AWAKE_R3,
		EvolutionPiece3 = ServerConst.ITEM_ID_AWAKE_R4,
		EvolutionPiece4 = ServerConst.ITEM_ID_AWAKE_R5,
		EvolutionPiece5 = ServerConst.ITEM_ID_AWAKE_R6,
		EvolutionPiece6 = ServerConst.ITEM_ID_AWAKE_R7,
		CharacterSeed1 = ServerConst.ITEM_ID_POWER_SEED,
		CharacterSeed2 = ServerConst.ITEM_ID_ATK_SEED,
		CharacterSeed3 = ServerConst.ITEM_ID_DEF_SEED,
	}
}

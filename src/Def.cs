/// <summary>
/// Names the gacha screens use for server values: the gacha types of the medal, army and step-up
/// gachas (ServerConst.GACHA_TYPE_*), the "new data released" result codes and the got-flag of a
/// gacha result.
/// </summary>
public static class Def
{
	public enum ItemType
	{
		ITEM_TYPE_REGULAR_STONE = ServerConst.GACHA_TYPE_ARMY,
		ITEM_TYPE_TENMATU_STONE = ServerConst.GACHA_TYPE_ARMY_10,
		ITEM_TYPE_STEPUP_1 = ServerConst.GACHA_TYPE_STEPUP,
		ITEM_TYPE_STEPUP_10 = ServerConst.GACHA_TYPE_STEPUP_10,
		ITEM_TYPE_LEGEND_MEDAL = ServerConst.GACHA_TYPE_ITEM_101,
		ITEM_TYPE_GOLD_MEDAL = ServerConst.GACHA_TYPE_ITEM_102,
		ITEM_TYPE_SILVER_MEDAL = ServerConst.GACHA_TYPE_ITEM_103,
		ITEM_TYPE_KNIGHT_MEDAL = ServerConst.GACHA_TYPE_ITEM_104,
		ITEM_TYPE_LEGEND_GRANDPRIX_MEDAL = ServerConst.GACHA_TYPE_ITEM_105,
		ITEM_TYPE_GOLD_GRANDPRIX_MEDAL = ServerConst.GACHA_TYPE_ITEM_106,
		ITEM_TYPE_SILVER_GRANDPRIX_MEDAL = ServerConst.GACHA_TYPE_ITEM_107,
		ITEM_TYPE_KNIGHT_GRANDPRIX_MEDAL = ServerConst.GACHA_TYPE_ITEM_108,
	}

	/// <summary>
	/// rescode 9001 sends the player home and 9002 to the title (MyPageConnectAPI/RunGacha).
	/// </summary>
	public enum StatusType
	{
		STATUS_TYPE_RELEASEDATA_HOME = 9001,
		STATUS_TYPE_RELEASEDATA_TITLE = 9002,
	}

	public enum GetType
	{
		GET_TYPE_GET = 1,
	}
}

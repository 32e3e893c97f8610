/// <summary>
/// Sound effect ids 0 to 36; eSE_NUM, value 37, is their count.
/// </summary>
public enum eSE_TYPE
{
	eSE_SOL_ATK = 0,
	eSE_LAN_ATK,
	eSE_ARC_ATK,
	eSE_KNI_ATK,
	eSE_BER_ATK,
	eSE_WIZ_ATK,
	eSE_ARC_DAM,
	eSE_WIZ_DAM,
	eSE_UNIT_DEAD,
	eSE_UNIT_SUMMON,
	eSE_UNIT_UP,
	eSE_MAGIC_UP,
	eSE_SKILL_CUTIN,
	eSE_TAP,
	eSE_CANCEL,
	eSE_SKILL_ATK1,
	eSE_SKILL_ATK2,
	eSE_MISSION_CLEAR,
	eSE_EXPLOSION,
	eSE_CHARGE,
	eSE_LEVEL_UP,
	eSE_ITEM_DROP,
	eSE_BOSS_ATK1,
	eSE_SCORE_UP1,
	eSE_SCORE_UP2,
	eSE_SP_NO,
	eSE_BOSS_DEAD,
	/// <summary>
	/// A sound id with value 27, not a count; eSE_NUM is the count.
	/// </summary>
	eSE_SKILL_MAX,
	eSE_UNIT_LEVELUP,
	eSE_QUEST_START,
    eSE_BOSS_EVENT,
    eSE_GAME_OVER,
    eSE_UNIT_RECOVERY,
    eSE_UNIT_REVORERY_NOW,
	eSE_SUBJUGATION_EVENT,
	eSE_FINISH_CUTIN,
	eSE_WAVE,

	eSE_NUM,
};

/// <summary>
/// Separate type whose numbering starts at 5, so eSYSTEM_BATTLE_LOSE is 6.
/// </summary>
public enum eSYSTEM_SE_TYPE
{
	eSYSTEM_BATTLE_WIN = 5,
	eSYSTEM_BATTLE_LOSE,
}

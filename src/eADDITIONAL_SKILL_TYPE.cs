/// <summary>
/// Additional (status) effects of skills, read from the server's additional_type values and used
/// as the slot index of the units' additional-effect arrays. BARRIER_RED must stay 18 with the
/// other colours after it (UnitBase turns type - 18 into the colour), and the protected states
/// 5, 6 and 12 block the debuffs 2, 4, 7-11 and 13 (UnitBase.SetAdditionalParam).
/// </summary>
public enum eADDITIONAL_SKILL_TYPE
{
	eSKILL_NON = 0,
	eSKILL_ST_NONE = eSKILL_NON,
	eSKILL_ST_ATKUP,
	eSKILL_ST_ATKDOWN,
	eSKILL_ST_DEFUP,
	eSKILL_ST_DEFDOWN,
	eSKILL_ST_PROTECT,
	eSKILL_ST_ALLBARRIER,
	eSKILL_ST_ATKSLOW,
	eSKILL_AC_POISON,
	eSKILL_AC_PARALYSIS,
	eSKILL_AC_SLOW,
	eSKILL_AC_DARKNESS,
	eSKILL_ST_PROTECTKEEP,
	eSKILL_AC_SILENCE,
	eSKILL_AC_PUSH,
	eSKILL_AC_COUNTERDAMAGE,
	eSKILL_AC_COUNTERATK,
	eSKILL_ST_COVER,
	eSKILL_ST_BARRIER_RED,
	eSKILL_ST_BARRIER_BLUE,
	eSKILL_ST_BARRIER_GREEN,
	eSKILL_ST_BARRIER_YELLOW,
	eSKILL_ST_BARRIER_PURPLE,
	eSKILL_AC_LANCER_NULL,
	eSKILL_ST_MISS,

	/// <summary>
	/// Count of slots; sizes the additional-effect arrays.
	/// </summary>
	eSKILL_ST_MAX,
};

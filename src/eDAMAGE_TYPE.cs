/// <summary>
/// The members are numbered in the order they appear, so reordering or inserting one changes every
/// later value; add new kinds just above eDAMAGE_TYPE_NUM.
/// </summary>
public enum eDAMAGE_TYPE
{
	eSINGLE_DAMAGE = 0,
	eMULTI_DAMAGE,
	e2BURST_DAMAGE,
	e3BURST_DAMAGE,
	e4BURST_DAMAGE,
	e5BURST_DAMAGE,
	eHALF_RANGE_DAMAGE,
	eALL_RANGE_DAMAGE,
	eDUAL_TARGET_DAMAGE,
	eBIT_RAPID_DAMAGE,
	eBIT_MIDDLE_DAMAGE,
	eBIT_SLOW_DAMAGE,
	eSKILL_AURA_DAMAGE,
	eLONG_1B_DAMAGE,
	eLONG_2B_DAMAGE,
	eLONG_3B_DAMAGE,
	eLONG_4B_DAMAGE,
	eSHORT_B1_DAMAGE,
	eSHORT_B2_DAMAGE,
	eSHORT_B3_DAMAGE,
	eSHORT_B4_DAMAGE,
	e1BULLET_EX_DAMAGE,
	e2BULLET_EX_DAMAGE,
	e3BULLET_EX_DAMAGE,
	e4BULLET_EX_DAMAGE,
	eTWIN_SHOT_DAMAGE,
	eTWIN_MULTI_DAMAGE,
	/// <summary>
	/// A count, not a damage kind; with 27 kinds above it, it is 27.
	/// </summary>
	eDAMAGE_NUM
};

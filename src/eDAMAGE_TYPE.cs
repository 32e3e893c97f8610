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
	/// Multi-way kinds the server data of this client does not use; the code only sizes the
	/// bullet pool by them (BattleManager_Script, TileMap), reading the pairs as ranges.
	/// </summary>
	eTWIN_DAMAGE,
	eTHREE_WAY_DAMAGE,
	eTRIPLE_DAMAGE,
	eSEXAG_DAMAGE,
	eOCT_DAMAGE,
	eLINE_2_DAMAGE,
	eLINE_5_DAMAGE,

	/// <summary>
	/// A count, not a damage kind; it equals the number of kinds above it.
	/// </summary>
	eDAMAGE_NUM,

	/// <summary>
	/// Other names of the kinds above. Burst kinds keep their value as the shot count (2 to 5);
	/// 9-11 are the bit kinds and 17-20 the short bullet kinds, which BattleRoot keeps short range
	/// for units that are not archers or wizards.
	/// </summary>
	eDOUBLE_DAMAGE = e2BURST_DAMAGE,
	eQUAD_DAMAGE = e4BURST_DAMAGE,
	e2_ATTACK_DAMAGE = e2BURST_DAMAGE,
	e5_ATTACK_DAMAGE = e5BURST_DAMAGE,
	eBIT_SHOT_DAMAGE1 = eBIT_RAPID_DAMAGE,
	eBIT_SHOT_DAMAGE2 = eBIT_MIDDLE_DAMAGE,
	eBIT_SHOT_DAMAGE3 = eBIT_SLOW_DAMAGE,
	eTWIN_LASER = eBIT_RAPID_DAMAGE,
	eBEAM_DAMAGE = eBIT_SLOW_DAMAGE,
	eYOHEI = eBIT_RAPID_DAMAGE,
	eSYUURIKEN = eBIT_SLOW_DAMAGE,
	eGUARD = eBIT_RAPID_DAMAGE,
	eGUIDANCE = eBIT_SLOW_DAMAGE,
	eNIHITOKIRI = eSHORT_B1_DAMAGE,
	eUNKOWN5 = eSHORT_B4_DAMAGE,
	eLEVITATION = eSHORT_B1_DAMAGE,
	eFALL = eSHORT_B4_DAMAGE,
	eINERTIA_DAMAGE = eLONG_1B_DAMAGE,
	eSIEGE_DAMAGE = eLONG_4B_DAMAGE,
	eRANGE_DAMAGE = eTWIN_DAMAGE,
	eLINE_DAMAGE = eTHREE_WAY_DAMAGE,
	eCROSS_DAMAGE = eTRIPLE_DAMAGE,
	eTRIPPLE_DAMAGE = eSEXAG_DAMAGE,
	eWIDE_LINE_DAMAGE = eOCT_DAMAGE,
	eX_DAMAGE = eOCT_DAMAGE,
	eSIDE0_DAMAGE = eLINE_2_DAMAGE,
	eALL_DAMAGE = eLINE_5_DAMAGE,
};

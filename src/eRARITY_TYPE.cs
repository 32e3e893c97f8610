/// <summary>
/// Rarities rise in value from eN = 0, so comparisons by number follow this order.
/// </summary>
public enum eRARITY_TYPE
{
	eN = 0,
	eR,
	eHR,
	eSR,
	eSSR,
	eLR,
	eUR,

	/// <summary>
	/// Short names of the same rarities.
	/// </summary>
	N = eN,
	R = eR,
	HR = eHR,
	SR = eSR,
	SSR = eSSR,
	LR = eLR,
	UR = eUR,

	eRARITY_NUM,
	MAX = eRARITY_NUM,

	/// <summary>
	/// Rarities below eFIX (N to SR) show doppel copies during their skill; SkillProductionManager
	/// tests the same bound as 4.
	/// </summary>
	eFIX = eSSR,
};

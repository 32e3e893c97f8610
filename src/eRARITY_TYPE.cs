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

	eRARITY_NUM,
};

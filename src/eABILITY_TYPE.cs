/// <summary>
/// Special abilities of a unit (sAbilityParam), in the order of UnitBase's mAbility* flags.
/// </summary>
public enum eABILITY_TYPE
{
	eCRITICAL = 0,
	eSHIELD,
	eSKILL,
	eALIVE,
	eBOMB,
};

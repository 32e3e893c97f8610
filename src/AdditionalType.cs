/// <summary>
/// Other names of the additional-effect slots (eADDITIONAL_SKILL_TYPE). MatoGuard is the cover
/// slot; Stealth is a state no skill of this client grants, so it reads the empty slot 0, which
/// never turns on.
/// </summary>
public enum AdditionalType
{
	Stealth = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
	MatoGuard = eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER,
	Max = eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX,
}

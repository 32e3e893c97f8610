/// <summary>
/// Unity and complacence are states no skill of this client grants: they read the empty slot 0
/// of the additional-effect flags, which never turns on.
/// </summary>
public enum eADDITIONAL_TYPE
{
	eADDITIONAL_UNITY = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
	eADDITIONAL_COMPLACENCE = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
};

/// <summary>
/// Hit sides read through sSkillParam.paramHitType; no count member follows them.
/// </summary>
public enum eHIT_TYPE
{
	eTYPE_ALL = 0,
	eTYPE_PLAYER,
	eTYPE_ENEMY,
	eTYPE_ONLY,
};

/// <summary>
/// eSTATUS_DOWN_ATTACK is the leader_skill_sp code 31 (EnemyUnit compares the same code). eFORCE
/// and eFEAR are states no skill of this client grants: they read the empty slot 0 of the
/// additional-effect flags, which never turns on.
/// </summary>
public enum eUNIT_ADDITIONAL_TYPE
{
	eFORCE = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
	eFEAR = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
	eSTATUS_DOWN_ATTACK = 31,
};

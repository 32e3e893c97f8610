/*
 * Juel animation states numbered 0 to 4; eSTATE_JUEL_MAX, value 5, counts them.
 */
using UnityEngine;

public enum eJUEL_ANIMATION_STATE
{
	eSTATE_JUEL_WAIT = 0,
	eSTATE_JUEL_DAMAGE1,	
	eSTATE_JUEL_DAMAGE2,
	eSTATE_JUEL_SKILL,
	eSTATE_JUEL_DEAD,
	eSTATE_JUEL_MAX,
};

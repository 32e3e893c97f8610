/*
 * Boss animation states 0 to 11; eSTATE_BOSS_MAX, value 12, is the count.
 */
using UnityEngine;

public enum eBOSS_ANIMATION_STATE
{
	eSTATE_BOSS_WAIT = 0,
	eSTATE_BOSS_ATTACK01,
	eSTATE_BOSS_ATTACK02,
	eSTATE_BOSS_DAMAGE,
	eSTATE_BOSS_MOVE,
	eSTATE_BOSS_CHARGE,

	/// <summary>
	/// The six skill states take values 6 to 11, after the five basic states and charge.
	/// </summary>
	sSTATE_BOSS_SKILL0,
	sSTATE_BOSS_SKILL1,
	sSTATE_BOSS_SKILL2,
	sSTATE_BOSS_SKILL3,
	sSTATE_BOSS_SKILL4,
	sSTATE_BOSS_SKILL5,

	eSTATE_BOSS_MAX,
};

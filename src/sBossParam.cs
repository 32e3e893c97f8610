/*
 * Value struct holding the stats of one boss: types, HP and attack with separate anger values,
 * element floats, move and wait times, an anger hit area, and avoid values per army type and per
 * element. It holds no arrays, so a copy shares nothing with its source.
 */
using UnityEngine;

public struct sBossParam
{
	public int paramID;
	public eARMY_TYPE paramArmyType;
	public eELEMENT_TYPE paramElementType;
	public eRANGE_TYPE paramRangeType;
	public int paramKind;
	public int paramImageID;
	public int paramHp;
	public int paramAttack;
	/// <summary>
	/// Anger attack, set apart from paramAttack; paramAngerHp and paramAngerProbability below are
	/// the other anger numbers.
	/// </summary>
	public int paramAngerAttack;
	public int paramDefense;
	public int paramCritical;
	public int paramBulletID;
	public int paramAngerHp;
	public int paramAngerProbability;
	public int paramAtkSe;
	public int paramAtkEndSe;
	public float paramElementRed;
	public float paramElementBlue;
	public float paramElementGreen;
	public float paramElementYellow;
	public float paramElementPurple;
	
	public float paramMoveSpeed;
	public float paramAttackSpeed;
	public float paramAttackRange;
	public float paramBulletHitRange;
	public float paramObjectHitRange;	

	public float paramPushPower;
	public float paramMoveTime;
	public float paramWaitTime;

	/// <summary>
	/// Width and height of the anger area; paramAngerHitType below gives its hit type.
	/// </summary>
	public float paramAngerWid;
	public float paramAngerHei;
	public float paramAngerPushPower;
	public float paramPriorityOffset;
	public float paramIconOffset;
	public float paramHpBarOffset;
	public float paramDrawOffset;
	public eBOSS_ANGER_HIT_TYPE paramAngerHitType;

	public float paramArmySoldier;
	public float paramArmyLancer;
	public float paramArmyArcher;
	public float paramArmyKnight;
	public float paramArmyWizard;
	public float paramArmyBerserker;
	public float paramArmyAerial;
	public float paramArmyEvolve;

	/// <summary>
	/// Avoid values per army type, then per element from Red to Purple, in the same order as
	/// sArmyParam.
	/// </summary>
	public int paramAvoidSoldier;
	public int paramAvoidLancer;
	public int paramAvoidArcher;
	public int paramAvoidKnight;
	public int paramAvoidWizard;
	public int paramAvoidBerserker;
	public int paramAvoidAerial;
	public int paramAvoidEvolve;
	public int paramAvoidElementRed;
	public int paramAvoidElementBlue;
	public int paramAvoidElementGreen;
	public int paramAvoidElementYellow;
	public int paramAvoidElementPurple;
}

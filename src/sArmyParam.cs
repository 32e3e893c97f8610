/*
 * Value struct holding the stats of one army unit: identity and enum types, combat numbers,
 * per-element and per-army floats, avoid values, additional AI data and auto skill arrays. Because
 * it is a struct, a copy duplicates every value field, but the auto_skills arrays stay shared
 * references between copies.
 */
using UnityEngine;

public struct sArmyParam
{
	public int paramID;
	public int paramPosIndex;
	public eARMY_TYPE paramArmyType;	
	public eELEMENT_TYPE paramElementType;	
	public eATTACK_TYPE paramAttackType;
	public eDAMAGE_TYPE paramDamageType;
	public eRARITY_TYPE paramRarityType;
	public int paramKind;
	public int paramImageID;
	public int paramHp;
	/// <summary>
	/// Kept apart from paramHp, so either can change without the other.
	/// </summary>
	public int currentHp;
	public int paramAttack;
	public int paramDefense;
	public int paramCritical;
	public int paramElementAtkID;
	public int paramBulletID;
	public int paramSummonCost;
	public int paramAtkSe;
	public int paramAtkEndSe;
	/// <summary>
	/// One float for each element from eRED to ePURPLE, in eELEMENT_TYPE order; eNONE has no field.
	/// </summary>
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
	public float paramPriorityOffset;
	public float paramIconOffset;
	public float paramSummonEffOffsetX;
	public float paramSummonEffOffsetY;
	public float paramHitEffOffsetX;
	public float paramHitEffOffsetY;
	
	public float paramHpBarOffset;
    public float paramMultiAttackRange;

	/// <summary>
	/// One float for each of eight army types; the paramAvoid ints below use the same order.
	/// </summary>
	public float paramArmySoldier;
	public float paramArmyLancer;
	public float paramArmyArcher;
	public float paramArmyKnight;
	public float paramArmyWizard;
	public float paramArmyBerserker;
	public float paramArmyAerial;
	public float paramArmyEvolve;
	
	public int paramAdditionalAIType;
	public int paramAdditional;
	public int paramAdditionalMax;
	public float paramAdditionalRate;
	
	public int paramAvoidSoldier;
	public int paramAvoidLancer;
	public int paramAvoidArcher;
	public int paramAvoidKnight;
	public int paramAvoidWizard;
	public int paramAvoidBerserker;
	public int paramAvoidAerial;
	public int paramAvoidEvolve;
	
	/// <summary>
	/// Avoid values for each element from Red to Purple, matching the paramElement floats.
	/// </summary>
	public int paramAvoidElementRed;
	public int paramAvoidElementBlue;
	public int paramAvoidElementGreen;
	public int paramAvoidElementYellow;
	public int paramAvoidElementPurple;
	
	public int paramSex;
    public int bundleID;
	
	public int upgradeLevel;
	
	/// <summary>
	/// In a default struct, auto_skills and all thirteen arrays after it are null until they are
	/// assigned.
	/// </summary>
	public int[] auto_skills;
	public int[] auto_skills_element;
	public int[] auto_skills_army;
	public int[] auto_skills_effect;
	public int[] auto_skills_effect_param1;
	public int[] auto_skills_effect_param2;
	public int[] auto_skills_effect_param3;
	public int[] auto_skills_effect_param4;
	public int[] auto_skills_effect_param5;
	public int[] auto_skills_effect_param6;
	public int[] auto_skills_effect_param7;
	public int[] auto_skills_effect_param8;
	public int[] auto_skills_effect_param9;
	public int[] auto_skills_effect_param10;
	
	/// <summary>
	/// Three ints for the leader skill; this struct holds no array for them.
	/// </summary>
	public int leader_skill_sp;
	public int leader_skill_val;
	public int leader_skill_target;
}

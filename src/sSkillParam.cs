/*
 * Value struct of one skill: name and summary text, damage and recovery rates, attack count, hit
 * and range types, cost, range width and height, effect ids, and three additional effects that
 * each have a rate and a time count.
 */
using UnityEngine;

public struct sSkillParam
{
	public string paramSkillName;
	public string paramSkillSummary;

	public float paramDamageRate;
	public float paramRecoveryRate;
	
	public int paramAtkCount;
	public eHIT_TYPE paramHitType;
	public eRANGE_TYPE paramRangeType;
	public int paramCost;	

	public int paramCutinType;		
	public int paramFinishType;

	public float paramRangeWid;
	public float paramRangeHei;
	
	public int paramEffectID;
	public int paramEffectSubID;
	public int paramEffectUnitID;
	public int paramEffectUnitSubID;
	public float paramEffectAlpha;

	/// <summary>
	/// Slots 1 to 3 share one shape: type, rate and time count.
	/// </summary>
	public eADDITIONAL_SKILL_TYPE paramAdditionalType1;
	public float paramAdditionalRate1;
	public int paramTimeCount1;

	public eADDITIONAL_SKILL_TYPE paramAdditionalType2;
	public float paramAdditionalRate2;
	public int paramTimeCount2;

	public eADDITIONAL_SKILL_TYPE paramAdditionalType3;
	public float paramAdditionalRate3;
	public int paramTimeCount3;

	public int paramTargetElement;
}

/*
 * Value struct describing one bullet: rotation mode, ranges, speed fields, effect offsets and ids,
 * damage rate, ricochet and multi-damage counts.
 */
using UnityEngine;

public struct sBulletParam
{
	public eBULLET_ROTATE_TYPE paramBulletRotateType;
	public int paramStartAnimIndex;
	public float paramObjectHitRange;
	public float paramDamageRange;
	public float paramMoveSpeed;

	public float paramMoveSpeedAcceleration;
	public float paramMoveMaxSpeed;
	public float paramEffectOffsetX;
	public float paramEffectOffsetY;
	public float paramDamageRate;
	public int paramStartEffectID;
	public int paramTrackEffectID;
	public int paramSubTrackEffectID;
	public int paramEndEffectID;
	/// <summary>
	/// Both counts are ints; in a default struct they are 0, and paramEndReturn is false.
	/// </summary>
	public int paramRicochetCount;
	public int paramMultiDamageCount;

	public bool paramEndReturn;
}

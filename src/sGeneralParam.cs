/*
 * Stats of one general: ids, HP, defense, hit ranges and UI offsets, with no attack field.
 */
using UnityEngine;

public struct sGeneralParam
{
	public int paramID;
	public int paramImageID;
	public int paramHp;
	public int paramDefense;
	public float paramBulletHitRange;
	public float paramObjectHitRange;
	public float paramPriorityOffset;
	public float paramIconOffset;
	public float paramHpBarOffset;

}

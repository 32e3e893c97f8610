/*
 * Inspector-set per-skill flags and timings; the two times default to -1.
 */
using UnityEngine;

public class BattleSkillParam : MonoBehaviour
{
	public bool	mDamageShake = false;
	public bool	mDamagePush = false;
	public float	mAtkTime = -1.0f;
	public float	mDamageDrawTime = -1.0f;
}

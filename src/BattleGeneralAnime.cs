/*
 * Caches the Animator hashes of the shared unit states in the base layer so callers pass ints
 * instead of rehashing state paths.
 */
using UnityEngine;

internal struct BattleGeneralAnime
{
	/** ステートの取得 */ 
	public static int General_Wait_Anim = Animator.StringToHash("Base Layer.Wait");
	public static int General_Damage_Anim = Animator.StringToHash("Base Layer.Damage");
	public static int General_Walk_Anim = Animator.StringToHash("Base Layer.Walk");
	public static int General_Down_Anim = Animator.StringToHash("Base Layer.Down");
	/// <summary>
	/// The path is hashed as written, space and lower case included, and must match the state name
	/// exactly.
	/// </summary>
	public static int General_AniUp_Anim = Animator.StringToHash("Base Layer.anima up");
	public static int General_Heal_Anim = Animator.StringToHash("Base Layer.heal");
	public static int General_Summon_Anim = Animator.StringToHash("Base Layer.Summon");
	public static int General_Win_Anim = Animator.StringToHash("Base Layer.Win");
}

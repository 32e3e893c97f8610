/*
 * Holds the Animator state hashes that BossBaseAnim.PlayAnim passes to ChangeAnim, one for each
 * boss animation state. Each is hashed once during static initialisation from a full path, so the
 * strings must match the state names on the Animator's base layer.
 */
using UnityEngine;

internal struct BattleBossAnime {
	public static int Boss_Wait_Anim  = Animator.StringToHash("Base Layer.Wait");
	public static int Boss_Atk1_Anim  = Animator.StringToHash("Base Layer.Atk1");
	public static int Boss_Atk2_Anim  = Animator.StringToHash("Base Layer.Atk2");
	public static int Boss_Damage_Anim  = Animator.StringToHash("Base Layer.Damage");
	public static int Boss_Walk_Anim  = Animator.StringToHash("Base Layer.Walk");
	public static int Boss_Charge_Anim  = Animator.StringToHash("Base Layer.Charge");

	/// <summary>
	/// Skill states 0 to 5 follow the same Base Layer naming.
	/// </summary>
	public static int Boss_Skill0_Anim  = Animator.StringToHash("Base Layer.Skill0");
	public static int Boss_Skill1_Anim  = Animator.StringToHash("Base Layer.Skill1");
	public static int Boss_Skill2_Anim  = Animator.StringToHash("Base Layer.Skill2");
	public static int Boss_Skill3_Anim  = Animator.StringToHash("Base Layer.Skill3");
	public static int Boss_Skill4_Anim  = Animator.StringToHash("Base Layer.Skill4");
	public static int Boss_Skill5_Anim  = Animator.StringToHash("Base Layer.Skill5");
}

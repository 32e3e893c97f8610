/*
 * Holds the Animator state hashes for battle units and the per-direction tables built from them.
 * Each hash is Animator.StringToHash of a "Base Layer." path, so it equals the fullPathHash that
 * BaseAnimator compares after ChangeAnim plays it. UnitBaseAnim indexes the four-entry tables with
 * its facing, while AnimButton plays single hashes directly. All members are static.
 */
using UnityEngine;

//あわせる
using BL_ANIM_TYPE = BattleUnitAnimeTbl;

///////////////////////////////////////////////////
// バトルユニットのアニメーション管理クラス
///////////////////////////////////////////////////
struct BattleUnitAnimeTbl {
	//============================
	// アニメ名前

	//待機
	public static int Wait_R_Anim	= Animator.StringToHash( "Base Layer.Wait_R" );			//13
	/// <summary>
	/// Each string must match a state name in the unit's Animator Controller, including the layer
	/// prefix. Any string still hashes, but Animator.Play then has no state to enter.
	/// </summary>
	public static int Wait_RU_Anim	= Animator.StringToHash( "Base Layer.Wait_RU" );			//14

	//移動
	public static int Walk_R_Anim	= Animator.StringToHash( "Base Layer.Walk_R" );			//15
	/// <summary>
	/// The walk hashes follow the same R and RU pairing as the wait hashes.
	/// </summary>
	public static int Walk_RU_Anim	= Animator.StringToHash( "Base Layer.Walk_RU" );			//16

	//攻撃
	public static int Atk_R_Anim	= Animator.StringToHash( "Base Layer.Atk_R" );				//17
	public static int Atk_RU_Anim	= Animator.StringToHash( "Base Layer.Atk_RU" );				//18

	//ダメージ１
	public static int Damage1_R_Anim	= Animator.StringToHash( "Base Layer.Damage1_R" );				//19
	public static int Damage1_RU_Anim	= Animator.StringToHash( "Base Layer.Damage1_RU" );				//20

	//ダメージ２
	public static int	Damage2_R_Anim	= Animator.StringToHash( "Base Layer.Damage2_R" );					//21
	public static int	Damage2_RU_Anim	= Animator.StringToHash( "Base Layer.Damage2_RU" );					//22

	//スキル
	public static int SkillWait_Anim		= Animator.StringToHash( "Base Layer.SkillWait" );					//23
	/// <summary>
	/// SkillWait and SkillAtk have no direction suffix, so their tables repeat one hash four times.
	/// </summary>
	public static int SkillAtk_Anim		= Animator.StringToHash( "Base Layer.SkillAtk" );					//24
	/// <summary>
	/// These three hashes are played by the raid skill buttons in AnimButton, and by UnitBaseAnim
	/// for eSTATE_TYPE01 to eSTATE_TYPE03.
	/// </summary>
	public static int BossSkillAtkA_Anim		= Animator.StringToHash( "Base Layer.BossSkillAtkA" );					//25
	public static int BossSkillAtkB_Anim		= Animator.StringToHash( "Base Layer.BossSkillAtkB" );					//26
	public static int BossSkillAtkC_Anim		= Animator.StringToHash( "Base Layer.BossSkillAtkC" );					//27

	//待機
	public static int Wait_R2_Anim	= Animator.StringToHash( "Base Layer.Wait_R2" );

	//ジュエル
	public static int	Wait_Juel_Anim		= Animator.StringToHash( "Base Layer.Wait" );							//28
	/// <summary>
	/// The Juel hashes use bare state names. UnitBaseAnim.PlayJuelAnim plays them without any
	/// direction lookup.
	/// </summary>
	public static int	Damage1_Juel_Anim	= Animator.StringToHash( "Base Layer.Damage1" );						//29
	public static int	Damage2_Juel_Anim	= Animator.StringToHash( "Base Layer.Damage2" );						//30
	public static int	Dead_Juel_Anim		= Animator.StringToHash( "Base Layer.Dead" );							//31
	public static int	Skill_Juel_Anim		= Animator.StringToHash( "Base Layer.Skill" );						//32

	//ダメージエクストラ
	public static int	Damage_Ex_R_Anim	= Animator.StringToHash( "Base Layer.Ex_Breaker_R" );				//33
	/// <summary>
	/// The hash names say Damage_Ex, but the state paths are Ex_Breaker_R and Ex_Breaker_RU.
	/// </summary>
	public static int	Damage_Ex_RU_Anim	= Animator.StringToHash( "Base Layer.Ex_Breaker_RU" );				//34

	// カウンター
	public static int 	Counter_R_Anim			= Animator.StringToHash( "Base Layer.Counter_R"  );					//37
	/// <summary>
	/// The two counter hashes fill UNIT_ANIM_COUNTER_TBL, which is used for eSTATE_COUNTER.
	/// </summary>
	public static int 	Counter_RU_Anim			= Animator.StringToHash( "Base Layer.Couter_RU"  );					//38

	//============================================
	//アニメテーブル

	//待機
	public static int[] UNIT_ANIM_WAIT_TBL =
	{
		BL_ANIM_TYPE.Wait_R_Anim		,		//右
		BL_ANIM_TYPE.Wait_R_Anim		,		//右下
		BL_ANIM_TYPE.Wait_RU_Anim	,		//右上
		BL_ANIM_TYPE.Wait_RU_Anim	,		//上
	};

	//移動
	public static int[] UNIT_ANIM_WALK_TBL =
	{
		BL_ANIM_TYPE.Walk_R_Anim		,		//右
		BL_ANIM_TYPE.Walk_R_Anim		,		//右下
		BL_ANIM_TYPE.Walk_RU_Anim	,		//右上
		BL_ANIM_TYPE.Walk_RU_Anim	,		//上
	};

	//攻撃
	public static int[] UNIT_ANIM_ATK_TBL =
	{
		BL_ANIM_TYPE.Atk_R_Anim		,		//右
		BL_ANIM_TYPE.Atk_R_Anim		,		//右下
		BL_ANIM_TYPE.Atk_RU_Anim		,		//右上
		BL_ANIM_TYPE.Atk_RU_Anim		,		//上
	};

	//ダメージ１
	public static int[] UNIT_ANIM_DAMAGE1_TBL =
	{
		BL_ANIM_TYPE.Damage1_R_Anim		,		//右
		BL_ANIM_TYPE.Damage1_R_Anim		,		//右下
		BL_ANIM_TYPE.Damage1_RU_Anim		,		//右上
		BL_ANIM_TYPE.Damage1_RU_Anim		,		//上
	};

	//ダメージ２
	public static int[] UNIT_ANIM_DAMAGE2_TBL =
	{
		BL_ANIM_TYPE.Damage2_R_Anim		,		//右
		BL_ANIM_TYPE.Damage2_R_Anim		,		//右下
		BL_ANIM_TYPE.Damage2_RU_Anim		,		//右上
		BL_ANIM_TYPE.Damage2_RU_Anim		,		//上
	};

	//スキル
	public static int[] UNIT_ANIM_SKILL_WAIT_TBL =
	{
		BL_ANIM_TYPE.SkillWait_Anim			,		//右
		BL_ANIM_TYPE.SkillWait_Anim			,		//右下
		BL_ANIM_TYPE.SkillWait_Anim			,		//右上
		BL_ANIM_TYPE.SkillWait_Anim			,		//上
	};
	/// <summary>
	/// Static initializers run in declaration order, so the hash fields must stay declared above
	/// these tables; declared below, the tables would capture 0. Each table has four entries
	/// indexed by (int)mUnitDir, so direction values must stay within 0 to 3. By the entry
	/// comments, the first two entries use the R state and the last two use the RU state.
	/// </summary>
	public static int[] UNIT_ANIM_SKILL_ATK_TBL =
	{
		BL_ANIM_TYPE.SkillAtk_Anim			,		//右
		BL_ANIM_TYPE.SkillAtk_Anim			,		//右下
		BL_ANIM_TYPE.SkillAtk_Anim			,		//右上
		BL_ANIM_TYPE.SkillAtk_Anim			,		//上
	};
	//レイドスキル攻撃エフェクト
	public static int[] UNIT_ANIM_BOSS_SKILL_ATK_A_TBL =
	{
		BL_ANIM_TYPE.BossSkillAtkA_Anim			,		//右
		BL_ANIM_TYPE.BossSkillAtkA_Anim			,		//右下
		BL_ANIM_TYPE.BossSkillAtkA_Anim			,		//右上
		BL_ANIM_TYPE.BossSkillAtkA_Anim			,		//上
	};
	//レイドスキル攻撃エフェクト
	public static int[] UNIT_ANIM_BOSS_SKILL_ATK_B_TBL =
	{
		BL_ANIM_TYPE.BossSkillAtkB_Anim			,		//右
		BL_ANIM_TYPE.BossSkillAtkB_Anim			,		//右下
		BL_ANIM_TYPE.BossSkillAtkB_Anim			,		//右上
		BL_ANIM_TYPE.BossSkillAtkB_Anim			,		//上
	};
	//レイドスキル攻撃エフェクト
	public static int[] UNIT_ANIM_BOSS_SKILL_ATK_C_TBL =
	{
		BL_ANIM_TYPE.BossSkillAtkC_Anim			,		//右
		BL_ANIM_TYPE.BossSkillAtkC_Anim			,		//右下
		BL_ANIM_TYPE.BossSkillAtkC_Anim			,		//右上
		BL_ANIM_TYPE.BossSkillAtkC_Anim			,		//上
	};

	//ダメージエクストラ
	public static int[] UNIT_ANIM_DAMAGE_EX_TBL =
	{
		BL_ANIM_TYPE.Damage_Ex_R_Anim		,		//右
		BL_ANIM_TYPE.Damage_Ex_R_Anim		,		//右下
		BL_ANIM_TYPE.Damage_Ex_RU_Anim		,		//右上
		BL_ANIM_TYPE.Damage_Ex_RU_Anim		,		//上
	};
	
	//カウンター
	public static int[] UNIT_ANIM_COUNTER_TBL =
	{
		BL_ANIM_TYPE.Counter_R_Anim		, 		//右
		BL_ANIM_TYPE.Counter_R_Anim		,		//右下
		BL_ANIM_TYPE.Counter_RU_Anim		,		//右上
		BL_ANIM_TYPE.Counter_RU_Anim		,		//上
	};
}

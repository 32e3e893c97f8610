/*
 * Boss animation component that turns an eBOSS_ANIMATION_STATE into a ChangeAnim call on its
 * BaseAnimator base, using the hashes from BattleBossAnime, and keeps the last requested state for
 * GetAnimState. Other components find it on objects named Boss followed by a four-digit number.
 */
using UnityEngine;

public class BossBaseAnim : BaseAnimator {
	// アニメーションステート
	private eBOSS_ANIMATION_STATE mAnim;
	public int DeadType;

	// 取得
	public eBOSS_ANIMATION_STATE GetAnimState(){ return mAnim; }

	/*==========================================================================*/
	/*!
	 * 継承元
	 */
	/*==========================================================================*/
	// 初期化処理
	protected override void Awake () {
		base.Awake ();

		// GetAnimState returns this MAX value until the first PlayAnim call.
		mAnim = eBOSS_ANIMATION_STATE.eSTATE_BOSS_MAX;
	}

	/*==========================================================================*/
	/*!
	 * @fn		PlayAnim
	 * @brief	アニメーション
	 * @return	true:成功 false:失敗
	 */
	/*==========================================================================*/
	// アニメーション
	public bool		PlayAnim( eBOSS_ANIMATION_STATE eAnim ){
		// The state is stored before the switch, so an unmapped value is still recorded even
		// though false is returned.
		mAnim = eAnim;
		switch( mAnim ){
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT:		ChangeAnim( BattleBossAnime.Boss_Wait_Anim, 0.0f );		break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK01:	ChangeAnim( BattleBossAnime.Boss_Atk1_Anim, 0.0f );		break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK02:	ChangeAnim( BattleBossAnime.Boss_Atk2_Anim, 0.0f );		break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE:		ChangeAnim( BattleBossAnime.Boss_Damage_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE:		ChangeAnim( BattleBossAnime.Boss_Walk_Anim, 0.0f );		break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_CHARGE:		ChangeAnim( BattleBossAnime.Boss_Charge_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL0:		ChangeAnim( BattleBossAnime.Boss_Skill0_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL1:		ChangeAnim( BattleBossAnime.Boss_Skill1_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL2:		ChangeAnim( BattleBossAnime.Boss_Skill2_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL3:		ChangeAnim( BattleBossAnime.Boss_Skill3_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL4:		ChangeAnim( BattleBossAnime.Boss_Skill4_Anim, 0.0f );	break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL5:		ChangeAnim( BattleBossAnime.Boss_Skill5_Anim, 0.0f );	break;
		// Any value without a hash here, including eSTATE_BOSS_MAX, lands in default and no
		// animation changes.
		default: return( false );
		}

		return( true );
	}
}

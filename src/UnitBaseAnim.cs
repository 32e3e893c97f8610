/*
 * Picks a unit's facing from a vector and plays the matching directional animation through
 * BaseAnimator.ChangeAnim. PlayAnim stores the requested state, recomputes the facing in
 * check-only mode, and takes the hash from that state's BattleUnitAnimeTbl table at index
 * (int)mUnitDir. SetPosVecUpdate in normal mode replays the stored state only when the facing
 * changes, so the unit turns mid-action. Juel animations ignore direction.
 */
using System;
using UnityEngine;

public class UnitBaseAnim : BaseAnimator
{
	// 定数
	private const float CHECK_ANIM_Y_VAL	= (0.0f);

	// 変数
	private eUNIT_ANIM_DIR	mUnitDir;		//方向
	/// <summary>
	/// This holds the facing computed in normal mode and is compared with mUnitDir to detect a
	/// turn.
	/// </summary>
	private eUNIT_ANIM_DIR	mNowUnitDir;	//今向いてる方向
	private eANIMATION_STATE	mAnim;		//アニメーション

	//=============================
	// ２種類目を新規に生成しました.
	private eJUEL_ANIMATION_STATE mjuelAnim;
	//=============================


	//===========================
	// 「公開」関数群.
	//===========================

	public eANIMATION_STATE GetAnimState( ) {
		return mAnim;
	}

	//=============================
	// ２種類目を新規に生成しました.
	public eJUEL_ANIMATION_STATE GetJuelAnimState( ) {
		return mjuelAnim;
	}
	//=============================

	public eUNIT_ANIM_DIR GetAnimDir(){
		return mUnitDir;
	}

	//===========================
	// 「オーバーロード」関数群.
	//===========================

	protected override void Awake( ) {
		base.Awake( );

		//向きセット（右向き）
		mUnitDir = eUNIT_ANIM_DIR.eDIR_R;
		mNowUnitDir = eUNIT_ANIM_DIR.eDIR_R;
		// eSTATE_MAX matches no case in PlayAnim, so a turn before the first PlayAnim only updates
		// the facing.
		mAnim = eANIMATION_STATE.eSTATE_MAX;
	}


	/// <summary>
	/// When |x| &gt; |y|, only the sign of x counts, giving R or L. Otherwise, x &gt; 0 gives RU or
	/// R by the sign of y, and x &lt;= 0 gives LU or L. Examples: (3,1) gives R, (1,2) gives RU,
	/// (1,-2) gives R, (-1,2) gives LU, the tie (1,1) gives RU, and (0,0) gives L.
	/// </summary>
	public void SetPosVecUpdate( Vector2 vPosVec , bool bCheckOnly = false ){

		float AbsX = System.Math.Abs( vPosVec.x );
		float AbsY = System.Math.Abs( vPosVec.y );

		if( bCheckOnly == false ) {
			if( AbsX > AbsY ) {
				//上か下かではなく、左右どちらかになっているか
				if( vPosVec.x > 0f ) {
					mNowUnitDir = eUNIT_ANIM_DIR.eDIR_R;
				}
				else {
					mNowUnitDir = eUNIT_ANIM_DIR.eDIR_L;
				}
			}
			else {
				if( vPosVec.x > 0f ) {
					if( vPosVec.y > 0f ) {
						mNowUnitDir = eUNIT_ANIM_DIR.eDIR_RU;
					}
					else {
						mNowUnitDir = eUNIT_ANIM_DIR.eDIR_R;
					}
				}
				else {
					//上か下か
					if( vPosVec.y > 0f ) {
						mNowUnitDir = eUNIT_ANIM_DIR.eDIR_LU;
					}
					else {
						mNowUnitDir = eUNIT_ANIM_DIR.eDIR_L;
					}
				}
			}

			if( mNowUnitDir != mUnitDir ){
				mUnitDir = mNowUnitDir;
				// Replaying restarts the stored state at normalized time 0 and, through
				// ChangeAnim, clears pending events. PlayAnim calls this method in check-only
				// mode, so there is no recursion.
				PlayAnim( mAnim , vPosVec );
			}
		}else{
			if( AbsX > AbsY ) {
				//上か下かではなく、左右どちらかになっているか
				if( vPosVec.x > 0f ) {
					mUnitDir = eUNIT_ANIM_DIR.eDIR_R;
				}
				else {
					mUnitDir = eUNIT_ANIM_DIR.eDIR_L;
				}
			}
			else {
				if( vPosVec.x > 0f ) {
					if( vPosVec.y > 0f ) {
						mUnitDir = eUNIT_ANIM_DIR.eDIR_RU;
					}
					else {
						mUnitDir = eUNIT_ANIM_DIR.eDIR_R;
					}
				}
				else {
					//上か下か
					if( vPosVec.y > 0f ) {
						mUnitDir = eUNIT_ANIM_DIR.eDIR_LU;
					}
					else {
						mUnitDir = eUNIT_ANIM_DIR.eDIR_L;
					}
				}
			}

			mNowUnitDir = mUnitDir;
		}
	}

	//==============================
	// 「公開」関数群.
	//==============================

	public bool PlayAnim( eANIMATION_STATE eAnim , Vector2 vPosVec ){

		mAnim = eAnim;					//アニメ変更
		// Check-only mode writes mUnitDir directly, so the table lookup below uses the new facing.
		SetPosVecUpdate( vPosVec , true );

		//再生(指定アニメと移動アニメ)
		switch( mAnim ){
		case eANIMATION_STATE.eSTATE_WAIT:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_WAIT_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_MOVE:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_WALK_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_ATTACK:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_ATK_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_DAMAGE01:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_DAMAGE1_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_DAMAGE02:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_DAMAGE2_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_SKILL_WAIT:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_SKILL_WAIT_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_SKILL_ATK:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_SKILL_ATK_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_TYPE01:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_BOSS_SKILL_ATK_A_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_TYPE02:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_BOSS_SKILL_ATK_B_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_TYPE03:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_BOSS_SKILL_ATK_C_TBL[(int)mUnitDir] , 0 );
			break;
		case eANIMATION_STATE.eSTATE_DAMAGE_EX:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_DAMAGE_EX_TBL[(int)mUnitDir] , 0 );
			break;

		case eANIMATION_STATE.eSTATE_COUNTER:
			ChangeAnim( BattleUnitAnimeTbl.UNIT_ANIM_COUNTER_TBL[(int)mUnitDir] , 0 );
			break;

		default:
			return false;
		}
		// True means a case matched, not that playback started, because ChangeAnim returns early
		// while Stop(true) holds the animator.
		return true;
	}

	public void PlayAnimHash( int nHash , float fNormalizedTime = 0.0f ){
		ChangeAnim( nHash , fNormalizedTime );
	}

	public bool PlayJuelAnim( eJUEL_ANIMATION_STATE eAnim , Vector2 vPosVec ){

		// vPosVec is unused here, and both mUnitDir and mAnim keep their values.
		mjuelAnim = eAnim;

		//再生(指定アニメのみ)
		switch( eAnim ){
		case eJUEL_ANIMATION_STATE.eSTATE_JUEL_WAIT:	//  wait
			ChangeAnim( BattleUnitAnimeTbl.Wait_Juel_Anim, 0 );
			break;
		case eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE1:	//  damage1
			ChangeAnim( BattleUnitAnimeTbl.Damage1_Juel_Anim, 0 );
			break;
		case eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE2:	//  damage2
			ChangeAnim( BattleUnitAnimeTbl.Damage2_Juel_Anim, 0 );
			break;
		case eJUEL_ANIMATION_STATE.eSTATE_JUEL_SKILL:		//  skill
			ChangeAnim( BattleUnitAnimeTbl.Skill_Juel_Anim, 0 );
			break;
		case eJUEL_ANIMATION_STATE.eSTATE_JUEL_DEAD:		//  dead
			ChangeAnim( BattleUnitAnimeTbl.Dead_Juel_Anim, 0 );
			break;
		default:
			return false;
		}
		return true;
	}


}

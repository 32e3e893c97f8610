/*
 * Drives one allied battle unit on a Unity sprite. It holds the unit's stats and HP, its facing
 * and depth, its colour fades and a per-tick state machine, and reports damage and defeat to the
 * battle manager. SetGeneralFirstInit must run before Start and FixedUpdate, because it wires up
 * the manager, animator, renderer, HP bar and damage popup they use. SetGeneralParam supplies the
 * HP that Start hands to the bar. Unless the game is paused, each FixedUpdate fades colour, checks
 * for death or timeout, steps the state, then updates facing, overlay positions, depth and queued
 * damage numbers, while other units reserve recovery points around this one through the
 * GetRecoveryPosID, SetRecoveryUseID and GetRecoveryPos calls.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 *　description		味方キャラクター管理クラス
 */

/* ************************************************************
 * 定義
************************************************************ */
public class GeneralUnit : MonoBehaviour, IGeneralParam
{

	/* ***************************************
	 * public enum
	*************************************** */
	// -------------------------------
	// ユニットの状態
	// -------------------------------
	public enum eGENERAL_STATE
	{
		/// <summary>
		/// FixedUpdate's switch handles NONE, SKILL_WAIT, SKILL_DAMAGE, WAIT and DEATH. CONTINUE
		/// returns before the switch, and GAME_END has no case, so a unit in it only gets the
		/// shared per-tick work.
		/// </summary>
		eSTATE_NONE=0,
		eSTATE_SKILL_WAIT,
		eSTATE_SKILL_DAMAGE,
		eSTATE_CONTINUE,
		eSTATE_WAIT,
		eSTATE_DEATH,
		eSTATE_GAME_END,
	}
	
	/* ***************************************
	 * private変数
	*************************************** */
	private		BattleManager_Script	mBattleManager;
	private		Transform				tPanelMain;				// 実行処理メインパネルトランスフォーム
	private		GeneralBaseAnim			mGeneralAnim;
	private		SpriteRenderer			mSpRenderer;
	private		UnitHpBar_Script		mUnitHpBar;
	private		UnitDamage				mUnitDamage;
	/// <summary>
	/// Live stats. paramHp is lowered by SetDamage and restored by ResetParam, so it is the current
	/// HP, while mParamMaxHp keeps the value passed to SetGeneralParam.
	/// </summary>
	private		sGeneralParam			mGeneralParamData;
	private		int						mParamMaxHp;
	private		int						mGeneralID;
	private		Vector2					mPosVec;				// 移動ベクトル
	/// <summary>
	/// x and y copy the local position; z is derived from y in CalcPriority so that depth follows
	/// the map row.
	/// </summary>
	private		Vector3					mPosPriority;			// 優先度算出用
	/// <summary>
	/// Only its y component is used, as the base for the depth value in CalcPriority and
	/// SetInitPrio.
	/// </summary>
	private		Vector2					mMapLimitRD;			// マップ限界値
	/// <summary>
	/// Five offsets around the unit, each 96 long, where other units can stand to recover.
	/// </summary>
	private		Vector2[]				mBaseRecoveryPos;
	/// <summary>
	/// ID of the unit reserving each recovery slot, or -1 when the slot is free; SetDamage clears
	/// all of them.
	/// </summary>
	private		int[]					mRecoveryUseID;
	private		int						mTileMapNo;				// 現在いるマップ番号
	private		bool					mBattleWinFlag;			// 戦闘終了フラグ
	private		bool					mGeneralHitEnable;		// 当たり判定有効
	private		bool					mMoveAnimFlag;			// 移動アニメーション再生中
	private		bool					mAnimRightFlag;			// アニメーションの右向き制御フラグ
	private		bool					mSkillRange;			// スキル範囲フラグ

	private		bool					mFadeOutAlpha;
	private		bool					mFadeInAlpha;
	private		bool					mFadeEnd;
	/// <summary>
	/// Set to 1 in SetGeneralFirstInit; it is the target alpha for fades and the alpha of the
	/// damage tint.
	/// </summary>
	private		float					mAlpha;
	private		float					mChangeAlpha;
	private		float					mAddAlpha;
	private		int						mFadeCount;
	private		Color					mFadeColor;
	private		Color					mColor;
	private		Color					mChangeColor;
	/// <summary>
	/// Per-tick colour step that FadeUpdate adds to walk the damage tint back to mColor.
	/// </summary>
	private		Color					mSubColor;
	private		Color					mSkillRangeColor;
	private		Color					mBaseColor;
	private		int						mColorCount;
	private		eGENERAL_STATE			mGeneralState;			// 味方ユニットの状態

	/* ***************************************
	 * 定数
	*************************************** */
	const float DEF_RATE = 0.6f;
	const float DEFAULT_SCALE = 1.0f;
	const float REVERSAL_ANGLE = 180.0f;
	const float COLOR_DAMAGE_R = 1.0f;							// ダメージ時の色
	const float COLOR_DAMAGE_G = 0.15f;							// ダメージ時の色
	const float COLOR_DAMAGE_B = 0.0f;							// ダメージ時の色
	const float COLOR_SKILL_RANGE_R = 0.8f;						// スキル範囲
	const float COLOR_SKILL_RANGE_G = 0.8f;						// スキル範囲
	const float COLOR_SKILL_RANGE_B = 0.0f;						// スキル範囲
	/// <summary>
	/// Number of FixedUpdate ticks the damage tint takes to return to mColor.
	/// </summary>
	const int	COLOR_DAMAGE_COUNT = 12;						// ダメージを受けた時の色変更保持カウント

	const float	RECOVERY_POS_LEN = 96.0f;						// 初期回復位置のデフォルポイントからの長さ
	/// <summary>
	/// Compared with CollisionUtil.FastDistance results in GetRecoveryPosID, so it is in the same
	/// unit that function returns.
	/// </summary>
	const float	CHECK_REC_LEN = 1024.0f;						// 初期回復位置の決定時に他味方との距離がこれ以下なら選択から外す

	/* **************************************************
	 * パブリックメソッド
	 ************************************************** */
	/* **************************************************
	 * 設定
	 ************************************************** */
	public sGeneralParam GetGeneralParam()
	{
		return mGeneralParamData;
	}

	/// <summary>
	/// Records the incoming paramHp as the max HP, then forces defense to 0, so GetDefense returns
	/// 0 after this call whatever the data held.
	/// </summary>
	public void SetGeneralParam( sGeneralParam sParamData )
	{
		mGeneralParamData = sParamData;
		mParamMaxHp = mGeneralParamData.paramHp;
		mGeneralParamData.paramDefense = 0;
		transform.localScale = new Vector3( DEFAULT_SCALE , DEFAULT_SCALE , DEFAULT_SCALE );
	}

	public void SetID( int set )
	{
		mGeneralID = set;
	}

	/* **************************************************
	 * 取得
	 ************************************************** */
	public int GetID()
	{
		return mGeneralID;
	}

	public bool GetHitEnable()
	{
		return mGeneralHitEnable;
	}
	
	/// <summary>
	/// Creates the HP bar and damage popup from the manager's prefabs and parents them, and this
	/// unit, to the main panel. It then resets all state to waiting, fully opaque and facing right.
	/// mFadeInAlpha true with mFadeEnd true means no fade is running, but the damage tint may
	/// decay.
	/// </summary>
	public void SetGeneralFirstInit( BattleManager_Script cBattleManager )
	{
		mBattleManager = cBattleManager;
		mGeneralAnim = GetComponent<GeneralBaseAnim>();
		mSpRenderer = GetComponent<SpriteRenderer>();
		tPanelMain = mBattleManager.GetPanelMainTransform();
		GameObject hpbarObj = GameObject.Instantiate( mBattleManager.GetHpBarObj() , new Vector3( 0, 0, 0 ), Quaternion.identity );
		hpbarObj.transform.parent = tPanelMain;
		hpbarObj.transform.localScale = new Vector3( DEFAULT_SCALE , DEFAULT_SCALE , DEFAULT_SCALE );
		mUnitHpBar = hpbarObj.GetComponent<UnitHpBar_Script>();
		mUnitHpBar.FirstInit();
		mUnitHpBar.SetActive( true );
		GameObject damageObj = GameObject.Instantiate( mBattleManager.GetDamageObj() , new Vector3( 0, 0, 0 ), Quaternion.identity );
		damageObj.transform.parent = tPanelMain;
		damageObj.transform.localScale = new Vector3( DEFAULT_SCALE , DEFAULT_SCALE , DEFAULT_SCALE );
		mUnitDamage = damageObj.GetComponent<UnitDamage>();
		mUnitDamage.FirstInit();

		transform.parent = tPanelMain;
		mBaseRecoveryPos = new Vector2[5];
		mRecoveryUseID = new int[5];

		// The ID is reset to 0 here, so SetID must be called after this method.
		mGeneralID = 0;
		mPosVec = new Vector2( DEFAULT_SCALE , 0.0f );
		mPosPriority = new Vector3();
		mTileMapNo = 0;
		mBattleWinFlag = false;
		mGeneralHitEnable = true;
		mMoveAnimFlag = false;
		mSkillRange = false;

		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = true;
		mAlpha = 1.0f;
		mChangeAlpha = DEFAULT_SCALE;
		mAddAlpha = 0.0f;
		mFadeCount = 0;
		mFadeColor = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
		mColor = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
		mChangeColor = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
		mSubColor = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
		mSkillRangeColor = new Color( COLOR_SKILL_RANGE_R , COLOR_SKILL_RANGE_G , COLOR_SKILL_RANGE_B , 1.0f );
		mBaseColor = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
		mColorCount = 0;
		mGeneralState = eGENERAL_STATE.eSTATE_WAIT;

		mAnimRightFlag = true;
		// Right-down map limit, taken once here and reused by every depth calculation.
		mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited( TileMap.MAP_POSITION.MAP_P_RIGHT_DOWN );
		mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );

		mBaseRecoveryPos[0] = new Vector2( 0.0f , 1.0f );
		mBaseRecoveryPos[1] = new Vector2( 1.0f , 1.0f );
		mBaseRecoveryPos[2] = new Vector2( 1.0f , 0.0f );
		mBaseRecoveryPos[3] = new Vector2( 1.0f , -1.0f );
		mBaseRecoveryPos[4] = new Vector2( 0.0f , -1.0f );
		// Each offset is normalized, then scaled to 96. For example (1,1) becomes about (67.9,
		// 67.9), and (0,1) becomes (0, 96). No offset points left.
		for( int i=0; i<5; i= i+1 )
		{
			mBaseRecoveryPos[i].Normalize();
			mBaseRecoveryPos[i] *= RECOVERY_POS_LEN;
			mRecoveryUseID[i] = -1;
		}
	}

	/// <summary>
	/// The HP bar is seeded with paramHp, so SetGeneralParam must have run before Unity calls
	/// Start.
	/// </summary>
	private void Start()
	{
		mUnitHpBar.SetInitHpData( mGeneralParamData.paramHp , UnitHpBar_Script.eHP_TYPE.ePLAYER_HP , (int)eELEMENT_TYPE.eNONE );
	}

	private void FixedUpdate()
	{

		// While paused, arena and tower modes still hide the sprite and HP bar, and all other
		// per-tick work is skipped.
		if( mBattleManager.GetGamePauseFlag() == true ){
			if( mBattleManager.GetArenaModeFlag() == true || mBattleManager.GetTowerModeFlag() == true ){
				mSpRenderer.color = new Color( 0.0f , 0.0f , 0.0f , 0.0f );
				mUnitHpBar.SetActive( false );
			}
			return;
		}

		// SetSkillWait guards against re-entry, so calling it every tick while the skill flag is
		// set only switches state once.
		if( mBattleManager.GetGameSkillFlag() == true ){
			SetSkillWait();
		}

		FadeUpdate();
		// Zero or negative HP forces DEATH, and the switch below then calls SetDeath on every
		// tick.
		if( mGeneralParamData.paramHp <= 0 ){
			if( mGeneralState != eGENERAL_STATE.eSTATE_DEATH ){
				mGeneralState = eGENERAL_STATE.eSTATE_DEATH;
			}
		}
		else if( ( mBattleManager.GetSubjugationFlag() == true ) &&
		( mBattleManager.GetTimerManager().IsTimeEnd() == true ) && ( mBattleManager.GetContinueFlag() == false ) && ( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT ) ){ 
			// Timeout branch: in subjugation mode with the timer ended, no continue chosen and no
			// result yet. It runs the same game-over sequence as SetDamage and plays the down
			// animation through SetDeath, even though HP is still above zero.
			mBattleManager.SetGameQuickFlag( false );
			mBattleManager.ContinueSelectWait();
			mBattleManager.GetGameSceneEffect().SetActive( true );
			mBattleManager.GetGameSceneEffect().DrawGameOver();
			mBattleManager.SetGameOverInitFlag( false );
			mBattleManager.GetAudioManager().PlaySe( 31 );
			SetDeath();
			// The subjugation test repeats the outer condition, so in practice only the raid
			// damage and connect-order checks decide.
			if( ( mBattleManager.GetSubjugationFlag() == true ) &&
				( mBattleManager.GetRaidDamage() > 0 ) && ( mBattleManager.IsRaidConnectOrder() == false ) ){
				mBattleManager.SetRaidClearOrder();
			}
		}

		// A unit waiting on the continue choice skips the switch, facing, overlay, depth and
		// damage-queue work.
		if( mGeneralState == eGENERAL_STATE.eSTATE_CONTINUE ){
			if( mBattleManager.GetArenaModeFlag() == true || mBattleManager.GetTowerModeFlag() == true ){
				mSpRenderer.color = new Color( 0.0f , 0.0f , 0.0f , 0.0f );
				mUnitHpBar.SetActive( false );
			}
			return;
		}

		switch( mGeneralState ){
		case eGENERAL_STATE.eSTATE_NONE :
			mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
			break;
		case eGENERAL_STATE.eSTATE_SKILL_WAIT :
			CheckSkillWait();
			break;
		case eGENERAL_STATE.eSTATE_SKILL_DAMAGE :
			CheckSkillDamage();
			break;
		case eGENERAL_STATE.eSTATE_WAIT :
			WaitAnim();
			break;
		case eGENERAL_STATE.eSTATE_DEATH :
			SetDeath();
			break;
		}

		// Facing and depth are updated on every unpaused tick, but overlay positions only update
		// outside the skill scene.
		CalcAnimPlane();
		if( mBattleManager.GetGameSkillFlag() == false ){
			HitEnableCheck();
			UpdateUnitIcon();
		}
		CalcPriority();

		// Arena and tower modes make the sprite transparent and hide the HP bar on every tick,
		// overriding any colour set earlier in the tick.
		if( mBattleManager.GetArenaModeFlag() == true || mBattleManager.GetTowerModeFlag() == true ){
			mSpRenderer.color = new Color( 0.0f , 0.0f , 0.0f , 0.0f );
			mUnitHpBar.SetActive( false );
		}

		ManageMultiDamageView();
	}

	/// <summary>
	/// Tinting, HP loss, animation and slot release happen only while HP is above zero. AddDamage
	/// and the game-over check run on every call. Tint example: with white mColor, the change
	/// colour is (1, 0.15, 0, 1), so mSubColor is (0, 0.85, 1, 0) / 12, about (0, 0.071, 0.083, 0)
	/// per tick.
	/// </summary>
	public void SetDamage( UnitBase attacker , int damage , bool effect )
	{
		if( mGeneralParamData.paramHp > 0 ){
			mChangeColor.r = COLOR_DAMAGE_R;
			mChangeColor.g = COLOR_DAMAGE_G;
			mChangeColor.b = COLOR_DAMAGE_B;
			mChangeColor.a = mAlpha;
			mColorCount = COLOR_DAMAGE_COUNT;
			mSpRenderer.color = mChangeColor;
			mSubColor = mColor - mChangeColor;
			mSubColor /= mColorCount;
			// A null attacker is allowed; the hit is logged with "???" and no damage total is
			// credited.
			if( attacker != null ){
				Debug.Log( string.Format( "{0} - [{1}]", attacker.gameObject.name , damage ) );
				attacker.mTotalDamage += damage;
			}
			else{
				Debug.Log( string.Format( "??? - [{0}]", damage ) );
			}
			// HP is not clamped and can go below zero; later checks all use "<= 0".
			mGeneralParamData.paramHp -= damage;
			mUnitHpBar.SetHp( mGeneralParamData.paramHp );

			// The hit particle plays only when the unit survives; a fatal hit plays the down
			// animation instead.
			if( ( effect == true ) && ( mGeneralParamData.paramHp > 0 ) ){ 
				mBattleManager.GetEffectManager().OneShotParticle( 5 , transform.localPosition.x , transform.localPosition.y );
			}
			if( mGeneralParamData.paramHp > 0 ){
				if( mGeneralAnim.GetAnimState() == eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT ){
					mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DAMAGE );
				}
			}
			else{
				mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DOWN );
			}

			// Any damage releases all five recovery slots and tells each reserving unit to cancel
			// its recovery.
			for( int i=0; i<5; i++ )
			{
				if( mRecoveryUseID[i] != -1 ){
					mBattleManager.GetPlayerUnit( mRecoveryUseID[i] ).SetRecoveryCancel();
					mRecoveryUseID[i] = -1;
				}
			}
		}

		mBattleManager.AddDamage();
		// Game-over flow when HP is gone and no continue or result is pending. Subjugation is
		// checked first, then GvG, then matchless, so at most one mode's clear order is sent.
		if( ( mGeneralParamData.paramHp <= 0 ) &&
			( mBattleManager.GetContinueFlag() == false ) && ( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT ) ){ 
			mBattleManager.SetGameQuickFlag( false );
			mBattleManager.ContinueSelectWait();
			mBattleManager.GetGameSceneEffect().SetActive( true );
			mBattleManager.GetGameSceneEffect().DrawGameOver();
			mBattleManager.SetGameOverInitFlag( false );
			mBattleManager.GetAudioManager().PlaySe( 31 );

			if( mBattleManager.GetSubjugationFlag() == true ){
				if( ( mBattleManager.GetRaidDamage() > 0 ) && ( mBattleManager.IsRaidConnectOrder() == false ) ){
					mBattleManager.SetRaidClearOrder();
				}
			}
			else if( mBattleManager.GetGvGModeFlag() == true ){
				if( ( mBattleManager.GetGvGDamage() > 0 ) && ( mBattleManager.IsGvGConnectOrder() == false ) ){
					mBattleManager.SetGvGClearOrder( true );
				}
			}
			else if( mBattleManager.GetMatchlessModeFlag() == true ){
				if( ( ( mBattleManager.GetMatKill() > 0 ) || ( mBattleManager.GetMatRKill() > 0 ) ) && ( mBattleManager.IsMatchlessConnectOrder() == false ) ){
					mBattleManager.SetMatchlessClearOrder();
				}
			}
		}
	}

	public int GetHp()
	{
		return mGeneralParamData.paramHp;
	}

	public int GetMaxHp()
	{
		return mParamMaxHp;
	}

	public float GetObjHitRange()
	{
		return mGeneralParamData.paramObjectHitRange;
	}

	public float GetBulletHitRange()
	{
		return mGeneralParamData.paramBulletHitRange;
	}

	public int GetDefense()
	{
		return mGeneralParamData.paramDefense;
	}

	/// <summary>
	/// Depth is y minus the map's right-down y, plus 300. For example, a limit y of -1000 and a
	/// unit at y 200 give z = 1000 + 200 + 300 = 1500, so units higher on the map get larger z. It
	/// is skipped while hit checks are disabled.
	/// </summary>
	public void CalcPriority()
	{
		if( mGeneralHitEnable == true ){
			mPosPriority.x = transform.localPosition.x;
			mPosPriority.y = transform.localPosition.y;
			mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
			mPosPriority.z += 300.0f;
			transform.localPosition = mPosPriority;
		}
	}

	/// <summary>
	/// Same depth formula as CalcPriority, without the hit-enable check, for setting the initial
	/// position.
	/// </summary>
	public void SetInitPrio()
	{
		mPosPriority.x = transform.localPosition.x;
		mPosPriority.y = transform.localPosition.y;
		mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
		mPosPriority.z += 300.0f;
		transform.localPosition = mPosPriority;
	}

	/// <summary>
	/// Faces right when mPosVec.x is zero or more, otherwise turns 180 degrees about Y.
	/// mAnimRightFlag makes the rotation change only when the side flips.
	/// </summary>
	private void CalcAnimPlane()
	{
		if( mGeneralHitEnable == true ){
			if( mPosVec.x >= 0.0f ){
				if( mAnimRightFlag == false ){
					transform.rotation = Quaternion.Euler( 0.0f , 0.0f , 0.0f );
					mAnimRightFlag = true;
				}
			}
			else{
				if( mAnimRightFlag == true ){
					transform.rotation = Quaternion.Euler( 0.0f , REVERSAL_ANGLE , 0.0f );
					mAnimRightFlag = false;
				}
			}
		}
	}

	public Vector2 GetNowPosition()
	{
		Vector2 vNowPos = new Vector2( transform.localPosition.x , transform.localPosition.y );
		return vNowPos;
	}

	public Vector3 GetTransPosition()
	{
		return transform.localPosition;
	}

	/// <summary>
	/// z is reset to 0 and then recomputed by CalcPriority.
	/// </summary>
	public void SetNowPosition( Vector2 set )
	{
		transform.localPosition = new Vector3( set.x , set.y , 0 );
		CalcPriority();
	}

	public void SetNowPosition( float fX , float fY )
	{
		transform.localPosition = new Vector3( fX , fY , 0 );
		CalcPriority();
	}

	public Vector2 GetNowVec()
	{
		return mPosVec;
	}
	
	public void SetNowVec( Vector2 set )
	{
		mPosVec = set;
	}

	public int GetMapNo()
	{
		return mTileMapNo;
	}

	/// <summary>
	/// Fade example: SetFadeOut sets count 10 and step -0.1. The next nine ticks give alpha 0.9
	/// down to 0.1, and the tenth snaps it to 0 and ends the fade. Fades paint mFadeColor, which is
	/// white, so any damage tint is replaced.
	/// </summary>
	private void FadeUpdate()
	{
		if( mFadeEnd == false ){
			if( mFadeCount > 0 ){
				--mFadeCount;
				if( mFadeCount <= 0 ){
					if( mFadeInAlpha == true ){ 
						mChangeAlpha = DEFAULT_SCALE;
					}
					else if( mFadeOutAlpha == true ){ 
						mChangeAlpha = 0;
					}
					mFadeEnd = true;
				}
				else{
					mChangeAlpha += mAddAlpha;
				}
				mFadeColor.a = mChangeAlpha;
				mSpRenderer.color = mFadeColor;
			}
		}
		else if( ( mFadeInAlpha == true ) && ( mColorCount > 0 ) ){
			--mColorCount;
			if( mColorCount <= 0 ){
				mSpRenderer.color = mColor;
			}
			else{
				mChangeColor += mSubColor;
				mSpRenderer.color = mChangeColor;
			}
		}
	}

	/// <summary>
	/// The step is the target alpha divided over 10 ticks; mChangeAlpha restarts at 1 whatever the
	/// current alpha.
	/// </summary>
	public void SetFadeOut()
	{
		mFadeCount = 10;
		mChangeAlpha = DEFAULT_SCALE;
		mAddAlpha = -( mAlpha / mFadeCount );
		mFadeOutAlpha = true;
		mFadeInAlpha = false;
		mFadeEnd = false;
	}
	
	public void SetFadeIn()
	{
		mFadeCount = 10;
		mChangeAlpha = 0;
		mAddAlpha = mAlpha / mFadeCount;
		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = false;
	}

	public bool IsFade()
	{
		bool ret = false;
		if( mFadeEnd == false ){
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Fades back in only if the last fade was a fade-out, so repeated calls do not restart a
	/// visible unit's fade.
	/// </summary>
	public void SetBaseFade()
	{
		if( mFadeInAlpha == false ){
			SetFadeIn();
		}
	}

	/// <summary>
	/// Only living units enter skill wait. The sprite returns to its base colour and the HP bar is
	/// hidden until CheckSkillWait or CheckSkillDamage shows it again.
	/// </summary>
	public void SetSkillWait()
	{
		if( ( mGeneralParamData.paramHp > 0 ) && ( mGeneralState != eGENERAL_STATE.eSTATE_SKILL_WAIT ) && ( mGeneralState != eGENERAL_STATE.eSTATE_SKILL_DAMAGE ) ){
			mGeneralState = eGENERAL_STATE.eSTATE_SKILL_WAIT;
			mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
			mSpRenderer.color = mColor;
			mUnitHpBar.SetActive( false );
		}
	}

	/// <summary>
	/// While the skill scene lasts, it returns the unit to the wait animation once any other
	/// animation ends. When the scene ends, it restores WAIT, the HP bar and the base fade.
	/// </summary>
	private void CheckSkillWait()
	{
		if( mBattleManager.GetGameSkillFlag() == true ){
			if( ( mGeneralAnim.IsAnimEnd() == true ) && ( mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT ) ){
				mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
			}
		}
		else{
			mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
			mUnitHpBar.SetActive( true );
			SetBaseFade();
		}
	}

	/// <summary>
	/// No HP or state check; the unit leaves SKILL_DAMAGE only through CheckSkillDamage once the
	/// skill flag clears.
	/// </summary>
	public void SetSkillDamage()
	{
		mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DAMAGE );
		mGeneralState = eGENERAL_STATE.eSTATE_SKILL_DAMAGE;
	}

	private void CheckSkillDamage()
	{
		if( mBattleManager.GetGameSkillFlag() == false ){
			mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
			mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
			SetBaseFade();
			mUnitHpBar.SetActive( true );
		}
	}

	/// <summary>
	/// Damage numbers are dropped once the unit is in DEATH state.
	/// </summary>
	public void SetDamageVal( int set , bool critical = false , int nVal = 0 , bool bRand = true)
	{
		if( mGeneralState != eGENERAL_STATE.eSTATE_DEATH ){
			mUnitDamage.SetDamage( set , critical , nVal , bRand);
		}
	}

	/// <summary>
	/// Only living units enter CONTINUE, which freezes most of FixedUpdate for them.
	/// </summary>
	public void ContinueSelectWait()
	{
		if( mGeneralParamData.paramHp > 0 ){
			mGeneralState = eGENERAL_STATE.eSTATE_CONTINUE;
			mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
		}
	}

	/// <summary>
	/// Within this class nothing sets the flag to false, so after this call the hit-enable checks
	/// pass.
	/// </summary>
	private void HitEnableCheck()
	{
		mGeneralHitEnable = true;
	}

	public bool IsContinue()
	{
		if( mGeneralState == eGENERAL_STATE.eSTATE_CONTINUE )
			return true;
		return false;
	}

	public bool IsSkillDamage()
	{
		if( mGeneralState == eGENERAL_STATE.eSTATE_SKILL_DAMAGE )
			return true;
		return false;
	}

	public bool IsDeath()
	{
		if( mGeneralState == eGENERAL_STATE.eSTATE_DEATH )
			return true;
		return false;
	}

	/// <summary>
	/// After a win, nothing changes. Otherwise the move animation starts at once when flagged. When
	/// not moving, it waits for the current animation to end, then plays heal if any hit-enabled
	/// player unit shows a heal effect, or else wait.
	/// </summary>
	private void WaitAnim()
	{
		if( mBattleWinFlag == true )
			return;

		if( mGeneralState == eGENERAL_STATE.eSTATE_WAIT ){
			if( mMoveAnimFlag == false ){
				if( mGeneralAnim.IsAnimEnd() == true ){
					bool bHeal = false;
					for( int i=0; i<mBattleManager.GetPlayerHitEnableCount(); i= i+1 )
					{
						int nPlayerID = mBattleManager.GetPlayerHitEnableID( i );
						if( mBattleManager.GetPlayerUnit( nPlayerID ).IsHealEffect() == true ){
							bHeal = true;
						}
					}

					if( bHeal == true ){
						if( mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_HEAL ){
							mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_HEAL );
						}
					}
					else if( mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT ){
						mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
					}
				}
			}
			else if( mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE ){
				mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE );
			}
		}
	}

	private void GeneralDeath()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// The flag is always stored, but the sprite is only recoloured while the skill menu is open.
	/// </summary>
	public void SetSkillRangeFlag( bool set )
	{
		mSkillRange = set;
		if( mBattleManager.GetGameSkillMenuFlag() == true ){
			if( mSkillRange == true ){
				mSpRenderer.color = mSkillRangeColor;
			}
			else{
				mSpRenderer.color = mColor;
			}
		}
	}

	/// <summary>
	/// A unit with no HP is never reported as in range, whatever the stored flag.
	/// </summary>
	public bool IsSkillRangeFlag()
	{
		if( mGeneralParamData.paramHp <= 0 )
			return false;
		return mSkillRange;
	}

	/// <summary>
	/// Restores full HP, wait state, the HP bar and depth. The fade and tint state are left as they
	/// are.
	/// </summary>
	public void ResetParam()
	{
		mMoveAnimFlag = false;
		mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
		mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
		mGeneralParamData.paramHp = mParamMaxHp;
		mUnitHpBar.SetHp( mGeneralParamData.paramHp );
		mUnitHpBar.SetActive( true );
		CalcPriority();
	}

	/// <summary>
	/// Pairs with ReturnColor: it saves the renderer's current colour so it can be put back later.
	/// </summary>
	public void KeepColor()
	{
		mBaseColor = mSpRenderer.color;
	}

	public void ReturnColor()
	{
		mSpRenderer.color = mBaseColor;
	}

	/// <summary>
	/// The damage popup follows only while hit checks are enabled, but the HP bar follows whenever
	/// the object is active. Each is offset upward by its own parameter.
	/// </summary>
	private void UpdateUnitIcon()
	{
		if( ( mGeneralHitEnable == true ) && ( gameObject.activeSelf == true ) ){ 
			mUnitDamage.SetPosition( transform.localPosition.x , transform.localPosition.y + mGeneralParamData.paramIconOffset );
		}
		if( ( gameObject.activeSelf == true ) ){ 
			mUnitHpBar.SetPosition( transform.localPosition.x , transform.localPosition.y + mGeneralParamData.paramHpBarOffset );
		}
	}

	/// <summary>
	/// Called on every tick in DEATH. It ends any fade, clears the skill-range flag, paints the
	/// sprite white and plays the down animation.
	/// </summary>
	private void SetDeath()
	{
		mFadeEnd = true;
		mFadeInAlpha = true;
		mSkillRange = false;
		mChangeColor.r = DEFAULT_SCALE;
		mChangeColor.g = DEFAULT_SCALE;
		mChangeColor.b = DEFAULT_SCALE;
		mChangeColor.a = DEFAULT_SCALE;
		mSpRenderer.color = mChangeColor;
		mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DOWN );
	}
	
	/// <summary>
	/// Only living units return to the wait animation; fallen units keep their down pose.
	/// </summary>
	public void SetGameEnd()
	{
		if( mGeneralParamData.paramHp > 0 ){
			mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT );
		}
	}
	
	public void SetMoveAnimeFlag( bool bSet )
	{
		mMoveAnimFlag = bSet;
	}
	
	public bool GetMoveAnimeFlag()
	{
		return mMoveAnimFlag;
	}

	/// <summary>
	/// Picks a free slot nearest to vPos. It prefers slots whose point is at least CHECK_REC_LEN
	/// from every living player unit other than index nID, and otherwise falls back to the nearest
	/// free slot. It returns -1 when all five are reserved. Because of "&gt;=", a later slot wins a
	/// tie.
	/// </summary>
	public int GetRecoveryPosID( Vector2 vPos , int nID )
	{
		int nIDx = -1;
		float fLength = float.MaxValue;
		int nIDy = -1;
		float fLengthY = float.MaxValue;
		Vector2 vRecoveryPos;
		vRecoveryPos = new Vector2();
		for( int i=0; i<5; i++ )
		{
			if( mRecoveryUseID[i] == -1 ){
				vRecoveryPos.x = transform.localPosition.x + mBaseRecoveryPos[i].x;
				vRecoveryPos.y = transform.localPosition.y + mBaseRecoveryPos[i].y;
				float fA = CollisionUtil.FastDistance(  vRecoveryPos , vPos );
				if( fLength >= fA ){
					bool bPosCheck = true;
					for( int j=0; j<5; j++ )
					{
						// Player units are read by index 0 to 4, so nID is taken as this caller's
						// player index, and five player units must exist.
						if( ( nID != j ) && ( mBattleManager.GetPlayerUnit( j ).GetHp() > 0 ) ){
							float fB = CollisionUtil.FastDistance(  vRecoveryPos , mBattleManager.GetPlayerUnit( j ).GetNowPosition() );
							if( fB < CHECK_REC_LEN ){
								bPosCheck = false;
							}
						}
					}
					if( bPosCheck == true ){
						fLength = fA;
						nIDx = i;
					}
				}
				if( fLengthY >= fA ){
					fLengthY = fA;
					nIDy = i;
				}
			}
		}
		if( nIDx == -1 ){
			nIDx = nIDy;
		}
		return nIDx;
	}

	/// <summary>
	/// There is no range check, so nID must be 0 to 4; a -1 from GetRecoveryPosID must be handled
	/// before calling.
	/// </summary>
	public Vector2 GetRecoveryPos( int nID )
	{
		Vector2 vRecoveryPos = new Vector2( transform.localPosition.x + mBaseRecoveryPos[nID].x ,transform.localPosition.y + mBaseRecoveryPos[nID].y );
		return vRecoveryPos;
	}

	/// <summary>
	/// Reserves slot nID for unit nUnitID until SetDamage releases it.
	/// </summary>
	public void SetRecoveryUseID( int nID , int nUnitID )
	{
		mRecoveryUseID[nID] = nUnitID;
	}
	
	public void SetSummonAnim()
	{
		if( mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE ){
			mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_SUMMON );
		}
	}
	
	/// <summary>
	/// mBattleWinFlag makes WaitAnim return early from then on; nothing in this class clears it.
	/// </summary>
	public void SetWinAnim()
	{
		mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WIN );
		mBattleWinFlag = true;
	}
	
	public void SetAniUpAnim()
	{
		if( mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE ){
			mGeneralAnim.PlayAnim( eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_ANIUP );
		}
	}

	/// <summary>
	/// Ticks of damage-number display left, 8 per queued entry.
	/// </summary>
	int mMultiDamageViewCount;
	List<MultiBulletInfo> mMultiData = new List<MultiBulletInfo>();

	/// <summary>
	/// Update and Miss are stored, but ManageMultiDamageView passes only damage, critical and type
	/// on.
	/// </summary>
	class MultiBulletInfo
	{
		public MultiBulletInfo( int _damage , bool _critical,int _type , bool _update, bool _miss )
		{
			DamageData = _damage;
			Critical = _critical;
			DamageType = _type;
			Update = _update;
			Miss = _miss;
		}

		public int DamageData { get; private set; }
		public bool Critical { get; private set; }
		public int DamageType { get; private set; }
		public bool Update { get; private set; }
		public bool Miss { get; private set; }
	}


	/// <summary>
	/// Queues a damage number and adds 8 display ticks for it.
	/// </summary>
	public void SetMultiDamageVal( int _damage , bool _critical,int _type = 0 , bool _update = false, bool _miss = false)
	{
		mMultiData.Add(new MultiBulletInfo(_damage, _critical, _type, _update , _miss));
		mMultiDamageViewCount += 8;
	}

	/// <summary>
	/// Example with two entries queued at once: the count is 16. The tick at 16 shows the first
	/// entry, the tick at 8 shows the second, and the count reaches 0 eight ticks later. DamageType
	/// is passed as nVal, with randomness off.
	/// </summary>
	private void ManageMultiDamageView()
	{
		if( mMultiDamageViewCount <= 0 )
		{
			return;
		}
		
		if( mMultiDamageViewCount % 8 == 0 )
		{
			SetDamageVal( mMultiData[0].DamageData , mMultiData[0].Critical , mMultiData[0].DamageType , false );
			mMultiData.RemoveAt(0);
		}
		mMultiDamageViewCount--;
	}

}

/*
 * Builds a battle unit's attached UI, status-effect objects and bullet pool, and resets its
 * per-battle state. Start then reads map bounds and seeds the HP bar. Each physics step,
 * FixedUpdate shows or hides a rush trail effect and handles HP reaching zero. SetDamage applies
 * incoming hits: it may drop them, hand them to a guarding unit, or subtract HP, tint the sprite,
 * update battle totals and play a damage animation. PushBack moves the unit along a knock-back
 * vector, and CalcPriority derives z from y. SetUnitFirstInit has to run before Start, because
 * Start reads mBattleManager and the objects created there.
 */
using UnityEngine;

//! ユニットの基礎クラス

public partial class UnitBase : MonoBehaviour, IArmyParam
{
	//! シーン最初のステート処理
	/*!
		@param cBattleManager BattleManagerスクリプト
		@return 無し
		@attention 無し
	*/
	public void SetUnitFirstInit( BattleManager_Script cBattleManager, bool bPlayer, bool bClan = false, int BulletMax = 1 ){
		// Every later step, and Start, FixedUpdate and SetDamage, go through this manager
		// reference, so it must be set first.
		mBattleManager = cBattleManager;
		// With bClan true these lookups are skipped and both fields keep whatever they already
		// held; SetDamage, PushBack and FixedUpdate still dereference them.
		if ( !bClan ){
		mUnitAnim = GetComponentInChildren<UnitBaseAnim>();
		mSpRenderer = GetComponentInChildren<SpriteRenderer>();
		}
		//UI系は先に生成しておく
		//アイコン
		GameObject objIcon = Instantiate(mBattleManager.GetIconObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
		// tPanelMain is the shared parent for the icon, HP bar, damage view, bullets, target
		// marker and, further down, the unit itself.
		tPanelMain = mBattleManager.GetPanelMainTransform();
		// Assigning transform.parent keeps the world transform, so the local scale is reset to 1
		// on the next line.
		objIcon.transform.parent = tPanelMain;
		objIcon.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		mUnitIcon = objIcon.GetComponent<UnitIcon_Script>();
		mUnitIcon.FirstInit();
		//体力
		GameObject objHpBar = Instantiate(mBattleManager.GetHpBarObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
		objHpBar.transform.parent = tPanelMain;
		objHpBar.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		mUnitHpBar = objHpBar.GetComponent<UnitHpBar_Script>();
		mUnitHpBar.FirstInit();
		//ダメージ表示
		GameObject objDamage = Instantiate(mBattleManager.GetDamageObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
		objDamage.transform.parent = tPanelMain;
		objDamage.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		mUnitDamage = objDamage.GetComponent<UnitDamage>();
		mUnitDamage.FirstInit();
		//バリア表示
		if ( mBattleManager.GetBarrierObj() != null ){
			mUnitBarrier = Instantiate(mBattleManager.GetBarrierObj());
			// Overlays are parented to the unit rather than the panel so they follow it, and they
			// start inactive until a status turns them on.
			mUnitBarrier.transform.parent = transform;
			mUnitBarrier.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitBarrier.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitBarrier.SetActive(false);
		}
		//スロー表示（移動系）
		if ( mBattleManager.GetSlowObj() != null ){
			mUnitSlow = Instantiate(mBattleManager.GetSlowObj());
			mUnitSlow.transform.parent = transform;
			mUnitSlow.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitSlow.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitSlow.SetActive(false);
		}
		//スロー表示（体力・魔法 比率低下系）
		if ( mBattleManager.GetDarkObj() != null ){
			mUnitDark = Instantiate(mBattleManager.GetDarkObj());
			mUnitDark.transform.parent = transform;
			mUnitDark.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitDark.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitDark.SetActive(false);
		}
		//ステータス系ステータット比率増加
		if ( mBattleManager.GetAtkUpObj() != null ){
			mUnitAtkUp = Instantiate(mBattleManager.GetAtkUpObj());
			mUnitAtkUp.transform.parent = transform;
			mUnitAtkUp.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitAtkUp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitAtkUp.SetActive(false);
		}
		//ステータス系ステータット比率減少
		if ( mBattleManager.GetAtkDownObj() != null ){
			mUnitAtkDown = Instantiate(mBattleManager.GetAtkDownObj());
			mUnitAtkDown.transform.parent = transform;
			mUnitAtkDown.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitAtkDown.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitAtkDown.SetActive(false);
		}
		//ステータス系防御比率増加
		if ( mBattleManager.GetDefUpObj() != null ){
			mUnitDefUp = Instantiate(mBattleManager.GetDefUpObj());
			mUnitDefUp.transform.parent = transform;
			mUnitDefUp.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitDefUp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitDefUp.SetActive(false);
		}
		//ステータス系防御比率減少
		if ( mBattleManager.GetDefDownObj() != null ){
			mUnitDefDown = Instantiate(mBattleManager.GetDefDownObj());
			mUnitDefDown.transform.parent = transform;
			mUnitDefDown.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitDefDown.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitDefDown.SetActive(false);
		}
		//ステータス系仰え攻撃力・魔法力低下
		if ( mBattleManager.GetAtkSlowObj() != null ){
			mUnitAtkSlow = Instantiate(mBattleManager.GetAtkSlowObj());
			mUnitAtkSlow.transform.parent = transform;
			mUnitAtkSlow.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitAtkSlow.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitAtkSlow.SetActive(false);
		}
		//ステータス系カバー
		if ( mBattleManager.GetCoverObj() != null ){
			mUnitCover = Instantiate(mBattleManager.GetCoverObj());
			mUnitCover.transform.parent = transform;
			mUnitCover.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			mUnitCover.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitCover.SetActive(false);
		}
		// Players get the element icon, name label, max-skill effect and heal effect; enemies get
		// only the max-skill effect, and only in arena or tower mode. Start calls SetMapLimitY on
		// mUnitEffect under the same conditions.
		if ( bPlayer ){
			GameObject objElement = Instantiate(mBattleManager.GetElementObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
			objElement.transform.parent = tPanelMain;
			objElement.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitElement = objElement.GetComponent<UnitElementIcon>();
			mUnitElement.FirstInit();
			GameObject objName = Instantiate(mBattleManager.GetNameObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
			mUnitName= objName.GetComponent<UnitUserName>();
			// The name label goes under the UI panel, not tPanelMain, and FirstInit receives both
			// cameras plus tPanelMain.
			mUnitName.transform.parent = mBattleManager.GetUIPanelObj().transform;	//ここはそのままでいい
			mUnitName.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitName.FirstInit(mBattleManager.GetMainCamera(),mBattleManager.GetUICamera(),tPanelMain);
			GameObject objEffect = Instantiate(mBattleManager.GetEffectObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
			objEffect.transform.parent = tPanelMain;
			objEffect.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitEffect = objEffect.GetComponent<UnitSkillMaxEffect>();
			mUnitEffect.FirstInit();
			GameObject objHeal = Instantiate(mBattleManager.GetHealObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
			objHeal.transform.parent = tPanelMain;
			objHeal.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitHeal = objHeal.GetComponent<UnitHealEffect>();
			mUnitHeal.FirstInit();
		} else {
			if ( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() ){
				GameObject objEffect = Instantiate(mBattleManager.GetEffectObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
				objEffect.transform.parent = tPanelMain;
				objEffect.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				mUnitEffect = objEffect.GetComponent<UnitSkillMaxEffect>();
				mUnitEffect.FirstInit();
			}
		}
		// Bullets form a fixed pool of BulletMax entries created up front; a BulletMax of 0 gives
		// an empty array.
		mBulletCount = 0;
		//Bulletの個数
		mBulletMax = BulletMax;
		mUnitBullet= new Bullet_Script[mBulletMax];
		for( int i=0; i<mBulletMax; i++ ){
			GameObject objBullet = Instantiate(mBattleManager.GetBulletObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
			objBullet.transform.parent = tPanelMain;
			objBullet.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			mUnitBullet[i] = objBullet.GetComponent<Bullet_Script>();
			// Each bullet receives a back-reference to this unit and to the manager.
			mUnitBullet[i].SetBulletFirstInit(this,mBattleManager);
		}
		//狙いはUnit内で1個だけ
		//執拗にtPanelMainの子に
		GameObject objUnitTarget = Instantiate(mBattleManager.GetTargetObj(), new Vector3(0.0f,0.0f,0.0f), Quaternion.identity);
		objUnitTarget.transform.parent = tPanelMain;
		objUnitTarget.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		mUnitTarget = objUnitTarget.GetComponent<UnitSkillTarget>();
		mUnitTarget.FirstInit();

		// Moving the unit under tPanelMain puts it in the same local space as its UI and bullets,
		// so localPosition values such as the hit-effect position in SetDamage can be compared
		// directly.
		transform.parent = tPanelMain;
		
		mUnitID = 0;	//射撃での誤爆をさける場合
		// Target, order and impediment IDs use -1 for "none".
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mTargetBossID = -1;
		mTargetOrderUnitID = -1;
		mTargetOrderGeneralID = -1;
		mTargetOrderBossID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mImpedimentBossID = -1;
		mBridgeNo = 0;
		mPeakNo = 0;
		mPeakMoveVal = 0;
		mPlayerLockFlag = false;
		mPeakMoveFlag = false;
		mTargetPeak = false;
		mNextPeak = false;
		mEndPeak = false;
		mPriorityHit = false;
		mPosInstantiateX = 0.0f;
		mPosInstantiateY = 0.0f;
		mPosPointX = 0.0f;
		mPosPointY = 0.0f;
		mAvoidancePointX = 0.0f;
		mAvoidancePointY = 0.0f;
		// Read after the reparenting above, so the stored position is in tPanelMain's local space.
		mBeforePosX = transform.localPosition.x;
		mBeforePosY = transform.localPosition.y;
		mDamageBasePosX = mBeforePosX;
		mDamageBasePosY = mBeforePosY;
		// Attack timing is measured from this moment.
		mAttackStart = Time.time;
		mPushSub = 0.0f;
		mBlockObjRange = 0.0f;
		mPosVec = new Vector2();
		mPushVec = new Vector2();
		mSkillVec = new Vector2();
		mSkillDamageVec = new Vector2();
		mCheckPos = new Vector2[4];
		mPosPriority = new Vector3();
		mStartSkillPos = new Vector3();
		mBeforeSkillPos = new Vector3();
		mContinuePush = false;
		mMarchMode = false;
		mManualMarchMode = false;
		mSkillUseFlag = false;
		mSkillDamageShake = false;
		mSkillDamagePush = false;
		mSkillDamageShakeTime = 0.0f;
		mSkillDamagePushSpeed = 0.0f;
		mSkillWaitDamageEnable = false;
		mSkillWaitCritical = false;
		mSkillWaitElement = 0;
		mTileMapNo = 0;
		mUnitMapAttr = 0;
		mCheckBlock = new int[MAX_CHECK_BLOCK];
		mChargeAtkFlag = false;
		mDeathFlag = false;
		mRecoverySelect = false;
		mRecoveryCancelFlag = false;
		mCheckHit = false;
		mUnitHitEnable = false;
		mFriendUnitFlag = false;
		mPlayerHitEnable = true;
		mGvGUnitFlag = false;
		mGvGActiveFlag = false;
		mGvGActiveTime = 0.0f;
		mSkillRange = false;
		mEventItemFlag = false;
		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = true;
		mAlpha = 1.0f;
		mChangeAlpha = 1.0f;
		mAddAlpha = 0.0f;
		mFadeCount = 0;
		mAtkUnitID = -1;
		mPoisonAtkUnitID = -1;
		mAtkUnitSkill = false;
		// Element values are sized 6 and army values 8; GetElementVal and GetArmyVal index them by
		// casting the enum, so those enum values must stay below these sizes.
		mParamElementVal = new float[6];
		mParamArmyVal = new float[8];
		mParamAvoidVal = new int[8];
		mParamAvoidElementVal = new int[6];
		mLevelUpHpRate = 0.0f;
		mLevelUpParamRate = 0.0f;
		mFadeColor = new Color(1.0f,1.0f,1.0f,1.0f);
		mColor = new Color(1.0f,1.0f,1.0f,1.0f);
		mChangeColor = new Color(1.0f,1.0f,1.0f,1.0f);
		mSubColor = new Color(1.0f,1.0f,1.0f,1.0f);
		mBaseColor = new Color(1.0f,1.0f,1.0f,1.0f);
		mColorCount = 0;
		// The unit begins in eSTATE_NONE and becomes eSTATE_DEATH only through FixedUpdate.
		mUnitState = eUNIT_STATE.eSTATE_NONE;
		mBeforeState = eUNIT_STATE.eSTATE_NONE;
		mTargetType = eCHOICE_TYPE.eSOLDIER;
		mPlayerFlag = bPlayer;
		mLockTarget = false;
		mLockTouchTarget = false;
		mAnimRightFlag = true;
		mGameEndFlag = false;
		mRaidFlag = false;
		mKillerUnitFlag = false;
		mKillerRateVal = 0.0f;
		mSkillDamageRate = 1.0f;
		mExAuraSpeed = 1.0f;
		// Every Additional* array is indexed by AdditionalType and sized to AdditionalType.Max.
		mAdditionalTypeFlag = new bool[(int)AdditionalType.Max];
		mAdditionalCount = new int[(int)AdditionalType.Max];
		mAdditionalCountMax = new int[(int)AdditionalType.Max];
		mAdditionalRate = new float[(int)AdditionalType.Max];
		mAdditionalVal = new int[(int)AdditionalType.Max];
		mAdditionalUseUnit = new int[(int)AdditionalType.Max];

		mGvGEnemyUnit = false;
		mLateDrawSkipFlag = false;
		mLateDrawDamageVal = 0;
		mLateDrawRecoveryVal = -1;
		mMultiBulletCount = 0;
		mBitTargetType = eCHOICE_TYPE.eSOLDIER;
		mBitTargetUnitID = -1;
		mBitTargetGeneralID = -1;
		mBitTargetBossID = -1;
		mBitActive = false;
		mBitAttackStart = Time.time;
		// New arrays already hold false and 0, so the loop mainly sets mAdditionalUseUnit to -1,
		// meaning no owning unit. SetDamage's MatoGuard check compares against that value.
		for( int i=0; i<(int)AdditionalType.Max; i++ ){
			mAdditionalTypeFlag[i] = false;
			mAdditionalCount[i] = 0;
			mAdditionalCountMax[i] = 0;
			mAdditionalRate[i] = 0;
			mAdditionalVal[i] = 0;
			mAdditionalUseUnit[i] = -1;
		}
		// Player units hide this HP bar.
		if ( mPlayerFlag ){
			mUnitHpBar.SetActive(false);
		}
		mBulletEx = null;
		mArenaMode = false;
		// Arena and tower battles are both cached as mArenaMode, which Start uses to give enemies
		// effect clamping.
		if ( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() ){
			mArenaMode = true;
		}
	}

	//! 開始直後の処理
	/*!
		@param なし
		@return 無し
		@attention 無し
	*/
	protected virtual void Start(){
		// Limits 0 and 3 are stored as the two map corners; mMapLimitRD.y is later used for effect
		// clamping and as the depth base in CalcPriority.
		mMapLimitLU = mBattleManager.GetTileMap().GetPostRaceLimited(0);
		mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited(3);
		
		mTileTipWidth = mBattleManager.GetTileMap().GetTipWidth();
		mTileTipHeight = mBattleManager.GetTileMap().GetTipHeight();
		mTileMapWidth = mBattleManager.GetTileMap().GetMapWidth();
		mTileMapHeight = mBattleManager.GetTileMap().GetMapHeight();
		if ( mPlayerFlag ){
			mUnitEffect.SetMapLimitY( mMapLimitRD.y );
			mUnitHeal.SetMapLimitY( mMapLimitRD.y );
			// Players pass -1 as the current-HP argument.
			mUnitHpBar.SetInitHpData( mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.ePLAYER_HP, (int)mArmyParamData.paramElementType, -1 );
		} else {
			if ( mArenaMode ){
				mUnitEffect.SetMapLimitY( mMapLimitRD.y );
			}
			// For this enemy kind the bar is set up with paramHp as its base and currentHp as its
			// current value, the sprite faces a fixed way, and only then is paramHp replaced. For
			// example, paramHp 1000 and currentHp 400 give a bar of 400 out of 1000, after which
			// paramHp is 400.
			if ( mArmyParamData.paramID == GVGInfo.ENEMY_JUEL ){
				mUnitHpBar.SetInitHpData( mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.eENEMY_HP, (int)mArmyParamData.paramElementType, mArmyParamData.currentHp );
				mAnimRightFlag = false;
				transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				mArmyParamData.paramHp = mArmyParamData.currentHp; 
			} else {
				// Tower battles pass the saved currentHp; other battles pass -1.
				mUnitHpBar.SetInitHpData( mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.eENEMY_HP, (int)mArmyParamData.paramElementType, mBattleManager.GetTowerModeFlag() ? mArmyParamData.currentHp : -1 );
			}
			// In tower mode paramHp is overwritten after the bar is set up, so damage starts from
			// the saved value.
			if ( mBattleManager.GetTowerModeFlag() ){
				mArmyParamData.paramHp = mArmyParamData.currentHp;
			}
		}
	}

	//! FixedUpdate
	/*!
		@param 無し
		@return 無し
		@attention 無し
	*/
	protected virtual void FixedUpdate(){
		// The position is recorded before this step's movement.
		mBeforePosX = transform.localPosition.x;
		mBeforePosY = transform.localPosition.y;
		bool bEffect = false;
		// mIsRush is set to true here but never cleared here, except in the HP-zero branch below.
		if ( IsRushStatus() ){
			mIsRush = IsRushStatus();
		}
		// The trail appears only for a living knight with attack range below 100, while the
		// trooper setting is active, mRushTime has passed move_effect_time and mRushAttack is
		// still under count.
		if ( mUnitState != eUNIT_STATE.eSTATE_DEATH &&
			mArmyParamData.paramAttackRange < 100.0f && GetArmyType() == eARMY_TYPE.eKNIGHT && 
			dataContainer.TrooperParam.active == 1 && dataContainer.TrooperParam.move_effect_time < mRushTime && mRushAttack < dataContainer.TrooperParam.count ){
			// Players always show the trail; enemies show it only in arena, tower or GvG battles.
			if ( mPlayerFlag ){
				bEffect = true;
			} else {
				if ( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() || mBattleManager.GetGvGModeFlag() ){
					bEffect = true;
				}
			}
		}
		// The trail is also hidden while the manager's game-skill flag is set.
		if ( bEffect && ! mBattleManager.GetGameSkillFlag() ){
			// The effect is created once on first need, then reused and toggled.
			if ( mRushMoveEffect == null ){
				mRushMoveEffect = mBattleManager.GetEffectManager().GeBullettParticle( dataContainer.TrooperParam.move_effect );
				mRushMoveEffect.transform.parent = transform.parent;
				mRushMoveEffect.transform.localScale = Vector3.one;
				// Sound-effect volume is applied once, when the effect is created, including
				// inactive child sources.
				AudioSource[] cAudios = mRushMoveEffect.GetComponentsInChildren<AudioSource>(true);
				foreach( AudioSource volAudio in cAudios ){
					volAudio.volume = CommonAudio.GetSeVolume();
				}
			}
			mRushMoveEffect.transform.localPosition = gameObject.transform.localPosition;
			// Facing right or up-right leaves no rotation, and facing left or up-left rotates by
			// REVERSAL_ANGLE about y. Any other direction keeps the previous rotation.
			switch( mUnitAnim.GetAnimDir() ){
			case eUNIT_ANIM_DIR.eDIR_R:	//　右
			case eUNIT_ANIM_DIR.eDIR_RU:	//　右上
				mRushMoveEffect.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				break;
			case eUNIT_ANIM_DIR.eDIR_L:	//　左
			case eUNIT_ANIM_DIR.eDIR_LU:	//　左上
				mRushMoveEffect.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
				break;
			}
			mRushMoveEffect.SetActive(true);
		} else {
			if ( mRushMoveEffect != null ){
				mRushMoveEffect.SetActive(false);
			}
		}
		// At zero or below, rush state is cleared first. Ex skill 33 triggers a revival; otherwise
		// the unit becomes eSTATE_DEATH unless ex skill 21 is granted, in which case the state is
		// left as is.
		if ( mArmyParamData.paramHp <= 0 ){
			//死ぬ前にスキル待機の解除
			mIsRush = false;
			mRushTime = 0.0f;
			mRushStopTime = 0;
			if ( CheckGrantExSkill(33) ){
				ExSkillRevival();
			} else if ( ! CheckGrantExSkill(21) ){
				mUnitState = eUNIT_STATE.eSTATE_DEATH;
			}
		}
		// Runs on every step, whether or not the unit is alive.
		ManageMultiDamageView();
	}

	//! ターゲットを外れて押し戻される場合
	/*!
		@param なし
		@return 無し
		@attention 無し
	*/
	protected bool PushBack(){
		// Returns true only on the step the push ends and the wait animation is started.
		bool bSet = false;
		// Decelerating push: speed drops by mPushSub each step before moving. With speed 5 and sub
		// 2, the unit moves 3, then 1, then stops when speed reaches -1.
		if ( ! mContinuePush ){
			mPushSpeed -= mPushSub;
			if ( mPushSpeed <= 0.0f ){
				if ( ! mDeathFlag ){
					mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
					bSet = true;
				} else {
					// A dead unit ends its push with HP forced to 0, so FixedUpdate's zero-HP path
					// takes over, and the method returns false.
					mArmyParamData.paramHp = 0;
				}
			} else {
				//毎フレームに押し戻し
				float fPush = mPushSpeed;
				Vector3 cVec;
				cVec = new Vector3(mPushVec.x*fPush,mPushVec.y*fPush,0.0f);
				transform.localPosition += cVec;
			}
		} else {
			//毎フレームに押し戻し
			float fPush = mPushSpeed;
			Vector3 cVec;
			cVec = new Vector3(mPushVec.x*fPush,mPushVec.y*fPush,0.0f);
			transform.localPosition += cVec;
			if ( ! mUnitHitEnable ){
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
				mContinuePush = false;
				bSet = true;
			}
		}
		return( bSet );
	}

	//! 自分に攻撃された時の処理
	/*!
		@param attacker 攻撃者
		@return 無し
		@attention 無し
	*/
	public void SetDamage( UnitBase attacker, int damage, bool effect, bool magic = false, bool miss = false, bool autoSkill = false, bool check = true, bool skill = false ){
		// Hits are accepted while HP is positive, or with autoSkill even at zero or below.
		if ( mArmyParamData.paramHp > 0 || autoSkill ){
			// A shield, a miss or stealth drops the hit completely: no HP change, no totals, no
			// attacker callback.
			if ( mAbilityShield || miss || mAdditionalTypeFlag[(int)AdditionalType.Stealth] ){
				return;
			}
			// FullGuard blocks every non-skill hit. Switching the object off and on restarts it,
			// using the skill's mArg8 index when it is 0 or more and the default FullGuard slot
			// otherwise.
			if ( ! skill && CheckGrantExSkill((int)ExtraSkillKinds.FullGuard) ){
				ExSkill[] cSkill = GetGrantExSkill((int)ExtraSkillKinds.FullGuard);
				if ( cSkill[0].mArg8 >= 0 ){
					mExSkillObject[cSkill[0].mArg8].SetActive(false);
					mExSkillObject[cSkill[0].mArg8].SetActive(true);
				} else {
					mExSkillObject[(int)EXSKIllObjectType.FullGuard].SetActive(false);
					mExSkillObject[(int)EXSKIllObjectType.FullGuard].SetActive(true);
				}
				return;
			}
			// When another unit holds MatoGuard on this one, the entire hit goes to that unit on
			// the same side, with check forced true and skill forced false, and this unit takes
			// nothing.
			if ( mAdditionalTypeFlag[(int)AdditionalType.MatoGuard] && mAdditionalUseUnit[(int)AdditionalType.MatoGuard] != mUnitID ){
				if ( mPlayerFlag ){
					mBattleManager.GetPlayerUnit(mAdditionalUseUnit[(int)AdditionalType.MatoGuard]).SetDamage(attacker,damage,effect,magic,miss,autoSkill,true,false);
				} else {
					mBattleManager.GetEnemyUnit(mAdditionalUseUnit[(int)AdditionalType.MatoGuard]).SetDamage(attacker,damage,effect,magic,miss,autoSkill,true,false);
				}
			} else {
				if ( attacker != null ){
					attacker.ExSkillArmyDebuff(this);
				}
				// 被エフェクト
				mChangeColor.r = COLOR_DAMAGE_R;
				mChangeColor.g = COLOR_DAMAGE_G;
				mChangeColor.b = COLOR_DAMAGE_B;
				mChangeColor.a = mAlpha;
				mColorCount = COLOR_DAMAGE_COUNT;
				mSpRenderer.color = mChangeColor;
				mSubColor = mColor - mChangeColor;
				mSubColor /= mColorCount;
				if ( attacker != null ){
					Debug.Log (attacker.gameObject.name + " - [" + damage + "]");
					// The attacker's running total counts the full damage, even when it exceeds
					// this unit's remaining HP.
					attacker.mTotalDamage += damage;
				} else {
					Debug.Log ("??? - [" + damage + "]");
				}
				// HP is not clamped and can go below zero.
				mArmyParamData.paramHp -= damage;
				if ( mRaidFlag ){
					mBattleManager.AddRaidDamage( damage );
				}
				// Only damage to enemies is added to the GvG and overall totals; raid damage is
				// added on either side when mRaidFlag is set.
				if ( ! mPlayerFlag ){
					if ( mBattleManager.GetGvGModeFlag() ){
						mBattleManager.AddGvGDamage( damage );
					}
					mBattleManager.AddDamageAll( damage );
				}
				mUnitHpBar.SetHp( mArmyParamData.paramHp );
				//damageがきたら回復は済んでいる（Moveで回復しないように。）
				mRecoveryCancelFlag = true;
				// ダメージ描画
				if ( effect && mArmyParamData.paramHp > 0 ){
					if ( mPlayerFlag ){
						mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcUnitHit, transform.localPosition.x+mArmyParamData.paramHitEffOffsetX, transform.localPosition.y+mArmyParamData.paramHitEffOffsetY );
					} else {
						mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcEnemyHit, transform.localPosition.x+mArmyParamData.paramHitEffOffsetX, transform.localPosition.y+mArmyParamData.paramHitEffOffsetY );
					}
				}
				// The damage animation starts only from the wait state. A berserker plays DAMAGE02
				// for magic hits and DAMAGE01 otherwise.
				if ( mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_WAIT ){
					if ( mArmyParamData.paramArmyType != eARMY_TYPE.eBERSERKER ){
						mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
					} else {
						if ( ! magic ){
							mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
						} else {
							mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE02, mPosVec );
						}
					}
				}
				// On a kill, enemies are recorded as crushed unless in a raid, and player units
				// outside GvG are reported to SetUnitWait by ID.
				if ( mArmyParamData.paramHp <= 0 ){
					if ( ! mPlayerFlag ){
						if ( ! mRaidFlag ){
							mBattleManager.AddRecordCrushingEnemy( mArmyParamData.paramKind );
						}
					} else {
						if ( ! mGvGUnitFlag ){
							mBattleManager.SetUnitWait( mUnitID );
						}
					}
				}
				// check lets the attacker react to the dealt damage.
				if ( check && attacker != null ){
					attacker.SetExSkillAttackDamage( damage, autoSkill, this );
				}
			}
		}
	}

	//! HPを渡す
	/*!
		@param なし
		@return HP
		@attention 無し
	*/
	public int GetHp(){
		// paramHp is the current HP, which SetDamage reduces and Start may overwrite.
		return( mArmyParamData.paramHp );
	}

	//! 最大HPを渡す
	/*!
		@param なし
		@return 最大HP
		@attention 無し
	*/
	public int GetMaxHp(){
		// The maximum is kept in its own field, separate from the current paramHp.
		return( mParamMaxHp );
	}

	//! 攻撃が当たる範囲を渡す
	/*!
		@param なし
		@return ObjHitRange
		@attention 無し
	*/
	public float GetObjHitRange(){
		return( mArmyParamData.paramObjectHitRange );
	}

	//! 攻撃が当たる範囲を渡す
	/*!
		@param なし
		@return BulletHitRange
		@attention 無し
	*/
	public float GetBulletHitRange(){
		return( mArmyParamData.paramBulletHitRange );
	}

	//! 兵種を渡す
	/*!
		@param なし
		@return 兵種
		@attention 無し
	*/
	public eARMY_TYPE GetArmyType(){
		return( mArmyParamData.paramArmyType );
	}

	//! 兵種特性値を渡す
	/*!
		@param eType 兵種
		@return 兵種特性値
		@attention 無し
	*/
	public float GetArmyVal( eARMY_TYPE eType ){
		// Indexed by the enum value, so the value must be below the size of 8 set in
		// SetUnitFirstInit.
		return( mParamArmyVal[(int)eType] );
	}

	//! 属性を渡す
	/*!
		@param なし
		@return 属性
		@attention 無し
	*/
	public eELEMENT_TYPE GetElementType(){
		return( mArmyParamData.paramElementType );
	}

	//! 属性特性値を渡す
	/*!
		@param eType 属性
		@return 属性特性値
		@attention 無し
	*/
	public float GetElementVal( eELEMENT_TYPE eType ){
		// Indexed by the enum value, so the value must be below the size of 6 set in
		// SetUnitFirstInit.
		return( mParamElementVal[(int)eType] );
	}

	//! アタックタイプを渡す
	/*!
		@param なし
		@return アタックタイプ
		@attention 無し
	*/
	public eATTACK_TYPE GetAttackType(){
		return( mArmyParamData.paramAttackType );
	}

	//! 攻撃力 or 魔法力を渡す
	/*!
		@param なし
		@return 攻撃力、魔法力
		@attention 無し
	*/
	public int GetAttack(){
		return( mArmyParamData.paramAttack );
	}

	//! 守備力を渡す
	/*!
		@param なし
		@return 守備力
		@attention 無し
	*/
	public int GetDefense(){
		return( mArmyParamData.paramDefense );
	}

	//! 移動速度を渡す
	/*!
		@param なし
		@return 移動速度
		@attention 無し
	*/
	public float GetMoveSpeed(){
		return( mArmyParamData.paramMoveSpeed );
	}

	//! ImageIDを渡す
	/*!
		@param なし
		@return ImageID
		@attention 無し
	*/
	public int GetImageID(){
		return( mArmyParamData.paramImageID );
	}

	public int GetSex(){
		return( mArmyParamData.paramSex );
	}

	/// <summary>
	/// Only units with hits enabled are updated, and only after CollisionUtil.FastDistance reports
	/// more than 4 from the last snapshot. mPosPriority starts at the origin, so the first update
	/// happens once the unit is farther than that.
	/// </summary>
	public void CalcPriority(){
		if ( mUnitHitEnable ){
			if ( 4.0f < CollisionUtil.FastDistance(mPosPriority,transform.localPosition) ){
			mPosPriority.x = transform.localPosition.x;
			mPosPriority.y = transform.localPosition.y;
			// Depth is y measured from the lower map limit plus 300. For example, with
			// mMapLimitRD.y at -500 and y at -200, z is 500 - 200 + 300 = 600.
			mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
			mPosPriority.z += 300.0f;
			// Aerial units add their own priority offset to the depth.
			if ( mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL ){
				mPosPriority.z += mArmyParamData.paramPriorityOffset;
			}
			// x and y are written back unchanged, so only z actually moves.
			transform.localPosition = mPosPriority;
			}
		}
	}
}

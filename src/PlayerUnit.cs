/*
 * Runs one player-side battle unit every physics frame. FixedUpdate drives a state machine (idle,
 * moving to a target, fighting, ordered moves, push-back, skill and status waits, death), then
 * runs collision, screen-edge, recovery and ability checks in a fixed order. Touch input comes in
 * through SetSelect, IsSelectObject and SetSelectPoint. These set the lock and target fields that
 * CheckSearchClosest and the state machine read on later frames. Recovery slots are claimed from
 * and released to the first general unit through SetRecoveryMode and SetRecoveryCancel, and
 * RecoveryMove walks the unit to its slot. Summon, death, GvG expiry, arena auto-skill and
 * doppelganger helpers share the same fields, so the order of calls matters.
 */
using UnityEngine;

public class PlayerUnit : UnitBase
{
	/// <summary>
	/// Subtracted from the name label's Y in LateUpdate and SummonAgain, so with -26 the label sits
	/// 26 units above the icon offset.
	/// </summary>
	const float NAME_OFFSET_Y = -26f;

	/* 回復地形関連の値 */
	const float RECOVERY_RANGE = 14641f;
	/// <summary>
	/// Half-width and half-height of the rectangle around the general that RecoveryCheck also
	/// accepts; with the general at (0,0) it spans x -172..172 and y -70..70.
	/// </summary>
	const float RECOVERY_WID = 172f;
	const float RECOVERY_HEI = 70f;

	/* オブジェクト削除までの時間 */
	const float DELETE_TIME = 2.0f;

	/* スクリプトから攻撃対象が検索できなかった時のターゲット再検索間隔 */
	const int LOCK_CHANGE_MAX = 10;
	/// <summary>
	/// Enemy or boss chosen by touch in IsSelectObject; -1 means none. CheckSearchClosest prefers
	/// these while their HP stays above zero and clears each one once it dies.
	/// </summary>
	int mLockEnemyID;
	int mLockBossID;
	int mLockChangeCount = 0;

	/* タッチ移動用座標 */
	float mSelectMoveX = 0f;
	float mSelectMoveY = 0f;
	
	/* 回復地形座標 */
	Vector2 mRecoveryPos = new Vector2(0f, 0f);
	/// <summary>
	/// Slot index claimed from the general unit; -1 means no slot is held. Every path that replaces
	/// or drops it first releases the old slot with SetRecoveryUseID(id, -1).
	/// </summary>
	int mRecoveryID;
	/// <summary>
	/// Frame counter for RecoveryCheck; healing is applied when it exceeds mRecoveryCountMax, and
	/// then it restarts at zero.
	/// </summary>
	int mRecoveryCount = 0;
	int mRecoveryCountMax;
	int mRecoveryHp;
	bool mRecoveryStart = false;

	/* 変数保存 */
	bool mSelect = false;
	/// <summary>
	/// False for the first processed frame after SummonAgain, so the renderer that SummonAgain
	/// turned off is only switched back on the frame after.
	/// </summary>
	bool mInitDraw = false;
	/// <summary>
	/// True from SummonAgain until the first DEATH frame plays the death effects, so those effects
	/// run once per summon.
	/// </summary>
	bool mSummonActive = false;
	bool mShadowEnable = false;
	bool mExAura;
	bool mSkillBgmSe = false;

	/* ドッペルゲンガー用 */
	int mDoppelUnitMax = 0;
	/// <summary>
	/// Sized by CreateDoppelUnit and filled by SetDoppelUnit; DoppelStart and DoppelEnd walk the
	/// first mDoppelUnitMax entries.
	/// </summary>
	DoppelgangerUnit[] mDoppelUnit;

	/* スキル範囲 */
	SkillRange mSkillRange;
	/// <summary>
	/// Set by SetSkillBgmSe from a SkillBgmSeData component on the body; stays -1 when no such
	/// component was found.
	/// </summary>
	int mSkillBgmSeID = -1;

	#region 初期化

	/// <summary>
	/// ユニットアイコンの書き込み
	/// </summary>
	void UpdateUnitIcon()
	{
		// Overlays are refreshed only while the unit can be hit, is being pushed back, or is in
		// arena mode; otherwise they are left exactly as they were.
		if( mUnitHitEnable || (mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK) || mArenaMode )
		{
			// 有効なら表示
			if( this.gameObject.activeSelf )
			{
				// アイコンの表示・非表示
				if( mSelect )
				{
					// ユニット本体が表示されていたらセレクトアイコン表示
					if( mChildrenObject.GetComponent<UnityEngine.Renderer>().enabled )
					{
						// The select icon appears only when the body renderer is on, so a unit in
						// its first frame after summon (renderer still off) shows no icon yet.
						mUnitIcon.SetActive(true);
						mUnitIcon.SetIcon( UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT );
					}
				}
				else
				{
					mUnitIcon.SetActive(false);
				}
				
				// エフェクト効果用の処理
				if( mGvGUnitFlag == false )
				{
					// エフェクトの生成
					if( mBattleManager.IsBattleSkillLimit( mUnitID ) && mUnitState != eUNIT_STATE.eSTATE_SKILL_WAIT && mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE && mUnitState != eUNIT_STATE.eSTATE_DEATH )
					{
						// The skill-ready effect is switched on here when the skill limit is
						// reached outside skill wait, skill damage and death, but this method
						// never switches it off.
						mUnitEffect.SetActive(true);
						mUnitElement.SetSkillActive( true );
					}
				}

				// アイコン類の位置合わせ
				mUnitIcon.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y + mArmyParamData.paramIconOffset);
				mUnitDamage.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y + mArmyParamData.paramIconOffset);
				if( mGvGUnitFlag == false )
				{
					mUnitElement.SetPosition(this.transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, this.transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);
				}
				mUnitEffect.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y);
				mUnitHeal.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y);
			}
			else
			{
				// 無効
				mUnitIcon.SetActive(false);
			}
		}
	}
	
	#endregion
	
	#region 指示系制御
	
	/// <summary>
	/// ユニット選択状態の設定
	/// </summary>
	public void SetSelect( bool set )
	{
		// Selecting wipes every target, order, obstacle and peak-move field, so the unit drops its
		// current plan; deselecting leaves them untouched.
		if( set )
		{
			mTargetUnitID					= -1;
			mTargetBossID					= -1;
			mTargetOrderUnitID				= -1;
			mTargetOrderBossID				= -1;
			mImpedimentUnitID				= -1;
			mImpedimentBossID				= -1;
			// The move target starts at the current position, so SelectMove sees zero distance and
			// stays idle until SelectMovePos moves it.
			mSelectMoveX					= this.transform.localPosition.x;
			mSelectMoveY					= this.transform.localPosition.y;
			mPeakMoveFlag					= false;
			mTargetPeak						= false;
			mNextPeak						= false;
			mEndPeak						= false;
			mLockTarget						= false;
			mLockTouchTarget				= false;

			// 吹き飛び中じゃないなら待機状態に移行
			if( mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK )
			{
				// A unit being pushed back keeps PUSH_BACK so the push can finish; PushBack later
				// returns it to WAIT.
				mUnitState					= eUNIT_STATE.eSTATE_WAIT;
			}
			mMarchMode						= false;
			mManualMarchMode				= false;
		}
		mSelect								= set;

		mPriorityHit						= mSelect;		// 選択状態のユニットは同じレベルでのなき付け処理を優先する
	}

	/// <summary>
	/// Shows the select icon directly, without changing mSelect or any targeting state as SetSelect
	/// does.
	/// </summary>
	public void SetForceSelectIcon()
	{
		mUnitIcon.SetActive(true);
		mUnitIcon.SetIcon( UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT );
	}

	/// <summary>
	/// マニュアルの時にパーティの移動先を上書きします。
	/// </summary>
	public void SetManual()
	{
		// Only a unit currently moving toward a target is reset to WAIT at its own position; units
		// fighting or in any other state are left as they are.
		if( mUnitState == eUNIT_STATE.eSTATE_MOVE )
		{
			mTargetUnitID					= -1;
			mTargetBossID					= -1;
			mTargetOrderUnitID				= -1;
			mTargetOrderBossID				= -1;
			mImpedimentUnitID				= -1;
			mImpedimentBossID				= -1;
			mSelectMoveX					= this.transform.localPosition.x;
			mSelectMoveY					= this.transform.localPosition.y;
			mPeakMoveFlag					= false;
			mTargetPeak						= false;
			mNextPeak						= false;
			mEndPeak						= false;
			mLockTarget						= false;
			mLockTouchTarget				= false;
			mUnitState						= eUNIT_STATE.eSTATE_WAIT;
			mMarchMode						= false;
			mManualMarchMode				= false;
		}
	}
	
	/// <summary>
	/// 回復地形設定モード開始
	/// </summary>
	public void SetRecoveryMode( float vPosX, float vPosY )
	{
		Vector2 vPos					= new Vector2( vPosX, vPosY );

		// Both touch locks and all targeting are cleared, so the unit stops chasing anything while
		// it deals with recovery.
		mLockEnemyID					= -1;
		mLockBossID						= -1;
		mTargetUnitID					= -1;
		mTargetBossID					= -1;
		mTargetOrderUnitID				= -1;
		mTargetOrderBossID				= -1;
		mImpedimentUnitID				= -1;
		mImpedimentBossID				= -1;
		mPeakMoveFlag					= false;
		mTargetPeak						= false;
		mNextPeak						= false;
		mEndPeak						= false;
		mLockTarget						= false;
		mLockTouchTarget				= false;
		mMarchMode						= false;
		mManualMarchMode				= false;
		
		// 回復位置取得
		if( mRecoveryID != -1 )
		{
			// The slot held before is released before a new one is requested, so one unit never
			// holds two slots.
			mBattleManager.GetGeneralUnit(0).SetRecoveryUseID( mRecoveryID, -1 );
		}
		// GetRecoveryPosID receives the touched point and this unit's ID, and returns -1 when the
		// point is not a usable slot; the else branch below handles that case.
		mRecoveryID						= mBattleManager.GetGeneralUnit(0).GetRecoveryPosID( vPos, mUnitID );
		
		// ユニットは待機状態に移行
		mUnitState						= eUNIT_STATE.eSTATE_WAIT;
		if( mRecoveryID != -1 )
		{
			// 回復状態に移行
			mBattleManager.GetGeneralUnit(0).SetRecoveryUseID( mRecoveryID, mUnitID );
			// mRecoverySelect makes the WAIT state run RecoveryMove instead of target search;
			// mRecoveryStart stays false until the unit reaches the slot.
			mRecoveryPos				= mBattleManager.GetGeneralUnit(0).GetRecoveryPos( mRecoveryID );
			mRecoverySelect				= true;
			mRecoveryStart				= false;
			mPlayerHitEnable			= true;
		}
		else
		{
			// 回復位置以外が指定されたら泣き付き状態に戻す
			mRecoverySelect				= false;
			// A touch that misses every slot leaves the unit in plain WAIT with no slot, so normal
			// targeting resumes.
			mRecoveryStart				= false;
			mPlayerHitEnable			= true;
		}
	}
	
	/// <summary>
	/// Gives the held slot back to the general and returns the unit to normal behaviour; with no
	/// slot held (-1) only the flags are reset.
	/// </summary>
	public void SetRecoveryCancel()
	{
		// 回復位置リセット
		if( mRecoveryID != -1 )
		{
			mBattleManager.GetGeneralUnit(0).SetRecoveryUseID( mRecoveryID, -1 );
			mRecoveryID					= -1;
		}
		
		// 回復状態を解除
		mRecoverySelect					= false;
		mRecoveryStart					= false;
		// Re-enables collision with other player units, which RecoveryMove turns off when the unit
		// arrives at its slot.
		mPlayerHitEnable				= true;
	}
	
	#endregion

	#region 取得


	/// <summary>
	/// ユニットが選択状態かチェック
	/// </summary>
	public bool IsSelect()
	{
		return mSelect;
	}

	/// <summary>
	/// 標的をロックし、標的がすべて無効かチェック
	/// </summary>
	public bool IsSelectObject(int nEnemyID, int nBossID)
	{
		// Returns true when neither ID names a living, reachable target; for example, enemy HP 0
		// and boss ID -1 give both HP values 0, so the result is true.
		bool bFlag						= false;

		mLockEnemyID					= -1;
		mLockBossID						= -1;

		int nPHp						= 0;
		int nBHp						= 0;

		// エネミーチェック
		if( nEnemyID >= 0 )
		{
			// 標的が生きているかチェック
			nPHp						= mBattleManager.GetEnemyUnit( nEnemyID ).GetHp();

			// 標的が空を飛んでいるかチェック
			if( mBattleManager.GetEnemyUnit( nEnemyID ).GetArmyType() == eARMY_TYPE.eAERIAL && mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER && mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD && mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE )
			{
				// Aerial enemies are out of reach unless this unit is an archer, a wizard or a
				// dual-target damage type; such a touch counts as no enemy, and the stored lock
				// becomes -1.
				nEnemyID				= -1;
				nPHp					= 0;
			}
		}

		// ボスチェック
		if( nBossID >= 0 )
		{
			// 標的が生きているかチェック
			nBHp							= mBattleManager.GetBossUnit( nBossID ).GetHp();
		}

		// エネミー、ボス両方とも死んでいるなら使用不可に設定
		if( nPHp > 0 || nBHp > 0 )
		{
			bFlag						= false;
		}
		else
		{
			bFlag						= true;
		}

		// The IDs are stored as locks even when the result is true. The touch checks and
		// CheckSearchClosest drop them once they see the target's HP is not above zero.
		mLockEnemyID					= nEnemyID;
		mLockBossID						= nBossID;

		return bFlag;
	}

	/// <summary>
	/// 選択地点を設定
	/// </summary>
	public void SetSelectPoint(float fSetPosX, float fSetPosY)
	{
		// 選択状態を解除
		mSelect							= false;

		// ユニット同士の衝突の優先も解除
		mPriorityHit					= mSelect;

		// 泣き付き位置の確認
		mPosInstantiateX				= fSetPosX;
		// EnemyTouchCheck runs first and short-circuits, so a live locked enemy wins over a locked
		// boss; either successful check also switches the unit to MOVE.
		mPosInstantiateY				= fSetPosY;

		// ユニットを押した場合
		if( EnemyTouchCheck( mLockEnemyID ) || BossTouchCheck( mLockBossID ) )
		{
			// A point on an attribute-0 tile, or one that CheckLimitMapPos flags, is pulled back
			// toward the unit. It moves up to six steps of one tile height along the point-to-unit
			// direction and stops at the first valid tile. Example: with tile height 32 and no
			// valid tile on the way, the point moves 192 units toward the unit, and that last
			// point is kept.
			if( mBattleManager.GetTouchMapAttribute( mPosInstantiateX, mPosInstantiateY ) == 0 || CheckLimitMapPos( mPosInstantiateX, mPosInstantiateY ) )
			{
				// フィールド外なら補正を入れる
				Vector2 vPos2				= new Vector2( this.transform.localPosition.x - mPosInstantiateX,
														   this.transform.localPosition.y - mPosInstantiateY );
				vPos2.Normalize();
				for( int i=0; i<6; i++ )
				{
					mPosInstantiateX		+= vPos2.x * mTileTipHeight;
					mPosInstantiateY		+= vPos2.y * mTileTipHeight;
					if( mBattleManager.GetTouchMapAttribute( mPosInstantiateX, mPosInstantiateY ) != 0 && CheckLimitMapPos( mPosInstantiateX, mPosInstantiateY ) == false )
					{
						break;
					}
				}
			}

			// 標的への泣き付き移動を設定
			PeakMoveTargetSetting();
		}
		else
		{
			// 使用不可に設定
			mTargetUnitID				= -1;
			mTargetBossID				= -1;

			// ユニットを押していない場合は後は通常のタッチ
			// フィールド外なら補正を入れる
			if( mBattleManager.GetTouchMapAttribute( mPosInstantiateX, mPosInstantiateY ) == 0 || CheckLimitMapPos( mPosInstantiateX, mPosInstantiateY ) == true )
			{
				// Same six-step pull-back as in the touched-target branch above.
				Vector2 vPos3				= new Vector2( this.transform.localPosition.x - mPosInstantiateX,
														   this.transform.localPosition.y - mPosInstantiateY );
				vPos3.Normalize();
				for( int i=0; i<6; i++ )
				{
					mPosInstantiateX		+= vPos3.x * mTileTipHeight;
					mPosInstantiateY		+= vPos3.y * mTileTipHeight;
					if( mBattleManager.GetTouchMapAttribute( mPosInstantiateX, mPosInstantiateY ) != 0 && CheckLimitMapPos( mPosInstantiateX, mPosInstantiateY ) == false )
					{
						break;
					}
				}
			}

			// 対象はなかったので、ここで泣き付き地点を決定する
			PeakMoveSetting();
		}
	}
	
	#endregion
	
	#region 初期処理

	/// <summary>
	/// 初期処理
	/// </summary>
	protected override void Start()
	{
		// Only defers to UnitBase's start-up.
		base.Start();
	}
	
	#endregion
	
	#region フレームワーク

	/// <summary>
	/// Order per frame: game-end handling, pause, skill freeze, base update, continue handling,
	/// aura, arena, the state switch, then drawing and the hit and ability checks.
	/// </summary>
	protected override void FixedUpdate()
	{
		// クリア判定
		if( mGameEndFlag )
		{
			// 結果画面のエレメントアイコン表示調整
			CheckResultElementIcon();

			// 基底
			base.FixedUpdate();
			// After the game ends, only the result-screen icon fix-up and the base update run; no
			// state logic.
			return;
		}
		
		// ゲームが止まっているときは更新を止める
		if( mBattleManager.GetGamePauseFlag() )
		{
			// A paused game skips even the base update.
			return;
		}
		
		// スキルが発動しているならアニメーションを停止
		if( mBattleManager.GetGameSkillFlag() )
		{
			// While a skill is in progress, SetSkillWait(false) runs every frame, and the hit and
			// ability checks further down are skipped.
			SetSkillWait( false );
		}
		
		// 基底
		base.FixedUpdate();

		// Continue handling applies to living units only. A unit in CONTINUE waits there, and any
		// other living unit parks in ContinueSelectWait while the continue prompt is up.
		if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
		{
			if( mUnitState == eUNIT_STATE.eSTATE_CONTINUE )
			{
				ContinueWaitUpdate();
				return;
			}
			else
			{
				if( mBattleManager.GetContinueFlag() )
				{
					// コンティニュー選択状態
					ContinueSelectWait();
					return;
				}
			}
		}

		// Aura values are recomputed before any movement, so GetExMoveSpeed uses this frame's
		// multiplier.
		CheckExAura();
		CheckUrAura();

		// Cleared every frame, so only code that sets it later in this same frame affects
		// ManualAutoMoveAnim.
		mManualMarchMode				= false;
		if( mArenaMode )
		{
			if( mBattleManager.GetArenaMoveStart() )
			{
				ArenaMove();
			}
			else
			{
				// In arena mode, before the move phase starts, auto skill is tried only when the
				// unit is not forced, feared, charmed or mineralized.
				if( !mAdditionalTypeFlag[(int)eUNIT_ADDITIONAL_TYPE.eFORCE] &&
					!mAdditionalTypeFlag[(int)eUNIT_ADDITIONAL_TYPE.eFEAR] &&
					!CheckCharm() &&
					!CheckMineralization() )
				{
					CheckArenaAutoSkill();
				}
			}
		}

		// 状態ごとの処理
		switch( mUnitState )
		{
			// A summoned unit stays in NONE until the battle has started.
			case eUNIT_STATE.eSTATE_NONE:
				if( mBattleManager.GetGameStartFlag() )
				{
					mUnitState				= eUNIT_STATE.eSTATE_WAIT;
				}
				break;
			case eUNIT_STATE.eSTATE_SKILL_WAIT:
				CheckSkillWait();
				break;
			case eUNIT_STATE.eSTATE_SKILL_DAMAGE:
				CheckSkillDamage();
				break;
			case eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT:
				CheckSkillWaitDamage();
				break;
			case eUNIT_STATE.eSTATE_PARALYSIS_WAIT:
				CheckParalysisWait();
				break;
			case eUNIT_STATE.eSTATE_CHARM_WAIT:
				CheckCharmWait();
				break;
			case eUNIT_STATE.eSTATE_MINERALIZATION_WAIT:
				CheckMineralizationWait();
				break;
			case eUNIT_STATE.eSTATE_COUNTER_WAIT:
				CheckCounterWait();
				break;
			case eUNIT_STATE.eSTATE_WAIT:
				// WAIT picks one of three paths: walk to recovery, march, or search for a target.
				// When the search fails, an unselected unit idles while its rush decays, and a
				// selected unit walks to its chosen point.
				if( !mRecoverySelect )
				{
					// マーチモードでなければターゲットをサーチ
					if( !mMarchMode )
					{
						// ターゲットをサーチ
						if( !CheckSearchClosest() )
						{
							// 選択状態でなければ待機
							if( !mSelect )
							{
								// 選択状態じゃないなら停止とラッシュをカウントする
								mRushStopTime++;
								// The rush ends only after more consecutive idle frames than
								// stop_time, and only when some rush distance was built up; the
								// MOVE, BATTLE, ORDER_MOVE, march and selected branches reset the
								// idle count.
								if( mRushTime > 0f && mRushStopTime > dataContainer.TrooperParam.stop_time )
								{
									mRushTime		= 0f;
									mIsRush			= false;
								}

								// 殲滅モード確認
								CheckSurvivalUnit();

								// マニュアルバトル用
								if( !mMarchMode && mBattleManager.GetGameManuaFlag() && mGvGUnitFlag == false && ManualBattleCheck() )
								{
									// 攻撃範囲に入ったら
									mUnitState		= eUNIT_STATE.eSTATE_BATTLE;
								}

								// 待機アニメーションに
								if( mUnitState == eUNIT_STATE.eSTATE_WAIT )
								{
									// While the general walks, ManualAutoMoveAnim can play a walk
									// animation even though this unit does not move here.
									if( mBattleManager.GetGeneralUnit(0).GetMoveAnimeFlag() )
									{
										ManualAutoMoveAnim();
									}
									else
									{
										WaitAnim();
									}
								}
							}
							else
							{
								// ラッシュカウント停止
								mRushStopTime	= 0;

								// 選択移動
								SelectMove();
							}
						}
						else
						{
							// 移動状態に移行
							mUnitState			= eUNIT_STATE.eSTATE_MOVE;
							// MoveToTarget results: -1 means the target is gone, so the unit
							// returns to WAIT and searches next frame; 1 means contact, so it
							// enters BATTLE; any other value keeps it moving.
							int nFlag			= MoveToTarget();
							if( nFlag == -1 )
							{
								// ターゲットが存在しない場合はもう一度ターゲットを探す
								mUnitState		= eUNIT_STATE.eSTATE_WAIT;
							}
							else if( nFlag == 1 )
							{
								// 接触したので攻撃モードに入る
								mBlockObjRange	= 0f;
								// On contact, mBlockObjRange is zeroed and a standing pose is
								// played, so the attack starts from a wait animation.
								mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
								mUnitState		= eUNIT_STATE.eSTATE_BATTLE;
							}
						}
					}
					else
					{
						// ラッシュカウント停止
						mRushStopTime			= 0;
						MarchMove();
					}
				}
				else
				{
					// 回復地形移動処理
					RecoveryMove();
				}
				break;
			case eUNIT_STATE.eSTATE_MOVE:
				// ラッシュカウント停止
				mRushStopTime					= 0;

				// ターゲットへ移動
				int nMoveFlag					= MoveToTarget();
				if( nMoveFlag == -1 )
				{
					// ターゲットが存在しない場合はもう一度ターゲットを探す
					mUnitState					= eUNIT_STATE.eSTATE_WAIT;
				}
				else if( nMoveFlag == 1 )
				{
					// 接触したので攻撃モードに入る
					mBlockObjRange				= 0f;
					mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
					mUnitState					= eUNIT_STATE.eSTATE_BATTLE;
				}
				else if( nMoveFlag == 0 )
				{
					// タッチで指定したターゲットでなければ一定回数移動したらターゲットを取り直す
					if( !mLockTouchTarget )
					{
						// Example: the counter is at 9, becomes 10 % 10 = 0, and the nearest enemy
						// is searched again. Nothing resets the counter between MOVE spells, so it
						// carries over.
						mLockChangeCount++;
						mLockChangeCount			%= LOCK_CHANGE_MAX;
						if( mLockChangeCount == 0 )
						{
							SearchClosestEnemy();
						}
					}
				}
				break;
			// BATTLE cancels any rush. When BattleTarget reports no target, the unit returns to
			// WAIT; otherwise CancelMovePos lets a selected unit break off the fight.
			case eUNIT_STATE.eSTATE_BATTLE:
				// ラッシュ解除・カウント停止
				mRushTime				= 0f;
				mRushStopTime			= 0;

				// 各タイプ別の攻撃
				if( !BattleTarget() )
				{
					// 敵がいなくなったので待機状態に移行
					mUnitState			= eUNIT_STATE.eSTATE_WAIT;
				}
				else
				{
					// プレイヤーを敵が押し返すので移動を誤魔化す座標をクリアする
					CancelMovePos();
				}

				break;
			case eUNIT_STATE.eSTATE_ORDER_MOVE:
				// ラッシュカウント停止
				mRushStopTime			= 0;

				// 指示移動
				PointMove();
				break;
			// PushBack returns true once the unit no longer overlaps, which ends push-back.
			case eUNIT_STATE.eSTATE_PUSH_BACK:
				// 敵や味方への食い込み解除
				if( PushBack() )
				{
					mUnitState			= eUNIT_STATE.eSTATE_WAIT;
				}
				break;
			case eUNIT_STATE.eSTATE_DEATH:
				// The first DEATH frame after a summon plays the death once: ability roll,
				// crushing count, burst effect, overlays off and fade out; later frames only wait
				// for the fade.
				if( mSummonActive )
				{
					OneShotAbility();
					mBattleManager.AddCrushingUnitCount();
					mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcUnitBurest, this.transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, this.transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY );
					// GvG units skip the manager's unit-wait and level reset.
					if( mGvGUnitFlag == false )
					{
						mBattleManager.SetUnitWait( mUnitID );
						mBattleManager.ResetUnitLevel( mUnitID );
					}
					if( mLevelUpEffect != null )
					{
						mLevelUpEffect.SetActive(false);
					}
					mUnitElement.SetActive(false);
					mUnitElement.SetSkillActive( false );
					mUnitName.SetActive(false);
					mUnitEffect.SetActive(false);
					mUnitHeal.SetActive(false);
					mUnitHpBar.SetActive(false);
					mUnitHitEnable		= false;
					SetFadeOut();
					mBattleManager.GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_UNIT_DEAD );
					mSummonActive		= false;

					// 回復地形から出た時の処理
					if( mUnitID < 5 )
					{
						// Any held recovery slot is released here, but only for unit IDs below 5.
						SetRecoveryCancel();
					}
				}
				else
				{
					// Once the fade ends, UnitDeath runs on each following DEATH frame, while the
					// revive request is sent at most once because mAbilityAlive is cleared right
					// after.
					if( mFadeEnd )
					{
						// ＩＤの復元はしない
						UnitDeath( true );
						
						if( mGvGActiveFlag && mGvGUnitFlag )
						{
							GvGObjectDelete();
						}

						// A revive rolled by OneShotAbility is not sent if it comes due while a
						// skill is active, and the flag is cleared in either case.
						if( mAbilityAlive && !mBattleManager.GetGameSkillFlag() )
						{
							mBattleManager.SummonAliveUnit( mUnitID );
						}
						mAbilityAlive	= false;
					}
				}
				// DEATH returns here, so dead units skip drawing, the hit checks and priority.
				return;
		}
		
		// 描画開始
		if( mInitDraw)
		{
			// The renderer comes on from the second processed frame after a summon; the first pass
			// only sets mInitDraw.
			mChildrenObject.GetComponent<UnityEngine.Renderer>().enabled = true;
		}
		else
		{
			mInitDraw						= true;
		}
		
		CalcAnimPlane();
		
		// Collisions run first so the position settles before recovery, the clear line, the
		// screen-edge clamp and icon placement use it.
		if( !mBattleManager.GetGameSkillFlag() )
		{
			BitShotUpdate();
			HitEnableCheck();
			CalcCheckBlock();
			PlayerHitCheck();
			EnemyHitCheck();
			BossHitCheck();
			MoveHitCheck();

			// 回復地形処理
			if( mArenaMode == false )
			{
				// Arena battles have no healing near the general.
				RecoveryCheck();
			}
			
			ClearLineHitCheck();
			OutFrameHitCheck();
			
			ScreenFrameHitCheck();
			
			CheckUpdateAbility();
			
			UpdateUnitIcon();
			
			CheckUnitMapAttr();

			CheckAdditionalParam();

			CheckExSkill();

			CheckExSkillRange();

			CheckForceSkillWaitDamage();	// スキル範囲攻撃中は押し返しで中断！

			// A GvG unit whose absolute expiry time (set in SummonAgain) has passed gets HP 0.
			if( mGvGUnitFlag && mGvGActiveTime < mBattleManager.GetTimerManager().GetFloatTime() )
			{
				mArmyParamData.paramHp			= 0;
			}
		}
		
		// 描画順番調整
		CalcPriority();
		
		// ここから１フレームのみのON/OFFを切る
		mRecoveryCancelFlag					= false;
	}
	
	/// <summary>
	/// Runs after FixedUpdate's work: it fades first, then places name labels for friend and GvG
	/// units.
	/// </summary>
	private void LateUpdate()
	{
		FadeUpdate();
		
		// フレンド・GvGユニットのネーム位置を更新
		if( !mBattleManager.GetGameSkillFlag() && this.gameObject.activeSelf )
		{
			if( mUnitHitEnable || (mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK) )
			{
				if( mFriendUnitFlag || mGvGUnitFlag )
				{
					mUnitName.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);

					if( mGvGUnitFlag )
					{
						// Remaining GvG time is expiry minus now, clamped at zero; with expiry
						// 130, now 125 gives 5 and now 131 gives 0.
						float fTime = mGvGActiveTime - mBattleManager.GetTimerManager().GetFloatTime();
						if( fTime < 0f ) fTime = 0f;
						mUnitName.SetActiveTime( fTime );
					}
				}
			}
		}
	}
	
	#endregion
	
	#region その他
	
	#region ターゲット
	
	/// <summary>
	/// ターゲットリストから一番近い敵を探す(待機状態でしか使わない関数)
	/// </summary>
	bool CheckSearchClosest()
	{
		// 選択状態ならターゲットサーチはしない
		if( mSelect )
		{
			// A selected unit never auto-targets; it follows its selected point instead.
			return false;
		}

		// ロック中の標的が生きていればそれを狙う
		if( mLockEnemyID >= 0 )
		{
			// A live touch lock wins over the distance search; a dead lock is cleared so the next
			// check moves on.
			if( mBattleManager.GetEnemyUnit( mLockEnemyID ).GetHp() > 0 )
			{
				mLockTarget					= true;
				mTargetUnitID				= mLockEnemyID;
				mTargetBossID				= -1;
				mImpedimentUnitID			= -1;
				mImpedimentBossID			= -1;
				mTargetType					= eCHOICE_TYPE.eSOLDIER;
				return true;
			}
			else
			{
				mLockEnemyID				= -1;
			}
		}
		
		if( mLockBossID >= 0 )
		{
			if( mBattleManager.GetBossUnit( mLockBossID ).GetHp() > 0 )
			{
				mLockTarget					= true;
				mTargetUnitID				= -1;
				mTargetBossID				= mLockBossID;
				mImpedimentUnitID			= -1;
				mImpedimentBossID			= -1;
				mTargetType					= eCHOICE_TYPE.eBOSS;
				return true;
			}
			else
			{
				mLockBossID					= -1;
			}
		}

		// 完全手動モードは待機状態のときはサーチしない
		if( mGvGUnitFlag == false && mBattleManager.GetGameManuaFlag() )
		{
			// In manual mode, idle non-GvG units do not search on their own, though the locks
			// above still apply.
			return false;
		}

		return SearchClosestEnemy();
	}
	
	/// <summary>
	/// ターゲットリストから一番近い敵を探す（全状態で使われる関数）
	/// </summary>
	public bool SearchClosestEnemy( bool bAttackMode=false )
	{
		// A unit that cannot be hit does not search.
		if( !mUnitHitEnable )
		{
			return false;
		}
		
		// Enemies of the ex-skill's target army type are primary candidates, and all enemies count
		// as primary when that type is -1; other enemies are only kept as a fallback.
		float fDistance							= float.MaxValue;
		float fClosestBossDistance				= float.MaxValue;
		int nSoldierID							= -1;
		int nBossID								= -1;
		float fSubDistance						= float.MaxValue;
		int nSubSoldierID						= -1;
		
		Vector2 vPos							= GetNowPosition();
		// エネミーを参照し、標的を見つける
		for( int i=0; i<mBattleManager.GetEnemyHitEnableCount(); ++i )
		{
			int nHitID							= mBattleManager.GetEnemyHitEnableID( i );
			int nArmyType						= (int)mBattleManager.GetEnemyUnit( nHitID ).GetArmyParam().paramArmyType;
			int nExTarget						= ExSkillArmyTarget();
			// 特殊スキルの標的兵種以外は予備の候補にする
			bool bSubTarget						= ( nExTarget != -1 ) && ( nExTarget != nArmyType );

			// Same aerial rule as in IsSelectObject: unreachable aerial enemies are skipped
			// entirely.
			if( mBattleManager.GetEnemyUnit( nHitID ).GetArmyType() == eARMY_TYPE.eAERIAL && mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER && mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD && mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE )
			{
				continue;
			}
			
			float fPDistance					= CollisionUtil.FastDistance( mBattleManager.GetEnemyUnit( nHitID ).GetNowPosition(), vPos );
			// A fallback enemy is only recorded if it is also nearer than the best primary so far.
			// Example: primary at 50, then a non-matching enemy at 30 becomes the fallback, while
			// one at 60 is ignored.
			if( fPDistance < fDistance )
			{
				if( bSubTarget )
				{
					if( fPDistance < fSubDistance )
					{
						nSubSoldierID		= nHitID;
						fSubDistance		= fPDistance;
					}
				}
				else
				{
					fDistance				= fPDistance;
					nSoldierID				= nHitID;
				}
			}
		}

		// The fallback is used only when no primary candidate was found.
		if( nSoldierID == -1 )
		{
			fDistance						= fSubDistance;
			nSoldierID						= nSubSoldierID;
		}
		
		// This stays at MaxValue when no soldier qualified, so any boss wins the comparison below;
		// on an exact tie the soldier is kept. With no candidates at all, both IDs end at -1 and
		// the method returns false.
		float fClosestDistance				= fDistance;
		
		for( int i=0; i<mBattleManager.GetBossHitEnableCount(); ++i )
		{
			int nHitBossID					= mBattleManager.GetBossHitEnableID( i );
			float fPBossDistance			= CollisionUtil.FastDistance( mBattleManager.GetBossUnit( nHitBossID ).GetNowPosition(), vPos );
			if( fPBossDistance < fClosestBossDistance )
			{
				fClosestBossDistance		= fPBossDistance;
				nBossID						= nHitBossID;
			}
		}

		// 兵士を優先
		if( fClosestDistance > fClosestBossDistance )
		{
			nSoldierID						= -1;
		}
		else
		{
			nBossID							= -1;
		}

		if( nSoldierID != -1 )
		{
			// In attack mode, the chosen target must be alive and its hit circle must overlap this
			// unit's attack-range circle; otherwise false is returned with no fields changed.
			if( bAttackMode )
			{
				// 標的が攻撃範囲内かチェック
				if( mBattleManager.GetEnemyUnit( nSoldierID ).GetHp() > 0 )
				{
					float fTemp				= 0f;
					Vector2 vPos2			= mBattleManager.GetEnemyUnit( nSoldierID ).GetNowPosition();
					if( CollisionUtil.FastCircleCircleIntersect( vPos, mArmyParamData.paramAttackRange, vPos2, mBattleManager.GetEnemyUnit( nSoldierID ).GetObjHitRange(), out fTemp ) == false )
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			// Success sets the target and lock and clears the obstacle IDs.
			mTargetUnitID					= nSoldierID;
			mTargetBossID					= -1;
			mTargetType						= eCHOICE_TYPE.eSOLDIER;
			mLockTarget						= true;
			mImpedimentUnitID				= -1;
			mImpedimentBossID				= -1;
			return true;
		}
		if( nBossID != -1 )
		{
			if( bAttackMode )
			{
				// 標的が攻撃範囲内かチェック
				if( mBattleManager.GetBossUnit( nBossID ).GetHp() > 0 )
				{
					float fTemp				= 0f;
					Vector2 vPos2			= mBattleManager.GetBossUnit( nBossID ).GetNowPosition();
					if( CollisionUtil.FastCircleCircleIntersect( vPos, mArmyParamData.paramAttackRange, vPos2, mBattleManager.GetBossUnit( nBossID ).GetObjHitRange(), out fTemp ) == false )
					{
						return false;
					}
					// Only the boss branch turns the unit toward its target.
					mPosVec					= vPos2 - vPos;
					mPosVec.Normalize();
				}
				else
				{
					return false;
				}
			}
			mTargetUnitID					= -1;
			mTargetBossID					= nBossID;
			mTargetType						= eCHOICE_TYPE.eBOSS;
			mLockTarget						= true;
			mImpedimentUnitID				= -1;
			mImpedimentBossID				= -1;
			return true;
		}
		return false;
	}

	/// <summary>
	/// ターゲットリストから一番近い敵を探す（同距離ならボス優先）
	/// </summary>
	public bool SearchClosestBoss( bool bAttackMode=false )
	{
		// Mirrors SearchClosestEnemy, except bosses are scanned first and win ties, and there is
		// no ex-skill fallback.
		float fDistance							= float.MaxValue;
		float fClosestBossDistance				= float.MaxValue;
		int nSoldierID							= -1;
		int nBossID								= -1;
		float fClosestDistance					= float.MaxValue;
		
		if( !mUnitHitEnable )
		{
			return false;
		}

		Vector2 vPos							= GetNowPosition();
		// ボスを参照し、標的を見つける
		for( int i=0; i<mBattleManager.GetBossHitEnableCount(); ++i )
		{
			int nHitBossID					= mBattleManager.GetBossHitEnableID( i );
			float fPBossDistance			= CollisionUtil.FastDistance( mBattleManager.GetBossUnit( nHitBossID ).GetNowPosition(), vPos );
			if( fPBossDistance < fClosestBossDistance )
			{
				fClosestBossDistance		= fPBossDistance;
				nBossID						= nHitBossID;
			}
		}
		fClosestDistance				= fClosestBossDistance;
		
		// エネミーを参照し、最初に引っかかった最短距離の敵の情報を記録する
		for( int i=0; i<mBattleManager.GetEnemyHitEnableCount(); ++i )
		{
			int nHitID					= mBattleManager.GetEnemyHitEnableID( i );

			if( mBattleManager.GetEnemyUnit( nHitID ).GetArmyType() == eARMY_TYPE.eAERIAL && mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER && mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD && mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE )
			{
				continue;
			}
			
			float fPDistance			= CollisionUtil.FastDistance( mBattleManager.GetEnemyUnit( nHitID ).GetNowPosition(), vPos );
			if( fPDistance < fDistance )
			{
				fDistance				= fPDistance;
				nSoldierID				= nHitID;
			}
		}
		
		// ボスを優先
		if( fClosestDistance > fDistance )
		{
			// The boss is dropped only when a soldier is strictly closer; a boss and a soldier
			// both at distance 40 give the boss.
			nBossID							= -1;
			fClosestDistance				= fDistance;
		}
		else
		{
			nSoldierID						= -1;
		}
		
		if( nSoldierID != -1 )
		{
			if( bAttackMode )
			{
				// 標的が攻撃範囲内かチェック
				if( mBattleManager.GetEnemyUnit( nSoldierID ).GetHp() > 0 )
				{
					float fTemp				= 0f;
					Vector2 vPos2			= mBattleManager.GetEnemyUnit( nSoldierID ).GetNowPosition();
					if( CollisionUtil.FastCircleCircleIntersect( vPos, mArmyParamData.paramAttackRange, vPos2, mBattleManager.GetEnemyUnit( nSoldierID ).GetObjHitRange(), out fTemp ) == false )
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			mTargetUnitID				= nSoldierID;
			mTargetBossID				= -1;
			mTargetType					= eCHOICE_TYPE.eSOLDIER;
			mLockTarget					= true;
			mImpedimentUnitID			= -1;
			mImpedimentBossID			= -1;
			return true;
		}
		
		if( nBossID != -1 )
		{
			if( bAttackMode )
			{
				// 標的が攻撃範囲内かチェック
				if( mBattleManager.GetBossUnit( nBossID ).GetHp() > 0 )
				{
					float fTemp				= 0f;
					Vector2 vPos2			= mBattleManager.GetBossUnit( nBossID ).GetNowPosition();
					if( CollisionUtil.FastCircleCircleIntersect( vPos, mArmyParamData.paramAttackRange, vPos2, mBattleManager.GetBossUnit( nBossID ).GetObjHitRange(), out fTemp ) == false )
					{
						return false;
					}
					mPosVec				= vPos2 - vPos;
					mPosVec.Normalize();
				}
				else
				{
					return false;
				}
			}
			mTargetUnitID				= -1;
			mTargetBossID				= nBossID;
			mTargetType					= eCHOICE_TYPE.eBOSS;
			mLockTarget					= true;
			mImpedimentUnitID			= -1;
			mImpedimentBossID			= -1;
			return true;
		}

		return false;
	}

	#endregion

	#region 直接ターゲット

	/// <summary>
	/// エネミーを直接押したかどうかのチェック
	/// </summary>
	private bool EnemyTouchCheck( int ID )
	{
		// -1 means nothing was touched.
		if( ID == -1 )
		{
			return false;
		}
		
		// A living touched enemy becomes a locked, touch-chosen MOVE target, is also recorded as
		// the order target, and gets a target icon. A dead one returns false and changes nothing.
		if( mBattleManager.GetEnemyUnit( ID ).GetHp() > 0 )
		{
			mLockTarget						= true;
			mLockTouchTarget				= true;
			mTargetType						= eCHOICE_TYPE.eSOLDIER;
			mUnitState						= eUNIT_STATE.eSTATE_MOVE;
			mTargetUnitID					= ID;
			mTargetBossID					= -1;
			mTargetOrderUnitID				= mTargetUnitID;
			mTargetOrderBossID				= -1;
			mImpedimentUnitID				= -1;
			mImpedimentBossID				= -1;
			
			mBattleManager.GetEnemyUnit( mTargetUnitID ).SetTargetIcon();
			return true;
		}
		return false;
	}

	/// <summary>
	/// ボスを直接押したかどうかのチェック
	/// </summary>
	private bool BossTouchCheck( int ID )
	{
		if( ID == -1 )
		{
			return false;
		}
		
		// Same handling as EnemyTouchCheck, for bosses.
		if( mBattleManager.GetBossUnit( ID ).GetHp() > 0 )
		{
			mLockTarget						= true;
			mLockTouchTarget				= true;
			mTargetType						= eCHOICE_TYPE.eBOSS;
			mUnitState						= eUNIT_STATE.eSTATE_MOVE;
			
			mTargetUnitID					= -1;
			mTargetBossID					= ID;
			mTargetOrderUnitID				= -1;
			mTargetOrderBossID				= mTargetBossID;
			mImpedimentUnitID				= -1;
			mImpedimentBossID				= -1;
			
			mBattleManager.GetBossUnit( mTargetBossID ).SetTargetIcon();
			return true;
		}
		return false;
	}
	
	#endregion
	
	#region ギルド戦GVG
	
	/// <summary>
	/// ギルド戦での死亡時に画像を削除
	/// </summary>
	void GvGObjectDelete()
	{
		// The body, icon, HP bar, element and effect go immediately. Damage text, name, heal and
		// the optional status overlays are destroyed after DELETE_TIME, and each status overlay is
		// null-checked first.
		DeleteChildrenObject();
		Object.Destroy( mUnitIcon.gameObject );
		Object.Destroy( mUnitHpBar.gameObject );
		Object.Destroy( mUnitDamage.gameObject, DELETE_TIME );
		Object.Destroy( mUnitElement.gameObject );
		Object.Destroy( mUnitName.gameObject, DELETE_TIME );
		Object.Destroy( mUnitEffect.gameObject );
		Object.Destroy( mUnitHeal.gameObject, DELETE_TIME );
		if( mUnitBarrier != null )
		{
			Object.Destroy( mUnitBarrier.gameObject, DELETE_TIME );
		}
		if( mUnitSlow != null )
		{
			Object.Destroy( mUnitSlow.gameObject, DELETE_TIME );
		}
		if( mUnitDark != null )
		{
			Object.Destroy( mUnitDark.gameObject, DELETE_TIME );
		}
		if( mUnitAtkUp != null )
		{
			Object.Destroy( mUnitAtkUp.gameObject, DELETE_TIME );
		}
		if( mUnitAtkDown != null )
		{
			Object.Destroy( mUnitAtkDown.gameObject, DELETE_TIME );
		}
		if( mUnitDefUp != null )
		{
			Object.Destroy( mUnitDefUp.gameObject, DELETE_TIME );
		}
		if( mUnitDefDown != null )
		{
			Object.Destroy( mUnitDefDown.gameObject, DELETE_TIME );
		}
	}
	
	#endregion
	
	/// <summary>
	/// 画面外に押しやる
	/// </summary>
	void ScreenFrameHitCheck()
	{
		// In arena mode, the clamp is skipped for units that cannot be hit and once arena movement
		// has started.
		if( mArenaMode )
		{
			if( !mUnitHitEnable || mBattleManager.GetArenaMoveStart() )
			{
				return;
			}
		}
		
		float checkX				= this.transform.localPosition.x + mArmyParamData.paramObjectHitRange;
		float checkX2				= this.transform.localPosition.x - mArmyParamData.paramObjectHitRange;

		// The border is the screen-centre x in unit space, and the unit's edges are kept within
		// 400 of it. Example: panel at x -1000 gives border 1000, and a unit whose right edge
		// passes 1400 is put back at 1400 minus its hit range.
		float border				= -tPanelMain.localPosition.x;
		
		if( border + 400f < checkX )
		{
			Vector3 vec				= this.transform.localPosition;
			vec.x					= border + 400f - mArmyParamData.paramObjectHitRange;
			this.transform.localPosition		= vec;
			
			PeakMoveEnd();
		}
		else if( border - 400f > checkX2 )
		{
			Vector3 vec				= this.transform.localPosition;
			vec.x					= border - 400f + mArmyParamData.paramObjectHitRange;
			this.transform.localPosition		= vec;
			
			// At the left edge a fighting unit keeps its peak move; at the right edge PeakMoveEnd
			// always runs.
			if( mUnitState != eUNIT_STATE.eSTATE_BATTLE )
			{
				PeakMoveEnd();
			}
		}
	}
	
	/// <summary>
	/// ステージクリアラインの当たり判定
	/// </summary>
	void ClearLineHitCheck()
	{
		// 渦イベント、GvG時にはクリアラインを無効にする
		if( mBattleManager.GetSubjugationFlag() == false && mBattleManager.GetGvGModeFlag() == false && mBattleManager.GetMatchlessModeFlag() == false )
		{
			// エネミーがいない時 (エリアが表示されていない時)
			if( mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetEnemyScreenEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0 )
			{
				// クリア判定                                        
				float checkX					= this.transform.localPosition.x + mArmyParamData.paramObjectHitRange;

				// マップの端 - 80 より先に進んだらクリアする
				if( mMapLimitRD.x - 80f <= checkX )
				{
					// The clear line is 80 units before mMapLimitRD.x, checked at the unit's right
					// edge with no enemies hittable or on screen. Clear is raised only while no
					// result is set, so later frames at the line do not raise it again.
					if( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT )
					{
						mBattleManager.SetBattleClear( true );
					}
				}
			}
		}
	}

	/// <summary>
	/// 召喚待機状態にする
	/// </summary>
	public void SummonWait()
	{
		// Puts the unit back into summon waiting by zeroing HP and calling UnitDeath. Normal units
		// keep their element icon and effect set up for the next summon; GvG units hide them and
		// pass false.
		if( mGvGUnitFlag == false )
		{
			mUnitElement.SetElementIcon( (int)mArmyParamData.paramElementType );
			mUnitEffect.SetEffectElement( (int)mArmyParamData.paramElementType );
			mUnitName.SetActive(false);
			SetStatusEffectInactive();
			mArmyParamData.paramHp			= 0;
			UnitDeath( true );
		}
		else
		{
			mUnitElement.SetActive(false);
			mUnitName.SetActive(false);
			SetStatusEffectInactive();
			mUnitEffect.SetActive(false);
			mUnitHeal.SetActive(false);
			mArmyParamData.paramHp			= 0;
			UnitDeath( false );
		}
	}

	/// <summary>
	/// 状態異常・強化エフェクトを非表示にする
	/// </summary>
	private void SetStatusEffectInactive()
	{
		// Each status overlay is optional, so each one is null-checked.
		if( mUnitBarrier != null )
		{
			mUnitBarrier.SetActive(false);
		}
		if( mUnitSlow != null )
		{
			mUnitSlow.SetActive(false);
		}
		if( mUnitDark != null )
		{
			mUnitDark.SetActive(false);
		}
		if( mUnitAtkUp != null )
		{
			mUnitAtkUp.SetActive(false);
		}
		if( mUnitAtkDown != null )
		{
			mUnitAtkDown.SetActive(false);
		}
		if( mUnitDefUp != null )
		{
			mUnitDefUp.SetActive(false);
		}
		if( mUnitDefDown != null )
		{
			mUnitDefDown.SetActive(false);
		}
	}

	/// <summary>
	/// 再召喚
	/// </summary>
	public void SummonAgain()
	{
		// 変数を初期化
		mLockEnemyID					= -1;
		// Clears touch locks, the move target and all recovery state; the slot itself is not
		// released here.
		mLockBossID						= -1;
		mSelectMoveX					= 0f;
		mSelectMoveY					= 0f;
		mRecoveryCancelFlag				= false;
		mRecoveryID						= -1;
		mRecoveryCount					= 0;
		mRecoverySelect					= false;
		mRecoveryStart					= false;
		mRecoveryPos					= new Vector2( 0f, 0f );
		mPlayerHitEnable				= true;
		// HP is refilled to the current maximum.
		mArmyParamData.paramHp			= mParamMaxHp;
		mPosVec.x						= 1f;
		mPosVec.y						= 0f;
		// With the renderer off and mInitDraw false, FixedUpdate shows the body on the second
		// frame.
		mChildrenObject.GetComponent<UnityEngine.Renderer>().enabled = false;
		mSelect							= false;
		mPriorityHit					= false;
		mInitDraw						= false;
		mBeforePosX						= this.transform.localPosition.x;
		mBeforePosY						= this.transform.localPosition.y;

		// 召喚エフェクト
		mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcUnitSummon, this.transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, this.transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY );
		// NONE is changed to WAIT by FixedUpdate once the game has started.
		mUnitState						= eUNIT_STATE.eSTATE_NONE;

		// アイコン類の位置合わせ
		mUnitIcon.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y + mArmyParamData.paramIconOffset);
		mUnitDamage.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y + mArmyParamData.paramIconOffset);
		mUnitElement.SetPosition(this.transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, this.transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);
		if( mFriendUnitFlag || mGvGUnitFlag )
		{
			mUnitName.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
			mUnitName.SetActive(true);
		}
		mUnitEffect.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y);
		mUnitHeal.SetPosition(this.transform.localPosition.x, this.transform.localPosition.y);
		this.gameObject.SetActive(true);

		if( mGvGUnitFlag == false )
		{
			mUnitElement.SetActive(true);
			if( mBattleManager.IsBattleSkillLimit( mUnitID ) )
			{
				mUnitEffect.SetActive(true);
				mUnitElement.SetSkillActive( true );
			}
		}
		else
		{
			// GvGは残存時間を開始
			mGvGActiveFlag				= true;
			// mGvGActiveTime holds the duration from SetGvGActiveTime, and adding the current time
			// turns it into an absolute expiry; 30 at time 100 gives 130.
			mGvGActiveTime				+= mBattleManager.GetTimerManager().GetFloatTime();
		}

		mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
		if( mArenaMode == false )
		{
			mBattleManager.GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_UNIT_SUMMON );
		}
		// Arms the one-time death handling in FixedUpdate's DEATH case.
		mSummonActive					= true;
		ColorReset();
		SetExSkillAlive();
	}

	/// <summary>
	/// ボスとの当たり判定
	/// </summary>
	private void BossHitCheck()
	{
		if( !mUnitHitEnable )
		{
			return;
		}

		// 戦闘中は判定しない
		if( mUnitState != eUNIT_STATE.eSTATE_BATTLE )
		{
			// Boss contact is only checked outside BATTLE.
			Vector2 vPos					= GetNowPosition();
			for( int i=0; i<mBattleManager.GetBossHitEnableCount(); i++ )
			{
				int nBossID					= mBattleManager.GetBossHitEnableID( i );
				Vector2 vBossPos			= mBattleManager.GetBossUnit( nBossID ).GetNowPosition();
				float fHitDistance			= 0f;
				if( CollisionUtil.FastCircleCircleIntersect( vPos, mArmyParamData.paramObjectHitRange, vBossPos, mBattleManager.GetBossUnit( nBossID ).GetObjHitRange(), out fHitDistance ) )
				{
					Vector2 vPush			= new Vector2( 0f, 0f );
					vPush.x					= vPos.x - vBossPos.x;
					vPush.y					= vPos.y - vBossPos.y;
					vPush.Normalize();

					// ボスに向かっているなら攻撃開始
					float fDot				= Vector2.Dot( vPush, mPosVec );
					// vPush points from the boss to the unit, so a negative dot with the facing
					// means the unit faces the boss. The contact then becomes an attack, unless
					// the unit is being pushed back.
					if( fDot < 0f && mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK )
					{
						mTargetType			= eCHOICE_TYPE.eBOSS;
						mUnitState			= eUNIT_STATE.eSTATE_BATTLE;
						mTargetUnitID		= -1;
						mTargetBossID		= nBossID;
						mTargetPeak			= false;
						mLockTarget			= true;
						return;
					}

					// 押し返し
					float fPush				= Mathf.Sqrt( fHitDistance );
					// The push is the square root of the reported overlap plus one, capped at move
					// speed; 16 gives 5, and with speed 3 it becomes 3.
					fPush++;
					if( fPush > GetExMoveSpeed() )
					{
						fPush				= GetExMoveSpeed();
					}
					vPush					*= fPush;
					this.transform.localPosition	+= new Vector3( vPush.x, vPush.y, 0f );
				}
			}
		}
	}

	/// <summary>
	/// 選択地点への移動
	/// </summary>
	private void SelectMove()
	{
		// A counter-attacking unit does not walk.
		if( mUnitState == eUNIT_STATE.eSTATE_COUNTER_ATK )
		{
			return;
		}

		Vector2 vPos					= GetNowPosition();
		Vector2 vTarget					= new Vector2( mSelectMoveX, mSelectMoveY );
		float fDistance					= CollisionUtil.FastDistance( vPos, vTarget );
		float fSpeed					= GetExMoveSpeed();
		// Distances are compared squared; the unit stops once it is within one step, for example
		// within 4 units when speed is 4 (squared 16).
		if( fDistance >= fSpeed * fSpeed )
		{
			mPosVec						= vTarget - vPos;
			mPosVec.Normalize();
			Vector2 vMove				= mPosVec;

			// ラッシュ中は移動速度を上げる
			float fRate					= 1f;
			if( mIsRush )
			{
				// A rush scales the step by move_rate, and mRushTime grows by the length actually
				// moved.
				fRate					= dataContainer.TrooperParam.move_rate;
			}
			vMove						*= fSpeed * fRate;
			mRushTime					+= Mathf.Sqrt( vMove.x * vMove.x + vMove.y * vMove.y );
			vMove						+= vPos;
			this.transform.localPosition	= new Vector3( vMove.x, vMove.y, 0f );

			if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );
			}
		}
		else if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT )
		{
			mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
		}
	}

	/// <summary>
	/// 選択移動先の設定
	/// </summary>
	public void SelectMovePos( float fX, float fY )
	{
		mSelectMoveX					= fX;
		mSelectMoveY					= fY;
	}

	/// <summary>
	/// 回復地形への移動
	/// </summary>
	private void RecoveryMove()
	{
		// 本陣が移動しているなら回復位置を取り直す
		bool bGeneralMove				= false;
		// While the general moves, the slot position is refreshed every frame, and after arrival
		// the unit rides along with it.
		if( mBattleManager.GetGeneralUnit(0).GetMoveAnimeFlag() )
		{
			mRecoveryPos				= mBattleManager.GetGeneralUnit(0).GetRecoveryPos( mRecoveryID );
			bGeneralMove				= true;
		}

		if( !mRecoveryStart )
		{
			float fSpeed				= GetExMoveSpeed();
			Vector2 vPos				= GetNowPosition();
			float fDistance				= CollisionUtil.FastDistance( vPos, mRecoveryPos );
			// The unit walks one step per frame until it is within one step, then snaps onto the
			// slot.
			if( fDistance >= fSpeed * fSpeed )
			{
				mPosVec					= mRecoveryPos - vPos;
				mPosVec.Normalize();
				Vector2 vMove			= mPosVec;
				vMove					*= fSpeed;
				vMove					+= vPos;
				this.transform.localPosition	= new Vector3( vMove.x, vMove.y, 0f );
				if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
				{
					mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );
				}
			}
			else
			{
				// 回復地形に到達
				mRecoveryStart			= true;
				// On arrival, collision with other player units is turned off so units can share
				// the slot, and the unit faces right.
				mPlayerHitEnable		= false;
				mPosVec.x				= 1f;
				mPosVec.y				= 0f;
				this.transform.localPosition	= new Vector3( mRecoveryPos.x, mRecoveryPos.y, 0f );
				if( !bGeneralMove )
				{
					if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT )
					{
						mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
					}
				}
				else if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
				{
					mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );
				}
			}
		}
		else if( !bGeneralMove )
		{
			if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
			}
		}
		else
		{
			// 本陣と一緒に移動
			this.transform.localPosition	= new Vector3( mRecoveryPos.x, mRecoveryPos.y, 0f );
			if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );
			}
		}

		// 全回復したら回復状態を解除
		if( mArmyParamData.paramHp == mParamMaxHp )
		{
			// Full HP always ends recovery. A cancel request only ends it after the unit has
			// arrived, and the request is consumed either way.
			mRecoveryCancelFlag			= false;
			SetRecoveryCancel();
		}
		else if( mRecoveryCancelFlag )
		{
			if( mRecoveryStart )
			{
				SetRecoveryCancel();
			}
			mRecoveryCancelFlag			= false;
		}
	}

	/// <summary>
	/// 選択移動先と逆方向に押されたら戦闘をやめて移動に戻す
	/// </summary>
	private void CancelMovePos()
	{
		// Only a selected unit can break off a fight.
		if( mSelect )
		{
			Vector2 vPos				= GetNowPosition();
			Vector2 vDir				= new Vector2( mSelectMoveX - vPos.x, mSelectMoveY - vPos.y );
			vDir.Normalize();
			float fDot					= Vector2.Dot( vDir, mPosVec );
			// A negative dot means the unit faces away from its selected point, for example
			// destination direction (1,0) against facing (-1,0) gives -1. The unit then drops
			// every target and takes one step toward the point.
			if( fDot < 0f )
			{
				mTargetUnitID			= -1;
				mTargetBossID			= -1;
				mTargetOrderUnitID		= -1;
				mTargetOrderBossID		= -1;
				mImpedimentUnitID		= -1;
				mImpedimentBossID		= -1;
				mPeakMoveFlag			= false;
				mTargetPeak				= false;
				mNextPeak				= false;
				mEndPeak				= false;
				mLockTarget				= false;
				mLockTouchTarget		= false;
				mUnitState				= eUNIT_STATE.eSTATE_WAIT;
				mMarchMode				= false;
				mManualMarchMode		= false;

				mPosVec					= vDir;
				Vector2 vMove			= mPosVec;
				vMove					*= GetExMoveSpeed();
				vMove					+= vPos;
				this.transform.localPosition	= new Vector3( vMove.x, vMove.y, 0f );
			}
		}
	}

	/// <summary>
	/// マニュアルバトル時に攻撃開始範囲に敵がいるかチェック
	/// </summary>
	private bool ManualBattleCheck()
	{
		if( !mUnitHitEnable )
		{
			return false;
		}

		Vector2 vPos					= GetNowPosition();
		// The start range is squared to match FastDistance; a start range of 100 compares against
		// 10000.
		float fRange					= mParamAttackRangeStart * mParamAttackRangeStart;
		float fDistance					= float.MaxValue;
		float fBossDistance				= float.MaxValue;
		int nSoldierID					= -1;
		int nBossID						= -1;

		// エネミーを参照
		for( int i=0; i<mBattleManager.GetEnemyHitEnableCount(); i++ )
		{
			int nHitID					= mBattleManager.GetEnemyHitEnableID( i );
			if( mBattleManager.GetEnemyUnit( nHitID ).GetArmyType() == eARMY_TYPE.eAERIAL && mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER && mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD && mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE )
			{
				continue;
			}
			float fPDistance			= CollisionUtil.FastDistance( mBattleManager.GetEnemyUnit( nHitID ).GetNowPosition(), vPos );
			if( fPDistance < fDistance )
			{
				fDistance				= fPDistance;
				nSoldierID				= nHitID;
			}
		}
		// Soldiers are checked first, so a soldier in range wins even when a boss is nearer.
		if( fDistance < fRange )
		{
			mLockTarget					= true;
			mTargetUnitID				= nSoldierID;
			mTargetBossID				= -1;
			mImpedimentUnitID			= -1;
			mImpedimentBossID			= -1;
			mTargetType					= eCHOICE_TYPE.eSOLDIER;
			return true;
		}

		// ボスを参照
		for( int i=0; i<mBattleManager.GetBossHitEnableCount(); i++ )
		{
			int nHitBossID				= mBattleManager.GetBossHitEnableID( i );
			float fPBossDistance		= CollisionUtil.FastDistance( mBattleManager.GetBossUnit( nHitBossID ).GetNowPosition(), vPos );
			if( fPBossDistance < fBossDistance )
			{
				fBossDistance			= fPBossDistance;
				nBossID					= nHitBossID;
			}
		}
		if( fBossDistance < fRange )
		{
			mLockTarget					= true;
			mTargetUnitID				= -1;
			mTargetBossID				= nBossID;
			mImpedimentUnitID			= -1;
			mImpedimentBossID			= -1;
			mTargetType					= eCHOICE_TYPE.eBOSS;
			return true;
		}

		return false;
	}

	/// <summary>
	/// 回復
	/// </summary>
	void RecoveryCheck()
	{
		// Only non-GvG units heal, and only below max HP and without the recovery-stop ex skill.
		if( mGvGUnitFlag == false )
		{
			// 体力が最大でなく、回復停止スキルが付与されていない時のみ回復を行う
			if( IsMaxHp() == false && !CheckGrantExSkill( (int)ExScriptDataManager.eEX_SKILL_TYPE.eRECOVERY_STOP ) )
			{
				Vector2 GeneralPos			= mBattleManager.GetGeneralUnit(0).GetNowPosition();
				Vector2 myPos				= GetNowPosition();

				// プレイヤー本陣と自ユニットの直線距離を二乗距離で相対的に判定
				Vector2 rectPos0			= new Vector2( GeneralPos.x - RECOVERY_WID, GeneralPos.y + RECOVERY_HEI );
				Vector2 rectPos1			= new Vector2( GeneralPos.x + RECOVERY_WID, GeneralPos.y - RECOVERY_HEI );
				// Being inside either the circle or the rectangle around the general counts.
				if( CollisionUtil.FastDistance( myPos, GeneralPos ) <= RECOVERY_RANGE || CollisionUtil.SquarePointHit( rectPos0, rectPos1, myPos ) )
				{
					// Healing happens once the counter exceeds the maximum, so every max+1 frames;
					// a maximum of 59 heals every 60 frames.
					mRecoveryCount++;
					if( mRecoveryCount > mRecoveryCountMax )
					{
						mRecoveryCount					= 0;
						mArmyParamData.paramHp			+= mRecoveryHp;
						int nVal						= mRecoveryHp;
						// Overheal is trimmed and the shown value reduced. Example: HP 950, max
						// 1000, heal 100 gives 1050, so 50 is shown, HP clamps to 1000, and the
						// full-recovery sound plays.
						if( mArmyParamData.paramHp > mParamMaxHp )
						{
							// オーバーヒールした分をリカバリーで補正
							nVal						-= ( mArmyParamData.paramHp - mParamMaxHp );
							
							mArmyParamData.paramHp		= mParamMaxHp;
							mBattleManager.GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_UNIT_REVORERY_NOW );
						}
						else
						{
							mBattleManager.GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_UNIT_RECOVERY );
						}

						// ダメージ表現
						mUnitDamage.SetDamage( nVal, false, (int)UnitDamage.eDAMAGE_MODE.HEAL, true );
						mUnitHpBar.SetHp( mArmyParamData.paramHp );
					}
					// The heal effect stays visible while the unit is inside the area.
					if( mUnitHeal.IsActive() == false )
					{
						mUnitHeal.SetActive( true );
					}
				}
				else
				{
					// 範囲外であれば秒数リセット
					mRecoveryCount				= 0;
					if( mUnitHeal.IsActive() )
					{
						mUnitHeal.SetActive( false );
					}
				}
			}
			else
			{
				// 規定以上の体力である場合、秒数リセット
				mRecoveryCount					= 0;
				if( mUnitHeal.IsActive() )
				{
					mUnitHeal.SetActive( false );
				}
			}
		}
	}

	/// <summary>
	/// プレイヤー本陣の回復効果設定
	/// </summary>
	public void SetRecoveryParam( int nCount, float fRate )
	{
		mRecoveryCountMax						= nCount;
		// Heal per tick is max HP times the rate, truncated: 1000 * 0.05 gives 50. It uses
		// mParamMaxHp at the time of this call.
		mRecoveryHp								= (int)(mParamMaxHp * fRate );
	}
	
	/// <summary>
	/// チュートリアル初期化
	/// </summary>
	public void TutorialWaitSet()
	{
		// Map corners 0 and 3 give the top-left and bottom-right limits that the tutorial unit is
		// clamped and layered against.
		mMapLimitLU		= mBattleManager.GetTileMap().GetPostRaceLimited(0);
		mMapLimitRD		= mBattleManager.GetTileMap().GetPostRaceLimited(3);
		
		mTileTipWidth	= mBattleManager.GetTileMap().GetTipWidth();
		mTileTipHeight	= mBattleManager.GetTileMap().GetTipHeight();
		
		mTileMapWidth	= mBattleManager.GetTileMap().GetMapWidth();
		mTileMapHeight	= mBattleManager.GetTileMap().GetMapHeight();
		
		mUnitEffect.SetMapLimitY( mMapLimitRD.y );
		mUnitHeal.SetMapLimitY( mMapLimitRD.y );
		
		if( mPlayerFlag )
		{
			mUnitHpBar.SetInitHpData(
				mArmyParamData.paramHp,
				UnitHpBar_Script.eHP_TYPE.ePLAYER_HP,
				(int)mArmyParamData.paramElementType,
				-1 );
		}
		else
		{
			mUnitHpBar.SetInitHpData(
				mArmyParamData.paramHp,
				UnitHpBar_Script.eHP_TYPE.eENEMY_HP,
				(int)mArmyParamData.paramElementType,
				-1 );
		}
		
		mChildrenObject.GetComponent<UnityEngine.Renderer>().enabled	= true;
		mInitDraw						= true;
		ContinueSelectWait();

		mPosPriority					= this.transform.localPosition;
		// Depth grows as the unit sits higher; with mMapLimitRD.y -500 and y -100, z = 500 - 100 +
		// 300 = 700.
		mPosPriority.z					= -mMapLimitRD.y + this.transform.localPosition.y;
		mPosPriority.z					+= 300f;
		this.transform.localPosition	= mPosPriority;
	}
	
	/// <summary>
	/// チュートリアル用セレクトフラグ設定
	/// </summary>
	public void TutorialSetSelect( bool bSet )
	{
		if( bSet )
		{
			mUnitIcon.SetActive(true);
			mUnitIcon.SetIcon( UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT );
		}
		else
		{
			mUnitIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// マニュアルのアニメーション調整用
	/// </summary>
	void ManualAutoMoveAnim()
	{
		if( mBattleManager.GetGameManuaFlag() && mGvGUnitFlag == false )
		{
			// 画面の左端より後ろにいるか
			float checkX				= this.transform.localPosition.x - mArmyParamData.paramObjectHitRange;
			
			float border				= -tPanelMain.localPosition.x;
			
			// A unit left behind the screen's left edge plays a rightward walk animation without
			// moving; otherwise it idles unless manual march is set this frame.
			if( border - 400f > checkX )
			{
				// 右を向いている
				mPosVec.x				= 1f;
				mPosVec.y				= 0f;
				
				if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
				{
					mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );
				}
			}
			else
			{
				if( mManualMarchMode == false )
				{
					WaitAnim();
				}
			}
		}
		else
		{
			WaitAnim();
		}
	}

	/// <summary>
	/// 回復エフェクトが表示中か取得
	/// </summary>
	public bool IsHealEffect()
	{
		return mUnitHeal.IsActive();
	}

	public void SetChildObjectParam( UnitBaseAnim UnitAnim, SpriteRenderer SpRend )
	{
		mUnitAnim				= UnitAnim;
		mSpRenderer				= SpRend;
	}

	/// <summary>
	/// 残存時間設定 (GvG用)
	/// </summary>
	public void SetGvGActiveTime( float fTime )
	{
		// This is a duration; SummonAgain turns it into an absolute expiry time.
		mGvGActiveTime			= fTime;
	}

	/// <summary>
	/// ユニットの特殊能力
	/// </summary>
	private void CheckUpdateAbility()
	{
		if( mSpecialAbility )
		{
			// Timed abilities run only when a wait or a use time is set.
			if( mAbilityParam.mWaitTime != 0 || mAbilityParam.mUseTime != 0 )
			{
				// 待機時間
				if( !mUseAbility )
				{
					mAbilityWaitTime++;
					// Once the wait is reached, a failed roll retries on every following frame,
					// because the counter keeps rising and mUseAbility stays false.
					if( mAbilityParam.mWaitTime <= mAbilityWaitTime )
					{
						if( mAbilityParam.mProbability != 100 )
						{
							// 発動確率
							int nRandom = mBattleManager.GetRandom( 0, 100 );
							if( nRandom <= mAbilityParam.mProbability )
							{
								// 確率内なら発動開始
								InvocationAbility();
								mUseAbility	= true;
							}
						}
						else
						{
							// 確率100なら発動確定
							InvocationAbility();
							mUseAbility		= true;
						}
					}
				}
				// 発動時間
				else
				{
					mAbilityUseTime++;
					// After the use time, every timed flag resets and the wait starts over.
					if( mAbilityParam.mUseTime <= mAbilityUseTime )
					{
						// 発動時間をクリア
						mAbilityWaitTime	= 0;
						mAbilityUseTime		= 0;
						mUseAbility			= false;
						mAbilityCritical	= false;
						mAbilityShield		= false;
						mAbilityBomb		= false;
					}
				}
			}
		}

		if( mAbilitySkill )
		{
			// Skill points are raised to half the maximum when below it; with maximum 100 and 20
			// points, points become 50. The flag is cleared each frame, so the top-up happens once
			// per setting.
			float fHalfSkillPoint = mBattleManager.GetBattleSkillPointMax( mUnitID );
			fHalfSkillPoint *= 0.5f;
			float fSkillPoint = mBattleManager.GetBattleSkillPoint( mUnitID );
			Debug.Log( fHalfSkillPoint );
			Debug.Log( fSkillPoint );
			if( fHalfSkillPoint > fSkillPoint )
			{
				mBattleManager.SetBattleSkillPoint( mUnitID, (int)fHalfSkillPoint );
			}
		}
		mAbilitySkill			= false;
	}
	
	/// <summary>
	/// ユニットの特殊能力発動
	/// </summary>
	private void InvocationAbility()
	{
		// Only critical, shield and bomb set a flag here; other ability types do nothing.
		switch( mAbilityParam.mAbilityType )
		{
		case eABILITY_TYPE.eCRITICAL:
			mAbilityCritical		= true;
			break;
		case eABILITY_TYPE.eSHIELD:
			mAbilityShield			= true;
			break;
		case eABILITY_TYPE.eBOMB:
			mAbilityBomb			= true;
			break;
		}
	}
	
	/// <summary>
	/// ユニットの単発特殊能力
	/// </summary>
	public void OneShotAbility()
	{
		// Runs on the first death frame. The skill roll is consumed by CheckUpdateAbility and the
		// alive roll by FixedUpdate's DEATH case.
		if( mSpecialAbility )
		{
			switch( mAbilityParam.mAbilityType )
			{
			case eABILITY_TYPE.eSKILL:
				// スキル増殖
				int nSkillRan				= mBattleManager.GetRandom( 0, 100 );

				if( nSkillRan <= mAbilityParam.mProbability )
				{
					mAbilitySkill			= true;
				}
				break;
			case eABILITY_TYPE.eALIVE:
				// 生存
				int nAliveRan				= mBattleManager.GetRandom( 0, 100 );

				if( nAliveRan <= mAbilityParam.mProbability )
				{
					mAbilityAlive			= true;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// 強制的に待機アニメーションに変換
	/// </summary>
	public void SetForceWaitAnim()
	{
		mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
	}

	/// <summary>
	/// 効果音を設定
	/// </summary>
	public void SetAtkSeNo( int nSe, int nEndSe )
	{
		mArmyParamData.paramAtkSe		= nSe;
		mArmyParamData.paramAtkEndSe	= nEndSe;
	}

	/// <summary>
	/// フリップフラグ取得
	/// </summary>
	public bool GetAnimRightFlag()
	{
		return mAnimRightFlag;
	}

	/// <summary>
	/// ExAuraオブジェクトをエフェクト側に付け替えて有効にする
	/// </summary>
	public void SetUnitExAura()
	{
		if( mArmyParamData.paramDamageType == eDAMAGE_TYPE.eSKILL_AURA_DAMAGE )
		{
			// Only the first child named ExAura is moved.
			foreach( Transform tChild in mChildrenObject.transform )
			{
				if( tChild.name == "ExAura" )
				{
					tChild.GetComponent<UnitExAura>().SetPlayer( this );

					// Setting Transform.parent keeps the world transform, so the local values are
					// saved and restored to keep the same offset under the effect object.
					Vector3 v							= tChild.localPosition;
					Quaternion q						= tChild.localRotation;
					Vector3 v2							= tChild.localScale;
					tChild.parent						= mUnitEffect.transform;
					tChild.localPosition				= v;
					tChild.localRotation				= q;
					tChild.localScale					= v2;
					tChild.gameObject.SetActive( true );
					break;
				}
			}
		}
	}

	/// <summary>
	/// 特殊効果
	/// </summary>
	public int GetExAttack()
	{
		
		int nParam			= mArmyParamData.paramAttack;
		// The aura gives x1.5 truncated, so 101 becomes 151. A matching leader skill then adds
		// leader_skill_val percent of that: 20 adds 30, giving 181.
		if( mExAura )
		{
			float f			= mArmyParamData.paramAttack;
			f				*= 1.5f;
			nParam			= (int)f;
		}

		// リーダースキル
		if( GetArmyParam().leader_skill_sp == (int)eUNIT_ADDITIONAL_TYPE.eSTATUS_DOWN_ATTACK )
		{
			// This reads the enemy at mTargetUnitID, so the leader-skill path relies on that ID
			// pointing at an enemy.
			if( !mBattleManager.GetEnemyUnit( mTargetUnitID ).CheckAvoidAttack( mArmyParamData.paramArmyType, mArmyParamData.paramElementType ) )
			{
				if( CheckLeaderSkillTarget( GetArmyParam().leader_skill_target, mBattleManager.GetEnemyUnit( mTargetUnitID ).GetArmyParam() ) )
				{
					nParam				+= (int)(nParam * ( GetArmyParam().leader_skill_val * 0.01f ) );
				}
			}
		}
	
		return nParam;
	}

	public int GetExDefense()
	{
		
		int nParam			= mArmyParamData.paramDefense;
		// Same x1.5 truncated aura boost as attack, without the leader skill.
		if( mExAura )
		{
			float f			= mArmyParamData.paramDefense;
			f				*= 1.5f;
			nParam			= (int)f;
		}
		return nParam;
	}
	
	public float GetExMoveSpeed()
	{
		// mExAuraSpeed is 1 or 1.5, as set each frame by CheckExAura.
		return mArmyParamData.paramMoveSpeed * mExAuraSpeed;
	}
	
	/// <summary>
	/// ExAura効果（攻撃・防御・移動速度上昇）の確認
	/// </summary>
	private void CheckExAura()
	{
		// Reset each frame so the aura ends as soon as the skill limit is no longer met.
		mExAuraSpeed							= 1f;
		mExAura									= false;

		if( mArmyParamData.paramDamageType == eDAMAGE_TYPE.eSKILL_AURA_DAMAGE && mGvGUnitFlag == false && mBattleManager.IsBattleSkillLimit( mUnitID ) )
		{
			mExAura								= true;
			mExAuraSpeed						= 1.5f;
		}
	}
	
	public void SetSkillBgmSe()
	{
		// The flag only reflects the body's current SkillBgmSeData.
		mSkillBgmSe				= false;
		SkillBgmSeData cData	= mChildrenObject.GetComponent<SkillBgmSeData>();
		if( cData != null )
		{
			mSkillBgmSe			= true;
			mSkillBgmSeID		= cData.mSkillBgmSe;
		}
	}
	
	public bool IsSkillBgmSe()
	{
		return mSkillBgmSe;
	}
	
	public int GetSkillBgmSeID()
	{
		return mSkillBgmSeID;
	}

	/// <summary>
	/// スキルの自動使用フラグがあるなら使用
	/// </summary>
	private void CheckArenaAutoSkill()
	{
		if( mBattleManager.GetGameSkillFlag() )			return;
		if( mBattleManager.GetGameStartFlag() == false )return;
		if( mUnitState == eUNIT_STATE.eSTATE_DEATH )	return;

		// The skill fires only when auto skill is on and this unit has reached its skill limit,
		// and only when a SkillRange has been assigned.
		if( mBattleManager.IsSkillAutoFlag() && mBattleManager.IsBattleSkillLimit( mUnitID ) )
		{
			if( mSkillRange != null )
			{
				mSkillRange.SetSkillRange(
					mBattleManager.mBattleRoot.mPlayerSkillParam[mUnitID].paramRangeType,
					mBattleManager.mBattleRoot.mPlayerSkillParam[mUnitID].paramHitType,
					mBattleManager.GetPlayerUnit( mUnitID ).GetNowVec(),
					mBattleManager.GetPlayerUnit( mUnitID ).GetNowPosition(),
					true,
					mUnitID,
					mBattleManager.mBattleRoot.mPlayerSkillParam[mUnitID].paramRangeWid,
					mBattleManager.mBattleRoot.mPlayerSkillParam[mUnitID].paramRangeHei,
					mBattleManager.GetPlayerUnit( mUnitID ).GetArmyParam().paramSummonEffOffsetY,
					false );

				mSkillRange.SetForceUpdate();

				// Points are spent and the global skill flag is set before the other units are
				// frozen, so their later updates see the skill state.
				mBattleManager.UseSelectBattleSkillPoint( mUnitID );
				mBattleManager.SetGameSkillFlag( true );
				
				for( int i=0; i<mBattleManager.GetPlayerHitEnableCount(); i++ )
				{
					int nHitID		= mBattleManager.GetPlayerHitEnableID( i );
					// Every hittable player unit is frozen, while enemies get their on-screen
					// state as the argument.
					mBattleManager.GetPlayerUnit( nHitID ).SetForceSkillWait(false);
				}

				for( int i=0; i<mBattleManager.GetEnemyHitEnableCount(); i++ )
				{
					int nHitID		= mBattleManager.GetEnemyHitEnableID( i );
					mBattleManager.GetEnemyUnit( nHitID ).SetForceSkillWait( mBattleManager.GetEnemyUnit( nHitID ).GetScreenEnable() );
				}

				mBattleManager.GetSkillProductionManager().SetSkillStart();
			}
		}
	}

	public void SetSkillRange( SkillRange cSetRange )
	{
		mSkillRange		= cSetRange;
	}

	/// <summary>
	/// 結果画面に表示する際の、エレメントアイコンの表示等を調整
	/// </summary>
	void CheckResultElementIcon()
	{
		// 非表示なら再表示
		if( mUnitElement.IsActive() == false )
		{
			// Overlays hidden during skill production are shown again once it ends; GvG units only
			// get their name back.
			if( mBattleManager.GetSkillProductionManager().IsSkillProductionFlag() == false )
			{
				if( mGvGUnitFlag == false )
				{
					mUnitElement.SetActive(true);
					if( mFriendUnitFlag )
					{
						mUnitName.SetActive(true);
					}
					if( mBattleManager.IsBattleSkillLimit( mUnitID ) )
					{
						mUnitEffect.SetActive(true);
						mUnitElement.SetSkillActive( true );
					}
				}
				else
				{
					mUnitName.SetActive(true);
				}
			}
		}
		else if( mArmyParamData.paramHp <= 0 )
		{
			// Dead units lose every overlay and go through UnitDeath while on the result screen.
			if( mLevelUpEffect != null )
			{
				mLevelUpEffect.SetActive(false);
			}
			mUnitElement.SetActive(false);
			mUnitElement.SetSkillActive( false );
			mUnitName.SetActive(false);
			
			if( mUnitBarrier != null )
			{
				mUnitBarrier.SetActive(false);
			}
			if( mUnitSlow != null )
			{
				mUnitSlow.SetActive(false);
			}
			if( mUnitDark != null )
			{
				mUnitDark.SetActive(false);
			}
			if( mUnitAtkUp != null )
			{
				mUnitAtkUp.SetActive(false);
			}
			if( mUnitAtkDown != null )
			{
				mUnitAtkDown.SetActive(false);
			}
			if( mUnitDefUp != null )
			{
				mUnitDefUp.SetActive(false);
			}
			if( mUnitDefDown != null )
			{
				mUnitDefDown.SetActive(false);
			}
			mUnitEffect.SetActive( false );
			
			mUnitHeal.SetActive( false );
			
			mUnitHpBar.SetActive(false);
			
			UnitDeath( true );
		}
	}

	/// <summary>
	/// フレンドユニットの名前を設定
	/// </summary>
	public void SetFriendUnitName()
	{
		mUnitName.SetName( UnitUserName.eUNIT_USER_TYPE.eTYPE_FRIEND, "Friend", string.Empty );
	}

	/// <summary>
	/// ギルドユニットの名前を設定
	/// </summary>
	public void SetGvGUnitName( string name )
	{
		mUnitName.SetName( UnitUserName.eUNIT_USER_TYPE.eTYPE_GUILD, name, string.Empty );
	}
	
	#region ドッペルゲンガー
	
	/// <summary>
	/// ダミーで使われる = ロードはするけど更新は無効状態のユニットを作る
	/// </summary>
	public void SetDummy( int nID )
	{
		// Gives the unit its ID but no battle manager, and resets the state fields and arrays to
		// defaults.
		mUnitID							= nID;
		mBattleManager					= null;

		// 変数を全部初期化
		mSelect							= false;
		mPriorityHit					= false;
		mRecoverySelect					= false;		// 回復地形移動中かフラグ
		mRecoveryStart					= false;		// 回復地形到達フラグ
		mPlayerHitEnable				= true;

		mTargetUnitID					= -1;
		mTargetBossID					= -1;
		mTargetOrderUnitID				= -1;
		mTargetOrderBossID				= -1;
		mImpedimentUnitID				= -1;
		mImpedimentBossID				= -1;
		mBridgeNo						= 0;
		mPeakNo							= 0;
		mPeakMoveVal					= 0;
		mPeakMoveFlag					= false;
		mTargetPeak						= false;
		mNextPeak						= false;
		mEndPeak						= false;
		mPosInstantiateX				= 0f;
		mPosInstantiateY				= 0f;
		mPosPointX						= 0f;
		mPosPointY						= 0f;
		mAvoidancePointX				= 0f;
		mAvoidancePointY				= 0f;
		mBeforePosX						= this.transform.localPosition.x;
		mBeforePosY						= this.transform.localPosition.y;
		mDamageBasePosX					= mBeforePosX;
		mDamageBasePosY					= mBeforePosY;
		mAttackStart					= Time.time;
		mPushSub						= 0f;
		mBlockObjRange					= 0f;
		mPosVec							= new Vector2();
		mPushVec						= new Vector2();
		mSkillVec						= new Vector2();
		mSkillDamageVec					= new Vector2();
		mCheckPos						= new Vector2[4];
		mPosPriority					= new Vector3();
		mContinuePush					= false;
		mMarchMode						= false;
		mManualMarchMode				= false;
		mSkillUseFlag					= false;
		mSkillDamageShake				= false;
		mSkillDamagePush				= false;
		mSkillDamageShakeTime			= 0f;
		mSkillDamagePushSpeed			= 0f;
		mTileMapNo						= 0;
		mUnitMapAttr					= 0;
		mCheckBlock						= new int[MAX_CHECK_BLOCK];
		mChargeAtkFlag					= false;
		mDeathFlag						= false;
		mCheckHit						= false;
		mUnitHitEnable					= false;
		mGvGUnitFlag					= false;
		mGvGActiveTime					= 0f;
		mParamElementVal				= new float[6];
		mLevelUpHpRate					= 0f;
		mLevelUpParamRate				= 0f;
			
		// ステートを強制的にNONEにいれる
		mUnitState						= eUNIT_STATE.eSTATE_NONE;
		mBeforeState					= eUNIT_STATE.eSTATE_NONE;
		mTargetType						= eCHOICE_TYPE.eSOLDIER;
		
		mPlayerFlag						= true;
		mLockTarget						= false;
		mLockTouchTarget				= false;
		mAnimRightFlag					= true;
		mGameEndFlag					= false;
	}
	
	/// <summary>
	/// シャドウがついているか確認し、ドッペルゲンガーを使えるようにする
	/// </summary>
	public void CheckShadowEnable()
	{
		mShadowEnable = false;
		// Either a Sh0 or a Sh00 child counts as a shadow.
		if( mChildrenObject.transform.FindChild( "Sh0" ) )
		{
			mShadowEnable = true;
		}
		else if( mChildrenObject.transform.FindChild( "Sh00" ) )
		{
			mShadowEnable = true;
		}
	}
	
	/// <summary>
	/// ドッペルゲンガーを召喚する
	/// </summary>
	public void DoppelStart()
	{
		// Doppelgangers are only started on units without a shadow child.
		if( !mShadowEnable )
		{
			for( int i=0; i<mDoppelUnitMax; i++ )
			{
				mDoppelUnit[i].SetActive( true );
				mDoppelUnit[i].SetDoppelStart();
			}
		}
	}
	
	/// <summary>
	/// ドッペルゲンガーを解除する
	/// </summary>
	public void DoppelEnd()
	{
		for( int i=0; i<mDoppelUnitMax; i++ )
		{
			mDoppelUnit[i].SetDoppelEnd();
		}
	}
	
	public void AuraStart()
	{
	}
	
	public void AuraEnd()
	{
	}
	
	public void SSRAuraStart()
	{
		mElementAuraObj.SetActive( true );
	}
	
	public void SSRAuraEnd()
	{
		mElementAuraObj.SetActive( false );
	}
	
	/// <summary>
	/// ドッペルゲンガーを作る準備を整える
	/// </summary>
	public void CreateDoppelUnit( int nMax )
	{
		// Must be called before SetDoppelUnit; valid slots are 0 to nMax-1.
		mDoppelUnitMax	= nMax;
		mDoppelUnit		= new DoppelgangerUnit[mDoppelUnitMax];
	}
	
	/// <summary>
	/// ドッペルを登録を行う
	/// </summary>
	public void SetDoppelUnit( int nNo, DoppelgangerUnit cUnit )
	{
		mDoppelUnit[nNo] = cUnit;
	}

	/// <summary>
	/// スキルのＺ基準座標を取得
	/// </summary>
	public float GetSkillBaseZ()
	{
		// Returns the unit's current z, which depth layering writes, for example in
		// TutorialWaitSet.
		return this.transform.localPosition.z;
	}

	/// <summary>
	/// 最大体力かどうか取得
	/// </summary>
	public bool IsMaxHp()
	{
		// Exact equality works because RecoveryCheck clamps healing at the maximum.
		if( mParamMaxHp == mArmyParamData.paramHp )
		{
			return true;
		}
		return false;
	}
	#endregion

	#endregion
}

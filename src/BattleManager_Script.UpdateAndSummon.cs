/*
 * Runs the battle's per-frame and fixed-step loop and keeps the shared battle state that other
 * battle code reads through plain getters and setters. Update handles touch particles and the back
 * key, pumps the network connection, and copies skill sound clips into the skill audio manager as
 * each group finishes loading. FixedUpdate counts down summon waits, charges skill points, runs
 * the rescue and wave timers and settles screen shake. It then rebuilds the hit-enabled unit index
 * lists, and from those the per-tile unit lists, while no skill is playing; during a skill,
 * readers see the lists from the last step before it. Summoning places a unit with
 * GetSummonUnitPos, which probes a grid of slots against those same hit-enabled lists, and
 * LateUpdate keeps the matchless-mode wave banners placed and hides them when their animation
 * ends.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class BattleManager_Script : MonoBehaviour
{
	private void Update()
	{
		// Touch particles and the back key are ignored while a skill is playing.
		if(!mBattleSkillFlag)
		{
			if(BattleInput.GetTouchDown(0))
			{
				// Fires one UI particle at touch 0's screen position on the frame that touch goes
				// down.
				mEffManagerScript.OneShotUIParticle(2, BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), true);
			}

			//	バックキー
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
			{
				// GetKeyUp fires once per release. The panels below are tested in a fixed order
				// and only the first active one reacts, so the order decides which panel handles
				// the key when several are open.
				if(!IsTutorialFlag() && !mAlertFlag && Input.GetKeyUp(KeyCode.Escape))
				{
					if(mMenuSelectObj.activeSelf)
					{
						// Closing the pause menu also unpauses, and SetGamePauseFlag restores the
						// stored time scale.
						mAudioManager.PlaySe(13);
						mMenuSelectObj.SetActive(false);
						SetGamePauseFlag(false);
					}
					else if(mLastSelectObj.activeSelf)	//	バトルエンド確認メニュー
					{
						mLastSelectObj.GetComponent<LastSelectMenu>().OnEscapePress();
					}
					else if(mSkillMenuSelect.gameObject.activeSelf)
					{
						mSkillMenuSelect.SetPressNo();
					}
					else if(mContinueSelectObj.activeSelf)
					{
						mContinueSelectObj.GetComponent<ContinueMenu>().OnEscapePress();
					}
					else if(mContinueCheckObj.activeSelf)
					{
						//	接続中の時はバック反応しない
						if(!IsConnectWait())
						{
							// Going back from the continue check returns to jewel select with
							// isError set true. Going back from jewel select to continue select
							// sets it false again.
							CommonUIRoot.Instance.isError = true;
							mAudioManager.PlaySe(13);
							mJewelSelectObj.SetActive(true);
							mContinueCheckObj.SetActive(false);
						}
					}
					else if(mJewelSelectObj.activeSelf)
					{
						//	ルビーが足りるかのチェック中か、ポップアップ発生している時はバック反応しない
						if(!IsConnectWait() && MyPageData.m_IsShopJuelCheck && PopupBase.PopupBaseTotal() == 0)
						{
							mAudioManager.PlaySe(13);
							mContinueSelectObj.SetActive(true);
							mJewelSelectObj.SetActive(false);

							CommonUIRoot.Instance.isError = false;
						}
					}
					else if(mFriendSelectObj.activeSelf)
					{
						mFriendSelectObj.GetComponent<FriendSelect>().OnEscapePress();
					}
					else if(mFriendErrorCheckObj.activeSelf)
					{
						mBtnFriendErrorCheck.OnEscapePress();
					}
					else
					{
						// With none of the panels above open, the key goes to the menu button,
						// which normally opens the pause menu.
						mBtnMenu.OnEscapePress();
					}
				}
			}
		}

		if(dataContainer.Connecting)
		{
			// The connection object only advances while Connecting is true, and this frame loop is
			// what drives it.
			dataContainer.Cm.update();
		}

		// Once the start call has answered, the wait panel fades out and the start effect plays.
		if(!mBattleStartInitEndFlag && CheckSubWaitAlpha())
		{
			SetBattleStartInitEnd();
		}

		// Polled each frame once the start connection has been made. The boss group and each of
		// the five player groups copy their clips into mSeClip once, when that group's load flag
		// turns true. The mSkillSe*End flags stop a group from being copied twice.
		if(!mSkillSeLoadFlag && mStartConnectFlag)
		{
			mBattleRoot.LoadBundleSeUpdate();

			if(mBattleRoot.mSeBossEnd == true && mSkillSeBossEnd == false)
			{
				if(mBattleRoot.mSeBossMax > 0)
				{
					for(int i=0; i<mBattleRoot.mSeBossMax; ++i)
					{
						// Source and destination use the same index range. For example, a start ID
						// of 40 and a max of 3 copy indices 40, 41 and 42.
						mSkillAudioManager.mSeClip[mBattleRoot.mSeBossStartID + i] = mBattleRoot.mSkillClip[mBattleRoot.mSeBossStartID + i];
					}
				}
				mSkillSeBossEnd = true;
			}

			for(int i=0; i<5; ++i)
			{
				if(mBattleRoot.mSePlayerEnd[i] == true && mSkillSePlayerEnd[i] == false)
				{
					if(mBattleRoot.mSePlayerMax[i] > 0)
					{
						for(int j=0; j<mBattleRoot.mSePlayerMax[i]; ++j)
						{
							mSkillAudioManager.mSeClip[mBattleRoot.mSePlayerStartID[i] + j] = mBattleRoot.mSkillClip[mBattleRoot.mSePlayerStartID[i] + j];
						}
					}
					mSkillSePlayerEnd[i] = true;
				}
			}

			if(mBattleRoot.mLoadSkillSeDataFlag == true)
			{
				// Once set, this whole polling block stops running for the rest of the battle.
				mSkillSeLoadFlag = true;
			}
		}

		//	GvGの救助タイミング
		if(mGvGModeFlag || mMatchlessModeFlag)
		{
			if(!mBattleSkillFlag && mBattleResult == eRESULT_TYPE.eNO_RESULT)
			{
				CheckUnitLoad();
			}
		}
	}

	/// <summary>
	/// Runs on Unity's fixed step, so the wait and skill-point counters below count fixed steps.
	/// They speed up when quick mode doubles Time.timeScale and stop completely while the game is
	/// paused at timeScale 0.
	/// </summary>
	private void FixedUpdate()
	{
		//	闘技場かタワーなら
		if(mArenaModeFlag || mTowerModeFlag)
		{
			//	スタートしていたらとりえあず死亡チェックはする入れ替えもあるから
			if(mBattleStartTimeFlag)
			{
				//	死亡チェック
				CheckDuelLose();
			}

			//	スタートのエフェクトが完了したらまだスタートしていなかったらそのフラグを入れる
			else if(mArenaMoveStart)
			{
				if(mTowerModeFlag)
				{
					// In tower mode, the arena HP gauge is refreshed each step while the start is
					// pending.
					mArenaHpBar.SetGage();
				}

				// The battle starts only after no deployed unit still touches the screen frame.
				// Only the first four player cards are checked, and only those whose paramID is
				// above -1. Every enemy is checked. One hit means waiting another step.
				bool bStart = true;
				for(int i=0; i<mPlayerCard.Length; ++i)
				{
					if(i < 4)
					{
						if(mBattleRoot.mPlayerArmyParam[i].paramID > -1 &&
						   GetPlayerUnit(i).IsScreenFrameHitCheck())
						{
							bStart = false;
						}
					}
				}
				for(int i=0; i<GetEnemyCount(); ++i)
				{
					if(GetEnemyUnit(i).IsScreenFrameHitCheck())
					{
						bStart = false;
					}
				}

				if(bStart)
				{
					// SetGameStartFlag(true) clears mArenaMoveStart and sets the start-time flag,
					// so this branch is not reached again.
					SetGameStartFlag(true);
				}
			}
		}


		if(!mBattlePauseFlag && mBattleStartTimeFlag && mTimeManager.IsStartFlag())
		{
			//	ウェイトフラグ減算
			for(int i=0; i<5; ++i)
			{
				if(mBattleUnitWait[i] > 0)
				{
					// Counts down to zero. SummonUnit refuses to summon from a slot while its
					// count is above zero.
					mBattleUnitWait[i]--;
				}
				if(!mPlayerUnit[i].IsDeath())
				{
					//	死亡していなければ生存していたら回転させる
					if(mBattleRoot.mPlayerSkillParam[i].paramCost > 0)
					{
						// A living slot gains one point per step, but only if its skill has a cost
						// above zero. The value is clamped to its max: at max 300, a point of 300
						// stays at 300.
						mBattleSkillPoint[i]++;
						if(mBattleSkillPoint[i] > mBattleSkillPointMax[i])
						{
							mBattleSkillPoint[i] = mBattleSkillPointMax[i];
						}
					}
				}
			}
		}

		if((mGvGModeFlag) && mBattleStartFlag && mTimeManager.IsStartFlag())
		{
			//	GvGの負けユニットの救助を行うタームだったら
			if(mRescueConnectWaitFlag == false)
			{
				// A rescue check runs at most once every 10 seconds of battle-timer time and is
				// skipped while a rescue connection is pending. For example, a last check at 20.0
				// means the next runs on the first step at or after 30.0.
				if(mBattleGvGRescueTime + 10.0f <= mTimeManager.GetFloatTime())
				{
					CheckRescue();

					mBattleGvGRescueTime = mTimeManager.GetFloatTime();
				}
			}

			//	GvG決着モードの時は時間切れで連れて行く
			if(mGvgBossModeFlag)
			{
				CheckGvgTimeUp();
			}
		}

		//	揺らす時間が現在時間より後か、スキル使用中だったら
		if(mDamageShakeTime >= mTimeManager.GetFloatTime() || mBattleSkillFlag)
		{
			// While a shake is active, the panel follows the shake object's y. During a skill, the
			// panel position is written back unchanged.
			Vector3 vPos = mPanelMainObj.transform.localPosition;
			
			if(!mBattleSkillFlag)
			{
				vPos.y = mShakeObj.transform.localPosition.y;
			}
			mPanelMainObj.transform.localPosition = vPos;
		}
		//	揺れてなかったらシェイクのオブジェクトと親のオブジェクトを戻す
		else if(System.Math.Abs(mPanelMainObj.transform.localPosition.y) > 0.01f || System.Math.Abs(mShakeObj.transform.localPosition.y) > 0.01f)
		{
			// Runs once the shake is over and either object is still off zero by more than 0.01.
			// The threshold stops this reset from repeating on every step once both are at rest.
			iTween.Stop(mShakeObj);
			mShakeObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			if(!mBattleSkillFlag)
			{
				mPanelMainObj.transform.localPosition = new Vector3(mPanelMainObj.transform.localPosition.x, 0.0f, mPanelMainObj.transform.localPosition.z);
			}
		}

		//	敵のWAVE更新
		if(mMatchlessModeFlag)
		{
			// Matchless mode advances waves by kill count; every other mode advances them on a
			// timer.
			UpdateWaveEnemy();
		}
		else
		{
			UpdateWaveEnemyTime();
		}

		mSkillProductionManager.Update();

		CalcStatePoint();
		// Must run before CalcMapHitUnit, because the tile lists are built from the hit-enabled
		// lists filled here in the same step.
		CalcHitEnableUnit();
		CalcMapHitUnit();
		CalcSkillCombo();
	}

	private void LateUpdate()
	{
		// Each active banner is set to the negation of tPanelMain's local position. It is hidden
		// once its animation state's normalized time reaches 1, which is one full play, or at once
		// if a skill is playing.
		if(mMatchlessModeFlag)
		{
			if(mWave1stObj.activeSelf)
			{
				if(!mBattleSkillFlag)
				{
					mWave1stObj.transform.localPosition = -tPanelMain.localPosition;
					if(mWave1stAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
					{
						mWave1stObj.SetActive(false);
					}
				}
				else
				{
					mWave1stObj.SetActive(false);
				}
			}
			if(mWave2ndObj.activeSelf)
			{
				if(!mBattleSkillFlag)
				{
					mWave2ndObj.transform.localPosition = -tPanelMain.localPosition;
					if(mWave2ndAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
					{
						mWave2ndObj.SetActive(false);
					}
				}
				else
				{
					mWave2ndObj.SetActive(false);
				}
			}
			if(mWaveFinalObj.activeSelf)
			{
				if(!mBattleSkillFlag)
				{
					mWaveFinalObj.transform.localPosition = -tPanelMain.localPosition;
					if(mWaveFinalAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
					{
						mWaveFinalObj.SetActive(false);
					}
				}
				else
				{
					mWaveFinalObj.SetActive(false);
				}
			}
		}
	}

	private void UpdateWaveEnemy()
	{
		// Advances when the kills in the current wave equal that wave's configured enemy count. A
		// zero entry in mNextWaveEnemy stops any further advance. For example, if
		// mNextWaveEnemy[0] is 5, the fifth kill sets mNowWave to 1, resets the kill count and
		// calls ReinforcementEnemy(1) on every enemy.
		if(mBattleStartTimeFlag && !mBattleContinueFlag &&
		   !mBattleSkillFlag &&
		   mBattleResult == eRESULT_TYPE.eNO_RESULT &&
		   mNextWaveEnemy[mNowWave] != 0 &&
		   mNextWaveEnemy[mNowWave] == mCountCrushing)
		{
			mNowWave++;
			mCountCrushing = 0;
			for(int i=0; i<mCountEnemy; ++i)
			{
				mEnemyUnit[i].ReinforcementEnemy(mNowWave);
			}
		}
	}

	private void UpdateWaveEnemyTime()
	{
		//	次のWAVEに進むタイミングだったら
		if(mBattleStartTimeFlag && !mBattleContinueFlag &&
		   !mBattleSkillFlag &&
		   mBattleResult == eRESULT_TYPE.eNO_RESULT &&
		   mNextWaveEnemy[mNowWave] != 0 &&
		   mBattleWaveUpdateTime <= mTimeManager.GetFloatTime())
		{
			// The interval is added to the old deadline rather than to the current time, so waves
			// stay on a fixed schedule. With a deadline of 30 and an interval of 30, a wave firing
			// at 30.02 sets the next deadline to 60. At most one wave advances per step.
			mBattleWaveUpdateTime += mNextWaveTime;
			mNowWave++;
			mCountCrushing = 0;
			for(int i=0; i<mCountEnemy; ++i)
			{
				mEnemyUnit[i].ReinforcementEnemy(mNowWave);
			}
		}
	}

	//	次のWAVE更新時間を現在時間から設定し直す
	public void ResetWaveEnemyTime()
	{
		// Rebases the wave deadline on the current time, discarding the old schedule.
		mBattleWaveUpdateTime = mTimeManager.GetFloatTime() + mNextWaveTime;
	}

	//	味方部隊を生存している順に移動させる
	private void CharacterUnitAliveSort()
	{
	}

	//	味方味方部隊の台数を数える
	private void CalcStatePoint()
	{
		//	残りの敵散開数
		int enemy = (mCountWaveMaxEnemy - mCountCrushingEnemy);

		//	ボス敵の散開数を加算
		enemy += (mCountBoss - mCountCrushingBoss);
		// The remaining count is wave enemies left plus bosses left. For example, 20 wave enemies
		// with 12 defeated and 1 boss with none defeated gives 9.
		mEnemyScoreManager.SetScore(enemy);

		// The SP display shows the current summon points, which SummonUnit deducts from.
		mSpScoreManager.SetScore(mCountCost);
	}


	//	攻撃コリジョンに当てるユニットをそれぞれ弾いておいてそれだけコリジョンをかければいい－　＞　計算が２０×２０になるので
	public void CalcHitEnableUnit()
	{
		//	スキル使用中は処理しない
		if(!mBattleSkillFlag)
		{
			//	各配列へデータないを消しておく
			mPlayerHitEnableCount = 0;
			// Only the counts are reset; the ID arrays keep old values. Only the first Count
			// entries of each array are valid until the next rebuild.
			mEnemyHitEnableCount = 0;

			mEnemyScreenEnableCount = 0;

			mGeneralHitEnableCount = 0;
			mBossHitEnableCount = 0;

			//	味方陣営総当りで死んでいないユニットのコリジョンがあるのかを判定
			for(int i=0; i<mCountPlayer; ++i)
			{
				if(mPlayerUnit[i].GetHitEnable() == true)
				{
					mPlayerHitEnableID[mPlayerHitEnableCount] = i;
					mPlayerHitEnableCount++;
				}
			}

			//	敵陣営総当りで死んでいないユニットのコリジョンを持っているのかを判定
			for(int i=0; i<mCountEnemy; ++i)
			{
				//	当たり判定があるなら
				if(mEnemyUnit[i].GetHitEnable() == true)
				{
					// These arrays hold indices into mEnemyUnit, not unit references.
					mEnemyHitEnableID[mEnemyHitEnableCount] = i;
					mEnemyHitEnableCount++;
				}
				//	当たり判定がなくて、死んでなくて、画面内にある
				else if(mEnemyUnit[i].IsDeath() == false && mEnemyUnit[i].GetScreenEnable() == true)
				{
					// An enemy lands in at most one of the two lists. SetGameSkillMenuFlag
					// recolours the units in both.
					mEnemyScreenEnableID[mEnemyScreenEnableCount] = i;
					mEnemyScreenEnableCount++;
				}
			}

			//	志願ユニット総当りの当たり判定を所持しているか
			for(int i=0; i<mCountGeneral; ++i)
			{
				if(mGeneralUnit[i].GetHitEnable() == true)
				{
					mGeneralHitEnableID[mGeneralHitEnableCount] = i;
					mGeneralHitEnableCount++;
				}
			}

			//	ボスユニット総当りの当たり判定を所持しているか
			for(int i=0; i<mCountBoss; ++i)
			{
				if(mBossUnit[i].GetHitEnable() == true)
				{
					mBossHitEnableID[mBossHitEnableCount] = i;
					mBossHitEnableCount++;
				}
			}
		}

	}

	private void CalcMapHitUnit()
	{
		//	スキル使用中は処理しない
		if(!mBattleSkillFlag)
		{
			// Every tile's counts are cleared first. Then each hit-enabled player and enemy is
			// added to the tile reported by its GetMapNo.
			for(int i=0; i<mMapTipMax; ++i)
			{
				mMapPlayerCount[i] = 0;
				mMapEnemyCount[i] = 0;
			}

			int map_id = -1;
			for(int i=0; i<mPlayerHitEnableCount; ++i)
			{
				map_id = mPlayerUnit[mPlayerHitEnableID[i]].GetMapNo();
				// -1: the unit stood outside the map when it last took its tile (a summon behind the view's edge, before
				// it is put back inside); it is on no tile until it takes its tile again.
				if(map_id >= 0 && mMapPlayerCount[map_id] < MAP_UNIT_MAX)
				{
					// A tile holds at most MAP_UNIT_MAX units per side. Extra units on a full tile
					// are left out of that tile's list for this step.
					mMapPlayerID[map_id, mMapPlayerCount[map_id]] = mPlayerHitEnableID[i];
					mMapPlayerCount[map_id]++;
				}
			}
			for(int i=0; i<mEnemyHitEnableCount; ++i)
			{
				map_id = mEnemyUnit[mEnemyHitEnableID[i]].GetMapNo();
				if(map_id >= 0 && mMapEnemyCount[map_id] < MAP_UNIT_MAX)
				{
					mMapEnemyID[map_id, mMapEnemyCount[map_id]] = mEnemyHitEnableID[i];
					mMapEnemyCount[map_id]++;
				}
			}
		}
	}


	//	コンボ回数による攻撃倍率の増幅をするタイミングかどうかを判定する
	private void CalcSkillCombo()
	{
		//	コンボ切れフラグ（コンボを段階的に管理するようになったので間隔で終端の時間がきたら時間がきたらリセット）
		if(mBattleSkillComboCount > 0 &&
		   mBattleSkillComboTime < mTimeManager.GetFloatTime())
		{
			// When the combo deadline passes, all five combo flags are cleared and the multiplier
			// goes back to table entry 0.
			for(int i=0; i<5; ++i)
			{
				mBattleSkillComboFlag[i] = false;
			}
			mBattleSkillComboCount = 0;
			mBattleSkillComboTime = 0.0f;
			mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
		}
	}

	public void SetGameStartFlag(bool set)
	{
		mBattleStartFlag = set;
		if(mBattleStartFlag == true)
		{
			//	最初の時間参照してもらう
			mBattleElapsedTime = mTimeManager.GetFloatTime();
			// The first wave is due one interval after the start, and the rescue timer starts
			// counting from now.
			mBattleWaveUpdateTime = mBattleElapsedTime + mNextWaveTime;
			mBattleGvGRescueTime = mTimeManager.GetFloatTime();

			//	闘技場だった場合も操作を出来るように伝える
			if(mArenaModeFlag || mTowerModeFlag)
			{
				mArenaMoveStart = false;
				// GameStartTime does nothing if the start-time flag is already set, so the
				// timestamps above are not overwritten a second time.
				GameStartTime();
				mTimeManager.TimerStart();
			}
		}
	}

	public bool GetGameStartFlag()
	{
		return mBattleStartFlag;
	}

	public bool IsGameStartInitEnd()
	{
		return mBattleStartInitEndFlag;
	}

	public void GameStartTime()
	{
		//	現在のスタートフラグがfalseだったら
		if(mBattleStartTimeFlag == false)
		{
			//	バトル開始フラグをたてる
			mBattleStartTimeFlag = true;

			//	最初の時間参照してもらう
			mBattleElapsedTime = mTimeManager.GetFloatTime();		//	毎フレーム計算での今の時間
			// Only the first call records these timestamps; later calls leave the running schedule
			// alone.
			mBattleWaveUpdateTime = mBattleElapsedTime + mNextWaveTime;	//	WAVEが更新される時間
			mBattleGvGRescueTime = mTimeManager.GetFloatTime();		//	GvGの負けユニット救助時間
		}
	}

	public bool GetGameStartTimeFlag()
	{
		return mBattleStartTimeFlag;
	}

	public void SetGamePauseFlag(bool set)
	{
		mBattlePauseFlag = set;
		if(mBattlePauseFlag)
		{
			// Pausing stops the shake tween and zeroes the shake deadline so no shake resumes
			// later. Unpausing restores mBattleTimeScale, so a quick-mode speed survives a pause.
			iTween.Stop(mShakeObj);
			mShakeObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			mDamageShakeTime = 0.0f;

			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = mBattleTimeScale;
		}
	}

	public bool GetGamePauseFlag()
	{
		return mBattlePauseFlag;
	}

	public void SetGameSkillMenuFlag(bool set)
	{
		mBattleSkillMenuFlag = set;
		if(mBattleSkillMenuFlag)
		{
			// Walks the hit-enabled and on-screen lists from the last CalcHitEnableUnit. Turning
			// the menu off walks the lists as they stand at that moment.
			for(int i=0; i<mPlayerHitEnableCount; ++i)
			{
				int id = mPlayerHitEnableID[i];
				mPlayerUnit[id].KeepColor();
			}

			for(int i=0; i<mEnemyHitEnableCount; ++i)
			{
				int id = mEnemyHitEnableID[i];
				mEnemyUnit[id].KeepColor();
			}

			for(int i=0; i<mEnemyScreenEnableCount; ++i)
			{
				int id = mEnemyScreenEnableID[i];
				mEnemyUnit[id].KeepColor();
			}

			for(int i=0; i<mBossHitEnableCount; ++i)
			{
				int id = mBossHitEnableID[i];
				mBossUnit[id].KeepColor();
			}
		}
		else
		{
			for(int i=0; i<mPlayerHitEnableCount; ++i)
			{
				int id = mPlayerHitEnableID[i];
				mPlayerUnit[id].ReturnColor();
			}

			for(int i=0; i<mEnemyHitEnableCount; ++i)
			{
				int id = mEnemyHitEnableID[i];
				mEnemyUnit[id].ReturnColor();
			}

			for(int i=0; i<mEnemyScreenEnableCount; ++i)
			{
				int id = mEnemyScreenEnableID[i];
				mEnemyUnit[id].ReturnColor();
			}

			for(int i=0; i<mBossHitEnableCount; ++i)
			{
				int id = mBossHitEnableID[i];
				mBossUnit[id].ReturnColor();
			}
		}
	}

	public bool GetGameMoveStopFlag()
	{
		return mBattleMoveStopFlag;
	}

	public void SetGameMoveStopFlag(bool set)
	{
		mBattleMoveStopFlag = set;
	}

	public bool GetGameSkillMenuFlag()
	{
		return mBattleSkillMenuFlag;
	}

	public void SetGameSkillFlag(bool set)
	{
		mBattleSkillFlag = set;
	}

	public bool GetGameSkillFlag()
	{
		return mBattleSkillFlag;
	}

	public void SetGameQuickFlag(bool set)
	{
		mBattleQuickFlag = set;

		//	クイック処理
		if(mBattleQuickFlag == false)
		{
			// Quick mode doubles game speed. While paused, the new scale is only stored and takes
			// effect when SetGamePauseFlag(false) is called.
			mBattleTimeScale = 1.0f;
		}
		else
		{
			mBattleTimeScale = 2.0f;
		}
		if(mBattlePauseFlag == false)
		{
			Time.timeScale = mBattleTimeScale;
		}
	}

	public void SetFinishEndTimeScale()
	{
		// Writes the scale directly without touching mBattleTimeScale, so a later unpause or quick
		// toggle returns to the stored scale.
		Time.timeScale = 0.35f;
	}

	public bool GetGameQuickFlag()
	{
		return mBattleQuickFlag;
	}

	public void SetGameManualFlag(bool set)
	{
		// SetManual is called only on the change from false to true, and only on living player
		// units that are not GvG units.
		if(mBattleManualFlag == false && set == true)
		{
			for(int i=0; i<mCountPlayer; ++i)
			{
				if(!mPlayerUnit[i].GetGvGUnitFlag() && !mPlayerUnit[i].IsDeath())
				{
					mPlayerUnit[i].SetManual();
				}
			}
		}

		mBattleManualFlag = set;
	}

	public bool GetGameManuaFlag()
	{
		return mBattleManualFlag;
	}

	public void SetSkillSkipFlag(bool set)
	{
		mBattleSkillSkipFlag = set;
	}

	public bool GetSkillSkipFlag()
	{
		return mBattleSkillSkipFlag;
	}

	public void SetContinueFlag(bool set)
	{
		mBattleContinueFlag = set;
	}

	public bool GetContinueFlag()
	{
		return mBattleContinueFlag;
	}

	public void SetMapCreatedFlag(bool bSet)
	{
		mBattleMapCreated = bSet;
	}

	public bool GetMapCreatedFlag()
	{
		return mBattleMapCreated;
	}

	public void SetBossEnd(bool set)
	{
		mBossEnd = set;
	}

	public bool GetBossEnd()
	{
		return mBossEnd;
	}

	public Transform GetPanelMainTransform()
	{
		return tPanelMain;
	}

	public GameObject GetContinueObj()
	{
		return mContinueSelectObj;
	}

	public GameObject GetContinueCheckObj()
	{
		return mContinueCheckObj;
	}

	public GameObject GetJewelSelectObj()
	{
		return mJewelSelectObj;
	}

	public GameObject GetResultObj()
	{
		return mResultMenuObj;
	}

	public GameObject GetUnitLevelUpObj()
	{
		return mUnitLevelUpObj;
	}

	public GameObject GetMenuObj()
	{
		return mMenuSelectObj;
	}

	public GameObject GetLastSelectObj()
	{
		return mLastSelectObj;
	}

	public GameObject GetFriendSelectObj()
	{
		return mFriendSelectObj;
	}

	public GameObject GetClearBackObj()
	{
		return mClearBackObj;
	}

	public BoxCollider GetMVPButtonCollider()
	{
		return mMVPButtonCollider;
	}
	public BoxCollider GetMVPCloseButtonCollider()
	{
		return mMVPCloseButtonCollider;
	}

	public GameObject GetIconObj()
	{
		return mIconObj;
	}

	public GameObject GetHpBarObj()
	{
		return mHpBarObj;
	}

	public GameObject GetIncomingObj()
	{
		return mIncomingObj;
	}

	public GameObject GetDamageObj()
	{
		return mDamageObj;
	}

	public GameObject GetBulletObj()
	{
		return mBulletObj;
	}

	public GameObject GetElementObj()
	{
		return mElementObj;
	}

	public GameObject GetEffectObj()
	{
		return mEffectObj;
	}

	public GameObject GetNameObj()
	{
		return mNameObj;
	}

	public GameObject GetHealObj()
	{
		return mHealObj;
	}

	public GameObject GetTargetObj()
	{
		return mTargetObj;
	}

	public GameObject GetSlowObj()
	{
		return mSlowObj;
	}

	public GameObject GetDarkObj()
	{
		return mDarkObj;
	}

	public GameObject GetBarrierObj()
	{
		return mBarrierObj;
	}

	public GameObject GetAtkUpObj()
	{
		return mAtkUpObj;
	}

	public GameObject GetAtkDownObj()
	{
		return mAtkDownObj;
	}

	public GameObject GetDefUpObj()
	{
		return mDefUpObj;
	}

	public GameObject GetDefDownObj()
	{
		return mDefDownObj;
	}

	public GameObject GetAtkSlowObj()
	{
		return mAtkSlowObj;
	}

	public GameObject GetCoverObj()
	{
		return mCoverObj;
	}

	public Camera GetMainCamera()
	{
		return mMainCamera;
	}

	public Camera GetUICamera()
	{
		return mUICamera;
	}

	public GameObject GetPanelMainObj()
	{
		return mPanelMainObj;
	}

	public GameObject GetUIPanelObj()
	{
		return mUIPanelObj;
	}

	//	召喚する交点とその付近の座標に他ユニットがいたら、
	//	重ならないように、位置を変える
	private bool CheckHitUnit(Vector2 vPos, float fRange)
	{
		float fDistance = 0.0f;

		//	味方部隊
		for(int i=0; i<mPlayerHitEnableCount; ++i)
		{
			int nUnitID = mPlayerHitEnableID[i];
			// The candidate circle is tested against each hit-enabled player and enemy unit, both
			// using radius fRange. The first overlap found returns true.
			if(CollisionUtil.FastCircleCircleIntersect(vPos, fRange, 
			   mPlayerUnit[nUnitID].GetNowPosition(), fRange, out fDistance))
			{
				return true;
			}
		}

		//	敵部隊
		for(int i=0; i<mEnemyHitEnableCount; ++i)
		{
			int nUnitID = mEnemyHitEnableID[i];
			if(CollisionUtil.FastCircleCircleIntersect(vPos, fRange, 
			   mEnemyUnit[nUnitID].GetNowPosition(), fRange, out fDistance))
			{
				return true;
			}
		}

		return false;
	}

	//	中心軸とユニット間のサイズから召喚するユニットの位置を
	//	奥から手前へ順に、他ユニットと重なっているかをチェック
	//	重なっていなかったら、そのポジションを返す
	private Vector2 GetSummonUnitPos(float fX, float fY)
	{
		//	ユニットの半径
		const float UNIT_RANGE = 32.0f;

		Vector2 vWork;
		vWork = new Vector2();
		//	左右に何列目か
		int flect_width = 0;
		bool add_up = true;

		// Column i steps left from fX by SUMMON_UNIT_SIZE (S). Within a column, rows alternate
		// above and below fY: fY+S, then fY−S, then fY+2S, and so on. Only column 0 tries fY
		// itself as its first row, and column 3 tries fY for every row.
		for(int i=0; i<SUMMON_UNIT_WID_MAX; ++i)
		{
			//	横に進めて、x軸の計算
			vWork.x = fX - (SUMMON_UNIT_SIZE * i);
			flect_width = 0;
			add_up = true;
			for(int j=0; j<SUMMON_UNIT_HEI_MAX; ++j)
			{
				switch(j)
				{
				case 0:	//	中心なら
					//	中心ブロックにあるユニットを奥に来る様にしているので
					//	y軸に計算した値いれてそのままパス
					if(i == 0)
					{
						vWork.y = fY;
					}
					else
					{
						// This continue skips to the next row, so columns after the first never
						// probe the center row in this case.
						continue;
					}
					break;

				case 1:	//	上に１でる
				case 2: //	下に１出る

					//	広がりすぎor広くなりすぎは回避
					if(i != 3)
					{
						//	下にもう一つあるか
						if(add_up)
						{
							flect_width++;

							//	値が小さかったら上になる
							//	配置の値が大きくなるほど上に来るが、z軸のソートを
							//	そろいに合わせている
							//	だから値は大きくする
							vWork.y = fY + (SUMMON_UNIT_SIZE * flect_width);

							//	次はマイナスの値にする移動を
							add_up = false;
						}
						//	下にもう一つあるか
						else
						{
							//	ひっくり返しただけが次は移動後から始まっているので
							//	移動前にひとつマイナスから入る
							vWork.y = fY - (SUMMON_UNIT_SIZE * flect_width);

							//	次はプラスの値になる用にしてそのままパス
							add_up = true;
						}
					}
					else
					{
						vWork.y = fY;
					}

					break;
				}

				//	対象ボディがかぶっていなかったらその位置を返す
				if(!CheckHitUnit(vWork, UNIT_RANGE))
				{
					// The first free slot wins. If no slot is free, the last slot probed is
					// returned.
					return vWork;
				}
			}
		}

		//	一つも空きがなかったら最奥を選択させる
		return vWork;
	}


	//	ゲーム中に生存しているユニットを再召喚する処理
	//	GvGの救出時にしか使わないです
	//	使用コストとレベルは引き継がない
	public void SummonAliveUnit(int nID)
	{
		//	ウェイトタイムも参照する（実際にこのシステムが使われるのは
		//	GvGの時だが、忘れた場合に肉壁になる可能性があるので処理を入れておく）
		mBattleUnitWait[nID] = 0;

		//	アニメーション中だったとしても、レベルの値が０だったら１にする
		if(mLastBattleCardLv[nID] == 0)
		{
			mLastBattleCardLv[nID] = 1;
		}

		//	コストも基準で取られたらアップ値にしておく
		if(mLastBattleCardCost[nID] == 0)
		{
			//	前回の値を保存しておく
			mLastBattleCardCost[nID] = mBattleSummonCost[nID];
		}

		//	前回の値を保存しておく
		mBattleCardLv[nID] = mLastBattleCardLv[nID];
		// Restores from the mLastBattleCard arrays after the zero cases above are filled in. For
		// example, a last level of 0 and a summon cost of 5 give level 1 and cost 5.
		mBattleCardCost[nID] = mLastBattleCardCost[nID];

		//	レベルも戻す
		mPlayerUnit[nID].ResetLastLevel();

		//	見えにくくしたり、ステータスを設定しても問題なくする
		mPlayerUnit[nID].SummonAgain();
	}

	//	ゲーム中に味方ユニットを召喚する処理
	public bool SummonUnit(float fMapPosX, float fMapPosY)
	{
		//	ウエィトが残っている場合は、処理しない
		if(mBattleUnitWait[mCardId] > 0)
		{
			// A slot still waiting also clears the card selection. The not-enough-SP path at the
			// end keeps the selection.
			SetSelectCard(-1);
			return false;
		}

		//	現在のSPポイント
		int SPPt = mCountCost;

		//	カードで指定されたSPよりも、現在のSPが同じか、大きいか
		if(SPPt >= mBattleCardCost[mCardId])
		{
			//	召喚する座標をタッチ座標から求める
			//	召喚座標基準点
			Vector2 vSummonPos = GetSummonUnitPos(fMapPosX, fMapPosY);

			//	召喚に必要なコストの引き算
			SPPt -= mBattleCardCost[mCardId];

			//	召喚時の減算量で現在のSPCNTから減算
			mCountCost = SPPt;

			//	召喚座標を再設定する（召喚座標基準点）
			mPlayerUnit[mCardId].SetNowPosition(vSummonPos);

			//	見えにくくしたり、ステータスを設定しても問題なくする
			mPlayerUnit[mCardId].SummonAgain();

			//	UP用コストに変える
			mBattleCardCost[mCardId] = mBattleTpUpCost[mCardId];

			//	召喚に成功したからもう情報いいかしら
			SetSelectCard(-1);

			//	親玉のアニメを鳴らす
			mGeneralUnit[0].SetSummonAnim();

			return true;
		}

		return false;
	}

	//	GvGの召喚（救助中も含む）方式
	public void GvGSummonUnit(int nID)
	{
		//	召喚する座標をタッチ座標から求める
		//	召喚座標基準点
		Vector2 vSummonPos = GetSummonUnitPos(-tPanelMain.localPosition.x-360.0f, 28.0f);

		//	召喚座標を再設定する（召喚座標基準点）
		mPlayerUnit[nID].SetNowPosition(vSummonPos);

		//	見えにくくしたり、ステータスを設定しても問題なくする
		mPlayerUnit[nID].SummonAgain();

		//	召喚されたからいるフラグ（上がってる物を数える場合に拾う）
		mGvGActiveUnit++;
	}

	//	召喚ユニットの座標をリセットする
	public void ResetSummonPoint()
	{
		//	マップタイル制限がなくなると同時に選択カードをキャンセル状態に戻す
		SetSelectCard(-1);

		// Every hit-enabled player is re-placed through the same slot search from the same anchor,
		// one unit at a time in list order.
		for(int i=0; i<mPlayerHitEnableCount; ++i)
		{
			//	召喚する座標をタッチ座標から求める
			//	召喚座標基準点
			Vector2 vSummonPos = GetSummonUnitPos(-tPanelMain.localPosition.x-360.0f, 28.0f);

			mPlayerUnit[mPlayerHitEnableID[i]].SetNowPosition(vSummonPos);
		}
	}

	public void SetSelectCard(int cardId)
	{
		mCardId = cardId;
	}

	public int GetCardID()
	{
		return mCardId;
	}

	public void SetCardSkillID(int cardId)
	{
		mCardSkillID = cardId;
	}

	public int GetCardSkillID()
	{
		return mCardSkillID;
	}

	public void SetListPoint(ArrayList list)
	{
		// ArrayList.Add stores the passed list as one element rather than adding its items.
		mListPoint.Add(list);
	}

	public ArrayList GetListPoint()
	{
		return mListPoint;
	}

	public void SetListPointPeak(ArrayList list)
	{
		mListPointPeak.Add(list);
	}

	public ArrayList GetListPointPeak()
	{
		return mListPointPeak;
	}

	public void SetListCircle(ArrayList list)
	{
		mListPointCircle.Add(list);
	}

	public ArrayList GetListCircle()
	{
		return mListPointCircle;
	}

	public void SetListStart(int[,] arr)
	{
		mPosOnMap = arr;
	}

	public int[,] GetListStart()
	{
		return mPosOnMap;
	}

	public void SetUnitMapAttribute(int[] attr)
	{
		mMapAttr = attr;
	}

	public int GetUnitMapAttribute(int map_no)
	{
		return mMapAttr[map_no];
	}

	public SkillProductionManager GetSkillProductionManager()
	{
		return mSkillProductionManager;
	}

	public BattleSkillDamage GetSkillDamage()
	{
		return mSkillDamage;
	}

	public float GetAffinityRate(eARMY_TYPE eMyArmy, eARMY_TYPE eTargetArmy)
	{
		return mUnitAffinity.GetAffinityRate(eMyArmy, eTargetArmy);
	}

	public int GetElementAffinityVal(eELEMENT_TYPE eMyElement, eELEMENT_TYPE eTargetElement)
	{
		return mElementAffinity.GetAffinityVal(eMyElement, eTargetElement);
	}

	public float GetUnitAttackRangeStartRate()
	{
		return mBattleCommonParam.GetUnitAttackRangeStartRate();
	}

	public int GetTouchMapAttribute(float posX, float posY)
	{
		int nRes = 0;

		// Positions outside the limited map area return 0. The valid y range runs from
		// limRightTop.y up to limLeftBottom.y, inclusive.
		Vector2 limLeftBottom = mTileMap.GetPostRaceLimited(TileMap.MAP_POSITION.MAP_P_LEFT_DOWN);
		Vector2 limRightTop = mTileMap.GetPostRaceLimited(TileMap.MAP_POSITION.MAP_P_RIGHT_UP);

		if(limLeftBottom.x > posX)
		{ return nRes; }
		if(limRightTop.x < posX)
		{ return nRes; }

		if(limLeftBottom.y < posY)
		{ return nRes; }
		if(limRightTop.y > posY)
		{ return nRes; }

		int nX = (int)(posX / mTileMap.GetTipWidth());
		// The row counts downward from y = 320. For example, with a tile height of 40, posY 250
		// gives (320 − 250) / 40 = 1.75, which truncates to row 1.
		int nY = (int)(-(posY - 320.0f) / mTileMap.GetTipHeight());

		nRes = mPosOnMap[nX, nY];

		return nRes;
	}

	public void AddPlayerCount()
	{
		mCountPlayer++;
	}

	public int GetPlayerCount()
	{
		return mCountPlayer;
	}

	public void AddEnemyCount()
	{
		mCountEnemy++;
	}

	public int GetEnemyCount()
	{
		return mCountEnemy;
	}

	public void AddGeneralCount()
	{
		mCountGeneral++;
	}

	public int GetGeneralCount()
	{
		return mCountGeneral;
	}

	public void AddBossCount()
	{
		mCountBoss++;
	}

	public int GetBossCount()
	{
		return mCountBoss;
	}

	public int GetPlayerHitEnableID(int no)
	{
		return mPlayerHitEnableID[no];
	}

	public int GetEnemyHitEnableID(int no)
	{
		return mEnemyHitEnableID[no];
	}

	public int GetEnemyScreenEnableID(int no)
	{
		return mEnemyScreenEnableID[no];
	}

	public int GetGeneralHitEnableID(int no)
	{
		return mGeneralHitEnableID[no];
	}

	public int GetBossHitEnableID(int no)
	{
		return mBossHitEnableID[no];
	}

	public int GetPlayerHitEnableCount()
	{
		return mPlayerHitEnableCount;
	}

	public int GetEnemyHitEnableCount()
	{
		return mEnemyHitEnableCount;
	}

	public int GetEnemyScreenEnableCount()
	{
		return mEnemyScreenEnableCount;
	}

	public int GetGeneralHitEnableCount()
	{
		return mGeneralHitEnableCount;
	}

	public int GetBossHitEnableCount()
	{
		return mBossHitEnableCount;
	}

	public int GetPlayerHitMapID(int nMapNo, int nIndex)
	{
		return mMapPlayerID[nMapNo, nIndex];
	}

	public int GetEnemyHitMapID(int nMapNo, int nIndex)
	{
		return mMapEnemyID[nMapNo, nIndex];
	}

	public int GetPlayerHitMapCount(int nMapNo)
	{
		return mMapPlayerCount[nMapNo];
	}

	public int GetEnemyHitMapCount(int nMapNo)
	{
		return mMapEnemyCount[nMapNo];
	}

	//	バトル内でユニットが散開してしまった時に処理するためだけ
	//	この数値は結果画面のWAVE数とは一切関係ない
	public void AddWaveCount()
	{
		mCountWave++;
	}

	public int GetWaveCount()
	{
		return mCountWave;
	}

	public void AddCrushingUnitCount()
	{
		//	ユニット死亡フラグを立てる
		mRecordUnitDead = true;

		mCountCrushingUnit++;
	}

	public int GetCrushingUnitCount()
	{
		return mCountCrushingUnit;
	}

	public void AddCrushingCount(bool bRare = false)
	{
		//	敵が全滅していたら次のWAVEを出すまでの時間を最大値以内に修正する処理
		bool bSet = true;
		// If no enemy is left alive, the time until the next wave is capped at the common maximum.
		// For example, 25 seconds left with a maximum of 5 moves the deadline to now + 5.
		int nEnemyCnt = mCountEnemy;		//	敵の総数
		for(int i=0; i<nEnemyCnt; ++i)
		{
			//	死んでないユニットがいたら
			if(mEnemyUnit[i].IsDeath() == false)
			{
				bSet = false;
				break;
			}
		}

		//	設定フラグがたったら
		if(bSet == true)
		{
			//	現在の値を引く
			float fNextWaveRestTime = mBattleWaveUpdateTime - mTimeManager.GetFloatTime();
			if(fNextWaveRestTime > mBattleCommonParam.GetMaxNextWaveTime())
			{
				mBattleWaveUpdateTime = mTimeManager.GetFloatTime() + mBattleCommonParam.GetMaxNextWaveTime();
			}
		}

		if((mMatchlessModeFlag))
		{
			//	撃破数を記録する
			mMatKill++;
			if(bRare)
			{
				// In matchless mode, rare kills are counted on top of the total kill count.
				mMatRKill++;
			}
		}

		//	ウェイブ内で敵が倒された際のカウント
		mCountCrushing++;
		mCountCrushingEnemy++;

		// The battle clears only when no wave enemy and no boss remain.
		if((mCountWaveMaxEnemy - mCountCrushingEnemy) == 0 &&
		   (mCountBoss - mCountCrushingBoss) == 0)
		{
			SetBattleClear(false);
		}
	}

	public bool IsAllCrushingEnemy()
	{
		// Bosses are not counted here, only wave enemies.
		if((mCountWaveMaxEnemy - mCountCrushingEnemy) == 0)
		{
			return true;
		}

		return false;
	}

	public int GetCrushingCount()
	{
		return mCountCrushing;
	}

	public void AddBossCrushingCount()
	{
		mCountCrushingBoss++;

		if((mMatchlessModeFlag))
		{
			//	撃破数を記録する
			mMatKill++;
			// In matchless mode, every boss kill also counts as a rare kill.
			mMatRKill++;
		}

		if((mCountWaveMaxEnemy - mCountCrushingEnemy) == 0 &&
		   (mCountBoss - mCountCrushingBoss) == 0)
		{
			// This flag is set only when the last remaining unit defeated is a boss.
			mFinishBossEnd = true;

			SetBattleClear(false);
		}
	}

	public int GetBossRump()
	{
		return mCountBoss - mCountCrushingBoss;
	}

	public void SetNextWaveEnemy(int wave, int enemy_num)
	{
		// A value of 0 marks the wave at which both wave-advance methods stop moving on.
		mNextWaveEnemy[wave] = enemy_num;
	}

	public int GetNextWaveEnemy(int wave)
	{
		return mNextWaveEnemy[wave];
	}

	public void SetNowWave(int set)
	{
		mNowWave = set;
	}

	public int GetNowWave()
	{
		return mNowWave;
	}
}

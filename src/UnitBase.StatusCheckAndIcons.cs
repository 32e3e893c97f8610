/*
 * Runs the per-tick upkeep of a unit's timed status effects and of the small status icons drawn
 * beside it. CheckAdditionalParam walks the parallel per-effect arrays mAdditionalTypeFlag,
 * mAdditionalCount, mAdditionalCountMax, mAdditionalVal and mAdditionalRate, all indexed by
 * eADDITIONAL_SKILL_TYPE. For each active effect it advances the count, applies the effect's
 * recurring action and clears the slot once the count reaches its limit. The Set*Color methods
 * start a sprite tint and compute the per-step difference back toward mColor. The icon methods
 * share mIconList, where each entry holds icons plus a display index and counter used to rotate
 * through them. The remaining methods read the same effect slots to adjust HP, attack and defense.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//============================================================
//------------------------------------------------------------
//	ユニット基底スクリプト
//------------------------------------------------------------
//============================================================
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	//--------------------------------------------------------
	//	スキル効果確認再生
	//--------------------------------------------------------
	protected void CheckAdditionalParam()
	{
		// ゲーム開始フラグ確認
		if( !mBattleManager.GetGameStartTimeFlag() ) return;
		
		// ローカル変数
		int					aCount = 23;
		int					aCnt;
		
		// Visits effect slots 0 to 22 by casting the loop index to eADDITIONAL_SKILL_TYPE; slots
		// with no case below are only counted and never expire here.
		for( aCnt = 0; aCnt < aCount; aCnt++ )
		{
			// フラグ確認
			if( mAdditionalTypeFlag[aCnt] )
			{
				// カウント更新
				++mAdditionalCount[aCnt];
				
				// 判定
				switch( (eADDITIONAL_SKILL_TYPE)aCnt )
				{
				//--------------------------------------------------------
				// 攻撃力アップ
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
					// The count is incremented before this test, so an effect with max N runs N-1
					// ticks in the else branch and is cleared on the Nth call; for max 300, calls
					// 1 to 299 keep it and call 300 clears it. A max of 0 clears the effect on its
					// first tick.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						mAdditionalCount[aCnt]		= 0;
						mAdditionalCountMax[aCnt]	= 0;
						mAdditionalTypeFlag[aCnt]	= false;
						// RemoveIcon hides the object, takes it out of icon list 0, and shows
						// another icon from that list if any remain.
						if(mUnitAtkUp != null) RemoveIcon(mUnitAtkUp, 0);
					}
					else
					{
						// 攻撃力アップ演出有効
						if(mUnitAtkUp != null && !mUnitAtkUp.activeSelf)
						{
							// This branch only sets facing and never calls SetActive, so the
							// object is oriented correctly whenever it is shown. Facing right
							// keeps zero rotation; facing left mirrors it with REVERSAL_ANGLE on
							// the y axis.
							if(mAnimRightFlag)
								mUnitAtkUp.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitAtkUp.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
						}
					}
					break;

				//--------------------------------------------------------
				// ATKdown
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						mAdditionalCount[aCnt]		= 0;
						mAdditionalCountMax[aCnt]	= 0;
						mAdditionalTypeFlag[aCnt]	= false;
						// Same expiry path as attack up, also using icon list 0 for its icon.
						if(mUnitAtkDown != null) RemoveIcon(mUnitAtkDown, 0);
					}
					else
					{
						// 攻撃力ダウン演出有効
						if(mUnitAtkDown != null && !mUnitAtkDown.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitAtkDown.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitAtkDown.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
						}
					}
					break;


				//--------------------------------------------------------
				// 防御力アップ
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						mAdditionalCount[aCnt]		= 0;
						mAdditionalCountMax[aCnt]	= 0;
						mAdditionalTypeFlag[aCnt]	= false;
						// Defense up expires the same way and goes through icon list 0.
						if(mUnitDefUp != null) RemoveIcon(mUnitDefUp, 0);
					}
					else
					{
						// 防御力アップ演出有効
						if(mUnitDefUp != null && !mUnitDefUp.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitDefUp.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitDefUp.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
						}
					}
					break;

				//--------------------------------------------------------
				// DEFdown
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						mAdditionalCount[aCnt]		= 0;
						mAdditionalCountMax[aCnt]	= 0;
						mAdditionalTypeFlag[aCnt]	= false;
						// Defense down expires the same way and goes through icon list 0.
						if(mUnitDefDown != null) RemoveIcon(mUnitDefDown, 0);
					}
					else
					{
						// 防御力ダウン演出有効
						if(mUnitDefDown != null && !mUnitDefDown.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitDefDown.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitDefDown.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
						}
					}
					break;

				//--------------------------------------------------------
				// 守る
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
					// Protect is only a timer here and has no visual or stat change to undo on
					// expiry.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt]		= 0;
						mAdditionalCountMax[aCnt]	= 0;
						mAdditionalTypeFlag[aCnt]	= false;
					}
					break;

				//--------------------------------------------------------
				// バリア付与
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
						// Unlike the stat icons, the barrier object is shown and hidden directly,
						// not through mIconList.
						if(mUnitBarrier != null) mUnitBarrier.SetActive(false);
					}
					else{
						// バリア演出
						if(mUnitBarrier != null && !mUnitBarrier.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitBarrier.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitBarrier.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
							// Activated only when inactive, so the facing is set once each time it
							// appears rather than every tick.
							mUnitBarrier.SetActive(true);
						}
					}
					break;

				//--------------------------------------------------------
				// 敵攻速低下
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
						// On expiry attack speed is reset to the stored maximum. That overwrites
						// whatever value the slowdown left in mArmyParamData.
						mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
						if(mUnitAtkSlow != null) mUnitAtkSlow.SetActive(false);
					}
					else
					{
						// 演出
						if(mUnitAtkSlow != null && !mUnitAtkSlow.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitAtkSlow.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitAtkSlow.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
							mUnitAtkSlow.SetActive(true);
						}
					}
					break;

				//--------------------------------------------------------
				// 毒
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
					}
					else
					{
						// Poison damages every 90 ticks and re-tints every 30 ticks in between.
						// For example, counts 30 and 60 only flash the color, and count 90 deals
						// damage and flashes. A max below 90 therefore never deals damage.
						int nDmgCnt		= mAdditionalCount[aCnt] % 90;
						int nDrawCnt	= mAdditionalCount[aCnt] % 30;
						
						// ダメージ処理
						if( nDmgCnt == 0 )
						{
							if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
							{
								// Copies the stored poisoner ID into the current attacker ID, so
								// each tick is credited to whoever applied the poison rather than
								// to the last direct hitter.
								mAtkUnitID = mPoisonAtkUnitID;
								// The unit damages itself by mAdditionalVal, the same amount is
								// shown as a popup, and the 45-tick poison tint restarts.
								SetDamage( this, mAdditionalVal[aCnt], false, false, false, false, true, false );
								SetDamageVal( mAdditionalVal[aCnt], false, 4, false, false, true, false );
								SetPoisonColor();
							}
						}
						else if( nDrawCnt == 0 )
						{
							// 演出
							if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
								SetPoisonColor();
						}
					}
					break;

				//--------------------------------------------------------
				// 麻痺
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS:
					// Rush state is cancelled on every paralysed tick, including the expiring one,
					// so a rush cannot resume while the slot is set.
					mRushStopTime	= 0;
					mRushTime		= 0.0f;
					mIsRush			= false;
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
					}
					else
					{
						// 移動停止状態に移行
						mUnitState = eUNIT_STATE.eSTATE_PARALYSIS_WAIT;
						// The flash period is RANDOM_DAMAGE_RATE, the same value SetParalysisColor
						// uses as its tint length, so successive tints follow each other without a
						// gap.
						int nCol = mAdditionalCount[aCnt] % RANDOM_DAMAGE_RATE;
						
						// 演出
						if( nCol == 0 )
						{
							if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
								SetParalysisColor();
						}
					}
					break;

				//--------------------------------------------------------
				// 鈍足
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
					// Slow also cancels rush on every tick while it is set.
					mRushStopTime	= 0;
					mRushTime		= 0.0f;
					mIsRush			= false;
					// On expiry both attack speed and move speed are restored to their stored
					// maxima before the slot is cleared.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
						mArmyParamData.paramMoveSpeed	= mParamMaxMoveSpeed;
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
						if(mUnitSlow != null) mUnitSlow.SetActive(false);
					}
					else
					{
						if(mUnitSlow != null && !mUnitSlow.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitSlow.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitSlow.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
							mUnitSlow.SetActive(true);
						}
					}
					break;

				//--------------------------------------------------------
				// 暗黒
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
					// Darkness has no stat change here; only its overlay object is shown while
					// active and hidden on expiry.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
						if(mUnitDark != null) mUnitDark.SetActive(false);
					}
					else
					{
						// 暗黒演出
						if(mUnitDark != null && !mUnitDark.activeSelf)
						{
							if(mAnimRightFlag)
								mUnitDark.transform.localEulerAngles = new Vector3(0, 0, 0);
							else mUnitDark.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
							mUnitDark.SetActive(true);
						}
					}
					break;

				//--------------------------------------------------------
				// 沈黙
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE:
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
					}
					else
					{
						// Silence has no effect here beyond a 30-tick flash, matching the 30-tick
						// tint set by SetSilenceColor.
						int nCol = mAdditionalCount[aCnt] % 30;
						
						// 演出
						if( nCol == 0 )
						{
							if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
								SetSilenceColor();
						}
					}
					break;

				//--------------------------------------------------------
				// 守る継続
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
					// Protect-keep, like protect, is just a timer with nothing to undo on expiry.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
					}
					break;

				//--------------------------------------------------------
				// 押し出し
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PUSH:
					// リセット
					mAdditionalCount[aCnt] = 0;
					// Push is one-shot: the slot is cleared on the same tick it is seen, whatever
					// its max, and the push is applied once.
					mAdditionalCountMax[aCnt] = 0;
					mAdditionalTypeFlag[aCnt] = false;
					
					// Builds a point one unit ahead of the unit on x, +1 for player units and -1
					// otherwise. SetPush receives it with the effect's rate.
					Vector2	SetPos = new Vector2( transform.localPosition.x, transform.localPosition.y );
					if( mPlayerFlag )
					{
						SetPos.x += 1;
						SetPush( SetPos, mAdditionalRate[aCnt], false );
					}
					else
					{
						SetPos.x -= 1;
						SetPush( SetPos, mAdditionalRate[aCnt], false );
					}
					break;

				//--------------------------------------------------------
				// カウンターガード
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_COUNTERDAMAGE:
					// While active, the unit's state is forced to counter-wait on every tick. That
					// overrides any state set elsewhere between calls.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
					}
					else
					{
						// カウンター演出
						mUnitState = eUNIT_STATE.eSTATE_COUNTER_WAIT;
					}
					break;

				//--------------------------------------------------------
				// カウンターアタック
				//--------------------------------------------------------
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_COUNTERATK:
					// Counter-attack holds the counter-attack state each tick and hands the unit
					// back to the wait state when it expires.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] )
					{
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
						mUnitState = eUNIT_STATE.eSTATE_WAIT;
					}
					else
					{
						// カウンター演出
						mUnitState = eUNIT_STATE.eSTATE_COUNTER_ATK;
					}
					break;
					
				// カバー
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
					// Cover is shown directly like the barrier and left to the inactive-slot
					// branch below to hide.
					if( mAdditionalCount[aCnt] >= mAdditionalCountMax[aCnt] ) {
						// リセット
						mAdditionalCount[aCnt] = 0;
						mAdditionalCountMax[aCnt] = 0;
						mAdditionalTypeFlag[aCnt] = false;
					}
					else if(mUnitCover != null && !mUnitCover.activeSelf) {
						if(mAnimRightFlag) mUnitCover.transform.localEulerAngles = new Vector3(0, 0, 0);
						else mUnitCover.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
						mUnitCover.SetActive(true);
					}
					break;
				}
			}
			else
			{
				// Runs every tick for every inactive slot, so any overlay whose effect is off is
				// hidden by the next call. Effects without an overlay object have no case here.
				switch( (eADDITIONAL_SKILL_TYPE)aCnt )
				{
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
					if(mUnitAtkUp != null) mUnitAtkUp.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
					if(mUnitAtkDown != null) mUnitAtkDown.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
					if(mUnitDefUp != null) mUnitDefUp.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
					if(mUnitDefDown != null) mUnitDefDown.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
					if(mUnitBarrier != null) mUnitBarrier.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
					if(mUnitSlow != null) mUnitSlow.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
					if(mUnitDark != null) mUnitDark.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
					if(mUnitAtkSlow != null) mUnitAtkSlow.SetActive(false);
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
					if(mUnitCover != null) mUnitCover.SetActive(false);
					break;
				}

			}
		}
		
		// カウンター増加
		if( mIsCounter )
		{
			// Counts ticks since the counter started and clears the counter flag after
			// LancerParam.anti_time ticks.
			mCounterAnitTime++;
			if( mCounterAnitTime >= dataContainer.LancerParam.anti_time )
			{
				mCounterAnitTime = 0;
				mIsCounter = false;
			}
		}
	}

	//--------------------------------------------------------
	//	スキル付与状態か
	//--------------------------------------------------------
	public bool IsAdditionalParam( eADDITIONAL_SKILL_TYPE eType )
	{
		// Indexes the flag array directly by enum value; a value beyond the array length throws
		// IndexOutOfRangeException.
		return mAdditionalTypeFlag[(int)eType];
	}
	
	//--------------------------------------------------------
	//	カラー演出設定	//回復
	//--------------------------------------------------------
	public void SetHealColor()
	{
		// The heal tint lasts COLOR_DAMAGE_COUNT steps and keeps the current alpha so a fading
		// unit stays faded.
		mChangeColor.r	= COLOR_HEAL_R;
		mChangeColor.g	= COLOR_HEAL_G;
		mChangeColor.b	= COLOR_HEAL_B;
		mChangeColor.a	= mAlpha;
		mColorCount		= COLOR_DAMAGE_COUNT;
		mSpRenderer.color = mChangeColor;
		// 減算値取得
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	//--------------------------------------------------------
	//	カラー演出設定	//毒
	//--------------------------------------------------------
	public void SetPoisonColor()
	{
		mChangeColor.r	= COLOR_POISON_R;
		mChangeColor.g	= COLOR_POISON_G;
		mChangeColor.b	= COLOR_POISON_B;
		mChangeColor.a	= mAlpha;
		// Forty-five steps is half of the 90-tick poison damage period, so the tint has faded
		// before the next damage tick.
		mColorCount		= 45;
		mSpRenderer.color = mChangeColor;
		// 減算値取得
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	//--------------------------------------------------------
	//	カラー演出設定	//麻痺
	//--------------------------------------------------------
	public void SetParalysisColor()
	{
		mChangeColor.r	= COLOR_PARALYSIS_R;
		mChangeColor.g	= COLOR_PARALYSIS_G;
		mChangeColor.b	= COLOR_PARALYSIS_B;
		mChangeColor.a	= mAlpha;
		// Paralysis tint length equals its flash period in CheckAdditionalParam.
		mColorCount		= RANDOM_DAMAGE_RATE;
		mSpRenderer.color = mChangeColor;
		// 減算値取得
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	//--------------------------------------------------------
	//	カラー演出設定	//沈黙
	//--------------------------------------------------------
	public void SetSilenceColor()
	{
		mChangeColor.r	= COLOR_SILENCE_R;
		mChangeColor.g	= COLOR_SILENCE_G;
		mChangeColor.b	= COLOR_SILENCE_B;
		mChangeColor.a	= mAlpha;
		// Thirty steps, matching the silence flash period.
		mColorCount		= 30;
		mSpRenderer.color = mChangeColor;
		// 減算値取得
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	//--------------------------------------------------------
	//	カラー演出設定	//魅惑
	//--------------------------------------------------------
	public void SetCharmColor()
	{
		mChangeColor.r	= COLOR_CHARME_R;
		mChangeColor.g	= COLOR_CHARME_G;
		mChangeColor.b	= COLOR_CHARME_B;
		mChangeColor.a	= mAlpha;
		// Charm tint runs 20 steps; nothing in this method checks a charm flag.
		mColorCount		= 20;
		mSpRenderer.color = mChangeColor;
		// 減算値取得
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	//--------------------------------------------------------
	//	カラー演出設定	//鈍足
	//--------------------------------------------------------
	public void SetGrayColor()
	{
		mChangeColor.r	= COLOR_GRAY_R;
		mChangeColor.g	= COLOR_GRAY_G;
		mChangeColor.b	= COLOR_GRAY_B;
		mChangeColor.a	= mAlpha;
		// Gray tint runs 20 steps and follows the same pattern as the other tints.
		mColorCount		= 20;
		mSpRenderer.color = mChangeColor;
		// 減算値取得
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	//--------------------------------------------------------
	//	ダメージ優先フラグ取得
	//--------------------------------------------------------
	public bool GetPriorityHit()
	{
		return mPriorityHit;
	}

	//--------------------------------------------------------
	//	攻撃者ID設定
	//--------------------------------------------------------
	public void SetAtkUnitID( int nID )
	{
		// Sets the attacker ID used for general hits. Poison ticks overwrite it from
		// mPoisonAtkUnitID each time they deal damage.
		mAtkUnitID = nID;
	}
	
	//--------------------------------------------------------
	//	毒の攻撃者ID設定
	//--------------------------------------------------------
	public void SetPoisonAtkUnitID( int nID )
	{
		// Kept apart from mAtkUnitID so a later direct hit does not change who poison ticks are
		// credited to.
		mPoisonAtkUnitID = nID;
	}

	//--------------------------------------------------------
	//	クリティカルフラグ取得
	//--------------------------------------------------------
	public bool IsAbilityCritical()
	{
		return mAbilityCritical;
	}

	//--------------------------------------------------------
	//	盾状態フラグ取得
	//--------------------------------------------------------
	public bool IsAbilityShield()
	{
		return mAbilityShield;
	}
	
	//--------------------------------------------------------
	//	爆弾状態フラグ取得.
	//--------------------------------------------------------
	public bool IsAbilityBomb() {
		return mAbilityBomb;
	}

	//--------------------------------------------------------
	//	スキル選択可能
	//--------------------------------------------------------
	public bool IsSelectSkillState()
	{
		// Skill choice is allowed unless silence or paralysis is active or CheckCharm or
		// CheckMineralization reports true.
		bool bRtn = true;
		
		// 沈黙、麻痺、魅了、鉱石化は不可
		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE]
			|| mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS]
			|| CheckCharm()
			|| CheckMineralization() )
		{
			bRtn = false;
		}
		
		return bRtn;
	}

	//============================================================
	//------------------------------------------------------------
	//	スキルによる回復処理
	//------------------------------------------------------------
	//============================================================
	public void SkillRecoveryHp( int nHP, bool bDraw = true )
	{
		// 回復できるか
		if (CheckGrantExSkill(GVGInfo.EXSKILL_TYPE.EXSKILL_NO_RECOVER)) return;
		
		// HP is added first and then clamped, and aVal is reduced to the amount actually healed.
		// Example: HP 90, max 100, heal 30 gives HP 120, aVal 30 - 20 = 10, and HP becomes 100. A
		// negative nHP is not clamped at zero here.
		mArmyParamData.paramHp += nHP;
		int	aVal = nHP;
		if( mArmyParamData.paramHp > mParamMaxHp )
		{
			aVal -= mArmyParamData.paramHp - mParamMaxHp;
			mArmyParamData.paramHp = mParamMaxHp;
		}
		
		// -1 marks that no recovery has been accumulated since SkillSkipParamReset; the first heal
		// turns it into a running total starting at 0.
		if( mLateDrawRecoveryVal == -1 ) mLateDrawRecoveryVal = 0;
		mLateDrawRecoveryVal += aVal;
		// With bDraw false the popup is skipped, but HP, the accumulated total and the HP bar are
		// still updated.
		if( bDraw ) mUnitDamage.SetDamage( aVal, false, 2, true );	//回復
		
		// HPバー
		mUnitHpBar.SetHp( mArmyParamData.paramHp );
	}
	
	//============================================================
	//------------------------------------------------------------
	//	スキルによる攻撃のダメージ増減率設定
	//------------------------------------------------------------
	//============================================================
	public void SetSkillDamageRate( float fSet )
	{
		// Stores the rate as given, with no range check; GetSkillDamageRate returns it unchanged.
		mSkillDamageRate = fSet;
	}

	//============================================================
	//------------------------------------------------------------
	//	スキルによる攻撃のダメージ増減率取得
	//------------------------------------------------------------
	//============================================================
	public float GetSkillDamageRate()
	{
		return mSkillDamageRate;
	}
	
	//============================================================
	//------------------------------------------------------------
	//	行軍モード取得
	//------------------------------------------------------------
	//============================================================
	public bool GetManualMarchMode()
	{
		return mManualMarchMode;
	}
	
	
	//============================================================
	//------------------------------------------------------------
	//	付与アイコンの表示位置計算
	//------------------------------------------------------------
	//============================================================
	private void AddIconCalcPos()
	{	
		// ゲーム中バトルスキル発動したらスキップする
		if(mBattleManager.GetGameSkillFlag() ) {
			// While a battle skill is running, every icon in every list is hidden each call and no
			// index or counter advances.
			for( int i = 0; i < mIconList.Length; i++ )
			{
				for( int j = 0; j < mIconList[i].mIcon.Count; j++ ) {
					mIconList[i].mIcon[j].SetActive( false );
				}
			}
			return;
		}
		
		// Icon list i uses position i, so list 0 sits at LEFT_ADD_ICON_X and list 1 at
		// RIGHT_ADD_ICON_X before the side sign is applied.
		float[] mRightAddIconPos = new float[]{ LEFT_ADD_ICON_X, RIGHT_ADD_ICON_X };
		
		// Y座標は固定
		float setY = ADD_ICON_Y;
		float posXSign = 1f;
		// 右サイドの場合
		bool isRightSide = mAnimRightFlag;
		// Units whose param ID is ENEMY_JUEL are always laid out as right side, whatever their
		// facing.
		if( GetArmyParam().paramID == GVGInfo.ENEMY_JUEL ) isRightSide = true;
		// 左サイドはX座標符号反転
		if( !isRightSide ) posXSign = -1f;
		
		// アイコン数だけループ
		for( int i = 0; i < mIconList.Length; i++ )
		{	
			// Empty lists reset their counter and index, so a newly added icon starts from index
			// 0.
			if( mIconList[i].mIcon.Count == 0 ) 
			{
				// カウント、インデックスリセット
				mIconList[i].mIconCnt = 0;
				mIconList[i].mIconIdx = 0;
			}
			else
			{
				// インデックスがリストに満たない場合、リセット
				if( mIconList[i].mIconIdx >= 
					mIconList[i].mIcon.Count ) mIconList[i].mIconIdx = 0;
				
				// 現在の表示
				mIconList[i].mIcon[mIconList[i].mIconIdx].SetActive( true );
				// 位置設定
				mIconList[i].mIcon[mIconList[i].mIconIdx].transform.localPosition =
					new Vector3( mRightAddIconPos[i] * posXSign, setY, 0 );
				// 回転の設定
				mIconList[i].mIcon[mIconList[i].mIconIdx].transform.localEulerAngles =
					new Vector3( 0, (isRightSide) ? 0 : REVERSAL_ANGLE, 0 );
				
				// カウント処理
				mIconList[i].mIconCnt++;
				// Every 60 calls the list is hidden and the index moves on. With three icons each
				// shows for 60 calls in order 0, 1, 2; the index then reaches 3 and wraps to 0 on
				// the next call.
				if( mIconList[i].mIconCnt % 60 == 0 )
				{
					// アイコン群の後始末
					if( mIconList[i].mIcon.Count > 1 )
					{
						// A single icon is never hidden here, so it stays visible instead of
						// blinking every 60 calls.
						for( int j = 0; j < mIconList[i].mIcon.Count; j++ )
						{
							mIconList[i].mIcon[j].SetActive( false );
						}
					}
					// 次のアイコン表示に
					mIconList[i].mIconIdx++;
				}
			}
		}
		// EXスキルアイコンの表示処理.
		SetGvgExSkillIcon(isRightSide);
	}
	
	//============================================================
	//------------------------------------------------------------
	//	専用リストから該当を削除する
	//------------------------------------------------------------
	//============================================================
	private void RemoveIcon(GameObject _remove, int _type){
		// Y座標は固定
		float setY = ADD_ICON_Y;
		float posXSign = 1f;
		// 右の場合
		bool isRightSide = mAnimRightFlag;
		// Side is taken from facing only here, with the x sign flipped for the left side.
		if(!mAnimRightFlag) posXSign = -1f;	// 左サイドはX座標符号反転
		
		float[] mRightAddIconPos = new float[]{ LEFT_ADD_ICON_X, RIGHT_ADD_ICON_X };
		
		// 該当アイコンを非表示
		_remove.SetActive(false);
		// メンバから削除
		mIconList[_type].mIcon.Remove(_remove);
		
		// 削除後のカウント数チェック注意。リストが0個の場合
		if(mIconList[_type].mIcon.Count == 0)
		{
			// Nothing is left to show, so the index and counter are left for AddIconCalcPos to
			// reset.
			return;
		}
		else{
			// リスト削除後は無効インデックスになることへの対策1
			if(mIconList[_type].mIcon.Count  > mIconList[_type].mIconIdx &&
				mIconList[_type].mIcon[mIconList[_type].mIconIdx].activeSelf) return;
			
			// 当該以外を非表示に
			if(mIconList[_type].mIcon.Count > 1)
			{
				// Reached when the index is past the end or its icon is hidden. All icons are
				// hidden so only the one chosen below shows.
				for( int i = 0; i < mIconList[_type].mIcon.Count; i++ )
				{
					mIconList[_type].mIcon[i].SetActive( false );
				}
			}
			
			
			// インデックスが満たない・・・リスト削除後は無効インデックスになることへの対策2
			if( mIconList[_type].mIconIdx >= 
				mIconList[_type].mIcon.Count ) mIconList[_type].mIconIdx = 0;
			
			
			// 先頭着目で表示
			mIconList[_type].mIcon[mIconList[_type].mIconIdx].SetActive( true );
			// After showing the chosen icon the index is advanced, and the counter is set to 1 so
			// the 60-call period restarts from this moment.
			mIconList[_type].mIcon[mIconList[_type].mIconIdx].transform.localPosition =
				new Vector3( mRightAddIconPos[_type] * posXSign, setY, 0 );
			//回転の設定
			mIconList[_type].mIcon[mIconList[_type].mIconIdx].transform.localEulerAngles =
				new Vector3( 0, (isRightSide) ? 0 : REVERSAL_ANGLE, 0 );
			
			// 次のアイコン表示に
			mIconList[_type].mIconIdx++;
			// カウントリセット
			mIconList[_type].mIconCnt = 1;
		}
	}
	//専用リストから該当を追加する
	private void AddIcon(GameObject _add, int _type){
		// List.Add allows duplicates and List.Remove drops only the first match, so an icon added
		// twice needs two removals.
		mIconList[_type].mIcon.Add(_add);
	}

	// アイコンの情報のリセットを行う
	private void ClearIcon(){
		// Empties every icon list and rewinds its index and counter; the icon objects are not
		// hidden here.
		for( int i = 0; i < mIconList.Length; i++ )
		{
			mIconList[i].mIconCnt = 0;
			mIconList[i].mIconIdx = 0;
			mIconList[i].mIcon.Clear();
		}
	}
	
	//--------------------------------------------------------
	//	指定した攻撃力に付与中のスキルで上昇する量を計算して返す
	//--------------------------------------------------------
	public int GetCalcAdditionalAtkVal( int nVal )
	{
		int rtn = 0;
		float addVal = 0f;
		
		// Attack up wins over attack down when both are set. The delta is nVal times the rate, cut
		// toward zero by the int cast. Example: nVal 250 with rate 0.1 gives +25.
		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP] )
		{
			addVal = nVal;
			addVal *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP];
			rtn = (int)addVal;
		}
		else if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] )
		{
			addVal = nVal;
			addVal *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN];
			// The down value is truncated before negation, so 250 with rate 0.15 gives 37.5, then
			// 37, then -37. With neither flag set the method returns 0.
			rtn = -(int)addVal;
		}
		
		return rtn;
	}
	
	//============================================================
	//------------------------------------------------------------
	//	指定した防御力に付与中のスキルで上昇する量を計算して返す
	//------------------------------------------------------------
	//============================================================
	public int GetCalcAdditionalDefVal( int nVal )
	{
		int rtn = 0;
		float addVal = 0f;
		
		// For defense the order is reversed: defense down is checked first and wins over defense
		// up when both are set.
		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] )
		{
			addVal = nVal;
			addVal *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN];
			rtn = -(int)addVal;
		}
		else if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP] )
		{
			addVal = nVal;
			addVal *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP];
			rtn = (int)addVal;
		}
		
		return rtn;
	}

	//============================================================
	//------------------------------------------------------------
	//	優先回復フラグ取得
	//------------------------------------------------------------
	//============================================================
	public bool IsRecoverySelect()
	{
		return mRecoverySelect;
	}
	
	//============================================================
	//------------------------------------------------------------
	//	スキルスキップ状態化初期化
	//------------------------------------------------------------
	//============================================================
	public void SkillSkipParamReset()
	{
		// Clears the deferred damage total to 0 and the recovery total to -1, the "nothing
		// accumulated" marker that SkillRecoveryHp checks.
		mLateDrawDamageVal		= 0;
		mLateDrawRecoveryVal	= -1;
	}

	//============================================================
	//------------------------------------------------------------
	//	単発ダメージ遅延処理スキップフラグ設定
	//------------------------------------------------------------
	//============================================================
	public void SetLateSkipFlag( bool bSet )
	{
		// Stores the flag as given; nothing in this method acts on it.
		mLateDrawSkipFlag = bSet;
	}

}

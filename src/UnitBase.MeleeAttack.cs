/*
 * Runs one frame of a unit's melee attack: an attack-speed timer decides when to start the attack
 * animation and its element effect, and the animation's event A decides when the hit lands. A
 * charge (rush) keeps restarting the timer, so a rushing unit only deals damage through the event
 * A path. The hit is computed separately for an opposing unit, a general or a boss: it is built
 * from attack, element and army multipliers, defense, random spread and many skill modifiers, then
 * sent to the target through SetDamage and SetDamageVal. The shared fields mAttackStart, mIsRush,
 * mRushAttack and mRushParalysis carry the timing and rush state between calls, so the method has
 * to be called every frame.
 */
using UnityEngine;

public partial class UnitBase : MonoBehaviour, IArmyParam
{
	// 近接攻撃
	private void BattleTypeShortDistance(Vector2 pos, Vector2 target, int hp, float objrange, bool deth)
	{
		// Cleared at the very start of every call, so it is reset even when the counter-attack
		// check returns early.
		mPlayerLockFlag = false;
		
		// Seconds elapsed since the last attack started; it is compared with the attack interval
		// below.
		float getSec = Time.time - mAttackStart;
		
		// 反撃中
		if(mUnitState == eUNIT_STATE.eSTATE_COUNTER_ATK)
		{
			// While counter-attacking, this method does nothing at all: there is no idle reset, no
			// timer check and no damage, and the timer keeps running.
			return;
		}
		
		// Once a finished animation is anything other than wait, the unit goes back to idle. The
		// attack-state check further down depends on this returning the state to wait between
		// swings.
		if(mUnitAnim.IsAnimEnd())
		{
			// 待機中以外はアニメーションを待機へ
			if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
			}
		}

		// 突進攻撃
		if(mIsRush == true)
		{
			// A lancer counter cancels the charge movement and hides the charge effect. mIsRush
			// itself stays true here; it is only cleared when the hit lands or in the event A
			// counter check.
			if(CheckLancerCounter() == false)
			{
				SetRushAttack();
			}
			else
			{
				mRushTime = 0.0f;
				mRushStopTime = 0;
				
				if(mRushMoveEffect != null)
				{
					mRushMoveEffect.SetActive(false);
				}
			}
			
			// Zeroing the elapsed time and restarting the timer keeps the attack-speed branch from
			// firing for as long as mIsRush is set, unless the interval is zero or less.
			getSec = 0.0f;
			mAttackStart = Time.time;
		}
		
		
		// Attack interval in seconds after the GvG and ex-skill adjustments. For example, with an
		// interval of 1.5 and 1.2 s elapsed, no new swing starts and only event A is checked.
		float attckSpeed = GetGvgAspUp(mArmyParamData.paramAttackSpeed);
		attckSpeed = GetExSkillAsp(attckSpeed);
		
		if(getSec >= attckSpeed)
		{
			// While deth is true, nothing happens and mAttackStart is not reset, so a swing starts
			// on the first call after deth turns false.
			if(deth == false)
			{
				// Unit facing taken from self toward target; PlayAnim uses it to choose the
				// animation direction. Unity's Normalize turns a near-zero vector into zero.
				mPosVec = target - pos;
				
				mPosVec.Normalize();
				
				if(mArmyParamData.paramAttackType != eATTACK_TYPE.eSPECIAL_ATTACK)
				{
					// This range check applies only when the previous swing's attack animation is
					// still the current state. Out of range, the unit goes idle and returns
					// without resetting mAttackStart, so the next call retries at once.
					if(mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK)
					{
						float settP = 0.0f;
						if(CollisionUtil.FastCircleCircleIntersect(pos, mArmyParamData.paramAttackRange, target, objrange, out settP) == false)
						{
							mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
							return;
						}
					}
					AtkSePlay();
					
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK, mPosVec);
					
					// Index of the element attack effect; a negative value means no effect is
					// shown.
					int num = mArmyParamData.paramElementAtkID;
					
					if(num > -1)
					{
						// Both effect objects are hidden first, so at most one is visible after
						// the switch below.
						for(int ii = 0; ii < 2; ii++)
						{
							mElementAtk[ii].SetActive(false);
						}
						
						// The effect is placed at the unit's local position, with z lowered by
						// one.
						Vector3 vet = transform.localPosition;
						vet.z--;
						
						// Right and left use effect 0, and up-right and up-left use effect 1. The
						// left variants are mirrored with an x scale of -1. Any other direction
						// leaves both effects hidden.
						switch(mUnitAnim.GetAnimDir())
						{
						case eUNIT_ANIM_DIR.eDIR_R:
							mElementAtk[0].transform.localPosition = vet;
							mElementAtk[0].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							mElementAtk[0].SetActive(true);
							break;
						case eUNIT_ANIM_DIR.eDIR_L:
							mElementAtk[0].transform.localPosition = vet;
							mElementAtk[0].transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
							mElementAtk[0].SetActive(true);
							break;
						case eUNIT_ANIM_DIR.eDIR_RU:
							mElementAtk[1].transform.localPosition = vet;
							mElementAtk[1].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							mElementAtk[1].SetActive(true);
							break;
						case eUNIT_ANIM_DIR.eDIR_LU:
							mElementAtk[1].transform.localPosition = vet;
							mElementAtk[1].transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
							mElementAtk[1].SetActive(true);
							break;
						}
					}
				}
				else
				{
					// A special attack plays only the animation: it has no sound, no range check
					// and no element effect.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK, mPosVec);
				}
			
				// The timer restarts only when a swing actually began; the out-of-range return
				// above skips this line.
				mAttackStart = Time.time;
			}
		}
		else if(mUnitAnim.GetEventA() == true)
		{
			// 反撃集団戦用
			if(CheckLancerCounter() == true)
			{
				// This check comes before OffEventA, so a lancer counter cancels the rush and
				// leaves event A unconsumed. The next call will see the event again.
				mIsRush = false;
				mRushTime = 0.0f;
				return;
			}

			// The multi-hit count is read before the event is switched off. Each single-target
			// branch passes it to BattleTypeMultiShortDistance at its end.
			int mulNum = mUnitAnim.GetEventAVal();
			
			mUnitAnim.OffEventA();
			
			if(mIsRush == false)
			{
				// Bit-shot damage types fire BitShotAttack in addition to the hit chosen below,
				// and never during a rush.
				if(mArmyParamData.paramDamageType == eDAMAGE_TYPE.eBIT_SHOT_DAMAGE1 ||
				   mArmyParamData.paramDamageType == eDAMAGE_TYPE.eBIT_SHOT_DAMAGE2 ||
				   mArmyParamData.paramDamageType == eDAMAGE_TYPE.eBIT_SHOT_DAMAGE3)
				{
					BitShotAttack();
				}
			}

			// 範囲ダメージ(近接)
			if(mIsRush == false && (mArmyParamData.paramDamageType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE || mArmyParamData.paramDamageType == eDAMAGE_TYPE.eALL_RANGE_DAMAGE))
			{
				// Half-range and all-range damage types replace the single-target hit completely.
				// They skip the follow-up multi-hit and the post-attack ex-skill as well.
				ShortMultiHit(mArmyParamData.paramDamageType);
			}
			else if(mTargetType == eCHOICE_TYPE.ePLAYERUNIT)
			{
				// A crit is forced by mAbilityCritical; otherwise it happens when the roll from 0
				// to 100 is below paramCritical. With paramCritical 25, rolls of 0 to 24 crit.
				bool critFlag = false;
				
				if(mAbilityCritical == false)
				{
					int rand = mBattleManager.GetRandom(0, 100);
					if(mArmyParamData.paramCritical > rand)
					{
						critFlag = true;
					}
				}
				else
				{
					critFlag = true;
				}
			
				// When mPlayerFlag is set, this unit's stats come from GetPlayerUnit(mUnitID) and
				// the target comes from GetEnemyUnit. The else branch mirrors this.
				if(mPlayerFlag == true)
				{
					// 回避アイテムの処理
					if(mBattleManager.GetEnemyUnit(mTargetUnitID).CheckAvoidAttack(mArmyParamData.paramArmyType, mArmyParamData.paramElementType) == false)
					{
						int pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
						
						int elementID = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType, mBattleManager.GetEnemyUnit(mTargetUnitID).GetElementType());
						
						float elemCalcVal = mParamElementVal[(int)mBattleManager.GetEnemyUnit(mTargetUnitID).GetElementType()];
						float armyCalcVal = mParamArmyVal[(int)mBattleManager.GetEnemyUnit(mTargetUnitID).GetArmyType()];
						
						pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetExSkillAttack(pAttack);
						pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetGvgAttackUp(pAttack);
						
						// Example: pAttack 500, element multiplier 1.2 and army multiplier 1.0
						// give 60. A target defense of 400 gives 20, so the base damage is 40.
						float calcAttack = pAttack * elemCalcVal * armyCalcVal * 0.1f;
						
						float calcDefense = 0.0f;
						
						if(critFlag == false)
						{
							// A crit skips defense entirely. The skill and GvG defense modifiers
							// below are then applied to a zero value.
							calcDefense = mBattleManager.GetEnemyUnit(mTargetUnitID).GetExDefense() * 0.05f;
						}
						
						calcDefense = mBattleManager.GetEnemyUnit(mTargetUnitID).GetExSkillDefense(calcDefense);
						calcDefense = mBattleManager.GetEnemyUnit(mTargetUnitID).GetGvgDeffenseUp(calcDefense);

						int damageVal = (int)(calcAttack - calcDefense);
						
						// ダメージ0は補正値1
						if(damageVal <= 0)
						{
							// Truncated damage is floored to 1 before the random bonus between
							// pAttack/64 and pAttack/32 is added. For pAttack 500, that bonus is 7
							// to 15 with integer division.
							damageVal = 1;
						}
						
						// ダメージ値に加算
						damageVal += mBattleManager.GetRandom(pAttack / 64, pAttack / 32);
						
						// 相性ダメージ
						if(mKillerUnitFlag == true)
						{
							// The killer match overrides the affinity id with 3 and multiplies the
							// damage by mKillerRateVal.
							elementID = 3;
							damageVal = (int)(damageVal * mKillerRateVal);
						}
						
						// The attack and defense additions are both computed from the same damage
						// before either one is added, so they do not compound.
						int addAtkVal = GetCalcAdditionalAtkVal(damageVal);
						
						int addDefVal = mBattleManager.GetEnemyUnit(mTargetUnitID).GetCalcAdditionalDefVal(damageVal);
						
						damageVal += addAtkVal;
						damageVal += addDefVal;
						
						int aiTypeAddDmg = mBattleManager.GetEnemyUnit(mTargetUnitID).GetCalcAITypeDefVal(damageVal, mArmyParamData.paramArmyType);
						
						damageVal += aiTypeAddDmg;
						
						// 征夷大将軍スキルによる被ダメージ
						damageVal += (int)(damageVal * mBattleManager.GetEnemyUnit(mTargetUnitID).GetExSkillDecline(this));
						
						// Floored again, because negative additions, the AI-type value or the
						// decline rate (damage += damage × rate; rate -0.3 turns 100 into 70) can
						// push it below 1.
						if(damageVal <= 0)
						{
							damageVal = 1;
						}
						
						// 熟練度スキルによるダメージ
						damageVal = GetExSkillDamageRate(damageVal);
						
						// ★属性無視
						bool ignoreFlag = false;
						// When the ignore flag is set, element display is cleared with -1 and the
						// crit is dropped, so the crit bonus below is skipped. Defense was already
						// skipped for that crit.
						damageVal = GetEnemyExSkillDamageRate(damageVal, ref ignoreFlag);
						if(ignoreFlag == true)
						{
							elementID = -1;
							critFlag = false;
						}
						
						if(critFlag == true)
						{
							damageVal = GetGvgCriticalDamageUp(damageVal);
						}
						
						// The area attack and area defense modifiers run before the barrier, so
						// the barrier sees the final damage before any rush scaling.
						damageVal = ExSkillAreaDamageUp(damageVal);
						damageVal = mBattleManager.GetEnemyUnit(mTargetUnitID).ExSkillAreaDefenseUp(damageVal);
						
						// ★バリア
						damageVal = mBattleManager.GetEnemyUnit(mTargetUnitID).GetGvgBarrier(damageVal);
						
						// 突進との混在を避けるため
						if(mIsRush == true)
						{
							// Landing the hit ends the rush and counts it. The rate is
							// damage_rate, or damage_raid_rate for raid targets.
							mIsRush = false;

							mRushAttack++;
							
							if(mBattleManager.GetEnemyUnit(mTargetUnitID).GetRaidFlag() == false)
							{
								damageVal = (int)(damageVal * dataContainer.TrooperParam.damage_rate);
							}
							else
							{
								damageVal = (int)(damageVal * dataContainer.TrooperParam.damage_raid_rate);
							}
							
							// 熟練度スキルによる突進時ダメージ
							damageVal = GetExSkillRushUp(damageVal);
							
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetAtkUnitID(mUnitID);
							
							// 無効フラグ
							bool nullFlag = false;
							
							// 回避型の回避無視
							if(mBattleManager.GetEnemyUnit(mTargetUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
							{
								// An avoid-ex target nullifies rush hits that are not crits.
								nullFlag = !critFlag;
							}

							// にゃんこランサーには無効（突進）
							if(mBattleManager.GetEnemyUnit(mTargetUnitID).GetArmyType() == eARMY_TYPE.eLANCER)
							{
								if(mBattleManager.GetEnemyUnit(mTargetUnitID).CheckCharm() == false &&
								   mBattleManager.GetEnemyUnit(mTargetUnitID).CheckMineralization() == false &&
								   mBattleManager.GetEnemyUnit(mTargetUnitID).mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_LANCER_NULL] == false)
								{
									// A lancer nullifies the rush unless it is charmed,
									// mineralized or flagged lancer-null. This sets the flag to
									// true whatever the avoid-ex result was.
									nullFlag = true;
								}
							}
						
							// SetDamage and SetDamageVal both receive the same nullFlag, and the
							// rush hit is passed as the last argument.
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamage(this, damageVal, true, false, nullFlag, false, true);
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamageVal(damageVal, critFlag, elementID, false, nullFlag, true);
				
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetClosestPlayer(mUnitID);

							// さくりゃんダッシュ状態異常
							if(dataContainer.TrooperParam.paralysis_active == 1)
							{
								// Paralysis is capped by paralysis_count through mRushParalysis
								// and never applies to raid targets. The counter also rises when
								// the hit is nullified, so a nullified hit still uses up a charge.
								if(mRushParalysis < dataContainer.TrooperParam.paralysis_count &&
								   mBattleManager.GetEnemyUnit(mTargetUnitID).GetRaidFlag() == false)
								{
									mRushParalysis++;
									
									// 無効ならスタンを付与しない
									if(nullFlag == false)
									{
										mBattleManager.GetEnemyUnit(mTargetUnitID).SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS, dataContainer.TrooperParam.paralysis_time);
									}
								}
							}
						}
						else if(mBattleManager.GetEnemyUnit(mTargetUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
						{
							// 弾丸セットはダメージ時でみる
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetAtkUnitID(mUnitID);
							
							// A non-rush hit on an avoid-ex target is nullified unless it crits,
							// the same rule the rush path uses.
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamage(this, damageVal, true, false, !critFlag, false, true);
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamageVal(damageVal, critFlag, elementID, false, !critFlag, true);
							
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetClosestPlayer(mUnitID);
							
							// The unit's initial additional effect is passed on with pAttack.
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, pAttack);
						}
						else
						{
							// 弾丸セットはダメージ時でみる
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetAtkUnitID(mUnitID);
							
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamage(this, damageVal, true, false, false, false, true);
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamageVal(damageVal, critFlag, elementID, false, false, true);
							
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetClosestPlayer(mUnitID);
							
							mBattleManager.GetEnemyUnit(mTargetUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, pAttack);
						}
					}
					else
					{
						// 弾丸セットはダメージ時でみる
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetAtkUnitID(mUnitID);
						
						// An avoided attack only reports zero damage with the nullify flag set;
						// SetDamage is not called.
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamageVal(0, false, 0, false, true, true);
						
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetClosestPlayer(mUnitID);
					}
											
					// The follow-up multi-hit and the post-attack ex-skill run whether or not the
					// hit was avoided.
					BattleTypeMultiShortDistance(mulNum);
					
					// 熟練度スキルによる攻撃後スキル
					SetExSkillAttack(mBattleManager.GetEnemyUnit(mTargetUnitID));
				}
				// 相手プレイヤー
				else
				{
					// 回避アイテムの処理
					if(mBattleManager.GetPlayerUnit(mTargetUnitID).CheckAvoidAttack(mArmyParamData.paramArmyType, mArmyParamData.paramElementType) == false)
					{
						// This mirror branch differs from the one above: it has no killer
						// multiplier, no AI-type adjustment and no avoid-ex rule, and it adds
						// GvgBossDamageUp. Its rush uses damage_rate only, and its paralysis has
						// no raid check.
						int pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetExAttack();
						
						int elementID = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType, mBattleManager.GetPlayerUnit(mTargetUnitID).GetElementType());
						
						float elemCalcVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit(mTargetUnitID).GetElementType()];
						float armyCalcVal = mParamArmyVal[(int)mBattleManager.GetPlayerUnit(mTargetUnitID).GetArmyType()];
						
						pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetExSkillAttack(pAttack);
						pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetGvgAttackUp(pAttack);
						
						float calcAttack = pAttack * elemCalcVal * armyCalcVal * 0.1f;
						
						float calcDefense = 0.0f;
						
						if(critFlag == false)
						{
							calcDefense = mBattleManager.GetPlayerUnit(mTargetUnitID).GetExDefense() * 0.05f;
						}
						
						calcDefense = mBattleManager.GetPlayerUnit(mTargetUnitID).GetExSkillDefense(calcDefense);
						calcDefense = mBattleManager.GetPlayerUnit(mTargetUnitID).GetGvgDeffenseUp(calcDefense);
						
						int damageVal = (int)(calcAttack - calcDefense);
						
						if(damageVal <= 0)
						{
							damageVal = 1;
						}
						
						// ダメージ値に加算
						damageVal += mBattleManager.GetRandom(pAttack / 64, pAttack / 32);
						
						int addAtkVal = GetCalcAdditionalAtkVal(damageVal);
						
						int addDefVal = mBattleManager.GetPlayerUnit(mTargetUnitID).GetCalcAdditionalDefVal(damageVal);
						
						damageVal += addAtkVal;
						damageVal += addDefVal;
						
						// 征夷大将軍スキルによる被ダメージ
						damageVal += (int)(damageVal * mBattleManager.GetPlayerUnit(mTargetUnitID).GetExSkillDecline(this));
						
						if(damageVal <= 0)
						{
							damageVal = 1;
						}
						
						// 熟練度スキルによるダメージ
						damageVal = GetExSkillDamageRate(damageVal);
						
						// ★属性無視
						bool ignoreFlag = false;
						damageVal = GetEnemyExSkillDamageRate(damageVal, ref ignoreFlag);
						if(ignoreFlag == true)
						{
							elementID = -1;
							critFlag = false;
						}
						
						if(critFlag == true)
						{
							damageVal = GetGvgCriticalDamageUp(damageVal);
						}
						
						// The boss damage modifier is applied only in this branch, before the area
						// modifiers.
						damageVal = mBattleManager.GetPlayerUnit(mTargetUnitID).GvgBossDamageUp(damageVal);
						damageVal = ExSkillAreaDamageUp(damageVal);
						damageVal = mBattleManager.GetPlayerUnit(mTargetUnitID).ExSkillAreaDefenseUp(damageVal);
						
						// ★バリア
						damageVal = mBattleManager.GetPlayerUnit(mTargetUnitID).GetGvgBarrier(damageVal);
						
						// 突進との混在を避けるため
						if(mIsRush == true)
						{
							mIsRush = false;

							mRushAttack++;
							
							// This rush scaling has no raid-rate alternative, unlike the branch
							// against enemy units.
							damageVal = (int)(damageVal * dataContainer.TrooperParam.damage_rate);
							
							// 熟練度スキルによる突進時ダメージ
							damageVal = GetExSkillRushUp(damageVal);
							
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetAtkUnitID(mUnitID);
							
							// 無効フラグ
							bool nullFlag = false;
							
							// にゃんこランサーには無効（突進）
							if(mBattleManager.GetPlayerUnit(mTargetUnitID).GetArmyType() == eARMY_TYPE.eLANCER)
							{
								if(mBattleManager.GetPlayerUnit(mTargetUnitID).CheckCharm() == false &&
								   mBattleManager.GetPlayerUnit(mTargetUnitID).CheckMineralization() == false &&
								   mBattleManager.GetPlayerUnit(mTargetUnitID).mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_LANCER_NULL] == false)
								{
									nullFlag = true;
								}
							}
							
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamage(this, damageVal, true, false, nullFlag, false, true);
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamageVal(damageVal, critFlag, elementID, false, nullFlag, true);
				
							// さくりゃんダッシュ状態異常
							if(dataContainer.TrooperParam.paralysis_active == 1)
							{
								if(mRushParalysis < dataContainer.TrooperParam.paralysis_count)
								{
									mRushParalysis++;
									
									// 無効ならスタンを付与しない
									if(nullFlag == false)
									{
										mBattleManager.GetPlayerUnit(mTargetUnitID).SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS, dataContainer.TrooperParam.paralysis_time);
									}
								}
							}
						}
						else
						{
							// 弾丸セットはダメージ時でみる
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetAtkUnitID(-1);
							
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamage(this, damageVal, true, false, false, false, true);
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamageVal(damageVal, critFlag, elementID, false, false, true);
							
							mBattleManager.GetPlayerUnit(mTargetUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, pAttack);
						}
					}
					else
					{
						// 弾丸セットはダメージ時でみる
						mBattleManager.GetPlayerUnit(mTargetUnitID).SetAtkUnitID(-1);
						
						mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamageVal(0, false, 0, false, true, true);
					}
											
					BattleTypeMultiShortDistance(mulNum);
					
					// 熟練度スキルによる攻撃後スキル
					SetExSkillAttack(mBattleManager.GetPlayerUnit(mTargetUnitID));
				}
			}
			else if(mTargetType == eCHOICE_TYPE.eGENERAL)
			{
				// Against a general there is no avoid check, no crit and no defense, and both
				// multipliers are fixed at 1.0. With pAttack 300, damage is 30 plus a random 4 to
				// 9.
				int pAttack = mArmyParamData.paramAttack;
				
				if(mPlayerFlag == true) pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
				else					pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetExAttack();
				
				float elemCalcVal = 1.0f;
				
				float armyCalcVal = 1.0f;
				
				float calcAttack = pAttack * elemCalcVal * armyCalcVal * 0.1f;
				
				int damageVal = (int)calcAttack;
				
				// ダメージ0は補正値1
				if(damageVal <= 0)
				{
					damageVal = 1;
				}
				
				// ダメージ値に加算
				damageVal += mBattleManager.GetRandom(pAttack / 64, pAttack / 32);
				
				// 相性ダメージ
				if(mPlayerFlag == true && mKillerUnitFlag == true)
				{
					// The killer multiplier applies only to player-side attackers here.
					damageVal = (int)(damageVal * mKillerRateVal);
				}
				
				int addAtkVal = GetCalcAdditionalAtkVal(damageVal);

				damageVal += addAtkVal;

				if(damageVal <= 0)
				{
					damageVal = 1;
				}
				
				damageVal = ExSkillAreaDamageUp(damageVal);
				
				// 突進との混在を避けるため
				if(mIsRush == true)
				{
					mIsRush = false;

					mRushAttack++;
					
					damageVal = (int)(damageVal * dataContainer.TrooperParam.damage_rate);
					
					// 熟練度スキルによる突進時ダメージ
					damageVal = GetExSkillRushUp(damageVal);
					
					// The paralysis counter still rises on a rush hit, but no paralysis is applied
					// to a general.
					mRushParalysis++;
				}
				
				// The general receives the damage without a crit or element id.
				mBattleManager.GetGeneralUnit(mTargetGeneralID).SetDamage(this, damageVal, true);
				mBattleManager.GetGeneralUnit(mTargetGeneralID).SetDamageVal(damageVal, false, 0, true);
							
				BattleTypeMultiShortDistance(mulNum);

			}
			else if(mTargetType == eCHOICE_TYPE.eBOSS)
			{
				// Against a boss, the raw GetDefense is used without the skill, GvG, barrier or
				// area-defense modifiers.
				if(mBattleManager.GetBossUnit(mTargetBossID).CheckAvoidAttack(mArmyParamData.paramArmyType, mArmyParamData.paramElementType) == false)
				{
					bool critFlag = false;
					
					if(mAbilityCritical == false)
					{
						int rand = mBattleManager.GetRandom(0, 100);
						if(mArmyParamData.paramCritical > rand)
						{
							critFlag = true;
						}
					}
					else
					{
						critFlag = true;
					}

					int pAttack = mArmyParamData.paramAttack;
					
					if(mPlayerFlag == true)
					{
						pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
						pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetExSkillAttack(pAttack);
						pAttack = mBattleManager.GetPlayerUnit(mUnitID).GetGvgAttackUp(pAttack);
					}
					else
					{
						pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetExAttack();
						pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetExSkillAttack(pAttack);
						pAttack = mBattleManager.GetEnemyUnit(mUnitID).GetGvgAttackUp(pAttack);
					}
					
					int elementID = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType, mBattleManager.GetBossUnit(mTargetBossID).GetElementType());
					
					float elemCalcVal = mParamElementVal[(int)mBattleManager.GetBossUnit(mTargetBossID).GetElementType()];
					float armyCalcVal = mParamArmyVal[(int)mBattleManager.GetBossUnit(mTargetBossID).GetArmyType()];
					
					float calcAttack = pAttack * elemCalcVal * armyCalcVal * 0.1f;
					
					float calcDefense = 0.0f;
					
					if(critFlag == false)
					{
						calcDefense = mBattleManager.GetBossUnit(mTargetBossID).GetDefense() * 0.05f;
					}
					
					int damageVal = (int)(calcAttack - calcDefense);
					
					// ダメージ0は補正値1
					if(damageVal <= 0)
					{
						damageVal = 1;
					}
					
					// ダメージ値に加算
					damageVal += mBattleManager.GetRandom(pAttack / 64, pAttack / 32);
					
					// 相性ダメージ
					if(mPlayerFlag == true && mKillerUnitFlag == true)
					{
						// The element id is overridden to 3 only when a player-side unit has the
						// killer match.
						elementID = 3;	// 効果抜群の3倍
						
						damageVal = (int)(damageVal * mKillerRateVal);
					}
					
					int addAtkVal = GetCalcAdditionalAtkVal(damageVal);
					
					damageVal += addAtkVal;
					
					if(damageVal <= 0)
					{
						damageVal = 1;
					}
					
					damageVal = ExSkillAreaDamageUp(damageVal);
					
					// 突進との混在を避けるため
					if(mIsRush == true)
					{
						mIsRush = false;

						// A rush on a boss always uses damage_raid_rate.
						mRushAttack++;
						// 熟練度スキルによる突進時ダメージ
						damageVal = (int)(damageVal * dataContainer.TrooperParam.damage_raid_rate);
						
						damageVal = GetExSkillRushUp(damageVal);
				
						mRushParalysis++;
					}
					
					mBattleManager.GetBossUnit(mTargetBossID).SetAtkUnitID(mUnitID);
					
					// The damage call runs after SetAtkUnitID, and the initial additional effect
					// is passed on afterward.
					mBattleManager.GetBossUnit(mTargetBossID).SetDamage(this, damageVal, true, false);
					mBattleManager.GetBossUnit(mTargetBossID).SetDamageVal(damageVal, critFlag, elementID, false, false, true);
					
					mBattleManager.GetBossUnit(mTargetBossID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, pAttack);
				}
				else
				{
					// 弾丸セットはダメージ時でみる
					mBattleManager.GetBossUnit(mTargetBossID).SetAtkUnitID(mUnitID);
					// An avoided hit reports zero damage with the nullify flag set.
					mBattleManager.GetBossUnit(mTargetBossID).SetDamageVal(0, false, 0, false, true, true);
				}
							
				// The follow-up multi-hit runs even when the boss avoided the attack, but the
				// post-attack ex-skill is not called for bosses.
				BattleTypeMultiShortDistance(mulNum);
			}	// ターゲットタイプ
		}	// イベントA
	}
}

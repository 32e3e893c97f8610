/*
 * Runs a unit's ranged attack cycle, its marching movement, its death teardown and level-up
 * changes, along with small state queries and skill-damage setters. BattleTypeLongDistance is
 * called repeatedly: once the adjusted attack interval has passed since mAttackStart it starts an
 * attack animation. The bullet itself is armed later, when the animation raises event A, from the
 * mUnitBullet ring indexed by mBulletCount modulo mBulletMax. MarchMove, ManualMarchMove and
 * ArenaMove move the unit and add the distance to mRushTime, and the first two end in
 * CheckSurvivalUnit, which sets the march flags for the next call. UnitDeath clears targets,
 * effects and additional-skill slots, restores base stats and deactivates the object.
 */
using System;
using UnityEngine;

public partial class UnitBase : MonoBehaviour, IArmyParam
{
	/// <summary>
	/// Works in two phases. A shot may start only after the attack interval has passed since
	/// mAttackStart. The bullet is armed later, when event A arrives, so damage and target are read
	/// at the moment of release rather than when the animation began.
	/// </summary>
	private void BattleTypeLongDistance(Vector2 pos, Vector2 target, int hp, float objrange, bool deth)
	{
		// Rushing units use melee handling instead. mAttackStart is reset on every such frame, so
		// when the rush ends the ranged interval is counted from then and no shot starts at once.
		if (mIsRush)
		{
			BattleTypeShortDistance(pos, target, hp, objrange, deth);
			mAttackStart = Time.time;
			return;
		}
		// Cleared on every ranged-combat frame. MarchMove reads this flag for enemies, so its lock
		// branch is not taken after the unit has fought at range.
		mPlayerLockFlag = false;
		float sinceAttackStart = Time.time - mAttackStart;
		// Once a non-wait animation has finished, the unit goes back to wait and idles between
		// shots.
		if (mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
		{
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		}
		// The extra bullet effect stays on only while the attack animation is playing.
		if (mBulletEx && mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_ATTACK)
		{
			mBulletEx.OffBulletEx();
		}
		// The interval in seconds is attack speed after the GvG and then the ex-skill adjustments.
		// For example, an adjusted value of 1.5 lets a new shot start 1.5 s after the last one
		// started.
		float gvGAspUp = GetGvgAspUp(mArmyParamData.paramAttackSpeed);
		gvGAspUp = GetExSkillAsp(gvGAspUp);
		if (sinceAttackStart >= gvGAspUp)
		{
			if (!deth)
			{
				// A unit with the RANDOM_DAMAGE_RATE flag and an attack range above 120 never
				// starts a shot here. The same test later sets damage to zero if event A still
				// arrives.
				bool randomDamageLongRange = false;
				if (mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] && mArmyParamData.paramAttackRange > 120f)
				{
					randomDamageLongRange = true;
				}
				// A shot starts only when the bullet in the current ring slot is on standby.
				// mAttackStart is not reset otherwise, so the attempt repeats on the next frame.
				if (mUnitBullet[mBulletCount].IsStandby() && !randomDamageLongRange)
				{
					mPosVec = target - pos;
					mPosVec.Normalize();
					if (mArmyParamData.paramAttackType != eATTACK_TYPE.eSPECIAL_ATTACK)
					{
						// While an attack animation is already playing, the range circle (radius
						// paramAttackRange) must still meet the target circle (radius objrange).
						// If the target has left, the unit returns to wait without resetting the
						// timer and retries on a later frame.
						if (mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK)
						{
							float h = 0f;
							if (!CollisionUtil.FastCircleCircleIntersect(pos, mArmyParamData.paramAttackRange, target, objrange, out h))
							{
								mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
								return;
							}
						}
						mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK, mPosVec);
						// Counts event-A releases within this attack. It is reset here and raised
						// once per event.
						mMultiBulletCount = 0;
						// The sound plays at animation start only for damage types outside both
						// the inertia-to-siege and the twin-laser-to-beam ranges. Inertia-to-siege
						// types play it at event A, and twin-laser-to-beam types go through
						// BitShotAttack.
						if ((mArmyParamData.paramDamageType < eDAMAGE_TYPE.eINERTIA_DAMAGE || mArmyParamData.paramDamageType > eDAMAGE_TYPE.eSIEGE_DAMAGE) && (mArmyParamData.paramDamageType < eDAMAGE_TYPE.eTWIN_LASER || mArmyParamData.paramDamageType > eDAMAGE_TYPE.eBEAM_DAMAGE))
						{
							AtkSePlay();
						}
						// Slot 0 of mElementAtk serves the R and L directions and slot 1 serves RU
						// and LU. An x scale of -1 mirrors the effect for the left-facing case.
						// Both are hidden first, and any other direction leaves them hidden. The
						// effect is placed at the unit with z moved down by one.
						if (mArmyParamData.paramElementAtkID > -1)
						{
							for (int i = 0; i < 2; i++)
							{
								mElementAtk[i].SetActive(false);
							}
							Vector3 localPosition = base.transform.localPosition;
							localPosition.z -= 1f;
							switch (mUnitAnim.GetAnimDir())
							{
							case eUNIT_ANIM_DIR.eDIR_R:
								mElementAtk[0].transform.localPosition = localPosition;
								mElementAtk[0].transform.localScale = new Vector3(1f, 1f, 1f);
								mElementAtk[0].SetActive(true);
								break;
							case eUNIT_ANIM_DIR.eDIR_L:
								mElementAtk[0].transform.localPosition = localPosition;
								mElementAtk[0].transform.localScale = new Vector3(-1f, 1f, 1f);
								mElementAtk[0].SetActive(true);
								break;
							case eUNIT_ANIM_DIR.eDIR_RU:
								mElementAtk[1].transform.localPosition = localPosition;
								mElementAtk[1].transform.localScale = new Vector3(1f, 1f, 1f);
								mElementAtk[1].SetActive(true);
								break;
							case eUNIT_ANIM_DIR.eDIR_LU:
								mElementAtk[1].transform.localPosition = localPosition;
								mElementAtk[1].transform.localScale = new Vector3(-1f, 1f, 1f);
								mElementAtk[1].SetActive(true);
								break;
							}
						}
					}
					else
					{
						// Special attacks skip the range recheck, the start sound and the element
						// effect.
						mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK, mPosVec);
					}
					// The timer is reset only when an attack has actually started.
					mAttackStart = Time.time;
				}
			}
		}
		else if (mUnitAnim.GetEventA())
		{
			// The attack animation raises event A at the release point. OffEventA consumes it, so
			// each event arms one bullet. eventAVal picks the muzzle offset through
			// CalcBulletOffset.
			mMultiBulletCount++;
			int eventAVal = mUnitAnim.GetEventAVal();
			mUnitAnim.OffEventA();
			// Twin-laser-to-beam damage types hand firing to BitShotAttack and skip the bullet
			// ring and the sub-target check.
			if (mArmyParamData.paramDamageType >= eDAMAGE_TYPE.eTWIN_LASER && mArmyParamData.paramDamageType <= eDAMAGE_TYPE.eBEAM_DAMAGE)
			{
				BitShotAttack();
				return;
			}
			if (mArmyParamData.paramDamageType >= eDAMAGE_TYPE.eINERTIA_DAMAGE && mArmyParamData.paramDamageType <= eDAMAGE_TYPE.eSIEGE_DAMAGE)
			{
				AtkSePlay();
			}
			float bulletAngle = 0f;
			CalcBulletOffset(eventAVal, out float xOffset, out float yOffset);
			int paramAtkEndSe = mArmyParamData.paramAtkEndSe;
			// When singleTarget is true the bullet homes on the target object. Multi-damage types and
			// ability bombs clear it, so they aim at a fixed point instead: the target's position
			// at the moment of firing.
			bool singleTarget = true;
			if (mArmyParamData.paramDamageType == eDAMAGE_TYPE.eMULTI_DAMAGE || mArmyParamData.paramDamageType == eDAMAGE_TYPE.eTWIN_MULTI_DAMAGE)
			{
				singleTarget = false;
			}
			if (mAbilityBomb)
			{
				singleTarget = false;
			}
			// paramAttack is replaced at once by the owning player or enemy unit's GetExAttack
			// value. The ex-skill and then the GvG modifiers follow, each taking the previous
			// result.
			int damage = mArmyParamData.paramAttack;
			if (mPlayerFlag)
			{
				damage = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
				damage = mBattleManager.GetPlayerUnit(mUnitID).GetExSkillAttack(damage);
				damage = mBattleManager.GetPlayerUnit(mUnitID).GetGvgAttackUp(damage);
			}
			else
			{
				damage = mBattleManager.GetEnemyUnit(mUnitID).GetExAttack();
				damage = mBattleManager.GetEnemyUnit(mUnitID).GetExSkillAttack(damage);
				damage = mBattleManager.GetEnemyUnit(mUnitID).GetGvgAttackUp(damage);
			}
			bool randomDamageLongRange = false;
			if (mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] && mArmyParamData.paramAttackRange > 120f)
			{
				randomDamageLongRange = true;
			}
			if (randomDamageLongRange)
			{
				damage = 0;
			}
			// The special-track flag is cleared on each shot and set again only while the extra
			// bullet is active. Damage is then scaled and truncated, for example 250 × 1.3 = 325.
			// Zero damage skips the scaling.
			if ((bool)mBulletEx)
			{
				mUnitBullet[mBulletCount].SetSpTrackUse(set: false);
				if (mBulletEx.GetBulletEx())
				{
					if (damage > 0)
					{
						float f = damage;
						f *= mBulletEx.GetBulletExDamageRate();
						damage = (int)f;
					}
					mUnitBullet[mBulletCount].SetSpTrackUse(set: true);
				}
			}
			// The unit's own ex-skill rate applies first, then the opposing ex-skill rate, which
			// may also set invincible. invincible reaches only unit-targeted and position-targeted
			// bullets, not general or boss ones.
			damage = GetExSkillDamageRate(damage);
			bool invincible = false;
			damage = GetEnemyExSkillDamageRate(damage, ref invincible);
			if (singleTarget)
			{
				// The target ID field that matches mTargetType must name a live object in the
				// battle manager. Player units aim at enemy units as ePLAYER_OBJECT, and enemies
				// aim at player units as eENEMY_OBJECT. Bullets aimed at generals get no
				// additional parameters.
				if (mTargetType == eCHOICE_TYPE.eUNIT)
				{
					if (mPlayerFlag)
					{
						mUnitBullet[mBulletCount].SetTargetEnemy(mBattleManager.GetEnemyUnit(mTargetUnitID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe, invincible);
						mUnitBullet[mBulletCount].SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate);
					}
					else
					{
						mUnitBullet[mBulletCount].SetTargetPlayer(mBattleManager.GetPlayerUnit(mTargetUnitID), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe, invincible);
						mUnitBullet[mBulletCount].SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate);
					}
					// Advances the ring. With mBulletMax 4, index 3 becomes 4 % 4 = 0, so slot 0
					// is reused next.
					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
				else if (mTargetType == eCHOICE_TYPE.eGENERAL)
				{
					if (mPlayerFlag)
					{
						mUnitBullet[mBulletCount].SetTargetGeneral(mBattleManager.GetGeneralUnit(mTargetGeneralID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe);
					}
					else
					{
						mUnitBullet[mBulletCount].SetTargetGeneral(mBattleManager.GetGeneralUnit(mTargetGeneralID), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe);
					}
					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
				else if (mTargetType == eCHOICE_TYPE.eBOSS)
				{
					if (mPlayerFlag)
					{
						mUnitBullet[mBulletCount].SetTargetBoss(mBattleManager.GetBossUnit(mTargetBossID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe);
						mUnitBullet[mBulletCount].SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate);
					}
					else
					{
						mUnitBullet[mBulletCount].SetTargetBoss(mBattleManager.GetBossUnit(mTargetBossID), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe);
						mUnitBullet[mBulletCount].SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate);
					}
					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
			}
			else
			{
				// The target position is read now and not followed later. Any target type other
				// than unit or general is treated as a boss.
				Vector2 targetPos;
				if (mPlayerFlag)
				{
					if (mTargetType == eCHOICE_TYPE.eUNIT)
					{
						targetPos = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
					}
					else if (mTargetType == eCHOICE_TYPE.eGENERAL)
					{
						targetPos = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
					}
					else
					{
						targetPos = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					}
					mUnitBullet[mBulletCount].SetTargetPosition(eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), targetPos.x, targetPos.y, base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe, invincible);
					mUnitBullet[mBulletCount].SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate);
					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
				else
				{
					if (mTargetType == eCHOICE_TYPE.eUNIT)
					{
						targetPos = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
					}
					else if (mTargetType == eCHOICE_TYPE.eGENERAL)
					{
						targetPos = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
					}
					else
					{
						targetPos = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					}
					mUnitBullet[mBulletCount].SetTargetPosition(eOBJECT_TYPE.eENEMY_OBJECT, GetID(), targetPos.x, targetPos.y, base.transform.localPosition.x + xOffset, base.transform.localPosition.y + yOffset, bulletAngle, damage, ExSkillArmyTarget(), paramAtkEndSe, invincible);
					mUnitBullet[mBulletCount].SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate);
					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
			}
			// Runs after the main bullet with the same offsets, damage and homing choice.
			CheckSubTargetBullet(xOffset, yOffset, bulletAngle, damage, paramAtkEndSe, singleTarget);
		}
	}

	/// <summary>
	/// Needs both the wait state and the wait animation. A unit in the wait state still playing
	/// another animation returns false.
	/// </summary>
	public bool IsWait()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_WAIT)
		{
			if (mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_WAIT)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Looks only at the animation, not at mUnitState, so a moving animation in any state counts.
	/// </summary>
	public bool IsMove()
	{
		if (mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_MOVE)
		{
			return true;
		}
		return false;
	}

	public bool IsOrderMove()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_ORDER_MOVE)
		{
			return true;
		}
		return false;
	}

	public bool IsBattle()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_BATTLE)
		{
			return true;
		}
		return false;
	}

	public bool IsPushBack()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK)
		{
			return true;
		}
		return false;
	}

	public bool IsContinue()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_CONTINUE)
		{
			return true;
		}
		return false;
	}

	public bool IsSkillDamage()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_SKILL_DAMAGE)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A unit counts as dead either when its state is death, or when it has no HP left and is not
	/// in active-wait.
	/// </summary>
	public bool IsDeath()
	{
		// HP is checked first. A unit in active-wait with no HP is not dead unless its state is
		// death.
		if (GetHp() <= 0 && !IsActiveWait())
		{
			return true;
		}
		if (mUnitState == eUNIT_STATE.eSTATE_DEATH)
		{
			return true;
		}
		return false;
	}

	public bool IsActiveWait()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_ACTIVE_WAIT)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// In the wait state, the wait animation is replayed after it has looped twice. If another
	/// animation is playing, it is replayed once that animation ends, using the current mPosVec
	/// facing.
	/// </summary>
	protected void WaitAnim()
	{
		if (mUnitState != eUNIT_STATE.eSTATE_WAIT)
		{
			return;
		}
		bool flag = false;
		if (mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_WAIT)
		{
			if (mUnitAnim.GetLoopCount() >= 2)
			{
				flag = true;
			}
		}
		else if (mUnitAnim.IsAnimEnd())
		{
			flag = true;
		}
		if (flag)
		{
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		}
	}

	public eUNIT_STATE GetUnitState()
	{
		return mUnitState;
	}

	/// <summary>
	/// If CheckGrantExSkill(21) returns true, the whole teardown is skipped and the unit stays
	/// active. Passing bColor false keeps the current colour.
	/// </summary>
	protected void UnitDeath(bool bColor = true)
	{
		if (CheckGrantExSkill(21))
		{
			return;
		}
		if (bColor)
		{
			ColorReset();
		}
		// -1 means no target here. MarchMove, for example, tests mTargetUnitID against -1.
		mLockTarget = false;
		mLockTouchTarget = false;
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mTargetBossID = -1;
		mTargetOrderUnitID = -1;
		mTargetOrderGeneralID = -1;
		mTargetOrderBossID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mImpedimentBossID = -1;
		mSkillRange = false;
		mUnitHitEnable = false;
		mUnitIcon.SetActive(false);
		BitTargetReset();
		// Each status effect object is optional, so each one is null-checked before it is hidden.
		if (mUnitSlow != null)
		{
			mUnitSlow.SetActive(false);
		}
		if (mUnitDark != null)
		{
			mUnitDark.SetActive(false);
		}
		if (mUnitBarrier != null)
		{
			mUnitBarrier.SetActive(false);
		}
		if (mUnitAtkUp != null)
		{
			mUnitAtkUp.SetActive(false);
		}
		if (mUnitAtkDown != null)
		{
			mUnitAtkDown.SetActive(false);
		}
		if (mUnitDefUp != null)
		{
			mUnitDefUp.SetActive(false);
		}
		if (mUnitDefDown != null)
		{
			mUnitDefDown.SetActive(false);
		}
		if (mUnitAtkSlow != null)
		{
			mUnitAtkSlow.SetActive(false);
		}
		if (mUnitCover != null)
		{
			mUnitCover.SetActive(false);
		}
		ClearIcon();
		if (mExSkillObject != null)
		{
			for (int i = 0; i < mExSkillObject.Length; i++)
			{
				if (mExSkillObject[i] != null)
				{
					mExSkillObject[i].SetActive(false);
				}
			}
		}
		if (mExSkillObjectGvg != null)
		{
			for (int j = 0; j < mExSkillObjectGvg.Length; j++)
			{
				if (mExSkillObjectGvg[j] != null)
				{
					mExSkillObjectGvg[j].SetActive(false);
				}
			}
		}
		ExSkillRemoveAtDeth();
		// Walks all 23 additional-skill slots. For slot 17, if it is active and this unit is
		// recorded as its user, the slot is cleared with zero values on every living unit of the
		// same side. Then every slot is reset on this unit.
		for (int k = 0; k < 23; k++)
		{
			if (k == 17 && mAdditionalUseUnit[k] == mUnitID && mAdditionalTypeFlag[k])
			{
				if (mPlayerFlag)
				{
					PlayerUnit[] playerUnits = mBattleManager.GetPlayerUnits();
					foreach (PlayerUnit playerUnit in playerUnits)
					{
						if (!(playerUnit == null) && !playerUnit.IsDeath())
						{
							playerUnit.SetAdditionalParam((eADDITIONAL_SKILL_TYPE)k, 0, 0f, -1, 0, -1, bNoChack: true, bIcon: false);
						}
					}
				}
				else
				{
					EnemyUnit[] enemyUnits = mBattleManager.GetEnemyUnits();
					foreach (EnemyUnit enemyUnit in enemyUnits)
					{
						if (!(enemyUnit == null) && !enemyUnit.IsDeath())
						{
							enemyUnit.SetAdditionalParam((eADDITIONAL_SKILL_TYPE)k, 0, 0f, -1, 0, -1, bNoChack: true, bIcon: false);
						}
					}
				}
			}
			mAdditionalTypeFlag[k] = false;
			mAdditionalCount[k] = 0;
			mAdditionalCountMax[k] = 0;
			mAdditionalRate[k] = 0f;
			mAdditionalVal[k] = 0;
			mAdditionalUseUnit[k] = -1;
		}
		// Drops level-ups and buffs by restoring the max values, so a reused unit starts from base
		// stats.
		mArmyParamData.paramAttack = mParamMaxAttack;
		mArmyParamData.paramDefense = mParamMaxDefense;
		mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
		if (mGvGActiveFlag && mGvGUnitFlag)
		{
			mBattleManager.SetSubActiveClanUnit();
		}
		// Deactivation comes last, after all the shared state above has been cleared.
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets mMarchMode and mManualMarchMode from the battle manager's hittable counts. For a player
	/// unit in a manual game outside GvG, march is off. Manual march turns on when nothing is
	/// hittable, or when any hittable boss reports IsNotMoveFlag. In other cases a player marches
	/// when nothing is hittable or when the unit itself is not hittable. An enemy marches when no
	/// player unit is hittable.
	/// </summary>
	protected void CheckSurvivalUnit()
	{
		if (mPlayerFlag)
		{
			mManualMarchMode = false;
			if (mBattleManager.GetGameManuaFlag() && !mGvGUnitFlag)
			{
				mMarchMode = false;
				if (mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0)
				{
					mManualMarchMode = true;
				}
				else
				{
					if (mBattleManager.GetBossHitEnableCount() <= 0)
					{
						// When only enemy units are hittable, mManualMarchMode stays false from
						// the reset above.
						return;
					}
					for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
					{
						int bossHitEnableID = mBattleManager.GetBossHitEnableID(i);
						if (mBattleManager.GetBossUnit(bossHitEnableID).IsNotMoveFlag())
						{
							mManualMarchMode = true;
							break;
						}
					}
				}
			}
			else if (mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0)
			{
				mMarchMode = true;
			}
			else if (!mUnitHitEnable)
			{
				mMarchMode = true;
			}
			else
			{
				mMarchMode = false;
			}
		}
		else if (mBattleManager.GetPlayerHitEnableCount() == 0)
		{
			mMarchMode = true;
		}
		else
		{
			mMarchMode = false;
		}
	}

	/// <summary>
	/// Moves a fixed 3.5 units per call, to the right for player units and to the left for enemies.
	/// Only x changes, and mRushTime grows by 3.5 on each call.
	/// </summary>
	public void ArenaMove()
	{
		mPosVec.y = 0f;
		if (mPlayerFlag)
		{
			mPosVec.x = 1f;
		}
		else
		{
			mPosVec.x = -1f;
		}
		if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
		{
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
		}
		Vector2 vector = mPosVec;
		vector *= 3.5f;
		mRushTime += Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y);
		base.transform.localPosition += new Vector3(vector.x, 0f, 0f);
	}

	/// <summary>
	/// Picks a direction and then moves by the adjusted speed. Player units always head in +x.
	/// </summary>
	protected void MarchMove()
	{
		mPosVec.y = 0f;
		if (mPlayerFlag)
		{
			mPosVec.x = 1f;
		}
		else if (mBattleManager.GetEnemyUnit(mUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mBattleManager.GetEnemyUnit(mUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
		{
			Vector2 position = new Vector2(base.transform.localPosition.x, base.transform.localPosition.y);
			mPosVec = mBattleManager.GetGeneralUnit(0).GetNowPosition() - position;
			mPosVec.Normalize();
		}
		else if (mPlayerLockFlag)
		{
			// A locked enemy chases mTargetUnitID. If that player unit has died, the lock and
			// target are dropped, and the same call falls into the no-target case below.
			if (mTargetUnitID != -1 && mBattleManager.GetPlayerUnit(mTargetUnitID).IsDeath())
			{
				mPlayerLockFlag = false;
				mTargetUnitID = -1;
			}
			if (mTargetUnitID == -1)
			{
				// The unit steers toward generals while its x is below the negated panel x, and
				// moves straight left otherwise. For example, with panel x at -200 the threshold
				// is 200: a unit at 150 steers and one at 250 moves left. In arena mode the
				// steering is skipped and mPosVec keeps its previous value.
				if (0f - tPanelMain.localPosition.x > base.transform.localPosition.x)
				{
					Vector2 position2 = new Vector2(base.transform.localPosition.x, base.transform.localPosition.y);
					if (mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL)
					{
						position2.y += mArmyParamData.paramPriorityOffset;
					}
					if (!mArenaMode)
					{
						for (int i = 0; i < mBattleManager.GetGeneralCount(); i++)
						{
							mPosVec = mBattleManager.GetGeneralUnit(i).GetNowPosition() - position2;
							mPosVec.Normalize();
						}
					}
				}
				else
				{
					mPosVec.x = -1f;
				}
			}
			else
			{
				Vector2 position3 = new Vector2(base.transform.localPosition.x, base.transform.localPosition.y);
				mPosVec = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition() - position3;
				mPosVec.Normalize();
			}
		}
		else if (!mRaidFlag && !mArenaMode)
		{
			if (0f - tPanelMain.localPosition.x > base.transform.localPosition.x)
			{
				Vector2 position4 = new Vector2(base.transform.localPosition.x, base.transform.localPosition.y);
				if (mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL)
				{
					position4.y += mArmyParamData.paramPriorityOffset;
				}
				for (int j = 0; j < mBattleManager.GetGeneralCount(); j++)
				{
					mPosVec = mBattleManager.GetGeneralUnit(j).GetNowPosition() - position4;
					mPosVec.Normalize();
				}
			}
			else
			{
				mPosVec.x = -1f;
			}
		}
		else
		{
			// In raid or arena mode the unit heads for the nearest hittable player unit by
			// FastDistance. The strict comparison keeps the earlier unit on a tie. If none is
			// found outside arena mode it heads for general 0. In arena mode mPosVec keeps its
			// previous value.
			bool foundTarget = false;
			float nearestDistance = float.MaxValue;
			Vector2 position5 = new Vector2(base.transform.localPosition.x, base.transform.localPosition.y);
			// Aerial units measure distance and direction from a point raised by
			// paramPriorityOffset, but they still move from their real position.
			if (mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL)
			{
				position5.y += mArmyParamData.paramPriorityOffset;
			}
			for (int k = 0; k < mBattleManager.GetPlayerHitEnableCount(); k++)
			{
				int playerHitEnableID = mBattleManager.GetPlayerHitEnableID(k);
				Vector2 nowPosition = mBattleManager.GetPlayerUnit(playerHitEnableID).GetNowPosition();
				float distance = CollisionUtil.FastDistance(nowPosition, position5);
				if (!(distance < nearestDistance))
				{
					continue;
				}
				nearestDistance = distance;
				mPosVec = nowPosition - position5;
				mPosVec.Normalize();
				foundTarget = true;
			}
			if (!foundTarget && !mArenaMode)
			{
				mPosVec = mBattleManager.GetGeneralUnit(0).GetNowPosition() - position5;
				mPosVec.Normalize();
			}
		}
		if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
		{
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
		}
		// Step = direction × adjusted speed × mExAuraSpeed × rushRate, where rushRate is 1 when
		// not rushing. For example, speed 2, aura 1 and move_rate 1.5 give 3 per call. The
		// distance moved is added to mRushTime.
		Vector2 a = mPosVec;
		float rushRate = 1f;
		if (mIsRush)
		{
			rushRate = dataContainer.TrooperParam.move_rate;
		}
		float gvGMoveUp = GetGvgMoveUp(mArmyParamData.paramMoveSpeed);
		gvGMoveUp = GetExSkillMove(gvGMoveUp);
		a = a * (gvGMoveUp * mExAuraSpeed * rushRate);
		base.transform.localPosition += new Vector3(a.x, a.y, 0f);
		mRushTime += Mathf.Sqrt(a.x * a.x + a.y * a.y);
		CheckSurvivalUnit();
	}

	/// <summary>
	/// Only player units move, to the right by fSet per call. For enemies the call does nothing.
	/// </summary>
	public void ManualMarchMove(float fSet)
	{
		if (mPlayerFlag)
		{
			mPosVec.y = 0f;
			mPosVec.x = 1f;
			if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
			}
			Vector2 vector = mPosVec;
			vector *= fSet;
			mRushTime += Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y);
			base.transform.localPosition += new Vector3(vector.x, vector.y, 0f);
			CheckSurvivalUnit();
		}
	}

	/// <summary>
	/// Fills mCheckBlock with tile indices in a window of up to 4×4 around the unit. mTileMapNo
	/// stays -1 when the unit is not hittable or is outside the map limits. When the unit is not
	/// hittable, mCheckBlock is left as it was.
	/// </summary>
	protected void CalcCheckBlock()
	{
		mTileMapNo = -1;
		if (mUnitHitEnable)
		{
			for (int i = 0; i < MAX_CHECK_BLOCK; i++)
			{
				mCheckBlock[i] = -1;
			}
			if (!CheckLimitMapPos(base.transform.localPosition.x, base.transform.localPosition.y))
			{
				mTileMapNo = mBattleManager.CalcMapNo(base.transform.localPosition.x, base.transform.localPosition.y);
				mBattleManager.MapNoToGamePos(mTileMapNo, out float rPosX, out float rPosY);
				bool leftOfTileCentre = true;
				bool belowTileCentre = true;
				// The window leans toward the side of the tile centre where the unit sits. If the
				// unit is at or left of the centre, the window starts two columns back, otherwise
				// one. For example, tile column 10 left of centre gives start 8 and exclusive end
				// 12, which is columns 8 to 11. Rows work the same way.
				if (rPosX < base.transform.localPosition.x)
				{
					leftOfTileCentre = false;
				}
				if (rPosY < base.transform.localPosition.y)
				{
					belowTileCentre = false;
				}
				int columnOffset = -1;
				int rowOffset = -1;
				if (leftOfTileCentre)
				{
					columnOffset = -2;
				}
				if (belowTileCentre)
				{
					rowOffset = -2;
				}
				// Tile numbers are row × width + column. With width 20, tile 205 is column 5, row
				// 10.
				int startColumn = mTileMapNo % mTileMapWidth;
				int startRow = mTileMapNo / mTileMapWidth;
				startColumn += columnOffset;
				startRow += rowOffset;
				int endColumn = startColumn + 4;
				int endRow = startRow + 4;
				if (startColumn < 0)
				{
					startColumn = 0;
				}
				if (startRow < 0)
				{
					startRow = 0;
				}
				if (endColumn > mTileMapWidth - 1)
				{
					endColumn = mTileMapWidth - 1;
				}
				if (endRow > mTileMapHeight - 1)
				{
					endRow = mTileMapHeight - 1;
				}
				// Indices are written in row-major order, and unused slots keep the -1 set above.
				// This holds up to 16 entries, so MAX_CHECK_BLOCK must be at least 16.
				int blockIndex = 0;
				for (int j = startRow; j < endRow; j++)
				{
					for (int k = startColumn; k < endColumn; k++)
					{
						mCheckBlock[blockIndex] = j * mTileMapWidth + k;
						blockIndex++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds mLevelUpHpRate of max HP, and mLevelUpParamRate of max attack and defense, each
	/// truncated. bMax skips the attack and defense gain, so the call only heals. HP is capped at
	/// the max. For example, max HP 1000 at rate 0.1 adds 100.
	/// </summary>
	public void SetLevelUp(bool bMax = false)
	{
		float hpGain = mParamMaxHp;
		float attackGain = mParamMaxAttack;
		float defenseGain = mParamMaxDefense;
		hpGain *= mLevelUpHpRate;
		attackGain *= mLevelUpParamRate;
		defenseGain *= mLevelUpParamRate;
		mArmyParamData.paramHp += (int)hpGain;
		if (!bMax)
		{
			mArmyParamData.paramAttack += (int)attackGain;
			mArmyParamData.paramDefense += (int)defenseGain;
		}
		if (mArmyParamData.paramHp > mParamMaxHp)
		{
			mArmyParamData.paramHp = mParamMaxHp;
		}
		mUnitHpBar.SetHp(mArmyParamData.paramHp);
		// The particle is fetched once and parented at the unit's origin. Later calls switch it
		// off and on so it is enabled again from an inactive state.
		if (mLevelUpEffect == null)
		{
			mLevelUpEffect = mBattleManager.GetEffectManager().GetParticle(1);
			mLevelUpEffect.transform.parent = base.transform;
			mLevelUpEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			mLevelUpEffect.SetActive(false);
		}
		mLevelUpEffect.SetActive(true);
	}

	public void ResetLevel()
	{
		mArmyParamData.paramAttack = mParamMaxAttack;
		mArmyParamData.paramDefense = mParamMaxDefense;
	}

	/// <summary>
	/// Rebuilds attack and defense as base plus (card level − 1) level-up gains. For example, max
	/// attack 200 at rate 0.05 and level 3 gives 200 × 0.05 × 2 = 20, so attack becomes 220. A
	/// level below 1 would give a negative gain, which is clamped to 0. Enemy units just return to
	/// base values.
	/// </summary>
	public void ResetLastLevel()
	{
		mArmyParamData.paramAttack = mParamMaxAttack;
		mArmyParamData.paramDefense = mParamMaxDefense;
		if (mPlayerFlag)
		{
			float attackGain = mParamMaxAttack;
			float defenseGain = mParamMaxDefense;
			attackGain *= mLevelUpParamRate;
			defenseGain *= mLevelUpParamRate;
			attackGain *= mBattleManager.GetBattleCardLv(mUnitID) - 1;
			defenseGain *= mBattleManager.GetBattleCardLv(mUnitID) - 1;
			if (attackGain < 0f)
			{
				attackGain = 0f;
			}
			if (defenseGain < 0f)
			{
				defenseGain = 0f;
			}
			mArmyParamData.paramAttack += (int)attackGain;
			mArmyParamData.paramDefense += (int)defenseGain;
		}
	}

	/// <summary>
	/// The flag is stored even when there is no battle manager. The marker is shown only while the
	/// skill menu is open; outside the menu the marker is hidden whatever set is.
	/// </summary>
	public void SetSkillRangeFlag(bool set)
	{
		mSkillRange = set;
		if (mBattleManager == null)
		{
			return;
		}
		if (mBattleManager.GetGameSkillMenuFlag())
		{
			if (mUnitTarget != null)
			{
				if (mSkillRange)
				{
					mUnitTarget.SetPosition(base.transform.localPosition.x, base.transform.localPosition.y);
					mUnitTarget.SetActive(true);
				}
				else
				{
					mUnitTarget.SetActive(false);
				}
			}
		}
		else
		{
			SetSkillTargetIcon(set: false);
		}
	}

	public void SetSkillTargetIcon(bool set)
	{
		if (mUnitTarget != null)
		{
			if (set)
			{
				mUnitTarget.SetPosition(base.transform.localPosition.x, base.transform.localPosition.y);
				mUnitTarget.SetActive(true);
			}
			else
			{
				mUnitTarget.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A unit in the death state never reports being in skill range.
	/// </summary>
	public bool IsSkillRangeFlag()
	{
		if (mUnitState == eUNIT_STATE.eSTATE_DEATH)
		{
			return false;
		}
		return mSkillRange;
	}

	public void SetSkillVec(Vector2 vSet)
	{
		mSkillVec = vSet;
	}

	public void SetSkillUseFlag(bool bSet)
	{
		mSkillUseFlag = bSet;
	}

	public bool GetSkillUseFlag()
	{
		return mSkillUseFlag;
	}

	public void SetSkillWaitAnim()
	{
		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_SKILL_WAIT, mPosVec);
	}

	public void SetSkillAtkAnim()
	{
		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_SKILL_ATK, mPosVec);
	}

	/// <summary>
	/// Runs only when no shake is in progress, and returns false otherwise so callers can tell
	/// whether it took effect. It enters the skill-damage state if needed and sets the shake to end
	/// 0.5 s from now. It records mBeforePosX and mBeforePosY as the base position and shifts the
	/// unit 2.5 in x.
	/// </summary>
	public bool SetSkillShakeDamage()
	{
		if (!mSkillDamageShake)
		{
			if (mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE)
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE;
			}
			mSkillDamageShake = true;
			mSkillDamageShakeTime = Time.time + 0.5f;
			mDamageBasePosX = mBeforePosX;
			mDamageBasePosY = mBeforePosY;
			Vector3 localPosition = base.transform.localPosition;
			localPosition.x += 2.5f;
			base.transform.localPosition = localPosition;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The push points away from (fX, fY). For example, a unit at (10, 0) hit from (0, 0) gets the
	/// direction (1, 0). Push speed starts at SKILL_DAMAGE_PUSH_POW. While a push is already active
	/// the call returns false and changes nothing.
	/// </summary>
	public bool SetSkillPushDamage(float fX, float fY)
	{
		if (!mSkillDamagePush)
		{
			if (mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE)
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE;
			}
			mSkillDamagePush = true;
			mSkillDamagePushSpeed = SKILL_DAMAGE_PUSH_POW;
			mSkillDamageVec.x = base.transform.localPosition.x - fX;
			mSkillDamageVec.y = base.transform.localPosition.y - fY;
			mSkillDamageVec.Normalize();
			return true;
		}
		return false;
	}

	public bool GetSkillDamageShakeFlag()
	{
		return mSkillDamageShake;
	}
}

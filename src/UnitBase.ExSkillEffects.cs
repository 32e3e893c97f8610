/*
 * Applies and evaluates the unit's extra skills in battle. Entries in mExSkill are the unit's own
 * skills, and entries in mGrantExSkill are skills granted to it; each is keyed by the integer
 * mSkill and tuned by mArg1–mArg8, mTmp and mTime. SetExSkillAttack passes effects to a unit just
 * hit, and SetExSkillAlive first calls ExSkillRemoveAtDeth to withdraw earlier grants, then
 * applies passive and field skills. CheckExSkillRange grants or withdraws area skills by position.
 * The damage and attack helpers take a value and return it scaled by the entries that match,
 * compounding in list order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニットの基本クラス
/// </summary>
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	/// <summary>
	/// Runs the hit-triggered own skills against the unit just struck, granting or applying effects
	/// to it on a percentage roll per entry.
	/// </summary>
	public void SetExSkillAttack(UnitBase _hitUnit)
	{
		int r;
		if (mExSkill == null) return;
		if (IsDeath()) return;
		if (_hitUnit == null) return;
		// Only plain targets are affected: a unit whose target type is not eNONE, or which has
		// mRaidFlag set, takes none of these effects.
		if (_hitUnit.mTargetType != eCHOICE_TYPE.eNONE) return;
		if (_hitUnit.mRaidFlag) return;

		for (int i = 0; i < mExSkill.Count; i++)
		{
			// The roll is drawn before the filters below, so every entry consumes one random value
			// even when it is skipped. Reordering these checks would shift the battle's random
			// sequence.
			int val = mBattleManager.GetRandom(0, 10000);
			// The element and army filters compare against this attacking unit's own types, not
			// the target's; -1 matches anything.
			if (mExSkill[i].mElement != -1 && mExSkill[i].mElement != (int)GetElementType()) continue;
			if (mExSkill[i].mArmy != -1 && mExSkill[i].mArmy != (int)GetArmyType()) continue;
			// When the target has additional-type flag 5, 6 or COLOR_DAMAGE_COUNT set, every entry
			// is skipped.
			if (_hitUnit.mAdditionalTypeFlag[5] || _hitUnit.mAdditionalTypeFlag[6] || _hitUnit.mAdditionalTypeFlag[COLOR_DAMAGE_COUNT]) continue;
			switch(mExSkill[i].mSkill)
			{
			case 5:
				break;
			case 9:
				// mArg1 is a percentage on the 0–10000 roll: mArg1 = 25 gives r = 2500, and the
				// effect fires when val is at most 2500.
				r = mExSkill[i].mArg1 * 100;
				if (val > r)
					break;
				// Paralysis lasts mArg2; RecoverExSkill restores case 9 timers from the same
				// mArg2.
				_hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS, mExSkill[i].mArg2, 0.0f, -1, 0, -1, false, true);
				break;
			case 7:
				// A target whose sex is -1 is immune. A target already holding a grant of skill 7
				// is not granted it again. The chance is mArg1 when both units share a sex and
				// mArg2 otherwise.
				if (_hitUnit.GetSex() == -1) break;
				if(_hitUnit.mAdditionalTypeFlag[5]) break;
				if (_hitUnit.CheckGrantExSkill(7)) break;
				r = (GetSex() == _hitUnit.GetSex() ? mExSkill[i].mArg1 : mExSkill[i].mArg2) * 100;
				if(val > r) break;
				_hitUnit.GrantExSkill(mExSkill[i]);
				break;
			case 10:
				r = mExSkill[i].mArg1 * 100;
				if(val > r) break;
				// Stamps this unit's element into mTmp before granting; GetExSkillDecline later
				// compares the victim's attackers against it.
				mExSkill[i].mTmp = (int)GetElementType();
				_hitUnit.GrantExSkill(mExSkill[i]);
				break;
			case 8:
				r = mExSkill[i].mArg1 * 100;
				if(val > r) break;
				// Stamps the attacker's current attack into mTmp on the entry passed to
				// GrantExSkill.
				mExSkill[i].mTmp = GetAttack();
				_hitUnit.GrantExSkill(mExSkill[i]);
				break;
			case 16:
				r = mExSkill[i].mArg1 * 100;
				if(val > r) break;
				_hitUnit.GrantExSkill(mExSkill[i]);
				break;
			case 32:
				ExSkill[] mExSkillTmp = _hitUnit.GetGrantExSkill(32);
				// If the target already holds skill 32 and mArg3 * EX_SKILL_TIME_RATE exceeds that
				// grant's mTime, no new roll is attempted.
				if(mExSkillTmp != null && mExSkillTmp[0].mArg3 * EX_SKILL_TIME_RATE > mExSkillTmp[0].mTime) break;
				r = mExSkill[i].mArg1 * 100;
				if(val > r) break;
				_hitUnit.GrantExSkill(mExSkill[i]);
				break;
			}

		}

	}
	/// <summary>
	/// Withdraws earlier grants first, then applies the unit's own formation-wide, stat and field
	/// skills.
	/// </summary>
	public void SetExSkillAlive()
	{
		ExSkillRemoveAtDeth();
		if (mExSkill == null) return;
		if (IsDeath()) return;

		for (int i = 0; i < mExSkill.Count; i++)
		{
			int val = mBattleManager.GetRandom(0, 10000);
			switch (mExSkill[i].mSkill)
			{
			case 5:
				// Skill 5 is granted to every non-null formation slot, including this unit's own.
				// mTmp carries mUnitID so ExSkillRemoveAtDeth can find these grants again.
				for (int j = 0; j < (int)ePLAYER_BASE.MAX_PLAYER_FORMATION; j++)
				{
					UnitBase hitUnit = mBattleManager.GetPlayerUnit(j);
					if (hitUnit == null) continue;
					mExSkill[i].mTmp = mUnitID;
					hitUnit.GrantExSkill(mExSkill[i]);
				}
				break;
			case 9:
				break;
			case 7:
				break;
			case 17:
				//ATK上げ		DEF上げ		ATK下げ		DEF下げ
				if (mExSkill[i].mArg1 == 0)
				{
					// mArg3 is a signed percentage. A positive value picks the UP type; zero or
					// negative picks DOWN with the magnitude, so mArg3 = -20 gives ATKDOWN/DEFDOWN
					// at 0.2. Duration is mArg4 scaled by EX_SKILL_TIME_RATE.
					float mValTmp = mExSkill[i].mArg3 * 0.01f;
					// mArg2 chooses the stats: 0 touches attack only, 1 defense only, and any
					// other value both.
					if (mExSkill[i].mArg2 != 1)
					{
						if (mValTmp > 0.0f)
						{
							SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, mValTmp, -1, 0, -1, false, true);
						}
						else
						{
							SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, -mValTmp, -1, 0, -1, false, true);
						}
					}

					if (mExSkill[i].mArg2 != 0)
					{
						if (mValTmp > 0.0f)
						{
							SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, mValTmp, -1, 0, -1, false, true);
						}
						else
						{
							SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, -mValTmp, -1, 0, -1, false, true);
						}
					}
				}
				else if (mExSkill[i].mArg1 == 1)
				{
					for (int j = 0; j < (int)ePLAYER_BASE.MAX_PLAYER_FORMATION; j++)
					{
						float mValTmp = mExSkill[i].mArg3 * 0.01f;
						UnitBase hitUnit = mBattleManager.GetPlayerUnit(j);
						// In arena mode the loop stops at MAX_PLAYER_MEMBER, dead units are not
						// skipped, and the seventh argument is true. Outside arena mode the whole
						// formation is scanned but dead units are skipped.
						if (mArenaMode)
						{
							if (hitUnit == null) continue;
							if (j >= (int)ePLAYER_BASE.MAX_PLAYER_MEMBER) break;
							if (mExSkill[i].mArg2 != 1)
							{
								if (mValTmp > 0.0f)
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, mValTmp, -1, 0, -1, true, true);
								}
								else
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, -mValTmp, -1, 0, -1, true, true);
								}
							}

							if (mExSkill[i].mArg2 != 0)
							{
								if (mValTmp > 0.0f)
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, mValTmp, -1, 0, -1, true, true);
								}
								else
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, -mValTmp, -1, 0, -1, true, true);
								}
							}
						}
						else
						{
							if (hitUnit == null || hitUnit.IsDeath()) continue;
							if (mExSkill[i].mArg2 != 1)
							{
								if (mValTmp > 0.0f)
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, mValTmp, -1, 0, -1, false, true);
								}
								else
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, -mValTmp, -1, 0, -1, false, true);
								}
							}

							if (mExSkill[i].mArg2 != 0)
							{
								if (mValTmp > 0.0f)
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, mValTmp, -1, 0, -1, false, true);
								}
								else
								{
									hitUnit.SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN, mExSkill[i].mArg4 * EX_SKILL_TIME_RATE, -mValTmp, -1, 0, -1, false, true);
								}
							}
						}
					}
				}

				// Skill 17 is one-shot: the entry is removed after it is applied, and i is stepped
				// back so the entry that slides into slot i is not skipped.
				mExSkill.RemoveAt(i);
				i--;
				break;
			case 31:
				// mArg7 is a use counter. Each placement decrements it, and at zero the field is
				// not placed again.
				if (mExSkill[i].mArg7 != 0)
				{
					ExSkill mExSkillTmp = mBattleManager.GetExSkillField();
					// In arena mode, a field skill already present with mTmp >= 0 blocks this
					// placement and leaves mArg7 unchanged.
					if(mArenaMode && mExSkillTmp != null && mExSkillTmp.mTmp >= 0)
					{
						break;
					}
					GameObject objectExSkill;
					mExSkill[i].mTmp = mUnitID;
					mExSkill[i].mArg7--;
					// mArg8 selects the effect object; a negative value falls back to index 21.
					if (mExSkill[i].mArg8 >= 0)
					{
						objectExSkill = mExSkillObject[mExSkill[i].mArg8];
					}
					else
					{
						objectExSkill = mExSkillObject[21];
					}
					// Registers this entry, stamped with mUnitID in mTmp, as the battle-wide field
					// skill; GetExSkillAttack and ExSkillRemoveAtDeth read it back.
					mBattleManager.SetExSkillField(mExSkill[i], objectExSkill);
				}
				break;
			}
		}
	}
	/// <summary>
	/// Reacts to damage this unit has just dealt, going through its granted skills.
	/// </summary>
	public void SetExSkillAttackDamage(int _damage, bool _autoskill, UnitBase _enemy)
	{
		int max;
		if (mGrantExSkill == null) return;
		if (IsDeath()) return;
		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			ExSkill mExSkillTmp = mGrantExSkill[i];
			int val = mBattleManager.GetRandom(0, 10000);
			switch (mExSkillTmp.mSkill)
			{
			case 6:
				float healTmp =0.0f;
				// Auto-skill damage heals mArg2 percent of _damage with no roll, capped at mArg5 *
				// mArg6.
				if(_autoskill)
				{
					healTmp = _damage * mExSkillTmp.mArg2 * 0.01f;
					if(healTmp > mExSkillTmp.mArg5 * mExSkillTmp.mArg6)
					{
						healTmp = mExSkillTmp.mArg5 * mExSkillTmp.mArg6;
					}
				}
				else
				{
					// Other damage rolls against mArg3 percent. It then heals mArg1 percent capped
					// at mArg4 * 100: with _damage 1000, mArg1 = 10 and mArg4 = 5, the heal is
					// min(100, 500) = 100.
					max = mExSkillTmp.mArg3 * 100;
					if(val > max)
						break;
					healTmp = _damage * mExSkillTmp.mArg1 * 0.01f;
					if(healTmp > mExSkillTmp.mArg4 * 100)
					{
						healTmp = mExSkillTmp.mArg4 * 100;
					}
				}

				if(healTmp <= 0.0f)
					break;

				SkillRecoveryHp((int)healTmp, true);

				// The effect plays on the damaged enemy's object at mArg8, or at
				// COLOR_DAMAGE_COUNT when mArg8 is negative. Deactivating before activating
				// restarts it even if it is still showing.
				if (mExSkillTmp.mArg8 >= 0)
				{
					_enemy.mExSkillObject[mExSkillTmp.mArg8].SetActive(false);
					_enemy.mExSkillObject[mExSkillTmp.mArg8].SetActive(true);
				}
				else
				{
					_enemy.mExSkillObject[COLOR_DAMAGE_COUNT].SetActive(false);
					_enemy.mExSkillObject[COLOR_DAMAGE_COUNT].SetActive(true);
				}
				break;
			case 27:
				// Recoil: this unit takes mArg1 percent of the dealt damage, using integer
				// division, with at least 1. For example 150 * 10 / 100 = 15, while 5 * 10 / 100 =
				// 0 becomes 1.
				int damageTmp = _damage * mGrantExSkill[i].mArg1 / 100;
				if (damageTmp <= 0)
				{
					damageTmp = 1;
				}
				SetDamage(this, damageTmp, false, false, false, false, false, false);
				SetDamageVal(damageTmp, false, 0, false, false, true, false);
				break;
			}

		}

	}
	/// <summary>
	/// Raises outgoing damage by each granted skill 20 with mArg3 = 0, compounding: 100 with two
	/// 10% entries becomes 110, then 121.
	/// </summary>
	public int ExSkillAreaDamageUp(int _damage)
	{
		int retDamage = _damage;
		ExSkill[] mExSkillTmp = GetGrantExSkill(20);
		if (mExSkillTmp != null)
		{
			for (int i = 0; i < mExSkillTmp.Length; i++)
			{
				if (mExSkillTmp[i].mArg3 == 0)
				{
					float ValTmp = retDamage;
					ValTmp = ValTmp * (mExSkillTmp[i].mArg1 * 0.01f);
					retDamage += (int)ValTmp;
				}
			}
		}
		// Only a negative result is lifted to 1; zero passes through unchanged.
		if(retDamage < 0) retDamage = 1;
		return retDamage;
	}
	/// <summary>
	/// Mirror of ExSkillAreaDamageUp for incoming damage: entries with mArg3 = 1 each subtract
	/// mArg1 percent of the running value, so 100 at 10% becomes 90.
	/// </summary>
	public int ExSkillAreaDefenseUp(int _damage)
	{
		int retDamage = _damage;
		ExSkill[] mExSkillTmp = GetGrantExSkill(20);
		if(mExSkillTmp != null)
		{
			for (int i = 0; i < mExSkillTmp.Length; i++)
			{
				if (mExSkillTmp[i].mArg3 == 1)
				{
					float ValTmp = retDamage;
					ValTmp = ValTmp * (mExSkillTmp[i].mArg1 * 0.01f);
					retDamage -= (int)ValTmp;
				}
			}
		}
		if(retDamage < 0) retDamage = 1;
		return retDamage;
	}
	/// <summary>
	/// For each own skill 20, shows its aura object and grants or withdraws the skill on same-side
	/// units according to whether they stand inside the aura's ellipse.
	/// </summary>
	public void CheckExSkillRange()
	{
		if (mExSkill == null) return;
		if (IsDeath()) return;
		for (int i = 0; i < mExSkill.Count; i++)
		{
			ExSkill mExSkillTmp = mExSkill[i];
			switch (mExSkillTmp.mSkill)
			{
			case 20:
				// mArg8 picks the aura object; a negative value uses the REVOLWING slot.
				if (mExSkillTmp.mArg8 >= 0)
				{
					mExSkillObject[mExSkillTmp.mArg8].SetActive(true);
				}
				else
				{
					mExSkillObject[(int)eEX_SKILL_OBJECT_NUMBER.eEX_SKILL_OBJECT_NUMBER_REVOLWING].SetActive(true);
				}

				// Only units on this unit's own side are scanned, using the battle manager's
				// hit-enabled lists.
				if (mPlayerFlag)
				{
					for (int j = 0; j < mBattleManager.GetPlayerHitEnableCount(); j++)
					{
						int playerTmp = mBattleManager.GetPlayerHitEnableID(j);
						if (!mBattleManager.GetPlayerUnit(playerTmp).IsDeath())
						{
							if (mExSkillTmp.mElement != -1 && mExSkillTmp.mElement != (int)mBattleManager.GetPlayerUnit(playerTmp).GetElementType())
								continue;
							// Units flagged mRescue are skipped only on the player side.
							if (mBattleManager.GetPlayerUnit(playerTmp).mRescue) continue;
							Vector2 valTmp = mBattleManager.GetPlayerUnit(playerTmp).GetNowPosition();
							// The ellipse is mArg6 by mArg7, each multiplied by
							// RANDOM_DAMAGE_RATE, centred on this unit.
							if (CheckHitData(mBattleManager.GetPlayerUnit(playerTmp), mExSkillTmp.mArg6 * RANDOM_DAMAGE_RATE, mExSkillTmp.mArg7 * RANDOM_DAMAGE_RATE))
							{
								// mArg5 is stamped with the source's element in both branches.
								// ExSkillRemoveAtDeth matches grants on mArg1, mArg2, mArg3 and
								// mArg5.
								mExSkillTmp.mArg5 = (int)GetElementType();
								mBattleManager.GetPlayerUnit(playerTmp).GrantExSkill(mExSkillTmp);
							}
							else
							{
								// A unit outside the area has the grant withdrawn, so leaving the
								// ellipse ends the effect on the next check.
								mExSkillTmp.mArg5 = (int)GetElementType();
								mBattleManager.GetPlayerUnit(playerTmp).RemoveGrantExSkill(mExSkillTmp);
							}
						}
					}
				}
				else
				{
					for (int j = 0; j < mBattleManager.GetEnemyHitEnableCount(); j++)
					{
						int enemyTmp = mBattleManager.GetEnemyHitEnableID(j);
						if (!mBattleManager.GetEnemyUnit(enemyTmp).IsDeath())
						{
							if (mExSkillTmp.mElement != -1 && mExSkillTmp.mElement != (int)mBattleManager.GetEnemyUnit(enemyTmp).GetElementType())
								continue;
							Vector2 valTmp = mBattleManager.GetEnemyUnit(enemyTmp).GetNowPosition();
							if (CheckHitData(mBattleManager.GetEnemyUnit(enemyTmp), mExSkillTmp.mArg6 * RANDOM_DAMAGE_RATE, mExSkillTmp.mArg7 * RANDOM_DAMAGE_RATE))
							{
								mExSkillTmp.mArg5 = (int)GetElementType();
								mBattleManager.GetEnemyUnit(enemyTmp).GrantExSkill(mExSkillTmp);
							}
							else
							{
								mExSkillTmp.mArg5 = (int)GetElementType();
								mBattleManager.GetEnemyUnit(enemyTmp).RemoveGrantExSkill(mExSkillTmp);
							}
						}
					}
				}
				break;
			}
		}
	}
	/// <summary>
	/// Drops granted skills that do not outlive death, then withdraws grants and the field skill
	/// this unit handed out.
	/// </summary>
	public void ExSkillRemoveAtDeth()
	{
		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			// Skills 5, 6, 11, 18, 20, 21, 27, 28, 31 and 33 stay in mGrantExSkill; every other
			// granted skill is removed.
			if (mGrantExSkill[i].mSkill != 5 &&
			mGrantExSkill[i].mSkill != 18 &&
			mGrantExSkill[i].mSkill != 11 &&
				mGrantExSkill[i].mSkill != 6 &&
				mGrantExSkill[i].mSkill != 20 &&
				mGrantExSkill[i].mSkill != 27 &&
				mGrantExSkill[i].mSkill != 28 &&
				mGrantExSkill[i].mSkill != 21 &&
				mGrantExSkill[i].mSkill != 31 &&
				mGrantExSkill[i].mSkill != 33)
			{
				// Removing skill 32 also resets the sprite shader to Sprites/Default and restarts
				// the unit animation.
				if(mGrantExSkill[i].mSkill == 32)
				{
					mSpRenderer.material.shader = Shader.Find("Sprites/Default");
					mUnitAnim.Play(true);
				}
				// Stepping i back after RemoveAt keeps the next entry from being skipped.
				mGrantExSkill.RemoveAt(i);
				i--;
			}
			else if (mGrantExSkill[i].mSkill == 20)
			{
				// Granted skill 20 goes through RemoveGrantExSkill, and i is not adjusted here.
				RemoveGrantExSkill(mGrantExSkill[i]);
			}
		}
		for (int i = 0; i < mExSkill.Count; i++)
		{
			// Withdraws own skill 5 from other units. On the player side a grant matches on skill
			// and mTmp, the stamped mUnitID. On the enemy side it matches on element, army and
			// mArg2.
			if (mExSkill[i].mSkill == 5)
			{
				if (mPlayerFlag)
				{
					for (int j = 0; j < (int)ePLAYER_BASE.MAX_PLAYER_FORMATION; j++)
					{
						UnitBase enemy = mBattleManager.GetPlayerUnit(j);
						if (enemy == null) continue;
						ExSkill retExSkill = enemy.mGrantExSkill.Find(delegate(ExSkill x) {
							return (x.mSkill == mExSkill[i].mSkill && x.mTmp == mExSkill[i].mTmp);
						});
						// Find returns null when nothing matches, and List.Remove(null) then
						// removes nothing.
						mBattleManager.GetPlayerUnit(j).mGrantExSkill.Remove(retExSkill);
					}
				}
				else
				{
					for (int j = 0; j < mBattleManager.GetEnemyCount(); j++)
					{
						ExSkill retExSkill = mBattleManager.GetEnemyUnit(j).mGrantExSkill.Find(delegate(ExSkill x) {
							return (x.mSkill == mExSkill[i].mSkill && x.mElement == mExSkill[i].mElement && x.mArmy == mExSkill[i].mArmy && x.mArg2 == mExSkill[i].mArg2);
						});
						mBattleManager.GetEnemyUnit(j).mGrantExSkill.Remove(retExSkill);
					}
				}
			}
			// Own skill 20 hides its aura object and withdraws the matching grant from each unit
			// on its side.
			if (mExSkill[i].mSkill == 20)
			{
				if (mExSkill[i].mArg8 >= 0)
				{
					mExSkillObject[mExSkill[i].mArg8].SetActive(false);
				}
				else
				{
					mExSkillObject[(int)eEX_SKILL_OBJECT_NUMBER.eEX_SKILL_OBJECT_NUMBER_REVOLWING].SetActive(false);
				}

				if (mPlayerFlag)
				{
					for (int j = 0; j < (int)ePLAYER_BASE.MAX_PLAYER_FORMATION; j++)
					{
						UnitBase enemy = mBattleManager.GetPlayerUnit(j);
						if (enemy == null) continue;
						ExSkill retExSkill = enemy.mGrantExSkill.Find(delegate(ExSkill x) {
							return (x.mSkill == mExSkill[i].mSkill && x.mArg1 == mExSkill[i].mArg1 && x.mArg2 == mExSkill[i].mArg2 && x.mArg3 == mExSkill[i].mArg3 && x.mArg5 == mExSkill[i].mArg5);
						});
						enemy.RemoveGrantExSkill(retExSkill);
					}
				}
				else
				{
					for (int j = 0; j < mBattleManager.GetEnemyCount(); j++)
					{
						ExSkill retExSkill = mBattleManager.GetEnemyUnit(j).mGrantExSkill.Find(delegate(ExSkill x) {
							return (x.mSkill == mExSkill[i].mSkill &&  x.mArg1 == mExSkill[i].mArg1 && x.mArg2 == mExSkill[i].mArg2 && x.mArg3 == mExSkill[i].mArg3 && x.mArg5 == mExSkill[i].mArg5);
						});
						mBattleManager.GetEnemyUnit(j).RemoveGrantExSkill(retExSkill);
					}
				}
			}

			// Clears the battle-wide field skill only when this unit placed it. For non-player
			// units the id compared is mUnitID minus ANIM_EVENT_Y_CHECK.
			if(mExSkill[i].mSkill == 31)
			{
				ExSkill exSkillTmp = mBattleManager.GetExSkillField();
				int unitIDTmp = mUnitID;
				if(!mPlayerFlag)
				{
					unitIDTmp -= ANIM_EVENT_Y_CHECK;
				}
				if (exSkillTmp != null && exSkillTmp.mTmp == unitIDTmp)
				{
					mBattleManager.SetExSkillField(null, null);
				}
			}
		}
	}
	/// <summary>
	/// Tests whether _unit's current position lies inside an ellipse centred on this unit's local
	/// position, _x wide and _y tall.
	/// </summary>
	public bool CheckHitData(UnitBase _unit, int _x, int _y)
	{
		Vector2 myPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		// The widths are halved into radii, so _x = 200 gives an x radius of 100.
		float radiousX = _x * 0.5f;
		float radiousY = _y * 0.5f;
		float offsetY = 0.0f;
		Vector2 radiousVec = new Vector2(radiousX, radiousY);

		myPos.y += offsetY;

		bool hitTmp = false;
		Vector2 hitPos = _unit.GetNowPosition();
		hitTmp = CollisionUtil.EllipsPointHit(hitPos, myPos, radiousVec, 0.0f);

		return hitTmp;
	}
	/// <summary>
	/// Returns a reduction factor when _unit's element equals the element stamped into a granted
	/// skill 10 by SetExSkillAttack, and 0 otherwise.
	/// </summary>
	public float GetExSkillDecline(UnitBase _unit)
	{
		ExSkill[] mExSkillTmp = GetGrantExSkill(10);
		if (mExSkillTmp == null) return 0.0f;
		if (mExSkillTmp.Length == 1)
		{
			if ((int)_unit.GetElementType() == mExSkillTmp[0].mTmp)
			{
				return mExSkillTmp[0].mArg2 * COLOR_A_MIN;
			}
			else
			{
				return 0.0f;
			}
		}
		int maxTmp = 0;
		// With several entries, the last matching one decides; an mArg2 of 0 yields 0.
		for (int i = 0; i < mExSkillTmp.Length; i++)
		{
			if ((int)_unit.GetElementType() == mExSkillTmp[i].mTmp)
			{
				maxTmp = mExSkillTmp[i].mArg2;
			}
		}
		if (maxTmp == 0) return 0.0f;
		return maxTmp * COLOR_A_MIN;
	}
	/// <summary>
	/// True while the first granted skill 7 has mArg3 or mArg4, scaled by EX_SKILL_TIME_RATE, above
	/// its mTime.
	/// </summary>
	public bool CheckCharm()
	{
		ExSkill[] mExSkillTmp = GetGrantExSkill(7);
		if (mExSkillTmp == null || mExSkillTmp.Length == 0) return false;

		// Just after RecoverExSkill sets mTime to the larger of the two scaled values, neither
		// comparison holds, so this returns false until mTime is lower than one of them.
		if (mExSkillTmp[0].mArg3 * EX_SKILL_TIME_RATE > mExSkillTmp[0].mTime || mExSkillTmp[0].mArg4 * EX_SKILL_TIME_RATE > mExSkillTmp[0].mTime)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same test for skill 32 with mArg2. RecoverExSkill sets mTime to exactly that value, so the
	/// result is false until mTime is below it.
	/// </summary>
	public bool CheckMineralization()
	{
		ExSkill[] mExSkillTmp = GetGrantExSkill(32);
		if (mExSkillTmp == null || mExSkillTmp.Length == 0) return false;

		if (mExSkillTmp[0].mArg2 * EX_SKILL_TIME_RATE > mExSkillTmp[0].mTime)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Scales this unit's outgoing damage by its granted skill 18 entries with mArg4 = 0. Each must
	/// match the current target's army (mArg5) and this unit's element (mArg6); -1 matches
	/// anything.
	/// </summary>
	public int GetExSkillDamageRate(int _damage)
	{
		int retAttack = _damage;
		int mArmyType = -1;
		int mElementType = -1;
		// There is no adjustment when the unit targets by choice type or has no target id.
		if (mTargetType != eCHOICE_TYPE.eNONE)
		{
			return retAttack;
		}
		if (mTargetUnitID == -1)
		{
			return retAttack;
		}
		UnitBase mEnemyTmp = null;
		if (mPlayerFlag)
		{
			// The target is looked up on the opposite side from mPlayerFlag.
			mEnemyTmp = mBattleManager.GetEnemyUnit(mTargetUnitID);
		}
		else
		{
			mEnemyTmp = mBattleManager.GetPlayerUnit(mTargetUnitID);
		}
		mArmyType = (int)mEnemyTmp.GetArmyType();
		mElementType = (int)GetElementType();

		if (mArmyType == -1)
		{
			return retAttack;
		}

		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			int mSkill = mGrantExSkill[i].mSkill;
			switch (mSkill)
			{
				case 18:
					if (mGrantExSkill[i].mArg4 != 0) continue;
					if (mArmyType != mGrantExSkill[i].mArg5 && mGrantExSkill[i].mArg5 != -1)
						continue;
					if (mElementType != mGrantExSkill[i].mArg6 && mGrantExSkill[i].mArg6 != -1)
						continue;
					// mArg3 = 0 raises and mArg3 = 1 lowers by mArg2 * COLOR_A_MIN of the running
					// value: at 0.2, 1000 becomes 1200. Other mArg3 values leave it unchanged.
					if (mGrantExSkill[i].mArg3 == 0)
					{
						retAttack += (int)(retAttack * (mGrantExSkill[i].mArg2 * COLOR_A_MIN));
					}
					if (mGrantExSkill[i].mArg3 == 1)
					{
						retAttack -= (int)(retAttack * (mGrantExSkill[i].mArg2 * COLOR_A_MIN));
					}
					break;
			}
		}

		// The result never drops below 1.
		if (retAttack <= 0) retAttack = 1;
		return retAttack;
	}
	/// <summary>
	/// Scales damage by skills the target holds. Skill 18 with mArg4 = 1 is filtered on this unit's
	/// army and element, and skill 19 reduces damage from units of element mArg3.
	/// </summary>
	public int GetEnemyExSkillDamageRate(int _damage, ref bool _flag)
	{
		int retAttack = _damage;
		int mArmyType = -1;
		int mElementType = -1;
		ExSkill[] enemyExSkill = null;
		if (mTargetType != eCHOICE_TYPE.eNONE)
		{
			return retAttack;
		}
		if (mTargetUnitID == -1)
		{
			return retAttack;
		}
		UnitBase mEnemyTmp = null;
		if (mPlayerFlag)
		{
			mEnemyTmp = mBattleManager.GetEnemyUnit(mTargetUnitID);
		}
		else
		{
			mEnemyTmp = mBattleManager.GetPlayerUnit(mTargetUnitID);
		}
		enemyExSkill = mEnemyTmp.GetGrantExSkill();

		if (enemyExSkill == null)
		{
			return retAttack;
		}


		for (int i = 0; i < enemyExSkill.Length; i++)
		{
			int mSkill = enemyExSkill[i].mSkill;
			switch (mSkill)
			{
				case 18:
					mArmyType = (int)GetArmyType();
					mElementType = (int)GetElementType();
					if (enemyExSkill[i].mArg4 != 1) break;
					if (mArmyType != enemyExSkill[i].mArg5 && enemyExSkill[i].mArg5 != -1)
						break;
					if (mElementType != enemyExSkill[i].mArg6 && enemyExSkill[i].mArg6 != -1)
						break;
					if (enemyExSkill[i].mArg3 == 0)
					{
						retAttack += (int)(retAttack * (enemyExSkill[i].mArg2 * COLOR_A_MIN));
					}
					if (enemyExSkill[i].mArg3 == 1)
					{
						retAttack -= (int)(retAttack * (enemyExSkill[i].mArg2 * COLOR_A_MIN));
					}
					break;
				case 19:
					mElementType = (int)GetElementType();
					if (mElementType != enemyExSkill[i].mArg3) break;
					// _flag is only ever set to true here, so the caller must initialise it.
					_flag = true;
					retAttack -= (int)(retAttack * (enemyExSkill[i].mArg2 * COLOR_A_MIN));
					break;

			}
		}

		if (retAttack <= 0) retAttack = 1;
		return retAttack;

	}
	/// <summary>
	/// Boosts damage by this unit's own skill 22. One entry applies its mArg1 directly.
	/// </summary>
	public int GetExSkillRushUp(int _damage)
	{
		ExSkill[] enemyExSkill = null;
		enemyExSkill = GetExSkill(22);
		if (enemyExSkill == null)
		{
			return _damage;
		}
		if (enemyExSkill.Length == 1)
		{
			return _damage += (int)(_damage * enemyExSkill[0].mArg1 * COLOR_A_MIN);
		}
		int retVal = 0;
		// With several entries only the largest positive mArg1 counts; if none is positive, damage
		// is returned unchanged.
		for (int i = 0; i < enemyExSkill.Length; i++)
		{
			if (retVal < enemyExSkill[i].mArg1)
			{
				retVal = enemyExSkill[i].mArg1;
			}
		}
		if (retVal == 0) return _damage;
		return _damage += (int)(_damage * retVal * COLOR_A_MIN);
	}
	/// <summary>
	/// Consumes one charge of granted skill 28 and reports true. It returns false without consuming
	/// when the skill is absent or flag 6 is set.
	/// </summary>
	public bool CheckExSkillLimitBarrier()
	{
		if (CheckGrantExSkill(28))
		{
			if (mAdditionalTypeFlag[6]) return false;
			ExSkill[] mExSkillTmp = GetGrantExSkill(28);
			// mArg1 counts the charges left. When it reaches zero the grant and its shield icon
			// are removed, and that last call still returns true.
			mExSkillTmp[0].mArg1--;
			if (mExSkillTmp[0].mArg1 <= 0)
			{
				RemoveGrantExSkill(mExSkillTmp[0]);
				RemoveIcon(mExSkillObject[(int)eEX_SKILL_OBJECT_NUMBER.eEX_SKILL_OBJECT_NUMBER_SHIELD], 1);
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// One-time revival from granted skill 33: plays its effect, then sets HP to a share of max HP
	/// and removes the grant.
	/// </summary>
	public void ExSkillRevival()
	{
		ExSkill[] mExSkillTmp = GetGrantExSkill(33);
		if(mExSkillTmp == null)
		{
			return;
		}
		if (mExSkillTmp[0].mArg8 == -1)
		{
			mExSkillObject[0].SetActive(false);
			mExSkillObject[0].SetActive(true);
		}
		else
		{
			mExSkillObject[mExSkillTmp[0].mArg8].SetActive(false);
			mExSkillObject[mExSkillTmp[0].mArg8].SetActive(true);
		}
		// HP is replaced rather than added to, and capped at max HP. If mArg1 * COLOR_A_MIN comes
		// to 0.5 and max HP is 800, HP becomes 400.
		mArmyParamData.paramHp = (int)(GetMaxHp() * (mExSkillTmp[0].mArg1 * COLOR_A_MIN));
		if (mArmyParamData.paramHp > GetMaxHp())
		{
			mArmyParamData.paramHp = GetMaxHp();
		}

		RemoveGrantExSkill(mExSkillTmp[0]);
	}
	/// <summary>
	/// Returns mArg1 of the first own skill 34, or -1 when the unit has none.
	/// </summary>
	public int ExSkillArmyTarget()
	{
		ExSkill[] mExSkillTmp = GetExSkill(34);
		if (mExSkillTmp == null) return -1;
		return mExSkillTmp[0].mArg1;
	}
	/// <summary>
	/// For each own skill 35 whose mArg2 equals the target's army, applies the additional type
	/// mArg3 on an mArg1-percent roll.
	/// </summary>
	public void ExSkillArmyDebuff(UnitBase _target)
	{
		ExSkill[] mExSkillTmp = GetExSkill(35);
		if (mExSkillTmp == null) return;
		if (_target.GetTargetType() != eCHOICE_TYPE.eNONE) return;
		if (_target.mRaidFlag) return;
		for (int i = 0; i < mExSkillTmp.Length; i++)
		{
			// A roll is drawn for every entry, including entries whose army does not match.
			int randomVal = mBattleManager.GetRandom(0, 10000);
			int debuffAttack = mExSkillTmp[i].mArg1 * 100;
			if ((int)_target.GetArmyType() == mExSkillTmp[i].mArg2)
			{
				if(randomVal > debuffAttack)
					continue;
				// Unlike the other timed effects here, the duration mArg5 is passed without
				// EX_SKILL_TIME_RATE, and the value is mArg4 * COLOR_A_MIN.
				_target.SetAdditionalParam((eADDITIONAL_SKILL_TYPE)mExSkillTmp[i].mArg3, mExSkillTmp[i].mArg5, mExSkillTmp[i].mArg4 * COLOR_A_MIN, -1, 0, -1, false, true);
			}
		}

	}

	/// <summary>
	/// Resets granted timers to their full scaled durations. Skill 5 and unlisted skills are left
	/// as they are.
	/// </summary>
	public void RecoverExSkill()
	{
		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			switch (mGrantExSkill[i].mSkill)
			{
			case 5:
				break;
			case 9:
				mGrantExSkill[i].mTime = mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE;
				break;
			case 7:
				// Charm uses the longer of its two durations, mArg3 or mArg4.
				mGrantExSkill[i].mTime = (mGrantExSkill[i].mArg3 > mGrantExSkill[i].mArg4 ? mGrantExSkill[i].mArg3 : mGrantExSkill[i].mArg4) * EX_SKILL_TIME_RATE;
				break;
			case 10:
				mGrantExSkill[i].mTime = mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE;
				break;
			case 8:
				mGrantExSkill[i].mTime = mGrantExSkill[i].mArg4 * EX_SKILL_TIME_RATE;
				break;
			case 16:
				mGrantExSkill[i].mTime = mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE;
				break;
			case 32:
				mGrantExSkill[i].mTime = mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE;
				break;
			}
		}
	}

	/// <summary>
	/// リーダースキルの対象判定
	/// </summary>
	protected bool CheckLeaderSkillTarget(int target , sArmyParam param)
	{
		// Target values without a case fall through to true, the same as ALL_TROOPS.
		switch (target)
		{
			case (int)eLEADER_ARMY_TYYPE.ALL_TROOPS:
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_INFAN:
				if (param.paramArmyType != eARMY_TYPE.eINFANTRY) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_LANCER:
				if (param.paramArmyType != eARMY_TYPE.eLANCER) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_ARCHER:
				if (param.paramArmyType != eARMY_TYPE.eARCHER) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_KNIGHT:
				if (param.paramArmyType != eARMY_TYPE.eKNIGHT) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_WIZARD:
				if (param.paramArmyType != eARMY_TYPE.eWIZARD) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_BERSERKER:
				if (param.paramArmyType != eARMY_TYPE.eBERSERKER) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_AERIAL:
				if (param.paramArmyType != eARMY_TYPE.eAERIAL) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_EVOLVE:
				if (param.paramArmyType != eARMY_TYPE.eEVOLVE) return false;
				break;
			// ALL_COLOR accepts only units of element eLEAVES.
			case (int)eLEADER_ARMY_TYYPE.ALL_COLOR:
				if (param.paramElementType != eELEMENT_TYPE.eLEAVES) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_BLUE:
				if (param.paramElementType != eELEMENT_TYPE.eBLUE) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_GREEN:
				if (param.paramElementType != eELEMENT_TYPE.eGREEN) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_YELLOW:
				if (param.paramElementType != eELEMENT_TYPE.eYELLOW) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ALL_PURPLE:
				if (param.paramElementType != eELEMENT_TYPE.ePURPLE) return false;
				break;
			// Each combined group fixes one element. The required army type is the offset of
			// target from the group's first member, so the first case needs eARMY_TYPE value 0 and
			// the second value 1.
			case (int)eLEADER_ARMY_TYYPE.INFAN_COLOR:
			case (int)eLEADER_ARMY_TYYPE.INFAN_BLUE:
			case (int)eLEADER_ARMY_TYYPE.INFAN_GREEN:
			case (int)eLEADER_ARMY_TYYPE.INFAN_YELLOW:
			case (int)eLEADER_ARMY_TYYPE.INFAN_PURPLE:
			case (int)eLEADER_ARMY_TYYPE.INFAN_ALL:
				if (param.paramElementType != eELEMENT_TYPE.eLEAVES) return false;
				if (param.paramArmyType != (eARMY_TYPE)(target - (int)eLEADER_ARMY_TYYPE.INFAN_COLOR)) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.LANCER_COLOR:
			case (int)eLEADER_ARMY_TYYPE.LANCER_BLUE:
			case (int)eLEADER_ARMY_TYYPE.LANCER_GREEN:
			case (int)eLEADER_ARMY_TYYPE.LANCER_YELLOW:
			case (int)eLEADER_ARMY_TYYPE.LANCER_PURPLE:
			case (int)eLEADER_ARMY_TYYPE.LANCER_ALL:
				if (param.paramElementType != eELEMENT_TYPE.eBLUE) return false;
				if (param.paramArmyType != (eARMY_TYPE)(target - (int)eLEADER_ARMY_TYYPE.LANCER_COLOR)) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.ARCHER_COLOR:
			case (int)eLEADER_ARMY_TYYPE.ARCHER_BLUE:
			case (int)eLEADER_ARMY_TYYPE.ARCHER_GREEN:
			case (int)eLEADER_ARMY_TYYPE.ARCHER_YELLOW:
			case (int)eLEADER_ARMY_TYYPE.ARCHER_PURPLE:
			case (int)eLEADER_ARMY_TYYPE.ARCHER_ALL:
				if (param.paramElementType != eELEMENT_TYPE.eGREEN) return false;
				if (param.paramArmyType != (eARMY_TYPE)(target - (int)eLEADER_ARMY_TYYPE.ARCHER_COLOR)) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.KNIGHT_COLOR:
			case (int)eLEADER_ARMY_TYYPE.KNIGHT_BLUE:
			case (int)eLEADER_ARMY_TYYPE.KNIGHT_GREEN:
			case (int)eLEADER_ARMY_TYYPE.KNIGHT_YELLOW:
			case (int)eLEADER_ARMY_TYYPE.KNIGHT_PURPLE:
			case (int)eLEADER_ARMY_TYYPE.KNIGHT_ALL:
				if (param.paramElementType != eELEMENT_TYPE.eYELLOW) return false;
				if (param.paramArmyType != (eARMY_TYPE)(target - (int)eLEADER_ARMY_TYYPE.KNIGHT_COLOR)) return false;
				break;
			case (int)eLEADER_ARMY_TYYPE.WIZARD_COLOR:
			case (int)eLEADER_ARMY_TYYPE.WIZARD_BLUE:
			case (int)eLEADER_ARMY_TYYPE.WIZARD_GREEN:
			case (int)eLEADER_ARMY_TYYPE.WIZARD_YELLOW:
			case (int)eLEADER_ARMY_TYYPE.WIZARD_PURPLE:
			case (int)eLEADER_ARMY_TYYPE.WIZARD_ALL:
				if (param.paramElementType != eELEMENT_TYPE.ePURPLE) return false;
				if (param.paramArmyType != (eARMY_TYPE)(target - (int)eLEADER_ARMY_TYYPE.WIZARD_COLOR)) return false;
				break;
		}
		return true;
	}
	/// <summary>
	/// Raises attack by granted skill 21 entries and by the battle-wide field skill.
	/// </summary>
	public int GetExSkillAttack(int _attack)
	{
		int retValue = _attack;
		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			// Element and army filters compare the entry against this unit itself; -1 matches
			// anything.
			if (mGrantExSkill[i].mElement != -1 && mGrantExSkill[i].mElement != (int)GetElementType()) continue;
			if (mGrantExSkill[i].mArmy != -1 && mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;
			int mSkill = mGrantExSkill[i].mSkill;
			switch (mSkill)
			{
				case 21:
					// Skill 21 applies only while GetHp() is zero or below.
					if (GetHp() <= 0)
					{
						retValue += (int)(retValue * (mGrantExSkill[i].mArg2 * COLOR_A_MIN));
					}
					break;
			}
		}
		// The field skill has two slots, (mArg1, mArg2, mArg3) and (mArg4, mArg5, mArg6). A slot
		// boosts attack when its element matches this unit and its mode is 0 or 2, and the two
		// slots compound.
		ExSkill mExSkillField = mBattleManager.GetExSkillField();
		if(mExSkillField != null)
		{
			if (mExSkillField.mArg3 == (int)GetElementType())
			{
				if (mExSkillField.mArg2 == 0 || mExSkillField.mArg2 == 2)
				{
					retValue += (int)(retValue * (mExSkillField.mArg1 * COLOR_A_MIN));
				}
			}
			if (mExSkillField.mArg6 == (int)GetElementType())
			{
				if (mExSkillField.mArg5 == 0 || mExSkillField.mArg5 == 2)
				{
					retValue += (int)(retValue * (mExSkillField.mArg4 * COLOR_A_MIN));
				}
			}
		}
		return retValue;
	}
}

/*
 * Builds the battle parameters for one player unit from its quest card. It zeroes the shared
 * mCalc* and leader-skill accumulators, then runs clan equipment, the own leader's skills, the
 * support leader's skills and, in GvG, arena or tower, the enemy leader's skills. Their totals are
 * folded into the card's last_* stats, avoid values and speeds, and raid or matchless boosts then
 * multiply the result. The card entry in QuestCardList is changed in place, so calling this twice
 * for the same card adds the bonuses twice. Finally the card is copied into
 * mPlayerArmyParam[nDataIndex], ex-skill objects are registered, and the shared mUseUnit* flags
 * are raised for skills the unit carries.
 */
using System;
using UnityEngine;

public partial class BattleRoot : MonoBehaviour
{
	private void SetPlayerData(int nIndex, int nDataIndex)
	{
		// nIndex selects the card in QuestCardList and nDataIndex selects the slot in
		// mPlayerArmyParam and the killer arrays; the two can differ, and the slot remembers which
		// card it came from.
		mPlayerArmyParam[nDataIndex].paramPosIndex = nIndex;
		// These accumulators are instance fields that are read after the adjust calls below, so
		// they are zeroed for every unit to keep one unit's bonuses from leaking into the next.
		mCalcHp = 0;
		mCalcAtk = 0;
		mCalcDef = 0;
		mCalcAttackSpeed = 0f;
		mCalcMoveSpeed = 0f;
		mCalcCritical = 0;
		mCalcSkillCost = 0f;
		mCalcAvoid = 0;
		mLeaderSkillSp = 0;
		mLeaderSkillSpValue = 0;
		mLeaderSkillSpTarget = 0;
		// Clan equipment is applied only when battle clan equipment data exists, and only the id2
		// to id4 values are passed.
		if (dataContainer.ClanEquipBattle != null)
		{
			adjustClanEquip(dataContainer.QuestCardList[nIndex], dataContainer.ClanEquipBattle.equip_id2_val, dataContainer.ClanEquipBattle.equip_id3_val, dataContainer.ClanEquipBattle.equip_id4_val);
		}
		// The three leader skill slots come from the card at index 0; the flag is true only when
		// the unit being built is that leader card itself.
		adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestCardList[0].type1, dataContainer.QuestCardList[0].target1, dataContainer.QuestCardList[0].value1, nIndex == 0, dataContainer.QuestCardList[0].e_target1);
		adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestCardList[0].type2, dataContainer.QuestCardList[0].target2, dataContainer.QuestCardList[0].value2, nIndex == 0, dataContainer.QuestCardList[0].e_target2);
		adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestCardList[0].type3, dataContainer.QuestCardList[0].target3, dataContainer.QuestCardList[0].value3, nIndex == 0, dataContainer.QuestCardList[0].e_target3);
		// The support leader's skills are applied only outside arena and tower modes, and only
		// when the support user is a friend or a guild member; its card sits at mFriendCardIndex.
		if (!mArenaModeFlag && !mTowerModeFlag && (dataContainer.SupportUser.is_friend != 0 || dataContainer.SupportUser.is_guild != 0))
		{
			adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type1, dataContainer.QuestCardList[mFriendCardIndex].target1, dataContainer.QuestCardList[mFriendCardIndex].value1, nIndex == mFriendCardIndex, dataContainer.QuestCardList[mFriendCardIndex].e_target1);
			adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type2, dataContainer.QuestCardList[mFriendCardIndex].target2, dataContainer.QuestCardList[mFriendCardIndex].value2, nIndex == mFriendCardIndex, dataContainer.QuestCardList[mFriendCardIndex].e_target2);
			adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type3, dataContainer.QuestCardList[mFriendCardIndex].target3, dataContainer.QuestCardList[mFriendCardIndex].value3, nIndex == mFriendCardIndex, dataContainer.QuestCardList[mFriendCardIndex].e_target3);
		}
		if (mGvGModeFlag || mArenaModeFlag || mTowerModeFlag)
		{
			// In GvG, arena and tower the enemy leader (QuestEnemyList[0]) also affects this unit;
			// its total is gathered separately in mGvGCalcPlayerAtk, zeroed first, and only ever
			// changes last_atk.
			mGvGCalcPlayerAtk = 0;
			adjustGvGPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestEnemyList[0].type1, dataContainer.QuestEnemyList[0].value1);
			adjustGvGPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestEnemyList[0].type2, dataContainer.QuestEnemyList[0].value2);
			adjustGvGPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex], dataContainer.QuestEnemyList[0].type3, dataContainer.QuestEnemyList[0].value3);
			dataContainer.QuestCardList[nIndex].last_atk += mGvGCalcPlayerAtk;
		}
		// Flat bonuses are added before any boost multiplier, so a later boost also scales them.
		dataContainer.QuestCardList[nIndex].last_hp += mCalcHp;
		dataContainer.QuestCardList[nIndex].last_atk += mCalcAtk;
		dataContainer.QuestCardList[nIndex].last_def += mCalcDef;
		// Only avoid values of zero or more receive the bonus; a negative value stays as it is, so
		// -1 with mCalcAvoid 5 stays -1 while 10 becomes 15.
		if (dataContainer.QuestCardList[nIndex].agiElementRed >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiElementRed += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiElementBlue >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiElementBlue += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiElementGreen >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiElementGreen += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiElementYellow >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiElementYellow += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiElementPurple >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiElementPurple += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyFencer >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyFencer += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyLancer >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyLancer += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyArcher >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyArcher += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyTrooper >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyTrooper += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyWizard >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyWizard += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyBerserker >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyBerserker += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyAerial >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyAerial += mCalcAvoid;
		}
		if (dataContainer.QuestCardList[nIndex].agiArmyEvolve >= 0)
		{
			dataContainer.QuestCardList[nIndex].agiArmyEvolve += mCalcAvoid;
		}
		// Raid boost: every RaidBoostCard entry with this card's user_card_id multiplies hp, atk
		// and def, truncating to int. Example: atk 1000 plus a 200 leader bonus is 1200, and
		// boost_atk 1.5 gives 1800. There is no break, so a second matching entry multiplies again
		// and overwrites the killer rate.
		if (mSubjugationFlag)
		{
			for (int i = 0; i < dataContainer.RaidBoostCard.Length; i++)
			{
				if (dataContainer.QuestCardList[nIndex].user_card_id == dataContainer.RaidBoostCard[i].user_card_id)
				{
					dataContainer.QuestCardList[nIndex].last_hp = (int)(dataContainer.QuestCardList[nIndex].last_hp * dataContainer.RaidBoostCard[i].boost_hp);
					dataContainer.QuestCardList[nIndex].last_atk = (int)(dataContainer.QuestCardList[nIndex].last_atk * dataContainer.RaidBoostCard[i].boost_atk);
					dataContainer.QuestCardList[nIndex].last_def = (int)(dataContainer.QuestCardList[nIndex].last_def * dataContainer.RaidBoostCard[i].boost_def);
					// A killer boost above 1.1 marks the slot as a killer unit; the flag is only
					// set here, never cleared.
					mKillerAtkRate[nDataIndex] = dataContainer.RaidBoostCard[i].killer_boost;
					if (mKillerAtkRate[nDataIndex] > 1.1f)
					{
						mKillerUnitFlag[nDataIndex] = true;
					}
				}
			}
		}
		else if (mMatchlessModeFlag)
		{
			// Matchless mode uses MusouBoostCard the same way and is skipped whenever subjugation
			// mode is on.
			for (int j = 0; j < dataContainer.MusouBoostCard.Length; j++)
			{
				if (dataContainer.QuestCardList[nIndex].user_card_id == dataContainer.MusouBoostCard[j].user_card_id)
				{
					dataContainer.QuestCardList[nIndex].last_hp = (int)(dataContainer.QuestCardList[nIndex].last_hp * dataContainer.MusouBoostCard[j].boost_hp);
					dataContainer.QuestCardList[nIndex].last_atk = (int)(dataContainer.QuestCardList[nIndex].last_atk * dataContainer.MusouBoostCard[j].boost_atk);
					dataContainer.QuestCardList[nIndex].last_def = (int)(dataContainer.QuestCardList[nIndex].last_def * dataContainer.MusouBoostCard[j].boost_def);
					mKillerAtkRate[nDataIndex] = dataContainer.MusouBoostCard[j].killer_boost;
					if (mKillerAtkRate[nDataIndex] > 1.1f)
					{
						mKillerUnitFlag[nDataIndex] = true;
					}
				}
			}
		}
		// The summed attack speed bonus is a fraction, and adding 1 turns it into a divisor: a 0.2
		// bonus makes attackSpeed 1.2 into 1.2 / 1.2 = 1.0, and no bonus leaves it divided by 1.
		mCalcAttackSpeed += 1f;
		dataContainer.QuestCardList[nIndex].attackSpeed /= mCalcAttackSpeed;
		dataContainer.QuestCardList[nIndex].moveSpeed += mCalcMoveSpeed;
		dataContainer.QuestCardList[nIndex].critical += mCalcCritical;
		// Debug output of the final stats after leader skills and boosts.
		Debug.Log("==========LastParamLeaderSkill========");
		Debug.Log("name = " + dataContainer.QuestCardList[nIndex].card_name);
		Debug.Log("lastHp = " + dataContainer.QuestCardList[nIndex].last_hp);
		Debug.Log("lastAtk = " + dataContainer.QuestCardList[nIndex].last_atk);
		Debug.Log("lastDef = " + dataContainer.QuestCardList[nIndex].last_def);
		Debug.Log("lastAtkSpeed = " + dataContainer.QuestCardList[nIndex].attackSpeed);
		Debug.Log("lastMoveSpeed = " + dataContainer.QuestCardList[nIndex].moveSpeed);
		Debug.Log("=============================");
		// The card number serves as both the parameter ID and the image ID.
		mPlayerArmyParam[nDataIndex].paramID = dataContainer.QuestCardList[nIndex].cardno;
		mPlayerArmyParam[nDataIndex].paramArmyType = (eARMY_TYPE)dataContainer.QuestCardList[nIndex].army_type;
		mPlayerArmyParam[nDataIndex].paramElementType = (eELEMENT_TYPE)dataContainer.QuestCardList[nIndex].elementType;
		// Attack type starts as short and is revised further down from the bullet ID and damage
		// type.
		mPlayerArmyParam[nDataIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
		mPlayerArmyParam[nDataIndex].paramDamageType = (eDAMAGE_TYPE)dataContainer.QuestCardList[nIndex].damageType;
		mPlayerArmyParam[nDataIndex].paramRarityType = (eRARITY_TYPE)dataContainer.QuestCardList[nIndex].rarity;
		mPlayerArmyParam[nDataIndex].paramKind = 0;
		mPlayerArmyParam[nDataIndex].paramImageID = dataContainer.QuestCardList[nIndex].cardno;
		mPlayerArmyParam[nDataIndex].bundleID = dataContainer.QuestCardList[nIndex].bundle_id;
		mPlayerArmyParam[nDataIndex].upgradeLevel = dataContainer.QuestCardList[nIndex].upgrade_level;
		// The slot takes the boosted last_* values, not the card's base stats.
		mPlayerArmyParam[nDataIndex].paramHp = dataContainer.QuestCardList[nIndex].last_hp;
		mPlayerArmyParam[nDataIndex].paramAttack = dataContainer.QuestCardList[nIndex].last_atk;
		mPlayerArmyParam[nDataIndex].paramDefense = dataContainer.QuestCardList[nIndex].last_def;
		mPlayerArmyParam[nDataIndex].paramCritical = dataContainer.QuestCardList[nIndex].critical;
		mPlayerArmyParam[nDataIndex].paramBulletID = dataContainer.QuestCardList[nIndex].bulletID;
		mPlayerArmyParam[nDataIndex].paramAtkSe = -1;
		mPlayerArmyParam[nDataIndex].paramAtkEndSe = -1;
		mPlayerArmyParam[nDataIndex].paramSex = dataContainer.QuestCardList[nIndex].sex;
		mPlayerArmyParam[nDataIndex].auto_skills = dataContainer.QuestCardList[nIndex].auto_skills;
		mPlayerArmyParam[nDataIndex].auto_skills_army = dataContainer.QuestCardList[nIndex].auto_skills_army;
		mPlayerArmyParam[nDataIndex].auto_skills_effect = dataContainer.QuestCardList[nIndex].auto_skills_effect;
		mPlayerArmyParam[nDataIndex].auto_skills_element = dataContainer.QuestCardList[nIndex].auto_skills_element;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param1 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param1;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param2 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param2;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param3 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param3;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param4 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param4;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param5 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param5;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param6 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param6;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param7 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param7;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param8 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param8;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param9 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param9;
		mPlayerArmyParam[nDataIndex].auto_skills_effect_param10 = dataContainer.QuestCardList[nIndex].auto_skills_effect_param10;
		// One ExSkillObjectParam is added per auto skill effect, built from param8 and param9 at
		// the same index, so those two arrays must be at least as long as auto_skills_effect.
		if (dataContainer.QuestCardList[nIndex].auto_skills_effect != null)
		{
			for (int k = 0; k < dataContainer.QuestCardList[nIndex].auto_skills_effect.Length; k++)
			{
				mExSkillObjectData.Add(new ExSkillObjectParam(dataContainer.QuestCardList[nIndex].auto_skills_effect_param8[k], dataContainer.QuestCardList[nIndex].auto_skills_effect_param9[k], nDataIndex, true));
			}
		}
		// The loop runs over param1's length and reads auto_skills and param3 at each index. Only
		// entries whose skill value is 35 count, and param3 names the additional skill type. The
		// matching mUseUnit flag is set to true and is never cleared here, so the flags gather
		// over all units built.
		if (mPlayerArmyParam[nDataIndex].auto_skills_effect_param1 != null)
		{
			for (int l = 0; l < mPlayerArmyParam[nDataIndex].auto_skills_effect_param1.Length; l++)
			{
				if (mPlayerArmyParam[nDataIndex].auto_skills[l] != 35)
				{
					continue;
				}
				switch ((eADDITIONAL_SKILL_TYPE)mPlayerArmyParam[nDataIndex].auto_skills_effect_param3[l])
				{
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
					mUseUnitCover = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
					mUseUnitDefUp = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
					mUseUnitDefDown = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
					mUseUnitBarrier = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
					mUseUnitSlow = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
					mUseUnitDark = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
					mUseUnitAtkUp = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
					mUseUnitAtkDown = true;
					break;
				case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
					mUseUnitAtkSlow = true;
					break;
				}
			}
		}
		// A bullet ID of -1 derives the element attack ID as army type × 5 + element; army type 2
		// and element 3 give 13.
		if (mPlayerArmyParam[nDataIndex].paramBulletID == -1)
		{
			mPlayerArmyParam[nDataIndex].paramElementAtkID = (int)mPlayerArmyParam[nDataIndex].paramArmyType * 5 + (int)mPlayerArmyParam[nDataIndex].paramElementType;
		}
		else if (mPlayerArmyParam[nDataIndex].paramBulletID >= 0)
		{
			// With a bullet, the card's start effect ID is used unless it is -1, which falls back
			// to the same army × 5 + element formula.
			if (dataContainer.QuestCardList[nIndex].blStartEffectID == -1)
			{
				mPlayerArmyParam[nDataIndex].paramElementAtkID = (int)mPlayerArmyParam[nDataIndex].paramArmyType * 5 + (int)mPlayerArmyParam[nDataIndex].paramElementType;
			}
			else
			{
				mPlayerArmyParam[nDataIndex].paramElementAtkID = dataContainer.QuestCardList[nIndex].blStartEffectID;
			}
		}
		else
		{
			// Bullet IDs below -1 use their absolute value, so -7 gives 7.
			mPlayerArmyParam[nDataIndex].paramElementAtkID = Math.Abs(mPlayerArmyParam[nDataIndex].paramBulletID);
		}
		mPlayerArmyParam[nDataIndex].paramSummonCost = dataContainer.QuestCardList[nIndex].cost;
		// Element and army affinities are stored as percentages and scaled to factors, so 150
		// becomes 1.5.
		mPlayerArmyParam[nDataIndex].paramElementRed = dataContainer.QuestCardList[nIndex].elementRed * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementBlue = dataContainer.QuestCardList[nIndex].elementBlue * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementGreen = dataContainer.QuestCardList[nIndex].elementGreen * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementYellow = dataContainer.QuestCardList[nIndex].elementYellow * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementPurple = dataContainer.QuestCardList[nIndex].elementPurple * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmySoldier = dataContainer.QuestCardList[nIndex].armySoldier * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyLancer = dataContainer.QuestCardList[nIndex].armyLancer * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyArcher = dataContainer.QuestCardList[nIndex].armyArcher * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyKnight = dataContainer.QuestCardList[nIndex].armyKnight * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyWizard = dataContainer.QuestCardList[nIndex].armyWizard * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyBerserker = dataContainer.QuestCardList[nIndex].armyBerserker * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyAerial = dataContainer.QuestCardList[nIndex].armyAerial * 0.01f;
		mPlayerArmyParam[nDataIndex].paramArmyEvolve = dataContainer.QuestCardList[nIndex].armyEvolve * 0.01f;
		// Avoid values are copied raw after the mCalcAvoid bonus. The card's Fencer and Trooper
		// avoid values feed the Soldier and Knight slots.
		mPlayerArmyParam[nDataIndex].paramAvoidElementRed = dataContainer.QuestCardList[nIndex].agiElementRed;
		mPlayerArmyParam[nDataIndex].paramAvoidElementBlue = dataContainer.QuestCardList[nIndex].agiElementBlue;
		mPlayerArmyParam[nDataIndex].paramAvoidElementGreen = dataContainer.QuestCardList[nIndex].agiElementGreen;
		mPlayerArmyParam[nDataIndex].paramAvoidElementYellow = dataContainer.QuestCardList[nIndex].agiElementYellow;
		mPlayerArmyParam[nDataIndex].paramAvoidElementPurple = dataContainer.QuestCardList[nIndex].agiElementPurple;
		mPlayerArmyParam[nDataIndex].paramAvoidSoldier = dataContainer.QuestCardList[nIndex].agiArmyFencer;
		mPlayerArmyParam[nDataIndex].paramAvoidLancer = dataContainer.QuestCardList[nIndex].agiArmyLancer;
		mPlayerArmyParam[nDataIndex].paramAvoidArcher = dataContainer.QuestCardList[nIndex].agiArmyArcher;
		mPlayerArmyParam[nDataIndex].paramAvoidKnight = dataContainer.QuestCardList[nIndex].agiArmyTrooper;
		mPlayerArmyParam[nDataIndex].paramAvoidWizard = dataContainer.QuestCardList[nIndex].agiArmyWizard;
		mPlayerArmyParam[nDataIndex].paramAvoidBerserker = dataContainer.QuestCardList[nIndex].agiArmyBerserker;
		mPlayerArmyParam[nDataIndex].paramAvoidAerial = dataContainer.QuestCardList[nIndex].agiArmyAerial;
		mPlayerArmyParam[nDataIndex].paramAvoidEvolve = dataContainer.QuestCardList[nIndex].agiArmyEvolve;
		mPlayerArmyParam[nDataIndex].paramMoveSpeed = dataContainer.QuestCardList[nIndex].moveSpeed;
		mPlayerArmyParam[nDataIndex].paramAttackSpeed = dataContainer.QuestCardList[nIndex].attackSpeed;
		mPlayerArmyParam[nDataIndex].paramAttackRange = dataContainer.QuestCardList[nIndex].attackRange;
		mPlayerArmyParam[nDataIndex].paramBulletHitRange = dataContainer.QuestCardList[nIndex].bulletHitRange;
		mPlayerArmyParam[nDataIndex].paramObjectHitRange = dataContainer.QuestCardList[nIndex].objectHitRange;
		mPlayerArmyParam[nDataIndex].paramPriorityOffset = dataContainer.QuestCardList[nIndex].priorityOffset;
		mPlayerArmyParam[nDataIndex].paramIconOffset = dataContainer.QuestCardList[nIndex].iconOffset;
		mPlayerArmyParam[nDataIndex].paramSummonEffOffsetX = dataContainer.QuestCardList[nIndex].summonEffectOffsetX;
		mPlayerArmyParam[nDataIndex].paramSummonEffOffsetY = dataContainer.QuestCardList[nIndex].summonEffectOffsetY;
		mPlayerArmyParam[nDataIndex].paramHitEffOffsetX = dataContainer.QuestCardList[nIndex].hitEffectOffsetX;
		mPlayerArmyParam[nDataIndex].paramHitEffOffsetY = dataContainer.QuestCardList[nIndex].hitEffectOffsetY;
		mPlayerArmyParam[nDataIndex].paramMultiAttackRange = dataContainer.QuestCardList[nIndex].searchRange;
		mPlayerArmyParam[nDataIndex].paramAdditional = 0;
		mPlayerArmyParam[nDataIndex].paramAdditionalMax = 0;
		mPlayerArmyParam[nDataIndex].paramAdditionalRate = 0f;
		// Leader-skill special values gathered by the adjust calls travel with the unit; they were
		// zeroed at the start.
		mPlayerArmyParam[nDataIndex].leader_skill_sp = mLeaderSkillSp;
		mPlayerArmyParam[nDataIndex].leader_skill_val = mLeaderSkillSpValue;
		mPlayerArmyParam[nDataIndex].leader_skill_target = mLeaderSkillSpTarget;
		switch ((eADDITIONAL_SKILL_TYPE)mPlayerArmyParam[nDataIndex].paramAdditional)
		{
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
			mUseUnitCover = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
			mUseUnitDefUp = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
			mUseUnitDefDown = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
			mUseUnitBarrier = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
			mUseUnitSlow = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
			mUseUnitDark = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
			mUseUnitAtkUp = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
			mUseUnitAtkDown = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
			mUseUnitAtkSlow = true;
			break;
		}
		// Lancers always raise the slow and attack-slow flags, whatever skills they carry.
		if (mPlayerArmyParam[nDataIndex].paramArmyType == eARMY_TYPE.eLANCER)
		{
			mUseUnitSlow = true;
			mUseUnitAtkSlow = true;
		}
		// Any bullet ID of 0 or more makes the unit a long-range attacker. Damage types 9 to 11
		// and 17 to 20 switch it back to short range unless the unit is an archer or a wizard.
		if (mPlayerArmyParam[nDataIndex].paramBulletID > -1)
		{
			mPlayerArmyParam[nDataIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;
			if ((((int)mPlayerArmyParam[nDataIndex].paramDamageType >= 9 && (int)mPlayerArmyParam[nDataIndex].paramDamageType <= 11) || ((int)mPlayerArmyParam[nDataIndex].paramDamageType >= 17 && (int)mPlayerArmyParam[nDataIndex].paramDamageType <= 20)) && mPlayerArmyParam[nDataIndex].paramArmyType != eARMY_TYPE.eARCHER && mPlayerArmyParam[nDataIndex].paramArmyType != eARMY_TYPE.eWIZARD)
			{
				mPlayerArmyParam[nDataIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
			}
		}
		// Attack speed has a floor of 0.25 for short and 0.35 for long attackers, so 0.2 becomes
		// 0.25 for a short attacker. Only the slot's value is clamped; the card's attackSpeed
		// keeps the unclamped number.
		if (mPlayerArmyParam[nDataIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
		{
			if (mPlayerArmyParam[nDataIndex].paramAttackSpeed <= 0.25f)
			{
				mPlayerArmyParam[nDataIndex].paramAttackSpeed = 0.25f;
			}
		}
		else if (mPlayerArmyParam[nDataIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK && mPlayerArmyParam[nDataIndex].paramAttackSpeed <= 0.35f)
		{
			mPlayerArmyParam[nDataIndex].paramAttackSpeed = 0.35f;
		}
		// Debug output linking the card index, the slot index and the image ID.
		Debug.Log("Player");
		Debug.Log("Index = " + nIndex);
		Debug.Log("DataIndex = " + nDataIndex);
		Debug.Log("ImageID = " + mPlayerArmyParam[nDataIndex].paramImageID);
	}
}

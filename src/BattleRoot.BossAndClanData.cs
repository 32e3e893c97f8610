/*
 * Builds battle-ready stat records for bosses and clan-member units from the quest data held in
 * dataContainer, and counts quest enemies that match a filter code. SetBossData and SetClanData
 * each take one slot index, zero a set of shared accumulator fields, call helper methods, add
 * whatever the accumulators hold afterwards into the container's own records, and then copy those
 * records into mBossParam, mBossDropItemParam or mClanArmyParam. SetGvgJuelAttachExSkill turns the
 * current round's packed skill string into the auto-skill arrays of one mEnemyArmyParam slot and
 * registers one ExSkillObjectParam per skill. Because the sums are written back into the
 * container, the bonuses persist there after each call, and the mUseUnit flags raised by
 * SetClanData are only ever set to true here, never cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public partial class BattleRoot : MonoBehaviour {

	/// <summary>
	/// Counts entries of QuestEnemyList that match a filter code. Codes 2–9 test army_type 0–7,
	/// codes 10–14 test elementType 0–4, and codes 16–45 test both in blocks of six, one block per
	/// element. Any other code, such as 0, 1, 15 or anything above 45, falls to default and counts
	/// nothing, so the result is 0. An empty enemy list also returns 0.
	/// </summary>
	private int GetEnemyTypeCount(int target){

		// Running total; it grows only when a case reaches its break instead of hitting continue.
		int _cnt = 0;
		for(int _i = 0; _i < dataContainer.QuestEnemyList.Length; _i++){

			EnemyContainer _enemy = dataContainer.QuestEnemyList[_i];

			// Inside this switch, continue skips to the next enemy without counting it, while
			// break leaves the switch and reaches the increment below.
			switch(target){

			case 2://剣士
				if(_enemy.army_type !=    0) continue;
				break;
			case 3://槍兵
				if(_enemy.army_type !=    1) continue;
				break;
			case 4://弓兵
				if(_enemy.army_type !=    2) continue;
				break;
			case 5://騎兵
				if(_enemy.army_type !=    3) continue;
				break;
			case 6://魔法使い
				if(_enemy.army_type !=    4) continue;
				break;
			case 7://狂戦士
				if(_enemy.army_type !=    5) continue;
				break;
			case 8://飛行兵
				if(_enemy.army_type !=    6) continue;
				break;
			case 9://特殊兵
				if(_enemy.army_type !=    7) continue;
				break;
			case 10://火キャラ
				if(_enemy.elementType !=  0) continue;
				break;
			case 11://水キャラ
				if(_enemy.elementType !=  1) continue;
				break;
			case 12://草キャラ
				if(_enemy.elementType !=  2) continue;
				break;
			case 13://雷キャラ
				if(_enemy.elementType !=  3) continue;
				break;
			case 14://闇キャラ
				if(_enemy.elementType !=  4) continue;
				break;
			// In each colour block, the element is fixed and the army type is the code's offset
			// from the block's first code. Only army types 0–5 can be reached this way, since each
			// block has six codes.
			case 16://赤剣士キャラ
			case 17://赤槍兵キャラ
			case 18://赤弓兵キャラ
			case 19://赤騎兵キャラ
			case 20://赤魔キャラ
			case 21://赤狂キャラ
				if(_enemy.elementType !=  0) continue;
				// Example: target 19 requires elementType 0 and army_type 19-16 = 3, the same army
				// type that code 5 checks on its own.
				if(_enemy.army_type   != (target-16)) continue;break;
			case 22://青剣士キャラ
			case 23://青槍兵キャラ
			case 24://青弓兵キャラ
			case 25://青騎兵キャラ
			case 26://青魔キャラ
			case 27://青狂キャラ
				if(_enemy.elementType !=  1) continue;
				// Example: target 25 requires elementType 1 and army_type 25-22 = 3.
				if(_enemy.army_type   != (target-22)) continue;break;
			case 28://緑剣士キャラ
			case 29://緑槍兵キャラ
			case 30://緑弓兵キャラ
			case 31://緑騎兵キャラ
			case 32://緑魔キャラ
			case 33://緑狂キャラ
				if(_enemy.elementType !=  2) continue;
				// Example: target 30 requires elementType 2 and army_type 30-28 = 2.
				if(_enemy.army_type   != (target-28)) continue;break;
			case 34://黄剣士キャラ
			case 35://黄槍兵キャラ
			case 36://黄弓兵キャラ
			case 37://黄騎兵キャラ
			case 38://黄魔キャラ
			case 39://黄狂キャラ
				if(_enemy.elementType !=  3) continue;
				// Example: target 39 requires elementType 3 and army_type 39-34 = 5.
				if(_enemy.army_type   != (target-34)) continue;break;
			case 40://紫剣士キャラ
			case 41://紫槍兵キャラ
			case 42://紫弓兵キャラ
			case 43://紫騎兵キャラ
			case 44://紫魔キャラ
			case 45://紫狂キャラ
				if(_enemy.elementType !=  4) continue;
				// Example: target 40 requires elementType 4 and army_type 40-40 = 0.
				if(_enemy.army_type   != (target-40)) continue;break;
			// Codes with no case, including 15, are skipped for every enemy, so they always yield
			// a count of 0.
			default:
				continue;
			}

			_cnt++;
		}
		return _cnt;
	}

	/// <summary>
	/// Loads the GvG boss's extra skills for the current round into mEnemyArmyParam[_index] and
	/// queues one ExSkillObjectParam for each of them. The skill string is a list of records
	/// separated by '&amp;', and each record holds comma-separated integers.
	/// </summary>
	void SetGvgJuelAttachExSkill(int _index) {

		List<string[]>	_skillsList = new List<string[]>();

		string skillsParam = string.Empty;

		// Rounds 1–3 each pick their own string. Any other round_count, such as 0 or 4, falls back
		// to the round-1 string.
		switch(dataContainer.GvgStateInfo.round_count) {
			case 1:
				skillsParam = dataContainer.GvgAdParam.boss_exskill_ids_r1;
				break;
			case 2:
				skillsParam = dataContainer.GvgAdParam.boss_exskill_ids_r2;
				break;
			case 3:
				skillsParam = dataContainer.GvgAdParam.boss_exskill_ids_r3;
				break;
			default:
				skillsParam = dataContainer.GvgAdParam.boss_exskill_ids_r1;
				break;
		}

		// RemoveEmptyEntries drops the empty pieces left by leading, trailing or doubled
		// separators. For example, "A&&B&" yields two records, A and B, and an empty string yields
		// none.
		string[] skillArray = skillsParam.Split(new char[]{'&'}, StringSplitOptions.RemoveEmptyEntries);

		for(int i=0; i<skillArray.Length;i++){
			// The fields are split without removing empties, so positions stay fixed. A record
			// must have at least 14 fields for the indexes 0–13 read below.
			string[] skill = skillArray[i].Split(',');
			_skillsList.Add(skill);
		}

		// With no records, the slot's existing auto-skill arrays are left exactly as they were,
		// and no ExSkillObjectParam is added.
		if(_skillsList.Count == 0) return;

		// Every call that reaches this point replaces all fourteen arrays with new ones sized to
		// the record count. Any skills already in the slot are discarded rather than merged.
		mEnemyArmyParam[_index].auto_skills                  = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_army             = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect           = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_element          = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param1    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param2    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param3    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param4    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param5    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param6    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param7    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param8    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param9    = new int[_skillsList.Count];						
		mEnemyArmyParam[_index].auto_skills_effect_param10   = new int[_skillsList.Count];

		// Field i of each record lands in the array for the same position: 0 = skill, 1 = army, 2
		// = effect, 3 = element, and 4–13 = effect params 1–10. int.Parse throws if a field is not
		// a plain integer.
		for(int i=0; i<_skillsList.Count; i++) { 

			mEnemyArmyParam[_index].auto_skills[i]             = int.Parse(_skillsList[i][0]);			
			mEnemyArmyParam[_index].auto_skills_army[i]        = int.Parse(_skillsList[i][1]);			
			mEnemyArmyParam[_index].auto_skills_effect[i]      = int.Parse(_skillsList[i][2]);			
			mEnemyArmyParam[_index].auto_skills_element[i]     = int.Parse(_skillsList[i][3]);			
			mEnemyArmyParam[_index].auto_skills_effect_param1[i]   = int.Parse(_skillsList[i][4]);		
			mEnemyArmyParam[_index].auto_skills_effect_param2[i]   = int.Parse(_skillsList[i][5]);		
			mEnemyArmyParam[_index].auto_skills_effect_param3[i]   = int.Parse(_skillsList[i][6]);		
			mEnemyArmyParam[_index].auto_skills_effect_param4[i]   = int.Parse(_skillsList[i][7]);		
			mEnemyArmyParam[_index].auto_skills_effect_param5[i]   = int.Parse(_skillsList[i][8]);		
			mEnemyArmyParam[_index].auto_skills_effect_param6[i]   = int.Parse(_skillsList[i][9]);		
			mEnemyArmyParam[_index].auto_skills_effect_param7[i]   = int.Parse(_skillsList[i][10]);	
			mEnemyArmyParam[_index].auto_skills_effect_param8[i]   = int.Parse(_skillsList[i][11]);	
			mEnemyArmyParam[_index].auto_skills_effect_param9[i]   = int.Parse(_skillsList[i][12]);	
			mEnemyArmyParam[_index].auto_skills_effect_param10[i]  = int.Parse(_skillsList[i][13]);	
		}

		// The loop bound is the auto_skills_effect length, which equals the record count set just
		// above. Each queued object takes that skill's param8 and param9, the slot index, and
		// false.
		for(int i = 0; i < mEnemyArmyParam[_index].auto_skills_effect.Length; i++) {
			mExSkillObjectData.Add(new ExSkillObjectParam(mEnemyArmyParam[_index].auto_skills_effect_param8[i],
			                                              mEnemyArmyParam[_index].auto_skills_effect_param9[i],
			                                              _index,false));
		}
	}

	/// <summary>
	/// Fills mBossParam[nIndex] and mBossDropItemParam[nIndex] from QuestBossList[nIndex]. Before
	/// that, it raises the boss's base_attack by the total that the leader-skill helpers leave in
	/// mCalcBossAtk.
	/// </summary>
	void SetBossData(int nIndex)
	{
		// In subjugation mode with a raid unit, slot 0 gets only paramID and paramBulletID set to
		// -1 and is otherwise left untouched. The attack bonus and the drop data are skipped for
		// that slot.
		if(mSubjugationFlag == true && mRaidUnitFlag == true && nIndex == 0) {
			mBossParam[nIndex].paramID = -1;
			mBossParam[nIndex].paramBulletID = -1;
			return;
		}

		/////////////
		//	ATK UP
		/////////////
		mCalcBossAtk = 0;

		// All three skill slots of card 0 are applied, each as a type/value pair. The accumulator
		// must be zeroed first, so that the total from a previous boss is not carried over.
		adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[0].type1, dataContainer.QuestCardList[0].value1);
		adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[0].type2, dataContainer.QuestCardList[0].value2);
		adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[0].type3, dataContainer.QuestCardList[0].value3);
		
		// The card at mFriendCardIndex adds its three skill slots only outside arena and tower
		// modes, and only when the support user is a friend or a guild member.
		if(mArenaModeFlag == false && mTowerModeFlag == false){
			if(dataContainer.SupportUser.is_friend != 0 || dataContainer.SupportUser.is_guild != 0){
				adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type1, dataContainer.QuestCardList[mFriendCardIndex].value1);
				adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type2, dataContainer.QuestCardList[mFriendCardIndex].value2);
				adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type3, dataContainer.QuestCardList[mFriendCardIndex].value3);
			}
		}

		// The total is added into the container's own base_attack, so the raised value persists
		// there and is what the later reads and the Atk log line show.
		dataContainer.QuestBossList[nIndex].base_attack += mCalcBossAtk;

		mBossParam[nIndex].paramID        		= dataContainer.QuestBossList[nIndex].id;
		mBossParam[nIndex].paramArmyType      	= (eARMY_TYPE)dataContainer.QuestBossList[nIndex].army_type;
		mBossParam[nIndex].paramElementType   	= (eELEMENT_TYPE)dataContainer.QuestBossList[nIndex].elementType;
		// The range type does not come from the data; every boss gets eTYPE_ALL.
		mBossParam[nIndex].paramRangeType     	= eRANGE_TYPE.eTYPE_ALL;
		mBossParam[nIndex].paramKind          	= dataContainer.QuestBossList[nIndex].enemy_kind;
		mBossParam[nIndex].paramImageID       	= dataContainer.QuestBossList[nIndex].cardno;
		mBossParam[nIndex].paramHp            	= dataContainer.QuestBossList[nIndex].base_hp;
		mBossParam[nIndex].paramAttack        	= dataContainer.QuestBossList[nIndex].base_attack;

		// Anger attack is the boosted attack scaled by anger_attack read as a percentage. For
		// example, 1000 × 150 × 0.01 = 1500, and the int cast drops any fraction.
		float calcAtk = mBossParam[nIndex].paramAttack;
		calcAtk *= dataContainer.QuestBossList[nIndex].anger_attack * 0.01f;

		mBossParam[nIndex].paramAngerAttack 	= (int)calcAtk;
		mBossParam[nIndex].paramDefense       	= dataContainer.QuestBossList[nIndex].base_defense;
		mBossParam[nIndex].paramCritical		= dataContainer.QuestBossList[nIndex].critical;
		mBossParam[nIndex].paramBulletID		= dataContainer.QuestBossList[nIndex].bulletID;

		// -1 is written into both attack sound fields for every boss.
		mBossParam[nIndex].paramAtkSe         	= -1;
		mBossParam[nIndex].paramAtkEndSe      	= -1;
		
		// Anger HP follows the same percentage rule: base_hp 20000 with anger_hp 50 gives 10000.
		float	fCalcHp = mBossParam[nIndex].paramHp;
				fCalcHp *= dataContainer.QuestBossList[nIndex].anger_hp * 0.01f;
		
		mBossParam[nIndex].paramAngerHp          = (int)fCalcHp;
		
		mBossParam[nIndex].paramAngerProbability = dataContainer.QuestBossList[nIndex].anger_probability;
		
		// Element and army values are stored as percentages and turned into multipliers here. For
		// example, 120 becomes 1.2 and 100 becomes 1.0.
		mBossParam[nIndex].paramElementRed        = dataContainer.QuestBossList[nIndex].elementRed        * 0.01f;
		mBossParam[nIndex].paramElementBlue       = dataContainer.QuestBossList[nIndex].elementBlue       * 0.01f;
		mBossParam[nIndex].paramElementGreen      = dataContainer.QuestBossList[nIndex].elementGreen      * 0.01f;
		mBossParam[nIndex].paramElementYellow     = dataContainer.QuestBossList[nIndex].elementYellow     * 0.01f;
		mBossParam[nIndex].paramElementPurple     = dataContainer.QuestBossList[nIndex].elementPurple     * 0.01f;
		
		mBossParam[nIndex].paramArmySoldier       = dataContainer.QuestBossList[nIndex].armySoldier    * 0.01f;
		mBossParam[nIndex].paramArmyLancer        = dataContainer.QuestBossList[nIndex].armyLancer     * 0.01f;
		mBossParam[nIndex].paramArmyArcher        = dataContainer.QuestBossList[nIndex].armyArcher     * 0.01f;
		mBossParam[nIndex].paramArmyKnight        = dataContainer.QuestBossList[nIndex].armyKnight     * 0.01f;
		mBossParam[nIndex].paramArmyWizard        = dataContainer.QuestBossList[nIndex].armyWizard     * 0.01f;
		mBossParam[nIndex].paramArmyBerserker     = dataContainer.QuestBossList[nIndex].armyBerserker  * 0.01f;
		mBossParam[nIndex].paramArmyAerial        = dataContainer.QuestBossList[nIndex].armyAerial     * 0.01f;
		mBossParam[nIndex].paramArmyEvolve        = dataContainer.QuestBossList[nIndex].armyEvolve     * 0.01f;

		// Avoid values are copied unscaled. The army names differ between the two sides:
		// agiArmyFencer feeds paramAvoidSoldier, and agiArmyTrooper feeds paramAvoidKnight.
		mBossParam[nIndex].paramAvoidElementRed      = dataContainer.QuestBossList[nIndex].agiElementRed;
		mBossParam[nIndex].paramAvoidElementBlue     = dataContainer.QuestBossList[nIndex].agiElementBlue;
		mBossParam[nIndex].paramAvoidElementGreen    = dataContainer.QuestBossList[nIndex].agiElementGreen;
		mBossParam[nIndex].paramAvoidElementYellow   = dataContainer.QuestBossList[nIndex].agiElementYellow;
		mBossParam[nIndex].paramAvoidElementPurple   = dataContainer.QuestBossList[nIndex].agiElementPurple;
		mBossParam[nIndex].paramAvoidSoldier         = dataContainer.QuestBossList[nIndex].agiArmyFencer;
		mBossParam[nIndex].paramAvoidLancer          = dataContainer.QuestBossList[nIndex].agiArmyLancer;
		mBossParam[nIndex].paramAvoidArcher          = dataContainer.QuestBossList[nIndex].agiArmyArcher;
		mBossParam[nIndex].paramAvoidKnight          = dataContainer.QuestBossList[nIndex].agiArmyTrooper;
		mBossParam[nIndex].paramAvoidWizard          = dataContainer.QuestBossList[nIndex].agiArmyWizard;
		mBossParam[nIndex].paramAvoidBerserker       = dataContainer.QuestBossList[nIndex].agiArmyBerserker;
		mBossParam[nIndex].paramAvoidAerial          = dataContainer.QuestBossList[nIndex].agiArmyAerial;
		mBossParam[nIndex].paramAvoidEvolve          = dataContainer.QuestBossList[nIndex].agiArmyEvolve;
		
		mBossParam[nIndex].paramMoveSpeed        = dataContainer.QuestBossList[nIndex].moveSpeed;
		mBossParam[nIndex].paramAttackSpeed      = dataContainer.QuestBossList[nIndex].attackSpeed;
		mBossParam[nIndex].paramAttackRange      = dataContainer.QuestBossList[nIndex].attackRange;
		
		mBossParam[nIndex].paramBulletHitRange   = dataContainer.QuestBossList[nIndex].bulletHitRange;
		mBossParam[nIndex].paramObjectHitRange   = dataContainer.QuestBossList[nIndex].objectHitRange;
		
		mBossParam[nIndex].paramPushPower        = dataContainer.QuestBossList[nIndex].push_power;
		mBossParam[nIndex].paramMoveTime         = dataContainer.QuestBossList[nIndex].move_time;
		mBossParam[nIndex].paramWaitTime         = dataContainer.QuestBossList[nIndex].wait_time;
		
		mBossParam[nIndex].paramAngerWid         = dataContainer.QuestBossList[nIndex].anger_wid;
		mBossParam[nIndex].paramAngerHei         = dataContainer.QuestBossList[nIndex].anger_hei;
		mBossParam[nIndex].paramAngerPushPower   = dataContainer.QuestBossList[nIndex].anger_push_power;
				
		mBossParam[nIndex].paramPriorityOffset   = dataContainer.QuestBossList[nIndex].priorityOffset;
		mBossParam[nIndex].paramIconOffset       = dataContainer.QuestBossList[nIndex].iconOffset;
		mBossParam[nIndex].paramHpBarOffset      = dataContainer.QuestBossList[nIndex].hpBarOffset;
		mBossParam[nIndex].paramDrawOffset       = dataContainer.QuestBossList[nIndex].drawOffset;
		
		mBossParam[nIndex].paramAngerHitType     = (eBOSS_ANGER_HIT_TYPE)dataContainer.QuestBossList[nIndex].anger_hit_type;

		// drop_sp is used in every mode, but in GvG the money and orb drops are forced to 0.
		mBossDropItemParam[nIndex].paramDropSp = dataContainer.QuestBossList[nIndex].drop_sp;
		if(mGvGModeFlag == false) {
			mBossDropItemParam[nIndex].paramDropMoney = dataContainer.QuestBossList[nIndex].drop_money;
			mBossDropItemParam[nIndex].paramDropGj    = dataContainer.QuestBossList[nIndex].drop_orb;
		} else {
			mBossDropItemParam[nIndex].paramDropMoney = 0;
			mBossDropItemParam[nIndex].paramDropGj    = 0;
		}
		// The item and badge drops are always cleared to ID -1 with rarity 0, whatever the boss
		// data holds.
		mBossDropItemParam[nIndex].paramDropItemID = -1;
		mBossDropItemParam[nIndex].paramDropBadgeID = -1;
		mBossDropItemParam[nIndex].paramDropItemRarity = 0;
		mBossDropItemParam[nIndex].paramDropBadgeRarity = 0;

		// Logs the boss name and its stats. The attack shown already includes the leader-skill
		// bonus added above.
		Debug.Log("Boss");
		Debug.Log("Name : " + dataContainer.QuestBossList[nIndex].name);
		Debug.Log("Hp : "      + dataContainer.QuestBossList[nIndex].base_hp);
		Debug.Log("Atk : "     + dataContainer.QuestBossList[nIndex].base_attack);
		Debug.Log("Def : "     + dataContainer.QuestBossList[nIndex].base_defense);
	}

	/// <summary>
	/// Fills mClanArmyParam[nIndex] from ClanMemberCardList[nIndex] after adding the clan equipment
	/// bonuses into that card. It also derives the effect ID, attack type and minimum attack speed,
	/// and raises the shared mUseUnit flags.
	/// </summary>
	void SetClanData(int nIndex)
	{
		mClanArmyParam[nIndex].paramPosIndex = nIndex;

		/////////////
		//	Clan Equip
		/////////////
		mCalcHp      = 0;
		// All the accumulators are zeroed before each unit, so one member's equipment bonus cannot
		// leak into the next. Only hp, atk, def and avoid are added back below.
		mCalcAtk     = 0;
		mCalcDef     = 0;
		mCalcAttackSpeed = 0f;
		mCalcMoveSpeed   = 0f;
		mCalcCritical    = 0;
		mCalcSkillCost   = 0f;
		mCalcAvoid       = 0;

		// Without a ClanEquipBattle record, the accumulators stay at 0 and the additions below
		// change nothing.
		if(dataContainer.ClanEquipBattle != null) {
			adjustClanEquip(dataContainer.ClanMemberCardList[nIndex], 
			                dataContainer.ClanEquipBattle.equip_id2_val, 
			                dataContainer.ClanEquipBattle.equip_id3_val, 
			                dataContainer.ClanEquipBattle.equip_id4_val );
		}

		// The bonuses are written into the container's card, so they persist there and stack again
		// if the same index is processed twice.
		dataContainer.ClanMemberCardList[nIndex].last_hp  += mCalcHp;
		dataContainer.ClanMemberCardList[nIndex].last_atk += mCalcAtk;
		dataContainer.ClanMemberCardList[nIndex].last_def += mCalcDef;

		// Avoid bonuses are added only to stats that are already 0 or above. A negative stat, such
		// as -1, keeps its value unchanged.
		if(dataContainer.ClanMemberCardList[nIndex].agiElementRed    >= 0) dataContainer.ClanMemberCardList[nIndex].agiElementRed   += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiElementBlue   >= 0) dataContainer.ClanMemberCardList[nIndex].agiElementBlue  += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiElementGreen  >= 0) dataContainer.ClanMemberCardList[nIndex].agiElementGreen += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiElementYellow >= 0) dataContainer.ClanMemberCardList[nIndex].agiElementYellow+= mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiElementPurple >= 0) dataContainer.ClanMemberCardList[nIndex].agiElementPurple+= mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyFencer    >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyFencer   += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyLancer    >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyLancer   += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyArcher    >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyArcher   += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyTrooper   >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyTrooper  += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyWizard    >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyWizard   += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyBerserker >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyBerserker+= mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyAerial    >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyAerial   += mCalcAvoid;
		if(dataContainer.ClanMemberCardList[nIndex].agiArmyEvolve    >= 0) dataContainer.ClanMemberCardList[nIndex].agiArmyEvolve   += mCalcAvoid;

		// The card number serves as both the ID and the image ID. The attack type starts as short
		// and may be changed further down.
		mClanArmyParam[nIndex].paramID   		= dataContainer.ClanMemberCardList[nIndex].cardno;
		mClanArmyParam[nIndex].paramArmyType 	= (eARMY_TYPE)dataContainer.ClanMemberCardList[nIndex].army_type;
		mClanArmyParam[nIndex].paramElementType = (eELEMENT_TYPE)dataContainer.ClanMemberCardList[nIndex].elementType;
		mClanArmyParam[nIndex].paramAttackType	= eATTACK_TYPE.eSHORT_ATTACK;
		mClanArmyParam[nIndex].paramDamageType	= (eDAMAGE_TYPE)dataContainer.ClanMemberCardList[nIndex].damageType;
		mClanArmyParam[nIndex].paramRarityType	= (eRARITY_TYPE)dataContainer.ClanMemberCardList[nIndex].rarity;
		mClanArmyParam[nIndex].paramKind 		= 0;
		mClanArmyParam[nIndex].paramImageID 	= dataContainer.ClanMemberCardList[nIndex].cardno;
		mClanArmyParam[nIndex].bundleID			= dataContainer.ClanMemberCardList[nIndex].bundle_id;
		mClanArmyParam[nIndex].upgradeLevel		= dataContainer.ClanMemberCardList[nIndex].upgrade_level;
		mClanArmyParam[nIndex].paramSex 		= dataContainer.ClanMemberCardList[nIndex].sex;
		mClanArmyParam[nIndex].paramHp 			= dataContainer.ClanMemberCardList[nIndex].last_hp;
		mClanArmyParam[nIndex].paramAttack 		= dataContainer.ClanMemberCardList[nIndex].last_atk;
		mClanArmyParam[nIndex].paramDefense 	= dataContainer.ClanMemberCardList[nIndex].last_def;
		mClanArmyParam[nIndex].paramCritical 	= dataContainer.ClanMemberCardList[nIndex].critical;
		mClanArmyParam[nIndex].paramBulletID	= dataContainer.ClanMemberCardList[nIndex].bulletID;
		mClanArmyParam[nIndex].paramAtkSe 		= -1;
		mClanArmyParam[nIndex].paramAtkEndSe 	= -1;
		
		// bulletID -1 derives the effect ID as armyType × 5 + elementType; for example, army 2
		// with element 3 gives 13. A bulletID of 0 or more uses the same formula unless
		// blStartEffectID is set. A bulletID below -1 uses its absolute value, so -7 gives 7.
		if(mClanArmyParam[nIndex].paramBulletID == -1) {
			mClanArmyParam[nIndex].paramElementAtkID = (int)mClanArmyParam[nIndex].paramArmyType * 5 + (int)mClanArmyParam[nIndex].paramElementType;
		} else if (mClanArmyParam[nIndex].paramBulletID >= 0) {
			if(dataContainer.ClanMemberCardList[nIndex].blStartEffectID == -1) {
				mClanArmyParam[nIndex].paramElementAtkID = (int)mClanArmyParam[nIndex].paramArmyType * 5 + (int)mClanArmyParam[nIndex].paramElementType;
			} else {
				mClanArmyParam[nIndex].paramElementAtkID = dataContainer.ClanMemberCardList[nIndex].blStartEffectID;
			}
		} else {
			mClanArmyParam[nIndex].paramElementAtkID = Math.Abs(mClanArmyParam[nIndex].paramBulletID);
		}

		mClanArmyParam[nIndex].paramSummonCost   = dataContainer.ClanMemberCardList[nIndex].cost;	
		// The percentages become multipliers here in the same way as for bosses, for example 80 →
		// 0.8.
		mClanArmyParam[nIndex].paramElementRed   = dataContainer.ClanMemberCardList[nIndex].elementRed   	* 0.01f;	
		mClanArmyParam[nIndex].paramElementBlue  = dataContainer.ClanMemberCardList[nIndex].elementBlue  	* 0.01f;	
		mClanArmyParam[nIndex].paramElementGreen = dataContainer.ClanMemberCardList[nIndex].elementGreen 	* 0.01f;	
		mClanArmyParam[nIndex].paramElementYellow= dataContainer.ClanMemberCardList[nIndex].elementYellow	* 0.01f;	
		mClanArmyParam[nIndex].paramElementPurple= dataContainer.ClanMemberCardList[nIndex].elementPurple	* 0.01f;	
		
		mClanArmyParam[nIndex].paramArmySoldier   = dataContainer.ClanMemberCardList[nIndex].armySoldier   	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyLancer    = dataContainer.ClanMemberCardList[nIndex].armyLancer    	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyArcher    = dataContainer.ClanMemberCardList[nIndex].armyArcher    	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyKnight    = dataContainer.ClanMemberCardList[nIndex].armyKnight    	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyWizard    = dataContainer.ClanMemberCardList[nIndex].armyWizard    	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyBerserker = dataContainer.ClanMemberCardList[nIndex].armyBerserker 	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyAerial    = dataContainer.ClanMemberCardList[nIndex].armyAerial    	* 0.01f;	
		mClanArmyParam[nIndex].paramArmyEvolve    = dataContainer.ClanMemberCardList[nIndex].armyEvolve    	* 0.01f;	
		
		mClanArmyParam[nIndex].paramAvoidElementRed  	= dataContainer.ClanMemberCardList[nIndex].agiElementRed;	
		mClanArmyParam[nIndex].paramAvoidElementBlue  	= dataContainer.ClanMemberCardList[nIndex].agiElementBlue;	
		mClanArmyParam[nIndex].paramAvoidElementGreen  	= dataContainer.ClanMemberCardList[nIndex].agiElementGreen;	
		mClanArmyParam[nIndex].paramAvoidElementYellow 	= dataContainer.ClanMemberCardList[nIndex].agiElementYellow;	
		mClanArmyParam[nIndex].paramAvoidElementPurple 	= dataContainer.ClanMemberCardList[nIndex].agiElementPurple;	
		// The same name mapping as for bosses applies: Fencer feeds Soldier, and Trooper feeds
		// Knight.
		mClanArmyParam[nIndex].paramAvoidSoldier 		= dataContainer.ClanMemberCardList[nIndex].agiArmyFencer;	
		mClanArmyParam[nIndex].paramAvoidLancer 		= dataContainer.ClanMemberCardList[nIndex].agiArmyLancer;	
		mClanArmyParam[nIndex].paramAvoidArcher 		= dataContainer.ClanMemberCardList[nIndex].agiArmyArcher;	
		mClanArmyParam[nIndex].paramAvoidKnight 		= dataContainer.ClanMemberCardList[nIndex].agiArmyTrooper;	
		mClanArmyParam[nIndex].paramAvoidWizard 		= dataContainer.ClanMemberCardList[nIndex].agiArmyWizard;	
		mClanArmyParam[nIndex].paramAvoidBerserker 		= dataContainer.ClanMemberCardList[nIndex].agiArmyBerserker;
		mClanArmyParam[nIndex].paramAvoidAerial 		= dataContainer.ClanMemberCardList[nIndex].agiArmyAerial;	
		mClanArmyParam[nIndex].paramAvoidEvolve 		= dataContainer.ClanMemberCardList[nIndex].agiArmyEvolve;	
		
		mClanArmyParam[nIndex].paramMoveSpeed 			= dataContainer.ClanMemberCardList[nIndex].moveSpeed;	
		mClanArmyParam[nIndex].paramAttackSpeed 		= dataContainer.ClanMemberCardList[nIndex].attackSpeed;	
		mClanArmyParam[nIndex].paramAttackRange 		= dataContainer.ClanMemberCardList[nIndex].attackRange;
		mClanArmyParam[nIndex].paramBulletHitRange 		= dataContainer.ClanMemberCardList[nIndex].bulletHitRange;	
		mClanArmyParam[nIndex].paramObjectHitRange 		= dataContainer.ClanMemberCardList[nIndex].objectHitRange;	
		mClanArmyParam[nIndex].paramPriorityOffset 		= dataContainer.ClanMemberCardList[nIndex].priorityOffset;

		mClanArmyParam[nIndex].paramIconOffset 			= dataContainer.ClanMemberCardList[nIndex].iconOffset;
		mClanArmyParam[nIndex].paramSummonEffOffsetX	= dataContainer.ClanMemberCardList[nIndex].summonEffectOffsetX;
		mClanArmyParam[nIndex].paramSummonEffOffsetY	= dataContainer.ClanMemberCardList[nIndex].summonEffectOffsetY;
		mClanArmyParam[nIndex].paramHitEffOffsetX		= dataContainer.ClanMemberCardList[nIndex].hitEffectOffsetX;
		mClanArmyParam[nIndex].paramHitEffOffsetY		= dataContainer.ClanMemberCardList[nIndex].hitEffectOffsetY;
		mClanArmyParam[nIndex].paramMultiAttackRange	= dataContainer.ClanMemberCardList[nIndex].searchRange;
		
		// All additional-skill fields are set to 0 for clan units.
		mClanArmyParam[nIndex].paramAdditionalAIType     = 0;
		mClanArmyParam[nIndex].paramAdditional           = 0;
		mClanArmyParam[nIndex].paramAdditionalMax        = 0;
		mClanArmyParam[nIndex].paramAdditionalRate       = 0f;

		// The switch reads paramAdditional, which was just set to 0. Only an enum member whose
		// value is 0, if there is one, can match here.
		switch((eADDITIONAL_SKILL_TYPE)mClanArmyParam[nIndex].paramAdditional) {
		
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:	//攻撃力上昇
			// These flags are shared by the whole battle and are only ever set to true here. Once
			// any unit raises one, it stays raised for the units processed after it.
			mUseUnitAtkUp = true;
			break;
		
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:	//攻撃力減少
			mUseUnitAtkDown = true;
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:	//防御力上昇
			mUseUnitDefUp = true;
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:	//防御力減少
			mUseUnitDefDown = true;
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:	//バリア貼る
			mUseUnitBarrier = true;
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:	//スロー
			mUseUnitSlow = true;
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:	//暗闇
			mUseUnitDark = true;
			break;
			
        case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:	//攻撃速度低下
			mUseUnitAtkSlow = true;
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:	//かばう
			mUseUnitCover = true;
			break;
		}

		// Every lancer raises the slow and attack-slow flags, whatever its additional skill is.
		if(mClanArmyParam[nIndex].paramArmyType == eARMY_TYPE.eLANCER) {
			mUseUnitSlow = true;
			mUseUnitAtkSlow = true;
		}
		
		// 飛び道具持っているなら、遠距離へ補正
		if(mClanArmyParam[nIndex].paramBulletID > -1) {
			// Any bulletID of 0 or more switches the unit to long attack. A bulletID of -1 or
			// below stays short.
			mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;
			// 短距離武将なのに、攻撃方法が遠距離の武将は強制的に短距離攻撃へ変更
			// 盾、ヒール、渦、誘導はすべて強制 短距離攻撃とする
			if((mClanArmyParam[nIndex].paramDamageType >= eDAMAGE_TYPE.eGUARD      && mClanArmyParam[nIndex].paramDamageType <= eDAMAGE_TYPE.eGUIDANCE) || 
			   (mClanArmyParam[nIndex].paramDamageType >= eDAMAGE_TYPE.eLEVITATION && mClanArmyParam[nIndex].paramDamageType <= eDAMAGE_TYPE.eFALL)) {
				// Archers and wizards keep long attack even when their damage type falls in one of
				// the two listed ranges. Every other army type with such a damage type is set back
				// to short.
				if(mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eARCHER && mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eWIZARD){
					mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
				}
			}
		}

		// This must run after the attack type is settled, because each type has its own floor. For
		// example, a speed of 0.2 becomes 0.25 for a short attacker and 0.35 for a long one, while
		// 0.5 stays unchanged.
		if(mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK) {
			if(mClanArmyParam[nIndex].paramAttackSpeed <= 0.25f) {		//攻撃速度は最速0.25
				mClanArmyParam[nIndex].paramAttackSpeed = 0.25f;
			}
		} else if(mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK) {
			if(mClanArmyParam[nIndex].paramAttackSpeed <= 0.35f) {		//攻撃速度は最速0.35
				mClanArmyParam[nIndex].paramAttackSpeed = 0.35f;
			}
		}
		
		// Logs the slot index and image ID of each clan unit after its record has been built.
		Debug.Log("Player");
		Debug.Log("Index = " + nIndex);
		Debug.Log("ImageID = " + mClanArmyParam[nIndex].paramImageID);
	}
}

/*
 * Builds the battle parameters for one enemy slot from its entry in dataContainer.QuestEnemyList,
 * and counts player cards that match a type code. SetEnemyData first zeroes the mGvGEnemyCalc* and
 * leader-skill accumulators. It then runs the mode-dependent adjust calls and adds the accumulated
 * values onto the entry's last_* fields in place. Finally it copies the adjusted entry into
 * mEnemyArmyParam[nIndex] and mEnemyDropItemParam[nIndex], and raises the shared mUseUnit*
 * skill-icon flags. Because the entry itself is modified with +=, each index should be set up once
 * per battle, or the bonuses stack. GetPlayerTypeCount scans QuestCardList and returns how many
 * cards match a numeric army, element or element-plus-army code.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using Ionic.Zip;

public partial class BattleRoot : MonoBehaviour
{
    //**************************************************************************
	// 
	// 敵キャラ情報のセットアップ
	//
	//*************************************************************************

    private void SetEnemyData(int nIndex)
	{
        // These accumulators are zeroed on every call and only read later in this same method,
        // after the adjust calls. That keeps one enemy's GvG totals from carrying into the next
        // index.
        mGvGEnemyCalcHp = 0 ;
        mGvGEnemyCalcAtk = 0 ;
        mGvGEnemyCalcDef = 0 ;
        mGvGEnemyCalcAttackSpeed = 0.0f ;
        mGvGEnemyCalcMoveSpeed = 0.0f ;
        mGvGEnemyCalcCritical = 0 ;
        mGvGEnemyCalcSkillCost = 0.0f ;
        mGvGEnemyCalcAvoid = 0 ;

        // A chained assignment that zeroes all three leader-skill fields. Whatever they hold after
        // the adjust calls is copied into leader_skill_sp, leader_skill_val and
        // leader_skill_target near the end.
        mLeaderSkillSp
        = mLeaderSkillSpValue
        = mLeaderSkillSpTarget
        = 0;

        // Raid boss override. It applies only when the subjugation flag is on, the entry has a
        // negative cardno and at least one boss row exists. Once a unit takes the stats,
        // mRaidUnitFlag stays true, so later indexes in the same setup skip this branch.
        if((mSubjugationFlag)
        && (dataContainer.QuestEnemyList[nIndex].cardno < 0)
        && (!mRaidUnitFlag)
        &&(dataContainer.QuestBossList.Length > 0))
        {
            // The boss's base stats overwrite the last_* values, so every bonus added further down
            // builds on the boss numbers rather than the enemy's own.
            dataContainer.QuestEnemyList[nIndex].last_hp = dataContainer.QuestBossList[0].base_hp;
            dataContainer.QuestEnemyList[nIndex].last_atk = dataContainer.QuestBossList[0].base_attack;
            dataContainer.QuestEnemyList[nIndex].last_def = dataContainer.QuestBossList[0].base_defense;
            mRaidUnitFlag = true;
        }
		
        // GvG, arena and tower share this block, which covers clan equipment, enemy leader skills
        // and display names.
        if((mGvGModeFlag)
        || (mArenaModeFlag)
        || (mTowerModeFlag))
        {
		    // Only entries with a negative cardno get the clan-equipment and enemy-leader-skill
		    // adjustments. Entries with cardno of zero or more go straight to the name handling
		    // below.
		    if(dataContainer.QuestEnemyList[nIndex].cardno < 0)
            {

				// With no ClanEquipBattleEnemy data, the equipment adjustment is skipped and only
				// the leader skills apply.
				if (dataContainer.ClanEquipBattleEnemy != null)
				{
					adjustGvGEnemyClanEquip(dataContainer.QuestEnemyList[nIndex],
											dataContainer.ClanEquipBattleEnemy.equip_id2_val,
											dataContainer.ClanEquipBattleEnemy.equip_id3_val,
											dataContainer.ClanEquipBattleEnemy.equip_id4_val);
				}
	
				//GVGだと敵はみんな敵リーダースキルをセットする
				adjustGvGEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
										dataContainer.QuestEnemyList[0].type1,
										dataContainer.QuestEnemyList[0].target1,
										dataContainer.QuestEnemyList[0].value1,
										nIndex==0,
										dataContainer.QuestEnemyList[0].e_target1);//ジュエル用
				// The second of three leader-skill slots, always read from enemy index 0. The
				// nIndex==0 flag lets the callee tell the leader apart from the other members.
				adjustGvGEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
										dataContainer.QuestEnemyList[0].type2,
										dataContainer.QuestEnemyList[0].target2,
										dataContainer.QuestEnemyList[0].value2,
										nIndex==0,
										dataContainer.QuestEnemyList[0].e_target2);//ジュエル用
				// The third slot. All three slots run in a fixed order against the same entry, so
				// their effects add together.
				adjustGvGEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
										dataContainer.QuestEnemyList[0].type3,
										dataContainer.QuestEnemyList[0].target3,
										dataContainer.QuestEnemyList[0].value3,
										nIndex==0,
										dataContainer.QuestEnemyList[0].e_target3);//ジュエル用
            }
            // The names are kept only when disp_name is non-empty. A null or empty disp_name
            // clears both slots for this index, so stale names from an earlier battle never
            // remain.
            if(dataContainer.QuestEnemyList[nIndex].disp_name != null
            && dataContainer.QuestEnemyList[nIndex].disp_name.Length > 0)
            {
                // name goes into mGvGEnemyName and disp_name into mGvGEnemyUnitName, each indexed
                // by the same slot.
                mGvGEnemyName[nIndex] = dataContainer.QuestEnemyList[nIndex].name;
                mGvGEnemyUnitName[nIndex] = dataContainer.QuestEnemyList[nIndex].disp_name;
            }
            else
            {
                // Both slots are reset together, so they are either both set or both null.
                mGvGEnemyName[nIndex] = null;
                mGvGEnemyUnitName[nIndex] = null;
            }
        }

		// mCalcEnemyAtk is zeroed before the player-side leader-skill calls below. After them, its
		// total is added to last_atk once, before the GvG section.
		mCalcEnemyAtk = 0;

        // Tower mode skips the player leader's skills against enemies, as well as the friend
        // skills further down.
        if(!mTowerModeFlag)
        {
            //プレイヤーから見た敵ステータスアップ
            //ローカル用
            adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
                dataContainer.QuestCardList[0].type1,
                dataContainer.QuestCardList[0].value1);
            // Player leader slot 2, read from QuestCardList[0] just like slot 1 above.
            adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
                dataContainer.QuestCardList[0].type2,
                dataContainer.QuestCardList[0].value2);
            // Player leader slot 3. This finishes the three calls that feed mCalcEnemyAtk for the
            // player leader.
            adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
                dataContainer.QuestCardList[0].type3,
                dataContainer.QuestCardList[0].value3);
        }


        // The support unit's leader skill applies outside arena and tower. It applies only when
        // the support user is a friend or a guild member; any nonzero is_friend or is_guild
        // counts.
        if((!mArenaModeFlag) && (!mTowerModeFlag)){
			// The support card is located through mFriendCardIndex, so that index must already
			// point at the support unit's card in QuestCardList.
			if (dataContainer.SupportUser.is_friend != 0 || dataContainer.SupportUser.is_guild != 0)
			{
		        //プレイヤーから見た敵ステータスアップ（フレンドとギルドメンバー分）
		        //ローカル用
		        adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
		            dataContainer.QuestCardList[mFriendCardIndex].type1,
		            dataContainer.QuestCardList[mFriendCardIndex].value1);
		        // Support unit skill slot 2, added on top of the player leader's contribution in
		        // mCalcEnemyAtk.
		        adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
		            dataContainer.QuestCardList[mFriendCardIndex].type2,
		            dataContainer.QuestCardList[mFriendCardIndex].value2);
		        // Support unit skill slot 3.
		        adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex],
		            dataContainer.QuestCardList[mFriendCardIndex].type3,
		            dataContainer.QuestCardList[mFriendCardIndex].value3);
			}
		}

        //火力アップをここで敵ユニットにセットする。
        //GVG時、敵プレイヤーユニットは自分ユニットから見た変化
        dataContainer.QuestEnemyList[nIndex].last_atk += (mCalcEnemyAtk);


        //**************************************************************************
		// 
		// 敵情報セット
		//
		//*************************************************************************
        //GVG用
        if(mGvGModeFlag
        ||mArenaModeFlag)
        {
            //敵（ユニット）リーダースキルから見た敵ユニットステータスの上下
            if(dataContainer.QuestEnemyList[nIndex].cardno < 0)
            {
                // The GvG and arena totals collected by the enemy leader-skill calls are added
                // straight onto the stored entry. Tower skips this even though it ran those calls
                // above.
                dataContainer.QuestEnemyList[nIndex].last_hp += mGvGEnemyCalcHp ;
                // This comes on top of the mCalcEnemyAtk already added to last_atk. In GvG and
                // arena, attack can therefore be changed by both the player-side and the
                // enemy-side skills.
                dataContainer.QuestEnemyList[nIndex].last_atk += mGvGEnemyCalcAtk ;
                dataContainer.QuestEnemyList[nIndex].last_def += mGvGEnemyCalcDef ;
                // Avoid bonuses are added only to values of zero or more. A negative value, such
                // as -1, is left as it is. For example, 10 with mGvGEnemyCalcAvoid 5 becomes 15,
                // while -1 stays -1.
                if(dataContainer.QuestEnemyList[nIndex].agiElementRed >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiElementRed += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiElementBlue >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiElementBlue += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiElementGreen >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiElementGreen += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiElementYellow >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiElementYellow += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiElementPurple >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiElementPurple += mGvGEnemyCalcAvoid ;
                }
                // The same guarded add is repeated for each army-type avoid field, using the one
                // shared avoid total.
                if(dataContainer.QuestEnemyList[nIndex].agiArmyFencer >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyFencer += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyLancer >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyLancer += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyArcher >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyArcher += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyTrooper >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyTrooper += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyWizard >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyWizard += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyBerserker >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyBerserker += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyAerial >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyAerial += mGvGEnemyCalcAvoid ;
                }
                if(dataContainer.QuestEnemyList[nIndex].agiArmyEvolve >= 0)
                {
                    dataContainer.QuestEnemyList[nIndex].agiArmyEvolve += mGvGEnemyCalcAvoid ;
                }
                // The accumulator becomes a divisor of 1 plus the bonus. For example, attackSpeed
                // 2.0 with a bonus of 0.25 becomes 2.0 / 1.25 = 1.6, and with no bonus it divides
                // by 1 and stays unchanged. The field is reset at the top of the next call.
                mGvGEnemyCalcAttackSpeed += 1.0f ;
                dataContainer.QuestEnemyList[nIndex].attackSpeed /= mGvGEnemyCalcAttackSpeed ;
                // Move speed and critical take the bonus by simple addition, unlike attack speed,
                // which is divided.
                dataContainer.QuestEnemyList[nIndex].moveSpeed += mGvGEnemyCalcMoveSpeed ;
                dataContainer.QuestEnemyList[nIndex].critical += mGvGEnemyCalcCritical ;
            }
        }

       
		// From here the adjusted entry is copied into mEnemyArmyParam[nIndex], which is the
		// structure the battle reads.
		mEnemyArmyParam[nIndex].paramID = dataContainer.QuestEnemyList[nIndex].id;//装備用に現在のユニットIDが必要っす
		mEnemyArmyParam[nIndex].paramArmyType = (eARMY_TYPE)dataContainer.QuestEnemyList[nIndex].army_type;
		mEnemyArmyParam[nIndex].paramElementType = (eELEMENT_TYPE)dataContainer.QuestEnemyList[nIndex].elementType;
		// Every enemy starts as short attack. The bullet check further down may switch it to long.
		mEnemyArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
		mEnemyArmyParam[nIndex].paramDamageType = (eDAMAGE_TYPE)dataContainer.QuestEnemyList[nIndex].damageType;
		mEnemyArmyParam[nIndex].paramKind = dataContainer.QuestEnemyList[nIndex].enemy_kind;
		// The image ID is the raw cardno, so the negative values tested above also reach the image
		// ID.
		mEnemyArmyParam[nIndex].paramImageID = dataContainer.QuestEnemyList[nIndex].cardno;
        mEnemyArmyParam[nIndex].bundleID = dataContainer.QuestEnemyList[nIndex].bundle_id;
        mEnemyArmyParam[nIndex].upgradeLevel = dataContainer.QuestEnemyList[nIndex].upgrade_level;
        mEnemyArmyParam[nIndex].paramSex = dataContainer.QuestEnemyList[nIndex].sex;
        //自動発動効果
        mEnemyArmyParam[nIndex].auto_skills = dataContainer.QuestEnemyList[nIndex].auto_skills;
        mEnemyArmyParam[nIndex].auto_skills_army = dataContainer.QuestEnemyList[nIndex].auto_skills_army;
        mEnemyArmyParam[nIndex].auto_skills_effect = dataContainer.QuestEnemyList[nIndex].auto_skills_effect;
        mEnemyArmyParam[nIndex].auto_skills_element = dataContainer.QuestEnemyList[nIndex].auto_skills_element;
        mEnemyArmyParam[nIndex].auto_skills_effect_param1 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param1;
        mEnemyArmyParam[nIndex].auto_skills_effect_param2 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param2;
        mEnemyArmyParam[nIndex].auto_skills_effect_param3 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param3;
        mEnemyArmyParam[nIndex].auto_skills_effect_param4 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param4;
        mEnemyArmyParam[nIndex].auto_skills_effect_param5 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param5;
        mEnemyArmyParam[nIndex].auto_skills_effect_param6 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param6;
        mEnemyArmyParam[nIndex].auto_skills_effect_param7 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param7;
        mEnemyArmyParam[nIndex].auto_skills_effect_param8 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param8;
        mEnemyArmyParam[nIndex].auto_skills_effect_param9 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param9;
        mEnemyArmyParam[nIndex].auto_skills_effect_param10 = dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param10;

        // Each auto skill effect entry adds one ExSkillObjectParam to the shared
        // mExSkillObjectData list. The entry is built from that slot's param8 and param9 values,
        // tagged with this enemy index and false.
        if (dataContainer.QuestEnemyList[nIndex].auto_skills_effect != null)
        {
	        for(int cnt = 0;cnt < dataContainer.QuestEnemyList[nIndex].auto_skills_effect.Length;cnt++)
	        {
	        	mExSkillObjectData.Add(new ExSkillObjectParam(dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param8[cnt],dataContainer.QuestEnemyList[nIndex].auto_skills_effect_param9[cnt],nIndex,false));
	        }
        }

		//あからさまっすが、ウチのシステムの都合上こうしています
		//相手ユニットの持つ能力を確認し、あればスキルアイコン点灯で使うフラグを設定します
		//この部分はプレイヤー側、相手側どちらも入れてください
		//※自動発動（常時発動）スキルは34、タップで発動するスキルは35です。
		if(mEnemyArmyParam[nIndex].auto_skills_effect_param1 != null)
		{
			// Only skills of kind 35 are checked for icon flags here. The flags are set and never
			// cleared, so they hold across every unit set up in the battle.
			for(int cnt = 0 ; cnt < mEnemyArmyParam[nIndex].auto_skills_effect_param1.Length ; cnt++)
			{
				if(mEnemyArmyParam[nIndex].auto_skills[cnt] == 35)
				{
					// param3 holds the skill type. Types not listed below raise no flag.
					switch((eADDITIONAL_SKILL_TYPE)mEnemyArmyParam[nIndex].auto_skills_effect_param3[cnt])
					{
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
						mUseUnitAtkUp = true;
						break;
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
						mUseUnitAtkDown = true;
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
	                // Slow, darkness, attack slow and cover are matched here as well as the stat
	                // up and down types.
	                case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
	                    mUseUnitSlow = true;
	                    break;
	                case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
	                    mUseUnitDark = true;
	                    break;
	                case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
	                    mUseUnitAtkSlow = true;
	                    break;
	                case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
	                    mUseUnitCover = true;
	                    break;
					}
				}
			}
		}

        //GVG時のみ、ジュエルの特殊処理
        if((mGvGModeFlag)
        &&(mEnemyArmyParam[nIndex].paramID == GVGInfo.ENEMY_JUEL))
        {
			// A jewel unit in GvG switches the whole battle into GvG boss mode, and then attaches
			// its extra skill for this index.
			mGvgBossModeFlag = true;

				SetGvgJuelAttachExSkill(nIndex);
        }

        // The final stats are read from last_*, after the raid, leader-skill and GvG changes
        // above.
        mEnemyArmyParam[nIndex].paramHp = dataContainer.QuestEnemyList[nIndex].last_hp;
        mEnemyArmyParam[nIndex].paramAttack = dataContainer.QuestEnemyList[nIndex].last_atk;
        mEnemyArmyParam[nIndex].paramDefense = dataContainer.QuestEnemyList[nIndex].last_def;

		// Each enemy's skill damage rate comes from its data, except in arena and tower, where it
		// is forced to 1.0.
		mEnemySkillDamageRate[nIndex] = dataContainer.QuestEnemyList[nIndex].skill_damage_rate;

		if(mArenaModeFlag
		|| mTowerModeFlag)
		{
            mEnemySkillDamageRate[nIndex] = 1.0f;
		}

        if(mGvGModeFlag
        || mArenaModeFlag
        || mTowerModeFlag)
        {
            // A sanity check for PvP-style modes. If any of the adjusted HP, attack or defense is
            // zero or negative, all three param values fall back to the base stats. For example,
            // last_hp 1200 with last_atk 0 still gives base HP, attack and defense.
            if( dataContainer.QuestEnemyList[nIndex].last_hp <= 0
            ||  dataContainer.QuestEnemyList[nIndex].last_atk <= 0
            ||  dataContainer.QuestEnemyList[nIndex].last_def <= 0 )
            {
                Debug.Log( "====ERROR_ENEMY_LEVEL=====" );
                mEnemyArmyParam[nIndex].paramHp = dataContainer.QuestEnemyList[nIndex].base_hp;
                mEnemyArmyParam[nIndex].paramAttack = dataContainer.QuestEnemyList[nIndex].base_attack;
                mEnemyArmyParam[nIndex].paramDefense = dataContainer.QuestEnemyList[nIndex].base_defense;
                Debug.Log( "====ERROR_ENEMY_LEVEL=====" );
            }
        }

        // Current HP is chosen after the fallback above. Tower uses current_hp from the entry, so
        // a damaged unit starts at its remaining HP.
        if(mTowerModeFlag)
        {
            //塔はHPだけは攻撃側から受け取る
            mEnemyArmyParam[nIndex].currentHp = dataContainer.QuestEnemyList[nIndex].current_hp;
        }
        else
        {
            //ジュエルのみ現在HPに例外
            if(mEnemyArmyParam[nIndex].paramID == GVGInfo.ENEMY_JUEL)
            {
                // The jewel's current HP reads last_hp directly, not paramHp.
                mEnemyArmyParam[nIndex].currentHp = dataContainer.QuestEnemyList[nIndex].last_hp;
            }
            else
            {
                // Every other unit starts at full HP, which is the paramHp set above and includes
                // the base fallback.
                mEnemyArmyParam[nIndex].currentHp = mEnemyArmyParam[nIndex].paramHp;
            }
        }

        mEnemyArmyParam[nIndex].paramCritical = dataContainer.QuestEnemyList[nIndex].critical;

        // Both sound IDs and the element attack ID default to -1. Only the bullet logic below can
        // change the element attack ID.
        mEnemyArmyParam[nIndex].paramElementAtkID = -1;
        mEnemyArmyParam[nIndex].paramBulletID = dataContainer.QuestEnemyList[nIndex].bulletID;
        mEnemyArmyParam[nIndex].paramAtkSe = -1;
        mEnemyArmyParam[nIndex].paramAtkEndSe = -1;


        // Three cases for bulletID. A value of -1 means no bullet, and the element attack ID stays
        // -1. A value of zero or more uses blStartEffectID, if that is set. Any other negative
        // value uses its absolute value, so bulletID -7 gives an element attack ID of 7.
        if(mEnemyArmyParam[ nIndex ].paramBulletID != -1)
        {
			if(mEnemyArmyParam[ nIndex ].paramBulletID >= 0)
			{
				if(dataContainer.QuestEnemyList[nIndex].blStartEffectID != -1)
				{
					mEnemyArmyParam[ nIndex ].paramElementAtkID = dataContainer.QuestEnemyList[nIndex].blStartEffectID;
				}
			}
			else
			{
				mEnemyArmyParam[ nIndex ].paramElementAtkID = Math.Abs(mEnemyArmyParam[ nIndex ].paramBulletID);
			}
        }

        // Element and army affinities are stored as percentages and converted to multipliers, so
        // 150 becomes 1.5 and 100 becomes 1.0.
        mEnemyArmyParam[nIndex].paramElementRed = dataContainer.QuestEnemyList[nIndex].elementRed * 0.01F;
        mEnemyArmyParam[nIndex].paramElementBlue = dataContainer.QuestEnemyList[nIndex].elementBlue * 0.01F;
        mEnemyArmyParam[nIndex].paramElementGreen = dataContainer.QuestEnemyList[nIndex].elementGreen * 0.01F;
        mEnemyArmyParam[nIndex].paramElementYellow = dataContainer.QuestEnemyList[nIndex].elementYellow * 0.01F;
        mEnemyArmyParam[nIndex].paramElementPurple = dataContainer.QuestEnemyList[nIndex].elementPurple * 0.01F;
        mEnemyArmyParam[nIndex].paramArmySoldier = dataContainer.QuestEnemyList[nIndex].armySoldier * 0.01F;
        mEnemyArmyParam[nIndex].paramArmyLancer = dataContainer.QuestEnemyList[nIndex].armyLancer * 0.01F;
        mEnemyArmyParam[nIndex].paramArmyArcher = dataContainer.QuestEnemyList[nIndex].armyArcher * 0.01F;
        mEnemyArmyParam[nIndex].paramArmyKnight = dataContainer.QuestEnemyList[nIndex].armyKnight * 0.01F;
        mEnemyArmyParam[nIndex].paramArmyWizard = dataContainer.QuestEnemyList[nIndex].armyWizard * 0.01F;
        mEnemyArmyParam[nIndex].paramArmyBerserker = dataContainer.QuestEnemyList[nIndex].armyBerserker * 0.01F;
        mEnemyArmyParam[nIndex].paramArmyAerial = dataContainer.QuestEnemyList[nIndex].armyAerial * 0.01F;
		mEnemyArmyParam[nIndex].paramArmyEvolve = dataContainer.QuestEnemyList[nIndex].armyEvolve * 0.01F;
        // Avoid values are copied raw, without the 0.01 scaling. They include the GvG avoid bonus
        // and any negative values left untouched above.
        mEnemyArmyParam[nIndex].paramAvoidElementRed = dataContainer.QuestEnemyList[nIndex].agiElementRed;
        mEnemyArmyParam[nIndex].paramAvoidElementBlue = dataContainer.QuestEnemyList[nIndex].agiElementBlue;
        mEnemyArmyParam[nIndex].paramAvoidElementGreen = dataContainer.QuestEnemyList[nIndex].agiElementGreen;
        mEnemyArmyParam[nIndex].paramAvoidElementYellow = dataContainer.QuestEnemyList[nIndex].agiElementYellow;
        mEnemyArmyParam[nIndex].paramAvoidElementPurple = dataContainer.QuestEnemyList[nIndex].agiElementPurple;
        // Fencer is copied into the soldier avoid slot and trooper into the knight slot. These
        // names differ between the two structures.
        mEnemyArmyParam[nIndex].paramAvoidSoldier = dataContainer.QuestEnemyList[nIndex].agiArmyFencer;
        mEnemyArmyParam[nIndex].paramAvoidLancer = dataContainer.QuestEnemyList[nIndex].agiArmyLancer;
        mEnemyArmyParam[nIndex].paramAvoidArcher = dataContainer.QuestEnemyList[nIndex].agiArmyArcher;
        mEnemyArmyParam[nIndex].paramAvoidKnight = dataContainer.QuestEnemyList[nIndex].agiArmyTrooper;
        mEnemyArmyParam[nIndex].paramAvoidWizard = dataContainer.QuestEnemyList[nIndex].agiArmyWizard;
        mEnemyArmyParam[nIndex].paramAvoidBerserker = dataContainer.QuestEnemyList[nIndex].agiArmyBerserker;
        mEnemyArmyParam[nIndex].paramAvoidAerial = dataContainer.QuestEnemyList[nIndex].agiArmyAerial;
        mEnemyArmyParam[nIndex].paramAvoidEvolve = dataContainer.QuestEnemyList[nIndex].agiArmyEvolve;
        mEnemyArmyParam[nIndex].paramMoveSpeed = dataContainer.QuestEnemyList[nIndex].moveSpeed;
        mEnemyArmyParam[nIndex].paramAttackSpeed = dataContainer.QuestEnemyList[nIndex].attackSpeed;
        mEnemyArmyParam[nIndex].paramAttackRange = dataContainer.QuestEnemyList[nIndex].attackRange;
        mEnemyArmyParam[nIndex].paramBulletHitRange = dataContainer.QuestEnemyList[nIndex].bulletHitRange;
        mEnemyArmyParam[nIndex].paramObjectHitRange = dataContainer.QuestEnemyList[nIndex].objectHitRange;
        mEnemyArmyParam[nIndex].paramPriorityOffset = dataContainer.QuestEnemyList[nIndex].priorityOffset;
        mEnemyArmyParam[nIndex].paramIconOffset = dataContainer.QuestEnemyList[nIndex].iconOffset;
        mEnemyArmyParam[nIndex].paramHpBarOffset = dataContainer.QuestEnemyList[nIndex].hpBarOffset;
        // The summon effect sits at 75% of the HP bar offset. For example, an offset of 2.0 gives
        // 1.5.
        mEnemyArmyParam[nIndex].paramSummonEffOffsetY = (mEnemyArmyParam[nIndex].paramHpBarOffset * 0.75f) ;
        mEnemyArmyParam[nIndex].paramMultiAttackRange = dataContainer.QuestEnemyList[nIndex].searchRange;
        mEnemyArmyParam[nIndex].paramAdditionalAIType = dataContainer.QuestEnemyList[nIndex].special_enemy_type;
        mEnemyArmyParam[nIndex].paramAdditional = dataContainer.QuestEnemyList[nIndex].additional_type;
        // additional_max is multiplied by 30 on copy, so 5 becomes 150. additional_rate is copied
        // unscaled.
        mEnemyArmyParam[nIndex].paramAdditionalMax = dataContainer.QuestEnemyList[nIndex].additional_max*30;
        mEnemyArmyParam[nIndex].paramAdditionalRate = dataContainer.QuestEnemyList[nIndex].additional_rate;

        // These are whatever the leader-skill calls left in the fields zeroed at the top, or 0 if
        // nothing set them.
        mEnemyArmyParam[nIndex].leader_skill_sp = mLeaderSkillSp ;
        mEnemyArmyParam[nIndex].leader_skill_val = mLeaderSkillSpValue ;
        mEnemyArmyParam[nIndex].leader_skill_target = mLeaderSkillSpTarget ;

        // The same icon-flag mapping is applied to the unit's additional type, so a flag can come
        // from either source.
        switch((eADDITIONAL_SKILL_TYPE)mEnemyArmyParam[nIndex].paramAdditional)
        {
        case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
            mUseUnitAtkUp = true;
            break;
        case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
            mUseUnitAtkDown = true;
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
        case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
            mUseUnitAtkSlow = true;
            break;
        case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
            mUseUnitCover = true;
            break;
        }

        // Any lancer enemy turns on both slow icons, whatever its listed skills.
        if(mEnemyArmyParam[nIndex].paramArmyType == eARMY_TYPE.eLANCER)
        {
            mUseUnitSlow = true;
            mUseUnitAtkSlow = true;
        }

        // A bullet ID of 0 or more makes the unit a long-range attacker. Negative IDs, including
        // those that only give an element attack ID, keep it short-range.
        if (mEnemyArmyParam[ nIndex ].paramBulletID > -1)
            {
            	// In the condition below, && binds tighter than ||, so it means "in the first
            	// damage range or in the second one".
            	mEnemyArmyParam[ nIndex ].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;

				// damageType9,10,11,17,18,19,20
				if((mEnemyArmyParam[ nIndex ].paramDamageType >= eDAMAGE_TYPE.eYOHEI)
				&& (mEnemyArmyParam[ nIndex ].paramDamageType <= eDAMAGE_TYPE.eSYUURIKEN)
				|| (mEnemyArmyParam[ nIndex ].paramDamageType >= eDAMAGE_TYPE.eNIHITOKIRI)
				&& (mEnemyArmyParam[ nIndex ].paramDamageType <= eDAMAGE_TYPE.eUNKOWN5))
				{
					// Within those damage types, only archers and wizards stay long-range. Every
					// other army type is switched back to short-range, even though it has a
					// bullet.
					if(mEnemyArmyParam[ nIndex ].paramArmyType != eARMY_TYPE.eARCHER &&
					mEnemyArmyParam[ nIndex ].paramArmyType != eARMY_TYPE.eWIZARD )
					{
						mEnemyArmyParam[ nIndex ].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
					}
				}
            }

    	// A floor on attack speed, applied after the GvG division. Short-range units are floored
    	// at 0.25 and long-range at 0.35, so a GvG-reduced 0.2 becomes 0.25 for a short-range
    	// unit.
    	if (mEnemyArmyParam[ nIndex ].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
    	{
    		if(mEnemyArmyParam[ nIndex ].paramAttackSpeed <= 0.25f) mEnemyArmyParam[ nIndex ].paramAttackSpeed = 0.25f;
		}
    	else if (mEnemyArmyParam[ nIndex ].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
    	{
    		if(mEnemyArmyParam[ nIndex ].paramAttackSpeed <= 0.35f) mEnemyArmyParam[ nIndex ].paramAttackSpeed = 0.35f;
    	}

        // Rarity is normal unless matchless mode is on and the entry's is_rare is exactly 1.
        mEnemyArmyParam[nIndex].paramRarityType = eRARITY_TYPE.eN;

        if(mMatchlessModeFlag)
        {
            if(dataContainer.QuestEnemyList[nIndex].is_rare == 1)
            {
                mEnemyArmyParam[nIndex].paramRarityType = eRARITY_TYPE.eR;
            }
        }

        // The SP drop always comes from the data. Money and orb drops apply only in normal quests
        // and are zero in GvG, arena and tower.
        mEnemyDropItemParam[nIndex].paramDropSp = dataContainer.QuestEnemyList[nIndex].drop_sp;
        if(!mGvGModeFlag && !mArenaModeFlag && !mTowerModeFlag)
        {
        	mEnemyDropItemParam[nIndex].paramDropMoney = dataContainer.QuestEnemyList[nIndex].drop_money;
	        mEnemyDropItemParam[nIndex].paramDropGj = dataContainer.QuestEnemyList[nIndex].drop_orb;
	    }
	    else
	    {
        	mEnemyDropItemParam[nIndex].paramDropMoney = 0;
	        mEnemyDropItemParam[nIndex].paramDropGj = 0;
	    }
        // The item and badge drops are reset to "none" (-1 and rarity 0) for every enemy in every
        // mode.
        mEnemyDropItemParam[nIndex].paramDropItemID = -1;
        mEnemyDropItemParam[nIndex].paramDropBadgeID = -1;
        mEnemyDropItemParam[nIndex].paramDropItemRarity = 0;
        mEnemyDropItemParam[nIndex].paramDropBadgeRarity = 0;

        // These logs print the final stored stats next to the base values, so the size of the
        // adjustment can be checked.
        Debug.Log("Enemy");
        Debug.Log("Name : " + dataContainer.QuestEnemyList[nIndex].name);
        Debug.Log("Hp : " + dataContainer.QuestEnemyList[nIndex].last_hp);
        Debug.Log("Atk : " + dataContainer.QuestEnemyList[nIndex].last_atk);
        Debug.Log("Def : " + dataContainer.QuestEnemyList[nIndex].last_def);
        Debug.Log("HpBase : " + dataContainer.QuestEnemyList[nIndex].base_hp);
        Debug.Log("AtkBase : " + dataContainer.QuestEnemyList[nIndex].base_attack);
        Debug.Log("DefBase : " + dataContainer.QuestEnemyList[nIndex].base_defense);
        Debug.Log("AddType : " + dataContainer.QuestEnemyList[nIndex].additional_type);
        Debug.Log("AddMax : " + dataContainer.QuestEnemyList[nIndex].additional_max);
        Debug.Log("AddRate : " + dataContainer.QuestEnemyList[nIndex].additional_rate);
    }

    /// 味方属性、兵種指定カウント
    private int GetPlayerTypeCount(int target)
    {
        // The count starts at 0, so an empty QuestCardList or an unmatched target code returns 0.
        int count = 0;
        for (int index = 0; index < dataContainer.QuestCardList.Length; index++)
        {
            UserBattleCardContainer ubcc = dataContainer.QuestCardList[index];

            // Inside this switch, continue skips to the next card without counting it, while break
            // leaves the switch and reaches count++.
            switch (target)
            {
                // Codes 2 to 9 select army_type 0 to 7, one each.
                case 2: if (ubcc.army_type != 0) continue; break;
                case 3: if (ubcc.army_type != 1) continue; break;
                case 4: if (ubcc.army_type != 2) continue; break;
                case 5: if (ubcc.army_type != 3) continue; break;
                case 6: if (ubcc.army_type != 4) continue; break;
                case 7: if (ubcc.army_type != 5) continue; break;
                case 8: if (ubcc.army_type != 6) continue; break;
                case 9: if (ubcc.army_type != 7) continue; break;
                // Codes 10 to 14 select elementType 0 to 4, with no army check.
                case 10: if (ubcc.elementType != 0) continue; break;
                case 11: if (ubcc.elementType != 1) continue; break;
                case 12: if (ubcc.elementType != 2) continue; break;
                case 13: if (ubcc.elementType != 3) continue; break;
                case 14: if (ubcc.elementType != 4) continue; break;
                // みずゆみもしゅも
                case 16: case 17: case 18: case 19: case 20: case 21:
                    if (ubcc.elementType != 0) continue;
                    if (ubcc.army_type != target - 16) continue;
                    break;
                // ほのみにんむ
                case 22: case 23: case 24: case 25: case 26: case 27:
                    if (ubcc.elementType != 1) continue;
                    if (ubcc.army_type != target - 22) continue;
                    break;
                // しぜんつつけんぽう
                case 28: case 29: case 30: case 31: case 32: case 33:
                    if (ubcc.elementType != 2) continue;
                    if (ubcc.army_type != target - 28) continue;
                    break;
                // あんねくさくつねこ
                case 34: case 35: case 36: case 37: case 38: case 39:
                    if (ubcc.elementType != 3) continue;
                    if (ubcc.army_type != target - 34) continue;
                    break;
                // ひかりえつまこかは
                case 40: case 41: case 42: case 43: case 44: case 45:
                    if (ubcc.elementType != 4) continue;
                    if (ubcc.army_type != target - 40) continue;
                    break;
                // Codes 0, 1, 15, anything above 45 and any negative code match no card.
                default: continue;
            }
            // Reached only when the card passes its case's checks.
            count++;
        }
        return count;
    }
}

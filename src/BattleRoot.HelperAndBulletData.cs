/*
 * Turns raw unit data from dataContainer into battle parameter records. SetHelpData fills
 * mClanArmyParam for one help unit in several steps: it adds the clan equipment bonus to the
 * stored stats and multiplies them by any matching boost card. It then copies the fields across,
 * derives the effect ID, sets skill flags, picks short or long attack and clamps attack speed. The
 * three bullet methods copy projectile settings for the quest card, enemy and boss lists into
 * matching bullet parameter arrays, and register follow-up effect IDs through SetAddBulletID. The
 * bullet methods read paramBulletID from the army or boss records, so those records must be filled
 * before the bullet methods run.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public partial class BattleRoot : MonoBehaviour {
	
	/**
	 * @brief
	 * @note
	 *	○ヘルプ協力ステータス設定
	 *	nIndex					:配列INDEX
	 */
	private void SetHelpData( int nIndex )
	{
		// Stores the slot number in the record itself, so later code holding only the record can
		// find its place in mClanArmyParam and MusouHelpMemberList.
		mClanArmyParam[nIndex].paramPosIndex = nIndex;	// 配列INDEX

		//------------------------------------------確認用
		mCalcHp				= 0;
		mCalcAtk 			= 0;
		mCalcDef 			= 0;
		mCalcAttackSpeed	= 0.0f;
		mCalcMoveSpeed		= 0.0f;
		mCalcCritical		= 0;
		mCalcSkillCost		= 0.0f;
		mCalcAvoid			= 0;

		// クラン装備取得
		if( dataContainer.ClanEquipBattle != null )
		{

			// The additions right after this call read mCalcHp, mCalcAtk, mCalcDef and mCalcAvoid,
			// which stay at the zero set above unless this call changes them.
			adjustClanEquip( dataContainer.MusouHelpMemberList[nIndex],
							dataContainer.ClanEquipBattle.equip_id2_val,
							dataContainer.ClanEquipBattle.equip_id3_val,
							dataContainer.ClanEquipBattle.equip_id4_val);
		}
		
		//--------------------------------------------------ヘルプ
		// 協力ユニットのステータス調整
		dataContainer.MusouHelpMemberList[nIndex].last_hp		+= mCalcHp;
		// These additions change the entry stored in dataContainer itself, and later steps read it
		// back from there. Calling SetHelpData twice for the same index therefore adds the bonus
		// twice.
		dataContainer.MusouHelpMemberList[nIndex].last_atk		+= mCalcAtk;
		dataContainer.MusouHelpMemberList[nIndex].last_def		+= mCalcDef;
			
		// A negative avoidance value is left unchanged, and only values of zero or more get the
		// bonus. With mCalcAvoid 3, a value of 5 becomes 8 and a value of -1 stays -1.
		if( dataContainer.MusouHelpMemberList[nIndex].agiElementRed >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiElementRed	+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiElementBlue >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiElementBlue	+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiElementGreen >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiElementGreen	+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiElementYellow >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiElementYellow	+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiElementPurple >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiElementPurple	+= mCalcAvoid;
		}
		
		// The army-type avoidance values follow the same rule as the element ones above: only
		// values of zero or more get mCalcAvoid.
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyFencer >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyFencer		+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyLancer >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyLancer		+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyArcher >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyArcher		+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyTrooper >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyTrooper	+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyWizard >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyWizard		+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyBerserker >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyBerserker	+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyAerial >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyAerial		+= mCalcAvoid;
		}
		if( dataContainer.MusouHelpMemberList[nIndex].agiArmyEvolve >= 0 )
		{
			dataContainer.MusouHelpMemberList[nIndex].agiArmyEvolve		+= mCalcAvoid;
		}
		
		//-----------------------------------------------
		//-----------------------------------------------
		//　カードブースト
		//-----------------------------------------------
		//-----------------------------------------------
		for(int n=0 ; n < dataContainer.MusouBoostCard.Length ; n++ )
		{
			// Boost cards are matched by card_id and applied after the equipment additions, so the
			// bonus is scaled too. For example, hp 1000 plus 201 is 1201, and 1201 times 1.5 is
			// 1801.5, which the int cast truncates to 1801. If several boost entries share a
			// card_id, their multipliers compound and the last killer_boost wins.
			if(dataContainer.MusouHelpMemberList[nIndex].card_id == dataContainer.MusouBoostCard[n].card_id)
			{
				dataContainer.MusouHelpMemberList[nIndex].last_hp = (int)(dataContainer.MusouHelpMemberList[nIndex].last_hp * dataContainer.MusouBoostCard[n].boost_hp );
				dataContainer.MusouHelpMemberList[nIndex].last_atk = (int)(dataContainer.MusouHelpMemberList[nIndex].last_atk * dataContainer.MusouBoostCard[n].boost_atk );
				dataContainer.MusouHelpMemberList[nIndex].last_def = (int)(dataContainer.MusouHelpMemberList[nIndex].last_def * dataContainer.MusouBoostCard[n].boost_def );
	
				//-------------------確認---------------------------------------------
				mKillerHelpAtkRate[nIndex] = dataContainer.MusouBoostCard[n].killer_boost;
				
				// The flag is set only when the rate is above 1.1; a rate of exactly 1.1 does not
				// set it. Nothing in this method sets it back to false, so a true from an earlier
				// call stays.
				if( mKillerHelpAtkRate[nIndex] > 1.1f )
				{
					mKillerHelpUnitFlag[nIndex] = true;
				}
			}
		}
		//-----------------------------------------------
		//-----------------------------------------------
		//--------------------------------------------------
		// 協力ユニットのステータスを取得し、代入
		//--------------------------------------------------
		mClanArmyParam[nIndex].paramID  				= dataContainer.MusouHelpMemberList[nIndex].cardno;
	    // The stored ints are cast straight to enums with no range check, so an out-of-range
	    // number becomes an unnamed enum value.
	    mClanArmyParam[nIndex].paramArmyType 			= (eARMY_TYPE)dataContainer.MusouHelpMemberList[nIndex].army_type;	
	    mClanArmyParam[nIndex].paramElementType 		= (eELEMENT_TYPE)dataContainer.MusouHelpMemberList[nIndex].elementType;	
	    // Every help unit starts as short attack. Only the ranged check further down can switch it
	    // to long, and only when paramBulletID is greater than -1.
	    mClanArmyParam[nIndex].paramAttackType 			= eATTACK_TYPE.eSHORT_ATTACK;
	    mClanArmyParam[nIndex].paramDamageType 			= (eDAMAGE_TYPE)dataContainer.MusouHelpMemberList[nIndex].damageType;	
		mClanArmyParam[nIndex].paramRarityType 			= (eRARITY_TYPE)dataContainer.MusouHelpMemberList[nIndex].rarity;
		mClanArmyParam[nIndex].paramKind 				= 0;
	    mClanArmyParam[nIndex].paramImageID  			= dataContainer.MusouHelpMemberList[nIndex].cardno;	
	    mClanArmyParam[nIndex].bundleID 				= dataContainer.MusouHelpMemberList[nIndex].bundle_id;
	    mClanArmyParam[nIndex].upgradeLevel 			= dataContainer.MusouHelpMemberList[nIndex].upgrade_level;
	    mClanArmyParam[nIndex].paramSex  				= dataContainer.MusouHelpMemberList[nIndex].sex;	
	    // Hp, attack and defense are read after the equipment bonus and boost card have been
	    // applied to the member entry.
	    mClanArmyParam[nIndex].paramHp  				= dataContainer.MusouHelpMemberList[nIndex].last_hp;	
	    mClanArmyParam[nIndex].paramAttack				= dataContainer.MusouHelpMemberList[nIndex].last_atk;
	    mClanArmyParam[nIndex].paramDefense 			= dataContainer.MusouHelpMemberList[nIndex].last_def;
	    mClanArmyParam[nIndex].paramCritical  			= dataContainer.MusouHelpMemberList[nIndex].critical;
	    mClanArmyParam[nIndex].paramBulletID  			= dataContainer.MusouHelpMemberList[nIndex].bulletID;	
	    mClanArmyParam[nIndex].paramAtkSe  				= -1;
	    mClanArmyParam[nIndex].paramAtkEndSe  			= -1;

		//-----------------------------------------------
		// 徒党エフェクトID
		if(mClanArmyParam[nIndex].paramBulletID == -1)
		{
			// With no bullet (-1), the effect ID gives five slots per army type, offset by
			// element. For example, army type 2 and element 3 give 2 * 5 + 3 = 13.
			mClanArmyParam[nIndex].paramElementAtkID = (int)(mClanArmyParam[nIndex].paramArmyType) * 5 + (int)(mClanArmyParam[nIndex].paramElementType);
		}
		else if(mClanArmyParam[nIndex].paramBulletID >= 0 )
		{
			// なにも指定がない場合
			if(dataContainer.MusouHelpMemberList[nIndex].blStartEffectID == -1)
			{
				// A unit with a bullet but no start effect (-1) falls back to the same
				// army-type-times-five-plus-element formula.
				mClanArmyParam[nIndex].paramElementAtkID = (int)(mClanArmyParam[nIndex].paramArmyType) * 5 + (int)(mClanArmyParam[nIndex].paramElementType);
			}
			// 指定がある場合はそちらを参照
			else
			{
				// A start effect set on the member takes priority over the derived ID.
				mClanArmyParam[nIndex].paramElementAtkID = dataContainer.MusouHelpMemberList[nIndex].blStartEffectID;
			}
		}
		else
		{
			// Reached only for bullet IDs below -1, whose absolute value becomes the effect ID;
			// for example, -7 gives 7.
			mClanArmyParam[nIndex].paramElementAtkID = Math.Abs(mClanArmyParam[nIndex].paramBulletID);
		}

	    // ヘルプはコストも考える必要はなし
	    mClanArmyParam[nIndex].paramSummonCost = dataContainer.MusouHelpMemberList[nIndex].cost;
	    // Element and army rates are stored as whole percentages and scaled to factors here. For
	    // example, 150 becomes 1.5 and 100 becomes 1.0.
	    mClanArmyParam[nIndex].paramElementRed  		= dataContainer.MusouHelpMemberList[nIndex].elementRed * 0.01f;	
	    mClanArmyParam[nIndex].paramElementBlue  		= dataContainer.MusouHelpMemberList[nIndex].elementBlue * 0.01f;	
	    mClanArmyParam[nIndex].paramElementGreen  		= dataContainer.MusouHelpMemberList[nIndex].elementGreen * 0.01f;	
	    mClanArmyParam[nIndex].paramElementYellow 		= dataContainer.MusouHelpMemberList[nIndex].elementYellow * 0.01f;	
	    mClanArmyParam[nIndex].paramElementPurple 		= dataContainer.MusouHelpMemberList[nIndex].elementPurple * 0.01f;	
	   	mClanArmyParam[nIndex].paramArmySoldier 		= dataContainer.MusouHelpMemberList[nIndex].armySoldier * 0.01f;	
	    mClanArmyParam[nIndex].paramArmyLancer  		= dataContainer.MusouHelpMemberList[nIndex].armyLancer * 0.01f;	
	    mClanArmyParam[nIndex].paramArmyArcher  		= dataContainer.MusouHelpMemberList[nIndex].armyArcher * 0.01f;	
		mClanArmyParam[nIndex].paramArmyKnight  		= dataContainer.MusouHelpMemberList[nIndex].armyKnight * 0.01f;
	    mClanArmyParam[nIndex].paramArmyWizard  		= dataContainer.MusouHelpMemberList[nIndex].armyWizard * 0.01f;	
	    mClanArmyParam[nIndex].paramArmyBerserker  		= dataContainer.MusouHelpMemberList[nIndex].armyBerserker * 0.01f;	
	    mClanArmyParam[nIndex].paramArmyAerial  		= dataContainer.MusouHelpMemberList[nIndex].armyAerial * 0.01f;	
	    mClanArmyParam[nIndex].paramArmyEvolve  		= dataContainer.MusouHelpMemberList[nIndex].armyEvolve * 0.01f;	
	    // Avoidance values are copied unscaled and already include any mCalcAvoid bonus added
	    // above.
	    mClanArmyParam[nIndex].paramAvoidElementRed  	= dataContainer.MusouHelpMemberList[nIndex].agiElementRed;	
	    mClanArmyParam[nIndex].paramAvoidElementBlue  	= dataContainer.MusouHelpMemberList[nIndex].agiElementBlue;	
	    mClanArmyParam[nIndex].paramAvoidElementGreen  	= dataContainer.MusouHelpMemberList[nIndex].agiElementGreen;	
	    mClanArmyParam[nIndex].paramAvoidElementYellow 	= dataContainer.MusouHelpMemberList[nIndex].agiElementYellow;	
	    mClanArmyParam[nIndex].paramAvoidElementPurple 	= dataContainer.MusouHelpMemberList[nIndex].agiElementPurple;	
	    // The source and target names differ here: agiArmyFencer fills paramAvoidSoldier, matching
	    // armySoldier feeding paramArmySoldier above.
	    mClanArmyParam[nIndex].paramAvoidSoldier  		= dataContainer.MusouHelpMemberList[nIndex].agiArmyFencer;	
	    mClanArmyParam[nIndex].paramAvoidLancer  		= dataContainer.MusouHelpMemberList[nIndex].agiArmyLancer;	
	    mClanArmyParam[nIndex].paramAvoidArcher  		= dataContainer.MusouHelpMemberList[nIndex].agiArmyArcher;	
		// agiArmyTrooper fills paramAvoidKnight, the same pairing as armyKnight feeding
		// paramArmyKnight.
		mClanArmyParam[nIndex].paramAvoidKnight  		= dataContainer.MusouHelpMemberList[nIndex].agiArmyTrooper;
	    mClanArmyParam[nIndex].paramAvoidWizard			= dataContainer.MusouHelpMemberList[nIndex].agiArmyWizard;	
	    mClanArmyParam[nIndex].paramAvoidBerserker  	= dataContainer.MusouHelpMemberList[nIndex].agiArmyBerserker;	
	    mClanArmyParam[nIndex].paramAvoidAerial  		= dataContainer.MusouHelpMemberList[nIndex].agiArmyAerial;	
	    mClanArmyParam[nIndex].paramAvoidEvolve  		= dataContainer.MusouHelpMemberList[nIndex].agiArmyEvolve;	
	    mClanArmyParam[nIndex].paramMoveSpeed  			= dataContainer.MusouHelpMemberList[nIndex].moveSpeed;	
	    mClanArmyParam[nIndex].paramAttackSpeed  		= dataContainer.MusouHelpMemberList[nIndex].attackSpeed;	
	    mClanArmyParam[nIndex].paramAttackRange  		= dataContainer.MusouHelpMemberList[nIndex].attackRange;	
	    mClanArmyParam[nIndex].paramBulletHitRange  	= dataContainer.MusouHelpMemberList[nIndex].bulletHitRange;	
	    mClanArmyParam[nIndex].paramObjectHitRange  	= dataContainer.MusouHelpMemberList[nIndex].objectHitRange;	
	    mClanArmyParam[nIndex].paramPriorityOffset  	= dataContainer.MusouHelpMemberList[nIndex].priorityOffset;	
	    mClanArmyParam[nIndex].paramIconOffset  		= dataContainer.MusouHelpMemberList[nIndex].iconOffset;	
	    mClanArmyParam[nIndex].paramSummonEffOffsetX  	= dataContainer.MusouHelpMemberList[nIndex].summonEffectOffsetX;	
	    mClanArmyParam[nIndex].paramSummonEffOffsetY  	= dataContainer.MusouHelpMemberList[nIndex].summonEffectOffsetY;	
	    mClanArmyParam[nIndex].paramHitEffOffsetX  		= dataContainer.MusouHelpMemberList[nIndex].hitEffectOffsetX;	
	    mClanArmyParam[nIndex].paramHitEffOffsetY 	 	= dataContainer.MusouHelpMemberList[nIndex].hitEffectOffsetY;	
	    // searchRange is stored as paramMultiAttackRange.
	    mClanArmyParam[nIndex].paramMultiAttackRange  	= dataContainer.MusouHelpMemberList[nIndex].searchRange;
		// The additional-skill fields are set to fixed zeros here, and the member's own data is
		// not read for them.
		mClanArmyParam[nIndex].paramAdditionalAIType	= 0;
		mClanArmyParam[nIndex].paramAdditional			= 0;
		mClanArmyParam[nIndex].paramAdditionalMax		= 0;
		mClanArmyParam[nIndex].paramAdditionalRate		= 0.0f;

		//-------------------------------------------------
		// バリアやスキルON
		switch( (eADDITIONAL_SKILL_TYPE)(mClanArmyParam[nIndex].paramAdditional) )
		{
			// The switch reads paramAdditional as assigned just above. The mUseUnit flags are
			// class-wide and this method only ever sets them to true, so one help unit turning a
			// skill on keeps it on for the whole battle.
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP		:	mUseUnitAtkUp		= true;	break;	// 味方をCOST分の時間攻撃力をAOE倍にする 
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN	: 	mUseUnitAtkDown		= true;	break;	// 味方をCOST分の時間攻撃力を1/AOEする 
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP		: 	mUseUnitDefUp		= true;	break;	// 味方をCOST分の時間防御力をAOE倍にする 
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN	: 	mUseUnitDefDown		= true;	break;	// 味方をCOST分の時間防御力を1/AOEする 
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER : 	mUseUnitBarrier		= true;	break;	// 味方全員をCOST秒のバリアを張る
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW		: 	mUseUnitSlow		= true;	break;	// 敵の動きをAOE分遅くする
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS 	: 	mUseUnitDark		= true;	break;	// 敵の視界を悪くする 
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW 	: 	mUseUnitAtkSlow		= true;	break;	// 3体から5体をAOE分の時間スロウ 
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER 	:	mUseUnitCover		= true;	break;	// 味方1体の攻撃をCOST秒1/AOE秒防御する 
		}

		//-------------------------------------------------
		// ランサーのスキルON
		if( (mClanArmyParam[nIndex].paramArmyType == eARMY_TYPE.eLANCER) )
		{
			// Any help unit of lancer type turns on both slow flags, whatever its additional-skill
			// value.
			mUseUnitSlow		= true;		// 3体から5体4秒間スロウ
			mUseUnitAtkSlow		= true;		// 3体から5体をAOE分の時間スロウ 
		}

		//-------------------------------------------------
		// 遠距離攻撃判定
		if( mClanArmyParam[nIndex].paramBulletID > -1 )
		{
			// 遠距離をメインにしない
			if( ((int)(mClanArmyParam[nIndex].paramDamageType) >= 9 && (int)(mClanArmyParam[nIndex].paramDamageType) <= 11)
			 || ((int)(mClanArmyParam[nIndex].paramDamageType) >= 17 && (int)(mClanArmyParam[nIndex].paramDamageType) <= 20) )
			{
				// For damage types 9 to 11 or 17 to 20, only archers and wizards become long
				// attack and all other types stay short. Any other damage type with a bullet
				// becomes long. For example, a lancer with a bullet and damage type 10 stays
				// short, while the same lancer with damage type 5 becomes long.
				if(mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eARCHER
				&& mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eWIZARD)
				{
					// 遠距離より優先し
					mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
				}
				else
				{
					// Archers and wizards keep long attack even within the damage-type ranges that
					// force other units to short.
					mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;
				}
			}
			else
			{
				// 弓と魔法使いは遠距離タイプ
				mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;
			}

		}

		//-------------------------------------------------
		// 攻撃速度制限
		if( mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
		{
			// paramAttackType is always short or long at this point, so exactly one minimum
			// applies. For short attack the minimum is 0.25: a speed of 0.1 becomes 0.25, and 0.3
			// is unchanged.
			if( mClanArmyParam[nIndex].paramAttackSpeed <= 0.25f )
			{
				mClanArmyParam[nIndex].paramAttackSpeed = 0.25f;
			}
		}
		else if( mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
		{
			// For long attack the minimum is 0.35: a speed of 0.2 becomes 0.35.
			if( mClanArmyParam[nIndex].paramAttackSpeed <= 0.35f )
			{
				mClanArmyParam[nIndex].paramAttackSpeed = 0.35f;
			}
		}
		
		// These logs run on every call and print the slot number and image ID for the help unit.
		Debug.Log("Player");
		Debug.Log("Index = " + nIndex);
		Debug.Log("ImageID = " + mClanArmyParam[nIndex].paramImageID);
	}
	
	//------------------------------------------------------- 防衛側用
	/**
	 * @brief 防衛側ユーザーのステータス設定
	 * @note
	 */
	private void SetPlayerBulletData( int nIndex, int nDataIndex )
	{
		// 
		if(mPlayerArmyParam[nDataIndex].paramBulletID > -1)
		{
			// Runs only when mPlayerArmyParam[nDataIndex].paramBulletID is zero or more; otherwise
			// the bullet record is left as it was. The source row is read from
			// QuestCardList[nIndex], but the record written uses nDataIndex. The caller has to
			// pass the two positions correctly paired, because they can differ.
			mPlayerBulletParam[nDataIndex].paramBulletRotateType	= (eBULLET_ROTATE_TYPE)dataContainer.QuestCardList[nIndex].blBulletRotateType;
			mPlayerBulletParam[nDataIndex].paramStartAnimIndex		= dataContainer.QuestCardList[nIndex].blStartAnimIndex;
			mPlayerBulletParam[nDataIndex].paramObjectHitRange		= dataContainer.QuestCardList[nIndex].blObjectHitRange;
			mPlayerBulletParam[nDataIndex].paramDamageRange			= dataContainer.QuestCardList[nIndex].blDamageRange;
			mPlayerBulletParam[nDataIndex].paramMoveSpeed			= dataContainer.QuestCardList[nIndex].blMoveSpeed;
			mPlayerBulletParam[nDataIndex].paramMoveSpeedAcceleration= dataContainer.QuestCardList[nIndex].blMoveSpeedAcceleration;
			mPlayerBulletParam[nDataIndex].paramMoveMaxSpeed		= dataContainer.QuestCardList[nIndex].blMoveMaxSpeed;
			mPlayerBulletParam[nDataIndex].paramEffectOffsetX		= dataContainer.QuestCardList[nIndex].blEffectOffsetX;
			mPlayerBulletParam[nDataIndex].paramEffectOffsetY		= dataContainer.QuestCardList[nIndex].blEffectOffsetY;
			mPlayerBulletParam[nDataIndex].paramDamageRate			= dataContainer.QuestCardList[nIndex].blDamageRate;
			mPlayerBulletParam[nDataIndex].paramStartEffectID		= dataContainer.QuestCardList[nIndex].blStartEffectID;
			mPlayerBulletParam[nDataIndex].paramTrackEffectID		= dataContainer.QuestCardList[nIndex].blTrackEffectID;
			mPlayerBulletParam[nDataIndex].paramSubTrackEffectID	= dataContainer.QuestCardList[nIndex].blSubTrackEffectID;
			mPlayerBulletParam[nDataIndex].paramEndEffectID			= dataContainer.QuestCardList[nIndex].blEndEffectID;
			mPlayerBulletParam[nDataIndex].paramRicochetCount		= dataContainer.QuestCardList[nIndex].blRicochetCount;
			mPlayerBulletParam[nDataIndex].paramMultiDamageCount	= dataContainer.QuestCardList[nIndex].blMultiDamageCount;
			// The stored int becomes a bool: 0 gives false, and any other value, such as 1 or 2,
			// gives true.
			mPlayerBulletParam[nDataIndex].paramEndReturn			= false;
			if(dataContainer.QuestCardList[nIndex].blEndReturn != 0)
			{
				mPlayerBulletParam[nDataIndex].paramEndReturn = true;
			}
			//--------------------
			if(mPlayerBulletParam[nDataIndex].paramTrackEffectID > -1 )
			{
				// An ID of -1 means there is no effect, so only IDs of zero or more are
				// registered. The track, sub-track and end effects are each checked and registered
				// separately, and the start effect ID is not passed to SetAddBulletID here.
				SetAddBulletID(mPlayerBulletParam[nDataIndex].paramTrackEffectID);
			}
			if(mPlayerBulletParam[nDataIndex].paramSubTrackEffectID > -1 )
			{
				SetAddBulletID(mPlayerBulletParam[nDataIndex].paramSubTrackEffectID);
			}
			if(mPlayerBulletParam[nDataIndex].paramEndEffectID > -1 )
			{
				SetAddBulletID(mPlayerBulletParam[nDataIndex].paramEndEffectID);
			}
			// Of the three bullet methods, only the player one writes a dump of every bullet field
			// to the log.
			Debug.Log("=====================Bullet=========================");
			Debug.Log("id " + nDataIndex );
			Debug.Log("bullet_id " + mPlayerArmyParam[nDataIndex].paramBulletID );
			Debug.Log("rotate_type " + mPlayerBulletParam[nDataIndex].paramBulletRotateType );
			Debug.Log("start_anim " + mPlayerBulletParam[nDataIndex].paramStartAnimIndex );
			Debug.Log("objehit " + mPlayerBulletParam[nDataIndex].paramObjectHitRange );
			Debug.Log("damagerenge " + mPlayerBulletParam[nDataIndex].paramDamageRange );
			Debug.Log("move_speed " + mPlayerBulletParam[nDataIndex].paramMoveSpeed );
			Debug.Log("move_speed_a " + mPlayerBulletParam[nDataIndex].paramMoveSpeedAcceleration );
			Debug.Log("move_max " + mPlayerBulletParam[nDataIndex].paramMoveMaxSpeed );
			Debug.Log("eff_ofs_x " + mPlayerBulletParam[nDataIndex].paramEffectOffsetX );
			Debug.Log("eff_ofs_y " + mPlayerBulletParam[nDataIndex].paramEffectOffsetY );
			Debug.Log("damage_rate " + mPlayerBulletParam[nDataIndex].paramDamageRate );
			Debug.Log("start_eff " + mPlayerBulletParam[nDataIndex].paramStartEffectID );
			Debug.Log("track_eff " + mPlayerBulletParam[nDataIndex].paramTrackEffectID );
			Debug.Log("sub_eff " + mPlayerBulletParam[nDataIndex].paramSubTrackEffectID );
			Debug.Log("end_eff " + mPlayerBulletParam[nDataIndex].paramEndEffectID );
			Debug.Log("ricochet_c " + mPlayerBulletParam[nDataIndex].paramRicochetCount );
			Debug.Log("multi_damage_c " + mPlayerBulletParam[nDataIndex].paramMultiDamageCount );
			Debug.Log("end_return " + mPlayerBulletParam[nDataIndex].paramEndReturn );
			Debug.Log("======================Bullet========================");
		}
	}
	
	//------------------------------------------------------- 挑戦側用
	/**
	 * @brief 挑戦側ユーザーのステータス設定
	 * @note
	 */
	private void SetEnemyBulletData( int nIndex )
	{
		// 
		if(mEnemyArmyParam[nIndex].paramBulletID > -1)
		{
			// Unlike the player version, one index selects both the QuestEnemyList row and the
			// enemy records. The gate reads mEnemyArmyParam[nIndex].paramBulletID, so that value
			// must already be set.
			mEnemyBulletParam[nIndex].paramBulletRotateType	= (eBULLET_ROTATE_TYPE)dataContainer.QuestEnemyList[nIndex].blBulletRotateType;
			mEnemyBulletParam[nIndex].paramStartAnimIndex		= dataContainer.QuestEnemyList[nIndex].blStartAnimIndex;
			mEnemyBulletParam[nIndex].paramObjectHitRange		= dataContainer.QuestEnemyList[nIndex].blObjectHitRange;
			mEnemyBulletParam[nIndex].paramDamageRange			= dataContainer.QuestEnemyList[nIndex].blDamageRange;
			mEnemyBulletParam[nIndex].paramMoveSpeed			= dataContainer.QuestEnemyList[nIndex].blMoveSpeed;
			mEnemyBulletParam[nIndex].paramMoveSpeedAcceleration= dataContainer.QuestEnemyList[nIndex].blMoveSpeedAcceleration;
			mEnemyBulletParam[nIndex].paramMoveMaxSpeed		= dataContainer.QuestEnemyList[nIndex].blMoveMaxSpeed;
			mEnemyBulletParam[nIndex].paramEffectOffsetX		= dataContainer.QuestEnemyList[nIndex].blEffectOffsetX;
			mEnemyBulletParam[nIndex].paramEffectOffsetY		= dataContainer.QuestEnemyList[nIndex].blEffectOffsetY;
			mEnemyBulletParam[nIndex].paramDamageRate			= dataContainer.QuestEnemyList[nIndex].blDamageRate;
			mEnemyBulletParam[nIndex].paramStartEffectID		= dataContainer.QuestEnemyList[nIndex].blStartEffectID;
			mEnemyBulletParam[nIndex].paramTrackEffectID		= dataContainer.QuestEnemyList[nIndex].blTrackEffectID;
			mEnemyBulletParam[nIndex].paramSubTrackEffectID	= dataContainer.QuestEnemyList[nIndex].blSubTrackEffectID;
			mEnemyBulletParam[nIndex].paramEndEffectID			= dataContainer.QuestEnemyList[nIndex].blEndEffectID;
			mEnemyBulletParam[nIndex].paramRicochetCount		= dataContainer.QuestEnemyList[nIndex].blRicochetCount;
			mEnemyBulletParam[nIndex].paramMultiDamageCount	= dataContainer.QuestEnemyList[nIndex].blMultiDamageCount;
			mEnemyBulletParam[nIndex].paramEndReturn			= false;
			// Any nonzero value gives true, the same rule as for player bullets.
			if(dataContainer.QuestEnemyList[nIndex].blEndReturn != 0)
			{
				mEnemyBulletParam[nIndex].paramEndReturn = true;
			}
			//--------------------
			if(mEnemyBulletParam[nIndex].paramTrackEffectID > -1 )
			{
				// Track, sub-track and end effect IDs of zero or more are each registered; -1 is
				// skipped.
				SetAddBulletID(mEnemyBulletParam[nIndex].paramTrackEffectID);
			}
			if(mEnemyBulletParam[nIndex].paramSubTrackEffectID > -1 )
			{
				SetAddBulletID(mEnemyBulletParam[nIndex].paramSubTrackEffectID);
			}
			if(mEnemyBulletParam[nIndex].paramEndEffectID > -1 )
			{
				SetAddBulletID(mEnemyBulletParam[nIndex].paramEndEffectID);
			}
		}
	}
	
	//------------------------------------------------------- ボス用
	/**
	 * @brief ボスのステータス設定
	 * @note
	 */
	private void SetBossBulletData( int nIndex )
	{
		// 
		if(mBossParam[nIndex].paramBulletID > -1)
		{
			// Copies bullet settings from QuestBossList[nIndex] into mBossBulletParam[nIndex],
			// using the same single index for source and record. It runs only when
			// mBossParam[nIndex].paramBulletID is zero or more.
			mBossBulletParam[nIndex].paramBulletRotateType	= (eBULLET_ROTATE_TYPE)dataContainer.QuestBossList[nIndex].blBulletRotateType;
			mBossBulletParam[nIndex].paramStartAnimIndex		= dataContainer.QuestBossList[nIndex].blStartAnimIndex;
			mBossBulletParam[nIndex].paramObjectHitRange		= dataContainer.QuestBossList[nIndex].blObjectHitRange;
			mBossBulletParam[nIndex].paramDamageRange			= dataContainer.QuestBossList[nIndex].blDamageRange;
			mBossBulletParam[nIndex].paramMoveSpeed			= dataContainer.QuestBossList[nIndex].blMoveSpeed;
			mBossBulletParam[nIndex].paramMoveSpeedAcceleration= dataContainer.QuestBossList[nIndex].blMoveSpeedAcceleration;
			mBossBulletParam[nIndex].paramMoveMaxSpeed		= dataContainer.QuestBossList[nIndex].blMoveMaxSpeed;
			mBossBulletParam[nIndex].paramEffectOffsetX		= dataContainer.QuestBossList[nIndex].blEffectOffsetX;
			mBossBulletParam[nIndex].paramEffectOffsetY		= dataContainer.QuestBossList[nIndex].blEffectOffsetY;
			mBossBulletParam[nIndex].paramDamageRate			= dataContainer.QuestBossList[nIndex].blDamageRate;
			mBossBulletParam[nIndex].paramStartEffectID		= dataContainer.QuestBossList[nIndex].blStartEffectID;
			mBossBulletParam[nIndex].paramTrackEffectID		= dataContainer.QuestBossList[nIndex].blTrackEffectID;
			mBossBulletParam[nIndex].paramSubTrackEffectID	= dataContainer.QuestBossList[nIndex].blSubTrackEffectID;
			mBossBulletParam[nIndex].paramEndEffectID			= dataContainer.QuestBossList[nIndex].blEndEffectID;
			mBossBulletParam[nIndex].paramRicochetCount		= dataContainer.QuestBossList[nIndex].blRicochetCount;
			mBossBulletParam[nIndex].paramMultiDamageCount		= dataContainer.QuestBossList[nIndex].blMultiDamageCount;
			mBossBulletParam[nIndex].paramEndReturn			= false;
			// Any nonzero value gives true, as in the other two bullet methods.
			if(dataContainer.QuestBossList[nIndex].blEndReturn != 0)
			{
				mBossBulletParam[nIndex].paramEndReturn = true;
			}
			//--------------------
			if(mBossBulletParam[nIndex].paramTrackEffectID > -1 )
			{
				// The same -1 check as in the other two methods decides which follow-up effect IDs
				// are registered.
				SetAddBulletID(mBossBulletParam[nIndex].paramTrackEffectID);
			}
			if(mBossBulletParam[nIndex].paramSubTrackEffectID > -1 )
			{
				SetAddBulletID(mBossBulletParam[nIndex].paramSubTrackEffectID);
			}
			if(mBossBulletParam[nIndex].paramEndEffectID > -1 )
			{
				SetAddBulletID(mBossBulletParam[nIndex].paramEndEffectID);
			}
		}
	}
}

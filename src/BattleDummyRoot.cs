/*
 * Builds a complete tutorial battle setup without quest data from elsewhere, writing everything
 * into dataContainer. SetTutrialDummyParam loads two text assets chosen by its numeric argument
 * and stores their text as the map and formation XML. It then fills a quest record, five player
 * cards, three regular enemies and one boss, from literals or from small parallel arrays indexed
 * by slot. Lists the tutorial does not use are set to zero-length arrays, and the clan equipment
 * entry is set to null.
 */
using UnityEngine;
using LitJson.CalreTo;




/// <summary>
/// A Unity component whose method fills dataContainer with fixed tutorial battle data.
/// </summary>
public class BattleDummyRoot : MonoBehaviour
{

    /// <summary>
    /// nID only chooses the asset pair: with nID = 2 the loads read Tutorial2 and TutorialWave2
    /// under OnRom/BattleData/BattleTutorial, and every other value is the same for all nID. Each
    /// list is replaced with a new array on every call, so a second call discards what the first
    /// built.
    /// </summary>
    public void SetTutrialDummyParam(int nID)
    {
		// A fresh DbResQuest has every numeric field at 0 and every string null; afterwards only
		// category, battlebg and the two bgm fields are written.
		dataContainer.QuestInfo = new DbResQuest ();
		// Only in the BATTLE phase does category keep its default 0; any other phase gets 999.
		if (Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE)
			dataContainer.QuestInfo.category = 999;	//ムービーの時は背景を抜いて出す

		// These sizes drive the loops below, 5 cards and 3 enemies, so each literal table feeding
		// them needs at least that many entries or indexing throws IndexOutOfRangeException. The
		// boss array has exactly one slot, filled at index 0.
		dataContainer.QuestCardList = new UserBattleCardContainer[5];
		dataContainer.QuestEnemyList = new EnemyContainer[3];
		dataContainer.QuestBossList = new BossContainer[1];
		// Items and badges get zero-length arrays rather than null: the lists exist but hold no
		// entries.
		dataContainer.QuestItemList = new UserItemContainer[0];
		dataContainer.QuestBadgeList = new UserBadgeContainer[0];
		// A new support user keeps every field at its default except is_friend, set to 0.
		dataContainer.SupportUser = new SupportUserListContainer ();
		dataContainer.SupportUser.is_friend = 0;
		dataContainer.ClanEquipBattle = null;


		//チュートリアルリソースのロード
		TextAsset tsMapAsset = (TextAsset)Resources.Load("OnRom/BattleData/BattleTutorial/Tutorial" + nID.ToString(), typeof(TextAsset));
		// Both assets must exist under a Resources folder for the given nID; Resources.Load
		// returns null for a missing path, and the .text reads below would then throw
		// NullReferenceException.
		TextAsset tsFormationAsset = (TextAsset)Resources.Load("OnRom/BattleData/BattleTutorial/TutorialWave" + nID.ToString(), typeof(TextAsset));

		dataContainer.MapXml = tsMapAsset.text;
		dataContainer.FormationXml = tsFormationAsset.text;


		//ロードしたXMLのリソース設定
		dataContainer.QuestInfo.battlebg = 0;
		dataContainer.QuestInfo.bgm_normal = 0;
		dataContainer.QuestInfo.bgm_boss = 0;

		// Parallel per-slot tables for the five cards: entry i of each goes to card i. For card 2
		// cardno is 272 while root_id is 271; for the other four both tables hold the same number.
		int[] iTutArray1 = {177,416,272,124,361};
		int[] iTutArray2 = {177,416,271,124,361};
		int[] iTutArray3 = {0,1,2,4,5};
		int[] iTutArray4 = {2,4,0,3,1};
		int[] iTutArray5 = {300,400,400,400,400};
		short[] iTutArray6 = {-1,0,-1,-1,0};
		float[] iTutArray7 = {60.0f,120.0f,300.0f,240.0f,120.0f};
		int[] iTutArray8 = {-1,-1,0,0,-1};
		float[] iTutArray9 = {2.5f,2.2f,2.2f,2.0f, 1.6f};
		// Goes to elementRed: card 0 gets 30 and card 4 gets 800, while blue, green, yellow and
		// purple are 100 on every card.
		int[] iTutArray10 = {30,100,100,100,800};

		//カードリストのリソース作成
		for(int iCnt = 0;iCnt<dataContainer.QuestCardList.Length;iCnt++)
		{
			// The constructor sets bundle_id to -1 and upgrade_level to 0, and this loop never
			// overwrites them; fields not assigned here, such as the auto_skills arrays, stay
			// null.
			dataContainer.QuestCardList[iCnt] = new UserBattleCardContainer();
			
			// cardno, root_id, army_type, leader_skill_id, skill_id, elementType, cost, rarity,
			// evo_lv, evo_max, skill_name and skill_summary are inherited from
			// MasterCardContainer.
			dataContainer.QuestCardList[iCnt].cardno = iTutArray1[iCnt];
			dataContainer.QuestCardList[iCnt].root_id = iTutArray2[iCnt];
			// Trace for iCnt = 4: cardno 361, root_id 361, army_type 5, elementType 1, cost 400,
			// finish_type 0, attackRange 120, bulletID -1, moveSpeed 1.6, elementRed 800.
			dataContainer.QuestCardList[iCnt].army_type  = iTutArray3[iCnt];
			dataContainer.QuestCardList[iCnt].leader_skill_id  = 0;
			dataContainer.QuestCardList[iCnt].skill_id  = 0;
			dataContainer.QuestCardList[iCnt].elementType  = iTutArray4[iCnt];
			dataContainer.QuestCardList[iCnt].cost  = iTutArray5[iCnt];
			
			dataContainer.QuestCardList[iCnt].rarity = 4;
	        dataContainer.QuestCardList[iCnt].evo_lv = 0;
	        dataContainer.QuestCardList[iCnt].evo_max = 4;
	        dataContainer.QuestCardList[iCnt].user_card_id = 0;
	        dataContainer.QuestCardList[iCnt].user_id = 1;
	        dataContainer.QuestCardList[iCnt].level = 1;
	        dataContainer.QuestCardList[iCnt].elementRed = iTutArray10[iCnt];
	        dataContainer.QuestCardList[iCnt].elementBlue = 100;
	        dataContainer.QuestCardList[iCnt].elementGreen = 100;
	        dataContainer.QuestCardList[iCnt].elementYellow = 100;
	        dataContainer.QuestCardList[iCnt].elementPurple = 100;
	        dataContainer.QuestCardList[iCnt].damageType = 0;
	        // moveSpeed falls from 2.5 on card 0 to 1.6 on card 4, while attackSpeed is 2.0 on all
	        // five.
	        dataContainer.QuestCardList[iCnt].moveSpeed = iTutArray9[iCnt];
	        dataContainer.QuestCardList[iCnt].attackSpeed = 2.0f;
	        dataContainer.QuestCardList[iCnt].attackRange = iTutArray7[iCnt];
	        dataContainer.QuestCardList[iCnt].searchRange = 0.0f;
	        // Only cards 2 and 3 get bulletID 0, the rest -1; the bl fields below are written the
	        // same for every card whatever its bulletID.
	        dataContainer.QuestCardList[iCnt].bulletID = iTutArray8[iCnt];
	        dataContainer.QuestCardList[iCnt].bulletHitRange = 16.0f;
	        dataContainer.QuestCardList[iCnt].objectHitRange = 32.0f;
	        dataContainer.QuestCardList[iCnt].rushSpeedMax = 0.0f;
	        dataContainer.QuestCardList[iCnt].rushAcceleration = 0.0f;
	        dataContainer.QuestCardList[iCnt].priorityOffset = 16.0f;
	        dataContainer.QuestCardList[iCnt].iconOffset = 32.0f;
	        dataContainer.QuestCardList[iCnt].summonEffectOffsetX = 0.0f;
	        dataContainer.QuestCardList[iCnt].summonEffectOffsetY = -27.0f;
	        dataContainer.QuestCardList[iCnt].hitEffectOffsetX = 0.0f;
	        dataContainer.QuestCardList[iCnt].hitEffectOffsetY = -5f;
	        dataContainer.QuestCardList[iCnt].blBulletRotateType = 1;
	        dataContainer.QuestCardList[iCnt].blStartAnimIndex = 0;
	        dataContainer.QuestCardList[iCnt].blObjectHitRange = 32f;
	        dataContainer.QuestCardList[iCnt].blDamageRange = 0.0f;
	        dataContainer.QuestCardList[iCnt].blMoveSpeed = 15.0f;
	        dataContainer.QuestCardList[iCnt].blMoveSpeedAcceleration = 0.0f;
	        dataContainer.QuestCardList[iCnt].blMoveMaxSpeed = 15.0f;
	        dataContainer.QuestCardList[iCnt].blEffectOffsetX = 0f;
	        dataContainer.QuestCardList[iCnt].blEffectOffsetY = 0.0f;
	        dataContainer.QuestCardList[iCnt].blStartEffectID = -1;
	        dataContainer.QuestCardList[iCnt].blTrackEffectID = -1;
	        dataContainer.QuestCardList[iCnt].blSubTrackEffectID = -1;
	        dataContainer.QuestCardList[iCnt].blEndEffectID = -1;
	        dataContainer.QuestCardList[iCnt].blDamageRate = 1.0f;
	        dataContainer.QuestCardList[iCnt].blRicochetCount = 0;
	        dataContainer.QuestCardList[iCnt].blMultiDamageCount = 0;
	        dataContainer.QuestCardList[iCnt].blEndReturn = 0;
	        // All five cards share this skill text and these skill numbers; only finish_type
	        // varies, 0 on cards 1 and 4 and -1 on cards 0, 2 and 3.
	        dataContainer.QuestCardList[iCnt].skill_name = "魔槍ゲイボルグ";
	        dataContainer.QuestCardList[iCnt].skill_summary = "範囲内に闇の特大ダメージ";
	        dataContainer.QuestCardList[iCnt].damage_rate = 40.5F;
	        dataContainer.QuestCardList[iCnt].recovery_rate = 0.0F;
	        dataContainer.QuestCardList[iCnt].atk_count = 3;
	        dataContainer.QuestCardList[iCnt].eff_type = 2;
	        dataContainer.QuestCardList[iCnt].range_type = 1;
	        dataContainer.QuestCardList[iCnt].skill_cost = 100;
	        dataContainer.QuestCardList[iCnt].cutin_type = 120;
	        dataContainer.QuestCardList[iCnt].finish_type = iTutArray6[iCnt];
	        dataContainer.QuestCardList[iCnt].rangeWid = 400.0F;
	        dataContainer.QuestCardList[iCnt].rangeHei = 400.0F;
	        dataContainer.QuestCardList[iCnt].eff_id = 171;
	        dataContainer.QuestCardList[iCnt].eff_sub_id = -1;
	        dataContainer.QuestCardList[iCnt].eff_unit_id = 37;
	        dataContainer.QuestCardList[iCnt].eff_unit_sub_id = -1;
	        dataContainer.QuestCardList[iCnt].eff_alpha = 1.0F;
	        dataContainer.QuestCardList[iCnt].skill_sub = 0;
	        dataContainer.QuestCardList[iCnt].type1 = 0;
	        dataContainer.QuestCardList[iCnt].target1 = 0;
	        dataContainer.QuestCardList[iCnt].value1 = 0;
	        dataContainer.QuestCardList[iCnt].type2 = 0;
	        dataContainer.QuestCardList[iCnt].target2 = 0;
	        dataContainer.QuestCardList[iCnt].value2 = 0;
	        dataContainer.QuestCardList[iCnt].type3 = 0;
	        dataContainer.QuestCardList[iCnt].target3 = 0;
	        dataContainer.QuestCardList[iCnt].value3 = 0;
	        // Final stats and all eight army multipliers are identical on every card: atk 2500,
	        // def 2000, hp 2500, armies 100.
	        dataContainer.QuestCardList[iCnt].last_atk = 2500;
	        dataContainer.QuestCardList[iCnt].last_def = 2000;
	        dataContainer.QuestCardList[iCnt].last_hp = 2500;
	        dataContainer.QuestCardList[iCnt].armySoldier = 100;
	        dataContainer.QuestCardList[iCnt].armyLancer = 100;
	        dataContainer.QuestCardList[iCnt].armyArcher = 100;
	        dataContainer.QuestCardList[iCnt].armyKnight = 100;
	        dataContainer.QuestCardList[iCnt].armyWizard = 100;
	        dataContainer.QuestCardList[iCnt].armyBerserker = 100;
	        dataContainer.QuestCardList[iCnt].armyAerial = 100;
	        dataContainer.QuestCardList[iCnt].armyEvolve = 100;				
		}
		
		
		
		//チュートリアル敵##################################################
		int[] iTutArray11 = {32,45,49};
		// With the table above, four per-enemy tables by slot: iTutArray11 to cardno, iTutArray12
		// to last_atk, iTutArray13 to elementGreen, iTutArray14 to elementType.
		int[] iTutArray12 = {500,6000,6000};
		int[] iTutArray13 = {100,500,100};
		int[] iTutArray14 = {2,0,4};

		
		// Trace for enemy 1: cardno 45, last_atk 6000, elementGreen 500, elementType 0, with
		// last_hp and last_def at 500. Enemy 0 gets last_atk 500, the only one whose last_atk
		// equals its base_attack.
		for(int iCnt = 0;iCnt<dataContainer.QuestEnemyList.Length;iCnt++)
		{
			// The constructor sets bundle_id to -1 and upgrade_level to 0; this loop leaves both,
			// and writes id as 0 and the same name for all three enemies.
			dataContainer.QuestEnemyList[iCnt] = new EnemyContainer();
			dataContainer.QuestEnemyList[iCnt].drop_sp = 50;
			dataContainer.QuestEnemyList[iCnt].drop_money = 50;
			dataContainer.QuestEnemyList[iCnt].drop_orb = 50;
			dataContainer.QuestEnemyList[iCnt].level = 1;
			dataContainer.QuestEnemyList[iCnt].id = 0;
			dataContainer.QuestEnemyList[iCnt].cardno = iTutArray11[iCnt];
			
			dataContainer.QuestEnemyList[iCnt].name = "ゴブリン剣兵";
			dataContainer.QuestEnemyList[iCnt].army_type = 0;
			dataContainer.QuestEnemyList[iCnt].enemy_kind = 0;
			dataContainer.QuestEnemyList[iCnt].critical = 0;
			dataContainer.QuestEnemyList[iCnt].base_hp = 500;
			dataContainer.QuestEnemyList[iCnt].base_attack = 500;
			dataContainer.QuestEnemyList[iCnt].base_defense = 500;
			dataContainer.QuestEnemyList[iCnt].growth_hp = 10;
			dataContainer.QuestEnemyList[iCnt].growth_attack = 10;
			dataContainer.QuestEnemyList[iCnt].growth_defense = 10;
			dataContainer.QuestEnemyList[iCnt].player_attack = 0;
			dataContainer.QuestEnemyList[iCnt].elementType = iTutArray14[iCnt];
			dataContainer.QuestEnemyList[iCnt].elementRed = 100;
			dataContainer.QuestEnemyList[iCnt].elementBlue = 100;
			dataContainer.QuestEnemyList[iCnt].elementGreen = iTutArray13[iCnt];
			dataContainer.QuestEnemyList[iCnt].elementYellow = 100;
			dataContainer.QuestEnemyList[iCnt].elementPurple = 100;
			dataContainer.QuestEnemyList[iCnt].moveSpeed = 2.1f;
			dataContainer.QuestEnemyList[iCnt].attackSpeed = 1.2f;
			dataContainer.QuestEnemyList[iCnt].attackRange = 60.0f;
			dataContainer.QuestEnemyList[iCnt].bulletID = -1;
			dataContainer.QuestEnemyList[iCnt].bulletHitRange = 16.0f;
			dataContainer.QuestEnemyList[iCnt].objectHitRange = 32.0f;
			dataContainer.QuestEnemyList[iCnt].priorityOffset = 16.0f;
			dataContainer.QuestEnemyList[iCnt].iconOffset = 32f;
			dataContainer.QuestEnemyList[iCnt].hpBarOffset = -64.0f;
			dataContainer.QuestEnemyList[iCnt].sub = 0;
			dataContainer.QuestEnemyList[iCnt].blBulletRotateType = 0;
			dataContainer.QuestEnemyList[iCnt].blStartAnimIndex = 0;
			dataContainer.QuestEnemyList[iCnt].blObjectHitRange = 0.0f;
			dataContainer.QuestEnemyList[iCnt].blDamageRange = 0.0f;
			dataContainer.QuestEnemyList[iCnt].blMoveSpeed = 0.0f;
			dataContainer.QuestEnemyList[iCnt].blMoveSpeedAcceleration = 0.0f;
			dataContainer.QuestEnemyList[iCnt].blMoveMaxSpeed = 0.0f;
			dataContainer.QuestEnemyList[iCnt].blEffectOffsetX = 0f;
			dataContainer.QuestEnemyList[iCnt].blEffectOffsetY = 0.0f;
			// Enemies get 0 for the four bl effect IDs, where the cards above get -1; bulletID is
			// -1 for every enemy.
			dataContainer.QuestEnemyList[iCnt].blStartEffectID = 0;
			dataContainer.QuestEnemyList[iCnt].blTrackEffectID = 0;
			dataContainer.QuestEnemyList[iCnt].blSubTrackEffectID = 0;
			dataContainer.QuestEnemyList[iCnt].blEndEffectID = 0;
			dataContainer.QuestEnemyList[iCnt].blDamageRate = 1.0f;
			dataContainer.QuestEnemyList[iCnt].blRicochetCount = 0;
			dataContainer.QuestEnemyList[iCnt].blMultiDamageCount = 0;
			dataContainer.QuestEnemyList[iCnt].blEndReturn = 0;
			dataContainer.QuestEnemyList[iCnt].last_hp = 500;
			dataContainer.QuestEnemyList[iCnt].last_atk = iTutArray12[iCnt];
			dataContainer.QuestEnemyList[iCnt].last_def = 500;
			dataContainer.QuestEnemyList[iCnt].armySoldier = 100;
			dataContainer.QuestEnemyList[iCnt].armyLancer = 100;
			dataContainer.QuestEnemyList[iCnt].armyArcher = 100;
			dataContainer.QuestEnemyList[iCnt].armyKnight = 100;
			dataContainer.QuestEnemyList[iCnt].armyWizard = 100;
			dataContainer.QuestEnemyList[iCnt].armyBerserker = 100;
			dataContainer.QuestEnemyList[iCnt].armyAerial = 100;
			dataContainer.QuestEnemyList[iCnt].armyEvolve = 100;			
			
		}
		
		
		
		//チュートリアルボス##################################################
		dataContainer.QuestBossList[0] = new BossContainer();
		// The boss drops nothing, against 50 SP, money and orb for each regular enemy.
		dataContainer.QuestBossList[0].drop_sp = 0;
		dataContainer.QuestBossList[0].drop_money = 0;
		dataContainer.QuestBossList[0].drop_orb = 0;

	
		dataContainer.QuestBossList[0].level = 1;
		dataContainer.QuestBossList[0].add_level = 0;
		dataContainer.QuestBossList[0].id = 0;
		dataContainer.QuestBossList[0].cardno = 0;
		dataContainer.QuestBossList[0].name = "グリフォン";
		dataContainer.QuestBossList[0].army_type = 7;
		dataContainer.QuestBossList[0].enemy_kind = 3;
		dataContainer.QuestBossList[0].critical = 0;
		dataContainer.QuestBossList[0].base_hp = 6000;
		dataContainer.QuestBossList[0].base_attack = 2000;
		dataContainer.QuestBossList[0].base_defense = 2500;
		dataContainer.QuestBossList[0].growth_hp = 10;
		dataContainer.QuestBossList[0].growth_attack = 10;
		dataContainer.QuestBossList[0].growth_defense = 10;
		dataContainer.QuestBossList[0].player_attack = 0;
		// Anger values are stored as given: attack 500, hp 70, probability 0 and a 300 by 100 area
		// in anger_wid and anger_hei; anger_hit_type is never set and stays 0.
		dataContainer.QuestBossList[0].anger_attack = 500;
		dataContainer.QuestBossList[0].anger_hp = 70;
		dataContainer.QuestBossList[0].anger_probability = 0;
		dataContainer.QuestBossList[0].anger_wid = 300f;
		dataContainer.QuestBossList[0].anger_hei = 100f;
		dataContainer.QuestBossList[0].move_time = 3f;
		dataContainer.QuestBossList[0].wait_time = 5f;
		dataContainer.QuestBossList[0].push_power = 15f;
		dataContainer.QuestBossList[0].anger_push_power = 20f;

		dataContainer.QuestBossList[0].elementType = 2;
		dataContainer.QuestBossList[0].elementRed = 100;
		dataContainer.QuestBossList[0].elementBlue = 100;
		dataContainer.QuestBossList[0].elementGreen = 100;
		dataContainer.QuestBossList[0].elementYellow = 100;
		dataContainer.QuestBossList[0].elementPurple = 100;
		dataContainer.QuestBossList[0].moveSpeed = 1.5f;
		dataContainer.QuestBossList[0].attackSpeed = 4.0f;
		dataContainer.QuestBossList[0].attackRange = 240.0f;
		dataContainer.QuestBossList[0].bulletID = -1;
		dataContainer.QuestBossList[0].bulletHitRange = 32f;
		dataContainer.QuestBossList[0].objectHitRange = 64f;
		dataContainer.QuestBossList[0].priorityOffset = 16f;
		dataContainer.QuestBossList[0].iconOffset = 32f;
		dataContainer.QuestBossList[0].hpBarOffset = -32f;
		// drawOffset exists only on BossContainer; here it is -100, and hpBarOffset is -32 against
		// -64 on the regular enemies.
		dataContainer.QuestBossList[0].drawOffset = -100f;
		dataContainer.QuestBossList[0].sub = 0;
		dataContainer.QuestBossList[0].blBulletRotateType = 0;
		dataContainer.QuestBossList[0].blStartAnimIndex = 0;
		dataContainer.QuestBossList[0].blObjectHitRange = 0f;
		dataContainer.QuestBossList[0].blDamageRange = 0f;
		dataContainer.QuestBossList[0].blMoveSpeed = 0f;
		dataContainer.QuestBossList[0].blMoveSpeedAcceleration = 0f;
		dataContainer.QuestBossList[0].blMoveMaxSpeed = 0f;
		dataContainer.QuestBossList[0].blEffectOffsetX = 0f;
		dataContainer.QuestBossList[0].blEffectOffsetY = 0f;
		dataContainer.QuestBossList[0].blStartEffectID = 0;
		dataContainer.QuestBossList[0].blTrackEffectID = 0;
		dataContainer.QuestBossList[0].blSubTrackEffectID = 0;
		dataContainer.QuestBossList[0].blEndEffectID = 0;
		dataContainer.QuestBossList[0].blDamageRate = 1.0f;
		dataContainer.QuestBossList[0].blRicochetCount = 0;
		dataContainer.QuestBossList[0].blMultiDamageCount = 0;
		// The boss's army and agi fields are never assigned here, so they stay 0, whereas each
		// regular enemy gets 100 for every army field.
		dataContainer.QuestBossList[0].blEndReturn = 0;
	}
	

}

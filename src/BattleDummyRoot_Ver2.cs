/*
 * Fills the shared dataContainer with a fixed tutorial battle: five player cards, three enemies
 * and one boss, plus map and formation text read from Resources. SetTutrialDummyParam replaces
 * every quest list with new arrays and new objects, so nothing from an earlier quest carries over.
 * Per-card and per-enemy values come from small parallel arrays indexed by slot; every other field
 * gets one shared constant.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleDummyRoot_Ver2 : MonoBehaviour
{
	/// <summary>
	/// nID picks which pair of tutorial text assets is read; every other value is the same
	/// whichever nID is passed.
	/// </summary>
	public void SetTutrialDummyParam(int nID)
	{
		//初期化
		dataContainer.QuestInfo = new LitJson.CalreTo.DbResQuest();
		
		// category is set to 999 only outside the BATTLE tutorial phase; in that phase it keeps
		// the new object's default.
		if(Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE){
			dataContainer.QuestInfo.category = 999;
		}

		// These lengths drive the loops below: five card slots, three enemy slots and one boss
		// slot.
		dataContainer.QuestCardList = new LitJson.CalreTo.UserBattleCardContainer[5];
		dataContainer.QuestEnemyList = new LitJson.CalreTo.EnemyContainer[3];
		dataContainer.QuestBossList = new LitJson.CalreTo.BossContainer[1];
		// Items and badges get empty arrays rather than null, so code that walks them sees zero
		// entries.
		dataContainer.QuestItemList = new LitJson.CalreTo.UserItemContainer[0];
		dataContainer.QuestBadgeList = new LitJson.CalreTo.UserBadgeContainer[0];
		dataContainer.SupportUser = new LitJson.CalreTo.SupportUserListContainer();
		
		// A new support user is created and only is_friend is set; the clan equipment slot is
		// cleared to null.
		dataContainer.SupportUser.is_friend = 0;
		dataContainer.ClanEquipBattle = null;
		
		//XMLデータ読み込み
		TextAsset mapXml = (TextAsset)Resources.Load("OnRom/BattleData/BattleTutorial/Tutorial" + nID + "_Ver2", typeof(TextAsset));
		TextAsset formationXml = (TextAsset)Resources.Load("OnRom/BattleData/BattleTutorial/TutorialWave" + nID + "_Ver2", typeof(TextAsset));
		
		// Both assets must exist for the given nID; Resources.Load returns null for a missing path
		// and reading text then throws.
		dataContainer.MapXml = mapXml.text;
		dataContainer.FormationXml = formationXml.text;

		// Background and both music fields are set to 0.
		dataContainer.QuestInfo.battlebg = 0;
		dataContainer.QuestInfo.bgm_normal = 0;
		dataContainer.QuestInfo.bgm_boss = 0;

		// Each array below holds one value per card slot and must have at least five entries, or
		// the loop throws an index error. Card number and root id lists carry the same values.
		int[] quest_card_no_list = new int[]{1312,4100,1295,361	,737};
		int[] root_id_list 		 = new int[]{1312,4100,1295,361	,737};
		int[] army_type_list 	 = new int[]{2	,0	  ,0   ,5	,3	};
		int[] elementtType_list  = new int[]{2  , 4    ,0   ,1	,3 	};
		int[] cost_list 		 = new int[]{100,100  , 100,100	,100 }; 
		int[] damage_type_list	 = new int[]{3  ,0	  ,0	,0	,0};
		float[] attack_range_list = new float[]{440, 60,60,120,60};
		int[]   bullet_id_list	  = new int[]{202, -1 ,-1,-1, -1};
		float[] move_speed         = new float[]{ 2.7f,3f,3f,2.5f,3.2f};
		int[] last_level		   = new int[]{100,100,100,100,100};
		int[] last_atk			   = new int[]{900,3000,2700,2700,2700 };

		// naido,ふつう,ふつう,ふつう,ちょっと速い
		for(int i = 0; i < dataContainer.QuestCardList.Length; i++){
			dataContainer.QuestCardList[i] = new LitJson.CalreTo.UserBattleCardContainer();
			
			dataContainer.QuestCardList[i].cardno                 = quest_card_no_list[i];//1312,4100,1295,361	,737};
			dataContainer.QuestCardList[i].root_id                = root_id_list[i];	//1312,4100,1295,361	,737};
			dataContainer.QuestCardList[i].army_type              = army_type_list[i];//2	,0	  ,0   ,5	,3	};
			// Skill ids, rarity 4, evo values, user ids and level 1 are the same for all five
			// slots.
			dataContainer.QuestCardList[i].leader_skill_id        = 0;
			dataContainer.QuestCardList[i].skill_id               = 0;
			dataContainer.QuestCardList[i].elementType            = elementtType_list[i];
			dataContainer.QuestCardList[i].cost                   = cost_list[i];
			dataContainer.QuestCardList[i].rarity                 = 4;
			dataContainer.QuestCardList[i].evo_lv                 = 0;
			dataContainer.QuestCardList[i].evo_max                = 4;
			dataContainer.QuestCardList[i].user_card_id           = 0;
			dataContainer.QuestCardList[i].user_id           	  = 1;
			dataContainer.QuestCardList[i].level            	  = 1;	

			// All five element fields are 100 for every card.
			dataContainer.QuestCardList[i].elementRed           = 100;
			dataContainer.QuestCardList[i].elementBlue          = 100;
			dataContainer.QuestCardList[i].elementGreen         = 100;
			dataContainer.QuestCardList[i].elementYellow        = 100;
			dataContainer.QuestCardList[i].elementPurple        = 100;

			dataContainer.QuestCardList[i].damageType             = damage_type_list[i];//3  ,0	  ,0	,0	,0};
			// Move speed is per slot; attack speed is 2.0 for every card.
			dataContainer.QuestCardList[i].moveSpeed = move_speed[i];
			dataContainer.QuestCardList[i].attackSpeed            = 2.0f;

			dataContainer.QuestCardList[i].attackRange            = attack_range_list[i];
			// Search range, hit ranges and offsets below are shared constants, not per slot.
			dataContainer.QuestCardList[i].searchRange            = 0;
			dataContainer.QuestCardList[i].bulletID               = bullet_id_list[i];
			dataContainer.QuestCardList[i].bulletHitRange         = 16;
			dataContainer.QuestCardList[i].objectHitRange         = 32;
			dataContainer.QuestCardList[i].rushSpeedMax           = 0;
			dataContainer.QuestCardList[i].rushAcceleration       = 0;
			dataContainer.QuestCardList[i].priorityOffset         = 16;
			dataContainer.QuestCardList[i].iconOffset             = 32;

			dataContainer.QuestCardList[i].summonEffectOffsetX    = 0;
			dataContainer.QuestCardList[i].summonEffectOffsetY    = -27;
			dataContainer.QuestCardList[i].hitEffectOffsetX       = 0;
			dataContainer.QuestCardList[i].hitEffectOffsetY       = -5;
            // ボウリング
            dataContainer.QuestCardList[i].blBulletRotateType     = 1;
			// The bl fields are shared by all five cards, unlike the enemies and boss, which get 0
			// for most of them.
			dataContainer.QuestCardList[i].blStartAnimIndex       = 0;
			dataContainer.QuestCardList[i].blObjectHitRange       = 32;
			dataContainer.QuestCardList[i].blDamageRange          = 0;
			dataContainer.QuestCardList[i].blMoveSpeed            = 30;
			dataContainer.QuestCardList[i].blMoveSpeedAcceleration= 0;
			dataContainer.QuestCardList[i].blMoveMaxSpeed         = 30;
			dataContainer.QuestCardList[i].blEffectOffsetX        = 0;
			dataContainer.QuestCardList[i].blEffectOffsetY        = 0;

			// Start and track effects use fixed ids; -1 is used for the sub track and end effects.
			dataContainer.QuestCardList[i].blStartEffectID        = 50;
			dataContainer.QuestCardList[i].blTrackEffectID        = 41;
			dataContainer.QuestCardList[i].blSubTrackEffectID     = -1;
			dataContainer.QuestCardList[i].blEndEffectID          = -1;
			dataContainer.QuestCardList[i].blDamageRate           = 1.0f;
			dataContainer.QuestCardList[i].blRicochetCount        = 0;
			dataContainer.QuestCardList[i].blMultiDamageCount     = 0;
			dataContainer.QuestCardList[i].blEndReturn        	  = 0;
            
			// Every card slot gets the same skill name and summary text.
			dataContainer.QuestCardList[i].skill_name             = "パンデモニウム";
			dataContainer.QuestCardList[i].skill_summary          = "範囲内に闇の特大ダメージ";
			
			
			// Skill damage, count, effect and range values are the same for all five slots.
			dataContainer.QuestCardList[i].damage_rate            = 100;
			dataContainer.QuestCardList[i].recovery_rate          = 0;
			dataContainer.QuestCardList[i].atk_count              = 2;
			dataContainer.QuestCardList[i].eff_type               = 2;
			dataContainer.QuestCardList[i].range_type             = 1;
			
			dataContainer.QuestCardList[i].skill_cost             = 100;
			dataContainer.QuestCardList[i].cutin_type             = 120;
			dataContainer.QuestCardList[i].finish_type            = 0;
			
			// Skill area is 600 by 400 for every card, with one shared effect id set.
			dataContainer.QuestCardList[i].rangeWid               = 600;
			dataContainer.QuestCardList[i].rangeHei               = 400;
			dataContainer.QuestCardList[i].eff_id                 = 826;
			dataContainer.QuestCardList[i].eff_sub_id             = -1;
			dataContainer.QuestCardList[i].eff_unit_id            = 37;
			dataContainer.QuestCardList[i].eff_unit_sub_id        = -1;
			
			dataContainer.QuestCardList[i].eff_alpha              = 1.0f;
			dataContainer.QuestCardList[i].skill_sub              = 0;
			// All three type, target and value sets are zero for every card.
			dataContainer.QuestCardList[i].type1                  = 0;
			dataContainer.QuestCardList[i].target1                = 0;
			dataContainer.QuestCardList[i].value1                 = 0;
			dataContainer.QuestCardList[i].type2                  = 0;
			dataContainer.QuestCardList[i].target2                = 0;
			dataContainer.QuestCardList[i].value2                 = 0;
			dataContainer.QuestCardList[i].type3                  = 0;
			dataContainer.QuestCardList[i].target3                = 0;
			dataContainer.QuestCardList[i].value3                 = 0;
			
			// Only last_atk varies by slot (900, 3000, 2700, 2700, 2700); last_def 2000 and
			// last_hp 2500 are shared.
			dataContainer.QuestCardList[i].last_atk = last_atk[i];
			dataContainer.QuestCardList[i].last_def = 2000;
			dataContainer.QuestCardList[i].last_hp = 2500;
			// Every army field is 100 for each card.
			dataContainer.QuestCardList[i].armyArcher = 100;
			dataContainer.QuestCardList[i].armyKnight = 100;
			dataContainer.QuestCardList[i].armyWizard = 100;
			dataContainer.QuestCardList[i].armyBerserker = 100;
			dataContainer.QuestCardList[i].armyAerial = 100;
			dataContainer.QuestCardList[i].armyEvolve = 100;
			dataContainer.QuestCardList[i].armyLancer = 100;
			dataContainer.QuestCardList[i].armySoldier = 100;
		}

		// One value per enemy slot; each of these arrays needs at least three entries to match
		// QuestEnemyList.
		int[] enemy_quest_card_no_list = new int[]{ 30,49,36};			//ゴブリン剣兵、ドレイク、死者王
		int[] enemy_last_atk_list      = new int[]{ 3000,3000,18000};	//ゴブリン剣兵、ドレイク、死者王
		float[] enemy_attack_range_list = new float[]{ 60,60,120};		//ゴブリン剣兵、ドレイク、死者王
		int[] enemy_element_list        = new int[]{0,4,1};		//ゴブリン剣兵、ドレイク、死者王
		int[] enemy_last_hp_list        = new int[]{300,800,700};		//ゴブリン剣兵、ドレイク、死者王

		// Example: enemy 0 gets cardno 30, last_atk 3000, attackRange 60, elementType 0, last_hp
		// 300; enemy 2 gets cardno 49's neighbour 36, last_atk 18000, range 120, element 1,
		// last_hp 700.
		for(int i = 0; i < dataContainer.QuestEnemyList.Length; i++){
			dataContainer.QuestEnemyList[i] = new LitJson.CalreTo.EnemyContainer();
			
			// Drops, level and id are the same for all three enemies.
			dataContainer.QuestEnemyList[i].drop_sp               = 50;
			dataContainer.QuestEnemyList[i].drop_money            = 50;
			dataContainer.QuestEnemyList[i].drop_orb              = 50;
			dataContainer.QuestEnemyList[i].level                 = 1;
			dataContainer.QuestEnemyList[i].id                    = 0;
			
			//ゴブリン剣兵
			dataContainer.QuestEnemyList[i].cardno                = enemy_quest_card_no_list[i] ;
			// Name, army_type and enemy_kind are identical for all three enemies; only the fields
			// read from the arrays above differ.
			dataContainer.QuestEnemyList[i].name                  = "ゴブリン剣兵";
			dataContainer.QuestEnemyList[i].army_type             = 0;
			dataContainer.QuestEnemyList[i].enemy_kind            = 0;
			dataContainer.QuestEnemyList[i].critical              = 0;
			dataContainer.QuestEnemyList[i].base_hp               = 500;

			dataContainer.QuestEnemyList[i].base_attack           = 500;
			
			// Slot 0 overrides the base attack of 500 with 2000; slots 1 and 2 keep 500.
			if(i == 0){
				dataContainer.QuestEnemyList[i].base_attack = 2000;
			}

			dataContainer.QuestEnemyList[i].base_defense          = 500;
			dataContainer.QuestEnemyList[i].growth_hp             = 10;
			dataContainer.QuestEnemyList[i].growth_attack         = 10;
			dataContainer.QuestEnemyList[i].growth_defense        = 10;
			dataContainer.QuestEnemyList[i].player_attack         = 0;
			// elementType comes from the per-enemy array; the five element fields below are shared
			// constants.
			dataContainer.QuestEnemyList[i].elementType 		  = enemy_element_list[i];

			dataContainer.QuestEnemyList[i].elementRed            = 100;
			dataContainer.QuestEnemyList[i].elementBlue           = 100;
			dataContainer.QuestEnemyList[i].elementGreen          = 100;
			// Yellow is set to 1000 for every enemy, while the other four element fields stay at
			// 100.
			dataContainer.QuestEnemyList[i].elementYellow         = 1000;
			dataContainer.QuestEnemyList[i].elementPurple         = 100;

			// Every army field is 100 for each enemy.
			dataContainer.QuestEnemyList[i].armyArcher            = 100;
			dataContainer.QuestEnemyList[i].armyKnight            = 100;
			dataContainer.QuestEnemyList[i].armyWizard            = 100;
			dataContainer.QuestEnemyList[i].armyBerserker         = 100;
			dataContainer.QuestEnemyList[i].armyAerial            = 100;
			dataContainer.QuestEnemyList[i].armyEvolve            = 100;
			dataContainer.QuestEnemyList[i].armyLancer            = 100;
			dataContainer.QuestEnemyList[i].armySoldier           = 100;
			// Move speed 2.1 and attack speed 4.2 are shared by all three enemies.
			dataContainer.QuestEnemyList[i].moveSpeed             = 2.1f;

			dataContainer.QuestEnemyList[i].attackSpeed = 4.2f;
			
			// Attack range is the only per-enemy field in this block; the bullet, hit ranges and
			// offsets are shared.
			dataContainer.QuestEnemyList[i].attackRange           = enemy_attack_range_list[i];
			dataContainer.QuestEnemyList[i].bulletID              = -1;
			dataContainer.QuestEnemyList[i].bulletHitRange        = 16;
			dataContainer.QuestEnemyList[i].objectHitRange        = 32;
			dataContainer.QuestEnemyList[i].priorityOffset        = 16;
			dataContainer.QuestEnemyList[i].iconOffset            = 32;
			dataContainer.QuestEnemyList[i].hpBarOffset           = -64;
			dataContainer.QuestEnemyList[i].sub                   = 0;
            // ボウリング
            dataContainer.QuestEnemyList[i].blBulletRotateType    = 0;
			// Enemies get 0 for the bl fields, with a damage rate of 1.0.
			dataContainer.QuestEnemyList[i].blStartAnimIndex      = 0;
			dataContainer.QuestEnemyList[i].blObjectHitRange      = 0;
			dataContainer.QuestEnemyList[i].blDamageRange         = 0;
			dataContainer.QuestEnemyList[i].blMoveSpeed           = 0;
			dataContainer.QuestEnemyList[i].blMoveSpeedAcceleration = 0;
			dataContainer.QuestEnemyList[i].blMoveMaxSpeed        = 0;
			dataContainer.QuestEnemyList[i].blEffectOffsetX       = 0;
			dataContainer.QuestEnemyList[i].blEffectOffsetY       = 0;
			dataContainer.QuestEnemyList[i].blStartEffectID       = 0;
			dataContainer.QuestEnemyList[i].blTrackEffectID       = 0;
			dataContainer.QuestEnemyList[i].blSubTrackEffectID    = 0;
			dataContainer.QuestEnemyList[i].blEndEffectID         = 0;
			dataContainer.QuestEnemyList[i].blDamageRate          = 1.0f;
			dataContainer.QuestEnemyList[i].blRicochetCount       = 0;
			dataContainer.QuestEnemyList[i].blMultiDamageCount    = 0;
			dataContainer.QuestEnemyList[i].blEndReturn    = 0;

			// last_hp and last_atk come from the per-enemy arrays; last_def is 500 for all.
			dataContainer.QuestEnemyList[i].last_hp           = enemy_last_hp_list[i];
			dataContainer.QuestEnemyList[i].last_atk          = enemy_last_atk_list[i];
			dataContainer.QuestEnemyList[i].last_def          = 500;
		}
		// The boss is a single fixed entry, set directly rather than through a loop.
		dataContainer.QuestBossList[0] = new LitJson.CalreTo.BossContainer();
		

		// The boss has no drops; add_level appears here and not on the enemies.
		dataContainer.QuestBossList[0].drop_sp                = 0;
		dataContainer.QuestBossList[0].drop_money             = 0;
		dataContainer.QuestBossList[0].drop_orb               = 0;
		dataContainer.QuestBossList[0].level                  = 1;
		dataContainer.QuestBossList[0].add_level              = 0;
		dataContainer.QuestBossList[0].id                     = 0;
		//グリフォン
		dataContainer.QuestBossList[0].cardno                 = 0;			
		dataContainer.QuestBossList[0].name                   = "グリフォン";			
		dataContainer.QuestBossList[0].army_type              = 7;	
		dataContainer.QuestBossList[0].enemy_kind             = 3;
		dataContainer.QuestBossList[0].critical               = 0;
		// Base stats are fixed for the boss, with growth 10 on each.
		dataContainer.QuestBossList[0].base_hp                = 10000;
		dataContainer.QuestBossList[0].base_attack            = 2700;
		dataContainer.QuestBossList[0].base_defense           = 4600;
		dataContainer.QuestBossList[0].growth_hp              = 10;
		dataContainer.QuestBossList[0].growth_attack          = 10;
		dataContainer.QuestBossList[0].growth_defense         = 10;
		dataContainer.QuestBossList[0].player_attack          = 0;
		// The anger fields are set only on the boss; anger_probability is 0.
		dataContainer.QuestBossList[0].anger_attack           = 500;
		dataContainer.QuestBossList[0].anger_hp               = 70;
		dataContainer.QuestBossList[0].anger_probability      = 0;
		dataContainer.QuestBossList[0].anger_wid              = 300;
		dataContainer.QuestBossList[0].anger_hei              = 100;
		// Timing and push values are fixed for the boss, with a separate push value for the anger
		// state.
		dataContainer.QuestBossList[0].move_time              = 3.0f;
		dataContainer.QuestBossList[0].wait_time              = 5.0f;
		dataContainer.QuestBossList[0].push_power             = 15.0f;
		dataContainer.QuestBossList[0].anger_push_power       = 20.0f;
		// elementType is 2 and all five element fields are 100.
		dataContainer.QuestBossList[0].elementType            = 2;
		dataContainer.QuestBossList[0].elementRed             = 100;
		dataContainer.QuestBossList[0].elementBlue            = 100;
		dataContainer.QuestBossList[0].elementGreen           = 100;
		dataContainer.QuestBossList[0].elementYellow          = 100;
		dataContainer.QuestBossList[0].elementPurple          = 100;

		// Every army field is 100 for the boss.
		dataContainer.QuestBossList[0].armyArcher             = 100;
		dataContainer.QuestBossList[0].armyKnight             = 100;
		dataContainer.QuestBossList[0].armyWizard             = 100;
		dataContainer.QuestBossList[0].armyBerserker          = 100;
		dataContainer.QuestBossList[0].armyAerial             = 100;
		dataContainer.QuestBossList[0].armyEvolve             = 100;
		dataContainer.QuestBossList[0].armyLancer             = 100;
		dataContainer.QuestBossList[0].armySoldier            = 100;
        
		// Move speed is 1.5 and attack speed 4.0.
		dataContainer.QuestBossList[0].moveSpeed              = 1.5f;

		dataContainer.QuestBossList[0].attackSpeed = 4.0f;
		
		// Range and hit sizes are larger than the enemies' values (240, 32, 64); drawOffset is set
		// only on the boss.
		dataContainer.QuestBossList[0].attackRange            = 240;
		dataContainer.QuestBossList[0].bulletID               = -1;
		dataContainer.QuestBossList[0].bulletHitRange         = 32;
		dataContainer.QuestBossList[0].objectHitRange         = 64;
		dataContainer.QuestBossList[0].priorityOffset         = 16;
		dataContainer.QuestBossList[0].iconOffset             = 32;
		dataContainer.QuestBossList[0].hpBarOffset            = -32;
		dataContainer.QuestBossList[0].drawOffset             = -100;
		dataContainer.QuestBossList[0].sub                    = 0;
        // ボウリング
        dataContainer.QuestBossList[0].blBulletRotateType     = 0;
		// The boss gets 0 for the bl fields, with a damage rate of 1.0.
		dataContainer.QuestBossList[0].blStartAnimIndex       = 0;
		dataContainer.QuestBossList[0].blObjectHitRange       = 0;
		dataContainer.QuestBossList[0].blDamageRange          = 0;
		dataContainer.QuestBossList[0].blMoveSpeed            = 0;
		dataContainer.QuestBossList[0].blMoveSpeedAcceleration= 0;
		dataContainer.QuestBossList[0].blMoveMaxSpeed         = 0;
		dataContainer.QuestBossList[0].blEffectOffsetX        = 0;
		dataContainer.QuestBossList[0].blEffectOffsetY        = 0;
		dataContainer.QuestBossList[0].blStartEffectID        = 0;
		dataContainer.QuestBossList[0].blTrackEffectID        = 0;
		dataContainer.QuestBossList[0].blSubTrackEffectID     = 0;
		dataContainer.QuestBossList[0].blEndEffectID          = 0;
		dataContainer.QuestBossList[0].blDamageRate           = 1.0f;
		dataContainer.QuestBossList[0].blRicochetCount        = 0;
		dataContainer.QuestBossList[0].blMultiDamageCount     = 0;
		dataContainer.QuestBossList[0].blEndReturn            = 0;
	}

}

/*
 * Extends the card master record with one user's battle card: ownership ids, level, element and
 * army multipliers, movement and range values, bullet settings, skill, ability and extra stats,
 * card-skill arrays and favorite data. Inheriting MasterCardContainer puts the master fields such
 * as cardno, cost and skill_name on the same object. The constructor sets upgrade_level 0 and
 * bundle_id -1; everything else keeps its type default until a caller fills it, as BattleDummyRoot
 * does for tutorial cards.
 */
using System;

namespace LitJson.CalreTo
{
	/// <summary>
	/// The inherited static Parse maps into MasterCardContainer, so it never yields an instance of
	/// this type.
	/// </summary>
	public class UserBattleCardContainer : MasterCardContainer
	{
		/**
		 * 配布ID
		 */
		public long user_card_id;

		/**
		 * UserID
		 */
		public long user_id;


		/// ステータス
		public int level;
		public int elementRed;
		public int elementBlue;
		public int elementGreen;
		public int elementYellow;
		public int elementPurple;
		
		/**
		 * ダメージタイプ
		 */
		public int damageType;

		/**
		 * 移動速度
		 */
		public float moveSpeed;

		/**
		 * 攻撃射程 
		 */
		public float attackRange;

		/**
		 * 索敵射程
		 */
		public float searchRange;

		/**
		 * 発射する弾の種類
		 */
		public int bulletID;

		/**
		 * 弾の当たり判定
		 */
		public float bulletHitRange;

		/**
		 * ブロックに対する当たり判定
		 */
		public float objectHitRange;

		/**
		 * 突撃スピード
		 */
		public float rushSpeedMax;

		/**
		 * 突撃加速度
		 */
		public float rushAcceleration;

		/**
		 * ヘイト値加算値
		 */
		public float priorityOffset;

		/**
		 * UIアイコン表示位置
		 */
		public float iconOffset;

		/**
		 * 召喚エフェクト描画補正
		 */
		public float summonEffectOffsetX;
		public float summonEffectOffsetY;
		
		/**
		 * 命中エフェクト描画補正
		 */
		public float hitEffectOffsetX;
		public float hitEffectOffsetY;
		
		public int sex;

		public int armySoldier;
		public int armyLancer;
		public int armyArcher;
		public int armyKnight;
		public int armyWizard;
		public int armyBerserker;
		public int armyAerial;
		public int armyEvolve;

		public int agiIsAwake;	//覚醒による属性・兵種補正を受けれるかどうか フラグが立っていたら補正を受ける

		public int agiElementRed;
		public int agiElementBlue;
		public int agiElementGreen;
		public int agiElementYellow;
		public int agiElementPurple;

		public int agiArmyFencer;
		public int agiArmyLancer;
		public int agiArmyArcher;
		public int agiArmyTrooper;
		public int agiArmyWizard;
		public int agiArmyBerserker;
		public int agiArmyAerial;
		public int agiArmyEvolve;

		/**
		 * 弾丸の効果・Shooterのみ
		 */
		public int blBulletRotateType;
		public int blStartAnimIndex;
		public float blObjectHitRange;
		public float blDamageRange;
		public float blMoveSpeed;
		public float blMoveSpeedAcceleration;
		public float blMoveMaxSpeed;
		public float blEffectOffsetX;
		public float blEffectOffsetY;
		public int blStartEffectID;
		public int blTrackEffectID;
		public int blSubTrackEffectID;
		public int blEndEffectID;
		public float blDamageRate;
		public int blRicochetCount;
		public int blMultiDamageCount;
		public int blEndReturn;


	/// <summary>
	/// カード追加パラメータ
	/// </summary>
	public float damage_rate;
	public float recovery_rate;
	public int atk_count;
	/// <summary>
	/// The Int16 fields need an explicit cast when assigned a non-constant int; BattleDummyRoot
	/// feeds finish_type from a short[].
	/// </summary>
	public Int16 eff_type;
	public Int16 range_type;
	public int skill_cost;
	public Int16 cutin_type;
	public Int16 finish_type;
	public float rangeWid;
	public float rangeHei;
	public int eff_id;
	public int eff_sub_id;
	public int eff_unit_id;
	public int eff_unit_sub_id;
	public float eff_alpha;

	public int additional_type1;
	public int additional_max1;
	public float additional_rate1;
	public int additional_type2;
	public int additional_max2;
	public float additional_rate2;
	public int additional_type3;
	public int additional_max3;
	public float additional_rate3;
	public int additional_element;
	public int skill_sub;
	public int type1;
	public int target1;
	public int e_target1;
	public int value1;
	public int type2;
	public int target2;
	public int e_target2;
	public int value2;
	public int type3;
	public int target3;
	public int e_target3;
	public int value3;

	/// <summary>
	/// Three ability slots, each a type, target and value triple, kept apart from the type, target
	/// and value skill slots above.
	/// </summary>
	public int ability_type1;
	public int ability_target1;
	public int ability_value1;
	public int ability_type2;
	public int ability_target2;
	public int ability_value2;
	public int ability_type3;
	public int ability_target3;
	public int ability_value3;

	public int last_atk;
	public int last_def;
	public int last_hp;
	
	/// <summary>
	/// The ex_ fields repeat critical, base stats, skill ids, element multipliers and speeds and
	/// ranges under separate names; nothing in this class combines them with the unprefixed fields.
	/// </summary>
	public int ex_critical;
	public int ex_base_hp;
	public int ex_base_attack;
	public int ex_base_defense;
	public int ex_leader_skill_id;
	public int ex_skill_id;
	public int ex_elementRed;
	public int ex_elementBlue;
	public int ex_elementGreen;
	public int ex_elementYellow;
	public int ex_elementPurple;
	public float ex_moveSpeed;
	public float ex_attackSpeed;
	public float ex_attackRange;
	public float ex_searchRange;
	
	public int help_time;
	
	public int upgrade_level;
	
	// カードスキル
	public int bundle_id;
	
	
	/// <summary>
	/// These arrays start null and nothing here sizes them; BattleDummyRoot leaves them null on
	/// tutorial cards.
	/// </summary>
	public int[] auto_skills;
	public int[] auto_skills_element;
	public int[] auto_skills_army;
	public int[] auto_skills_effect;
	public int[] auto_skills_effect_param1;
	public int[] auto_skills_effect_param2;
	public int[] auto_skills_effect_param3;
	public int[] auto_skills_effect_param4;
	public int[] auto_skills_effect_param5;
	public int[] auto_skills_effect_param6;
	public int[] auto_skills_effect_param7;
	public int[] auto_skills_effect_param8;
	public int[] auto_skills_effect_param9;
	public int[] auto_skills_effect_param10;
	// カードスキル
	
	// よく使うカード欄
	public int favorite_id;
	public int favorite_lv;
	public int favorite_exp;
	public int favorite_exp_min;
	public int favorite_exp_max;
	public int favorite_reward_id;
	// よく使うカード欄
	
	public int support_num;

		//-------------------------------------
		public UserBattleCardContainer()
		{
			// bundle_id starts at -1 rather than 0; upgrade_level 0 matches the default.
			upgrade_level = 0;
			bundle_id = -1;
        }

		/// <summary>
		/// Has the same signature as MasterCardContainer.ToJson, which is not virtual, so it hides
		/// that method: a call through a MasterCardContainer reference runs the base method
		/// instead.
		/// </summary>
		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}

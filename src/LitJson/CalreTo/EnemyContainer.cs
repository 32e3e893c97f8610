/*
 * Holds the stats of one enemy unit as public fields: drops, level, base and growth values,
 * element and army multipliers, bullet settings, skill parameters and card-skill arrays. LitJson
 * maps these fields to and from JSON, and ToJson serializes the current values. The constructor
 * gives upgrade_level 0 and bundle_id -1; every other field starts at its type default, so the
 * int[] arrays begin null.
 */
using System;


namespace LitJson.CalreTo
{
	/// <summary>
	/// Only the constructor and ToJson hold code; every other member is a field set by whoever
	/// fills the object, such as the tutorial setup in BattleDummyRoot.
	/// </summary>
	public class EnemyContainer
	{
		
		/**
		 * 撃破時に得られるSP
		 */
		public int drop_sp;
		public int drop_money;
		public int drop_orb;

		/**
		 * 現在戦闘中のレベル
		 */
		public int level;

		/**
		 * カードID（マスターから引いた場合に使用する 
		 */
		public int card_id;

		/**
		 * 覚醒状態 
		 */
		public int awake;
		public int max_level;

		/**
		 * Unit ID（配置XMLに格納されているID） 
		 */

		public int id;

		/**
		 * カードサムネの判別番号 
		 */
		public int cardno;
		
		/**
		 * Unit名称 
		 */
		public string name;
		public string disp_name;

		/**
		 * Army Type
		 * Leaderが指定するのは1つまで 
		 *  1 : 剣兵
		 *  2 : 槍兵
		 *  4 : 弓兵
		 *  8 : 騎兵
		 * 16 : 魔術兵
		 * 32 : 狂戦士
		 * 64 : 空兵
		 * 128: 進化兵
		 */
		public int army_type;

		/**
		 * 敵キャラ種別
		 * 0=雑魚
		 * 1=区別のため作っておく(使うかどうかは未定）
		 * 2=中ボス
		 * 3=ボス
		 */
		public int enemy_kind;
		
		public int critical;
		
		
		//基本値
		public int base_hp;
		public int base_attack;
		public int base_defense;

		//成長率
		public int growth_hp;
		public int growth_attack;
		public int growth_defense;
		
		/**
		 * 壊れる壁等にぶつかった際、プレイヤーが敵に与える攻撃力
		 */
		public int player_attack;

		
		/**
		 * 属性レートID
		 * 0=火
		 * 1=水
		 * 2=光
		 * 3=闇
		 * 4=無
		 */

		public int elementType;
		public int elementRed;
		public int elementBlue;
		public int elementGreen;
		public int elementYellow;
		public int elementPurple;
		
		/**
		 * Unit移動速度
		 */
		public float moveSpeed;

		/**
		 * 攻撃速度
		 */
		public float attackSpeed;

		/**
		 * 攻撃射程
		 */
		public float attackRange;

		/**
		 * 発射する弾の種類
		 * -1で弾を伴わない直接攻撃とする 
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
		 * ヘイト値オフセット
		 * 
		 */
		public float priorityOffset;
		
		/**
		 * 
		 * UIアイコン表示位置
		 */
		public float iconOffset;

		/**
		 * HPバー表示位置
		 */
		public float hpBarOffset;
		

		/**
		 * 特殊敵タイプ 
		 */
		public int special_enemy_type;

		/// <summary>
		/// This additional_type, max and rate set exists once here and again as three numbered sets
		/// further down; nothing in this class links them.
		/// </summary>
		public int additional_type;
		public int additional_max;
		public float additional_rate;

		/**
		 * 物理タイプ
		 * 0=剣タイプ
		 * 1=槍タイプ
		 * 2=弓タイプ
		 * 3=騎兵タイプ
		 * 4=魔道タイプ
		 * 5=剛腕タイプ
		 * 6=空兵タイプ
		 * 7=エヴォタイプ
		 */
		public int sub;

		public int sex;
		public int armySoldier;
		public int armyLancer;
		public int armyArcher;
		public int armyKnight;
		public int armyWizard;
		public int armyBerserker;
		public int armyAerial;
		public int armyEvolve;
		
		public int agiIsAwake;
		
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
		

		/**
		 * スキル
		 */
	public string skill_name;
	public float damage_rate;
	public float recovery_rate;
	public int atk_count;
	/// <summary>
	/// eff_type, range_type, cutin_type and finish_type are Int16, so they hold only -32768 to
	/// 32767, and assigning a non-constant int needs an explicit cast.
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

	public float skill_damage_rate;
	
	/// <summary>
	/// last_hp, last_atk and last_def are separate from the base values; nothing here derives one
	/// from the other, so a filler sets both.
	/// </summary>
	public int last_hp;
	public int last_atk;
	public int last_def;
	
	public int is_rare;
	
	public int damageType;
	
	public int current_hp;
	public float searchRange;
		
		public int upgrade_level;
		
		// カードスキル
		public int bundle_id;
		
		
		/// <summary>
		/// These arrays start null and nothing here allocates them or keeps their lengths equal;
		/// matching lengths is up to the code that fills them.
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

		//---
		public EnemyContainer()
		{
			// bundle_id becomes -1 rather than the default 0; upgrade_level 0 is the same as the
			// default.
			upgrade_level = 0;
			bundle_id = -1;
		}

		/// <summary>
		/// Serializes the public fields with LitJson's JsonMapper and returns the JSON text.
		/// </summary>
		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}

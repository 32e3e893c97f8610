using System;

namespace LitJson.CalreTo
{
	/// <summary>
	/// This holds boss stats. It shares most fields with EnemyContainer and adds anger, push and
	/// timing parameters.
	/// </summary>
	public class BossContainer
	{
		/// <summary>
		/// 撃破時に得られるSP
		/// </summary>
		public int drop_sp;
		/// <summary>
		/// This and drop_orb go with drop_sp; all three are zero for the tutorial boss.
		/// </summary>
		public int drop_money;
		public int drop_orb;

		/// <summary>
		/// 現在戦闘中のレベル
		/// </summary>
		public int level;

		/// <summary>
		/// ボスレベルをアップしたい場合
		/// </summary>
		public int add_level;

		/// <summary>
		/// Unit ID（配置XMLに格納されているID） 
		/// </summary>

		public int id;

		/// <summary>
		/// カードサムネの判別番号
		/// </summary>
		public int cardno;
		
		/// <summary>
		/// Unit名称
		/// </summary>
		public string name;

		/// <summary>
		/// Army Type
		/// Leaderが指定するのは1つまで 
		///  1 : 剣兵
		///  2 : 槍兵
		///  4 : 弓兵
		///  8 : 騎兵
		/// 16 : 魔術兵
		/// 32 : 狂戦士
		/// 64 : 空兵
		/// </summary>
		public int army_type;

		/// <summary>
		/// 敵キャラ種別
		/// 0=雑魚
		/// 1=区別のため作っておく(使うかどうかは未定）
		/// 2=中ボス
		/// 3=ボス
		/// </summary>
		public int enemy_kind;

		/// <summary>
		/// critical is not described here; the tutorial sets it to 0.
		/// </summary>
		public int critical;


		/// <summary>
		/// //基本値
		/// </summary>
		public int base_hp;

		public int base_attack;

		public int base_defense;

		//成長率
		public int growth_hp;
		public int growth_attack;
		public int growth_defense;

		/// <summary>
		/// 壊れる壁等にぶつかった際、プレイヤーが敵に与える攻撃力
		/// </summary>
		public int player_attack;

		/// <summary>
		/// 怒りモード時Atk
		/// </summary>
		public int anger_attack;

		/// <summary>
		/// 怒りモードHP
		/// </summary>
		public int anger_hp;

		/// <summary>
		/// 怒りモード確率
		/// </summary>
		public int anger_probability;

		/// <summary>
		/// ふっとばし側当たり判定
		/// </summary>
		public float anger_wid;
		/// <summary>
		/// This is paired with anger_wid as the width and height of the knockback hit area.
		/// </summary>
		public float anger_hei;

		/// <summary>
		/// 移動時間
		/// </summary>
		public float move_time;

		/// <summary>
		/// 休み時間
		/// </summary>
		public float wait_time;

		/// <summary>
		/// 通常ふっとばし力
		/// </summary>
		public float push_power;

		/// <summary>
		/// 怒りふっとばし力
		/// </summary>
		public float anger_push_power;


		/// <summary>
		/// 属性レートID
		/// 0=火
		/// 1=水
		/// 2=光
		/// 3=闇
		/// 4=無
		/// </summary>

		public int elementType;
		public int elementRed;
		public int elementBlue;
		public int elementGreen;
		public int elementYellow;
		public int elementPurple;

		/// <summary>
		/// Unit移動速度
		/// </summary>
		public float moveSpeed;

		/// <summary>
		/// 攻撃速度
		/// </summary>
		public float attackSpeed;

		/// <summary>
		/// 攻撃射程
		/// </summary>
		public float attackRange;

		/// <summary>
		/// 発射する弾の種類
		/// -1で弾を伴わない直接攻撃とする 
		/// </summary>
		public int bulletID;

		/// <summary>
		/// 弾の当たり判定
		/// </summary>
		public float bulletHitRange;

		/// <summary>
		/// ブロックに対する当たり判定
		/// </summary>
		public float objectHitRange;

		/// <summary>
		/// ヘイト値オフセット
		/// </summary>
		public float priorityOffset;

		/// <summary>
		/// UIアイコン表示位置
		/// </summary>
		public float iconOffset;

		/// <summary>
		/// HPバー表示位置
		/// </summary>
		public float hpBarOffset;

		/// <summary>
		/// 描画位置調整 
		/// </summary>
		public float drawOffset;

		/// <summary>
		/// 怒りモード時のふっとばし方向 
		/// </summary>
		public int anger_hit_type;

		/// <summary>
		/// 物理タイプ
		/// 0=剣タイプ
		/// 1=槍タイプ
		/// 2=弓タイプ
		/// 3=騎兵タイプ
		/// 4=魔道タイプ
		/// 5=剛腕タイプ
		/// 6=空兵タイプ
		/// 7=エヴォタイプ 
		/// </summary>
		public int sub;

		/// <summary>
		/// These are per-army rates. This class has no sex field, unlike the enemy container.
		/// </summary>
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
		
		/// <summary>
		/// 弾丸の効果・Shooterのみ
		/// </summary>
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
		/// This serializes every public field through LitJson.
		/// </summary>
		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}

/*
 * Holds the per-unit battle state of a unit component: tuning constants, scene references, stat
 * caps, targeting and movement fields, status flags and effect handles. SetArmyParam is the main
 * entry point. It copies a sArmyParam into the cap fields and the element, army and avoid
 * correction arrays, derives the random-damage and bit attack-speed values, and resets ability,
 * rush, counter, icon and rescue state. The bullet setters then push bullet data into the pooled
 * bullets. Order matters: mBattleManager and the correction arrays must exist before SetArmyParam,
 * and SetArmyParam must run before the bullet setters, which read its damage type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * ユニットの独自挙動の為に用いられる共通クラス 
*/
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	//定数
	protected const int MAX_CHECK_BLOCK 			= 16,	//ブロックチェック最大数
		    				ROW_CHECK_BLOCK 		= 4,//ブロックチェック最大行
							MOVE_HIT_CHECK_MULTIPLE = 2,//移動ヒットチェック乗数
		    				MAX_HIT_COUNT			= 2,	// ユニットごとの最大衝突チェック数
							WAIT_ANIM_COUNT_MAX		= 2,	//待機アニメマックス数
							RECALC_NUM					= 6,	//再計算回数
							UNIT_HIT_MAX			= 5,	//ユニット同士のすり抜け防止
							STOP_HIT_MAX			= 2;	//移動停止のすり抜け防止回数
	protected const float 	CHECK_BREAK_BLOCK_DOT 	= -0.5f,	//ブロック外衝突チェック内積比率値
							REVERSAL_ANGLE 			= 180f,		//真逆の角度
							HALF_FLOAT_VAL			= 0.5f,		//0.5f指定用
							BATTLE_ANGLE_RAD		= -0.5f,	// 戦場の傾き計算で使用
							BLOCK_LINE_DIST			= 64.0f,	// 衝突判定に使用される補正値
							PLAYER_HIT_MARGIN		= 1.0f,		// プレイヤーの足元あたりの横幅
							GENERAL_WALL_HIT_MARGIN	= 2.0f,		// NPCの足元あたりの横幅 
							GENERAL_HIT_MARGIN		= 1.0f,		//ユニット衝突計算
						 	KNOCK_BACK_UNIT_VAL		= 30.0f,		//ノックバック時のユニット数による再加算値
							UNIT_HIT_RET_VAL 		= 0.75f, 		// ユニット同士が衝突した際に戻る割合
	   						DEFAULT_SCALE			= 1.0f,			//デフォルトのスケール値(メスのスケールを保存する際に使用)
	    					DEFAULT_ANIM_FRAMERATE	= 1.0f,			//デフォルトのアニメ速度	
							LEVEL_UP_RATE			= 0.25f,
							SKILL_DAMAGE_SHAKE_TIME	= 0.5f,		//スキルダメージ時の震える時間
							SKILL_DAMAGE_SHAKE_POW	= 5.0f,		//スキルダメージ時の振動の強さ
							SKILL_DAMAGE_PUSH_POW	= 10.0f,	//スキルダメージ時のノックバック強さ
							SKILL_DAMAGE_PUSH_SPEED = 0.5f,		//スキルダメージ時のノックバック速度
							COLOR_DAMAGE_R		    = 1.0f,   //ダメージ時の赤色
							COLOR_DAMAGE_G			= 0.15f,	//ダメージ時の緑色
							COLOR_DAMAGE_B			= 0.0f,		//ダメージ時の青色
							COLOR_HEAL_R			= 0.15f,	//回復時の赤色
							COLOR_HEAL_G			= 1.0f,		//回復時の緑色
							COLOR_HEAL_B			= 0.15f,	//回復時の青色
							COLOR_POISON_R			= 0.85f,	//毒状態の赤色
							COLOR_POISON_G			= 0.0f,		//毒状態の緑色
							COLOR_POISON_B			= 0.85f,	//毒状態の青色
							COLOR_PARALYSIS_R		= 0.85f,	//麻痺状態の赤色
							COLOR_PARALYSIS_G		= 0.85f,	//麻痺状態の緑色
							COLOR_PARALYSIS_B		= 0.0f,		//麻痺状態の青色
							COLOR_SILENCE_R			= 0.25f,	//沈黙状態の赤色
							COLOR_SILENCE_G			= 0.25f,	//沈黙状態の緑色
							COLOR_SILENCE_B			= 1.0f,		//沈黙状態の青色
							COLOR_SKILL_RANGE_R		= 0.8f,		//スキル範囲色赤
							COLOR_SKILL_RANGE_G		= 0.8f,		//スキル範囲色緑
							COLOR_SKILL_RANGE_B		= 0.0f,		//スキル範囲色青
							COLOR_CHARME_R			= 0.95f,	//魅了状態の赤
							COLOR_CHARME_G			= 0.7f,		//魅了状態の緑
							COLOR_CHARME_B			= 0.75f,	//魅了状態の青
							COLOR_GRAY_R			= 0.5f,		//グレー状態の赤
							COLOR_GRAY_G			= 0.5f,		//グレー状態の緑
							COLOR_GRAY_B			= 0.5f;		//グレー状態の青
	
	protected const int COLOR_DAMAGE_COUNT = 12;
	private const float LEFT_ADD_ICON_X = -6.0f;
	private const float RIGHT_ADD_ICON_X = 16.0f;
	private const float ADD_ICON_Y = -40.0f;
	private const float REVENGE_NORMAL = 0.7f;
	private const float REVENGE_HARD = 0.4f;
	private const float COLOR_A_MIN = 0.01f;
	private const float RIGHT_ANGLE = 90.0f;
	private const int RANDOM_DAMAGE_RATE = 10;//通常攻撃のランダムダメージ 攻撃力 ÷ N
	private const int ANIM_EVENT_PN = 1, ANIM_EVENT_NN = 2, ANIM_EVENT_X_CHECK = 10000000, ANIM_EVENT_Y_SET = 10000, ANIM_EVENT_Y_CHECK = 1000, ANIM_EVENT_X_VAL = 10000;
	private const float BIT_DIST = 80.0f;

	/// <summary>
	/// SetArmyParam calls GetUnitAttackRangeStartRate on this reference, so it must be assigned
	/// before that call or it throws NullReferenceException.
	/// </summary>
	[NameAttribute("戦場周りの参照")]
	protected BattleManager_Script mBattleManager;
	protected Transform tPanelMain;
	protected UnitBaseAnim mUnitAnim;
	protected SpriteRenderer mSpRenderer;
	protected GameObject mChildrenObject;
	protected GameObject mElementAuraObj;	// 属性オーラ
	protected GameObject [] mElementAtk;		// 属性攻撃
	protected BulletAnimatorEx mBulletEx;
	/*
	 * ユニットが使えるスキルに関して
	 */
	protected List<ExSkill> mExSkill = new List<ExSkill>();
	protected List<ExSkill> mGrantExSkill = new List<ExSkill>();

	protected readonly int EX_SKILL_TIME_RATE = 30;

	/*
	 * ユニットアイコンに関して
	 * mIconList[0] : 正方形アイコン
	 * mIconList[1] : 円アイコン 
	 */
	protected IconInfo[] mIconList = new IconInfo[2];
	protected List<SkillAttakerDamage> mSkillAttackerList = new List<SkillAttakerDamage>();
	
	protected UnitIcon_Script mUnitIcon;
	protected UnitHpBar_Script mUnitHpBar;
	protected UnitDamage mUnitDamage;
	protected UnitElementIcon mUnitElement;
	protected UnitUserName mUnitName;
	protected UnitSkillMaxEffect mUnitEffect;
	protected UnitHealEffect mUnitHeal;
	/*
	 * プロトタイプ時点で各ユニットが自由に増やすスキルオブジェクトプレハブ
	 * 原則運用して欲しくないですが、必要になる可能性がある為
	 * 一応追加できるものとして解放しました。
	 * 便利に使えると思うので
	 * 使用した場合はパス共有しておいてください。
	 */
	[NameAttribute("ユニット単体スキル")]
	public GameObject[] mExSkillObject;
	[NameAttribute("ユニットギルドアリーナスキル")]
	public GameObject[] mExSkillObjectGvg;
	/*
	 * ユニットごとの攻撃関連情報
	 */

	protected Bullet_Script[] mUnitBullet;
	protected UnitSkillTarget mUnitTarget;
	protected GameObject mUnitBarrier;
	protected GameObject mUnitSlow;
	protected GameObject mUnitDark;
	protected GameObject mUnitAtkUp;
	protected GameObject mUnitAtkDown;
	protected GameObject mUnitDefUp;
	protected GameObject mUnitDefDown;
	protected GameObject mUnitAtkSlow;
	protected GameObject mUnitCover;
	
	[NameAttribute("将基本パラメータ値")]
	protected sArmyParam mArmyParamData;
	/// <summary>
	/// SetArmyParam starts this at the full max HP. That call also resets it, so any earlier value
	/// is lost.
	/// </summary>
	protected int mParamRevengeHp;	// 復讐モード時のHP量
	protected int mParamMaxHp;
	protected int mParamMaxAttack;
	protected int mParamMaxDefense;
	protected float mParamMaxAtkSpeed;
	[NameAttribute("通常攻撃時のランダムダメージ")]
	protected int mParamRandomDamage;
	protected float mParamAttackRangeStart;
	protected float mLevelUpHpRate;
	protected float mLevelUpParamRate;
	protected float mParamMaxMoveSpeed;
	protected float mParamMaxObjectHitRange;
	/// <summary>
	/// SetArmyParam writes indices 0 to 5 of this array and of mParamAvoidElementVal. It writes
	/// indices 0 to 7 of mParamArmyVal and mParamAvoidVal. None of the four is allocated here, so
	/// each must already hold at least that many entries when SetArmyParam runs.
	/// </summary>
	protected float[] mParamElementVal;
	protected float[] mParamArmyVal;
	protected int[] mParamAvoidVal;
	protected int[] mParamAvoidElementVal;

	/// <summary>
	/// Written only through SetID and read back through GetID in this code.
	/// </summary>
	protected int mUnitID;	// FactoryでユニットIDを渡す為に追加(ユニットによっては使用していない可能性あり//
	[NameAttribute("ユニットの攻撃対象id")]
	protected int mTargetUnitID;
	[NameAttribute("ユニットが攻撃する敵大将id")]
	protected int mTargetGeneralID;
	[NameAttribute("ユニットが攻撃する敵ボスid")]
	protected int mTargetBossID;
	[NameAttribute("使用する橋のPointを記録")]
	protected int mBridgeNo = 0;
	protected int mPeakNo;
	protected int mPeakMoveVal = 0;
	protected bool mPlayerLockFlag = false;
	protected bool mPeakMoveFlag = false;
	protected bool mTargetPeak = false;
	protected bool mNextPeak = false;
	protected bool mEndPeak = false;
	
	[NameAttribute("優先攻撃ユニットID")]
	protected int mTargetOrderUnitID;
	[NameAttribute("優先攻撃大将ID")]
	protected int mTargetOrderGeneralID;
	[NameAttribute("優先攻撃ボスID")]
	protected int mTargetOrderBossID;
	[NameAttribute("優先攻撃スタック")]
	protected bool mPriorityHit = false;
	/*
	 * 衝突判定を行うオブジェクトへの参照
	 */
	[NameAttribute("進路を阻んでいるユニットのID")]
	protected int mImpedimentUnitID;
	[NameAttribute("進路を阻んでいる大将のID")]
	protected int mImpedimentGeneralID;
	[NameAttribute("進路を阻んでいるボスのID")]
	protected int mImpedimentBossID;
	
	protected float mPosInstantiateX;
	protected float mPosInstantiateY;
	/*
	 * 修正) 配置を指定して召喚場合は呼んだタイミングで上限変数に入れる
	 * playerタイプで扱う時は変数をいじる 
	 */
	[NameAttribute("目的X位置")]
	protected float mPosPointX;
	[NameAttribute("目的Y位置")]
	protected float mPosPointY;
	[NameAttribute("隣の橋へ向かう目的X位置")]
	protected float mAvoidancePointX; // 同じ位置にいる仲間の橋に向かう目的座標
	[NameAttribute("隣の橋へ向かう目的Y位置")]
	protected float mAvoidancePointY;
	[NameAttribute("一つ前のX位置")]
	protected float mBeforePosX;
	[NameAttribute("一つ前のY位置")]
	protected float mBeforePosY;
	[NameAttribute("ダメージ表示のX基準座標")]
	protected float mDamageBasePosX;
	[NameAttribute("ダメージ表示のY基準座標")]
	protected float mDamageBasePosY;
	[NameAttribute("射撃攻撃開始値")]
	protected float mAttackStart = 0f;
	[NameAttribute("ノックバックのスピード")]
	protected float mPushSpeed;
	[NameAttribute("ノックバックの減算値")]
	protected float mPushSub;
	[NameAttribute("障害物を検知する範囲の長さ")]
	protected float mBlockObjRange;
	protected Vector2 mPosVec = new Vector2(0, 0);
	protected Vector2 mPushVec = new Vector2(0, 0);
	
	//スキル攻撃射程終点のオフセット
	protected Vector2 mSkillVec = new Vector2(0, 0);
	protected Vector2 mSkillDamageVec = new Vector2(0, 0);
	
	[NameAttribute("ユニットの復帰予定地")]
	protected Vector3 mPosPriority = new Vector3(0f, 0f, 0f);
	
	[NameAttribute("スキルをかけたときの元ユニット位置")]
	protected Vector3 mStartSkillPos = new Vector3(0f, 0f, 0f);
	[NameAttribute("スキルをかけたあとの前ユニット位置")]
	protected Vector3 mBeforeSkillPos = new Vector3(0f, 0f, 0f);
	
	// ユニットのヒット後の再掘削(突き抜けて重なる対策)
	protected bool mContinuePush = false;	// 再動作確認 弾き対象のユニットが動いてかつ隙間があった場合にmove方向に進んで空間があるかの真偽値
	
	protected Vector2[] mCheckPos;	// 深度順序	
	
	// マーチ系、目的地に行くか否かの確認	
	protected bool mMarchMode;	
	protected bool mManualMarchMode;	// 行軍ボタンから移行したマーチ系	
	
	//スキルを使用したかどうかの真偽値
	protected bool mSkillUseFlag;
	
	/*スキルダメージに関して
	 * shakeは震えの真偽値
	 * pushはスキルの影響を受けた方向へ数% ノックバックさせる
	 */
	protected bool mSkillDamageShake;
	protected bool mSkillDamagePush;
	protected float mSkillDamageShakeTime;
	protected float mSkillDamagePushSpeed;

	/*
	 * スキルの使用対象制限に関する処理
	 */
	protected bool mSkillWaitDamageEnable;
	protected bool mSkillWaitCritical;
	protected int mSkillWaitElement;

	/*
	 *MAP情報系 
	 */
	protected Vector2 mMapLimitLU;
	protected Vector2 mMapLimitRD;
	protected int[] mCheckBlock;
	protected int mTileTipWidth;
	protected int mTileTipHeight;
	protected int mTileMapWidth;
	protected int mTileMapHeight;
	protected int mTileMapNo;
	
	protected int mUnitMapAttr = 0;

	//アイテムフラグ
	[NameAttribute("チャージ攻撃用の真偽値")]
	protected bool mChargeAtkFlag = false;

	protected bool mDeathFlag = false;	// 死亡したフラグ(死亡した場合、攻撃等を受け付けない)
	/*
	 * 援軍送り対象に選択されているかの真偽値
	 */
	protected bool mRecoverySelect;
	protected bool mRecoveryCancelFlag;
	[NameAttribute("ユニットの衝突を確認する真偽値")]
	protected bool mCheckHit;
	protected bool mUnitHitEnable;	// ユニット同士の衝突許可
	protected bool mPlayerHitEnable;	//プレイヤーとの衝突許可
	/* 戦場でのギルドバトル識別用情報 */
	/*
	 * ギルドバトルでは味方を攻撃対象に設定することの出来る
	 * キャラを実装しているので、フレンドユニットの攻撃対象の判定フラグを追加しました。
	 */
	protected bool mFriendUnitFlag = false;
	protected bool mGvGUnitFlag;
	protected bool mGvGActiveFlag;
	protected float mGvGActiveTime;
	/*
	 * 一時無敵時に挿入されるイフェクトに使用される
	 * SkillRangeが呼ばれた後
	 * フェードが終了した際にfalseになる。
	 * 
	 */
	private bool mSkillRange = false;
	
	protected bool mEventItemFlag = false;

	/*
	 * フェードイン、フェードアウトに関して
	 */
	protected bool mFadeOutAlpha = false;// フェードアウトフラグ
	protected bool mFadeInAlpha = false;// フェードインフラグ
	protected bool mFadeEnd = false;//フェードイン終了
	private float mAlpha;//値
	private float mChangeAlpha;//変更
	private float mAddAlpha;
	private int mFadeCount;
	private Color mFadeColor;
	private Color mColor;
	private Color mChangeColor;//ダメージによる変色処理
	private Color mSubColor;
	private Color mBaseColor;
	private int mColorCount;

	/*
	 * 毒状態に関して
	 * どのユニットから付与された
	 */
	protected int mAtkUnitID;
	protected int mPoisonAtkUnitID;
	protected bool mAtkUnitSkill;
	
	/* 以下追加情報 
	 * ユニットの状態に関して
	 * 大別すると３ブロック1)基本情報2)攻撃対抗系 3)射程系
	 * 1)行動に関わる情報 
	 * 2)行動を取った際の評価値
	 * 
	*/
	public enum eMOVE_TYPE { eNON, eTAPMOVE_NOMORE,eTAPMOVE_HIT,eTOUCHMOVE,eFORCEMOVE,eEATMOVE,eSKILLMOVE};
	protected eUNIT_STATE mUnitState;
	protected eUNIT_STATE mBeforeState;
	protected eCHOICE_TYPE mTargetType;
	
	[NameAttribute("ユニット桁落ち数値")]
	protected bool mPlayerFlag = false;	// 自分のユニットか相手か判定
	[NameAttribute("ユニット右向きフラグ")]
	protected bool mAnimRightFlag = false;	//true:RightRun	false：LeftRun
	[NameAttribute("ユニットタイプによるアニメーション")]
	protected bool mLockTarget;
	protected bool mLockTouchTarget = false;

	protected bool mGameEndFlag = false;	// ゲーム終了時の削除情報
	// キラーデータ
	[NameAttribute("対象撃破者の比率")]
	protected bool mRaidFlag;
	protected bool mKillerUnitFlag = false;
	protected float mKillerRateVal = 0f; // 撃破者演出比率で使用(援軍ユニットに当たった時のみだめ・反応する比率を出す％

	/*
	 * 追加攻撃に関する情報
	 * 
	 */
	protected bool[] mAdditionalTypeFlag;
	protected int[] mAdditionalCount;
	protected int[] mAdditionalCountMax;
	protected float[] mAdditionalRate;
	protected int[] mAdditionalVal;
	protected int[] mAdditionalUseUnit;

	// 特殊攻撃能力処理
	protected bool mSpecialAbility;
	protected bool mUseAbility;
	protected sAbilityParam mAbilityParam;
	protected int mAbilityUseTime;
	protected int mAbilityWaitTime;
	protected bool mAbilityCritical;
	protected bool mAbilityShield;
	protected bool mAbilitySkill;
	protected bool mAbilityAlive;
	protected bool mAbilityBomb;
	
	/*
	 * Exオーラに関して
	 * 共通で使われてるスピード値
	 * 
	 */
	protected float mExAuraSpeed;
	/*
	 * 射撃攻撃に関して
	 * 最大弾数:射撃系のみ
	 * 現時点では攻撃速度を優位に調整するべく実弾数を合わせた
	 */
	protected int mBulletCount;
	/// <summary>
	/// Upper bound of the loops in SetBulletParam and SetClanBulletParam. mUnitBullet must hold at
	/// least this many non-null entries, or those loops throw.
	/// </summary>
	protected int mBulletMax;


	protected GameObject mLevelUpEffect = null;
	
	protected eADDITIONAL_SKILL_TYPE mInitAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
	protected int mInitAdditionalMax = 0;
	protected float mInitAdditionalRate = 0;

	// スキルに設定したダメージ追加レート
	protected float mSkillDamageRate = 0.0f;

	// 以下ギルドアリーナ専用 ---

	// ギルドアリーナかどうか
	protected bool mGvGEnemyUnit;

	// 攻撃回復演出
	protected bool mLateDrawSkipFlag = false;
	protected int mLateDrawDamageVal = 0;
	protected int mLateDrawRecoveryVal = 0;
	
	// 以上ギルドアリーナ専用 ---

	//射撃系弾速増加
	protected int mMultiBulletCount;
	protected eCHOICE_TYPE mBitTargetType;
	protected int mBitTargetUnitID;
	protected int mBitTargetGeneralID;
	protected int mBitTargetBossID;
	protected bool mBitActive;
	protected float mBitAttackStart;
	/// <summary>
	/// Set by SetArmyParam from the base attack speed, scaled down for some bit damage types.
	/// </summary>
	protected float mBitAttackSpeed;
	protected bool mArenaMode;
	protected UnitUrAura mUnitUrAura;

	protected int mRushAttack;
	protected float mRushTime;
	protected int mRushStopTime;
	protected int mRushParalysis;
	protected Vector2 mRushOriginPos;
	protected bool mIsRush;
	protected GameObject mRushEffect;
	protected GameObject mRushMoveEffect;

	protected bool mIsCounter;
	protected int mCounterAnitTime;
	protected GameObject mCounterEffect;


	private int mMultiDamageViewCount = 0;	// 多段攻撃時のダメージポップ回数
	
	/// <summary>
	/// Holds -1 until SetArmyParam zeroes it at the start of each battle setup. It is public, so
	/// other code can read or write it directly.
	/// </summary>
	public int mTotalDamage = -1;
	public string mUnitNameString = string.Empty;

	private List<MultiBulletInfo> mMultiData = new List<MultiBulletInfo>();
	
	// UnitRivalryLogicで使用(半歩遅れて攻撃するとか
	public void SetAttackStart(int val){mAttackStart = val;}
	//攻撃開始値を記録しているところにセットする

	/// <summary>
	/// フレンド救助に関して
	/// </summary>
	protected bool mRescue;
	
	/// <summary>
	/// Initializes the unit from one parameter set. It copies caps, fills the correction arrays by
	/// fixed index, derives dependent values and clears per-battle runtime state. It is meant to be
	/// called again each time a battle starts.
	/// </summary>
	public void SetArmyParam(sArmyParam sParamData)
	{
		// The initial additional-skill settings are cleared first. A SetInitAdditionalParam call
		// made before SetArmyParam is wiped here, so it has to follow this method.
		mInitAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax = 0;
		mInitAdditionalRate = 0;

		mArmyParamData = sParamData;
		mParamMaxHp = mArmyParamData.paramHp;
		mParamMaxAttack = mArmyParamData.paramAttack;
		mParamMaxDefense = mArmyParamData.paramDefense;
		mParamMaxAtkSpeed = mArmyParamData.paramAttackSpeed;
		mParamMaxMoveSpeed = mArmyParamData.paramMoveSpeed;
		// The range start is scaled by a rate from the battle manager. For example, a
		// paramAttackRange of 100 with a rate of 0.5 gives a start of 50.
		mParamAttackRangeStart = 
			mArmyParamData.paramAttackRange * mBattleManager.GetUnitAttackRangeStartRate();
		mParamMaxObjectHitRange = mArmyParamData.paramObjectHitRange;
				
		// Revenge HP is seeded with the same max HP just copied, so both start equal.
		mParamRevengeHp = mParamMaxHp;
		
		//属性補正
		mParamElementVal[0] = mArmyParamData.paramElementRed;
		mParamElementVal[1] = mArmyParamData.paramElementBlue;
		mParamElementVal[2] = mArmyParamData.paramElementGreen;
		mParamElementVal[3] = mArmyParamData.paramElementYellow;
		mParamElementVal[4] = mArmyParamData.paramElementPurple;
		mParamElementVal[5] = 1.0f;
		
		//兵牙補正
		mParamArmyVal[0] = mArmyParamData.paramArmySoldier;
		mParamArmyVal[1] = mArmyParamData.paramArmyLancer;
		mParamArmyVal[2] = mArmyParamData.paramArmyArcher;
		mParamArmyVal[3] = mArmyParamData.paramArmyKnight;
		mParamArmyVal[4] = mArmyParamData.paramArmyWizard;
		mParamArmyVal[5] = mArmyParamData.paramArmyBerserker;
		mParamArmyVal[6] = mArmyParamData.paramArmyAerial;
		mParamArmyVal[7] = mArmyParamData.paramArmyEvolve;
		
		//兵回避補正
		mParamAvoidVal[0] = mArmyParamData.paramAvoidSoldier;
		mParamAvoidVal[1] = mArmyParamData.paramAvoidLancer;
		mParamAvoidVal[2] = mArmyParamData.paramAvoidArcher;
		mParamAvoidVal[3] = mArmyParamData.paramAvoidKnight;
		mParamAvoidVal[4] = mArmyParamData.paramAvoidWizard;
		mParamAvoidVal[5] = mArmyParamData.paramAvoidBerserker;
		mParamAvoidVal[6] = mArmyParamData.paramAvoidAerial;
		mParamAvoidVal[7] = mArmyParamData.paramAvoidEvolve;
		
		//属性回避補正
		mParamAvoidElementVal[0] = mArmyParamData.paramAvoidElementRed;
		mParamAvoidElementVal[1] = mArmyParamData.paramAvoidElementBlue;
		mParamAvoidElementVal[2] = mArmyParamData.paramAvoidElementGreen;
		mParamAvoidElementVal[3] = mArmyParamData.paramAvoidElementYellow;
		mParamAvoidElementVal[4] = mArmyParamData.paramAvoidElementPurple;
		// As with the element multipliers, slot 5 is a constant rather than a parameter value,
		// here 0.
		mParamAvoidElementVal[5] = 0;
		
		// Integer division truncates toward zero. An attack of 95 gives 9, and an attack of 7
		// gives 0, which the next check raises to 1.
		mParamRandomDamage = mArmyParamData.paramAttack / RANDOM_DAMAGE_RATE;
		
		// The floor of 1 keeps the random-damage spread non-zero for units with attack below
		// RANDOM_DAMAGE_RATE.
		if( 0 == mParamRandomDamage )
		{
			mParamRandomDamage = 1;
		}
		// Scale is forced back to DEFAULT_SCALE on every axis, so any scale change left from an
		// earlier battle is undone.
		this.transform.localScale = new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		
		// Every special-ability flag and timer is cleared, so a reused unit starts the battle with
		// no ability active.
		mSpecialAbility = false;
		mUseAbility = false;
		mAbilityUseTime = 0;
		mAbilityWaitTime = 0;
		mAbilityCritical = false;
		mAbilityShield = false;
		mAbilitySkill = false;
		mAbilityAlive = false;
		mAbilityBomb = false;
		
		mExAuraSpeed = 1.0f;
		
		mLevelUpEffect = null;
		
		// Bit attack speed defaults to the full attack speed and is halved or cut to three
		// quarters for two damage types. With an attack speed of 2.0, the rapid type gives 1.0 and
		// the middle type gives 1.5. The slow type and every other type keep 2.0.
		mBitAttackSpeed = mArmyParamData.paramAttackSpeed;
		switch( mArmyParamData.paramDamageType )
		{
		case eDAMAGE_TYPE.eBIT_RAPID_DAMAGE:
			mBitAttackSpeed = mArmyParamData.paramAttackSpeed * 0.5f;
			break;
		case eDAMAGE_TYPE.eBIT_MIDDLE_DAMAGE:
			mBitAttackSpeed = mArmyParamData.paramAttackSpeed * 0.75f;
			break;
		case eDAMAGE_TYPE.eBIT_SLOW_DAMAGE:
			mBitAttackSpeed = mArmyParamData.paramAttackSpeed;
			break;
		}
		
		/*
		 * 戦場開始時にダメージ総数をゼロにしておく 
		 */
		mTotalDamage = 0;
		
		// Rush and counter state are reset alongside the ability flags. Only mRushAttack,
		// mRushParalysis and mIsRush are cleared; the other rush fields keep their values.
		mRushAttack = 0;
		mRushParalysis = 0;
		mIsRush = false;
		
		mIsCounter = false;
		
		//アイコン系初期化
		for (int b = 0; b < mIconList.Length; b++)
		{
			// Both icon slots get fresh IconInfo objects on each call, so icon data set before
			// SetArmyParam is discarded.
			mIconList[b] = new IconInfo();
		}
		
		//戦場起動のたびに幽鬼フラグがfalseに戻らないので再度セット
		mRescue = false;
	}

	/// <summary>
	/// Stores the initial additional-skill type, maximum and rate, with the rate defaulting to 0.
	/// SetArmyParam resets all three, so this must be called after it for the values to survive.
	/// </summary>
	public void SetInitAdditionalParam(eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate=0f)
	{
		mInitAdditionalType = eAdditional;
		mInitAdditionalMax = nMax;
		mInitAdditionalRate = fRate;
	}

	//通常弾丸セット(射撃系の場合は生成時に攻撃属性などに応じて変化するので対応できる形で用意する)
	public void SetBulletParam(sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement)
	{
		//射撃攻撃で的中後のエフェクトを回転させるタイプ真偽値
		Boolean flg = false;
		
		//回転タイプ
		if((int)mArmyParamData.paramDamageType >= 9 && (int)mArmyParamData.paramDamageType <= 11)
		{
			// Rotation is enabled when the damage type's integer value lies in the inclusive range
			// 9 to 11. Other values leave flg false.
			flg = true;
		}
		
		// Only the first mBulletMax pooled bullets are configured. Every one of them gets the same
		// parameters, army type and element.
		for (int b = 0; b < mBulletMax; b++)
		{
			mUnitBullet[b].SetBulletParam(sParamData, setArmy, setElement);//弾丸のパラメータをセット
			
			//回転タイプ
			if(flg == true)
			{
				// This only ever passes true, so a bullet whose rotation was switched on earlier
				// is never switched off by this method.
				mUnitBullet[b].SetRotateSubEffect(true);
			}
		}
	}
	
	//ギルドバトルの援軍弾丸セット(射撃系の場合は生成時に攻撃属性などに応じて変化するので対応できる形で用意する)
	public void SetClanBulletParam(sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement, GameObject cObj)
	{
		//射撃攻撃で的中後のエフェクトを回転させるタイプ真偽値
		Boolean flg = false;
		
		//回転タイプ
		if((int)mArmyParamData.paramDamageType >= 9 && (int)mArmyParamData.paramDamageType <= 11)
		{
			flg = true;
		}
		
		// Same loop as SetBulletParam, except each bullet also receives cObj through
		// SetClanBulletParam.
		for (int b = 0; b < mBulletMax; b++)
		{
			mUnitBullet[b].SetClanBulletParam(sParamData, setArmy, setElement, cObj);//弾丸のパラメータをセット
			
			//回転タイプ
			if(flg == true)
			{
				// The rotation rule here matches SetBulletParam: the same 9-to-11 test, applied to
				// every configured bullet.
				mUnitBullet[b].SetRotateSubEffect(true);
			}
		}
	}
	
	/*
	 * UnitMakeLogicで呼ばれている
	 * ユニットの生成で自分で持った情報をセットした場合に使われる
	 */
	
	public void SetID(int @set)
	{
		// Stores the ID handed over at creation. Nothing here checks it for duplicates or range.
		mUnitID = @set;
	}
	
	public int GetID()
	{
		return mUnitID;
	}
	
	/// <summary>
	/// Sets whether the unit belongs to the player's side. GetPlayerFlag returns the same field.
	/// </summary>
	public void SetPlayerFlag(bool @set)
	{
		mPlayerFlag = @set;
	}
	
	public bool GetPlayerFlag()
	{
		return mPlayerFlag;
	}
	
	public bool GetLockTarget()
	{
		return mLockTarget;
	}
	
	//与えるダメージ量処理
	public int GetRandomDamage()
	{
		// Returns the precomputed spread bound from SetArmyParam, at least 1 once that method has
		// run. No random roll happens here.
		return mParamRandomDamage;
	}
	
	public eCHOICE_TYPE GetTargetType()
	{
		return mTargetType;
	}
	public bool GetHitEnable()
	{
		// Reports mUnitHitEnable, which gates unit-to-unit collision. This code only reads it and
		// does not set it.
		return mUnitHitEnable;
	}

	/*
	 * 味方への攻撃権有無を知らせる関数
	 */
	public bool GetFriendUnitFlag()
	{
		return mFriendUnitFlag;
	}

	/*
	 * プレイヤーと衝突判定するか知らせる関数
	 */
	public bool GetPlayerHitEnable()
	{
		return mPlayerHitEnable;
	}

	/*
	 * 味方への攻撃権セットする関数
	 */
	public void SetFriendUnitFlag(bool bSet)
	{
		// Controls whether this unit may pick units of its own side as targets. GetFriendUnitFlag
		// returns the same field.
		mFriendUnitFlag = bSet;
	}
	public bool GetGvGUnitFlag()
	{
		return mGvGUnitFlag;
	}

	public void SetGvGUnitFlag(bool bSet)
	{
		// Stores the guild-battle unit marker that GetGvGUnitFlag returns. SetArmyParam does not
		// reset it.
		mGvGUnitFlag = bSet;
	}

	public sArmyParam GetArmyParam()
	{
		// Returns the parameter set last stored by SetArmyParam.
		return mArmyParamData;
	}

	public void SetLevelUpDataSet(float fHpRate, float fParamRate)
	{
		// Stores the level-up HP and stat rates as given, with no range check. SetArmyParam does
		// not reset them, so they persist across battle setups.
		mLevelUpHpRate = fHpRate;
		mLevelUpParamRate = fParamRate;
	}
	
}

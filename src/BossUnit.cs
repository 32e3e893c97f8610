/*
 * Runs one boss enemy on the battle map. FixedUpdate drives a state machine over eBOSS_STATE: the
 * boss marches, charges, attacks, gets knocked back, freezes during player skills and plays out
 * its death. LateUpdate keeps the warning effect and the UI parts in place. The
 * BattleManager_Script passed to SetBossFirstInit is the shared hub for flags, units, random
 * numbers, audio, effects and scoring. SetBossFirstInit must run first, then SetChildrenObject,
 * then SetBossParam, because each one relies on arrays or objects the previous one builds. Damage
 * arrives directly through SetDamage, or is held during skills and applied after the boss has
 * faded back in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//ユニット制御スクリプト
public class BossUnit : MonoBehaviour, IBossParam
{
    /// <summary>
    /// Vertical shift added to a general unit's position before the rage-skill hit tests, in place
    /// of the summon-effect offset that player units use.
    /// </summary>
    private const float GENERAL_OFFSET_Y = -39.0f;
    /// <summary>
    /// Seconds between entering the charge state and the anger attack. TimeMoveCheck sets
    /// mChageTime to Time.time plus this, and AngerCharge reports done once Time.time passes it.
    /// </summary>
    private const float ANGER_CHARGE_TIME = 1.0f;
    /// <summary>
    /// Seconds the skill-damage shake lasts after SetSkillShakeDamage. When it runs out,
    /// CheckSkillDamage snaps the boss back to the saved base position.
    /// </summary>
    private const float SKILL_DAMAGE_SHAKE_TIME = 0.5f;
    /// <summary>
    /// Per-frame x step of both the skill-damage shake and the death shake.
    /// </summary>
    private const float SKILL_DAMAGE_SHAKE_POW = 5.0f;
    /// <summary>
    /// Starting speed of the skill knockback. It is reduced by SKILL_DAMAGE_PUSH_SPEED before each
    /// move, and CheckSkillDamage ends the push when it reaches zero.
    /// </summary>
    private const float SKILL_DAMAGE_PUSH_POW = 10.0f;
    private const float SKILL_DAMAGE_PUSH_SPEED = 0.5f;
    /// <summary>
    /// Seconds of death shake. DeathWait needs this time to pass and the alpha fade to reach zero
    /// before the boss is removed.
    /// </summary>
    private const float DEATH_DAMAGE_SHAKE_TIME = 3.0f;
    /// <summary>
    /// Y rotation in degrees that mirrors the boss when it faces left.
    /// </summary>
    private const float REVERSAL_ANGLE = 180.0f;
    private const float HALF_FLOAT_VAL = 0.5f;
    /// <summary>
    /// CheckAngerAttack forces a rage charge once failed rolls exceed this, so the fourth failed
    /// roll in a row still succeeds.
    /// </summary>
    private const int ANGER_MISS_COUNT = 3;
    /// <summary>
    /// In a packed bullet offset, a sign digit above this value makes that axis negative; see
    /// CalcBulletOffset.
    /// </summary>
    private const int ANIM_EVENT_PN = 1;
    private const int ANIM_EVENT_NN = 2;
    /// <summary>
    /// Tint colours. SetDamage and each Set...Color method paint the sprite with one of these, and
    /// FadeUpdate then blends it back to mColor.
    /// </summary>
    private const float COLOR_DAMAGE_R = 1.0f;
    private const float COLOR_DAMAGE_G = 0.15f;
    private const float COLOR_DAMAGE_B = 0.0f;
    private const float COLOR_HEAL_R = 0.15f;
    private const float COLOR_HEAL_G = 1.0f;
    private const float COLOR_HEAL_B = 0.15f;
    private const float COLOR_POISON_R = 0.85f;
    private const float COLOR_POISON_G = 0.0f;
    private const float COLOR_POISON_B = 0.85f;
    private const float COLOR_PARALYSIS_R = 0.85f;
    private const float COLOR_PARALYSIS_G = 0.85f;
    private const float COLOR_PARALYSIS_B = 0.0f;
    private const float COLOR_DARKNESS_R = 0.15f;
    private const float COLOR_DARKNESS_G = 0.15f;
    private const float COLOR_DARKNESS_B = 0.15f;
    private const float COLOR_SILENCE_R = 0.25f;
    private const float COLOR_SILENCE_G = 0.25f;
    private const float COLOR_SILENCE_B = 1.0f;
    private const float COLOR_SKILL_RANGE_R = 0.8f;
    private const float COLOR_SKILL_RANGE_G = 0.8f;
    private const float COLOR_SKILL_RANGE_B = 0.0f;
    /// <summary>
    /// Number of frames the damage and heal tints take to blend back to mColor.
    /// </summary>
    private const int COLOR_DAMAGE_COUNT = 12;
    /// <summary>
    /// SetPush divides the push power by this to get the per-frame slowdown, so an ordinary
    /// knockback lasts about 30 frames whatever its strength.
    /// </summary>
    private const float KNOCK_BACK_UNIT_VAL = 30.0f;
    /// <summary>
    /// Alpha lost per frame in DeathWait, so a fully opaque boss fades in about 100 steps. It is
    /// also the minimum speed a dense rage marker needs to keep moving.
    /// </summary>
    private const float SUB_DEATH_COLOR_A_VAL = 0.01f;
    /// <summary>
    /// Share of the wait time used when a ranged boss has no bullet ready: with paramWaitTime 2 it
    /// tries again after 1 second.
    /// </summary>
    private const float CANCEL_WAIT_RATE = 0.5f;
    /// <summary>
    /// Margin kept inside the map rectangle by OutFrameHitCheck. It is also the normalized
    /// animation time at which LateUpdate hides the warning effect.
    /// </summary>
    private const float BOSS_FRAME_HIT_VAL = 1.0f;
    /// <summary>
    /// Minimum dot product between the facing vector and the unit direction to a target. With a
    /// unit facing vector, 0.25 accepts targets within roughly 75 degrees of the facing.
    /// </summary>
    private const float ATTACK_ANGLE = 0.25f;
    private const float RIGHT_ANGLE = 90.0f;
    /// <summary>
    /// SetBossParam divides attack by this to get the damage spread, e.g. attack 95 gives 9.
    /// </summary>
    private const int RANDOM_DAMAGE_RATE = 10;
    private const float DEFAULT_SCALE = 1.0f;
    /// <summary>
    /// Divisors for unpacking animation-event bullet offsets in CalcBulletOffset. The ten-millions
    /// digit is the x sign flag, the next three digits are the x magnitude, the thousands digit is
    /// the y sign flag and the last three digits are the y magnitude.
    /// </summary>
    private const int ANIM_EVENT_X_CHECK = 10000000;
    private const int ANIM_EVENT_Y_SET = 10000;
    private const int ANIM_EVENT_Y_CHECK = 1000;
    private const int ANIM_EVENT_X_VAL = 10000;
    /// <summary>
    /// Damage, as a share of the target's max HP, that earns full push power. 60 damage on 1000 max
    /// HP gives 0.06 / 0.3 = 0.2 of paramPushPower; 30% or more is capped at 1.
    /// </summary>
    private const float PUSH_RATE = 0.3f;
    /// <summary>
    /// Used three ways: as the 0.1 attack multiplier in every damage formula, as the smallest push
    /// that is applied, and as the move speed below which a boss counts as stationary.
    /// </summary>
    private const float PUSH_MIN_VAL = 0.1f;
    private const float RETREAT_LEN = 4000.0f; //自軍本拠地の位置を判定する距離

    /// <summary>
    /// States of the FixedUpdate machine. CONTINUE is handled before the switch. GAME_END is
    /// reached only through SetGameEnd, after which FixedUpdate only fades. The two death states
    /// run in order: DEATH for one frame, then DEATH_WAIT until removal.
    /// </summary>
    public enum eBOSS_STATE
    {
        eSTATE_NONE = 0,
        eSTATE_SKILL_WAIT,
        eSTATE_SKILL_DAMAGE,
        eSTATE_SKILL_DAMAGE_WAIT,
        eSTATE_PARALYSIS_WAIT,
        eSTATE_CONTINUE,
        eSTATE_WAIT,
        eSTATE_CHARGE,
        eSTATE_BATTLE,
        eSTATE_PUSH_BACK,
        eSTATE_DEATH,
        eSTATE_DEATH_WAIT,
        eSTATE_GAME_END,
    };

    private BattleManager_Script mBattleManager;	//バトルマネージャー
    private Transform tPanelMain;					//描画コンポーネント
    private BossBaseAnim mBossAnim;					//キャラアニメーション
    private SpriteRenderer mSpRenderer;				//スプレッド
    private GameObject mChildrenObject;             //子オブジェクト
    private UnitIcon_Script mUnitIcon;				//UI部品
    private UnitHpBar_Script mUnitHpBar;			//UI部品
    private UnitDamage mUnitDamage;					//UI部品
    private Bullet_Script mBossBullet;              //UI部品
    private UnitSkillTarget mUnitTarget;            //UI部品
    private sBossParam mBossParamData;				//ボスパラメータ
    private sBattleDropItemParam mDropItemParam;    //ボスドロップアイテムパラメータ
    private int mAngerMissCount;					//キレる計算のカウント
    private int mTargetIconTime;					//ターゲットアイコン点灯時間
    private int mParamMaxHp;						//HP最大値
    private int mParamMaxAttack;					//攻撃力最大値
    private int mParamMaxDefense;					//防御力最大値
    private float mParamMaxAtkSpeed;				//攻撃速度最大値
    private float mParamMaxMoveSpeed;				//移動速度最大値
    private int mParamRandomDamage;                 //ダメージランダム幅
    /// <summary>
    /// Damage multipliers against each target element, indexed by eELEMENT_TYPE. SetBossParam fills
    /// slot 5 with a neutral 1.0.
    /// </summary>
    private float[] mParamElementVal;			    //属性補正
    /// <summary>
    /// Damage multipliers against each target army type, indexed by eARMY_TYPE, eight slots.
    /// </summary>
    private float[] mParamArmyVal;					//兵種補正
    /// <summary>
    /// Percent chance, per attacker army type, that CheckAvoidAttack cancels an incoming attack.
    /// The next array does the same per attacker element, with slot 5 set to 0.
    /// </summary>
    private int[] mParamAvoidVal;					//回避率
    private int[] mParamAvoidElementVal;			//属性回避率
    private int mBossID;							//ボスID
    /// <summary>
    /// Current knockback speed per frame and its per-frame decrease. SetPush sets both and PushBack
    /// spends them.
    /// </summary>
    private float mPushSpeed;						//ボス吹っ飛び速度
    private float mPushSub;							//ボス吹っ飛び時の減算値
    private float mOffsetY;                         //オフセット
    private float mTargetOffsetY;                   //アイコンオフセット
    /// <summary>
    /// Boss centre used for hits, aiming and UI. It is the transform position plus the child
    /// object's offset (mirrored in x when facing left) plus mOffsetY. CalcBossPosition refreshes
    /// it after every move.
    /// </summary>
    private Vector2 mCalcPos;                       //計算済みの実描画座標
    /// <summary>
    /// Facing and march direction. Its x sign picks the sprite facing, it scales the march step,
    /// and it is the reference vector for the attack-cone dot product.
    /// </summary>
    private Vector2 mPosVec;						//実描画角度
    private Vector2 mPushVec;						//押し戻り角度
    private Vector2 mSkillVec;						//スキル計算用角度ベクトル
    private Vector2 mSkillDamageVec;				//スキルダメージ時の補正
    private GameObject mWarningObj;					//警告エフェクト
    private Animator mWarningAnimator;				//アニメーターコンポーネント

    private DamagePosition mDamagePosition;			//与ダメージ範囲
    private DamageFixPosition mDamageFixPosition;	//与ダメージ固定範囲
    private bool mDamageFixFlag;					//固定フラグ
    /// <summary>
    /// Position saved by StartSkillPosInit; UpdateSkillPosAnim places the boss at this position
    /// plus the animation offset.
    /// </summary>
    private Vector3 mBeforeSkillPos;				//スキル後のワールド座標
    /// <summary>
    /// Last position CalcPriority wrote, including its depth z. CalcPriority skips recomputing
    /// until the boss has moved more than 4 from it.
    /// </summary>
    private Vector3 mPosPriority;					//優先順位座標
    /// <summary>
    /// Position saved by SetBasePos that ResetParam returns the boss to.
    /// </summary>
    private Vector3 mInitBasePos;
    private int mStartMapX;                         //登場時のマップX座標
    /// <summary>
    /// Set the first time HitEnableCheck finds the boss within 780 of the view. Only
    /// SetBossFirstInit clears it.
    /// </summary>
    private bool mActiveFlag;						//アクティブフラグ
    private bool mNonActiveMoveFlag;                //非アクティブ時の移動フラグ
    private bool mContinuePush;						//押し戻しフラグ
    private bool mAngerFirstFlag;					//キレる初期処理フラグ
    private bool mAngerAttackFlag;					//キレ攻撃フラグ
    private bool mAttackAnimFlag;					//アタックアニメフラグ
    private bool mSkillUseFlag;						//スキルを受けていたフラグ
    private bool mSkillDamageShake;					//スキルダメージシェイクフラグ
    private bool mSkillDamagePush;					//スキルダメージ後退フラグ
    private float mSkillDamageShakeTime;			//スキルダメージシェイク時間
    private float mSkillDamagePushSpeed;			//スキルダメージ後退速度
    private float mDamageBasePosX;					//ダメージ時基本座標X
    private float mDamageBasePosY;					//ダメージ時基本座標Y
    /// <summary>
    /// Absolute Time.time deadlines for the current move phase and wait phase. TimeMoveCheck flips
    /// mTimeMoveFlag when the active one passes.
    /// </summary>
    private float mMoveTime;						//移動時間
    private float mWaitTime;						//待機時間
    private float mChageTime;						//キレ時間
    private float mDeathShakeTime;					//死亡ダメージシェイク時間
    private Vector2 mMapLimitLU;					//マップ移動制限左上
    private Vector2 mMapLimitRD;					//マップ移動制限右下
    private bool mDeathFlag;						//死亡フラグ
    /// <summary>
    /// True during the move phase, when MarchMove walks and TargetHitCheck looks for targets. False
    /// during the wait phase.
    /// </summary>
    private bool mTimeMoveFlag;						//時間で移動するフラグ
    /// <summary>
    /// True while the boss is within 780 of the view and alive. It gates the per-frame hit, bounds
    /// and depth checks.
    /// </summary>
    private bool mBossHitEnable;					//ヒット判定有効フラグ
    private UnitBase mSkillAttacker;				//スキル攻撃
    /// <summary>
    /// Damage queued during a player skill: the attacker, the total and the element value.
    /// CheckSkillWaitDamage or CheckForceSkillWaitDamage applies them after the fade-in.
    /// </summary>
    private bool mSkillWaitDamageEnable;			//スキル攻撃
    private int mSkillWaitDamage;					//スキル攻撃
    private int mSkillWaitElement;					//スキル攻撃属性
    private bool mSkillRange;						//スキル範囲内フラグ
    private bool mFadeOutAlpha;						//フェードアウトフラグ
    private bool mFadeInAlpha;						//フェードインフラグ
    private bool mFadeEnd;							//フェード終了フラグ
    private bool mSkillAnimInit;					//スキル処理用の初期化フラグ
    private bool mEventItemFlag;					//イベントアイテムフラグ
    /// <summary>
    /// Fade state for FadeUpdate: the target alpha, the current alpha, the per-frame step and the
    /// frames left.
    /// </summary>
    private float mAlpha;							//アルファ値
    private float mChangeAlpha;						//変化アルファ値
    private float mAddAlpha;						//計算アルファ値
    private int mFadeCount;							//フェードカウント
    private Color mFadeColor;						//フェードカラー
    /// <summary>
    /// Base sprite colour that tints return to. mChangeColor is the current tint and mSubColor is
    /// the per-frame step from it back to mColor.
    /// </summary>
    private Color mColor;							//カラー情報
    private Color mChangeColor;						//計算カラー
    private Color mSubColor;
    private Color mBaseColor;                       //カラー退避
    /// <summary>
    /// Frames left in the current tint blend.
    /// </summary>
    private int mColorCount;						//カラーカウント
    private int mAtkUnitID;							//最後に攻撃したユニットID
    private int mPoisonAtkUnitID;					//毒攻撃したユニットID
    private bool mAtkUnitSkill;						//スキル攻撃で倒したか
    private int mMultiBulletCount;					//マルチ発射数
    private eBOSS_STATE mBossState;					//ボス状態
    private bool mAnimRightFlag;					//ボス右向きフラグ
    private bool mGameEndFlag;						//ゲーム終了フラグ
    private bool mRaidFlag;							//レイド戦かどうか
    private bool mRaidParamSet;						//レイドパラメータセット
    /// <summary>
    /// Status-effect state, each array indexed by eADDITIONAL_SKILL_TYPE: active flag, ticks
    /// elapsed, tick limit, rate and derived amount.
    /// </summary>
    private bool[] mAdditionalTypeFlag;				//付加フラグ
    private int[] mAdditionalCount;					//付加カウント
    private int[] mAdditionalCountMax;				//付加カウント最大
    private float[] mAdditionalRate;				//付加率
    private int[] mAdditionalVal;					//パラメータ
    /// <summary>
    /// Children of the object given to SetChildrenObject. LateUpdate hides them every frame while
    /// the boss is faded out for a skill.
    /// </summary>
    private GameObject[] mChiledEffectObject;       //スキル用子オブジェクト
    private int mChildEffectMax;					//スキル用子オブジェクトの最大数
    /// <summary>
    /// When set, deferred skill damage also shows a damage number for mLateDrawDamageVal, the
    /// running total kept by SetSkillAddDamageVal.
    /// </summary>
    private bool mLateDrawSkipFlag;					//スキル処理の遅延飛ばし処理用
    private int mLateDrawDamageVal;					//遅延描画用ダメージ値
    /// <summary>
    /// mNotMoveFlag marks a boss with move speed below 0.1. mNotMoveDamageFlag is set once that
    /// boss has taken damage, and lets it attack and be touched from beyond the 400 range.
    /// </summary>
    private bool mNotMoveFlag;						//移動しないフラグ
    private bool mNotMoveDamageFlag;				//移動しないフラグ解除後の攻撃可能状態
    private bool mRageSkillEnable;                  //キレスキル情報
    private BossSkillData mBossSkillData;           //スキルデータ
    /// <summary>
    /// Rage-skill bookkeeping from BossSkillData: skill count, largest hit_num (the size of the
    /// per-lock arrays), one-shot flags, and the skill chosen for the current attack (-1 for none).
    /// </summary>
    private int mRageSkillCount;                    //スキル数
    private int mRageSkillHitMax;                   //ヒット最大数
    private bool[] mRageConfirmFlag;                //スキルチェック済みフラグ
    private int mUseRageSkillID;                    //攻撃時に使用したキレスキル
    /// <summary>
    /// Instantiated skill effects: one base effect per skill and hit_num lock markers per skill.
    /// Alongside them are the per-lock target positions, dense-marker speeds, in-use flags and the
    /// number of locks in use.
    /// </summary>
    private GameObject[] mRageSkillObj;             //キレスキルベース描画
    private GameObject[][] mRageLockSkillObj;       //キレスキルロック描画
    private Vector2[] mRageLockSkillPos;           //キレスキルロック位置
    private float[] mRageLockMoveSpeed;             //キレスキルロック移動速度
    private bool[] mRageUseFlag;                    //使用ロックフラグ
    private int mRageLockNum;                       //対象数
    /// <summary>
    /// Frames left in the staggered multi-hit display; each queued hit adds 8.
    /// </summary>
    private int mMultiDamageViewCount;              //連続描画用カウント //時低速用
    /// <summary>
    /// Queue of hit numbers waiting to be shown, consumed front first by ManageMultiDamageView.
    /// </summary>
    private List<MultiBulletInfo> mMultiData = new List<MultiBulletInfo>();    //連続弾用仮置きリスト

    //連続ダメージ用
    private class MultiBulletInfo
    {
        /// <summary>
        /// Immutable record of one queued hit number; its fields map directly onto SetDamageVal's
        /// arguments.
        /// </summary>
        public MultiBulletInfo(int _damage, bool _critical, int _type, bool _update, bool _miss)
        {
            DamageData = _damage;
            Critical = _critical;
            DamageType = _type;
            Update = _update;
            Miss = _miss;
        }
        public int DamageData { get; private set; }

        public bool Critical { get; private set; }

        public int DamageType { get; private set; }

        public bool Update { get; private set; }

        public bool Miss { get; private set; }
    }

    //アクティブ状態か
    public bool IsActive()
    {
        // False while the warning effect is still visible, so the boss reads as active only after
        // LateUpdate has hidden the warning animation.
        return (mActiveFlag && !mWarningObj.activeSelf);
    }

    //ボスパラメータ取得
    public sBossParam GetBossParam()
    {
        return mBossParamData;
    }

    //ボスパラメータ情報セット
    public void SetBossParam(sBossParam sParamData)
    {
        // Copies the parameter set in and snapshots attack, defense and speeds as max values.
        // Buffs are applied relative to these, and BossDeath, ResetParam and status expiry restore
        // them. Needs the arrays from SetBossFirstInit and the child object and skill data from
        // SetChildrenObject.
        mBossParamData = sParamData;
        mParamMaxHp = mBossParamData.paramHp;
        mParamMaxAttack = mBossParamData.paramAttack;
        mParamMaxDefense = mBossParamData.paramDefense;
        mParamMaxAtkSpeed = mBossParamData.paramAttackSpeed;
        mParamMaxMoveSpeed = mBossParamData.paramMoveSpeed;
        mParamElementVal[0] = mBossParamData.paramElementRed;
        mParamElementVal[1] = mBossParamData.paramElementBlue;
        mParamElementVal[2] = mBossParamData.paramElementGreen;
        mParamElementVal[3] = mBossParamData.paramElementYellow;
        mParamElementVal[4] = mBossParamData.paramElementPurple;
        mParamElementVal[5] = 1.0f; //配列数がElement_Typeでは足りなかったので追加
        mParamArmyVal[0] = mBossParamData.paramArmySoldier;
        mParamArmyVal[1] = mBossParamData.paramArmyLancer;
        mParamArmyVal[2] = mBossParamData.paramArmyArcher;
        mParamArmyVal[3] = mBossParamData.paramArmyKnight;
        mParamArmyVal[4] = mBossParamData.paramArmyWizard;
        mParamArmyVal[5] = mBossParamData.paramArmyBerserker;
        mParamArmyVal[6] = mBossParamData.paramArmyAerial;
        mParamArmyVal[7] = mBossParamData.paramArmyEvolve;
        mParamAvoidVal[0] = mBossParamData.paramAvoidSoldier;
        mParamAvoidVal[1] = mBossParamData.paramAvoidLancer;
        mParamAvoidVal[2] = mBossParamData.paramAvoidArcher;
        mParamAvoidVal[3] = mBossParamData.paramAvoidKnight;
        mParamAvoidVal[4] = mBossParamData.paramAvoidWizard;
        mParamAvoidVal[5] = mBossParamData.paramAvoidBerserker;
        mParamAvoidVal[6] = mBossParamData.paramAvoidAerial;
        mParamAvoidVal[7] = mBossParamData.paramAvoidEvolve;
        mParamAvoidElementVal[0] = mBossParamData.paramAvoidElementRed;
        mParamAvoidElementVal[1] = mBossParamData.paramAvoidElementBlue;
        mParamAvoidElementVal[2] = mBossParamData.paramAvoidElementGreen;
        mParamAvoidElementVal[3] = mBossParamData.paramAvoidElementYellow;
        mParamAvoidElementVal[4] = mBossParamData.paramAvoidElementPurple;
        mParamAvoidElementVal[5] = 0; //[5]は要素なしだがデータがないので
        // Damage spread is a tenth of attack: 95 gives 9, and any attack under 10 gives 0, which
        // is then raised to 1.
        mParamRandomDamage = mBossParamData.paramAttack / RANDOM_DAMAGE_RATE;
        if (mParamRandomDamage == 0)    { mParamRandomDamage = 1; }     //ダメージ幅なし対策
        mOffsetY = mBossParamData.paramDrawOffset;
        // The target marker sits at half the draw offset above the transform position.
        mTargetOffsetY = mOffsetY * HALF_FLOAT_VAL;
        mCalcPos = new Vector2();
        CalcBossPosition();
        //初期化補正
        transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);

        //キレスキルを設定
        for (int i = 0; i < mRageSkillCount; i++)
        {
            // Rage skills with equal start and end HP are one-shots, and CheckRageSkill gives them
            // priority. Both thresholds are then rescaled in place from percentages to absolute
            // HP: start_hp 50 on 20000 max HP becomes 10000. The skill data must therefore still
            // hold percentages here. Zero thresholds stay zero.
            mRageConfirmFlag[i] = false;
            if (mBossSkillData.mSkillData[i].start_hp == mBossSkillData.mSkillData[i].end_hp )
            {
                mRageConfirmFlag[i] = true;
            }
            if (mBossSkillData.mSkillData[i].start_hp > 0)
            {
                float rate = mBossSkillData.mSkillData[i].start_hp / 100.0f;
                mBossSkillData.mSkillData[i].start_hp = (int)(mParamMaxHp * rate);
            }
            if (mBossSkillData.mSkillData[i].end_hp > 0)
            {
                float rate = mBossSkillData.mSkillData[i].end_hp / 100.0f;
                mBossSkillData.mSkillData[i].end_hp = (int)(mParamMaxHp * rate);
            }
        }

        //移動速度がない場合は移動しない
        mNotMoveFlag = false;
        mNotMoveDamageFlag = false;
        // A boss slower than 0.1 is stationary for this flag; MarchMove and IsMove apply the same
        // test to the current speed.
        if (mParamMaxMoveSpeed < PUSH_MIN_VAL)
        {
            mNotMoveFlag = true;
        }
    }

    //ドロップしたアイテム情報をセット
    public void SetDropItemParam(sBattleDropItemParam sParamData)
    {
        mDropItemParam = sParamData;
    }

    //ドロップアイテムID設定
    public void SetDropItemID(int nID)
    {
        mDropItemParam.paramDropItemID = nID;
    }

    //ドロップアイテムID取得
    public int GetDropItemID()
    {
        return mDropItemParam.paramDropItemID;
    }

    //ドロップバッジID設定
    public void SetDropBadgeID(int nID)
    {
        mDropItemParam.paramDropBadgeID = nID;
    }

    //ドロップバッジID取得
    public int GetDropBadgeID()
    {
        return mDropItemParam.paramDropBadgeID;
    }

    //ドロップアイテムレアリティ設定
    public void SetDropItemRarity(int nRarity)
    {
        mDropItemParam.paramDropItemRarity = nRarity;
    }

    //ドロップバッジレアリティ設定
    public void SetDropBadgeRarity(int nRarity)
    {
        mDropItemParam.paramDropBadgeRarity = nRarity;
    }

    //弾情報設定
    public void SetBulletParam(sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement)
    {
        // Forwards to the bullet object created in SetBossFirstInit, so SetBossFirstInit must have
        // run first.
        mBossBullet.SetBulletParam(sParamData, setArmy, setElement);
    }

    //ボスID設定
    public void SetID(int set)
    {
        mBossID = set;
    }

    //ユニットID取得
    public int GetID()
    {
        return mBossID;
    }

    //ヒット判定取得
    public bool GetHitEnable()
    {
        return mBossHitEnable;
    }

    //ダメージランダム
    public int GetRandomDamage()
    {
        return mParamRandomDamage;
    }

    //ボス１回目の初期設定
    public void SetBossFirstInit( BattleManager_Script cBattleManager )
    {
        // Builds the boss's companion objects from the manager's prefabs: icon, HP bar, damage
        // number, bullet and skill-target marker. Each is parented under the main panel at unit
        // scale. It then moves the boss under the same panel and resets every field, so it must
        // run before SetChildrenObject and SetBossParam.
        mBattleManager = cBattleManager;
        mBossAnim = GetComponentInChildren<BossBaseAnim>();
        mSpRenderer = GetComponentInChildren<SpriteRenderer>();
        GameObject unitIconObj = GameObject.Instantiate(mBattleManager.GetIconObj(), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        tPanelMain = mBattleManager.GetPanelMainTransform();
        unitIconObj.transform.parent = tPanelMain;
        unitIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mUnitIcon = unitIconObj.GetComponent<UnitIcon_Script>();
        mUnitIcon.FirstInit();

        GameObject bossHpBarObj = GameObject.Instantiate(mBattleManager.GetHpBarObj(), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        bossHpBarObj.transform.parent = tPanelMain;
        bossHpBarObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mUnitHpBar = bossHpBarObj.GetComponent<UnitHpBar_Script>();
        mUnitHpBar.FirstInit();

        GameObject bossDamageObj = GameObject.Instantiate(mBattleManager.GetDamageObj(), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        bossDamageObj.transform.parent = tPanelMain;
        bossDamageObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mUnitDamage = bossDamageObj.GetComponent<UnitDamage>();
        mUnitDamage.FirstInit();

        GameObject enemyBulletObj = GameObject.Instantiate(mBattleManager.GetBulletObj(), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        enemyBulletObj.transform.parent = tPanelMain;
        enemyBulletObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mBossBullet = enemyBulletObj.GetComponent<Bullet_Script>();
        mBossBullet.SetBulletFirstInit(null, mBattleManager);

        GameObject targetObj = GameObject.Instantiate(mBattleManager.GetTargetObj(), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        targetObj.transform.parent = tPanelMain;
        targetObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mUnitTarget = targetObj.GetComponent<UnitSkillTarget>();
        mUnitTarget.FirstInit();

        //追加系処理
        mWarningObj = Instantiate(mBattleManager.mBattleRoot.mSceneEffectObj[0]);
        mWarningObj.transform.parent = tPanelMain;
        mWarningObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        mWarningObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mWarningAnimator = mWarningObj.GetComponent<Animator>();
        // The warning effect stays hidden until HitEnableCheck first activates the boss.
        mWarningObj.SetActive(false);

        // Parenting the boss under the same panel puts it in the same local space as its UI parts,
        // whose positions are set from the boss's local coordinates.
        transform.parent = tPanelMain;

        mAngerMissCount = 0;
        mTargetIconTime = 0;
        mBossID = 0;
        mPushSub = 0.0f;
        // The boss starts facing left.
        mPosVec = new Vector2(-1.0f, 0.0f);
        mPushVec = new Vector2();
        mSkillVec = new Vector2();
        mSkillDamageVec = new Vector2();
        mBeforeSkillPos = new Vector3();
        mPosPriority = new Vector3();
        mInitBasePos = new Vector3();
        // -1 marks the start map x as unset until SetStartMapX is called.
        mStartMapX = -1;
        mActiveFlag = false;
        mNonActiveMoveFlag = false;
        mContinuePush = false;
        mAngerFirstFlag = false;
        mAngerAttackFlag = false;
        mAttackAnimFlag = false;
        mSkillUseFlag = false;
        mSkillDamageShake = false;
        mSkillDamagePush = false;
        mSkillDamageShakeTime = 0.0f;
        mSkillDamagePushSpeed = 0.0f;
        // Captures the starting position as the shake base before any shake sets it.
        mDamageBasePosX = transform.localPosition.x;
        mDamageBasePosY = transform.localPosition.y;
        mMoveTime = 0.0f;
        mWaitTime = 0.0f;
        mChageTime = 0.0f;
        mDeathShakeTime = 0.0f;
        mDeathFlag = false;
        mTimeMoveFlag = false;
        mBossHitEnable = false;
        mSkillAttacker = null;
        mSkillWaitDamageEnable = false;
        mSkillWaitDamage = 0;
        mSkillWaitElement = 0;
        mSkillRange = false;
        mFadeOutAlpha = false;
        // Starts as a completed fade-in, so FadeUpdate runs only the tint blend until a fade is
        // requested.
        mFadeInAlpha = true;
        mFadeEnd = true;
        mAlpha = 1.0f;
        mChangeAlpha = 1.0f;
        mAddAlpha = 0.0f;
        mFadeCount = 0;
        mSkillAnimInit = false;
        mEventItemFlag = false;
        // Sized to six element slots and eight army slots; SetBossParam fills them.
        mParamElementVal = new float[6];
        mParamArmyVal = new float[8];
        mParamAvoidVal = new int[8];
        mParamAvoidElementVal = new int[6];
        mFadeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mChangeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mSubColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mBaseColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mColorCount = 0;
        // -1 means no unit has been recorded as the last attacker.
        mAtkUnitID = -1;
        mPoisonAtkUnitID = -1;
        mAtkUnitSkill = false;
        mMultiBulletCount = 0;
        mBossState = eBOSS_STATE.eSTATE_NONE;
        // CalcAnimPlane writes the rotation only when this flag changes, so starting true makes
        // the first left-facing frame apply the 180° turn.
        mAnimRightFlag = true;
        mGameEndFlag = false;
        mRaidFlag = false;
        mRaidParamSet = false;
        // The status arrays have one slot per eADDITIONAL_SKILL_TYPE value below eSKILL_ST_MAX.
        mAdditionalTypeFlag = new bool[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX];
        mAdditionalCount = new int[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX];
        mAdditionalCountMax = new int[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX];
        mAdditionalRate = new float[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX];
        mAdditionalVal = new int[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX];
        for (int i = 0; i < (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX; i++)
        {
            mAdditionalTypeFlag[i] = false;
            mAdditionalCount[i] = 0;
            mAdditionalCountMax[i] = 0;
            mAdditionalRate[i] = 0.0f;
            mAdditionalVal[i] = 0;
        }
        // No child effects exist until SetChildrenObject. The -1 keeps LateUpdate's hide loop from
        // running.
        mChiledEffectObject = null;
        mChildEffectMax = -1;
        mLateDrawSkipFlag = false;
        mLateDrawDamageVal = 0; 
    }

    //表示箇所補正
    public void SetBasePos()
    {
        // Saves the current local position as the base that ResetParam restores, so call it after
        // the boss has been placed.
        mInitBasePos = transform.localPosition;
    }

    //初期化
    void Start()
    {
        // Map limits 0 and 3 are used as the top-left and bottom-right corners; OutFrameHitCheck
        // expects LU.x < RD.x and LU.y > RD.y. The HP bar reads paramHp here, so SetBossParam must
        // have run before Start.
        mMapLimitLU = mBattleManager.GetTileMap().GetPostRaceLimited(0);
        mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited(3);
        mUnitHpBar.SetInitHpData(mBossParamData.paramHp, UnitHpBar_Script.eHP_TYPE.eBOSS_HP, (int)mBossParamData.paramElementType, -1);
    }

    //毎フレーム更新処理
    void FixedUpdate()
    {
        // Refreshed first so every branch below, including the game-end return, sees the current
        // centre.
        CalcBossPosition();

        //ゲーム終了
        if( mGameEndFlag )
        {
            // After the game ends only fades run. SetGameEnd clears this flag for bosses already
            // dying so their death sequence can finish.
            FadeUpdate();
            return;
        }

        //ゲームを一時停止時,常に処理しない
        if (mBattleManager.GetGamePauseFlag())
            return;

        //スキルを発動している最中、常に処理しない
        if (mBattleManager.GetGameSkillFlag())
        {
            // SetSkillWait is called on every skill frame but changes state only once. When no
            // skill runs, SkillAnimInitEnd resumes any animation that SetSkillWait froze.
            SetSkillWait();
        }
        else
        {
            SkillAnimInitEnd();
        }

        // RaidParamSet acts once, after the HP bar first becomes visible.
        RaidParamSet();
        FadeUpdate();

        // Any path that drops HP to zero or below leads here on the next frame, unless the boss is
        // already dying.
        if (mBossParamData.paramHp <= 0 && mBossState != eBOSS_STATE.eSTATE_DEATH && mBossState != eBOSS_STATE.eSTATE_DEATH_WAIT)
        {
            mBossState = eBOSS_STATE.eSTATE_DEATH;
        }

        // Only a living boss reacts to the continue phase; a dead one keeps running its death
        // states.
        if (mBossParamData.paramHp > 0)
        {
            //話し合い終了後の処理
            if (mBossState == eBOSS_STATE.eSTATE_CONTINUE)
            {
                //全滅で話し合い終了時は一定距離到達まで相手の自軍本拠地に向けて進軍する
                if (!mBattleManager.GetSubjugationFlag())
                {
                    ContinueWaitUpdate();
                }
                else
                {
                    // If general unit 0 is still alive after a wipe-out battle, the boss advances
                    // with RetreatUpdate; otherwise it just idles.
                    if (mBattleManager.GetGeneralUnit(0).GetHp() > 0)
                    {
                        RetreatUpdate();
                    }
                    else
                    {
                        ContinueWaitUpdate();
                    }
                }
               
                return;
            }
            //戦闘終了後の兵隊減、宝パカなどを選んだか
            if (mBattleManager.GetContinueFlag())
            {
                // ContinueSelectWait switches the state to CONTINUE, so from the next frame the
                // branch above handles the boss.
                ContinueSelectWait();
                return;
            }
        }

        switch (mBossState)
        {
            case eBOSS_STATE.eSTATE_NONE:
                // The boss stays idle until the manager reports that the start time has come.
                if (mBattleManager.GetGameStartTimeFlag())
                {
                    mBossState = eBOSS_STATE.eSTATE_WAIT;
                }
                break;
            case eBOSS_STATE.eSTATE_SKILL_WAIT:
                // On every frame of a skill freeze, all rage-skill effects and lock markers are
                // hidden and their speeds and in-use flags cleared.
                if (mRageSkillEnable)
                {
                    mRageLockNum = 0;
                    for (int i = 0; i < mRageSkillCount; i++)
                    {
                        mRageSkillObj[i].SetActive(false);
                        for (int j = 0; j < mBossSkillData.mSkillData[i].hit_num; j++)
                        {
                            mRageLockSkillObj[i][j].SetActive(false);
                        }
                    }
                    for (int i = 0; i < mRageSkillHitMax; i++)
                    {
                        mRageLockMoveSpeed[i] = 0.0f;
                        mRageUseFlag[i] = false;
                    }
                }
                CheckSkillWait();
                break;
            case eBOSS_STATE.eSTATE_SKILL_DAMAGE:
                CheckSkillDamage();
                break;
            case eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT:
                CheckSkillWaitDamage();
                break;
            case eBOSS_STATE.eSTATE_PARALYSIS_WAIT:
                CheckParalysisWait();
                break;
            case eBOSS_STATE.eSTATE_WAIT:
                if (mActiveFlag)
                {
                    MarchMove();
                }
                else
                {
                    CheckLastEnemyEnd();
                }
                break;
            case eBOSS_STATE.eSTATE_CHARGE:
                // The charge lasts ANGER_CHARGE_TIME. When no rage skill is pending, BATTLE then
                // plays ATTACK02 because mAngerAttackFlag is still set.
                if (AngerCharge())
                {
                    mBossState = eBOSS_STATE.eSTATE_BATTLE;
                }
                break;
            case eBOSS_STATE.eSTATE_BATTLE:
                // A rage skill picked by CheckRageSkill replaces the normal attack. Either path
                // returns false when its attack is over, and the boss goes back to WAIT.
                if ( mRageSkillEnable && mUseRageSkillID != -1)
                {
                    if (!BattleRageSkillTarget())
                    {
                        mBossState = eBOSS_STATE.eSTATE_WAIT;
                    }
                }
                else
                {
                    if (!BattleTarget())
                    {
                        mBossState = eBOSS_STATE.eSTATE_WAIT;
                    }
                }
                break;
            case eBOSS_STATE.eSTATE_PUSH_BACK:
                if (PushBack())
                {
                    mBossState = eBOSS_STATE.eSTATE_WAIT;
                }
                break;
            case eBOSS_STATE.eSTATE_DEATH:
                // The DEATH case runs for one frame. It hides the HP bar, zeroes the max HP that
                // GetMaxHp reports, runs SetDeath and hides the rage visuals before moving to
                // DEATH_WAIT.
                mUnitHpBar.SetActive(false);
                mParamMaxHp = 0;
                SetDeath();
                mBossState = eBOSS_STATE.eSTATE_DEATH_WAIT;
                if (mRageSkillEnable)
                {
                    mRageLockNum = 0;
                    for (int i = 0; i < mRageSkillCount; i++)
                    {
                        mRageSkillObj[i].SetActive(false);
                        for (int j = 0; j < mBossSkillData.mSkillData[i].hit_num; j++)
                        {
                            mRageLockSkillObj[i][j].SetActive(false);
                        }
                    }
                    for (int i = 0; i < mRageSkillHitMax; i++)
                    {
                        mRageLockMoveSpeed[i] = 0.0f;
                        mRageUseFlag[i] = false;
                    }
                }
                break;
            case eBOSS_STATE.eSTATE_DEATH_WAIT:
                // When DeathWait reports done, the boss-end flag is set if GetBossRump returns 0.
                // BossDeath then deactivates this GameObject, which stops both of its update
                // methods.
                if (DeathWait())
                {
                    if (mBattleManager.GetBossRump() == 0)
                    {//全滅設定ボスは、残りが0なのでゲーム終了
                        mBattleManager.SetBossEnd(true);
                    }
                    //残りのボスがいるので
                    BossDeath();
                }
                break;
        }

        // Facing is updated on every non-paused frame, before the hit checks that read
        // mAnimRightFlag and mPosVec.
        CalcAnimPlane();
        // The hit, bounds, timer, depth, sound and deferred-damage checks run only outside skills.
        // They need the battle to have started, or a tutorial to be running; both branches call
        // the same sequence.
        if (!mBattleManager.GetGameSkillFlag() && mBattleManager.GetGameStartFlag())
        {
            HitEnableCheck();

            // HitEnableCheck may have just turned hit detection off because the boss is far away
            // or dead, in which case nothing else runs this frame.
            if (mBossHitEnable)
            {
                TargetHitCheck();
                OutFrameHitCheck();
                TimeMoveCheck();
                CalcPriority();
                CheckSkillAnimSe();
                CheckForceSkillWaitDamage();
            }
        }
        else if (!mBattleManager.GetGameSkillFlag() && mBattleManager.IsTutorialFlag())
        {
            HitEnableCheck();

            if (mBossHitEnable)
            {
                TargetHitCheck();
                OutFrameHitCheck();
                TimeMoveCheck();
                CalcPriority();
                CheckSkillAnimSe();
                CheckForceSkillWaitDamage();
            }
        }
        //時低速処理
        ManageMultiDamageView();
    }

    //追加処理
    void LateUpdate( )
    {
        // While the boss is active, the warning effect is kept at the negated panel offset, the
        // same point the distance checks measure from. It is hidden once its animation reaches the
        // end or a skill starts.
        if( mActiveFlag && mWarningObj.activeSelf )
        {
            if( !mBattleManager.GetGameSkillFlag() )
            {
                mWarningObj.transform.localPosition = -tPanelMain.localPosition;
                if( mWarningAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= BOSS_FRAME_HIT_VAL )
                {
                    mWarningObj.SetActive(false);
                }
            }
            else
            {
                mWarningObj.SetActive(false);
            }
        }

        //スキル遅延処理
        if (mFadeOutAlpha && mBossParamData.paramHp > 0)
        {
            // The child effects of a living boss stay hidden for as long as it is faded out for a
            // skill.
            for( int i = 0; i < mChildEffectMax; i++ )
            {
                mChiledEffectObject[i].SetActive(false);
            }
        }

        // The icon, HP bar and damage number follow the boss only outside skills once the battle
        // has started, or in a tutorial.
        if (!mBattleManager.GetGameSkillFlag() && mBattleManager.GetGameStartFlag())
        {
            UpdateUnitIcon();
        }
        else if (mBattleManager.IsTutorialFlag())
        {
            UpdateUnitIcon();
        }

    }

    //キャラノックバック
    bool PushBack()
    {
        // Returns true when the knockback is over. An ordinary push slows by mPushSub each frame
        // before moving: power 15 gives a step of 0.5 and moves of 14.5 down to 0.5 over 29
        // frames, 217.5 units in all. A continuous push moves at full speed until the boss leaves
        // hit range.
        bool bPush = false;
        if (!mContinuePush)
        {
            mPushSpeed -= mPushSub;
            if (mPushSpeed <= 0.0f)
            {
                // With mDeathFlag set the boss is not released. HP goes to 0 instead, so the death
                // check at the top of FixedUpdate takes over.
                if (!mDeathFlag)
                {
                    mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                    bPush = true;
                }
                else
                {
                    mBossParamData.paramHp = 0;
                }
            }
            else
            {//vecで弾く
                float sub = mPushSpeed;
                Vector3 vPos = new Vector3(mPushVec.x * sub, mPushVec.y * sub, 0.0f);
                transform.localPosition += vPos;
                CalcBossPosition();
            }
        }
        else
        {
            float sub = mPushSpeed;
            Vector3 vPos = new Vector3(mPushVec.x * sub, mPushVec.y * sub, 0.0f);
            transform.localPosition += vPos;
            CalcBossPosition();
            // mBossHitEnable turns false when the boss is 780 or more from the view or dead, which
            // ends a continuous push.
            if (!mBossHitEnable)
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                mContinuePush = false;
                bPush = true;
            }
        }

        return bPush;
    }

    //キャラダメージ処理
	public void SetDamage(UnitBase attacker, int damage, bool effect, bool miss = false ) 
	{
        // Applies damage to HP. It is ignored once HP is 0 or below, when miss is set, or while
        // the boss carries the darkness status. HP is not clamped and may go negative; FixedUpdate
        // treats any value at or below zero as death.
        if (mBossParamData.paramHp > 0)
        {
            //回避チェック
            if( miss || mAdditionalTypeFlag[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS ] )
            {
                return;
            }

            // Starts the 12-frame damage tint. From (1, 0.15, 0), the step back to white is (0,
            // 0.85, 1) / 12 per frame, about 0.071 green and 0.083 blue.
            mChangeColor.r = COLOR_DAMAGE_R;
            mChangeColor.g = COLOR_DAMAGE_G;
            mChangeColor.b = COLOR_DAMAGE_B;
            mChangeColor.a = mAlpha;
            mColorCount = COLOR_DAMAGE_COUNT;
            mSpRenderer.color = mChangeColor;
            mSubColor = mColor - mChangeColor;
            mSubColor /= mColorCount;

            mBossParamData.paramHp -= damage;

            //ダメージが入ったので、回避状態を解除
            if (mNotMoveFlag)
            {
                mNotMoveDamageFlag = true;
            }

            // A null attacker is allowed and is only logged; otherwise the attacker's running
            // damage total grows.
            if ( attacker != null)
            {
                Debug.Log(string.Format("{0} - [{1}]", attacker.gameObject.name, damage ));
                attacker.mTotalDamage += damage;
            }
            else
            {
                Debug.Log(string.Format("??? - [{0}]", damage));
            }

            // Raid battles also add the damage to the raid total. Every hit counts toward the
            // battle-wide damage sum.
            if( mRaidFlag )
            {
                mBattleManager.AddRaidDamage(damage);
            }
            mBattleManager.AddDamageAll(damage);

		    mUnitHpBar.SetHp( mBossParamData.paramHp );

		    // The hit particle plays only if the boss survives the hit.
		    if( effect && mBossParamData.paramHp > 0)
		    {
			    mBattleManager.GetEffectManager().OneShotParticle( 5, mCalcPos.x, mCalcPos.y );
		    }

		    // The damage animation only replaces the idle animation, so attacks, charges and
		    // movement are not interrupted.
		    if( mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
		    {
			    mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE );
		    }

		    // The method returns early once HP is 0 or below, so the crush record is added only by
		    // the hit that crosses zero.
		    if(  mBossParamData.paramHp <= 0 )
		    {
			    mBattleManager.AddRecordCrushingEnemy( mBossParamData.paramKind );
		    }
        }
	}

    //HP取得
    public int GetHp()
    {
        return mBossParamData.paramHp;
    }

    //最大HP取得
    public int GetMaxHp()
    {
        return mParamMaxHp;
    }

    //オブジェクトとのヒット範囲取得
    public float GetObjHitRange()
    {
        return mBossParamData.paramObjectHitRange;
    }

    //弾とのヒット範囲取得
    public float GetBulletHitRange()
    {
        return mBossParamData.paramBulletHitRange;
    }

    //兵科平取得
    public eARMY_TYPE GetArmyType()
    {
        return mBossParamData.paramArmyType;
    }

    //属性取得
    public eELEMENT_TYPE GetElementType()
    {
        return mBossParamData.paramElementType;
    }

    //属性係数取得
    public float GetElementVal(eELEMENT_TYPE eType)
    {
       // Indexes by the enum value; values outside the six element slots or eight army slots would
       // throw.
       return mParamElementVal[(int)eType];
    }

    //兵科係数取得
    public float GetArmyVal(eARMY_TYPE eType)
    {
        return mParamArmyVal[(int)eType];
    }

    //防御力取得
    public int GetDefense()
    {
        return mBossParamData.paramDefense;
    }

    //奥行情報
    public void CalcPriority()
    {
        // Updates depth only while hit-enabled, and only after the boss has moved more than 4
        // since the last update. Depth is the centre's height above the map's bottom limit plus
        // 300: a bottom limit of -500 and centre y of -200 give z = 600.
        if (mBossHitEnable)
        {
            if (!(CollisionUtil.FastDistance(mPosPriority, transform.localPosition) > 4.0f))
                return;

            CalcBossPosition();
            mPosPriority.x = transform.localPosition.x;
            mPosPriority.y = transform.localPosition.y;
            mPosPriority.z = -mMapLimitRD.y + mCalcPos.y;
            mPosPriority.z += 300.0f;
            transform.localPosition = mPosPriority;
        }
    }

    //ボスアニメ方向判定
    void CalcAnimPlane()
    {
        // Turns the boss only when the facing changes. An x of 0 or more faces right with no
        // rotation; a negative x faces left with a 180° Y rotation.
        if (mBossHitEnable)
        {
            if (mPosVec.x >= 0.0f)
            {//右向き
                if (!mAnimRightFlag)
                {
                    transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                    mAnimRightFlag = true;
                }
            }
            else
            {//左向き
                if (mAnimRightFlag)
                {
                    transform.rotation = Quaternion.Euler(0.0f, REVERSAL_ANGLE, 0.0f);
                    mAnimRightFlag = false;
                }
            }

        }
    }

    //バレット用オフセット計算
    void CalcBulletOffset( int val, out float offsetX, out float offsetY )
    {
        // Unpacks an animation-event value into a bullet spawn offset. Example: 21232045 gives x
        // sign digit 2, x 123, y sign digit 2 and y 45, so (-123, -45); a left-facing boss mirrors
        // x to 123. A value of 0 gives no offset.
        offsetX = 0.0f;
        offsetY = 0.0f;
        if( val == 0 )
            return;
        int vNo = val / ANIM_EVENT_X_CHECK;
        int nVal = val % ANIM_EVENT_X_VAL;
        int nNo = nVal / ANIM_EVENT_Y_CHECK;
        int oX = (val % ANIM_EVENT_X_CHECK) / ANIM_EVENT_X_VAL;
        int oY = nVal % ANIM_EVENT_Y_CHECK;

        if( vNo > ANIM_EVENT_PN )
        {
            oX *= -1;
        }
        if( nNo > ANIM_EVENT_PN )
        {
            oY *= -1;
        }
        offsetX = oX;
        offsetY = oY;

        //左向きならオフセットも反転
        if ( mPosVec.x < 0.0f )
        {
            offsetX = offsetX * -1.0f;
        }
    }

    //現在位置情報取得
    public Vector2 GetNowPosition()
    {
        // Recomputes before returning, so callers always get the centre for the current transform.
        CalcBossPosition();
        return mCalcPos;
    }

    //ローカル位置情報取得
    public Vector3 GetTransPosition()
    {
        return transform.localPosition;
    }

    //現在位置情報セット
    public void SetNowPosition( Vector2 set )
    {
        // z is reset to 0 here and left for CalcPriority to recompute.
        transform.localPosition = new Vector3( set.x, set.y, 0.0f );
        CalcPriority();
    }

    //現在角度取得
    public Vector2 GetNowVec()
    {
        return mPosVec;
    }

    //現在角度セット
    public void SetNowVec( Vector2 set )
    {
        mPosVec = set;
    }

    //押し戻りベクトル取得
    public Vector2 GetPushVec()
    {
        return mPushVec;
    }

    //ノックバック速度取得
    public float GetPushSpeed()
    {
        return mPushSpeed;
    }

    //ノックバック時の減算値
    public float GetPushSub()
    {
        return mPushSub;
    }

    //画面外ヒット判定
    bool OutFrameHitCheck()
    {
        // Clamps the boss inside the map rectangle with a 1-unit margin and returns true if it had
        // to. x is checked against the left limit, then the right; y against the top limit, then
        // the bottom. Only one side per axis can apply.
        if( !mBossHitEnable )
            return false;

        bool bHit = false;
        Vector3 vPos = transform.localPosition;

        if( mMapLimitLU.x > ( vPos.x - BOSS_FRAME_HIT_VAL ))
        {
            vPos.x = mMapLimitLU.x + BOSS_FRAME_HIT_VAL;
            bHit = true;
        }
        else if( mMapLimitRD.x < ( vPos.x  + BOSS_FRAME_HIT_VAL ))
        {
            vPos.x = mMapLimitRD.x - BOSS_FRAME_HIT_VAL;
            bHit = true;
        }

        if( mMapLimitLU.y < ( vPos.y + BOSS_FRAME_HIT_VAL ))
        {
            vPos.y = mMapLimitLU.y - BOSS_FRAME_HIT_VAL;
            bHit = true;
        }
        else if( mMapLimitRD.y > ( vPos.y - BOSS_FRAME_HIT_VAL))
        {
            vPos.y = mMapLimitRD.y + BOSS_FRAME_HIT_VAL;
            bHit = true;
        }

        if( bHit )
        {
            transform.localPosition = vPos;
            CalcBossPosition();
        }

        return bHit;
    }

    //指定箇所が範囲内ならば
    bool CheckLimitMapPos( float posX, float posY )
    {
        if( mMapLimitLU.x > posX )
            return true;
        if( mMapLimitRD.x < posX )
            return true;
        if( mMapLimitLU.y < posY )
            return true;
        if( mMapLimitRD.y > posY )
            return true;

        return false;
    }

    //フェード処理
    void FadeUpdate()
    {
        // Runs a pending alpha fade first: over 10 frames alpha steps by mAddAlpha, and the last
        // frame snaps to exactly 1 or 0. A fade-out goes 0.9, 0.8, ... 0.1, then 0. Only when no
        // fade is pending and the boss is faded in does the tint blend count down, writing mColor
        // exactly on its last frame.
        if( !mFadeEnd )
        {
            if( mFadeCount > 0 )
            {
                mFadeCount -= 1;
                if( mFadeCount == 0 )
                {
                    if( mFadeInAlpha )
                    {
                        mChangeAlpha = 1.0f;
                    }
                    else if( mFadeOutAlpha )
                    {
                        mChangeAlpha = 0.0f;
                    }
                    mFadeEnd = true;
                }
                else
                {
                    mChangeAlpha += mAddAlpha;
                }
                // The fade colour stays white, so a fade replaces any tint still in progress.
                mFadeColor.a = mChangeAlpha;
                mSpRenderer.color = mFadeColor;
            }
        }
        else
        {
            if( mFadeInAlpha )
            {
                if( mColorCount > 0 )
                {
                    mColorCount -= 1;
                    if( mColorCount == 0 )
                    {
                        mSpRenderer.color = mColor;
                    }
                    else
                    {
                        mChangeColor += mSubColor;
                        mSpRenderer.color = mChangeColor;
                    }
                }
            }
        }
    }

    //フェード終了セット
    public void SetFadeOut()
    {
        // With mAlpha at 1 the step is -0.1 per frame, applied by FadeUpdate.
        mFadeCount = 10;
        mChangeAlpha = 1.0f;
        mAddAlpha = -( mAlpha / mFadeCount );
        mFadeOutAlpha = true;
        mFadeInAlpha = false;
        mFadeEnd = false;
    }

    //フェードイン処理セット
    public void SetFadeIn()
    {
        mFadeCount = 10;
        mChangeAlpha = 0.0f;
        mAddAlpha = ( mAlpha / mFadeCount );
        mFadeOutAlpha = false;
        mFadeInAlpha = true;
        mFadeEnd = false;
    }

    //フェード中か
    public bool IsFade()
    {
        bool bFade = false;

        if( !mFadeEnd )
        {
            bFade = true;
        }

        return bFade;
    }

    //基本フェードを戻す
    public void SetBaseFade()
    {
        // Starts a fade-in only if the boss is not already marked as faded in, so repeated calls
        // do not restart it.
        if( !mFadeInAlpha )
        {
            SetFadeIn();
        }
    }

    //スキル状態セット処理
    public void SetSkillWait()
    {
        // Enters the skill freeze once per skill. The state check stops FixedUpdate's repeated
        // calls from re-running it, and dead bosses are left alone. Any other state, including
        // knockback or battle, is interrupted.
        if(    mBossParamData.paramHp > 0
            && mBossState != eBOSS_STATE.eSTATE_SKILL_WAIT
            && mBossState != eBOSS_STATE.eSTATE_SKILL_DAMAGE
            )
        {
            mBossState = eBOSS_STATE.eSTATE_SKILL_WAIT;
            mUnitIcon.SetActive(false);
            // A boss that is not the skill's subject freezes its animation, which SkillAnimInitEnd
            // later undoes. A boss flagged by SetSkillUseFlag turns to mSkillVec and idles.
            if( !mSkillUseFlag )
            {
                mBossAnim.Stop(false);
                mSkillAnimInit = true;
            }
            else
            {
                mPosVec = mSkillVec;
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
            }
            mSpRenderer.color = mColor;
            mUnitHpBar.SetActive(false);

            // A boss out of hit range keeps animating but fades out for the skill.
            if( !mBossHitEnable )
            {
                mBossAnim.Play(false);
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                mSkillAnimInit = false;
                SetFadeOut();
            }
        }
    }

    //スキル終了時の判定
    void CheckSkillWait()
    {
        // Runs on each frame of SKILL_WAIT. When the skill ends, pending deferred damage sends the
        // boss to SKILL_DAMAGE_WAIT. Otherwise it returns to WAIT, restarting the move timers
        // unless it was the skill user. Either way the HP bar returns and the boss fades back in.
        if( !mBattleManager.GetGameSkillFlag() )
        {
            if( mSkillWaitDamageEnable )
            {
                mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT;
                mSkillUseFlag = false;
            }
            else
            {
                mBossState = eBOSS_STATE.eSTATE_WAIT;
                if( mSkillUseFlag )
                {
                    mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                }
                else
                {
                    mMoveTime = Time.time + mBossParamData.paramMoveTime;
                    mWaitTime = Time.time + mBossParamData.paramWaitTime;
                    mChageTime = 0.0f;
                    mAngerAttackFlag = false;
                    mAttackAnimFlag = false;
                    mTimeMoveFlag = false;
                }
                mSkillUseFlag = false;
            }
            mUnitHpBar.SetActive(true);
            SetBaseFade();
        }
        else
        {
            //スキル中はアニメ終了後に待機アニメへ戻す
            if( !mSkillUseFlag && mBossAnim.IsAnimEnd() && !mSkillAnimInit && mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
            }
        }
    }

    //スキルダメージ時の遅延
    protected void CheckSkillWaitDamage() 
    {
        // Holds the deferred damage until the fade-in has finished, so the hit lands on a visible
        // boss. The whole queued total is applied at once, and with the late-draw flag the
        // combined number is shown too. A surviving boss returns to WAIT with fresh timers; a
        // killed one is credited as a skill kill.
        if( mFadeEnd )
        {
            if( mSkillWaitDamageEnable )
            {
                mSkillWaitDamageEnable = false;
                SetDamage(mSkillAttacker, mSkillWaitDamage, true, false );
                mSkillAttacker = null;
                mSkillWaitDamage = 0;
                if( mLateDrawSkipFlag )
                {
                    SetDamageVal( mLateDrawDamageVal, false, mSkillWaitElement, true, false, true );
                    if (mBossParamData.paramHp > 0)
                    {
                        mBattleManager.GetEffectManager().OneShotParticle(5, mCalcPos.x, mCalcPos.y);
                    }
                }
                mLateDrawSkipFlag = false;
                mLateDrawDamageVal = 0;

                if( mBossParamData.paramHp > 0 )
                {
                    mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT );
                    mBossState = eBOSS_STATE.eSTATE_WAIT;
                    mMoveTime = Time.time + mBossParamData.paramMoveTime;
                    mWaitTime = Time.time + mBossParamData.paramWaitTime;
                    mChageTime = 0.0f;
                    mAngerAttackFlag = false;
                    mAttackAnimFlag = false;
                    mTimeMoveFlag = false;
                }
                else
                {
                    mAtkUnitSkill = true;
                    mBattleManager.AddSkillCrushingEnemy();
                }
            }
        }
    }

    //スキルダメージ時の遅延
    protected void CheckForceSkillWaitDamage()
    {
        // Applies queued damage the same way as CheckSkillWaitDamage for a boss that is in any
        // other state, and leaves that state unchanged. FixedUpdate calls it only while the boss
        // is hit-enabled.
        if ( mSkillWaitDamageEnable && mFadeEnd && ( mBossState != eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT ) )
        {
            mSkillWaitDamageEnable = false;
            SetDamage(mSkillAttacker, mSkillWaitDamage, true, false );
            mSkillAttacker = null;
            mSkillWaitDamage = 0;
            if( mLateDrawSkipFlag )
            {
                SetDamageVal(mLateDrawDamageVal, false, mSkillWaitElement, true, false, true);
                if (mBossParamData.paramHp > 0)
                {
                    mBattleManager.GetEffectManager().OneShotParticle(5, mCalcPos.x, mCalcPos.y);
                }
            }
            mLateDrawSkipFlag = false;
            mLateDrawDamageVal = 0;

            if (mBossParamData.paramHp <= 0)
            {
                mAtkUnitSkill = true;
                mBattleManager.AddSkillCrushingEnemy();
            }
        }
    }

    //スキルダメージ状態セット
    public void SetSkillDamage()
    {
        mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
        mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE;
    }

    //スキルによるダメージ処理
    void CheckSkillDamage()
    {
        // Runs on each frame of SKILL_DAMAGE. After the skill it leaves the same way as
        // CheckSkillWait and clears the shake and the push. During the skill the shake is handled
        // before the push, so a push waits until the shake ends.
        if( !mBattleManager.GetGameSkillFlag() )
        {
            if( mSkillWaitDamageEnable )
            {
                mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT;
            }
            else
            {
                mBossState = eBOSS_STATE.eSTATE_WAIT;
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                mMoveTime = Time.time + mBossParamData.paramMoveTime;
                mWaitTime = Time.time + mBossParamData.paramWaitTime;
                mChageTime = 0.0f;
                mAngerAttackFlag = false;
                mAttackAnimFlag = false;
                mTimeMoveFlag = false;
            }
            SetBaseFade();
            mSkillDamageShake = false;
            mSkillDamagePush = false;
            mUnitHpBar.SetActive(true);
            return;
        }
        else if( mSkillDamageShake )
        {
            // Alternates 5 units across the base x: started at base + 2.5, it goes to base - 2.5
            // and back, until the timer snaps it to the base.
            Vector3 vPos = transform.localPosition;
            if( vPos.x > mDamageBasePosX )
            {
                vPos.x -= SKILL_DAMAGE_SHAKE_POW;
            }
            else
            {
                vPos.x += SKILL_DAMAGE_SHAKE_POW;
            }
            if( mSkillDamageShakeTime < Time.time )
            {
                vPos.x = mDamageBasePosX;
                vPos.y = mDamageBasePosY;
                mSkillDamageShake = false;
            }
            transform.localPosition = vPos;
            CalcBossPosition();
        }
        else if( mSkillDamagePush )
        {
            // Slows by 0.5 before each move. From 10 it moves 9.5 down to 0.5, 95 units along
            // mSkillDamageVec over 19 frames.
            mSkillDamagePushSpeed -= SKILL_DAMAGE_PUSH_SPEED;
            if( mSkillDamagePushSpeed <= 0.0f )
            {
                mSkillDamagePush = false;
            }
            else
            {
                float sub = mSkillDamageVec.x * mSkillDamagePushSpeed;
                float subY = mSkillDamageVec.y * mSkillDamagePushSpeed;
                Vector3 vPos = transform.localPosition;
                vPos.x += sub;
                vPos.y += subY;
                transform.localPosition = vPos;
                CalcBossPosition();
            }
        }
    }

    //ダメージ数値をセット
    public void SetDamageVal(int set, bool critical = false, int nVal = 0, bool bUpdate = false, bool miss = false, bool bRand = true)
    {
        // Shows a number only; HP is changed by SetDamage. It is ignored once the boss is dying. A
        // miss or the darkness status turns any non-heal value into a miss display of 0 with no
        // critical. Every non-heal value, a miss counting as 0, is offered to the max-damage
        // record.
        if( mBossState != eBOSS_STATE.eSTATE_DEATH && mBossState != eBOSS_STATE.eSTATE_DEATH_WAIT )
        {
            if( miss || mAdditionalTypeFlag[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS ] )
            {
				if(nVal != BattleAffinityVal.AFFINITY_HEAL){
					nVal = BattleAffinityVal.AFFINITY_MISS;
	                critical = false;
	                set = 0;
				}
            }

            if( bUpdate )
            {
                // bUpdate moves the number to the current centre plus the icon offset before it is
                // shown.
                mUnitDamage.SetPosition( mCalcPos.x, mCalcPos.y + mBossParamData.paramIconOffset );
            }

		    mUnitDamage.SetDamage( set, critical, nVal, bRand );

		    // ダメージ計測（回復は除く）
		    if (nVal != BattleAffinityVal.AFFINITY_HEAL)
		    {
				mBattleManager.SetRecordMaxDamage( set );
		    }
        }
    }

    //スキルダメージ情報を値を取得せずセットのみ(即値で更新しない)
    public void SetSkillWaitDamageVal(UnitBase attacker, int set, bool critical = false, int nVal = 0)
    {
        // Replaces any queued skill damage with a single hit; SetSkillAddDamageVal adds to the
        // queue instead. Nothing is applied until the skill ends.
        mSkillAttacker = attacker;
        mSkillWaitDamageEnable = true;
        mSkillWaitDamage = set;
        mSkillWaitElement = nVal;
    }

    //スキルダメージ情報を値を取得せずセットのみ(即値で更新しない複数ヒット対応)
    public void SetSkillAddDamageVal(UnitBase attacker, int set, bool critical = false, int nVal = 0)
    {
        // Adds to the queued total and mirrors it into the late-draw value. Hits of 100, 150 and
        // 50 queue 300, and 300 is shown if the late-draw flag is set.
        mSkillAttacker = attacker;
        mSkillWaitDamageEnable = true;
        mSkillWaitDamage += set;
        mSkillWaitElement = nVal;

        mLateDrawDamageVal = mSkillWaitDamage;
    }

    //話し合い終了後の待機
    public void ContinueSelectWait()
    {
        // Only a living boss enters CONTINUE, and its target icon is hidden.
        if (mBossParamData.paramHp > 0)
        {
            mBossState = eBOSS_STATE.eSTATE_CONTINUE;
            mUnitIcon.SetActive(false);
        }
    }

    //話し合い終了後の状態待機
    public void ContinueWaitUpdate()
    {
        // Returns to idle once the current animation ends.
        if( mBossAnim.IsAnimEnd() )
        {
            if( mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
            {
                mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT );
            }
        }
    }

    //ボスのターゲット判定有効か
    void HitEnableCheck()
    {
        // Measures the boss's horizontal distance from the view as |panel x + boss x|. Inside 780,
        // the first call activates the boss. After that, if this is not the last boss, no BGM is
        // playing and the warning is gone, BGM 1 starts looping. Outside 780 hit detection is off,
        // and an inactive boss with the non-active move flag marches left.
        float subX = System.Math.Abs( tPanelMain.localPosition.x + transform.localPosition.x );
        if( subX < 780.0f )
        {
            // Activation runs once. It shows the HP bar and, unless this is the last boss, stops
            // the BGM and plays sound 30 or 34 depending on the subjugation flag. It then shows
            // the warning effect and starts the move phase.
            if( !mActiveFlag )
            {
                mUnitHpBar.SetActive(true);
                if( !mBattleManager.GetLastBossFlag() )
                {
                    mBattleManager.GetAudioManager().StopBgm();
                    if (!mBattleManager.GetSubjugationFlag())
                    {
                        mBattleManager.GetAudioManager().PlaySe(30);
                    }
                    else
                    {
                        mBattleManager.GetAudioManager().PlaySe(34);
                    }
                }

                mWarningObj.SetActive(true);
                mWarningObj.transform.localPosition = tPanelMain.localPosition;
                mMoveTime = Time.time + mBossParamData.paramMoveTime;
                mWaitTime = Time.time + mBossParamData.paramWaitTime;
                mChageTime = 0.0f;
                mTimeMoveFlag = true;
            }
            else
            {//最終ボス終了時間調整
                if( !mBattleManager.GetLastBossFlag() && !mBattleManager.GetAudioManager().IsPlayBgm() && !mWarningObj.activeSelf )
                {
                    mBattleManager.GetAudioManager().PlayBgm(1);
                    mBattleManager.GetAudioManager().SetLoopBgm(true);
                }
            }
            mBossHitEnable = true;
            mActiveFlag = true;
            if( mBossParamData.paramHp <= 0 )
            {
                mBossHitEnable = false;
                mSkillRange = false;
            }
        }
        else
        {
            if( !mActiveFlag && mBattleManager.GetGameStartTimeFlag() && mNonActiveMoveFlag )
            {//非アクティブの場合でも処理中なら移動
                NonActiveMove();
            }
            mBossHitEnable = false;
            mSkillRange = false;
        }
    }

    //ターゲット判定
    void TargetHitCheck(bool bAttackMode = false )
    {
        // Starts a battle against the first target found, checking player units before general
        // units. It runs only in WAIT, during the move phase and outside an anger charge. The boss
        // must be within 400 of the view, unless it is a stationary boss that has been hit. A
        // target counts when the circles overlap and it lies in the facing cone; bAttackMode uses
        // the attack range instead of the object hit range.
        if( mBossHitEnable && mBossState == eBOSS_STATE.eSTATE_WAIT && mTimeMoveFlag && !mAngerAttackFlag)
        {
            float subX = System.Math.Abs( tPanelMain.localPosition.x + transform.localPosition.x );
            if( ( subX < 400.0f )  || mNotMoveDamageFlag )
            {
                float range = mBossParamData.paramObjectHitRange;
                if( bAttackMode )
                {
                    range = mBossParamData.paramAttackRange;
                }
                Vector2 hitPos = mCalcPos;
                float dis = 0.0f;

                for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
                {
                    int nID = mBattleManager.GetPlayerHitEnableID(i);
                    Vector2 EnemyPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
                    if ( CollisionUtil.FastCircleCircleIntersect( hitPos, range, EnemyPos, mBattleManager.GetPlayerUnit(nID).GetObjHitRange(), out dis ))
                    {
                        EnemyPos -= hitPos;
                        EnemyPos.Normalize();
                        if ( Vector2.Dot( mPosVec, EnemyPos ) >= ATTACK_ANGLE )
                        {
                            // CheckRageSkill may pick a rage skill for this attack. If it picks
                            // none, mUseRageSkillID stays -1 and the normal attack plays.
                            if (mRageSkillEnable)
                            {
                                CheckRageSkill();
                            }
                            mBossState = eBOSS_STATE.eSTATE_BATTLE;
                            mAttackAnimFlag = false;
                            return;
                        }
                    }
                }

                for( int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++ )
                {
                    int nID = mBattleManager.GetGeneralHitEnableID(i);
                    Vector2 EnemyPos = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
                    if( CollisionUtil.FastCircleCircleIntersect( hitPos, range, EnemyPos, mBattleManager.GetGeneralUnit(nID).GetObjHitRange(), out dis ))
                    {
                        EnemyPos -= hitPos;
                        EnemyPos.Normalize();
                        if( Vector2.Dot( mPosVec, EnemyPos ) >= ATTACK_ANGLE  )
                        {
                            if (mRageSkillEnable)
                            {
                                CheckRageSkill();
                            }
                            mBossState = eBOSS_STATE.eSTATE_BATTLE;
                            mAttackAnimFlag = false;
                            return;
                        }
                    }
                }
            }
        }
    }

    //ノックバック処理セット
    public void SetPush( Vector2 vPos, float fPow, bool bPush = false )
    {
        // Knocks the boss directly away from vPos while turning it to face vPos. The slowdown is
        // power / 30, so an ordinary push lasts about 30 frames. A dying boss still gets the new
        // vector but keeps its death state.
        mContinuePush = bPush;
        mPushVec.x = mCalcPos.x - vPos.x;
        mPushVec.y = mCalcPos.y - vPos.y;
        mPushVec.Normalize();
        mPosVec = -mPushVec;
        mPushSpeed = fPow;
        mPushSub = mPushSpeed / KNOCK_BACK_UNIT_VAL;
        if(    mBossState != eBOSS_STATE.eSTATE_DEATH
            && mBossState != eBOSS_STATE.eSTATE_DEATH_WAIT
            )
        {
            mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE );
            mBossState = eBOSS_STATE.eSTATE_PUSH_BACK;
        }
    }

    //ノックバック状態に入っているか
    public bool IsPushBackState()
    {
        bool bFlag = false;
        if ( mBossState == eBOSS_STATE.eSTATE_PUSH_BACK )
        {
            bFlag = true;
        }
        return bFlag;
    }

    //バトルターゲット判定
    protected bool BattleTarget()
    {
        //攻撃終了後
        if (mBossAnim.IsAnimEnd())
        {
            if (mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK01 ||
                mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK02)
            {
                if (mAttackAnimFlag)
                {
                    mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                    mWaitTime = Time.time + mBossParamData.paramWaitTime;
                    mTimeMoveFlag = false;
                    mAttackAnimFlag = false;
                    return false;
                }
            }
        }

        BattleBossAttack();
        return true;
    }

    /// <summary>
    /// バトル攻撃処理
    /// </summary>
    private void BattleBossAttack()
    {
        // The first call plays the attack animation, and hits are dealt when its event A fires. A
        // ranged boss whose bullet is not ready abandons the attack and waits half the usual time,
        // e.g. 1 s instead of 2. Anger attacks skip that check and use ATTACK02.
        if (mBossAnim.IsAnimEnd())
        {
            if (mBossAnim.GetAnimState() != (int)eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
            }
        }

        if (!mAttackAnimFlag)
        {
            if (!mAngerAttackFlag && mBossParamData.paramBulletID >= 0 && !mBossBullet.IsStandby())
            {
                mWaitTime = Time.time + mBossParamData.paramWaitTime * CANCEL_WAIT_RATE;
                mTimeMoveFlag = false;
                mBossState = eBOSS_STATE.eSTATE_WAIT;
                return;
            }

            if (!mAngerAttackFlag)  mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK01);
            else mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK02);

            mMultiBulletCount = 0;
            mAttackAnimFlag = true;
        }
        else
        {
            if (mBossAnim.GetEventA())
            {
                if (!mAngerAttackFlag)
                {
                    if (mBossParamData.paramBulletID < 0)
                    {
                        BattleAttackNormalDamage();
                    }
                    else
                    {
                        BattleAttackLong();
                    }
                }
                else
                {
                    BattleAttackAnger();
                }
                // The event is cleared so one event deals one hit. Anger is cleared so the next
                // attack is a normal one.
                mBossAnim.OffEventA();
                mAngerAttackFlag = false;
            }
        }
    }

    //バトルキレターゲット判定
    private bool BattleRageSkillTarget()
    {
        //攻撃終了後
        if (mBossAnim.IsAnimEnd())
        {
            if ( mBossAnim.GetAnimState() == mBossSkillData.mSkillData[mUseRageSkillID].anim_state &&
                mAttackAnimFlag == true )
            {
                mUseRageSkillID = -1;
                mWaitTime = Time.time + mBossParamData.paramWaitTime;
                mTimeMoveFlag = false;
                mAttackAnimFlag = false;
                mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT );
                return false;
            }
        }

        if ( !mAttackAnimFlag )
        {
            mBossAnim.PlayAnim( mBossSkillData.mSkillData[mUseRageSkillID].anim_state );
            BattleRageSkillTargetSet();
            mAttackAnimFlag = true;
        }
        else
        {
            if (mBossAnim.GetEventA())
            {
                if ( mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_MULTI ||
                    mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_DENSE )
                {
                    BattleRageSkillLockHitDamage();
                }
                else if ( mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_RANGE ||
                          mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_EXRANGE )
                {
                    BattleRageSkillRangeHitDamage();
                }
                mBossAnim.OffEventA();
            }
            BattleRageSkillLockMove();
        }

        return true;
    }

    //ロックなしの範囲攻撃ヒット判定
    void BattleRageSkillRangeHitDamage()
    {
        // Hits every unit inside one area around the boss, raised by offset_y. RANGE uses a circle
        // of radius hit_range / 2. EXRANGE tests an ellipse with extents (hit_range / 2, hit_range
        // / 4), e.g. (200, 100) for hit_range 400. Player targets are tested at their
        // summon-effect height, generals 39 below their position.
        Vector2 lockPos = new Vector2( transform.localPosition.x, transform.localPosition.y );
        float dis = 0.0f;
        float lockRange = mBossSkillData.mSkillData[mUseRageSkillID].hit_range * HALF_FLOAT_VAL;
        float widthHalfRange = lockRange * HALF_FLOAT_VAL;
        float oFSetY = mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
        Vector2 exScale = new Vector2( lockRange, widthHalfRange );
        lockPos.y += oFSetY;

        // Skill attack is the base attack times atk_rate, truncated: 2000 at rate 1.5 gives 3000.
        int nAtk = (int)( mBossParamData.paramAttack * mBossSkillData.mSkillData[mUseRageSkillID].atk_rate );

        //味方ユニット
        for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
        {
            int nID = mBattleManager.GetPlayerHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
            EnemyPos.y += mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;

            bool hit = false;
            if (mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_RANGE)
            {
                hit = CollisionUtil.FastCircleCircleIntersect(lockPos, lockRange, EnemyPos, 1.0f, out dis);
            }
            else if (mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_EXRANGE)
            {
                hit = CollisionUtil.EllipsPointHit(EnemyPos, lockPos, exScale, 0.0f);
            }
            if (hit)
            {
                int nVal = mBattleManager.GetElementAffinityVal(mBossParamData.paramElementType, mBattleManager.GetPlayerUnit(nID).GetElementType());
                float fElementVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit(nID).GetElementType()];
                float fArmyVal = mParamArmyVal[(int)mBattleManager.GetPlayerUnit(nID).GetArmyType()];
                // Damage is attack times the element and army multipliers times 0.1, minus 5% of
                // defense, at least 1. A random bonus between nAtk/64 and nAtk/32 and the target's
                // additional defense adjustment are added, then it is floored at 1 again. With
                // 3000, multipliers 1 and 1.2 and defense 400: 360 - 20 = 340, plus a bonus drawn
                // between 46 and 93.
                float fAtk = nAtk * fElementVal * fArmyVal * PUSH_MIN_VAL;
                float fDef = 0.0f;

                fDef = mBattleManager.GetPlayerUnit(nID).GetDefense() * 0.05f;   //DB参照化

                int nResult = (int)(fAtk - fDef);
                if (nResult <= 0){ nResult = 1; }

                nResult += mBattleManager.GetRandom(nAtk / 64, nAtk / 32);

                int nDef = mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nResult);
                nResult += nDef;

                if (nResult <= 0){ nResult = 1; }

                // Push power scales with damage over max HP divided by 0.3, capped at 1. Pushes of
                // 0.1 or less are skipped.
                float fRate = nResult / (float)mBattleManager.GetPlayerUnit(nID).GetMaxHp();
                fRate /= PUSH_RATE;
                if (fRate > 1.0f){ fRate = 1.0f; }
                float fPow = mBossParamData.paramPushPower * fRate;

                mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
                mBattleManager.GetPlayerUnit(nID).SetDamage(null, nResult, true, false, false, false, true, false);
                mBattleManager.GetPlayerUnit(nID).SetDamageVal(nResult, false, nVal, false, false, true, false);
                if (fPow > PUSH_MIN_VAL)
                {
                    mBattleManager.GetPlayerUnit(nID).SetPush(lockPos, fPow, false);
                }
            }
        }

        //城ヘルス
        for (int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
        {
            int nID = mBattleManager.GetGeneralHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
            EnemyPos.y += GENERAL_OFFSET_Y;

            bool hit = false;
            if ( mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_RANGE )
            {
                hit = CollisionUtil.FastCircleCircleIntersect(lockPos, lockRange, EnemyPos, 1.0f, out dis);
            }
            else if( mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_EXRANGE )
            {
                hit = CollisionUtil.EllipsPointHit(EnemyPos, lockPos, exScale, 0.0f);
            }
            if (hit)
            {
                // Generals take neutral multipliers, no defense, no additional adjustment and no
                // push.
                float fElementVal = 1.0f;
                float fArmyVal = 1.0f;
                float fAtk = nAtk * fElementVal * fArmyVal * PUSH_MIN_VAL;
                float fDef = 0.0f;
                int nResult = (int)(fAtk - fDef);
                if (nResult <= 0){ nResult = 1; }

                nResult += mBattleManager.GetRandom(nAtk / 64, nAtk / 32);

                if (nResult <= 0){ nResult = 1; }
                mBattleManager.GetGeneralUnit(nID).SetDamage(null, nResult, true);
                mBattleManager.GetGeneralUnit(nID).SetDamageVal(nResult, false, 0, true);
            }
        }
    }

    //ロックした攻撃ヒット処理
    void BattleRageSkillLockHitDamage()
    {
        // Damages units under the active lock markers. Each lock position already includes
        // offset_y. Each unit is hit at most once per event, by the first lock that covers it, and
        // pushes come from the boss's raised position.
        Vector2 rageLockBasePos = new Vector2( transform.localPosition.x, transform.localPosition.y );
        float lockRange = mBossSkillData.mSkillData[mUseRageSkillID].hit_range * HALF_FLOAT_VAL;
        float dis = 0.0f;

        int nAtk = (int)(mBossParamData.paramAttack * mBossSkillData.mSkillData[mUseRageSkillID].atk_rate);

        rageLockBasePos.y += mOffsetY;
        if (mUseRageSkillID < mRageSkillHitMax)
        {
            mRageLockMoveSpeed[mUseRageSkillID] = 0.0f;
        }
        //味方ユニット
        for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
        {
            int nID = mBattleManager.GetPlayerHitEnableID( i );
            Vector2 EnemyPos = mBattleManager.GetPlayerUnit( nID ).GetNowPosition();
            EnemyPos.y += mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;
            for ( int j = 0; j < mRageLockNum; j++ )
            {
                if( mRageUseFlag[j] && CollisionUtil.FastCircleCircleIntersect(mRageLockSkillPos[j], lockRange, EnemyPos, 1.0f, out dis))
                {
                    int nVal = mBattleManager.GetElementAffinityVal(mBossParamData.paramElementType, mBattleManager.GetPlayerUnit(nID).GetElementType());
                    float fElementVal = mParamElementVal[ (int)mBattleManager.GetPlayerUnit( nID ).GetElementType() ];
                    float fArmyVal = mParamArmyVal[ (int)mBattleManager.GetPlayerUnit( nID ).GetArmyType() ];
                    float fAtk = nAtk * fElementVal * fArmyVal * PUSH_MIN_VAL;
                    float fDef = 0.0f;

                    fDef = mBattleManager.GetPlayerUnit( nID ).GetDefense() * 0.05f;   //DB参照化

                    int nResult = (int)( fAtk - fDef );
                    if( nResult <= 0 ){ nResult = 1; }

                    nResult += mBattleManager.GetRandom( nAtk / 64, nAtk / 32 );

                    int nDef = mBattleManager.GetPlayerUnit( nID ).GetCalcAdditionalDefVal( nResult );
                    nResult += nDef;

                    if( nResult <= 0 ){ nResult = 1; }

                    float fRate = nResult / (float)mBattleManager.GetPlayerUnit( nID ).GetMaxHp();
                    fRate /= PUSH_RATE;
                    if( fRate > 1.0f ){ fRate = 1.0f; }

                    float fPow = mBossParamData.paramPushPower * fRate;

                    mBattleManager.GetPlayerUnit( nID ).SetAtkUnitID( -1 );
                    mBattleManager.GetPlayerUnit( nID ).SetDamage(null, nResult, true, false, false, false, true, false);
                    mBattleManager.GetPlayerUnit( nID ).SetDamageVal( nResult, false, nVal, false, false, true, false );
                    if( fPow > PUSH_MIN_VAL )
                    {
                        mBattleManager.GetPlayerUnit(nID).SetPush(rageLockBasePos, fPow, false );
                    }
                    break;
                }
            }
        }

        //城ヘルス
        for (int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
        {
            int nID = mBattleManager.GetGeneralHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
            EnemyPos.y += GENERAL_OFFSET_Y;

            for (int j = 0; j < mRageLockNum; j++)
            {
                if (mRageUseFlag[j] && CollisionUtil.FastCircleCircleIntersect(mRageLockSkillPos[j], lockRange, EnemyPos, 1.0f, out dis))
                {
                    float fElementVal = 1.0f;
                    float fArmyVal = 1.0f;
                    float fAtk = nAtk * fElementVal * fArmyVal * PUSH_MIN_VAL;
                    float fDef = 0.0f;
                    int nResult = (int)(fAtk - fDef);
                    if (nResult <= 0) { nResult = 1; }

                    nResult += mBattleManager.GetRandom(nAtk / 64, nAtk / 32);

                    if (nResult <= 0) { nResult = 1; }
                    mBattleManager.GetGeneralUnit(nID).SetDamage(null, nResult, true);
                    mBattleManager.GetGeneralUnit(nID).SetDamageVal(nResult, false, 0, true);
                    break;
                }
            }
        }
    }

    //ターゲット情報セット
    void BattleRageSkillTargetSet()
    {
        // Places the targets for the chosen rage skill. All its old lock markers are hidden and
        // its base effect is shown at the child object. MULTI locks onto player units and DENSE
        // sends four markers at one target; with no player units, both fall back to general unit
        // 0.
        mRageLockNum = 0;
        Vector2 ownerPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        ownerPos.y += mOffsetY;
        int nCount = mBattleManager.GetPlayerHitEnableCount();
        for (int i = 0; i < mBossSkillData.mSkillData[mUseRageSkillID].hit_num; i++)
        {
            mRageLockSkillObj[mUseRageSkillID][i].SetActive(false);
        }
        mRageSkillObj[mUseRageSkillID].transform.position = mChildrenObject.transform.position;
        mRageSkillObj[mUseRageSkillID].SetActive(true);
        switch (mBossSkillData.mSkillData[mUseRageSkillID].skill_type)
        {
            case eRAGE_SKILL_TYPE.eRAGE_SKILL_MULTI:
                // For MULTI the lock count is hit_num, or with random_flag a number drawn by
                // GetRandom(1, hit_num + 1). If the count is at least the player count, every
                // player is locked in list order. Otherwise random_flag picks from a shuffled list
                // and the plain version picks the nearest units.
                if (nCount > 0)
                {
                    int nCountResult = 0;
                    bool basePosFlag = false;
                    mRageLockNum = mBossSkillData.mSkillData[mUseRageSkillID].hit_num;
                    if (mBossSkillData.mSkillData[mUseRageSkillID].hit_num >= 1)
                    {
                        if (mBossSkillData.mSkillData[mUseRageSkillID].random_flag)
                        {
                            mRageLockNum = mBattleManager.GetRandom(1, mBossSkillData.mSkillData[mUseRageSkillID].hit_num + 1);
                            if (nCount <= mRageLockNum)
                            {
                                mRageLockNum = nCount;
                                basePosFlag = true;
                            }
                            else
                            {
                                int[] deck = new int[nCount];
                                for (int i = 0; i < nCount; i++)
                                {
                                    deck[i] = mBattleManager.GetPlayerHitEnableID(i);
                                }
                                Shuffle(deck);
                                for (int i = 0; i < mRageLockNum; i++)
                                {
                                    Vector3 tPos = mBattleManager.GetPlayerUnit(deck[i]).GetTransPosition();
                                    mRageLockSkillObj[mUseRageSkillID][nCountResult].transform.localPosition = tPos;
                                    mRageLockSkillObj[mUseRageSkillID][nCountResult].SetActive(true);
                                    mRageLockSkillPos[nCountResult].x = tPos.x;
                                    mRageLockSkillPos[nCountResult].y = tPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                                    mRageUseFlag[nCountResult] = true;
                                    nCountResult++;
                                }
                            }
                        }
                        else
                        {
                            if (nCount <= mRageLockNum)
                            {
                                mRageLockNum = nCount;
                                basePosFlag = true;
                            }
                            else
                            {
                                int[] deck = new int[nCount];
                                float[] disSort = new float[nCount];
                                for (int i = 0; i < nCount; i++)
                                {
                                    deck[i] = mBattleManager.GetPlayerHitEnableID(i);
                                    Vector2 tPos = mBattleManager.GetPlayerUnit(deck[i]).GetNowPosition();
                                    disSort[i] = CollisionUtil.FastDistance( ownerPos, tPos);
                                }
                                // Bubble-sorts the IDs by distance from the boss's raised
                                // position, nearest first. With hit_num 3 and distances 50, 10,
                                // 40, 90 and 20, the units at 10, 20 and 40 are locked.
                                for (int i = 0; i < nCount - 1; i++)
                                {
                                    for (int j = nCount - 1; j > i; j--)
                                    {
                                        if (disSort[j] < disSort[j - 1])
                                        {
                                            float f = disSort[j];
                                            disSort[j] = disSort[j - 1];
                                            disSort[j - 1] = f;

                                            int n = deck[j];
                                            deck[j] = deck[j - 1];
                                            deck[j - 1] = n;
                                        }
                                    }
                                }
                                for (int i = 0; i < mRageLockNum; i++)
                                {
                                    Vector3 tPos = mBattleManager.GetPlayerUnit(deck[i]).GetTransPosition();
                                    mRageLockSkillObj[mUseRageSkillID][nCountResult].transform.localPosition = tPos;
                                    mRageLockSkillObj[mUseRageSkillID][nCountResult].SetActive(true);
                                    mRageLockSkillPos[nCountResult].x = tPos.x;
                                    mRageLockSkillPos[nCountResult].y = tPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                                    mRageUseFlag[nCountResult] = true;
                                    nCountResult++;
                                }
                            }
                        }
                    }

                    // basePosFlag means the lock count was cut to the player count, so every
                    // hit-enabled player is locked.
                    if (basePosFlag)
                    {
                        for (int i = 0; i < mRageLockNum; i++)
                        {
                            int nID = mBattleManager.GetPlayerHitEnableID(i);
                            Vector3 tPos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
                            mRageLockSkillObj[mUseRageSkillID][nCountResult].transform.localPosition = tPos;
                            mRageLockSkillObj[mUseRageSkillID][nCountResult].SetActive(true);
                            mRageLockSkillPos[nCountResult].x = tPos.x;
                            mRageLockSkillPos[nCountResult].y = tPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                            mRageUseFlag[nCountResult] = true;
                            nCountResult++;
                        }
                    }
                }
                else
                {
                    mRageLockNum = 1;
                    Vector3 tPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
                    mRageLockSkillObj[mUseRageSkillID][0].transform.localPosition = tPos;
                    mRageLockSkillObj[mUseRageSkillID][0].SetActive(true);
                    mRageLockSkillPos[0].x = tPos.x;
                    mRageLockSkillPos[0].y = tPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                    mRageUseFlag[0] = true;
                }
                break;
            case eRAGE_SKILL_TYPE.eRAGE_SKILL_DENSE:

                // DENSE always uses four markers, so the skill's hit_num must be at least 4. They
                // start at the corners of a 600 by 300 box around the view centre. All four
                // converge on one point: a random player with random_flag, otherwise the nearest
                // player.
                mRageLockNum = 4;
                Vector3 vLocalPos = -tPanelMain.localPosition;
                Vector3[] downPos = new Vector3[mRageLockNum];
                downPos[0] = new Vector3( vLocalPos.x - 300.0f, vLocalPos.y + 150.0f, vLocalPos.z );
                downPos[1] = new Vector3( vLocalPos.x + 300.0f, vLocalPos.y + 150.0f, vLocalPos.z );
                downPos[2] = new Vector3( vLocalPos.x - 300.0f, vLocalPos.y - 150.0f, vLocalPos.z );
                downPos[3] = new Vector3( vLocalPos.x + 300.0f, vLocalPos.y - 150.0f, vLocalPos.z );
                downPos[0].z = -mMapLimitRD.y + downPos[0].y + 300.0f;
                downPos[1].z = -mMapLimitRD.y + downPos[1].y + 300.0f;
                downPos[2].z = -mMapLimitRD.y + downPos[2].y + 300.0f;
                downPos[3].z = -mMapLimitRD.y + downPos[3].y + 300.0f;
                // Each marker's speed is its distance over move_time * 30 frames, so all four
                // arrive together. move_time 1 and a 600-unit distance give 20 per frame.
                float time = mBossSkillData.mSkillData[mUseRageSkillID].move_time * 30.0f;
                if (nCount > 0)
                {
                    if (mBossSkillData.mSkillData[mUseRageSkillID].random_flag)
                    {
                        int nRand = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
                        int nID = mBattleManager.GetPlayerHitEnableID(nRand);
                        Vector3 nPos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();

                        for (int i = 0; i < mRageLockNum; i++)
                        {
                            mRageLockMoveSpeed[i] = 0.0f;
                            mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition = downPos[i];
                            mRageLockSkillObj[mUseRageSkillID][i].SetActive(true);
                            mRageLockSkillPos[i].x = nPos.x;
                            mRageLockSkillPos[i].y = nPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                            float setdis = Vector2.Distance(new Vector2(downPos[i].x, downPos[i].y), new Vector2(mRageLockSkillPos[i].x, mRageLockSkillPos[i].y - mBossSkillData.mSkillData[mUseRageSkillID].offset_y));
                            mRageLockMoveSpeed[i] = setdis / time;
                            mRageUseFlag[i] = true;
                        }
                    }
                    else
                    {
                        float dis = float.MaxValue;
                        Vector2 targetPos;
                        targetPos = new Vector2();
                        for ( int i = 0; i < nCount; i++ )
                        {
                            int nID = mBattleManager.GetPlayerHitEnableID(i);
                            Vector2 nPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
                            nPos.y += mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                            float setdis = CollisionUtil.FastDistance(nPos, ownerPos);
                            if (dis > setdis)
                            {
                                dis = setdis;
                                targetPos = nPos;
                            }
                        }

                        for (int i = 0; i < mRageLockNum; i++)
                        {
                            mRageLockMoveSpeed[i] = 0.0f;
                            mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition = downPos[i];
                            mRageLockSkillObj[mUseRageSkillID][i].SetActive(true);
                            mRageLockSkillPos[i].x = targetPos.x;
                            mRageLockSkillPos[i].y = targetPos.y;
                            float setdis = Vector2.Distance(new Vector2(downPos[i].x, downPos[i].y), new Vector2(mRageLockSkillPos[i].x, mRageLockSkillPos[i].y - mBossSkillData.mSkillData[mUseRageSkillID].offset_y));
                            mRageLockMoveSpeed[i] = setdis / time;
                            mRageUseFlag[i] = true;
                        }

                    }
                }
                else
                {
                    Vector3 nPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();

                    for (int i = 0; i < mRageLockNum; i++)
                    {
                        mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition = downPos[i];
                        mRageLockSkillObj[mUseRageSkillID][i].SetActive(true);
                        mRageLockSkillPos[i].x = nPos.x;
                        mRageLockSkillPos[i].y = nPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
                        float setdis = Vector2.Distance( new Vector2(downPos[i].x, downPos[i].y), new Vector2( mRageLockSkillPos[i].x, mRageLockSkillPos[i].y - mBossSkillData.mSkillData[mUseRageSkillID].offset_y) );
                        mRageLockMoveSpeed[i] = setdis / time;
                        mRageUseFlag[i] = true;
                    }
                }

                break;
        }

    }

    /// <summary>
    /// Moves each active DENSE marker toward its target, the lock position minus offset_y, by its
    /// own speed, recomputing depth from the new y. Within one step it snaps onto the target.
    /// Markers with speed 0.01 or less stay put.
    /// </summary>
    void BattleRageSkillLockMove()
    {
        if( mBossSkillData.mSkillData[mUseRageSkillID].skill_type == eRAGE_SKILL_TYPE.eRAGE_SKILL_DENSE )
        {
            for ( int i = 0; i < mRageLockNum; i++ )
            {
                if ( ( mRageLockMoveSpeed[i] > SUB_DEATH_COLOR_A_VAL ) && mRageLockSkillObj[mUseRageSkillID][i].activeSelf )
                {
                    Vector2 movePos = new Vector2(mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition.x, mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition.y);
                    Vector2 targetPos = new Vector2( mRageLockSkillPos[i].x, mRageLockSkillPos[i].y - mBossSkillData.mSkillData[mUseRageSkillID].offset_y );
                    float setdis = Vector2.Distance(movePos, targetPos);
                    if ( setdis > mRageLockMoveSpeed[i] )
                    {
                        Vector2 sub = new Vector2( targetPos.x - movePos.x, targetPos.y - movePos.y);
                        sub.Normalize();
                        sub *= mRageLockMoveSpeed[i];
                        movePos += sub;
                        mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition = new Vector3( movePos.x, movePos.y, -mMapLimitRD.y + movePos.y + 300.0f );
                    }
                    else
                    {
                        mRageLockSkillObj[mUseRageSkillID][i].transform.localPosition = new Vector3( targetPos.x, targetPos.y, -mMapLimitRD.y + targetPos.y + 300.0f );
                    }
                }
            }
        }
    }


    //アクティブ中に表示中か(ドラッグ用)
    public bool IsWait()
    {
        if ( mBossState == eBOSS_STATE.eSTATE_WAIT && mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
        {
            return true;
        }
        return false;
    }

    //移動中か
    public bool IsMove()
    {
        // A boss whose current move speed is below 0.1 never reports moving.
        if( mBossParamData.paramMoveSpeed < PUSH_MIN_VAL )
        {
            return false;
        }
        if( mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE )
        {
            return true;
        }
        return false;
    }

    //戦闘中か
    public bool IsBattle()
    {
        if ( mBossState == eBOSS_STATE.eSTATE_BATTLE )
        {
            return true;
        }

        return false;
    }

    //押し戻し中か
    public bool IsPushBack()
    {
        if ( mBossState == eBOSS_STATE.eSTATE_PUSH_BACK )
        {
            return true;
        }

        return false;
    }

    //話し合い待ち中か
    public bool IsContinue()
    {
        if ( mBossState == eBOSS_STATE.eSTATE_CONTINUE )
        {
            return true;
        }
        return false;
    }

    //スキルダメージ待ち中か
    public bool IsSkillDamage()
    {
        if ( mBossState == eBOSS_STATE.eSTATE_SKILL_DAMAGE )
        {
            return true;
        }

        return false;
    }

    //死亡中か
    public bool IsDeath()
    {
        if ( mBossState == eBOSS_STATE.eSTATE_DEATH || mBossState == eBOSS_STATE.eSTATE_DEATH_WAIT )
        {
            return true;
        }

        return false;
    }

    //待機中か
    public bool IsActiveWait()
    {
        if (mBossState == eBOSS_STATE.eSTATE_NONE)
        {
            return true;
        }
        return false;
    }

    //アニメ終了後処理
    private void WaitAnim()
    {
        if( mBossState == eBOSS_STATE.eSTATE_WAIT && mBossAnim.IsAnimEnd())
        {
            if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
            }
        }
    }

    //ボス死亡
    void BossDeath()
    {
        // Final removal after the death sequence. Statuses are cleared, stats are restored to
        // their max values, and the GameObject is deactivated.
        mSkillRange = false;
        mBossHitEnable = false;

        //リセット処理
        for (int i = 0; i < (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX; i++)
        {
            mAdditionalTypeFlag[i] = false;
            mAdditionalCount[i] = 0;
            mAdditionalCountMax[i] = 0;
            mAdditionalRate[i] = 0.0f;
            mAdditionalVal[i] = 0;
        }

        mBossParamData.paramAttack = mParamMaxAttack;
        mBossParamData.paramDefense = mParamMaxDefense;
        mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed;
        mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed;

        gameObject.SetActive(false);
    }

    //行進移動
    private void MarchMove()
    {
        // In the move phase, the first frame only switches to the move animation. Later frames
        // step along mPosVec by the move speed: speed 2 facing left moves 2 units left per
        // FixedUpdate. A stationary boss idles instead. In the wait phase the boss returns to idle
        // when its animation ends.
        if( mTimeMoveFlag )
        {
            if( mBossParamData.paramMoveSpeed < PUSH_MIN_VAL )
            {//移動しない?
                if( mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
                {
                    mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
                }
                CalcBossPosition();
            }
            else if( mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE )
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE);
            }
            else
            {
                Vector2 vPos = mPosVec;
                vPos *= mBossParamData.paramMoveSpeed;
                transform.localPosition += new Vector3( vPos.x, vPos.y, 0.0f );
                CalcBossPosition();
            }
        }
        else
        {
            if( mBossAnim.IsAnimEnd() )
            {
                if( mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
                {
                    mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT );
                }
            }
        }
    }

    //非アクティブ時の移動
    private void NonActiveMove()
    {
        // Forces the facing leftward on x, keeping y, before stepping.
        mPosVec.x = -1.0f;
        Vector2 vPos = mPosVec;
        vPos *= mBossParamData.paramMoveSpeed;
        transform.localPosition += new Vector3( vPos.x, vPos.y, 0.0f );
        CalcBossPosition();
    }

    //スキル範囲内フラグをセットする
    public void SetSkillRangeFlag( bool set )
    {
        // The target marker shows only while the skill menu is open and the boss is in range.
        mSkillRange = set;
        if( mBattleManager.GetGameSkillMenuFlag() )
        {
            if( mSkillRange )
            {
                mUnitTarget.SetPosition( transform.localPosition.x, transform.localPosition.y + mTargetOffsetY );
                mUnitTarget.SetActive( true );
            }
            else
            {
                mUnitTarget.SetActive( false );
            }
        }
        else
        {
            mUnitTarget.SetActive( false );
        }
    }

    //スキルドラッグ時のターゲット表示フラグ
    public void SetSkillTargetIcon( bool set )
    {
        if ( set )
        {
            mUnitTarget.SetPosition( transform.localPosition.x, transform.localPosition.y + mTargetOffsetY );
            mUnitTarget.SetActive( true );
        }
        else
        {
            mUnitTarget.SetActive( false );
        }
    }

    //スキル範囲内かを返す
    public bool IsSkillRangeFlag()
    {
        if ( mBossParamData.paramHp <= 0 )
        {
            return false;
        }
        return mSkillRange;
    }

    //スキル使用座標を決める
    public void SetSkillVec( Vector2 vSet)
    {
        mSkillVec = vSet;
    }

    //スキル使用時フラグをセット
    public void SetSkillUseFlag( bool bSet )
    {
        mSkillUseFlag = bSet;
    }

    //スキル使用時フラグを取得
    public bool GetSkillUseFlag()
    {
        return mSkillUseFlag;
    }

    //スキルダメージ演出(シェイク)の設定
    public bool SetSkillShakeDamage()
    {
        // Returns false while a shake is already running, so repeated hits do not restart it.
        // Otherwise it saves the base position, offsets x by 2.5 to start the swing, and enters
        // SKILL_DAMAGE if needed.
        if( !mSkillDamageShake )
        {
            if( mBossState != eBOSS_STATE.eSTATE_SKILL_DAMAGE )
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
                mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE;
            }
            mSkillDamageShake = true;
            mSkillDamageShakeTime = Time.time + SKILL_DAMAGE_SHAKE_TIME;
            mDamageBasePosX = transform.localPosition.x;
            mDamageBasePosY = transform.localPosition.y;
            Vector3 vPos = transform.localPosition;
            vPos.x += SKILL_DAMAGE_SHAKE_POW * HALF_FLOAT_VAL;
            transform.localPosition = vPos;
            CalcBossPosition();
            return true;
        }
        return false;
    }

    //スキルダメージ演出(ノックバック)の設定
    public bool SetSkillPushDamage( float fX, float fY )
    {
        // Returns false while a push is already running. The direction points from (fX, fY) to the
        // boss's centre, normalised.
        if( !mSkillDamagePush )
        {
            if( mBossState != eBOSS_STATE.eSTATE_SKILL_DAMAGE )
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
                mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE;
            }
            mSkillDamagePush = true;
            mSkillDamagePushSpeed = SKILL_DAMAGE_PUSH_POW;
            mSkillDamageVec.x = mCalcPos.x - fX;
            mSkillDamageVec.y = mCalcPos.y - fY;
            mSkillDamageVec.Normalize();
            return true;
        }
        return false;
    }

    //スキルダメージ演出(シェイク)のフラグ取得
    public bool GetSkillDamageShakeFlag()
    {
        return mSkillDamageShake;
    }

    //スキルダメージ演出(ノックバック)のフラグ取得
    public bool GetSkillDamagePushFlag()
    {
        return mSkillDamagePush;
    }

    //スキルダメージ演出(ノックバック)の吹き飛び方向取得
    public Vector2 GetSkillDamageVec()
    {
        return mSkillDamageVec;
    }

    //援軍で再登場した際の初期化
    public void ResetParam()
    {
        // Puts a reinforcement boss back in play: idle in WAIT, fresh timers in the move phase,
        // stats and statuses restored. HP is left as it is. An active boss returns to its base
        // position, but no further right than 780 beyond the view: with panel x -1000 and base x
        // 2000 it lands at 1780.
        mNotMoveDamageFlag = false;
        mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
        mBossState = eBOSS_STATE.eSTATE_WAIT;
        mMoveTime = Time.time + mBossParamData.paramMoveTime;
        mWaitTime = Time.time + mBossParamData.paramWaitTime;
        mChageTime = 0.0f;
        mAngerAttackFlag = false;
        mAttackAnimFlag = false;
        mTimeMoveFlag = true;
        mAngerMissCount = 0;
        if( mActiveFlag )
        {
            if ( mBossParamData.paramHp > 0 )
            {
                mUnitHpBar.SetActive( true );
            }

            float xPos = -tPanelMain.localPosition.x + 780.0f;

            if ( mInitBasePos.x < xPos )
            {
                transform.localPosition = mInitBasePos;
                CalcBossPosition();
            }
            else
            {
                transform.localPosition = new Vector3( xPos, mInitBasePos.y, mInitBasePos.z );
                CalcBossPosition();
            }
            CalcPriority();
        }
        else
        {
            transform.localPosition = mInitBasePos;
            CalcBossPosition();
        }
        mBossParamData.paramAttack = mParamMaxAttack;
        mBossParamData.paramDefense = mParamMaxDefense;
        mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed;
        mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed;

        //付加スキルリセット
        for (int i = 0; i < (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX; i++)
        {
            mAdditionalTypeFlag[i] = false;
            mAdditionalCount[i] = 0;
            mAdditionalCountMax[i] = 0;
            mAdditionalRate[i] = 0.0f;
            mAdditionalVal[i] = 0;
        }
    }

    //使った時用の色データのみストック
    public void KeepColor()
    {
        // KeepColor and ReturnColor save and restore the sprite colour around an outside use.
        mBaseColor = mSpRenderer.color;
    }

    //ストックした色に戻す
    public void ReturnColor()
    {
        mSpRenderer.color = mBaseColor;
    }

    //ターゲットアイコン点灯
    public void SetTargetIcon()
    {
        // The target icon stays on for 120 calls of UpdateUnitIcon.
        mUnitIcon.SetActive(true);
        mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_TARGET);
        mTargetIconTime = 120;
    }

    //アイコン更新処理
    private void UpdateUnitIcon()
    {
        // The icon timer counts down only while the boss is hit-enabled or being pushed back.
        if (mBossHitEnable || mBossState == eBOSS_STATE.eSTATE_PUSH_BACK)
        {
            if (gameObject.activeSelf)
            {
                if (mTargetIconTime > 0)
                {
                    mTargetIconTime -= 1;
                    if (mTargetIconTime == 0)
                    {
                        mUnitIcon.SetActive(false);
                    }
                }
                mUnitDamage.SetPosition(mCalcPos.x, mCalcPos.y + mBossParamData.paramIconOffset);
            }
        }
        if ( gameObject.activeSelf )
        {
            mUnitIcon.SetPosition( mCalcPos.x, mCalcPos.y + mBossParamData.paramIconOffset );
            mUnitHpBar.SetPosition( mCalcPos.x, mCalcPos.y + mBossParamData.paramHpBarOffset );
        }
    }

    //最後のウェーブの敵の場合、全て倒している時に場外判定になったらキャラの位置補正
    private void CheckLastEnemyEnd()
    {
        // Once all enemies are crushed, an inactive boss more than 780 from the view is pulled to
        // x = -panel x + 780.
        if ( !mActiveFlag && mBattleManager.IsAllCrushingEnemy() )
        {
            float subX = System.Math.Abs( tPanelMain.localPosition.x + transform.localPosition.x );
            if ( subX > 780.0f )
            {
                transform.localPosition = new Vector3( -tPanelMain.localPosition.x + 780.0f, transform.localPosition.y, transform.localPosition.z );
                CalcBossPosition();
            }
        }
    }

    //ゲーム終了セット
    public void SetGameEnd()
    {
        // A living boss drops its bullet, idles and enters GAME_END. A boss already in a death
        // state has the flag cleared so FixedUpdate keeps running its death sequence. One with HP
        // at 0 that is not yet dying keeps the flag and only fades.
        mGameEndFlag = true;
        if( mBossParamData.paramHp > 0 )
        {
            if( mBossParamData.paramBulletID >= 0 )
            {
                mBossBullet.DeleteBullet();
            }
            mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT );
            mBossState = eBOSS_STATE.eSTATE_GAME_END;
        }
        else
        {
            if( mBossState == eBOSS_STATE.eSTATE_DEATH || mBossState == eBOSS_STATE.eSTATE_DEATH_WAIT )
            {
                mGameEndFlag = false;
            }
        }
    }

    //時間経過移動処理
    private void TimeMoveCheck()
    {
        // Alternates move and wait phases on absolute Time.time deadlines: with move 3 s and wait
        // 2 s, the boss moves for 3 s, waits 2 s, and so on. At the end of each wait, a boss at or
        // below its anger HP charges for sure the first time, and later only when CheckAngerAttack
        // succeeds. Without a charge, it tries to start an attack at attack range.
        if ( mTimeMoveFlag )
        {
            if ( mMoveTime < Time.time )
            {
                mWaitTime = Time.time + mBossParamData.paramWaitTime;
                mTimeMoveFlag = false;
            }
        }
        else
        {
            if ( mWaitTime < Time.time )
            {
                mMoveTime = Time.time + mBossParamData.paramMoveTime;
                mTimeMoveFlag = true;
                if (mBossParamData.paramAngerHp >= mBossParamData.paramHp)
                {
                    if (!mAngerFirstFlag)
                    {
                        mChageTime = Time.time + ANGER_CHARGE_TIME;
                        mAngerFirstFlag = true;
                        mAngerAttackFlag = true;
                        mAttackAnimFlag = false;
                        mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_CHARGE);
                        mBossState = eBOSS_STATE.eSTATE_CHARGE;
                        mAngerMissCount = 0;
                    }
                    else if (CheckAngerAttack())
                    {
                        mChageTime = Time.time + ANGER_CHARGE_TIME;
                        mAngerAttackFlag = true;
                        mAttackAnimFlag = false;
                        mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_CHARGE);
                        mBossState = eBOSS_STATE.eSTATE_CHARGE;
                        mAngerMissCount = 0;
                    }
                }

                if (!mAngerAttackFlag)
                {
                    TargetHitCheck(true);
                }
            }
        }
    }

    //キレ行動中か
    private bool CheckAngerAttack()
    {
        // Rolls against paramAngerProbability as a percent, so 30 succeeds on rolls below 30.
        // Failures are counted, and once they exceed ANGER_MISS_COUNT the charge is forced.
        // TimeMoveCheck resets the count whenever a charge starts.
        int nRand = mBattleManager.GetRandom(0, 100);
        if ( mBossParamData.paramAngerProbability > nRand )
        {
            return true;
        }
        mAngerMissCount++;
        if ( mAngerMissCount > ANGER_MISS_COUNT )
        {//規定回数を超えて外れたので必ず発生
            return true;
        }
        return false;
    }

    /// <summary>
    /// 通常攻撃ダメージ処理
    /// </summary>
    private void BattleAttackNormalDamage()
    {
        // Melee hit on every unit whose circle overlaps the attack range and which lies in the
        // facing cone. With attack 1000, multipliers 1 and defense 600, the base is 100 - 30 = 70
        // plus a bonus drawn between 15 and 31. A critical skips the defense term. An avoided
        // attack shows a miss and does nothing else.
        Vector2 hitPos = mCalcPos;
        float dis = 0.0f;

        //味方ユニット
        for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
        {
            int nID = mBattleManager.GetPlayerHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
            if ( CollisionUtil.FastCircleCircleIntersect(hitPos, mBossParamData.paramAttackRange, EnemyPos, mBattleManager.GetPlayerUnit(nID).GetObjHitRange(), out dis ))
            {
                EnemyPos -= hitPos;
                EnemyPos.Normalize();
                if( Vector2.Dot( mPosVec, EnemyPos ) >= ATTACK_ANGLE )
                {
                    //攻撃回避しているか
                    if( !mBattleManager.GetPlayerUnit( nID ).CheckAvoidAttack( mBossParamData.paramArmyType, mBossParamData.paramElementType ) )
                    {
                        //クリティカル判定
                        int nRand = mBattleManager.GetRandom(0, 100 );
                        bool bCritical = false;
                        int nVal = mBattleManager.GetElementAffinityVal( mBossParamData.paramElementType, mBattleManager.GetPlayerUnit( nID ).GetElementType() );
                        if( mBossParamData.paramCritical > nRand )
                        {
                            bCritical = true;
                        }
                        float fElementVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit(nID).GetElementType()];
                        float fArmyVal = mParamArmyVal[(int)mBattleManager.GetPlayerUnit(nID).GetArmyType()];
                        float fAtk = mBossParamData.paramAttack * fElementVal * fArmyVal * PUSH_MIN_VAL;
                        float fDef = 0.0f;
                        if (!bCritical)
                        {
                            fDef = mBattleManager.GetPlayerUnit(nID).GetDefense() * 0.05f;   //DB参照化
                        }
                        int nResult = (int)(fAtk - fDef);
                        if (nResult <= 0){ nResult = 1; }

                        nResult += mBattleManager.GetRandom(mBossParamData.paramAttack / 64, mBossParamData.paramAttack / 32);

                        int nDef = mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nResult);
                        nResult += nDef;

                        if (nResult <= 0){ nResult = 1; }

                        float fRate = nResult / (float)mBattleManager.GetPlayerUnit(nID).GetMaxHp();
                        fRate /= PUSH_RATE;
                        if (fRate > 1.0f) { fRate = 1.0f; }
                        float fPow = mBossParamData.paramPushPower * fRate;

                        mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
                        mBattleManager.GetPlayerUnit(nID).SetDamage(null, nResult, true, false, false, false, true, false);
                        mBattleManager.GetPlayerUnit(nID).SetDamageVal(nResult, bCritical, nVal, false, false, true, false);
                        if (fPow > PUSH_MIN_VAL)
                        {
                            mBattleManager.GetPlayerUnit(nID).SetPush(hitPos, fPow, false);
                        }
                    }
                    else
                    {
                        mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
                        mBattleManager.GetPlayerUnit(nID).SetDamageVal( 0, false, BattleAffinityVal.AFFINITY_NORMAL, false, true, true, false);		
                    }
                }
            }
        }

        //城ヘルス
        for (int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
        {
            int nID = mBattleManager.GetGeneralHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
            if (CollisionUtil.FastCircleCircleIntersect(hitPos, mBossParamData.paramAttackRange, EnemyPos, mBattleManager.GetGeneralUnit(nID).GetObjHitRange(), out dis))
            {
                EnemyPos -= hitPos;
                EnemyPos.Normalize();
                if (Vector2.Dot(mPosVec, EnemyPos) >= ATTACK_ANGLE)
                {
                    //クリティカルダメージ判定
                    int nRand = mBattleManager.GetRandom(0, 100);
                    bool bCritical = false;
                    // For generals, the critical roll only affects how the number is shown.
                    if (mBossParamData.paramCritical > nRand)
                    {
                        bCritical = true;
                    }
                    float fElementVal = 1.0f;
                    float fArmyVal = 1.0f;
                    float fAtk = mBossParamData.paramAttack * fElementVal * fArmyVal * PUSH_MIN_VAL;
                    float fDef = 0.0f;
                    int nResult = (int)(fAtk - fDef);
                    if (nResult <= 0) { nResult = 1; }

                    nResult += mBattleManager.GetRandom(mBossParamData.paramAttack / 64, mBossParamData.paramAttack / 32);

                    mBattleManager.GetGeneralUnit(nID).SetDamage(null, nResult, true);
                    mBattleManager.GetGeneralUnit(nID).SetDamageVal(nResult, bCritical, 0, true);
                }
            }
        }
    }

    /// <summary>
    /// 遠距離攻撃
    /// </summary>
    private void BattleAttackLong()
    {
        //もっとも近かった敵
        int nTargetID = -1;
        // Aims one bullet at the nearest player in the facing cone whose FastDistance is within
        // the squared attack range; on ties the later unit wins. Without one, it aims at general
        // unit 0, or at the point one attack range away toward it if that unit is out of range.
        // The spawn point is the transform plus the event offset. The miss status fires the bullet
        // with 0 attack.
        Vector2 nNearestPos;
        nNearestPos = new Vector2();
        float fLength = float.MaxValue;
        Vector2 hitPos = mCalcPos;
        float fRange = mBossParamData.paramAttackRange * mBossParamData.paramAttackRange;
        //最も近い奴を探す
        //味方ユニット
        for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
        {
            int nID = mBattleManager.GetPlayerHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
            Vector2 vVec = EnemyPos - hitPos;
            vVec.Normalize();
            if (Vector2.Dot(mPosVec, vVec) >= ATTACK_ANGLE)
            {
                float fDis = CollisionUtil.FastDistance(EnemyPos, hitPos);
                if (fDis <= fRange && fLength >= fDis)
                {
                    nTargetID = nID;
                    nNearestPos = EnemyPos;
                    fLength = fDis;
                }
            }
        }
        //城ヘルス
        if ( nTargetID == -1 )
        {
            Vector2 EnemyPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
            float fDis = CollisionUtil.FastDistance(EnemyPos, hitPos);
            if (fDis <= fRange)
            {
                nNearestPos = EnemyPos;
            }
            else
            {
                Vector2 vVec = EnemyPos - hitPos;
                vVec.Normalize();
                nNearestPos = hitPos;
                nNearestPos.x += vVec.x * mBossParamData.paramAttackRange;
                nNearestPos.y += vVec.y * mBossParamData.paramAttackRange;
            }
        }

        mMultiBulletCount++;
        int nVal = mBossAnim.GetEventAVal();
        float offsetX = 0.0f;
        float offsetY = 0.0f;
        CalcBulletOffset( nVal, out offsetX, out offsetY );
        int nSeNo = mBossParamData.paramAtkEndSe;
        int nAtkParam = mBossParamData.paramAttack;

        if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MISS] )
        {//ミス付加時
            nAtkParam = 0;
        }

        mBossBullet.SetTargetPosition(eOBJECT_TYPE.eBOSS_OBJECT, GetID(), nNearestPos.x, nNearestPos.y, transform.localPosition.x + offsetX, transform.localPosition.y + offsetY, 0.0f, nAtkParam, nSeNo, -1, false);
    }

    //キレ攻撃ヒット判定
    private bool IsAngerRangeHit( Vector2 vPos )
    {
        // Tests a point against the anger hit box: the fixed box if one was set, otherwise the
        // ordinary one. The box centre is offset from the transform, mirrored on x when facing
        // left, and its edges are inclusive. Example: centre (120, 40), half size (80, 60), boss
        // at (500, 0) facing left gives x 300 to 460 and y -20 to 100.
        bool bHit = false;
        Vector2 mBasePos;
        Vector2 mHalfScale;
        if( !mDamageFixFlag )
        {
            mBasePos = mDamagePosition.GetPos();
            mHalfScale = mDamagePosition.GetHalfSize();
        }
        else
        {
            mBasePos = mDamageFixPosition.GetPos();
            mHalfScale = mDamageFixPosition.GetHalfSize();
        }
        
        if ( !mAnimRightFlag )
        {
            mBasePos.x *= -1.0f;
        }

        mBasePos.x += transform.localPosition.x;
        mBasePos.y += transform.localPosition.y;

        if( mBasePos.x - mHalfScale.x <= vPos.x && mBasePos.x + mHalfScale.x >= vPos.x )
        {
            if( mBasePos.y - mHalfScale.y <= vPos.y && mBasePos.y + mHalfScale.y >= vPos.y )
            {
                bHit = true;
            }
        }

        return bHit;
    }

    //キレた時攻撃処理
    private void BattleAttackAnger()
    {
        //味方ユニット
        for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
        {
            // Every player and general unit inside the box is hit, with no avoid check.
            int nID = mBattleManager.GetPlayerHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
            if ( IsAngerRangeHit( EnemyPos ))
            {
                UnitAngerDamage( nID );
            }
        }

        //城ヘルス
        for (int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
        {
            int nID = mBattleManager.GetGeneralHitEnableID(i);
            Vector2 EnemyPos = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
            if (IsAngerRangeHit(EnemyPos))
            {
                GeneralAngerDamage(nID);
            }
        }
    }

    //ユニットへの攻撃
    private void UnitAngerDamage( int nID )
    {
        //クリティカルダメージ判定
        int nRand = mBattleManager.GetRandom(0, 100);
        // Uses the melee formula on paramAngerAttack. The push source depends on
        // paramAngerHitType: one unit behind the target along the facing for FRONT, the boss
        // centre for CENTER, one unit ahead for BACK. The push is always applied, at
        // paramAngerPushPower.
        bool bCritical = false;
        int nVal = mBattleManager.GetElementAffinityVal( mBossParamData.paramElementType, mBattleManager.GetPlayerUnit( nID ).GetElementType());
        if ( mBossParamData.paramCritical > nRand )
        {
            bCritical = true;
        }
        float fElementVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit(nID).GetElementType()];
        float fArmyVal = mParamArmyVal[(int)mBattleManager.GetPlayerUnit(nID).GetArmyType()];
        float fAtk = mBossParamData.paramAngerAttack * fElementVal * fArmyVal * PUSH_MIN_VAL;
        float fDef = 0.0f;
        if (!bCritical)
        {
            fDef = mBattleManager.GetPlayerUnit(nID).GetDefense() * 0.05f;   //DB参照化
        }
        int nResult = (int)(fAtk - fDef);
        if (nResult <= 0){ nResult = 1; }

        nResult += mBattleManager.GetRandom(mBossParamData.paramAngerAttack / 64, mBossParamData.paramAngerAttack / 32);

        int nDef = mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nResult);
        nResult += nDef;

        if (nResult <= 0){ nResult = 1; }

        //ノックバック方向
        Vector2 nPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
        switch (mBossParamData.paramAngerHitType)
        {
            case eBOSS_ANGER_HIT_TYPE.eFRONT_HIT_TYPE:
                nPos -= mPosVec;
                break;
            case eBOSS_ANGER_HIT_TYPE.eCENTER_HIT_TYPE:
                nPos = GetNowPosition();
                break;
            case eBOSS_ANGER_HIT_TYPE.eBACK_HIT_TYPE:
                nPos += mPosVec;
                break;
        }

        mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
        mBattleManager.GetPlayerUnit(nID).SetDamage(null,nResult, true, false, false, false, true, false);
        mBattleManager.GetPlayerUnit(nID).SetDamageVal(nResult, bCritical, nVal, false, false, true, false);
        mBattleManager.GetPlayerUnit(nID).SetPush(nPos, mBossParamData.paramAngerPushPower, false );
    }

    //城への攻撃
    private void GeneralAngerDamage( int nID )
    {
        // Generals take the anger base with neutral multipliers and no defense, and the number
        // always shows as critical.
        float fElementVal = 1.0f;
        float fArmyVal = 1.0f;
        float fAtk = mBossParamData.paramAngerAttack * fElementVal * fArmyVal * PUSH_MIN_VAL;
        float fDef = 0.0f;
        int nResult = (int)(fAtk - fDef);
        if (nResult <= 0){ nResult = 1; }

        nResult += mBattleManager.GetRandom(mBossParamData.paramAngerAttack / 64, mBossParamData.paramAngerAttack / 32);

        mBattleManager.GetGeneralUnit(nID).SetDamage(null, nResult, true);
        mBattleManager.GetGeneralUnit(nID).SetDamageVal(nResult, true, 0, true);
    }

    //ボス死亡処理
    private void SetDeath()
    {
        // One-time death setup. It saves the shake base and marks the fade as a finished fade-in
        // so FadeUpdate stays out of the way. It sets the sprite to opaque white for DeathWait to
        // fade, reports the finishing attacker and the kill, spawns the drops, and plays the death
        // effects.
        mUnitIcon.SetActive(false);
        mDeathShakeTime = Time.time + DEATH_DAMAGE_SHAKE_TIME;
        mDamageBasePosX = transform.localPosition.x;
        mDamageBasePosY = transform.localPosition.y;
        mFadeEnd = true;
        mFadeInAlpha = true;
        mChangeColor.r = 1.0f;
        mChangeColor.g = 1.0f;
        mChangeColor.b = 1.0f;
        mChangeColor.a = 1.0f;
        mSpRenderer.color = mChangeColor;
        mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE );

        Vector2 vPos = new Vector2(mDamageBasePosX, mDamageBasePosY);

        mBattleManager.CheckFinishAttack(mAtkUnitID, mAtkUnitSkill);
        mBattleManager.AddBossCrushingCount();
        // The SP drop is scaled by the manager's cost rate and truncated: 40 at 1.5 gives 60.
        float theCost = mDropItemParam.paramDropSp;
        theCost *= mBattleManager.GetCostAddRate();
        mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_SP, (int)theCost, vPos, 0);
        mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_YUNI, mDropItemParam.paramDropMoney, vPos, 0);
        mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_GJ, mDropItemParam.paramDropGj, vPos, 0);
        mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_ITEM, mDropItemParam.paramDropItemID, vPos, mDropItemParam.paramDropItemRarity);
        mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_BADGE, mDropItemParam.paramDropBadgeID, vPos, mDropItemParam.paramDropBadgeRarity);
		// The event item is spawned once and its flag cleared.
		if(mEventItemFlag)
		{
			mBattleManager.SetEventCreate (new Vector2 (transform.localPosition.x, transform.localPosition.y));
			mEventItemFlag = false;
		}
		
        if ( mBossAnim.DeadType == 0 )
        {
            mBattleManager.GetEffectManager().OneShotParticle( RANDOM_DAMAGE_RATE, mDamageBasePosX, mDamageBasePosY );
        }
        else if ( mBossAnim.DeadType == 1 )
        {
            mBattleManager.GetEffectManager().OneShotParticle( 21, mDamageBasePosX, mDamageBasePosY );
        }
        mBattleManager.GetAudioManager().PlaySe(26);
    }

    private bool DeathWait()
    {
        // Shakes between the base x and base + 5 for 3 s, then holds the base, while alpha drops
        // 0.01 a frame from 1. Returns true on the first frame after the shake time has passed and
        // alpha has reached 0.
        bool bDFlag = false;
        Vector3 vPos = transform.localPosition;
        if ( vPos.x > mDamageBasePosX )
        {
            vPos.x -= SKILL_DAMAGE_SHAKE_POW;
        }
        else
        {
            vPos.x += SKILL_DAMAGE_SHAKE_POW;
        }

        if( mDeathShakeTime < Time.time )
        {
            vPos.x = mDamageBasePosX;
            vPos.y = mDamageBasePosY;
        }
        mChangeColor.a -= SUB_DEATH_COLOR_A_VAL;
        if ( mChangeColor.a < 0.0f )
        {
            mChangeColor.a = 0.0f;
            if ( mDeathShakeTime < Time.time )
            {
                bDFlag = true;
            }
        }
        mSpRenderer.color = mChangeColor;
        transform.localPosition = vPos;

        return bDFlag;
    }

    //Y値のオフセット
    public float GetOffsetY()
    {
        return mOffsetY;
    }

    //スキル終了後の座標判定
    public void ForceCalcInitPos()
    {
        // Resets the boss to face left after a skill and recomputes depth from the transform y.
        // Since the facing is always left here, only the left-turn branch can run.
        mPosVec = new Vector2( -1.0f, 0.0f );
        mPosPriority.x = transform.localPosition.x;
        mPosPriority.y = transform.localPosition.y;
        mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
        mPosPriority.z += 300.0f;
        transform.localPosition = mPosPriority;
        CalcBossPosition();
        if ( mPosVec.x >= 0.0f )
        {//右向き
            if ( !mAnimRightFlag )
            {
                transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
                mAnimRightFlag = true;
            }
        }
        else
        {//左向き
            if ( mAnimRightFlag )
            {
                transform.rotation = Quaternion.Euler(0.0f, REVERSAL_ANGLE, 0.0f );
                mAnimRightFlag = false;
            }
        }

    }

    //スキル用子オブジェクト設定
    public void SetChildrenObject( GameObject cSet )
    {
        // Caches the child object and its children, then builds the rage-skill setup if a
        // BossSkillData component is present. The lock arrays are sized by the largest hit_num.
        // Needs mBattleManager from SetBossFirstInit, and must come before SetBossParam, which
        // reads the skill data.
        mChildrenObject = cSet;
        mChildEffectMax = -1;
        mChildEffectMax = mChildrenObject.transform.childCount;
        mChiledEffectObject = new GameObject[mChildEffectMax];
        for( int i = 0; i < mChildEffectMax; i++ )
        {
            mChiledEffectObject[i] = mChildrenObject.transform.GetChild(i).gameObject;
        }

        //怒りスキル計算
        mRageSkillEnable = false;
        mBossSkillData = null;
        mRageSkillCount = 0;
        mRageSkillHitMax = 0;
        mRageConfirmFlag = null;
        mUseRageSkillID = -1;
        mRageSkillObj = null;
        mRageLockSkillObj = null;
        mRageLockSkillPos = null;
        mRageLockMoveSpeed = null;
        mRageUseFlag = null;
        mRageLockNum = 0;
        mBossSkillData = mChildrenObject.GetComponent<BossSkillData>();
        if (mBossSkillData != null)
        {
            mRageSkillEnable = true;
            mRageSkillCount = mBossSkillData.mSkillData.Length;
            mRageLockSkillObj = new GameObject[mRageSkillCount][];
            for (int i = 0; i < mRageSkillCount; i++)
            {
                mRageLockSkillObj[i] = new GameObject[mBossSkillData.mSkillData[i].hit_num];
                if (mRageSkillHitMax < mBossSkillData.mSkillData[i].hit_num)
                {
                    mRageSkillHitMax = mBossSkillData.mSkillData[i].hit_num;
                }
            }
            mRageConfirmFlag = new bool[mRageSkillCount];
            mRageSkillObj = new GameObject[mRageSkillCount];
            mRageLockSkillPos = new Vector2[mRageSkillHitMax];
            mRageLockMoveSpeed = new float[mRageSkillHitMax];
            mRageUseFlag = new bool[mRageSkillHitMax];

            // Templates come from a child named SkillList. For skill id 3 it instantiates one
            // skill3base and hit_num copies of skill3lock under the panel. Every template in the
            // list is destroyed afterwards. Each skill needs both templates, because the loop
            // below calls SetActive on all of them.
            Transform cObj = mChildrenObject.transform.FindChild("SkillList");
            if ( cObj != null )
            {
                GameObjectList objList = cObj.GetComponent<GameObjectList>();
                if (objList != null)
                {
                    for ( int i = 0; i < mRageSkillCount; i++ )
                    {
                        string BaseName = "skill" + mBossSkillData.mSkillData[i].skill_id.ToString() + "base";
                        string LockName = "skill" + mBossSkillData.mSkillData[i].skill_id.ToString() + "lock";

                        for (int j = 0; j < objList.ListData.Length; j++)
                        {
                            if (objList.ListData[j].name == BaseName)
                            {
                                mRageSkillObj[i] = Instantiate(objList.ListData[j], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
                                mRageSkillObj[i].transform.parent = mBattleManager.GetPanelMainTransform();
                                mRageSkillObj[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                mRageSkillObj[i].SetActive(false);
                            }
                            if (objList.ListData[j].name == LockName)
                            {
                                for (int k = 0; k < mBossSkillData.mSkillData[i].hit_num; k++)
                                {
                                    mRageLockSkillObj[i][k] = Instantiate(objList.ListData[j], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
                                    mRageLockSkillObj[i][k].transform.parent = mBattleManager.GetPanelMainTransform();
                                    mRageLockSkillObj[i][k].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                    mRageLockSkillObj[i][k].SetActive(false);
                                }
                            }
                        }
                    }
                }

                for (int j = 0; j < objList.ListData.Length; j++)
                {
                    Destroy(objList.ListData[j]);
                    objList.ListData[j] = null;
                }
            }

            for (int i = 0; i < mRageSkillCount; i++)
            {
                mRageConfirmFlag[i] = false;
                mRageSkillObj[i].SetActive(false);
                for (int j = 0; j < mBossSkillData.mSkillData[i].hit_num; j++)
                {
                    mRageLockSkillObj[i][j].SetActive(false);
                }
            }
            for ( int i = 0; i < mRageSkillHitMax; i++ )
            {
                mRageLockMoveSpeed[i] = 0.0f;
                mRageUseFlag[i] = false;
            }
        }
    }

    /// <summary>
    /// 与ダメージ範囲セット
    /// </summary>
    /// <param name="cSet">設定する範囲</param>
    public void SetDamagePosition( DamagePosition cSet )
    {
        // The damage range object is read only for its position and size, so it is hidden.
        mDamagePosition = cSet;
        ( mDamagePosition ).gameObject.SetActive(false);
    }

    /// <summary>
    /// 固定与ダメージ範囲セット
    /// </summary>
    /// <param name="cSet">設定する範囲</param>
    public bool SetDamageFixPosition( DamageFixPosition cSet )
    {
        // A null argument is ignored. Otherwise the fixed box replaces the ordinary one for all
        // later anger hits.
        if ( cSet != null )
        {
            mDamageFixPosition = cSet;
            ( mDamageFixPosition ).gameObject.SetActive(false);
            mDamageFixFlag = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// スキルアニメ前の初期化
    /// </summary>
    /// <param name="fBaseZ">Z軸の初期値</param>
    public void StartSkillPosInit( float fBaseZ )
    {
        // Faces left and compresses the depth toward fBaseZ by a factor of 1000, keeping the
        // boss's order relative to the others: base 100 and z 600 give 100.5. The result becomes
        // the origin for UpdateSkillPosAnim.
        mPosVec = new Vector2( -1.0f, 0.0f );
        mBeforeSkillPos = transform.localPosition;
        float subZ = mBeforeSkillPos.z - fBaseZ;
        subZ *= 0.001f;
        mBeforeSkillPos.z = fBaseZ + subZ;
        transform.localPosition = mBeforeSkillPos;
    }

    /// <summary>
    /// スキルアニメ中座標更新
    /// </summary>
    /// <param name="vPos">座標</param>
    public void UpdateSkillPosAnim( Vector2 vPos)
    {
        // z keeps the compressed value set before the animation.
        transform.localPosition = new Vector3( vPos.x + mBeforeSkillPos.x, vPos.y + mBeforeSkillPos.y, transform.localPosition.z );
    }
    
    /// <summary>
    /// 子座標を考慮した座標を返す
    /// </summary>
    private void CalcBossPosition()
    {
        // Example: transform (500, 100), child offset (30, 20) and draw offset -40 give (530, 80)
        // facing right and (470, 80) facing left.
        if ( mAnimRightFlag )
        {//右向き
            mCalcPos.x = transform.localPosition.x + mChildrenObject.transform.localPosition.x;
            mCalcPos.y = transform.localPosition.y + mChildrenObject.transform.localPosition.y + mOffsetY;
        }
        else
        {//左向き
            mCalcPos.x = transform.localPosition.x - mChildrenObject.transform.localPosition.x;
            mCalcPos.y = transform.localPosition.y + mChildrenObject.transform.localPosition.y + mOffsetY;
        }
    }

    /// <summary>
    /// True once Time.time passes the charge deadline; with mChageTime at 0 it is true at once.
    /// </summary>
    private bool AngerCharge()
    {
        bool bChargeEnd = false;
        if ( mChageTime < Time.time )
        {
            bChargeEnd = true;
        }
        return bChargeEnd;
    }

    /// <summary>
    /// 状態をリセットする
    /// </summary>
    public void ResetState()
    {
        // The same state reset as ResetParam, without moving the boss or touching its stats.
        mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
        mBossState = eBOSS_STATE.eSTATE_WAIT;
        mMoveTime = Time.time + mBossParamData.paramMoveTime;
        mWaitTime = Time.time + mBossParamData.paramWaitTime;
        mChageTime = 0.0f;
        mAngerAttackFlag = false;
        mAttackAnimFlag = false;
        mTimeMoveFlag = true;
        mAngerMissCount = 0;
    }

    //スキルアニメーションの事前処理に使用したSTATEを解除する
    public void SkillAnimInitEnd()
    {
        // Resumes an animation frozen by SetSkillWait and returns it to idle.
        if( mSkillAnimInit )
        {
            //アニメをスキルに使用してしまったので初期化
            mBossAnim.Play(false);
            mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
            mSkillAnimInit = false;
        }

    }

    //イベントアイテムドロップさせるかのフラグ
    public void SetEventItemFlag( bool bSet )
    {
        mEventItemFlag = bSet;
    }

    //スキルアニメーションが指定したシーンに達しているかチェックする処理
    private void CheckSkillAnimSe()
    {
        // GetAnimSeNo returns -1 when there is no event; that becomes 9999 and is skipped. Event 5
        // becomes 10005, and the first matching index in mSkillSeList is the sound that plays.
        int nSeNo = GetAnimSeNo();
        nSeNo += 10000;
        if( nSeNo >= 10000 )
        {
            //ここで発行番号への再生処理
            int setNo = -1;
            for( int i = 0; i < mBattleManager.mBattleRoot.mSkillSeList.Length; i++ )
            {
                if( mBattleManager.mBattleRoot.mSkillSeList[i] == nSeNo )
                {
                    setNo = i;
                    break;
                }
            }
            if( setNo >= 0 )
            {
                mBattleManager.GetSkillAudioManager().PlaySe( setNo );
            }
        }

    }

    //アニメーションイベント用の番号を取得
    public int GetAnimSeNo()
    {
        // Reading an event also clears it, so each event plays at most once.
        int nNo = -1;
        nNo = mBossAnim.GetEventSe();
        if( nNo >= 0 )
        {
            mBossAnim.OffEventSe();
        }
        return nNo;
    }

    /// <summary>
    /// 帰還処理（全滅戦での味方本拠地から一定距離に到達している状態での戦闘終了後に進軍する処理）
    /// </summary>
    private void RetreatUpdate()
    {
        // Moves only while within 4000 horizontally of general unit 0, at twice the move speed:
        // speed 1.5 gives 3 units a frame to the right. A stationary boss faces left and idles.
        // The rotation is forced to the unmirrored pose every frame.
        float subX = mBattleManager.GetGeneralUnit(0).GetNowPosition().x - transform.localPosition.x;

        if (System.Math.Abs(subX) >= RETREAT_LEN)
        {
            return;
        }

        mPosVec.x = 1.0f;
        mPosVec.y = 0.0f;

        if (mBossParamData.paramMoveSpeed < PUSH_MIN_VAL)
        {
            //移動しない?
            mPosVec.x = -1.0f;

            if( mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT )
            {
                mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
            }
        }
        else if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE )
        {
            mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE);
        }

        Vector2 vPos = mPosVec;
        vPos *= (mBossParamData.paramMoveSpeed + mBossParamData.paramMoveSpeed);
        transform.localPosition += new Vector3(vPos.x, vPos.y, 0.0f);

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    }

    //レイド戦かどうかをセット
    public void SetRaidFlag(bool bSet)
    {
        mRaidFlag = bSet;
    }

    //レイド戦和与ダメ計算用パラメータ
    private void RaidParamSet()
    {
        // Runs once, after the HP bar is first shown. It subtracts the recorded raid damage, keeps
        // at least 1 HP, and clears the one-shot flag of rage skills whose start threshold is
        // above the new HP. Example: with max 10000, a 50% skill starts at 5000; raid damage 6000
        // leaves 4000, so that skill's flag is cleared.
        if(mRaidFlag && !mRaidParamSet && mUnitHpBar.gameObject.activeSelf)
        {
            mBossParamData.paramHp = mBossParamData.paramHp - dataContainer.RaidDamage;
            if( mBossParamData.paramHp <= 0 )
            {
                mBossParamData.paramHp = 1;
            }
            mUnitHpBar.SetHp(mBossParamData.paramHp);
            mRaidParamSet = true;
            //済みフラグの初期化処理
            if ( mRageSkillEnable )
            {
                for (int i = 0; i < mRageSkillCount; i++)
                {
                    if (mBossSkillData.mSkillData[i].start_hp > mBossParamData.paramHp)
                    {
                        mRageConfirmFlag[i] = false;
                    }
                }
            }
        }
    }

    //最終攻撃情報セット
    public void SetAtkUnitID( int nID )
    {
        mAtkUnitID = nID;
    }

    public void SetPoisonAtkUnitID( int nID )
    {
        mPoisonAtkUnitID = nID;
    }

    private void CheckParalysisWait()
    {
        // Keeps the damage animation going while paralysed. Once the status ends, the boss returns
        // to WAIT.
        if ( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS] )
        {
            if ( mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE )
            {
                mBossAnim.PlayAnim( eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE );
            }
        }
        else
        {
            mBossState = eBOSS_STATE.eSTATE_WAIT;
        }
    }

    //付加スキル情報セット
    public void SetAdditionalParam( eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate = 0.0f, int nPoisonID = -1, int nBaseAtkDamage = 0 )
    {
        // Applies a status; NONE and a dead boss are ignored. Debuffs are refused while a cover,
        // protect-keep or all-barrier status is active. The effect starts at tick 0 with nMax as
        // its tick limit. Attack and defense changes are max times rate, truncated: attack 1500 at
        // 0.2 becomes 1800 up or 1200 down, and each cancels its opposite.
        if( eAdditional == eADDITIONAL_SKILL_TYPE.eSKILL_ST_NONE )
        {
            return;
        }

        if( mBossParamData.paramHp <= 0 )
        {
            return;
        }

        int nPos = (int)eAdditional;

        //既に付加中
        if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER] ||
            mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP] ||
            mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER])
        {
            if( nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN     ||
                nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN     ||
                nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS   ||
                nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE     ||
                nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS    ||
                nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW        ||
                nPos == (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MISS
                )
            {
                return;
            }
        }


        mAdditionalTypeFlag[nPos] = true;
        mAdditionalCount[nPos] = 0;
        mAdditionalCountMax[nPos] = nMax;
        mAdditionalRate[nPos] = fRate;
        switch( eAdditional )
        {
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                float fAtk = mParamMaxAttack * mAdditionalRate[nPos];
                mAdditionalVal[nPos] = (int)fAtk;
                mBossParamData.paramAttack = mParamMaxAttack + mAdditionalVal[nPos];
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP] = false;
                float fAtk2 = mParamMaxAttack * mAdditionalRate[nPos];
                mAdditionalVal[nPos] = (int)fAtk2;
                mBossParamData.paramAttack = mParamMaxAttack - mAdditionalVal[nPos];
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                float fDef = mParamMaxDefense * mAdditionalRate[nPos];
                mAdditionalVal[nPos] = (int)fDef;
                mBossParamData.paramDefense = mParamMaxDefense + mAdditionalVal[nPos];
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP] = false;
                float fDef2 = mParamMaxDefense * mAdditionalRate[nPos];
                mAdditionalVal[nPos] = (int)fDef2;
                mBossParamData.paramDefense = mParamMaxDefense - mAdditionalVal[nPos];
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
                // Protect-type statuses restore any lowered attack or defense and clear every
                // debuff flag.
                int nOAtk = mParamMaxAttack;
                int nODef = mParamMaxDefense;
                if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN])
                {
                    mBossParamData.paramAttack = nOAtk;
                }
                if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] )
                {
                    mBossParamData.paramDefense = nODef;
                }

                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MISS] = false;
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
                int nOAtk2 = mParamMaxAttack;
                int nODef2 = mParamMaxDefense;
                if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN])
                {
                    mBossParamData.paramAttack = nOAtk2;
                }
                if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN])
                {
                    mBossParamData.paramDefense = nODef2;
                }

                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MISS] = false;
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
                // Poison damage is rate times nBaseAtkDamage, truncated, and hits once right away:
                // it is queued during a skill and applied directly otherwise.
                mPoisonAtkUnitID = nPoisonID;
                float fPoisonDamage = mAdditionalRate[nPos] * nBaseAtkDamage;
                mAdditionalVal[nPos] = (int)fPoisonDamage;
                mAtkUnitID = mPoisonAtkUnitID;

                if( mBattleManager.GetGameSkillFlag() )
                {
                    SetSkillAddDamageVal( mBattleManager.GetPlayerUnit( mAtkUnitID ), mAdditionalVal[nPos], false, BattleAffinityVal.AFFINITY_POISON );
                }else{
                	SetDamage( mBattleManager.GetPlayerUnit( mAtkUnitID ), mAdditionalVal[nPos], false);
                }
                SetDamageVal(mAdditionalVal[nPos], false, BattleAffinityVal.AFFINITY_POISON, false, false, true);
                SetPoisonColor();
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
                // Slow raises attack speed and lowers move speed by the same rate: move speed 2 at
                // 0.5 becomes 1. A rate that brings move speed below 0.1 makes MarchMove and
                // IsMove treat the boss as stationary until the status expires.
                float fAtkSpeed = mParamMaxAtkSpeed * mAdditionalRate[nPos];
                float fMoveSpeed = mParamMaxMoveSpeed * mAdditionalRate[nPos];
                mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed + fAtkSpeed;
                mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed - fMoveSpeed;
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
                int nOAtk3 = mParamMaxAttack;
                int nODef3 = mParamMaxDefense;
                if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN])
                {
                    mBossParamData.paramAttack = nOAtk3;
                }
                if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN])
                {
                    mBossParamData.paramDefense = nODef3;
                }

                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MISS] = false;
                break;
        }
    }

    //付加スキル情報更新
    protected void CheckAdditionalParam()
    {
        // Advances each active status by one tick and ends it once the tick count reaches its
        // limit, restoring the affected stats. A limit of 0 ends at the first tick. Poison hits
        // every 90 ticks, so a 300-tick poison hits at 90, 180 and 270 after its first hit. The
        // darkness, silence and paralysis tints repeat at the same interval as their blend length.
        for (int i = (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MAX, j = 0; j < i; j++)
        {
            if (mAdditionalTypeFlag[j])
            {
                mAdditionalCount[j]++;
                switch ( (eADDITIONAL_SKILL_TYPE)j)
                {
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mBossParamData.paramAttack = mParamMaxAttack;
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mBossParamData.paramAttack = mParamMaxAttack;
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mBossParamData.paramDefense = mParamMaxDefense;
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mBossParamData.paramDefense = mParamMaxDefense;
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        else
                        {
							//値を分割して一定スキル毎にダメージを与える処理
                            int nVal = mAdditionalCount[j] % 90;
                            if( nVal == 0 )
                            {
                                if (mBossParamData.paramHp > 0)
                                {
                                    mAtkUnitID = mPoisonAtkUnitID;
                                    SetDamage( mBattleManager.GetPlayerUnit( mAtkUnitID ), mAdditionalVal[j], false);
                                    SetDamageVal(mAdditionalVal[j], false, BattleAffinityVal.AFFINITY_POISON, false, false, true);
                                    SetPoisonColor();
                                }
                            }
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        else
                        {
							// Set on every tick, so paralysis overrides whatever state the boss
							// was in.
							mBossState = eBOSS_STATE.eSTATE_PARALYSIS_WAIT;
                            int nVal = mAdditionalCount[j] % 10;
                            if( nVal == 0 )
                            {
                                if (mBossParamData.paramHp > 0)
                                {
                                    SetParalysisColor();
                                }
                            }
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed;
                            mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed;
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
                        if( mAdditionalCount[j] >= mAdditionalCountMax[j] )
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[ j ] = false;
                        }
                        else
                        {
                            int nVal = mAdditionalCount[j] % 20;
                            if( nVal == 0 )
                            {
                                if (mBossParamData.paramHp > 0)
                                {
                                    SetDarknessColor();
                                }
                            }
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        else
                        {
                            int nVal = mAdditionalCount[j] % 30;
                            if( nVal == 0 )
                            {
                                if (mBossParamData.paramHp > 0)
                                {
                                    SetSilenceColor();
                                }
                           
                            }
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                    case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
                        if (mAdditionalCount[j] >= mAdditionalCountMax[j])
                        {
                            mAdditionalCount[j] = 0;
                            mAdditionalCountMax[j] = 0;
                            mAdditionalTypeFlag[j] = false;
                        }
                        break;
                }
            }
        }
    }

    //付加スキル判定、兵士がスキルを使用した時の判定に使う
    public bool IsAdditionalParam( eADDITIONAL_SKILL_TYPE eType )
    {
        return mAdditionalTypeFlag[(int)eType];
    }

    //回復時の色変化
    public void SetHealColor()
    {
        // All tint methods follow one pattern. They paint the colour, set the frame count (heal
        // 12, poison 90, paralysis 10, darkness 20, silence 30), and let FadeUpdate step back to
        // mColor by the difference divided by that count.
        mChangeColor.r = COLOR_HEAL_R;
        mChangeColor.g = COLOR_HEAL_G;
        mChangeColor.b = COLOR_HEAL_B;
        mChangeColor.a = mAlpha;
        mColorCount = COLOR_DAMAGE_COUNT;
        mSpRenderer.color = mChangeColor;
        mSubColor = mColor - mChangeColor;
        mSubColor /= mColorCount;
    }

    //毒時の色変化
    public void SetPoisonColor()
    {
        mChangeColor.r = COLOR_POISON_R;
        mChangeColor.g = COLOR_POISON_G;
        mChangeColor.b = COLOR_POISON_B;
        mChangeColor.a = mAlpha;
        mColorCount = 90;
        mSpRenderer.color = mChangeColor;
        mSubColor = mColor - mChangeColor;
        mSubColor /= mColorCount;
    }

    //麻痺時の色変化
    public void SetParalysisColor()
    {
        mChangeColor.r = COLOR_PARALYSIS_R;
        mChangeColor.g = COLOR_PARALYSIS_G;
        mChangeColor.b = COLOR_PARALYSIS_B;
        mChangeColor.a = mAlpha;
        mColorCount = 10;
        mSpRenderer.color = mChangeColor;
        mSubColor = mColor - mChangeColor;
        mSubColor /= mColorCount;
    }

    //暗闇時の色変化
    public void SetDarknessColor()
    {
        mChangeColor.r = COLOR_DARKNESS_R;
        mChangeColor.g = COLOR_DARKNESS_G;
        mChangeColor.b = COLOR_DARKNESS_B;
        mChangeColor.a = mAlpha;
        mColorCount = 20;
        mSpRenderer.color = mChangeColor;
        mSubColor = mColor - mChangeColor;
        mSubColor /= mColorCount;
    }

    //沈黙時の色変化
    public void SetSilenceColor()
    {
        mChangeColor.r = COLOR_SILENCE_R;
        mChangeColor.g = COLOR_SILENCE_G;
        mChangeColor.b = COLOR_SILENCE_B;
        mChangeColor.a = mAlpha;
        mColorCount = 30;
        mSpRenderer.color = mChangeColor;
        mSubColor = mColor - mChangeColor;
        mSubColor /= mColorCount;
    }

    //非アクティブ時でも進むかフラグセット
    public void SetNonActiveMoveFlag( bool bSet )
    {
        mNonActiveMoveFlag = bSet;
    }

    //登場時のマップ座標をセットする
    public void SetStartMapX( int nMapX )
    {
        mStartMapX = nMapX;
    }
    //登場時のマップ座標を取得
    public int GetStartMapX()
    {
        return mStartMapX;
    }

    //遅延描画を飛ばすためのパラメータ初期化
    public void SkillSkipParamReset()
    {
        // Clears the late-draw total so the next skill starts from zero.
        mLateDrawDamageVal = 0;
    }

    //スキル遅延描画を行わないフラグをセット
    public void SetLateSkipFlag( bool bSet )
    {
        mLateDrawSkipFlag = bSet;
    }

    //怒りスキルの判定
    private bool CheckRageSkill()
    {
        // Picks the rage skill for the next attack, giving one-shots priority. Among one-shots
        // whose start HP is at or above the current HP, the lowest start wins. Its flag and those
        // of one-shots with higher starts are cleared. Otherwise, skills with end below HP and
        // start at or above it are weighted against GetRandom(0, 100). Weights 30 and 50 pick the
        // first below 30, the second from 30 to 79, and none above.
        mUseRageSkillID = -1;
        int nUseID = -1;
        int nSkillCount = 0;
        int[] nRateTable = new int[ mRageSkillCount ];
        int[] nRateBaseID = new int[ mRageSkillCount ];
        bool bConfirm = false;
        int nHpSet = mParamMaxHp;
        for( int i = 0; i < mRageSkillCount; i++ )
        {
            if( mRageConfirmFlag[i] )
            {
                if( mBossSkillData.mSkillData[i].start_hp >= mBossParamData.paramHp )
                {
                    if ( nHpSet >= mBossSkillData.mSkillData[i].start_hp)
                    {
                        nHpSet = mBossSkillData.mSkillData[i].start_hp;
                        nUseID = i;
                        bConfirm = true;
                    }
                }
            }
            else
            {
                if( mBossSkillData.mSkillData[i].start_hp >= mBossParamData.paramHp &&
                    mBossSkillData.mSkillData[i].end_hp    < mBossParamData.paramHp )
                {
                    nRateTable[nSkillCount] = mBossSkillData.mSkillData[i].probability;
                    nRateBaseID[nSkillCount] = i;
                    nSkillCount++;
                }
            }
        }

        if( !bConfirm )
        {
            int nCount = 0;
            int nRand = mBattleManager.GetRandom( 0, 100 );
            int nResult = -1;
            for( int i = 0; i < nSkillCount; i++ )
            {
                nCount += nRateTable[i];
                if( nCount > nRand )
                {
                    nResult = nRateBaseID[i];
                    break;
                }
            }
            if( nResult == -1 )
            {
                mUseRageSkillID = -1;
                return false;
            }
            mUseRageSkillID = nResult;
        }
        else
        {
            for( int i = 0; i < mRageSkillCount; i++ )
            {
                if( nUseID != i )
                {
                    if ( mBossSkillData.mSkillData[nUseID].start_hp < mBossSkillData.mSkillData[i].start_hp )
                    {//以下チェックフラグが同じならチェック済み に
                        mRageConfirmFlag[i] = false;
                    }
                }
            }
            mUseRageSkillID = nUseID;
            mRageConfirmFlag[nUseID] = false;
        }

        return true;
    }

    private void Shuffle( int[] deck )
    {
        // Swaps each position with one drawn by GetRandom over the whole array.
        for( int i = 0; i < deck.Length; i++ )
        {
            int tempID = deck[ i ];
            int randomIndex = mBattleManager.GetRandom( 0, deck.Length );
            deck[ i ] = deck[ randomIndex ];
            deck[ randomIndex ] = tempID;
        }
    }

    //発射物破棄
    public void DeleteBullet()
    {
        // Only a living ranged boss has a bullet to remove.
        if( mBossParamData.paramHp > 0 )
        {
            if( mBossParamData.paramBulletID >= 0 )
            {
                mBossBullet.DeleteBullet();
            }
        }
    }

    //移動しないボスかどうか
    public bool IsNotMoveFlag()
    {
        return mNotMoveFlag;
    }

    //選択可能な状態かどうか（移動中以外なら選択可能）
    public bool IsTouchPos()
    {
        // Uses the same range rule as TargetHitCheck: within 400 of the view, or any distance for
        // a stationary boss that has been hit.
        if( mBossHitEnable )
        {
            float subX = System.Math.Abs(tPanelMain.localPosition.x + transform.localPosition.x);
            if ((subX < 400.0f) || mNotMoveDamageFlag)
            {
                return true;
            }
        }

        return false;
    }

    //攻撃中断
    public bool CheckAvoidAttack(eARMY_TYPE eType, eELEMENT_TYPE eElement)
    {
        // Makes two separate percent rolls, first against the attacker's army type, then against
        // its element; either one cancels the attack. A zero value skips its roll.
        bool bCancel = false;
        if( mParamAvoidVal[(int)eType] > 0 )
        {
            if( (mBattleManager.GetRandom(0, 100 )) < mParamAvoidVal[(int)eType] )
            {
                bCancel = true;
            }
        }

        if (!bCancel)
        {
            if( mParamAvoidElementVal[(int)eElement] > 0 )
            {
                if( mBattleManager.GetRandom(0, 100) < mParamAvoidElementVal[(int)eElement] )
                {
                    bCancel = true;
                }
            }
        }

        return bCancel;
    }

    //複数攻撃時用のダメージ加算処理
    public void SetMultiDamageVal(int _damage, bool _critical, int _type = 0, bool _update = false, bool _miss = false)
    {
        // Each queued hit adds 8 frames to the display counter.
        mMultiData.Add(new MultiBulletInfo(_damage, _critical, _type, _update, _miss));
        mMultiDamageViewCount += 8;
    }

    //複数攻撃時の描画生成管理
    private void ManageMultiDamageView()
    {
        // Shows the front hit whenever the counter is a multiple of 8, then counts down. The
        // counter always leaves one multiple of 8 per queued hit, so two hits queued together show
        // 8 frames apart. Numbers are shown with bRand false.
        if( mMultiDamageViewCount <= 0 )
        {
            return;
        }

        if( mMultiDamageViewCount % 8 == 0 )
        {
            SetDamageVal( mMultiData[0].DamageData, mMultiData[0].Critical, mMultiData[0].DamageType, mMultiData[0].Update, mMultiData[0].Miss, false );
            mMultiData.RemoveAt(0);
        }
        mMultiDamageViewCount--;
    }
}

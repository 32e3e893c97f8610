/*
 * Runs one enemy unit on top of UnitBase as a per-step state machine. FixedUpdate first handles
 * pause, continue and retreat. It then picks targets through the Search methods and switches on
 * mUnitState, and it finishes with the shared hit, incoming and buff checks. LateUpdate then moves
 * the heal area, icons, labels and raid warning to follow the unit. Between waves, WaveInit,
 * ReinforcementEnemy, ResetParamUpdate and ResetWaveWait park and restore units, carrying HP
 * across in mContinueHp. Raid bosses load their big-attack tables in SetRaidAtkParam, count frames
 * in RaidAtkUpdate and fire through BattleRaidTarget. In arena mode a skill point gauge feeds
 * CheckEnemySkill, which damages, heals or buffs every unit flagged as inside the skill range.
 */
using UnityEngine;
using System;

// 敵ユニット制御クラス
public class EnemyUnit : UnitBase {
	// ネームのオフセット値
	private const float NAME_OFFSET_Y = -26.0f;
	/// <summary>
	/// Y offset added to a general's position before raid hit tests, used in place of the per-unit
	/// summon effect offset that player targets get.
	/// </summary>
	private const float GENERAL_OFFSET_Y = -39.0f;
	// 侵入の飛んでくるオブジェクトが表示される範囲
	private const float INCOMING_ICON_LIMIT = 300.0f;
	// 侵入アイコン表示オフセット値
	private const float INCOMING_ICON_OFFSET_X = -40.0f;
	// 侵入地点ユニット表示オフセット値
	private const float INCOMING_UNIT_OFFSET_X = 32.0f;
	// 召喚エフェクトオフセット値
	private const float SUMMON_OFFSET_X = 100.0f;
	// デリートまでの時間
	private const float DELETE_TIME = 2.0f;
	// ノックバック最大値
	private const float PUSH_RATE = 0.3f;
	// ノックバック最低値
	private const float PUSH_MIN_VAL = 0.1f;
	// ヒール最大値
	private const float HEAL_RATE_MAX = 3.0f;
	// 退却時の足の速さ
	private const float RETREAT_LEN = 4000.0f;
	// ヒールを使い始める距離
	private const float HEAL_START_RANGE = 120.0f;
	// GvGボス専用ラベル移動位置
	private const float GVG_ENEMY_UNIT_DRAW_X = 540.0f;
	// ドーナツ攻撃の高さ値
	private const float DONUT_HEI_RATE = 0.45f;
	// スキル名表示オフセット値
	private const float SKILL_NAME_OFFSET_X = 64.0f;
	/// <summary>
	/// Offsets from the unit position at which UpdateUnitIcon places the arena skill name label.
	/// </summary>
	private const float SKILL_NAME_OFFSET_Y = 52.0f;

	// 侵入アイコン
	private UnitIncoming mUnitIncoming;
	// ドロップアイテムパラメーター格納用
	private sBattleDropItemParam mDropItemParam;
	// ターゲットアイコン表示時間
	private int mTargetIconTime;
	
	// ウェーブ番号
	private int mWaveNo;
	// 更新関数中に範囲にいるかをチェックするユニットID
	private int mOutRangeUnitID;
	// 更新関数中に範囲にいるかをチェックする本陣ID
	private int mOutRangeGeneralID;	
	
	// 大技関連
	private int[] mRaidSkillID;
	/// <summary>
	/// Parallel arrays indexed by raid skill slot, all sized from the RaidDataList entries in
	/// SetRaidAtkParam. mRaidAtkType holds the numeric range code that BattleRaidTarget,
	/// BattleAttackRaid and BattleLockMoveRaid branch on, and mRaidAtkRate scales attack in the
	/// damage formula.
	/// </summary>
	private int[] mRaidAtkType;
	private float[] mRaidAtkRate;
	private float[] mRaidAtkRangeWid;
	private float[] mRaidAtkRangeHei;
	private float[] mRaidOffsetY;
	/// <summary>
	/// Effect object per raid slot: a fresh instance of the effect list's first entry for lock-on
	/// codes, or the particle object handed out by the effect manager for every other code.
	/// </summary>
	private GameObject[] mRaidSkillObj;
	// ロックオン大技関連
	private GameObject[] mRaidLockSkillObj;
	/// <summary>
	/// Impact point per lock-on effect. Its y already includes mRaidOffsetY, and
	/// BattleLockAttackRaid hit-tests against it directly.
	/// </summary>
	private Vector2[] mRaidLockSkillPos;
	/// <summary>
	/// Per-effect travel speed, read only by codes 13 and 14 in BattleLockMoveRaid.
	/// BattleLockAttackRaid zeroes it, which stops the movement once the hit has been resolved.
	/// </summary>
	private float[] mRaidLockMoveSpeed;
	/// <summary>
	/// Lock target of the single code 14 effect: -1 means nothing is locked, -10 means the general,
	/// and any other value is a player unit ID.
	/// </summary>
	private int[] mRaidLockUnitID;
	/// <summary>
	/// Marks which lock-on effects are armed for the current attack. Only armed slots are
	/// hit-tested, and every slot is cleared when an attack starts or the boss is interrupted.
	/// </summary>
	private bool[] mRaidUseFlag;
	/// <summary>
	/// Number of lock-on slots. Each lock-type entry in SetRaidAtkParam reallocates the lock
	/// arrays, so the last such entry decides this count.
	/// </summary>
	private int mRaidLockNum;
	// 先制大技情報
	private bool mFirstAttackSkill;
	/// <summary>
	/// Slot index of the pre-emptive raid skill (codes 16 to 20), chosen as the first raid attack
	/// before normal selection takes over.
	/// </summary>
	private int mFirstAttackSkillId;
	/// <summary>
	/// Animation state that marks the raid attack. BattleRaidTarget compares the playing animation
	/// with it to tell whether the attack is starting, running or has ended.
	/// </summary>
	private eANIMATION_STATE mRaidAnimState;
	/// <summary>
	/// mRaidUseNo is the slot about to fire, and mRaidUseNum is how many slots random selection may
	/// choose from.
	/// </summary>
	private int mRaidUseNo;
	private int mRaidUseNum;
	/// <summary>
	/// Frame counters for raid cadence. The wait count climbs in RaidAtkUpdate until it passes the
	/// limit. After every raid attack the limit is redrawn as the cool count plus GetRandom(0, rand
	/// count). Both counts come from boss table seconds multiplied by 30.
	/// </summary>
	private int mRaidAtkWaitCount;
	private int mRaidAtkLimitCount;
	private int mRaidAtkCoolCount;
	private int mRaidAtkRandCount;
	// 前回ステージHPダメージ
	private int mContinueHp;
	// 怒りHP
	private int mRaidAngerHp;
	// 怒り大技発動確率
	private int mRaidAngerProbability;
	// ノックバック力
	private float mRaidPushPower;
	// ターゲットへ攻撃開始フラグ
	private bool mRaidAtkFlag;
	// 大技使用フラグ
	private bool mRaidUseSkillFlag;
	
	// 警告オブジェクト
	private GameObject mWarningObj;
	// 警告アニメーター用コンポーネント
	private Animator mWarningAnimator;
	
	// 初期位置
	private Vector3 mWaveStartPos;
	// リタイアの時にTrueにする
	private bool mActiveDead;
	// 侵入状態
	private bool mIncomingFlag;
	// 画面内状態
	private bool mScreenEnableFlag;
	// 大技制御セット済みフラグ
	private bool mRaidParamSet;
	// 敵ユニット職業タイプ
	private eENEMY_JOB_TYPE mJobType;
	// ヒールオブジェクターデータ
	private HealRangeData mHealRangeData;
	// ヒールオブジェクト向きフラグ
	private bool mHealObjRightFlag;
	// ヒールエリアに味方がいるかどうかのフラグ
	private bool mHealUnitHit;
	// ヒールモード中フラグ
	private bool mHealMode;
	// ヒールパワー値
	private int mHealPower;
	// ヒール発動カウント
	private int mHealCount;
	// ヒールカウントMAX値
	private int mHealCountMax;
	// ヒールエリア横幅
	private float mHealRangeW;
	// ヒールエリア高さ
	private float mHealRangeH;

	// 特別なAIタイプ
	private eSPECIAL_ENEMY_TYPE mSpecialEnemyType;
	
	// ==========追加スキル処理・ここから==========
	// 計算初期化フラグ
	private bool mInitCalcSkill;
	// スキルポイント
	private int mSkillPoint;
	// スキルポイントMAX
	private int mSkillPointMax;
	// スキルパラメーター配列ID
	private int mSkillParamID;
	// プレイヤー陣当たりフラグ格納用
	private bool[] mIsSkillRangeUnit;
	// 敵陣当たりフラグ格納用
	private bool[] mIsSkillRangeEnemy;
	// 計算用：プレイヤーへのダメージ
	private int[] mSkillPlayerNormalDamage;
	/// <summary>
	/// Finish damage is twice the per-hit normal damage and is used only for the last hit of a
	/// multi-hit arena skill.
	/// </summary>
	private int[] mSkillPlayerFinishDamage;
	// 計算用：敵へのダメージ
	private int[] mSkillEnemyNormalDamage;
	private int[] mSkillEnemyFinishDamage;
	// スキル使用時間
	private int mSkillUseWait;
	// スキル表示オブジェクト
	private GameObject mSkillRangeObj;
	/// <summary>
	/// Range component that reports, by unit index, whether a unit lies inside the arena skill
	/// area. CheckEnemySkill only runs while it is set.
	/// </summary>
	private SkillRange mSkillRange;
	// スキル名コンポーネント
	private UnitSkillName mSkillName;
	// スキルMAXのSE再生中フラグ
	private bool mMaxSeFlag;
	// EXオーラフラグ
	private bool mExAura;
	// ==========追加スキル処理・ここまで==========

	// ウェーブ番号アクセス関数
	public void SetWaveNo(int set) { mWaveNo = set; }
	/// <summary>
	/// The wave number is compared in WaveInit and ReinforcementEnemy to decide which units take
	/// part in a wave.
	/// </summary>
	public int GetWaveNo() { return mWaveNo; }
	
	//==============================
	// @brief ウェーブ補充
	//------------------------------
	public void ReinforcementEnemy(int wave)
	{
		// Only units in the requested wave that still have a max HP come back. The death step
		// zeroes mParamMaxHp, so killed units are never reinforced.
		if(mWaveNo == wave && mParamMaxHp > 0)
		{
			// 位置を変更する
			Vector3 pos = new Vector3(-tPanelMain.transform.localPosition.x + transform.localPosition.x + 400.0f + SUMMON_OFFSET_X, transform.localPosition.y, transform.localPosition.z);
			// Moves the unit right by the panel scroll plus 500, so it enters from beyond the
			// screen edge. For example, panel x -1000 and unit x 200 give 1000 + 200 + 400 + 100 =
			// 1700.
			transform.localPosition = pos;
			// HPバーもアクティブにする
			mUnitHpBar.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramHpBarOffset);
			// The HP bar is repositioned before it is shown, so it does not flash at its old spot.
			mUnitHpBar.SetActive(true);
			// HPを全快する
			if(mContinueHp != 0){ mArmyParamData.paramHp = mContinueHp; }
			else{ mArmyParamData.paramHp = mParamMaxHp; }
			// オブジェクトをアクティブにする
			gameObject.SetActive(true);
			// 状態BATTLEにする
			mUnitState = eUNIT_STATE.eSTATE_WAIT;
			// 召喚エフェクト
			mBattleManager.GetEffectManager().OneShotParticle(8, transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);
		}
	}
	//==============================
	// @brief ウェーブ初期化
	// @param nBaseWave 基準
	//------------------------------
	public void WaveInit(int wave)
	{
		// 大技の初期化
		mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
		// Raid selection state is reset at every wave start, so a boss always begins with its
		// first raid animation and a zero wait count.
		mRaidUseNo = 0;
		mRaidUseNum = 0;
		mRaidAtkWaitCount = 0;
		mRaidPushPower = 0.0f;
		mRaidAtkFlag = false;
		mRaidUseSkillFlag = false;
		// Clearing mContinueHp means a later ReinforcementEnemy refills to full HP unless
		// ResetParamUpdate stores a value again.
		mContinueHp = 0;
		mFirstAttackSkill = false;
		mFirstAttackSkillId = 0;
		// ウェーブ番号が違っている場合は、オブジェクトを無効にする
		if(mWaveNo != wave)
		{
			// アクティブを無効にする
			mArmyParamData.paramHp = 0;
			// Units not in this wave get zero HP and have every status icon hidden. Each icon may
			// be null, so each one is checked first.
			if (mUnitBarrier != null) { mUnitBarrier.SetActive(false); }
            if (mUnitSlow != null) { mUnitSlow.SetActive(false); }
            if (mUnitDark != null) { mUnitDark.SetActive(false); }
            if (mUnitAtkUp != null) { mUnitAtkUp.SetActive(false); }
            if (mUnitAtkDown != null) { mUnitAtkDown.SetActive(false); }
            if (mUnitDefUp != null) { mUnitDefUp.SetActive(false); }
            if (mUnitDefDown != null) { mUnitDefDown.SetActive(false); }
			// The unit object and its HP bar are turned off together, so units outside this wave
			// are neither drawn nor updated.
			gameObject.SetActive(false);
			mUnitHpBar.SetActive(false);
		}
		
		// GVGのボス専用ラベルは初期値ではOFF
		if(mGvGEnemyUnit){ mUnitName.SetActive(false); }
		
		// HPが0以上だったらリタイアフラグは無効
		if(mParamMaxHp > 0){ mActiveDead = false; }
		// 初期位置を記憶しておく
		mWaveStartPos = transform.localPosition;

		// 職業判定
		if(mArmyParamData.paramAttack >= 0)
		{
			// 近距離ユニット
			mJobType = eENEMY_JOB_TYPE.eENEMY_JOB_ATTACKER;
			// Attackers zero every heal field, so CheckHeal and SearchHealUnit have nothing to act
			// on.
			mHealObjRightFlag = false;
			mHealUnitHit = false;
			mHealMode = false;
			mHealPower = 0;
			mHealCount = 0;
			mHealCountMax = 0;
			mHealRangeW = 0.0f;
			mHealRangeH = 0.0f;
		}
		else
		{
			// 回復ユニット
			mHealUnitHit = false;
			mHealMode = false;
			mJobType = eENEMY_JOB_TYPE.eENEMY_JOB_HEALER;
			// A negative attack value marks a healer. Its magnitude becomes the heal power, and
			// attack becomes half of it: paramAttack -80 gives heal power 80 and attack 40.
			mHealPower = -mArmyParamData.paramAttack;
			mArmyParamData.paramAttack = mHealPower / 2;
			// The healer reads its heal ellipse size and the two heal display objects from this
			// component on the child object.
			mHealRangeData = mChildrenObject.GetComponent<HealRangeData>();
			mHealCount = 0;
			// Heal cooldown in steps is attack speed × 3 × 30. For example, attack speed 2.0 gives
			// 180 steps between heals.
			mHealCountMax = (int)(mArmyParamData.paramAttackSpeed * HEAL_RATE_MAX * 30);
			mHealRangeW = mHealRangeData.HealRangeWid;
			mHealRangeH = mHealRangeData.HealRangeHei;
			// The heal objects start facing the unit's current direction. LateUpdate keeps them
			// matched from then on.
			mHealObjRightFlag = mAnimRightFlag;
			if(mHealObjRightFlag)
			{
				// Zero rotation when facing right. The REVERSAL_ANGLE yaw in the other branch
				// mirrors the heal area for left facing.
				mHealRangeData.HealObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				mHealRangeData.HealSkillObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			}
			else
			{
				mHealRangeData.HealObject.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
				mHealRangeData.HealSkillObject.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
			}
			// 復讐する条件
			mParamRevengeHp = mParamMaxHp;
		}
		
		// 特別AIの場合の復讐初期化設定
		if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE){
			// With revenge HP 0, the mParamRevengeHp >= paramHp test in SetClosestPlayer and
			// SetClosestLongTypePlayer passes only at zero HP or below. Avoid-type units therefore
			// ignore lock-on requests while they are alive.
			mParamRevengeHp = 0;
		}
	}
	//==============================
	// Use this for initialization
	//==============================
	protected override void Start () {
		// The base class sets up shared unit state first. The counters below are then reset on top
		// of it.
		base.Start();
		
		// カウンターの初期化
		mTargetIconTime = 0;
		// -1 means no target has been reported out of range. OutRangeCheck and SetTargetOutRange
		// treat any other value as a pending target.
		mOutRangeUnitID = -1;
		mOutRangeGeneralID = -1;
		mIncomingFlag = false;
		mScreenEnableFlag = false;
		
		// ロックフラグの初期化
		mPlayerLockFlag = false;
		// Lets RaidParamSet run its one-time boss HP and anger setup once the HP bar becomes
		// active.
		mRaidParamSet = false;

		// アニメーションの初期化
		PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		
		// 初期値HPゲージはアクティブ
		mUnitHpBar.SetActive(true);
	}

	//==============================
	// Update is called once per frame
	//==============================
	protected override void FixedUpdate () {
		// ポーズ中は更新を無効にする
		if(mBattleManager.GetGamePauseFlag()){ return; }
		
		// スキル中フラグを確認する
		if(mBattleManager.GetGameSkillFlag()){ SetSkillWait(mScreenEnableFlag); }

		// 基底クラスのアップデートを呼ぶ
		base.FixedUpdate();
		
		// 大技制御の初期化
		RaidParamSet();
		
		// 退避処理
		if(mArmyParamData.paramHp > 0)
		{
			// In the continue state the unit waits, unless this is a subjugation battle with
			// general 0 still alive, in which case it retreats. Returning here skips the state
			// switch and every hit check for this step.
			if(mUnitState == eUNIT_STATE.eSTATE_CONTINUE)
			{
				if(!mBattleManager.GetSubjugationFlag()){ ContinueWaitUpdate(); }
				else
				{
					if(mBattleManager.GetGeneralUnit(0).GetHp() > 0){ RetreatUpdate(); }
					else{ ContinueWaitUpdate(); }
				}
				return;
			}
			else if(mBattleManager.GetContinueFlag())
			{
				// While the global continue flag is up, every living unit stays in its
				// continue-select wait and skips the rest of the update.
				ContinueSelectWait();
				return;
			}
			else if(mJobType == eENEMY_JOB_TYPE.eENEMY_JOB_HEALER){ mHealUnitHit = SearchHealUnit(); }
		}
		
		// オーラの確認
		CheckExAura();
		CheckUrAura();
		
		// ステージバトル中にスキルポイントが貯まったらアニメーションを停止する
		if(mArenaMode)
		{
			// スキルが撃てる
			if(mSkillPoint >= mSkillPointMax && mSkillUseWait < 30)
			{
				// In arena mode, a unit with a full gauge and less than 30 steps of use wait left
				// freezes on the first frame of its attack pose until the skill fires. During a
				// global skill, or once HP is gone, a stopped animation is restarted instead.
				if(!mBattleManager.GetGameSkillFlag())
				{
					if(mArmyParamData.paramHp > 0)
					{
						// eSTATE_NONE keeps the unit idle in the switch below until the start-time
						// flag moves it back to waiting.
						mUnitState = eUNIT_STATE.eSTATE_NONE;
						// アニメ停止
						PlayAnim(eANIMATION_STATE.eSTATE_ATTACK, mPosVec);
						mUnitAnim.Stop(false);
						// HPバーON
						if(!mUnitHpBar.gameObject.activeSelf)
						{
							mUnitHpBar.SetActive(true);
						}
					}
					else
					{
						// アニメーション終わり
	        			if(!mUnitAnim.IsPlay()){ mUnitAnim.Play(false); }
					}
				}
				else
				{
					// アニメーション終わり
        			if(!mUnitAnim.IsPlay()){ mUnitAnim.Play(false); }
				}
			}
			// スキル発動中は移動中断
			if(mBattleManager.GetArenaMoveStart()){ ArenaMove(); }
		}
		
		// 状態別処理
		switch(mUnitState)
		{
		// 動作初期化
		case eUNIT_STATE.eSTATE_NONE:
			// Units wait here until the battle start-time flag is set. Pending out-of-range
			// targets are cleared first, so stale broadcasts are ignored.
			if(mBattleManager.GetGameStartTimeFlag())
			{
				mOutRangeUnitID = -1;
				mOutRangeGeneralID = -1;
				mUnitState = eUNIT_STATE.eSTATE_WAIT; 
			}
			break;
		// 大技待ち
		case eUNIT_STATE.eSTATE_SKILL_WAIT:
			// 大技使用時にアタック状態から遷移した場合の時の初期化
			if(mRaidUseSkillFlag)
			{
				// When a global skill interrupts a raid boss, its raid attack is cancelled: the
				// lock, target and counters are cleared, and every raid effect is hidden and
				// disarmed.
				mRaidAtkWaitCount = 0;
				mPlayerLockFlag = false;
				mTargetUnitID = -1;
				mRaidAtkFlag = false;
				// mRaidUseNum can be lower than the slot count after a pre-emptive skill, so only
				// the first mRaidUseNum effect objects are hidden here.
				for(int i = 0; i < mRaidUseNum; i++){ mRaidSkillObj[i].SetActive(false); }
				for(int i = 0; i < mRaidLockNum; i++){ mRaidLockSkillObj[i].SetActive(false); mRaidUseFlag[i] = false; }
			}
			// スキル待ち
			CheckSkillWait();
			// Skill wait, skill damage, paralysis, charm, mineralization and counter states only
			// poll their UnitBase checks until those checks move the state on.
			break;
		// スキルダメージ
		case eUNIT_STATE.eSTATE_SKILL_DAMAGE:
			CheckSkillDamage();
			break;
		// スキル状態異常ダメージ待ち
		case eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT:
			CheckSkillWaitDamage();
			break;
		// 状態異常によるうごけない
		case eUNIT_STATE.eSTATE_PARALYSIS_WAIT:
			CheckParalysisWait();
			break;
		case eUNIT_STATE.eSTATE_CHARM_WAIT:
			CheckCharmWait();
			break;
		case eUNIT_STATE.eSTATE_MINERALIZATION_WAIT:
			CheckMineralizationWait();
		    break;
		// カウンターによるうごけない
		case eUNIT_STATE.eSTATE_COUNTER_WAIT:
			CheckCounterWait();
		    break;
		// 待ち状態
		case eUNIT_STATE.eSTATE_WAIT:
			// A healer with an ally in range stays put and heals. Every other unit searches for a
			// target, marches when none is found, and then tries a long-range shot at the general.
			if(mHealUnitHit == false)
			{
				bool scanFlag = false;
				bool setFlag = false;
				// 索敵
				if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
				{
					// 遠距離ユニットのみを狙う
					scanFlag = SearchClosestLongPlayer();
					// setFlag is true only for dark and flight types. For them ForceBattleCheck
					// decides whether to march, while other types always march and only pass false
					// to ForceBattleCheck.
					setFlag = true;
				}
				else if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
				{
					scanFlag = SearchGeneralPlayer();
				}
				else
				{
					scanFlag = SearchClosestPlayer();
				}
				
				// No target found, so the unit keeps marching along its route.
				if(scanFlag == false)
				{
					// マーチング移動
					MarchMove();
				}
				else if(setFlag == false)
				{
					// マーチング移動
					MarchMove();
					// March mode is set even after a battle check, so the unit keeps advancing
					// while it engages.
					mMarchMode = true;
					ForceBattleCheck(setFlag);
				}
				else
				{
					// Dark and flight units march only when ForceBattleCheck refuses the
					// engagement.
					if(ForceBattleCheck(setFlag) == false)
					{
						// マーチング移動
						MarchMove();
					}
					mMarchMode = true;
				}
				// 遠距離通常攻撃確認
				CheckLongMainAttack();
			}
			else
			{
				// While healing, any player lock is dropped, so SearchClosestPlayer can run again
				// once healing ends.
				mPlayerLockFlag = false;
				// ヒール判定
				CheckHeal();
				// ダメージアニメが終わったら待機時間で止めておく
				if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT){ PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec); }
			}
			break;
		// 停止状態
		case eUNIT_STATE.eSTATE_MOVE:
			// SetTargetOutRange sets eSTATE_MOVE. It is turned back into waiting on the next step,
			// and the waiting logic then moves toward the target that call stored.
			mUnitState = eUNIT_STATE.eSTATE_WAIT;
			break;
		// 戦闘中の動作
		case eUNIT_STATE.eSTATE_BATTLE:
			// Rush timers are reset on every battle step, so a rush only counts outside battle.
			mRushTime = 0.0f;
			mRushStopTime = 0;
			// 索敵
			if(mRaidFlag == false && mArenaMode == false)
			{
				bool scanFlag = false;
				bool yetFlag = false;
				if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
				{
					// Dark and flight units strike once and disengage: when an attack animation
					// finishes they drop every target, restore their hit radius and return to
					// waiting.
					if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK)
					{
						mTargetUnitID = -1;
						mTargetGeneralID = -1;
						mTargetBossID = -1;
						mLockTarget = false;
						mPlayerLockFlag = false;
						// オブジェクトヒット範囲を離れたら戻す
						mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
						mUnitState = eUNIT_STATE.eSTATE_WAIT;
						// 初期化
						PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
						// BattleTarget is still evaluated below before yetFlag is tested. Only the
						// rescan is skipped after a disengage.
						yetFlag = true;
					}
				}
				// ターゲットとの判定
				if(!BattleTarget() && yetFlag == false)
				{
					// 索敵
					if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
					{
						// 遠距離ユニットのみを狙う
						scanFlag = SearchClosestLongPlayer();
					}
					else if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
					{
						scanFlag = SearchGeneralPlayer();
					}
					else
					{
						scanFlag = SearchClosestPlayer();
					}
					
					// A target was found but ForceBattleCheck would not engage, so the unit
					// returns to waiting and marching.
					if(scanFlag == true)
					{
						if(ForceBattleCheck(false) == false)
						{
							// マーチング移動
							mUnitState = eUNIT_STATE.eSTATE_WAIT;
						}
					}
					else
					{
						// 範囲外索敵IDの初期化
						mOutRangeUnitID = -1;
						mOutRangeGeneralID = -1;
						// マーチング移動
						mUnitState = eUNIT_STATE.eSTATE_WAIT;
					}
				}
			}
			// 大技使用時
			else
			{
				// レイド
				if(mRaidAtkFlag)
				{
					// While a raid attack is pending, BattleRaidTarget runs it. A false return
					// means the raid animation has finished, so the boss returns to waiting.
					if(BattleRaidTarget() == false)
					{
						// 範囲外索敵IDの初期化
						mOutRangeUnitID = -1;
						mOutRangeGeneralID = -1;
						// 待機に戻す
						mUnitState = eUNIT_STATE.eSTATE_WAIT;
					}
				}
				else
				{
					// Between raid attacks, and in arena mode, the normal target logic runs in
					// exactly the same way as in the non-raid branch above.
					bool scanFlag = false;
					bool yetFlag = false;
					if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
					{
						if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK)
						{
							mTargetUnitID = -1;
							mTargetGeneralID = -1;
							mTargetBossID = -1;
							mLockTarget = false;
							// オブジェクトヒット範囲を離れたら戻す
							mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
							mUnitState = eUNIT_STATE.eSTATE_WAIT;
							// 初期化
							PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
							yetFlag = true;
						}
					}
					// ターゲットとの判定
					if(!BattleTarget() && yetFlag == false)
					{
						// 索敵
						if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
						{
							// 遠距離ユニットのみを狙う
							scanFlag = SearchClosestLongPlayer();
						}
						else if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
						{
							scanFlag = SearchGeneralPlayer();
						}
						else
						{
							scanFlag = SearchClosestPlayer();
						}
						
						if(scanFlag == true)
						{
							if(ForceBattleCheck(false) == false)
							{
								// マーチング移動
								mUnitState = eUNIT_STATE.eSTATE_WAIT;
							}
						}
						else
						{
							// 範囲外索敵IDの初期化
							mOutRangeUnitID = -1;
							mOutRangeGeneralID = -1;
							// マーチング移動
							mUnitState = eUNIT_STATE.eSTATE_WAIT;
						}
					}
				}
			}
			break;
		// 指定場所へ移動
		case eUNIT_STATE.eSTATE_ORDER_MOVE:
			// Order moves run PointMove, which walks to the position set through SetSelectPoint.
			PointMove();
			break;
		// ノックバック
		case eUNIT_STATE.eSTATE_PUSH_BACK:
			// PushBack returns true when the knockback has finished. Pending out-of-range targets
			// are then cleared, so the unit rescans from its new position.
			if(PushBack())
			{
				// 範囲外索敵IDの初期化
				mOutRangeUnitID = -1;
				mOutRangeGeneralID = -1;
				// 待機に戻す
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
			break;
		// 死亡
		case eUNIT_STATE.eSTATE_DEATH:
			// The first death step does all the one-time work: reward drops, effects, hiding
			// attachments and starting the fade. mActiveDead then switches later steps to waiting
			// for the fade.
			if(mActiveDead == false)
			{
				Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
				// 討伐カウント
				mBattleManager.CheckFinishAttack(mAtkUnitID, mAtkUnitSkill);
				// Crushing counts are split by whether this unit's rarity is eR.
				if(mArmyParamData.paramRarityType == eRARITY_TYPE.eR){ mBattleManager.AddCrushingCount(true); }
				else{ mBattleManager.AddCrushingCount(false); }

				// 討伐時アイテム設置
				float calcPointSp = mDropItemParam.paramDropSp;
				// ボスなどレアリティ別に付く
				calcPointSp *= mBattleManager.GetCostAddRate();
				// SP drop is scaled by the manager's cost rate and is zero in arena mode. For
				// example, 20 SP with a rate of 1.5 drops 30.
				if(mArenaMode){ calcPointSp = 0.0f; }
				// 指定場所にポイントを作る(SP)
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_SP, (int)calcPointSp, pos, 0);
				
				// --- ここから：＃２７０ドロップアイテムのレアリティ表示対応 ---
				// 指定場所にポイントを作る(ゲームの第1通貨)
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_YUNI, mDropItemParam.paramDropMoney, pos, 0);
				// 指定場所にポイントを作る(ゲームの第2通貨)
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_GJ, mDropItemParam.paramDropGj, pos, 0);
				// 指定場所に落ちるアイテムを作る 全部ですが、0であれば作りません
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_ITEM, mDropItemParam.paramDropItemID, pos, mDropItemParam.paramDropItemRarity);
				// 指定場所に落ちるメダルを作る 全部ですが、0であれば作りません
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_BADGE, mDropItemParam.paramDropBadgeID, pos, mDropItemParam.paramDropBadgeRarity );
				// --- ここまで：＃２７０ドロップアイテムのレアリティ表示対応 ---
				// --- ここから：＃１４８０ .EVENT用残像モンスター対応 ---
				if(mEventItemFlag)
				{
					// The event object is created only once, because the flag is cleared right
					// after.
					mBattleManager.SetEventCreate(new Vector2(transform.localPosition.x, transform.localPosition.y));
					mEventItemFlag = false;
				}
				// --- ここまで：＃１４８０ .EVENT用残像モンスター対応 ---
				// 消滅エフェクト
				mBattleManager.GetEffectManager().OneShotParticle(7, pos.x + mArmyParamData.paramSummonEffOffsetX, pos.y + mArmyParamData.paramSummonEffOffsetY);

				// Each status icon is hidden on death, guarded because any of them may be null.
				if(mUnitBarrier != null){ mUnitBarrier.SetActive(false); }
                if(mUnitSlow != null){ mUnitSlow.SetActive(false); }
                if(mUnitDark != null){ mUnitDark.SetActive(false); }
                if(mUnitAtkUp != null){ mUnitAtkUp.SetActive(false); }
                if(mUnitAtkDown != null){ mUnitAtkDown.SetActive(false); }
                if(mUnitDefUp != null){ mUnitDefUp.SetActive(false); }
                if(mUnitDefDown != null){ mUnitDefDown.SetActive(false); }
				mUnitHpBar.SetActive(false);
				// GVGのボス専用ラベルも
				if(mGvGEnemyUnit){ mUnitName.SetActive(false); }
				
				// ステージバトル専用
				if(mArenaMode)
				{
					// Arena-only attachments (aura effect, skill range, skill name) are hidden
					// too. The range object may be absent.
					mUnitEffect.SetActive(false);
					if(mSkillRangeObj != null){ mSkillRangeObj.SetActive(false); }
					mSkillName.SetActive(false);
				}
				// Zeroing max HP marks the unit as gone for good, so ReinforcementEnemy and the HP
				// > 0 checks in WaveInit skip it.
				mParamMaxHp = 0;
				mActiveDead = true;
				// 当たり判定特効無効
				mUnitHitEnable = false;
				// ダメージアニメーション再生、アニメーションが終了したら停止して消去待ち
				PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
				// ジュエル用特殊アニメ
				if(GetArmyParam().paramID == GVGInfo.ENEMY_JUEL){ mUnitAnim.PlayJuelAnim(eJUEL_ANIMATION_STATE.eSTATE_JUEL_DEAD, mPosVec); }
				// フェードアウト設定
				SetFadeOut();
				// 効果音
				mBattleManager.GetAudioManager().PlaySe(8);
				
				// 大技使用時にアタック状態から遷移した場合の時の初期化
				if(mRaidUseSkillFlag)
				{
					// A raid attack in progress when the boss dies is cancelled, and every raid
					// effect is hidden and disarmed.
					mRaidAtkWaitCount = 0;
					mPlayerLockFlag = false;
					mTargetUnitID = -1;
					mRaidAtkFlag = false;
					for(int i = 0; i < mRaidUseNum; i++){ mRaidSkillObj[i].SetActive(false); }
					for(int i = 0; i < mRaidLockNum; i++){ mRaidLockSkillObj[i].SetActive(false); mRaidUseFlag[i] = false; }
				}
				
				// レイド用
				if(this.mRaidFlag)
				{
					// 他のユニットのHPをなくす
					for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
					{
						// When a raid boss dies, every other enemy with HP left is dealt damage
						// equal to its current HP, so the whole enemy side falls with the boss.
						if(i != GetID())
						{
							// HP is read for each other unit, so units already at zero take no
							// extra damage.
							int hp = mBattleManager.GetEnemyUnit(i).GetHp();
							if(hp > 0){ mBattleManager.GetEnemyUnit(i).SetDamage(this, hp, false, false, false, false, true, false); }
						}
					}
				}
			}
			// アニメーションが終わったら削除する
			else if(mFadeEnd)
			{
				// フェードアウトが終わったので削除予約
				UnitDeath(true);
				// After the fade, the unit is reported dead and its attached UI objects are
				// destroyed. ObjectDelete delays some of those destructions by DELETE_TIME.
				ObjectDelete();
			}
			// Death returns before the shared checks, so a dying unit never collides or attacks.
			return;
		}
	
		// アニメーションの向きを調整
		CalcAnimPlane();
		// Shared per-step checks are frozen during a global skill. In arena mode the gauge rises
		// by one per step while the skill cost is above zero. On the step it first reaches the
		// maximum, mSkillUseWait is drawn from the arena wait range. The gauge is then clamped.
		// While it is below the maximum, mMaxSeFlag is cleared so the ready sound plays again next
		// time.
		if(!mBattleManager.GetGameSkillFlag())
		{
			// ビットショット関連の更新関数
			BitShotUpdate();
			// 映える判定
			HitEnableCheck();
			// 障壁判定
			CalcCheckBlock();
			
			// ステージバトルモード以外
			if(!mArenaMode)
			{
				// ============================================
				// 当たり判定チェック 通常 + プレイヤーから -> 敵 : 敵 \/ 敵から -> P : 敵
				// ============================================
				// 侵入地点以前には敵ヒットなし
				if(-tPanelMain.transform.localPosition.x > transform.localPosition.x)
				{
					// 影の位置判定の上パネルにいる場合は当たり判定に入らない
					if(mSpecialEnemyType != eSPECIAL_ENEMY_TYPE.eAVOID_TYPE && mSpecialEnemyType != eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
					{
						// 敵へのヒット
						EnemyHitCheck();
					}
				}
				// プレイヤーへのヒット
				PlayerHitCheck();
				// 本陣へのヒット
				GeneralHitCheck();
			}
			// ステージバトルモード
			else
			{
				// 敵陣の追加スキル発動判定
				CheckEnemySkill();
				
				// スキルが撃てるタイミングでは、プレイヤーへの攻撃判定はしない
				if(!IsBattleSkillLimit())
				{
					// 敵へのヒット
					EnemyHitCheck();
				}
				// プレイヤーへのヒット
				PlayerHitCheck();

				// スキルポイントの計算
				if(mBattleManager.GetGameStartFlag() && mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramCost > 0)
				{
					// 最低1
					mSkillPoint++;
					// MAX値
					if(mSkillPoint >= mSkillPointMax)
					{
						// MAX値についた初回だった場合
						if(mSkillPoint == mSkillPointMax)
						{
							// MAXについた初回は、撃てない時間を設ける
							mSkillUseWait = mBattleManager.GetRandom(mBattleManager.mBattleRoot.mArenaEnemySkillS, mBattleManager.mBattleRoot.mArenaEnemySkillE);
						}
						// 上限超えてたら補正。
						mSkillPoint = mSkillPointMax;
					}
					else
					{
						// バトルスキルが撃てない状態になったらMAXのSEを再度再生
						mMaxSeFlag = false;
					}
				}
			}
			
			// 共通判定
			// ボスへのヒット
			BossHitCheck();
			// 進軍へのヒットチェック
			MoveHitCheck();
			// 画面外の空間に当たり判定を作る
			OutFrameHitCheck();
			// 侵入判定確認（画面内にいるかどうかの表示のための判定）
			EnemyIncomingCheck();
			// 大技アタックアニメチェック
			RaidAtkUpdate();
			// 地形・ユニット属性チェック
			CheckUnitMapAttr();
			// 追加パラメーターの計算
			CheckAdditionalParam();
			// 偏重度の計算
			CalcPriority();
			// EXスキルの状態異常時にダメージを受けるスキルの計算
			CheckForceSkillWaitDamage();
			// EXスキル
			CheckExSkill();
			// EXスキルの範囲効果
			CheckExSkillRange();
			
			// The jewel's damage look follows the percentage of paramHp to currentHp. For example,
			// 300 of 1000 gives 30, which is below 33 and shows the heavier damage animation, and
			// 50 shows the lighter one.
			if(GetArmyParam().paramID == GVGInfo.ENEMY_JUEL)
			{
				// 減っている体力計算
				int lostHp = (int)(GetArmyParam().paramHp / (float)GetArmyParam().currentHp * 100.0f);
				
				// 3分割に割る
				if(lostHp < 33)
				{
					// 危険
					if(mUnitAnim.GetJuelAnimState() != eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE2){ mUnitAnim.PlayJuelAnim(eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE2, mPosVec); }
				}
				else if(lostHp < 66)
				{
					// 注意報
					if(mUnitAnim.GetJuelAnimState() != eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE1){ mUnitAnim.PlayJuelAnim(eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE1, mPosVec); }
				}
			}
		}
	}
	
	//==============================
	// Update is called once per frame
	//==============================
	void LateUpdate () {
		// Fading and icon moves happen in LateUpdate, so they use the positions after this step's
		// movement.
		FadeUpdate();
		
		// ヒール回復エリアの向きを調整
		if(mJobType == eENEMY_JOB_TYPE.eENEMY_JOB_HEALER)
		{
			// When the unit turns, the heal objects are rotated to match. They are also re-centred
			// on the unit, so any offset from the mirroring is dropped.
			if(mHealObjRightFlag != mAnimRightFlag)
			{
				mHealObjRightFlag = mAnimRightFlag;
				if(mHealObjRightFlag)
				{
					mHealRangeData.HealObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
					mHealRangeData.HealSkillObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				}
				else
				{
					mHealRangeData.HealObject.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					mHealRangeData.HealSkillObject.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
				}
				// Local position is reset to zero after rotating, so the heal objects sit exactly
				// on the child object's origin.
				mHealRangeData.HealObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				mHealRangeData.HealSkillObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}
			// Heal visuals are hidden during a global skill and once HP runs out.
			if(mBattleManager.GetGameSkillFlag() || mArmyParamData.paramHp <= 0)
			{
				mHealRangeData.HealObject.SetActive(false);
				mHealRangeData.HealSkillObject.SetActive(false);
			}
		}
		
		// ユニットのアイコン類を移動
		if(!mBattleManager.GetGameSkillFlag()){ UpdateUnitIcon(); }
		// 侵入　警告の位置
		if(mRaidFlag && mIncomingFlag && mWarningObj.activeSelf)
		{
			// The raid warning follows the panel scroll and switches itself off when its
			// animator's first layer reaches a normalized time of 1. During a global skill it is
			// hidden at once.
			if(!mBattleManager.GetGameSkillFlag())
			{
				// The warning is placed at the negated panel offset, which keeps it fixed on
				// screen while the panel scrolls.
				mWarningObj.transform.localPosition = -tPanelMain.transform.localPosition;
				// アニメーションが終わったら消す
				if(mWarningAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){ mWarningObj.SetActive(false); }
			}
			else
			{
				// スキル中は警告を押されない
				mWarningObj.SetActive(false);
			}
		}
	}
	
	//==============================
	// @brief 選択位置設定
	// @param SetPosX 位置を入れる
	// @param SetPosY 位置を入れる
	//------------------------------
	public void SetSelectPoint(float fSetPosX, float fSetPosY)
	{
		// The chosen point is stored first. If it is a blocked tile (attribute 0) or outside the
		// map limits, it is pulled back toward the unit.
		mPosInstantiateX = fSetPosX;
		mPosInstantiateY = fSetPosY;
		
		// 設置場所に進軍できるか判定
		if(mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) == 0 || CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY) == true)
		{
			// 補正をかける
			Vector2 CalcLen = new Vector2(transform.localPosition.x - mPosInstantiateX, transform.localPosition.y - mPosInstantiateY);
			
			// The direction points from the target point back to the unit, so each step moves the
			// point toward the unit.
			CalcLen.Normalize();
			// 6回繰り返して移動できなキャラのところまでポジション計算
			for(int i = 0; i < 6; i++)
			{
				// Each step moves one tile height, for up to six steps. The loop stops at the
				// first walkable, in-bounds point; otherwise the sixth position is kept.
				mPosInstantiateX += CalcLen.x * mTileTipHeight;
				mPosInstantiateY += CalcLen.y * mTileTipHeight;
				if(mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) != 0 && CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY) == false)
				{
					break;
				}
			}
		}
		
		// PeakMoveSetting starts the move toward the final, possibly adjusted, point.
		PeakMoveSetting();
	}

	//==============================
	// @brief 最も近いプレイヤーを設定する
	// プレイヤー側が検索される時点で敵が狙われることが確定している場合はこの関数を呼ぶ
	//------------------------------
	public void SetClosestPlayer(int nID)
	{
		// ターゲットIDがなくて、混乱中じゃない場合
		if(mTargetUnitID == -1 && this.mParamRevengeHp >= mArmyParamData.paramHp)
		{
			// 現在位置を取得
			Vector2		pos = GetNowPosition();
			// The attack range is squared before comparing with FastDistance, as every search in
			// this class does.
			float range = mParamAttackRangeStart * mParamAttackRangeStart;
			float dis = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(nID).GetNowPosition(), pos);
			
			// Setting the player lock makes SearchClosestPlayer and SearchClosestLongPlayer return
			// false, so this forced target is not overwritten by the next scan.
			mPlayerLockFlag = true;
			// ターゲットの設定
			mLockTarget = true;
			mTargetUnitID = nID;
			mTargetGeneralID = -1;
			mImpedimentUnitID = -1;
			mImpedimentGeneralID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;

			// Within range the unit tries to engage at once. Otherwise a normal field unit with HP
			// left goes back to waiting and marches toward the locked target.
			if(dis < range)
			{
				// ターゲット判定
				ForceBattleCheck(false);
			}
			// マーチング移動状態に遷移
			else if(mRaidFlag == false && mArenaMode == false && mArmyParamData.paramHp > 0)
			{
				// オブジェクトヒット範囲を離れたら戻す
				mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
				// 初期化
				PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
		}
	}
	
	//==============================
	// @brief 検索の高速化
	//------------------------------
	private bool SearchClosestPlayer()
	{
		// A player lock set from outside takes priority, so no search is done.
		if(mPlayerLockFlag){ return false; }
		
		// 基準位置の生成
		Vector2 pos = GetNowPosition();
		// 距離制限の算出（2乗）
		float range = mParamAttackRangeStart * mParamAttackRangeStart;
		float closest = float.MaxValue;
		int closestID = -1;
		int closestID_Death = -1;
		float closest_Death = float.MaxValue;
		// Scans only the players that currently have hit detection enabled, keeping the nearest
		// preferred target and the nearest non-preferred one separately.
		for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int id = mBattleManager.GetPlayerHitEnableID(i);
			// 敵タイプのNO
			int enemyAI = (int)mBattleManager.GetPlayerUnit(id).GetArmyParam().paramArmyType;
			// 指定タイプのみ狙う
			int targetNo = ExSkillArmyTarget();
			bool targetFlag = false;
			// ExSkillArmyTarget returns -1 when no army type is preferred; otherwise units of
			// other army types become fallback picks only.
			if(targetNo != -1 && targetNo != enemyAI){ targetFlag = true; }
			
			float tmp = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(id).GetNowPosition(), pos);

			// A unit is only looked at when it beats the current best preferred distance. A
			// non-preferred unit farther away than that is not recorded as a fallback.
			if(tmp < closest)
			{
				// 敵タイプ狙いの場合で対象外の場合
				if(targetFlag)
				{
					if(tmp < closest_Death)
					{
						// 指定外最終選択肢に確保
						closestID_Death = id;
						closest_Death = tmp;
					}
				}
				else
				{
					// 指定内可能性だけど暫定選択肢確保
					closest = tmp;
					closestID = id;
				}
			}
		}
		
		// 指定に入っている敵を優先
		if(closestID == -1)
		{
			// With no preferred unit found, the nearest non-preferred unit is used. If that is
			// also -1, its distance stays at MaxValue and the range test fails.
			closest = closest_Death;
			closestID = closestID_Death;
		}

		// 距離の判定
		if(closest < range)
		{
			// ターゲットの設定
			mLockTarget = true;
			// Locking a soldier clears the general target and any blocking unit IDs, so only this
			// unit is chased.
			mTargetUnitID = closestID;
			mTargetGeneralID = -1;
			mImpedimentUnitID = -1;
			mImpedimentGeneralID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;
			
			return true;
		}
		
		return false;
	}
	
	//==============================
	// @brief 遠距離ユニット専用
	//------------------------------
	private bool SearchClosestLongPlayer()
	{
		// Dark and flight types use this search. An external player lock makes it return false, as
		// in SearchClosestPlayer.
		if(mPlayerLockFlag){ return false; }
		
		Vector2 pos = GetNowPosition();
		float range = mParamAttackRangeStart * mParamAttackRangeStart;
		// 遠距離ユニットへ
		float closest = float.MaxValue;
		int closestID = -1;
		// ほかのユニットのみになってしまった場合の調整
		float closest_n = float.MaxValue;
		int closestID_n = -1;
		// Archers and wizards are tracked apart from every other army type.
		for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int id = mBattleManager.GetPlayerHitEnableID(i);
			float tmp = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(id).GetNowPosition(), pos);
			// 弓兵と魔法使いだったらロックオンさせる
			if(mBattleManager.GetPlayerUnit(id).GetArmyType() == eARMY_TYPE.eARCHER ||
				mBattleManager.GetPlayerUnit(id).GetArmyType() == eARMY_TYPE.eWIZARD)
			{
				if(tmp < closest)
				{
					closest = tmp;
					closestID = id;
				}
			}
			else
			{
				// ほかのユニットで最も近づいてきている
				if(tmp < closest_n)
				{
					closest_n = tmp;
					closestID_n = id;
				}
			}
		}

		// 遠隔範囲内にいなかった場合（遠隔ユニットがいない場合）
		if(closest > range)
		{
			// ほかのユニットしかいないので、そのユニットを狙う
			closest = closest_n;
			// When no archer or wizard is in range (including when none exist), the nearest other
			// player is used instead, and the range test below still applies.
			closestID = closestID_n;
		}

		// 距離の判定
		if(closest < range)
		{
			// ターゲットの設定
			mLockTarget = true;
			mTargetUnitID = closestID;
			mTargetGeneralID = -1;
			mImpedimentUnitID = -1;
			mImpedimentGeneralID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;
			
			return true;
		}
		
		return false;
	}
	
	//==============================
	// @brief 本陣に行く
	//------------------------------
	private bool SearchGeneralPlayer()
	{
		// Avoid types ignore player locks and only go for general 0; arena mode has no general, so
		// they find nothing there.
		mPlayerLockFlag = false;
		
		// ステージはプレイヤーだけ追ってくる
		if(mArenaMode){ return false; }
		
		// 基準位置の生成
		Vector2 pos = GetNowPosition();
		// 距離制限の算出（2乗）
		float range = mParamAttackRangeStart * mParamAttackRangeStart;
		
		// 検索
		float dis = CollisionUtil.FastDistance(mBattleManager.GetGeneralUnit(0).GetNowPosition(), pos);
		
		// 距離の判定
		if(dis < range)
		{
			// ターゲットの設定
			mLockTarget = true;
			// General 0 becomes the target, and pending out-of-range reports are dropped so they
			// cannot redirect the unit.
			mTargetUnitID = -1;
			mTargetGeneralID = 0;
			mImpedimentUnitID = -1;
			mImpedimentGeneralID = -1;
			mTargetType = eCHOICE_TYPE.eGENERAL;
			
			// 範囲外索敵IDの初期化
			mOutRangeUnitID = -1;
			mOutRangeGeneralID = -1;

			// ターゲットを見つけた
			return true;
		}
		
		// ターゲットがいない
		return false;
	}
	
	//==============================
	// @brief 回復ユニットが先についたので、先に回復ユニットの方へ攻撃してもらう
	//------------------------------
	private bool SearchHealUnit()
	{
		// 画面内にいない場合は索敵しない
		if(mScreenEnableFlag == false || mBattleManager.GetGameSkillFlag()){ return false; }
			
		// While the heal animation plays, the unit keeps healing regardless of range.
		if(mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_SKILL_ATK)
		{
			// 回復中に1キャラでも残っていれば回復する
			return true;
		}
			
		// 回復を使用していない初期状態かどうかを調べる
		if(mHealMode == false)
		{
			// HP画面内の場合に回復が始まる
			float posAbs = System.Math.Abs(tPanelMain.transform.localPosition.x + transform.localPosition.x);
			// Healing can start only when the unit's panel-relative x is within 368 of zero.
			if(posAbs > 368.0f){ return false; }
		
			Vector2 pos = GetNowPosition();
			// Both the healer and its allies are measured from their summon effect height, so the
			// ellipse test compares body centres.
			pos.y += mArmyParamData.paramSummonEffOffsetY;
			// The ellipse half-sizes come from HealRangeData via WaveInit.
			Vector2 ell = new Vector2(mHealRangeW, mHealRangeH);

			// ターゲットとの判定
			for(int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
			{
				int id = mBattleManager.GetEnemyHitEnableID(i);
				// 回復ユニットは回復しない
				if(id != GetID() && !mBattleManager.GetEnemyUnit(id).IsDeath() && mBattleManager.GetEnemyUnit(id).GetJobType() != eENEMY_JOB_TYPE.eENEMY_JOB_HEALER)
				{
					Vector2 tpos = mBattleManager.GetEnemyUnit(id).GetNowPosition();
					tpos.y += mBattleManager.GetEnemyUnit(id).GetArmyParam().paramSummonEffOffsetY;
					// The first living, non-healer ally inside the ellipse starts heal mode.
					if(CollisionUtil.EllipsPointHit(tpos, pos, ell, 0.0f))
					{
						// Heal mode stays latched until ResetParamUpdate clears it. After that,
						// SearchHealUnit only needs any living non-healer ally.
						mHealMode = true;
						return true;
					}
				}
			}
		}
		else
		{
			// ヒール中は全体チェック
			for(int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
			{
				// In heal mode, range is ignored: any living non-healer ally with hit detection
				// keeps the healer healing.
				int id = mBattleManager.GetEnemyHitEnableID(i);
				// 味方の回復ユニットは回復しない
				if(id != GetID() && !mBattleManager.GetEnemyUnit(id).IsDeath() && mBattleManager.GetEnemyUnit(id).GetJobType() != eENEMY_JOB_TYPE.eENEMY_JOB_HEALER)
				{
					return true;
				}
			}
		}

		// いない
		return false;
	}
	
	//==============================
	// @brief ヒールの確認
	//------------------------------
	private void CheckHeal()
	{
		// ヒールゲージが貯まってから敵と交戦するので　処理しない
		if(mScreenEnableFlag == false || mBattleManager.GetGameSkillFlag()){ return; }
		
		// 回復クールタイム中は回復アニメーション再生中も回復
		if(mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_SKILL_ATK)
		{
			// アニメーション中
			if(mUnitAnim.GetEventA() == true)
			{
				// 使用時のみクールタイムをリセット
				mHealCount = 0;
				// イベントチェック済み
				mUnitAnim.OffEventA();

				// 回復効果音
				mBattleManager.GetAudioManager().PlaySe(33);
				
				// On the animation event every living non-healer ally with hit detection is healed
				// by mHealPower, wherever it stands. Ex skill 21 on the healer blocks the heal.
				for(int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
				{
					int id = mBattleManager.GetEnemyHitEnableID(i);
					// 回復ユニットは回復しない
					if(id != GetID() && !mBattleManager.GetEnemyUnit(id).IsDeath() && CheckGrantExSkill(21) == false)
					{
						// 回復対象の場合には、回復する
						if(mBattleManager.GetEnemyUnit(id).GetJobType() != eENEMY_JOB_TYPE.eENEMY_JOB_HEALER)
						{
							// 回復ユニットはヒールの範囲にある味方を回復
							// 回復エリア内のユニットにヒット
							mBattleManager.GetEnemyUnit(id).CalcHpHeal(mHealPower);
						}
					}
				}
			}
		}
		// 回復アニメーション中でない場合は貯める
		else
		{
			// 非回復時にカウント
			mHealCount++;
			// カウントMAX値
			if(mHealCount >= mHealCountMax)
			{
				// The counter is clamped at its maximum, so the heal triggers as soon as the
				// animation may play.
				mHealCount = mHealCountMax;
				// アニメーション
				if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_SKILL_ATK && CheckGrantExSkill(21) == false)
				{
					// The heal animation starts only when Ex skill 21 is not granted. Its event
					// then triggers the heal above.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_SKILL_ATK, mPosVec);
				}
			}
		}
	}
	
	//==============================
	// @brief ターゲットアイコンを作る
	//------------------------------
	public void SetTargetIcon()
	{
		// Shows the target icon for 120 steps. UpdateUnitIcon counts it down and hides it at zero.
		mUnitIcon.SetActive(true);
		mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_TARGET);
		mTargetIconTime = 120;
	}
	
	//==============================
	// @brief ユニットと一緒に移動
	//------------------------------
	private void UpdateUnitIcon()
	{
		// 当たり判定がないものなら表示はしない
		if(mUnitHitEnable || mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK)
		{
			// ターゲットアイコンの効果時間
			if(gameObject.activeSelf)
			{
				// The target icon timer only runs while the unit is hittable or being knocked
				// back.
				if(mTargetIconTime > 0)
				{
					mTargetIconTime--;
					// アイコンを非表示にする
					if(mTargetIconTime == 0){ mUnitIcon.SetActive(false); }
				}
				
				// ダメージ数値
				mUnitDamage.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
			}
		}
			
		if(gameObject.activeSelf)
		{
			// Icon and HP bar follow the unit every step while it is active, even when hit
			// detection is off.
			mUnitIcon.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
			mUnitHpBar.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramHpBarOffset);
			
			// GVGの場合はユーザー名も移動
			if(mGvGEnemyUnit)
			{
				// NAME_OFFSET_Y is subtracted, so the GvG label sits 26 above the icon offset.
				mUnitName.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
				// ボスが生存中のみ描画する
				if(mUnitName.gameObject.activeSelf == false)
				{
					// The GvG label is shown only while the boss lives and its label x is at or
					// left of 540. It is hidden again when either condition fails.
					if(mArmyParamData.paramHp > 0)
					{
						// 指定位置に到達している場合のみ描画
						if(mUnitName.gameObject.transform.localPosition.x <= GVG_ENEMY_UNIT_DRAW_X){ mUnitName.SetActive(true); }
					}
				}
				else
				{
					if(mArmyParamData.paramHp <= 0 || mUnitName.gameObject.transform.localPosition.x > GVG_ENEMY_UNIT_DRAW_X){ mUnitName.SetActive(false); }
				}
			}
			
			// ステージバトル
			if(mArenaMode)
			{
				// スキルがTRUE　かつ　死んで無くてスキルが撃てる状態の時は表示しない
				if(IsBattleSkillLimitAura())
				{
					// The arena aura shows while the gauge is full and the unit is not busy, dead
					// or disabled. It is hidden when the skill fires.
					mUnitEffect.SetActive(true);
					mUnitEffect.SetPosition(transform.localPosition.x, transform.localPosition.y);
				}
				
				// スキル表示
				if(IsBattleSkillLimit() &&
					mUnitState != eUNIT_STATE.eSTATE_SKILL_WAIT &&
					mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE &&
					mUnitState != eUNIT_STATE.eSTATE_DEATH &&
					mUnitState != eUNIT_STATE.eSTATE_PARALYSIS_WAIT &&
					mUnitState != eUNIT_STATE.eSTATE_CHARM_WAIT &&
					mUnitState != eUNIT_STATE.eSTATE_MINERALIZATION_WAIT)
				{
					// The skill name and range preview show only while IsBattleSkillLimit holds
					// and the unit is not in a skill, death or disabling state.
					mSkillName.SetActive(true);
					mSkillName.SetPosition(transform.localPosition.x + SKILL_NAME_OFFSET_X, transform.localPosition.y + SKILL_NAME_OFFSET_Y);
				
					if(mSkillRangeObj != null)
					{
						mSkillRangeObj.SetActive(true);
						mSkillRange.SetEnemyUpdatePos(GetNowVec(), GetNowPosition(), mArmyParamData.paramSummonEffOffsetY);
					}
				}
			}
		}
	}
	
	//==============================
	// @brief 更新関数中に範囲外いるかどうかチェックする
	//------------------------------
	private bool OutRangeCheck()
	{
		// Turns a pending out-of-range unit or general ID into a locked target for this unit and
		// broadcasts it to every living ally. The pending IDs are then cleared so the broadcast
		// happens only once.
		bool outFlag = false;
		if(mOutRangeUnitID != -1 || mOutRangeGeneralID != -1)
		{
			// 指定ポジション移動を中断
			mPeakMoveFlag = false;
			// ターゲットの設定
			mLockTarget = true;
			
			if(mOutRangeUnitID != -1)
			{
				mTargetUnitID = mOutRangeUnitID;
				mTargetGeneralID = -1;
				mImpedimentUnitID = -1;
				mImpedimentGeneralID = -1;
				mTargetType = eCHOICE_TYPE.eSOLDIER;
			}
			else if(mOutRangeGeneralID != -1)
			{
				mTargetUnitID = -1;
				mTargetGeneralID = mOutRangeGeneralID;
				mImpedimentUnitID = -1;
				mImpedimentGeneralID = -1;
				mTargetType = eCHOICE_TYPE.eGENERAL;
			}
								
			// 自陣全体にターゲットを通知する
			for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
			{
				// Allies are told through SetTargetOutRange, which only acts on allies that are
				// waiting.
				if(i != mUnitID && !mBattleManager.GetEnemyUnit(i).IsDeath())
				{
					mBattleManager.GetEnemyUnit(i).SetTargetOutRange(mOutRangeUnitID, mOutRangeGeneralID);
				}
			}
			mOutRangeUnitID = -1;
			mOutRangeGeneralID = -1;
			outFlag = true;
		}
		
		return outFlag;
	}
	
	//==============================
	// @brief 司令塔から範囲外の情報が入ったら、それに従って移動する
	//------------------------------
	public void SetTargetOutRange(int nUnitID, int nGeneralID)
	{
		// Only waiting units accept a broadcast target, so units already fighting or disabled keep
		// what they are doing.
		if(mUnitState == eUNIT_STATE.eSTATE_WAIT)
		{
			// 他のユニットからの通知を受けとった
			mOutRangeUnitID = nUnitID;
			mOutRangeGeneralID = nGeneralID;
			
			// 指定ポジション移動を中断
			mPeakMoveFlag = false;
			// ターゲットの設定
			mLockTarget = true;
			
			// ターゲット位置に移動にする
			if(mOutRangeUnitID != -1)
			{
				mTargetUnitID = mOutRangeUnitID;
				mTargetGeneralID = -1;
				mImpedimentUnitID = -1;
				mImpedimentGeneralID = -1;
				mTargetType = eCHOICE_TYPE.eSOLDIER;
			}
			else if(mOutRangeGeneralID != -1)
			{
				mTargetUnitID = -1;
				mTargetGeneralID = mOutRangeGeneralID;
				mImpedimentUnitID = -1;
				mImpedimentGeneralID = -1;
				mTargetType = eCHOICE_TYPE.eGENERAL;
			}

			// The pending IDs are cleared right after use, so this unit does not broadcast the
			// target again.
			mOutRangeUnitID = -1;
			mOutRangeGeneralID = -1;
			
			// 移動状態に遷移
			mUnitState = eUNIT_STATE.eSTATE_MOVE;
		}
	}
	
	//==============================
	// @brief 範囲外の地点にターゲットがいた場合のユニットのIDを入れ
	//------------------------------
	public void SetOutRangeUnitID(int nUnitID)
	{
		// Stores a unit ID for OutRangeCheck to lock and broadcast. -1 means none.
		mOutRangeUnitID = nUnitID;
	}
	
	//==============================
	// @brief 範囲外の地点にターゲットがいた場合の本陣のIDを入れ
	//------------------------------
	public void SetOutRangeGeneralID(int nGeneralID)
	{
		mOutRangeGeneralID = nGeneralID;
	}
	
	//==============================
	// @brief 侵入判定確認
	//------------------------------
	private void EnemyIncomingCheck()
	{
		// Before the unit has entered the screen, its distance from the screen is checked once the
		// battle or tutorial has started. After entering, the icon and cursor state are updated
		// from the unit's screen position.
		if(mIncomingFlag == false)
		{
			// 侵入時間からのカウント
			if(mBattleManager.GetGameStartTimeFlag() || mBattleManager.IsTutorialFlag())
			{
				// 画面Xポジションから侵入アイコンを出現させる
				float posX = -tPanelMain.transform.localPosition.x + 400.0f;
				// The icon appears once the unit is within 300 of the screen's right edge. For
				// example, panel x -200 gives posX 600, so any unit left of x 900 triggers.
				if((posX + INCOMING_ICON_LIMIT) > transform.localPosition.x)
				{
					if(!mRaidFlag)
					{
						// Normal units show an incoming icon at the screen edge. Raid bosses stop
						// the BGM, play the appear sound and show the warning instead.
						if(!mArenaMode){ mUnitIncoming.SetIncoming(posX + INCOMING_ICON_OFFSET_X, transform.localPosition.y); }
					}
					else
					{
						// レイド出現前からのサウンドを消す
						mBattleManager.GetAudioManager().StopBgm();
						// レイド出現音
						mBattleManager.GetAudioManager().PlaySe(34);
						// 侵入警告
						mWarningObj.SetActive(true);
						// The warning is placed at the panel position. LateUpdate then moves it to
						// the negated panel position on each non-skill step.
						mWarningObj.transform.localPosition = tPanelMain.transform.localPosition;
					}
					// 侵入表示
					mBattleManager.SetWaveEffect(mWaveNo);
					// 侵入状態跳ね上げる
					mIncomingFlag = true;
				}
			}
		}
		else if(mArmyParamData.paramHp > 0)
		{
			float posAbs = System.Math.Abs(tPanelMain.transform.localPosition.x + transform.localPosition.x);
			
			// 侵入判定消す範囲
			if(posAbs < 432.0f)
			{
				// Within 432 of the screen centre, the edge icon is no longer needed and is
				// removed outside arena mode.
				if(!mArenaMode)
				{
					// 強制侵入アイコン削除　画面外に出たら消す
					if(mUnitIncoming.IsActive()){ mUnitIncoming.SetInvisible(); }
				}
			}
			else
			{
				// カーソル判定ON
				if(posAbs < 488.0f){ mScreenEnableFlag = true; }
				
				// Between 432 and 488, cursor targeting is enabled. Outside arena mode, an icon
				// hidden by a skill is shown again once the skill ends.
				if(!mArenaMode)
				{
					// スキル中は無効にする
					if(!mBattleManager.GetGameSkillFlag() && mUnitIncoming.IsSkillInvisible())
					{
						// 画面外から出現
						mUnitIncoming.SetVisible();
					}
				}
			}
			
			// レイドの場合：ボス出現したら音楽を再生
			if(mRaidFlag)
			{
				// 音楽再生
				if(!mBattleManager.GetAudioManager().IsPlayBgm() && mWarningObj.activeSelf == false)
				{
					// The raid BGM starts, looping, only after the warning animation has hidden
					// the warning and no BGM is playing.
					mBattleManager.GetAudioManager().PlayBgm(1);
					mBattleManager.GetAudioManager().SetLoopBgm(true);
				}
			}
		}
		else
		{
			// A dead unit's incoming icon is removed even if it never entered the screen.
			if(!mArenaMode)
			{
				// 強制侵入アイコン削除（死んでたら侵入前でも消す）
				if(mUnitIncoming.IsActive()){ mUnitIncoming.SetInvisible(); }
			}
		}
	}
	
	//==============================
	// @brief 侵入しているかどうかチェックする
	//------------------------------
	public bool GetEnemyIncoming()
	{
		return mIncomingFlag;
	}
	
	//==============================
	// @brief 画面に入っているかどうかチェックする
	//------------------------------
	public bool GetScreenEnable()
	{
		return mScreenEnableFlag;
	}
	
	//==============================
	// @brief ウェーブでの補充準備
	//------------------------------
	public void ResetParamUpdate()
	{
		// Returns a surviving unit to its wave start. Current HP goes to mContinueHp, so
		// ReinforcementEnemy brings it back with that HP rather than full.
		mIncomingFlag = false;
		mUnitIncoming.SetInvisible();
		mScreenEnableFlag = false;
		// Unlike ResetWaveWait, HP is kept rather than zeroed, so the unit counts as still alive.
		mContinueHp = mArmyParamData.paramHp;
		transform.localPosition = mWaveStartPos;
		mUnitHpBar.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramHpBarOffset);
		if(mGvGEnemyUnit)
		{
			mUnitName.SetActive(false);
			mUnitName.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
		}
		mOutRangeUnitID = -1;
		mOutRangeGeneralID = -1;
		mLockTarget = false;
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mUnitHitEnable = false;
		mMarchMode = false;
		mPlayerLockFlag = false;
		mHealUnitHit = false;
		mHealMode = false;
		PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
		mUnitState = eUNIT_STATE.eSTATE_WAIT;
		// Stats are restored from their max values, which undoes buffs and debuffs applied during
		// the wave.
		mArmyParamData.paramAttack = mParamMaxAttack;
		mArmyParamData.paramDefense = mParamMaxDefense;
		mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
		mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		// Clears 23 additional-effect slots. Each mAdditional array must hold at least 23 entries.
		for(int i = 0; i < 23; i++)
		{
			mAdditionalTypeFlag[i] = false;
			mAdditionalCount[i] = 0;
			mAdditionalCountMax[i] = 0;
			mAdditionalRate[i] = 0.0f;
			mAdditionalVal[i] = 0;
		}
	}
	
	//==============================
	// @brief ウェーブ待ちの準備
	//------------------------------
	public void ResetWaveWait()
	{
		// Parks a unit outside the current wave with zero HP, hidden, in eSTATE_NONE. WaveInit or
		// ReinforcementEnemy can then bring it back.
		mIncomingFlag = false;
		mScreenEnableFlag = false;
		mArmyParamData.paramHp = 0;
		transform.localPosition = mWaveStartPos;
		mUnitHpBar.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramHpBarOffset);
		if(mGvGEnemyUnit)
		{
			mUnitName.SetActive(false);
			mUnitName.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
		}
		mOutRangeUnitID = -1;
		mOutRangeGeneralID = -1;
		mLockTarget = false;
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mUnitHitEnable = false;
		mMarchMode = false;
		mPlayerLockFlag = false;
		PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		// eSTATE_NONE keeps the unit idle until the start-time flag moves it to waiting.
		mUnitState = eUNIT_STATE.eSTATE_NONE;
		if (mUnitBarrier != null) { mUnitBarrier.SetActive(false); }
        if (mUnitSlow != null) { mUnitSlow.SetActive(false); }
        if (mUnitDark != null) { mUnitDark.SetActive(false); }
        if (mUnitAtkUp != null) { mUnitAtkUp.SetActive(false); }
        if (mUnitAtkDown != null) { mUnitAtkDown.SetActive(false); }
        if (mUnitDefUp != null) { mUnitDefUp.SetActive(false); }
        if (mUnitDefDown != null) { mUnitDefDown.SetActive(false); }
		gameObject.SetActive(false);
		mUnitHpBar.SetActive(false);
	}
	
	//==============================
	// @brief 完全死亡フラグを返す
	//------------------------------
	public bool GetActiveDeadFlag()
	{
		return mActiveDead;
	}
	
	//==============================
	// @brief 侵入アイコン初期化
	//------------------------------
	public void IncomingIconInit()
	{
		// 侵入表示初期化
		GameObject incomingObj = Instantiate(mBattleManager.GetIncomingObj(), new Vector3(0, 0, 0), Quaternion.identity);
		// Incoming icon instances are parented to the main panel at unit scale and start hidden.
		incomingObj.SetActive(false);
		incomingObj.transform.parent = tPanelMain;
		incomingObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		mUnitIncoming = incomingObj.GetComponent<UnitIncoming>();
		mUnitIncoming.FirstInit(mBattleManager);
		
		// ステージバトルならエフェクトアイコンを初期化
		if(mArenaMode)
		{
			mUnitEffect.SetPosition(transform.localPosition.x, transform.localPosition.y);
			
			// スキル名アイコンを初期化
			GameObject prefabs = Resources.Load("Prefabs/Battle/UnitSkill/UnitSkillName") as GameObject;
			// Arena skill name labels take their text from mSkillParamID, so SetSkillPoint must
			// run before this call.
			GameObject obj = Instantiate(prefabs, new Vector3(0, 0, 0), Quaternion.identity);
			mSkillName = obj.GetComponent<UnitSkillName>();
			mSkillName.SetFont(mBattleManager.mBattleRoot.mFont);
			mSkillName.transform.parent = mBattleManager.GetUIPanelObj().transform;
			mSkillName.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			mSkillName.FirstInit(mBattleManager.GetMainCamera(), mBattleManager.GetUICamera(), tPanelMain);
			mSkillName.SetName(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramSkillName);
			mSkillName.SetActive(false);
		}
	}
	
	//==============================
	// @brief 遠距離ユニットの通常攻撃を当てる
	//------------------------------
	private void CheckLongMainAttack()
	{
		// ステージバトルモードでは遠距離通常遠距離物理攻撃を当てない
		if(mArenaMode){ return; }
		
		// Long-range units shoot at the nearest general in range while waiting, without entering
		// melee. Arena mode skips this.
		if(mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK && mUnitHitEnable && mUnitState != eUNIT_STATE.eSTATE_BATTLE)
		{
			// 侵入地点以前には敵ヒットなし
			if(-tPanelMain.transform.localPosition.x > transform.localPosition.x)
			{
				// 現在位置を取得
				Vector2		pos = GetNowPosition();
				float range = mParamAttackRangeStart * mParamAttackRangeStart;
				float closest = float.MaxValue;
				int closestID = -1;
				
				// 本陣
				for(int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
				{
					// Only generals with hit detection enabled are measured.
					int id = mBattleManager.GetGeneralHitEnableID(i);
					float tmp = CollisionUtil.FastDistance(mBattleManager.GetGeneralUnit(id).GetNowPosition(), pos);
					if(tmp < closest)
					{
						closest = tmp;
						closestID = id;
					}
				}
				
				// 自分の攻撃範囲なら攻撃に入る
				if(closest < range)
				{
					// ターゲットの設定
					mLockTarget = true;
					mTargetUnitID = -1;
					// A general in range is locked as the target and the unit switches to battle
					// at once.
					mTargetGeneralID = closestID;
					mImpedimentUnitID = -1;
					mImpedimentGeneralID = -1;
					mTargetType = eCHOICE_TYPE.eGENERAL;
					// バトル状態へ遷移
					mUnitState = eUNIT_STATE.eSTATE_BATTLE;
				}
			}
		}
	}

	//==============================
	// @brief ボス当たり判定
	//------------------------------
	private void BossHitCheck()
	{
		// 当たり判定がない場合は処理しない：進軍判定と混ざるので
		if(mUnitHitEnable == false){ return; }
		
		// Pushes the unit out of any overlapping boss circle, so units never stand inside a boss.
		// The boss radius is half its object hit range.
		Vector2 pos = GetNowPosition();
		Vector2 push = new Vector2(0.0f, 0.0f);
		
		// ボスのような敵陣への当たり判定
		for(int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
		{
			int id = mBattleManager.GetBossHitEnableID(i);
			
			Vector2 tpos = mBattleManager.GetBossUnit(id).GetNowPosition();
			float tsize = mBattleManager.GetBossUnit(id).GetObjHitRange() * 0.5f;
			// 衝突点
			float dist = 0.0f;
			if(CollisionUtil.FastCircleCircleIntersect(pos, mArmyParamData.paramObjectHitRange, tpos, tsize, out dist))
			{
				// プレイヤー同士が被らないよう押し戻す処理
				push.x = pos.x - tpos.x;
				push.y = pos.y - tpos.y;
				push.Normalize();
				// The push per step is half the unit's aura-scaled move speed. For example, speed
				// 4 with aura 1.0 pushes 2 away from the boss centre.
				float minus = mArmyParamData.paramMoveSpeed * mExAuraSpeed * 0.5f;
				Vector3 vec = new Vector3(pos.x + push.x * minus, pos.y + push.y * minus, 0);
				transform.localPosition = vec;
			}
		}
	}

	//==============================
	// @brief ユニット召喚モーション開始位置の調整
	//------------------------------
	public void StartSkillPosInit(float fBaseZ)
	{
		// モーション開始位置を覚えておく
		mPosVec = new Vector2(-1, 0);
		// Keeps the unit's depth near the base z by shrinking its offset a thousandfold. Base 10
		// and z 510 become z 10.5, preserving order.
		mBeforeSkillPos = transform.localPosition;
		float posZ = (mBeforeSkillPos.z - fBaseZ);
		posZ *= 0.001f;
		mBeforeSkillPos.z = fBaseZ + posZ;
		transform.localPosition = mBeforeSkillPos;
	}
	
	//==============================
	// @brief　ユニット開始位置の更新
	//------------------------------
	public void UpdateSkillPosAnim(Vector2 vPos)
	{
		// Skill motion offsets are applied relative to the position saved in StartSkillPosInit,
		// and depth is left unchanged.
		transform.localPosition = new Vector3(vPos.x + mBeforeSkillPos.x,vPos.y + mBeforeSkillPos.y, transform.localPosition.z);
	}

	//==============================
	// @brief ドロップアイテムの引き渡し
	// パラメーター周り
	//------------------------------
	public void SetDropItemParam(sBattleDropItemParam sParamData){ mDropItemParam = sParamData; }

	// アイテムドロップ
	public void SetDropItemID(int nID){ mDropItemParam.paramDropItemID = nID; }
	/// <summary>
	/// These setters change single drop fields after SetDropItemParam has stored the whole record.
	/// </summary>
	public int GetDropItemID(){ return mDropItemParam.paramDropItemID; }

	// --- ここから：＃270 ドロップアイテムのレアリティ表示対応 ---
	// バッヂドロップ
	public void SetDropBadgeID(int nID){ mDropItemParam.paramDropBadgeID = nID; }
	public int GetDropBadgeID(){ return mDropItemParam.paramDropBadgeID; }
	public void SetDropItemRarity( int nRarity ) { mDropItemParam.paramDropItemRarity = nRarity; }
	public void SetDropBadgeRarity( int nRarity ) { mDropItemParam.paramDropBadgeRarity = nRarity; }
	// --- ここまで：＃270 ドロップアイテムのレアリティ表示対応 ---
	
	//==============================
	// @brief 指定ユニットIDのみを探索して強制遷移
	//------------------------------
	public void SetPlayerLockFlag(bool bSet) { mPlayerLockFlag = bSet; }
	/// <summary>
	/// The lock set here blocks the two closest-player searches until it is cleared.
	/// </summary>
	public bool GetPlayerLockFlag() { return mPlayerLockFlag; }

	//==============================
	// @brief オブジェクト削除
	//------------------------------
	private void ObjectDelete()
	{
		// 子オブジェクトの削除
		DeleteChildrenObject();
		// 付随するアイコン類を削除する
		Destroy(mUnitIncoming.gameObject);
		// Incoming, unit and target icons are destroyed at once; HP bar, name, damage and status
		// icons are destroyed after DELETE_TIME, 2 seconds.
		Destroy(mUnitIcon.gameObject);
		Destroy(mUnitTarget.gameObject);
		// Delayed destruction lets the HP bar and damage numbers stay for a moment after the fade.
		Destroy(mUnitHpBar.gameObject, DELETE_TIME);
		if(mGvGEnemyUnit){ Destroy(mUnitName.gameObject, DELETE_TIME); }
		Destroy(mUnitDamage.gameObject, DELETE_TIME);
		if (mUnitBarrier != null) { Destroy(mUnitBarrier.gameObject, DELETE_TIME); }
        if (mUnitSlow != null) { Destroy(mUnitSlow.gameObject, DELETE_TIME); }
        if (mUnitDark != null) { Destroy(mUnitDark.gameObject, DELETE_TIME); }
        if (mUnitAtkUp != null) { Destroy(mUnitAtkUp.gameObject, DELETE_TIME); }
        if (mUnitAtkDown != null) { Destroy(mUnitAtkDown.gameObject, DELETE_TIME); }
        if (mUnitDefUp != null) { Destroy(mUnitDefUp.gameObject, DELETE_TIME); }
        if (mUnitDefDown != null) { Destroy(mUnitDefDown.gameObject, DELETE_TIME); }
		// 貼り付いているエレメントも
		if(mArmyParamData.paramElementAtkID > -1 && mElementAtk != null)
		{
			// Element attack attachments are destroyed only when the unit has an element attack ID
			// and the array exists.
			for(int i = 0; i < mElementAtk.Length; i++){ Destroy(mElementAtk[i].gameObject, DELETE_TIME); }
		}
		// ステージバトル専用
		if(mArenaMode)
		{
			// Arena attachments are destroyed at once; the range object may be absent.
			Destroy(mUnitEffect.gameObject);
			if(mSkillRange != null){ Destroy(mSkillRange.gameObject); }
			Destroy(mSkillName.gameObject);
		}
	}
	
	//==============================
	// @brief 退却時のアップデート。陣地まで戻ってくる
	//------------------------------
	private void RetreatUpdate()
	{
		// 足の速さを変えておく
		if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE){ mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed; }

		// 陣地までの距離がRETREAT_LEN以上から無効
		float pos = mBattleManager.GetGeneralUnit(0).GetNowPosition().x - transform.localPosition.x;
		// Retreat only happens within RETREAT_LEN, 4000, of general 0. Farther away the unit stays
		// where it is.
		if(System.Math.Abs(pos) >= RETREAT_LEN){ return; }

		// Facing is forced to +x, toward the general's side.
		mPosVec.x = 1.0f;
		mPosVec.y = 0.0f;

		// 移動アニメーション
		if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE){ PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec); }

		// アップデートの移動
		Vector2 vec = mPosVec;		
		// The aura-scaled move speed is added twice, so a retreating unit moves at double pace.
		// For example, speed 3 with aura 1.0 moves 6 per step.
		vec *= mArmyParamData.paramMoveSpeed * mExAuraSpeed + mArmyParamData.paramMoveSpeed * mExAuraSpeed;		// 足の速さ
		transform.localPosition += new Vector3(vec.x, vec.y, 0.0f);
		CalcAnimPlane();

		// 侵入アイコン消去
		if(mUnitIncoming.IsActive()){ mUnitIncoming.SetInvisible(); }
	}

	//==============================
	// @brief 警告設定
	//------------------------------
	public void WarningSet()
	{
		// 警告アニメーション設置
		mWarningObj = Instantiate(mBattleManager.mBattleRoot.mSceneEffectObj[0]);
		// The warning effect comes from the first scene effect prefab, parented to the main panel
		// and hidden until the boss enters.
		mWarningObj.transform.parent = tPanelMain;
		mWarningObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		mWarningObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		mWarningAnimator = mWarningObj.GetComponent<Animator>();
		mWarningObj.SetActive(false);
	}
	
	//==============================
	// @brief 大技パラメーター
	//------------------------------
	public void SetRaidAtkParam()
	{
		// パラメーターリスト取得
		RaidDataList raidList = mChildrenObject.GetComponent<RaidDataList>();
		// Resets the raid counters, then fills the raid arrays from the RaidDataList on the child
		// object and creates every effect object.
		mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
		mRaidUseNo = 0;
		mRaidUseNum = 0;
		mRaidAtkWaitCount = 0;
		mRaidAtkLimitCount = 0;
		mRaidAtkCoolCount = 0;
		mRaidAtkRandCount = 1;
		mRaidLockNum = 0;
		mRaidAngerProbability = 0;
		// Boss timing and anger chance come from the first quest boss entry. Without one, the cool
		// count is 0 and the rand count is 1.
		if(dataContainer.QuestBossList.Length > 0)
		{
			// 大技使用時間
			float moveTime = dataContainer.QuestBossList[0].move_time * 30;
			// 大技遅延時間
			float waitTime = dataContainer.QuestBossList[0].wait_time * 30;
			// Seconds become steps at 30 per second. For example, move_time 10 and wait_time 4
			// give 300 + GetRandom(0, 120) as the first limit.
			mRaidAtkCoolCount = (int)moveTime; mRaidAtkRandCount = (int)waitTime;
			mRaidAtkLimitCount = mRaidAtkCoolCount + mBattleManager.GetRandom(0, mRaidAtkRandCount);
			// 怒り時の大技発動確立
			mRaidAngerProbability = dataContainer.QuestBossList[0].anger_probability;
		}
		// ターゲット発見フラグ
		mRaidAtkFlag = false;
		// 待機状態フラグ
		mRaidUseSkillFlag = false;
		// リストがnullじゃない場合
		if(raidList != null && raidList.ListData != null && raidList.ListData.Length > 0)
		{
			// リスト格納
			mRaidUseNum = raidList.ListData.Length;
			// 使用スキル
			mRaidSkillID = new int[mRaidUseNum];
			// Arrays are sized to the full list length; mRaidUseNum may later drop by one for a
			// pre-emptive skill.
			mRaidAtkType = new int[mRaidUseNum];
			mRaidAtkRate = new float[mRaidUseNum];
			mRaidAtkRangeWid = new float[mRaidUseNum];
			mRaidAtkRangeHei = new float[mRaidUseNum];
			mRaidOffsetY = new float[mRaidUseNum];
			mRaidSkillObj = new GameObject[mRaidUseNum];
			for(int i = 0; i < raidList.ListData.Length; i++)
			{
				// スキルや範囲などを格納
				mRaidSkillID[i] = raidList.ListData[i].mSkillID;
				// Codes 16 to 20 mark a pre-emptive skill and codes 4, 5, 6, 8 to 15 mark lock-on
				// skills; any other code uses the area hit tests in BattleAttackRaid.
				mRaidAtkType[i] = raidList.ListData[i].mRangeType;
				mRaidAtkRate[i] = raidList.ListData[i].mAtkRate;
				mRaidAtkRangeWid[i] = raidList.ListData[i].mWidSize;
				mRaidAtkRangeHei[i] = raidList.ListData[i].mHeiSize;
				mRaidOffsetY[i] = raidList.ListData[i].mOffsetY;
				
				// 先制攻撃大技だった場合
				if(mRaidAtkType[i] == 16 || mRaidAtkType[i] == 17 || mRaidAtkType[i] == 18 || mRaidAtkType[i] == 19 || mRaidAtkType[i] == 20)
				{
					// 先制攻撃
					mFirstAttackSkill = true;
					// A pre-emptive skill becomes the first slot to fire, using the animation that
					// matches its index. It is removed from the count random selection draws from.
					mFirstAttackSkillId = i;
					// もし先制攻撃だったら先制攻撃してから大技を発動する
					if(mFirstAttackSkill)
					{
						mRaidUseNo = mFirstAttackSkillId;
						// The raid animation for slot i is eSTATE_TYPE01 plus i, so slot 2 plays
						// TYPE03.
						mRaidAnimState = (eANIMATION_STATE)((int)eANIMATION_STATE.eSTATE_TYPE01 +i);
						mRaidUseNum--;						// 残りの大技
					}
				}
				
				// ロックタイプを登録する
				if(mRaidAtkType[i] == 15 || mRaidAtkType[i] == 4 || mRaidAtkType[i] == 5 || mRaidAtkType[i] == 6 || mRaidAtkType[i] == 8 || mRaidAtkType[i] == 9 || mRaidAtkType[i] == 10 || mRaidAtkType[i] == 11 || mRaidAtkType[i] == 12 || mRaidAtkType[i] == 13 || mRaidAtkType[i] == 14)
				{
					// エフェクト管理部分から取得する
					GameObject tmp = mBattleManager.GetEffectManager().GetSkillParticle(raidList.ListData[i].mSkillID);
					// Lock-on particles carry a GameObjectList: entry 0 is the main effect and
					// entry 1 is the per-target lock effect.
					GameObjectList parts = tmp.GetComponent<GameObjectList>();
					// 出現攻撃エフェクト
					mRaidSkillObj[i] = Instantiate(parts.ListData[0], new Vector3(0, 0, 0), Quaternion.identity);
					mRaidSkillObj[i].transform.parent = mBattleManager.GetPanelMainTransform();
					mRaidSkillObj[i].transform.localScale = new Vector3(1, 1, 1);
					mRaidSkillObj[i].SetActive(false);
					
					// 最大数
					if(mRaidAtkType[i] == 15)					// ビットショットI
					{
						// Lock slot counts by code: 15 uses 3, codes 4 and 13 use 4, codes 5 and 8
						// to 12 use 5, code 6 uses 6, code 14 uses 1.
						mRaidLockNum = 3;
					}
					else if(mRaidAtkType[i] == 4 || mRaidAtkType[i] == 13)		// ビットショットII / ビットショットIII IV V
					{
						mRaidLockNum = 4;
					}
					else if(mRaidAtkType[i] == 5 || mRaidAtkType[i] == 8 || mRaidAtkType[i] == 9 || mRaidAtkType[i] == 10 || mRaidAtkType[i] == 11 || mRaidAtkType[i] == 12)	// ビットショットIV / 属性だけエフェクト出現
					{
						mRaidLockNum = 5;
					}
					else if(mRaidAtkType[i] == 6)			// ビットショットVI
					{
						mRaidLockNum = 6;
					}
					else if(mRaidAtkType[i] == 14)			// 得意距離エフェクト（エフェクト出すのは負担大きすぎるので数を抑えます）
					{
						mRaidLockNum = 1;
					}
					
					// ロックオンスキル初期化
					mRaidLockSkillObj = new GameObject[mRaidLockNum];
					// Lock arrays are reallocated for each lock-type entry, and each new lock
					// object starts hidden, unarmed and unlocked.
					mRaidLockSkillPos = new Vector2[mRaidLockNum];
					mRaidLockMoveSpeed = new float[mRaidLockNum];
					mRaidLockUnitID = new int[mRaidLockNum];
					mRaidUseFlag = new bool[mRaidLockNum];
					for(int j = 0; j < mRaidLockNum; j++)
					{
						mRaidLockSkillObj[j] = Instantiate(parts.ListData[1], new Vector3(0, 0, 0), Quaternion.identity);
						mRaidLockSkillObj[j].transform.parent = mBattleManager.GetPanelMainTransform();
						mRaidLockSkillObj[j].transform.localScale = new Vector3(1, 1, 1);
						mRaidLockSkillObj[j].SetActive(false);
						mRaidLockMoveSpeed[j] = 0.0f;
						mRaidLockUnitID[j] = -1;
						mRaidUseFlag[j] = false;
					}
					// 消すだけ
					tmp.SetActive(false);
					// The particle handed out by the effect manager only served as a template and
					// is destroyed once its parts are instanced.
					Destroy(tmp.gameObject);
				}
				else
				{
					// 出現攻撃エフェクト
					mRaidSkillObj[i] = mBattleManager.GetEffectManager().GetSkillParticle(raidList.ListData[i].mSkillID);
					// Non-lock slots use the effect manager's particle directly, reparented to the
					// main panel and hidden.
					mRaidSkillObj[i].transform.parent = mBattleManager.GetPanelMainTransform();
					mRaidSkillObj[i].transform.localScale = new Vector3(1, 1, 1);
					mRaidSkillObj[i].SetActive(false);
				}
			}
			// オブジェクトを設置したので設定しておく
			mRaidUseSkillFlag = true;
		}
	}
	
	//==============================
	// @brief 大技用のアップデート
	//------------------------------
	private void RaidAtkUpdate()
	{
		// ボスが侵入した時からのアップデートだけ
		if(mRaidFlag && mIncomingFlag)
		{
			// Counting starts only after the boss has entered the screen. Raid animations also get
			// their sound every step through CheckSkillAnimSe.
			CheckSkillAnimSe();
			// 待機状態の時はターゲットを探し続ける
			if(mRaidUseSkillFlag && mUnitAnim.GetAnimState() != mRaidAnimState)
			{
				// The wait count only advances while the raid animation is not playing, so it
				// measures idle time between attacks.
				mRaidAtkWaitCount++;
				if(mRaidAtkWaitCount > mRaidAtkLimitCount)
				{
					if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_ATTACK)
					{
						// The attack flag is raised only outside the normal attack animation.
						// Otherwise the count is clamped at the limit and checked again next step.
						mRaidAtkFlag = true;
						mUnitAnim.OffEventA();
					}
					mRaidAtkWaitCount = mRaidAtkLimitCount;
				}
			}
		}
	}
	
	//==============================
	// @brief ターゲット取得 大技
	//------------------------------
	private bool BattleRaidTarget()
	{
		// 大技アニメーションが終わったら戻す
		if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() == mRaidAnimState)
		{
			// ターゲットの初期化
			mTargetUnitID = -1;
			// When the raid animation ends, targets and the hit radius are restored, the wait
			// restarts, a new limit is drawn and the next slot is chosen. Returning false sends
			// the boss back to waiting.
			mTargetGeneralID = -1;
			mTargetBossID = -1;
			mLockTarget = false;
			// オブジェクトヒット範囲を離れたら戻す
			mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
			mRaidAtkFlag = false;
			mRaidAtkWaitCount = 0;
			mPlayerLockFlag = false;
			mTargetUnitID = -1;
			// The next raid interval is the cool count plus a new random delay.
			mRaidAtkLimitCount = mRaidAtkCoolCount + mBattleManager.GetRandom(0, mRaidAtkRandCount);
			// 複数回 and 怒り状態ではない場合　and　敵全体選択の場合
			if(mRaidUseNum > 1 && mRaidAtkType[0] != 8)
			{
				// 怒りモードではない場合
				if(mRaidAngerProbability == 0)
				{
					// ランダムに発動スキルを決める
					mRaidUseNo = mBattleManager.GetRandom(0, mRaidUseNum);
				}
				else
				{
					// 怒り体力以上の場合は第１スキルのみ発動
					if(mArmyParamData.paramHp > mRaidAngerHp)
					{
						// Above the anger HP only slot 0 fires; at or below it, slot 1 fires with
						// the anger probability as a percent chance.
						mRaidUseNo = 0;
					}
					else
					{
						// With a probability of 30, slot 1 fires when the roll is under 30.
						int rate = mBattleManager.GetRandom(0, 100);
						// 怒り状態での超過確率でのみ発動
						if(mRaidAngerProbability > rate)
						{
							mRaidUseNo = 1;
						}
						// 確率以下の場合
						else
						{
							mRaidUseNo = 0;
						}
					}
				}
				
				// 大技の確認
				if(mRaidUseNo == 0){ mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01; }
				else if(mRaidUseNo == 1){ mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE02; }
				else if(mRaidUseNo == 2){ mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE03; }
			}
			// その場になるとランダムで発動するスキルを変える
			else if(mRaidUseNum > 1 && mRaidAtkType[0] == 8)
			{
				// 待機に戻す
				mRaidUseNo = mBattleManager.GetRandom(0, mRaidUseNum);
				// 不変である待機状態の情報
				mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
			}
			// 先制大技
			else if(mFirstAttackSkill)
			{
				// After the pre-emptive skill, slot 0 takes over and the remaining count shrinks
				// by one more.
				mRaidUseNo = 0;
				mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
				mFirstAttackSkill = false;
				mRaidUseNum--;
			}
			// 待機状態
			return false;
		}
	
		// 大技開始時の初期化
		if(mUnitAnim.GetAnimState() != mRaidAnimState)
		{
			// 大技１「ID８」属性による使用スキルが代わる
			if(mRaidUseNum > 1 && mRaidAtkType[0] == 8)
			{
				// プレイヤーを見つけてない場合自分の属性ID
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// For a multi-slot boss whose slot 0 has code 8, a random hittable player is
					// picked. That player's element index becomes the slot; a dead pick, or no
					// players, falls back to the boss's own element.
					int randNum = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					int playerID = mBattleManager.GetPlayerHitEnableID(randNum);
					// システム的には１から始まる
					if(!mBattleManager.GetPlayerUnit(playerID).IsDeath())
					{
						// The element value is used directly as the slot index, so the raid list
						// order must follow element order.
						mRaidUseNo = (int)mBattleManager.GetPlayerUnit(playerID).GetElementType();
					}
					// 思ったよりプレイヤがいらして予想外に死んだ場合は自分の属性で攻撃
					else
					{
						mRaidUseNo = (int)mArmyParamData.paramElementType;
					}

				}
				else
				{
					// 思ったよりプレイヤがいらして予想外に死んだ場合は自分の属性で攻撃
					mRaidUseNo = (int)mArmyParamData.paramElementType;
				}
			}
			
			// 大技使用開始を宣言する
			PlayAnim(mRaidAnimState, mPosVec);
			// The event flag is cleared at start, so only the event raised during this animation
			// triggers the hit.
			mUnitAnim.OffEventA();
			// 発動するスキルの向きを調整する
			if(mAnimRightFlag)
			{
				// Flipping x scale mirrors the main effect to match the boss's facing.
				mRaidSkillObj[mRaidUseNo].transform.localScale = new Vector3(1,1,1);
			}
			else
			{
				mRaidSkillObj[mRaidUseNo].transform.localScale = new Vector3(-1,1,1);
			}
			// 敵の現在位置を直接与える
			mRaidSkillObj[mRaidUseNo].transform.localPosition = GetTransPosition();
			mRaidSkillObj[mRaidUseNo].SetActive(true);
			
			// ロックオンスキルを発動させる
			for(int i = 0; i < mRaidLockNum; i++)
			{
				// All lock slots are disarmed first; the code branches below arm only the slots
				// they aim.
				mRaidUseFlag[i] = false;
			}
			// 大技種類に伴って座標を与える
			if(mRaidAtkType[mRaidUseNo] == 15)
			{
				// プレイヤーを見つけてない場合
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// プレイヤーが使用エフェクトの合計値以下だった場合は、乱数無しで全てを攻撃
					if(mBattleManager.GetPlayerHitEnableCount() > mRaidLockNum)
					{
						// Code 15 with more players than lock slots leaves out the farthest living
						// player and the farthest of the rest. For example, 5 players and 3 slots
						// give 2 passes, and the other 3 are marked.
						Vector2 pos = GetNowPosition();
						int closestID = -1;
						int closestIDN = -1;
						// プレイヤーが属性を一つでも授かっていれば検索開始
						for(int num = mBattleManager.GetPlayerHitEnableCount() - mRaidLockNum, n = 0; n < num; n++)
						{
							float closest = float.MinValue;
							for(int j = 0; j < mBattleManager.GetPlayerHitEnableCount(); j++)
							{
								int id = mBattleManager.GetPlayerHitEnableID(j);
								// 特定距離内にいない場合は次の処理に描く
								if(n == 0)
								{
									// 遠距離にいるキャラを探す
									if(!mBattleManager.GetPlayerUnit(id).IsDeath())
									{
										Vector2 tpos = mBattleManager.GetPlayerUnit(id).GetNowPosition();
										float tmp = CollisionUtil.FastDistance(pos, tpos);
										if(closest < tmp)
										{
											closest = tmp;
											closestID = id;
										}
									}
								}
								// 特定距離をクリアした場合
								else if(id != closestID && !mBattleManager.GetPlayerUnit(id).IsDeath())
								{
									// 遠距離にいるキャラを探す
									Vector2 tpos = mBattleManager.GetPlayerUnit(id).GetNowPosition();
									float tmp = CollisionUtil.FastDistance(pos, tpos);
									if(closest < tmp)
									{
										closest = tmp;
										closestIDN = id;
									}
								}
							}
						}

						// ターゲットに向けて大技発射
						int lockNo = 0;
						// Lock slots are filled in player order from slot 0, skipping the excluded
						// players, until every slot is used.
						for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
						{
							int id = mBattleManager.GetPlayerHitEnableID(i);
							if(!mBattleManager.GetPlayerUnit(id).IsDeath() && closestID != id && closestIDN != id && lockNo < mRaidLockNum)
							{
								Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
								mRaidLockSkillObj[lockNo].transform.localPosition = targetPos;
								mRaidLockSkillObj[lockNo].SetActive(true);
								mRaidLockSkillPos[lockNo].x = targetPos.x;
								mRaidLockSkillPos[lockNo].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[lockNo] = true;
								lockNo++;
							}
						}
					}
					else
					{
						// ターゲットに向けて大技発射
						for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
						{
							// When there are no more players than slots, each living player is
							// marked at the slot matching its list index.
							int id = mBattleManager.GetPlayerHitEnableID(i);
							if(!mBattleManager.GetPlayerUnit(id).IsDeath())
							{
								Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
								mRaidLockSkillObj[i].transform.localPosition = targetPos;
								mRaidLockSkillObj[i].SetActive(true);
								mRaidLockSkillPos[i].x = targetPos.x;
								mRaidLockSkillPos[i].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[i] = true;
							}
						}
					}
				}
				else
				{
					// プレイヤーが一人も残っていない場合は本陣を攻撃
					Vector3 targetPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					// With no hittable players, slot 0 marks general 0 instead.
					mRaidLockSkillObj[0].transform.localPosition = targetPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = targetPos.x;
					mRaidLockSkillPos[0].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			}
			else if(mRaidAtkType[mRaidUseNo] == 4)
			{
				// プレイヤーを見つけてない場合
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// プレイヤーが使用エフェクトの合計値以下だった場合は、乱数無しで全てを攻撃
					if(mBattleManager.GetPlayerHitEnableCount() == 5)
					{
						// Code 4 leaves out the farthest living player only when exactly 5 players
						// are hittable; the other 4 fill the 4 slots.
						Vector2 pos = GetNowPosition();
						float closest = float.MinValue;
						int closestID = -1;
						for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
						{
							int id = mBattleManager.GetPlayerHitEnableID(i);
							// 遠距離にいるキャラを探す
							if(!mBattleManager.GetPlayerUnit(id).IsDeath())
							{
								Vector2 tpos = mBattleManager.GetPlayerUnit(id).GetNowPosition();
								float tmp = CollisionUtil.FastDistance(pos, tpos);
								if(closest < tmp)
								{
									closest = tmp;
									closestID = id;
								}
							}
						}
						// ターゲットに向けて大技発射
						int lockNo = 0;
						for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
						{
							int id = mBattleManager.GetPlayerHitEnableID(i);
							if(!mBattleManager.GetPlayerUnit(id).IsDeath() && closestID != id && lockNo < mRaidLockNum)
							{
								Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
								mRaidLockSkillObj[lockNo].transform.localPosition = targetPos;
								mRaidLockSkillObj[lockNo].SetActive(true);
								mRaidLockSkillPos[lockNo].x = targetPos.x;
								mRaidLockSkillPos[lockNo].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[lockNo] = true;
								lockNo++;
							}
						}
					}
					else
					{
						// ターゲットに向けて大技発射
						for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
						{
							int id = mBattleManager.GetPlayerHitEnableID(i);
							if(!mBattleManager.GetPlayerUnit(id).IsDeath())
							{
								// For any other player count, each living player is marked at its
								// own list index.
								Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
								mRaidLockSkillObj[i].transform.localPosition = targetPos;
								mRaidLockSkillObj[i].SetActive(true);
								mRaidLockSkillPos[i].x = targetPos.x;
								mRaidLockSkillPos[i].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[i] = true;
							}
						}
					}
				}
				else
				{
					// プレイヤーが一人も残っていない場合は本陣を攻撃
					Vector3 targetPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = targetPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = targetPos.x;
					mRaidLockSkillPos[0].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			}
			else if(mRaidAtkType[mRaidUseNo] == 5)
			{
				// プレイヤーを見つけてない場合
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// ターゲットに向けて大技発射
					for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
					{
						// Code 5 marks every living hittable player at its own list index, up to
						// its 5 slots; with none, it marks the general.
						int id = mBattleManager.GetPlayerHitEnableID(i);
						if(!mBattleManager.GetPlayerUnit(id).IsDeath())
						{
							Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
							mRaidLockSkillObj[i].transform.localPosition = targetPos;
							mRaidLockSkillObj[i].SetActive(true);
							mRaidLockSkillPos[i].x = targetPos.x;
							mRaidLockSkillPos[i].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
							mRaidUseFlag[i] = true;
						}
					}
				}
				else
				{
					// プレイヤーが一人も残っていない場合は本陣を攻撃
					Vector3 targetPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = targetPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = targetPos.x;
					mRaidLockSkillPos[0].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			}
			else if(mRaidAtkType[mRaidUseNo] == 6)
			{
				// 攻撃選択者も属性で決める場合は、プレイや本陣の位置を決める
				for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
				{
					// Code 6 marks each living player at its list index. Slot 5 always marks
					// general 0, so up to five players plus the general are hit.
					int id = mBattleManager.GetPlayerHitEnableID(i);
					if(!mBattleManager.GetPlayerUnit(id).IsDeath())
					{
						Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
						mRaidLockSkillObj[i].transform.localPosition = targetPos;
						mRaidLockSkillObj[i].SetActive(true);
						mRaidLockSkillPos[i].x = targetPos.x;
						mRaidLockSkillPos[i].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
						mRaidUseFlag[i] = true;
					}
	
				}
				// 本陣確認
				Vector3 genePos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
				// Slot 5 is set for the general whether or not players are present.
				mRaidLockSkillObj[5].transform.localPosition = genePos;
				mRaidLockSkillObj[5].SetActive(true);
				mRaidLockSkillPos[5].x = genePos.x;
				mRaidLockSkillPos[5].y = genePos.y + mRaidOffsetY[mRaidUseNo];
				mRaidUseFlag[5] = true;
			}
			else if(mRaidAtkType[mRaidUseNo] == 8 || mRaidAtkType[mRaidUseNo] == 9 || mRaidAtkType[mRaidUseNo] == 10 || mRaidAtkType[mRaidUseNo] == 11 || mRaidAtkType[mRaidUseNo] == 12)
			{
				// 自身、属性の攻撃時の対象を探す
				eELEMENT_TYPE attackTypeNo = (eELEMENT_TYPE)(mRaidAtkType[mRaidUseNo] - 8);
				bool findFlag = false;
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// 攻撃選択者も属性で決める場合は、プレイや本陣の位置を決める
					for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
					{
						int id = mBattleManager.GetPlayerHitEnableID(i);
						// 生存していて指定属性のユニットが攻撃対象になる
						if(!mBattleManager.GetPlayerUnit(id).IsDeath() && mBattleManager.GetPlayerUnit(id).GetElementType() == attackTypeNo)
						{
							Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();
							// Matching players are marked at their list index. The general is used
							// only if no player matches.
							mRaidLockSkillObj[i].transform.localPosition = targetPos;
							mRaidLockSkillObj[i].SetActive(true);
							mRaidLockSkillPos[i].x = targetPos.x;
							mRaidLockSkillPos[i].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
							mRaidUseFlag[i] = true;
							findFlag = true;
						}
					}
				}
				// 見つからなかったら本陣を攻撃
				if(!findFlag)
				{
					Vector3 genePos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = genePos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = genePos.x;
					mRaidLockSkillPos[0].y = genePos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			}
			else if(mRaidAtkType[mRaidUseNo] == 13)
			{
				// 出現位置の設定
				Vector3 spawnPos = -tPanelMain.transform.localPosition;
				// Code 13 starts four effects at the corners of a 600 by 300 box around the screen
				// centre, each aimed at the same target.
				Vector3[] tmpPos = new Vector3[mRaidLockNum];
				tmpPos[0] = new Vector3(spawnPos.x - INCOMING_ICON_LIMIT, spawnPos.y + 150.0f, spawnPos.z);
				tmpPos[1] = new Vector3(spawnPos.x + INCOMING_ICON_LIMIT, spawnPos.y + 150.0f, spawnPos.z);
				tmpPos[2] = new Vector3(spawnPos.x - INCOMING_ICON_LIMIT, spawnPos.y - 150.0f, spawnPos.z);
				tmpPos[3] = new Vector3(spawnPos.x + INCOMING_ICON_LIMIT, spawnPos.y - 150.0f, spawnPos.z);
				// Depth comes from y relative to the map's lower limit, so effects lower on screen
				// draw in front.
				tmpPos[0].z = -mMapLimitRD.y + tmpPos[0].y + INCOMING_ICON_LIMIT;
				tmpPos[1].z = -mMapLimitRD.y + tmpPos[1].y + INCOMING_ICON_LIMIT;
				tmpPos[2].z = -mMapLimitRD.y + tmpPos[2].y + INCOMING_ICON_LIMIT;
				tmpPos[3].z = -mMapLimitRD.y + tmpPos[3].y + INCOMING_ICON_LIMIT;
				
				// The height field sets the flight time in steps. For example, a distance of 600
				// with height 2 gives 60 steps, so 10 per step.
				float heiRange = mRaidAtkRangeHei[mRaidUseNo] * 30;
				
				// プレイヤーがいる場合
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// ターゲットの設定
					int randNum = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					// One random hittable player is the shared target; with no players, general 0
					// is used.
					int id = mBattleManager.GetPlayerHitEnableID(randNum);
					Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();

					// ターゲットに向けて大技発射
					for(int i = 0; i < mRaidLockNum; i++)
					{
						mRaidLockSkillObj[i].transform.localPosition = tmpPos[i];
						mRaidLockSkillObj[i].SetActive(true);
						mRaidLockSkillPos[i].x = targetPos.x;
						mRaidLockSkillPos[i].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
						float dis = Vector2.Distance(new Vector2(tmpPos[i].x, tmpPos[i].y), new Vector2(mRaidLockSkillPos[i].x, mRaidLockSkillPos[i].y - mRaidOffsetY[mRaidUseNo]));
						mRaidLockMoveSpeed[i] = dis / heiRange;
						mRaidUseFlag[i] = true;
					}
				}
				else
				{
					// ターゲットに向けて大技発射
					Vector3 genePos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					for(int i = 0; i < mRaidLockNum; i++)
					{
						mRaidLockSkillObj[i].transform.localPosition = tmpPos[i];
						mRaidLockSkillObj[i].SetActive(true);
						mRaidLockSkillPos[i].x = genePos.x;
						mRaidLockSkillPos[i].y = genePos.y + mRaidOffsetY[mRaidUseNo];	// 本陣だけ特別扱い
						float dis = Vector2.Distance(new Vector2(tmpPos[i].x, tmpPos[i].y), new Vector2(mRaidLockSkillPos[i].x, mRaidLockSkillPos[i].y - mRaidOffsetY[mRaidUseNo]));
						mRaidLockMoveSpeed[i] = dis / heiRange;
						mRaidUseFlag[i] = true;
					}
				}
			}
			else if(mRaidAtkType[mRaidUseNo] == 14)
			{
				// 出現位置の設定
				Vector3 spawnPos = -tPanelMain.transform.localPosition;
				// プレイヤーがいる場合
				if(mBattleManager.GetPlayerHitEnableCount() > 0)
				{
					// ターゲットの設定
					int randNum = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					int id = mBattleManager.GetPlayerHitEnableID(randNum);
					Vector3 targetPos = mBattleManager.GetPlayerUnit(id).GetTransPosition();				

					// Code 14 starts its single effect 600 right of the screen centre, level with
					// the target, then slides left.
					spawnPos.x += 600.0f;
					spawnPos.y = targetPos.y;
					spawnPos.z = targetPos.z;
					mRaidLockSkillObj[0].transform.localPosition = spawnPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = spawnPos.x;
					mRaidLockSkillPos[0].y = spawnPos.y + mRaidOffsetY[mRaidUseNo];
					// The height field is used as the slide speed per step, and the effect starts
					// unlocked.
					mRaidLockMoveSpeed[0] = mRaidAtkRangeHei[mRaidUseNo];
					mRaidLockUnitID[0] = -1;
					mRaidUseFlag[0] = true;
				}
				else
				{
					// ターゲットに向けて大技発射
					Vector3 genePos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					spawnPos.x += 600.0f;
					spawnPos.y = genePos.y;
					spawnPos.z = genePos.z;
					mRaidLockSkillObj[0].transform.localPosition = spawnPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = spawnPos.x;
					mRaidLockSkillPos[0].y = spawnPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidLockMoveSpeed[0] = mRaidAtkRangeHei[mRaidUseNo];
					mRaidLockUnitID[0] = -1;
					mRaidUseFlag[0] = true;
				}
			}
		}
		// 大技発射時
		else if(mUnitAnim.GetEventA())
		{
			// イベント通知
			mUnitAnim.OffEventA();
			// ドーナツ攻撃や多段ロックオン攻撃はここ
			if(mRaidAtkType[mRaidUseNo] == 15 || mRaidAtkType[mRaidUseNo] == 4 || mRaidAtkType[mRaidUseNo] == 5 || mRaidAtkType[mRaidUseNo] == 6 ||
				mRaidAtkType[mRaidUseNo] == 8 || mRaidAtkType[mRaidUseNo] == 9 || mRaidAtkType[mRaidUseNo] == 10 || mRaidAtkType[mRaidUseNo] == 11 || mRaidAtkType[mRaidUseNo] == 12 ||
				mRaidAtkType[mRaidUseNo] == 13 || mRaidAtkType[mRaidUseNo] == 14)
			{
				// On the animation event, lock-on codes resolve hits at their marked points.
				BattleLockAttackRaid();
			}
			
			// 先制攻撃
			if(mRaidAtkType[mRaidUseNo] == 16 || mRaidAtkType[mRaidUseNo] == 17 || mRaidAtkType[mRaidUseNo] == 18 || mRaidAtkType[mRaidUseNo] == 19 || mRaidAtkType[mRaidUseNo] == 20)
			{
				// 攻撃力低下
				ExSkill skillParam = new ExSkill();
				// Pre-emptive codes grant Ex skill 19 to the boss, with the attack rate as a
				// percent and the code minus 16 as the third argument, instead of dealing hit
				// damage.
				skillParam.mSkill = 19;
				skillParam.mArg1 = 99999;
				// A rate of 0.3 becomes argument 30; code 18 gives argument 2.
				skillParam.mArg2 = (int)(mRaidAtkRate[mRaidUseNo] * 100.0f);
				skillParam.mArg3 = mRaidAtkType[mRaidUseNo] - 16;
				// 敵へスキル付与
				GrantExSkill(skillParam);
			}
			else
			{
				// Every other code also runs the area hit test around the boss, including the
				// lock-on codes handled above.
				BattleAttackRaid();
			}
		}
		// ターゲット移動中
		else
		{
			// ターゲットが移動しているとき
			BattleLockMoveRaid();
		}
		
		// 継続
		return true;
	}
	
	//==============================
	// @brief ロックオン系の攻撃の移動先をターゲットに合わせて移動する
	//------------------------------
	private void BattleLockMoveRaid()
	{
		// ドーナツ攻撃はここ
		if(mRaidAtkType[mRaidUseNo] == 13)
		{
			// ロックオンを外していない時
			for(int i = 0; i < mRaidLockNum; i++)
			{
				// Code 13 effects fly straight toward their target point at their fixed speed and
				// snap onto it once the remaining distance is less than one step.
				if(mRaidLockMoveSpeed[i] > 0.01f && mRaidLockSkillObj[i].activeSelf)
				{
					Vector2 tmpPos = new Vector2(mRaidLockSkillObj[i].transform.localPosition.x, mRaidLockSkillObj[i].transform.localPosition.y);
					Vector2 targetPos = new Vector2(mRaidLockSkillPos[i].x, mRaidLockSkillPos[i].y - mRaidOffsetY[mRaidUseNo]);
					float dis = Vector2.Distance(tmpPos, targetPos);
					// mRaidLockSkillPos carries the y offset, so it is taken off here to move the
					// effect's base point.
					if(dis > mRaidLockMoveSpeed[i])
					{
						Vector2 MoveVec = new Vector2(targetPos.x - tmpPos.x, targetPos.y - tmpPos.y);
						MoveVec.Normalize();
						MoveVec = MoveVec * mRaidLockMoveSpeed[i];
						tmpPos = tmpPos + MoveVec;
						// Depth is recomputed from y on each move so the effect stays correctly
						// ordered.
						mRaidLockSkillObj[i].transform.localPosition = new Vector3(tmpPos.x, tmpPos.y, -mMapLimitRD.y + tmpPos.y + INCOMING_ICON_LIMIT);
					}
					else
					{
						mRaidLockSkillObj[i].transform.localPosition = new Vector3(targetPos.x, targetPos.y, -mMapLimitRD.y + targetPos.y + INCOMING_ICON_LIMIT);
					}
				}
			}
		}
		// 得意距離攻撃
		else if(mRaidAtkType[mRaidUseNo] == 14)
		{
			// Code 14 slides left until a hittable player, or failing that the general, comes
			// within 32 of its point. It then follows that target until the target dies.
			if(mRaidLockMoveSpeed[0] > 0.01f && mRaidLockSkillObj[0].activeSelf && mRaidUseFlag[0])
			{
				// ユニットをロックしてない場合：あらかじめ決まった場所に撃ちます
				if(mRaidLockUnitID[0] == -1)
				{
					Vector3 tmpPos = mRaidLockSkillObj[0].transform.localPosition;
					// The impact point moves with the effect, so the hit test in
					// BattleLockAttackRaid uses the current position.
					tmpPos.x -= mRaidLockMoveSpeed[0];
					mRaidLockSkillObj[0].transform.localPosition = tmpPos;
					mRaidLockSkillPos[0].x = tmpPos.x;
					mRaidLockSkillPos[0].y = tmpPos.y + mRaidOffsetY[mRaidUseNo];
					// The catch radius reuses INCOMING_UNIT_OFFSET_X, 32.
					float sizeRange = INCOMING_UNIT_OFFSET_X;
					float cDis = 0.0f;
					if(mBattleManager.GetPlayerHitEnableCount() > 0)
					{
						float tmpVal = float.MaxValue;
						for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
						{
							int id = mBattleManager.GetPlayerHitEnableID(i);
							Vector2 tarPos = mBattleManager.GetPlayerUnit(id).GetNowPosition();
							tarPos.y += mBattleManager.GetPlayerUnit(id).GetArmyParam().paramSummonEffOffsetY;
							// ロックオンユニットを新しく見つけた場合は追跡
							if(CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[0], sizeRange, tarPos, 1.0f, out cDis))
							{
								// Of the overlapping players, the one with the smallest reported
								// distance is locked.
								if(tmpVal > cDis)
								{
									tmpVal = cDis;
									mRaidLockUnitID[0] = id;
								}
							}
						}
					}
					else
					{
						for(int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
						{
							int id = mBattleManager.GetGeneralHitEnableID(i);
							Vector2 tarPos = mBattleManager.GetGeneralUnit(id).GetNowPosition();
							tarPos.y += GENERAL_OFFSET_Y;
							// ロックオンユニットを新しく見つけた場合は追跡
							if(CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[0], sizeRange, tarPos, 1.0f, out cDis))
							{
								// 第１ターゲットは本陣
								mRaidLockUnitID[0] = -10;
								// Any general in reach locks -10, and the effect then follows
								// general 0.
								break;
							}
						}
					}
				}
				// 第１ターゲットは本陣
				else if(mRaidLockUnitID[0] == -10)
				{
					// Following the general keeps the effect on general 0 every step.
					Vector3 targetPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = targetPos;
					mRaidLockSkillPos[0].x = targetPos.x;
					mRaidLockSkillPos[0].y = targetPos.y + mRaidOffsetY[mRaidUseNo];
				}
				// 生存ユニットであればターゲット
				// ユニットがまだ残っている場合かつ、死んでいたらロックを外して狙ってない状態にもどす
				else if(!mBattleManager.GetPlayerUnit(mRaidLockUnitID[0]).IsDeath())
				{
					// A living locked player is followed; its death resets the lock to -1 so the
					// effect resumes sliding and searching.
					Vector3 tarPos = mBattleManager.GetPlayerUnit(mRaidLockUnitID[0]).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = tarPos;
					mRaidLockSkillPos[0].x = tarPos.x;
					mRaidLockSkillPos[0].y = tarPos.y + mRaidOffsetY[mRaidUseNo];
				}
				// 死んだ場合は別の敵を探す
				else
				{
					// Unlocking lets the next step pick another target from the effect's current
					// position.
					mRaidLockUnitID[0] = -1;
				}
			}
		}
	}
	
	//==============================
	// @brief 大技終了時の送信接続
	//------------------------------
	private void BattleAttackRaid()
	{
		// ターゲットの位置
		Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);		
		// Hit-tests every hittable player and general against the raid slot's area around the
		// boss, applying damage and, for players, knockback.
		float dist = 0.0f;
		// いろんな当たり判定のために規約値を作っておく
		float sizeRange = mRaidAtkRangeWid[mRaidUseNo] * 0.5f;
		// Half width and half height of the raid area, used for the circle radius, the rectangle,
		// and the ellipse axes.
		float sizeRangeHei = mRaidAtkRangeHei[mRaidUseNo] * 0.5f;
		float offsetRange = mRaidOffsetY[mRaidUseNo];
		// Rectangle corners are top-left and bottom-right around the boss, before any facing
		// shift.
		Vector2 squareStart = new Vector2(pos.x - sizeRange, pos.y + sizeRangeHei);
		Vector2 squareEnd = new Vector2(pos.x + sizeRange, pos.y - sizeRangeHei);
		Vector2 vecEller = new Vector2(sizeRange, sizeRangeHei);
		// The donut is an outer ellipse of half width sizeRange, minus an inner one built from the
		// half height, both flattened to 45 percent height.
		Vector2 vecEllerDonut = new Vector2(sizeRange, sizeRange * DONUT_HEI_RATE);	// 高さを４５％
		Vector2 vecEllerDonutHei = new Vector2(sizeRangeHei, sizeRangeHei * DONUT_HEI_RATE);	// 高さを４５％
		// The y offset is applied after the rectangle is built, so player rectangle tests use the
		// boss's own y while circle and ellipse tests use the offset centre.
		pos.y += offsetRange;
		
		// ターゲットに向けて大技発射
		for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int id = mBattleManager.GetPlayerHitEnableID(i);
			Vector2 targetPos = mBattleManager.GetPlayerUnit(id).GetNowPosition();
			targetPos.y += mBattleManager.GetPlayerUnit(id).GetArmyParam().paramSummonEffOffsetY;		// プレイヤー各々の補正値
			
			// ヒット判定
			bool hitFlag = false;
			// 楕円当たり判定
			if(mRaidAtkType[mRaidUseNo] == 0){ hitFlag = CollisionUtil.EllipsPointHit(targetPos, pos, vecEller, 0.0f); }
			// 矩形当たり判定
			else if(mRaidAtkType[mRaidUseNo] == 1)
			{
				// 矩形座標の更新（向きのチェック）
				Vector2 rectStart = squareStart;
				Vector2 rectEnd = squareEnd;
				// The rectangle is shifted half its width in the facing direction so it starts at
				// the boss. For width 200, x-100..x+100 becomes x..x+200 when facing right.
				if(mAnimRightFlag)
				{
					rectStart.x += sizeRange;
					rectEnd.x += sizeRange;
				}
				else
				{
					rectStart.x -= sizeRange;
					rectEnd.x -= sizeRange;
				}
				// Rectangle tests treat the target as a circle of radius 1.
				hitFlag = CollisionUtil.SquareSphereHit(rectStart, rectEnd, targetPos, 1.0f);
			}
			// ドーナツ
			else if(mRaidAtkType[mRaidUseNo] == 7)
			{
				// 楕円当たり判定
				hitFlag = CollisionUtil.EllipsPointHit(targetPos, pos, vecEllerDonut, 0.0f);
				// 楕円当たり判定（すこし小さめの楕円）
				if(hitFlag)
				{
					// A target inside the inner ellipse is excluded, leaving only the ring.
					if(CollisionUtil.EllipsPointHit(targetPos, pos, vecEllerDonutHei, 0.0f)){ hitFlag = false; }
				}
			}
			else
			{
				// Every other code, lock-on codes included, tests a circle of radius half the
				// width.
				hitFlag = CollisionUtil.FastCircleCircleIntersect(pos, sizeRange, targetPos, 1.0f, out dist);
			}

			// ダメージ処理：属性有利判定を調べては大技攻撃をする
			if(hitFlag)
			{
				// Affinity only affects the displayed number; the damage uses this unit's element
				// and army multipliers for the target.
				int aff = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType, mBattleManager.GetPlayerUnit(id).GetElementType());
				float elemVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit(id).GetElementType()];
				float armyVal = mParamArmyVal[(int)mBattleManager.GetPlayerUnit(id).GetArmyType()];
				
				// ダメージ計算
				float power = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elemVal * armyVal * PUSH_MIN_VAL;
				// プレイヤー大技の防御力は半分(全般)
				float def = mBattleManager.GetPlayerUnit(id).GetDefense() * 0.05f;
				// Attack 1000 with rate 2 and both multipliers 1 gives power 200. Defense 400
				// removes 20, leaving 180, and GetRandom(15, 31) is then added.
				int val = (int)(power - def);
				if(val <= 0){ val = 1; }
				// ダメージの±
				val += mBattleManager.GetRandom(mArmyParamData.paramAttack/64, mArmyParamData.paramAttack/32);
				// 追加スキル系のダメージ対応	特攻（特定属性and特定種族）/防御倍率（特定属性or特定種族or現在HP割合）
				int addVal = GetCalcAdditionalAtkVal(val);						// 追加スキルの特攻倍率
				int defVal = mBattleManager.GetPlayerUnit(id).GetCalcAdditionalDefVal(val);	// 追加スキルの防御倍率
				val += addVal;
				val += defVal;
				if(val <= 0){ val = 1; }
				// ダメージに対応したノックバック量
				float MaxHpRate = val / (float)mBattleManager.GetPlayerUnit(id).GetMaxHp();
				// Knockback scales with damage against max HP, reaching full strength at 30
				// percent: 150 damage on 1000 HP gives 0.5 of mRaidPushPower.
				MaxHpRate = MaxHpRate / PUSH_RATE;
				if(MaxHpRate > 1.0f){ MaxHpRate = 1.0f; }
				float push = mRaidPushPower * MaxHpRate;
				
				// ダメージを算出
				mBattleManager.GetPlayerUnit(id).SetAtkUnitID(-1);
				// The attacker ID is cleared first. The damage is then applied and its number
				// shown with the affinity.
				mBattleManager.GetPlayerUnit(id).SetDamage(this, val, true, false, false, false, true, false);
				mBattleManager.GetPlayerUnit(id).SetDamageVal(val, false, aff, false, false, true, false);
				// ノックバック
				if(push > PUSH_MIN_VAL){ mBattleManager.GetPlayerUnit(id).SetPush(pos, push, false); }
			}
		}
		
		// 本陣の当たり判定
		squareStart = new Vector2(pos.x - sizeRange, pos.y + sizeRangeHei);
		// The rectangle is rebuilt here before the general checks.
		squareEnd = new Vector2(pos.x + sizeRange, pos.y - sizeRangeHei);
		// Generals use a fixed y offset and no element, army or defense factors, but do get the
		// random spread and attack skill bonus.
		for(int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
		{
			int id = mBattleManager.GetGeneralHitEnableID(i);
			Vector2 targetPos = mBattleManager.GetGeneralUnit(id).GetNowPosition();
			// Same hit shapes as for players, measured from the general's offset centre.
			targetPos.y += GENERAL_OFFSET_Y;		// 本陣だけは補正値が変わる
			
			// ヒット判定
			bool hitFlag = false;
			// 楕円当たり判定
			if(mRaidAtkType[mRaidUseNo] == 0){ hitFlag = CollisionUtil.EllipsPointHit(targetPos, pos, vecEller, 0.0f); }
			// 矩形当たり判定
			else if(mRaidAtkType[mRaidUseNo] == 1)
			{
				// 矩形座標の更新（向きのチェック）
				Vector2 rectStart = squareStart;
				Vector2 rectEnd = squareEnd;
				if(mAnimRightFlag)
				{
					rectStart.x += sizeRange;
					rectEnd.x += sizeRange;
				}
				else
				{
					rectStart.x -= sizeRange;
					rectEnd.x -= sizeRange;
				}
				hitFlag = CollisionUtil.SquareSphereHit(rectStart, rectEnd, targetPos, 1.0f);
			}
			// ドーナツ
			else if(mRaidAtkType[mRaidUseNo] == 7)
			{
				// 楕円当たり判定
				hitFlag = CollisionUtil.EllipsPointHit(targetPos, pos, vecEllerDonut, 0.0f);
				// 楕円当たり判定（すこし小さめの楕円）
				if(hitFlag)
				{
					if(CollisionUtil.EllipsPointHit(targetPos, pos, vecEllerDonutHei, 0.0f)){ hitFlag = false; }
				}
			}
			else
			{
				hitFlag = CollisionUtil.FastCircleCircleIntersect(pos, sizeRange, targetPos, 1.0f, out dist);
			}

			// ダメージ処理：本陣には属性はないので補正値無し 防御力とダメージ補正が無い
			if(hitFlag)
			{
				// With both multipliers at 1 and no defense, attack 1000 and rate 2 give 200 plus
				// the random spread.
				float elemVal = 1.0f;
				float armyVal = 1.0f;
				
				// ダメージ計算
				float power = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elemVal * armyVal * PUSH_MIN_VAL;
				// プレイヤー大技の防御力は半分(全般)
				float def = 0.0f;
				int val = (int)(power - def);
				if(val <= 0){ val = 1; }
				// ダメージの±
				val += mBattleManager.GetRandom(mArmyParamData.paramAttack/64, mArmyParamData.paramAttack/32);
				// 追加スキル系のダメージ対応	特攻（特定属性and特定種族）/防御倍率（特定属性or特定種族or現在HP割合）
				int addVal = GetCalcAdditionalAtkVal(val);						// 追加スキルの特攻倍率
				val += addVal;
				if(val <= 0){ val = 1; }
				
				// ダメージを算出
				mBattleManager.GetGeneralUnit(id).SetDamage(this, val, true);
				// Generals take no knockback from raid attacks.
				mBattleManager.GetGeneralUnit(id).SetDamageVal(val, false, 0, true);
			}
		}
	}
	
	//==============================
	// @brief ロックオン式の大技ドーナツ専用
	//------------------------------
	private void BattleLockAttackRaid()
	{
		// いろんな当たり判定のために規約値を作っておく
		float sizeRange = mRaidAtkRangeWid[mRaidUseNo] * 0.5f;
		// Resolves lock-on raid hits at each armed lock point using a circle of half the slot
		// width. Damage follows the same formula as BattleAttackRaid.
		float dist = 0.0f;
		float offsetRange = mRaidOffsetY[mRaidUseNo];
		Vector2 myPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		// The boss position, lifted by the offset, is only used as the knockback origin.
		myPos.y += offsetRange;
		// プレイヤー
		for(int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			// Each player is damaged at most once per attack, by the first armed lock point that
			// overlaps it.
			int id = mBattleManager.GetPlayerHitEnableID(i);
			Vector2 targetPos = mBattleManager.GetPlayerUnit(id).GetNowPosition();
			targetPos.y += mBattleManager.GetPlayerUnit(id).GetArmyParam().paramSummonEffOffsetY;		// プレイヤー各々の補正値

			// 包囲中のロックオンスキル
			for(int j = 0; j < mRaidLockNum; j++)
			{
				// ためしに速度を止めてみよう
				mRaidLockMoveSpeed[j] = 0.0f;
				// ロックタイプを発動しているかどうかのチェック
				if(mRaidUseFlag[j])
				{
					// Every lock speed is zeroed before each test, so all moving lock effects stop
					// once hits are resolved.
					if(CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[j], sizeRange, targetPos, 1.0f, out dist))
					{
						// ダメージ処理：属性有利判定を調べては大技攻撃をする
						int aff = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType, mBattleManager.GetPlayerUnit(id).GetElementType());
						float elemVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit(id).GetElementType()];
						float armyVal = mParamArmyVal[(int)mBattleManager.GetPlayerUnit(id).GetArmyType()];
						
						// ダメージ計算
						float power = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elemVal * armyVal * PUSH_MIN_VAL;
						// プレイヤー大技の防御力は半分(全般)
						float def = 0.0f;
						// Players subtract 5 percent of their defense, as in BattleAttackRaid.
						def = mBattleManager.GetPlayerUnit(id).GetDefense() * 0.05f;
						int val = (int)(power - def);
						if(val <= 0){ val = 1; }
						// ダメージの±
						val += mBattleManager.GetRandom(mArmyParamData.paramAttack/64, mArmyParamData.paramAttack/32);
						// 追加スキル系のダメージ対応	特攻（特定属性and特定種族）/防御倍率（特定属性or特定種族or現在HP割合）
						int addVal = GetCalcAdditionalAtkVal(val);						// 追加スキルの特攻倍率
						int defVal = mBattleManager.GetPlayerUnit(id).GetCalcAdditionalDefVal(val);	// 追加スキルの防御倍率
						val += addVal;
						val += defVal;
						if(val <= 0){ val = 1; }
						// ダメージに対応したノックバック量
						float MaxHpRate = val / (float)mBattleManager.GetPlayerUnit(id).GetMaxHp();
						MaxHpRate = MaxHpRate / PUSH_RATE;
						if(MaxHpRate > 1.0f){ MaxHpRate = 1.0f; }
						float push = mRaidPushPower * MaxHpRate;
						
						// ダメージを算出
						mBattleManager.GetPlayerUnit(id).SetAtkUnitID(-1);
						mBattleManager.GetPlayerUnit(id).SetDamage(this, val, true, false, false, false, true, false);
						mBattleManager.GetPlayerUnit(id).SetDamageVal(val, false, aff, false, false, true, false);
						// ノックバック
						if(push > PUSH_MIN_VAL){ mBattleManager.GetPlayerUnit(id).SetPush(myPos, push, false); }
						
						// 続行する意味ないのでbreakしちゃう
						break;
					}
				}
			}
		}
		
		// 本陣
		for(int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
		{
			// Generals are damaged at most once each, with no defense, element or army factors.
			int id = mBattleManager.GetGeneralHitEnableID(i);
			Vector2 targetPos = mBattleManager.GetGeneralUnit(id).GetNowPosition();
			targetPos.y += GENERAL_OFFSET_Y;			// 本陣だけは補正値が変わる
			// 包囲中のロックオンスキル
			for(int j = 0; j < mRaidLockNum; j++)
			{
				// ためしに速度を止めてみよう
				mRaidLockMoveSpeed[j] = 0.0f;
				// ロックタイプを発動しているかどうかのチェック
				if(mRaidUseFlag[j])
				{
					// The hit is tested against the general's offset centre, the same as in the
					// area attack.
					if(CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[j], sizeRange, targetPos, 1.0f, out dist))
					{
						// ダメージ処理：本陣には属性ないので補正値無し
						float elemVal = 1.0f;
						float armyVal = 1.0f;
						// ダメージ計算
						float power = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elemVal * armyVal * PUSH_MIN_VAL;
						// プレイヤー大技の防御力は半分(全般)
						float def = 0.0f;
						int val = (int)(power - def);
						if(val <= 0){ val = 1; }
						// ダメージの±
						val += mBattleManager.GetRandom(mArmyParamData.paramAttack/64, mArmyParamData.paramAttack/32);
						// 追加スキル系のダメージ対応	特攻（特定属性and特定種族）/防御倍率（特定属性or特定種族or現在HP割合）
						int addVal = GetCalcAdditionalAtkVal(val);						// 追加スキルの特攻倍率
						val += addVal;
						if(val <= 0){ val = 1; }
						
						// ダメージを算出
						mBattleManager.GetGeneralUnit(id).SetDamage(this, val, true);
						mBattleManager.GetGeneralUnit(id).SetDamageVal(val, false, 0, true);
						
						// 続行する意味ないのでbreakしちゃう
						break;
					}
				}
			}
		}
	}
	
	//==============================
	// @brief 大技用パラメーターを再度セットする
	//------------------------------
	private void RaidParamSet()
	{
		// HPゲージが動いた後にActiveになってから数値データを送る
		if(mRaidFlag && mRaidParamSet == false && mUnitHpBar.gameObject.activeSelf)
		{
			// 大技HP初期化
			mRaidAngerHp = 0;
			// 大技パラメーターをセット
			if(dataContainer.QuestBossList.Length > 0)
			{
				// スキルノックバック値
				mRaidPushPower = dataContainer.QuestBossList[0].push_power;
				// 怒り体力ライン
				float hp = mArmyParamData.paramHp;
				// Anger HP is a percent of current HP at setup time. For example, 50000 HP with
				// anger_hp 30 gives 15000.
				hp *= dataContainer.QuestBossList[0].anger_hp * 0.01f;
				mRaidAngerHp = (int)hp;
			}
			// 与えたいダメージ
			mArmyParamData.paramHp -= dataContainer.RaidDamage;
			// 下限追加対策
			if(mArmyParamData.paramHp <= 0)
			{
				// Carried-over raid damage is subtracted once, but never takes the boss below 1
				// HP.
				mArmyParamData.paramHp = 1;
			}
			// HPの上書き設定
			mUnitHpBar.SetHp(mArmyParamData.paramHp);
			// 複数回 and 怒り状態ではない場合　and　敵全体選択の場合
			if(mRaidUseNum > 1 && mRaidAngerProbability > 0)
			{
				// 怒り時の大技発動確率
				if(mArmyParamData.paramHp > mRaidAngerHp)
				{
					// 怒り体力以上の場合は第１スキルのみ発動
					mRaidUseNo = 0;
					// Below anger HP the first pick may already be slot 1; otherwise it stays on
					// slot 0.
					mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
				}
				else
				{
					// 怒り発動の確率を出す
					int rate = mBattleManager.GetRandom(0, 100);
					// 怒り状態での超過確率でのみ発動
					if(mRaidAngerProbability > rate)
					{
						// Slot 1 is chosen when the roll is under the anger probability.
						mRaidUseNo = 1;
						mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE02;
					}
					// 確率以下の場合
					else
					{
						mRaidUseNo = 0;
						mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
					}
				}
			}
			// 完成したらTRUE
			mRaidParamSet = true;
		}
	}

	//==============================
	// @brief HP回復系の計算
	//------------------------------
	public void CalcHpHeal(int nHeal)
	{
		// Heal is added and then clamped to max HP. Only the amount actually restored is shown.
		mArmyParamData.paramHp += nHeal;
		int upAdjustVal = nHeal;
		if(mArmyParamData.paramHp > mParamMaxHp)
		{
			// At 900 of 1000 HP, a heal of 200 overshoots by 100, so 100 is shown and HP becomes
			// 1000.
			upAdjustVal -= mArmyParamData.paramHp - mParamMaxHp;
			mArmyParamData.paramHp = mParamMaxHp;
		}
		
		// 回復あり
		if(upAdjustVal != 0)
		{
			// Nothing is shown or recoloured when the unit was already at full HP.
			mUnitDamage.SetDamage(upAdjustVal, false, 2, true);
			mUnitHpBar.SetHp(mArmyParamData.paramHp);
			SetHealColor();
		}
	}
	
	//==============================
	// @brief ユニットタイプを返す
	//------------------------------
	public eENEMY_JOB_TYPE GetJobType(){ return mJobType; }
	
	//==============================
	// @brief 追加演出登録
	//------------------------------
	private void CheckSkillAnimSe()
	{
		
		// Adds 10000 to the animation sound number and plays the first matching entry of the skill
		// sound list. A negative number gives less than 10000 and plays nothing.
		int playAnimSeId = GetAnimSeNo();
		playAnimSeId += 10000;

		if(playAnimSeId >= 10000){
			int playAnimIndex = -1;
			for(int i=0;i<mBattleManager.mBattleRoot.mSkillSeList.Length;i++){
				if(mBattleManager.mBattleRoot.mSkillSeList[i] == playAnimSeId){
					// Setting the index to the length ends the loop at the first match.
					playAnimIndex = i;
					i = mBattleManager.mBattleRoot.mSkillSeList.Length;
				}
			}
			
			if(playAnimIndex >= 0){
				// The position in the list, not the number itself, selects the sound to play.
				mBattleManager.GetSkillAudioManager().PlaySe(playAnimIndex);
			}
		}
	}

	//==============================
	// @brief 特殊AIデータ保管
	//------------------------------
	public void SetSpecialEnemyParam()
	{
		// 特殊AIか確認
		mSpecialEnemyType = (eSPECIAL_ENEMY_TYPE)mArmyParamData.paramAdditionalAIType;
		// The additional skill type, maximum and rate are set up from the army parameters together
		// with the AI type.
		SetInitAdditionalParam((eADDITIONAL_SKILL_TYPE)mArmyParamData.paramAdditional, mArmyParamData.paramAdditionalMax, mArmyParamData.paramAdditionalRate);
		
		// ステージ戦闘の場合は、元素タイプを設定しておく
		if(mArenaMode)
		{
			// The arena aura takes the unit's element and starts hidden.
			mUnitEffect.SetEffectElement((int)mArmyParamData.paramElementType);
			mUnitEffect.SetActive(false);
		}
	}
	
	//==============================
	// @brief GVGボス用のラベルを作成する
	//------------------------------
	public void SetGvGEnemyUnitName(string name, string sub_name)
	{
		// 一度のみの処理を入れ込む
		if(mGvGEnemyUnit == false)
		{
			// ネームオブジェクト初期化
			GameObject nameObj = Instantiate(mBattleManager.GetNameObj(), new Vector3(0, 0, 0), Quaternion.identity);
			// The GvG label is created once; later calls leave the first name in place.
			mUnitName = nameObj.GetComponent<UnitUserName>();
			mUnitName.transform.parent = mBattleManager.GetUIPanelObj().transform;
			mUnitName.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			mUnitName.FirstInit(mBattleManager.GetMainCamera(), mBattleManager.GetUICamera(), tPanelMain);
			// The name is also kept in mUnitNameString.
			mUnitNameString = name;
			mUnitName.SetName(UnitUserName.eUNIT_USER_TYPE.eTYPE_ENEMY, name, sub_name);
			mUnitName.SetActive(false);
			
			// GVGボス専用が生成された場合は下部のプレイヤーに関する表示を出す
			mGvGEnemyUnit = true;
		}
	}
	
	//==============================
	// @brief 遠距離ユニットを目指す敵
	//------------------------------
	// プレイヤー側が検索される時点で敵が狙われることが確定している場合はこの関数を呼ぶ
	public eSPECIAL_ENEMY_TYPE GetEnemyAIType(){ return mSpecialEnemyType; }
	// プレイヤー側がロックオンされた時、射撃タイプ限定でロックオンさせる
	public void SetClosestLongTypePlayer(int nID, eSPECIAL_ENEMY_TYPE eSetAI)
	{
		// 特殊AIが違う敵は実害がない場合は次へ
		if(mSpecialEnemyType != eSetAI){ return; }
		
		// ターゲットIDがなくて、混乱中じゃない場合
		if(mTargetUnitID == -1 && this.mParamRevengeHp >= mArmyParamData.paramHp)
		{
			// 遠距離ユニットのみを狙うので弓兵でも魔法使いでもない場合はターゲットにしない
			if(mBattleManager.GetPlayerUnit(nID).GetArmyType() != eARMY_TYPE.eARCHER && mBattleManager.GetPlayerUnit(nID).GetArmyType() != eARMY_TYPE.eWIZARD){ return; }
			
			// 現在位置を取得
			Vector2		pos = GetNowPosition();
			// Same lock as SetClosestPlayer, but only for units with the given AI type and only
			// when the requested player is an archer or wizard.
			float range = mParamAttackRangeStart * mParamAttackRangeStart;
			float dis = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(nID).GetNowPosition(), pos);
			
			// The lock stops this unit's own searches from overriding the forced target.
			mPlayerLockFlag = true;
			// ターゲットの設定
			mLockTarget = true;
			mTargetUnitID = nID;
			mTargetGeneralID = -1;
			mImpedimentUnitID = -1;
			mImpedimentGeneralID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;

			if(dis < range)
			{
				// ターゲット判定
				ForceBattleCheck(false);
			}
			// マーチング移動状態に遷移
			else if(mRaidFlag == false && mArenaMode == false && mArmyParamData.paramHp > 0)
			{
				// オブジェクトヒット範囲を離れたら戻す
				mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
				// 初期化
				PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
		}
	}
	
	//==============================
	// @brief 大技タイプを取得する
	//------------------------------
	public int GetRaidAtkType(int nIndex){ return mRaidAtkType[nIndex]; }
	// 最大大技の横幅を返す
	public float GetRaidAtkRangeW(int nIndex){ return mRaidAtkRangeWid[nIndex]; }
	// 最大大技の高さを返す
	public float GetRaidAtkRangeH(int nIndex){ return mRaidAtkRangeHei[nIndex]; }
	// 最大大技のオフセット値を返す
	public float GetRaidOffsetY(int nIndex){ return mRaidOffsetY[nIndex]; }
	// 最大大技のエフェクトオブジェクトを返す
	public GameObject GetRaidSkillObj(int nIndex)
	{
		// Out-of-range indexes or missing arrays return null instead of throwing.
		if(mRaidSkillObj != null && mRaidSkillObj.Length > nIndex){ return mRaidSkillObj[nIndex]; }
		return null;
	}
	// 最大大技の攻撃時のオブジェクトを返す
	public GameObject GetRaidLockSkillObj(int nIndex)
	{
		if(mRaidLockSkillObj != null && mRaidLockSkillObj.Length > nIndex){ return mRaidLockSkillObj[nIndex]; }
		return null;
	}
	
	//==============================
	// @brief 引数渡し、条件当ててから戻り値を返す
	// ここで別種族にはダメージが発生しないので０を返す
	// バーサーカータイプは増加が発生するので何もしない
	//------------------------------
	public int GetCalcAITypeDefVal(int nVal, eARMY_TYPE eArmyType)
	{
		// Only the hard type changes damage: wizards double it, archers are unchanged, and all
		// others lose 75 percent. For example, 100 gives -75 for others.
		int returnVal = 0;
		float power = 0.0f;
		
		switch(mSpecialEnemyType)
		{
		// バーサーカータイプは増加が発生するので何もしない
		case eSPECIAL_ENEMY_TYPE.eHARD_TYPE:
			// 弓兵は増加しない
			if(eArmyType == eARMY_TYPE.eWIZARD)
			{
				returnVal = nVal;
			}
			else if(eArmyType == eARMY_TYPE.eARCHER)
			{
				returnVal = 0;
			}
			else
			{
				power = nVal;
				power *= 0.75f;
				returnVal = -(int)power;
			}
			break;
		}
		
		return returnVal;
	}
	
	//==============================
	// @brief ステージバトル用に元素攻撃で使用するスキルをセットする
	//------------------------------
	public void SetSkillPoint(int nID)
	{
		// １度きりの初期化
		mSkillPoint = 0;
		// Resets the gauge; outside arena mode the maximum stays 0.
		mSkillPointMax = 0;
		mSkillParamID = 0;
		mSkillUseWait = 0;
		
		// ステージバトルの初期化
		if(mArenaMode)
		{
			// スキル情報の保管
			mSkillParamID = nID;
			
			// まず0の場合は１００のコンストパラメーターを使用する
			mSkillPointMax = mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramCost;
			if(mSkillPointMax <= 0)
			{
				// A cost of 0 or less becomes a full 100-point gauge at the start, with a random
				// delay before first use.
				mSkillPointMax = 100;
				// 交戦中フラグが短時間で入る場合もあるので先にスキルが使える状態にしておく
				mSkillPoint = mSkillPointMax;
				// とりあえず一回目は各ユニット１５～６０カウント遅らせて使用することに
				mSkillUseWait = mBattleManager.GetRandom(mBattleManager.mBattleRoot.mArenaEnemySkillS, mBattleManager.mBattleRoot.mArenaEnemySkillE);
			}
		}
	}
	
	//==============================
	// @brief バトルスキルを使用できるか確認
	//------------------------------
	public bool IsBattleSkillLimit()
	{
		// Besides the check, this plays the gauge-full sound once per fill after the battle
		// starts. The unit counts as ready only while less than 30 steps of wait remain.
		if(mArmyParamData.paramHp > 0 && mSkillPoint >= mSkillPointMax)
		{
			// １回だけSEを再生
			if(mBattleManager.GetGameStartFlag() && !mMaxSeFlag)
			{
				mMaxSeFlag = true;
				// SE再生
				mBattleManager.GetAudioManager().PlaySe(27);
			}
			
			// The skill only fires when the wait reaches 0, but the name and range preview appear
			// during the last 29 steps.
			if(mSkillUseWait < 30)
			{
				return true;
			}
		}
		
		return false;
	}
	
	//==============================
	// @brief バトルスキルを使用できるか確認(オーラのみ)
	//------------------------------
	public bool IsBattleSkillLimitAura()
	{
		// Same gauge test without the sound or wait, also requiring a state where the unit can
		// act.
		if(mArmyParamData.paramHp > 0 && mSkillPoint >= mSkillPointMax &&
			mUnitState != eUNIT_STATE.eSTATE_SKILL_WAIT &&
			mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE &&
			mUnitState != eUNIT_STATE.eSTATE_DEATH &&
			mUnitState != eUNIT_STATE.eSTATE_PARALYSIS_WAIT &&
			mUnitState != eUNIT_STATE.eSTATE_CHARM_WAIT &&
			mUnitState != eUNIT_STATE.eSTATE_MINERALIZATION_WAIT)
		{
			return true;
		}
		
		return false;
	}
	
	//==============================
	// @brief スキル範囲オブジェクトをインスタンス化
	//------------------------------
	public void SetSkillRangeObj(GameObject set)
	{
		// インスタンス化
		mSkillRangeObj = set;
		// The range object is reset to the panel origin with no rotation, then hidden until the
		// skill is ready.
		mSkillRangeObj.transform.parent = mBattleManager.GetPanelMainTransform();
		mSkillRangeObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		mSkillRangeObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		mSkillRangeObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		// SetEnemySkill gets the skill's range shape, hit side, size and the unit's current
		// direction and position.
		mSkillRange = mSkillRangeObj.GetComponent<SkillRange>();
		mSkillRangeObj.SetActive(false);
		mSkillRange.SetEnemySkill(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRangeType,
			mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramHitType, GetNowVec(), GetNowPosition(),
			mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRangeWid, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRangeHei,
			mArmyParamData.paramSummonEffOffsetY);
	}
	
	//==============================
	// @brief スキルの計算を行っておく
	//------------------------------
	private void SetCalcSkillDamage()
	{
		// Damage is computed once per battle, on the first CheckEnemySkill call, from attack at
		// that moment.
		float bossDamage = mArmyParamData.paramAttack;
		bossDamage *= mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramDamageRate;
		int attackDamage = (int)bossDamage;
		// Arrays are sized to the current player and enemy counts and indexed by unit index.
		mIsSkillRangeUnit = new bool[mBattleManager.GetPlayerCount()];
		mIsSkillRangeEnemy = new bool[mBattleManager.GetEnemyCount()];
		mSkillPlayerNormalDamage = new int[mBattleManager.GetPlayerCount()];
		mSkillPlayerFinishDamage = new int[mBattleManager.GetPlayerCount()];
		mSkillEnemyNormalDamage = new int[mBattleManager.GetEnemyCount()];
		mSkillEnemyFinishDamage = new int[mBattleManager.GetEnemyCount()];
		
		// プレイヤー側
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
		{
			mIsSkillRangeUnit[i] = false;
			// プレイヤーならプレイヤー防御計算
			float elemVal = GetElementVal(mBattleManager.GetPlayerUnit(i).GetElementType());
			float armyVal = GetArmyVal(mBattleManager.GetPlayerUnit(i).GetArmyType());
			// Attack 1000 with damage rate 1.5 gives 1500; with multipliers 1 that is 150 before
			// defense.
			float power = attackDamage * elemVal * armyVal * PUSH_MIN_VAL;
			float def = mBattleManager.GetPlayerUnit(i).GetDefense() * 0.05f;
			int val = (int)(power - def);
			if(val <= 0){ val = 1; }
			// 攻撃回数に応じて均したダメージに
			mSkillPlayerNormalDamage[i] = val;
			// Damage is spread over the hit count: 90 over 3 hits gives 30 per hit, and the finish
			// hit deals 60.
			mSkillPlayerNormalDamage[i] /= mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAtkCount;
			mSkillPlayerFinishDamage[i] = (mSkillPlayerNormalDamage[i] + (mSkillPlayerNormalDamage[i] * 1));
		}
		
		// 敵側
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
		{
			mIsSkillRangeEnemy[i] = false;
			// プレイヤーならプレイヤー防御計算
			float elemVal = GetElementVal(mBattleManager.GetEnemyUnit(i).GetElementType());
			float armyVal = GetArmyVal(mBattleManager.GetEnemyUnit(i).GetArmyType());
			float power = attackDamage * elemVal * armyVal * PUSH_MIN_VAL;
			// Against allies the unit's own defense is subtracted, not the target's.
			float def = mArmyParamData.paramDefense * 0.05f;
			int val = (int)(power - def);
			if(val <= 0){ val = 1; }
			// 攻撃回数に応じて均したダメージに
			mSkillEnemyNormalDamage[i] = val;
			mSkillEnemyNormalDamage[i] /= mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAtkCount;
			mSkillEnemyFinishDamage[i] = (mSkillEnemyNormalDamage[i] + (mSkillEnemyNormalDamage[i] * 1));
		}
	}
	
	//==============================
	// @brief ダメージを与える
	//------------------------------
	private void SkillDamageAll()
	{
		// Each hit adds a random spread and the attack and defense skill bonuses to the
		// precomputed base. Totals are then applied in one SetDamage per unit.
		int bossDamage = mArmyParamData.paramAttack;
		int attackDamage = 0;
		bool criticalFlag = false;
		bool finishFlag = false;
		int attackCount = mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAtkCount;
		int[] playerTotalDamage = new int[mBattleManager.GetPlayerCount()];
		int[] enemyTotalDamage = new int[mBattleManager.GetEnemyCount()];
		// クリアは忘れないように注意
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++){ playerTotalDamage[i] = 0; }
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++){ enemyTotalDamage[i] = 0; }
		
		for(int n = 0; n < attackCount; n++)
		{
			// The last hit uses the doubled finish damage only when there are two or more hits.
			if(n == (attackCount - 1) && attackCount > 1){ finishFlag = true; }
			// プレイヤー側
			for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
			{
				if(mIsSkillRangeUnit[i] && !mBattleManager.GetPlayerUnit(i).IsDeath())
				{
					// The spread is GetRandom(attack/64, attack/32), drawn separately for each hit
					// and target.
					if(finishFlag == false){ attackDamage = mSkillPlayerNormalDamage[i] + mBattleManager.GetRandom(bossDamage/64, bossDamage/32); }
					else{ attackDamage = mSkillPlayerFinishDamage[i] + mBattleManager.GetRandom(bossDamage/64, bossDamage/32); }
					int addVal = GetCalcAdditionalAtkVal(attackDamage);						// 追加スキルの特攻倍率
					int defVal = mBattleManager.GetPlayerUnit(i).GetCalcAdditionalDefVal(attackDamage);	// 追加スキルの防御倍率
					attackDamage += addVal;
					attackDamage += defVal;
					
					// EXスキルの敵バーサーカータイプ判定　変化する値が帰る(+または-）
					attackDamage += (int)(attackDamage * mBattleManager.GetPlayerUnit(i).GetExSkillDecline(this));
					
					// Every counted hit deals at least 1.
					if (attackDamage <= 0){ attackDamage = 1; }
					// Hits are summed, so each unit receives one damage call and one number.
					playerTotalDamage[i] += attackDamage;
				}
			}
			// 敵側
			for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
			{
				if(mIsSkillRangeEnemy[i] && !mBattleManager.GetEnemyUnit(i).IsDeath())
				{
					if(finishFlag == false){ attackDamage = mSkillEnemyNormalDamage[i] + mBattleManager.GetRandom(bossDamage/64, bossDamage/32); }
					else{ attackDamage = mSkillEnemyFinishDamage[i] + mBattleManager.GetRandom(bossDamage/64, bossDamage/32); }
					int addVal = GetCalcAdditionalAtkVal(attackDamage);							// 追加スキルの特攻倍率
					int defVal = mBattleManager.GetEnemyUnit(i).GetCalcAdditionalDefVal(attackDamage);		// 追加スキルの防御倍率
					attackDamage += addVal;
					attackDamage += defVal;
					
					// EXスキルの敵バーサーカータイプ判定　変化する値が帰る(+または-）
					attackDamage += (int)(attackDamage * mBattleManager.GetEnemyUnit(i).GetExSkillDecline(this));
					
					if (attackDamage <= 0){ attackDamage = 1; }
					enemyTotalDamage[i] += attackDamage;
				}
			}
		}
		
		// プレイヤーにダメージを与えて演出もいれる(プレイヤー)
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
		{
			// Targets are checked again for death before damage is applied.
			if(mIsSkillRangeUnit[i] && !mBattleManager.GetPlayerUnit(i).IsDeath())
			{
				// 属性が有利のとき
				int aff = mBattleManager.GetElementAffinityVal(
								mArmyParamData.paramElementType,
								mBattleManager.GetPlayerUnit(i).GetElementType()
							);
				
				// ダメージ計算
				mBattleManager.GetPlayerUnit(i).SetDamage(this, playerTotalDamage[i], true, false, false, false, true, true);
				// A combined total is shown as a single non-critical number with the element
				// affinity.
				mBattleManager.GetPlayerUnit(i).SetDamageVal(playerTotalDamage[i], criticalFlag, aff, false, false, true, true);
				
				// パーティクル演出
				mBattleManager.GetEffectManager().OneShotEnemySkillParticle(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramEffectUnitID, mBattleManager.GetPlayerUnit(i).GetTransPosition());
			}
		}
		
		// 味方を攻撃する処プレイヤーも一緒に攻撃
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
		{
			if(mIsSkillRangeEnemy[i] && !mBattleManager.GetEnemyUnit(i).IsDeath())
			{
				// 属性が有利のとき
				int aff = mBattleManager.GetElementAffinityVal(
								mArmyParamData.paramElementType,
								mBattleManager.GetEnemyUnit(i).GetElementType()
							);
				
				// ダメージ計算
				mBattleManager.GetEnemyUnit(i).SetDamage(this, enemyTotalDamage[i], true, false, false, false, true, true);
				mBattleManager.GetEnemyUnit(i).SetDamageVal(enemyTotalDamage[i], criticalFlag, aff, false, false, true, true);
			
				// パーティクル演出
				mBattleManager.GetEffectManager().OneShotEnemySkillParticle(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramEffectUnitID, mBattleManager.GetEnemyUnit(i).GetTransPosition());
			}
		}
		
		// 追加スキルパラメーターの追加
		SetSkillAdditionalFinish();
	}
	
	//==============================
	// @brief 回復させる
	//------------------------------
	private void SkillRecoveryAll()
	{
		// Heals every flagged living unit by attack × recovery rate for each hit count, applied as
		// one recovery per unit.
		int[] recoveryTotal = new int[mBattleManager.GetPlayerCount()];
		int[] recoveryTotalEnemy = new int[mBattleManager.GetEnemyCount()];
		float bossDamage = mArmyParamData.paramAttack * mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRecoveryRate;
		
		// ランクの差が生じる場合はそれにならって技の補正値もあがる
		if(mBattleManager.GetArenaModeFlag() && dataContainer.DuelEvent.is_event)
		{
			// 得意分野
			if(dataContainer.DuelEvent.up_element_type == (int)this.mArmyParamData.paramElementType)
			{
				// For the duel event's boosted element, attack is first divided back by the boost.
				// For example, 1200 with a 20 percent boost gives 1000.
				bossDamage = mArmyParamData.paramAttack / (1.0f + dataContainer.DuelEvent.up_element_value*0.01f) * mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRecoveryRate;
			}
			// 苦手分野
			else if(dataContainer.DuelEvent.down_element_type == (int)this.mArmyParamData.paramElementType)
			{
				// For the weakened element, attack is divided by the percent. For example, 800
				// with value 80 gives 1000.
				bossDamage = mArmyParamData.paramAttack / (dataContainer.DuelEvent.down_element_value*0.01f) * mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRecoveryRate;
			}
		}
		
		int recoveryVal = (int)bossDamage;
		// 表示がヒット時に０になるので、すべて使うことにする
		// ０以上のみ
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++){ recoveryTotal[i] = 0; }
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++){ recoveryTotalEnemy[i] = 0; }
		// A zero or negative heal leaves the totals at 0.
		if(recoveryVal > 0)
		{
			// The per-hit heal is added once for each hit count to each flagged living unit.
			for(int n = mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAtkCount, i = 0; i < n; i++)
			{
				// プレイヤー側
				for(int j = 0; j < mBattleManager.GetPlayerCount(); j++)
				{
					if(mIsSkillRangeUnit[j] && !mBattleManager.GetPlayerUnit(j).IsDeath())
					{
						recoveryTotal[j] += recoveryVal;
					}
				}
				
				// 敵側
				for(int j = 0; j < mBattleManager.GetEnemyCount(); j++)
				{
					if(mIsSkillRangeEnemy[j] && !mBattleManager.GetEnemyUnit(j).IsDeath())
					{
						recoveryTotalEnemy[j] += recoveryVal;
					}
				}
			}
		}
		
		// 回復処理
		// プレイヤー側
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
		{
			if(mIsSkillRangeUnit[i] && !mBattleManager.GetPlayerUnit(i).IsDeath())
			{
				// ダメージ計算
				mBattleManager.GetPlayerUnit(i).SkillRecoveryHp(recoveryTotal[i], true);
				
				// パーティクル演出
				mBattleManager.GetEffectManager().OneShotEnemySkillParticle(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramEffectUnitID, mBattleManager.GetPlayerUnit(i).GetTransPosition());
			}
		}
		
		// 敵側
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
		{
			if(mIsSkillRangeEnemy[i] && !mBattleManager.GetEnemyUnit(i).IsDeath())
			{
				// ダメージ計算
				mBattleManager.GetEnemyUnit(i).SkillRecoveryHp(recoveryTotalEnemy[i], true);
				
				// パーティクル演出
				mBattleManager.GetEffectManager().OneShotEnemySkillParticle(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramEffectUnitID, mBattleManager.GetEnemyUnit(i).GetTransPosition());
			}
		}
		
		// 追加スキルパラメーターの追加
		SetSkillAdditionalFinish();
	}
	
	//==============================
	// @brief 追加スキルを追加する
	//------------------------------
	private void SetSkillAdditionalFinish()
	{
		// No extra effects are applied when the first additional type is 0. Otherwise all three
		// types are applied, scaled by this unit's attack.
		if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType1 == 0){ return; }
		// 攻撃力をもとに追加パラメーター値を決める
		int attack = mArmyParamData.paramAttack;
		
		// 追加ステータス情報をユニットに与える
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
		{
			if(mIsSkillRangeUnit[i] && !mBattleManager.GetPlayerUnit(i).IsDeath())
			{
				// Each call carries a type, a duration count and a rate, with this unit's attack
				// and ID as the source.
				mBattleManager.GetPlayerUnit(i).SetAdditionalParam(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType1, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramTimeCount1, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalRate1, -1, attack, mUnitID, false, true);
				mBattleManager.GetPlayerUnit(i).SetAdditionalParam(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType2, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramTimeCount2, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalRate2, -1, attack, mUnitID, false, true);
				mBattleManager.GetPlayerUnit(i).SetAdditionalParam(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType3, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramTimeCount3, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalRate3, -1, attack, mUnitID, false, true);
			}
		}
		
		// 敵側
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
		{
			if(mIsSkillRangeEnemy[i] && !mBattleManager.GetEnemyUnit(i).IsDeath())
			{
				mBattleManager.GetEnemyUnit(i).SetAdditionalParam(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType1, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramTimeCount1, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalRate1, -1, attack, mUnitID, false, true);
				mBattleManager.GetEnemyUnit(i).SetAdditionalParam(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType2, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramTimeCount2, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalRate2, -1, attack, mUnitID, false, true);
				mBattleManager.GetEnemyUnit(i).SetAdditionalParam(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalType3, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramTimeCount3, mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramAdditionalRate3, -1, attack, mUnitID, false, true);
			}
		}
	}
	
	//==============================
	// @brief 追加スキルを追加する
	//------------------------------
	private void SetSkillAdditionalOnly()
	{
		// パーティクル演出
		for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
		{
			// Effect-only skills show the particle on each flagged living unit before the extra
			// effects are applied.
			if(mIsSkillRangeUnit[i] && !mBattleManager.GetPlayerUnit(i).IsDeath())
			{
				// パーティクル演出
				mBattleManager.GetEffectManager().OneShotEnemySkillParticle(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramEffectUnitID, mBattleManager.GetPlayerUnit(i).GetTransPosition());
			}
		}
		for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
		{
			if(mIsSkillRangeEnemy[i] && !mBattleManager.GetEnemyUnit(i).IsDeath())
			{
				// パーティクル演出
				mBattleManager.GetEffectManager().OneShotEnemySkillParticle(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramEffectUnitID, mBattleManager.GetEnemyUnit(i).GetTransPosition());
			}
		}
		
		// 追加スキルパラメーターの追加
		SetSkillAdditionalFinish();
	}
	
	//==============================
	// @brief スキルの発動を確認する
	//------------------------------
	private void CheckEnemySkill()
	{
		// Arena skill use: once the gauge is full and the wait has counted down to 0, the current
		// range flags are read, the skill resolves, and the gauge, wait and visuals are reset.
		if(mSkillRange != null)
		{
			if(mInitCalcSkill == false)
			{
				// Damage tables are built once, lazily, because the unit counts are only known
				// once battle is under way.
				SetCalcSkillDamage();
				mInitCalcSkill = true;
			}
			
			// 通常巡回中のみ行えます
			if(mArmyParamData.paramHp > 0 && mBattleManager.GetGameStartFlag() && mSkillPoint >= mSkillPointMax)
			{
				// 攻撃のために打ったらMINのスキル待ち時間が終わったら攻撃
				if(mSkillUseWait == 0)
				{
					// 敵へ実効したらスキル発動
					if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramHitType == eHIT_TYPE.eTYPE_PLAYER)
					{
						// プレイヤー範囲内チェック
						for(int i = 0; i < mBattleManager.GetPlayerCount(); i++)
						{
							// すでに生存してない場合はチェックを行わない
							if(!mBattleManager.GetPlayerUnit(i).IsDeath())
							{
								// Only the side the skill targets has its flags refreshed; the
								// other side keeps its flags from earlier.
								mIsSkillRangeUnit[i] = mSkillRange.IsSkillRangeHit(i);
							}
							else
							{
								// 死んでいる人には影響しない
								mIsSkillRangeUnit[i] = false;
							}
						}
					}
					else if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramHitType == eHIT_TYPE.eTYPE_ENEMY)
					{
						// プレイヤー範囲内チェック
						for(int i = 0; i < mBattleManager.GetEnemyCount(); i++)
						{
							// すでに生存してない場合はチェックを行わない
							if(!mBattleManager.GetEnemyUnit(i).IsDeath())
							{
								mIsSkillRangeEnemy[i] = mSkillRange.IsSkillRangeHit(i);
							}
							else
							{
								// 死んでいる人には影響しない
								mIsSkillRangeEnemy[i] = false;
							}
						}
					}
				
					// The damage rate wins over the recovery rate, and the effect-only path runs
					// when both are 0.1 or less.
					if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramHitType == eHIT_TYPE.eTYPE_PLAYER)
					{
						// ダメージを与える
						if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramDamageRate > PUSH_MIN_VAL)
						{
							// ダメージを与える
							SkillDamageAll();
							// 効果音
							mBattleManager.GetAudioManager().PlaySe(4);
						}
						// 回復させる
						else if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRecoveryRate > PUSH_MIN_VAL)
						{
							// 回復させる
							SkillRecoveryAll();
							// 効果音
							mBattleManager.GetAudioManager().PlaySe(33);
						}
						// 追加効果のみ
						else
						{
							// 追加パラメーターのみを加算させる
							SetSkillAdditionalOnly();
							// 不正確だがデバフ効果音
							mBattleManager.GetAudioManager().PlaySe(10);
						}
					}
					else if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramHitType == eHIT_TYPE.eTYPE_ENEMY)
					{
						// ダメージを与える
						if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramDamageRate > PUSH_MIN_VAL)
						{
							// ダメージを与える
							SkillDamageAll();
							// 効果音
							mBattleManager.GetAudioManager().PlaySe(4);
						}
						// 回復させる
						else if(mBattleManager.mBattleRoot.mEnemySkillParam[mSkillParamID].paramRecoveryRate > PUSH_MIN_VAL)
						{
							// 回復させる
							SkillRecoveryAll();
							// 効果音
							mBattleManager.GetAudioManager().PlaySe(33);
						}
						// 追加効果のみ
						else
						{
							// 追加パラメーターのみを加算させる
							SetSkillAdditionalOnly();
							// 不正確だがデバフ効果音
							mBattleManager.GetAudioManager().PlaySe(10);
						}
					}
					
					// スキルポイントをリセット
					mSkillPoint = 0;
					// After firing, the gauge and wait restart from 0 and the skill visuals are
					// hidden.
					mSkillUseWait = 0;
					// スキルアイコンを削除
					mUnitEffect.SetActive(false);
					// スキル範囲を表示させない
					mSkillRangeObj.SetActive(false);
					// スキル名位置を初期化
					mSkillName.SetActive(false);
					
					// ダメージ時はアニメを振らない
					if(!mUnitAnim.IsPlay())
					{
						// The frozen attack pose from FixedUpdate is released here.
						mUnitAnim.Play(false);
					}
				}
				// スキル中は減らさない
				else if(mUnitState != eUNIT_STATE.eSTATE_PARALYSIS_WAIT && mUnitState != eUNIT_STATE.eSTATE_CHARM_WAIT && mUnitState != eUNIT_STATE.eSTATE_MINERALIZATION_WAIT)
				{
					// The use wait does not count down while the unit is paralysed, charmed or
					// mineralized.
					mSkillUseWait--;
				}
			}
		}
	}
	
	//==============================
	// @brief ステージバトルスキル　スキル発動名の表示制御
	//------------------------------
	public void SetArenaIconDraw(bool bSet)
	{
		// Range visibility follows the label when a range object exists.
		mSkillName.SetActive(bSet);
		// スキル範囲も無効にしておく
		if(mSkillRangeObj != null){ mSkillRangeObj.SetActive(bSet); }
	}
	
	//==============================
	// @brief 敵陣のアニメーションフラグを返す
	//------------------------------
	public bool GetAnimRightFlag(){ return mAnimRightFlag; }
	
	//==============================
	// @brief ユニットにオーラをセット
	// 発動中のユニットは１つしかいない
	//------------------------------
	public void SetUnitExAura()
	{
		// オーラが実体化した時に付けられるようにする（オーラSランクタイプ以外は実体は出ない）
		if(mArenaMode && mArmyParamData.paramDamageType == eDAMAGE_TYPE.eSKILL_AURA_DAMAGE)
		{
			// The child named ExAura is moved under the arena effect, keeping its local transform,
			// and is linked to this unit.
			foreach(Transform trans in mChildrenObject.transform)
			{
				// 自分の場合
				if( trans.name == "ExAura" )
				{
					// コンポーネント
					UnitExAura aura = trans.GetComponent<UnitExAura>();
					aura.SetEnemy(this);
					// ポジションの変更（ターゲットの子供に移動して座標を調整する）
					Vector3 set = trans.localPosition;
					// Local transform values are saved before reparenting and written back after,
					// so the aura keeps its offset on the new parent.
					Quaternion rot = trans.localRotation;
					Vector3 scale = trans.localScale;
					trans.parent = mUnitEffect.transform;
					trans.localPosition = set;
					trans.localRotation = rot;
					trans.localScale = scale;
					trans.gameObject.SetActive(true);
					// ループを抜ける
					break;
				}
			}
		}
	}

	//==============================
	// @brief オーラのプレイヤー自身の攻撃力計算のみを行う場合
	//------------------------------
	public int GetExAttack()
	{
		// The aura multiplies attack by 1.5, truncated. For example, 101 becomes 151.
		int atk = mArmyParamData.paramAttack;
		if(mExAura)
		{
			float tmpVal = mArmyParamData.paramAttack;
			tmpVal *= 1.5f;
			atk = (int)tmpVal;
		}
		
		// ステージバトルは不要ですがＵＲタイプのみのテスト変更
		if( GetArmyParam().leader_skill_sp == 31 )
		{
			// Leader skill 31 adds a percent of attack when the current target unit matches the
			// leader target.
			if( CheckLeaderSkillTarget( GetArmyParam().leader_skill_target, mBattleManager.GetPlayerUnit(mTargetUnitID).GetArmyParam() ) )
			{
				atk += (int)(atk * ( GetArmyParam().leader_skill_val * 0.01f ) );
			}
		}
		
		return atk;
	}
	
	//==============================
	// @brief オーラのプレイヤー自身の防御力計算のみを行う場合
	//------------------------------
	public int GetExDefense()
	{
		// The aura multiplies defense by 1.5, truncated.
		int atk = mArmyParamData.paramDefense;
		if(mExAura)
		{
			float tmpVal = mArmyParamData.paramDefense;
			tmpVal *= 1.5f;
			atk = (int)tmpVal;
		}
		return atk;
	}
	
	//==============================
	// @brief オーラのプレイヤー自身の速度計算のみを行う場合
	//------------------------------
	public float GetExMoveSpeed
	(){
		// The move speed is scaled by the aura factor of 1.5 or 1.0 set in CheckExAura.
		return mArmyParamData.paramMoveSpeed * mExAuraSpeed;
	}

	//==============================
	// @brief オーラの各処理
	//------------------------------
	private void CheckExAura()
	{
		// 各パラメーターチェック
		mExAuraSpeed = 1.0f;
		// The aura factors are reset each step, so the aura is active only while the arena gauge
		// stays full.
		mExAura = false;
		if(mArmyParamData.paramDamageType == eDAMAGE_TYPE.eSKILL_AURA_DAMAGE)
		{
			if(mArenaMode && mSkillPoint >= mSkillPointMax)
			{
				// オーラ実体化
				mExAura = true;
				// The aura speeds movement by 50 percent while the gauge is full.
				mExAuraSpeed = 1.5f;
			}
		}
	}
	
	//==============================
	// @brief EnemyのアニメーションPlay
	//------------------------------
	private void PlayAnim(eANIMATION_STATE eAnim, Vector2 vPosVec)
	{
		// ジュエルの場合は専用アニメのみ
		if(GetArmyParam().paramID == GVGInfo.ENEMY_JUEL)
		{
			// 減っている体力計算
			int lostHp = (int)(GetArmyParam().paramHp / (float)GetArmyParam().currentHp * 100.0f);
			
			// 3分割に割る
			if(lostHp > 66)
			{
				// 正常
				mUnitAnim.PlayJuelAnim(eJUEL_ANIMATION_STATE.eSTATE_JUEL_WAIT, vPosVec);
			}
			else if(lostHp > 33)
			{
				// 注意
				mUnitAnim.PlayJuelAnim(eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE1, vPosVec);
			}
			else
			{
				// 危険
				mUnitAnim.PlayJuelAnim(eJUEL_ANIMATION_STATE.eSTATE_JUEL_DAMAGE2, vPosVec);
			}
		}
		else
		{
			// Jewel units ignore the requested state and pick their look from remaining HP (above
			// 66, above 33, else heavy damage). Other units pass the request to the animator with
			// the unit's facing mPosVec.
			mUnitAnim.PlayAnim(eAnim, mPosVec);
		}
	}
}

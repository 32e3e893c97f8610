/*
 * Holds the state of one battle and resets it when the component is created: inspector-assigned
 * scene references, mode and progress flags, counters, fixed-capacity unit and card arrays, drop
 * and reward lists, and a random generator. Unity calls Awake once, and in it every private flag
 * and counter is given its starting value and each fixed-size array is allocated, so anything that
 * indexes those arrays depends on Awake having run first. Awake also reads the saved auto-skill
 * preference, seeds the Mersenne Twister from the clock or from zero in the battle tutorial, and
 * makes the wait panel sprite opaque white.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson.CalreTo;

public partial class BattleManager_Script : MonoBehaviour
{
	/// <summary>
	/// Public fields of a MonoBehaviour are serialized by Unity, so these references are normally
	/// assigned in the inspector rather than in code; Awake does not set any of them.
	/// </summary>
	public BattleRoot				mBattleRoot;

	public TimerManager				mTimeManager;
	public ScoreManager				mGJScoreManager;
	public ScoreManager				mYuniScoreManager;
	public ScoreManager				mBadgeScoreManager;
	public ScoreManager				mItemScoreManager;
	public ScoreManager				mSpScoreManager;
	public ScoreManager				mEnemyScoreManager;
	public GameObject				mContinueSelectObj;
	public GameObject				mContinueCheckObj;
	public GameObject				mJewelSelectObj;
	public GameObject				mResultMenuObj;
	public GameObject				mUnitLevelUpObj;
	public GameObject				mMenuSelectObj;
	public GameObject				mLastSelectObj;
	public GameObject				mFriendSelectObj;
	public GameObject				mWaitPanelObj;
	public GameObject				mFriendErrorCheckObj;
	/// <summary>
	/// Awake writes this sprite's color without a null check, so it must be assigned before the
	/// component wakes or Awake throws a NullReferenceException.
	/// </summary>
	public UISprite					mWaitPanelSp;
	public GameObject				mClearBackObj;
	public BoxCollider				mMVPButtonCollider;
	public BoxCollider				mMVPCloseButtonCollider;

	public Camera					mMainCamera;
	public Camera					mUICamera;
	public GameObject				mUIRoot;
	public GameObject				mChrCutInCamera;
	public CutInChrManager			mCutInChrManager;

	public GameObject				mFinishCutInCamera;
	public CutInFinishManager		mCutInFinishManager;

	public TileMap					mTileMap;
	public BaseScrollMap			mBaseScrollMap;
	public AudioManager				mAudioManager;
	public AudioManager				mSkillAudioManager;
	public AudioManager				mAtkSeAudioManager;

	public GameObject				mContinueChrObj;
	public GameObject				mMenuChrObj;
	public GameObject				mResultChrObj;
	public GameObject				mLvUpChrObj;

	public UI2DSprite				mContinueCollaboObj;
	public UI2DSprite				mMenuCollaboObj;
	public UI2DSprite				mResultCollaboObj;
	public UI2DSprite				mLvUpCollaboObj;

	public GameObject				mMatchlessLabelObj;
	public UILabel					mMatchlessLabelNo;

	public GameObject				mPanelMainObj;
	public GameObject				mUIPanelObj;
	private GameObject				mShakeObj;
	private GameObject				mSkillDamageObj;
	public Transform				tPanelMain;

	private EffectManager_Script	mEffManagerScript;
	public CameraMain_Script		mCameraMain;
	private PointItemManager		mPointItemManager;

	public PlayerCard[]				mPlayerCard;
	public SkillMenuSelect			mSkillMenuSelect;
	private SkillProductionManager	mSkillProductionManager;
	private BattleSkillDamage		mSkillDamage;
	public BtnMenu					mBtnMenu;
	public BtnFriendErrorCheck		mBtnFriendErrorCheck;
	public ArenaHpBar				mArenaHpBar;
	public GameObject[]				mDuelInVisibleObj;
	public LevelUpButton			mDuelLevelUpBtn;
	public ResultMenu				mDuelResult;
	public UI2DSprite				mStoryChr;
	public UI2DSprite				mContinuerChr;
	public UI2DSprite				mResultChr;
	public UI2DSprite				mLvUpChr;
	public int						mFavoriteExp;

	private GameSceneEffect			mGameSceneEffect;

	private GameObject				mIconObj;
	private GameObject				mHpBarObj;
	private GameObject				mBulletObj;
	private GameObject				mDamageObj;
	private GameObject				mIncomingObj;
	private GameObject				mElementObj;
	private GameObject				mEffectObj;
	private GameObject				mNameObj;
	private GameObject				mHealObj;
	private GameObject				mTargetObj;
	private GameObject				mBarrierObj;
	private GameObject				mSlowObj;
	private GameObject				mDarkObj;
	private GameObject				mAtkUpObj;
	private GameObject				mAtkDownObj;
	private GameObject				mDefUpObj;
	private GameObject				mDefDownObj;
	private GameObject				mAtkSlowObj;
	private GameObject				mCoverObj;
	private GameObject				mWave1stObj;
	private GameObject				mWave2ndObj;
	private GameObject				mWaveFinalObj;
	private Animator				mWave1stAnimator;
	private Animator				mWave2ndAnimator;
	private Animator				mWaveFinalAnimator;

	private Transform[]				mSkillAnimCameraTrans;
	private Transform[]				mSkillEnemyTrans;

	/// <summary>
	/// Set to -1 by its initializer, not in Awake, so the -1 holds only until something else
	/// assigns it.
	/// </summary>
	private int						mAssetBundleID = -1;
	private UserBaseContainer		mBeforeUserBase;
	private eRESULT_TYPE			mBattleResult;
	private bool					mBattleStartInitEndFlag;
	private bool					mBattleGeneralSetEndFlag;
	private bool					mBattleStartFlag;
	private bool					mBattlePauseFlag;
	private bool					mBattleContinueFlag;
	private bool					mBattleStartTimeFlag;
	private bool					mBattleSkillMenuFlag;
	private bool					mBattleSkillFlag;
	private bool					mBattleQuickFlag;
	private bool					mBattleManualFlag;
	private bool					mBattleSkillSkipFlag;
	private bool					mBattleTutorialFlag;
	private bool					mBattleTutorialVer2Flag;
	private bool					mBattleMoveStopFlag;
	private bool					mBattleMapCreated;
	private bool					mGvGModeFlag;
	private bool					mSubjugationFlag;
	private bool					mMatchlessModeFlag;
	private bool					mArenaModeFlag;
	private bool					mTowerModeFlag;
	private bool					mGvgBossModeFlag;
	private bool					mBossEnd;
	private bool					mGoalEnd;
	private bool					mFinishBossEnd;
	private bool					mLevelUpFlag;
	private bool					mTimeBonusFlag;
	private bool					mShopUse;
	private bool					mGameOverInitFlag;
	private bool					mSkillSeLoadFlag;
	/// <summary>
	/// Allocated in Awake with five entries, all false.
	/// </summary>
	private bool[]					mSkillSePlayerEnd;
	private bool					mSkillSeBossEnd;
	private bool					mWave1stFlag;
	private bool					mWave2ndFlag;
	private bool					mWaveFinalFlag;
	private bool					mArenaMoveStart;
	private int						mForceSkillID;
	private int						mTimeBonusYuni;
	private int						mTimeBonusOrb;
	private int						mLevelUpVal;
	private int						mCountPlayer;
	private int						mCountEnemy;
	private int						mCountGeneral;
	private int						mCountBoss;
	private int						mCountWave;
	private int						mCountCrushing;
	private int						mCountCrushingUnit;
	private int						mCountCrushingEnemy;
	private int						mCountCrushingBoss;
	private int						mCountWaveMaxEnemy;
	/// <summary>
	/// Awake allocates one short counter per drop type, 50 in all (MAX_DROP_TYPE); a short caps
	/// each counter at 32,767.
	/// </summary>
	private short[]					mCountRecordEnemy;
	private int						mCountSkillCrushingEnemy;
	private int						mCountSkillCombo;
	private int						mRecordMaxDamage;
	/// <summary>
	/// Awake allocates 8 entries for this array and 6 for the next, all starting false.
	/// </summary>
	private bool[]					mRecordFinishArmy;
	private bool[]					mRecordFinishElement;
	private bool					mRecordFinishSkill;
	private bool					mRecordUnitDead;
	private bool					mRecordAnimaUp;
	private bool					mRecordSpUp;
	private bool					mRecordFinishCheck;
	private int						mRaidDamage;
	private bool					mRaidClear;
	private int						mGvGDamage;
	private bool					mGvGClear;
	private bool					mMatchlessClear;
	private bool					mDuelClear;
	private bool					mTowerClear;
	private int						mCostLevel;
	private int						mCostNextLevelVal;
	private int						mCountCost;
	private int						mCountCostNum;
	private int						mStartCost;
	private int						mContinueCount;
	private float					mCostAddRate;
	private int						mNowWave;
	private int						mCardId;
	private int						mCardSkillID;
	private float					mBattleTimeScale;
	private float					mBattleElapsedTime;
	private float					mBattleWaveUpdateTime;
	private float					mBattleGvGRescueTime;
	private float					mDamageShakeTime;
	private float					mNextWaveTime;
	private ArrayList				mListPoint;
	private ArrayList				mListPointPeak;
	private ArrayList				mListPointCircle;
	/// <summary>
	/// Fixed capacities are set in Awake: 25 player units, 100 enemy units, 5 general units and 10
	/// boss units.
	/// </summary>
	private PlayerUnit[]			mPlayerUnit;
	private EnemyUnit[]				mEnemyUnit;
	private GeneralUnit[]			mGeneralUnit;
	private BossUnit[]				mBossUnit;

	//	バトル用データ
	private sArmyParam[]			mArmyParamData; 
	/// <summary>
	/// Each ID array below has the same length as the matching unit array (25, 100, 100, 5, 10),
	/// and Awake starts each count at zero.
	/// </summary>
	private int[]					mPlayerHitEnableID;
	private int[]					mEnemyHitEnableID;
	private int[]					mEnemyScreenEnableID;
	private int[]					mGeneralHitEnableID;
	private int[]					mBossHitEnableID;
	private int						mPlayerHitEnableCount;
	private int						mEnemyHitEnableCount;
	private int						mEnemyScreenEnableCount;
	private int						mGeneralHitEnableCount;
	private int						mBossHitEnableCount;
	/// <summary>
	/// Per-card arrays, each allocated with 5 entries in Awake, the same length as mArmyParamData
	/// and mGeneralUnit.
	/// </summary>
	private int[]					mBattleCardCost;
	private int[]					mBattleTpUpCost;
	private int[]					mBattleSummonCost;
	private int[]					mBattleCardLv;
	private int[]					mBattleUnitWait;
	private int[]					mBattleUnitWaitCalcMax;
	private int[]					mBattleSkillPoint;
	private int[]					mBattleSkillPointMax;
	private int[]					mLastBattleCardLv;
	private int[]					mLastBattleCardCost;
	private bool[]					mBattleCardInitEnd;
	private bool[]					mBattleSkillComboFlag;
	private int						mBattleSkillComboCount;
	private float					mBattleSkillComboTime;
	private float					mBattleSkillComboRate;
	private int[]					mNextWaveEnemy;
	/// <summary>
	/// Awake leaves these map arrays null and sets mMapTipMax to 0, so they must be allocated
	/// before use.
	/// </summary>
	private int[,]					mPosOnMap;
	private int[]					mMapAttr;
	private int						mMapTipMax;
	private int[,]					mMapPlayerID;
	private int[,]					mMapEnemyID;
	private int[]					mMapPlayerCount;
	private int[]					mMapEnemyCount;
	private int[]					mItemIndexList;
	private int[]					mBadgeIndexList;
	private int						mBeforeUserExp;
	private int						mAfterUserExp;

	private int						mBeforUserLv;
	private int						mAfterUserLv;

	private float					mBeforeUserGageRate;
	private float					mAfterUserGageRate;


	/// <summary>
	/// Before and after values for four entries each; Awake allocates every array here with length
	/// 4.
	/// </summary>
	private int[]					mBeforeExp;
	private int[]					mAfterExp;

	private int[]					mBeforeCardLv;
	private int[]					mAfterCardLv;
	private int[]					mCardMaxLv;

	private float[]					mBeforeGageRate;
	private float[]					mAfterGageRate;


	/// <summary>
	/// Awake allocates 25 entries for both lists, matching the 25-slot player unit array.
	/// </summary>
	private bool[]					mGvGAnserList;
	private int[]					mGvGSummonList;
	private int						mGvGActiveUnit;
	private int						mGvGAnserCount;
	private int						mGvGLoadCount;

	private int[]					mItemRarityList;
	private int[]					mBadgeRarityList;
	private int[]					mItemElementList;
	private int[]					mBadgeElementList;
	private string[]				mItemNameList;
	private string[]				mBadgeNameList;
	private string[]				mItemEfficacyList;
	private string[]				mBadgeEfficacyList;
	private int[]					mItemType;
	private int[]					mDrawDropRarity;
	private int[]					mDropNumList;
	private bool[]					mDropBadgeFlag;
	/// <summary>
	/// MAX_DROP_TYPE (50) sizes the per-type item and badge arrays; MAX_DRAW_DROP (10) sizes the
	/// three draw-result arrays.
	/// </summary>
	public const int				MAX_DROP_TYPE = 50;
	private const int				MAX_DRAW_DROP = 10;

	private int[]					mPrevFavoriteLv;
	private int[]					mPrevFavoriteExp;
	private int[]					mPrevFavoriteExpMax;
	private int[]					mPrevFavoriteExpMin;
	private int[]					mAfterFavoriteLv;
	private int[]					mAfterFavoriteExp;
	private int[]					mAfterFavoriteExpMax;
	/// <summary>
	/// Jagged array: Awake creates the outer array of 4, but each inner PresentContainer array
	/// stays null until assigned.
	/// </summary>
	private PresentContainer[][]	mFavoriteRewardList;

	private BattleCommonParam		mBattleCommonParam;
	private UnitAffinity			mUnitAffinity;
	private ElementAffinity			mElementAffinity;
	/// <summary>
	/// Created in Awake with a seed built from the current time, or 0 during the battle tutorial.
	/// </summary>
	private MersenneTwister			mMTRandom;
	private int						mBeforeFriendNum;
	private int						mAfterFriendNum;
	private bool					mStartConnectFlag;
	private bool					mClearConnectFlag;
	private bool					mRecordConnectFlag;
	private bool					mGvGConnectOrderFlag;
	private bool					mRaidConnectOrderFlag;
	private bool					mMatchlessConnectOrderFlag;
	private bool					mDuelConnectOrderFlag;
	private bool					mContinueConnectFlag;
	private bool					mFriendConnectFlag;
	private bool					mConnectWaitFlag;
	private bool					mRescueConnectWaitFlag;
	private bool					mGvgAttackFlag;
	private int						mGvgBasePoint;
	private int						mGvgTimeBonus;
	private int						mGvgComboBonus;
	private int						mGvgBringBonus;
	private int						mGvgUnitBonus;
	private int						mGvgDeckBonus;
	private int						mGvgCompBonus;
	private int						mGvgPoint;
	private int						mGvgDamageBonus;
	private int						mMatKill;
	private int						mMatRKill;
	private int						mMatStage;		// 到達ステージ
	private int						mMatKillAll;
	private int						mDamageAll;		// 与ダメージ合計
	private int						mDuelUpRank;
	private int						mDuelCurrentRank;
	private int						mDuelBestRank;
	private bool					mDuelNewRecord;
	private int						mDuelEventPoint;
	private int						mDuelEventTimeBonus;
	private int						mDuelEventAllPoint;
	private int						mDuelEventTotalPoint;
	private StartComment			mGvGPlayerComment;
	private StartComment			mGvGEnemyComment;
	private const float				SUMMON_UNIT_RADIUS = 60f;
	private const float				SUMMON_UNIT_SIZE = 64f;
	private const float				ADD_ALPHA = 0.1f;
	private const int				PLACEMENT_CHECK_NUM = 4;
	private const int				MAP_UNIT_MAX = 30;
	private const int				GAMEOVER_DAMAGE = 10;
	private const int				SUMMON_UNIT_WID_MAX = 4;
	private const int				SUMMON_UNIT_HEI_MAX = 3;


	private BattleManager_Script.GVG_U_STATE mGvGuState;
	private AssetBundleObjects	m_AssetBundleObjects;
	private float				mAlpha;
	private Color				mColor;
	private bool				mAlertFlag;
	private bool				mSkillAutoFlag;
	private bool				mGvgJuelDamage;
	private UnitBase.ExSkill	mFieldEffect;
	private GameObject			mFieldEffectObject;

	/// <summary>
	/// Unity calls Awake once when the component is loaded, before Start; it resets all private
	/// battle state and allocates the arrays, so running it again would discard any progress held
	/// in these fields.
	/// </summary>
	void Awake () {

		// SkillAutoのみ Awake時に初期化
		if ( PlayerPrefs.GetInt( "DuelAuto", 0 ) == 0 )
		{
			mSkillAutoFlag = false;
		}
		else
		{
			mSkillAutoFlag = true;
		}

		// Fresh instances are created here so every battle starts with its own skill production
		// manager and an empty snapshot of the user base.
		mSkillProductionManager = new SkillProductionManager();

		mBeforeUserBase = new UserBaseContainer();

		// No outcome yet; the result starts as eNO_RESULT.
		mBattleResult = eRESULT_TYPE.eNO_RESULT;
		mBattleStartInitEndFlag = false;
		mBattleGeneralSetEndFlag = false;
		mBattleStartFlag = false;
		mBattlePauseFlag = false;
		mBattleContinueFlag = false;
		mBattleStartTimeFlag = false;
		mBattleSkillMenuFlag = false;
		mBattleSkillFlag = false;
		mBattleQuickFlag = false;
		mBattleManualFlag = false;
		mBattleSkillSkipFlag = false;
		mBattleTutorialFlag = false;
		mBattleTutorialVer2Flag = false;
		mBattleMoveStopFlag = false;
		mBattleMapCreated = false;
		// Unlike the other state flags, mBossEnd starts true.
		mBossEnd = true;
		mGoalEnd = false;
		mFinishBossEnd = false;
		mLevelUpFlag = false;
		mTimeBonusFlag = false;
		mShopUse = false;
		mGameOverInitFlag = false;
		mSkillSeLoadFlag = false;
		mArenaMoveStart = false;

		mSkillSePlayerEnd = new bool[5];
		for (int i = 0; i < 5; i++)
			mSkillSePlayerEnd[i] = false;
		mSkillSeBossEnd = false;

		mWave1stFlag = false;
		mWave2ndFlag = false;
		mWaveFinalFlag = false;

		// Skill and card IDs start at -1, while counters and timers start at 0.
		mForceSkillID = -1;
		mTimeBonusYuni = 0;
		mTimeBonusOrb = 0;
		mLevelUpVal = 0;
		mCountPlayer = 0;
		mCountEnemy = 0;
		mCountGeneral = 0;
		mCountBoss = 0;
		mCountWave = 0;
		mCountCrushing = 0;
		mCountCrushingUnit = 0;
		mCountCrushingEnemy = 0;
		mCountCrushingBoss = 0;
		mCountWaveMaxEnemy = 0;
		// Shares the MAX_DROP_TYPE length of 50 with the item and badge index lists allocated
		// further down.
		mCountRecordEnemy = new short[BattleManager_Script.MAX_DROP_TYPE];
		mCountSkillCrushingEnemy = 0;
		mCountSkillCombo = 0;
		mRecordMaxDamage = 0;
		mRecordFinishArmy = new bool[8];
		mRecordFinishElement = new bool[6];
		for (int i = 0; i < 8; i++)
			mRecordFinishArmy[i] = false;
		for (int i = 0; i < 6; i++)
			mRecordFinishElement[i] = false;
		mRecordFinishSkill = false;
		mRecordUnitDead = false;
		mRecordAnimaUp = false;
		mRecordSpUp = false;
		mRecordFinishCheck = false;
		mRaidDamage = 0;
		mRaidClear = false;
		mGvGDamage = 0;
		mGvGClear = false;
		mMatchlessClear = false;
		mDuelClear = false;
		mTowerClear = false;
		mCostLevel = 0;
		mCostNextLevelVal = 0;
		mCountCost = 0;
		mCountCostNum = 0;
		mStartCost = 0;
		mContinueCount = 0;
		mCostAddRate = 0.0f;
		mNowWave = 0;
		mCardId = -1;
		mCardSkillID = -1;
		mBattleElapsedTime = 0.0f;
		mBattleWaveUpdateTime = 0.0f;
		mBattleGvGRescueTime = 0.0f;
		mDamageShakeTime = 0.0f;
		mNextWaveTime = 0.0f;
		mListPoint = new ArrayList();
		mListPointPeak = new ArrayList();
		mListPointCircle = new ArrayList();

		// These capacities fix how many units of each kind the arrays can hold; each hit-enable ID
		// array is sized to match its unit array, so changing one length means changing its
		// partner.
		mPlayerUnit = new PlayerUnit[25];
		mEnemyUnit = new EnemyUnit[100];
		mGeneralUnit = new GeneralUnit[5];
		mBossUnit = new BossUnit[10];
		mArmyParamData = new sArmyParam[5];
		mPlayerHitEnableID = new int[25];
		mEnemyHitEnableID = new int[100];
		mEnemyScreenEnableID = new int[100];
		mGeneralHitEnableID = new int[5];
		mBossHitEnableID = new int[10];
		mPlayerHitEnableCount = 0;
		mEnemyHitEnableCount = 0;
		mEnemyScreenEnableCount = 0;
		mGeneralHitEnableCount = 0;
		mBossHitEnableCount = 0;
		mMapTipMax = 0;

		// All per-card arrays use length 5, one slot per battle card.
		mBattleCardCost = new int[5];
		mBattleTpUpCost = new int[5];
		mBattleSummonCost = new int[5];
		mBattleCardLv = new int[5];
		mBattleUnitWait = new int[5];
		mBattleUnitWaitCalcMax = new int[5];
		mBattleSkillPoint = new int[5];
		mBattleSkillPointMax = new int[5];
		mLastBattleCardLv = new int[5];
		mLastBattleCardCost = new int[5];
		mBattleCardInitEnd = new bool[5];

		for (int i = 0; i < 5; i++)
			mBattleCardInitEnd[i] = false;

		// This flag array is allocated but not looped over; C# bool arrays start all false.
		mBattleSkillComboFlag = new bool[5];
		mBattleSkillComboCount = 0;
		mBattleSkillComboTime = 0.0f;
		// The combo count was just set to 0, so the starting rate is entry 0 of
		// SKILL_COMBO_RATE_TBL; the table must have at least one entry or this line throws.
		mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];

		// Five camera and five enemy transform slots, all null until assigned.
		mSkillAnimCameraTrans = new Transform[5];
		mSkillEnemyTrans = new Transform[5];
		// Room for 20 next-wave enemy values.
		mNextWaveEnemy = new int[20];
		mItemIndexList = new int[BattleManager_Script.MAX_DROP_TYPE];
		mBadgeIndexList = new int[BattleManager_Script.MAX_DROP_TYPE];
		mItemRarityList = new int[BattleManager_Script.MAX_DROP_TYPE];
		mBadgeRarityList = new int[BattleManager_Script.MAX_DROP_TYPE];
		mItemElementList = new int[BattleManager_Script.MAX_DROP_TYPE];
		mBadgeElementList = new int[BattleManager_Script.MAX_DROP_TYPE];
		mItemNameList = new string[BattleManager_Script.MAX_DROP_TYPE];
		mBadgeNameList = new string[BattleManager_Script.MAX_DROP_TYPE];
		mItemEfficacyList = new string[BattleManager_Script.MAX_DROP_TYPE];
		mBadgeEfficacyList = new string[BattleManager_Script.MAX_DROP_TYPE];
		mItemType = new int[BattleManager_Script.MAX_DROP_TYPE];
		// These three draw arrays use MAX_DRAW_DROP (10), not MAX_DROP_TYPE, so they hold ten
		// entries each.
		mDrawDropRarity = new int[BattleManager_Script.MAX_DRAW_DROP];
		mDropNumList = new int[BattleManager_Script.MAX_DRAW_DROP];
		mDropBadgeFlag = new bool[BattleManager_Script.MAX_DRAW_DROP];
		mBeforeUserExp = 0;
		mAfterUserExp = 0;
		mBeforUserLv = 0;
		mAfterUserLv = 0;
		mBeforeUserGageRate = 0.0f;
		mAfterUserGageRate = 0.0f;
		// Experience, level, gauge and favorite arrays use length 4 throughout, one entry per slot
		// compared before and after the battle.
		mBeforeExp = new int[4];
		mAfterExp = new int[4];
		mBeforeCardLv = new int[4];
		mAfterCardLv = new int[4];
		mCardMaxLv = new int[4];
		mBeforeGageRate = new float[4];
		mAfterGageRate = new float[4];
		mPrevFavoriteLv = new int[4];
		mPrevFavoriteExp = new int[4];
		mPrevFavoriteExpMax = new int[4];
		mPrevFavoriteExpMin = new int[4];
		mAfterFavoriteLv = new int[4];
		mAfterFavoriteExp = new int[4];
		mAfterFavoriteExpMax = new int[4];
		// Only the outer array of 4 is created; each inner array stays null.
		mFavoriteRewardList = new PresentContainer[4][];

		// The GvG answer and summon lists have 25 entries, matching the player unit capacity.
		mGvGAnserList = new bool[25];
		mGvGSummonList = new int[25];
		mGvGActiveUnit = 0;
		mGvGAnserCount = 0;
		mGvGLoadCount = 0;

		mBattleCommonParam = new BattleCommonParam();
		mUnitAffinity = new UnitAffinity();
		mElementAffinity = new ElementAffinity();

		// The seed is the number of milliseconds since the Unix epoch in UTC; for example, 1,500.7
		// ms after the epoch gives a seed of 1,500, because the cast to ulong drops the fraction.
		DateTime BaseTime = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// DateTime.Now followed by ToUniversalTime yields the same instant as DateTime.UtcNow, so
		// the local time zone does not change the seed.
		DateTime UtcNow = DateTime.Now;
		UtcNow = UtcNow.ToUniversalTime();
		ulong SeedCode = (ulong)UtcNow.Subtract(BaseTime).TotalMilliseconds;
		// In the battle tutorial phase the seed is forced to 0, and the same seed gives the same
		// random sequence, so tutorial battles repeat their random rolls.
		if ( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE )
		{
			SeedCode = 0;
		}
		mMTRandom = new MersenneTwister(SeedCode);
		mBeforeFriendNum = 0;
		mAfterFriendNum = 0;
		mStartConnectFlag = false;
		mClearConnectFlag = false;
		mRecordConnectFlag = false;
		mGvGConnectOrderFlag = false;
		mRaidConnectOrderFlag = false;
		mMatchlessConnectOrderFlag = false;
		mDuelConnectOrderFlag = false;
		mContinueConnectFlag = false;
		mFriendConnectFlag = false;
		mConnectWaitFlag = false;
		mRescueConnectWaitFlag = false;

		// GvG bonus and point counters start at zero.
		mGvgAttackFlag = false;
		mGvgBasePoint = 0;
		mGvgTimeBonus = 0;
		mGvgComboBonus = 0;
		mGvgBringBonus = 0;
		mGvgUnitBonus = 0;
		mGvgDeckBonus = 0;
		mGvgCompBonus = 0;
		mGvgPoint = 0;
		mGvgDamageBonus = 0;

		// Arrival-stage and kill counters start at zero.
		mMatKill = 0;
		mMatRKill = 0;
		mMatStage = 0;
		mMatKillAll = 0;
		mDamageAll = 0;

		// Duel rank and event point counters start at zero, and the new-record flag starts false.
		mDuelUpRank = 0;
		mDuelCurrentRank = 0;
		mDuelBestRank = 0;
		mDuelNewRecord = false;
		mDuelEventPoint = 0;
		mDuelEventTimeBonus = 0;
		mDuelEventAllPoint = 0;
		mDuelEventTotalPoint = 0;

		// Comments stay null until assigned.
		mGvGPlayerComment = null;
		mGvGEnemyComment = null;

		// With alpha 1 the color is opaque white, so the wait panel sprite is fully visible as
		// soon as Awake finishes; mAlpha keeps the same value for later changes.
		mAlpha = 1.0f;
		mColor = new Color(1f, 1f, 1f, mAlpha);
		mWaitPanelSp.color = mColor;
	}
}

/*
 * Holds the scene references, asset lists, battle parameters and per-category loading state for a
 * battle, and resets that state in Awake. Awake sets every load counter and most load flags to
 * zero or false, puts all seven load-state fields at their first step, and gives the ID fields -1.
 * It also allocates the fixed-size arrays (five SE slots, five and twenty-five killer entries, a
 * 300-slot unload list) and fills them with starting values. Fields that Awake leaves alone keep
 * their declaration initializer or the C# default.
 */
using UnityEngine;
using System.Collections.Generic;
using Ionic.Zip;

public partial class BattleRoot : MonoBehaviour
{
	/// <summary>
	/// These public references are serialized by Unity, so they can be assigned in the Inspector;
	/// Awake never writes them, so assigned values survive startup.
	/// </summary>
	public GameObject mCamera;
	public GameObject mUIRoot;
	public GameObject mUIRootBG;
	public GameObject[] mPlayerUnitObj;
	public GameObject[] mEnemyUnitObj;
	public GameObject[] mBossUnitObj;
	public GameObject[] mBulletObj;

	// BG
	public GameObject mBgObj;
	public GameObject[] mBgAObj;
	public GameObject[] mBgBObj;
	
	// Common Obj
	public GameObject[] mCommonEffectObj;
	public GameObject[] mCommonDataObj;
	
	// Skill Obj
	public GameObject[] mSkillEffectObj;
	public GameObject[] mSkillSubEffectObj;
	public GameObject[] mSkillUnitEffectObj;
	public GameObject[] mSkillSubUnitEffectObj;
	public GameObject[] mEnemySkillUnitEffectObj;
	public GameObject[] mEnemySkillSubUnitEffectObj;
	
	// Raid
	public GameObject[] mRaidEffectObj;
	/// <summary>
	/// Only the count is private; the max and the list of IDs are public. Awake resets both the
	/// count and the max to 0, so any max set in the Inspector is lost when Awake runs.
	/// </summary>
	private int mLoadRaidEffectCount;
	public int mLoadRaidEffectCountMax;
	public int[] mLoadRaidEffectList;
	
	// element Obj
	public GameObject[] mElementChargeObj;
	public GameObject[] mElementWaveObj;
	public GameObject[] mElementAuraObj;
	public GameObject[] mElementKonaObj;
	public GameObject[] mElementLineObj;
	public GameObject[] mElementAtkObj;
	public GameObject[] mElementEnemyAtkObj;
	public GameObject[] mElementClanAtkObj;
	
	// aure Obj
	public GameObject[] mAuraEffectObj;
	
	// element sprite
	public Sprite[] mElementNameSprite;
	
	// general Obj
	public GameObject[] mGeneralUnitObj;
	
	// Load
	private int mLoadPlayerUnitCount = 0;
	/// <summary>
	/// Each of these counters already starts at 0 from its initializer. Awake sets them to 0 again,
	/// except mLoadAureEffectCount, which keeps only its initializer.
	/// </summary>
	private int mLoadEnemyUnitCount = 0;
	private int mLoadBossUnitCount = 0;
	private int mLoadSkillEffectCount = 0;
	private int mLoadEnemySkillEffectCount = 0;
	private int mLoadElementCount = 0;
	private int mLoadCardCount = 0;
	private int mLoadCutInChrCount = 0;
	private int mLoadCutInFinishCount = 0;
	private int mLoadGeneralCount = 0;
	private int mLoadAureEffectCount = 0;
	/// <summary>
	/// Awake sets this to 5 and mFriendCardIndex to -1; neither has an initializer, so before Awake
	/// runs they hold 0.
	/// </summary>
	private int mBaseCardNum;
	private int mFriendCardIndex;
	private int mLoadBulletCount = 0;
	/// <summary>
	/// Public, but Awake resets it to 0, as it does mLoadAtkSeCountMax; a value set in the
	/// Inspector does not survive startup.
	/// </summary>
	public int mLoadBulletCountMax = 0;
	public int[] mLoadBulletList;
	private int mLoadAtkSeCount = 0;
	public int mLoadAtkSeCountMax = 0;
	public int[] mLoadAtkSeList;
	public AudioClip[] mAtkSeClip;

	public UITexture mEventTexture;

	// ロードファイル数
	private int mNowFile = 0;
	/// <summary>
	/// Awake resets both file counters to 0.
	/// </summary>
	private int mMaxFile = 0;

	// collabo
	public UI2DSprite mCollaboChr;
	public AudioClip mCollaboSe0;
	public AudioClip mCollaboSe1;

	// wave
	public GameObject m1stWaveObj;
	public GameObject m2ndWaveObj;
	public GameObject mFinalWaveObj;
	public AudioClip mWaveSe;

	// duel sprite
	public Sprite[] mDuelSprite;
	/// <summary>
	/// Index of each sprite in mDuelSprite (the BCData DuelSpriteData list).
	/// </summary>
	public enum enDUEL_SPR_ID
	{
		/// <summary>
		/// AUTO_OFF is 0 and each entry counts up by one, so RESULT_DOOR is 9. Inserting or
		/// reordering entries shifts every later index into mDuelSprite.
		/// </summary>
		AUTO_OFF = 0,
		AUTO_ON,
		RESULT_BACK,
		RESULT_OBJ_01,
		RESULT_OBJ_02,
		UNKNOWN_03,
		RESULT_OBJ_04,
		UNKNOWN_05,
		UNKNOWN_06,
		RESULT_DOOR,
	}

	// fever max
	public GameObject mFavoMaxObj;

	// navi chr
	public StoryChr mPoseNaviChr;
	public UI2DSprite mNaviChrWin;
	public UI2DSprite mNaviChrLose;
	public AudioClip mNaviVoiceWin;
	public AudioClip mNaviVoiceLose;

	// 初期化演出用
	public GameObject mInitEffectObj;

	public AudioClip mMainBgmClip;
	public AudioClip mBossBgmClip;

	public GameObject[] mSceneEffectObj;
	public GameObject[] mExSkillObj;
	public GameObject[] mExSkillGvgObj;

	public List<ExSkillObjectParam> mExSkillObjectData = new List<ExSkillObjectParam>();

	public AudioClip[] mVoiceClip;
	public AudioClip[] mSkillClip;
	private Texture2D[] mCutInTex;

	public Sprite[] mCutInChrSprite;
	public Sprite[] mCutInFinishSprite;

	/// <summary>
	/// These parameter arrays have no initializer and are not allocated in Awake, so they stay null
	/// until something assigns them.
	/// </summary>
	public sArmyParam[] mPlayerArmyParam;
	public sArmyParam[] mEnemyArmyParam;
	public sBossParam[] mBossParam;
	public sArmyParam[] mClanArmyParam;
	public sBulletParam[] mPlayerBulletParam;
	public sBulletParam[] mEnemyBulletParam;
	public sBulletParam[] mBossBulletParam;
	public sBulletParam[] mClanBulletParam;
	public sSkillParam[] mPlayerSkillParam;
	public sSkillParam[] mEnemySkillParam;
	public sBattleDropItemParam[] mEnemyDropItemParam;
	public sBattleDropItemParam[] mBossDropItemParam;

	public float[] mEnemySkillDamageRate;

	public string[] mGvGEnemyName;
	public string[] mGvGEnemyUnitName;

	/// <summary>
	/// Starts at -1 from its initializer; Awake does not reset it.
	/// </summary>
	public int mCollaboID = -1;

	public Sprite[] mPlayerSprite;
	public Sprite[] mSkillSprite;
	public int mEnableBadgeNum;
	public int mEnableItemNum;
	public bool[] mEnableBadgeList;
	public bool[] mEnableItemList;
	public int[] mSkillSeList;

	// キラー補正フラグ
	public bool[] mKillerUnitFlag;
	public float[] mKillerAtkRate;

	// ヘルプ分キラー補正フラグ
	public bool[] mKillerHelpUnitFlag;
	public float[] mKillerHelpAtkRate;

	// for debug
	public int mBaseCost;
	public int mBaseGeneralHp;

	private int mCalcHp;
	private int mCalcAtk;
	private int mCalcDef;
	private float mCalcAttackSpeed;
	private float mCalcMoveSpeed;
	private int mCalcCritical;
	private float mCalcSkillCost;

	private int mCalcAvoid;
	private int mLeaderSkillSp;
	private int mLeaderSkillSpValue;
	private int mLeaderSkillSpTarget;

	private int mCalcEnemyAtk;

	private int mGvGCalcPlayerAtk;
	private int mCalcBossAtk;

	private int mDataUnitSkillMax;
	private int mDataUnitEnemySkillMax;

	// GvG
	public bool mGvGModeFlag;
	public bool mSubjugationFlag;
	public bool mMatchlessModeFlag;
	public bool mArenaModeFlag;
	public bool mTowerModeFlag;
	public bool mGvgBossModeFlag;

	private int mGvGStartIconCount;

	private int mGvGEnemyCalcHp;
	private int mGvGEnemyCalcAtk;
	private int mGvGEnemyCalcDef;
	private float mGvGEnemyCalcAttackSpeed;
	private float mGvGEnemyCalcMoveSpeed;
	private int mGvGEnemyCalcCritical;
	private float mGvGEnemyCalcSkillCost;
	private int mGvGEnemyCalcAvoid;

	public Font mFont;

	// 生成禁止 Unit用フラグ
	public bool mUseUnitBarrier = false;
	public bool mUseUnitSlow = false;
	public bool mUseUnitDark = false;
	public bool mUseUnitAtkUp;
	public bool mUseUnitAtkDown;
	public bool mUseUnitDefUp;
	public bool mUseUnitDefDown;
	public bool mUseUnitAtkSlow = false;
	public bool mUseUnitCover = false;

	// 残りHP1のタワー把握用
	public bool mLastBossBattle = false;
	/// <summary>
	/// Reset to false in Awake as well as by its initializer.
	/// </summary>
	private bool mRaidUnitFlag = false;		// レイドでプレイヤー出撃フラグ

	// Load Flag
	private bool mLoadFileInitFlag;
	private bool mBundleErrorFlag;
	private bool mLoadPlayerUnitFlag;
	private bool mLoadEnemyUnitFlag;
	private bool mLoadBossUnitFlag;
	private bool mLoadBulletFlag;
	private bool mLoadBgFlag;
	private bool mLoadCardImageFlag;
	private bool mLoadVoiceDataFlag;
	public bool mLoadSkillSeDataFlag;
	private bool mLoadCommonEffectFlag;
	private bool mLoadCommonDataFlag;
	private bool mLoadSkillEffectFlag;
	private bool mLoadEnemySkillEffectFlag;
	private bool mLoadRaidEffectFlag;
	private bool mLoadElementEffectFlag;
	private bool mLoadElementAtkFlag;
	private bool mLoadElementEnemyAtkFlag;
	private bool mLoadSceneEffectFlag;
	private bool mLoadCutInChrFlag;
	private bool mLoadCutInFinishFlag;
	private bool mLoadGeneralFlag;
	private bool mLoadEventFlag;
	private bool mLoadInitDataFlag;
	private bool mLoadAtkSeFlag;
	private bool mLoadCollaboFlag;
	private bool mLoadWaveFlag;
	private bool mLoadDuelSpriteFlag;
	private bool mLoadNaviChrFlag;
	private bool mLoadAuraEffectFlag;
	private bool mLoadAuraFavoFlag;
	private bool mCheckAuraEffectFlag;
	private bool mLoadExSkillFlag;
	private bool mLoadEndFlag;
	public bool mGetEventFlag;

	// Unload List
	private int[] mUnloadList;
	private int mUnloadListCount;

	// AssetBundle
	private AssetBundleObjects m_AssetBundleObjects;
	private bool mBundleLoadFlag;

	// Sound
	private bool mLoadSoundStart;
	private int mLoadSoundCount;
	private AssetBundleObjects m_SoundAssetBundleObjects;
	private bool mSoundBundleLoadFlag;

	/// <summary>
	/// Five parallel per-slot arrays indexed the same way. Awake allocates each with length 5 and
	/// sets IDs and start IDs to -1, max and count to 0, and the flags to false.
	/// </summary>
	private AssetBundleObjects[] m_SePlayerAssetBundleObjects;
	private int[] mSePlayerAssetBundleID;
	public int[] mSePlayerStartID;
	public int[] mSePlayerMax;
	private int[] mSePlayerCount;
	public bool[] mSePlayerEnd;
	private bool[] mSePlayerBundleLoadFlag;

	/// <summary>
	/// Awake resets the boss SE slot the same way as one player slot: no object, ID -1, start ID
	/// -1, max and count 0, flags false.
	/// </summary>
	private AssetBundleObjects m_SeBossAssetBundleObjects;
	public int mSeBossStartID;
	public int mSeBossMax;
	private int mSeBossCount;
	public bool mSeBossEnd;
	private bool mSeBossBundleLoadFlag;

	// Element Data
	private bool mLoadElementDataStart;
	private AssetBundleObjects m_ElementDataAssetBundleObjects;
	private bool mElementDataBundleLoadFlag;

	// Skill Effect
	private bool mLoadSkillEffectStart;
	private AssetBundleObjects m_SkillEffectAssetBundleObjects;
	private bool mSkillEffectBundleLoadFlag;

	private bool mLoadEnemySkillEffectStart;
	private AssetBundleObjects m_EnemySkillEffectAssetBundleObjects;
	private bool mEnemySkillEffectBundleLoadFlag;

	// Raid Effect
	private bool mLoadRaidEffectStart;
	private AssetBundleObjects m_RaidEffectAssetBundleObjects;
	private bool mRaidEffectBundleLoadFlag;

	// Cutin
	private bool mLoadCutinStart;
	private AssetBundleObjects m_CutinAssetBundleObjects;
	private bool mCutinBundleLoadFlag;

	// Common
	private bool mLoadCommonStart;
	private AssetBundleObjects m_CommonAssetBundleObjects;
	private bool mCommonBundleLoadFlag;

	// Battle
	private bool mLoadBattleStart;
	private AssetBundleObjects m_BattleAssetBundleObjects;
	private bool mBattleBundleLoadFlag;

	// Init
	private bool mLoadInitStart;
	private AssetBundleObjects m_InitAssetBundleObjects;
	private bool mInitBundleLoadFlag;

	// Atk Se
	private bool mAtkSeBundleLoadFlag;
	private AssetBundleObjects m_AtkSeAssetBundleObjects;
	private int mClanAtkSeCount;

	// Collabo
	private bool mLoadCollaboStart;
	private AssetBundleObjects m_CollaboAssetBundleObjects;
	private bool mCollaboBundleLoadFlag;

	// Wave
	private bool mLoadWaveStart;
	private AssetBundleObjects m_WaveAssetBundleObjects;
	private bool mWaveBundleLoadFlag;

	// Duel Sprite
	private bool mLoadDuelSpriteStart;
	private AssetBundleObjects m_DuelSpriteAssetBundleObjects;
	private bool mDuelSpriteBundleLoadFlag;

	// Navi Chr
	private bool mLoadNaviChrStart;
	private AssetBundleObjects m_NaviChrAssetBundleObjects;
	private bool mNaviChrBundleLoadFlag;

	// Aura Effect
	private bool mLoadAuraEffectStart;
	private AssetBundleObjects m_AuraEffectAssetBundleObjects;
	private bool mAuraEffectBundleLoadFlag;

	// Favo
	private bool mLoadFavoStart;
	private AssetBundleObjects m_FavoAssetBundleObjects;
	private bool mFavoBundleLoadFlag;

	// Ex Skill
	private bool mLoadExSkillStart;
	private AssetBundleObjects m_ExSkillAssetBundleObjects;
	private bool mExSkillBundleLoadFlag;
	/// <summary>
	/// Not reset in Awake; it starts at the int default of 0.
	/// </summary>
	private int mExSkillLoadStep;

	// アリーナ
	public int mArenaEnemySkillS;
	public int mArenaEnemySkillE;
	public int[] mDuelEnemyIndex;

	// State
	private LOAD_STATE mLoadState;
	private ELEMENT_DATA_STATE mEffectDataState;
	private CUTIN_STATE mCutinState;
	private ELEMENT_STATE mElementState;
	private BATTLE_STATE mBattleState;
	private COLLABO_STATE mCollaboState;
	private NAVICHR_STATE mNaviChrState;

	/// <summary>
	/// The six entries start false from array creation; Awake does not reallocate or clear this
	/// array.
	/// </summary>
	private bool[] mUseAuraEffectFlag = new bool[6];

	// AssetBundle ID
	private int mAssetBundleID = -1;
	private int mSoundAssetBundleID = -1;
	private int mSeBossAssetBundleID = -1;
	private int mElementDataAssetBundleID = -1;
	private int mSkillEffectAssetBundleID = -1;
	private int mEnemySkillEffectAssetBundleID = -1;
	private int mRaidEffectAssetBundleID = -1;
	private int mCutinAssetBundleID = -1;
	private int mCommonAssetBundleID = -1;
	private int mBattleAssetBundleID = -1;
	private int mInitAssetBundleID = -1;
	private int mAtkSeAssetBundleID = -1;
	private int mCollaboAssetBundleID = -1;
	private int mWaveAssetBundleID = -1;
	private int mDuelSpriteAssetBundleID = -1;
	private int mNaviChrAssetBundleID = -1;
	private int mAuraEffectAssetBundleID = -1;
	private int mFavoAssetBundleID = -1;
	private int mExSkillAssetBundleID = -1;


	// OnAwake
	void Awake()
	{
		// Unity calls Awake once when the script instance loads, before Start. Any state read
		// later therefore begins from these values, not from serialized ones, for the public
		// fields written here.
		mDataUnitSkillMax = 0;
		mDataUnitEnemySkillMax = 0;

		mRaidUnitFlag = false;

		mGvGStartIconCount = 0;

		mLoadPlayerUnitCount = 0;
		mLoadEnemyUnitCount = 0;
		mLoadBossUnitCount = 0;
		mLoadSkillEffectCount = 0;
		mLoadEnemySkillEffectCount = 0;
		mLoadElementCount = 0;
		mLoadCardCount = 0;
		mLoadCutInChrCount = 0;
		mLoadCutInFinishCount = 0;
		mLoadSoundCount = 0;
		mLoadGeneralCount = 0;
		mBaseCost = 0;
		mBaseGeneralHp = 0;

		mNowFile = 0;
		mMaxFile = 0;

		mLoadFileInitFlag = false;

		mBundleErrorFlag = false;

		mLoadPlayerUnitFlag = false;
		mLoadEnemyUnitFlag = false;
		mLoadBossUnitFlag = false;
		mLoadBulletFlag = false;
		mLoadBgFlag = false;
		mLoadCardImageFlag = false;
		mLoadVoiceDataFlag = false;
		mLoadSkillSeDataFlag = false;
		mLoadCommonEffectFlag = false;
		mLoadCommonDataFlag = false;
		mLoadSkillEffectFlag = false;
		mLoadEnemySkillEffectFlag = false;
		mLoadRaidEffectFlag = false;
		mLoadElementEffectFlag = false;
		mLoadElementAtkFlag = false;
		mLoadElementEnemyAtkFlag = false;
		mLoadSceneEffectFlag = false;
		mLoadCutInChrFlag = false;
		mLoadCutInFinishFlag = false;
		mLoadGeneralFlag = false;
		mLoadEventFlag = false;
		mGetEventFlag = false;
		mLoadInitDataFlag = false;
		mLoadAtkSeFlag = false;
		mLoadCollaboFlag = false;
		mLoadWaveFlag = false;
		mLoadDuelSpriteFlag = false;
		mLoadNaviChrFlag = false;
		mLoadAuraEffectFlag = false;
		mLoadAuraFavoFlag = false;
		mCheckAuraEffectFlag = false;
		mLoadExSkillFlag = false;
		mLoadEndFlag = false;

		mGvGModeFlag = false;
		mGvgBossModeFlag = false;
		mSubjugationFlag = false;
		mMatchlessModeFlag = false;
		mArenaModeFlag = false;
		mTowerModeFlag = false;

		mBundleLoadFlag = false;

		// 召喚禁止
		mUseUnitBarrier = false;
		mUseUnitSlow = false;
		mUseUnitDark = false;
		// The attack and defense up/down units start enabled while the other unit types start
		// disabled.
		mUseUnitAtkUp = true;
		mUseUnitAtkDown = true;
		mUseUnitDefUp = true;
		mUseUnitDefDown = true;
		mUseUnitAtkSlow = false;
		mUseUnitCover = false;

		mLastBossBattle = false;

		// The element and main load state machines begin at their first steps here; the other five
		// state fields are set further down beside their bundle flags.
		mElementState = ELEMENT_STATE.eSET_ELEMENT;
		mLoadState = LOAD_STATE.ePLAYER_LOAD;

		// Sets the base card count to 5 and the friend card index to -1.
		mBaseCardNum = 5;
		mFriendCardIndex = -1;

		mLoadBulletCount = 0;
		mLoadBulletCountMax = 0;
		mLoadAtkSeCount = 0;
		mLoadAtkSeCountMax = 0;

		mLoadRaidEffectCount = 0;
		mLoadRaidEffectCountMax = 0;

		// キラー補正初期化
		mKillerUnitFlag = new bool[5];
		mKillerAtkRate = new float[5];
		mKillerHelpUnitFlag = new bool[25];
		mKillerHelpAtkRate = new float[25];

		// Sound
		mLoadSoundStart = false;
		mLoadSoundCount = 0;
		mSoundBundleLoadFlag = false;

		m_SePlayerAssetBundleObjects = new AssetBundleObjects[5];
		mSePlayerAssetBundleID = new int[5];
		
		mSePlayerStartID = new int[5];
		mSePlayerMax = new int[5];
		mSePlayerCount = new int[5];
		mSePlayerEnd = new bool[5];
		mSePlayerBundleLoadFlag = new bool[5];

		// One loop fills both the SE slot arrays and the per-unit killer arrays, because all of
		// them have length 5. If either length changes, the loop must be split, or it will skip
		// entries or throw IndexOutOfRangeException.
		for( int i = 0; i < 5; i++ )
		{
			// Clears the cached bundle object and ID for this slot; -1 cannot collide with any
			// non-negative index.
			m_SePlayerAssetBundleObjects[i] = null;
			mSePlayerAssetBundleID[i] = -1;
		
			mSePlayerStartID[i] = -1;
			mSePlayerMax[i] = 0;
			mSePlayerCount[i] = 0;
			mSePlayerEnd[i] = false;
			mSePlayerBundleLoadFlag[i] = false;

			mKillerUnitFlag[i] = false;
			// A rate of 1.0f keeps an untouched slot neutral if it is applied as a multiplier,
			// where the C# default of 0 would zero the result.
			mKillerAtkRate[i] = 1.0f;
		}

		// Separate loop because the help-killer arrays hold 25 entries, not 5.
		for( int i = 0; i < 25; i++ )
		{
			mKillerHelpUnitFlag[i] = false;
			mKillerHelpAtkRate[i] = 1.0f;
		}

		m_SeBossAssetBundleObjects = null;
		mSeBossAssetBundleID = -1;
		
		mSeBossStartID = -1;
		mSeBossMax = 0;
		mSeBossCount = 0;
		mSeBossEnd = false;
		mSeBossBundleLoadFlag = false;

		mLoadElementDataStart = false;
		mElementDataBundleLoadFlag = false;
		// Element data loading starts at the element-effect step.
		mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_EFFECT_LOAD;

		mLoadSkillEffectStart = false;
		mSkillEffectBundleLoadFlag = false;

		mLoadEnemySkillEffectStart = false;
		mEnemySkillEffectBundleLoadFlag = false;

		mLoadRaidEffectStart = false;
		mRaidEffectBundleLoadFlag = false;

		mLoadCutinStart = false;
		mCutinBundleLoadFlag = false;
		// Cut-in loading starts at the character step.
		mCutinState = CUTIN_STATE.eCUTIN_CHR_LOAD;

		mLoadCommonStart = false;
		mCommonBundleLoadFlag = false;

		mLoadBattleStart = false;
		mBattleBundleLoadFlag = false;
		// Battle asset loading starts at the background step.
		mBattleState = BATTLE_STATE.eBG_LOAD;

		mLoadInitStart = false;
		mInitBundleLoadFlag = false;

		mAtkSeBundleLoadFlag = false;

		mClanAtkSeCount = 0;

		mLoadCollaboStart = false;
		mCollaboBundleLoadFlag = false;
		// Collabo loading starts at the character step.
		mCollaboState = COLLABO_STATE.eCHR_COLLABO;

		mLoadWaveStart = false;
		mWaveBundleLoadFlag = false;

		mLoadDuelSpriteStart = false;
		mDuelSpriteBundleLoadFlag = false;

		mLoadNaviChrStart = false;
		mNaviChrBundleLoadFlag = false;
		// Navi character loading starts at the pose-character step.
		mNaviChrState = NAVICHR_STATE.ePOSE_CHR_LOAD;

		mLoadExSkillStart = false;
		mExSkillBundleLoadFlag = false;

		// アリーナ
		mArenaEnemySkillS = 0;
		mArenaEnemySkillE = 0;
	
		// Unload List
		mUnloadList = new int[300];
		for( int i = 0; i < 300; ++i )
		{
			mUnloadList[i] = -1;
		}

		// The count starts at 0, so the unload list begins empty even though all 300 slots are
		// allocated.
		mUnloadListCount = 0;
	}
}

/*
 * Runs the battle result screen as a state machine that advances once per frame from Update.
 * OnEnable reads the battle mode flags on mBattleManager (GvG, subjugation, matchless, arena with
 * or without a duel event, tower, or a plain quest) and picks the title object and the starting
 * state. For each mode, an Init method fills its panel once mBattleManager.IsEndClearConnect() is
 * true. An Effect method, polled every frame, then reveals or counts up one value at a time and
 * returns true when it is done. Counters and saved positions sit in member fields that each Init
 * shares with its Effect, so Init must run first. The last tap fades mFade to opaque, destroys the
 * battle root and loads BattleEndScene with BattleData.NextSceneName set, and the whole machine
 * pauses while the MVP panel is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
public class ResultMenu : MonoBehaviour
{
    //--------------------------------------------------------------
    const int NORMAL_IND = 0;
    const int ADD_IND = 1;
    const int ONLY_IND = 2;
    /// <summary>
    /// Amount CheckEndEffect adds to the fade alpha on each call, so the cover goes from clear to
    /// opaque in about ten frames.
    /// </summary>
    const float ADD_ALPHA = 0.1f;
    /// <summary>
    /// Scales the 0..1 gage rate to the integer shown by mExpGageScoreManager. The cast truncates,
    /// so a rate of 0.734 shows 73.
    /// </summary>
    const float FLO_TO_INT = 100.0f;

    /// <summary>
    /// Distance the AP object starts below its layout position on panel 2. It rises AP_SPEED per
    /// frame, so with 300 and 25 it is back in place on the 12th frame.
    /// </summary>
    const float DOWN_Y = 300.0f;
    const float AP_SPEED = 25.0f;
    /// <summary>
    /// Units a '+' or cross marker moves right for each missing digit of the number beside it, so
    /// the marker follows the width of the number. Values under 1000, 100 and 10 add one, two and
    /// three shifts; the comp bonus marker allows one more level.
    /// </summary>
    const float GVG_PLUS_SLIDE = 26.0f;
    const float GVG_COMP_UP = 69.0f;
    const int GVG_COMP_ADD_SIZE = 65;
    /// <summary>
    /// Frames between revealed steps. It is also the number of frames a score count-up aims for: a
    /// maximum above 30 is added in steps of max / 30, and any smaller maximum in steps of 1.
    /// </summary>
    const int WAIT_COUNT = 30;
    
    /// <summary>
    /// Supplies every result value, mode flag, sound, UI camera and collider used here; OnEnable
    /// dereferences it at once, so it must be assigned in the scene.
    /// </summary>
    public BattleManager_Script mBattleManager;

    public GameObject mNormalTitle;
    public GameObject mGvGTitle;
    public GameObject mRaidTitle;
    public GameObject mDuelTitle;
    public GameObject mDuelLoseTitle;
    public GameObject mResult1;
    public GameObject mResult2;
    public GameObject mResult3;
    public GameObject mResultNormal;
    public GameObject mResultGvG;
    public GameObject mResultRoundGvGWin;
    public GameObject mResultRoundGvGLose;
    public GameObject mResultMatchless;
    public GameObject mResultDuel;
    public GameObject mResultTower;
    public GameObject mResultDuelEvent;
    public GameObject mResBgObj;
    public GameObject mExpGage;
    public UISprite mMissionName;
    public UILabel mQuestMsg1;
    public UILabel mQuestMsg2;

    public ScoreManager mExpGageScoreManager;
    public GameObject mTimeBonusObj;
    public GameObject mTimeBonusValObj;
    public ScoreManager mTimeBonusScoreManager;
    public GameObject mRankUpObj;

    public UILabel mExpLabel;
    public UILabel mYuniLabel;
    public UILabel mGjLabel;

    public GameObject mApObj;
    public ScoreManager mApScoreManager;

    /// <summary>
    /// Slots for panel 2. mBattleItemName and mBattleBadgeName are indexed with the same counters,
    /// so each needs at least as many entries as its slot array.
    /// </summary>
    public BattleItemSelect[] mBattleItem;
    public BattleBadgeSelect[] mBattleBadge;
    public UILabel[] mBattleItemName;
    public UILabel[] mBattleBadgeName;

    public UILabel mRankBeforeLabel;
    public UILabel mHpBeforeLabel;
    public UILabel mFriendBeforeLabel;

    public UILabel mRankNowLabel;
    public UILabel mHpNowLabel;
    public UILabel mFriendNowLabel;

    // Normal結果表示
    public GameObject mTimeObj;
    public ScoreManager mNormalTimeScoreManager;
    public UILabel[] mGetYuniLabel;
    public UILabel[] mGetOrbLabel;
    public GameObject[] mGetItemObj;
    /// <summary>
    /// Display slots for gained items on the normal panel, filled in this order: story quest drops,
    /// then badges, then items. mGetItemObj is shown with the same index, so it needs at least as
    /// many entries.
    /// </summary>
    public ResGetItem[] mResGetItem;
    public UILabel mGetApLabel;
    public ItemDetail mItemDetail;
    public EventItemDetail mEventItemDetail;
    public GameObject mClipItemObj;

    // Gvg結果表示
    public ScoreManager mBaseScoreManager;
    public ScoreManager mTimeScoreManager;
    public ScoreManager mComboBonusScoreManager;
    public ScoreManager mBases1ScoreManager;
    public ScoreManager mBases2ScoreManager;
    public ScoreManager mCompBonusScoreManager;
    public ScoreManager mAcquisitionScoreManager;
    public ScoreManager mUnitScoreManager;
    public ScoreManager mTotalScoreManager;

    public UISprite mTimePlusSp;
    public GameObject mTimePlusObj;
    public GameObject mComboPlusObj;
    public GameObject mBases1CrossObj;
    public GameObject mBases2CrossObj;
    public GameObject mCompPlusObj;
    public GameObject mUnitPlusObj;
    public GameObject mTotalCrossObj;
    public GameObject mTotalDotObj;
    public GameObject mBases1Title;
    public GameObject mBases2Title;

    public GameObject mBaseFrameObj;
    public GameObject mPointFrameObj;

    // Gvgラウンド結果表示
    public ScoreManager mWinBaseScoreManager;
    public ScoreManager mWinDamageScoreManager;
    public ScoreManager mWinUnitScoreManager;
    public ScoreManager mWinComboBonusScoreManager;
    public ScoreManager mWinAcquisitionScoreManager;
    public ScoreManager mWinTotalScoreManager;
    public GameObject mWinDamagePlusObj;
    public GameObject mWinComboPlusObj;
    public GameObject mWinUnitPlusObj;
    public GameObject mWinTotalCrossObj;
    public GameObject mWinTotalDotObj;

    public ScoreManager mLoseBaseScoreManager;
    public ScoreManager mLoseDamageScoreManager;
    public ScoreManager mLoseTotalScoreManager;
    public GameObject mLoseDamagePlusObj;


    // Matchless結果表示
    public ScoreManager mKillScoreManager;
    public ScoreManager mRKillScoreManager;
    public ScoreManager mStageScoreManager;
    public ScoreManager mKillAllScoreManager;
    public GameObject mKillPlusObj;
    public GameObject mRKillPlusObj;
    public GameObject mStagePlusObj;
    // Duel結果パース
    public AtlasNumber mChangeRankNum;
    public AtlasNumber mNowRankNum;
    public AtlasNumber mOldRankNum;
    public GameObject mChangeRankDraw;
    public GameObject mNowRankDraw;
    public GameObject mOldRankDraw;
    public GameObject mNewRecord;
    public GameObject mPlusMinusObj;
    public GameObject mUpDownObj;
    public GameObject mOldLeft;
    public GameObject mOldTop;
    public GameObject mOldRight;
    public GameObject mChangePointObj;
    public UISprite mPlusMinusSprite;
    public UI2DSprite[] mDuelSprite;
    /// <summary>
    /// Index of each duel result sprite in mDuelSprite.
    /// </summary>
    public enum enSPR_ID
    {
        BACK = 0,
        OBJ_01,
        OBJ_02,
        OBJ_03,
        OBJ_04,
        OBJ_05,
        OBJ_06,
        OBJ_07,
        OBJ_08,
        OBJ_09,
        DOOR_01,
    }

    /// <summary>
    /// Layout positions of the three duel rank drawings, saved in CheckResultDuelInit. Each step of
    /// CheckResultDuelEffect writes one back to reveal its drawing.
    /// </summary>
    private Vector3 vChangePos = new Vector3();
    private Vector3 vNowPos = new Vector3();
    private Vector3 vOldPos = new Vector3();

    // Duelイベント結果パース
    public AtlasNumber mGetPoint;
    public AtlasNumber mAllGetPoint;
    public AtlasNumber mTotalGetPoint;
    public AtlasNumber mTimeBouns;
    public GameObject mTimeBounsPlusMinus;

    public BattleMVPManager mBattleMVPManager;

    /// <summary>
    /// Delay in frames before each step of the normal, duel and duel-event panels fires. Each Init
    /// resets it to WAIT_COUNT, and a tap on the normal panel sets it to 0 so every later step
    /// fires on the next frame.
    /// </summary>
    private int mMainWait;
    private bool mEventItemFlag = false;

    /// <summary>
    /// Gage rates, each in the range 0..1 as exp over next_exp. mBaseGageVal is the rate before the
    /// battle and mNextGageVal the rate after it. mAddGageVal is the per-frame step and mGageRate
    /// the value being drawn; CalcExp fills all four.
    /// </summary>
    float mBaseGageVal;
    float mNextGageVal;
    float mAddGageVal;
    float mGageRate;
    /// <summary>
    /// mLevelUpCount is the rank gain from this battle, and mLevelNowCount is how many of those the
    /// gage has already wrapped through during the count.
    /// </summary>
    int mLevelUpCount;
    int mLevelNowCount;
    int mExpVal;
    int mExpGageVal;
    int mExpGageNextMax;
    int mTimeWaitVal;
    int mYuniWaitVal;
    int mGJWaitVal;
    int mGetYuniVal;
    int mGetGJVal;
    int mR2Wait;
    int mDrawItemMax;
    int mDrawBadgeMax;
    int mDrawItemNow;
    int mDrawBadgeNow;
    /// <summary>
    /// mApObjPos keeps the AP object's layout position, and mApObjNowPos its animated position
    /// while it rises back into place.
    /// </summary>
    Vector3 mApObjPos = new Vector3();
    Vector3 mApObjNowPos = new Vector3();

    int mNormalYuniVal;
    int mNormalYuniAddVal;
    int mNormalOrbVal;
    int mNormalOrbAddVal;
    /// <summary>
    /// mNormalGetItemCount and mNormalGetItemNum count slots shown versus slots filled on the
    /// current page. mNormalGetDrawItemCount and mNormalGetDrawItemNum count entries shown versus
    /// all gained entries; a gap in the second pair sends the panel to eNORMAL_SLIDE for another
    /// page.
    /// </summary>
    int mNormalGetItemCount;
    int mNormalGetItemNum;
    int mNormalGetDrawItemCount;
    int mNormalGetDrawItemNum;
    int mNormalApVal;
    int mNormalWait;
    bool mNormalApSe;
    bool mNormalAnimEnd;// 特殊アイテムがスライドするまでのアニメーション終了チェック

    /// <summary>
    /// Layout positions of the GvG '+' markers, saved before any shift so each frame's shift starts
    /// from the layout spot. In round layouts they are replaced by the positions of the round
    /// panel's markers.
    /// </summary>
    Vector3 mGvGTimePlusPos = new Vector3();
    Vector3 mGvGComboPlusPos = new Vector3();
    Vector3 mGvGCompPlusPos = new Vector3();
    Vector3 mGvGUnitPlusPos = new Vector3();
    /// <summary>
    /// For each GvG score, Val is the number currently shown, Max is the target read from
    /// mBattleManager, and Add is the step added per frame.
    /// </summary>
    int mGvGTimeVal;
    int mGvGComboVal;
    int mGvGBases1Val;
    int mGvGBases2Val;
    int mGvGCompVal;
    int mGvGAcquisitionVal;
    int mGvGBasePoint;
    int mGvGTimeMax;
    int mGvGComboMax;
    int mGvGBases1Max;
    int mGvGBases2Max;
    int mGvGCompMax;
    int mGvGAcquisitionMax;
    int mGvGTimeAdd;
    int mGvGComboAdd;
    int mGvGBases1Add;
    int mGvGBases2Add;
    int mGvGCompAdd;
    int mGvGAcquisitionAdd;
    int mGvGUnitVal;
    int mGvGUnitMax;
    int mGvGUnitAdd;
    /// <summary>
    /// mGvGTotalPoint holds GetGvGDeckBonus. The normal GvG layout shows it in one frame, while the
    /// round win layout counts it up through mGvGTotalPointVal.
    /// </summary>
    int mGvGTotalPoint;
    int mGvGTotalPointVal;
    int mGvGTotalPointAdd;

    int mGvgDamageBonusVal;
    int mGvgDamageBonusMax;
    int mGvgDamageBonusAdd;



    /// <summary>
    /// Matchless counterparts of the GvG fields: saved marker positions, then the shown value,
    /// maximum and per-frame step for the kill, RKill, stage and kill-all scores.
    /// </summary>
    Vector3 mMatKillPlusPos = new Vector3();
    Vector3 mMatRKillPlusPos = new Vector3();
    Vector3 mMatStagePlusPos = new Vector3();
    int mMatKillVal;
    int mMatRKillVal;
    int mMatStageVal;
    int mMatKillAllVal;
    int mMatKillMax;
    int mMatRKillMax;
    int mMatStageMax;
    int mMatKillAllMax;
    int mMatKillAdd;
    int mMatRKillAdd;
    int mMatStageAdd;
    int mMatKillAllAdd;

    public UISprite mFade;
    /// <summary>
    /// Current alpha of mFade. It starts at 0 in Awake, and only CheckEndEffect raises it.
    /// </summary>
    float mAlpha;
    Color mColor;

    /// <summary>
    /// mState is the top-level phase run by Update. Each sub-state tracks progress inside one
    /// panel's Effect method and is set by OnEnable or left at its default.
    /// </summary>
    eRESULT_STATE mState;
    eR1_STATE mR1State;
    eR2_STATE mR2State;
    eNORMAL_STATE mNORMALState;
    eGVG_STATE mGvGState;
    eMAT_STATE mMatState;
    eDUEL_STATE mDuelState;
    eDUEL_EVENT_STATE mDuelEventState;

    /// <summary>
    /// Each mode passes through INIT_x, which waits for data and fills the panel, then x, which
    /// animates, and x_WAIT, which waits for a tap. It then reaches eSTATE_END, or eSTATE_GVG_END
    /// for GvG. The first group runs the three-panel flow through mResult1, mResult3 and mResult2.
    /// </summary>
    enum eRESULT_STATE
    {
        eSTATE_INIT = 0,
        eSTART_RESUT1,
        eSTART_RESUT1_WAIT,
        eSTATE_NEXT,
        eSTATE_RANKUP,
        eSTART_RESUT2,
        eSTART_RESUT2WAIT,
        eSTATE_END,
        eSTATE_INIT_NORMAL,
        eSTATE_NORMAL,
        eSTATE_NORMAL_WAIT,
        eSTATE_INIT_GVG,
        eSTATE_GVG,
        eSTATE_GVG_WAIT,
        eSTATE_GVG_END,
        eSTATE_INIT_MAT,
        eSTATE_MAT,
        eSTATE_MAT_WAIT,
        eSTATE_INIT_DUEL,
        eSTATE_DUEL,
        eSTATE_DUEL_WAIT,
        eSTATE_INIT_DUEL_EVENT,
        eSTATE_DUEL_EVENT,
        eSTATE_DUEL_EVENT_WAIT,

        eSTATE_NUM
    }
    /// <summary>
    /// Steps of panel 1: exp count-up, optional time bonus, money gain, then orb gain. eR1_NUM
    /// marks it finished, and no case handles it.
    /// </summary>
    enum eR1_STATE
    {
        eR1_EXP = 0,
        eR1_TIME,
        eR1_YUNI,
        eR1_GJ,

        eR1_NUM
    }
    enum eR2_STATE
    {
        eR2_ITEM = 0,
        eR2_AP,

        eR2_NUM
    }


    /// <summary>
    /// Steps of the normal panel. eNORMAL_ITEM_D pauses while an item detail is open, and
    /// eNORMAL_SLIDE pages to the next set of gained items. eNORMAL_EVENT is the state left after
    /// the event item detail is opened.
    /// </summary>
    enum eNORMAL_STATE
    {
        eNORMAL_TIME = 0,
        eNORMAL_YUNI,
        eNORMAL_ORB,
        eNORMAL_ITEM,
        eNORMAL_ITEM_D,
        eNORMAL_AP,
        eNORMAL_EVENT,
        eNORMAL_SLIDE,

        eNORMAL_NUM
    }
    /// <summary>
    /// Steps of the GvG panel. The normal layout uses them as named, while the round layouts reuse
    /// the same values for other scores in the order given in CheckResultGvGEffect.
    /// </summary>
    enum eGVG_STATE
    {
        eGVG_TIME = 0,
        eGVG_COMBO,
        eGVG_BASES,
        eGVG_COMP,
        eGVG_ACQ,
        eGVG_UNIT,
        eGVG_TOTAL,

        eGVG_NUM
    }
    enum eMAT_STATE
    {
        eMAT_KILL = 0,
        eMAT_RKILL,
        eMAT_STAGE,
        eMAT_KILLALL,

        eMAT_NUM
    }
    /// <summary>
    /// Duel reveal steps: rank change, then current rank, then the best rank or the new-record
    /// object.
    /// </summary>
    enum eDUEL_STATE
    {
        eDUEL_CHANGE = 0,
        eDUEL_NOW,
        eDUEL_RECORD,

        eDUEL_NUM
    }
    /// <summary>
    /// Duel event reveal steps: event point, time bonus, all point, then total point.
    /// </summary>
    enum eDUEL_EVENT_STATE
    {
        eDUEL_EVENT_POINT = 0,
        eDUEL_EVENT_TIME,
        eDUEL_EVENT_ALL,
        eDUEL_EVENT_TOTAL,

        eDUEL_EVENT_NUM
    }

    /// <summary>
    /// Zeroes every counter and makes mFade fully transparent by keeping its white color at alpha
    /// 0. mFade must be assigned before Awake runs.
    /// </summary>
    void Awake()
    {
        mBaseGageVal = 0.0f;
        mNextGageVal = 0.0f;
        mAddGageVal = 0.0f;
        mGageRate = 0.0f;
        mLevelUpCount = 0;
        mLevelNowCount = 0;
        mExpVal = 0;
        mExpGageVal = 0;
        mExpGageNextMax = 0;
        mTimeWaitVal = 0;
        mYuniWaitVal = 0;
        mGJWaitVal = 0;
        mGetYuniVal = 0;
        mGetGJVal = 0;
        mR2Wait = 0;
        mDrawItemMax = 0;
        mDrawBadgeMax = 0;
        mDrawItemNow = 0;
        mDrawBadgeNow = 0;

        mNormalYuniVal = 0;
        mNormalYuniAddVal = 0;
        mNormalOrbVal = 0;
        mNormalOrbAddVal = 0;
        mNormalGetItemCount = 0;
        mNormalGetItemNum = 0;
        mNormalGetDrawItemCount = 0;
        mNormalGetDrawItemNum = 0;
        mNormalApVal = 0;
        mNormalWait = 0;
        mNormalApSe = false;
        mNormalAnimEnd = false;

        mGvGTimeVal = 0;
        mGvGComboVal = 0;
        mGvGBases1Val = 0;
        mGvGBases2Val = 0;
        mGvGCompVal = 0;
        mGvGAcquisitionVal = 0;
        mGvGBasePoint = 0;
        mGvGTimeMax = 0;
        mGvGComboMax = 0;
        mGvGBases1Max = 0;
        mGvGBases2Max = 0;
        mGvGCompMax = 0;
        mGvGAcquisitionMax = 0;
        mGvGTimeAdd = 0;
        mGvGComboAdd = 0;
        mGvGBases1Add = 0;
        mGvGBases2Add = 0;
        mGvGCompAdd = 0;
        mGvGAcquisitionAdd = 0;
        mGvGUnitVal = 0;
        mGvGUnitMax = 0;
        mGvGUnitAdd = 0;
        mGvGTotalPoint = 0;
        mGvGTotalPointAdd = 0;
        mGvGTotalPointVal = 0;
        mGvgDamageBonusAdd = 0;
        mGvgDamageBonusMax = 0;
        mGvgDamageBonusVal = 0;

        mMatKillVal = 0;
        mMatRKillVal = 0;
        mMatStageVal = 0;
        mMatKillAllVal = 0;
        mMatKillMax = 0;
        mMatRKillMax = 0;
        mMatStageMax = 0;
        mMatKillAllMax = 0;
        mMatKillAdd = 0;
        mMatRKillAdd = 0;
        mMatStageAdd = 0;
        mMatKillAllAdd = 0;

        mAlpha = 0.0f;
        mColor = new Color(1.0f, 1.0f, 1.0f, mAlpha);
        mFade.color = mColor;

        // Gives the first delayed step its full delay even before any Init has run.
        mMainWait = WAIT_COUNT;
    }

    /// <summary>
    /// Casts a ray from the UI camera through touch 0's screen position and returns true if it hits
    /// the MVP button's collider within 100 units. Update only calls it on a frame where touch 0
    /// went down.
    /// </summary>
    bool MVP_TouchCheck()
    {
        // カメラからTouchした位置へのレイを飛ばす

        Ray ray = mBattleManager.GetUICamera().ScreenPointToRay(BattleInput.GetPosition(0));
        RaycastHit hit;
        if (mBattleManager.GetMVPButtonCollider().Raycast(ray, out hit, 100.0f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same ray test as MVP_TouchCheck, against the MVP close button's collider.
    /// </summary>
    bool MVPClose_TouchCheck()
    {
        // カメラからTouchした位置へのレイを飛ばす
        Ray ray = mBattleManager.GetUICamera().ScreenPointToRay(BattleInput.GetPosition(0));
        RaycastHit hit;

        // Rayが閉じるボタンに当たったかどうか
        if (mBattleManager.GetMVPCloseButtonCollider().Raycast(ray, out hit, 100.0f))
        {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {

        // While the MVP panel is closed, a tap on its button opens it with a sound and skips this
        // frame's result step. While it is open, only its close button is checked, and the result
        // state machine does not advance at all.
        if (mBattleMVPManager.isActive == false)
        {
            if (BattleInput.GetTouchDown(0) && MVP_TouchCheck())
            {
                mBattleManager.GetAudioManager().PlaySe(13);
                mBattleMVPManager.Set(mBattleManager);
                return;
            }
        }
        else
        {
            if (BattleInput.GetTouchDown(0) && MVPClose_TouchCheck())
            {
                mBattleManager.GetAudioManager().PlaySe(13);
                mBattleMVPManager.Close();
            }
            return;
        }

        // Each case advances by at most one phase per frame, and each Effect method is polled
        // until it returns true.
        switch (mState)
        {
            // Three-panel flow: panel 1 shows exp, money and orbs. Panel 3 shows the rank-up only
            // when IsLevelUp is true. Panel 2 shows items, badges and AP.
            case eRESULT_STATE.eSTATE_INIT:
                InitResut1();
                mState = eRESULT_STATE.eSTART_RESUT1;
                break;

            case eRESULT_STATE.eSTART_RESUT1:
                // After a level-up, the flow waits for a tap and opens the rank-up panel before
                // eSTATE_NEXT. Otherwise it goes straight to eSTATE_NEXT, where CheckResult2Init
                // waits for its own tap.
                if (CheckResult1Effect())
                {
                    if (mBattleManager.IsLevelUp() == false)
                    {
                        mState = eRESULT_STATE.eSTATE_NEXT;
                    }
                    else
                    {
                        mState = eRESULT_STATE.eSTART_RESUT1_WAIT;
                    }
                }
                break;

            case eRESULT_STATE.eSTART_RESUT1_WAIT:
                if (BattleInput.GetTouchDown(0))
                {
                    mState = eRESULT_STATE.eSTATE_RANKUP;
                }
                break;

            case eRESULT_STATE.eSTATE_NEXT:
                if (CheckResult2Init())
                {
                    mState = eRESULT_STATE.eSTART_RESUT2;
                }
                break;

            case eRESULT_STATE.eSTATE_RANKUP:
                CheckResult3Init();
                mState = eRESULT_STATE.eSTATE_NEXT;
                break;

            case eRESULT_STATE.eSTART_RESUT2:
                if (CheckResult2Effect())
                {
                    mState = eRESULT_STATE.eSTART_RESUT2WAIT;
                }
                break;

            case eRESULT_STATE.eSTART_RESUT2WAIT:
                if (BattleInput.GetTouchDown(0))
                {
                    mState = eRESULT_STATE.eSTATE_END;
                }
                break;

            case eRESULT_STATE.eSTATE_END:
                // Outside arena and tower modes, the screen fades out only if the support user is
                // already a friend, a guild member or an NPC, or if the friend list is full.
                // Otherwise the friend selection object is shown and the result objects are
                // hidden, and mState stays at eSTATE_END.
                if (mBattleManager.GetArenaModeFlag() == false && mBattleManager.GetTowerModeFlag() == false)
                {
                    if (dataContainer.SupportUser.is_friend != 0 || dataContainer.SupportUser.is_guild != 0 || dataContainer.SupportUser.is_npc != 0 || (dataContainer.UserBase.friend_count >= dataContainer.UserBase.friend_count_max))
                    {
                        if (CheckEndEffect())
                        {
                            // The battle root is destroyed and unused assets unloaded only on the
                            // frame the fade reports full opacity.
                            Destroy(mBattleManager.mBattleRoot.gameObject);
                            Resources.UnloadUnusedAssets();
                            // StoryEndFlag selects the scene name: MyPage, which also clears
                            // StoryStartFlag, or Story. It is stored in BattleData.NextSceneName
                            // before BattleEndScene is loaded.
                            if (BattleData.StoryEndFlag == false)
                            {
                                BattleData.StoryStartFlag = false;
                                BattleData.NextSceneName = "MyPage";
                                SceneManager.LoadScene("BattleEndScene");
                            }
                            else
                            {
                                BattleData.NextSceneName = "Story";
                                SceneManager.LoadScene("BattleEndScene");
                            }
                        }
                    }
                    else
                    {
                        mBattleManager.GetFriendSelectObj().SetActive(true);
                        mBattleManager.GetResultObj().SetActive(false);
                        mResBgObj.SetActive(false);
                    }
                }
                else
                {
                    // Arena and tower modes skip the support user check and fade out directly,
                    // choosing the scene name the same way as the branch above.
                    if (CheckEndEffect())
                    {
                        Destroy(mBattleManager.mBattleRoot.gameObject);
                        Resources.UnloadUnusedAssets();
                        if (BattleData.StoryEndFlag == false)
                        {
                            BattleData.StoryStartFlag = false;
                            BattleData.NextSceneName = "MyPage";
                            SceneManager.LoadScene("BattleEndScene");
                        }
                        else
                        {
                            BattleData.NextSceneName = "Story";
                            SceneManager.LoadScene("BattleEndScene");
                        }
                    }
                }
                break;

            case eRESULT_STATE.eSTATE_INIT_NORMAL:
                // Waits here until mBattleManager.IsEndClearConnect() returns true, so
                // CheckResultNormalInit reads dataContainer only after that point.
                if (mBattleManager.IsEndClearConnect())
                {
                    CheckResultNormalInit();
                    mState = eRESULT_STATE.eSTATE_NORMAL;
                }
                break;

            case eRESULT_STATE.eSTATE_NORMAL:
                if (CheckResultNormalEffect())
                {
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_NORMAL_WAIT;
                }
                break;

            case eRESULT_STATE.eSTATE_NORMAL_WAIT:
                // In matchless mode, a tap moves at once to the matchless panel with no minimum
                // wait. Otherwise taps are ignored until mNormalWait passes WAIT_COUNT, so leaving
                // needs a tap at least 31 frames after the animation ended. The counter is then
                // held at WAIT_COUNT so it stops growing.
                if (mBattleManager.GetMatchlessModeFlag() == false)
                {
                    mNormalWait++;
                    if (mNormalWait > WAIT_COUNT)
                    {
                        mNormalWait = WAIT_COUNT;
                        if (BattleInput.GetTouchDown(0))
                        {
                            mState = eRESULT_STATE.eSTATE_END;
                        }
                    }
                }
                else
                {
                    if (BattleInput.GetTouchDown(0))
                    {
                        mState = eRESULT_STATE.eSTATE_INIT_MAT;
                    }
                }
                break;

            case eRESULT_STATE.eSTATE_INIT_GVG:
                if (mBattleManager.IsEndClearConnect())
                {
                    CheckResultGvGInit();
                    mState = eRESULT_STATE.eSTATE_GVG;
                }
                break;

            case eRESULT_STATE.eSTATE_GVG:
                if (CheckResultGvGEffect())
                {
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_GVG_WAIT;
                }
                break;

            case eRESULT_STATE.eSTATE_GVG_WAIT:
                mNormalWait++;
                if (mNormalWait > WAIT_COUNT)
                {
                    mNormalWait = WAIT_COUNT;
                    if (BattleInput.GetTouchDown(0))
                    {
                        mState = eRESULT_STATE.eSTATE_GVG_END;
                    }
                }
                break;

            // GvG results always return to MyPage once the fade completes, and both story flags
            // are cleared.
            case eRESULT_STATE.eSTATE_GVG_END:
                if (CheckEndEffect())
                {
                    Destroy(mBattleManager.mBattleRoot.gameObject);
                    Resources.UnloadUnusedAssets();
                    BattleData.StoryStartFlag = false;
                    BattleData.StoryEndFlag = false;
                    BattleData.NextSceneName = "MyPage";
                    SceneManager.LoadScene("BattleEndScene");
                }
                break;

            // Reached from the normal panel in matchless mode. The matchless Init hides
            // mResultNormal and shows mResultMatchless.
            case eRESULT_STATE.eSTATE_INIT_MAT:
                if (mBattleManager.IsEndClearConnect())
                {
                    CheckResultMatchlessInit();
                    mState = eRESULT_STATE.eSTATE_MAT;
                }
                break;

            case eRESULT_STATE.eSTATE_MAT:
                if (CheckResultMatchlessEffect())
                {
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_MAT_WAIT;
                }
                break;

            case eRESULT_STATE.eSTATE_MAT_WAIT:
                mNormalWait++;
                if (mNormalWait > WAIT_COUNT)
                {
                    mNormalWait = WAIT_COUNT;
                    if (BattleInput.GetTouchDown(0))
                    {
                        mState = eRESULT_STATE.eSTATE_END;
                    }
                }
                break;

            case eRESULT_STATE.eSTATE_INIT_DUEL:
                if (mBattleManager.IsEndClearConnect())
                {
                    CheckResultDuelInit();
                    mState = eRESULT_STATE.eSTATE_DUEL;
                }
                break;

            case eRESULT_STATE.eSTATE_DUEL:
                if (CheckResultDuelEffect())
                {
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_DUEL_WAIT;
                }
                break;

            // Tower mode also passes through here, because CheckResultDuelEffect returns true at
            // once for it; only the wait and the closing tap remain.
            case eRESULT_STATE.eSTATE_DUEL_WAIT:
                mNormalWait++;
                if (mNormalWait > WAIT_COUNT)
                {
                    mNormalWait = WAIT_COUNT;
                    if (BattleInput.GetTouchDown(0))
                    {
                        mState = eRESULT_STATE.eSTATE_END;
                    }
                }
                break;

                // Arena with an active duel event uses this path and follows the same wait-and-tap
                // pattern as the duel panel.
                case eRESULT_STATE.eSTATE_INIT_DUEL_EVENT:
                if (mBattleManager.IsEndClearConnect())
                {
                    CheckResultDuelEventInit();
                    mState = eRESULT_STATE.eSTATE_DUEL_EVENT;
                }
                break;

            case eRESULT_STATE.eSTATE_DUEL_EVENT:
                if (CheckResultDuelEventEffect())
                {
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_DUEL_EVENT_WAIT;
                }
                break;

            case eRESULT_STATE.eSTATE_DUEL_EVENT_WAIT:
                mNormalWait++;
                if (mNormalWait > WAIT_COUNT)
                {
                    mNormalWait = WAIT_COUNT;
                    if (BattleInput.GetTouchDown(0))
                    {
                        mState = eRESULT_STATE.eSTATE_END;
                    }
                }
                break;
        } // switch(mState)
    }

    //-----------------------

    void InitResut1()
    {
        // Prepares panel 1 and plays voice 5. The exp label starts at 0, and CalcExp puts the gage
        // at its pre-battle rate. The time-bonus objects start hidden.
        mBattleManager.GetAudioManager().PlayVoice(5);
        // Exp
        mExpVal = 0;
        mExpLabel.text = mExpVal.ToString();
        CalcExp();
        mExpGage.transform.localScale = new Vector3(mGageRate, 1.0f, 1.0f);
        mExpGageScoreManager.SetScore(mExpGageVal);

        // TimeBonus
        mTimeBonusObj.SetActive(false);
        mTimeBonusValObj.SetActive(false);
        if (mBattleManager.IsTimeBonus())
        {
            // The time bonus score is fixed at 50 here. Its objects stay hidden until the eR1_TIME
            // step or a tap.
            mTimeBonusScoreManager.SetScore(50);
        }

        // Money and orb gains are after minus before, taken from dataContainer.UserBase and the
        // saved pre-battle user base. They can be 0 or negative, and their labels stay empty until
        // their steps.
        mGetYuniVal = dataContainer.UserBase.money - mBattleManager.GetBeforeUserBase().money;
        mGetGJVal = dataContainer.UserBase.orb - mBattleManager.GetBeforeUserBase().orb;
        mYuniLabel.text = string.Empty;
        mGjLabel.text = string.Empty;

        mR1State = eR1_STATE.eR1_EXP;

        mResult1.SetActive(true);
    }
    /// <summary>
    /// Advances panel 1 by one frame and returns true when all four steps have been shown, or on a
    /// tap that fills them in at once. The exp step adds 1 to the shown exp and mAddGageVal to the
    /// gage each frame, so the count takes dataContainer.GetExp frames. For example, a gage going
    /// from 0.2 to 0.5 with GetExp 30 moves 0.01 per frame and lands on 0.5 at frame 30. With
    /// GetExp 0, the count ends on the first frame.
    /// </summary>
    bool CheckResult1Effect()
    {
        bool ret = false;
        switch (mR1State)
        {
            case eR1_STATE.eR1_EXP:
                mExpVal++;
                mGageRate += mAddGageVal;
                // When the gage passes 1.0 while level-ups remain, it wraps back by one full bar,
                // counts one rank-up, and shows the rank-up marker with its sound.
                if ((mGageRate >= 1.0f) && (mLevelNowCount != mLevelUpCount) && (mLevelNowCount != mLevelUpCount))
                {
                    mGageRate--;
                    mLevelNowCount++;
                    mBattleManager.GetAudioManager().PlaySe(20);
                    mRankUpObj.SetActive(true);
                }

                // NextExpまで行ったら終了
                if ((mLevelNowCount == mLevelUpCount) && (mNextGageVal <= mGageRate))
                {
                    mGageRate = mNextGageVal;
                }
                // The percent shown next to the gage is recomputed from the rate every frame.
                mExpGageVal = (int)(mGageRate * FLO_TO_INT);
                mBattleManager.GetAudioManager().PlaySe(23);
                // The count stops exactly at GetExp, and the gage and percent are forced to their
                // final values, which removes any float drift from the repeated additions. The
                // time-bonus step is skipped when IsTimeBonus is false.
                if (mExpVal >= dataContainer.GetExp)
                {
                    mExpVal = dataContainer.GetExp;
                    mGageRate = mNextGageVal;
                    mExpGageVal = mExpGageNextMax;

                    if (mBattleManager.IsTimeBonus())
                    {
                        mR1State = eR1_STATE.eR1_TIME;
                    }
                    else
                    {
                        mR1State = eR1_STATE.eR1_YUNI;
                    }
                }

                mExpLabel.text = mExpVal.ToString();
                mExpGage.transform.localScale = new Vector3(mGageRate, 1.0f, 1.0f);
                mExpGageScoreManager.SetScore(mExpGageVal);
                break;
            // The time, money and orb steps each wait WAIT_COUNT frames, then reveal one value
            // with a sound. Reaching eR1_NUM returns true, and no case runs after that.
            case eR1_STATE.eR1_TIME:
                mTimeWaitVal++;
                if (mTimeWaitVal >= WAIT_COUNT)
                {
                    mTimeWaitVal = 0;
                    mTimeBonusObj.SetActive(true);
                    mTimeBonusValObj.SetActive(true);
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mR1State = eR1_STATE.eR1_YUNI;
                }
                break;
            case eR1_STATE.eR1_YUNI:
                mYuniWaitVal++;
                if (mYuniWaitVal >= WAIT_COUNT)
                {
                    mYuniWaitVal = 0;
                    mYuniLabel.text = mGetYuniVal.ToString();
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mR1State = eR1_STATE.eR1_GJ;
                }
                break;
            case eR1_STATE.eR1_GJ:
                mGJWaitVal++;
                if (mGJWaitVal >= WAIT_COUNT)
                {
                    mGJWaitVal = 0;
                    mGjLabel.text = mGetGJVal.ToString();
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mR1State = eR1_STATE.eR1_NUM;
                    ret = true;
                }
                break;
        } // switch(mR1State)

        // A tap shows every final value at once and resets the step timers. The rank-up marker and
        // its sound appear only if the gage had not yet counted all level-ups.
        if (BattleInput.GetTouchDown(0))
        {
            mExpVal = dataContainer.GetExp;
            mGageRate = mNextGageVal;
            mExpGageVal = mExpGageNextMax;

            mExpLabel.text = mExpVal.ToString();
            mExpGage.transform.localScale = new Vector3(mGageRate, 1.0f, 1.0f);
            mExpGageScoreManager.SetScore(mExpGageVal);

            if (mBattleManager.IsTimeBonus())
            {
                mTimeBonusObj.SetActive(true);
                mTimeBonusValObj.SetActive(true);
            }

            mYuniLabel.text = mGetYuniVal.ToString();
            mGjLabel.text = mGetGJVal.ToString();

            mTimeWaitVal = 0;
            mYuniWaitVal = 0;
            mGJWaitVal = 0;

            if (mLevelNowCount != mLevelUpCount)
            {
                mBattleManager.GetAudioManager().PlaySe(20);
                mRankUpObj.SetActive(true);
            }
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Waits for a tap, then builds panel 2 and returns true on that frame only; it returns false
    /// on every other frame.
    /// </summary>
    bool CheckResult2Init()
    {
        bool ret = false;
        if (BattleInput.GetTouchDown(0))
        {
            // Panel 3 is hidden as well, because this step follows the rank-up panel when there
            // was a level-up.
            mResult1.SetActive(false);
            mResult3.SetActive(false);

            mR2Wait = 0;


            // AP
            int getAp = dataContainer.GetAp;
            mApScoreManager.SetScore(getAp);

            // The layout position is saved before the object moves down, so the rise in
            // CheckResult2Effect knows where to stop.
            mApObjPos = mApObj.transform.localPosition;
            mApObjNowPos = mApObjPos;
            mApObjNowPos.y -= DOWN_Y;
            mApObj.transform.localPosition = mApObjNowPos;

            // Every slot and name starts hidden, including slots that the scan below leaves
            // unfilled.
            for (int index = 0; index < mBattleItem.Length; index++)
            {
                mBattleItem[index].SetActive(false);
            }
            for (int index = 0; index < mBattleBadge.Length; index++)
            {
                mBattleBadge[index].SetActive(false);
            }

            for (int index = 0; index < mBattleItemName.Length; index++)
            {
                mBattleItemName[index].gameObject.SetActive(false);
            }
            for (int index = 0; index < mBattleBadgeName.Length; index++)
            {
                mBattleBadgeName[index].gameObject.SetActive(false);
            }

            // 今回から取得したアイテムのみの表示に
            // (1)以下のように、今回から倒した場合は表示
            // GetDropItemMenu
            // GetDropBadgeMenu
            // なので、以下に要素数の更新を掛ける
            mBattleManager.CalcGetObject();

            int itemNum = 0;
            int badgeNum = 0;
            int maxItemNum = mBattleItem.Length;
            int maxBadgeNum = mBattleBadge.Length;
            // Scans drop indices 0..49. Each index with a count above 0 fills the next free item
            // or badge slot with that index's sprite, name and count; drops beyond the slot array
            // lengths are not shown. For example, with 4 item slots and item drops at indices 3
            // and 17, slots 0 and 1 receive them and mDrawItemMax becomes 2.
            for (int index = 0; index < 50; index++)
            {
                if ((itemNum < maxItemNum) && (mBattleManager.GetDropItemIndexVal(index) > 0))
                {
                    mBattleItem[itemNum].SetSpriteData(index);
                    mBattleItemName[itemNum].text = mBattleManager.GetDropItemName(index);
                    mBattleItem[itemNum].SetVal(mBattleManager.GetDropItemIndexVal(index));
                    mBattleItem[itemNum].SetActive(false);
                    mBattleItemName[itemNum].gameObject.SetActive(false);
                    itemNum++;
                }
                if ((badgeNum < maxBadgeNum) && (mBattleManager.GetDropBadgeIndexVal(index) > 0))
                {
                    mBattleBadge[badgeNum].SetSpriteData(index);
                    mBattleBadgeName[badgeNum].text = mBattleManager.GetDropBadgeName(index);
                    mBattleBadge[badgeNum].SetVal(mBattleManager.GetDropBadgeIndexVal(index));
                    mBattleBadge[badgeNum].SetActive(false);
                    mBattleBadgeName[badgeNum].gameObject.SetActive(false);
                    badgeNum++;
                }
            }
            mDrawItemMax = itemNum;
            mDrawBadgeMax = badgeNum;
            mDrawItemNow = 0;
            mDrawBadgeNow = 0;

            mResult2.SetActive(true);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Reveals panel 2: item and badge slots first, then the AP object rising AP_SPEED per frame
    /// back to its layout position. Returns true when the AP object arrives, or on a tap that shows
    /// every filled slot and snaps the AP object into place.
    /// </summary>
    bool CheckResult2Effect()
    {
        bool ret = false;
        switch (mR2State)
        {
            case eR2_STATE.eR2_ITEM:
                mR2Wait++;
                // mR2Wait is not reset between slots. After the first WAIT_COUNT frames, each
                // later frame reveals the next item and the next badge together.
                if (mR2Wait >= WAIT_COUNT)
                {
                    if (mDrawItemMax > mDrawItemNow)
                    {
                        mBattleItem[mDrawItemNow].SetActive(true);
                        mBattleItemName[mDrawItemNow].gameObject.SetActive(true);
                        mDrawItemNow++;
                    }
                    if (mDrawBadgeMax > mDrawBadgeNow)
                    {
                        mBattleBadge[mDrawBadgeNow].SetActive(true);
                        mBattleBadgeName[mDrawBadgeNow].gameObject.SetActive(true);
                        mDrawBadgeNow++;
                    }
                }
                // Checked every frame, so with no drops the item step hands over to AP on its
                // first frame.
                if ((mDrawItemMax == mDrawItemNow) && (mDrawBadgeMax == mDrawBadgeNow))
                {
                    mR2Wait = 0;
                    mR2State = eR2_STATE.eR2_AP;
                }
                break;
            case eR2_STATE.eR2_AP:
                mApObjNowPos.y += AP_SPEED;
                // Clamped so the object stops exactly at mApObjPos. With DOWN_Y 300 and AP_SPEED
                // 25, that happens on the 12th frame.
                if (mApObjPos.y <= mApObjNowPos.y)
                {
                    mApObjNowPos.y = mApObjPos.y;
                    ret = true;
                }
                mApObj.transform.localPosition = mApObjNowPos;
                break;
        } // switch(mR2State)
        if (BattleInput.GetTouchDown(0))
        {
            for (int index = 0; index < mDrawItemMax; index++)
            {
                mBattleItem[index].SetActive(true);
                mBattleItemName[index].gameObject.SetActive(true);
            }
            for (int index = 0; index < mDrawBadgeMax; index++)
            {
                mBattleBadge[index].SetActive(true);
                mBattleBadgeName[index].gameObject.SetActive(true);
            }
            mApObj.transform.localPosition = mApObjPos;
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Shows the rank-up panel. Rank, max HP and friend count before the battle come from
    /// mBattleManager's saved values, and the current values sit beside them.
    /// </summary>
    void CheckResult3Init()
    {
        mResult1.SetActive(false);

        mRankBeforeLabel.text = mBattleManager.GetBeforeUserBase().rank.ToString();
        mHpBeforeLabel.text = mBattleManager.GetBeforeUserBase().max_hp.ToString();
        mFriendBeforeLabel.text = mBattleManager.GetBeforeFriendNum().ToString();

        mRankNowLabel.text = dataContainer.UserBase.rank.ToString();
        mHpNowLabel.text = dataContainer.UserBase.max_hp.ToString();
        mFriendNowLabel.text = mBattleManager.GetAfterFriendNum().ToString();

        mResult3.SetActive(true);
    }

    /// <summary>
    /// Raises mFade's alpha by ADD_ALPHA on each call and returns true once it reaches 1.0,
    /// clamping it there. Callers destroy the battle and change scene only after it returns true.
    /// </summary>
    bool CheckEndEffect()
    {
        bool ret = false;
        mAlpha += ADD_ALPHA;
        if (mAlpha >= 1.0f)
        {
            ret = true;
            mAlpha = 1.0f;
        }

        mColor.a = mAlpha;
        mFade.color = mColor;
        return ret;
    }


    /// <summary>
    /// Works out the gage path for panel 1. Each rate is exp / next_exp for the user base before
    /// and after the battle. An exp not above 0.01 gives a rate of 0 without dividing. mGageRate
    /// and the shown percent start at the before rate, and mExpGageNextMax is the percent to finish
    /// on.
    /// </summary>
    void CalcExp()
    {
        // Expの増加を計算
        if (mBattleManager.GetBeforeUserBase().exp > 0.01f)
        {
            mBaseGageVal = mBattleManager.GetBeforeUserBase().exp / (float)mBattleManager.GetBeforeUserBase().next_exp;
        }
        else
        {
            mBaseGageVal = 0.0f;
        }
        // 現在の値
        if (dataContainer.UserBase.exp > 0.01f)
        {
            mNextGageVal = dataContainer.UserBase.exp / (float)dataContainer.UserBase.next_exp;
        }
        else
        {
            mNextGageVal = 0.0f;
        }

        mGageRate = mBaseGageVal;
        mExpGageVal = (int)(mBaseGageVal * FLO_TO_INT);
        mExpGageNextMax = (int)(mNextGageVal * FLO_TO_INT);

        if (mBattleManager.IsLevelUp() == false)
        {
            mLevelUpCount = 0;
            // Without a level-up, the gage only travels from the before rate to the after rate.
            // For example, 0.2 to 0.5 with GetExp 30 gives 0.01 per frame.
            mAddGageVal = (mNextGageVal - mBaseGageVal) / dataContainer.GetExp;
        }
        else
        {
            // With a level-up, the rank difference is how many times the bar must wrap past 1.0.
            // The step is (1 - before + after + level-ups) / GetExp; for example, before 0.5,
            // after 0.15, one level-up and GetExp 100 give 1.65 / 100 = 0.0165 per frame.
            mLevelUpCount = dataContainer.UserBase.rank - mBattleManager.GetBeforeUserBase().rank;
            mAddGageVal = 1.0f - mBaseGageVal;
            mAddGageVal += mNextGageVal;
            mAddGageVal += mLevelUpCount;
            mAddGageVal /= dataContainer.GetExp;
        }
    }



    //--------------------------------------------------------
    void OnEnable()
    {
        // Runs each time the result screen is enabled and chooses the title object and first state
        // for the mode. Non-GvG modes start from the normal title. When the mode's clear flag is
        // false, it is swapped for a lose title, and mResultChr gets the lose navigation sprite.
        if (mBattleManager.GetGvGModeFlag() == false)
        {
            mNormalTitle.SetActive(true);
            mGvGTitle.SetActive(false);
            mRaidTitle.SetActive(false);
            mDuelTitle.SetActive(false);
            mDuelLoseTitle.SetActive(false);

            // Subjugation and matchless only change the title here. When neither the arena nor the
            // tower flag is set, their mState comes from the final else below and is
            // eSTATE_INIT_NORMAL.
            if (mBattleManager.GetSubjugationFlag())
            {
                if (mBattleManager.GetRaidClear() == false)
                {
                    mNormalTitle.SetActive(false);
                    mRaidTitle.SetActive(true);
                    mBattleManager.mResultChr.sprite2D = mBattleManager.mBattleRoot.mNaviChrLose.sprite2D;
                    mBattleManager.mResultChr.MakePixelPerfect();
                    mBattleManager.gameObject.SetActive(true);
                }
            }
            else if (mBattleManager.GetMatchlessModeFlag())
            {
                if (mBattleManager.GetMatchlessClear() == false)
                {
                    mNormalTitle.SetActive(false);
                    mRaidTitle.SetActive(true);
                    mBattleManager.mResultChr.sprite2D = mBattleManager.mBattleRoot.mNaviChrLose.sprite2D;
                    mBattleManager.mResultChr.MakePixelPerfect();
                    mBattleManager.gameObject.SetActive(true);
                }else
                {
                    mBattleManager.GetAudioManager().PlayVoice(5);
                }
            }

            mResBgObj.SetActive(true);

            // Arena with an active duel event goes to the event panel. Plain arena and tower both
            // use the duel panel and start at eDUEL_CHANGE, each showing the lose title when its
            // clear flag is false.
            if (mBattleManager.GetArenaModeFlag() && dataContainer.DuelEvent.is_event)
            {
                mNormalTitle.SetActive(false);

                if (mBattleManager.GetDuelClear() == false)
                {
                    mDuelLoseTitle.SetActive(true);
                    mBattleManager.mResultChr.sprite2D = mBattleManager.mBattleRoot.mNaviChrLose.sprite2D;
                    mBattleManager.mResultChr.MakePixelPerfect();
                    mBattleManager.gameObject.SetActive(true);
                }
                else
                {
                    mDuelTitle.SetActive(true);
                }
                mState = eRESULT_STATE.eSTATE_INIT_DUEL_EVENT;
                mDuelEventState = eDUEL_EVENT_STATE.eDUEL_EVENT_POINT;
            } 
            else if (mBattleManager.GetArenaModeFlag())
            {
                mNormalTitle.SetActive(false);

                if (mBattleManager.GetDuelClear() == false)
                {
                    mDuelLoseTitle.SetActive(true);
                    mBattleManager.mResultChr.sprite2D = mBattleManager.mBattleRoot.mNaviChrLose.sprite2D;
                    mBattleManager.mResultChr.MakePixelPerfect();
                    mBattleManager.gameObject.SetActive(true);
                }
                else
                {
                    mDuelTitle.SetActive(true);
                }
                mState = eRESULT_STATE.eSTATE_INIT_DUEL;
                mDuelState = eDUEL_STATE.eDUEL_CHANGE;
            }
            else if (mBattleManager.GetTowerModeFlag())
            {
                mNormalTitle.SetActive(false);

                if (mBattleManager.GetTowerClear() == false)
                {
                    mDuelLoseTitle.SetActive(true);
                    mBattleManager.mResultChr.sprite2D = mBattleManager.mBattleRoot.mNaviChrLose.sprite2D;
                    mBattleManager.mResultChr.MakePixelPerfect();
                    mBattleManager.gameObject.SetActive(true);
                }
                else
                {
                    mDuelTitle.SetActive(true);
                }
                mState = eRESULT_STATE.eSTATE_INIT_DUEL;
                mDuelState = eDUEL_STATE.eDUEL_CHANGE;
            }
            else
            {
                // Any other non-GvG mode uses the normal panel. Matchless mode moves on from
                // eSTATE_NORMAL_WAIT to its own panel.
                mState = eRESULT_STATE.eSTATE_INIT_NORMAL;
                mNORMALState = eNORMAL_STATE.eNORMAL_TIME;
            }
        }
        else
        {
            mNormalTitle.SetActive(false);
            mGvGTitle.SetActive(true);
            mRaidTitle.SetActive(false);
            mDuelTitle.SetActive(false);
            mDuelLoseTitle.SetActive(false);

            mResBgObj.SetActive(true);
            // A lost GvG battle shows mRaidTitle in place of the GvG title, together with the lose
            // navigation sprite.
            if (mBattleManager.GetGvGClear() == false)
            {
                mGvGTitle.SetActive(false);
                mRaidTitle.SetActive(true);
                mBattleManager.mResultChr.sprite2D = mBattleManager.mBattleRoot.mNaviChrLose.sprite2D;
                mBattleManager.mResultChr.MakePixelPerfect();
                mBattleManager.gameObject.SetActive(true);
            }

            mState = eRESULT_STATE.eSTATE_INIT_GVG;
            // Outside the round layouts selected by target ids 1 and 11, a positive unit bonus
            // makes the count-up start with the unit score before the time bonus. Round layouts
            // start at eGVG_TIME.
            if ((dataContainer.GvgQuestTargetId != 1) && (dataContainer.GvgQuestTargetId != 11))
            {
                if (mBattleManager.GetGvGUnitBonus() > 0)
                {
                    mGvGState = eGVG_STATE.eGVG_UNIT;
                }
                else
                {
                    mGvGState = eGVG_STATE.eGVG_TIME;
                }
            }
            else
            {
                mGvGState = eGVG_STATE.eGVG_TIME;
            }
        }
    }

    /// <summary>
    /// Fills the normal result panel with time bonus, money and orb gains, AP gain and gained-item
    /// slots. The slot array limits what fits on the first page. mNormalGetDrawItemNum counts every
    /// gained entry, so CheckResultNormalEffect can page through the rest.
    /// </summary>
    void CheckResultNormalInit()
    {
        mEventItemFlag = false;
        mMainWait = WAIT_COUNT;

        // タイム
        mTimeObj.SetActive(false);
        // The time score is set to 50 whatever the bonus. Without a time bonus, the time step is
        // skipped by starting at eNORMAL_YUNI.
        mNormalTimeScoreManager.SetScore(50);
        if (mBattleManager.IsTimeBonus() == false)
        {
            mNORMALState = eNORMAL_STATE.eNORMAL_YUNI;
        }

        // Get
        for (int index = 0; index < mGetYuniLabel.Length; index++)
        {
            mGetYuniLabel[index].text = string.Empty;
        }
        for (int index = 0; index < mGetOrbLabel.Length; index++)
        {
            mGetOrbLabel[index].text = string.Empty;
        }
        for (int index = 0; index < mGetItemObj.Length; index++)
        {
            mGetItemObj[index].SetActive(false);
        }
        mGetApLabel.text = string.Empty;

        // The bracketed time-bonus extras come from mBattleManager, separate from the before/after
        // differences used for the main gains.
        mNormalYuniAddVal = mBattleManager.GetTimeBonusYuni();
        mNormalOrbAddVal = mBattleManager.GetTimeBonuOrb();
        mNormalYuniVal = dataContainer.UserBase.money - mBattleManager.GetBeforeUserBase().money;
        mNormalOrbVal = dataContainer.UserBase.orb - mBattleManager.GetBeforeUserBase().orb;
        mNormalApVal = dataContainer.GetAp;

        // Item関連

        // 今回から取得したアイテムのみの表示に
        // GetDropItemMenu
        // GetDropBadgeMenu
        // なので、以下に要素数の更新を掛ける
        mBattleManager.CalcGetObject();

        int itemNum = 0;
        int maxItemNum = mResGetItem.Length;
        // クエストでもらえた
        if (dataContainer.NewStoryQuestDrop != null)
        {
            for (int index = 0; index < 50; index++)
            {
                if ((itemNum < maxItemNum) && ((dataContainer.NewStoryQuestDrop.Length > index) && (dataContainer.NewStoryQuestDrop[index].amount > 0)))
                {
                    mResGetItem[itemNum].SetParam(true,
                                                    0,
                                                    0,
                                                    dataContainer.NewStoryQuestDrop[index].num,
                                                    string.Empty,
                                                    string.Empty,
                                                    dataContainer.NewStoryQuestDrop[index].contents_id,
                                                    dataContainer.NewStoryQuestDrop[index].sub_param
                            );
                    itemNum++;
                }
                if ((dataContainer.NewStoryQuestDrop.Length > index) && (dataContainer.NewStoryQuestDrop[index].amount > 0))
                {
                    mNormalGetDrawItemNum++;
                }
            }
        }

        // Badges, then items, come next from the 50 drop indices, and each is counted in
        // mNormalGetDrawItemNum even after the slots are full. For example, with 7 slots, 2 story
        // drops, 3 badges and 4 items, the slots hold 2 + 3 + 2, mNormalGetItemNum is 7 and
        // mNormalGetDrawItemNum is 9.
        for (int index = 0; index < 50; index++)
        {
            if ((itemNum < maxItemNum) && (mBattleManager.GetDropBadgeIndexVal(index) > 0))
            {
                mResGetItem[itemNum].SetParam(true,
                                                mBattleManager.GetDropBadgeRarity(index),
                                                mBattleManager.GetDropBadgeElement(index),
                                                mBattleManager.GetDropBadgeIndexVal(index),
                                                mBattleManager.GetDropBadgeName(index),
                                                mBattleManager.GetDropBadgeText(index),
                                                0,
                                                0
                        );
                itemNum++;
            }
            if ((mBattleManager.GetDropBadgeIndexVal(index) > 0))
            {
                mNormalGetDrawItemNum++;
            }
        }
        for (int index = 0; index < 50; index++)
        {
            if ((itemNum < maxItemNum) && (mBattleManager.GetDropItemIndexVal(index) > 0))
            {
                mResGetItem[itemNum].SetParam(false,
                                                mBattleManager.GetDropItemRarity(index),
                                                mBattleManager.GetDropItemElement(index),
                                                mBattleManager.GetDropItemIndexVal(index),
                                                mBattleManager.GetDropItemName(index),
                                                mBattleManager.GetDropItemText(index),
                                                mBattleManager.GetDropItemType(index),
                                                0
                        );
                itemNum++;
            }
            if ((mBattleManager.GetDropItemIndexVal(index) > 0))
            {
                mNormalGetDrawItemNum++;
            }
        }

        // イベント
        mEventItemFlag = mBattleManager.mBattleRoot.mGetEventFlag;
        if (mEventItemFlag)
        {
            mEventItemDetail.SetParam(mBattleManager.mBattleRoot.mEventTexture,
                                        dataContainer.QuestGetCardList[0].card_name,
                                        dataContainer.QuestGetCardList[0].name_f
                );
        }

        mNormalGetItemNum = itemNum;

        mResultNormal.SetActive(true);

    }

    /// <summary>
    /// Advances the normal panel by one frame. Returns true once the AP gain is shown and there is
    /// no event item, or on the tap that opens the event item detail. Each delayed step waits until
    /// mNormalWait exceeds mMainWait: WAIT_COUNT + 1 frames, or one frame once a tap has set
    /// mMainWait to 0.
    /// </summary>
    bool CheckResultNormalEffect()
    {
        bool ret = false;
        switch (mNORMALState)
        {
            case eNORMAL_STATE.eNORMAL_TIME:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mTimeObj.SetActive(true);

                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mNORMALState = eNORMAL_STATE.eNORMAL_YUNI;
                }
                break;
            case eNORMAL_STATE.eNORMAL_YUNI:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    // With a time bonus, the base gain and the bracketed bonus go to separate
                    // labels. Otherwise the gain alone goes to ONLY_IND.
                    if (mBattleManager.IsTimeBonus())
                    {
                        mGetYuniLabel[NORMAL_IND].text = "+" + mNormalYuniVal.ToString();
                        mGetYuniLabel[ADD_IND].text = "(+" + mNormalYuniAddVal.ToString() + ")";
                    }
                    else
                    {
                        mGetYuniLabel[ONLY_IND].text = "+" + mNormalYuniVal.ToString();
                    }
                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mNORMALState = eNORMAL_STATE.eNORMAL_ORB;
                }
                break;
            case eNORMAL_STATE.eNORMAL_ORB:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    if (mBattleManager.IsTimeBonus())
                    {
                        mGetOrbLabel[NORMAL_IND].text = "+" + mNormalOrbVal.ToString();
                        mGetOrbLabel[ADD_IND].text = "(+" + mNormalOrbAddVal.ToString() + ")";
                    }
                    else
                    {
                        mGetOrbLabel[ONLY_IND].text = "+" + mNormalOrbVal.ToString();
                    }
                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mNORMALState = eNORMAL_STATE.eNORMAL_ITEM;
                }
                break;
            // Shows one gained slot per delay. A slot with rarity 2 or above also opens
            // mItemDetail and pauses in eNORMAL_ITEM_D until a tap closes it. When the page is
            // done, unseen entries lead to eNORMAL_SLIDE, otherwise to eNORMAL_AP; an empty page
            // gets there on its first frame.
            case eNORMAL_STATE.eNORMAL_ITEM:
                // Cleared on every item frame, so the next slide waits for the slot animation
                // again.
                mNormalAnimEnd = false;
                bool isDetail = false;
                mNormalWait++;
                if ((mNormalWait > mMainWait) && (mNormalGetItemCount < mNormalGetItemNum))
                {
                    mGetItemObj[mNormalGetItemCount].SetActive(true);
                    if (mResGetItem[mNormalGetItemCount].GetRarity() >= 2) // R以上
                    {
                        mItemDetail.SetParam(mResGetItem[mNormalGetItemCount].IsBadge(),
                                                mResGetItem[mNormalGetItemCount].GetElement(),
                                                mResGetItem[mNormalGetItemCount].GetRarity(),
                                                mResGetItem[mNormalGetItemCount].GetName(),
                                                mResGetItem[mNormalGetItemCount].GetText(),
                                                mResGetItem[mNormalGetItemCount].GetType()
                            );
                        mItemDetail.gameObject.SetActive(true);
                        isDetail = true;
                    }
                    // mNormalGetDrawItemCount keeps growing across pages, so the slide step knows
                    // how many entries have already been shown.
                    mNormalGetItemCount++;
                    mNormalGetDrawItemCount++;
                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                }
                if (isDetail == false)
                {
                    if (mNormalGetItemCount == mNormalGetItemNum)
                    {
                        mNormalWait = 0;
                        if (mNormalGetDrawItemCount < mNormalGetDrawItemNum)
                        {
                            mNORMALState = eNORMAL_STATE.eNORMAL_SLIDE;
                        }
                        else
                        {
                            mNORMALState = eNORMAL_STATE.eNORMAL_AP;
                        }
                    }
                }
                else
                {
                    mNormalWait = 0;
                    // 一時停止ここまで
                    mNORMALState = eNORMAL_STATE.eNORMAL_ITEM_D;
                }
                break;
            // Idle until the tap handling below closes the detail and returns to eNORMAL_ITEM.
            case eNORMAL_STATE.eNORMAL_ITEM_D:
                break;
            // After the delay, the AP label is rewritten every frame. Without an event item, this
            // finishes the panel. With one, the sound plays once through mNormalApSe, and the
            // panel waits for a tap.
            case eNORMAL_STATE.eNORMAL_AP:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mGetApLabel.text = "+" + mNormalApVal.ToString();

                    if (mEventItemFlag == false)
                    {
                        mBattleManager.GetAudioManager().PlaySe(23);
                        ret = true;
                    }
                    else if (mNormalApSe == false)
                    {
                        mBattleManager.GetAudioManager().PlaySe(23);
                        mNormalApSe = true;
                    }
                }

                break;
            // Pages to the next set of gained items. It first waits until the last slot's
            // animation passes half its length, or a quarter after a tap. It then moves
            // mClipItemObj left 30 units per frame (60 after a tap) until x reaches -540, which
            // takes 18 or 9 frames. On the next frame it resets and refills.
            case eNORMAL_STATE.eNORMAL_SLIDE:
                if (mNormalAnimEnd == false)
                {
                    float animLine = 0.0f;
                    if (mMainWait > 0)
                    {
                        animLine = 0.5f;
                    }
                    else
                    {
                        animLine = 0.25f;
                    }
                    // The last slot's animation acts as the timer for the whole page.
                    if (mResGetItem[mResGetItem.Length - 1].GetAnimNormalizedTime() > animLine)
                    {
                        mNormalAnimEnd = true;
                    }
                }
                else
                {
                    Vector3 pos = mClipItemObj.transform.localPosition;
                    if (pos.x > -540)
                    {
                        if (mMainWait > 0)
                        {
                            pos.x -= 30;
                        }
                        else
                        {
                            pos.x -= 60;
                        }
                    }
                    else
                    {
                        // The clip returns to x 0 and every slot object is hidden before the next
                        // page is filled. eNORMAL_ITEM then shows the new slots one by one.
                        pos.x = 0;
                        for (int index = 0; index < mGetItemObj.Length; index++)
                        {
                            mGetItemObj[index].SetActive(false);
                        }

                        int itemNum = 0;
                        int maxItemNum = mResGetItem.Length;

                        // sumNum counts entries in the same order as the first fill, and only
                        // entries past mNormalGetDrawItemCount are written into slots from 0. For
                        // example, with 7 slots and 9 entries after showing 7, the 8th and 9th go
                        // to slots 0 and 1, and the new page has 2 slots.
                        int sumNum = 0;
                        int preNum = 0;
                        // クエストでもらえた
                        if (dataContainer.NewStoryQuestDrop != null)
                        {
                            for (int index = 0; index < 50; index++)
                            {
                                if ((itemNum < maxItemNum) && (dataContainer.NewStoryQuestDrop.Length > index))
                                {
                                    sumNum++;
                                    if (sumNum > mNormalGetDrawItemCount)
                                    {
                                        mResGetItem[itemNum].SetParam(false,
                                                                        0,
                                                                        0,
                                                                        dataContainer.NewStoryQuestDrop[index].num,
                                                                        string.Empty,
                                                                        string.Empty,
                                                                        dataContainer.NewStoryQuestDrop[index].contents_id,
                                                                        dataContainer.NewStoryQuestDrop[index].sub_param
                                        );
                                        itemNum++;
                                    }
                                }
                            }
                        }

                        for (int index = 0; index < 50; index++)
                        {
                            if ((itemNum < maxItemNum) && (mBattleManager.GetDropBadgeIndexVal(index) > 0))
                            {
                                sumNum++;
                                if (sumNum > mNormalGetDrawItemCount)
                                {
                                    mResGetItem[itemNum].SetParam(true,
                                                                    mBattleManager.GetDropBadgeRarity(index),
                                                                    mBattleManager.GetDropBadgeElement(index),
                                                                    mBattleManager.GetDropBadgeIndexVal(index),
                                                                    mBattleManager.GetDropBadgeName(index),
                                                                    mBattleManager.GetDropBadgeText(index),
                                                                    0,
                                                                    0
                                    );
                                    itemNum++;
                                }
                            }
                        }
                        for (int index = 0; index < 50; index++)
                        {
                            if ((itemNum < maxItemNum) && (mBattleManager.GetDropItemIndexVal(index) > 0))
                            {
                                sumNum++;
                                if (sumNum > mNormalGetDrawItemCount)
                                {
                                    mResGetItem[itemNum].SetParam(false,
                                                                    mBattleManager.GetDropItemRarity(index),
                                                                    mBattleManager.GetDropItemElement(index),
                                                                    mBattleManager.GetDropItemIndexVal(index),
                                                                    mBattleManager.GetDropItemName(index),
                                                                    mBattleManager.GetDropItemText(index),
                                                                    mBattleManager.GetDropItemType(index),
                                                                    0
                                    );
                                    itemNum++;
                                }
                            }
                        }

                        mNormalGetItemCount = 0;
                        mNormalGetItemNum = itemNum;

                        mNORMALState = eNORMAL_STATE.eNORMAL_ITEM;
                    }
                    mClipItemObj.transform.localPosition = pos;
                }
                break;
        } // switch(mNORMALState)


        // A tap in eNORMAL_ITEM_D closes the detail, and a tap in eNORMAL_AP with an event item
        // opens the event detail and finishes. A tap in any other state sets mMainWait to 0, so
        // the remaining steps run one frame apart. A tap in eNORMAL_AP without an event item
        // changes nothing.
        if (BattleInput.GetTouchDown(0))
        {
            if (mNORMALState == eNORMAL_STATE.eNORMAL_ITEM_D)
            {
                mItemDetail.gameObject.SetActive(false);
                mNORMALState = eNORMAL_STATE.eNORMAL_ITEM;
            }
            else if (mNORMALState == eNORMAL_STATE.eNORMAL_AP)
            {
                if (mEventItemFlag)
                {
                    mNORMALState = eNORMAL_STATE.eNORMAL_EVENT;
                    mEventItemDetail.gameObject.SetActive(true);
                    ret = true;
                }
            }
            else
            {
                mMainWait = 0;
            }
        }

        return ret;
    }

    /// <summary>
    /// Prepares all three GvG layouts, then shows one: every score zeroed and switched off, every
    /// marker hidden, marker positions saved and maxima turned into per-frame steps. Target ids 1
    /// and 11 select a round layout: win when GetGvgJuelDamage is true, lose otherwise. Any other
    /// id selects the normal layout, and the base point is shown at once in whichever layout is
    /// used.
    /// </summary>
    void CheckResultGvGInit()
    {
        if (mBattleManager.GetGvGClear())
        {
            mBattleManager.GetAudioManager().PlayVoice(5);
        }
        // 結果初期表示値
        mBaseScoreManager.SetScore(0);
        mTimeScoreManager.SetScore(0);
        mComboBonusScoreManager.SetScore(0);
        mBases1ScoreManager.SetScore(0);
        mBases2ScoreManager.SetScore(0);
        mCompBonusScoreManager.SetScore(0);
        mAcquisitionScoreManager.SetScore(0);
        mUnitScoreManager.SetScore(0);
        mTotalScoreManager.SetScore(0);

        mBaseScoreManager.OffVisible();
        mTimeScoreManager.OffVisible();
        mComboBonusScoreManager.OffVisible();
        mBases1ScoreManager.OffVisible();
        mBases2ScoreManager.OffVisible();
        mCompBonusScoreManager.OffVisible();
        mAcquisitionScoreManager.OffVisible();
        mUnitScoreManager.OffVisible();
        mTotalScoreManager.OffVisible();

        mTimePlusObj.SetActive(false);
        mComboPlusObj.SetActive(false);
        mBases1CrossObj.SetActive(false);
        mBases2CrossObj.SetActive(false);
        mCompPlusObj.SetActive(false);
        mUnitPlusObj.SetActive(false);
        mTotalCrossObj.SetActive(false);
        mTotalDotObj.SetActive(false);
        mWinDamagePlusObj.SetActive(false);
        mWinComboPlusObj.SetActive(false);
        mWinUnitPlusObj.SetActive(false);
        mWinTotalDotObj.SetActive(false);
        mWinTotalCrossObj.SetActive(false);
        mLoseDamagePlusObj.SetActive(false);


        // Saved before any shift, so each frame's shift is measured from the layout spot and does
        // not add up across frames.
        mGvGTimePlusPos = mTimePlusObj.transform.localPosition;
        mGvGComboPlusPos = mComboPlusObj.transform.localPosition;
        mGvGCompPlusPos = mCompPlusObj.transform.localPosition;
        mGvGUnitPlusPos = mUnitPlusObj.transform.localPosition;

        mGvGTimeVal = 0;
        mGvGComboVal = 0;
        mGvGBases1Val = 0;
        mGvGBases2Val = 0;
        mGvGCompVal = 0;
        mGvGAcquisitionVal = 0;
        mGvGUnitVal = 0;
        mGvgDamageBonusVal = 0;

        // ラウンド時
        mWinBaseScoreManager.SetScore(0);
        mWinDamageScoreManager.SetScore(0);
        mWinUnitScoreManager.SetScore(0);
        mWinComboBonusScoreManager.SetScore(0);
        mWinAcquisitionScoreManager.SetScore(0);
        mWinTotalScoreManager.SetScore(0);

        mWinBaseScoreManager.OffVisible();
        mWinDamageScoreManager.OffVisible();
        mWinUnitScoreManager.OffVisible();
        mWinComboBonusScoreManager.OffVisible();
        mWinAcquisitionScoreManager.OffVisible();
        mWinTotalScoreManager.OffVisible();

        mLoseBaseScoreManager.SetScore(0);
        mLoseDamageScoreManager.SetScore(0);
        mLoseTotalScoreManager.SetScore(0);

        mLoseBaseScoreManager.OffVisible();
        mLoseDamageScoreManager.OffVisible();
        mLoseTotalScoreManager.OffVisible();

        // ラウンド時
        if ((dataContainer.GvgQuestTargetId == 1) || (dataContainer.GvgQuestTargetId == 11))
        {
            mGvGTimePlusPos = mWinDamagePlusObj.transform.localPosition;
            mGvGComboPlusPos = mWinComboPlusObj.transform.localPosition;
            mGvGCompPlusPos = mWinUnitPlusObj.transform.localPosition;
            mGvGUnitPlusPos = mWinTotalDotObj.transform.localPosition;

            if (mBattleManager.GetGvgJuelDamage() == false)
            {
                mGvGTimePlusPos = mLoseDamagePlusObj.transform.localPosition;
            }
        }

        // 出撃、迎撃のタイトルを変更
        if (mBattleManager.IsGvGAttackFlag())
        {
            mBases1Title.SetActive(false);
            mBases2Title.SetActive(true);
        }
        else
        {
            mBases1Title.SetActive(true);
            mBases2Title.SetActive(false);
        }

        // 取得ポイント関連
        mGvGBasePoint = mBattleManager.GetGvGBasePoint();
        mGvGTimeMax = mBattleManager.GetGvGTimeBonus();
        mGvGComboMax = mBattleManager.GetGvGComboBonus();
        mGvGBases1Max = mBattleManager.GetGvGBringBonus();
        mGvGBases2Max = mBattleManager.GetGvGBringBonus();
        mGvGCompMax = mBattleManager.GetGvGCompBonus();
        mGvGAcquisitionMax = mBattleManager.GetGvGPoint();
        mGvGUnitMax = mBattleManager.GetGvGUnitBonus();
        mGvGTotalPoint = mBattleManager.GetGvGDeckBonus();

        mGvgDamageBonusMax = mBattleManager.GetGvGDamageBonus();

        Debug.Log("============================================");
        Debug.Log("mGvGTimeMax = " + mGvGTimeMax);
        Debug.Log("mGvGComboMax = " + mGvGComboMax);
        Debug.Log("mGvGBases1Max = " + mGvGBases1Max);
        Debug.Log("mGvGBases2Max = " + mGvGBases2Max);
        Debug.Log("mGvGCompMax = " + mGvGCompMax);
        Debug.Log("mGvGAcquisitionMax = " + mGvGAcquisitionMax);
        Debug.Log("mGvGUnitMax = " + mGvGUnitMax);
        Debug.Log("mGvGTotalMax = " + mGvGTotalPoint);
        Debug.Log("mGvgDamageBonusMax = " + mGvgDamageBonusMax);
        Debug.Log("============================================");

        // A unit bonus of 0 or below hides the unit score row.
        if (mGvGUnitMax <= 0)
        {
            mUnitScoreManager.gameObject.SetActive(false);
        }

        // マイナス対応
        if (mGvGTimeMax < 0)
        {
            mTimePlusSp.spriteName = "tx_number_minus";
            mTimePlusSp.MakePixelPerfect();
            mGvGTimeMax = Math.Abs(mGvGTimeMax);
        }
        if (mGvGComboMax < 0)
        {
            mGvGComboMax = 0;
        }
        if (mGvGBases1Max < 0)
        {
            mGvGBases1Max = 0;
        }
        if (mGvGBases2Max < 0)
        {
            mGvGBases2Max = 0;
        }
        if (mGvGCompMax < 0)
        {
            mGvGCompMax = 0;
        }
        if (mGvGAcquisitionMax < 0)
        {
            mGvGAcquisitionMax = 0;
        }
        if (mGvGUnitMax < 0)
        {
            mGvGUnitMax = 0;
        }
        if (mGvgDamageBonusMax < 0)
        {
            mGvgDamageBonusMax = 0;
        }


        // 加算値計算
        if (mGvGTimeMax > WAIT_COUNT)
        {
            mGvGTimeAdd = mGvGTimeMax / WAIT_COUNT;
        }
        else
        {
            mGvGTimeAdd = 1;
        }
        if (mGvGComboMax > WAIT_COUNT)
        {
            mGvGComboAdd = mGvGComboMax / WAIT_COUNT;
        }
        else
        {
            mGvGComboAdd = 1;
        }
        if (mGvGBases1Max > WAIT_COUNT)
        {
            mGvGBases1Add = mGvGBases1Max / WAIT_COUNT;
        }
        else
        {
            mGvGBases1Add = 1;
        }
        if (mGvGBases2Max > WAIT_COUNT)
        {
            mGvGBases2Add = mGvGBases2Max / WAIT_COUNT;
        }
        else
        {
            mGvGBases2Add = 1;
        }
        if (mGvGCompMax > WAIT_COUNT)
        {
            mGvGCompAdd = mGvGCompMax / WAIT_COUNT;
        }
        else
        {
            mGvGCompAdd = 1;
        }
        if (mGvGAcquisitionMax > WAIT_COUNT)
        {
            mGvGAcquisitionAdd = mGvGAcquisitionMax / WAIT_COUNT;
        }
        else
        {
            mGvGAcquisitionAdd = 1;
        }
        if (mGvGUnitMax > WAIT_COUNT)
        {
            mGvGUnitAdd = mGvGUnitMax / WAIT_COUNT;
        }
        else
        {
            mGvGUnitAdd = 1;
        }
        if (mGvgDamageBonusMax > WAIT_COUNT)
        {
            mGvgDamageBonusAdd = mGvgDamageBonusMax / WAIT_COUNT;
        }
        else
        {
            mGvgDamageBonusAdd = 1;
        }
        if (mGvGTotalPoint > WAIT_COUNT)
        {
            mGvGTotalPointAdd = mGvGTotalPoint / WAIT_COUNT;
        }
        else
        {
            mGvGTotalPointAdd = 1;
        }

        // Only the chosen layout is activated, and the base point is written into that layout's
        // base score.
        if ((dataContainer.GvgQuestTargetId == 1) || (dataContainer.GvgQuestTargetId == 11))
        {
            if (mBattleManager.GetGvgJuelDamage())
            {
                mWinBaseScoreManager.SetScore(mGvGBasePoint);
                mResultRoundGvGWin.SetActive(true);
            }
            else
            {
                mLoseBaseScoreManager.SetScore(mGvGBasePoint);
                mResultRoundGvGLose.SetActive(true);
            }
        }
        else
        {
            mBaseScoreManager.SetScore(mGvGBasePoint);
            mResultGvG.SetActive(true);
        }
    }

    /// <summary>
    /// Counts up one GvG score per frame and returns true when the last score reaches its maximum,
    /// or on a tap. Each counted score is clamped at its maximum, and on reaching it the state
    /// moves on. Its marker shifts right by GVG_PLUS_SLIDE per missing digit, and the count sound
    /// plays every frame.
    /// </summary>
    bool CheckResultGvGEffect()
    {
        bool ret = false;

        if ((dataContainer.GvgQuestTargetId == 1) || (dataContainer.GvgQuestTargetId == 11))
        {
            // Round win order: damage bonus in eGVG_TIME, unit bonus in eGVG_COMBO, combo bonus in
            // eGVG_BASES, then the deck bonus counted into mWinAcquisitionScoreManager in
            // eGVG_COMP. Acquisition points counted into mWinTotalScoreManager in eGVG_ACQ end the
            // count.
            if (mBattleManager.GetGvgJuelDamage())
            {
                switch (mGvGState)
                {
                    case eGVG_STATE.eGVG_TIME:
                        mGvgDamageBonusVal += mGvgDamageBonusAdd;
                        if (mGvgDamageBonusVal >= mGvgDamageBonusMax)
                        {
                            mGvgDamageBonusVal = mGvgDamageBonusMax;
                            mGvGState = eGVG_STATE.eGVG_COMBO;
                        }
                        float plusDummy = GVG_PLUS_SLIDE;
                        Vector3 pos;

                        pos = new Vector3();
                        pos = mGvGTimePlusPos;
                        // For example, a damage bonus of 42 is under 1000 and under 100 but not
                        // under 10, so the marker sits two shifts, 52 units, right of its saved
                        // position.
                        if (mGvgDamageBonusVal < 1000)
                        {
                            pos.x += plusDummy;
                            if (mGvgDamageBonusVal < 100)
                            {
                                pos.x += plusDummy;
                                if (mGvgDamageBonusVal < 10)
                                {
                                    pos.x += plusDummy;
                                }
                            }
                        }
                        mWinDamagePlusObj.SetActive(true);
                        mWinDamageScoreManager.SetScore(mGvgDamageBonusVal);
                        mWinDamagePlusObj.transform.localPosition = pos;
                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                    case eGVG_STATE.eGVG_COMBO:
                        mGvGUnitVal += mGvGUnitAdd;
                        if (mGvGUnitVal >= mGvGUnitMax)
                        {
                            mGvGUnitVal = mGvGUnitMax;
                            mGvGState = eGVG_STATE.eGVG_BASES;
                        }
                        mWinUnitScoreManager.SetScore(mGvGUnitVal);
                        float plusDummy2 = GVG_PLUS_SLIDE;
                        Vector3 pos2;

                        pos2 = new Vector3();
                        pos2 = mGvGCompPlusPos;
                        if (mGvGUnitVal < 1000)
                        {
                            pos2.x += plusDummy2;
                            if (mGvGUnitVal < 100)
                            {
                                pos2.x += plusDummy2;
                                if (mGvGUnitVal < 10)
                                {
                                    pos2.x += plusDummy2;
                                }
                            }
                        }
                        mWinUnitPlusObj.SetActive(true);
                        mWinUnitPlusObj.transform.localPosition = pos2;

                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                    case eGVG_STATE.eGVG_BASES:
                        mGvGComboVal += mGvGCompAdd;
                        if (mGvGComboVal >= mGvGComboMax)
                        {
                            mGvGComboVal = mGvGComboMax;
                            mGvGState = eGVG_STATE.eGVG_COMP;
                        }
                        mWinComboBonusScoreManager.SetScore(mGvGComboVal);
                        float plusDummy3 = GVG_PLUS_SLIDE;
                        Vector3 pos3;

                        pos3 = new Vector3();
                        pos3 = mGvGComboPlusPos;
                        if (mGvGComboVal < 1000)
                        {
                            pos3.x += plusDummy3;
                            if (mGvGComboVal < 100)
                            {
                                pos3.x += plusDummy3;
                                if (mGvGComboVal < 10)
                                {
                                    pos3.x += plusDummy3;
                                }
                            }
                        }
                        mWinComboPlusObj.SetActive(true);
                        mWinComboPlusObj.transform.localPosition = pos3;

                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                    case eGVG_STATE.eGVG_COMP:
                        mGvGTotalPointVal += mGvGTotalPointAdd;
                        if (mGvGTotalPointVal >= mGvGTotalPoint)
                        {
                            mGvGTotalPointVal = mGvGTotalPoint;
                            mGvGState = eGVG_STATE.eGVG_ACQ;
                        }
                        mWinTotalDotObj.SetActive(true);
                        mWinTotalCrossObj.SetActive(true);
                        mWinAcquisitionScoreManager.SetScore(mGvGTotalPointVal);
                        mWinAcquisitionScoreManager.OnVisible();
                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                    case eGVG_STATE.eGVG_ACQ:
                        mGvGAcquisitionVal += mGvGAcquisitionAdd;
                        if (mGvGAcquisitionVal >= mGvGAcquisitionMax)
                        {
                            mGvGAcquisitionVal = mGvGAcquisitionMax;
                            ret = true;
                        }
                        mWinTotalScoreManager.SetScore(mGvGAcquisitionVal);

                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                } // switch(mGvGState)
            }
            else
            {
                // Round lose order: damage bonus in eGVG_TIME, then acquisition points in
                // eGVG_COMBO, which end the count.
                switch (mGvGState)
                {
                    case eGVG_STATE.eGVG_TIME:
                        mGvgDamageBonusVal += mGvgDamageBonusAdd;
                        if (mGvgDamageBonusVal >= mGvgDamageBonusMax)
                        {
                            mGvgDamageBonusVal = mGvgDamageBonusMax;
                            mGvGState = eGVG_STATE.eGVG_COMBO;
                        }
                        float plusDummy = GVG_PLUS_SLIDE;
                        Vector3 pos;

                        pos = new Vector3();
                        pos = mGvGTimePlusPos;
                        if (mGvgDamageBonusVal < 1000)
                        {
                            pos.x += plusDummy;
                            if (mGvgDamageBonusVal < 100)
                            {
                                pos.x += plusDummy;
                                if (mGvgDamageBonusVal < 10)
                                {
                                    pos.x += plusDummy;
                                }
                            }
                        }
                        mLoseDamagePlusObj.SetActive(true);
                        mLoseDamageScoreManager.SetScore(mGvgDamageBonusVal);
                        mLoseDamagePlusObj.transform.localPosition = pos;
                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                    case eGVG_STATE.eGVG_COMBO:
                        mGvGAcquisitionVal += mGvGAcquisitionAdd;
                        if (mGvGAcquisitionVal >= mGvGAcquisitionMax)
                        {
                            mGvGAcquisitionVal = mGvGAcquisitionMax;
                            ret = true;
                        }
                        mLoseTotalScoreManager.SetScore(mGvGAcquisitionVal);

                        mBattleManager.GetAudioManager().PlaySe(23);
                        break;
                } // switch(mGvGState)
            }
        }
        else
        {
            // Normal layout order: optional unit bonus, time bonus, combo bonus, then the total
            // shown in one frame in eGVG_TOTAL. The base bonus row for the side fought comes next,
            // and the comp bonus only when its maximum is above 0. Acquisition points end the
            // count.
            switch (mGvGState)
            {
                case eGVG_STATE.eGVG_TIME:
                    mGvGTimeVal += mGvGTimeAdd;
                    if (mGvGTimeVal >= mGvGTimeMax)
                    {
                        mGvGTimeVal = mGvGTimeMax;
                        mGvGState = eGVG_STATE.eGVG_COMBO;
                    }
                    float plusDummy = GVG_PLUS_SLIDE;
                    Vector3 pos;

                    pos = new Vector3();
                    pos = mGvGTimePlusPos;
                    if (mGvGTimeVal < 1000)
                    {
                        pos.x += plusDummy;
                        if (mGvGTimeVal < 100)
                        {
                            pos.x += plusDummy;
                            if (mGvGTimeVal < 10)
                            {
                                pos.x += plusDummy;
                            }
                        }
                    }
                    mTimePlusObj.SetActive(true);

                    mTimeScoreManager.SetScore(mGvGTimeVal);
                    mTimePlusObj.transform.localPosition = pos;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
                case eGVG_STATE.eGVG_COMBO:
                    mGvGComboVal += mGvGComboAdd;
                    if (mGvGComboVal >= mGvGComboMax)
                    {
                        mGvGComboVal = mGvGComboMax;
                        mGvGState = eGVG_STATE.eGVG_TOTAL;
                    }
                    mComboBonusScoreManager.SetScore(mGvGComboVal);
                    float plusDummy2 = GVG_PLUS_SLIDE;
                    Vector3 pos2;

                    pos2 = new Vector3();
                    pos2 = mGvGComboPlusPos;
                    if (mGvGComboVal < 1000)
                    {
                        pos2.x += plusDummy2;
                        if (mGvGComboVal < 100)
                        {
                            pos2.x += plusDummy2;
                            if (mGvGComboVal < 10)
                            {
                                pos2.x += plusDummy2;
                            }
                        }
                    }
                    mComboPlusObj.SetActive(true);
                    mComboPlusObj.transform.localPosition = pos2;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
                case eGVG_STATE.eGVG_BASES:
                    // Only the row for the side fought is counted. When it completes, the comp
                    // step follows only if its maximum is above 0; otherwise acquisition comes
                    // next.
                    if ((mBattleManager.IsGvGAttackFlag() == false))
                    {
                        mGvGBases1Val += mGvGBases1Add;
                        if (mGvGBases1Val >= mGvGBases1Max)
                        {
                            mGvGBases1Val = mGvGBases1Max;
                            if (mGvGCompMax > 0)
                            {
                                mGvGState = eGVG_STATE.eGVG_COMP;
                            }
                            else
                            {
                                mGvGState = eGVG_STATE.eGVG_ACQ;
                            }
                        }
                        mBases1ScoreManager.SetScore(mGvGBases1Val);
                        mBases1CrossObj.SetActive(true);
                    }
                    else
                    {
                        mGvGBases2Val += mGvGBases2Add;
                        if (mGvGBases2Val >= mGvGBases2Max)
                        {
                            mGvGBases2Val = mGvGBases2Max;
                            if (mGvGCompMax > 0)
                            {
                                mGvGState = eGVG_STATE.eGVG_COMP;
                            }
                            else
                            {
                                mGvGState = eGVG_STATE.eGVG_ACQ;
                            }
                        }
                        mBases2ScoreManager.SetScore(mGvGBases2Val);
                        mBases2CrossObj.SetActive(true);
                    }

                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
                case eGVG_STATE.eGVG_COMP:
                    mGvGCompVal += mGvGCompAdd;
                    if (mGvGCompVal >= mGvGCompMax)
                    {
                        mGvGCompVal = mGvGCompMax;
                        mGvGState = eGVG_STATE.eGVG_ACQ;
                    }
                    mCompBonusScoreManager.SetScore(mGvGCompVal);
                    float plusDummy3 = GVG_PLUS_SLIDE;
                    Vector3 pos3;

                    pos3 = new Vector3();
                    pos3 = mGvGCompPlusPos;
                    // The comp marker allows one more digit, so a value under 10 shifts four
                    // times, 104 units.
                    if (mGvGCompVal < 10000)
                    {
                        pos3.x += plusDummy3;
                        if (mGvGCompVal < 1000)
                        {
                            pos3.x += plusDummy3;
                            if (mGvGCompVal < 100)
                            {
                                pos3.x += plusDummy3;
                                if (mGvGCompVal < 10)
                                {
                                    pos3.x += plusDummy3;
                                }
                            }
                        }
                    }
                    mCompPlusObj.SetActive(true);
                    mCompPlusObj.transform.localPosition = pos3;

                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
                case eGVG_STATE.eGVG_ACQ:
                    mGvGAcquisitionVal += mGvGAcquisitionAdd;
                    if (mGvGAcquisitionVal >= mGvGAcquisitionMax)
                    {
                        mGvGAcquisitionVal = mGvGAcquisitionMax;
                        ret = true;
                    }
                    mAcquisitionScoreManager.SetScore(mGvGAcquisitionVal);

                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
                // Reached only when OnEnable chose it because the unit bonus was positive. When it
                // completes, the count continues with the time bonus.
                case eGVG_STATE.eGVG_UNIT:
                    mGvGUnitVal += mGvGUnitAdd;
                    if (mGvGUnitVal >= mGvGUnitMax)
                    {
                        mGvGUnitVal = mGvGUnitMax;
                        mGvGState = eGVG_STATE.eGVG_TIME;
                    }
                    float plusDummy4 = GVG_PLUS_SLIDE;
                    Vector3 pos4;

                    pos4 = new Vector3();
                    pos4 = mGvGUnitPlusPos;
                    if (mGvGUnitVal < 1000)
                    {
                        pos4.x += plusDummy4;
                        if (mGvGUnitVal < 100)
                        {
                            pos4.x += plusDummy4;
                            if (mGvGUnitVal < 10)
                            {
                                pos4.x += plusDummy4;
                            }
                        }
                    }
                    mUnitPlusObj.SetActive(true);
                    mUnitScoreManager.SetScore(mGvGUnitVal);
                    mUnitPlusObj.transform.localPosition = pos4;

                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
                // Shows the whole deck total in one frame and moves on to the base bonus row.
                case eGVG_STATE.eGVG_TOTAL:
                    mGvGState = eGVG_STATE.eGVG_BASES;
                    mTotalScoreManager.SetScore(mGvGTotalPoint);
                    mTotalScoreManager.OnVisible();
                    mTotalCrossObj.SetActive(true);
                    mTotalDotObj.SetActive(true);

                    mBattleManager.GetAudioManager().PlaySe(23);
                    break;
            } // switch(mGvGState)
        }
        // A tap fills in the final values of the active layout. In the normal layout, the comp row
        // and marker are filled only when the comp maximum is above 0, and only the base row for
        // the side fought is shown.
        if (BattleInput.GetTouchDown(0))
        {
            if ((dataContainer.GvgQuestTargetId !=1) && (dataContainer.GvgQuestTargetId != 11))
            {
                mGvGTimeVal = mGvGTimeMax;
                mGvGComboVal = mGvGComboMax;
                mGvGBases1Val = mGvGBases1Max;
                mGvGBases2Val = mGvGBases2Max;
                mGvGCompVal = mGvGCompMax;
                mGvGAcquisitionVal = mGvGAcquisitionMax;
                mGvGUnitVal = mGvGUnitMax;

                mTimeScoreManager.SetScore(mGvGTimeVal);
                mComboBonusScoreManager.SetScore(mGvGComboVal);
                mAcquisitionScoreManager.SetScore(mGvGAcquisitionVal);
                mUnitScoreManager.SetScore(mGvGUnitVal);

                mTotalScoreManager.SetScore(mGvGTotalPoint);
                mTotalScoreManager.OnVisible();
                mTotalCrossObj.SetActive(true);
                mTotalDotObj.SetActive(true);

                if (mGvGCompVal > 0)
                {
                    mCompBonusScoreManager.SetScore(mGvGCompVal);
                }
                if (mBattleManager.IsGvGAttackFlag() == false)
                {
                    mBases1ScoreManager.SetScore(mGvGBases1Val);
                    mBases1CrossObj.SetActive(true);
                }
                else
                {
                    mBases2ScoreManager.SetScore(mGvGBases2Val);
                    mBases2CrossObj.SetActive(true);
                }

                float plusDummy = GVG_PLUS_SLIDE;
                Vector3 pos = new Vector3();

                pos = mGvGTimePlusPos;
                if (mGvGTimeVal < 1000)
                {
                    pos.x += plusDummy;
                    if (mGvGTimeVal < 100)
                    {
                        pos.x += plusDummy;
                        if (mGvGTimeVal < 10)
                        {
                            pos.x += plusDummy;
                        }
                    }
                }
                mTimePlusObj.SetActive(true);
                mTimePlusObj.transform.localPosition = pos;

                plusDummy = GVG_PLUS_SLIDE;
                pos = mGvGComboPlusPos;
                if (mGvGComboVal < 1000)
                {
                    pos.x += plusDummy;
                    if (mGvGComboVal < 100)
                    {
                        pos.x += plusDummy;
                        if (mGvGComboVal < 10)
                        {
                            pos.x += plusDummy;
                        }
                    }
                }
                mComboPlusObj.SetActive(true);
                mComboPlusObj.transform.localPosition = pos;

                plusDummy = GVG_PLUS_SLIDE;
                pos = mGvGUnitPlusPos;
                if (mGvGUnitVal < 1000)
                {
                    pos.x += plusDummy;
                    if (mGvGUnitVal < 100)
                    {
                        pos.x += plusDummy;
                        if (mGvGUnitVal < 10)
                        {
                            pos.x += plusDummy;
                        }
                    }
                }
                mUnitPlusObj.SetActive(true);
                mUnitPlusObj.transform.localPosition = pos;

                if (mGvGCompMax > 0)
                {
                    plusDummy = GVG_PLUS_SLIDE;
                    pos = mGvGCompPlusPos;
                    if (mGvGCompVal < 1000)
                    {
                        pos.x += plusDummy;
                        if (mGvGCompVal < 100)
                        {
                            pos.x += plusDummy;
                            if (mGvGCompVal < 10)
                            {
                                pos.x += plusDummy;
                            }
                        }
                    }
                    mCompPlusObj.SetActive(true);
                    mCompPlusObj.transform.localPosition = pos;
                }

                mBattleManager.GetAudioManager().PlaySe(23);
                ret = true;
            }
            else
            {
                // The round win tap fills damage, unit, combo, deck total and acquisition. The
                // unit marker is placed from mGvGCompPlusPos, which holds the round unit marker
                // position.
                if (mBattleManager.GetGvgJuelDamage())
                {
                    mGvgDamageBonusVal = mGvgDamageBonusMax;
                    float plusDummy = GVG_PLUS_SLIDE;
                    Vector3 pos;

                    pos = new Vector3();
                    pos = mGvGTimePlusPos;
                    if (mGvgDamageBonusVal < 1000)
                    {
                        pos.x += plusDummy;
                        if (mGvgDamageBonusVal < 100)
                        {
                            pos.x += plusDummy;
                            if (mGvgDamageBonusVal < 10)
                            {
                                pos.x += plusDummy;
                            }
                        }
                    }
                    mWinDamagePlusObj.SetActive(true);
                    mWinDamageScoreManager.SetScore(mGvgDamageBonusVal);
                    mWinDamagePlusObj.transform.localPosition = pos;

                    mGvGUnitVal = mGvGUnitMax;
                    mWinUnitScoreManager.SetScore(mGvGUnitVal);

                    pos = mGvGCompPlusPos;
                    if (mGvGUnitVal < 1000)
                    {
                        pos.x += plusDummy;
                        if (mGvGUnitVal < 100)
                        {
                            pos.x += plusDummy;
                            if (mGvGUnitVal < 10)
                            {
                                pos.x += plusDummy;
                            }
                        }
                    }

                    mWinUnitPlusObj.SetActive(true);
                    mWinUnitPlusObj.transform.localPosition = pos;

                    mGvGComboVal = mGvGComboMax;
                    mWinComboBonusScoreManager.SetScore(mGvGComboVal);

                    pos = mGvGComboPlusPos;
                    if (mGvGComboVal < 1000)
                    {
                        pos.x += plusDummy;
                        if (mGvGComboVal < 100)
                        {
                            pos.x += plusDummy;
                            if (mGvGComboVal < 10)
                            {
                                pos.x += plusDummy;
                            }
                        }
                    }

                    mWinComboPlusObj.SetActive(true);
                    mWinComboPlusObj.transform.localPosition = pos;

                    mGvGTotalPointVal = mGvGTotalPoint;
                    mWinTotalDotObj.SetActive(true);
                    mWinTotalCrossObj.SetActive(true);
                    mWinAcquisitionScoreManager.SetScore(mGvGTotalPointVal);
                    mWinAcquisitionScoreManager.OnVisible();

                    mGvGAcquisitionVal = mGvGAcquisitionMax;
                    mWinTotalScoreManager.SetScore(mGvGAcquisitionVal);
                    ret = true;

                    mBattleManager.GetAudioManager().PlaySe(23);
                }
                else // 勝てなかった場合
                {
                    mGvgDamageBonusVal = mGvgDamageBonusMax;
                    float plusDummy = GVG_PLUS_SLIDE;
                    Vector3 pos;

                    pos = new Vector3();
                    pos = mGvGTimePlusPos;
                    if (mGvgDamageBonusVal < 1000)
                    {
                        pos.x += plusDummy;
                        if (mGvgDamageBonusVal < 100)
                        {
                            pos.x += plusDummy;
                            if (mGvgDamageBonusVal < 10)
                            {
                                pos.x += plusDummy;
                            }
                        }
                    }
                    mLoseDamagePlusObj.SetActive(true);
                    mLoseDamageScoreManager.SetScore(mGvgDamageBonusVal);
                    mLoseDamagePlusObj.transform.localPosition = pos;

                    mGvGAcquisitionVal = mGvGAcquisitionMax;
                    ret = true;
                    mLoseTotalScoreManager.SetScore(mGvGAcquisitionVal);

                    mBattleManager.GetAudioManager().PlaySe(23);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Zeroes and switches off the four matchless scores and their markers, and saves the marker
    /// positions. Reads the kill, RKill, stage and kill-all maxima from mBattleManager and clamps
    /// negatives to 0. Derives per-frame steps as the GvG panel does, then swaps the normal panel
    /// for the matchless one.
    /// </summary>
    void CheckResultMatchlessInit()
    {
        // 結果初期表示値
        mKillScoreManager.SetScore(0);
        mRKillScoreManager.SetScore(0);
        mStageScoreManager.SetScore(0);
        mKillAllScoreManager.SetScore(0);

        mKillScoreManager.OffVisible();
        mRKillScoreManager.OffVisible();
        mStageScoreManager.OffVisible();
        mKillAllScoreManager.OffVisible();

        mKillPlusObj.SetActive(false);
        mRKillPlusObj.SetActive(false);
        mStagePlusObj.SetActive(false);

        mMatKillPlusPos = mKillPlusObj.transform.localPosition;
        mMatRKillPlusPos = mRKillPlusObj.transform.localPosition;
        mMatStagePlusPos = mStagePlusObj.transform.localPosition;

        mMatKillVal = 0;
        mMatRKillVal = 0;
        mMatStageVal = 0;
        mMatKillAllVal = 0;

        // 取得ポイント関連
        mMatKillMax = mBattleManager.GetMatKill();
        mMatRKillMax = mBattleManager.GetMatRKill();
        mMatStageMax = mBattleManager.GetMatStage();
        mMatKillAllMax = mBattleManager.GetMatKillAll();

        Debug.Log("============================================");
        Debug.Log("mMatKillMax = " + mMatKillMax);
        Debug.Log("mMatRKillMax = " + mMatRKillMax);
        Debug.Log("mMatStageMax = " + mMatStageMax);
        Debug.Log("mMatKillAllMax = " + mMatKillAllMax);
        Debug.Log("============================================");

        // マイナス対応
        if (mMatKillMax < 0)
        {
            mMatKillMax = 0;
        }
        if (mMatRKillMax < 0)
        {
            mMatRKillMax = 0;
        }
        if (mMatStageMax < 0)
        {
            mMatStageMax = 0;
        }
        if (mMatKillAllMax < 0)
        {
            mMatKillAllMax = 0;
        }

        // 加算値計算
        if (mMatKillMax > WAIT_COUNT)
        {
            mMatKillAdd = mMatKillMax / WAIT_COUNT;
        }
        else
        {
            mMatKillAdd = 1;
        }
        if (mMatRKillMax > WAIT_COUNT)
        {
            mMatRKillAdd = mMatRKillMax / WAIT_COUNT;
        }
        else
        {
            mMatRKillAdd = 1;
        }
        if (mMatStageMax > WAIT_COUNT)
        {
            mMatStageAdd = mMatStageMax / WAIT_COUNT;
        }
        else
        {
            mMatStageAdd = 1;
        }
        if (mMatKillAllMax > WAIT_COUNT)
        {
            mMatKillAllAdd = mMatKillAllMax / WAIT_COUNT;
        }
        else
        {
            mMatKillAllAdd = 1;
        }

        mResultNormal.SetActive(false);
        mResultMatchless.SetActive(true);

    }

    /// <summary>
    /// Counts the kill, RKill, stage and kill-all scores in that order, one per frame, with the
    /// same digit-based marker shift as the GvG panel. The kill-all score has no marker, and it
    /// ends the count. A tap sets all four to their maxima and places the three markers.
    /// </summary>
    bool CheckResultMatchlessEffect()
    {
        bool ret = false;

        switch (mMatState)
        {
            case eMAT_STATE.eMAT_KILL:
                mMatKillVal += mMatKillAdd;
                if (mMatKillVal >= mMatKillMax)
                {
                    mMatKillVal = mMatKillMax;
                    mMatState = eMAT_STATE.eMAT_RKILL;
                }

                float plusDummy = GVG_PLUS_SLIDE;
                Vector3 pos;

                pos = new Vector3();
                pos = mMatKillPlusPos;
                if (mMatKillVal < 1000)
                {
                    pos.x += plusDummy;
                    if (mMatKillVal < 100)
                    {
                        pos.x += plusDummy;
                        if (mMatKillVal < 10)
                        {
                            pos.x += plusDummy;
                        }
                    }
                }

                mKillPlusObj.SetActive(true);
                mKillScoreManager.SetScore(mMatKillVal);
                mKillPlusObj.transform.localPosition = pos;
                mBattleManager.GetAudioManager().PlaySe(23);
                break;
            case eMAT_STATE.eMAT_RKILL:
                mMatRKillVal += mMatRKillAdd;
                if (mMatRKillVal >= mMatRKillMax)
                {
                    mMatRKillVal = mMatRKillMax;
                    mMatState = eMAT_STATE.eMAT_STAGE;
                }

                float plusDummy2 = GVG_PLUS_SLIDE;
                Vector3 pos2;

                pos2 = new Vector3();
                pos2 = mMatRKillPlusPos;
                if (mMatRKillVal < 1000)
                {
                    pos2.x += plusDummy2;
                    if (mMatRKillVal < 100)
                    {
                        pos2.x += plusDummy2;
                        if (mMatRKillVal < 10)
                        {
                            pos2.x += plusDummy2;
                        }
                    }
                }

                mRKillPlusObj.SetActive(true);
                mRKillScoreManager.SetScore(mMatRKillVal);
                mRKillPlusObj.transform.localPosition = pos2;
                mBattleManager.GetAudioManager().PlaySe(23);
                break;
            case eMAT_STATE.eMAT_STAGE:
                mMatStageVal += mMatStageAdd;
                if (mMatStageVal >= mMatStageMax)
                {
                    mMatStageVal = mMatStageMax;
                    mMatState = eMAT_STATE.eMAT_KILLALL;
                }

                float plusDummy3 = GVG_PLUS_SLIDE;
                Vector3 pos3;

                pos3 = new Vector3();
                pos3 = mMatStagePlusPos;
                if (mMatStageVal < 1000)
                {
                    pos3.x += plusDummy3;
                    if (mMatStageVal < 100)
                    {
                        pos3.x += plusDummy3;
                        if (mMatStageVal < 10)
                        {
                            pos3.x += plusDummy3;
                        }
                    }
                }

                mStagePlusObj.SetActive(true);
                mStageScoreManager.SetScore(mMatStageVal);
                mStagePlusObj.transform.localPosition = pos3;
                mBattleManager.GetAudioManager().PlaySe(23);
                break;
            case eMAT_STATE.eMAT_KILLALL:
                mMatKillAllVal += mMatKillAllAdd;
                if (mMatKillAllVal >= mMatKillAllMax)
                {
                    mMatKillAllVal = mMatKillAllMax;
                    ret = true;
                }
                mKillAllScoreManager.SetScore(mMatKillAllVal);
                mBattleManager.GetAudioManager().PlaySe(23);
                break;
        } // switch(mMatState)

        if (BattleInput.GetTouchDown(0))
        {
            mMatKillVal = mMatKillMax;
            mMatRKillVal = mMatRKillMax;
            mMatStageVal = mMatStageMax;
            mMatKillAllVal = mMatKillAllMax;

            mKillScoreManager.SetScore(mMatKillVal);
            mRKillScoreManager.SetScore(mMatRKillVal);
            mStageScoreManager.SetScore(mMatStageVal);
            mKillAllScoreManager.SetScore(mMatKillAllVal);

            float plusDummy = GVG_PLUS_SLIDE;
            Vector3 pos;

            pos = new Vector3();
            pos = mMatKillPlusPos;
            if (mMatKillVal < 1000)
            {
                pos.x += plusDummy;
                if (mMatKillVal < 100)
                {
                    pos.x += plusDummy;
                    if (mMatKillVal < 10)
                    {
                        pos.x += plusDummy;
                    }
                }
            }

            mKillPlusObj.SetActive(true);
            mKillPlusObj.transform.localPosition = pos;

            float plusDummy2 = GVG_PLUS_SLIDE;
            Vector3 pos2;

            pos2 = new Vector3();
            pos2 = mMatRKillPlusPos;
            if (mMatRKillVal < 1000)
            {
                pos2.x += plusDummy2;
                if (mMatRKillVal < 100)
                {
                    pos2.x += plusDummy2;
                    if (mMatRKillVal < 10)
                    {
                        pos2.x += plusDummy2;
                    }
                }
            }

            mRKillPlusObj.SetActive(true);
            mRKillPlusObj.transform.localPosition = pos2;

            float plusDummy3 = GVG_PLUS_SLIDE;
            Vector3 pos3;

            pos3 = new Vector3();
            pos3 = mMatStagePlusPos;
            if (mMatStageVal < 1000)
            {
                pos3.x += plusDummy3;
                if (mMatStageVal < 100)
                {
                    pos3.x += plusDummy3;
                    if (mMatStageVal < 10)
                    {
                        pos3.x += plusDummy3;
                    }
                }
            }

            mStagePlusObj.SetActive(true);
            mStagePlusObj.transform.localPosition = pos3;

            mBattleManager.GetAudioManager().PlaySe(23);
            ret = true;

        }
        return ret;
    }

    /// <summary>
    /// Loads the rank change, current rank and best rank into their number drawings and saves each
    /// drawing's layout position. It then moves each drawing 80000 units up, so it stays away from
    /// its layout spot until CheckResultDuelEffect writes the saved position back. Markers and
    /// best-rank decorations start hidden.
    /// </summary>
    void CheckResultDuelInit()
    {
        int rankNum = mBattleManager.GetDuelUpRank();
        mChangeRankNum.m_Value = rankNum;
        mNowRankNum.m_Value = mBattleManager.GetDuelCurrentRank();
        mOldRankNum.m_Value = mBattleManager.GetDuelBestRank();

        vChangePos = mChangeRankDraw.transform.localPosition;
        vNowPos = mNowRankDraw.transform.localPosition;
        vOldPos = mOldRankDraw.transform.localPosition;

        vChangePos.y += 80000.0f;
        vNowPos.y += 80000.0f;
        vOldPos.y += 80000.0f;

        mChangeRankDraw.transform.localPosition = vChangePos;
        mNowRankDraw.transform.localPosition = vNowPos;
        mOldRankDraw.transform.localPosition = vOldPos;

        // The saved copies are moved back right away, so vChangePos, vNowPos and vOldPos keep the
        // layout positions.
        vChangePos.y -= 80000.0f;
        vNowPos.y -= 80000.0f;
        vOldPos.y -= 80000.0f;

        mChangeRankDraw.SetActive(true);
        mNowRankDraw.SetActive(true);
        mOldRankDraw.SetActive(true);
        mChangePointObj.SetActive(true);

        mNewRecord.SetActive(false);
        mPlusMinusObj.SetActive(false);
        mUpDownObj.SetActive(false);
        mOldLeft.SetActive(false);
        mOldTop.SetActive(false);
        mOldRight.SetActive(false);

        // 差分のポイントはでっぱらないように
        float dlus = 276.0f;
        if (rankNum < 10)
        {
        } else if (rankNum < 100)
        {
            dlus -= 25;
        } else if (rankNum < 1000)
        {
            dlus -= 50;
        } else if (rankNum < 10000)
        {
            dlus -= 75;
        } else if (rankNum < 100000)
        {
            dlus -= 100;
        }

        Vector3 temp = mPlusMinusObj.transform.localPosition;
        temp.x = dlus;
        mPlusMinusObj.transform.localPosition = temp;

        // A change of 0 or below hides the change-point object and shows the minus sprite. It also
        // uses fixed positions for the change number and the marker in place of the computed ones.
        if (rankNum <= 0)
        {
            mChangePointObj.SetActive(false);
            vChangePos.x = 407.0f;
            vChangePos.y = 2.0f;
            mPlusMinusSprite.spriteName = "tx_number_minus";
            mPlusMinusSprite.MakePixelPerfect();
            mPlusMinusObj.transform.localPosition = new Vector3(373, 5, 0);
        }

        mNormalWait = 0;
        mMainWait = WAIT_COUNT;
        // Arena mode shows the duel panel. Otherwise, in tower mode, BattleTowerResult is handed
        // the battle manager before its panel is shown.
        if (mBattleManager.GetArenaModeFlag())
        {
            mResultDuel.SetActive(true);
        }else{
            mResultTower.GetComponent<BattleTowerResult>().Set(mBattleManager);
            mResultTower.SetActive(true);
        }
        
    }

    /// <summary>
    /// Reveals the duel panel in three delayed steps: the rank change with its marker (plus the
    /// up/down object when the change is positive), then the current rank, then the new-record
    /// object or the best rank with its three decorations. Tower mode returns true at once and
    /// leaves its panel to BattleTowerResult. A tap shows all steps at once.
    /// </summary>
    bool CheckResultDuelEffect()
    {
        bool ret = false;

        if(mBattleManager.GetTowerModeFlag())
        {
            return true;
        }
        switch (mDuelState)
        {
            case eDUEL_STATE.eDUEL_CHANGE:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    // Writing the saved position returns the drawing to its layout spot, which is
                    // what makes it visible in place.
                    mChangeRankDraw.transform.localPosition = vChangePos;
                    if (mBattleManager.GetDuelUpRank() > 0)
                    {
                        mPlusMinusObj.SetActive(true);
                        mUpDownObj.SetActive(true);
                    }
                    else
                    {
                        mPlusMinusObj.SetActive(true);
                    }

                    mBattleManager.GetAudioManager().PlaySe(23);
                    mDuelState = eDUEL_STATE.eDUEL_NOW;
                }
                break;
            case eDUEL_STATE.eDUEL_NOW:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    mNowRankDraw.transform.localPosition = vNowPos;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mDuelState = eDUEL_STATE.eDUEL_RECORD;
                }
                break;
            case eDUEL_STATE.eDUEL_RECORD:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    if (mBattleManager.IsDuelNewRecord())
                    {
                        mNewRecord.SetActive(true);
                    }
                    else
                    {
                        mOldRankDraw.transform.localPosition = vOldPos;
                        mOldLeft.SetActive(true);
                        mOldTop.SetActive(true);
                        mOldRight.SetActive(true);
                    }

                    mBattleManager.GetAudioManager().PlaySe(23);
                    ret = true;
                }
                break;
        } // switch(mDuelState)

        if (BattleInput.GetTouchDown(0))
        {
            mNormalWait = 0;
            mChangeRankDraw.transform.localPosition = vChangePos;
            if (mBattleManager.GetDuelUpRank() > 0)
            {
                mPlusMinusObj.SetActive(true);
                mUpDownObj.SetActive(true);
            }
            else
            {
                mPlusMinusObj.SetActive(true);
            }
            mNowRankDraw.transform.localPosition = vNowPos;
            if (mBattleManager.IsDuelNewRecord())
            {
                mNewRecord.SetActive(true);
            }
            else
            {
                mOldRankDraw.transform.localPosition = vOldPos;
                mOldLeft.SetActive(true);
                mOldTop.SetActive(true);
                mOldRight.SetActive(true);
            }

            mBattleManager.GetAudioManager().PlaySe(23);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Loads the event point, all point, total point and time bonus into their number drawings and
    /// hides each until its step.
    /// </summary>
    void CheckResultDuelEventInit()
    {
        mGetPoint.m_Value = mBattleManager.GetDuelEventPoint();
        mAllGetPoint.m_Value = mBattleManager.GetDuelEventAllPoint();
        mTotalGetPoint.m_Value = mBattleManager.GetDuelEventTotalPoint();
        int time = mBattleManager.GetDuelEventTimeBonus();
        mTimeBouns.m_Value = time;

        mGetPoint.gameObject.SetActive(false);
        mAllGetPoint.gameObject.SetActive(false);
        mTotalGetPoint.gameObject.SetActive(false);
        mTimeBouns.gameObject.SetActive(false);

        // 桁が変わるごとに、-28動かす
        float dlus = 316.0f;
        if (time < 10)
        {
        } else if (time < 100)
        {
            dlus -= 28;
        } else if (time < 1000)
        {
            dlus -= 56;
        } else if (time < 10000)
        {
            dlus -= 84;
        } else if (time < 100000)
        {
            dlus -= 112;
        }

        Vector3 temp = mTimeBounsPlusMinus.transform.localPosition;
        temp.x = dlus;
        mTimeBounsPlusMinus.transform.localPosition = temp;
        mTimeBounsPlusMinus.SetActive(false);

        mNormalWait = 0;
        mMainWait = WAIT_COUNT;
        mResultDuelEvent.SetActive(true);

    }

    /// <summary>
    /// Reveals the event point, the time bonus with its sign, the all point and the total point,
    /// each after the mMainWait delay; the total step returns true. A tap reveals all four at once.
    /// Tower mode returns true at once.
    /// </summary>
    bool CheckResultDuelEventEffect()
    {
        bool ret = false;

        if(mBattleManager.GetTowerModeFlag())
        {
            return true;
        }
        switch (mDuelEventState)
        {
            case eDUEL_EVENT_STATE.eDUEL_EVENT_POINT:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    mGetPoint.gameObject.SetActive(true);
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mDuelEventState = eDUEL_EVENT_STATE.eDUEL_EVENT_TIME;
                }
                break;
            case eDUEL_EVENT_STATE.eDUEL_EVENT_TIME:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    mTimeBouns.gameObject.SetActive(true);
                    mTimeBounsPlusMinus.SetActive(true);
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mDuelEventState = eDUEL_EVENT_STATE.eDUEL_EVENT_ALL;
                }
                break;
            case eDUEL_EVENT_STATE.eDUEL_EVENT_ALL:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    mAllGetPoint.gameObject.SetActive(true);
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mDuelEventState = eDUEL_EVENT_STATE.eDUEL_EVENT_TOTAL;
                }
                break;
            case eDUEL_EVENT_STATE.eDUEL_EVENT_TOTAL:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mNormalWait = 0;
                    mTotalGetPoint.gameObject.SetActive(true);
                    mBattleManager.GetAudioManager().PlaySe(23);
                    ret = true;
                }
                break;

        }

        if (BattleInput.GetTouchDown(0))
        {
            mNormalWait = 0;
            mGetPoint.gameObject.SetActive(true);
            mTimeBouns.gameObject.SetActive(true);
            mTimeBounsPlusMinus.SetActive(true);
            mAllGetPoint.gameObject.SetActive(true);
            mTotalGetPoint.gameObject.SetActive(true);

            mBattleManager.GetAudioManager().PlaySe(23);
            ret = true;
        }
        return ret;
    }
}

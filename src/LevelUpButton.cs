/*
 * Runs the battle's cost level-up button and, in arena or tower mode, uses it instead as an
 * auto-skill toggle. Start copies level, speed rate and next cost from the battle manager and sets
 * visibility for each mode. Update copies those values again once the map and cards are ready.
 * Each frame it then compares the cost count with mNextCost to tint the two sprites, set the
 * collider and spin the parts. A successful press spends the cost, raises level, next cost and
 * rate, writes them back to the manager, and refreshes the score displays through UpdateVal.
 */
using UnityEngine;

// バトル
public class LevelUpButton : MonoBehaviour
{
    private const string LV_NAME = "tx_mainlv_";                // Lvのスプライト
    private const string VAL_NAME = "tx_maincost_";             // ベリー量スプライト
    /// <summary>
    /// Purchases are allowed while mLevel &lt;= 10, so the last purchase takes the level to 11.
    /// Past the cap, UpdateVal swaps the level and cost displays for mMaxObj.
    /// </summary>
    private const int MAX_LV_VAL = 10;                          // 最大レベル
    private const int PUSH_HALF = 3;                            // 押した時のボタン移動量

    /// <summary>
    /// The speed rate is shown times ten and truncated, so a rate of 1.2 displays as 12.
    /// </summary>
    private const float RATE_TO_INT = 10.0f;                    // 倍率から表示数へ

    // レベル、ベリー量の回転方向、速度
    private const float BIG_ROTATE_MIN_SPEED = 0.0f;
    /// <summary>
    /// Degrees per frame on z. SMALL_ROTATE_MIN_SPEED is the reverse spin while a level-up is
    /// unaffordable. SMALL_ROTATE_SPEED is both the starting spin speed and the amount UpdateVal
    /// adds after each level-up. Both big speeds are zero, so mLvButton2's angle stays at zero.
    /// </summary>
    private const float SMALL_ROTATE_MIN_SPEED = 0.125f;
    private const float BIG_ROTATE_SPEED = 0.0f;
    private const float SMALL_ROTATE_SPEED = 0.25f;

    public BattleManager_Script mBattleManager;
    public GameObject mUiCameraObj;                 // UIカメラオブジェクト

    public ScoreManager mLevelScore;                // レベルスコアマネージャー
    public ScoreManager mSpScore;                   // SPスコアマネージャー
    public ScoreManager mCostScore;                 // コストスコアマネージャー

    public GameObject mLvButton2;                   // lv2ボタン

    public GameObject mLvButton3;                   // lv3ボタン
    public GameObject mMaxObj;                      // 最大表示オブジェクト

    public GameObject mCostTitleObj;                // コストタイトルオブジェクト

    public GameObject mAllObj;                      // 自動スキルオフボタンなどのオブジェクト
    public GameObject mAutoOffObj;                  // 自動スキルオフボタン
    public GameObject mAutoOnObj;                   // 自動スキルオンボタン

    public UI2DSprite mAutoOffSprite;               // 自動スキルオフスプライト
    public UI2DSprite mAutoOnSprite;                // 自動スキルオンスプライト

    public GameObject mGvgNoButton;                 // ギルドバトルボスチュートリアルボタン無し
    public GameObject[] mGvgInvisibleObject;        // ギルドバトルボスの見えないオブジェクトリスト

    private UISprite mBt2Sprite;                    // lv2ボタンスプライト
    private UISprite mBt3Sprite;                    // 将来追加した時用lv3ボタンスプライト

    private Camera mUiCamera;                       // UIカメラオブジェクト
    private BoxCollider mBoxCollider;               // ボックスコライダー

    private Ray mBoxRay;

    /// <summary>
    /// Local copies of the manager's cost state. After init they are only written to the manager,
    /// never re-read from it.
    /// </summary>
    private int mLevel;                             // レベル
    private int mNextCost;                          // 次コスト
    private float mRateSp;                          // 速度倍率
    /// <summary>
    /// Kept separately from mRateSp. OnPress adds each truncated increment to it rather than
    /// recomputing it from mRateSp.
    /// </summary>
    private int mDrawRateSp;                        // 速度倍率表示数

    private Vector3 mBigRotate;                     // 大回転方向
    private Vector3 mSmallRotate;                   // 小回転方向

    private float mBigRotateSpeed;                  // 大回転速度
    private float mSmallRotateSpeed;                // 小回転速度
    /// <summary>
    /// Becomes true once Update has copied the manager's values after the map and cards are ready.
    /// </summary>
    private bool mInit;
    /// <summary>
    /// Records whether the affordable state (white, collider set) was last applied, so tint and
    /// collider change only on transitions. It starts true, so the first unaffordable frame grays
    /// the sprites.
    /// </summary>
    private bool mRotateFlag;

    private void Awake()
    {
        mBt2Sprite = mLvButton2.GetComponent<UISprite>();
        mBt3Sprite = mLvButton3.GetComponent<UISprite>();

        mBt2Sprite.color = Color.white;
        mBt3Sprite.color = Color.white;

        mLevel = 0;
        mNextCost = 0;
        mRateSp = 0.0f;
        mDrawRateSp = 0;

        mBigRotate = new Vector3();
        mSmallRotate = new Vector3();
        mBigRotateSpeed = BIG_ROTATE_MIN_SPEED;
        mSmallRotateSpeed = SMALL_ROTATE_SPEED;

        mInit = false;
        mRotateFlag = true;
    }
    
    private void Start()
    {
        mUiCamera = mUiCameraObj.GetComponent<Camera>();
        mBoxCollider = GetComponent<BoxCollider>();

        mLevel = mBattleManager.GetCostLevel();
        mRateSp = mBattleManager.GetCostAddRate();
        mNextCost = mBattleManager.GetCostNextLevelVal();

        // Example: rate 1.5 gives 15.
        mDrawRateSp = (int)(mRateSp * RATE_TO_INT);

        // Arena: hides mAllObj and shows whichever on/off object matches the current auto flag.
        // Tower: forces auto off and shows the off object.
        if (mBattleManager.GetArenaModeFlag())
        {
            mAllObj.SetActive(false);
            if (mBattleManager.IsSkillAutoFlag())
            {
                mAutoOnObj.SetActive(true);
                mAutoOffObj.SetActive(false);
            }
            else
            {
                mAutoOnObj.SetActive(false);
                mAutoOffObj.SetActive(true);
            }
        }
        else if (mBattleManager.GetTowerModeFlag())
        {
            mBattleManager.SetSkillAutoFlag(false);
            mAllObj.SetActive(false);
            mAutoOnObj.SetActive(false);
            mAutoOffObj.SetActive(true);
        }
        // Tutorial ver2 grays the button and disables its collider. Update's tutorial branch
        // returns before the cost check, so this state stays.
        if (mBattleManager.IsTutorialFlag() && mBattleManager.IsTutorialVer2Flag())
        {
            mBt2Sprite.color = Color.gray;
            mBt3Sprite.color = Color.gray;
            mBoxCollider.enabled = false;
            mRotateFlag = true;
        }

        mGvgNoButton.SetActive(false);
        // GvG boss mode disables the collider, shows mGvgNoButton and hides every listed object.
        // Update later sets enabled to !GvgBossMode, so the collider stays off.
        if (mBattleManager.GetGvgBossModeFlag())
        {
            mBoxCollider.enabled = false;
            mRotateFlag = true;
            mGvgNoButton.SetActive(true);
            for (int i = 0; i < mGvgInvisibleObject.Length; i++)
            {
                mGvgInvisibleObject[i].SetActive(false);
            }
        }
    }

    private void Update()
    {
        // In arena and tower, Update does nothing, and the button acts only as the auto toggle in
        // OnPress.
        if (mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag())
        {
            return;
        }
        // The values read in Start are replaced once both manager flags are true. mInit is set
        // after UpdateVal, so this first UpdateVal does not speed up the spin.
        if (!mInit)
        {
            if (mBattleManager.GetMapCreatedFlag() && mBattleManager.GetAllCardInitEnd())
            {
                mLevel = mBattleManager.GetCostLevel();
                mRateSp = mBattleManager.GetCostAddRate();
                mNextCost = mBattleManager.GetCostNextLevelVal();

                mDrawRateSp = (int)(mRateSp * RATE_TO_INT);

                UpdateVal();
                mInit = true;
            }
        }

        // Tutorial ver2 only spins the parts and skips the affordability check.
        if (mBattleManager.IsTutorialFlag() && mBattleManager.IsTutorialVer2Flag())
        {
            mBigRotate.z += mBigRotateSpeed;
            mSmallRotate.z -= mSmallRotateSpeed;
            mLvButton2.transform.localEulerAngles = mBigRotate;
            mLvButton3.transform.localEulerAngles = mSmallRotate;
            return;
        }


        int cos = mBattleManager.GetCostCount();
        // Counts as ready when the cost can be paid or the level is past the cap. Past the cap,
        // pressing still does nothing except play the failure sound.
        if (cos >= mNextCost || mLevel > MAX_LV_VAL)
        {
            if (!mRotateFlag)
            {
                mBt2Sprite.color = Color.white;
                mBt3Sprite.color = Color.white;
                mBoxCollider.enabled = !mBattleManager.GetGvgBossModeFlag();
                mRotateFlag = true;
            }

            mBigRotate.z += mBigRotateSpeed;
            mSmallRotate.z -= mSmallRotateSpeed;
            mLvButton2.transform.localEulerAngles = mBigRotate;
            mLvButton3.transform.localEulerAngles = mSmallRotate;
        }
        else
        {
            // The big angle is left unchanged while the small part turns back by 0.125 degrees per
            // frame.
            mBigRotate.z = mBigRotate.z;
            mSmallRotate.z -= SMALL_ROTATE_MIN_SPEED;
            mLvButton2.transform.localEulerAngles = mBigRotate;
            mLvButton3.transform.localEulerAngles = mSmallRotate;

            if (mRotateFlag)
            {
                mBt2Sprite.color = Color.gray;
                mBt3Sprite.color = Color.gray;
                // The collider stays enabled when the level-up is unaffordable (except in GvG), so
                // a press still reaches OnPress and plays the failure sound.
                mBoxCollider.enabled = !mBattleManager.GetGvgBossModeFlag();
                mRotateFlag = false;
            }
        }
    }

    // マウスを押した時
    private void OnPress(bool pressed)
    {
        // Any tutorial blocks presses entirely, including tutorial ver2.
        if (mBattleManager.IsTutorialFlag())
        {
            return;
        }
        if (!mBattleManager.GetContinueFlag() && !mBattleManager.GetGameSkillMenuFlag() && !mBattleManager.GetGameSkillFlag() && mBattleManager.IsGameStartInitEnd() && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT && !pressed && CheckOnButton())
        {
            // The toggle flips the auto flag, swaps the on/off objects, and saves the choice to
            // PlayerPrefs "DuelAuto" (1 for on, 0 for off) straight away. It returns before any
            // cost logic.
            if (mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag())
            {
                if (mBattleManager.IsSkillAutoFlag())
                {
                    mBattleManager.SetSkillAutoFlag(false);
                    mAutoOnObj.SetActive(false);
                    mAutoOffObj.SetActive(true);
                    PlayerPrefs.SetInt("DuelAuto", 0);
                    PlayerPrefs.Save();
                }
                else
                {
                    mBattleManager.SetSkillAutoFlag(true);
                    mAutoOnObj.SetActive(true);
                    mAutoOffObj.SetActive(false);
                    PlayerPrefs.SetInt("DuelAuto", 1);
                    PlayerPrefs.Save();
                }
                mBattleManager.GetAudioManager().PlaySe(13);
                return;
            }
            // The first valid press starts the timer if it isn't running. GameStartTime is called
            // on every valid press, whether or not the level-up succeeds.
            if (!mBattleManager.GetTimerManager().IsStartFlag())
            {
                mBattleManager.GetTimerManager().TimerStart();
            }
            mBattleManager.GameStartTime();
            int cos = mBattleManager.GetCostCount();
            // Example: count 120, mNextCost 100, next-cost increment 50, level 1. This gives count
            // 20, mNextCost 150, level 2. Rate 1.0 plus 0.2 gives 1.2, and mDrawRateSp 10 plus
            // (int)(0.2*10) gives 12.
            if (cos >= mNextCost && mLevel <= MAX_LV_VAL)
            {
                // ボタン演出
                mBattleManager.GetEffectManager().OneShotUIParticle(4, transform.localPosition.x, transform.localPosition.y, false);

                // ベリー量を減らす
                mBattleManager.SetCostCount(cos - mNextCost);

                // 次コスト増減
                mNextCost += mBattleManager.GetCostAddNextLevelVal();
                mBattleManager.SetCostNextLevelVal(mNextCost);

                // レベルアップ
                mLevel += 1;
                mBattleManager.SetCostLevel(mLevel);

                // 速度倍率
                mRateSp += mBattleManager.GetCostAddRateVal();
                mBattleManager.SetCostAddRate(mRateSp);

                mDrawRateSp += (int)(mBattleManager.GetCostAddRateVal() * RATE_TO_INT);

                mBattleManager.GetAudioManager().PlaySe(11);
                UpdateVal();
            }
            else
            {
                // Reached when the cost can't be paid or the level is past the cap.
                mBattleManager.GetAudioManager().PlaySe(25);
            }
        }
    }

    /// <summary>
    /// マウスがボタンを押しているかを確認する
    /// </summary>
    /// <returns>押しているか</returns>
    private bool CheckOnButton()
    {
        // 強制的にマウスカーソルの位置をScreenPointに格納
        Vector3 screenpoint = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f);

        // mouseBox変数に格納
        mBoxRay = mUiCamera.ScreenPointToRay(screenpoint);
        RaycastHit mouthHit;
        // マウスが範囲内なら
        if (mBoxCollider.Raycast(mBoxRay, out mouthHit, float.PositiveInfinity))
        {
            return true;
        }
        return false;
    }

    // パラメータ反映
    private void UpdateVal()
    {
        // 速度・回転
        if (mInit)
        {
            // After init, each level-up adds 0.25 to the small spin, so the speed goes 0.25, 0.5,
            // 0.75, and so on. The big speed stays 0.
            mBigRotateSpeed = BIG_ROTATE_SPEED;
            mSmallRotateSpeed += SMALL_ROTATE_SPEED;
        }

        // GvG mode keeps the spin change but never updates the score displays.
        if (mBattleManager.GetGvgBossModeFlag())
        {
            return;
        }

        // レベル
        if (mLevel <= MAX_LV_VAL)
        {
            // Within the cap, level, rate and next cost are all shown. Past it, only the rate
            // remains and mMaxObj replaces the cost title.
            mLevelScore.SetScore(mLevel);
            mSpScore.SetScore(mDrawRateSp);
            mCostScore.SetScore(mNextCost);
        }
        else
        {
            mSpScore.SetScore(mDrawRateSp);
            mLevelScore.OffVisible();
            mCostScore.OffVisible();
            mCostTitleObj.SetActive(false);
            mMaxObj.SetActive(true);
        }
    }
}

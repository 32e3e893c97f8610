/*
 * Plays a scripted story scene: it downloads a script, loads the character and background bundles
 * the server lists one per frame, then reveals text a character at a time while acting on '$'
 * tokens for characters, backgrounds, sound, fades, wipes, shakes and effects. Update runs
 * mLoadState until assets are in, then mStoryState (read, wait, end). MsgKeyCheck is the shared
 * token parser; with bRead false it only previews the next page for BackLogManager, and the read
 * position is restored afterwards. Each page end saves a snapshot that TapBack rebuilds from.
 * After the end fade, BattleData flags and the tutorial phase pick the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Script token names. The script marks a command with '$', one of these three letters and a
    /// fixed-width argument. For example "$bgi003" shows background id 3, and "$chr00012" draws
    /// character 1 with face 2.
    /// </summary>
    private const string CharActKey = "chr";
    private const string CharNotKey = "chn";
    private const string BgKey = "bgi";
    private const string EffKey = "eff";
    private const string SeKey = "sem";
    private const string BgmKey = "bgm";
    private const string NodKey = "nod";
    private const string AstKey = "ast";
    private const string PuzKey = "puz";
    private const string SteKey = "ste";
    private const string PosKey = "pos";
    private const string NextKey = "nex";
    private const string EndKey = "end";
    private const string DchKey = "dch";
    private const string RepKey = "rep";
    private const string ColKey = "col";
    private const string EcoKey = "eco";
    private const string RevKey = "rev";
    private const string FadeKey = "fad";
    private const string ChsKey = "chs";
    private const string ShkKey = "shk";
    private const string SshKey = "ssh";
    private const string LshKey = "lsh";
    private const string StrKey = "str";
    private const string DcaKey = "dca";
    private const string BgeKey = "bge";
    private const string IndKey = "ind";
    private const string TalKey = "tal";
    private const string AlaKey = "ala";
    private const string AliKey = "ali";
    private const string NaoKey = "nao";
    private const string BigKey = "big";
    private const string SreKey = "sre";
    /// <summary>
    /// Used only by the dca token to peek at the four characters after it. It includes the '$'
    /// because it is compared against raw script text, not against a parsed key.
    /// </summary>
    private const string CheckEndKey = "$end";

    /// <summary>
    /// Hashes of the key strings, computed per instance. MsgKeyCheck hashes the three letters after
    /// each '$' and tests them against these in a fixed if-else order, so a key that matches none
    /// of them is consumed without an argument and ignored.
    /// </summary>
    private int CHAR_ACT_CODE = CharActKey.GetHashCode();
    private int CHAR_NOT_CODE = CharNotKey.GetHashCode();
    private int BG_CODE = BgKey.GetHashCode();
    private int EFF_CODE = EffKey.GetHashCode();
    private int SE_CODE = SeKey.GetHashCode();
    private int BGM_CODE = BgmKey.GetHashCode();
    private int NOD_CODE = NodKey.GetHashCode();
    private int AST_CODE = AstKey.GetHashCode();
    private int PUZ_CODE = PuzKey.GetHashCode();
    private int STE_CODE = SteKey.GetHashCode();
    private int POS_CODE = PosKey.GetHashCode();
    private int NEXT_CODE = NextKey.GetHashCode();
    private int END_CODE = EndKey.GetHashCode();
    private int DCH_CODE = DchKey.GetHashCode();
    private int REP_CODE = RepKey.GetHashCode();
    private int COL_CODE = ColKey.GetHashCode();
    private int ECO_CODE = EcoKey.GetHashCode();
    private int REV_CODE = RevKey.GetHashCode();
    private int FADE_CODE = FadeKey.GetHashCode();
    private int CHS_CODE = ChsKey.GetHashCode();
    private int SHK_CODE = ShkKey.GetHashCode();
    private int SSH_CODE = SshKey.GetHashCode();
    private int LSH_CODE = LshKey.GetHashCode();
    private int STR_CODE = StrKey.GetHashCode();
    private int DCA_CODE = DcaKey.GetHashCode();
    private int BGE_CODE = BgeKey.GetHashCode();
    private int IND_CODE = IndKey.GetHashCode();
    private int TAL_CODE = TalKey.GetHashCode();
    private int ALA_CODE = AlaKey.GetHashCode();
    private int ALI_CODE = AliKey.GetHashCode();
    private int NAO_CODE = NaoKey.GetHashCode();
    private int BIG_CODE = BigKey.GetHashCode();
    private int SRE_CODE = SreKey.GetHashCode();
    private int CHECK_END_CODE = CheckEndKey.GetHashCode();

    /// <summary>
    /// Upper and lower text lines. The $ind token switches appending from the top label to the
    /// bottom one.
    /// </summary>
    public UILabel mStoryTextTop;

    public UILabel mStoryTextBottom;

    /// <summary>
    /// Shown instead of the top and bottom labels while a $big size is active. It gets only the top
    /// text, at the font size that token gave.
    /// </summary>
    public UILabel mStoryTextScale;

    public AudioManager mAudioManager;

    public StoryEffectManager mStoryEffectManager;

    /// <summary>
    /// Full-screen cover sprite used by fades and horizontal wipes. FadeUpdate and ChsUpdate drive
    /// its alpha and x position, and TapBack resets it.
    /// </summary>
    public GameObject mChangeScreen;

    public GameObject mObjectRoot;

    /// <summary>
    /// Page-end marker shown by NextSetting and hidden when the page is advanced; mAllEndObject
    /// replaces it at the script end.
    /// </summary>
    public GameObject mEndObject;

    public GameObject mAllEndObject;

    /// <summary>
    /// End cover whose alpha EndUpdate raises to 1 before the scene changes.
    /// </summary>
    public GameObject mEndFadeObject;

    public GameObject mListRootObj;

    public GameObject mNameBgObj;

    public BackLogManager mBackLogManager;

    public UILabel mNameLabel;

    private UISprite mChangeScreenSprite;

    private UISprite mEndFadeSprite;

    /// <summary>
    /// Templates: one hidden StoryChr per character the server listed, in load order. mChrID and
    /// mChrPosID are parallel arrays at the same index, holding the character id and the last slot
    /// it was placed in.
    /// </summary>
    private StoryChr[] mChrSt;

    private int[] mChrID;

    private int[] mChrPosID;

    /// <summary>
    /// Number of templates loaded, which is also the next template index LoadData fills.
    /// </summary>
    private int mChrCount;

    /// <summary>
    /// Drawn clones for the three slots (0 left, 1 centre, 2 right). mChrDrawIndex holds the
    /// template index each clone was copied from, or -1 for a slot never filled.
    /// </summary>
    private StoryChr[] mChrStDraw;

    private int[] mChrDrawIndex = new int[] { -1, -1, -1 };

    /// <summary>
    /// Loaded backgrounds, parallel with mBgID. mDrawBgIndex is the index of the shown entry, or -1
    /// before any $bgi.
    /// </summary>
    private GameObject[] mBgObj;

    private int[] mBgID;

    private int mBgCount;

    private int mDrawBgIndex;

    /// <summary>
    /// BGM id currently playing, -1 for none; each backlog snapshot saves it.
    /// </summary>
    private int mBgmID;

    public GameObject mUIPanelObj;

    /// <summary>
    /// Set when a bundle load fails. LoadData does nothing until BundleParamReset clears it from
    /// the retry button.
    /// </summary>
    private bool mBundleErrorFlag = false;

    /// <summary>
    /// True after $ind on the current page, so drawn text and color tags go to the bottom line.
    /// </summary>
    private bool mIndentFlag;

    /// <summary>
    /// Set by $nex: the page is complete and waits for TapNext.
    /// </summary>
    private bool mNextFlag;

    /// <summary>
    /// Set by $end or TapSkip; it blocks TapNext and TapBack.
    /// </summary>
    private bool mEndFlag;

    /// <summary>
    /// Set by a tap mid-page so that the next MsgUpdate reveals the rest of the page at once.
    /// </summary>
    private bool mOneReadFlag;

    /// <summary>
    /// Template index of the current main character, used by $ste, $rev and backlog snapshots.
    /// </summary>
    private int mMainChrIndex;

    /// <summary>
    /// Slot (0-2) that the next $chr or $chn places into, set by $pos.
    /// </summary>
    private int mNextPosID;

    /// <summary>
    /// Read position in mStoryMsg, shared by drawing, token parsing and the backlog preview.
    /// </summary>
    private int mMsgStringCount;

    /// <summary>
    /// Full script text after '$nam' substitution, with a $dca token prepended by LoadNovel.
    /// </summary>
    private string mStoryMsg;

    /// <summary>
    /// Text revealed so far on this page, color tags included, for the top and bottom lines.
    /// </summary>
    private string mDrawMsgTop;

    private string mDrawMsgBottom;

    /// <summary>
    /// Filled by LogMsgUpdate's look-ahead: the speaker name and the next page's two lines, without
    /// color tags.
    /// </summary>
    private string mLogName;

    private string mLogMsgTop;

    private string mLogMsgBottom;

    private bool mLogIndentFlag = false;

    /// <summary>
    /// Frames since the last character was revealed.
    /// </summary>
    private int mMsgSpeedCount;

    /// <summary>
    /// A character is revealed when mMsgSpeedCount exceeds this. The count goes to 1, then to 2,
    /// which draws a character and resets it to 0. That is one character every two frames, or 15
    /// per second at STORY_FPS.
    /// </summary>
    private const int MSG_SPEED = 1;

    private const int STORY_FPS = 30;

    /// <summary>
    /// Initial number of backlog slots, and the width of each slot's visible-character arrays,
    /// which are indexed by template index.
    /// </summary>
    private const int MSG_LOG_MAX = 100;

    private const int MSG_LOG_CHR_MAX = 100;

    private const int DRAW_CHR_C = 1;

    private const int DRAW_CHR_LR = 2;

    /// <summary>
    /// Number of draw slots: 0 left, 1 centre, 2 right.
    /// </summary>
    private const int DRAW_CHR_MAX = 3;

    /// <summary>
    /// Template and background capacities. LoadData writes one entry per listed id without growing
    /// these arrays, so the server lists must stay within 20 and 10 entries.
    /// </summary>
    private const int CHR_MAX = 20;

    private const int BG_MAX = 10;

    private const float CENTER_CHR_X = 0.0f;

    /// <summary>
    /// Left slot x. The right slot uses its negation, +310, and the centre uses CENTER_CHR_X.
    /// </summary>
    private const float LEFT_CHR_X = -310.0f;

    private const float ONLY_LEFT_CHR_X = -280.0f;

    private const float CHR_Y = -350.0f;

    /// <summary>
    /// Cover x offset that puts the cover fully off-screen to one side.
    /// </summary>
    private const float CHANGE_SCREEN_POS = 1280.0f;

    /// <summary>
    /// Alpha step per frame. A full fade between 1 and 0 takes about 20 frames, roughly two thirds
    /// of a second at 30 fps.
    /// </summary>
    private const float FADE_ALPHA_SPEED = 0.05f;

    /// <summary>
    /// Cover x step per frame. Starting from 1280 the cover is at 80 after 10 frames and at -40
    /// after 11, which is clamped to 0, so a wipe takes 11 frames.
    /// </summary>
    private const float CHANGE_SCREEN_SPEED = 120.0f;

    /// <summary>
    /// Background z offset under mObjectRoot, applied to each background after it is parented.
    /// </summary>
    private const float BG_POS_Z = 50.0f;


    /// <summary>
    /// Color tags appended to the drawn text by $col 0 to 3. EndCol closes the active color and is
    /// appended by $eco.
    /// </summary>
    private const string RedCol = "[FF0000]";
    private const string BuleCol = "[0000FF]";
    private const string YellowCol = "[FFFF00]";
    private const string GreenCol = "[00FF00]";
    private const string EndCol = "[-]";

    /// <summary>
    /// Cover alpha; at 1 the cover hides the scene.
    /// </summary>
    private float mFadeAlpha;

    private bool mFadeInFlag;

    private bool mFadeOutFlag;

    /// <summary>
    /// Set by $chs while the cover slides in; ChsUpdate clears it when the cover reaches x 0.
    /// </summary>
    private bool mChangeChsFlag;

    /// <summary>
    /// Direction of the last $chs. These flags stay set after the slide-in, so a later $str slides
    /// the cover out the same way.
    /// </summary>
    private bool mChangeLeftFlag;

    private bool mChangeRightFlag;

    /// <summary>
    /// Set by $str, so that ChsUpdate slides the cover off-screen instead of in.
    /// </summary>
    private bool mChangeStrFlag;

    /// <summary>
    /// True from a shake token until ShakeEnd. TapNext and TapBack stop a running shake.
    /// </summary>
    private bool mShakeFlag;

    private Vector3 mChangeScreenPos;

    private float mEndFadeAlpha;

    /// <summary>
    /// Parent created under mUIPanelObj for spawned effect objects; mEffObject is the most recent
    /// one.
    /// </summary>
    private GameObject mEffParent;

    private GameObject mEffObject;

    public GameObject mMessageWindow;

    /// <summary>
    /// True while WaitUpdate waits for the animation of mEffObject to finish.
    /// </summary>
    private bool mEffectFlag;

    /// <summary>
    /// Fixed widths of the token name and its arguments: character ids take 4 digits, faces and
    /// slots 1, background, effect, SE and BGM ids 3, and $big sizes 2.
    /// </summary>
    private const int KEY_NAME_LEN = 3;

    private const int KEY_NO_FACE_LEN = 1;

    private const int KEY_NO_POS_LEN = 1;

    private const int KEY_NO_CHR_LEN = 4;

    private const int KEY_NO_LEN = 3;

    private const int KEY_NO_SINGLE = 1;

    private const int KEY_NO_BIG_LEN = 2;

    /// <summary>
    /// Length of "$end", used by the $dca peek.
    /// </summary>
    private const int KEY_NO_CHECK_END_LEN = 4;

    private StoryManager.eSTORY_STATE mStoryState;

    /// <summary>
    /// One page's restore point, written by SaveStoryLogData and read by TapBack. The arrays are
    /// MSG_LOG_CHR_MAX wide and indexed by template index, and a -1 in mVisibleFaceID means that
    /// template was not drawn.
    /// </summary>
    private struct BackLogData
    {
        public int mMsgStringNo;

        public int mBgIndex;

        public int mChrIndex;

        public int mBgmID;

        public int[] mVisibleFaceID;

        public int[] mVisibleChrPosID;

        public Vector3[] mVisibleChrPos;

        public bool[] mVisibleChrRightFlag;
    }

    /// <summary>
    /// Slot k holds the script position at the start of page k+1 and the scene at that point. Slot
    /// 0 keeps its InitBackLogData defaults: position 0 and nothing shown.
    /// </summary>
    private StoryManager.BackLogData[] mBackLogData;

    /// <summary>
    /// Backlog slot of the page being read; TapBack lowers it.
    /// </summary>
    private int mBackLogCount;

    /// <summary>
    /// Highest page reached. NextSetting saves a new snapshot only when mBackLogCount catches up to
    /// this value.
    /// </summary>
    private int mNextCount;

    /// <summary>
    /// NovelChar index of the current speaker, set by $tal or $nao, or -1 for none. mTalkFlg is
    /// true while a speaker is set, which makes $chr update faces instead of placing characters.
    /// </summary>
    private int mTalkID;

    private bool mTalkFlg;

    /// <summary>
    /// Two-digit font size from $big; empty when the normal size is used.
    /// </summary>
    private string mFontSize;

    /// <summary>
    /// Whether this load plays the before-story and whether an after-story follows. Both are copied
    /// into BattleData once the script arrives.
    /// </summary>
    private bool mCheckStartFlag;

    private bool mCheckEndFlag;

    /// <summary>
    /// Set when all characters, and then all backgrounds, are loaded.
    /// </summary>
    private bool mLoadChrFlag;

    private bool mLoadBgFlag;

    /// <summary>
    /// True while the backlog list is open. Story updates are skipped and Time.timeScale is 0.
    /// </summary>
    private bool mLogModeFlag;

    private AssetBundleObjects m_AssetBundleObjects;

    /// <summary>
    /// Handle of the bundle in flight, or -1 after it is unloaded. mBundleLoadFlag is true while a
    /// request is outstanding.
    /// </summary>
    private int mAssetBundleID;

    private bool mBundleLoadFlag;

    /// <summary>
    /// True when the bundle in flight is a card image that needs the hero_chr prefab.
    /// </summary>
    private bool mHeroBundleFlag;

    /// <summary>
    /// Ids the server listed for this script; LoadData loads them in this order.
    /// </summary>
    private int[] mLoadChrDataID;

    private int[] mLoadBgDataID;

    private int[] mLoadBgmDataID;
    /// <summary>
    /// Asset load phase: characters first, then backgrounds.
    /// </summary>
    private enum eLOAD_DATA_STATE
    {
        eDATA_CHR,
        eDATA_BG,
        eDATA_BGM
    }

    /// <summary>
    /// Outer state for Update. NOVEL requests the script, WAIT idles until the response, DATA loads
    /// assets and END plays.
    /// </summary>
    private enum eLOAD_STATE
    {
        eLOAD_NOVEL,
        eLOAD_WAIT,
        eLOAD_DATA,
        eLOAD_END
    }

    /// <summary>
    /// READ reveals text and parses tokens. WAIT holds for an effect, fade or wipe, or for a tap at
    /// a page end. END runs the closing fade.
    /// </summary>
    private enum eSTORY_STATE
    {
        eSTATE_NONE,
        eSTATE_READ,
        eSTATE_WAIT,
        eSTATE_END
    }

    private StoryManager.eLOAD_DATA_STATE mDataState;

    private StoryManager.eLOAD_STATE mLoadState;

    /// <summary>
    /// Sets up pools: 20 character templates, 10 backgrounds, 3 draw slots, and 100 initial
    /// backlog pages each tracking up to 100 characters. Playback runs at 30 fps, and every
    /// per-frame step here is tuned to that rate. The cover starts opaque, so the first script has
    /// to fade it in.
    /// </summary>
    private void Awake()
    {
        mEndObject.SetActive(false);
        mAllEndObject.SetActive(false);
        mEndFadeObject.SetActive(false);

        mChangeScreenSprite = mChangeScreen.GetComponent<UISprite>();
        mEndFadeSprite = mEndFadeObject.GetComponent<UISprite>();

        mChrSt = new StoryChr[CHR_MAX];
        mChrID = new int[CHR_MAX];
        mChrPosID = new int[CHR_MAX];
        mChrCount = 0;

        mChrStDraw = new StoryChr[DRAW_CHR_MAX];

        mBgObj = new GameObject[BG_MAX];
        mBgID = new int[BG_MAX];
        mBgCount = 0;
        mDrawBgIndex = -1;

        mBgmID = -1;

        mFadeAlpha = 1.0f;
        mFadeInFlag = false;
        mFadeOutFlag = false;

        mChangeChsFlag = false;
        mChangeRightFlag = false;
        mChangeLeftFlag = false;

        mChangeStrFlag = false;

        mShakeFlag = false;

        mChangeScreenPos = new Vector3();

        mEndFadeAlpha = 0.0f;

        mNextPosID = 0;

        mLogIndentFlag = false;

        mIndentFlag = false;
        mNextFlag = false;
        mEndFlag = false;
        mOneReadFlag = false;

        mMainChrIndex = 0;

        mMsgStringCount = 0;

        mMsgSpeedCount = 0;

        mNameLabel.text = string.Empty;

        mDrawMsgTop = string.Empty;

        mDrawMsgBottom = string.Empty;

        mFontSize = string.Empty;

        mNameBgObj.SetActive(false);
        mStoryTextTop.text = mDrawMsgTop;
        mStoryTextBottom.text = mDrawMsgBottom;
        mStoryTextScale.text = string.Empty;

        mFadeAlpha = 1.0f;

        mChangeScreenPos.x = 0.0f;
        mChangeScreenPos.y = 0.0f;
        mChangeScreenPos.z = 0.0f;

        mChangeScreen.transform.localPosition = mChangeScreenPos;

        mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);

        mChangeScreenSprite.spriteName = "tx_m_story_fadeout1";

        mEndFadeSprite.color = new Color(1.0f, 1.0f, 1.0f, mEndFadeAlpha);

        // Story state starts at READ, but Update does not run it until mLoadState reaches
        // eLOAD_END.
        mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;

        mBackLogCount = 0;
        mNextCount = 0;

        mTalkID = -1;
        mTalkFlg = false;

        mBackLogData = new StoryManager.BackLogData[MSG_LOG_MAX];

        for (int i = 0; i < MSG_LOG_MAX; i++)
        {
            InitBackLogData(i);
        }

        Application.targetFrameRate = STORY_FPS;

        mDataState = StoryManager.eLOAD_DATA_STATE.eDATA_CHR;
        mLoadState = StoryManager.eLOAD_STATE.eLOAD_NOVEL;
        mCheckStartFlag = false;
        mCheckEndFlag = false;
        mLoadChrFlag = false;
        mLoadBgFlag = false;
        mBundleLoadFlag = false;
        mHeroBundleFlag = false;
        mLogModeFlag = false;

        // Effects are parented here so they render inside the UI panel at unit scale.
        mEffParent = new GameObject();
        mEffParent.transform.parent = mUIPanelObj.transform;
        mEffParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        mEffParent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        //*************************************************** チュートリアル設定 ****

        if (Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.NONE)
        {
            // In a tutorial phase the character table is replaced with a fixed one: 32 entries,
            // with only ids 0, 1, 11, 13, 19, 21 and 31 filled and res_id equal to id. Entry 0 is
            // named "$nam", which is shown as the tutorial player name.
            dataContainer.Username = Global.Get_TutorialName();

            dataContainer.NovelChar = new LitJson.CalreTo.DbResNovelChar[32];

            dataContainer.NovelChar[0] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[0].id = 0;
            dataContainer.NovelChar[0].name = "$nam";
            dataContainer.NovelChar[0].res_id = 0;

            dataContainer.NovelChar[1] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[1].id = 1;
            dataContainer.NovelChar[1].name = "ミンティー";
            dataContainer.NovelChar[1].res_id = 1;

            dataContainer.NovelChar[11] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[11].id = 11;
            dataContainer.NovelChar[11].name = "街人男";
            dataContainer.NovelChar[11].res_id = 11;

            dataContainer.NovelChar[13] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[13].id = 13;
            dataContainer.NovelChar[13].name = "街人女性";
            dataContainer.NovelChar[13].res_id = 13;

            dataContainer.NovelChar[19] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[19].id = 19;
            dataContainer.NovelChar[19].name = "魔物";
            dataContainer.NovelChar[19].res_id = 19;

            dataContainer.NovelChar[21] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[21].id = 21;
            dataContainer.NovelChar[21].name = "英雄";
            dataContainer.NovelChar[21].res_id = 21;

            dataContainer.NovelChar[31] = new LitJson.CalreTo.DbResNovelChar();
            dataContainer.NovelChar[31].id = 31;
            dataContainer.NovelChar[31].name = "ココロ";
            dataContainer.NovelChar[31].res_id = 31;
        }
        //*************************************************** チュートリアル設定 ****

        mBundleErrorFlag = false;
    }

    /// <summary>
    /// Chooses which script to fetch and requests it. Outside the tutorial, a quest's before-story
    /// (novel_prev) and after-story (novel_after) are named by strings in which "0.0" means none.
    /// The before-story is fetched first, and the after-story is fetched on a later load that
    /// begins with BattleData.StoryStartFlag already true. In a tutorial phase the script is fixed
    /// per phase. If no script applies, the scene returns to MyPage.
    /// </summary>
    private void LoadNovel()
    {
        string index = "";

        if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE)
        {
            string csvFileName = null;
            string storyStart = null;
            string storyEnd = null;

            //************************ 検証ストーリー用 デバッグ ************************
            if (BattleData.StoryOnlyFlag == true)
            {
                // Story-only play through prepared lists. Entries whose before and after strings
                // are both "0.0" are skipped: at index 0 with both "0.0", the index moves to 1,
                // and that entry is used if either of its strings differs. Running past
                // StoryLoadMax ends the run on MyPage.
                if (BattleData.StoryLoadMax > 0)
                {
                    storyStart = BattleData.StoryPrevList[BattleData.StoryLoadIndex];
                    storyEnd = BattleData.StoryAfterList[BattleData.StoryLoadIndex];

                    if ((storyStart.CompareTo("0.0") == 0) && (storyEnd.CompareTo("0.0") == 0))
                    {
                        BattleData.StoryStartFlag = false;
                        BattleData.StoryEndFlag = false;

                        while (true)
                        {
                            //リストを次に
                            BattleData.StoryLoadIndex++;

                            //読み込みインデックスがリストの数を超えていたら最後に達しているので終了
                            if (BattleData.StoryLoadIndex >= BattleData.StoryLoadMax)
                            {
                                BattleData.StoryOnlyFlag = false;
                                BattleData.StoryLoadIndex = 0;

                                SceneManager.LoadScene("MyPage");
                                return;
                            }
                            storyStart = BattleData.StoryPrevList[BattleData.StoryLoadIndex];
                            storyEnd = BattleData.StoryAfterList[BattleData.StoryLoadIndex];

                            //フラグ設定に0が入っていなければ終了
                            if ((storyStart.CompareTo("0.0") != 0) || (storyEnd.CompareTo("0.0") != 0))
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    storyStart = dataContainer.QuestInfo.novel_prev;
                    storyEnd = dataContainer.QuestInfo.novel_after;
                }
            }
            else
            {
                storyStart = dataContainer.QuestInfo.novel_prev;
                storyEnd = dataContainer.QuestInfo.novel_after;
            }
            //************************ 検証ストーリー用 デバッグ ************************

            mCheckStartFlag = BattleData.StoryStartFlag;
            // The BattleData flags arrive from the previous scene. They are recomputed below and
            // written back only after a successful download.
            mCheckEndFlag = BattleData.StoryEndFlag;

            if(BattleData.StoryStartFlag == false)
            {
                //ストーリー手前が設定されていれば手前あり
                if (storyStart.CompareTo("0.0") != 0)
                {
                    mCheckStartFlag = true;
                    csvFileName = storyStart;
                }
                else
                {
                    mCheckStartFlag = false;
                }

                // The after-story is fetched now only when there is no before-story; otherwise
                // mCheckEndFlag records that it follows on a later load.
                if (storyEnd.CompareTo("0.0") != 0)
                {
                    mCheckEndFlag = true;
                    if (mCheckStartFlag == false)
                    {
                        csvFileName = storyEnd;
                    }
                }
                else
                {
                    mCheckEndFlag = false;
                }

                //両方ないなら終了
                if ((mCheckStartFlag == false) && (mCheckEndFlag == false))
                {
                    BattleData.StoryStartFlag = false;
                    BattleData.StoryEndFlag = false;
                    BattleData.StoryLoadIndex = 0;
                    SceneManager.LoadScene("MyPage");
                    return;
                }
            }
            else
            {
                // Second pass after the before-story: play the after-story.
                mCheckStartFlag = false;
                mCheckEndFlag = true;
                csvFileName = storyEnd;
            }

            index = csvFileName;
        }
        else
        {
            // Tutorial scripts are fetched by a fixed index per phase, and any other phase uses
            // the first one.
            BattleData.StoryOnlyFlag = true;
            mCheckStartFlag = true;
            mCheckEndFlag = false;

            switch(Global.Get_TutorialPhase())
            {
                case Global.TUTORIAL_STATE.STORY1:
                default:
                    index = "000000a";
                    break;

                case Global.TUTORIAL_STATE.STORY2:
                    index = "000000b";
                    break;

                case Global.TUTORIAL_STATE.STORY3:
                    index = "000000c";
                    break;

                case Global.TUTORIAL_STATE.STORY4:
                    index = "000000d";
                    break;
            }

        }

        // Shows the wait icon, which the response callback stops.
        WaitIcon.Go(0.8f);

        //Webからストーリーを落とす
        dataContainer.Cm.setTask(dataContainer.Con.GetNovel(index,
        (CalreTo.LordeNo.GetNovelResponse getnovelRes) => {

            // On success the BattleData flags are committed, the asset id lists are copied, every
            // '$nam' in the script is replaced with the player name, and $dca is prepended so that
            // reading starts by clearing characters. Backlog slot 0 points at position 0, so going
            // back to the first page replays this prefix as well.
            if (getnovelRes.Rescode == 0)
            {
                BattleData.StoryStartFlag = mCheckStartFlag;
                BattleData.StoryEndFlag = mCheckEndFlag;

                dataContainer.Noveldata = getnovelRes.Noveldata;

                mLoadChrDataID = new int[getnovelRes.Loadimglist.Count];

                for (int i = 0; i < getnovelRes.Loadimglist.Count; i++)
                {
                    mLoadChrDataID[i] = getnovelRes.Loadimglist[i];
                }

                mLoadBgDataID = new int[getnovelRes.Loadbgilist.Count];

                for (int i = 0; i < getnovelRes.Loadbgilist.Count; i++)
                {
                    mLoadBgDataID[i] = getnovelRes.Loadbgilist[i];
                }

                mLoadBgmDataID = new int[getnovelRes.Loadbgmlist.Count];

                for (int i = 0; i < getnovelRes.Loadbgmlist.Count; i++)
                {
                    mLoadBgmDataID[i] = getnovelRes.Loadbgmlist[i];
                }

                string text = dataContainer.Noveldata;
                string filterText;

                filterText = text.Replace("$nam", dataContainer.Username);

                mStoryMsg = "$dca";
                
                mStoryMsg += filterText;

                dataContainer.Cm.finish();

                WaitIcon.Stop();
                mLoadState = StoryManager.eLOAD_STATE.eLOAD_DATA;
            }
            else
            {
                // Any non-zero result code shows an error popup whose only button returns to
                // Title.
                CreateErrorStoryWindow();

                return;
            }
        }, PopupError.GetHandler(new System.Action(LoadNovel)), () =>
        {
            return;
        }, WaitIcon.Progress));
    }

    /// <summary>
    /// Loads one bundle at a time and does one step per call. The first call for an item requests
    /// it, and later calls wait for isDone, then build a template or background, unload the bundle
    /// and move on. A failed bundle opens a retry popup. Retry clears the request without advancing
    /// the count, so the same item is requested again. Once all characters and backgrounds are in,
    /// volumes are applied, play starts, and LogMsgUpdate gives the backlog the first page.
    /// </summary>
    private void LoadData()
    {
        if (mBundleErrorFlag == false)
        {
            if (m_AssetBundleObjects != null)
            {
                if (m_AssetBundleObjects.isError == true)
                {
                    mBundleErrorFlag = true;
                    CreateErrorBattleBundleWindow(BundleParamReset);
                    return;
                }
            }

            Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);

                // An item is requested only while its count is below the list length, so an
                // empty character or background list goes straight to the equality check.
                switch (mDataState)
                {
                    case StoryManager.eLOAD_DATA_STATE.eDATA_CHR:

                        if (mLoadChrFlag == false)
                        {

                        if ((mBundleLoadFlag == false) && (mChrCount < mLoadChrDataID.Length))
                        {
                            mHeroBundleFlag = false;

                            // Three sources, chosen by the table entry. A res_id of 0 or more
                            // loads a story character bundle named "chr" plus res_id in three
                            // digits (res_id 7 gives "chr007"). Otherwise a cardno of 0 or more
                            // loads a card image named "tx_chr_m_" plus four digits (cardno 12
                            // gives "tx_chr_m_0012"). Otherwise "chrDummy" is requested from the
                            // res_id URL.
                            if (dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id > -1)
                            {
                                string url = Global.GetStoryChrImageUrl(dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id);

                                string[] texName = new string[] { CharActKey + dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id.ToString("D3") };

                                mAssetBundleID = Global.assetBundleManager.Load(url, texName, false, false);

                                m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

                                mBundleLoadFlag = true;
                            }
                            else if (dataContainer.NovelChar[mLoadChrDataID[mChrCount]].cardno > -1)
                            {
                                string url = Global.GetMImageUrl(dataContainer.NovelChar[mLoadChrDataID[mChrCount]].cardno, 0);

                                string[] texName = new string[] { "tx_chr_m_" + dataContainer.NovelChar[mLoadChrDataID[mChrCount]].cardno.ToString("D4") };

                                mAssetBundleID = Global.assetBundleManager.Load(url, texName, false, false);

                                m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

                                mBundleLoadFlag = true;

                                mHeroBundleFlag = true;

                            }
                            else
                            {
                                string url = Global.GetStoryChrImageUrl(dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id);

                                string[] texName = new string[] { "chrDummy" };

                                mAssetBundleID = Global.assetBundleManager.Load(url, texName, false, false);

                                m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

                                mBundleLoadFlag = true;
                            }
                        }
                        else
                        {
                            if (m_AssetBundleObjects != null)
                            {
                                if (m_AssetBundleObjects.isDone == true)
                                {
                                    if (mHeroBundleFlag == false)
                                    {
                                        // The bundle asset itself becomes the template: it is
                                        // parented under mObjectRoot without being instantiated,
                                        // then hidden with SetActive(-1).
                                        GameObject chrObj = (GameObject)m_AssetBundleObjects.Object[0].asset;

                                        chrObj.transform.parent = mObjectRoot.transform;
                                        chrObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                                        chrObj.transform.localScale = scale;

                                        mChrSt[mChrCount] = chrObj.GetComponent<StoryChr>();
                                        mChrID[mChrCount] = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].id;

                                        mChrPosID[mChrCount] = 0;
                                        mChrSt[mChrCount].SetStoryManager(this);
                                        mChrSt[mChrCount].SetActive(-1);

                                        m_AssetBundleObjects = null;

                                        Global.assetBundleManager.Unload(mAssetBundleID);
                                        mAssetBundleID = -1;

                                        mBundleLoadFlag = false;

                                        mChrCount++;

                                        Global.assetBundleManager.Release();
                                    }
                                    else
                                    {
                                        // A card image serves only as a texture source. The
                                        // hero_chr prefab is instantiated as the template and
                                        // given that texture plus the body and clip rectangles
                                        // from the table entry.
                                        GameObject chrObj = (GameObject)m_AssetBundleObjects.Object[0].asset;

                                        UITexture uitex = chrObj.GetComponent<UITexture>();

                                        sStoryTexParam param;

                                        param.mBodyPx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodyPx;
                                        param.mBodyPy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodyPy;
                                        param.mBodySx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodySx;
                                        param.mBodySy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodySy;
                                        param.mClipOx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipOx;
                                        param.mClipOy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipOy;
                                        param.mClipSx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipSx;
                                        param.mClipSy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipSy;

                                        GameObject resourceObject = Resources.Load("OnRom/Story/hero_chr") as GameObject;
                                        GameObject resultObject = Instantiate(resourceObject, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);

                                        resultObject.transform.parent = mObjectRoot.transform;
                                        resultObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                                        resultObject.transform.localScale = scale;


                                        mChrSt[mChrCount] = resultObject.GetComponent<StoryChr>();
                                        mChrID[mChrCount] = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].id;

                                        mChrPosID[mChrCount] = 0;
                                        mChrSt[mChrCount].SetStoryManager(this);
                                        mChrSt[mChrCount].SetTexParam(uitex, param);
                                        mChrSt[mChrCount].SetActive(-1);

                                        m_AssetBundleObjects = null;

                                        Global.assetBundleManager.Unload(mAssetBundleID);
                                        mAssetBundleID = -1;

                                        mBundleLoadFlag = false;

                                        mChrCount++;

                                        Global.assetBundleManager.Release();

                                    }
                                }
                            }
                        }

                        // The phase moves on only after the last listed character is in place.
                        // Loaded characters stay hidden until a $chr copies them.
                        if (mChrCount == mLoadChrDataID.Length)
                        {
                            mDataState = StoryManager.eLOAD_DATA_STATE.eDATA_BG;
                            mLoadChrFlag = true;
                        }
                    }
                        break;

                    case StoryManager.eLOAD_DATA_STATE.eDATA_BG:

                        if (mLoadBgFlag == false)
                        {

                            if ((mBundleLoadFlag == false) && (mBgCount < mLoadBgDataID.Length))
                            {
                                string url = Global.GetStoryBgImageUrl(mLoadBgDataID[mBgCount]);

                                // Background bundles are named "bg" plus two digits, so id 3 gives
                                // "bg03". Unlike characters, the asset is instantiated and keeps
                                // its own scale, and it is then placed at BG_POS_Z and hidden.
                                string[] texName = new string[] { "bg" + mLoadBgDataID[mBgCount].ToString("D2") };

                                mAssetBundleID = Global.assetBundleManager.Load(url, texName, false, false);

                                m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

                                mBundleLoadFlag = true;
                            }
                            else
                            {
                                if (m_AssetBundleObjects != null)
                                {
                                    if (m_AssetBundleObjects.isDone == true)
                                    {
                                        GameObject bgObj = (GameObject)m_AssetBundleObjects.Object[0].asset;

                                        mBgObj[mBgCount] = Instantiate(bgObj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
                                        Vector3 bgscl = mBgObj[mBgCount].transform.localScale;

                                        mBgObj[mBgCount].transform.parent = mObjectRoot.transform;
                                        mBgObj[mBgCount].transform.localPosition = new Vector3(0.0f, 0.0f, BG_POS_Z);
                                        mBgObj[mBgCount].transform.localScale = bgscl;
                                        mBgObj[mBgCount].SetActive(false);

                                        mBgID[mBgCount] = mLoadBgDataID[mBgCount];

                                        m_AssetBundleObjects = null;

                                        Global.assetBundleManager.Unload(mAssetBundleID);
                                        mAssetBundleID = -1;

                                        mBundleLoadFlag = false;

                                        mBgCount++;

                                        Global.assetBundleManager.Release();
                                    }
                                }
                            }

                            if (mBgCount == mLoadBgDataID.Length)
                            {
                                mLoadBgFlag = true;
                            }
                        }
                        break;
                }

            // With both phases done, the saved volume settings are copied into this scene's
            // AudioManager and into CommonAudio, and then play starts.
            if ((mLoadChrFlag == true) && (mLoadBgFlag == true))
            {
                mAudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
                mAudioManager.SetBgmVolume(MyPageData.m_BGMVolume);
                mAudioManager.SetSeVolume(MyPageData.m_SEVolume);

                CommonAudio.SetVoiceVolume(MyPageData.m_VoiceVolume);
                CommonAudio.SetBGMVoluem(MyPageData.m_BGMVolume);
                CommonAudio.SetSeVolume(MyPageData.m_SEVolume);

                mLoadState = StoryManager.eLOAD_STATE.eLOAD_END;

                // Scans ahead to the first page break so that the backlog gets the first page.
                LogMsgUpdate();

            }
        }
    }

    /// <summary>
    /// Runs each frame. On Android and in the Windows editor, Escape closes the backlog list. Next
    /// the connection task is advanced and the load state runs, and once loading has finished the
    /// story state runs, unless the backlog is open.
    /// </summary>
    private void Update()
    {
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.WindowsEditor))
        {
            if (Input.GetKeyUp(KeyCode.Escape) == true)
            {
                if (mLogModeFlag == true)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    SetLogMode(false);
                }
            }
        }

		// Advances the connection manager's task each frame while dataContainer.Connecting is
		// true.
		if (dataContainer.Connecting && dataContainer.Cm.update()) {
		}

        // WAIT is set before LoadNovel is called so that the request is made once; the download
        // callback moves the state on.
        if (mLoadState == StoryManager.eLOAD_STATE.eLOAD_NOVEL)
        {
            mLoadState = StoryManager.eLOAD_STATE.eLOAD_WAIT;
            LoadNovel();
        }
        else if (mLoadState == StoryManager.eLOAD_STATE.eLOAD_DATA)
        {
            LoadData();
        }
        else if (mLoadState == StoryManager.eLOAD_STATE.eLOAD_END)
        {
            if (mLogModeFlag == false)
            {
                TapCheck();

                switch (mStoryState)
                {
                    case StoryManager.eSTORY_STATE.eSTATE_READ:
                        MsgUpdate();
                        break;

                    case StoryManager.eSTORY_STATE.eSTATE_WAIT:
                        WaitUpdate();
                        break;

                    case StoryManager.eSTORY_STATE.eSTATE_END:
                        // The end fade has finished, so the next scene is chosen from the tutorial
                        // phase and the BattleData flags.
                        if (EndUpdate() == true)
                        {
                            if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE)
                            {
                                // Normal quest flow. A before-story leads to BattleLoad with
                                // StoryStartFlag kept; an after-story clears StoryEndFlag and
                                // returns to MyPage.
                                if (BattleData.StoryOnlyFlag == false)
                                {
                                    if (BattleData.StoryStartFlag == true)
                                    {
                                        SceneManager.LoadScene("BattleLoad");
                                    }
                                    else
                                    {
                                        BattleData.StoryEndFlag = false;
                                        SceneManager.LoadScene("MyPage");
                                    }
                                }
                                else
                                {
                                    // マップ友情、キャラ図鑑、友情度がMAXのキャラのセリフを見るなどの場合はBattleDataのフラグを折っておく

                                    if (BattleData.StoryStartFlag == true)
                                    {
                                        // Story-only runs. If the before-story just ended and an
                                        // after-story exists (StoryEndFlag true), the Story scene
                                        // reloads with the flags kept, and LoadNovel then fetches
                                        // the after-story. Otherwise the run moves to the next
                                        // list entry, or ends on MyPage when StoryLoadIndex
                                        // reaches StoryLoadMax or no list is in use.
                                        if (BattleData.StoryEndFlag == false)
                                        {
                                            //************************ 検証ストーリー用 デバッグ ************************
                                            if (BattleData.StoryLoadMax > 0)
                                            {
                                                //ストーリーの最大数に達していないかチェック
                                                BattleData.StoryLoadIndex++;

                                                if (BattleData.StoryLoadIndex == BattleData.StoryLoadMax)
                                                {
                                                    BattleData.StoryLoadIndex = 0;
                                                    BattleData.StoryOnlyFlag = false;
                                                    BattleData.StoryStartFlag = false;
                                                    SceneManager.LoadScene("MyPage");
                                                }
                                                else
                                                {
                                                    BattleData.StoryStartFlag = false;
                                                    BattleData.StoryEndFlag = false;
                                                    SceneManager.LoadScene("Story");
                                                }
                                            }
                                            else
                                            {
                                                BattleData.StoryLoadIndex = 0;
                                                BattleData.StoryLoadMax = 0;
                                                BattleData.StoryOnlyFlag = false;
                                                BattleData.StoryStartFlag = false;
                                                SceneManager.LoadScene("MyPage");
                                            }
                                            //************************ 検証ストーリー用 デバッグ ************************
                                        }
                                        else
                                        {
                                            SceneManager.LoadScene("Story");
                                        }
                                    }
                                    else
                                    {
                                        //************************ 検証ストーリー用 デバッグ ************************
                                        if (BattleData.StoryLoadMax > 0)
                                        {
                                            //ストーリーの最大数に達していないかチェック
                                            BattleData.StoryLoadIndex++;

                                            // For example, with StoryLoadMax 3 and index 2, the
                                            // increment makes the index 3, equal to the maximum,
                                            // so the run ends on MyPage.
                                            if (BattleData.StoryLoadIndex == BattleData.StoryLoadMax)
                                            {
                                                BattleData.StoryLoadIndex = 0;
                                                BattleData.StoryOnlyFlag = false;
                                                BattleData.StoryEndFlag = false;
                                                SceneManager.LoadScene("MyPage");
                                            }
                                            else
                                            {
                                                BattleData.StoryStartFlag = false;
                                                BattleData.StoryEndFlag = false;
                                                SceneManager.LoadScene("Story");
                                            }
                                        }
                                        else
                                        {
                                            BattleData.StoryLoadIndex = 0;
                                            BattleData.StoryLoadMax = 0;
                                            BattleData.StoryOnlyFlag = false;
                                            BattleData.StoryEndFlag = false;
                                            SceneManager.LoadScene("MyPage");
                                        }
                                        //************************ 検証ストーリー用 デバッグ ************************
                                    }
                                }

                            }
                            // チュートリアル用
                            else
                            {
                                // Tutorial: the finished phase is recorded (STORY1 becomes
                                // STORY1_END, and so on), the built character table is dropped,
                                // and the Tutorial scene loads.
                                BattleData.StoryOnlyFlag = false;
                                BattleData.StoryStartFlag = false;
                                dataContainer.NovelChar = null;

                                switch (Global.Get_TutorialPhase())
                                {
                                    case Global.TUTORIAL_STATE.STORY1:
                                    default:
                                        Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY1_END);
                                        SceneManager.LoadScene("Tutorial");
                                        break;
                                    case Global.TUTORIAL_STATE.STORY2:
                                        Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY2_END);
                                        SceneManager.LoadScene("Tutorial");
                                        break;
                                    case Global.TUTORIAL_STATE.STORY3:
                                        Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY3_END);
                                        SceneManager.LoadScene("Tutorial");
                                        break;
                                    case Global.TUTORIAL_STATE.STORY4:
                                        Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY4_END);
                                        SceneManager.LoadScene("Tutorial");
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Clears the name and all three text labels. The buffered page text in mDrawMsgTop and
    /// mDrawMsgBottom is kept, so the next revealed character puts the whole page text back.
    /// </summary>
    private void MsgClear()
    {
        mNameLabel.text = string.Empty;
        mNameBgObj.SetActive(false);
        mStoryTextTop.text = string.Empty;
        mStoryTextBottom.text = string.Empty;
        mStoryTextScale.text = string.Empty;
    }

    /// <summary>
    /// Reveals text. Normally it shows the speaker's name, and every second frame (see MSG_SPEED)
    /// it parses any tokens at the read position and, if still reading, appends one character to
    /// the current line. After a mid-page tap (mOneReadFlag) it repeats parse-and-append in one
    /// call until the page ends or a token moves the state off READ. In that case mOneReadFlag
    /// stays set until WaitUpdate clears it.
    /// </summary>
    private void MsgUpdate()
    {
        if (mOneReadFlag == false)
        {
            if (mTalkID != -1)
            {
                mNameLabel.text = dataContainer.NovelChar[mTalkID].name;
                // Only a name that is exactly "$nam" is replaced with the player name.
                if (mNameLabel.text.CompareTo("$nam") == 0)
                {
                    mNameLabel.text = mNameLabel.text.Replace("$nam", dataContainer.Username);
                }
                mNameBgObj.SetActive(true);
            }

            mMsgSpeedCount++;

            if (mMsgSpeedCount > MSG_SPEED)
            {
                MsgKeyCheck();

                // A token just parsed may have ended the page, ended the script or started a wait,
                // and in those cases no character is drawn.
                if ((mStoryState == StoryManager.eSTORY_STATE.eSTATE_READ) && (mNextFlag == false) && (mEndFlag == false))
                {
                    if (mTalkID == -1)
                    {
                        mNameLabel.text = string.Empty;
                        mNameBgObj.SetActive(false);
                    }

                    // At the end of the text nothing is appended and mMsgSpeedCount is not reset.
                    if (mMsgStringCount < mStoryMsg.Length)
                    {
                        if (mIndentFlag == false)
                        {
                            mDrawMsgTop += mStoryMsg.ToCharArray()[mMsgStringCount];
                        }
                        else
                        {
                            mDrawMsgBottom += mStoryMsg.ToCharArray()[mMsgStringCount];
                        }

                        // In $big mode only the top line is shown, in the scale label at the
                        // parsed size; for example "$big48" sets fontSize to 48.
                        if (mFontSize == string.Empty)
                        {
                            mStoryTextTop.text = mDrawMsgTop;
                            mStoryTextBottom.text = mDrawMsgBottom;
                            mStoryTextScale.text = string.Empty;
                        }
                        else
                        {
                            mStoryTextTop.text = string.Empty;
                            mStoryTextBottom.text = string.Empty;
                            mStoryTextScale.text = mDrawMsgTop;

                            mStoryTextScale.fontSize = int.Parse(mFontSize);
                        }
                        mMsgStringCount++;

                        mMsgSpeedCount = 0;
                    }
                }
            }
        }
        else
        {
            while (true)
            {
                MsgKeyCheck();

                if (mStoryState == StoryManager.eSTORY_STATE.eSTATE_READ)
                {
                    if ((mNextFlag == true) || (mEndFlag == true))
                    {
                        mOneReadFlag = false;

                        break;
                    }

                    if (mTalkID == -1)
                    {
                        mNameLabel.text = string.Empty;
                        mNameBgObj.SetActive(false);
                    }

                    if (mMsgStringCount < mStoryMsg.Length)
                    {
                        if (mIndentFlag == false)
                        {
                            mDrawMsgTop += mStoryMsg.ToCharArray()[mMsgStringCount];
                        }
                        else
                        {
                            mDrawMsgBottom += mStoryMsg.ToCharArray()[mMsgStringCount];
                        }

                        if (mFontSize == string.Empty)
                        {
                            mStoryTextTop.text = mDrawMsgTop;
                            mStoryTextBottom.text = mDrawMsgBottom;
                            mStoryTextScale.text = string.Empty;
                        }
                        else
                        {
                            mStoryTextTop.text = string.Empty;
                            mStoryTextBottom.text = string.Empty;

                            mStoryTextScale.text = mDrawMsgTop;
                            mStoryTextScale.fontSize = int.Parse(mFontSize);
                        }
                        mMsgStringCount++;

                        mMsgSpeedCount = 0;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Previews the page at the read position for the backlog. It calls MsgKeyCheck with bRead
    /// false, which skips every effect and records only $tal/$nao names and $ind, and it appends
    /// plain characters to the log lines until $nex or $end. The log lines get no color tags
    /// because $col is not acted on in this mode. mMsgStringCount is restored afterwards, so the
    /// real read replays the same page.
    /// </summary>
    private void LogMsgUpdate()
    {
        int oldCnt = mMsgStringCount;

        mLogName = string.Empty;
        mLogMsgTop = string.Empty;
        mLogMsgBottom = string.Empty;
        mLogIndentFlag = false;

        while (true)
        {
            bool bEnd = MsgKeyCheck(false);

            if (bEnd == false)
            {
                if (mMsgStringCount < mStoryMsg.Length)
                {
                    if (mLogIndentFlag == false)
                    {
                        mLogMsgTop += mStoryMsg.ToCharArray()[mMsgStringCount];
                    }
                    else
                    {
                        mLogMsgBottom += mStoryMsg.ToCharArray()[mMsgStringCount];
                    }

                    mMsgStringCount++;
                }
            }
            else
            {
                mBackLogManager.SetLogData(mLogName, mLogMsgTop, mLogMsgBottom);
                mMsgStringCount = oldCnt;

                break;
            }
        }
    }

    /// <summary>
    /// Runs whichever wait is active, in the priority order effect, fade, wipe. A wait started by
    /// $nex has none of these set, so nothing happens until TapNext. Clearing mOneReadFlag here
    /// makes a tap-to-finish stop at the first animated token.
    /// </summary>
    private void WaitUpdate()
    {
        mOneReadFlag = false;

        if (mEffectFlag == true)
        {
            // The effect ends when layer 0 of its Animator reaches normalized time 1, the end of
            // one play of its state.
            if (mEffObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                EffectEnd();
            }
        }
        else if ((mFadeInFlag == true) || (mFadeOutFlag == true))
        {
            FadeUpdate();
        }
        else if ((mChangeLeftFlag == true) || (mChangeRightFlag == true))
        {
            ChsUpdate();
        }
    }

    /// <summary>
    /// Raises the end cover's alpha by 0.05 per frame. Once the alpha reaches 1, after about 20
    /// frames, it stops the BGM and returns true.
    /// </summary>
    private bool EndUpdate()
    {
        bool retFlag = false;

        mEndFadeAlpha += FADE_ALPHA_SPEED;

        if (mEndFadeAlpha >= 1.0f)
        {
            mEndFadeAlpha = 1.0f;

            mAudioManager.StopBgm();

            retFlag = true;
        }

        mEndFadeSprite.color = new Color(1.0f, 1.0f, 1.0f, mEndFadeAlpha);

        return (retFlag);
    }

    /// <summary>
    /// Fade in lowers the cover alpha to 0 and fade out raises it to 1. Both return to READ at the
    /// end, so a fade-out leaves the cover fully opaque.
    /// </summary>
    private void FadeUpdate()
    {
        if (mFadeInFlag == true)
        {
            mFadeAlpha -= FADE_ALPHA_SPEED;

            if (mFadeAlpha <= 0.0f)
            {
                mFadeInFlag = false;
                mFadeOutFlag = false;

                mFadeAlpha = 0.0f;

                mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;
            }
        }
        else if (mFadeOutFlag == true)
        {
            mFadeAlpha += FADE_ALPHA_SPEED;

            if (mFadeAlpha >= 1.0f)
            {
                mFadeInFlag = false;
                mFadeOutFlag = false;

                mFadeAlpha = 1.0f;

                mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;
            }
        }

        mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
    }

    /// <summary>
    /// Moves the cover by 120 per frame. Without $str, a $chs slide brings the cover from one side
    /// to x 0. With $str it travels on to the far side, -1280 for a left wipe or +1280 for a right
    /// one, and all direction flags are then cleared. For example, $chs0 starts at +1280 and
    /// reaches 0 in 11 frames, and a later $str takes it from 0 to -1280 in another 11.
    /// </summary>
    private void ChsUpdate()
    {
        if (mChangeLeftFlag == true)
        {
            //新しいキャラ入れ替え開始
            if (mChangeStrFlag == false)
            {
                // Both slides check mChangeChsFlag, so neither moves the cover again once it has
                // arrived.
                if (mChangeChsFlag == true)
                {
                    mChangeScreenPos.x -= CHANGE_SCREEN_SPEED;

                    if (mChangeScreenPos.x <= 0.0f)
                    {
                        mChangeChsFlag = false;

                        mChangeScreenPos.x = 0.0f;

                        mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;
                    }
                }
            }
            else
            {
                mChangeScreenPos.x -= CHANGE_SCREEN_SPEED;

                if (mChangeScreenPos.x <= -CHANGE_SCREEN_POS)
                {
                    mChangeLeftFlag = false;
                    mChangeRightFlag = false;
                    mChangeStrFlag = false;

                    mChangeScreenPos.x = -CHANGE_SCREEN_POS;

                    mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;
                }
            }
        }
        else if (mChangeRightFlag == true)
        {
            //新しいキャラ入れ替え開始
            if (mChangeStrFlag == false)
            {
                if (mChangeChsFlag == true)
                {
                    mChangeScreenPos.x += CHANGE_SCREEN_SPEED;

                    if (mChangeScreenPos.x >= 0.0f)
                    {
                        mChangeChsFlag = false;

                        mChangeScreenPos.x = 0.0f;

                        mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;
                    }
                }
            }
            else
            {
                mChangeScreenPos.x += CHANGE_SCREEN_SPEED;

                if (mChangeScreenPos.x >= CHANGE_SCREEN_POS)
                {
                    mChangeLeftFlag = false;
                    mChangeRightFlag = false;
                    mChangeStrFlag = false;

                    mChangeScreenPos.x = CHANGE_SCREEN_POS;

                    mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;
                }
            }
        }

        // The position is written on every call, even when no branch moved the cover.
        mChangeScreen.transform.localPosition = mChangeScreenPos;
    }

    /// <summary>
    /// Parses consecutive tokens at the read position and stops at the first character that is not
    /// '$'. A token is '$', three letters, then a fixed-width argument; "$bgi003" reads key "bgi"
    /// and argument "003" and calls BgSetting(3). With bRead true, tokens take effect. With bRead
    /// false, arguments are still consumed but only $ind, $tal and $nao are recorded. Returns true
    /// only in preview mode at $nex or $end. The read position must be a valid index, and each
    /// argument must be present at its full width.
    /// </summary>
    private bool MsgKeyCheck(bool bRead = true)
    {
        bool bRet = false;

        while (true)
        {
            if (mStoryMsg.ToCharArray()[mMsgStringCount] == '$')
            {
                mMsgStringCount++;

                string key = mStoryMsg.Substring(mMsgStringCount, KEY_NAME_LEN);
                mMsgStringCount += KEY_NAME_LEN;

                // An unknown key matches no branch and is skipped without consuming an argument.
                int keyHash = key.GetHashCode();
                if (keyHash == CHAR_ACT_CODE)
                {
                    string chrNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_CHR_LEN);
                    mMsgStringCount += KEY_NO_CHR_LEN;

                    string faceNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_FACE_LEN);
                    mMsgStringCount += KEY_NO_FACE_LEN;

                    // While $tal has set a speaker, $chr only changes the face of drawn talking
                    // clones; otherwise it places the character in the slot given by mNextPosID.
                    if (bRead == true)
                    {
                        if (mTalkFlg == false)
                        {
                            ChrSetting(int.Parse(chrNo), int.Parse(faceNo), true);
                        }
                        else
                        {
                            ChrRenew(int.Parse(chrNo), int.Parse(faceNo), true);
                        }
                    }
                }
                else if (keyHash == CHAR_NOT_CODE)
                {
                    // $chn places the character as not talking. Unlike $chr, it places the
                    // character in read mode even while a speaker is set.
                    string chrNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_CHR_LEN);
                    mMsgStringCount += KEY_NO_CHR_LEN;

                    string faceNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_FACE_LEN);
                    mMsgStringCount += KEY_NO_FACE_LEN;

                    if (bRead == true)
                    {
                        ChrSetting(int.Parse(chrNo), int.Parse(faceNo), false);
                    }
                }
                else if (keyHash == BG_CODE)
                {
                    string bgNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_LEN);
                    mMsgStringCount += KEY_NO_LEN;

                    if (bRead == true)
                    {
                        BgSetting(int.Parse(bgNo));
                    }
                }
                else if (keyHash == EFF_CODE)
                {
                    string effNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_LEN);
                    mMsgStringCount += KEY_NO_LEN;

                    if (bRead == true)
                    {
                        EffectSetting(int.Parse(effNo));

                        // In read mode, tokens that start an animation ($eff, $fad, $chs, $str)
                        // switch to WAIT and stop the scan here, so the tokens that follow wait
                        // until the animation ends. In preview mode they do not stop the scan.
                        break;
                    }
                }
                else if (keyHash == SE_CODE)
                {
                    string seNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_LEN);
                    mMsgStringCount += KEY_NO_LEN;

                    if (bRead == true)
                    {
                        SeSetting(int.Parse(seNo));
                    }
                }
                else if (keyHash == BGM_CODE)
                {
                    string bgmNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_LEN);
                    mMsgStringCount += KEY_NO_LEN;

                    if (bRead == true)
                    {
                        BgmSetting(int.Parse(bgmNo));
                    }
                }
                else if (keyHash == NOD_CODE)
                {
                    if (bRead == true)
                    {
                        NodSetting();
                    }
                }
                else if (keyHash == AST_CODE)
                {
                    if (bRead == true)
                    {
                        AstSetting();
                    }
                }
                else if (keyHash == PUZ_CODE)
                {
                    if (bRead == true)
                    {
                        PuzSetting();
                    }
                }
                else if (keyHash == STE_CODE)
                {
                    if (bRead == true)
                    {
                        SteSetting();
                    }
                }
                else if (keyHash == POS_CODE)
                {
                    string posNO = mStoryMsg.Substring(mMsgStringCount, KEY_NO_POS_LEN);
                    mMsgStringCount += KEY_NO_POS_LEN;

                    if (bRead == true)
                    {
                        PosSetting(int.Parse(posNO));
                    }
                }
                else if (keyHash == NEXT_CODE)
                {
                    // $nex and $end stop the scan in both modes; in preview mode they mark the end
                    // of the page.
                    if (bRead == true)
                    {
                        NextSetting();
                    }
                    else
                    {
                        bRet = true;
                    }

                    break;
                }
                else if (keyHash == END_CODE)
                {
                    if (bRead == true)
                    {
                        EndSetting();
                    }
                    else
                    {
                        bRet = true;
                    }

                    break;
                }
                else if (keyHash == DCH_CODE)
                {
                    string chrNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_CHR_LEN);
                    mMsgStringCount += KEY_NO_CHR_LEN;

                    if (bRead == true)
                    {
                        DchSetting(int.Parse(chrNo));
                    }
                }
                else if (keyHash == REP_CODE)
                {
                    if (bRead == true)
                    {
                        RepSetting();
                    }
                }
                else if (keyHash == COL_CODE)
                {
                    string colNO = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        ColSetting(int.Parse(colNO));
                    }
                }
                else if (keyHash == ECO_CODE)
                {
                    if (bRead == true)
                    {
                        EcoSetting();
                    }
                }
                else if (keyHash == REV_CODE)
                {
                    string revNO = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        RevSetting(int.Parse(revNO));
                    }
                }
                else if (keyHash == FADE_CODE)
                {
                    string faceNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        FadeSetting(int.Parse(faceNo));

                        break;
                    }
                }
                else if (keyHash == CHS_CODE)
                {
                    string chsNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        ChsSetting(int.Parse(chsNo));

                        break;
                    }
                }
                else if (keyHash == SHK_CODE)
                {
                    string shkNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        // Shake lengths by token: $shk 1 second, $ssh 0.5, $lsh 2. The digit picks
                        // the axis.
                        ShkSetting(int.Parse(shkNo), 1.0f);
                    }
                }
                else if (keyHash == SSH_CODE)
                {
                    string shkNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        ShkSetting(int.Parse(shkNo), 0.5f);

                        // $ssh and $lsh also stop the scan, but the state stays READ, so MsgUpdate
                        // goes on to draw the character at the read position in the same call.
                        break;
                    }
                }
                else if (keyHash == LSH_CODE)
                {
                    string shkNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        ShkSetting(int.Parse(shkNo), 2.0f);

                        break;
                    }
                }
                else if (keyHash == STR_CODE)
                {
                    if (bRead == true)
                    {
                        StrSetting();

                        break;
                    }
                }
                else if (keyHash == DCA_CODE)
                {
                    if (bRead == true)
                    {
                        // Peeks at the next four characters without consuming them, so a $dca
                        // directly followed by "$end" does nothing.
                        string keyStr = mStoryMsg.Substring(mMsgStringCount, KEY_NO_CHECK_END_LEN);
                        int DcaCheckHash = keyStr.GetHashCode();

                        if (DcaCheckHash != CHECK_END_CODE)
                        {
                            DcaSetting();
                        }
                    }
                }
                else if (keyHash == BGE_CODE)
                {
                    if (bRead == true)
                    {
                        BgeSetting();
                    }
                }
                else if (keyHash == IND_CODE)
                {
                    if (bRead == true)
                    {
                        // Preview mode tracks indentation in its own flag, so the page being read
                        // keeps its state.
                        mIndentFlag = true;
                    }
                    else
                    {
                        mLogIndentFlag = true;
                    }
                }
                else if (keyHash == TAL_CODE)
                {
                    string talID = mStoryMsg.Substring(mMsgStringCount, KEY_NO_CHR_LEN);
                    mMsgStringCount += KEY_NO_CHR_LEN;

                    if (bRead == true)
                    {
                        TalSetting(int.Parse(talID));
                    }
                    else
                    {
                        // Preview mode records the speaker's name for the backlog entry.
                        mLogName = GetTalkName(int.Parse(talID));
                    }
                }
                else if (keyHash == ALA_CODE)
                {
                    if (bRead == true)
                    {
                        AlaSetting();
                    }
                }
                else if (keyHash == ALI_CODE)
                {
                    if (bRead == true)
                    {
                        AliSetting();
                    }
                }
                else if (keyHash == NAO_CODE)
                {
                    string naoID = mStoryMsg.Substring(mMsgStringCount, KEY_NO_CHR_LEN);
                    mMsgStringCount += KEY_NO_CHR_LEN;

                    if (bRead == true)
                    {
                        NaoSetting(int.Parse(naoID));
                    }
                    else
                    {
                        mLogName = GetTalkName(int.Parse(naoID));
                    }
                }
                else if (keyHash == BIG_CODE)
                {
                    string sizeSiggn = mStoryMsg.Substring(mMsgStringCount, KEY_NO_BIG_LEN);
                    mMsgStringCount += KEY_NO_BIG_LEN;

                    if (bRead == true)
                    {
                        // Stored as text and parsed when drawing. It lasts until the page is
                        // advanced or TapBack runs.
                        mFontSize = sizeSiggn;
                    }
                }
                else if (keyHash == SRE_CODE)
                {
                    string chrNo = mStoryMsg.Substring(mMsgStringCount, KEY_NO_SINGLE);
                    mMsgStringCount += KEY_NO_SINGLE;

                    if (bRead == true)
                    {
                        SreSetting(int.Parse(chrNo));
                    }
                }
            }
            else
            {
                break;
            }
        }

        return (bRet);
    }

    /// <summary>
    /// Places character nID with face nFaceID into draw slot mNextPosID (0 left, 1 centre, 2
    /// right), as chosen by the last $pos token (or by TapBack from a backlog snapshot). The slot's
    /// previous clone is destroyed and a fresh copy of the loaded template is made, so each slot
    /// holds at most one character.
    /// </summary>
    private void ChrSetting(int nID, int nFaceID, bool bTalk)
    {
        int setCount = 0;
        int setIndex = 0;
        int[] setChrIndex = new int[3];

        // Finds the template with id nID and records mNextPosID as its slot; other active
        // templates are collected too. If no template has id nID, setIndex stays 0 and template 0
        // is drawn.
        for (int i = 0; i < mChrCount; ++i)
        {
            if (mChrID[i] == nID)
            {
                mChrPosID[i] = mNextPosID;

                setChrIndex[setCount] = i;
                setIndex = i;
                mMainChrIndex = i;
                setCount++;
            }
            else
            {
                if (mChrSt[i].IsActive() == true)
                {
                    setChrIndex[setCount] = i;
                    setCount++;
                }
            }
        }

        if (mChrStDraw[mNextPosID] != null)
        {
            GameObject.Destroy(mChrStDraw[mNextPosID].gameObject);
        }
        mChrStDraw[mNextPosID] = GameObject.Instantiate(mChrSt[setIndex]);
        mChrDrawIndex[mNextPosID] = setIndex;

        mChrStDraw[mNextPosID].SetStoryManager(this);
        mChrStDraw[mNextPosID].transform.parent = mChrSt[setIndex].transform.parent;
        // Hero templates carry their texture separately, so the clone is given the same texture
        // and clip settings.
        if (mChrSt[setIndex].IsHero() == true)
        {
            mChrStDraw[mNextPosID].SetTexParam(mChrSt[setIndex].GetUITexture(), mChrSt[setIndex].GetTexParam());
        }
        mChrStDraw[mNextPosID].SetActive(nFaceID);
        mChrStDraw[mNextPosID].SetTalk(bTalk);

        // Slot layout: slot 0 at x -310 unmirrored, slot 1 at x 0, slot 2 at x +310 mirrored. The
        // third SetPos value differs per slot (0, 0.2, 0.1).
        if (mNextPosID == 0)
        {
            for (int i = 0; i < setCount; ++i)
            {
                if (setChrIndex[i] == setIndex)
                {
                    mChrPosID[setChrIndex[i]] = mNextPosID;
                    mChrStDraw[mNextPosID].SetPos(LEFT_CHR_X, CHR_Y, 0.0f);
                    mChrStDraw[mNextPosID].SetReversal(false);
                }
            }
        }
        else if (mNextPosID == 1)
        {
            for (int i = 0; i < setCount; ++i)
            {
                if (setChrIndex[i] == setIndex)
                {
                    mChrPosID[setChrIndex[i]] = mNextPosID;
                    mChrStDraw[mNextPosID].SetPos(CENTER_CHR_X, CHR_Y, 0.2f);
                    mChrStDraw[mNextPosID].SetReversal(false);
                }
            }
        }
        else if (mNextPosID == 2)
        {
            for (int i = 0; i < setCount; ++i)
            {
                if (setChrIndex[i] == setIndex)
                {
                    mChrPosID[setChrIndex[i]] = mNextPosID;
                    mChrStDraw[mNextPosID].SetPos(-LEFT_CHR_X, CHR_Y, 0.1f);
                    mChrStDraw[mNextPosID].SetReversal(true);
                }
            }
        }
    }

    /// <summary>
    /// Handles $chr while a speaker is set. nID is not used, and the face goes to every drawn clone
    /// flagged as talking.
    /// </summary>
    private void ChrRenew(int nID, int nFaceID, bool bTalk)
    {
        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if (mChrStDraw[i] == null)
            {
                continue;
            }

            if (mChrStDraw[i].IsTalk() == true)
            {
                mChrStDraw[i].SetActive(nFaceID);
            }
        }
    }

    /// <summary>
    /// Shows the background whose id is nID and hides the rest. With no match, all backgrounds are
    /// hidden and mDrawBgIndex keeps its old value.
    /// </summary>
    private void BgSetting(int nID)
    {
        for (int i = 0; i < mBgCount; ++i)
        {
            if (mBgID[i] == nID)
            {
                mDrawBgIndex = i;
                mBgObj[i].SetActive(true);
            }
            else
            {
                mBgObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Spawns the effect prefab named "eff_" plus two digits from Resources (id 5 gives "eff_05")
    /// under mEffParent, then waits for its animation. Effects 0 and 1 play at the centre, and
    /// effect 1 also clears the text and hides the message window until EffectEnd. Any other id is
    /// placed at the x of the drawn talking character, or of the last one found if several are
    /// talking.
    /// </summary>
    private void EffectSetting(int nID)
    {
        string effName = "eff_" + nID.ToString("00");
        mEffObject = Resources.Load("OnRom/Story/Eff/" + effName) as GameObject;
        mEffObject = Instantiate(mEffObject, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        mEffObject.transform.parent = mEffParent.transform;
        mEffObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        switch (nID)
        {
            default:
                for (int i = 0; i < DRAW_CHR_MAX; ++i)
                {
                    if (mChrStDraw[i] == null)
                    {
                        continue;
                    }

                    if (mChrStDraw[i].IsTalk() == true)
                    {
                        mEffObject.transform.localPosition = new Vector3(mChrStDraw[i].transform.localPosition.x, 0.0f, 0.0f);
                    }
                }

                mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;
                mEffectFlag = true;
                break;

            case 0:
                {
                    mEffObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                    mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;
                    mEffectFlag = true;
                }
                break;

            case 1:
                {
                    mEffObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                    mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;
                    mEffectFlag = true;

                    MsgClear();

                    mMessageWindow.SetActive(false);
                }
                break;
        }

    }

    /// <summary>
    /// Resumes reading and shows the message window again. The effect object is not destroyed here;
    /// DcaSetting destroys the most recent one.
    /// </summary>
    private void EffectEnd()
    {
        mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;

        mEffectFlag = false;

        mMessageWindow.SetActive(true);
    }

    private void SeSetting(int nID)
    {
        mAudioManager.PlaySe(nID);
    }

    /// <summary>
    /// Records the id for backlog snapshots and plays the track looping.
    /// </summary>
    private void BgmSetting(int nID)
    {
        mBgmID = nID;

        mAudioManager.PlayBgm(nID);
        mAudioManager.SetLoopBgm(true);
    }

    /// <summary>
    /// $nod, $ast and $puz each play the matching animation on every drawn clone flagged as
    /// talking.
    /// </summary>
    private void NodSetting()
    {
        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if (mChrStDraw[i] == null)
            {
                continue;
            }

            if (mChrStDraw[i].IsTalk() == true)
            {
                mChrStDraw[i].Nod();
            }
        }
    }

    private void AstSetting()
    {
        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if (mChrStDraw[i] == null)
            {
                continue;
            }

            if (mChrStDraw[i].IsTalk() == true)
            {
                mChrStDraw[i].Ast();
            }
        }
    }

    private void PuzSetting()
    {
        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if (mChrStDraw[i] == null)
            {
                continue;
            }

            if (mChrStDraw[i].IsTalk() == true)
            {
                mChrStDraw[i].Puz();
            }
        }
    }

    /// <summary>
    /// Acts on the main character's template, not on its drawn clone. The left slot calls
    /// Ste(true), the right slot Ste(false), and the centre does nothing.
    /// </summary>
    private void SteSetting()
    {
        if (mChrPosID[mMainChrIndex] == 0)
        {
            mChrSt[mMainChrIndex].Ste(true);
        }
        else if (mChrPosID[mMainChrIndex] == 2)
        {
            mChrSt[mMainChrIndex].Ste(false);
        }
    }

    /// <summary>
    /// Only stores the slot; it applies to the next $chr or $chn.
    /// </summary>
    private void PosSetting(int nID)
    {
        mNextPosID = nID;
    }

    /// <summary>
    /// Ends a page. The first time a page is reached, mNextCount equals mBackLogCount, and the
    /// state is saved to backlog slot mBackLogCount+1. Pages re-read after TapBack do not overwrite
    /// their slots. mBackLogData starts with 100 entries and gains one whenever a new page needs a
    /// slot past its end.
    /// </summary>
    private void NextSetting()
    {
        // The speaker is cleared at each page end, so every page needs its own $tal or $nao.
        mTalkID = -1;
        mTalkFlg = false;

        mNextFlag = true;
        mEndObject.SetActive(true);
        mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;

        if (mBackLogCount == mNextCount)
        {
            mBackLogCount++;

            mNextCount++;

            // For example, when mBackLogCount reaches 100 with 100 slots, the array grows to 101
            // and slot 100 is initialised before saving.
            if (mBackLogCount >= mBackLogData.Length)
            {
                System.Array.Resize(ref mBackLogData, mBackLogCount + 1);
                InitBackLogData(mBackLogCount);
            }

            SaveStoryLogData(mBackLogCount);
        }
        else
        {
            // Replaying pages after TapBack moves only the counter. With mNextCount 2 and a
            // TapBack to 0, two $nex take the count to 1 and then 2, and the third saves slot 3.
            mBackLogCount++;
        }
    }

    /// <summary>
    /// Resets slot i to nothing shown, no BGM and script position 0. The visible arrays are
    /// allocated fresh, with -1 faces and slots.
    /// </summary>
    private void InitBackLogData(int i)
    {
        mBackLogData[i].mMsgStringNo = 0;
        mBackLogData[i].mBgIndex = -1;
        mBackLogData[i].mChrIndex = -1;

        mBackLogData[i].mBgmID = -1;

        mBackLogData[i].mVisibleFaceID = new int[MSG_LOG_CHR_MAX];

        mBackLogData[i].mVisibleChrPosID = new int[MSG_LOG_CHR_MAX];

        mBackLogData[i].mVisibleChrPos = new Vector3[MSG_LOG_CHR_MAX];

        mBackLogData[i].mVisibleChrRightFlag = new bool[MSG_LOG_CHR_MAX];
        for (int j = 0; j < MSG_LOG_CHR_MAX; j++)
        {
            mBackLogData[i].mVisibleFaceID[j] = -1;

            mBackLogData[i].mVisibleChrPosID[j] = -1;

            mBackLogData[i].mVisibleChrRightFlag[j] = false;
        }
    }

    /// <summary>
    /// Starts a BGM fade-out unless one is already running, shows the end cover at alpha 0 for
    /// EndUpdate to raise, swaps the page marker for the all-end marker, and enters END.
    /// </summary>
    private void EndSetting()
    {
        if (mAudioManager.IsFadeBgm() == false)
        {
            mAudioManager.StopFadeBgm();
        }

        mEndFadeAlpha = 0.0f;

        mEndFadeSprite.color = new Color(1.0f, 1.0f, 1.0f, mEndFadeAlpha);
        mEndFadeObject.SetActive(true);

        mEndFlag = true;

        mEndObject.SetActive(false);
        mAllEndObject.SetActive(true);

        mStoryState = StoryManager.eSTORY_STATE.eSTATE_END;
    }

    /// <summary>
    /// Hides the first template with id nID and any drawn clone copied from it. The speaker is
    /// cleared when that id equals the res_id of the current speaker's table entry.
    /// </summary>
    private void DchSetting(int nID)
    {
        for (int i = 0; i < mChrCount; ++i)
        {
            if (mChrID[i] == nID)
            {
                mChrSt[i].SetActive(-1);

                for (int j = 0; j < DRAW_CHR_MAX; ++j)
                {
                    if ((mChrStDraw[j] != null) && (mChrDrawIndex[j] == i))
                    {
                        mChrStDraw[j].SetActive(-1);
                    }
                }

                if ((mTalkID != -1) && (mChrID[i] == dataContainer.NovelChar[mTalkID].res_id))
                {
                    mTalkID = -1;
                    mTalkFlg = false;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Hides every template and every drawn clone, clears the speaker and destroys the most recent
    /// effect object. The drawn clones stay in their slots, hidden, until the next ChrSetting for a
    /// slot replaces its clone.
    /// </summary>
    private void DcaSetting()
    {
        for (int i = 0; i < mChrCount; ++i)
        {
            mChrSt[i].SetActive(-1);
        }

        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if (mChrStDraw[i] != null)
            {
                mChrStDraw[i].SetActive(-1);
            }
        }

        mTalkID = -1;
        mTalkFlg = false;

        if (mEffObject != null)
        {
            GameObject.Destroy(mEffObject);
        }
    }

    private void RepSetting()
    {
        int setCount = 0;
        int[] setChrIndex = new int[3];

        for (int i = 0; i < mChrCount; ++i)
        {
            if (mChrSt[i].IsActive() == true)
            {
                setChrIndex[setCount] = i;
                setCount++;
            }
        }
    }

    /// <summary>
    /// Appends a color tag to the line being drawn: 0 red, 1 blue, 2 yellow, 3 green, and other
    /// values add nothing. The tag goes into the buffer, not the label, so it shows with the next
    /// revealed character.
    /// </summary>
    private void ColSetting(int nID)
    {
        if (nID == 0)
        {
            if (mIndentFlag == false)
            {
                mDrawMsgTop += RedCol;
            }
            else
            {
                mDrawMsgBottom += RedCol;
            }
        }
        else if (nID == 1)
        {
            if (mIndentFlag == false)
            {
                mDrawMsgTop += BuleCol;
            }
            else
            {
                mDrawMsgBottom += BuleCol;
            }
        }
        else if (nID == 2)
        {
            if (mIndentFlag == false)
            {
                mDrawMsgTop += YellowCol;
            }
            else
            {
                mDrawMsgBottom += YellowCol;
            }
        }
        else if (nID == 3)
        {
            if (mIndentFlag == false)
            {
                mDrawMsgTop += GreenCol;
            }
            else
            {
                mDrawMsgBottom += GreenCol;
            }
        }
    }

    /// <summary>
    /// Appends the closing color tag to the current line.
    /// </summary>
    private void EcoSetting()
    {
        if (mIndentFlag == false)
        {
            mDrawMsgTop += EndCol;
        }
        else
        {
            mDrawMsgBottom += EndCol;
        }
    }

    /// <summary>
    /// Sets mirroring on the main character's template: 0 gives unmirrored, any other digit
    /// mirrored.
    /// </summary>
    private void RevSetting(int nID)
    {
        if (nID == 0)
        {
            mChrSt[mMainChrIndex].SetReversal(false);
        }
        else
        {
            mChrSt[mMainChrIndex].SetReversal(true);
        }
    }

    /// <summary>
    /// Flips the drawn clone in slot nID between mirrored and unmirrored; an empty slot is left
    /// alone.
    /// </summary>
    private void SreSetting(int nID)
    {
        if (mChrStDraw[nID] != null)
        {
            if (mChrStDraw[nID].GetRightFlag() == true)
            {
                mChrStDraw[nID].SetReversal(false);
            }
            else
            {
                mChrStDraw[nID].SetReversal(true);
            }
        }
    }

    /// <summary>
    /// Sets up a cover fade and waits for FadeUpdate. Values 1 and 3 fade out from alpha 0, and
    /// every other value fades in from 1. Values 2 and 3 use the second cover sprite and all others
    /// the first, so "$fad2" fades in with the second sprite. The cover is recentred and the labels
    /// are cleared.
    /// </summary>
    private void FadeSetting(int nID)
    {
        switch (nID)
        {
            case 0:
            default:
                mFadeInFlag = true;
                mFadeOutFlag = false;

                mFadeAlpha = 1.0f;
                break;

            case 1:
            case 3:
                mFadeInFlag = false;
                mFadeOutFlag = true;

                mFadeAlpha = 0.0f;
                break;
        }

        mChangeScreenPos.x = 0.0f;
        mChangeScreenPos.y = 0.0f;
        mChangeScreenPos.z = 0.0f;

        mChangeScreen.transform.localPosition = mChangeScreenPos;

        mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);

        switch (nID)
        {
            case 0:
            case 1:
            default:
                mChangeScreenSprite.spriteName = "tx_m_story_fadeout1";
                break;

            case 2:
            case 3:
                mChangeScreenSprite.spriteName = "tx_m_story_fadeout2";
                break;
        }

        mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;

        MsgClear();
    }

    /// <summary>
    /// Starts a wipe. A value of 0 places the cover at +1280 moving left; any other value places it
    /// at -1280 moving right. The cover is fully opaque with the first sprite. mChangeStrFlag is
    /// cleared so that ChsUpdate slides the cover in rather than out.
    /// </summary>
    private void ChsSetting(int nID)
    {
        if (nID == 0)
        {
            mChangeChsFlag = true;

            mChangeLeftFlag = true;
            mChangeRightFlag = false;

            mChangeScreenPos.x = CHANGE_SCREEN_POS;
            mChangeScreenPos.y = 0.0f;
            mChangeScreenPos.z = 0.0f;
        }
        else
        {
            mChangeChsFlag = true;

            mChangeLeftFlag = false;
            mChangeRightFlag = true;

            mChangeScreenPos.x = -CHANGE_SCREEN_POS;
            mChangeScreenPos.y = 0.0f;
            mChangeScreenPos.z = 0.0f;
        }

        mChangeStrFlag = false;

        mFadeAlpha = 1.0f;



        mChangeScreen.transform.localPosition = mChangeScreenPos;

        mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);

        mChangeScreenSprite.spriteName = "tx_m_story_fadeout1";

        mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;
    }

    /// <summary>
    /// Slides the cover out in the direction of the last $chs. ChsUpdate moves the cover only while
    /// mChangeLeftFlag or mChangeRightFlag is still set from that $chs.
    /// </summary>
    private void StrSetting()
    {
        mChangeStrFlag = true;

        MsgClear();

        mStoryState = StoryManager.eSTORY_STATE.eSTATE_WAIT;
    }

    /// <summary>
    /// Shakes mObjectRoot by 20 along x (0), y (1) or both (2) for fTime seconds using iTween, and
    /// ShakeEnd is called on this object when the shake finishes. mShakeFlag is set for any nID.
    /// </summary>
    private void ShkSetting(int nID, float fTime)
    {
        if (nID == 0)
        {
            iTween.ShakePosition(mObjectRoot, iTween.Hash("x", 20, "time", fTime, "oncomplete", "ShakeEnd", "oncompletetarget", this.gameObject));
        }
        else if (nID == 1)
        {
            iTween.ShakePosition(mObjectRoot, iTween.Hash("y", 20, "time", fTime, "oncomplete", "ShakeEnd", "oncompletetarget", this.gameObject));
        }
        else if (nID == 2)
        {
            iTween.ShakePosition(mObjectRoot, iTween.Hash("x", 20, "y", 20, "time", fTime, "oncomplete", "ShakeEnd", "oncompletetarget", this.gameObject));
        }

        mShakeFlag = true;
    }

    /// <summary>
    /// Puts the root back at the origin and stops its tweens. TapNext also calls it when a page is
    /// advanced mid-shake.
    /// </summary>
    private void ShakeEnd()
    {
        mObjectRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        iTween.Stop(mObjectRoot);

        mShakeFlag = false;
    }

    /// <summary>
    /// Fades the BGM out and records -1, so later snapshots restore silence.
    /// </summary>
    private void BgeSetting()
    {
        mBgmID = -1;
        mAudioManager.StopFadeBgm();
    }

    /// <summary>
    /// Makes NovelChar entry nID the speaker; its name shows from the next MsgUpdate. The template
    /// whose id equals that entry's res_id becomes the main character, or the last match if there
    /// are several.
    /// </summary>
    private void TalSetting(int nID)
    {
        mTalkFlg = true;

        mTalkID = nID;

        for (int i = 0; i < mChrCount; ++i)
        {
            if (mChrID[i] == dataContainer.NovelChar[mTalkID].res_id)
            {
                mMainChrIndex = i;
            }
        }
    }

    /// <summary>
    /// Works like $tal, but it also hides every template, moves the matching one to the centre
    /// unmirrored, and shows the name at once.
    /// </summary>
    private void NaoSetting(int nID)
    {
        mTalkFlg = true;

        mTalkID = nID;

        for (int i = 0; i < mChrCount; ++i)
        {
            mChrSt[i].SetActive(-1);

            if (mChrID[i] == dataContainer.NovelChar[mTalkID].res_id)
            {
                mChrSt[i].SetPos(CENTER_CHR_X, CHR_Y, 0.0f);
                mChrSt[i].SetReversal(false);

                mNameLabel.text = dataContainer.NovelChar[mTalkID].name;
                mNameBgObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// $ala and $ali clear the speaker and mark every active template as talking or as not talking.
    /// </summary>
    private void AlaSetting()
    {
        mTalkID = -1;
        mTalkFlg = false;

        for (int i = 0; i < mChrCount; ++i)
        {
            if (mChrSt[i].IsActive() == true)
            {
                mChrSt[i].SetTalk(true);
            }
        }
    }

    private void AliSetting()
    {
        mTalkID = -1;
        mTalkFlg = false;

        for (int i = 0; i < mChrCount; ++i)
        {
            if (mChrSt[i].IsActive() == true)
            {
                mChrSt[i].SetTalk(false);
            }
        }
    }

    /// <summary>
    /// Handles a tap on the message area. At a page end it resets the page buffers, stops any
    /// shake, returns to READ and previews the next page for the backlog. Mid-page it sets
    /// mOneReadFlag, so the rest of the page appears on the next frame. After $end it does nothing.
    /// </summary>
    public void TapNext()
    {
        if (mEndFlag == false)
        {
            mEndObject.SetActive(false);

            if (mNextFlag)
            {
                if (mShakeFlag)
                {
                    ShakeEnd();
                }

                mIndentFlag = false;

                mDrawMsgTop = string.Empty;
                mDrawMsgBottom = string.Empty;
                mFontSize = string.Empty;

                mMsgSpeedCount = 0;

                mOneReadFlag = false;

                mNextFlag = false;
                mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;

                LogMsgUpdate();
            }
            else
            {
                mOneReadFlag = true;
            }
        }
    }

    /// <summary>
    /// Ends the story at once through the same fade as $end, and sets dataContainer.StorySkip to 1.
    /// </summary>
    public void TapSkip()
    {
        dataContainer.StorySkip = 1;
        EndSetting();
    }

    /// <summary>
    /// Rewinds to the start of the previous page. At a page end NextSetting has already raised
    /// mBackLogCount, so it drops by 2; mid-page it drops by 1. Reading page 3 (count 2) and being
    /// at its end (count 3) both lead to slot 1, the start of page 2. The scene is rebuilt from
    /// that slot and the tokens at the page start run again. TapBack is ignored during an animation
    /// wait and after $end.
    /// </summary>
    public void TapBack()
    {
        if (((mStoryState == StoryManager.eSTORY_STATE.eSTATE_WAIT) && (mNextFlag == false)) || (mEndFlag == true))
        {
            return;
        }

        if (mNextFlag)
        {
            mBackLogCount -= 2;
        }
        else
        {
            mBackLogCount--;
        }

        // Going back to the first page puts the cover back opaque over the scene, as at start;
        // other pages put the cover off-screen at +1280.
        if (mBackLogCount <= 0)
        {
            mBackLogCount = 0;

            mFadeAlpha = 1.0f;

            mChangeScreenPos.x = 0.0f;
            mChangeScreenPos.y = 0.0f;
            mChangeScreenPos.z = 0.0f;

            mChangeScreen.transform.localPosition = mChangeScreenPos;

            mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
        }
        else
        {
            mFadeAlpha = 1.0f;

            mChangeScreenPos.x = CHANGE_SCREEN_POS;
            mChangeScreenPos.y = 0.0f;
            mChangeScreenPos.z = 0.0f;

            mChangeScreen.transform.localPosition = mChangeScreenPos;

            mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
        }

        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if (mChrStDraw[i] != null)
            {
                mChrStDraw[i].SetActive(-1);
            }
        }

        // mNextPosID is borrowed to place each restored clone and then put back.
        int nextPosID = mNextPosID;

        for (int i = 0; i < mChrCount; ++i)
        {
            mNameLabel.text = string.Empty;

            if (mChrSt[i].IsActive() == true)
            {
                mChrSt[i].SetActive(-1);
            }

            // Only characters visible when the snapshot was taken have a face id of 0 or more.
            // Snapshot entries are never reset back to -1, so a character once saved in a slot
            // stays marked visible there. Each is drawn again in its slot as a chr token draws it.
            if (mBackLogData[mBackLogCount].mVisibleFaceID[i] >= 0)
            {
                mNextPosID = mBackLogData[mBackLogCount].mVisibleChrPosID[i];
                ChrSetting(mChrID[i], mBackLogData[mBackLogCount].mVisibleFaceID[i], i == mBackLogData[mBackLogCount].mChrIndex);

                mChrStDraw[mNextPosID].SetPos(mBackLogData[mBackLogCount].mVisibleChrPos[i].x, mBackLogData[mBackLogCount].mVisibleChrPos[i].y, 0.0f);
                mChrStDraw[mNextPosID].SetReversal(mBackLogData[mBackLogCount].mVisibleChrRightFlag[i]);
            }
        }

        mNextPosID = nextPosID;

        for (int i = 0; i < mBgCount; ++i)
        {
            mBgObj[i].SetActive(false);
        }

        // The background is restored from the saved index; -1 leaves all backgrounds hidden.
        if (mBackLogData[mBackLogCount].mBgIndex >= 0)
        {
            mBgObj[mBackLogData[mBackLogCount].mBgIndex].SetActive(true);
        }

        if (mShakeFlag == true)
        {
            iTween.Stop(mObjectRoot);

            mShakeFlag = false;
        }

        // Saved BGM id -1 stops the music; any other id is played again.
        mBgmID = mBackLogData[mBackLogCount].mBgmID;

        if (mBgmID == -1)
        {
            mAudioManager.StopBgm();
        }
        else
        {
            mAudioManager.PlayBgm(mBgmID);
        }

        mTalkID = -1;
        mTalkFlg = false;

        mObjectRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        mFadeInFlag = false;
        mFadeOutFlag = false;

        mChangeChsFlag = false;
        mChangeLeftFlag = false;
        mChangeRightFlag = false;

        mChangeStrFlag = false;

        // The read position and the main character come from the slot, and the page's text is
        // redrawn from scratch.
        mMsgStringCount = mBackLogData[mBackLogCount].mMsgStringNo;
        mDrawBgIndex = mBackLogData[mBackLogCount].mBgIndex;
        mMainChrIndex = mBackLogData[mBackLogCount].mChrIndex;

        mEndObject.SetActive(false);
        mIndentFlag = false;

        mDrawMsgTop = string.Empty;
        mDrawMsgBottom = string.Empty;
        mFontSize = string.Empty;

        mStoryTextTop.text = mDrawMsgTop;
        mStoryTextBottom.text = mDrawMsgBottom;
        mStoryTextScale.text = string.Empty;
        mMsgSpeedCount = 0;

        mOneReadFlag = false;

        mNextFlag = false;
        mStoryState = StoryManager.eSTORY_STATE.eSTATE_READ;

        // Runs the tokens at the page start right away, which may start a fade or wipe again.
        MsgKeyCheck();
    }

    /// <summary>
    /// Spawns a tap particle at the first touch's position on the frame that touch goes down.
    /// </summary>
    private void TapCheck()
    {
        if (BattleInput.GetTouchDown(0) == true)
        {
            mStoryEffectManager.TapParticle(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0));
        }
    }

    /// <summary>
    /// Snapshot of the state needed to redisplay a page: the script position, background, main
    /// character, BGM, and each visible drawn character's face, slot, position and mirroring,
    /// indexed by the index of the template it was copied from.
    /// </summary>
    private void SaveStoryLogData(int nID)
    {
        mBackLogData[nID].mMsgStringNo = mMsgStringCount;
        mBackLogData[nID].mBgIndex = mDrawBgIndex;
        mBackLogData[nID].mChrIndex = mMainChrIndex;
        mBackLogData[nID].mBgmID = mBgmID;

        // Templates that are not drawn keep -1 from InitBackLogData. For example, a template
        // copied into slot 2 with face 3 records face 3, slot 2, its position and its mirroring at
        // its template index.
        for (int i = 0; i < DRAW_CHR_MAX; ++i)
        {
            if ((mChrStDraw[i] != null) && (mChrStDraw[i].IsActive() == true))
            {
                mBackLogData[nID].mVisibleFaceID[mChrDrawIndex[i]] = mChrStDraw[i].GetFaceID();
                mBackLogData[nID].mVisibleChrPosID[mChrDrawIndex[i]] = i;
                mBackLogData[nID].mVisibleChrPos[mChrDrawIndex[i]] = mChrStDraw[i].GetPos();
                mBackLogData[nID].mVisibleChrRightFlag[mChrDrawIndex[i]] = mChrStDraw[i].GetRightFlag();
            }
        }
    }

    public bool GetOneReadFlag()
    {
        return (mOneReadFlag);
    }

    /// <summary>
    /// True only in the READ state.
    /// </summary>
    public bool IsReadTime()
    {
        if (mStoryState == StoryManager.eSTORY_STATE.eSTATE_READ)
        {
            return (true);
        }

        return (false);
    }

    public UILabel GetNameLabel()
    {
        return (mNameLabel);
    }

    public void SetNameBg(bool bSet)
    {
        mNameBgObj.SetActive(bSet);
    }

    /// <summary>
    /// Opens or closes the backlog list; a call with the current mode does nothing. Opening sets
    /// Time.timeScale to 0, and Update skips all story work until the list is closed.
    /// </summary>
    public void SetLogMode(bool bSet)
    {
        if (mLogModeFlag == true)
        {
            if(bSet == false)
            {
                Time.timeScale = 1.0f;
                mListRootObj.SetActive(false);
                mLogModeFlag = false;
            }
        }
        else
        {
            if(bSet == true)
            {
                Time.timeScale = 0.0f;
                mListRootObj.SetActive(true);
                mLogModeFlag = true;
            }
        }
    }

    /// <summary>
    /// Returns the NovelChar name for the backlog, with an exact "$nam" replaced by the player
    /// name.
    /// </summary>
    private string GetTalkName(int nID)
    {
        string retName = dataContainer.NovelChar[nID].name;
        if (retName.CompareTo("$nam") == 0)
        {
            retName = retName.Replace("$nam", dataContainer.Username);
        }
        return (retName);
    }

    /// <summary>
    /// Retry action for a failed bundle. It clears the error and the request, so the next LoadData
    /// call requests the same item again.
    /// </summary>
    public void BundleParamReset()
    {
        mBundleErrorFlag = false;
        mBundleLoadFlag = false;
        m_AssetBundleObjects = null;
        mAssetBundleID = -1;
        Global.assetBundleManager.Release();
    }

    /// <summary>
    /// Retry popup for a bundle failure. Yes closes it and runs retry_act. No opens a second notice
    /// whose OK clears pending connection tasks and story flags and loads Title.
    /// </summary>
    private void CreateErrorBattleBundleWindow(System.Action retry_act, GameObject destroy_obj = null)
    {
        new PopupMessage.Builder().setText("通信に失敗しました。" + Global.getErrorCauseString(m_AssetBundleObjects) + "\nリトライしますか？")
            .addButton(PopupButton.typeNo, (x) =>
            {
                x.delayClose();

                new PopupMessage.Builder().setText("タイトル画面に戻ります。")
                .addButton(PopupButton.typeOk, (x2) =>
                {
                    x2.close();
                    if (dataContainer.Cm != null)
                    {
                        dataContainer.Cm.Clear();
                    }
                    BattleData.StoryOnlyFlag = false;
                    BattleData.StoryStartFlag = false;
                    BattleData.StoryEndFlag = false;
                    BattleData.StoryLoadIndex = 0;
                    BattleData.StoryLoadMax = 0;
                    SceneManager.LoadScene("Title");
                }
                ).open();
            }
            )
            .addButton(PopupButton.typeYes, (x) =>
            {
                x.close();
                retry_act();
            }
            )
            .setErrorPop(true)
            .open();
    }

    /// <summary>
    /// Shown when the script download returns an error code. It stops the wait icon, and its OK
    /// button destroys destroy_obj if one is given, releases bundles, resets the story flags and
    /// loads Title.
    /// </summary>
    public void CreateErrorStoryWindow(GameObject destroy_obj = null)
    {
        WaitIcon.Stop();

        System.Action escape = () =>
        {
            if (destroy_obj != null)
            {
                Destroy(destroy_obj);
            }

            Global.assetBundleManager.Release();
            BattleData.StoryOnlyFlag = false;
            BattleData.StoryStartFlag = false;
            BattleData.StoryEndFlag = false;
            BattleData.StoryLoadIndex = 0;
            BattleData.StoryLoadMax = 0;

            SceneManager.LoadScene("Title");
        };

        new PopupMessage.Builder().setText("通信に失敗しました。\n" +
                                           "タイトルに戻ります")
            .addButton(PopupButton.typeOk, (x) =>
            {
                x.close();
                escape();
            }
            )
            .open();
    }
}

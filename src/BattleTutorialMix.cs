/*
 * Runs a scripted battle tutorial on top of BattleManager_Script as a page state machine held in
 * mState. Each frame, Update first waits in CheckMapInit until the battle is ready, then calls
 * CheckTapNext, which turns taps into message steps and performs the current page's closing
 * action, then calls CheckWaitPage, which polls HP, scores and distances while mWaitFlag is set to
 * decide which page opens next. SetDrawPageInit opens a page and clears mWaitFlag, and SetWait
 * hides every page and sets it, so the two phases alternate. The drag pages use SetP9Mask or
 * SetP13Mask, the hand animations and collider raycasts to give units orders. The end state and
 * the skip path both destroy the battle root and load the next scene.
 */
using UnityEngine;
using System.Collections.Generic;		// for「配列List」参照するのに必要
using System.Text.RegularExpressions;	// for「正規表現」参照するのに必要
using System.IO;						// for「ファイル入出力」するのに必要

/// <summary>
/// Page numbers are eTUTRIAL_STATE values. Values 0 to 24 also index mPageObj, mMsgLabel, the
/// TutrialMsg rows and mPageNum, so each of those needs at least 25 entries.
/// </summary>
public class BattleTutorialMix : MonoBehaviour {

	public BattleManager_Script		mBattleManager;				//! バトル管理クラス
	/// <summary>
	/// Turns touch positions into rays in CheckTouchSlide and CheckTouchSlide13. Start also gives
	/// it to every TutorialButton used here.
	/// </summary>
	public Camera						mUiCamera;

	public GameObject					mBgObj;
	/// <summary>
	/// Holds one root per page, indexed by page number. SetDrawPageInit skips null entries, but a
	/// null page leaves its tap count at 0, so its closing action runs without a tap.
	/// </summary>
	public GameObject[]				mPageObj;

	/// <summary>
	/// Holds the label for each page. A null label also leaves the tap count at 0.
	/// </summary>
	public UILabel[]					mMsgLabel;

	/// <summary>
	/// These three arrays run in parallel: index cnt belongs to player card cnt+1, and CheckP3Tap
	/// activates the entries one after another.
	/// </summary>
	public GameObject[]				mP3ButtonObj;
	public GameObject[]				mP3ArrowObj;
	public TutorialButton[]			mP3Button;
	
	/// <summary>
	/// SetP1Mask places this over general unit 0 when the first page opens.
	/// </summary>
	public GameObject					mP1Mask;

	public UISprite						mFaceP1;
	public UISprite						mFaceP7;
	public UISprite						mFaceP16;

	public GameObject					mP2Mask;
	public GameObject					mP12Mask;

	public GameObject					mP6Pic1Obj;
	public GameObject					mP6Pic2Obj;

	public GameObject					mPAdd1Mask;
	public GameObject					mPAdd4Mask;
	
	/// <summary>
	/// SetP9Mask places these markers over the unit to drag and over the red target enemy.
	/// CheckTouchSlide hit-tests mBoxTapS on touch-down and mBoxTapE on release.
	/// </summary>
	public GameObject					mP9UnitTapS;
	public GameObject					mP9UnitTapE;
	public GameObject					mP9Hand;
	public BoxCollider					mBoxTapS;
	public BoxCollider					mBoxTapE;
	
	/// <summary>
	/// SetP13Mask places these markers over player unit 1 and general unit 0. mBoxTap13S and
	/// mBoxTap13E are hit-tested in CheckTouchSlide13.
	/// </summary>
	public GameObject					mP13UnitTapS;
	public GameObject					mP13UnitTapE;
	public GameObject					mP13Hand;
	
	/// <summary>
	/// These shadows swap when the second message of eSTATE_PAGE_ADD2 appears.
	/// </summary>
	public GameObject					mAdd2UpShadow;
	public GameObject					mAdd2DownShadow;
	public BoxCollider					mBoxTap13S;
	public BoxCollider					mBoxTap13E;
	
	/// <summary>
	/// These buttons are polled by CheckPAdd5Tap, by the eSTATE_PAGE18 case and by CheckPAdd7Tap.
	/// </summary>
	public TutorialButton		mPAdd5Button;
	public TutorialButton		mP18Button;
	public TutorialButton		mPAdd7Button;

	/// <summary>
	/// Drives the page 9 hand and the page 13 hand through the phases of MoveHandUpdate and
	/// MoveHandUpdate13.
	/// </summary>
	public Animator 					mHandAnim;
	public Animator 					mHandAnim13;

	/// <summary>
	/// Shown only when the quest category is 999 and hidden once the page 18 button is pushed.
	/// While IsSkip is true, Update sends every frame to SkipUpdate.
	/// </summary>
	public TutoSkipButton		mSkipBtn;

	// メニュー
	private BoxCollider			mBtnMenuBoxObj;
	/// <summary>
	/// CheckMapInit finds these by object name and disables them. Nothing in this class enables
	/// them again.
	/// </summary>
	private BoxCollider			mBtnQuickBoxObj;
	private BoxCollider			mBtnAutoBoxObj;
	private BoxCollider			mBtnLvBoxObj;

	// 兵士カード(スキル＆チェンジ）
	private BoxCollider			mBtnCard0BoxObj;
	/// <summary>
	/// These stay null until CheckMapInit fills them. Every scale effect checks them for null
	/// before touching them.
	/// </summary>
	private BoxCollider			mBtnCard1BoxObj;
	private BoxCollider			mBtnCard2BoxObj;
	private BoxCollider			mBtnCard3BoxObj;
	private BoxCollider			mBtnCard4BoxObj;

	// 兵士カードアイコン
	private GameObject			mBtnCard0FaceObj;
	/// <summary>
	/// Character images on the cards. They are scaled together with the card colliders to give
	/// press feedback.
	/// </summary>
	private GameObject			mBtnCard1FaceObj;
	private GameObject			mBtnCard2FaceObj;
	private GameObject			mBtnCard3FaceObj;
	private GameObject			mBtnCard4FaceObj;

	/// <summary>
	/// Found by object name in Start. It draws the drag arrow on the two drag pages.
	/// </summary>
	private TouchManager	mTouchManager;	// タッチ管理オブジェクト

	/// <summary>
	/// The hand slide runs from mHandStartPos to mHandEndPos along mHandDir. The page 9 and page 13
	/// animations share these fields and mHandWaitState, and SetP9Mask and SetP13Mask rewrite them.
	/// </summary>
	private Vector3			mHandStartPos;
	private Vector3			mHandEndPos;
	private Vector3			mP9HandBasePos;
	private Vector2			mHandDir;
	/// <summary>
	/// Hand phase: 0 waits for the press animation, 1 slides the hand, and 2 waits for the release
	/// animation and then restarts.
	/// </summary>
	private int				mHandWaitState;
	
	private Ray				mBoxRay;
	
	/// <summary>
	/// Enemy index chosen by SetP9Mask and used as the attack target in CheckTouchSlide. Awake sets
	/// it to -1.
	/// </summary>
	private int				mLoackEnemyID;
	
	/// <summary>
	/// The hand advances 10 UI units per frame in phase 1.
	/// </summary>
	private const float		HAND_SPEED		= 10.0f;
	/// <summary>
	/// Equals 121, the step length plus one, squared. It is compared with the value
	/// CollisionUtil.FastDistance returns.
	/// </summary>
	private const float		HAND_SPEED_LEN		= (11.0f*11.0f);

	/// <summary>
	/// mMsgDrawCount is the message column shown on the current page. The page is finished when it
	/// equals mMsgDrawMaxCount, which is taken from mPageNum.
	/// </summary>
	private int				mMsgDrawCount;
	private int				mMsgDrawMaxCount;
	
	/// <summary>
	/// Enemy score snapshot. On page 7, CheckWaitPage compares the live score with it to spot the
	/// first kill.
	/// </summary>
	private int				mEnemyScore;
	/// <summary>
	/// Counts frames on page 18 after the enemy score reaches 0. At 60 the clear effect starts.
	/// </summary>
	private int				mBossEndCount;
	
	/// <summary>
	/// Red enemy whose death ends the second drag phase on page 9.
	/// </summary>
	private int				mTargetRedEnemyID;
	
	/// <summary>
	/// Makes UnitAllWait run only once after the page 7 score changes.
	/// </summary>
	private bool			mUnitMoveWait	= false;
	
	/// <summary>
	/// While true, CheckTapNext does nothing and CheckWaitPage polls the battle for the event that
	/// opens the next page.
	/// </summary>
	private bool			mWaitFlag = false;
	
	/// <summary>
	/// Set once by CheckMapInit. Until then CheckTapNext ignores all input.
	/// </summary>
	private bool			mMapInitFlag	= false;
	
	/// <summary>
	/// False for the first pass through page 9, which drags player unit 0. True for the second
	/// pass, which drags unit 4 onto the red enemy.
	/// </summary>
	private bool			mElementAtkFlag	= false;
	/// <summary>
	/// Makes PlayerAutoStart run only once on page 7, as soon as any enemy can be hit.
	/// </summary>
	private bool			mPlayerAutoFlag	= false;
	/// <summary>
	/// Set when a drag starts on mBoxTapS and cleared when the release misses. It stays true after
	/// a successful drag, which sends CheckWaitPage's page 9 branch to watching HP.
	/// </summary>
	private bool			mTapSlideFlag		= false;
	private bool			mTapSlideFlag13	= false;
	
	/// <summary>
	/// Set by the first tap on the end page. After that, the scene change waits for
	/// CheckAddWaitAlpha.
	/// </summary>
	private bool			mEndFade			= false;
	
	/// <summary>
	/// True only during the frame in which a tap advanced the message. Per-message sprite and mask
	/// swaps therefore happen once.
	/// </summary>
	private bool			mTapInit			= false;
	
	private eTUTRIAL_STATE		mState;
	/// <summary>
	/// Makes the skip sound play only once.
	/// </summary>
	private bool				mSkipSe;
	
	/// <summary>
	/// Values up to eSTATE_PAGE_ADD7 (24) are page indices. eSTATE_PAGE_END (25) has no row and is
	/// only ever assigned directly, never passed to SetDrawPageInit.
	/// </summary>
	private enum eTUTRIAL_STATE
	{
		eSTATE_PAGE1,
		eSTATE_PAGE2,
		eSTATE_PAGE3,
		eSTATE_PAGE4,
		eSTATE_PAGE5,
		eSTATE_PAGE6,
		eSTATE_PAGE7,
		eSTATE_PAGE8,
		eSTATE_PAGE9,
		eSTATE_PAGE10,
		eSTATE_PAGE11,
		eSTATE_PAGE12,
		eSTATE_PAGE13,
		eSTATE_PAGE14,
		eSTATE_PAGE15,
		eSTATE_PAGE16,
		eSTATE_PAGE17,
		eSTATE_PAGE18,
		eSTATE_PAGE_ADD1,
		eSTATE_PAGE_ADD2,
		eSTATE_PAGE_ADD3,
		eSTATE_PAGE_ADD4,
		eSTATE_PAGE_ADD5,
		eSTATE_PAGE_ADD6,
		eSTATE_PAGE_ADD7,
		eSTATE_PAGE_END,
	};

	/// <summary>
	/// One row per page, five columns. SetDrawPageInit shows column 0, and each tap shows the next
	/// column while the count stays below that page's mPageNum value.
	/// </summary>
	private string[,]			TutrialMsg = new string[,]
	{
		{"戦うって、どうすればいいんだよ……！？",		"あなたは召喚した英雄に命令を出してください。あなたの\n命令に応じ、英雄が力を振るいます",		"",		"",		""},

		{"次にクエストを進める上でこのSP（サモンポイント）と\nいうものがとても重要になります。このポイントの用途は\nいくつかあって、その使い方次第で",		"あなたの命運が分かれることになります。\nしっかり憶えておいてください。",											"今回は幸いなことに、英雄が仲間を連れてきてくれたよう\nですね。まずは下のアイコンをタップしてSPを消費し、\n残りの英雄も召喚してください。",				"",		""},

		{"",	"",	"",	"",	""},

		{"お見事です！あなたのSPは最初からある程度溜まって\nいますが、魔物を倒すことによってさらに回収することが\nできます。",					"BOOSTのレベルを上げることで、SPの回収量をもっと\n増やすこともできます。",		"",		"",		""},

		{"アイコンには様々な情報が表示されています。英雄のHP\nが0になると、もう一度召喚し直さなければなりません。\n表示情報はこまめにチェックしてください。",		"",		"",		"",		""},
		
		{"もうひとつ注意を。英雄には属性だけでなく、クラスも\n決まっています。これにも攻撃特性や相性などがあるので\n特性をうまく利用してクエストを進めてください",			"もうひとつ注意を。英雄には属性だけでなく、クラスも\n決まっています。これにも攻撃特性や相性などがあるので\n特性をうまく利用してクエストを進めてください",			"",		"",		""},

		{"さあ、向かってくる魔物を蹴散らしてしまいましょう！",	"この力でみんなを助けられるのなら、やってやるさ……！",			"",			"",		""},

		{"ちなみにこのボタンが『ON』のときは英雄が自動で\n敵を追いかけます。『OFF』になっていると、あなたの\n命令なしで英雄は動きません。",		"もちろん、『ON』のときでもあなたの命令は有効です。\nさっそく新たな命令を出してください。",		"",		"",		""},

		{"",	"",	"",	"",	""},
		{"",	"",	"",	"",	""},
		
		{"魔物の狂暴化は予想以上に深刻ですね……！\nよく聞いてください。英雄のHPの回復方法は二つありま\nす。アイコンをタップしてSPを消費し、",		"英雄のアニマをアップさせること、その効果により、\n英雄の攻撃力と防御力もアップします。\n早速消耗している英雄を回復させましょう。",		"",		"",		""},
		
		{"あちらにもう一人、回復が必要な英雄がいますね。\nそれでは、もう一つの回復方法をお伝えします。\nそれは、あなたの召喚陣です。",		"召喚陣には英雄のHPを少しずつ回復させる力があります。\n彼を操作し、あなたのそばまで戻してください。",		"",		"",		""},

		{"",		"",	"",	"",	""},
		{"",		"",	"",	"",	""},

		{"回復が完了しました！英雄はHPがある程度回復すると\n自動で戦闘に復帰します。さあ、敵の殲滅まであと一押し\nです！",		"",	"",	"",	""},
		
		{"――ッ！ あの禍々しいレムレースは何だ……！？",		"あれはボスですね。力を合わせて戦えば心配ありません。\nSPもたまったので、HPがなくなって撤退してしまった\n英雄をもう一度召喚しましょう！",		"あなたが召喚した英雄の力を信じてください。",	"",		""},
		
		{"アイコンのゲージに注目してください。スキルゲージが\n溜まりましたよ！今こそ英雄の真の力を発動するとき\nです！",		"",		"",		"",		""},
		
		{"",	"",	"",	"",	""},

		{"いけません！風属性の英雄が炎属性の敵に攻撃して\nしまったため、手痛い反撃を受けてしまいました。英雄と\n敵の属性相性が悪かったせいですね。",		"",		"",		"",		""},
		
		{"属性は五つあります。炎は風に、風は水に、水は炎に強い\nという三すくみになっています。また、光は闇に強く、\n闇は光に強いので注意してください。",
		"属性は五つあります。炎は風に、風は水に、水は炎に強い\nという三すくみになっています。また、光は闇に強く、\n闇は光に強いので注意してください。",
		"",		"",		""},
		
		{"ですので、\n水属性の英雄で大打撃を与えてしまいましょう！\n英雄を操作して敵をロックオンしてください。",		"",		"",		"",		""},
		
		{"見事な指揮です！このように敵を属性に合わせて\nパーティーを組んだり、操作をすることがクエストクリア\nへの近道になります！",		"",		"",		"",		""},

		{"",	"",	"",	"",	""},

		{"ご覧のように英雄のHPが回復し、攻撃力と防御力も\nアップしました！さらなる力で敵を撃破してくれること\nでしょう！",		"",		"",		"",		""},

		{"",		"",		"",		"",		""},

	};
	/// <summary>
	/// Number of taps each page takes. Index 1 holds 3, so page 1 needs three taps. A 0, as on
	/// index 2, makes the page's closing check run every frame without any tap.
	/// </summary>
	private int[] mPageNum = new int[]
	{
		2,3,0,	2,1,	2,
		2,2,0,	0,2,	2,
		0,0,1,	2,1,	2,
		1,2,1,	1,0,	1,
		0
	};


	// Use this for initialization
	void Awake()
	{
		// Puts every flag and counter in its starting state. The locked enemy starts at -1,
		// meaning none.
		this.mHandStartPos = default( Vector3 );
		this.mHandEndPos = default( Vector3 );
		this.mHandDir = default( Vector2 );
		this.mHandWaitState = 0;

		mBossEndCount = 0;
		mTargetRedEnemyID = 0;
	
		mLoackEnemyID = -1;
	
		mWaitFlag	= false;
		
		mMapInitFlag = false;
	
		mElementAtkFlag	= false;
		mPlayerAutoFlag	= false;
		mTapSlideFlag		= false;
		mTapSlideFlag13	= false;
	
		mUnitMoveWait	= false;
	
		mEndFade	= false;
		
		mTapInit	= false;
		
		mSkipSe		= false;
	}

	// Use this for initialization
	void Start()
	{
		// GameObject.Find needs an object named TouchManager in the scene at Start.
		mTouchManager	= GameObject.Find("TouchManager").transform.GetComponent<TouchManager>();

		// Gives every tutorial button the UI camera, presumably for its own hit tests.
		for(int cnt = 0; cnt < mP3Button.Length; cnt++)
		{
			mP3Button[cnt].mUiCamera = mUiCamera;
		}
		mPAdd5Button.mUiCamera	= mUiCamera;
		mP18Button.mUiCamera = mUiCamera;
		mPAdd7Button.mUiCamera = mUiCamera;
		
		// Taken once. SetP9Mask moves the hand back here before computing a new slide.
		mP9HandBasePos = mP9Hand.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Skipping takes over every frame: the skip sound plays once, SkipUpdate runs, and the
		// return keeps the page logic from running.
		if(mSkipBtn.IsSkip()){
			
			if(mSkipSe==false){
				mBattleManager.GetAudioManager().PlaySe(13);
				mSkipSe=true;
			}
			
			SkipUpdate();
			return;
			
		}else{
			// Only reached when not skipping, so setup of the first page never starts during a
			// skip.
			CheckMapInit();
		}
	

		// CheckTapNext runs before CheckWaitPage. A page that CheckWaitPage opens therefore starts
		// reacting to taps on the next frame.
		CheckTapNext();
		
		CheckWaitPage();
		
		// While the battle is not frozen, a dead player unit 0 gets SetSubbUnitWait(0) on every
		// frame.
		if(!mBattleManager.GetGameMoveStopFlag() && (mBattleManager.GetPlayerUnit(0).GetHp() <= 0)){
			mBattleManager.SetSubbUnitWait(0);
		}
	}
	
	// 説明の描画開始初期化
	public void SetDrawPageInit( int nPageNo )
	{
		// Opening a page always ends the waiting phase and restarts the message count. Every page
		// root is hidden before the new one is shown.
		mWaitFlag	= false;
		mMsgDrawCount = 0;
		mMsgDrawMaxCount = 0;
		mState	= (eTUTRIAL_STATE)nPageNo;
		for( int cnt=0; cnt<mPageObj.Length; cnt++)
		{
			if( mPageObj[cnt] != null ){
				mPageObj[cnt].SetActive(false);
			}
		}
		// nPageNo is used as an index without bounds checks, so it must be 0 to 24.
		if( mPageObj[nPageNo] != null )
		{
			if( mMsgLabel[nPageNo] != null )
			{
				Debug.Log( TutrialMsg[nPageNo, mMsgDrawCount ] );
				mMsgLabel[nPageNo].text = TutrialMsg[nPageNo, mMsgDrawCount];
				// The maximum is only set when the label exists. Otherwise it stays 0 and the page
				// counts as already read.
				mMsgDrawMaxCount = mPageNum[nPageNo];
			}
			mPageObj[nPageNo].SetActive(true);
		}
		// The shared background is shown for every page. SetWait hides it again.
		mBgObj.SetActive(true);
	}
	
	/// <summary>
	/// Advances messages on taps and runs the current page's action. Example with mMsgDrawMaxCount
	/// 2: the page shows column 0; a tap makes the count 1 and shows column 1; a second tap makes
	/// it 2, leaves the label unchanged, and the switch below runs the page's closing action in the
	/// same call.
	/// </summary>
	private void CheckTapNext()
	{
		// Nothing happens before the map is ready or while a battle phase is running.
		if( !mMapInitFlag || mWaitFlag ) return;
		
		mTapInit = false;
		if( mMsgDrawCount != mMsgDrawMaxCount && BattleInput.GetTouchDown(0) )
		{
			mMsgDrawCount++;
			mTapInit = true;
			
			if( mMsgDrawCount != mMsgDrawMaxCount )
			{
				mMsgLabel[(int)mState].text = TutrialMsg[(int)mState, mMsgDrawCount];
			}
		}
		
		// Most cases open the next page once the count reaches the maximum. Pages with a maximum
		// of 0 run their check on every frame.
		switch( mState )
		{
		case eTUTRIAL_STATE.eSTATE_PAGE1:
			if(mMsgDrawCount==1 && mTapInit){
				mFaceP1.spriteName="tx_tuto_navichara";
				mFaceP1.MakePixelPerfect();
			}
			
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(1);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE2:
			// The page 2 mask disappears when the third message appears.
			if(mMsgDrawCount==2 && mTapInit){
				mP2Mask.SetActive(false);
			}
			
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(2);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE3:
			// Page 3 shows no messages and waits for the summon buttons handled in CheckP3Tap.
			if( mMsgDrawCount == mMsgDrawMaxCount ) CheckP3Tap();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE4:
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(4);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE5:
			// Continues to index 6, eSTATE_PAGE7. eSTATE_PAGE6 at index 5 is reached later from
			// eSTATE_PAGE_ADD4.
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(6);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE6:
			if( mMsgDrawCount == 1 && mTapInit )
			{
				mP6Pic1Obj.SetActive(false);
				mP6Pic2Obj.SetActive(true);
			}
			// Ends the page, unfreezes the battle and lets every player unit and every living
			// enemy act. CheckWaitPage then waits for two purple enemies to die.
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				
				PlayerAutoStart();
				EnemyAutoStart();
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE7:
			if(mMsgDrawCount==1 && mTapInit){
				mFaceP7.spriteName="tx_tuto_navichara2";
				mFaceP7.MakePixelPerfect();
			}
			
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				
				// Each enemy is moved 250 units toward lower x before it is released. For example,
				// x = 900 becomes 650.
				for (int cnt = 0; cnt < mBattleManager.GetEnemyCount(); cnt++)
				{
					Vector2 	enemyPos = mBattleManager.GetEnemyUnit(cnt).GetNowPosition();
					enemyPos.x -= 250.0f;
					mBattleManager.GetEnemyUnit(cnt).SetNowPosition(enemyPos);
				}
				
				EnemyAutoStart();
				// The score is recorded after the enemies are released. CheckWaitPage reacts to
				// the first change from this value.
				mEnemyScore = mBattleManager.GetEnemyScoreManager().GetScore();	
				mUnitMoveWait = false;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE8:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				// Switches to page 9 directly instead of through SetDrawPageInit. With mWaitFlag
				// set and mTapSlideFlag still false, CheckWaitPage then opens page index 8 and
				// places the drag guide.
				SetWait();
				UnitAllWait();
				mState = eTUTRIAL_STATE.eSTATE_PAGE9;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE9:
			// The hand demo and the drag check run only while page 9 is shown, because a
			// successful drag calls SetWait.
			MoveHandUpdate();
			CheckTouchSlide();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE10:
			// Runs without waiting for taps. It places the mask over player unit 0 and moves
			// straight on to eSTATE_PAGE_ADD1.
			Vector2 pos	= mBattleManager.GetPlayerUnit(0).GetNowPosition();
			Vector3 temp	= SetPosition( pos.x,pos.y );
			temp.z = -1f;
			mPAdd1Mask.transform.localPosition = temp;
			SetDrawPageInit(18);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE11:
			if(mMsgDrawCount==mMsgDrawMaxCount){
				SetDrawPageInit( 22 );
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE12:
			if( mMsgDrawCount		== mMsgDrawMaxCount )
			{
				// The hand targets are computed before page 13 opens, so the hand demo is ready on
				// its first frame.
				SetP13Mask();
				SetDrawPageInit(12);
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE13:
			MoveHandUpdate13();
			CheckTouchSlide13();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE14:
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(14);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE15:
			// Releases players, enemies and bosses. BossAutoStart() with its default argument
			// calls ResetParam on each boss.
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				
				PlayerAutoStart();
				EnemyAutoStart();
				BossAutoStart();
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE16:
			if(mMsgDrawCount==1 && mTapInit){
				mFaceP16.spriteName="tx_tuto_navichara";
				mFaceP16.MakePixelPerfect();
			}
			
			// Continues to eSTATE_PAGE_ADD7, which waits for the summon button in CheckPAdd7Tap.
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit(24);
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE17:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit( 17 );
				
				// The button position comes from unit 1's position before ForceCalcInitPos runs.
				Vector2 unitpos	= mBattleManager.GetPlayerUnit(1).GetNowPosition();
				Vector3 drawpos	= SetPosition( unitpos.x,unitpos.y );
				drawpos.z = -1f;
				
				mBattleManager.GetPlayerUnit(1).ForceCalcInitPos();	//! 位置を強制的に再計算する
				
				mP18Button.gameObject.transform.localPosition = drawpos;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE18:
			// Polled every frame until pushed. The push hides the skip button, forces skill 1 and
			// flags every living enemy with SetSkillRangeFlag.
			if( mP18Button.IsPush() )
			{
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				
				mSkipBtn.gameObject.SetActive(false);
				
				EnemyAutoStart();
				mBattleManager.SetForceSkillID(1);	//! スキルを強制発動させる
				
				for( int cnt=0; cnt<mBattleManager.GetEnemyCount(); cnt++)
				{
					if(mBattleManager.GetEnemyUnit(cnt).GetHp() > 0)
					{
						mBattleManager.GetEnemyUnit(cnt).SetSkillRangeFlag(true);
					}
				}
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD1:
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(19);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD2:	// 属性攻撃のツッコミ
			// The shadows swap when the second message appears.
			if( mMsgDrawCount == 1 && mTapInit )
			{
				mAdd2UpShadow.SetActive(true);
				mAdd2DownShadow.SetActive(false);
			}

			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(20);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD3:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				// Switches the page 9 flow to its second pass: player unit 4 drags onto the red
				// enemy. Clearing mTapSlideFlag makes CheckWaitPage open the drag page again.
				mElementAtkFlag = true;
				mTapSlideFlag = false;
				
				SetWait();
				UnitAllWait();
				mState = eTUTRIAL_STATE.eSTATE_PAGE9;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD4:
			// Continues to index 5, eSTATE_PAGE6, which later releases the battle until two purple
			// enemies have died.
			if( mMsgDrawCount == mMsgDrawMaxCount ) SetDrawPageInit(5);
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD5:
			CheckPAdd5Tap();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD6:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				// Opens page 11 and puts the mask over player unit 1, which page 12 tells the
				// player to drag.
				SetDrawPageInit(11);

				Vector2 unitpos	= mBattleManager.GetPlayerUnit(1).GetNowPosition();
				Vector3 drawpos	= SetPosition( unitpos.x,unitpos.y );
				drawpos.z = -1f;
				mP12Mask.transform.localPosition = drawpos;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD7:
			CheckPAdd7Tap();
			break;
		// The first tap hides the scene effect. Later frames wait until CheckAddWaitAlpha reports
		// true, then destroy the battle root, unload unused assets and load the next scene.
		case eTUTRIAL_STATE.eSTATE_PAGE_END:
			if( mEndFade==false ) 
			{
				if(BattleInput.GetTouchDown(0)){
					mEndFade = true;
					mBattleManager.GetGameSceneEffect().SetActive(false);
				}
			}
			else
			{
				if(mBattleManager.CheckAddWaitAlpha())
				{
					Destroy(mBattleManager.mBattleRoot.gameObject);
					
					Resources.UnloadUnusedAssets();
					
					//チュートリアルに進む
					if(dataContainer.QuestInfo.category!=999){
						Global.Save_TutorialPhase( Global.TUTORIAL_STATE.BATTLE_END );
						UnityEngine.SceneManagement.SceneManager.LoadScene( "Tutorial" );
						
						
					}else{
						BattleData.StoryStartFlag = false;
						BattleData.NextSceneName = "MyPage";
						UnityEngine.SceneManagement.SceneManager.LoadScene("BattleEndScene");
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Handles the page 3 summon buttons, of which only the active one responds. A push summons
	/// card cnt+1 at y = 100 - cnt*50 (cnt 0 gives 100, cnt 2 gives 0), then moves the active
	/// button and arrow to the next index. The last button opens index 3.
	/// </summary>
	private void CheckP3Tap()
	{
		for( int cnt=0; cnt<mP3ButtonObj.Length; cnt++)
		{
			if( mP3ButtonObj[cnt].activeSelf ) 
			{
				if( mP3Button[cnt].IsPush() )
				{
					int num = cnt+1;
					mBattleManager.SetSelectCard( num );
					// The x argument is the negated local x of the panel minus 360. With the panel
					// at x = -500 it is 140.
					mBattleManager.SummonUnit(-mBattleManager.GetPanelMainTransform().localPosition.x-360.0f,100-(cnt*50));
					// Puts the new unit into the tutorial wait state so it does not act on its
					// own.
					mBattleManager.GetPlayerUnit(num).TutorialWaitSet();

					if( num == 1 )
					{
						if( mBtnCard1BoxObj && mBtnCard1FaceObj ){
							// The card shrinks to 0.9 and tweens back to 1 over 0.05 seconds,
							// giving press feedback.
							mBtnCard1BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard1BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							mBtnCard1FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard1FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					else if( num == 2 )
					{
						if( mBtnCard2BoxObj && mBtnCard2FaceObj ){
							mBtnCard2BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard2BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							mBtnCard2FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard2FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					else if( num == 3 )
					{
						if( mBtnCard3BoxObj && mBtnCard3FaceObj ){
							mBtnCard3BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard3BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							mBtnCard3FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard3FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					else if( num == 4 )
					{
						if( mBtnCard4BoxObj && mBtnCard4FaceObj ){
							mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard4BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							mBtnCard4FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							iTween.ScaleTo( mBtnCard4FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					
					// Only a button with a next index can hand over. When num equals the array
					// length, all cards have been summoned and the tutorial moves on.
					if( num < mP3ButtonObj.Length )
					{
						mP3ButtonObj[cnt].SetActive(false);
						mP3ArrowObj[cnt].SetActive(false);
						mP3Button[cnt].ReSet();
						mP3ButtonObj[num].SetActive(true);
						mP3ArrowObj[num].SetActive(true);
						mP3Button[num].ReSet();
					}
					else
					{
						SetDrawPageInit(3);
					}
				}
				else if( mP3Button[cnt].IsPressed() )
				{
					// While the button is held, the card stays at 0.9 scale. When the press is
					// cancelled (IsNonPush), the tween below restores it.
					int num = cnt+1;
					if( num == 1 )
					{
						if( mBtnCard1BoxObj && mBtnCard1FaceObj ){
							mBtnCard1BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							mBtnCard1FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
						}
					}
					else if( num == 2 )
					{
						if( mBtnCard2BoxObj && mBtnCard2FaceObj ){
							mBtnCard2BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							mBtnCard2FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
						}
					}
					else if( num == 3 )
					{
						if( mBtnCard3BoxObj && mBtnCard3FaceObj ){
							mBtnCard3BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							mBtnCard3FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
						}
					}
					else if( num == 4 )
					{
						if( mBtnCard4BoxObj && mBtnCard4FaceObj ){
							mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
							mBtnCard4FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
						}
					}
				}
				else if( mP3Button[cnt].IsNonPush() )
				{
					int num = cnt+1;
					if( num == 1 )
					{
						if( mBtnCard1BoxObj && mBtnCard1FaceObj ){
							iTween.ScaleTo( mBtnCard1BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							iTween.ScaleTo( mBtnCard1FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					else if( num == 2 )
					{
						if( mBtnCard2BoxObj && mBtnCard2FaceObj ){
							iTween.ScaleTo( mBtnCard2BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							iTween.ScaleTo( mBtnCard2FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					else if( num == 3 )
					{
						if( mBtnCard3BoxObj && mBtnCard3FaceObj ){
							iTween.ScaleTo( mBtnCard3BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							iTween.ScaleTo( mBtnCard3FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
					else if( num == 4 )
					{
						if( mBtnCard4BoxObj && mBtnCard4FaceObj ){
							iTween.ScaleTo( mBtnCard4BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
							iTween.ScaleTo( mBtnCard4FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a battle phase. It hides the pages and the background, and CheckWaitPage becomes
	/// responsible for opening the next page.
	/// </summary>
	public void SetWait()
	{
		mWaitFlag = true;
		mMsgDrawCount	= 0;
		mMsgDrawMaxCount	= 0;
		
		for( int cnt=0; cnt<mPageObj.Length; cnt++)
		{
			if( mPageObj[cnt] != null ){
				mPageObj[cnt].SetActive(false);
			}
		}
		mBgObj.SetActive(false);
	}
	/// <summary>
	/// Lets other code check whether the tutorial is currently letting the battle run.
	/// </summary>
	public bool IsWait()
	{
		return mWaitFlag;
	}
	
	/// <summary>
	/// Runs the first-page setup once the map, the general, the start effect and the game-start
	/// init are all finished. mMapInitFlag keeps it from running again.
	/// </summary>
	private void CheckMapInit()
	{
		if( !mMapInitFlag && 
			mBattleManager.GetMapCreatedFlag() && 
			mBattleManager.GetGeneralSetFlag() &&
			mBattleManager.GetGameSceneEffect().IsEndFlag() &&
			mBattleManager.IsGameStartInitEnd() )
		{
			SetDrawPageInit( 0 );
			SetP1Mask();
			mBattleManager.SetSelectCard(0);
			// Summons card 0 at a fixed offset of -200 from the negated panel x, at y = 0, and
			// keeps it waiting.
			mBattleManager.SummonUnit(-mBattleManager.GetPanelMainTransform().localPosition.x-200.0f,0.0f);
			
			// Stops the battle timer for the whole tutorial. Nothing here restarts it.
			mBattleManager.GetTimerManager().TimerStop();
			
			mBattleManager.GetPlayerUnit(0).TutorialWaitSet();
			
			mBtnMenuBoxObj			= GameObject.Find("Button_Menu").GetComponent<BoxCollider>();
			mBtnQuickBoxObj			= GameObject.Find("Button_Quick").GetComponent<BoxCollider>();
			mBtnAutoBoxObj			= GameObject.Find("Button_Auto").GetComponent<BoxCollider>();
			mBtnLvBoxObj	= GameObject.Find("Button_Lv").GetComponent<BoxCollider>();

			// mPlayerCard must have at least five entries, because indices 0 to 4 are read without
			// checks.
			mBtnCard0BoxObj	= mBattleManager.mPlayerCard[0].gameObject.GetComponent<BoxCollider>();
			mBtnCard1BoxObj	= mBattleManager.mPlayerCard[1].gameObject.GetComponent<BoxCollider>();
			mBtnCard2BoxObj	= mBattleManager.mPlayerCard[2].gameObject.GetComponent<BoxCollider>();
			mBtnCard3BoxObj	= mBattleManager.mPlayerCard[3].gameObject.GetComponent<BoxCollider>();
			mBtnCard4BoxObj	= mBattleManager.mPlayerCard[4].gameObject.GetComponent<BoxCollider>();
			mBtnCard0FaceObj = mBattleManager.mPlayerCard[0].mCardChr;
			mBtnCard1FaceObj = mBattleManager.mPlayerCard[1].mCardChr;
			mBtnCard2FaceObj = mBattleManager.mPlayerCard[2].mCardChr;
			mBtnCard3FaceObj = mBattleManager.mPlayerCard[3].mCardChr;
			mBtnCard4FaceObj = mBattleManager.mPlayerCard[4].mCardChr;
			// Disables the menu and card colliders, so only the tutorial's own buttons react to
			// taps.
			if( mBtnMenuBoxObj )	mBtnMenuBoxObj.enabled	= false;
			if( mBtnQuickBoxObj )	mBtnQuickBoxObj.enabled	= false;
			if( mBtnAutoBoxObj )	mBtnAutoBoxObj.enabled	= false;
			if( mBtnLvBoxObj )	mBtnLvBoxObj.enabled	= false;
			if( mBtnCard0BoxObj )	mBtnCard0BoxObj.enabled	= false;
			if( mBtnCard1BoxObj )	mBtnCard1BoxObj.enabled	= false;
			if( mBtnCard2BoxObj )	mBtnCard2BoxObj.enabled	= false;
			if( mBtnCard3BoxObj )	mBtnCard3BoxObj.enabled	= false;
			if( mBtnCard4BoxObj )	mBtnCard4BoxObj.enabled	= false;
			// The battle stays frozen until a page's closing action unfreezes it.
			mBattleManager.SetGameMoveStopFlag(true);
			
			if(dataContainer.QuestInfo.category==999){
				mSkipBtn.gameObject.SetActive(true);
			}
			
			// Set last so that CheckTapNext starts handling page 0 from the next call on.
			mMapInitFlag = true;
		}
	}
	
	/// <summary>
	/// Resets units 0 to 4 whatever their HP. Dead units are therefore reset as well, unlike in
	/// EnemyAutoStart.
	/// </summary>
	private void PlayerAutoStart()
	{
		for( int cnt=0; cnt<5; cnt++ )
		{
			mBattleManager.GetPlayerUnit(cnt).ResetState();
		}
	}
	/// <summary>
	/// Only enemies with HP above 0 are reset, so dead enemies stay dead.
	/// </summary>
	private void EnemyAutoStart()
	{
		for( int cnt=0; cnt<mBattleManager.GetEnemyCount(); cnt++ )
		{
			if(mBattleManager.GetEnemyUnit(cnt).GetHp() > 0)
			{
				mBattleManager.GetEnemyUnit(cnt).ResetState();
			}
		}
	}
	/// <summary>
	/// false (the default) calls ResetParam on every boss and true calls ResetState. Page 15 uses
	/// the first and CheckPAdd7Tap the second.
	/// </summary>
	private void BossAutoStart( bool bState = false )
	{
		for( int cnt=0; cnt<mBattleManager.GetBossCount(); cnt++ )
		{
			if( bState == false )
			{
				mBattleManager.GetBossUnit(cnt).ResetParam();
			}
			else
			{
				mBattleManager.GetBossUnit(cnt).ResetState();
			}
		}
	}
	
	/// <summary>
	/// Polled every frame. While a battle phase runs, it checks the condition for the current page
	/// and opens the next page, usually after freezing the battle and stopping all units.
	/// </summary>
	private void CheckWaitPage()
	{
		if( mWaitFlag )
		{
			if( mState == eTUTRIAL_STATE.eSTATE_PAGE6 )
			{
				// Counts purple enemies with HP of 0 or less. At two or more, page index 10 opens.
				int goldcnt = 0;
				for( int cnt=0; cnt<mBattleManager.GetEnemyCount(); cnt++ )
				{
					if( mBattleManager.GetEnemyUnit(cnt).GetElementType() == eELEMENT_TYPE.ePURPLE && 
						mBattleManager.GetEnemyUnit(cnt).GetHp() <= 0 
					)
					{
						goldcnt++;
					}
				}
				
				if( goldcnt >= 2 )
				{
					UnitAllWait();
					mBattleManager.SetGameMoveStopFlag(true);
					SetDrawPageInit(10);
				}
			}
			else if( mState == eTUTRIAL_STATE.eSTATE_PAGE7 )
			{
				// Player units start only once any enemy can be hit, which gives the enemies a
				// head start after the 250-unit shift.
				if( !mPlayerAutoFlag && mBattleManager.GetEnemyHitEnableCount() > 0 )
				{
					PlayerAutoStart();
					mPlayerAutoFlag = true;
				}
				
				// The first change in enemy score stops every unit once. The page does not change
				// until the two scores below are positive.
				if( mEnemyScore != mBattleManager.GetEnemyScoreManager().GetScore() && !mUnitMoveWait ) 
				{
					UnitAllWait();
					mUnitMoveWait = true;
				}
				
				if( mBattleManager.GetYuniScoreManager().GetScore() > 0 && mBattleManager.GetSpScoreManager().GetScore() > 0 ) 
				{
					mBattleManager.SetGameMoveStopFlag(true);
					SetDrawPageInit(7);
				}
			}
			else if( mState == eTUTRIAL_STATE.eSTATE_PAGE9 )
			{
				// First entry into page 9: shows the drag page, places the guide and records the
				// score.
				if( !mTapSlideFlag )
				{
					SetDrawPageInit(8);
					SetP9Mask();
					mEnemyScore = mBattleManager.GetEnemyScoreManager().GetScore();
				}
				else if( !mElementAtkFlag )
				{
					// After the first drag, the death of player unit 0 opens page index 9.
					if( (mBattleManager.GetPlayerUnit(0).GetHp() <= 0) )
					{
						UnitAllWait();
					
						mBattleManager.SetGameMoveStopFlag(true);
						SetDrawPageInit(9);
					}
				}
				else
				{
					// In the second pass, the death of the red target opens eSTATE_PAGE_ADD4 with
					// its mask over player unit 4.
					if( (mBattleManager.GetEnemyUnit(mTargetRedEnemyID).GetHp() <= 0) )
					{
						UnitAllWait();
					
						mBattleManager.SetGameMoveStopFlag(true);
						SetDrawPageInit(21);
						
						Vector2 pos	= mBattleManager.GetPlayerUnit(4).GetNowPosition();
						Vector3 temp	= SetPosition( pos.x,pos.y );
						temp.z = -1f;
						mPAdd4Mask.transform.localPosition = temp;
					}
				}
			}
			else if( mState == eTUTRIAL_STATE.eSTATE_PAGE13 )
			{
				// Only an exact match of HP with max HP counts as healed.
				if( mBattleManager.GetPlayerUnit(1).GetHp() == mBattleManager.GetPlayerUnit(1).GetMaxHp() )
				{
					mBattleManager.SetGameMoveStopFlag(true);
					UnitAllWait();
					SetDrawPageInit(14);
				}
			}
			else if( mState == eTUTRIAL_STATE.eSTATE_PAGE15 )
			{
				Vector2	genpos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
				Vector2	bospos = mBattleManager.GetBossUnit(0).GetNowPosition();
				
				// Page index 15 opens once general unit 0 and boss 0 are at most 700 units apart.
				if( Vector2.Distance(genpos,bospos) <= 700.0f )
				{
					mBattleManager.SetGameMoveStopFlag(true);
					UnitAllWait();
					SetDrawPageInit(15);
				}
			}
			else if( mState == eTUTRIAL_STATE.eSTATE_PAGE16 )
			{
				// The boss must be below half of max HP, using integer division: max 1001 gives
				// 500. While it is, a skill point is added every frame until IsBattleSkillLimit(1)
				// reports true.
				if( mBattleManager.GetBossUnit(0).GetHp() < (mBattleManager.GetBossUnit(0).GetMaxHp()/2) )
				{
					mBattleManager.AddSkillPoint(1);	//スキルゲージが溜まる処理
					if( mBattleManager.IsBattleSkillLimit(1) )
					{
						mBattleManager.SetGameMoveStopFlag(true);
						UnitAllWait();
						SetDrawPageInit(16);
					}
				}
			}
			else if( mState == eTUTRIAL_STATE.eSTATE_PAGE18 )
			{
				// Waits 60 frames after the enemy score reaches 0, then starts the clear effect
				// and moves to the end page without opening any page.
				if( mBattleManager.GetEnemyScoreManager().GetScore() == 0 )
				{
					mBossEndCount++;
					if( mBossEndCount >= 60 )
					{
						mBattleManager.SetClearOnlyEffect();
						mWaitFlag = false;
						mState = eTUTRIAL_STATE.eSTATE_PAGE_END;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Puts every living player unit and enemy, and every boss whatever its HP, into
	/// ContinueSelectWait.
	/// </summary>
	private void UnitAllWait()
	{
		for( int cnt=0; cnt<mBattleManager.GetPlayerCount(); cnt++ )
		{
			if(mBattleManager.GetPlayerUnit(cnt).GetHp() > 0)
			{	
				mBattleManager.GetPlayerUnit(cnt).ContinueSelectWait();
			}
		}
		for( int cnt=0; cnt<mBattleManager.GetEnemyCount(); cnt++ )
		{
			if(mBattleManager.GetEnemyUnit(cnt).GetHp() > 0)
			{	
				mBattleManager.GetEnemyUnit(cnt).ContinueSelectWait();
			}
		}
		for( int cnt=0; cnt<mBattleManager.GetBossCount(); cnt++ )
		{
			mBattleManager.GetBossUnit(cnt).ContinueSelectWait();
		}
	}
	
	/// <summary>
	/// Puts the first-page mask over general unit 0 in UI coordinates. z = -1 places it in front of
	/// the page.
	/// </summary>
	private void SetP1Mask()
	{
		Vector2 pos	= mBattleManager.GetGeneralUnit(0).GetNowPosition();
		Vector3 temp	= SetPosition( pos.x,pos.y );
		temp.z = -1f;
		mP1Mask.transform.localPosition = temp;
	}
	
	/// <summary>
	/// Places the page 9 markers and builds the hand path. The hand moves from its base position by
	/// the same offset as from the dragged unit to the red enemy.
	/// </summary>
	private void SetP9Mask()
	{
		float	appendY	= 0.0f;
		Vector2 pos	= mBattleManager.GetPlayerUnit(0).GetNowPosition();

		// In the second pass the drag starts at player unit 4 instead of unit 0.
		if( mElementAtkFlag )
		{
			pos	= mBattleManager.GetPlayerUnit(4).GetNowPosition();
		}

		Vector3 temp	= SetPosition( pos.x,pos.y + appendY );
		temp.z = -1f;
		mP9UnitTapS.transform.localPosition = temp;
		mHandStartPos = temp;
		// Restarts the press animation and phase 0 so the demo begins from the start.
		mHandAnim.Play("tuto_hand_on",-1,0.0f);
		mHandWaitState = 0;
		mP9Hand.transform.localPosition = mP9HandBasePos;
		
		// If several hit-enabled enemies have eRED element, the last one wins. If none do,
		// mHandEndPos and mLoackEnemyID keep their previous values, and mLoackEnemyID may still be
		// -1 from Awake.
		for( int cnt=0; cnt<mBattleManager.GetEnemyHitEnableCount(); cnt++ )
		{
			int	enID = mBattleManager.GetEnemyHitEnableID(cnt);
			
			if( mBattleManager.GetEnemyUnit(enID).GetElementType() == eELEMENT_TYPE.eRED )
			{
				mTargetRedEnemyID = enID;
				
				pos	= mBattleManager.GetEnemyUnit(enID).GetNowPosition();
				temp	= SetPosition( pos.x,pos.y );
				temp.z = -1f;
				mP9UnitTapE.transform.localPosition = temp;
				mHandEndPos = temp;
				mLoackEnemyID = enID;
			}
		}
		
		// Example: unit at (100, 0) and enemy at (400, 100) give a move of (300, 100). With the
		// hand base at (0, -50), the end is (300, 50) and the direction is about (0.949, 0.316).
		Vector2	move = new Vector2( mHandEndPos.x - mHandStartPos.x, mHandEndPos.y - mHandStartPos.y );
		
		mHandStartPos	= mP9Hand.transform.localPosition;
		mHandEndPos		= mHandStartPos;
		mHandEndPos.x	+= move.x;
		mHandEndPos.y	+= move.y;
		mHandDir		= move;
		mHandDir.Normalize();
		
		mHandWaitState = 0;
	}
	
	/// <summary>
	/// Does the same for page 13: the drag runs from player unit 1 to general unit 0. The hand
	/// starts from wherever mP13Hand currently is, and its position is not reset.
	/// </summary>
	private void SetP13Mask()
	{
		float	appendY	= 0.0f;
		Vector2 pos	= mBattleManager.GetPlayerUnit(1).GetNowPosition();
		Vector3 temp	= SetPosition( pos.x,pos.y + appendY );
		temp.z = -1f;
		mP13UnitTapS.transform.localPosition = temp;
		mHandStartPos = temp;
	
		pos	= mBattleManager.GetGeneralUnit(0).GetNowPosition();
		temp	= SetPosition( pos.x,pos.y );
		temp.z = -1f;
		mP13UnitTapE.transform.localPosition = temp;
		mHandEndPos = temp;
		
		Vector2	move = new Vector2( mHandEndPos.x - mHandStartPos.x, mHandEndPos.y - mHandStartPos.y );
		
		mHandStartPos	= mP13Hand.transform.localPosition;
		mHandEndPos		= mHandStartPos;
		mHandEndPos.x	+= move.x;
		mHandEndPos.y	+= move.y;
		mHandDir		= move;
		mHandDir.Normalize();
		
		mHandWaitState = 0;
	}
	
	/// <summary>
	/// Converts battle coordinates to tutorial UI coordinates by adding the panel offset and
	/// scaling both axes by conv. Example: (100, 50) with the panel at (-300, 0) gives (-200, 50) ×
	/// 1.1594203 = (-231.88, 57.97). z is 0, and callers set it to -1.
	/// </summary>
	private Vector3 SetPosition(float pos_x , float pos_y )
	{		
		float conv = 1.1594203f;
		Vector3 pos;
		pos			= new Vector3();
		pos.x = pos_x + mBattleManager.GetPanelMainTransform().localPosition.x;
		pos.y = pos_y + mBattleManager.GetPanelMainTransform().localPosition.y;
		
		pos.x *= conv;
		pos.y *= conv;
		
		return pos;
	}
	
	/// <summary>
	/// Two-step drag for page 9. Touch-down must hit mBoxTapS. While dragging, an arrow follows the
	/// finger. Release must hit mBoxTapE to order the unit; a miss cancels so the player can try
	/// again.
	/// </summary>
	private void CheckTouchSlide()
	{
		if( !mTapSlideFlag )
		{
			// The arrow stays off until a drag has started.
			mTouchManager.OffDrawArrow();
			if( BattleInput.GetTouchDown(0) )
			{
				Vector3		pos	= new Vector3( (float)BattleInput.GetPositionX(0),(float)BattleInput.GetPositionY(0), 0.0f );
				
				mBoxRay		= mUiCamera.ScreenPointToRay(pos);
				RaycastHit	hitObj;

				if( mBoxTapS.Raycast(mBoxRay, out hitObj, Mathf.Infinity))
				{
					if( !mElementAtkFlag )
					{
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect( true );
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect( false );
					}
					else
					{
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect( false );
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect( true );
					}
					mTapSlideFlag = true;
				}
			}
		}
		else if( mTapSlideFlag )
		{
			float	addY;
			Vector2	pos;
			
			if( !mElementAtkFlag )
			{
				// The arrow starts at the unit's position, raised by the summon effect offset of
				// its army parameters.
				addY = mBattleManager.GetPlayerUnit(0).GetArmyParam().paramSummonEffOffsetY;
				pos = mBattleManager.GetPlayerUnit(0).GetNowPosition();
			}
			else
			{
				addY = mBattleManager.GetPlayerUnit(4).GetArmyParam().paramSummonEffOffsetY;
				pos = mBattleManager.GetPlayerUnit(4).GetNowPosition();
			}

			Vector2	touch	= mTouchManager.GetTouchPos();
			mTouchManager.SetDrawArrow( pos, touch,addY );
			
			if( BattleInput.GetTouchUp(0) )
			{
				Vector3		pos2	= new Vector3( (float)BattleInput.GetPositionX(0),(float)BattleInput.GetPositionY(0), 0.0f );
				
				mBoxRay		= mUiCamera.ScreenPointToRay(pos2);
				RaycastHit	hitObj;
				
				if( mBoxTapE.Raycast(mBoxRay, out hitObj, Mathf.Infinity))
				{
					// mLoackEnemyID must have been set by SetP9Mask. With -1 this lookup would use
					// an invalid index.
					Vector2	enpos = mBattleManager.GetEnemyUnit(mLoackEnemyID).GetNowPosition();

					if( !mElementAtkFlag )
					{
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect( false );
						
						// The dragged unit is reset first, then locked onto the enemy and sent to
						// its position.
						mBattleManager.GetPlayerUnit(0).ResetState();
						mBattleManager.GetPlayerUnit(0).IsSelectObject( mLoackEnemyID, -1 );
						mBattleManager.GetPlayerUnit(0).SetSelectPoint( enpos.x,enpos.y );
					}
					else
					{
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect( false );
						
						mBattleManager.GetPlayerUnit(4).ResetState();
						mBattleManager.GetPlayerUnit(4).IsSelectObject( mLoackEnemyID, -1 );
						mBattleManager.GetPlayerUnit(4).SetSelectPoint( enpos.x,enpos.y );
					}
					
				
				
					// A successful drag ends the page and unfreezes the battle. mTapSlideFlag
					// stays true so CheckWaitPage watches for the next event.
					SetWait();
					mBattleManager.SetGameMoveStopFlag(false);
					mBattleManager.GetPlayerUnit(1).ResetState();
					mBattleManager.GetPlayerUnit(2).ResetState();
					mBattleManager.GetPlayerUnit(3).ResetState();
					mBattleManager.GetPlayerUnit(4).ResetState();
					EnemyAutoStart();
					
					mTouchManager.OffDrawArrow();
				}
				else
				{
					// A missed release clears the arrow, the selection and the flag, so the next
					// touch-down starts a new drag.
					mTouchManager.OffDrawArrow();
					mTapSlideFlag = false;
					if( !mElementAtkFlag )
					{
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect( false );
					}
					else
					{
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect( false );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Drag for page 13 with the same touch-down and release rules, for player unit 1 only. A
	/// successful release sends the unit to general unit 0 in recovery mode.
	/// </summary>
	private void CheckTouchSlide13()
	{
		if( !mTapSlideFlag13 )
		{		
			if( BattleInput.GetTouchDown(0) )
			{
				Vector3		pos	= new Vector3( (float)BattleInput.GetPositionX(0),(float)BattleInput.GetPositionY(0), 0.0f );
				
				mBoxRay		= mUiCamera.ScreenPointToRay(pos);
				RaycastHit	hitObj;
				if( mBoxTap13S.Raycast(mBoxRay, out hitObj, Mathf.Infinity))
				{
					mBattleManager.GetPlayerUnit(1).TutorialSetSelect( true );
					mTapSlideFlag13 = true;
				}
			}
		}
		else if( mTapSlideFlag13 )
		{
			float addY = mBattleManager.GetPlayerUnit(1).GetArmyParam().paramSummonEffOffsetY;
			Vector2 pos1	= mBattleManager.GetPlayerUnit(1).GetNowPosition();
			Vector2 pos2	= mTouchManager.GetTouchPos();
			mTouchManager.SetDrawArrow( pos1, pos2,addY );
			
			if( BattleInput.GetTouchUp(0) )
			{
				Vector3		pos	= new Vector3( (float)BattleInput.GetPositionX(0),(float)BattleInput.GetPositionY(0), 0.0f );
				
				mBoxRay		= mUiCamera.ScreenPointToRay(pos);
				RaycastHit	hitObj;
				
				if( mBoxTap13E.Raycast(mBoxRay, out hitObj, Mathf.Infinity))
				{
					// The target is read from general unit 0 at release time. It is used both as
					// the move point and as the recovery point.
					Vector2 newpos	= mBattleManager.GetGeneralUnit(0).GetNowPosition();
				
					mBattleManager.GetPlayerUnit(1).ResetState();
					mBattleManager.GetPlayerUnit(1).IsSelectObject( -1, -1 );
					mBattleManager.GetPlayerUnit(1).SetSelectPoint( newpos.x,newpos.y );
					
					mBattleManager.GetPlayerUnit(1).SetRecoveryMode( newpos.x,newpos.y );
					
					SetWait();
					mBattleManager.SetGameMoveStopFlag(false);
					mBattleManager.GetPlayerUnit(2).ResetState();
					mBattleManager.GetPlayerUnit(3).ResetState();
					mBattleManager.GetPlayerUnit(4).ResetState();
					EnemyAutoStart();
					
					mTouchManager.OffDrawArrow();
				}
				else
				{
					mTouchManager.OffDrawArrow();
					mTapSlideFlag13 = false;
					mBattleManager.GetPlayerUnit(1).TutorialSetSelect( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Loops the page 9 hand: press animation, slide toward mHandEndPos, release animation, then a
	/// jump back to mHandStartPos.
	/// </summary>
	private void MoveHandUpdate()
	{
		switch( mHandWaitState )
		{
		case 0:
			// normalizedTime of 1 or more means the current animation has played through at least
			// once.
			if( mHandAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
			{
				mHandAnim.Play("tuto_hand",-1,0.0f);
				mHandWaitState++;
			}
			break;
		case 1:
			Vector3 temp	= mP9Hand.transform.localPosition;
			temp.x	+= ( mHandDir.x*HAND_SPEED);
			temp.y	+= ( mHandDir.y*HAND_SPEED);
			
			// The hand snaps to the end once it comes within the 121 threshold. A 10-unit step can
			// never jump over a target lying on its path.
			if( CollisionUtil.FastDistance( mHandEndPos, temp ) <= HAND_SPEED_LEN )
			{
				temp = mHandEndPos;
				mHandAnim.Play("tuto_hand_off",-1,0.0f);
				mHandWaitState++;
			}
			mP9Hand.transform.localPosition	= temp;
			break;
		case 2:
			if( mHandAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
			{
				mHandAnim.Play("tuto_hand_on",-1,0.0f);
				mHandWaitState = 0;
				mP9Hand.transform.localPosition	= mHandStartPos;
			}
			break;
		}
	}
	
	/// <summary>
	/// Same loop as MoveHandUpdate, but for the page 13 hand and animator.
	/// </summary>
	private void MoveHandUpdate13()
	{
		switch( mHandWaitState )
		{
		case 0:
			if( mHandAnim13.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
			{
				mHandAnim13.Play("tuto_hand",-1,0.0f);
				mHandWaitState++;
			}
			break;
		case 1:
			Vector3 temp	= mP13Hand.transform.localPosition;
			temp.x	+= ( mHandDir.x*HAND_SPEED);
			temp.y	+= ( mHandDir.y*HAND_SPEED);
			
			if( CollisionUtil.FastDistance( mHandEndPos, temp ) <= HAND_SPEED_LEN )
			{
				temp = mHandEndPos;
				mHandAnim13.Play("tuto_hand_off",-1,0.0f);
				mHandWaitState++;
			}
			mP13Hand.transform.localPosition	= temp;
			break;
		case 2:
			if( mHandAnim13.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
			{
				mHandAnim13.Play("tuto_hand_on",-1,0.0f);
				mHandWaitState = 0;
				mP13Hand.transform.localPosition	= mHandStartPos;
			}
			break;
		}
	}
	
	/// <summary>
	/// Page ADD5 button: a push levels up card 4, plays sound 10 and particle 3 at the button, then
	/// opens page index 23. Holding and cancelling only scale the card.
	/// </summary>
	private void CheckPAdd5Tap()
	{
		if( mPAdd5Button.IsPush() )
		{
			mBattleManager.SetSelectCard( 4 );
			mBattleManager.SetUnitLevelUp( 4 );
			if( mBtnCard4BoxObj && mBtnCard4FaceObj ){
				mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
				iTween.ScaleTo( mBtnCard4BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
				mBtnCard4FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
				iTween.ScaleTo( mBtnCard4FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
			}
			
			mBattleManager.GetAudioManager().PlaySe(10);
			mBattleManager.GetEffectManager().OneShotUIParticle( 3, mPAdd5Button.gameObject.transform.localPosition.x, mPAdd5Button.gameObject.transform.localPosition.y, false );
			
			SetDrawPageInit(23);
		}
		else if( mPAdd5Button.IsPressed() ) {
			if( mBtnCard4BoxObj && mBtnCard4FaceObj ){
				mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
				mBtnCard4FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
			}
		}
		else if( mPAdd5Button.IsNonPush() ) {
			if( mBtnCard4BoxObj && mBtnCard4FaceObj ){
				iTween.ScaleTo( mBtnCard4BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
				iTween.ScaleTo( mBtnCard4FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
			}
		}
	}
	
	/// <summary>
	/// Page ADD7 button: a push re-summons card 0 at (-panel x - 360, 100), releases the battle and
	/// switches to page 16 without opening a page, so CheckWaitPage starts watching boss HP.
	/// </summary>
	private void CheckPAdd7Tap()
	{
		if( mPAdd7Button.IsPush() )
		{
			mBattleManager.SetSelectCard( 0 );
			mBattleManager.SummonUnit(-mBattleManager.GetPanelMainTransform().localPosition.x-360.0f,100.0f);
			mBattleManager.GetPlayerUnit(0).TutorialWaitSet();
			if( mBtnCard0BoxObj && mBtnCard0FaceObj ){
					mBtnCard0BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
					iTween.ScaleTo( mBtnCard0BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
					mBtnCard0FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
					iTween.ScaleTo( mBtnCard0FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
				}
			
			SetWait();
			mBattleManager.SetGameMoveStopFlag(false);
				
			PlayerAutoStart();
			EnemyAutoStart();
			// true makes BossAutoStart call ResetState on each boss, unlike the ResetParam call on
			// page 15.
			BossAutoStart( true );
			
			mState = eTUTRIAL_STATE.eSTATE_PAGE16;
		}
		else if( mPAdd7Button.IsPressed() ) {
			if( mBtnCard0BoxObj && mBtnCard0FaceObj ){
				mBtnCard0BoxObj.gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
				mBtnCard0FaceObj.transform.localScale = new Vector3( 0.9f, 0.9f, 1f );
			}
		}
		else if( mPAdd7Button.IsNonPush() ) {
			if( mBtnCard0BoxObj && mBtnCard0FaceObj ){
				iTween.ScaleTo( mBtnCard0BoxObj.gameObject, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
				iTween.ScaleTo( mBtnCard0FaceObj, iTween.Hash( "x", 1, "y", 1, "time", 0.05f ) );
			}
		}
	}
	
	
	//スキップ実行
	private void SkipUpdate(){
		
		// Runs every frame while skipping. It clears the arrow and pages and forces the end state,
		// and only when CheckAddWaitAlpha reports true does it destroy the battle and change
		// scene.
		mTouchManager.OffDrawArrow();
		
		for( int cnt=0; cnt<mPageObj.Length; cnt++)
		{
			if( mPageObj[cnt] != null ) mPageObj[cnt].SetActive(false);
		}
		
		mState = eTUTRIAL_STATE.eSTATE_PAGE_END;
		
		// Uses the same category 999 rule as the end page to choose between the Tutorial scene and
		// BattleEndScene.
		if(mBattleManager.CheckAddWaitAlpha())
		{
			Destroy(mBattleManager.mBattleRoot.gameObject);
			
			Resources.UnloadUnusedAssets();
			
			//チュートリアルに進む
			if(dataContainer.QuestInfo.category!=999){
				Global.Save_TutorialPhase( Global.TUTORIAL_STATE.BATTLE_END );
				UnityEngine.SceneManagement.SceneManager.LoadScene( "Tutorial" );
				
				
			}else{
				BattleData.StoryStartFlag = false;
				BattleData.NextSceneName = "MyPage";
				UnityEngine.SceneManagement.SceneManager.LoadScene("BattleEndScene");
			}
		}
	}
}

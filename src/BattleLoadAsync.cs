/*
 * Runs the loading screen shown before the battle scene: it steps through a chain of asset-bundle
 * loads one state at a time, then waits for a persistent BattleRoot object to finish its own
 * loading, fades out and switches to the "Battle" scene. Start creates the BattleRoot instance,
 * which survives the scene change and stays inactive until the bundle chain enables it, and
 * decides whether the collaboration path applies. Update calls BundleLoad each frame until
 * mInitLoad is set, then passes BattleRoot's file counts to DLManager for progress display. A
 * bundle error pauses the chain and opens a retry-or-title popup, and retry clears the bundle
 * fields so the current state issues its load again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// バトル画面バックグラウンドロード用.
/// </summary>
public class BattleLoadAsync : MonoBehaviour
{
	//! ロード中のFPS
	private const int BATTLE_LOAD_FPS = -1;

	/// <summary>
	/// States run in this order: BASE, BG, CHR, then VOICE0 to VOICE2 on the collaboration path,
	/// NAVI_VOICE0 to NAVI_VOICE3 when a navi is selected, or straight to END. eINIT_LOAD_NUM is
	/// not referenced in this class.
	/// </summary>
	private enum INIT_LOAD_STATE
	{
		eBASE_LOAD = 0,
		eBG_LOAD,
		eCHR_LOAD,
		eVOICE0_LOAD,
		eVOICE1_LOAD,
		eVOICE2_LOAD,
		eNAVI_VOICE0_LOAD,
		eNAVI_VOICE1_LOAD,
		eNAVI_VOICE2_LOAD,
		eNAVI_VOICE3_LOAD,
		eEND_LOAD,
		eINIT_LOAD_NUM
	};

	//! Tips表示用オブジェクト
	[SerializeField] private GameObject	Tips;

	//! Asyncオブジェクト.
	private AsyncOperation mAsync = null;
	// バトル画面のルートオブジェクトを保存するためのオブジェクト
	private GameObject mBattleRootObj = null;
	//! バトル画面ルートスクリプト
	private BattleRoot mBattleRoot = null;

	//! 描画カメラ
	public GameObject mDrawCamera = null;
	//! DLマネージャー
	public DLManager mDLManager = null;
	//! サウンドマネージャー
	public AudioManager mAudioManager = null;
	//! DLマネージャー初期化終わったか
	private bool mDLManagerInit		= false;
	//! 自動ロード処理開始(バトルロード処理開始)
	private bool mAutoLoad			= false;
	//! 初期ロード終わったか
	private bool mInitLoad			= false;
	//! バンドルロード失敗フラグ
	private bool mBundleErrorFlag	= false;
	//! ロード開始フラグ
	private bool mLoadFlag			= false;
	//! コラボフラグ
	private bool mCollaboFlag		= false;
	//! コラボロード
	private bool mCollaboLoad		= false;
	//! コラボID
	private int mCollaboID			= -1;

	//! バンドル読み込み
	[SerializeField] UISprite[] mBundleSprite;
	//! Tips
	[SerializeField] Tips TipsData;

	/// <summary>
	/// Handle for the bundle currently being loaded, polled for isDone and isError. It is null
	/// between states, and the error popup reads its cause text from it.
	/// </summary>
	private AssetBundleObjects	m_AssetBundleObjects = null;							//!< バンドルマネージャーから取得するためのオブジェクト
	/// <summary>
	/// The ID returned by Load, kept so the finished bundle can be unloaded; -1 means nothing is
	/// held.
	/// </summary>
	private int					mAssetBundleID = -1;									//!< アセットバンドルID
	/// <summary>
	/// Only BundleLoad advances this; a retry leaves it unchanged, so states that already finished
	/// are not repeated.
	/// </summary>
	private INIT_LOAD_STATE		mInitLoadState = INIT_LOAD_STATE.eBASE_LOAD;			//!< 初期ロード状態

	//! Use this for initialization
	void Awake()
	{
		// 値初期化
		Application.targetFrameRate = BATTLE_LOAD_FPS;
		mBundleErrorFlag = false;
		mLoadFlag = false;
		mCollaboFlag = false;
		mCollaboLoad = false;
		mCollaboID = -1;
		// Every run starts at the first bundle state with no collaboration, whatever values the
		// serialized instance held.
		mInitLoadState = INIT_LOAD_STATE.eBASE_LOAD;

		// リソースを開放する
		Global.GarbageCollection();
	}

	//! Use this for initialization
	void Start()
	{
		// 一応不要なリソースを開放する.
		Resources.UnloadUnusedAssets();

		// 初期化
		mDLManagerInit	= false;
		// With mAutoLoad false, Update stays in its loading branch and does not look at the fade.
		mAutoLoad		= false;
		mInitLoad		= false;

		// コラボロード処理
		if( Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE &&
			dataContainer.QuestInfo.category != 999 )
		{
			// Collaboration applies only outside the battle tutorial phase and when the quest
			// category is not 999. A non-negative type sets the flag, and otherwise mCollaboID
			// stays at the -1 set in Awake.
			mCollaboID = dataContainer.CollaborationType;

			if( mCollaboID >= 0 ){
				mCollaboFlag = true;
			}
		}

		// パラメータを保存するためのオブジェクトを削除しないようにする
		GameObject obj = Resources.Load("OnRom/BattleData/BattleRoot") as GameObject;
		// The prefab copy carries its parameters into the battle scene; BattleRoot receives the
		// collaboration ID before it is activated.
		mBattleRootObj = Instantiate( obj );
		mBattleRootObj.name = "BattleRoot";
		mBattleRoot = mBattleRootObj.GetComponent<BattleRoot>();
		mBattleRoot.mCollaboID = mCollaboID;
		// Keeps the object alive when LoadScene("Battle") replaces this scene, which is why the
		// back-to-title path destroys it explicitly.
		DontDestroyOnLoad( mBattleRootObj );
		// Stays inactive until the bundle chain turns it on in CHR_LOAD or VOICE2_LOAD; its load
		// queries are only polled after mInitLoad is set.
		mBattleRootObj.SetActive(false);

		// 音声設定
		mAudioManager.SetVoiceVolume( MyPageData.m_VoiceVolume );
		mAudioManager.SetBgmVolume( MyPageData.m_BGMVolume );
		mAudioManager.SetSeVolume( MyPageData.m_SEVolume );

		CommonAudio.SetVoiceVolume( MyPageData.m_VoiceVolume );
		CommonAudio.SetBGMVoluem( MyPageData.m_BGMVolume );
		CommonAudio.SetSeVolume( MyPageData.m_SEVolume );

		// Wait(true) holds the fade; Update releases it on a bundle error or when BattleRoot
		// reports its file list ready.
		FadeManager.Instance.Wait( true );
		LoadingIcon.Instance.OFF();		// ローディングアイコンオフ
	}

	//! Update is called once per frame
	void Update()
	{
		// 自動ロード開始
		if( mAutoLoad == false )
		{
			// First phase: advance the bundle chain one step per frame until a state sets
			// mInitLoad.
			if( mInitLoad == false )
			{
				// エラーでループ
				if (mBundleErrorFlag == false) 
				{
					if( m_AssetBundleObjects != null )
					{
						// The error is checked before stepping. Once mBundleErrorFlag is set,
						// BundleLoad is not called again until BundleParamReset clears it through
						// the popup's retry button.
						if( m_AssetBundleObjects.isError == true )
						{
							FadeManager.Instance.Wait( false );
							mBundleErrorFlag = true;

							// BundleParamReset is the retry action, and the BattleRoot object is
							// destroyed if the player returns to the title.
							CreateErrorBundleWindow( BundleParamReset, mBattleRootObj );
							return;
						}
					}

					BundleLoad();
				}
			}
			else
			{
				// DLマネージャ初期化チェック.
				if( mDLManagerInit == false ) {
					// DLManager gets its total once, on the first frame BattleRoot reports its
					// file list, and the current count every frame after that.
					if( mBattleRoot.GetLoadFileInitFlag() ){
						FadeManager.Instance.Wait( false );
						mDLManager.SetMaxFile( mBattleRoot.GetMaxFile() );
						mDLManagerInit = true;
					}
				}
				else {
					// ロード状態
					mDLManager.SetNowFile( mBattleRoot.GetNowFile() );

					// Passes the finished flag so the progress display can run its completion
					// effect.
					mDLManager.SetLoadPercentEffect( mBattleRoot.IsLoadEnd() );
				}

				// ロード完了チェック.
				if( mBattleRoot.IsLoadEnd() ){
					// A fade-out of 0.4 s starts and mAutoLoad switches Update to wait for the
					// fade to end before leaving the scene.
					FadeManager.Instance.FadeOut( 0.4f );
					mAutoLoad = true;	// バトル画面 ロード開始
				}
			}
		}
		else
		{
			// フェード終わったら
			if( FadeManager.Instance.isEnd )
			{
				// Textures are created on BattleRoot before the scene change, because the object
				// itself survives the load.
				mBattleRoot.SpriteCreate();		// テクスチャ生成
				SceneManager.LoadScene("Battle");
			}
		}

	}

	/// <summary>
	/// 通信失敗エラーウインドウの生成
	/// </summary>
	///
	private void CreateErrorBundleWindow( System.Action retry_act, GameObject destroy_obj = null )
	{
		// The popup text comes from the current bundle handle. "No" opens a second popup that
		// returns to the title; "Yes" closes the popup and runs retry_act.
		new PopupMessage.Builder()
			.setText( "通信に失敗しました。" + Global.getErrorCauseString( m_AssetBundleObjects ) + "\nリトライしますか？" )
			.addButton( PopupButton.typeNo, (PopupMessage x) => {

				// タイトルへ戻る扱い.
				x.delayClose();
				new PopupMessage.Builder()
					.setText( "タイトル画面に戻ります。" )
					.addButton( PopupButton.typeOk, (PopupMessage x2) => {
						x2.close();	// 閉じる処理は演出の中に含まれてる.

						// Clears the container's Cm member when it is present, before the scene
						// change.
						if( dataContainer.Cm != null ){
							dataContainer.Cm.Clear();
						}

						// シーン切り替え開始時に破棄.
						if( destroy_obj != null ){
							// Without this, the DontDestroyOnLoad object would carry over into the
							// title scene.
							Destroy(destroy_obj);
						}

						// Bundles held by the manager are released before the scene switch.
						Global.assetBundleManager.Release();

						SceneManager.LoadScene("Title");
					})
					.setErrorPop(true)
					.open();
			})
			.addButton( PopupButton.typeYes, (PopupMessage x) => {
				x.close();	// 閉じる処理は演出の中に含まれてる.

				// For the bundle path this is BundleParamReset, which makes the next Update call
				// BundleLoad again.
				retry_act();
			})
			.setErrorPop(true)
			.open();
	}

	/// <summary>
	/// Clearing mLoadFlag and the handle makes the current state call Load again on the next
	/// BundleLoad, and releasing the manager drops the failed bundle first.
	/// </summary>
	private void BundleParamReset()
	{
		mBundleErrorFlag = false;
		mLoadFlag = false;
		m_AssetBundleObjects = null;
		mAssetBundleID = -1;
		Global.assetBundleManager.Release();
	}

	/// <summary>
	/// Each state takes at least two calls. The first calls Load and stores the handle; later calls
	/// poll isDone, use Object[0], unload the bundle, reset the ID and move to the next state.
	/// While the handle is null or not done, the call does nothing.
	/// </summary>
	private void BundleLoad()
	{
		switch( mInitLoadState )
		{
		case INIT_LOAD_STATE.eBASE_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = "BattleLoad/BattleLoad";

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{
				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )
					{
						// The bundle's first object supplies a UIAtlas that every sprite in
						// mBundleSprite switches to.
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						UIAtlas atlas = obj.GetComponent<UIAtlas>();
						for( int i=0; i<mBundleSprite.Length; i++ ){
							mBundleSprite[i].atlas = atlas;
						}
						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eBG_LOAD;
					}
				}
			}
		break;

		case INIT_LOAD_STATE.eBG_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = "BattleLoad/b_tips_bg_l";

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{
				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						// Setting transform.parent keeps the world position, so the prefab's local
						// position and scale are copied afterwards to place the object in camera
						// space.
						GameObject inst = Instantiate( obj );
						inst.transform.parent = mDrawCamera.transform.transform;
						inst.transform.localPosition = obj.transform.localPosition;
						inst.transform.localScale = obj.transform.localScale;

						UIWidget widget = inst.GetComponent<UIWidget>();
						if( widget != null ){
							// Depth 0 is set only when the root has a UIWidget.
							widget.depth = 0;
						}

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eCHR_LOAD;
					}
				}
			}
		break;

		case INIT_LOAD_STATE.eCHR_LOAD:
			if( mLoadFlag == false )
			{
				if( mCollaboID == -1 ){
					// The navi index is shifted by one and padded to two digits; for example,
					// m_Navi 0 gives "BattleLoad/b_tips_bg_r_navi01".
					string assetBundleName = "BattleLoad/b_tips_bg_r_navi" + (MyPageData.m_Navi+1).ToString("00");

					mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
					m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
				}
				else {
					string cid = (mCollaboID).ToString();
					// The collaboration ID is not padded; for example, ID 3 gives
					// "BattleLoad/b_tips_bg_r3".
					string assetBundleName = "BattleLoad/b_tips_bg_r" + cid;

					mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
					m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
				}

				mLoadFlag = true;
			}
			else
			{
				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						GameObject inst = Instantiate( obj );
						inst.transform.parent = mDrawCamera.transform.transform;
						inst.transform.localPosition = obj.transform.localPosition;
						inst.transform.localScale = obj.transform.localScale;

						UIWidget widget = inst.GetComponent<UIWidget>();
						if( widget != null ){
							widget.depth = 0;
						}

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;

						// The tips text comes from the ChrTips component on the loaded image, if
						// it has one.
						ChrTips tips = inst.GetComponent<ChrTips>();
						if( tips != null ){
							TipsData.ResetTips( tips.tips_str );
						}

						// 通常ロードならここでロード終了.
						if( mCollaboID == -1 ){
							// ロード前だから使用していないアセットをの解放
							Global.assetBundleManager.Release();
							Resources.UnloadUnusedAssets();
							
							// Releasing bundles and unused assets comes before these objects are
							// activated, so the display and BattleRoot start their work after the
							// cleanup.
							mDLManager.gameObject.SetActive(true);		// DL--
							Tips.SetActive( true );		// 画像表示
							mBattleRootObj.SetActive( true );

							// Navi voices load only for a non-zero navi; navi 0 ends the initial
							// load here.
							if( MyPageData.m_Navi != 0 ){
								mInitLoadState = INIT_LOAD_STATE.eNAVI_VOICE0_LOAD;
							}
							else {
								mInitLoad = true;	// 初期ロード終了
								mInitLoadState = INIT_LOAD_STATE.eEND_LOAD;
							}
						}
						else {
							// On the collaboration path, activation and the end of the initial
							// load wait until VOICE2_LOAD finishes.
							mInitLoadState = INIT_LOAD_STATE.eVOICE0_LOAD;
						}
					}
				}
			}
		break;

		case INIT_LOAD_STATE.eVOICE0_LOAD:
			if( mLoadFlag == false )
			{
				// For example, ID 3 gives "Sound/SystemVoice/EventSysSe03_02"; the next two states
				// use _03 and _04.
				string assetBundleName = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_02";

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{
				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						// VOICE0 to VOICE2 fill voice slots 0, 1 and 2 from the AudioSource in
						// each bundle.
						mAudioManager.mVoiceClip[0] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eVOICE1_LOAD;
					}
				}
			}
		break;

		case INIT_LOAD_STATE.eVOICE1_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_03";

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{

				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						mAudioManager.mVoiceClip[1] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eVOICE2_LOAD;
					}
				}
			}
		break;

		case INIT_LOAD_STATE.eVOICE2_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_04";

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{
				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						mAudioManager.mVoiceClip[2] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;

						// ロード前だから使用していないアセットをの解放
						Global.assetBundleManager.Release();
						Resources.UnloadUnusedAssets();
						
						mDLManager.gameObject.SetActive(true);		// DL--
						Tips.SetActive( true );		// 画像表示
						mBattleRootObj.SetActive( true );

						mInitLoad = true;	// 初期ロード終了
						// This is the only place mCollaboLoad is set, and GetCollaboLoad exposes
						// it.
						mCollaboLoad = true;
						mInitLoadState = INIT_LOAD_STATE.eEND_LOAD;
					}
				}
			}
		break;

		case INIT_LOAD_STATE.eNAVI_VOICE0_LOAD:
			if( mLoadFlag == false )
			{
				// The bundle path is built from the selected navi and the loading-touch voice ID.
				string assetBundleName = GameConst.GetNaviVoicePath( MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_1 );

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{
				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						mAudioManager.mVoiceClip[0] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eNAVI_VOICE1_LOAD;
					}
				}
			}
			break;
				
		case INIT_LOAD_STATE.eNAVI_VOICE1_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = GameConst.GetNaviVoicePath( MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_2 );

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{

				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						mAudioManager.mVoiceClip[1] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eNAVI_VOICE2_LOAD;
					}
				}
			}
			break;

		case INIT_LOAD_STATE.eNAVI_VOICE2_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = GameConst.GetNaviVoicePath( MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_3 );

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{

				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						// NAVI_VOICE2 stores into slot 3, and NAVI_VOICE3 then stores into slot 2.
						mAudioManager.mVoiceClip[3] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eNAVI_VOICE3_LOAD;
					}
				}
			}
			break;

		case INIT_LOAD_STATE.eNAVI_VOICE3_LOAD:
			if( mLoadFlag == false )
			{
				string assetBundleName = GameConst.GetNaviVoicePath( MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_4 );

				mAssetBundleID = Global.assetBundleManager.Load(assetBundleName, null, false, false);
				m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

				mLoadFlag = true;
			}
			else
			{

				if( m_AssetBundleObjects != null ){
					if( m_AssetBundleObjects.isDone == true )	// ロード終了
					{
						GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
						mAudioManager.mVoiceClip[2] = obj.GetComponent<AudioSource>().clip;

						mLoadFlag = false;
						m_AssetBundleObjects = null;
						Global.assetBundleManager.Unload( mAssetBundleID );
						mAssetBundleID = -1;
						mInitLoadState = INIT_LOAD_STATE.eEND_LOAD;

						// The release and activation already happened in CHR_LOAD, so this state
						// only marks the initial load as done.
						mInitLoad = true;	// 初期ロード終了
					}
				}
			}
			break;

		}
	}

	/// <summary>
	/// True only when Start found a non-negative collaboration type.
	/// </summary>
	public bool GetCollaboFlag()
	{
		return mCollaboFlag;
	}

	/// <summary>
	/// True only after the collaboration voice states have all finished.
	/// </summary>
	public bool GetCollaboLoad()
	{
		return mCollaboLoad;
	}
}

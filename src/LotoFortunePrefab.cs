/*
 * Drives a fortune lottery screen from setup through loading to user interaction. StartUp assigns
 * atlases and fonts, hides the content and starts _Load. _Load advances a small state machine:
 * CONNECT waits for GetFortune's server reply, GET waits for the layout data, and then it loads
 * three asset bundles, fills the buttons, the bonus counts and the period label, and finally sets
 * WAIT and reveals the content. Every button handler and BackAction acts only in WAIT. A draw
 * passes through LotoMenu's confirmation and RunGacha's request, and then moves on to the
 * animation screen. The bonus presents it returns are kept in MyBonusResultList, which _Load shows
 * in a popup when the list is non-null and then clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;
using MyPageConnectAPI;

public class LotoFortunePrefab : MonoBehaviour {

	//インスペクタ
	[SerializeField] private GameObject MyHideObject;
	[SerializeField] private LoaderManager MyLoaderManager;
	[SerializeField] private UISprite[] MyCommonSprites;
	[SerializeField] private UISprite[] MyLotoSprites;
	[SerializeField] private UISprite[] MyLotoCommonSprites;
	[SerializeField] private UILabel[] MyLabels;

	[SerializeField] private AssetBundleLoadAtlas MyFortuneAtlasLoad;
	[SerializeField] private AssetBundleLoadObject MyFortuneBGLoad;
	[SerializeField] private AssetBundleLoadObject MyFortunePopupLoad;

	//フリック演出
	[SerializeField] private UISprite MyTitleSprite;

	//ボタン
	[SerializeField] private GameObject MyProductSButton;
	[SerializeField] private GameObject MyWebViewButton;
	[SerializeField] private GameObject MyProductLButton;

	//テキスト
	[SerializeField] private UILabel MyLimitLabel;
	/// <summary>
	/// Keeps the label's original text as a format template. It is captured only while it is still
	/// empty, so a later run formats from the template and not from text that was already
	/// formatted.
	/// </summary>
	private string MyBufferLimitLabel = string.Empty;

	//賞品にも使用
	[SerializeField] private UILabel[] MyBonusValueLabel;

	 //ガチャ
	[SerializeField] private GameObject MySoldOutObject;
	[SerializeField] private UISprite MyGacha1Sprite;
	[SerializeField] private BoxCollider MyGacha1Collider;
	[SerializeField] private UISprite MyGacha10Sprite;
	[SerializeField] private BoxCollider MyGacha10Collider;

	[SerializeField] private LotoFortuneBonusPopup MyBonusPopup;

	//内部
	public enum STATE { STARTUP, CONNECT, GET, LOAD, WAIT }
	/// <summary>
	/// Shared with the server callbacks, which move it forward so that _Load's wait loops can exit.
	/// STARTUP is the default before _Load begins.
	/// </summary>
	private STATE MyState;
	private FortuneGachaContainer MyFortuneGachaContainer;
	/// <summary>
	/// A value of -1 means there is no single-draw id, in which case GetFortune queries with the
	/// 10-draw id instead.
	/// </summary>
	private int My1GachaID;
	private int My10GachaID;
	private GameObject MyWebViewObject;
	/// <summary>
	/// Per-rank fortune data from the server. _Load indexes it by the position of each bonus label,
	/// so it must hold at least as many entries as MyBonusValueLabel.
	/// </summary>
	private List<GachaFortuneRankContainer> MyContaienr;
	private UIAtlas MyCommonAtlas;
	private LotoFortunePopup MyPopup;
	/// <summary>
	/// Set by a successful draw and consumed and cleared by _Load.
	/// </summary>
	private List<PresentContainer> MyBonusResultList;

	//ゲッター
	public bool isAssetLoad { get { return MyFortuneAtlasLoad.isEnd && MyFortuneAtlasLoad.hasAtlas != null && MyFortuneBGLoad.isEnd && MyFortunePopupLoad.isEnd; } }
	public bool isWait { get { return MyState == STATE.WAIT; } }

	//================================================================================
	//外部から呼ぶ =====
	//================================================================================
	public void StartUp(int gacha1, int gacha10, UIAtlas commonAtlas, UIAtlas lotoAtlas, UIAtlas lotoCommonAtlas) {
		// Must be called before anything else. Every handler depends on the ids, and _Load depends
		// on the atlas stored here.
		My1GachaID = gacha1;
		My10GachaID = gacha10;
		MyCommonAtlas = commonAtlas;

		foreach(UISprite sprite in MyCommonSprites) {
			if(sprite == null) continue;
			sprite.atlas = commonAtlas;
			// Only sprites at unit scale are resized to their source pixel size; sprites that are
			// deliberately scaled keep their size.
			if(sprite.transform.localScale == Vector3.one) sprite.MakePixelPerfect();
		}

		foreach(UISprite sprite in MyLotoSprites) {
			if(sprite == null) continue;
			sprite.atlas = lotoAtlas;
			if(sprite.transform.localScale == Vector3.one) sprite.MakePixelPerfect();
		}

		foreach(UISprite sprite in MyLotoCommonSprites) {
			if(sprite == null) continue;
			sprite.atlas = lotoCommonAtlas;
			if(sprite.transform.localScale == Vector3.one) sprite.MakePixelPerfect();
		}
	
		foreach(UILabel label in MyLabels) {
			if(label == null) continue;
			label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}

		// The content stays hidden until _Load reaches its end and shows it again.
		Global.SetActiveCompletion(MyHideObject, false);

		// The coroutine is started on MainMenu's instance, so its lifetime follows that object and
		// not this one.
		MainMenu.GetInstance().StartCoroutine( _Load() );
	}

	//================================================================================
	//プレハブで使用　↓　外部から呼ぶ必要なし =====
	//================================================================================
	public void PressCall_Click(string code) {

		switch(code) {
			//ボタン--------------------------------------------------
			case "Fortune1Button": {
				// Ignores the tap while loading or before setup, which also keeps MyPopup and the
				// containers from being used before _Load assigns them.
				if(MyState != STATE.WAIT) return;
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				// Array.Find yields null when no gacha in the list has this id. The null is passed
				// on unchecked.
				GachaListContainer container = Array.Find(dataContainer.GachaList, x => x.gacha_id == My1GachaID);
				_ClickGachaButton(container, 1);
			}
			break;

			case "Fortune10Button": {
				if(MyState != STATE.WAIT) return;
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				GachaListContainer container = Array.Find(dataContainer.GachaList, x => x.gacha_id == My10GachaID);
				_ClickGachaButton(container, 1);
			}
			break;

			case "BonusInfoButton": {
				if(MyState != STATE.WAIT) return;
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				MyPopup.Open();
			}
			break;

			case "ProductListButton": {
				if(MyState != STATE.WAIT) return;
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				// Opens the product list screen, passing the single-draw id as its parameter.
				MyPageTransControl.Instance.Trans("LotoProductListMenuID", My1GachaID);
			}
			break;

			case "InfoWebViewButton": {
				if(MyState != STATE.WAIT) return;
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				// Uses the help URL and page number from the layout entry that _Load already
				// confirmed is non-null.
				_ClickWebView((MyFortuneGachaContainer.HelpURL), MyFortuneGachaContainer.HelpPage);
			}
			break;
		}
	}

	//フリックから呼ぶ
	public void PressCall_ClickWebView(string url) {
		if(MyState != STATE.WAIT) return;
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

		// Links tapped from the flick area always open at page 0.
		_ClickWebView(url, 0);
	}

	public void _ReturnAction() {
		MyPageTransControl.Instance.Back();
	}

	//================================================================================
	//戻り処理定義
	public bool BackAction() {
		// Returns true outside WAIT, so a back press during loading is swallowed. In WAIT it
		// closes the top-most layer first: bonus popup, then detail popup, then web view.
		// Returning false lets the caller handle the back press itself.
		if(MyState != STATE.WAIT) return true;

		if(MyBonusPopup.isActive) {
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyBonusPopup.Close();
			return true;
		}

		if(MyPopup.isActive) {
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyPopup.Close();
			return true;
		}

		if(MyWebViewObject != null) {
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}

		return false;
	}

	//==================================================
	//検索系 =====
	//==================================================
	private void GetFortune() {
		// Rescode 0 enables both draw buttons. Rescode 2 marks the gacha sold out and disables
		// both. Rescode 3 keeps only the single draw enabled.
		dataContainer.Cm.setTask(
			dataContainer.Con.GetFortune((My1GachaID != -1) ? My1GachaID : My10GachaID, (GetFortuneResponse res) => {
				dataContainer.Cm.finish();
				switch(res.Rescode) {
					//成功
					case 0: {
						MyContaienr = res.FortuneInfo;
						MySoldOutObject.SetActive(false);
						MyGacha1Sprite.spriteName = "tx_g_gacya_btn_fortune01";
						MyGacha1Collider.enabled = true;
						MyGacha10Sprite.spriteName = "tx_g_gacya_btn_fortune02";
						MyGacha10Collider.enabled = true;
					}
					break;

					//売り切れ
					case 2: {
						MyContaienr = res.FortuneInfo;
						MySoldOutObject.SetActive(true);
						MyGacha1Sprite.spriteName = "tx_g_gacya_btn_fortune03";
						MyGacha1Collider.enabled = false;
						MyGacha10Sprite.spriteName = "tx_g_gacya_btn_fortune04";
						MyGacha10Collider.enabled = false;
					}
					break;

					//残数が10未満なら単発だけ
					case 3: {
						MyContaienr = res.FortuneInfo;
						MySoldOutObject.SetActive(false);
						MyGacha1Sprite.spriteName = "tx_g_gacya_btn_fortune01";
						MyGacha1Collider.enabled = true;
						MyGacha10Sprite.spriteName = "tx_g_gacya_btn_fortune04";
						MyGacha10Collider.enabled = false;
					}
					break;

					//エラー
					default: {
						PopupError.Open();
					}
					break;
				}

				// Set after every rescode, errors included, so _Load's first wait loop always
				// exits once a reply arrives.
				MyState = STATE.GET;
			}, PopupError.GetHandler(GetFortune))
		);
	}

	//==================================================
	private void GetFortuneGachaInfo() {
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetLayoutXml("Loto/FortuneGacha.txt", (GetLayoutXmlResponse res) => {
				WaitIcon.Stop();
				switch(res.Rescode) {
					case 0: {
						// Prefers the entry keyed by the single-draw id and falls back to KeyID -1
						// as the default. If neither exists the container stays null, an error
						// leads to the title and _Load stops before it reads the paths.
						MyFortuneGachaContainer = JsonMapper.ToObject<List<FortuneGachaContainer>>(res.XmlData).Find(x => x.KeyID == My1GachaID);
						if(MyFortuneGachaContainer == null) {
							MyFortuneGachaContainer = JsonMapper.ToObject<List<FortuneGachaContainer>>(res.XmlData).Find(x => x.KeyID == -1);
						}
						if(MyFortuneGachaContainer == null) {
							PopupError.Open(null, null);
						}
					}
					break;

					default: {
						PopupError.Open();
					}
					break;
				}

				// Set whatever the outcome, which releases _Load's second wait loop. _Load then
				// checks the container for null itself.
				MyState = STATE.LOAD;
			}, PopupError.GetHandler(GetFortuneGachaInfo))
		);
	}

	//==================================================
	//再読み込みウィンドウ
	void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad) {
		// Registers the failed loader for retry and opens a retry window whose alternative leads
		// to the home scene.
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {
		});
	}

	//==================================================
	//ガチャ引く =====
	//==================================================
	private void _ClickGachaButton(LitJson.CalreTo.GachaListContainer container, int amount) {
		// LotoMenu decides whether the draw may go ahead. The first delegate runs the actual draw
		// with the same container and amount; the second moves to the shop screen.
		LotoMenu.GetInstance().ClickGachaButton(container, delegate() { RunGacha(container, amount); }, delegate() {
			//チュートリアルから戻ってくる用//
			MyPageTransControl.Instance.Trans("ShopMenu");
		});
	}

	//==================================================
	//アニメから戻った時は自分の画面に戻る
	void _ReturnActionGachaListRenew () {
		MyPageTransControl.Instance.Back();
	}
	//==================================================
	//召喚発光
	void RunGacha(LitJson.CalreTo.GachaListContainer container, int amount) {
		// Computed before the request is sent. For example, 100 jewels and a price of 30 give 70.
		// After success, the local balance is reset to these values, while the server's figures
		// are kept separately in GachaNewJuel and GachaNewMoney.
		int prev_juel = dataContainer.UserBase.juel - container.value;
		int prev_money = dataContainer.UserBase.money;

		System.Action run_gacha_response = () => {
			//魔石を戻しとく
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;

			// Used by the animation screen to draw again: it reopens the confirmation for the same
			// gacha and amount.
			System.Action retry = delegate() {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				_ClickGachaButton(container, amount);
			};

			// Fades to white and moves to the animation screen. It passes the rarest card of this
			// draw and a return action that navigates back to this screen.
			System.Action next = delegate() {
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
						
				MyPageTransControl.Instance.Trans
					(
						"LotoAnimMenu",
						new MyPageTransControl.LOTO_ANIM_INFO(_ReturnActionGachaListRenew, LotoMenuResultList.ResultType.Fortune, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), retry)
					);
			};
			LotoMenu loto = LotoMenu.GetInstance();
			// The transition is handed to GetMyPage as its continuation and does not run directly
			// here.
			loto.GetMyPage(next);
		};

		System.Action<RunGachaResponse> res_success = delegate(RunGachaResponse res) {
			// Runs only on rescode 0, because RunGacha.Request filters the other codes. The reply
			// must carry at least one UserBase entry, since First throws on an empty list.
			dataContainer.GachaResultList = res.GachaCardList.ToArray();
			dataContainer.GachaNewJuel = res.UserBase.First().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			MyBonusResultList = res.PresentList;

			dataContainer.SetUserBase(res.UserBase.First());
			dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake();

			//abドロップを読み込む まだ読み込んでない場合使用
			AssetBundleLoader assetBundleLoader = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			// A new loader instance is created for each draw to fetch one image asset per drawn
			// card.
			AssetBundleLoader instAssetBundleLoader = GameObject.Instantiate(assetBundleLoader);
			string[] imageIdList = new string[dataContainer.GachaResultList.Length];
			for(int i = 0; i < dataContainer.GachaResultList.Length; i++) {
				imageIdList[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
			}
			instAssetBundleLoader.LoadAssetBundles(imageIdList);

			//リザルトへ
			run_gacha_response();
		};

		// Turned on here before the request; the code shown does not turn it off.
		LoadingIcon.Instance.ON(null);
		// The third argument is 1 when the gacha costs nothing (value 0) and 0 otherwise.
		MyPageConnectAPI.RunGacha.Request(container.gacha_id, amount, container.value != 0 ? 0 : 1, res_success);
	}

	//================================================================================
	//ロード =====
	//================================================================================
	IEnumerator _Load() {
		MyState = STATE.CONNECT;
		GetFortune();
		// The do-while yields at least one frame, and keeps yielding until GetFortune's callback
		// moves the state to GET.
		do { yield return null; } while(MyState == STATE.CONNECT);

		GetFortuneGachaInfo();
		do { yield return null; } while(MyState == STATE.GET);
		// When no layout entry was found, loading stops here. The content stays hidden and the
		// state never reaches WAIT, so every button stays inert.
		if(MyFortuneGachaContainer == null) { yield break; }

		MyLoaderManager.Move();
		MyFortuneAtlasLoad.Load(MyFortuneGachaContainer.AtlasPath);
		MyFortuneBGLoad.Load(MyFortuneGachaContainer.BGPath);
		MyFortunePopupLoad.Load(MyFortuneGachaContainer.PopupPath);
		while(!isAssetLoad) { yield return null; }
		// The popup object may be set after the loader reports it has finished, so this waits
		// separately for the object itself.
		while(MyFortunePopupLoad.hasObject == null) { yield return null; }

		//webビュー表示切り替え-------------
		//ヘルプリンク切り替え
		if(!string.IsNullOrEmpty(MyFortuneGachaContainer.HelpURL)) {
			// With a help link, the small product button and the web view button share the space;
			// without one, only the large product button is shown.
			Global.SetActiveCompletion(MyProductSButton, true);
			Global.SetActiveCompletion(MyWebViewButton, true);
			Global.SetActiveCompletion(MyProductLButton, false);
		}else{
			Global.SetActiveCompletion(MyProductSButton, false);
			Global.SetActiveCompletion(MyWebViewButton, false);
			Global.SetActiveCompletion(MyProductLButton, true);
		}

		//値-------------------
		//当選値
		for(int i = 0; i < MyBonusValueLabel.Length; i++) {
			// Each label shows the count of the rank at the same index.
			MyBonusValueLabel[i].text = MyContaienr[i].count.ToString();
		}

		//詳細画面
		MyPopup = MyFortunePopupLoad.hasObject.GetComponent<LotoFortunePopup>();
		// Configured while still hidden, so that BonusInfoButton only has to open it.
		MyPopup.Set(MyContaienr, MyCommonAtlas, MyFortuneAtlasLoad.hasAtlas);
		MyPopup.gameObject.SetActive(false);

		//その他-------------------
		//期間
		if(MyBufferLimitLabel == string.Empty) MyBufferLimitLabel = MyLimitLabel.text;
		GachaListContainer container = Array.Find(dataContainer.GachaList, x => x.gacha_id == My1GachaID);
		// Both times are built from the single-draw gacha's start and end dates in the gacha list.
		System.DateTime StartTime = Global.STime2CTime(container.start_date_ut);
		System.DateTime EndTime = Global.STime2CTime(container.end_date_ut);
		// The template receives eight arguments in this order: start month, start day and start
		// weekday; end month, end day and end weekday; then end hour and end minute.
		MyLimitLabel.text = string.Format(MyBufferLimitLabel, StartTime.Month, StartTime.Day, Global.GetDayOfWeekJP( StartTime ), EndTime.Month, EndTime.Day, Global.GetDayOfWeekJP( EndTime ), EndTime.Hour, EndTime.Minute);

		//ガチャ引いた後のリザルト
		if(MyBonusResultList != null) {
			List<int> lastOneIDList = new List<int>();
			// Collects the ContentsID of every LastOne entry so the bonus popup can receive these
			// ids alongside the won presents.
			for(int i = 0; i < MyFortuneGachaContainer.LastOne.Length; i++) {
				lastOneIDList.Add(MyFortuneGachaContainer.LastOne[i].ContentsID);
			}
			MyBonusPopup.Set(MyBonusResultList, MyCommonAtlas, lastOneIDList);
			MyBonusPopup.Open();

			// Cleared so that the same results are not shown a second time.
			MyBonusResultList = null;
		}

		// Setting WAIT enables the handlers before the content is made visible and the loader is
		// restored.
		MyState = STATE.WAIT;
		Global.SetActiveCompletion(MyHideObject, true);
		MyLoaderManager.ComeBack();
	}

	//================================
	//ヘルプWEBVIEW
	//================================
	void _ClickWebView(string url, int page) {		
		// When a local help page is registered for this lottery, it is opened with a key made of
		// its name plus the single-draw id, for example "FortuneLoto12". In that branch the url
		// and page arguments are not used.
		if(HelpPagePopup.isHelpPage("FortuneLoto")) {
			HelpPagePopup helppage = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			helppage.Open (HelpPagePopup.GetHelpPageFile ("FortuneLoto"),string.Format("FortuneLoto{0}",My1GachaID));
		} else {
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(
				new WebViewPopup.InitialState()
				.Set("詳細", (url.StartsWith("http") ? url : dataContainer.InfoURL + url), delegate() {
					MyWebViewObject = null;
				})
				.SetURLParameter("&page=" + page)
				.SetReceiver(delegate(string link) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// A link tapped inside the page is routed as a menu change, and the view
					// closes only when ChangeMenu reports that it switched.
					if(MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance())) {
						MyWebViewObject.GetComponent<WebViewPopup>().Close();
					}
				})
				.SetFullMode(
					new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.90f), 60, 0)
				)
				.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
					delegate() {
						// In full mode the main menu root is hidden; leaving full mode shows it
						// again.
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
					},
					delegate() {
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
					}))
			);
		}
	}
        
	//================================================================================
	//毎フレーム処理
	//================================================================================
    public void Update () {
        // There is no per-frame work in any state.
        switch(MyState)
        {
            case STATE.WAIT:
                break;
        }
	}
}

/*
 * Runs a unit-selection gacha screen. StartUp assigns atlases and a font to the screen's sprites
 * and labels, hides the main content and starts the _Load coroutine. _Load chains server requests
 * one after another: each request's callback sets a field or the state that the coroutine polls.
 * When loading ends, the state becomes WAIT and the content is shown. From then on,
 * PressCall_Click opens the selection window, starts a draw through RunGacha, or shows the lineup
 * or help pages. RunGacha stores the draw results in dataContainer, preloads their images and
 * moves to the animation page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;
using LitJson;

public class LotoSelectPrefab : MonoBehaviour {
	/// <summary>
	/// _Load sets CONNECT while the layout request is pending, and that request's callback sets
	/// LOAD to end the wait. WAIT is set once every request has answered, and every input handler
	/// acts only in WAIT. STARTUP is the default value of MyState before _Load runs.
	/// </summary>
	public enum STATE {
		STARTUP,
		CONNECT,
		LOAD,
		WAIT,
	}
	
	public int hasR6SelectValue {
		get {
			return MyR6SelectValue;}
		
	}
	
	/// <summary>
	/// True only when both loaders have finished and the atlas loader also holds an atlas; _Load
	/// polls this after starting both loads.
	/// </summary>
	public bool isAssetLoad {
		get {
			return MySelectAtlasLoad.isEnd && MySelectAtlasLoad.hasAtlas != null && MySelectBGLoad.isEnd;}
		
	}
	
	public bool isWait {
		get {
			return MyState == STATE.WAIT;}
		
	}
	
	public int has1GachaID {
		get {
			return My1GachaID;}
		
	}
	
	public List<MasterCardContainer> hasSelectList {
		get {
			return MySelectUnitList;}
		
		set {
			MySelectUnitList = value;}
		
	}
	
	public List<GachaDetailCardContainer> hasSelectLineupList {
		get {
			return MySelectLineupList;}
		
		set {
			MySelectLineupList = value;}
		
	}
	
	public List<GachaDetailCardContainer> hasLineupList {
		get {
			return MyLineupList;}
		
	}
	
	public List<int> hasLockIDList {
		get {
			return MyLockIDList;}
		
	}
	
	/// <summary>
	/// gacha1 is the ID that every request and lookup uses; gacha10 is read only by the
	/// Select10Button branch. MakePixelPerfect runs only on sprites at unit scale, so scaled
	/// sprites keep their set size. Null array entries are skipped.
	/// </summary>
	public void StartUp(int gacha1,int gacha10,UIAtlas commonAtlas,UIAtlas common2Atlas,UIAtlas lotoAtlas,UIAtlas lotoCommonAtlas) {
		My1GachaID = gacha1;
		My10GachaID = gacha10;
		foreach(UISprite item in MyCommonSprites) {
			if(item == null) {continue;}
			item.atlas = commonAtlas;
			if(item.transform.localScale == Vector3.one){
				item.MakePixelPerfect();
			}
		}
		
		foreach(UISprite item2 in MyCommon2Sprites) {
			if(item2 == null) {continue;}
			item2.atlas = common2Atlas;
			if(item2.transform.localScale == Vector3.one){
				item2.MakePixelPerfect();
			}
		}
		
		foreach(UISprite item3 in MyLotoSprites) {
			if(item3 == null) {continue;}
			item3.atlas = lotoAtlas;
			if(item3.transform.localScale == Vector3.one){
				item3.MakePixelPerfect();
			}
		}
		
		foreach(UISprite item4 in MyLotoCommonSprites) {
			if(item4 == null) {continue;}
			item4.atlas = lotoCommonAtlas;
			if(item4.transform.localScale == Vector3.one){
				item4.MakePixelPerfect();
			}
		}
		
		foreach(UILabel item5 in MyLabels) {
			if(item5 == null) {continue;}
			item5.trueTypeFont = ResourceRetention_Font.Instance.Resource;}
		
		
		// Stays hidden until _Load reactivates it at the end of loading.
		Global.SetActiveCompletion(this.MyHideObject,false);
		// The coroutine is started on the MainMenu instance, so it belongs to that component
		// rather than to this one.
		MainMenu.GetInstance().StartCoroutine(this._Load());
	}
	
	/// <summary>
	/// Each branch acts only in WAIT, so taps made while loading are ignored. Codes that match no
	/// branch do nothing.
	/// </summary>
	public void PressCall_Click(string code) {
		var buttonCode = code;
		if(buttonCode == "SelectUnitAreaButton"){
			if(MyState == STATE.WAIT) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				this.OpenSelectWindow();
			}
			
		
		} else if(buttonCode == "UnitChangeButton"){
			if(MyState == STATE.WAIT) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				this.OpenSelectWindow();
			}
			
		
		} else if(buttonCode == "Select1Button"){
			if(MyState == STATE.WAIT) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// A draw needs every slot filled; otherwise a popup asks the player to set the
				// units. Array.Find returns null when no GachaList entry has the ID.
				if(this.CheckAllSelect()) {
					GachaListContainer gacha1 =  Array.Find(dataContainer.GachaList,(GachaListContainer x) => {return x.gacha_id == this.My1GachaID;});
					this._ClickGachaButton(gacha1,1);
				
				} else {
					new PopupMessage.Builder().setText("排出ユニットが未設定です。\r\n排出されるユニットを設定してください。").addButton(PopupButton.typeOk,null).open();
				}
				
			}
			
		
		} else if(buttonCode == "Select10Button"){
			if(MyState == STATE.WAIT) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(this.CheckAllSelect()) {
					GachaListContainer gacha10 =  Array.Find(dataContainer.GachaList,(GachaListContainer x) => {return x.gacha_id == this.My10GachaID;});
					this._ClickGachaButton(gacha10,1);
				
				} else {
					new PopupMessage.Builder().setText("排出ユニットが未設定です。\r\n排出されるユニットを設定してください。").addButton(PopupButton.typeOk,null).open();
				}
				
			}
			
		
		} else if(buttonCode == "ProductListButton"){
			if(MyState == STATE.WAIT) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LotoProductListMenuID",this.My1GachaID);
			}
		
		} else if(buttonCode == "InfoWebViewButton"){
			if(MyState == STATE.WAIT) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				this._ClickWebView(MySelectGachaContainer.HelpURL,MySelectGachaContainer.HelpPage);
			}
		
		}
		
	}
	
	/// <summary>
	/// page 0 is appended to the URL as "&amp;page=0".
	/// </summary>
	public void PressCall_ClickWebView(string url) {
		if(MyState == STATE.WAIT) {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			this._ClickWebView(url,0);
		}
	}
	
	public void _ReturnAction() {
		MyPageTransControl.Instance.Back();
	}
	
	/// <summary>
	/// Returns true when the back press is consumed: always while loading, and when an open web
	/// view is closed. False lets the caller handle it.
	/// </summary>
	public bool BackAction() {
		if(MyState != STATE.WAIT) {
			return true;
		}
		
		if(MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Destroys the previous placeholders and lock icons, then rebuilds them slot by slot. This
	/// needs MySelectUnitList to have an entry for each face icon; SelectGachaGetUnitList checks
	/// that the counts are equal before calling. For example, with 3 icons, the list [A, null, B]
	/// and B's card_id locked, icons 0 and 2 are shown, an empty marker sits at slot 1 and a lock
	/// icon sits over slot 2.
	/// </summary>
	public void RenewMySelect() {
		foreach(var v in this.MyEmptyUnitList) {
			Destroy(v);
		}
		
		this.MyEmptyUnitList.Clear();
		foreach(var v2 in this.MyLockIconList) {
			Destroy(v2);
		}
		
		this.MyLockIconList.Clear();
		for(int i = 0 ; i < this.MySelectFaceIcons.Length ; i++) {
			if(MySelectUnitList[i] != null)
			{
				Global.SetActiveCompletion(this.MySelectFaceIcons[i].gameObject,true);
				this.MySelectFaceIcons[i].Set(MySelectUnitList[i]);
				if(this.MyLockIDList.Contains(MySelectUnitList[i].card_id)) {
					this._CreateLockIcon(this.MySelectFaceIcons[i].transform);
				}
				
			} else {
				Global.SetActiveCompletion(this.MySelectFaceIcons[i].gameObject,false);
				this._CreateEmptyUnit(this.MySelectFaceIcons[i].transform);
			}
			
		}
		
	}
	
	/// <summary>
	/// Parses the layout text as a JSON list. It picks the entry whose KeyID is My1GachaID, and
	/// falls back to the entry with KeyID -1. An error popup opens if Rescode is nonzero or no
	/// entry matches. In every case the state becomes LOAD so _Load stops polling; _Load then stops
	/// if no container was found. On a request failure the error handler calls this method again.
	/// </summary>
	private void GetSelectGachaInfo() {
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/SelectGacha.txt",delegate(CalreTo.LordeNo.GetLayoutXmlResponse res) {
			int rescode = res.Rescode;
			if(rescode != 0) {
				PopupError.Open(null,null);
			} else {
				this.MySelectGachaContainer = JsonMapper.ToObject<List<SelectGachaContainer>>(res.XmlData).Find((SelectGachaContainer x) => {return x.KeyID == this.My1GachaID;
				});
				if(this.MySelectGachaContainer == null)
				{
					this.MySelectGachaContainer = JsonMapper.ToObject<List<SelectGachaContainer>>(res.XmlData).Find((SelectGachaContainer x) => {return x.KeyID == - 1;
					});
				}
				
				if(this.MySelectGachaContainer == null)
				{
					PopupError.Open(null,null);
				}
				
			}
			
		
			this.MyState = STATE.LOAD;
		},PopupError.GetHandler(new Action(this.GetSelectGachaInfo))));
	}
	
	private void GetGachaLineup() {
		// Nulled first so _Load's null poll waits for this response. The response is also copied
		// into dataContainer.GachaUnitParamContainer.
		MyLineupList = null;
		dataContainer.Cm.setTask(dataContainer.Con.GetGachaLineup(My1GachaID,delegate(CalreTo.LordeNo.GetGachaLineupResponse res) {
			dataContainer.Cm.finish();
			MyLineupList = res.GachaList;
			dataContainer.GachaUnitParamContainer = res.GachaList.ToArray();
		},PopupError.GetHandler(new Action(this.GetGachaLineup))));
	}
	
	private void SelectGachaGetUnitList() {
		// If Rescode is nonzero the list stays null, so _Load keeps polling. If the count does not
		// match the face icons, the list is still set and loading continues without RenewMySelect.
		MySelectUnitList = null;
		dataContainer.Cm.setTask(dataContainer.Con.SelectGachaGetUnitList(My1GachaID,delegate(CalreTo.LordeNo.SelectGachaGetUnitListResponse res) {
			dataContainer.Cm.finish();
			if(res.Rescode == 0)
			{
				MySelectUnitList = res.SelectCardList;
				if(this.MySelectFaceIcons.Length == this.MySelectUnitList.Count)
				{
					this.RenewMySelect();
				
				} else {
					PopupError.Open("選択中のユニットリスト取得に失敗しました。",null);
				}
				
			
			} else {
				
				PopupError.Open(null,null);
			
			}
			
		},PopupError.GetHandler(new Action(this.SelectGachaGetUnitList))));
	}
	
	private void GetSelectGachaLineup() {
		// _Load nulls MySelectLineupList before calling, and the callback's assignment ends its
		// wait.
		dataContainer.Cm.setTask(dataContainer.Con.GetSelectGachaLineup(My1GachaID,delegate(CalreTo.LordeNo.GetSelectGachaLineupResponse res) {
			dataContainer.Cm.finish();
			MySelectLineupList = res.GachaList;
		},PopupError.GetHandler(new Action(this.GetSelectGachaLineup))));
	}
	
	/// <summary>
	/// Registers the loader for retry and opens the retry window, whose target scene is HOME.
	/// </summary>
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad) {
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad,AssetBundleManager.GOTO_SCENE.HOME,delegate {});
	}
	
	/// <summary>
	/// LotoMenu decides which delegate runs. The first runs the draw with the same container and
	/// amount; the second opens the ShopMenu page.
	/// </summary>
	private void _ClickGachaButton(GachaListContainer container,int amount) {
		LotoMenu.GetInstance().ClickGachaButton(container,delegate {this.RunGacha(container,amount);
		},delegate {
				MyPageTransControl.Instance.Trans("ShopMenu",null);
			}
		);
	}
	
	private void _ReturnActionGachaListRenew() {
		MyPageTransControl.Instance.Back();
	}
	
	private void RunGacha(GachaListContainer container,int amount) {
		// Captured before the request as the current juel minus the gacha's price. With 500 juel
		// and a price of 50, this is 450.
		int prev_juel = dataContainer.UserBase.juel - container.value;
		int prev_money = dataContainer.UserBase.money;
		// Runs after SetUserBase has stored the response's user data. It writes the captured juel
		// and money back into UserBase, while the response's values stay in GachaNewJuel and
		// GachaNewMoney. The retry delegate passed to the animation page restarts the same
		// purchase flow.
		Action run_gacha_response = delegate() {
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;
			Action retry = delegate() {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				this._ClickGachaButton(container,amount);
			};

			Action open_anim = delegate() {
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				MyPageTransControl.Instance.Trans("LotoAnimMenu",new MyPageTransControl.LOTO_ANIM_INFO(this._ReturnActionGachaListRenew,LotoMenuResultList.ResultType.Select,LotoAnimMenu.LOTO_STONE.Rare,dataContainer.GetRarest(dataContainer.GachaResultList),retry));
			};
		
			LotoMenu.GetInstance().GetMyPage(open_anim);
		};
		Action<CalreTo.LordeNo.RunGachaResponse> on_response = delegate(CalreTo.LordeNo.RunGachaResponse res) {
			dataContainer.GachaResultList = res.GachaCardList.ToArray();
			dataContainer.GachaNewJuel = res.UserBase.First().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			dataContainer.GachaBonusItem = res.PresentList.ToArray();
			dataContainer.SetUserBase(res.UserBase.First());
			dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake();
			// Instantiates a loader from the Resources prefab and preloads the image URL for each
			// result card, in result order.
			AssetBundleLoader simpleLoader = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			AssetBundleLoader ab_loader = UnityEngine.Object.Instantiate<AssetBundleLoader>(simpleLoader);
			string[] m_list = new string[dataContainer.GachaResultList.Length];
			for(int i = 0 ; i < dataContainer.GachaResultList.Length ; i++) {
				m_list[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno,0);
			}
			
			ab_loader.LoadAssetBundles(m_list,0,true);
			run_gacha_response();
		};
		LoadingIcon.Instance.ON(null);
		// The third argument is 0 for a priced gacha and 1 when container.value is 0.
		MyPageConnectAPI.RunGacha.Request(container.gacha_id,amount,container.value != 0?0:1,on_response);
	}
	
	/// <summary>
	/// The order matters: the layout entry supplies the asset paths and lock IDs, and
	/// MyGachaContainer supplies the limit dates. Each fetch is awaited before the next starts, and
	/// only then is the state set to WAIT.
	/// </summary>
	private IEnumerator _Load() {
		MyState = STATE.CONNECT;
		this.GetSelectGachaInfo();
		do {
			yield return null;}
		while(MyState == STATE.CONNECT);
		
		if(this.MySelectGachaContainer == null) {
			yield break;
		}
		
		// Rebuilt from the layout entry; RenewMySelect checks slot card IDs against this list.
		MyLockIDList.Clear();
		for(int i = 0 ; i < this.MySelectGachaContainer.LockID.Length ; i++) {
			this.MyLockIDList.Add(this.MySelectGachaContainer.LockID[i].UnitID);
		}
		
		// Move is called before the asset loads, and ComeBack after the content is shown.
		MyLoaderManager.Move();
		this.MySelectAtlasLoad.Load(this.MySelectGachaContainer.AtlasPath);
		this.MySelectBGLoad.Load(this.MySelectGachaContainer.BGPath);
		while(!isAssetLoad) {
			yield return null;}
		
		// The background loader's target object is activated only after both loads have finished.
		Global.SetActiveCompletion(MySelectBGLoad.TargetObject,true);
		this.GetGachaLineup();
		while(MyLineupList == null) {
			yield return null;}
		
		MyGachaContainer = Array.Find(dataContainer.GachaList,(GachaListContainer x) => {return x.gacha_id == this.My1GachaID;});
		MySelectUnitList = null;
		this.SelectGachaGetUnitList();
		while(MySelectUnitList == null) {
			yield return null;}
		
		MySelectLineupList = null;
		this.GetSelectGachaLineup();
		while(MySelectLineupList == null) {
			yield return null;}
		
		this.MyLockIconWidget.depth = 30;
		MyState = STATE.WAIT;
		if(MySelectGachaContainer.LimitShow)
		{
			Global.SetActiveCompletion(MyLimitFrameObject,true);
			// The label's original text is cached on first use, so later formatting still finds
			// its placeholders. Arguments 0–2 are the start month, day and weekday; 3–5 are the
			// same for the end; 6–7 are the end hour and minute.
			if(MyBufferLimitLabel == string.Empty){
				MyBufferLimitLabel = MyLimitLabel.text;
			}
			
			DateTime start = Global.STime2CTime(MyGachaContainer.start_date_ut);
			DateTime end = Global.STime2CTime(MyGachaContainer.end_date_ut);
			MyLimitLabel.text = string.Format(MyBufferLimitLabel,start.Month,start.Day,Global.GetDayOfWeekJP(start),end.Month,end.Day,Global.GetDayOfWeekJP(end),end.Hour,end.Minute);
		
		} else {
			
			Global.SetActiveCompletion(MyLimitFrameObject,false);
		
		}
		
		Global.SetActiveCompletion(MyHideObject,true);
		MyLoaderManager.ComeBack();
	}
	
	/// <summary>
	/// When a help page exists for "SelectLoto", it opens with the key "SelectLoto" plus the gacha
	/// ID, and url and page are ignored. Otherwise a web view opens; a URL not starting with "http"
	/// is prefixed with dataContainer.InfoURL. Its close callback clears MyWebViewObject, so
	/// BackAction stops intercepting. A tapped link closes the popup when ChangeMenu accepts it.
	/// Full mode hides the MainMenu root while open and restores it afterwards.
	/// </summary>
	private void _ClickWebView(string url,int page) {
		if(HelpPagePopup.isHelpPage("SelectLoto")) {
			HelpPagePopup helpPopup =  HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			helpPopup.Open(HelpPagePopup.GetHelpPageFile("SelectLoto"),string.Format("SelectLoto{0}",My1GachaID));
		
		} else {
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("詳細",url.StartsWith("http")?url:string.Format("{0}{1}",dataContainer.InfoURL,url),delegate {MyWebViewObject = null;}).SetURLParameter(string.Format("&page={0}",page)).SetReceiver(delegate(string link) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(MainMenu.GetInstance().ChangeMenu(link,LotoMenu.GetInstance()))
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
				
			}).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f),60,0)).SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(delegate {Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot,false);},delegate {Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot,true);})));
		}
		
	}
	
	/// <summary>
	/// Parents the clone under the lock panel and copies the slot's localPosition. The list lets
	/// RenewMySelect destroy the clone on the next rebuild.
	/// </summary>
	private void _CreateLockIcon(Transform to) {
		GameObject lockIcon =  Instantiate(this.MyLockIconParent);
		lockIcon.transform.SetParent(this.MyLockPanelTransform);
		lockIcon.transform.localPosition = to.localPosition;
		lockIcon.transform.localScale = Vector3.one;
		lockIcon.SetActive(true);
		this.MyLockIconList.Add(lockIcon);
	}
	
	private void _CreateEmptyUnit(Transform to) {
		GameObject emptyUnit =  Instantiate(this.MyEmptyUnitParent);
		emptyUnit.transform.SetParent(this.MyLockPanelTransform);
		emptyUnit.transform.localPosition = to.localPosition;
		emptyUnit.transform.localScale = Vector3.one;
		emptyUnit.SetActive(true);
		this.MyEmptyUnitList.Add(emptyUnit);
	}
	
	private void OpenSelectWindow() {
		MySelectGachaSelectWindow.gameObject.SetActive(true);
		this.MySelectGachaSelectWindow.Set(this);
	}
	
	/// <summary>
	/// Returns true for an empty list as well.
	/// </summary>
	private bool CheckAllSelect() {
		for(int i = 0 ; i < MySelectUnitList.Count ; i++) {
			if(MySelectUnitList[i] == null) {
				return false;
			}
			
		}
		
		return true;
	}
	
	/// <summary>
	/// The two templates are kept inactive so that only their clones, which _CreateLockIcon and
	/// _CreateEmptyUnit activate, are visible.
	/// </summary>
	private void Awake() {
		this.MySelectGachaSelectWindow.gameObject.SetActive(false);
		this.MyEmptyUnitParent.SetActive(false);
		this.MyLockIconParent.SetActive(false);
	}
	
	public void Update() {
	}
	
	[SerializeField]
	private int MyR6SelectValue = 4;
	/// <summary>
	/// Holds the limit label's original format text; empty until _Load first reads it.
	/// </summary>
	private string MyBufferLimitLabel = string.Empty;
	[SerializeField]
	private GameObject MyHideObject;
	[SerializeField]
	private LoaderManager MyLoaderManager;
	[SerializeField]
	private UISprite[] MyCommonSprites;
	[SerializeField]
	private UISprite[] MyCommon2Sprites;
	[SerializeField]
	private UISprite[] MyLotoSprites;
	[SerializeField]
	private UISprite[] MyLotoCommonSprites;
	[SerializeField]
	private UILabel[] MyLabels;
	[SerializeField]
	private GameObject MyLimitFrameObject;
	[SerializeField]
	private UILabel MyLimitLabel;
	[SerializeField]
	private AssetBundleLoadAtlas MySelectAtlasLoad;
	[SerializeField]
	private AssetBundleLoadObject MySelectBGLoad;
	[SerializeField]
	private FaceIconBase_v2[] MySelectFaceIcons;
	[SerializeField]
	private SelectGachaSelectWindow MySelectGachaSelectWindow;
	[SerializeField]
	private Transform MyLockPanelTransform;
	[SerializeField]
	private GameObject MyEmptyUnitParent;
	[SerializeField]
	private GameObject MyLockIconParent;
	[SerializeField]
	private UIWidget MyLockIconWidget;
	/// <summary>
	/// Written by _Load and the layout callback; read by every input handler and by BackAction.
	/// </summary>
	private STATE MyState;
	private List<GameObject> MyEmptyUnitList = new List<GameObject>();
	private List<int> MyLockIDList = new List<int>();
	private List<GameObject> MyLockIconList = new List<GameObject>();
	private SelectGachaContainer MySelectGachaContainer;
	private int My1GachaID;
	private int My10GachaID;
	private GameObject MyWebViewObject;
	private GachaListContainer MyGachaContainer;
	private List<GachaDetailCardContainer> MyLineupList;
	private List<MasterCardContainer> MySelectUnitList;
	private List<GachaDetailCardContainer> MySelectLineupList;
}

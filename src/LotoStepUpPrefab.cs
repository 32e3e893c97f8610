/*
 * Drives a step-up lottery page as a small state machine. StartUp records the single-draw and
 * ten-draw gacha IDs, hides the page and runs _Load on MainMenu. _Load fetches the current step-up
 * state, waits for its art, shows the stage, step and meter that state describes, then enters
 * WAIT, or MATER_UP after a draw. Button handlers act only in WAIT. RunGacha stores the post-draw
 * state in MyAfterContainer; once the meter animation closes, Update makes it the new
 * MyBeforeContainer and calls StartUp again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;

public class LotoStepUpPrefab : MonoBehaviour
{
	#region Serialize
	[SerializeField]
	private GameObject MyHideObject;

	[SerializeField]
	private LoaderManager MyLoaderManager;

	[SerializeField]
	private AssetBundleLoadAtlas MyStepUpAtlasLoad;

	[SerializeField]
	private AssetBundleLoadObject MyStepUpBGLoad;

	[SerializeField]
	private AssetBundleLoadObject MyStepUpMaterLoad;

	[SerializeField]
	private GameObject MyStage1Object;

	[SerializeField]
	private AssetBundleLoadObject[] MyStage1StepOnLoads;

	[SerializeField]
	private GameObject[] MyStage1StepOffObjects;

	[SerializeField]
	private GameObject MyStage2Object;

	[SerializeField]
	private AssetBundleLoadObject[] MyStage2StepOnLoads;

	[SerializeField]
	private GameObject[] MyStage2StepOffObjects;

	[SerializeField]
	private UISlider MyMaterSlider;

	[SerializeField]
	private float[] MyMaterSliderValue;

	[SerializeField]
	private GameObject MyMaterDefaultObject;

	[SerializeField]
	private AssetBundleLoadObject MyMaterMaxLoad;

	[SerializeField]
	private GameObject[] MyGacha10UseValueObjects;

	[SerializeField]
	private GameObject[] MyGacha10StateIconObjects;

	[SerializeField]
	private GameObject MyGacha10MessageFrameObjects;

	[SerializeField]
	private GameObject[] MyGacha10MessageObjects;

	[SerializeField]
	private UIPanel	m_FadePanel1;		//!< 演出パネル

	[SerializeField]
	private UIPanel	m_FadePanel2;		//!< 演出パネル

	[SerializeField]
	private iTween.EaseType	m_FadeOut	= iTween.EaseType.easeOutQuad;

	[SerializeField]
	private float	m_FadeOutSecond		= 0.05f;

	[SerializeField]
	private iTween.EaseType	m_FadeIn;

	[SerializeField]
	private float	m_FadeInSecond		= 0.15f;
	#endregion

	#region Serialize

	/// <summary>
	/// 対象パネル
	/// </summary>
	private UIPanel m_TargetPanel;
	#endregion

	#region Enum
	/// <summary>
	/// Load progress: _Load sets CONNECT, the server reply sets GET, Update sets LOAD before
	/// restarting, and _Load ends in WAIT (idle, input accepted) or MATER_UP (meter animation
	/// playing).
	/// </summary>
	public enum STATE
	{
		STARTUP,
		CONNECT,
		GET,
		LOAD,
		WAIT,
		MATER_UP
	}
	#endregion


	#region Member
	private StepUpGachaInfoContainer MyStepUpGachaInfoContainer;

	/// <summary>
	/// True once both the atlas and the background bundle report finished; _Load polls this every
	/// frame.
	/// </summary>
	public bool isAssetLoad
	{
		get
		{
			return (MyStepUpAtlasLoad.isEnd && MyStepUpBGLoad.isEnd);
		}
	}
	public bool isWait
	{
		get
		{
			return (MyState == STATE.WAIT);
		}
	}

	private STATE MyState;
	/// <summary>
	/// Set by StartUp and kept so that Update can restart the page with the same pair of IDs.
	/// </summary>
	private int My1GachaID;
	private int My10GachaID;
	/// <summary>
	/// Set while a web view popup is open; the popup's close callback clears it, which BackAction
	/// relies on.
	/// </summary>
	private GameObject MyWebViewObject;
	/// <summary>
	/// Runs the coroutine on MainMenu rather than on this component, and keeps MyHideObject hidden
	/// until _Load has laid everything out. Calling it again reloads the page for new state.
	/// </summary>
	public void StartUp(int gacha1, int gacha10)
	{
		My1GachaID = gacha1;
		My10GachaID = gacha10;
		Global.SetActiveCompletion(MyHideObject, false);
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	public void PressCall_Click(string code)
	{
		switch(code)
		{
		// Both stage buttons start a cross-fade: the chosen panel fades out, then OnChangeFade
		// swaps the stages and fades the other panel in.
		case "NextStageButton":
			if(MyState == STATE.WAIT)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				m_TargetPanel	= m_FadePanel1;
				OnChangeFade("FADE_OUT");
			}
			break;
		case "BackStageButton":
			if(MyState == STATE.WAIT)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				m_TargetPanel	= m_FadePanel2;
				OnChangeFade("FADE_OUT");
			}
			break;
		case "StepUp1Button":
			if(MyState == STATE.WAIT)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// Finds the entry whose gacha_id matches the single-draw ID; ClickGachaButton
				// receives one callback that runs the draw and one that moves to ShopMenu.
				GachaListContainer _container = Array.Find(dataContainer.GachaList, (GachaListContainer x)=>{return x.gacha_id == My1GachaID;});
				LotoMenu.GetInstance().ClickGachaButton(_container, ()=>{RunGacha(_container, 1);}, ()=>{MyPageTransControl.Instance.Trans("ShopMenu");});
			}
			break;
		case "StepUp10Button":
			if(MyState == STATE.WAIT)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// Same flow as the single-draw button, but the entry is found by the ten-draw ID.
				GachaListContainer _container = Array.Find(dataContainer.GachaList, (GachaListContainer x)=>{return x.gacha_id == My10GachaID;});
				LotoMenu.GetInstance().ClickGachaButton(_container, ()=>{RunGacha(_container, 1);}, ()=>{MyPageTransControl.Instance.Trans("ShopMenu");});
			}
			break;
		case "UnitListButton":
			if(MyState == STATE.WAIT)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LotoProductListMenuID", My10GachaID);
			}
			break;
		case "MaterButton":
			if(MyState == STATE.WAIT)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// Activates the meter animation object and opens it on the current state;
				// BackAction can close it again.
				Global.SetActiveCompletion(MyStepUpGachaAnimControl.gameObject, true);
				MyStepUpGachaAnimControl.Open(MyBeforeContainer);
			}
			break;
		case "HelpWebViewButton":
			PressCall_ClickWebView(MyStepUpGachaInfoContainer.HelpURL);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Uses a local help page keyed by the single-draw ID when one exists for StepUpLoto. Otherwise
	/// it opens a full-screen web view and prefixes url with dataContainer.InfoURL unless url
	/// already starts with http. Links tapped inside the web view change the menu, and the web view
	/// closes only if that change succeeds.
	/// </summary>
	public void PressCall_ClickWebView(string url)
	{
		if(MyState == STATE.WAIT)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (HelpPagePopup.isHelpPage("StepUpLoto"))
			{
				HelpPagePopup script = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
				script.Open(HelpPagePopup.GetHelpPageFile("StepUpLoto"), string.Format("StepUpLoto{0}", My1GachaID));
			}
			else
			{
				MyWebViewObject = Global.CreateWebViewObject();
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState().Set("詳細", (url.StartsWith("http"))? url: string.Format("{0}{1}",dataContainer.InfoURL, url), ()=>{MyWebViewObject = null;})
													.SetReceiver((string link) => 
														{
															CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
															if(MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()))
																MyWebViewObject.GetComponent<WebViewPopup>().Close();
														})
													.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
				);
			}
		}
	}

	public void _ReturnAction()
	{
		MyPageTransControl.Instance.Back();
	}

	public void _ReturnActionGachaListRenew()
	{
		MyPageTransControl.Instance.Back();
	}

	/// <summary>
	/// Returns true when the back press is handled here: always while the state is not WAIT, or
	/// when an open web view or an active meter animation gets closed. Returns false when nothing
	/// on this page is open.
	/// </summary>
	public bool BackAction()
	{
		if(MyState != STATE.WAIT)
			return true;

		if(MyWebViewObject != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		if(MyStepUpGachaAnimControl != null)
		{
			if(MyStepUpGachaAnimControl.isActive)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				MyStepUpGachaAnimControl.Close();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Asks the server for the step-up state, using My1GachaID unless it is -1, in which case
	/// My10GachaID is used. The reply goes into MyAfterContainer if that is already set (a draw
	/// just happened), otherwise into MyBeforeContainer. Any reply, even one with an error code,
	/// moves the state to GET, which releases the wait in _Load; a failed request retries through
	/// the PopupError handler.
	/// </summary>
	private void GetStepUp()
	{
		//ガシャ情報読み込み
		LoadingIcon.Instance.ON();
		dataContainer.Cm.setTask(dataContainer.Con.GetStepUp(My1GachaID != -1 ? My1GachaID : My10GachaID, new Action<GetStepUpResponse>(
			delegate(GetStepUpResponse res) {
				dataContainer.Cm.finish();
				
				switch (res.Rescode) {
				case 0:
					if(MyAfterContainer != null)
						MyAfterContainer = res.StepupInfo.First();
					else
						MyBeforeContainer = res.StepupInfo.First();
					break;

				default:
					PopupError.Open(null, null);
					break;
				}
				MyState = STATE.GET;
			}), PopupError.GetHandler(()=>{GetStepUp();}), null, null));
	}

	/// <summary>
	/// Parses the layout file as JSON and picks the entry whose KeyID equals My1GachaID, falling
	/// back to the entry with KeyID -1; the result supplies HelpURL for the help button.
	/// </summary>
	private void GetStepUpGachaInfo()
	{
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/StepUpGacha.txt", new Action<GetLayoutXmlResponse>(
			delegate(GetLayoutXmlResponse res) {
				WaitIcon.Stop();
				
				switch (res.Rescode) {
				case 0:
					MyStepUpGachaInfoContainer = JsonMapper.ToObject<List<StepUpGachaInfoContainer> >(res.XmlData).Find(x=>{return x.KeyID == My1GachaID;});
					if(MyStepUpGachaInfoContainer == null)
					{
						MyStepUpGachaInfoContainer = JsonMapper.ToObject<List<StepUpGachaInfoContainer> >(res.XmlData).Find(x=>{return x.KeyID == -1;});
					}
					break;

				default:
					PopupError.Open(null, null);
					break;
				}
				MyState = STATE.LOAD;
			}), PopupError.GetHandler(()=>{GetStepUpGachaInfo();}), null, null));
	}

	private void RunGacha(GachaListContainer gacha_list, int amount)
	{
		// _onResponse applies the server's new user base, but _runGachaResponse then restores the
		// pre-draw money and the pre-draw juel minus the draw price (e.g. 500 juel and price 50
		// give 450). The server's values stay in GachaNewJuel and GachaNewMoney.
		int _prevJuel = dataContainer.UserBase.juel - gacha_list.value;
		int _prevMoney = dataContainer.UserBase.money;

		Action _runGachaResponse = ()=>
		{
			dataContainer.UserBase.juel = _prevJuel;
			dataContainer.UserBase.money = _prevMoney;
			LotoMenu.GetInstance().GetMyPage(()=>
			{
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				// Opens the draw animation with the rarest drawn card and hands over
				// _ReturnActionGachaListRenew as the return action.
				MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(_ReturnActionGachaListRenew, LotoMenuResultList.ResultType.StepUp, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), null));
			});
		};

		// Stores the draw results, starts preloading each drawn card's image bundle, records the
		// post-draw step-up state, then runs _runGachaResponse.
		Action<RunGachaExResponse> _onResponse = (RunGachaExResponse res)=>
		{
			dataContainer.GachaResultList = res.GachaCardList.ToArray();
			dataContainer.GachaNewJuel = res.UserBase.First().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			dataContainer.GachaBonusItem = res.PresentList.ToArray();
			dataContainer.SetUserBase(res.UserBase.First());
			dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake();

			AssetBundleLoader _loaderPrefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			AssetBundleLoader _loader = Instantiate<AssetBundleLoader>(_loaderPrefab);
			string[] _urls = new string[dataContainer.GachaResultList.Length];
			for(int i = 0; i < dataContainer.GachaResultList.Length; ++i)
			{
				_urls[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno, 0);
			}
			_loader.LoadAssetBundles(_urls, 0, true);

			// A non-null MyAfterContainer makes the next _Load play the meter-up animation instead
			// of going straight to WAIT.
			MyAfterContainer = res.StepupInfo.First();
			_runGachaResponse();
		};

		LoadingIcon.Instance.ON();
		MyPageConnectAPI.RunGacha.Request(gacha_list.gacha_id, amount, _onResponse);
	}

	/// <summary>
	/// MyBeforeContainer is the state the page is drawn from; MyAfterContainer holds the post-draw
	/// state until Update promotes it.
	/// </summary>
	private StepUpGachaContainer MyBeforeContainer;
	private StepUpGachaContainer MyAfterContainer;
	/// <summary>
	/// Loaded once from MyStepUpMaterLoad and reused on later reloads.
	/// </summary>
	private StepUpGachaAnimControl MyStepUpGachaAnimControl;

	IEnumerator _Load()
	{
		MyState = STATE.CONNECT;
		GetStepUp();
		// Waits until the GetStepUp reply changes the state away from CONNECT.
		do
		{
			yield return null;
		} while(MyState == STATE.CONNECT);

		MyLoaderManager.Move();
		MyStepUpAtlasLoad.Load();
		MyStepUpBGLoad.Load();

		while(isAssetLoad == false)
		{
			yield return null;
		}

		// The meter animation prefab is loaded under the popup root only on the first pass; later
		// passes reuse the component.
		if(MyStepUpGachaAnimControl == null)
		{
			MyStepUpMaterLoad.hasParent = FrontmostCamera.instance.popupRoot.gameObject;
			MyStepUpMaterLoad.Load();
			
			do
			{
				yield return null;
			} while(!(MyStepUpMaterLoad.isEnd && MyStepUpMaterLoad.hasObject != null));
			
			MyStepUpGachaAnimControl = MyStepUpMaterLoad.hasObject.GetComponent<StepUpGachaAnimControl>();
		}

		// Waits for the atlas object itself, not just the finished flag, before handing it to the
		// animation control.
		do
		{
			yield return null;
		} while(!(MyStepUpAtlasLoad.isEnd && MyStepUpAtlasLoad.hasAtlas != null));
		MyStepUpGachaAnimControl.Set(MyStepUpAtlasLoad.hasAtlas);


		// Collects the loads started below, so that the page stays hidden until all of them end.
		List<AssetBundleLoadObject> _tempLoadList = new List<AssetBundleLoadObject>();

		// Stage 0 shows the first stage panel fully opaque and hides the second; any other stage
		// does the reverse. Only the step-on bundle at the index equal to step is loaded, and the
		// step-off object at that index is hidden while the others show. E.g. step 2 loads on-load
		// 2 and shows off-objects 0, 1 and 3 onward. The inactive stage shows all its off objects
		// and none of its on objects.
		if(MyBeforeContainer.stage == 0)
		{
			Global.SetActiveCompletion(MyStage1Object, true);
			m_FadePanel1.alpha = 1;
			Global.SetActiveCompletion(MyStage2Object, false);
			m_FadePanel2.alpha = 0;
			for(int i = 0; i < MyStage1StepOnLoads.Length; ++i)
			{
				if(MyBeforeContainer.step == i)
				{
					Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, true);
					MyStage1StepOnLoads[i].Load();
					_tempLoadList.Add(MyStage1StepOnLoads[i]);
				}
				else
					Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, false);
			}

			for(int i = 0; i < MyStage1StepOffObjects.Length; ++i)
			{
				Global.SetActiveCompletion(MyStage1StepOffObjects[i], (MyBeforeContainer.step == i)? false: true);
			}

			for(int i = 0; i < MyStage2StepOnLoads.Length; ++i)
			{
				Global.SetActiveCompletion(MyStage2StepOnLoads[i].hasParent, false);
			}
			for(int i = 0; i < MyStage2StepOffObjects.Length; ++i)
			{
				Global.SetActiveCompletion(MyStage2StepOffObjects[i], true);
			}
		}
		else
		{
			Global.SetActiveCompletion(MyStage1Object, false);
			m_FadePanel1.alpha = 0;
			Global.SetActiveCompletion(MyStage2Object, true);
			m_FadePanel2.alpha = 1;

			for(int i = 0; i < MyStage1StepOnLoads.Length; ++i)
			{
				Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, false);
			}
			for(int i = 0; i < MyStage1StepOffObjects.Length; ++i)
			{
				Global.SetActiveCompletion(MyStage1StepOffObjects[i], true);
			}

			for(int i = 0; i < MyStage2StepOnLoads.Length; ++i)
			{
				if(MyBeforeContainer.step == i)
				{
					Global.SetActiveCompletion(MyStage2StepOnLoads[i].hasParent, true);
					MyStage2StepOnLoads[i].Load();
					_tempLoadList.Add(MyStage2StepOnLoads[i]);
				}
				else
					Global.SetActiveCompletion(MyStage2StepOnLoads[i].hasParent, false);
			}

			for(int i = 0; i < MyStage2StepOffObjects.Length; ++i)
			{
				Global.SetActiveCompletion(MyStage2StepOffObjects[i], (MyBeforeContainer.step == i)? false: true);
			}
		}

		// A meter at or above the third threshold shows the max effect. Otherwise the slider is
		// placed piecewise linearly between the three thresholds and the three slider values, so
		// meter_max and MyMaterSliderValue each need at least three entries. E.g. thresholds 10,
		// 30, 60, slider values 0.3, 0.6, 1.0 and meter 20 fall in the second band: alpha =
		// (20-10)/(30-10) = 0.5, value = 0.3 + 0.3 × 0.5 = 0.45.
		if(MyBeforeContainer.meter_value >= MyBeforeContainer.meter_max[2])
		{
			Global.SetActiveCompletion(MyMaterDefaultObject, false);
			Global.SetActiveCompletion(MyMaterMaxLoad.gameObject, true);
			MyMaterMaxLoad.Load();
			_tempLoadList.Add(MyMaterMaxLoad);
		}
		else
		{
			Global.SetActiveCompletion(MyMaterDefaultObject, true);
			Global.SetActiveCompletion(MyMaterMaxLoad.gameObject, false);

			if(MyBeforeContainer.meter_value <= MyBeforeContainer.meter_max[0])
			{
				float _alpha = (float)MyBeforeContainer.meter_value / MyBeforeContainer.meter_max[0];
				MyMaterSlider.value = MyMaterSliderValue[0] * _alpha;
			}
			else if(MyBeforeContainer.meter_value <= MyBeforeContainer.meter_max[1])
			{
				float _alpha = (float)(MyBeforeContainer.meter_value - MyBeforeContainer.meter_max[0]) / (MyBeforeContainer.meter_max[1] - MyBeforeContainer.meter_max[0]);
				MyMaterSlider.value = MyMaterSliderValue[0] + (MyMaterSliderValue[1] - MyMaterSliderValue[0]) * _alpha;
			}
			else if(MyBeforeContainer.meter_value <= MyBeforeContainer.meter_max[2])
			{
				float _alpha = (float)(MyBeforeContainer.meter_value - MyBeforeContainer.meter_max[1]) / (MyBeforeContainer.meter_max[2] - MyBeforeContainer.meter_max[1]);
				MyMaterSlider.value = MyMaterSliderValue[1] + (MyMaterSliderValue[2] - MyMaterSliderValue[1]) * _alpha;
			}
		}

		// Only the cost label and the state icon for the current step are shown.
		for(int i = 0; i < MyGacha10UseValueObjects.Length; ++i)
		{
			Global.SetActiveCompletion(MyGacha10UseValueObjects[i], (MyBeforeContainer.step == i)? true: false);
		}
		for(int i = 0; i < MyGacha10StateIconObjects.Length; ++i)
		{
			Global.SetActiveCompletion(MyGacha10StateIconObjects[i], (MyBeforeContainer.step == i)? true: false);
		}

		// The message frame stays hidden on stage 0; on other stages it appears only if a message
		// object exists at the current step index.
		if(MyBeforeContainer.stage == 0)
		{
			Global.SetActiveCompletion(MyGacha10MessageFrameObjects, false);
		}
		else
		{
			Global.SetActiveCompletion(MyGacha10MessageFrameObjects, false);
			for(int i = 0; i < MyGacha10MessageObjects.Length; ++i)
			{
				if(MyBeforeContainer.step == i)
				{
					Global.SetActiveCompletion(MyGacha10MessageFrameObjects, true);
					Global.SetActiveCompletion(MyGacha10MessageObjects[i], true);
				}
				else
				{
					Global.SetActiveCompletion(MyGacha10MessageObjects[i], false);
				}
			}
		}

		//読み込み待機
		bool _end;
		// _end means "still loading": it stays true while any collected load is unfinished.
		// Yielding first gives newly started loads a frame to begin.
		do {
			yield return null;
			_end = false;
			foreach(AssetBundleLoadObject _load in _tempLoadList)
			{
				if(_load.isEnd == false)
				{
					_end = true;
					break;
				}
			}
		} while(_end);

		// After a draw, the meter animation runs from the old state to the new one and Update
		// watches it in MATER_UP; otherwise the page is ready for input.
		if(MyAfterContainer != null)
		{
			Global.SetActiveCompletion(MyStepUpGachaAnimControl.gameObject, true);
			MyStepUpGachaAnimControl.MaterUp(MyBeforeContainer, MyAfterContainer);
			MyState = STATE.MATER_UP;
		}
		else
		{
			MyState = STATE.WAIT;
		}

		Global.SetActiveCompletion(MyHideObject, true);

		MyLoaderManager.ComeBack();


		yield break;
	}

	/// <summary>
	/// Target of iTween's onupdate: writes each tweened value to the panel currently being faded.
	/// </summary>
	private void OnFrameAlpha( float alpha )
	{
		m_TargetPanel.alpha	= alpha;
	}

	/// <summary>
	/// FADE_OUT tweens the target panel's alpha to 0 and, on completion, calls this method again
	/// with FADE_IN. FADE_IN swaps the active stage, switches the target to the other panel and
	/// tweens its alpha to 1. Any iTween already on the panel is destroyed first, so an older tween
	/// stops driving the alpha.
	/// </summary>
	private void OnChangeFade( string state )
	{
		Hashtable _hash =	new Hashtable();
		iTween _iTween_ =	m_TargetPanel.gameObject.GetComponent<iTween>();

		if( _iTween_ != null )
		{
			Destroy( _iTween_ );
		}
		
		switch( state )
		{
		case "FADE_OUT":
			
			_hash.Add( "from",				m_TargetPanel.alpha );
			_hash.Add( "to",				0.0f );
			_hash.Add( "time",				m_FadeOutSecond );
			_hash.Add( "easetype",			m_FadeOut );
			_hash.Add( "onupdate",			"OnFrameAlpha" );
			_hash.Add( "onupdatetarget",	this.gameObject );
			_hash.Add( "oncomplete",		"OnChangeFade" );
			_hash.Add( "oncompletetarget",	this.gameObject );
			_hash.Add( "oncompleteparams",	"FADE_IN" );
			
			iTween.ValueTo( m_TargetPanel.gameObject, _hash );
			break;

		case "FADE_IN":

			// Fading out panel 1 shows stage 2 and fades in panel 2; any other target returns to
			// stage 1 and panel 1.
			if(m_TargetPanel == m_FadePanel1)
			{
				Global.SetActiveCompletion(MyStage1Object, false);
				Global.SetActiveCompletion(MyStage2Object, true);
				m_TargetPanel	= m_FadePanel2;
			}
			else
			{
				Global.SetActiveCompletion(MyStage1Object, true);
				Global.SetActiveCompletion(MyStage2Object, false);
				m_TargetPanel	= m_FadePanel1;
			}

			_hash.Add( "from",				m_TargetPanel.alpha );
			_hash.Add( "to",				1.0f );
			_hash.Add( "time",				m_FadeInSecond );
			_hash.Add( "easetype",			m_FadeIn );
			_hash.Add( "onupdate",			"OnFrameAlpha" );
			_hash.Add( "onupdatetarget",	this.gameObject );
			
			iTween.ValueTo( m_TargetPanel.gameObject, _hash );
			break;
		}

	}

	// Update is called once per frame
	public void Update()
	{
		switch(MyState)
		{
		case STATE.WAIT:
			break;
		// When the meter animation closes, the after-state becomes the new base and the page
		// loads again for it.
		case STATE.MATER_UP:
			if(MyStepUpGachaAnimControl.isActive == false)
			{
				MyState = STATE.LOAD;
				MyBeforeContainer = new StepUpGachaContainer(MyAfterContainer);
				MyAfterContainer = null;
				// StartUp hides the page and reruns _Load, whose GetStepUp now fills
				// MyBeforeContainer because MyAfterContainer is null.
				StartUp(My1GachaID, My10GachaID);
			}
			break;
		default:
			break;
		}
	}
	#endregion
}

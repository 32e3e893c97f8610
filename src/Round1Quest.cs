/*
 * Runs the event-quest menu screen. Initialize chains three asynchronous steps: fetch the event's
 * top data from the server, fetch a layout XML that lists asset bundles, then load those bundles
 * one at a time. Only then does m_InitializeEnd let IsInitializeEnd pass. Begin then builds the
 * view: it applies the loaded atlas, places the background, creates banner sprites, wires the
 * buttons and starts the auto-scrolling coroutine. m_LocalAssets is shared by the XML parser, the
 * bundle loader and Begin, so the steps must run in that order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.LordeNo;
using System.Xml;

public class Round1Quest : MenuBaseSingleton<Round1Quest> {

	// この選択されているイベントクエストID
	private int m_EventID = -1;

	[SerializeField]
	UICenterOnChild m_CenterOnChild;
	[SerializeField]
	Transform m_BGPivot;
	[SerializeField]
	Transform m_SBannerPivot;
	[SerializeField]
	GridItemList m_GridItemList;
	[SerializeField]
	UIScrollView m_ScrollView;
	[SerializeField]
	ScrollButton m_ScrollButton;

	/// <summary>
	/// Copy of the support user list taken from the latest GetEventRoundOneTop response.
	/// </summary>
	LitJson.CalreTo.SupportUserListContainer[] m_SupportUserList;

	// 取得中、読込中のリソース
	UIAtlas m_Atlas;
	/// <summary>
	/// SetClickButtons and MoveArrow index this dictionary by fixed keys such as StartButton and
	/// ArrowRight. Those entries must exist, or a KeyNotFoundException is thrown.
	/// </summary>
	Dictionary<string, OnClickCallAction> m_Clicks;
	Dictionary<string, UISprite> m_Sprites;
	/// <summary>
	/// Set only at the end of the load chain. IsInitializeEnd reports false until then.
	/// </summary>
	bool m_InitializeEnd = false;

	// 今回の外部ファイル
	Dictionary<string, LocalAsset> m_LocalAssets;

	/// <summary>
	/// Non-null while a web view popup is open. The popup's close callback resets it, and Prev
	/// closes the popup before leaving the screen.
	/// </summary>
	GameObject MyWebViewObject;

	/// <summary>
	/// 今回のクエストのReference
	/// </summary>
	/// <param name="event_id"></param>
	/// <returns></returns>
	public static Round1Quest GetInstance(int event_id) {
		// The event id is stored only when the base lookup returns an instance, so Initialize
		// later sees either this id or -1.
		Round1Quest ret = MenuBaseSingleton<Round1Quest>.GetInstance("Prefabs/MyPage/Quest/Round1Quest");
		if (ret != null) {
			ret.m_EventID = event_id;
		}
		return ret;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		// Components are gathered before the object is deactivated, so Begin and SetAtlas can
		// reach them by key later.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, true);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, true);

		gameObject.SetActive( false );
	}

	/// <summary>
	/// Runs every frame until stopped and auto-advances the banner once more than 5 seconds pass
	/// without dragging or a change of the centred item. Both of those reset the timer: if the user
	/// drags to item 2 at t=0, the next automatic Next happens just after t=5.
	/// </summary>
	System.Collections.IEnumerator BannerMove()
	{
		DateTime last = DateTime.Now;
		int prev_index = -1;
		while(true) {
			if(m_ScrollView.isDragging) {
				last = DateTime.Now;
			} else if( (DateTime.Now - last).TotalSeconds > 5) {
				m_GridItemList.Next(true);
				last = DateTime.Now;
			}

			int index = m_GridItemList.GetCenterObjectIndex();
			if(index != prev_index) {
				last = DateTime.Now;
				prev_index = index;
				// The scroll indicator is refreshed only when the centred index actually changes.
				m_ScrollButton.Update(index);
			}

			yield return null;
		}
	}

	public override void Initialize() {
		m_InitializeEnd = false;

		if(m_EventID == -1) {
			// 最後のイベントを対象
			LitJson.CalreTo.EventQuestContainer eq = Array.FindLast(dataContainer.Round1Quest, (x) => x != null );
			m_EventID = eq.eventdata.questlist_event_id;
		}

		// The nesting fixes the order. LoadLocalAsset reads m_LocalAssets, which only the XML step
		// fills in.
		GetEventRoundOneTop( () => {
			LoadXml( () => {
				LoadLocalAsset( () => {
					m_InitializeEnd = true;
				});
			});
		});
	}

	/// <summary>
	/// A cancelled initialisation reports false even after loading has finished.
	/// </summary>
	public override bool IsInitializeEnd() {
		if (IsInitializeCancel()) {
			return false;
		}
		if (m_InitializeEnd == false) {
			return false;
		}
		return base.IsInitializeEnd();
	}

	#region Loader

	void GetEventRoundOneTop(Action complete) {
		// Declared as null first so the lambda can pass itself to PopupError.GetHandler as the
		// retry action.
		Action get_round1_data = null;
		get_round1_data = () => {
			WaitIcon.Go();

			dataContainer.Cm.setTask(
				dataContainer.Con.GetEventRoundOneTop(
					m_EventID,
					(GetEventRoundOneTopResponse getEventRoundOneTopRes) => {
						Debug.Log("GetEventRoundOneTop Complete.\n");
						// Only the first quest in the list becomes the current event quest.
						dataContainer.CurrentEventQuest = getEventRoundOneTopRes.EventQuestList[0];
						m_SupportUserList = getEventRoundOneTopRes.SupportUserList.ToArray();
						var spcards = getEventRoundOneTopRes.SpCardList.ToArray();
						// Card ids are rewritten to their list positions before the deck update,
						// so three cards get 0, 1 and 2.
						for(int i=0; i<spcards.Length; i++) {
							spcards[i].user_card_id = i;
						}
						dataContainer.UpdateUserExDeck(spcards);

						if (complete != null) {
							complete();
						}
						dataContainer.Cm.finish();
					},
					PopupError.GetHandler(get_round1_data),
					() => { },
					WaitIcon.Progress
				)
			);
		};

		get_round1_data();
	}

	void LoadLocalAsset(Action compete) {
		// The loader consumes its list by removing the head, so it works on a copy. The LocalAsset
		// objects themselves are shared, which means the m_Obj values it sets are visible through
		// m_LocalAssets in Begin.
		List<LocalAsset> local_assets = new List<LocalAsset>(m_LocalAssets.Values);
		LoadAssetBundles(local_assets, compete);
	}

	/// <summary>
	/// チップデータもフロアデータも一つづつ取得する。取得後取得リストから削除
	/// </summary>
	/// <param name="local_assets">ローカルの必要チップデータ</param>
	void LoadAssetBundles(List<LocalAsset> local_assets, Action compete) {
		// An empty list ends the recursion and is the only place the completion action runs.
		if (local_assets.Count == 0) {
			if (compete != null) {
				compete();
			}
			return;
		}

		// Dispatches on the head's object_type. An unrecognised type, including the empty string
		// stored when the XML omits object_type, returns without loading or calling compete.
		switch(local_assets[0].m_ObjType) {
		case "UIAtlas":
			LoadAssetBundle<UIAtlas>(local_assets, compete);
			break;
		case "UITexture":
			LoadAssetBundle<UITexture>(local_assets, compete);
			break;
		case "GameObject":
			LoadAssetBundle(local_assets, compete);
			break;
		case "AudioSource":
			LoadAssetBundle<AudioSource>(local_assets, compete);
			break;
		default:
			break;
		}
	}
	void LoadAssetBundle(List<LocalAsset> local_assets, Action complete_act) {
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(local_assets[0].m_FileName,
			(UnityEngine.Object asset) => {
				// Unity's overloaded equality makes this false once the menu is destroyed, so a
				// late callback neither stores the asset nor continues the chain.
				if (this != null && gameObject != null) {
					local_assets[0].m_Obj = asset;
					local_assets.RemoveAt(0);
					LoadAssetBundles(local_assets, complete_act);
				}
			}
		);
	}
	void LoadAssetBundle<T>(List<LocalAsset> local_assets, Action complete_act) where T : UnityEngine.Component {
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(local_assets[0].m_FileName,
			(UnityEngine.Object asset) => {
				if(this != null && gameObject != null) {
					// The loaded asset is cast to GameObject. The component is searched on the
					// root first, then in its children.
					GameObject obj = (GameObject)asset;
					T comp = obj.GetComponent<T>();
					if(comp == null) {
						comp = obj.GetComponentInChildren<T>();
					}
					// When no component is found, m_Obj stays null, but the entry is still removed
					// and loading continues.
					if(comp != null) {
						local_assets[0].m_Obj = comp;
					}
					local_assets.RemoveAt(0);
					LoadAssetBundles(local_assets, complete_act);
				}
			}
		);
	}
	#endregion

	#region　表示物定義

	public override void Begin() {
		gameObject.SetActive(true);

		// Waitアイコン停止
		WaitIcon.Stop();

		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.EventQuest );

		// アトラスType確定
		LocalAsset asset;
		// If the Atlas entry is missing or is not a UIAtlas, m_Atlas keeps its previous value.
		if(m_LocalAssets.TryGetValue("Atlas", out asset)) {
			UIAtlas atlas = asset.m_Obj as UIAtlas;
			if( atlas != null) {
				m_Atlas = atlas;
			}
		}
		if(m_LocalAssets.TryGetValue("BG", out asset)) {
			if(asset != null && asset.m_Obj != null) {
				// The background is instantiated at the origin and parented without keeping world
				// position, so it takes its placement from m_BGPivot.
				GameObject g = Instantiate(asset.m_Obj, Vector3.zero, Quaternion.identity) as GameObject;
				if(g != null) {
					g.transform.SetParent(m_BGPivot, false);
				}
			}
		}

		MenuStatusBar.GetInstance().SetHpExpBar_Return(()=> {
			MyPageTransControl.Instance.Trans("EventQuestMenu", true);
		});

		SetAtlas(m_Atlas);
		SetClickButtons();
		MoveArrow();

		StartCoroutine(BannerMove());

		// アトラスからSリストを作成
		UIWrapContent wrap = m_SBannerPivot.GetComponent<UIWrapContent>();
		int wrap_size = wrap.itemSize;

		// The number of atlas sprites with this prefix decides the banner count. The names are
		// rebuilt from the index plus one: three matches give about1 to about3 at x = 0, itemSize
		// and 2 × itemSize.
		List<UISpriteData> s_sprites = m_Atlas.spriteList.FindAll((x) => x.name.StartsWith( "tx_e_round1_about" ));
		for (int i = 0; i < s_sprites.Count; i++) {
			UISprite obj;
			// Existing children are reused before new GameObjects are created. Children beyond the
			// sprite count are left untouched.
			if (i < m_SBannerPivot.childCount) {
				obj = m_SBannerPivot.GetChild(i).GetComponent<UISprite>();
			} else {
				GameObject b = new GameObject("SBanner" + i);
				obj = b.AddComponent<UISprite>();
				b.transform.SetParent(m_SBannerPivot, false);
			}

			int n = i + 1;
			obj.atlas = m_Atlas;
			obj.spriteName = "tx_e_round1_about" + n;
			obj.autoResizeBoxCollider = true;
			obj.MakePixelPerfect();
			obj.transform.localPosition = new Vector3( wrap_size * i, 0.0f, 0.0f );
		}

		// The grid and scroll button are initialised after the banners exist, so they see the
		// final set and count.
		m_GridItemList.Init();
		m_ScrollButton.Initialize( s_sprites.Count );
		m_CenterOnChild.Recenter();
	}
	void SetAtlas(UIAtlas atlas)
	{
		string[] sprite_keys = new string[]{
			"DetailImage",			// 詳細ボタン
			"RewardImage",			// 報酬ボタン
			"LBanner",				// Lバナー
			"StartButtonImage",		// クエスト開始ボタン
			"QuestRule"				// クエスト概要文
		};
		// Keys with no matching sprite are skipped.
		Array.ForEach(sprite_keys, (x) => {
			UISprite s;
			if(m_Sprites.TryGetValue(x, out s)) {
				s.atlas = atlas;
			}
		});
	}
	void SetClickButtons() {
		// The quest type is set to Round1 before moving to the friend selection menu.
		m_Clicks["StartButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			dataContainer.QuestTypeID = dataContainer.QuestType.Round1;
			MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
		};
		m_Clicks["DetailButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenWebView("webview_html/event/collabo/round1.php", "0", "イベント注意事項");
		};
		SetRewardButton();
		m_Clicks["ArrowRight"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next(true);
		};
		m_Clicks["ArrowLeft"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev(true);
		};
	}

	/// <summary>
	/// WebViewをサーバーから取得。直指定に限る
	/// </summary>
	/// <param name="base_url"></param>
	/// <param name="page"></param>
	/// <param name="title"></param>
	void OpenWebView(string base_url, string page, string title) {
		// WebView開始
		MyWebViewObject = Global.CreateWebViewObject();
		// The page URL is InfoURL followed by base_url, with the page number appended as a query
		// parameter.
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState().Set(
				title,
				dataContainer.InfoURL + base_url,
				() => { MyWebViewObject = null; }
			).SetURLParameter(string.Format("&page={0}", page)
			).SetReceiver((string link) => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// The popup closes only when MainMenu accepts the tapped link as a menu change.
				if (MainMenu.GetInstance().ChangeMenu(link, Manager) == true) {
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			}
			).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0)
			).SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => {
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
			}, 
				() => {
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
			}))
			);
	}

	/// <summary>
	/// Installs the handler only when none is set. The handler clears itself on tap, so repeated
	/// taps cannot subscribe twice before OnPackageCheckResult re-arms it.
	/// </summary>
	void SetRewardButton() {
		if (m_Clicks["RewardButton"].m_Action == null) {
			m_Clicks["RewardButton"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_Clicks["RewardButton"].m_Action = null;

				AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
				AndroidNativeUtility.Instance.CheckIsPackageInstalled("com.Round1");
			};
		}
	}

	// 矢印の移動の設定
	void MoveArrow() {
		// Both arrows start at ±218 and ping-pong to ±208, taking 0.5 s each way with sine easing.
		Transform right = m_Clicks["ArrowRight"].transform;
		right.localPosition = new Vector3( 218.0f, 0.0f, 0.0f);
		Hashtable hashL = new Hashtable( );
		hashL.Add("islocal",true);
		hashL.Add("position",new Vector3(208,0f,0f));
		hashL.Add("time",0.5F);
		hashL.Add("easetype",iTween.EaseType.easeInOutSine);
		hashL.Add("looptype",iTween.LoopType.pingPong);
		iTween.MoveTo(right.gameObject,hashL);

		Transform left = m_Clicks["ArrowLeft"].transform;
		left.localPosition = new Vector3(-218.0f, 0.0f, 0.0f);
		Hashtable hashR = new Hashtable( );
		hashR.Add("islocal",true);
		hashR.Add("position",new Vector3(-208,0f,0f));
		hashR.Add("time",0.5F);
		hashR.Add("easetype",iTween.EaseType.easeInOutSine);
		hashR.Add("looptype",iTween.LoopType.pingPong);
		iTween.MoveTo(left.gameObject,hashR);
	}

	/// <summary>
	/// A successful check offers to launch the installed app. Otherwise the store page opens.
	/// Either way the button is re-armed and this handler unsubscribes itself.
	/// </summary>
	void OnPackageCheckResult(AN_PackageCheckResult res) {
		if( res.IsSucceeded == true ) {
			new PopupMessage.Builder()
			.setText("Round1アプリを起動しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, new Action<PopupMessage>((pm)=>{
				pm.close();
				Application.OpenURL("raupokebrowser://round1_rmc");
			}))
			.open();
		} else {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.Round1");
		}
		SetRewardButton();
		AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
	}

	public override void End() {
		base.End();
		// The screen object is destroyed on leaving, so the next GetInstance builds a fresh one.
		Destroy(gameObject);
	}

	public override void Terminate() {
		// Stops BannerMove, which otherwise loops forever.
		StopAllCoroutines();
	}

	public override bool Prev() {
		if (QuestMenu.GetInstance().IsOpenAlretMessageWindow()) {
			// あみだし解放のアラート表示中は前画面に戻れない
			return false;
		}

		// An open web view is closed first, and the screen stays put until a later Prev.
		if (MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
	#endregion

	#region xml_load

	// 装飾データロード
	void LoadXml( Action complete = null ) {
		Action get_xml = null;
		// Uses the same self-referencing pattern so the error popup can retry the request.
		get_xml = () => {
			WaitIcon.Go();

			dataContainer.Cm.setTask(
				dataContainer.Con.GetLayoutXml("Round1Quest.xml",
					(GetLayoutXmlResponse GetLayoutXmlRes) => {
						dataContainer.Cm.finish();

						// The completion action runs only for Rescode 0. Any other code stops the
						// load chain after finishing the task.
						if (GetLayoutXmlRes.Rescode == 0) {
							DecompressSwitching(GetLayoutXmlRes.XmlData);

							if(complete != null) {
								complete();
							}
						}
					},
					PopupError.GetHandler(get_xml),
					() => { },
					WaitIcon.Progress
				)
			);
		};
		get_xml();
	}

	// 解凍関数
	void DecompressSwitching(string xml_text) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml_text);

		XmlElement root = doc.DocumentElement;
		// Only version 0.1 is parsed. Any other version leaves m_LocalAssets unchanged.
		string ver = root["Version"].InnerText;
		switch (ver) {
		case "0.1":
			DecompressXmlVer_0_1(xml_text);
			break;
		}
	}

	void DecompressXmlVer_0_1(string xml_text) {
		const int event_id = 0;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml_text);

		// Looks up the data block for id 0 and falls back to the block with id -1.
		XmlNode dataroot = doc.SelectSingleNode("//Round1QuestData[@id='" + event_id + "']");
		if (dataroot == null) {
			dataroot = doc.SelectSingleNode("//Round1QuestData[@id='-1']");
			if (dataroot == null) {
				UnityEngine.Debug.LogError("not found:Round1QuestData");
				return;
			}
		}

		Dictionary<string, LocalAsset> local_assets = new Dictionary<string, LocalAsset>();
		// Each child with a non-empty obj_name becomes one entry, and the first occurrence wins
		// for duplicate names. A missing file_name or object_type becomes an empty string.
		foreach (XmlNode node in dataroot.ChildNodes) {
			XmlNode attr_name = node.Attributes.GetNamedItem("obj_name");
			if (attr_name == null || string.IsNullOrEmpty( attr_name.Value ) || local_assets.ContainsKey(attr_name.Value)) {
				continue;
			}

			XmlNode attr_file_name = node.Attributes.GetNamedItem("file_name");
			XmlNode attr_obj_type = node.Attributes.GetNamedItem("object_type");
			LocalAsset asset = new LocalAsset();
			asset.m_FileName = attr_file_name != null ? attr_file_name.Value : string.Empty;
			asset.m_ObjType = attr_obj_type != null ? attr_obj_type.Value : string.Empty;

			local_assets.Add(attr_name.Value, asset);
		}

		// Replaces the whole map, so entries from an earlier load do not carry over.
		m_LocalAssets = local_assets;
	}
	#endregion

	/// <summary>
	/// One asset-bundle entry from the XML. m_Obj stays null until the loader fills it with the
	/// loaded object or component.
	/// </summary>
	class LocalAsset {
		public UnityEngine.Object m_Obj;
		public string m_FileName;
		public string m_ObjType;
	}
}

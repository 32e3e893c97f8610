/*
 * Runs a scratch-card summon menu. Initialize resolves the lotto entry for the start id's group.
 * It then starts the scratched-panel request and the background load, and fetches the help layout.
 * Only after the layout succeeds does it load the atlas bundle. IsInitializeEnd polls the flags
 * and fields those async callbacks set, and Begin then paints twelve card nodes and applies the
 * atlas to the named sprites. The summon button goes through a jewel check and a confirmation,
 * then RunGacha. RunGacha stores the results in the shared dataContainer and moves to the
 * animation menu with a retry action.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotoMenuScratch : MenuBaseSingleton<LotoMenuScratch> {
	/// <summary>
	/// Keyed by child object name; Awake wires the SummonButton, ScratchCardButton,
	/// ProductListButton and InfoButton keys.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private UIGrid m_ScratchCardNodePivot;
	private List<ScratchCardNode> m_ScratchNode;
	[SerializeField]
	private Transform	m_BGPivot		= null;
	private GameObject	m_BGObj			= null;
	/// <summary>
	/// Set when a background request starts and cleared to null by both the load and error
	/// callbacks.
	/// </summary>
	private AssetBundleObjects m_BGAssetBundle = null;
	/// <summary>
	/// Set false when a background load starts and true only in its load callback; IsInitializeEnd
	/// waits on it.
	/// </summary>
	private bool		m_IsBGLoaded	= false;
	private UIAtlas m_Atlas;
	private AssetBundleObjects m_AtlasAssetBundle = null;
	/// <summary>
	/// IsInitializeCancel and InitializeCancel treat null here as invalid lotto data.
	/// </summary>
	private LitJson.CalreTo.GachaListContainer m_Scratch10GachaList;
	/// <summary>
	/// Non-null while the info web view is open, so Prev closes the popup instead of navigating
	/// back.
	/// </summary>
	private GameObject			MyWebViewObject		= null;
	[SerializeField]
	private Transform	m_DoubleChanceAnimPivot		= null;
	private GameObject	m_DoubleChanceAnim			= null;
	private AssetBundleObjects m_DoubleChanceAnimAssetBundle = null;
	/// <summary>
	/// Polled by IsInitializeEnd; GetShopItemList sets it false only when a bonus animation must be
	/// loaded.
	/// </summary>
	private bool		m_IsDoubleChanceAnimLoaded	= false;
	private ScratchGachaContainer		 MyGachaInfoContainer = null;
	/// <summary>
	/// -1 means no id was given; it persists across GetInstance calls because only other values
	/// overwrite it.
	/// </summary>
	private int m_StartGachaId = -1;
	/// <summary>
	/// Group of the matched lotto data, or -1; Begin builds the top button name from it.
	/// </summary>
	private int m_Group = -1;

	public UIAtlas GetScratchAtlas()
	{
		return m_Atlas;
	}

	public static LotoMenuScratch GetInstance()
	{
		return GetInstance(-1);
	}

	/// <summary>
	/// Passing -1 keeps whatever start id an earlier call stored.
	/// </summary>
	public static LotoMenuScratch GetInstance(int gacha_id)
	{
		LotoMenuScratch menu = MenuBaseSingleton<LotoMenuScratch>.GetInstance("Prefabs/MyPage/Loto/ScratchLotoMenu");
		if (gacha_id != -1)
		{
			menu.m_StartGachaId = gacha_id;
		}
		return menu;
	}

	protected override void Awake()
	{
		base.Awake();
		// Sprites keyed by name; SetAtlas looks up eight of these keys.
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(base.gameObject);
		m_ScratchNode = new List<ScratchCardNode>();
		m_ScratchCardNodePivot = GetComponentInChildren<UIGrid>();


		var res = Resources.Load<ScratchCardNode>("Prefabs/MyPage/Loto/ScratchCardNode");
		// Exactly twelve nodes are made once per instance, so Begin accepts scratched positions 0
		// through 11 only.
		for (int i = 0; i < 12; i++)
		{
			var obj = Object.Instantiate(res);
			obj.name += i.ToString();
			obj.transform.parent = m_ScratchCardNodePivot.transform;
			obj.transform.localScale = Vector3.one;
			m_ScratchNode.Add(obj);
		}
		// Re-lays out the grid after all nodes are parented under it.
		m_ScratchCardNodePivot.Reposition();

		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject);
		m_Clicks["SummonButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Draws with amount 1 using the list chosen in Initialize; the confirmation popup runs
			// first.
			ClickGachaButton(m_Scratch10GachaList, () => ScratchGacha(m_Scratch10GachaList, 1), this);
		};

		m_Clicks["ScratchCardButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("LotoScratchCardMenu");
		};

		m_Clicks["ProductListButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Scratch10GachaList.gacha_id);
		};

		m_Clicks["InfoButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The close callback below clears this reference so Prev falls back to normal
			// navigation once the popup is gone.
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(
				new WebViewPopup.InitialState()
				.Set("スクラッチ付き召喚とは？", dataContainer.InfoURL + MyGachaInfoContainer.HelpURL, () =>
				{
					MyWebViewObject = null;
				})
				.SetURLParameter(string.Format("&page=1&scratch={0}", m_Scratch10GachaList.gacha_id))
				.SetReceiver((link) =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// The popup closes only when ChangeMenu reports that it switched menus for the
					// received link.
					if (MainMenu.GetInstance().ChangeMenu(link, Manager))
						MyWebViewObject.GetComponent<WebViewPopup>().Close();
				})
				.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
				.SetFullModeAction(
					new WebViewPopup.InitialState.FullModeAction(
						() => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false),
						() => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true)
					)
				)
			);
		};

		// Hidden until Begin activates it.
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		// 10回ガシャ情報を取得
		m_Scratch10GachaList=null;

		// The start id selects a lotto entry only to obtain its group; with no match the group
		// stays -1.
		LotoMenuDataContainers.LotoData loto_data = dataContainer.LotoDatas.Find(x => x.id == m_StartGachaId);
		m_Group = -1;
		if (loto_data != null)
		{
			m_Group = loto_data.groupId;
		}
		// Returning here starts no loads, so IsInitializeEnd never completes; IsInitializeCancel
		// ends initialization if the list is null.
		if (!LotoMenu.TryOnceLotoData(14, m_Group, out m_Scratch10GachaList))
		{
			Debug.Log("not once Scratch");
			return;
		}

		GetShopItemList();

		// 背景Texture読み込み開始
		string sp = m_Scratch10GachaList.bg_path;
		BGLoadStart(sp);

		// The atlas load runs only from GetGachaInfo's success path, so the atlas check in
		// IsInitializeEnd also waits for the help layout.
		System.Action _act = () => {
			// マイページアトラス読み込み開始
			string path = "LotoImage/Loto_Bundle_scratch";
			AssetbundleLoadStart(path);
		};

		GetGachaInfo(_act);

	}

	private void AssetbundleLoadStart(string path)
	{
		var request = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		var _onLoad = new System.Action<UnityEngine.Object>((asset) =>
		{
			var obj = asset as GameObject;
			// Expects the loaded asset to be a GameObject carrying a UIAtlas; the prefab itself is
			// kept, not an instance.
			var atlas = obj.GetComponent<UIAtlas>();
			this.m_Atlas = atlas;
			this.m_AtlasAssetBundle = null;
		});


		// エラー
		var _onError = new System.Action(() =>
		{
			WaitIcon.Stop();
			PopupError.Open(this.m_AtlasAssetBundle, () =>
			{
				// The retry reruns the whole load with the same path.
				AssetbundleLoadStart(path);
			});
			this.m_AtlasAssetBundle = null;
		});

		WaitIcon.Go(0.8f);
		// Clearing the atlas first keeps IsAssetbundleLoadEnd false until the new atlas arrives.
		this.m_Atlas = null;
		this.m_AtlasAssetBundle = request.LoadStart(path, _onLoad, _onError, false);
	}

	private bool IsAssetbundleLoadEnd()
	{
		return this.m_Atlas != null;
	}

	/// DoubleChanceアセットバンドルの読み込み開始
	private void DoubleChanceAssetbundleLoadStart(string path)
	{
		var request = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		var _onLoad = new System.Action<UnityEngine.Object>((asset) =>
		{
			// If the instance is not a GameObject, nothing is attached, but the flag below still
			// becomes true so initialization can finish.
			var obj = Instantiate(asset) as GameObject;
			if (obj != null)
			{
				// Replaces any animation left from an earlier visit.
				Destroy(m_DoubleChanceAnim);

				obj.transform.parent = m_DoubleChanceAnimPivot;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_DoubleChanceAnim = obj;
			}
			m_DoubleChanceAnimAssetBundle = null;
			m_IsDoubleChanceAnimLoaded = true;
		});


		// エラー
		var _onError = new System.Action(() =>
		{
			WaitIcon.Stop();
			PopupError.Open(this.m_DoubleChanceAnimAssetBundle, () =>
			{
				DoubleChanceAssetbundleLoadStart(path);
			});
			this.m_DoubleChanceAnimAssetBundle = null;
		});

		WaitIcon.Go(0.8f);
		m_DoubleChanceAnimAssetBundle = request.LoadStart(path, _onLoad, _onError, false);
	}

	/// DoubleChanceアセットバンドルの読み込み完了をチェック
	private bool IsDoubleChanceAnimLoadEnd()
	{
		return m_IsDoubleChanceAnimLoaded;
	}

	private void GetShopItemList()
	{
		// Clearing the list makes IsGetShopItemList false until the response arrives.
		dataContainer.ScratchPannelList = null;

		WaitIcon.Go(0.8f);

		dataContainer.Cm.setTask(dataContainer.Con.GetScratchList(m_Scratch10GachaList.gacha_id, (getScratchListRes) =>
		{
			if (getScratchListRes.Rescode == ResponseCode.SUCCESS)
			{
				dataContainer.ScratchPannelList = getScratchListRes.ScratchPannelList;
				dataContainer.ScratchNum = getScratchListRes.NextScratchNum;
				// ボーナスでダブルチャンス演出を再生
				if (dataContainer.ScratchNum == 2) {
					m_IsDoubleChanceAnimLoaded = false;
					string path = "LotoImage/loto_scratch_bonus";
					DoubleChanceAssetbundleLoadStart(path);
				} else {
					if (m_DoubleChanceAnim != null)
					{
						Destroy(m_DoubleChanceAnim);
						m_DoubleChanceAnim = null;
					}
					m_IsDoubleChanceAnimLoaded = true;
				}
			}
			else
			{
				// 今回はエラーが起こっても次に進む
				dataContainer.ScratchPannelList = new List<LitJson.CalreTo.ScratchPannelContainer>();
				m_IsDoubleChanceAnimLoaded = true;
			}
			// Marks the queued connection task as done.
			dataContainer.Cm.finish();
		},
		PopupError.GetHandler(GetShopItemList),
		() => { },
		WaitIcon.Progress));
	}

	private bool IsGetShopItemList()
	{
		return dataContainer.ScratchPannelList != null;
	}

	private void BGLoadStart(string path)
	{
		m_IsBGLoaded = false;
		WaitIcon.Go(0.8f);
		var request = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		var _onLoad = new System.Action<UnityEngine.Object>((asset) =>
		{
			WaitIcon.Stop();
			var obj = Instantiate(asset) as GameObject;
			m_BGAssetBundle = null;
			if(m_BGObj != null){
				Destroy(m_BGObj);
			}
			if(obj != null){
				obj.transform.parent = m_BGPivot;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_BGObj = obj;
			}
			m_IsBGLoaded = true;
		});

		var _onError = new System.Action(() =>
		{
			WaitIcon.Stop();
			PopupError.Open(this.m_BGAssetBundle, () =>
			{
				BGLoadStart(path);
			});
			this.m_BGAssetBundle = null;
		});

		// The returned handle stays here until a callback clears it; the error popup receives it.
		m_BGAssetBundle = request.LoadStart(path, _onLoad, _onError, false);
	}

	private bool IsBGLoadStart()
	{
		return m_IsBGLoaded;
	}

	/// <summary>
	/// All four conditions must hold; each is set by a separate async callback, so their completion
	/// order does not matter.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if (!IsBGLoadStart())
			return false;
		if (!IsGetShopItemList())
			return false;
		if (!IsAssetbundleLoadEnd())
			return false;
		if (!IsDoubleChanceAnimLoadEnd())
			return false;

		return true;
	}

	public override bool IsInitializeCancel()
	{
		// Missing lotto data or a background load error cancels initialization; other failures
		// retry through popups.
		if (m_Scratch10GachaList == null) return true;
		// Cancels only while the background handle is still held and reports an error.
		if (m_BGAssetBundle != null && m_BGAssetBundle.isError) return true;
		return false;
	}

	public override void InitializeCancel()
	{
		WaitIcon.Stop();
		string text = string.Empty;
		// A null list gets the invalid-data message; any other cause gets the communication
		// message with the cause from the background handle.
		if (m_Scratch10GachaList == null)
		{
			text = "不正なデータが存在するため選択できません。";
		}
		else
		{
			text = "通信に失敗しました。" + Global.getErrorCauseString(m_BGAssetBundle);
		}
		new PopupMessage.Builder()
			.setTitle("確認")
			.setText(text)
			.addButton(PopupButton.typeOk, (PopupMessage x) =>
			{
				x.close();
			})
			.setErrorPop(true)
			.open();
		return;
	}

	/// 表示開始
	public override void Begin()
	{
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		WaitIcon.Stop();
		gameObject.SetActive(true);
		LotoMenu menu = LotoMenu.GetInstance();
		var top = menu.GetTopParts();
		// For example, group 3 activates the top button named Scratch3, and no group gives
		// Scratch-1.
		top.SetActiveButton("Scratch" + m_Group.ToString());

		MenuStatusBar.GetInstance().SetPointBarShop(() =>
		{
			MyPageTransControl.Instance.Trans("ShopMenu");
		});

		float item_index = 0.3f;

		// カード生成
		foreach (var node in m_ScratchNode)
		{
			// Id -1 is first applied to every node, then scratched positions overwrite their
			// nodes.
			node.SetItem(m_Atlas, -1, item_index, 5);
		}

		// 削られた数だけ表示
		for (int i = 0; i < dataContainer.ScratchPannelList.Count; i++)
		{
			LitJson.CalreTo.ScratchPannelContainer scratchPannel = dataContainer.ScratchPannelList[i];
			int pos = scratchPannel.scratched_pos;
			// A position such as 12 or -1 has no node and is skipped.
			if (pos < 0 || pos >= m_ScratchNode.Count) continue;
			m_ScratchNode[pos].SetItem(m_Atlas, scratchPannel.scratch_pannel_id, item_index, 5);
		}

		// IsInitializeEnd has already required a non-null atlas before Begin runs.
		SetAtlas();

		// チュートリアルガチャ開始
		bool is_gacha_end = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
		// Starts the gacha tutorial only if its completion flag is not yet set.
		if (!is_gacha_end) {
			MyPageTutorialManager.Forward (MyPageTutorialManager.Type.Gacha);
		}

	}

	/// アトラス設定
	private void SetAtlas()
	{
		m_Sprites["ProductListButton"].atlas = m_Atlas;
		m_Sprites["RightBanner"].atlas = m_Atlas;
		m_Sprites["InfoButton"].atlas = m_Atlas;
		m_Sprites["SummonButton"].atlas = m_Atlas;
		m_Sprites["ScratchCardButton"].atlas = m_Atlas;
		m_Sprites["ScratchTitle"].atlas = m_Atlas;
		m_Sprites["ScratchCardUnderBanner"].atlas = m_Atlas;
		m_Sprites["CharaBanner"].atlas = m_Atlas;
	}

	/// 終了開始
	public override void Terminate()
	{

	}
	/// 終了
	public override void End()
	{
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// Returns false without sound while the lotto alert window is open.
		if(LotoMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (this.MyWebViewObject != null)
		{
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}

	private void ClickGachaButton(
			LitJson.CalreTo.GachaListContainer gacha_list,
			System.Action gacha,
			MenuBase shop_ret
			)
	{
		// 念のため
		if (gacha_list == null)
		{
			return;
		}

		// お金が足りなければ、購入画面
		if (dataContainer.UserBase.juel < gacha_list.value)
		{
			new PopupMessage.Builder()
				.setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル："
						+ dataContainer.UserBase.juel + "個")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (PopupMessage x) =>
				{
					x.close();
					MyPageTransControl.Instance.Trans("ShopMenu");
				})
				.open();
			return;
		}

		// ガチャ開始確認
		new PopupMessage.Builder()
			.setTitle("召喚確認")
			.setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n[ff0000]ジュエル"
					+ gacha_list.value + "個[000000]必要")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (PopupMessage x) =>
			{
				x.close();
				gacha();
			})
			.open();
	}

	/// 召喚スタート
	private void RunGacha(int gacha_list_id, int amount, System.Action run_gacha_response)
	{
		// 通信
		System.Action run_request = null;
		// The action is stored in a variable before being invoked, and it runs once below.
		run_request = () =>
		{
			WaitIcon.Go(0.8f);

			var _runGachaResponse = new System.Action<CalreTo.LordeNo.RunGachaResponse>((runGachaRes) =>
			{
				dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
				// Only the first user record of the response is used.
				dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
				dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
				dataContainer.SetUserBase(runGachaRes.UserBase[0]);
				// スクラッチ付き召喚用情報
				dataContainer.ScratchPannelList = runGachaRes.ScratchPannelList;
				dataContainer.ScratchedPannel = runGachaRes.ScratchedPannel;
				dataContainer.ScratchCompItem = runGachaRes.ScratchCompItem;
				dataContainer.ScratchCompMessage = runGachaRes.ScratchCompMessage;
				// 次のスクラッチ番号はガチャ引いた直後のカードで演出するためここで
				dataContainer.NextScratchNum = runGachaRes.NextScratchNum;

				dataContainer.IsReloadUserCardList = true;
				dataContainer.AdjustGachaAwake();

				AssetBundleLoader loader = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
				AssetBundleLoader assetBundleLoader = Instantiate( loader );

				// One image path per drawn card, requested together through a new loader instance.
				string[] pathList = new string[dataContainer.GachaResultList.Length];
				for(int i = 0 ; i < dataContainer.GachaResultList.Length ; i++){
					pathList[i] = Global.GetMImageUrl( dataContainer.GachaResultList[i].cardno,0);
				}

				assetBundleLoader.LoadAssetBundles(pathList,0,true);


				// ここから更新しない

				// 召喚開始時点のポイント数で更新しないようにする
				dataContainer.GetSummonPoint = runGachaRes.AddGachaPoint;
				MenuStatusBar.GetInstance().SetPointBarEnableUpdate(false);
				run_gacha_response();
			});

			MyPageConnectAPI.RunGacha.Request(gacha_list_id, amount, 0, _runGachaResponse);
		};

		run_request();
	}

	private void ScratchGacha(LitJson.CalreTo.GachaListContainer gacha_list, int amount)
	{
		// 念のため
		if (gacha_list == null)
		{
			// エラーメッセージがない為適当表示
			new PopupMessage.Builder()
				.setText("エラーが発生しました。")
				.addButton(PopupButton.typeOk, null)
				.open();
			return;
		}

		// Taken before the request: with 100 jewels and a cost of 30 this is 70; the success
		// action writes 70 and the pre-request money back over the values SetUserBase stored.
		int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
		int prev_money = dataContainer.UserBase.money;

		System.Action _run_success = () =>
		{
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;

			// Repeating goes through ClickGachaButton again, so the jewel check and confirmation
			// run for each draw.
			System.Action retry = () =>
		{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				LotoMenuResultList s = LotoMenuResultList.GetInstance();
				ClickGachaButton(
					gacha_list,
					() => { ScratchGacha(gacha_list, amount); },
					s);
			};

			// コインを削られてアニメーションに遷移
			System.Action on_progress_end = () =>
			{
				// 連続の時に暗転させておく
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(
					// もう一回引くを選んだら戻ってくるのでは、結果画面への処理
					() => { MyPageTransControl.Instance.Back(); },
					LotoMenuResultList.ResultType.ScratchBeforeAnim,
					LotoAnimMenu.LOTO_STONE.Rare,
					// 引いたガチャのレアリティリスト
					dataContainer.GetRarest(dataContainer.GachaResultList),
					// 同じ提供割合の召喚を再度実行する
					retry
				));
			};

			// The transition to the animation menu runs once GetMyPage invokes this callback.
			LotoMenu.GetInstance().GetMyPage(on_progress_end);
		};
		RunGacha(gacha_list.gacha_id, amount, _run_success);
	}

	private void GetGachaInfo( System.Action _act )
	{

		WaitIcon.Go(0.8f);

		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/ScratchGacha.txt", (CalreTo.LordeNo.GetLayoutXmlResponse res) =>
		{
			WaitIcon.Stop();
			int rescode = res.Rescode;
			switch (rescode)
			{
			case ResponseCode.SUCCESS:
				//正常終了
				MyGachaInfoContainer = LitJson.JsonMapper.ToObject<List<ScratchGachaContainer>>(res.XmlData).Find(x => x.KeyID == m_StartGachaId);
				if (MyGachaInfoContainer == null){
					MyGachaInfoContainer = LitJson.JsonMapper.ToObject<List<ScratchGachaContainer>>(res.XmlData).Find(x => x.KeyID == -1);
				}
				_act();
				break;

			default:
				// Any other result code shows an error and skips the action, so the atlas load
				// never starts.
				PopupError.Open();
				break;
			}

		}, PopupError.GetHandler(() =>
		{
			GetGachaInfo(_act);
		})));
	}
}

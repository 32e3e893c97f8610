/*
 * Shows the shop: it loads the payment item list through NativePluginBilling and the pack info
 * layout from the server, waits until both are non-null, then builds a grid of item nodes under
 * m_Pivot. On the menu path Initialize starts both loads and Begin draws; when the object runs by
 * itself, Update's state machine goes from Non through Init and InitWait to Start, and m_Battle
 * stops GetShopPackInfo from moving the state. In Run any change of the jewel count refreshes the
 * LP recovery button and its click action. ShopPackInfoContainer is the shape the pack info JSON
 * is mapped into.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using D = Debug;

public class ShopMenu : MenuBaseSingleton<ShopMenu> {

	public static ShopMenu GetInstance ()
	{
		return GetInstance ("Prefabs/MyPage/Shop/ShopMenu");
	}

	const float NodeMargin = 3.0f; ///< ノードのリスト表示時のマージン

	const float NodeHeight = 98.0f; ///< ノードの高さ

	const float PackNodeHeight = 192.0f; ///< パックノードの高さ

	const float RightPosX = 225.0f; ///< ノードの右側配置X座標

	const float LeftPosX = -226.0f; ///< ノードの左側配置X座標

	/// <summary>
	/// Update switches on this; InfoLoad_Wait is set only on the menu path while the pack info
	/// loads.
	/// </summary>
	enum State
	{
		Non,
		Init,		///< 初期化
		InitWait,	///< 初期化待ち
		Start,		///< 起動
		InfoLoad,	///< パック情報のロード
		InfoLoad_Wait,	///< パック情報のロード待ち
		Run,		///< 実行
	}

	State m_State;

	[SerializeField]
		ButtonCollider m_RestButtonCol;

	[SerializeField]
		Transform m_Pivot;

	[SerializeField]
		UIScrollView m_ScrollView;

	/// <summary>
	/// Nodes built by CreateAllNode; DestroyAllNode destroys their objects and empties the list.
	/// </summary>
	List<ShopItemBase> m_Nodes;

	/// <summary>
	/// Click components found under this object, keyed by name; Rule and Recovery get their actions
	/// assigned in this class.
	/// </summary>
	Dictionary<string, OnClickCallAction> m_Clicks;

	System.Action m_ReturnAct;

	/// <summary>
	/// Jewel count last seen in Run; it starts at 0, so the first Run frame refreshes the button
	/// unless the count is 0.
	/// </summary>
	int m_PrevJuel;

	PopupStackable MyPopupShopCheckWindow;

	public void SetReturnAct (System.Action act)
	{
		m_ReturnAct = act;
	}

	/// <summary>
	/// Shopの各ボタンをリセット
	/// </summary>
	public static void ResetAllNode ()
	{
		// Goes through the singleton so code outside, such as the billing reload after a purchase,
		// can rebuild the list.
		GetInstance ()._ResetAllNode ();
	}

	public ShopPackInfoContainer GetPackInfo (string itemID)
	{
		// Returns null when no KeyID matches; the list must have loaded first.
		return(MyShopPackInfoContainerList.Find (x => x.KeyID == itemID));
	}

	List<ShopPackInfoContainer> MyShopPackInfoContainerList;

	void GetShopPackInfo ()
	{
		// Rescode 0 maps the JSON in XmlData into the list; any other code opens an error and
		// leaves the list as it was, so a null list keeps IsInitializeEnd and InitWait waiting. A
		// transport error retries the whole request.
		if (!m_Battle) {
			m_State = State.InfoLoad_Wait;
		}
		WaitIcon.Go (0.8f);
		dataContainer.Cm.setTask (dataContainer.Con.GetLayoutXml ("Shop/ShopPackInfo.txt", res => {
			WaitIcon.Stop ();
			switch (res.Rescode) {
			case 0:
				MyShopPackInfoContainerList = LitJson.JsonMapper.ToObject<List<ShopPackInfoContainer>> (res.XmlData);
				break;
			default:
				PopupError.Open (null, null);
				break;
			}
			if (!m_Battle) {
				m_State = State.Run;
			}
		}, PopupError.GetHandler (() => {
			GetShopPackInfo ();
		}), null, null));
	}

	/// <summary>
	/// True once Update's Init state has run; then InitWait alone controls the move to Start.
	/// </summary>
	bool m_Battle;

	/// <summary>
	/// Builds the actions fresh on each call. The Recovery button is enabled, and gets the
	/// confirmation that runs the request, only with at least one jewel and LP below max_hp;
	/// otherwise it gets the info popup, which says jewels are short when juel is below 1 and that
	/// LP is full otherwise.
	/// </summary>
	void UpdateRestButton ()
	{
		// マイページ情報再取得
		System.Action get_my_page = (() => {
			MyPageConnectAPI.GetMyPage.Request(getMyPageRes => {
				WaitIcon.Stop();
			});
		});

		System.Action RestHp = null;
		// Declared first so the error handler can retry this same request.
		RestHp = (() => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.RestHp(res => {
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				Debug.Log("RestHp Complete.\n");

				if (res.Rescode == 0) {
					new PopupMessage.Builder()
						.setText("LPが全回復しました。")
							.addButton(PopupButton.typeOk, x => {
							// After recovery the my page data is fetched again; its callback only
							// stops the wait icon.
							get_my_page();
							x.close();
						})
							.open();
				} else {
					PopupError.Open(null, null);
				}
			},
			PopupError.GetHandler(RestHp), null, null));
		});

		System.Action dlg_start = (() => {
			var message = "ジュエル1個を消費して\nLPを全回復しますか？";
			new PopupMessage.Builder()
				.setText(message)
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, x => {
					RestHp();
					x.close();
				})
					.open();
		});

		System.Action dlg_juel = (() => {
			var message = string.Empty;
			if (dataContainer.UserBase.juel < 1) {
				message = "ジュエルが足りません。";
			} else {
				message = "LPが全快です。";
			}
			new PopupMessage.Builder()
				.setText(message)
					.addButton(PopupButton.typeOk, null)
					.open();
		});

		if ((dataContainer.UserBase.juel < 1)
		    || (dataContainer.UserBase.hp >= dataContainer.UserBase.max_hp)) {
			m_RestButtonCol.Set (false);
			if (m_Clicks.ContainsKey ("Recovery")) {
				m_Clicks ["Recovery"].m_Action = dlg_juel;
			}
		} else {
			m_RestButtonCol.Set (true);
			if (m_Clicks.ContainsKey ("Recovery")) {
				m_Clicks ["Recovery"].m_Action = dlg_start;
			}
		}
	}

	void GetPaymentItemList ()
	{
		// Reading isInstance makes sure the billing object exists; the empty callback is enough
		// because readiness is polled through dataContainer.PaymentItemList instead.
		if (NativePluginBilling.isInstance) {}
		System.Action call_back = (()=>{
			// DO NOTHING
		});
		NativePluginBilling.GetPaymentItemList (call_back);
		m_State = State.InitWait;
	}

	void StartDraw ()
	{
		gameObject.SetActive (true);
		_ResetAllNode ();
		UpdateRestButton ();
		// The age check popup is shown until it has been accepted once; the flag is saved through
		// dataContainer.
		if (MyPageData.m_IsShopJuelCheck == false) {
			MyPopupShopCheckWindow = new PopupShopCheck.Builder ()
				.setOnOk (x => {
					x.close ();
					MyPageData.m_IsShopJuelCheck = true;
					dataContainer.save ();
				})
					.setOnNo (x => {
					new PopupMessage.Builder ()
						.setText ("20歳未満の方がジュエルを買うためには\nご両親の許可が必要です。許可をいただきましたか？")
							.addButton (PopupButton.typeNo, x2 => {
						x2.close ();
						x.close ();
						// Declining twice outside the Battle scene only removes the nodes; in
						// Battle the state goes back to Non and the jewel select window is closed
						// through its close button.
						if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Battle") {
						DestroyAllNode ();
						} else {
							m_State = State.Non;
							var _Button = GameObject.Find("JewelSelect/BtnClose").GetComponent<BtnJewelClose>();
							if (_Button != null) {
								_Button.ForceClose();
							}
						}
					})
							.addButton (PopupButton.typeYes, x2 => {
						x2.close ();
						x.delayClose ();
						MyPageData.m_IsShopJuelCheck = true;
						dataContainer.save ();
					})
							.open ();
				})
					.open ();
		}
		// StartDraw comes only once the pack info is loaded, so the shop goes on in Run, where a
		// change of the jewels reruns UpdateRestButton.
		m_State = State.Run;
	}

	void _ResetAllNode ()
	{
		// Destroying first keeps m_Nodes holding only the new nodes, and the scroll view is reset
		// to match the new layout.
		DestroyAllNode ();
		CreateAllNode ();
		m_ScrollView.ResetPosition ();
	}

	void DestroyAllNode ()
	{
		for (int i = 0; i < m_Nodes.Count; i++) {
			Destroy (m_Nodes [i].gameObject);
		}
		m_Nodes.Clear ();
	}

	void CreateAllNode ()
	{
		// Lays out top-down: limited packs first, each centred on its own row, then the other
		// items in two columns at LeftPosX and RightPosX.
		var posx = LeftPosX;
		var posy = 0.0f;
		// Limited items are those whose bundle_url matches a name_id in
		// Global.shop_limiteditem_list.
		var LimitedItem = Array.FindAll (dataContainer.PaymentItemList, x => {
			for (int i = 0; i < Global.shop_limiteditem_list.Length; i++) {
				if (x.bundle_url == Global.shop_limiteditem_list [i].name_id) {
					return(true);
				}
			}
			return(false);
		});

		foreach (LitJson.CalreTo.PaymentItemContainer outer in LimitedItem) {
			var ShopItemData = NativeSettingsObject.GetPaymentData ().m_PaymentDataList;
			ShopItemBase limitedpacknode = null;
			for (int i = 0; i < ShopItemData.Count; i++) {
				if (outer.bundle_url == ShopItemData [i].BundleName) {
					limitedpacknode = Instantiate (Resources.Load<ShopItemBase> (ShopItemData [i].PrefabName));
					limitedpacknode.Set (ShopItemData [i].BundleName);
				}
			}
			// A pack with no payment data entry for its bundle name is skipped.
			if (limitedpacknode == null) {
				continue;
			}
			limitedpacknode.gameObject.SetActive (true);
			limitedpacknode.transform.parent = m_Pivot;
			limitedpacknode.transform.localScale = Vector3.one;
			limitedpacknode.Set (outer, this, null);
			// Only packs reporting isActive are placed and kept in m_Nodes.
			if (((ShopItemLimitedPack)limitedpacknode).isActive) {
				// If posx is at RightPosX, posy first drops by 192 - 98/2 + 3 = 146; otherwise it
				// drops by 49, unless still 0 at the top.
				if (posx == RightPosX) {
					posy -= PackNodeHeight - NodeHeight / 2 + NodeMargin;
				} else {
					if (posy != 0) {
						posy -= NodeHeight / 2;
					}
				}
				posx = 0;
				limitedpacknode.transform.localPosition = new Vector3 (posx, posy, 0.0f);
				posx = LeftPosX;
				// After a pack the next row starts at the left, e.g. a first pack at y 0 puts a
				// second pack at -195 (146 + 49).
				posy -= PackNodeHeight - NodeHeight / 2 + NodeMargin;
				m_Nodes.Add (limitedpacknode);
			}
		}
		for (int i = 0; i < dataContainer.PaymentItemList.Length; i++) {
			var outer = dataContainer.PaymentItemList [i];
			ShopItemBase node = null;
			var LimitFlg = false;
			var PaymentItemData = NativeSettingsObject.GetPaymentData ().m_PaymentDataList;
			PaymentData.Data PDdata = null;
			if (node == null) {
				// Scanning in order, a matching PaymentID flagged LimitedItem skips the item, as
				// packs are drawn above; otherwise the first match whose LimitedCount equals
				// whether count_limit is set (anything but -1) is chosen, and failing that the
				// first entry with the same PaymentID.
				for (int ii = 0; ii < PaymentItemData.Count; ii++) {
					if ((outer.product_id == PaymentItemData [ii].PaymentID) && (PaymentItemData [ii].LimitedItem)) {
						LimitFlg = true;
						break;
					} else if ((outer.product_id == PaymentItemData [ii].PaymentID)) {
						var paycount = (outer.count_limit == -1) ? false : true;
						if (paycount == PaymentItemData [ii].LimitedCount) {
							node = Instantiate (Resources.Load<ShopItemBase> (PaymentItemData [ii].PrefabName));
							PDdata = PaymentItemData [ii];
							break;
						}
					}
				}
				if (LimitFlg) {
					continue;
				}
			}
			if (node == null) {
				for (int j = 0; j < PaymentItemData.Count; j++) {
					if (outer.product_id == PaymentItemData [j].PaymentID) {
						node = Instantiate (Resources.Load<ShopItemBase> (PaymentItemData [j].PrefabName));
						PDdata = PaymentItemData [j];
						break;
					}
				}
			}

			node.gameObject.SetActive (true);
			node.transform.parent = m_Pivot;
			node.transform.localScale = Vector3.one;
			//　位置調整
			node.transform.localPosition = new Vector3 (posx, posy, 0.0f);

			// Left then right column; after the right one the row ends, e.g. y 0 becomes -101 (98
			// + 3).
			if (posx == LeftPosX) {
				posx = RightPosX;
			} else {
				posx = LeftPosX;
				posy -= NodeHeight + NodeMargin;
			}
			node.Set (outer, this, PDdata);
			// Entries without InnerData also get their image from the bundle name.
			if (!PDdata.InnerData) {
				//外部データの画像登録
				node.Set (PDdata.BundleName);
			}
			m_Nodes.Add (node);
		}
	}

	public override void Initialize ()
	{
		m_State = State.Init;
		// On this path m_Battle false lets the pack info reply set the state to Run.
		m_Battle = false;
		GetPaymentItemList ();
		GetShopPackInfo ();
	}

	// 完了等を返す ここでは初期化完了
	public override bool IsInitializeEnd ()
	{
		// Ready only when both lists are non-null.
		if (dataContainer.PaymentItemList == null) {
			return false;
		}
		if (MyShopPackInfoContainerList == null) {
			return false;
		}
		return true;
	}

	public override void Begin ()
	{
		MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.Shop);
		MenuStatusBar mtb = MenuStatusBar.GetInstance ();
		mtb.SetMoneyJuelLP_Return (m_ReturnAct);
		StartDraw ();
	}

	public override void End ()
	{
		gameObject.SetActive (false);
	}

	public override bool Prev ()
	{
		// Back is refused while the loto alert is open; otherwise the return action runs with the
		// cancel sound, and false comes back when none is set.
		if (LotoMenu.GetInstance ().IsOpenAlretMessageWindow ()) {
			return(false);
		}
		if (m_ReturnAct != null) {
			CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			m_ReturnAct ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hides the object at the end, so Update does not run until StartDraw shows it again.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction> (gameObject, false);

		m_Nodes = new List<ShopItemBase> ();
	

		// ルールボタン
		if (m_Clicks.ContainsKey ("Rule")) {
			m_Clicks ["Rule"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans ("RuleMenu", null);
			};
		}

		gameObject.SetActive (false);
	}

	void Update ()
	{
		// Init lasts one frame because GetPaymentItemList switches to InitWait; Start lasts one
		// frame because StartDraw sets Run.
		switch (m_State) {
		case State.Non:
			m_State = State.Init;
			break;
		case State.Init:
			m_Battle = true;
			GetPaymentItemList ();
			GetShopPackInfo ();
			break;
		case State.InitWait:
			if ((dataContainer.PaymentItemList != null)
			    && (MyShopPackInfoContainerList != null)) {
				m_State = State.Start;
			}
			break;
		case State.Start:
			StartDraw ();
			break;
		case State.Run:
			// Refreshes only on a change, such as the new count written after a purchase.
			if (m_PrevJuel != dataContainer.UserBase.juel) {
				m_PrevJuel = dataContainer.UserBase.juel;
				UpdateRestButton ();
			}
			break;

		}
	}
}

/// <summary>
/// ショップパックのドロップテーブル表示用コンテナ。
/// </summary>
public class ShopPackInfoContainer
{
	// 各パックの共通名
	public string KeyID;

	// パックの画像情報
	public string PackSpriteName;

	// パックの名称
	public string PackName;

	// 解説文
	public string Info;

	// ドロップ内容
	public _Item[] Item;

	/// <summary>
	/// One entry of a pack's contents; ItemValue holds text for display, not a number.
	/// </summary>
	public class _Item
	{
		// 中身の画像情報
		public string AtlasName;

		public string SpriteName;

		// 中身の名称
		public string ItemName;

		// 中身の個数表示
		public string ItemValue;
	}
}

/*
 * Runs a trade menu with three panels (normal, duel and tower). Each panel has a left and a right
 * scrolling list of trade nodes built from shop data fetched from the server. Initialize fades in
 * the selected panel and starts _Load on MainMenu's coroutine runner. _Load waits for the atlas,
 * then fetches the normal, duel and tower lists in turn: it nulls the shared dataContainer fields
 * and polls until each success callback fills them. _CreateNode then syncs each list with a
 * dictionary keyed by shop_id, and every node's buy callback reruns the fetch through _ListReLoad.
 * MyState gates input: panel switches are accepted only in WAIT, and a switch fades out, swaps
 * panels on completion, then fades in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The base-class members overridden here are Initialize, IsInitializeEnd, Begin, End and Prev.
/// IsInitializeEnd reports true only after _Load has finished building nodes.
/// </summary>
public class LotoMenuTrade : MenuBaseSingleton<LotoMenuTrade> {
	[SerializeField]
	private GameObject	MyHideObject;

	[SerializeField]
	private LoaderManager	MyLoaderManager;

	[SerializeField]
	private AssetBundleLoadAtlas	MyAtlasLoader;

	/// <summary>
	/// Templates that Initialize deactivates. Every list entry is a clone made with
	/// GameObject.Instantiate, then activated and handed to a node list.
	/// </summary>
	[SerializeField]
	private TradeCardNode	MyCardNodeObject;
	[SerializeField]
	private TradeMedalNode	MyMedalNodeObject;
	[SerializeField]
	private TradeItemNode	MyItemNodeObject;

	/// <summary>
	/// Each scroll view is passed into the Set call of the nodes placed in the matching node list
	/// below.
	/// </summary>
	[SerializeField]
	private UIScrollView MyLeftUIScrollView;
	[SerializeField]
	private UIScrollView MyRightUIScrollView;
	[SerializeField]
	private UIScrollView MyLeftDuelUIScrollView;
	[SerializeField]
	private UIScrollView MyRightDuelUIScrollView;
	[SerializeField]
	private UIScrollView MyLeftTowerUIScrollView;
	[SerializeField]
	private SliderManager MyLeftTowerSliderManager;
	[SerializeField]
	private UIScrollView MyRightTowerUIScrollView;

	/// <summary>
	/// Left and right lists per panel. Normal has medals left and items right. Duel has cards and
	/// medals left and items right. Tower has trees left and items plus mana right.
	/// </summary>
	[SerializeField]
	private NodeListBase	MyLeftNodeList;
	[SerializeField]
	private NodeListBase	MyRightNodeList;
	[SerializeField]
	private NodeListBase	MyDuelLeftNodeList;
	[SerializeField]
	private NodeListBase	MyDuelRightNodeList;
	[SerializeField]
	private NodeListBase	MyTowerLeftNodeList;
	[SerializeField]
	private NodeListBase	MyTowerRightNodeList;

	/// <summary>
	/// Activated when the tower tree list arrives empty.
	/// </summary>
	[SerializeField]
	private GameObject	MyTowerNoMoreTrade;

	/// <summary>
	/// Maps shop_id to the live node for that entry. A reload then updates existing nodes in place
	/// and removes nodes whose shop_id no longer appears, instead of re-creating every node.
	/// </summary>
	private Dictionary<int, TradeCardNode> MyCardNodeDictionary = new Dictionary<int, TradeCardNode>();
	private Dictionary<int, TradeMedalNode> MyMedalNodeDictionary = new Dictionary<int, TradeMedalNode>();
	private Dictionary<int, TradeItemNode> MyItemNodeDictionary = new Dictionary<int, TradeItemNode>();

	private Dictionary<int, TradeCardNode> MyDuelCardNodeDictionary = new Dictionary<int, TradeCardNode>();
	private Dictionary<int, TradeMedalNode> MyDuelMedalNodeDictionary = new Dictionary<int, TradeMedalNode>();
	private Dictionary<int, TradeItemNode> MyDuelItemNodeDictionary = new Dictionary<int, TradeItemNode>();

	/// <summary>
	/// The tower right list is fed from two arrays, so two dictionaries are used: item nodes here
	/// and mana nodes in MyTowerManaNodeDictionary.
	/// </summary>
	private Dictionary<int, TradeItemNode> MyTowerRightNodeDictionary = new Dictionary<int, TradeItemNode>();
	private Dictionary<int, TradeItemNode> MyTowerManaNodeDictionary = new Dictionary<int, TradeItemNode>();
	private Dictionary<int, TradeItemNode> MyTowerItemNodeDictionary = new Dictionary<int, TradeItemNode>();
	private Dictionary<int, TradeMedalNode> MyTowerTreeNodeDictionary = new Dictionary<int, TradeMedalNode>();

	/// <summary>
	/// Indexed by MySelectPanelNo: 0 normal, 1 duel, 2 tower, as PressCall_Click sets it.
	/// m_TargetPanel is the panel currently shown and faded.
	/// </summary>
	[SerializeField]
	private UIPanel[] m_FadePanels = null;
	private UIPanel m_TargetPanel = null;

	[SerializeField]
	private iTween.EaseType m_FadeIn;

	[SerializeField]
	private iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;
	/// <summary>
	/// Durations in seconds, passed to iTween as its "time" value.
	/// </summary>
	[SerializeField]
	private float m_FadeOutSecond = 0.05f;
	[SerializeField]
	private float m_FadeInSecond = 0.15f;

	/// <summary>
	/// Delegates to the base singleton with the resource path of the prefab that holds this menu.
	/// </summary>
	public static LotoMenuTrade GetInstance(){
		return MenuBaseSingleton<LotoMenuTrade>.GetInstance("Prefabs/MyPage/Loto/TradeMenu");
	}

	/// <summary>
	/// INIT after Initialize, LOADED once _Load has built the nodes, WAIT while taps are accepted,
	/// FADE during a fade-out.
	/// </summary>
	enum STATE{
		INIT,
		LOADED,
		WAIT,
		FADE
	}
	STATE	MyState;

	/// <summary>
	/// Write-only. Initialize reads MySelectPanelNo to pick the first panel, so set this before
	/// Initialize to choose the panel shown on entry.
	/// </summary>
	public int SelectPanelNo{
		set{
			MySelectPanelNo = value;
		}
	}

	int	MySelectPanelNo;

	/// <summary>
	/// _Load polls this once per frame. It becomes true only when the loader reports it has
	/// finished and holds an atlas.
	/// </summary>
	bool isAssetLoaded
	{
		get
		{
			return MyAtlasLoader.isEnd && MyAtlasLoader.hasAtlas != null;
		}
	}

	/// <summary>
	/// Unknown codes are ignored. Each case returns early unless the state is WAIT, so taps during
	/// loading or a fade-out are dropped. Normal and duel set the shop ticket bar, tower sets the
	/// tower-shop bar; each bar's callback moves to ShopMenu.
	/// </summary>
	public void PressCall_Click(string code){
		if (code == "ChangeNormal") {
			if (MyState != STATE.WAIT) {
				return;
			}
			MenuStatusBar.GetInstance().SetTicketBar_Shop(
				() => {
					MyPageTransControl.Instance.Trans("ShopMenu");
				}
			);
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MySelectPanelNo = 0;
			// The new panel number only takes effect when the fade-out completes and FADE_IN reads
			// it.
			_PageChange();
		}else
		if (code == "ChangeDuel") {
            if (MyState != STATE.WAIT)
            {
                return;
            }
			MenuStatusBar.GetInstance().SetTicketBar_Shop(
				() => {
					MyPageTransControl.Instance.Trans("ShopMenu");
				}
			);
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MySelectPanelNo = 1;
			_PageChange();
		} else if (code == "ChangeTower") {
            if (MyState != STATE.WAIT)
            {
                return;
            }
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MenuStatusBar.GetInstance().SetTicketBar_TowerShop(
                () =>
                {
                    MyPageTransControl.Instance.Trans("ShopMenu");
                }
            );
            MySelectPanelNo = 2;
			_PageChange();
		}
	}

	/// <summary>
	/// Success with Rescode 0 fills both normal shop arrays, which is the condition _Load and
	/// _ListReLoad poll for. A non-zero code opens the error popup and leaves them null. The
	/// connection-error handler is built with this same method as its callback.
	/// </summary>
	void GetShopItemList() {
        WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetShopItemList(
				//_success =====
				(CalreTo.LordeNo.GetShopItemListResponse res) => {
					// The task slot and the wait icon are released before the result is checked,
					// so both clear on error codes as well as on success.
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if (res.Rescode == 0) {
						dataContainer.ShopItemList = res.ShopItemList.ToArray();
						dataContainer.ShopMedalList = res.ShopMedalList.ToArray();
					} else {
						PopupError.Open();
					}
				},
				//_connectError =====
				PopupError.GetHandler(GetShopItemList),
				//_dataError =====
				null,
				//_updateInfo =====
				null
			)
		);
	}

	/// <summary>
	/// Same pattern as GetShopItemList, but fills three duel arrays: items, medals and cards.
	/// </summary>
	void GetDuelShopItemList() {
        WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetDuelShopItemList(
				//_success =====
				(CalreTo.LordeNo.GetDuelShopItemListResponse res) => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if (res.Rescode == 0) {
						dataContainer.DuelShopItemList = res.ShopItemList.ToArray();
						dataContainer.DuelShopMedalList = res.ShopMedalList.ToArray();
						dataContainer.DuelShopCardList = res.ShopCardList.ToArray();
					} else {
						PopupError.Open();
					}
				},
				//_connectError =====
				PopupError.GetHandler(GetDuelShopItemList),
				//_dataError =====
				null,
				//_updateInfo =====
				null
			)
		);
	}

	/// <summary>
	/// Same pattern again for the tower arrays: trees, items and mana.
	/// </summary>
	void GetTowerShopItemList() {
        WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetTowerShopItemList(
				//_success =====
				(CalreTo.LordeNo.GetTowerShopItemListResponse res) => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if (res.Rescode == 0) {
						dataContainer.TowerShopTreeList = res.ShopTreeList.ToArray();
						dataContainer.TowerShopItemList = res.ShopItemList.ToArray();
						dataContainer.TowerShopManaList = res.ShopManaList.ToArray();
					} else {
						PopupError.Open();
					}
				},
				//_connectError =====
				PopupError.GetHandler(GetTowerShopItemList),
				//_dataError =====
				null,
				//_updateInfo =====
				null
			)
		);
	}

	/// <summary>
	/// Each stage nulls its target fields before fetching, so the poll loop can tell fresh data
	/// from what a previous visit left. It then yields one frame at a time until the callback fills
	/// them. The stages run strictly in sequence: atlas, normal, duel, tower. Only then are nodes
	/// built and LOADED set, which lets IsInitializeEnd return true.
	/// </summary>
	IEnumerator _Load() {
		MyAtlasLoader.Load("LotoImage/TicketTrade/Trade");

		// A do-while yields at least one frame even if the atlas is already loaded.
		do {
			yield return null;
		} while (!isAssetLoaded);

		dataContainer.ShopItemList = null;
		dataContainer.ShopMedalList = null;
		GetShopItemList();
		do {
			yield return null;
		} while (dataContainer.ShopItemList == null || dataContainer.ShopMedalList == null);

		dataContainer.DuelShopItemList = null;
		dataContainer.DuelShopMedalList = null;
		GetDuelShopItemList();
		do {
			yield return null;
		} while (dataContainer.DuelShopItemList == null || dataContainer.DuelShopMedalList == null);
		dataContainer.TowerShopTreeList = null;
		dataContainer.TowerShopMedalList = null;
		GetTowerShopItemList();
		do {
			yield return null;
		} while (dataContainer.TowerShopTreeList == null);

		_CreateNode();
		MyState = STATE.LOADED;
	}

	/// <summary>
	/// Repeats _Load's fetch sequence without the atlas step or the state change, behind a loading
	/// icon parented to this menu. Every node's buy callback starts it, so the lists follow the
	/// server after a purchase.
	/// </summary>
	IEnumerator _ListReLoad() {
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(this.gameObject).SetBlack(false));

		MyTowerTreeNodeDictionary = new Dictionary<int, TradeMedalNode>();

		dataContainer.ShopItemList = null;
		dataContainer.ShopMedalList = null;
		GetShopItemList();
		do {
			yield return null;
		} while (dataContainer.ShopItemList == null || dataContainer.ShopMedalList == null);

		dataContainer.DuelShopItemList = null;
		dataContainer.DuelShopMedalList = null;
		GetDuelShopItemList();
		do {
			yield return null;
		} while (dataContainer.DuelShopItemList == null || dataContainer.DuelShopMedalList == null);
		dataContainer.TowerShopTreeList = null;
		dataContainer.TowerShopMedalList = null;
		GetTowerShopItemList();
		do {
			yield return null;
		} while (dataContainer.TowerShopTreeList == null);

		// Existing nodes are updated in place through the dictionaries. Only new shop_ids get
		// fresh clones.
		_CreateNode();
		LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(this.gameObject));
	}


	/// <summary>
	/// Every list is synced the same way. First, reset the list if it has no nodes or the new data
	/// is empty. Then, for each entry, reuse the node keyed by shop_id or clone the template, and
	/// record the id. Next, remove nodes whose id was not recorded, then Renew. Example: the
	/// dictionary holds ids 3 and 5 and the data has 5 and 7. Node 5 gets Set again, 7 is cloned
	/// and added, and 3 is removed.
	/// </summary>
	void _CreateNode() {
		// Every node shares this callback. It starts the reload on MainMenu rather than on this
		// object.
		System.Action buyCallback = () => {
			MainMenu.GetInstance().StartCoroutine(_ListReLoad());
		};

		// While the panel-mission tutorial is on its first run, only the normal panel is synced.
		// Its item list keeps just entries whose name contains "★5", and the method returns before
		// the duel and tower lists are touched.
		if (Global.Get_PanelMissionTutorialIsFirst ()) {
			//medal
			if (MyMedalNodeDictionary.Count == 0 || dataContainer.ShopMedalList.Length == 0) {
				MyLeftNodeList.Reset();
			}

			List<int> shopIdList = new List<int>();
			for (int i = 0; i < dataContainer.ShopMedalList.Length; i++) {
				if (!MyMedalNodeDictionary.ContainsKey(dataContainer.ShopMedalList[i].shop_id)) {
					TradeMedalNode medal = GameObject.Instantiate(MyMedalNodeObject);
					medal.Set(dataContainer.ShopMedalList[i], buyCallback, MyLeftUIScrollView);
					medal.gameObject.SetActive(true);
					MyLeftNodeList.Add(medal.gameObject);

					MyMedalNodeDictionary.Add(dataContainer.ShopMedalList[i].shop_id, medal);
				} else {
					MyMedalNodeDictionary[dataContainer.ShopMedalList[i].shop_id].Set(dataContainer.ShopMedalList[i], buyCallback, MyLeftUIScrollView);
				}
				shopIdList.Add(dataContainer.ShopMedalList[i].shop_id);
			}
			// Loops over a copy of the keys because entries are removed from the dictionary inside
			// the loop. Removing from the live key collection during enumeration would throw.
			foreach (int shopId in new List<int>(MyMedalNodeDictionary.Keys)) {
				if (!shopIdList.Contains(shopId)) {
					MyLeftNodeList.Remove(MyMedalNodeDictionary[shopId].gameObject);
					MyMedalNodeDictionary.Remove(shopId);
				}
			}
			MyLeftNodeList.Renew();

			//item
			if (MyItemNodeDictionary.Count == 0 || dataContainer.ShopItemList.Length == 0) {
				MyRightNodeList.Reset();
			}

			shopIdList = new List<int>();
			for (int i = 0; i < dataContainer.ShopItemList.Length; i++) {
				// IndexOf returns -1 when the text is absent, so such entries get no node. Their
				// ids are also never recorded, so existing nodes for them are removed below.
				if (dataContainer.ShopItemList [i].item_name.IndexOf ("★5") < 0) {
					continue;
				}
				if (!MyItemNodeDictionary.ContainsKey(dataContainer.ShopItemList[i].shop_id)) {
					TradeItemNode item = GameObject.Instantiate(MyItemNodeObject);
					item.Set(dataContainer.ShopItemList[i], buyCallback, MyRightUIScrollView);
					item.gameObject.SetActive(true);
					MyRightNodeList.Add(item.gameObject);

					MyItemNodeDictionary.Add(dataContainer.ShopItemList[i].shop_id, item);
				} else {
					MyItemNodeDictionary[dataContainer.ShopItemList[i].shop_id].Set(dataContainer.ShopItemList[i], buyCallback, MyRightUIScrollView);
				}
				shopIdList.Add(dataContainer.ShopItemList[i].shop_id);
			}
			foreach (int shopId in new List<int>(MyItemNodeDictionary.Keys)) {
				if (!shopIdList.Contains(shopId)) {
					MyRightNodeList.Remove(MyItemNodeDictionary[shopId].gameObject);
					MyItemNodeDictionary.Remove(shopId);
				}
			}
			MyRightNodeList.Renew();
			return;
		} else {
			//medal
			if (MyMedalNodeDictionary.Count == 0 || dataContainer.ShopMedalList.Length == 0) {
				MyLeftNodeList.Reset();
			}

			List<int> shopIdList = new List<int>();
			for (int i = 0; i < dataContainer.ShopMedalList.Length; i++) {
				if (!MyMedalNodeDictionary.ContainsKey(dataContainer.ShopMedalList[i].shop_id)) {
					TradeMedalNode medal = GameObject.Instantiate(MyMedalNodeObject);
					medal.Set(dataContainer.ShopMedalList[i], buyCallback, MyLeftUIScrollView);
					medal.gameObject.SetActive(true);
					MyLeftNodeList.Add(medal.gameObject);

					MyMedalNodeDictionary.Add(dataContainer.ShopMedalList[i].shop_id, medal);
				} else {
					MyMedalNodeDictionary[dataContainer.ShopMedalList[i].shop_id].Set(dataContainer.ShopMedalList[i], buyCallback, MyLeftUIScrollView);
				}
				shopIdList.Add(dataContainer.ShopMedalList[i].shop_id);
			}
			foreach (int shopId in new List<int>(MyMedalNodeDictionary.Keys)) {
				if (!shopIdList.Contains(shopId)) {
					MyLeftNodeList.Remove(MyMedalNodeDictionary[shopId].gameObject);
					MyMedalNodeDictionary.Remove(shopId);
				}
			}
			MyLeftNodeList.Renew();

			//item
			if (MyItemNodeDictionary.Count == 0 || dataContainer.ShopItemList.Length == 0) {
				MyRightNodeList.Reset();
			}

			shopIdList = new List<int>();
			for (int i = 0; i < dataContainer.ShopItemList.Length; i++) {
				if (!MyItemNodeDictionary.ContainsKey(dataContainer.ShopItemList[i].shop_id)) {
					TradeItemNode item = GameObject.Instantiate(MyItemNodeObject);
					item.Set(dataContainer.ShopItemList[i], buyCallback, MyRightUIScrollView);
					item.gameObject.SetActive(true);
					MyRightNodeList.Add(item.gameObject);

					MyItemNodeDictionary.Add(dataContainer.ShopItemList[i].shop_id, item);
				} else {
					MyItemNodeDictionary[dataContainer.ShopItemList[i].shop_id].Set(dataContainer.ShopItemList[i], buyCallback, MyRightUIScrollView);
				}
				shopIdList.Add(dataContainer.ShopItemList[i].shop_id);
			}
			foreach (int shopId in new List<int>(MyItemNodeDictionary.Keys)) {
				if (!shopIdList.Contains(shopId)) {
					MyRightNodeList.Remove(MyItemNodeDictionary[shopId].gameObject);
					MyItemNodeDictionary.Remove(shopId);
				}
			}
			MyRightNodeList.Renew();
		}

		//Duel
		//medal
		if ((MyDuelMedalNodeDictionary.Count == 0 && MyDuelCardNodeDictionary.Count == 0) || (dataContainer.DuelShopMedalList.Length == 0 && dataContainer.DuelShopCardList.Length == 0)) {
			MyDuelLeftNodeList.Reset();
		}

		// One id list collects card ids first and then medal ids; each removal pass checks it as
		// it stands at that point.
		List<int> duelShopIdList = new List<int>();
		for (int i = 0; i < dataContainer.DuelShopCardList.Length; i++) {
			if (!MyDuelCardNodeDictionary.ContainsKey(dataContainer.DuelShopCardList[i].shop_id)) {
				TradeCardNode card = GameObject.Instantiate(MyCardNodeObject);
				card.Set(dataContainer.DuelShopCardList[i], buyCallback, MyLeftDuelUIScrollView);
				card.gameObject.SetActive(true);
				MyDuelLeftNodeList.Add(card.gameObject);

				MyDuelCardNodeDictionary.Add(dataContainer.DuelShopCardList[i].shop_id, card);
			} else {
				MyDuelCardNodeDictionary[dataContainer.DuelShopCardList[i].shop_id].Set(dataContainer.DuelShopCardList[i], buyCallback, MyLeftDuelUIScrollView);
			}
			duelShopIdList.Add(dataContainer.DuelShopCardList[i].shop_id);
		}
		foreach (int shopId in new List<int>(MyDuelCardNodeDictionary.Keys)) {
			if (!duelShopIdList.Contains(shopId)) {
				MyDuelLeftNodeList.Remove(MyDuelCardNodeDictionary[shopId].gameObject);
				MyDuelCardNodeDictionary.Remove(shopId);
			}
		}
		for (int i = 0; i < dataContainer.DuelShopMedalList.Length; i++) {
			if (!MyDuelMedalNodeDictionary.ContainsKey(dataContainer.DuelShopMedalList[i].shop_id)) {
				TradeMedalNode medal = GameObject.Instantiate(MyMedalNodeObject);
				medal.Set(dataContainer.DuelShopMedalList[i], buyCallback, MyLeftDuelUIScrollView);
				medal.gameObject.SetActive(true);
				MyDuelLeftNodeList.Add(medal.gameObject);

				MyDuelMedalNodeDictionary.Add(dataContainer.DuelShopMedalList[i].shop_id, medal);
			} else {
				MyDuelMedalNodeDictionary[dataContainer.DuelShopMedalList[i].shop_id].Set(dataContainer.DuelShopMedalList[i], buyCallback, MyLeftDuelUIScrollView);
			}
			duelShopIdList.Add(dataContainer.DuelShopMedalList[i].shop_id);
		}
		foreach (int shopId in new List<int>(MyDuelMedalNodeDictionary.Keys)) {
			if (!duelShopIdList.Contains(shopId)) {
				MyDuelLeftNodeList.Remove(MyDuelMedalNodeDictionary[shopId].gameObject);
				MyDuelMedalNodeDictionary.Remove(shopId);
			}
		}
		MyDuelLeftNodeList.Renew();

		//item
		if (MyDuelItemNodeDictionary.Count == 0 || dataContainer.DuelShopItemList.Length == 0) {
			MyDuelRightNodeList.Reset();
		}

		// Duel right list: items only, with the same sync steps as the normal item list.
		List<int> shopIdList1 = new List<int>();
		for (int i = 0; i < dataContainer.DuelShopItemList.Length; i++) {
			if (!MyDuelItemNodeDictionary.ContainsKey(dataContainer.DuelShopItemList[i].shop_id)) {
				TradeItemNode item = GameObject.Instantiate(MyItemNodeObject);
				item.Set(dataContainer.DuelShopItemList[i], buyCallback, MyRightDuelUIScrollView);
				item.gameObject.SetActive(true);
				MyDuelRightNodeList.Add(item.gameObject);

				MyDuelItemNodeDictionary.Add(dataContainer.DuelShopItemList[i].shop_id, item);
			} else {
				MyDuelItemNodeDictionary[dataContainer.DuelShopItemList[i].shop_id].Set(dataContainer.DuelShopItemList[i], buyCallback, MyRightDuelUIScrollView);
			}
			shopIdList1.Add(dataContainer.DuelShopItemList[i].shop_id);
		}
		foreach (int shopId in new List<int>(MyDuelItemNodeDictionary.Keys)) {
			if (!shopIdList1.Contains(shopId)) {
				MyDuelRightNodeList.Remove(MyDuelItemNodeDictionary[shopId].gameObject);
				MyDuelItemNodeDictionary.Remove(shopId);
			}
		}
		MyDuelRightNodeList.Renew();

		//TowerShop
		//tree
		if (MyTowerTreeNodeDictionary.Count == 0 || dataContainer.TowerShopTreeList.Length == 0) {
			MyTowerLeftNodeList.Reset();
		}
        Debug.Log("tower shop tree list length " + dataContainer.TowerShopTreeList.Length);

        //If empty
        if (dataContainer.TowerShopTreeList.Length == 0)
        {
            MyTowerNoMoreTrade.SetActive(true);
        }

		List<int> treeShopIdList1 = new List<int>();
		for (int i = 0; i < dataContainer.TowerShopTreeList.Length; i++) {
			if (!MyTowerTreeNodeDictionary.ContainsKey(dataContainer.TowerShopTreeList[i].shop_id)) {
				TradeMedalNode medal = GameObject.Instantiate(MyMedalNodeObject);
				medal.Set(dataContainer.TowerShopTreeList[i], buyCallback, MyLeftTowerUIScrollView);
				medal.gameObject.SetActive(true);
				MyTowerLeftNodeList.Add(medal.gameObject);

				MyTowerTreeNodeDictionary.Add(dataContainer.TowerShopTreeList[i].shop_id, medal);
			} else {
				MyTowerTreeNodeDictionary[dataContainer.TowerShopTreeList[i].shop_id].Set(dataContainer.TowerShopTreeList[i], buyCallback, MyLeftTowerUIScrollView);
			}
			treeShopIdList1.Add(dataContainer.TowerShopTreeList[i].shop_id);
		}
		foreach (int shopId in new List<int>(MyTowerTreeNodeDictionary.Keys)) {
			if (!treeShopIdList1.Contains(shopId)) {
				MyTowerLeftNodeList.Remove(MyTowerTreeNodeDictionary[shopId].gameObject);
				MyTowerTreeNodeDictionary.Remove(shopId);
			}
		}
        // The length check guards the [0] index. When the first tree entry has is_sale equal to 1,
        // the bar position value is set before Renew.
        if (dataContainer.TowerShopTreeList.Length > 0 && dataContainer.TowerShopTreeList[0].is_sale == 1)
        {
            MyTowerLeftNodeList.MyBarPositionValue = 0.0046f;
        }
		MyTowerLeftNodeList.Renew();

		//item
		if ((MyTowerRightNodeDictionary.Count == 0 && MyTowerManaNodeDictionary.Count == 0) || (dataContainer.TowerShopItemList.Length == 0 && dataContainer.TowerShopManaList.Length == 0)) {
			MyTowerRightNodeList.Reset();
		}

		// Shared by the item pass and the mana pass that follows, so the mana removal pass also
		// sees the item ids.
		List<int> shopIdList2 = new List<int>();
		for (int i = 0; i < dataContainer.TowerShopItemList.Length; i++) {
			if (!MyTowerRightNodeDictionary.ContainsKey(dataContainer.TowerShopItemList[i].shop_id)) {
				TradeItemNode item = GameObject.Instantiate(MyItemNodeObject);
				item.Set(dataContainer.TowerShopItemList[i], buyCallback, MyRightTowerUIScrollView);
				item.gameObject.SetActive(true);
				MyTowerRightNodeList.Add(item.gameObject);

				MyTowerRightNodeDictionary.Add(dataContainer.TowerShopItemList[i].shop_id, item);
			} else {
				MyTowerRightNodeDictionary[dataContainer.TowerShopItemList[i].shop_id].Set(dataContainer.TowerShopItemList[i], buyCallback, MyRightTowerUIScrollView);
			}
			shopIdList2.Add(dataContainer.TowerShopItemList[i].shop_id);
		}
		foreach (int shopId in new List<int>(MyTowerRightNodeDictionary.Keys)) {
			if (!shopIdList2.Contains(shopId)) {
				MyTowerRightNodeList.Remove(MyTowerRightNodeDictionary[shopId].gameObject);
				MyTowerRightNodeDictionary.Remove(shopId);
			}
		}

		//Mana
		for (int i = 0; i < dataContainer.TowerShopManaList.Length; i++) {
			if (!MyTowerManaNodeDictionary.ContainsKey(dataContainer.TowerShopManaList[i].shop_id)) {
				TradeItemNode item = GameObject.Instantiate(MyItemNodeObject);
				item.Set(dataContainer.TowerShopManaList[i], buyCallback, MyRightTowerUIScrollView);
				item.gameObject.SetActive(true);
				MyTowerRightNodeList.Add(item.gameObject);

				MyTowerManaNodeDictionary.Add(dataContainer.TowerShopManaList[i].shop_id, item);
			} else {
				MyTowerManaNodeDictionary[dataContainer.TowerShopManaList[i].shop_id].Set(dataContainer.TowerShopManaList[i], buyCallback, MyRightTowerUIScrollView);
			}
			shopIdList2.Add(dataContainer.TowerShopManaList[i].shop_id);
		}
		foreach (int shopId in new List<int>(MyTowerManaNodeDictionary.Keys)) {
			if (!shopIdList2.Contains(shopId)) {
				MyTowerRightNodeList.Remove(MyTowerManaNodeDictionary[shopId].gameObject);
				MyTowerManaNodeDictionary.Remove(shopId);
			}
		}
		MyTowerRightNodeList.Renew();
	}

	/// <summary>
	/// Starts the fade-out. The panel swap and fade-in follow from its completion callback.
	/// </summary>
	void _PageChange() {
		OnChangeFade("FADE_OUT");
	}

	/// <summary>
	/// iTween calls this by name each frame, through "onupdate", with the tweened value, and it
	/// applies that value to the current panel.
	/// </summary>
	void OnFrameAlpha(float alpha) {
		m_TargetPanel.alpha = alpha;
	}

	/// <summary>
	/// Called directly with "FADE_OUT" or "FADE_IN", and by iTween by name with "FADE_IN" when a
	/// fade-out completes. Any iTween already on the panel is destroyed first, so only one tween
	/// drives the alpha. Other strings only remove that tween.
	/// </summary>
	void OnChangeFade(string state) {
		Hashtable _hash = new Hashtable();
		iTween _tween = m_TargetPanel.gameObject.GetComponent<iTween>();
		if (_tween != null) {
			Destroy(_tween);
		}
		switch (state) {
		case "FADE_OUT":
			MyState = STATE.FADE;
			// Starting from the current alpha lets a fade-out that interrupts a fade-in continue
			// from where the alpha stands instead of jumping.
			_hash.Add("from", m_TargetPanel.alpha);
			_hash.Add("to", 0.0f);
			_hash.Add("time", m_FadeOutSecond);
			_hash.Add("easetype", m_FadeOut);
			_hash.Add("onupdate", "OnFrameAlpha");
			_hash.Add("onupdatetarget", base.gameObject);
			_hash.Add("oncomplete", "OnChangeFade");
			_hash.Add("oncompletetarget", base.gameObject);
			// Passing "FADE_IN" as the completion parameter chains the fade-in onto the end of the
			// fade-out.
			_hash.Add("oncompleteparams", "FADE_IN");
			iTween.ValueTo(m_TargetPanel.gameObject, _hash);
			break;
		
		case "FADE_IN":
			// Scroll bars of the normal and duel lists go back to position 0 before the panel
			// swap.
			MyLeftNodeList.ResetBarPosition(0.0f);
			MyRightNodeList.ResetBarPosition(0.0f);
			MyDuelLeftNodeList.ResetBarPosition(0.0f);
			MyDuelRightNodeList.ResetBarPosition(0.0f);
			// Hides the old panel and shows the one chosen by MySelectPanelNo. The tween below
			// then targets the new panel.
			Global.SetActiveCompletion(m_TargetPanel.gameObject, false);
			m_TargetPanel = m_FadePanels[MySelectPanelNo];
			Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
			// WAIT is set when the fade-in starts, so taps are accepted while the new panel is
			// still fading in.
			MyState = STATE.WAIT;
			_hash.Add("from", m_TargetPanel.alpha);
			_hash.Add("to", 1.0f);
			_hash.Add("time", m_FadeInSecond);
			_hash.Add("easetype", m_FadeIn);
			_hash.Add("onupdate", "OnFrameAlpha");
			_hash.Add("onupdatetarget", base.gameObject);
			iTween.ValueTo(m_TargetPanel.gameObject, _hash);
			break;
		}
	}

	/// <summary>
	/// Sets INIT, hides the node templates, and hides every panel at alpha 0. It then shows the
	/// selected panel and fades it in, and finally starts _Load. m_TargetPanel must be assigned
	/// before OnChangeFade, which reads it; FADE_IN re-picks the same panel here.
	/// </summary>
	public override void Initialize() {
		MyState = STATE.INIT;

		gameObject.SetActive(true);
		MyHideObject.SetActive(false);

		// Templates stay inactive, so only the cloned and activated nodes are visible.
		MyCardNodeObject.gameObject.SetActive(false);
		MyMedalNodeObject.gameObject.SetActive(false);
		MyItemNodeObject.gameObject.SetActive(false);

		foreach (var panel in m_FadePanels) {
			Global.SetActiveCompletion(panel.gameObject, false);
			panel.alpha = 0f;
		}
		m_TargetPanel = m_FadePanels[MySelectPanelNo];
		Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
		OnChangeFade("FADE_IN");

		MyLoaderManager.Move();

		// Loading runs as a coroutine on MainMenu's runner. Completion is reported through
		// IsInitializeEnd.
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	/// <summary>
	/// Returns true only in LOADED. Begin later sets WAIT, after which this returns false again.
	/// </summary>
	public override bool IsInitializeEnd()	{
		if (MyState != STATE.LOADED) {
			return false;
		}
		return true;
	}

	public override void Begin() {

        // Panel 2 (tower) gets the tower-shop ticket bar, and every other panel gets the shop
        // ticket bar. Both callbacks move to ShopMenu.
        if (MySelectPanelNo != 2)
        {
            MenuStatusBar.GetInstance().SetTicketBar_Shop(
				() => {
					MyPageTransControl.Instance.Trans("ShopMenu");
				}
			);
        }
        else
        {
            MenuStatusBar.GetInstance().SetTicketBar_TowerShop(
                () =>
                {
                    MyPageTransControl.Instance.Trans("ShopMenu");
                }
            );
        }
		// (-1).ToString() is "-1", so the button id passed is "Trade-1".
		LotoMenu.GetInstance().GetTopParts().SetActiveButton("Trade" + (-1).ToString());

		BackGroundManager.SetBG(BackGroundManager.BG.SHOP_MENU);

		// Forwards the gacha tutorial when the GachaTop tutorial flag is not set.
		if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop)) {
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
		}

		gameObject.SetActive(true);
		MyHideObject.SetActive(true);

		MyLoaderManager.ComeBack();

		// Setting WAIT is what lets PressCall_Click start accepting panel switches.
		MyState = STATE.WAIT;

		if (Global.Get_PanelMissionTutorialIsFirst ()) {
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
		}
	}

	/// <summary>
	/// Resets the normal and duel scroll positions to 0, then hides the menu and its hide object.
	/// </summary>
	public override void End()	{

		MyLeftNodeList.ResetBarPosition(0.0f);
		MyRightNodeList.ResetBarPosition(0.0f);
		MyDuelLeftNodeList.ResetBarPosition(0.0f);
		MyDuelRightNodeList.ResetBarPosition(0.0f);

		gameObject.SetActive(false);
		MyHideObject.SetActive(false);
	}

	/// <summary>
	/// Returns false without navigating while LotoMenu has an alert window open. Otherwise it plays
	/// the cancel sound, goes back one page and returns true.
	/// </summary>
	public override bool Prev() {
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}

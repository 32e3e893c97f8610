/*
 * Drives the duel point trade screen: Initialize hides the menu, collects its labels and click
 * handlers, then fetches the shop list. On success it stores the items and coin count, loads the
 * trade atlas and gives it to sprites that have none, then fetches the layout XML. Parsing version
 * 0.1 of that XML fills the card parameters, after which the labels, item nodes and card are set
 * up and the menu is shown. Begin builds the sale banners from atlas sprites and starts their
 * auto-scroll coroutine, and End clears the lists and banners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Xml;
using CalreTo.LordeNo;

/// <summary>
/// デュエルポイント交換所のトップメニュー
/// </summary>
public class DuelEventTradeMenu : MenuBaseSingleton<DuelEventTradeMenu> {
	//非表示オブジェクト
	[SerializeField]
	private GameObject MyHideObject = null;

	//商品数分だけ動的に生成するノードの親リスト
	[SerializeField]
	private NodeListBase MyRightNodeList = null;

	//リストに追加する親ノード
	[SerializeField]
	private DuelEventTradeItemNode m_TradeBaseNode = null;

	/// <summary>
	/// Shows dataContainer.UserBase.medal, set in SetEventInfo.
	/// </summary>
	[SerializeField]
	private UILabel m_DuelTicketLabel = null;

	/// <summary>
	/// Shows m_DuelCoin, set in SetEventInfo.
	/// </summary>
	[SerializeField]
	private UILabel m_DuelCoinLabel = null;

	/// <summary>
	/// Parent of the instantiated card; its own position and scale come from the XML values.
	/// </summary>
	[SerializeField]
	private GameObject m_MCard = null;

	//セールバナーを動的に生成する親オブジェクト
	[SerializeField]
	private Transform m_SBannerPivot = null;

	//セールバナー
	[SerializeField]
	private GridItemList m_GridItemList = null;

	//セール数分の白黒ボタン
	[SerializeField]
	private ScrollButton m_ScrollButton = null;

	//セール
	[SerializeField]
	private UIScrollView m_ScrollView = null;
	/// <summary>
	/// Recentered in CreateBanner before the auto-scroll coroutine starts.
	/// </summary>
	[SerializeField]
	private UICenterOnChild m_CenterOnChild = null;

	//商品リスト
	private List<LitJson.CalreTo.DuelEventShopContainer> m_TradeItemList = null;

	//商品アイテムなどが入ったAtlas
	private UIAtlas m_Atlas = null;

	//A券
	private int m_DuelCoin = 0;

	//初期化が終わっているかどうか
	private bool IsInit = false;

	/// <summary>
	/// Holds the last layout XML text received; it is stored after parsing.
	/// </summary>
	private string m_XmlData;

	/// <summary>
	/// Number of distinct banner sprites, used as the modulo that maps banner positions to
	/// indicator buttons.
	/// </summary>
	int m_ViewButtonCount = 0;


	//=============================
	//  key        :  ボタンを判断する,ゲームオブジェクトの名前 
	//  Value = m_Action :  ボタンを押したときの処理 
	//=============================
	Dictionary<string, OnClickCallAction> m_Clicks = null;
	/// <summary>
	/// Filled in Initialize with the menu's labels, keyed by object name.
	/// </summary>
	Dictionary<string, UILabel> m_Labels = null;

	/// <summary>
	/// Stays null until parsing; afterwards holds the last non-default Data entry, or the id -1
	/// entry if there is none.
	/// </summary>
	private XMLParam m_XMLParam = null;

	/// <summary>
	/// Values stay as raw strings and are parsed in SetMCardTexture.
	/// </summary>
	private class XMLParam {
		public string m_CardId;
		public string m_CardUpgrade;
		public string m_CardPosX;
		public string m_CardPosY;
		public string m_CardScale;
	}

	/// <summary>
	/// Get this instance.
	/// </summary>
	public static DuelEventTradeMenu GetInstance() {
		return MenuBaseSingleton<DuelEventTradeMenu>.GetInstance("Prefabs/MyPage/Loto/DuelEventTradeMenu");
	}

	//商品を取得する
	void GetTradeList() {
		m_TradeItemList = null;
		WaitIcon.Go(0.8f);
		// GetTradeList itself is given to PopupError.GetHandler as the error handler.
		dataContainer.Cm.setTask(dataContainer.Con.GetDuelEventShopList((res) => {
			dataContainer.Cm.finish();
			WaitIcon.Stop();
			{
				// Any nonzero Rescode shows the error popup and goes no further, so the menu stays
				// hidden and IsInit stays false.
				if (res.Rescode == 0) {
					m_TradeItemList = res.ShopItemList;
					m_DuelCoin = res.Ticket;

					// The atlas loads asynchronously, so InitInfo runs only after the atlas has
					// been assigned.
					Action<GameObject> action = (obj) => {
						m_Atlas = obj.GetComponent<UIAtlas>();
						//ロード後Atlas存在しない設定になっているのでロード後に設定する
						var list = GetComponentsInChildren<UISprite>(true);
						foreach (var data in list) {
							if (data == null) {
								continue;
							}
							// Sprites that already have an atlas keep it.
							if (data.atlas != null) {
								continue;
							}
							data.atlas = m_Atlas;
						}
						InitInfo();
					};
					LoadAssetBundle("Duel/Duel_Trade", action);
				}
				else {
					PopupError.Open(null, null);
				}
			}
		}, PopupError.GetHandler(GetTradeList), null, null));
	}

	//情報を初期化
	void InitInfo() {
		// Runs only after the XML is parsed, and SetMCardTexture reads m_XMLParam, which the parse
		// must have set.
		Action complete = () => {
			SetEventInfo();
			CreateNode();
			IsInit = true;
			//Mカード設定
			SetMCardTexture(m_XMLParam.m_CardId, m_XMLParam.m_CardUpgrade, m_XMLParam.m_CardPosX, m_XMLParam.m_CardPosY,
				m_XMLParam.m_CardScale);
			// The menu becomes visible only here, after Initialize hid it.
			gameObject.SetActive(true);
		};

		RequestXml(complete);
	}

	//リストを生成
	void CreateNode() {
		// Reset clears the previous nodes, so node callbacks can call CreateNode again to rebuild.
		MyRightNodeList.Reset();
		for (int k = 0; k < m_TradeItemList.Count; k++) {
			var node = Instantiate(m_TradeBaseNode);
			// Each node gets this callback, which replaces the item list and coin count with the
			// values it passes, then refreshes the labels and rebuilds every node.
			Action<List<LitJson.CalreTo.DuelEventShopContainer>, int> complete = (list, ticket) => {
				m_TradeItemList = list;
				m_DuelCoin = ticket;
				SetEventInfo();
				CreateNode();
			};
			node.Set(m_TradeItemList[k], m_DuelCoin, complete);
			node.gameObject.SetActive(true);
			MyRightNodeList.Add(node.gameObject);
		}
		MyRightNodeList.Renew(null);
		MyRightNodeList.ResetBarPosition(0.0f);
	}

	/// <summary>
	/// イベント情報を設定
	/// </summary>
	void SetEventInfo() {
		m_DuelCoinLabel.text = m_DuelCoin.ToString();
		m_DuelTicketLabel.text = dataContainer.UserBase.medal.ToString();
	}

	/// <summary>
	/// Casts the loaded asset to GameObject for _next; with a null _next the asset is ignored.
	/// </summary>
	void LoadAssetBundle(string _path, Action<GameObject> _next) {
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(_path, (asset) => {
			if (_next != null) {
				var go = (GameObject)asset;
				_next(go);
			}
		}, false);
	}

	//Mカードのテクスチャを設定
	void SetMCardTexture(string _id, string _upgrade, string _posx, string _posy, string _scale) {
		// All five strings are parsed before the check; scale uses the invariant culture so "0.8"
		// parses the same in every locale.
		var id = int.Parse(_id);
		var upgrade = int.Parse(_upgrade);
		var posx = int.Parse(_posx);
		var posy = int.Parse(_posy);
		var scale = float.Parse(_scale, System.Globalization.CultureInfo.InvariantCulture);
		// An id of 0 or less, or a negative upgrade, skips loading and leaves any existing card in
		// place.
		if (id <= 0 || upgrade < 0) {
			return;
		}
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(Global.GetMImageUrl(id, upgrade), (asset) => {
			// Child objects under m_MCard are destroyed in this loop before the new card is added.
			if (m_MCard.transform.childCount != 0) {
				for (int i = 0; i < m_MCard.transform.childCount; i++) {
					DestroyImmediate(m_MCard.transform.GetChild(i).gameObject);
				}
			}
			var Card = Instantiate((GameObject)asset);
			var CardTransform = Card.transform;
			CardTransform.parent = m_MCard.transform;
			// The card sits at the origin of m_MCard. The XML offset and scale go on m_MCard
			// instead, so posx 120, posy -40 and scale 0.8 move and shrink the card.
			CardTransform.localScale = Vector3.one;
			CardTransform.localPosition = Vector3.zero;
			UITexture image = Card.GetComponent<UITexture>();
			image.MakePixelPerfect();

			m_MCard.transform.localPosition = new Vector3(posx, posy);
			m_MCard.transform.localScale = new Vector3(scale, scale, 1);
		}, false);
	}

	//XMLファイルを取得します
	private void RequestXml(Action complete) {
		// Declared first as null so the lambda can pass itself as its own retry handler.
		Action get_xml = null; {
			get_xml = () => {
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Duel/DuelCoinTrade.xml", (res) => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					// On a nonzero Rescode, complete never runs and the menu is not shown.
					if (res.Rescode == 0) {
						DecompressSwitching(res.XmlData);
						m_XmlData = res.XmlData;
						if (complete != null) {
							complete();
						}
					}
				}, PopupError.GetHandler(get_xml), null, null));
			};
		}
		get_xml();
	}

	//解析を切り替えます
	private void DecompressSwitching(string xml_text) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;
		// Only version "0.1" is parsed, and any other version leaves m_XMLParam as it was.
		string VesionString = root["Version"].InnerText;
		switch (VesionString) {
		case "0.1":
			DecompressXmlVer_0_1(xml_text);
			break;
		default:
			break;
		}
	}

	//XMLを解析します
	private void DecompressXmlVer_0_1(string xml_text) {
		//解析してリストを作成
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;
		XmlNodeList DataNodeList = root.GetElementsByTagName("Data");
		m_XMLParam = null;
		XMLParam defaultparam = null;
		foreach (XmlNode cell in DataNodeList) {
			// Data elements with no children or no id attribute are skipped.
			if (cell.HasChildNodes == false) {
				continue;
			}
			XmlNode ID_List = cell.Attributes["id"];
			if (ID_List == null) {
				continue;
			}
			int ID_Int = int.Parse(ID_List.Value);
			//デフォルトならそれも取っておく
			if (ID_Int == -1) {
				defaultparam = new XMLParam();
				GetXMLData(defaultparam, cell);
				continue;
			}

			// Each non-default id overwrites the last, so Data ids 5, -1, 7 leave the entry for 7.
			m_XMLParam = new XMLParam();
			GetXMLData(m_XMLParam, cell);
		}
		if (m_XMLParam == null) {
			m_XMLParam = defaultparam;
		}
	}

	/// <summary>
	/// Copies child text by local name; unknown names are ignored and missing ones stay null.
	/// </summary>
	private void GetXMLData(XMLParam param, XmlNode quest_data) {
		foreach (XmlNode node in quest_data.ChildNodes) {
			switch (node.LocalName) {
			case "MCardId":
				param.m_CardId = node.InnerText;
				break;
			case "MCardUpgrade":
				param.m_CardUpgrade = node.InnerText;
				break;
			case "MCardPosX":
				param.m_CardPosX = node.InnerText;
				break;
			case "MCardPosY":
				param.m_CardPosY = node.InnerText;
				break;
			case "MCardScale":
				param.m_CardScale = node.InnerText;
				break;
			}
		}
	}

	/// <summary>
	/// バナー生成
	/// </summary>
	private void CreateBanner() {
		// Without the atlas, which loads in GetTradeList, no banners or arrow actions are set up.
		if (m_Atlas == null) {
			return;
		}

		UIWrapContent wrap = m_SBannerPivot.GetComponent<UIWrapContent>();
		var iSize = wrap.itemSize;

		string banner_base_name = "tx_d_trade_banner";
		// Banner sprites are the atlas sprites whose names start with the base name.
		List<UISpriteData> spriteList = m_Atlas.spriteList.FindAll(x => x.name.StartsWith(banner_base_name));

		m_ViewButtonCount = spriteList.Count;
		// Two banners are listed twice, giving A, B, A, B, while m_ViewButtonCount stays 2.
		if (m_ViewButtonCount == 2) {
			spriteList.Add(spriteList[0]);
			spriteList.Add(spriteList[1]);
		}

		for (int i = 0; i < spriteList.Count; i++) {
			UISprite sprite;
			// Names use Index + 1, so with two sprites i = 3 gives Index 1 and suffix 2.
			int Index = i % m_ViewButtonCount;
			// Existing pivot children are reused, and new objects are created only beyond them.
			if (i < m_SBannerPivot.childCount) {
				sprite = m_SBannerPivot.GetChild(i).GetComponent<UISprite>();
			}
			else {
				GameObject go = new GameObject("SBanner" + Index);
				sprite = go.AddComponent<UISprite>();
				go.transform.SetParent(m_SBannerPivot, false);
			}

			int nextIndex = 1 + Index;
			sprite.atlas = m_Atlas;
			sprite.spriteName = banner_base_name + nextIndex.ToString();
			sprite.autoResizeBoxCollider = true;
			sprite.MakePixelPerfect();

			// Banners are spaced by the wrap item size, so itemSize 600 puts i = 2 at x 1200.
			sprite.transform.localPosition = new Vector3((iSize * i), 0, 0);
		}

		m_GridItemList.Init();

		m_ScrollButton.Initialize(m_ViewButtonCount);

		m_CenterOnChild.Recenter();
		StartCoroutine(BannerMove());
		m_GridItemList.SortBasedOnScrollMovement();


		// The handlers come from the dictionary built in Initialize, so a missing arrow object
		// name throws KeyNotFoundException.
		m_Clicks["ArrowLeft"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			m_GridItemList.Prev();
		};

		m_Clicks["ArrowRight"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			m_GridItemList.Next();
		};
	}

	/// <summary>
	/// セールバナーの自動動作
	/// </summary>
	/// <returns>The move.</returns>
	IEnumerator BannerMove() {
		// last records the latest center change or drag and is the baseline for the idle timer.
		DateTime last = DateTime.Now;
		int prevIndex = -1;
		while (true) {
			int MidIndex = m_GridItemList.GetCenterObjectIndex();

			if (MidIndex != prevIndex) {
				last = DateTime.Now;
				prevIndex = MidIndex;

				// The center index can exceed the distinct count because of duplicates, and the
				// modulo maps it back to a button.
				m_ScrollButton.Update(MidIndex % m_ViewButtonCount);
			}
			if (m_ScrollView.isDragging) {
				last = DateTime.Now;
			}
			else if ((DateTime.Now - last).TotalSeconds > 5) {
				m_GridItemList.Next();
				last = DateTime.Now;
			}

			yield return null;
		}

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize() {
		IsInit = false;
		MyHideObject.SetActive(false);
		// Both dictionaries are keyed by object name, and CreateBanner looks up the arrow handlers
		// there.
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		gameObject.SetActive(false);

		// The rest of setup runs from the asynchronous response chain, which ends in InitInfo.
		GetTradeList();
	}

	/// <summary>
	/// 初期化が終わっているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is initialize end; otherwise, <c>false</c>.</returns>
	public override bool IsInitializeEnd() {
		return IsInit;
	}

	/// <summary>
	/// 表示された時に呼ばれます
	/// </summary>
	public override void Begin() {
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.DuelEventTradeTop);
		{ //ステータスバー
			Action parentMenuAction = () => {
				MyPageTransControl.Instance.Back();
			};

			MenuStatusBar.GetInstance().SetReturnBar(parentMenuAction);
		}

		BackGroundManager.SetBG(3);
		MenuFrame.SetActiveHelpButton(false, null);

		// Banners are rebuilt on every Begin and deleted in End.
		CreateBanner();
	}

	public override void End() {
		MyRightNodeList.Reset();
		MyRightNodeList.ResetBarPosition(0.0f);
		// Removes the banner objects that CreateBanner set up.
		m_GridItemList.DeleteListObject();
		gameObject.SetActive(false);
	}

	//前の画面に戻る
	public override bool Prev() {
		// Back is refused and false returned while the LotoMenu alert window is open.
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}

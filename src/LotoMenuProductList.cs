/*
 * Shows one gacha's lineup as a scrolling list and holds its emission-rate data. Initialize first
 * fetches the lineup into dataContainer, then the rate layout text, and only then marks loading
 * done. Begin sizes the scroll content to the card count and restores the saved scroll position.
 * Each frame, Update recycles a fixed pool of ten nodes over the five rows in view. m_UseIndex
 * runs in parallel with m_Nodes and holds each node's card index, with -1 for a free node.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;

// ガチャ出現率、確定回数、購入制限表記(自動解析)を行なうXMLデータ
public class ProductListContainer
{
	/// <summary>
	/// GetLayoutXml first looks for the entry whose KeyID equals GachaListID, then falls back to
	/// the entry with KeyID -1.
	/// </summary>
	public int KeyID;		// GachaListID対応(MasterMLの1:1に対応)
	/// <summary>
	/// When false, or when no entry is found, DispParcentage shows only the plain return bar
	/// without the rate button.
	/// </summary>
	public bool Disp;		// 表示のON/OFF
	public string Rate6;
	public string Rate5;
	public string Rate4;
	public string Rate3;
	public string Info;
}

public class LotoMenuProductList : MenuBaseSingleton<LotoMenuProductList> {
	[SerializeField]
	private ProductNode m_Prefab;		// ノードプレハブ
	[SerializeField]
	private Transform m_Pivot;			// 親
	[SerializeField]
	private UIPanel m_Panel;			// パネル
	[SerializeField]
	private UIWidget m_Widget;			// ウィジット
	[SerializeField]
	private UIScrollView m_ScrollView;	// スクロールビュー

	/// <summary>
	/// Sets both each row's offset and the content height: card index 3 sits at y = -444.
	/// </summary>
	private const int NodeHeight = 148;	// ノード間の縦幅
	/// <summary>
	/// The pool never grows past this, so SetNode skips a row when no node is free.
	/// </summary>
	private const int NodeNum = 10;		// 生成するノードの数(常時表示可能なノード数*n)
	private const int ViewNum = 5;		// 常時表示可能なノード数

	// 再描画チェック
	public int GachaListID = -1;

	private ProductListContainer MyProductListContainer;	// 変動データ格納場所
	private bool m_IsGetLineup;								// ラインナップ取得完了チェック用
	/// <summary>
	/// When set, Prev calls it instead of the default back transition, and the status bar gets it
	/// as its return callback.
	/// </summary>
	public System.Action m_ReturnAction;					// 戻る挙動ハック用

	private List<ProductNode> m_Nodes = new List<ProductNode>();// ノードリスト
	/// <summary>
	/// Entry i is the card index shown by m_Nodes[i], or -1 when that node is free for reuse.
	/// </summary>
	private List<int> m_UseIndex = new List<int>();				// ノードが使用しているデータインデックス格納リスト

    /// <summary>
    /// Saved by End and reapplied in Begin only when above 0; GetGachaLineup sets it to 0 when a
    /// different gacha is opened.
    /// </summary>
    private float prevScrollValue = -1; // 最後のスクロール値(画面遷移時にレイアウトを再構成して、同じリストを見た時にスクロール位置を保持する)
    private float prevGachaCardListId = -1; // 最後のガチャを確認する
	
	public static LotoMenuProductList GetInstance()
	{
		return MenuBaseSingleton<LotoMenuProductList>.GetInstance("Prefabs/MyPage/Loto/ProductListMenu");
	}

	// ノード不使用化
	private void InactiveChat()
	{
		//読み込みが終わっていなければ終了
		if(dataContainer.GachaCardList == null || dataContainer.GachaCardList.Length == 0)
		{
			return;
		}

		//最上表示と最下表示の個数をしらべる
		int NodeTop = GetViewTopNodeIndex();
		// Covers the five visible rows: a top of 2 gives rows 2 to 6.
		int NodeBottom = NodeTop + ViewNum - 1;

		//データの個数を超えていれば丸める
		if(NodeBottom >= dataContainer.GachaCardList.Length)
		{
			NodeBottom = dataContainer.GachaCardList.Length - 1;
		}

		//要さを判定して不要なら非表示、使いまわし変数をmyNodeIndexにして-1
		for(int i = 0; i < m_UseIndex.Count; ++i)
		{
			// Frees every node whose card is outside the visible range, so ActivateChat can rebind
			// it in the same frame.
			if(m_UseIndex[i] < NodeTop || m_UseIndex[i] > NodeBottom)
			{
				m_UseIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
	}

	// ノード使用化
	private void ActivateChat()
	{
		//読み込みが終わっていなければ終了
		if(dataContainer.GachaCardList == null || dataContainer.GachaCardList.Length == 0)
		{
			return;
		}

		// 表示可能なノードの数だけセット
		int NodeTop = GetViewTopNodeIndex();
		// Already-bound rows are only moved, and new rows take free nodes.
		for(int i = 0; i < ViewNum; ++i)
		{
			SetNode(NodeTop + i);
		}
	}

	// ノードセット
	private void SetNode(int index)
	{
		// インデックスの範囲チェック
		if(index < 0 || index >= dataContainer.GachaCardList.Length)
		{
			return;
		}

		// 座標計算
		float posy = index * NodeHeight;
		// Rows stack downward from y = 0: index 2 gives 2 * 148 = 296, then -296.
		posy = -posy;

		// 使用中か検索
		for(int i = 0; i < m_UseIndex.Count; ++i)
		{
			// A node already showing this card is only moved, which keeps it from being bound
			// twice.
			if(m_UseIndex[i] == index)
			{
				m_Nodes[i].transform.localPosition = new Vector3(0.0f, posy, 0.0f);
				return;
			}
		}

		// 詳細画面へ渡す
		System.Action act = () =>
		{
			// The closure captures this row's index and opens the detail screen with it; that
			// screen's back callback returns here.
			MyPageTransControl.Instance.Trans("LotoUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(5, index,
			() =>
			{
				MyPageTransControl.Instance.Back();
			}));
		};

		// Returns -1 when all ten nodes are in use, and then the row stays empty until a node is
		// freed.
		int wk = FreeIndex();
		if(wk == -1)
		{
			return;
		}
		m_UseIndex[wk] = index;
		m_Nodes[wk].Set(dataContainer.GachaCardList[index] ,act);
		m_Nodes[wk].transform.localPosition = new Vector3(0.0f, posy, 0.0f);
		m_Nodes[wk].gameObject.SetActive(true);
	}

	// からきをさがす
	private int FreeIndex()
	{
		for(int i = 0; i < m_UseIndex.Count; ++i)
		{
			if(m_UseIndex[i] == -1)
			{
				return i;
			}
		}

		return -1;
	}

	// 最上のノードIndex取得
	private int GetViewTopNodeIndex()
	{
		// The panel's y offset minus 296 is clamped at 0 and divided by the row height: y = 600
		// gives 304 / 148 = 2.
		int wk = (int)m_Panel.transform.localPosition.y - 296;	// 296はUIPanelから
		if(wk < 0)
		{
			wk = 0;
		}
		int count = wk / NodeHeight;
		return count;
	}

	// 排出率ボタン切り替え
	private void DispParcentage()
	{
		// No matching rate entry, or an entry with Disp false, hides the rate button.
		if(MyProductListContainer == null || !MyProductListContainer.Disp)
		{
			MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(m_ReturnAction);
		}
		// ポップアップ表示
		else
		{
			MenuStatusBar.GetInstance().SetParcentage(m_ReturnAction, 
				() =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					new PopupPercentage.Builder().Set(MyProductListContainer).open();
				});
		}
	}

	// ガチャのラインナップ取得
	private void GetGachaLineup()
	{
		// 前回通ったガチャと違うならスクロール位置を初期化
        if(prevGachaCardListId != GachaListID)
        {
            // A new gacha starts at the top, while reopening the same one keeps the scroll value
            // that End saved.
            prevScrollValue = 0;
        }

		prevGachaCardListId = GachaListID;

		WaitIcon.Go();

		//ラインナップ取得
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGachaLineup(
				GachaListID,
				(res) =>
				{
					Debug.Log(string.Format("GetGachaLineup Complete.{0}", GachaListID));
					WaitIcon.Stop();

					dataContainer.Cm.finish();
					// The same lineup array is stored in both containers, which the list and the
					// detail screen read.
					dataContainer.GachaCardList = res.GachaList.ToArray();
					dataContainer.GachaUnitParamContainer = res.GachaList.ToArray();

					// The rate layout fetch runs only after the lineup has arrived, so
					// IsInitializeEnd stays false until both are done.
					GetLayoutXml();
				},
				PopupError.GetHandler(GetGachaLineup)
			)
		);
	}

	// XMLの取得
	private void GetLayoutXml()
	{
		WaitIcon.Go();

		//排出率取得
		dataContainer.Cm.setTask(
			dataContainer.Con.GetLayoutXml(
				"Loto/ProductList.txt",
				(res) =>
				{
					// OK
					WaitIcon.Stop();
					
					// タスクマネージャ
					dataContainer.Cm.finish();
					
					// エラー処理
					if(res.Rescode == 0)
					{
						// 変動データとガチャ取得IDが一致するかを検索
						MyProductListContainer = JsonMapper.ToObject<List<ProductListContainer>>(res.XmlData).Find(x => x.KeyID == GachaListID);

						// データが見つからない場合、表示用IDで判定
						if(MyProductListContainer == null)
						{
							// XmlData is parsed again here as a JSON list to look up the fallback
							// entry with KeyID -1. If Rescode is nonzero, the previous container
							// is kept.
							MyProductListContainer = JsonMapper.ToObject<List<ProductListContainer>>(res.XmlData).Find(x => x.KeyID == -1);
						}
					}

					//　排出率ボタン切り替え
					DispParcentage();

					// Set only here, after both requests, which is what IsInitializeEnd reports.
					m_IsGetLineup = true;	// 読み込みフラグ反映
				},
				PopupError.GetHandler(GetLayoutXml)
			)
		);
	}

	// 初期化
	public override void Initialize()
	{
		// The flag is cleared before the fetch so a repeated Initialize waits for fresh data.
		m_IsGetLineup = false;

		// ラインナップ取得
		GetGachaLineup();
	}

	// 初期化終わってる？
	public override bool IsInitializeEnd()
	{
		return m_IsGetLineup;
	}

	// 開始
	public override void Begin()
	{
		// アニメーション設定
		base.gameObject.SetActive(true);

		// タイトルプレート
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.LotoList);

		// Background
		BackGroundManager.SetBG(2);

		// 必要数に満たなければ生成
		ProductNode prf = Resources.Load<ProductNode>("Prefabs/MyPage/Loto/ProductNode");
		// Creates nodes only up to ten in total, so later calls to Begin reuse the existing pool.
		for(int i=m_Nodes.Count; i < NodeNum; ++i)
		{
			ProductNode each = GameObject.Instantiate(prf);
			each.transform.parent = m_Pivot;
			each.transform.localScale = Vector3.one;
			each.transform.localPosition = Vector3.zero;
			m_Nodes.Add(each);

			m_UseIndex.Add(-1);
		}

		// 起動時は非表示
		for(int i = 0; i < m_Nodes.Count; ++i)
		{
			m_Nodes[i].gameObject.SetActive(false);
			m_UseIndex[i] = -1;
		}

		// ノードサイズ設定
		if(dataContainer.GachaCardList != null)
		{
			// The content is sized from the card count: 7 cards give 148 * 7 = 1036.
			m_Widget.height = NodeHeight * dataContainer.GachaCardList.Length;
		}
		else
		{
			m_Widget.height = 0;
		}
		// Centres the widget under its top edge: for a height of 1036, y = -518 + 74 = -444.
		m_Widget.transform.localPosition = new Vector3(0.0f, (-m_Widget.height / 2) + 74, 0.0f);

		// スクロール位置初期化
		m_ScrollView.ResetPosition();

        // ResetPosition runs first, so a saved value of 0 leaves the list at its top.
        if (prevScrollValue > 0)
        {
            m_ScrollView.verticalScrollBar.value = prevScrollValue;
        }
	}

	// 終了
	public override void End()
	{
        // スクロール位置を記憶しておく
        prevScrollValue = m_ScrollView.verticalScrollBar.value;

		// アニメーション設定
		base.gameObject.SetActive(false);
	}

	// 戻る
	public override bool Prev()
	{
		// メッセージ出力時確認
		if(LotoMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			// Returning false while the alert window is open leaves the back press unhandled.
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if(m_ReturnAction != null)
		{
			m_ReturnAction();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}
		
		return true;
	}

	protected override void Awake()
	{
		base.Awake();

		// アニメーション設定
		base.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Freeing runs before filling so the nodes released this frame can take the rows that just
	/// came into view.
	/// </summary>
	private void Update()
	{
		// 今表示していないChatを消す
		InactiveChat();

		// 必要なChatを表示
		ActivateChat();
	}
}

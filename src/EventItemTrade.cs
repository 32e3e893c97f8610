/*
 * Runs the event trade screen. Initialize clears IsInit and requests the shop list, and the menu
 * waits on IsInitializeEnd until a successful reply fills the rows. SetList does both the first
 * fill and the reload each row calls after a trade, so every trade rebuilds all rows from the
 * server's new lists and counts. End empties the node list before hiding.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;

/// <summary>
/// イベント交換所
/// The story event's trade shop: GetStoryEvent2ShopList gives the items and the event items held
/// (StoryEventInfo drop_item1..3), each row trades through BuyStoryEvent2ShopItem and hands back the
/// new lists.
/// </summary>
public class EventItemTrade : MenuBaseSingleton<EventItemTrade> {
	//商品数分だけ動的に生成するノードの親リスト
	[SerializeField]
	private NodeListBase MyNodeList = null;

	//リストに追加するノード
	[SerializeField]
	private EventItemTradeNode m_TradeBaseNode = null;

	//所持イベントアイテム数
	[SerializeField]
	private UILabel m_ItemNum1 = null;
	[SerializeField]
	private UILabel m_ItemNum2 = null;
	[SerializeField]
	private UILabel m_ItemNum3 = null;

	//開催期間
	[SerializeField]
	private UILabel m_DateLabel = null;

	/// <summary>
	/// Rows of the last reply; CreateNode builds one node per entry.
	/// </summary>
	private List<StoryEvent2ShopContainer> m_TradeItemList = null;
	/// <summary>
	/// Event item counts that rows compare their prices against; kept from the last reply that had
	/// one.
	/// </summary>
	private StoryEvent2InfoContainer m_EventInfo = null;

	//初期化が終わっているかどうか
	private bool IsInit = false;

	public static EventItemTrade GetInstance() {
		return MenuBaseSingleton<EventItemTrade>.GetInstance("Prefabs/MyPage/Loto/EventItemTrade");
	}

	//商品を取得する
	void GetTradeList() {
		WaitIcon.Go(0.8f);
		// GetTradeList itself is the retry handler when the connection fails.
		dataContainer.Cm.setTask(dataContainer.Con.GetStoryEvent2ShopList((res) => {
			dataContainer.Cm.finish();
			WaitIcon.Stop();
			if (res.Rescode == 0) {
				SetList(res.ShopItemList, res.StoryEventInfo, res.EventDate);
				IsInit = true;
			}
			else {
				// A non-zero rescode shows an error popup with no retry action, and IsInit is left
				// false.
				PopupError.Open(null, null);
			}
		}, PopupError.GetHandler(GetTradeList), null, null));
	}

	//一覧と所持数を設定
	void SetList(List<StoryEvent2ShopContainer> list, List<StoryEvent2InfoContainer> info, string date) {
		m_TradeItemList = list;
		// A null or empty info list keeps the previous m_EventInfo, so the counts stay as last
		// shown.
		if (info != null && info.Count > 0) {
			m_EventInfo = info[0];
		}
		m_ItemNum1.text = m_EventInfo.drop_item1.ToString();
		m_ItemNum2.text = m_EventInfo.drop_item2.ToString();
		m_ItemNum3.text = m_EventInfo.drop_item3.ToString();
		m_DateLabel.text = date;
		CreateNode();
	}

	//リストを生成
	void CreateNode() {
		// Old rows are cleared before each rebuild, so a reload after a trade never duplicates
		// them.
		MyNodeList.Reset();
		for (int k = 0; k < m_TradeItemList.Count; k++) {
			// Each row is a copy of the template node; it is switched on because a copy keeps the
			// template's active state.
			var node = Instantiate(m_TradeBaseNode);
			node.Set(m_TradeItemList[k], m_EventInfo, SetList);
			node.gameObject.SetActive(true);
			MyNodeList.Add(node.gameObject);
		}
		MyNodeList.Renew(null);
		// After Renew, the scroll goes back to the start, also after every trade.
		MyNodeList.ResetBarPosition(0.0f);
	}

	public override void Initialize() {
		IsInit = false;
		GetTradeList();
	}

	public override bool IsInitializeEnd() {
		return IsInit;
	}

	public override void Begin() {
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventTradeTop);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
		BackGroundManager.SetBG(3);
	}

	public override void End() {
		MyNodeList.Reset();
		gameObject.SetActive(false);
	}

	//前の画面に戻る
	public override bool Prev() {
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	protected override void Awake() {
		base.Awake();
		gameObject.SetActive(false);
	}
}

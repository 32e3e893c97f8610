/*
 * Fills one trade row and wires its button. Whether the item can be traded is fixed when Set runs,
 * and it drives both the collider and the tap guard. After a confirmed Yes, Buy asks for one unit
 * and, on success, passes the reply's lists to the reload callback, EventItemTrade.SetList, which
 * rebuilds every row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;

/// <summary>
/// イベント交換所の商品1件
/// An item costs price1..price3 of the event's three drop items; it can be traded while every price
/// is held and the buy limit (when above 0) is not reached, one at a time.
/// </summary>
public class EventItemTradeNode : MonoBehaviour {
	[SerializeField]
	private UILabel m_Name = null;
	[SerializeField]
	private UILabel m_Info = null;
	[SerializeField]
	private UILabel m_Price1 = null;
	[SerializeField]
	private UILabel m_Price2 = null;
	[SerializeField]
	private UILabel m_Price3 = null;
	[SerializeField]
	private OnClickCallAction m_TradeButton = null;
	[SerializeField]
	private ButtonCollider m_TradeButtonCollider = null;

	public void Set(StoryEvent2ShopContainer _data, StoryEvent2InfoContainer _info,
	                Action<List<StoryEvent2ShopContainer>, List<StoryEvent2InfoContainer>, string> _reload) {
		m_Name.text = _data.item_name;
		m_Info.text = _data.item_text;
		m_Price1.text = _data.price1.ToString();
		m_Price2.text = _data.price2.ToString();
		m_Price3.text = _data.price3.ToString();

		// Example: prices 3, 0, 5 against holdings 4, 2, 5, with buy_limit 2 and buy_count 1, give
		// true; buy_count 2 gives false, and buy_limit 0 or below means no limit.
		bool is_trade = _data.price1 <= _info.drop_item1 && _data.price2 <= _info.drop_item2 && _data.price3 <= _info.drop_item3
			&& (_data.buy_limit <= 0 || _data.buy_count < _data.buy_limit);
		m_TradeButtonCollider.Set(is_trade);
		// The action is replaced on every Set, so a reused node keeps only its latest item and
		// state.
		m_TradeButton.m_Action = () => {
			// Repeats the collider state, so a tap on a row that cannot be traded does nothing.
			if (!is_trade) {
				return;
			}
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupMessage.Builder()
				.setText(string.Format("[ff0000]{0}[000000]と交換しますか？", _data.item_name))
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (x) => {
					x.close();
					Buy(_data, _reload);
				})
				.open();
		};
	}

	void Buy(StoryEvent2ShopContainer _data, Action<List<StoryEvent2ShopContainer>, List<StoryEvent2InfoContainer>, string> _reload) {
		Action act = null;
		// act refers to itself so the connection error handler can resend the same purchase.
		act = () => {
			LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject).SetBlack(false));
			// The quantity is always 1.
			dataContainer.Cm.setTask(dataContainer.Con.BuyStoryEvent2ShopItem(_data.shop_id, 1, (BuyStoryEvent2ShopItemResponse res) => {
				dataContainer.Cm.finish();
				LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
				// Only code 0 reloads the rows; 4, 201 and any other code show a message and leave
				// the list as it was.
				switch (res.Rescode) {
				case 0:
					new PopupMessage.Builder()
						.setText(string.Format("[ff0000]{0}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", _data.item_name))
						.addButton(PopupButton.typeClose, null)
						.open();
					// The reload rebuilds every row, this one included, with the new prices and
					// counts.
					_reload(res.ShopItemList, res.StoryEventInfo, res.EventDate);
					break;
				case 4:
					new PopupMessage.Builder()
						.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
						.addButton(PopupButton.typeClose, null)
						.open();
					break;
				case 201:
					new PopupMessage.Builder()
						.setText("交換期間は終了しました。")
						.addButton(PopupButton.typeClose, null)
						.open();
					break;
				default:
					new PopupMessage.Builder()
						.setText("エラーが発生しました。")
						.addButton(PopupButton.typeClose, null)
						.open();
					break;
				}
			}, PopupError.GetHandler(act)));
		};
		act();
	}
}

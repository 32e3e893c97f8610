/*
 * Fills one duel event shop row from a shop entry and the player's ticket count, and wires up its
 * trade button. When the tickets cover the price, a tap opens a trade popup. Confirming sends a
 * buy request and stores the returned user data; on success it passes the new shop list and ticket
 * count to the reload callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuelEventTradeItemNode : MonoBehaviour {

	[SerializeField]
	ItemIconPrefab_v2 m_Item;
	[SerializeField]
	FaceIconPrefab_v2 m_Face;

	[SerializeField]
	OnClickCallAction m_TradeButton;

	[SerializeField]
	GameObject m_Block;

	[SerializeField]
	GameObject m_ItemTake;

	[SerializeField]
	GameObject m_ItemNum;

	Dictionary<string, UILabel> m_Labels;

	void Awake() {
		// Labels are later looked up by the keys Name, TakeNum, InfoLabel and NeedTrade, so the
		// dictionary must hold them or those lookups throw.
		this.m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, true);
	}


	public void Set(LitJson.CalreTo.DuelEventShopContainer _data, int _ticket, System.Action< List<LitJson.CalreTo.DuelEventShopContainer>, int > _reload) {

		// Type 2 shows a face icon for a card; type 3 and every other type show the item icon
		// through different Set overloads.
		if(_data.contents_type == 2) {
			m_Face.Set(_data.cardno, _data.elementType, _data.army_type, 0);
			m_Item.gameObject.SetActive(false);
		}else if(_data.contents_type == 3) {
			m_Item.Set(_data.contents_type, -1, _data.item_id, 0, _data.contents_amount);
			m_Face.gameObject.SetActive(false);
		}else{
			m_Item.Set(_data.contents_type, _data.item_id, _data.contents_amount);
			m_Face.gameObject.SetActive(false);
		}


		m_Block.SetActive(false);
		bool is_trade = false;
		// Equal counts allow the trade: a price of 50 with 50 tickets is tradeable, but with 49 it
		// is not.
		if(_data.price <= _ticket) is_trade = true;
		if(is_trade) {
			m_TradeButton.m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				int item_price = 0;
				int my_ticket = 0;
				// A price of 0 passes 0 for both the price and the tickets to the popup.
				if(_data.price > 0) {
					item_price = _data.price;
					my_ticket = _ticket;
				}
				new PopupDuelEventItemTrade.Builder()
					.setItemPrice(item_price)
					.setItemName(_data.item_name)
					.setHaveTicket(my_ticket)
					.setPointTrade(true)
					.setOnOk((duelEventItemTrade_)=>{
					duelEventItemTrade_.close ();
					// A trade count under 1 shows a retry message and sends no request.
					if( duelEventItemTrade_.GetTrade() < 1 ){
						new PopupMessage.Builder()
							.setText("トレードに失敗しました。\n再度お試し下さい。")
							.addButton(PopupButton.typeClose,null)
							.open();
						return;
					}

					// act is declared before it is assigned so the lambda can pass itself to
					// PopupError.GetHandler as the retry action, rerunning the whole request.
					System.Action act = null;
					act = ()=>{

						LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(this.gameObject).SetBlack(false));
						dataContainer.Cm.setTask(
							dataContainer.Con.BuyDuelEventShopItem(_data.shop_id, duelEventItemTrade_.GetTrade(),
							                                       (res) => {
							dataContainer.Cm.finish();
							
							// The user data is replaced from the response before the result code
							// is checked, so it updates whatever code comes back.
							dataContainer.UserBase = res.UserBase[0];
							LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(this.gameObject));
							switch(res.Rescode){
							case 0: // 通常完了
								new PopupMessage.Builder()
									.setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。[-]",duelEventItemTrade_.GetItemName(),duelEventItemTrade_.GetTrade()))
									.addButton(PopupButton.typeClose,null).open();
								if(_reload != null) {
									_reload(res.ShopItemList, res.Ticket);
								}
								break;
							case 4: // 該当交換が存在しない
								new PopupMessage.Builder()
									.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
									.addButton(PopupButton.typeClose,null).open();
								break;
							case 2: // ticket不足
								new PopupMessage.Builder()
									.setText("ポイントの有効期限がきれています。\nトレードをキャンセルして、最新の情報を取得します。")
									.addButton(PopupButton.typeClose,null).open();
								break;
							case 201: // 期限切れ
								new PopupMessage.Builder()
									.setText("交換期間は終了しました。")
									.addButton(PopupButton.typeClose,null).open();
								break;
							default: // error
								new PopupMessage.Builder()
									.setText("エラーが発生しました。")
									.addButton(PopupButton.typeClose,null).open();
								break;
							}
							
						},
						                                       PopupError.GetHandler(act),
						                                       null,
						                                       null)
							);
					};
					act();
					                                                                    
					                                                                    })
					.setOnBack((duelEventItemTrade_)=>{
					duelEventItemTrade_.close ();
					                                                                   })
					.open ();
			};
		}
		// Without a trade action the button is greyed and its collider disabled, so taps do not
		// reach it.
		m_TradeButton.GetComponentInChildren<UISprite>().color = is_trade ? Color.white : Color.gray;
		m_TradeButton.gameObject.GetComponent<BoxCollider>().enabled = is_trade;
		m_Labels["Name"].text = _data.item_name;
		m_Labels["TakeNum"].text = _data.my_item_amount.ToString();

		if (_data.contents_type == 4) { // 爆発石
			m_ItemTake.SetActive(true);
			m_ItemNum.SetActive(false);
		} else if (_data.contents_type == 21) { // ルーンガット
			m_ItemTake.SetActive(false);
			m_ItemNum.SetActive(false);
		} else { // それ以外
			m_ItemTake.SetActive(false);
			m_ItemNum.SetActive(false);
		}

		m_Labels["InfoLabel"].text = _data.item_text;

		// NeedTrade is written only for positive prices; otherwise it keeps its earlier text.
		if(_data.price > 0) m_Labels["NeedTrade"].text = _data.price.ToString();

	}

}

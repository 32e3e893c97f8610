/*
 * Confirms a ticket trade and carries it out. The Builder gathers the item id, price, name, ticket
 * count and a success action through chained setters, and open shows a Yes/No popup. Yes sends a
 * BuyShopItem request for one unit, then shows a result popup whose close button runs the success
 * action in every outcome.
 */
using System;
using UnityEngine;

/// <summary>
/// トレード確認ポップアップ
/// </summary>
public class PopupTicketTrade
{
	public class Builder
	{
		public int			itemId		= 0;
		public int			itemPrice	= 0;
		public string		itemName	= null;
		public int			haveTicket	= 0;
		public Action		success		= null;

		public Builder() {}
		
		// ShopのNo
		public Builder setItemId(int itemId_)
		{
			itemId = itemId_;		return this;
		}
		public Builder setItemPrice(int itemPrice_)
		{
			itemPrice = itemPrice_;		return this;
		}
		public Builder setItemName(string itemName_)
		{
			itemName = itemName_;		return this;
		}
		public Builder setHaveTicket(int haveTicket_)
		{
			haveTicket = haveTicket_;		return this;
		}
		public Builder setSuccess(Action success_)
		{
			success = success_;		return this;
		}
		public PopupMessage open()
		{
			// The color tags paint the price and the held ticket count red and the rest black.
			return new PopupMessage.Builder()
				.setText("[000000]チケット[ff0000]" + itemPrice +
				         "[000000]枚\nを消費してアイテムと交換しますか？\n" +
				         "所持チケット：[ff0000]" + haveTicket + "[000000]枚")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (x) => {
						// Closes the confirmation with a delay rather than at once.
						x.delayClose();
						// func is declared before it is assigned so the request can hand itself to
						// PopupError.GetHandler, which lets a retry resend the same purchase.
						Action func = null;
						func = delegate{
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.BuyShopItem(itemId, // ItemのId
							                                                       1, // 枚数 
							delegate(CalreTo.LordeNo.BuyShopItemResponse res)
							{
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								PopupMessage.Builder builder = new PopupMessage.Builder();

								// On success, the first UserBase entry replaces the stored user
								// base before the completion popup is built.
								if (res.Rescode == 0)
								{
									//通常メダルの変更を反映
									dataContainer.SetUserBase(res.UserBase[0]);
									builder
									.setTitle("完了")
										.setText("[ff0000]" + itemName + "\n[000000]と交換しました。\nプレゼントボックスに届いているので\nご確認ください。")
											.addButton(PopupButton.typeClose, (x2) => {
												x2.close();
												if (success != null)
												{
													success();
												}
											});
								}
								else
								{
									switch (res.Rescode)
									{
									case 4:	// 不正な操作
										// After closing, result code 4 sends the user to the
										// LotoMenu screen to fetch fresh data, then runs success.
										builder.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
											.addButton(PopupButton.typeClose, (x2) => {
											x2.close();
											MyPageTransControl.Instance.Trans("LotoMenu", null);
											if (success != null)
											{
												success();
											}
										});
										break;
									default:	// 普通の失敗
										builder.setText("エラーが発生しました。")
											.addButton(PopupButton.typeClose, (x2) => {
											x2.close();
											if (success != null)
											{
												success();
											}
										});
										break;
									}
								}
								// Each branch has configured the builder, so a single open shows
								// whichever result popup applies.
								builder.open();
							},
							PopupError.GetHandler(func),
							delegate () {},
							(progress) => WaitIcon.Progress(progress)
								));
						};
						func();
					})
						.open();
		}
	}
}

/*
 * One row of an exchange shop that can be bound to a medal shop item, a duel shop item or a tower
 * shop item. The matching Set overload stores the container, draws frame, name, image and price,
 * and enables the button only when the user holds enough of the matching ticket. PressCall_Click
 * reads whichever container is set, checks them in the order medal, duel, tower, and opens a
 * quantity popup. It then sends the purchase request for that kind, shows the result and calls the
 * reload callback on success. TutorialSelect plays the same popup with fixed values and sends no
 * request.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;

public class TradeItemNode : MonoBehaviour {
	/// <summary>
	/// 通常アイテム枠画像動作エリア
	/// </summary>

	// 通常アイテムテクスチャ 上限用
	[SerializeField]
	AssetBundleLoadUITexture MyLimitTextureLoader;

	// アイテム枠画像
	[SerializeField]
	UISprite MyFrameSprite;

	// アイテム画像
	[SerializeField]
	UISprite MyImageSprite;


	/// <summary>
	/// タワーアイテム枠画像動作エリア
	/// </summary>

	// タワーアイテム画像
	[SerializeField]
	UISprite MyTowerImageSprite;

	// 特殊称号用タワーアイテム画像
	[SerializeField]
	UISprite MyTopImageSprite;

	// 通常アイテム用タワーアイテム上限欄
	[SerializeField]
	GameObject MyNormalImage;

	// タワーアイテム用タワーアイテム上限欄
	[SerializeField]
	GameObject MyTowerImage;

	// 称号アイテム用タワーアイテム上限欄
	[SerializeField]
	GameObject MyTopImage;


	/// <summary>
	/// 共通
	/// </summary>

	// ボタンスプライト
	[SerializeField]
	UISprite MyButtonSprite;

	// ボタンコライダー
	[SerializeField]
	BoxCollider MyButtonCollider;

	// 名前ラベル
	[SerializeField]
	UILabel MyNameLabel;

	// 説明文ラベル
	[SerializeField]
	UILabel MyInfoLabel;

	// 交換に必要な枚数ラベル
	[SerializeField]
	UILabel MyTicketLabel;

	// 期間限定フレーム
	[SerializeField]
	UISprite MyLimitFrameSprite;

	// 交換枚数ラベル設置場所
	[SerializeField]
	GameObject MyChangeNum;

	// 限定画像
	[SerializeField]
	GameObject MyLimitImage;

	// 限定期間ラベル
	[SerializeField]
	UILabel MyLimitTimeLabel;

	// ドラッグスクロール動作用アタッチ場所
	[SerializeField]
	UIDragScrollView MyUIDragScrollView;


	/// <summary>
	/// Only one of the three containers is expected per row; the first non-null one in the order
	/// medal, duel, tower decides the whole purchase flow.
	/// </summary>
	ShopItemContainer MyShopItemContainer;

	DuelShopItemContainer MyDuelShopItemContainer;

	TowerShopItemContainer MyTowerShopItemContainer;

	/// <summary>
	/// Supplied by the list owner and called only after a successful purchase, with Rescode 0.
	/// </summary>
	Action MyReloadAction;

	/// <summary>
	/// Only the code "ChangeButton" does anything; any other code is ignored.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code)
		{
		case "ChangeButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			int buyLimit = 0;
			int price = 0;
			string itemName = string.Empty;
			int shopID = 0;
			int userTicket = 0;

			// A buyLimit of -1 means no limit for medal and duel items.
			if (MyShopItemContainer != null)
			{
				buyLimit = -1;
				price = MyShopItemContainer.price;
				itemName = MyShopItemContainer.item_name;
				shopID = MyShopItemContainer.shop_id;
				userTicket = dataContainer.UserBase.medal;
			}
			else if (MyDuelShopItemContainer != null)
			{
				buyLimit = -1;
				price = MyDuelShopItemContainer.price;
				itemName = MyDuelShopItemContainer.item_name;
				shopID = MyDuelShopItemContainer.shop_id;
				userTicket = dataContainer.UserBase.d_ticket;
			}
			else
			{
				if (MyTowerShopItemContainer.buy_limit != -1)
				{
					// Remaining tower trades: a limit of 5 with 2 bought gives 3. A limit of -1
					// stays unlimited.
					buyLimit = MyTowerShopItemContainer.buy_limit - MyTowerShopItemContainer.buy_count;
				}
				else
				{
					buyLimit = -1;
				}
				price = MyTowerShopItemContainer.price;
				itemName = MyTowerShopItemContainer.name;
				shopID = MyTowerShopItemContainer.shop_id;
				userTicket = dataContainer.UserBase.t_ticket;
			}
			// setDuel is true for duel and tower items alike, while setTower is true only for
			// tower items.
			new PopupTicketCheck.Builder()
				.setBuyLimit(buyLimit)
				.setItemPrice(price)
				.setItemName(itemName)
				.setHaveTicket(userTicket)
				.setDuel(MyShopItemContainer != null ? false : true)
				.setTower(MyTowerShopItemContainer != null ? true : false)
				.setOnOk((x) =>
				{
					x.close();
					// A quantity below 1 closes the popup with a failure message and sends
					// nothing.
					if (x.GetTrade() < 1)
					{
						new PopupMessage.Builder()
							.setText("トレードに失敗しました。\n再度お試し下さい。")
							.addButton(PopupButton.typeClose, null)
							.open();
						return;
					}

					Action act = null;

					// act is declared first and assigned after, so the lambda can pass itself to
					// PopupError.GetHandler and the same purchase can be retried.
					act = () => {

						LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject).SetBlack(false));

						if (MyShopItemContainer != null)
						{
							dataContainer.Cm.setTask(dataContainer.Con.BuyShopItem(shopID, x.GetTrade(), (res) =>
							{
								dataContainer.Cm.finish();
								LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

								switch (res.Rescode)
								{
								// Success replaces the user data with the first returned record,
								// so ticket counts shown elsewhere follow the server.
								case 0:
									// 書換え
									dataContainer.SetUserBase(res.UserBase[0]);
									new PopupMessage.Builder()
										.setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", x.GetItemName(), x.GetTrade()))
										.addButton(PopupButton.typeClose, null)
										.open();
									// The reload runs only on success; codes 4 and 201 and any
									// other code show just a message.
									if (MyReloadAction != null)
									{
										MyReloadAction();
									}
									break;
								// Code 4 reports newer data on the server, and code 201 reports
								// that the exchange period has ended.
								case 4:
									//交換不可（情報更新未確認エラー）
									new PopupMessage.Builder()
										.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								// 交換不可（交換期間終了エラー）
								case 201:
									//交換不可エラー
									new PopupMessage.Builder()
										.setText("交換期間は終了しました。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								default:
									//交換不可エラー
									new PopupMessage.Builder()
										.setText("エラーが発生しました。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								}
							},
							PopupError.GetHandler(act)));
						}
						else if (MyDuelShopItemContainer != null)
						{
							// Same flow as the medal branch, but with the duel purchase request.
							dataContainer.Cm.setTask(dataContainer.Con.BuyDuelShopItem(shopID, x.GetTrade(), (res) =>
							{
								dataContainer.Cm.finish();
								LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

								switch (res.Rescode)
								{
								case 0:
									// 書換え
									dataContainer.SetUserBase(res.UserBase[0]);
									new PopupMessage.Builder()
										.setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", x.GetItemName(), x.GetTrade()))
										.addButton(PopupButton.typeClose, null)
										.open();
									if (MyReloadAction != null)
									{
										MyReloadAction();
									}
									break;
								case 4:
									//交換不可（情報更新未確認エラー）
									new PopupMessage.Builder()
										.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								// 交換不可（交換期間終了エラー）
								case 201:
									//交換不可エラー
									new PopupMessage.Builder()
										.setText("交換期間は終了しました。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								default:
									//交換不可エラー
									new PopupMessage.Builder()
										.setText("エラーが発生しました。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								}
							},
							PopupError.GetHandler(act)));
						}
						else
						{
							// Tower purchases differ only in how the success message shows the
							// item count.
							dataContainer.Cm.setTask(dataContainer.Con.BuyTowerShopItem(shopID, x.GetTrade(), (res) =>
							{
								dataContainer.Cm.finish();
								LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

								switch (res.Rescode)
								{
								case 0:
									// 書換え
									dataContainer.SetUserBase(res.UserBase[0]);
									// The default text is name×quantity, as in the other two
									// branches.
									string additionalText = x.GetItemName() + "×" + x.GetTrade();

									// When the name already carries a count after ×, that count is
									// multiplied by the quantity: "Gem×3" traded 2 times shows
									// "Gem×6".
									if (x.GetItemName().IndexOf("×") > -1)
									{
										string[] textData = x.GetItemName().Split('×');//×で分割
										if (textData[1] != null)
										{
											// The text after the first × must parse as an int, or
											// int.Parse throws.
											int AddNum = int.Parse(textData[1]) * x.GetTrade();//掛け算
											additionalText = textData[0] + "×" + AddNum;
										}
									}
									new PopupMessage.Builder()
										.setText(string.Format("[ff0000]{0}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", additionalText))
										.addButton(PopupButton.typeClose, null)
										.open();
									if (MyReloadAction != null)
									{
										MyReloadAction();
									}
									break;
								case 4:
									//交換不可（情報更新未確認エラー）
									new PopupMessage.Builder()
										.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								// 交換不可（交換期間終了エラー）
								case 201:
									//交換不可エラー
									new PopupMessage.Builder()
										.setText("交換期間は終了しました。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								default:
									//交換不可エラー
									new PopupMessage.Builder()
										.setText("エラーが発生しました。")
										.addButton(PopupButton.typeClose, null)
										.open();
									break;
								}
							},
							PopupError.GetHandler(act)));
						}
						
					};
					act();
				})
				.setOnBack((x) =>
				{
					x.close();
				})
				.open();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Medal shop binding: the button state depends on the medal balance and the price.
	/// </summary>
	public void Set(ShopItemContainer container, Action reload, UIScrollView scrollview)
	{
		MyShopItemContainer = container;	// 値の代入
		MyReloadAction = reload;
		MyUIDragScrollView.scrollView = scrollview;

		// 限定商品ならば以下の処理
		if (MyShopItemContainer.buy_limit_date != null && MyShopItemContainer.buy_limit_date != string.Empty)
		{
			MyFrameSprite.spriteName = "tx_g_medal_item_frame3";
			MyLimitFrameSprite.gameObject.SetActive(true);
			MyLimitTimeLabel.gameObject.SetActive(true);
			MyLimitTimeLabel.text = string.Format("[005982]{0}まで[-]", MyShopItemContainer.buy_limit_date);
			MyNameLabel.text = string.Format("[ffff00]{0}", MyShopItemContainer.item_name);
		}
		else
		{
			// 非限定なら枠スプライト変更
			MyFrameSprite.spriteName = "tx_g_medal_item_frame";
			MyLimitFrameSprite.gameObject.SetActive(false);
			MyLimitTimeLabel.gameObject.SetActive(false);
			MyNameLabel.text = MyShopItemContainer.item_name; // 名前入れる
		}

		// スプライト変更
		if (MyShopItemContainer.limit_item_bundle_url != null && MyShopItemContainer.limit_item_bundle_url.Length != string.Empty.Length)
		{
			// With a bundle URL, the sprite is hidden and a loaded texture shown instead, and the
			// limited-image marker is turned on.
			MyImageSprite.enabled = false;
			MyLimitTextureLoader.Load(MyShopItemContainer.limit_item_bundle_url);
			MyLimitImage.SetActive(true);
		}
		else
		{
			MyImageSprite.enabled = true;
			MyLimitImage.SetActive(false);
		}
		// The item id is padded to three digits: id 7 gives "tx_i_item007".
		MyImageSprite.spriteName = string.Format("tx_i_item{0}", MyShopItemContainer.item_id.ToString("D3"));

		MyInfoLabel.text = MyShopItemContainer.item_text;		// 説明文入れる
		MyTicketLabel.text = string.Format("[FF0000]{0}[-]", MyShopItemContainer.price);		// 必要枚数入れる

		// ボタン操作確認
		if (dataContainer.UserBase.medal < MyShopItemContainer.price)
		{
			ButtonSwitch(false);
		}
		else
		{
			ButtonSwitch(true);
		}

		//チュートリアルフラグ確認
		if (Global.Get_PanelMissionTutorialIsFirst()) {
			// This runs after the balance check, so it overrides a disabled state.
			ButtonSwitch(true);
		}
	}

	/// <summary>
	/// Duel shop binding: the same layout as the medal overload, with a different non-limited
	/// frame, a blue price and d_ticket as the balance.
	/// </summary>
	public void Set(DuelShopItemContainer container, Action reload, UIScrollView scrollview)
	{
		MyDuelShopItemContainer = container;	// 値の代入
		MyReloadAction = reload;
		MyUIDragScrollView.scrollView = scrollview;

		// 限定商品ならば以下の処理
		if (MyDuelShopItemContainer.buy_limit_date != null && MyDuelShopItemContainer.buy_limit_date != string.Empty)
		{
			MyFrameSprite.spriteName = "tx_g_medal_item_frame3";
			MyLimitFrameSprite.gameObject.SetActive(true);
			MyLimitTimeLabel.gameObject.SetActive(true);
			MyLimitTimeLabel.text = string.Format("[005982]{0}まで[-]", MyDuelShopItemContainer.buy_limit_date);
			MyNameLabel.text = string.Format("[ffff00]{0}", MyDuelShopItemContainer.item_name);
		}
		else
		{
			// 非限定なら枠スプライト変更
			MyFrameSprite.spriteName = "tx_g_medal_item_frame4";
			// Non-limited duel items hide the period frame and label, just as medal items do.
			MyLimitFrameSprite.gameObject.SetActive(false);
			MyLimitTimeLabel.gameObject.SetActive(false);
			MyNameLabel.text = MyDuelShopItemContainer.item_name; // 名前入れる
		}

		// スプライト変更
		if (MyDuelShopItemContainer.limit_item_bundle_url != null && MyDuelShopItemContainer.limit_item_bundle_url.Length != string.Empty.Length)
		{
			MyImageSprite.enabled = false;
			MyLimitTextureLoader.Load(MyDuelShopItemContainer.limit_item_bundle_url);
			MyLimitImage.SetActive(true);
		}
		else
		{
			MyImageSprite.enabled = true;
			MyLimitImage.SetActive(false);
		}
		MyImageSprite.spriteName = string.Format("tx_i_item{0}", MyDuelShopItemContainer.item_id.ToString("D3"));
		MyInfoLabel.text = MyDuelShopItemContainer.item_text;		// 説明文入れる
		MyTicketLabel.text = string.Format("[0066FF]{0}[-]", MyDuelShopItemContainer.price);		// 必要枚数入れる

		// ボタン操作確認
		if (dataContainer.UserBase.d_ticket < MyDuelShopItemContainer.price)
		{
			// The button is disabled when d_ticket is below the price; there is no tutorial
			// override here.
			ButtonSwitch(false);
		}
		else
		{
			ButtonSwitch(true);
		}
	}

	/// <summary>
	/// Tower shop binding: every tower item gets the limited frame, and its label shows how many
	/// trades were made instead of a date.
	/// </summary>
	public void Set(TowerShopItemContainer container, Action reload, UIScrollView scrollview)
	{
		MyTowerShopItemContainer = container;	// 値の代入
		MyReloadAction = reload;
		MyUIDragScrollView.scrollView = scrollview;

		//タワーの商品は常に限定なのでラベルスプライト変更
		MyFrameSprite.spriteName = "tx_g_medal_item_frame8";
		// The period label is reused to show the trade count, with a smaller font and moved to y =
		// -1.
		MyLimitFrameSprite.gameObject.SetActive(true);
		MyLimitTimeLabel.gameObject.SetActive(true);
		// Shows buy_count only, not the remaining limit.
		MyLimitTimeLabel.text = string.Format("[4e3d60]交換回数 {0}[-]", MyTowerShopItemContainer.buy_count);
		MyLimitTimeLabel.fontSize = 16;
		MyLimitTimeLabel.transform.localPosition = new Vector3(MyLimitTimeLabel.transform.localPosition.x, -1f, MyLimitTimeLabel.transform.localPosition.z);

		MyNameLabel.text = string.Format("[ffff00]{0}", MyTowerShopItemContainer.name);

		// 限定画像ありの場合
		if (MyTowerShopItemContainer.limit_item_bundle_url != null && MyTowerShopItemContainer.limit_item_bundle_url.Length != string.Empty.Length)
		{
			MyImageSprite.enabled = false;
			MyLimitTextureLoader.Load(MyTowerShopItemContainer.limit_item_bundle_url);
			MyLimitImage.SetActive(true);
		}
		else
		{
			MyImageSprite.enabled = true;
			MyLimitImage.SetActive(false);
		}

		// This second assignment is the name that stays shown: white, not the yellow set above.
		MyNameLabel.text = string.Format("[ffffff]{0}", MyTowerShopItemContainer.name);

		// 称号の場合
		if (MyTowerShopItemContainer.item_id == 900)
		{
			// Item id 900 uses the title layout: the normal image is hidden and the fixed title
			// icon is shown.
			MyInfoLabel.text = MyTowerShopItemContainer.item_text;
			MyLimitFrameSprite.gameObject.SetActive(true);
			MyLimitTimeLabel.gameObject.SetActive(true);
			MyNormalImage.SetActive(false);
			MyTopImage.SetActive(true);
			MyTopImageSprite.spriteName = string.Format("tx_t_login_icon_jw");
		}
		else
		{
			// Other tower items shrink their description to fit, switch to the tower image and
			// hide the exchange-count area.
			MyInfoLabel.text = MyTowerShopItemContainer.item_text;		// 説明文入れる
			MyInfoLabel.fontSize = 13;
			MyInfoLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
			MyNormalImage.SetActive(false);
			MyTowerImage.SetActive(true);
			// The tower image name uses a two-digit id: id 5 gives "tx_garden_mana_img05".
			MyChangeNum.SetActive(false);
			// 上限を何度増加・・・
			MyTowerImageSprite.spriteName = string.Format("tx_garden_mana_img{0}", MyTowerShopItemContainer.item_id.ToString("00"));
		}

		MyTicketLabel.text = string.Format("[a812d9]{0}[-]", MyTowerShopItemContainer.price);		// 必要枚数入れる

		// ボタン操作確認
		if (dataContainer.UserBase.t_ticket < MyTowerShopItemContainer.price || (MyTowerShopItemContainer.buy_count >= MyTowerShopItemContainer.buy_limit && MyTowerShopItemContainer.buy_limit != -1)/* 交換回数上限超ならボタン非アクティブ*/)
		{
			// Disabled when t_ticket is below the price, or when a limited item has reached its
			// limit: a limit of 3 with 3 bought disables it.
			ButtonSwitch(false);
		}
		else
		{
			ButtonSwitch(true);
		}
	}

	/// <summary>
	/// Tutorial version of the exchange: it fixes the limit at 2 and the balance at 1000, and never
	/// contacts the server. The values it reads from the container are used only for price, name
	/// and the duel and tower flags.
	/// </summary>
	public void TutorialSelect()
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		int buyLimit = 0;
		int price = 0;
		string itemName = string.Empty;
		int shopID = 0;
		int userTicket = 0;

		if (MyShopItemContainer != null)
		{
			buyLimit = -1;
			price = MyShopItemContainer.price;
			itemName = MyShopItemContainer.item_name;
			shopID = MyShopItemContainer.shop_id;
			userTicket = dataContainer.UserBase.medal;
		}
		else if (MyDuelShopItemContainer != null)
		{
			buyLimit = -1;
			price = MyDuelShopItemContainer.price;
			itemName = MyDuelShopItemContainer.item_name;
			shopID = MyDuelShopItemContainer.shop_id;
			userTicket = dataContainer.UserBase.d_ticket;
		}
		else
		{
			if (MyTowerShopItemContainer.buy_limit != -1)
			{
				buyLimit = MyTowerShopItemContainer.buy_limit - MyTowerShopItemContainer.buy_count;
			}
			else
			{
				buyLimit = -1;
			}
			price = MyTowerShopItemContainer.price;
			itemName = MyTowerShopItemContainer.name;
			shopID = MyTowerShopItemContainer.shop_id;
			userTicket = dataContainer.UserBase.t_ticket;
		}
		new PopupTicketCheck.Builder()
			.setBuyLimit(2)
			.setItemPrice(price)
			.setItemName(itemName)
			.setHaveTicket(1000)
			.setDuel(MyShopItemContainer != null ? false : true)
			.setTower(MyTowerShopItemContainer != null ? true : false)
			.setOnOk((x) =>
			{
				// Only a quantity of exactly 2 is accepted; any other choice returns without
				// closing, so the popup stays open.
				if(x.GetTrade() != 2)
				{
					return;
				}

				x.close();

				new PopupMessage.Builder()
					.setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", x.GetItemName(), x.GetTrade()))
					.addButton(PopupButton.typeClose,
						(xx) =>
						{
							// Closing the result advances the tutorial to its mission step, but
							// only while the first-tutorial flag is still set.
							if (Global.Get_PanelMissionTutorialIsFirst())
							{
								MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
							}
							xx.close();
						}
					)
					.open();
			})
			.setOnBack((x) =>
			{
			})
			.open();
	}

	/// <summary>
	/// バイボタン操作可能操作不能のスプライトと分岐判定切替え
	/// </summary>
	/// <param name="flg"></param>
	void ButtonSwitch(bool flg)
	{
		// The collider is switched along with the sprite, so a disabled button also stops taking
		// taps.
		if (flg)
		{
			MyButtonSprite.spriteName = "tx_g_medal_ok";
			MyButtonCollider.enabled = true;
		}
		else
		{
			MyButtonSprite.spriteName = "tx_g_medal_ng";
			MyButtonCollider.enabled = false;
		}
	}
}

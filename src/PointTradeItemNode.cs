/*
 * Shows one point-shop entry and trades it for gacha points. Set fills the node from the entry:
 * the frame comes from shop_type, and the layout from contents_type, where 4 is an item image with
 * text and 2 is a card with a face icon and a resized frame. The trade button is enabled only when
 * the user's points cover the price. Pressing it opens a ticket-check popup and sends the chosen
 * quantity to the server. On success it updates the user data and calls the reload callback from
 * the menu, which refetches the list and re-sets the nodes.
 */
using UnityEngine;

using System.Collections.Generic;

using CalreTo.LordeNo;
using LitJson.CalreTo;
using System;

public class PointTradeItemNode : MonoBehaviour
{
	[SerializeField]
	private GameObject			explanationButton = null;
	[SerializeField]
	private FaceIconBase_v2     faceIcon		  = null;
	[SerializeField]
	private GameObject			changeButton	  = null;
	[SerializeField]
	private UILabel             nameLabel         = null;
	[SerializeField]
	private UISprite			MyFrameSprite     = null;
	[SerializeField]
	private UISprite			MyImageSprite     = null;
	[SerializeField]
	private UISprite			MyTitleSprite     = null;
	[SerializeField]
	private UISprite			MyButtonSprite    = null;
	[SerializeField]
	private BoxCollider			MyButtonCollider  = null;
	[SerializeField]
	private UILabel             pointNumLabel     = null;
	[SerializeField]
	private GameObject          MySaleImage     = null;
	[SerializeField]
	private UILabel             MyDetailLabel     = null;
	[SerializeField]
	private UIDragScrollView	MyUIDragScrollView = null;
	
	/// <summary>
	/// The entry last passed to Set. The click handlers read it, so Set must run before any button
	/// is pressed.
	/// </summary>
	private GachaPointShopItemContainer pointShopItemContainer;

	/// <summary>
	/// Supplied by the menu to refetch the shop list; it runs only after a trade succeeds.
	/// </summary>
	private Action MyReloadAction     = null;
	private Action returnAction       = null;
	
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		// Passes the single card as a one-element array through dataContainer to the unit status
		// screen, whose back action returns here.
		case "ExplanationButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			var resultList = new List<GachaDetailCardContainer>();
			resultList.Add(pointShopItemContainer.card_info);

			dataContainer.GachaUnitParamContainer = resultList.ToArray();
			MyPageTransControl.Instance.Trans( "MaxUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(UnitStatusMenu.ParamType.Gacha, 0, () => { MyPageTransControl.Instance.Back(); }) );
			break;

		case "ChangeButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

			// These popup inputs default to zero and empty, so the popup still opens if no entry
			// was set.
			int ftype = 0;
			int fprice = 0;
			string fitemname = string.Empty;
			int fid = 0;
			int hasf = 0;

			if (pointShopItemContainer != null) {

				fid = pointShopItemContainer.shop_id;
				fprice = pointShopItemContainer.price;

				// A card gets buy-limit type 1 and a name prefixed with a star and its rarity plus
				// one, so rarity 4 shows ★5. Any other content gets -1 and its plain name.
				if (pointShopItemContainer.contents_type == 2) {
					ftype = 1;
					int frarity = pointShopItemContainer.card_info.rarity + 1;
					fitemname = "★" + frarity.ToString () + " " + pointShopItemContainer.name;

				} else {
					ftype = -1;
					fitemname = pointShopItemContainer.name;
				}

				// The user's current gacha points, shown in the popup as the amount held.
				hasf = dataContainer.UserBase.gacha_point;
			}


			new PopupTicketCheck.Builder()
				.setBuyLimit(ftype)
				.setItemPrice(fprice)
				.setItemName(fitemname)
				.setHaveTicket(hasf)
				.setPointTrade(true)
				.setOnOk((x) =>
					{
						x.close();

						// A chosen quantity below 1 is treated as a failed trade, and nothing is
						// sent.
						if(x.GetTrade() < 1) {

							new PopupMessage.Builder()
								.setText("トレードに失敗しました。\n再度お試し下さい。")
								.addButton(PopupButton.typeClose, null)
								.open();

							return;
						}

						// Declared before it is assigned so the lambda can pass itself to
						// PopupError.GetHandler as its own retry action.
						Action _act = null;

						_act = () =>
						{
							LoadingIcon.Instance.ON( new LoadingIcon.ONState().SetParent( gameObject ).SetBlack( false ) );

							if(pointShopItemContainer != null) {

								dataContainer.Cm.setTask(
									dataContainer.Con.BuyGPShopItem(
										fid,
										x.GetTrade(),
										(res) => {
											dataContainer.Cm.finish();
											LoadingIcon.Instance.OFF( new LoadingIcon.OFFState().SetParent( gameObject ) );

											// Code 0 stores the returned user base, reports the
											// quantity sent to the present box and then reloads.
											// Codes 4, 2 and 201, and any other code, only show a
											// message and do not reload here.
											switch(res.Rescode)
											{
												case 0:
												dataContainer.SetUserBase( res.UserBase[ 0 ] );

												new PopupMessage.Builder()
													.setText("[ff0000]" + x.GetItemName () + "×" + x.GetTrade() + "\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]" )
													.addButton(PopupButton.typeClose, null)
													.open();

												if (MyReloadAction != null)
													MyReloadAction ();

												break;
												case 4:
												new PopupMessage.Builder()
													.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
													.addButton(PopupButton.typeClose, null)
													.open();
												break;

												case 2:
												new PopupMessage.Builder()
													.setText("ポイントの有効期限がきれています。\nトレードをキャンセルして、最新の情報を取得します。")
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
										},
										PopupError.GetHandler( _act )
									)
								);

							}
						};
						_act();

					}

				)
				.setOnBack((x) =>
					{
						x.close();
					}

				)
				.open();

			break;
		}
	}

	/// <summary>
	/// The reload action and scroll view are bound again on every call, so a reused node follows
	/// the latest list. The drag component must scroll the view of the list that holds this node.
	/// </summary>
	public void Set( GachaPointShopItemContainer container, Action reload, UIScrollView scrollview )
	{
        returnAction = () => { MyPageTransControl.Instance.Back(); };
		pointShopItemContainer = container;
		MyReloadAction = reload;

		MyUIDragScrollView.scrollView = scrollview;

		// shop_type 0 entries sit in the left list and use the left frame, which matches the
		// menu's split.
		if (pointShopItemContainer.shop_type == 0) {
			MyFrameSprite.spriteName = "tx_g_point_left_frm";
		} else {
			MyFrameSprite.spriteName = "tx_g_point_right_frm";
		}

		// Contents types other than 4 and 2 change no sprites or labels here.
		if (pointShopItemContainer.contents_type == 4) {

			explanationButton.SetActive(false);
			faceIcon.gameObject.SetActive(false);

			MyImageSprite.spriteName = string.Format( "tx_g_point_item{0}", pointShopItemContainer.item_id.ToString() );
			MyTitleSprite.spriteName = string.Format( "tx_g_point_title{0}", pointShopItemContainer.item_id.ToString() );
			pointNumLabel.text			= string.Format( "[FF0000]{0}[-]", pointShopItemContainer.price );
			MyTitleSprite.MakePixelPerfect();
			MyDetailLabel.text = pointShopItemContainer.item_text;
			nameLabel.text = string.Empty;

		}

		// Sizes the node and its collider from the frame sprite's atlas size and moves the button
		// and price label. For example, a 300×120 frame gives a 300×120 frame rect and a 300×115
		// node and collider.
		if (pointShopItemContainer.contents_type == 2) {

			explanationButton.SetActive (true);
			faceIcon.gameObject.SetActive (true);

			faceIcon.Set (pointShopItemContainer.card_info);

			MyImageSprite.spriteName = string.Format( "tx_g_point_item{0}", pointShopItemContainer.item_id.ToString() );
			MyTitleSprite.spriteName = string.Format( "tx_g_point_title{0}", pointShopItemContainer.item_id.ToString() );
			pointNumLabel.text			= string.Format( "[FF0000]{0}[-]", pointShopItemContainer.price );

			//Size調整
			UISpriteData data = MyFrameSprite.GetAtlasSprite ();
			UIRect abstruct1 = MyFrameSprite.GetComponent<UIRect> ();

			Vector3 preFrameLocalPosition = abstruct1.transform.localPosition;
			// The local position saved just above is put back after SetRect, so the frame stays
			// where it was.
			abstruct1.SetRect (0, 0, data.width, data.height);
			abstruct1.transform.localPosition = preFrameLocalPosition;

			GetComponent<UIRect> ().SetRect (0, 0, data.width, data.height - 5);
			GetComponent<BoxCollider> ().size = new Vector2 (data.width, data.height - 5);

			//アイテムNode専用座標
			changeButton.transform.localPosition = new Vector3 (151, -31, 0);
			pointNumLabel.gameObject.transform.localPosition = new Vector3 (76, 5, 0);

			MyDetailLabel.text = string.Empty;
			nameLabel.text = pointShopItemContainer.name;
		}

			// The button is enabled only when the user's points are at least the price. For
			// example, with a price of 500, having 500 points enables it and having 499 disables
			// it.
			if( dataContainer.UserBase.gacha_point < pointShopItemContainer.price )
			{
				ButtonSwitch( false );
			} else {
				ButtonSwitch( true );
			}
	}

	/// <summary>
	/// Swaps the button sprite and toggles its collider together, so a disabled button cannot be
	/// tapped.
	/// </summary>
	private void ButtonSwitch( bool flg )
	{
		if( flg )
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

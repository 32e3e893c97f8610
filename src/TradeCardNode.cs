/*
 * Drives one entry in a card trade list. A Set overload binds either a regular shop card or a duel
 * shop card and fills the price, count, frame and detail visuals. For the duel case it also
 * enables or disables the trade button based on the user's duel tickets and remaining purchases.
 * When the bound button reports "ChangeButton", PressCall_Click reads price, name, id, remaining
 * limit and owned balance from whichever container is set, then opens a PopupTicketCheck. On
 * confirmation it sends a buy request for the chosen amount. A successful response replaces the
 * cached user base and runs the reload callback given to Set, so Set has to be called before any
 * tap.
 */
using System;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;
using CalreTo;

public class TradeCardNode : MonoBehaviour
{

    //=============================================================================
    [SerializeField] private UISprite MyFrameSprite;
    /// <summary>
    /// The button sprite and its collider are always switched together by ButtonSwitch, so the
    /// button's look and whether it takes taps stay in step.
    /// </summary>
    [SerializeField] private UISprite MyButtonSprite;
    [SerializeField] private BoxCollider MyButtonCollider;
    [SerializeField] private UILabel MyTicketNumLabel;
    [SerializeField] private UILabel MyChangeNumLabel;
    [SerializeField] private UILabel MyDetailLabel;
    /// <summary>
    /// Given the list's scroll view in Set so that dragging on this node scrolls the list it sits
    /// in.
    /// </summary>
    [SerializeField] private UIDragScrollView MyUIDragScrollView;
    /// <summary>
    /// Set assigns one of these two. PressCall_Click and UpdateChangeNum test the shop card
    /// container first and treat the duel container as bound whenever the shop one is null.
    /// </summary>
    ShopCardContainer MyShopCardContainer = null;
    DuelShopCardContainer MyDeulShopCardContainer = null;
    /// <summary>
    /// Callback handed in by Set and run after a successful trade so the owner can refresh; when
    /// null, that step is skipped.
    /// </summary>
    Action MyReloadAction = null;

    /// <summary>
    /// Called with the code of the pressed control. Only "ChangeButton" does anything; every other
    /// code falls through to the empty default.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch(code)
        {
            case "ChangeButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                {
                    // BuyLimit stays 0 for a regular shop card, because only the duel branch fills
                    // it; the popup receives it either way.
                    int BuyLimit = 0;
                    int ItemPrice = 0;
                    string ItemName = string.Empty;
                    int ItemID = 0;
                    int HaveTicket = 0;
                    if(MyShopCardContainer != null)
                    {
                        ItemPrice = MyShopCardContainer.price;
                        ItemName = MyShopCardContainer.card_name;
                        ItemID = MyShopCardContainer.shop_id;
                        HaveTicket = dataContainer.UserBase.medal;
                    }
                    else
                    {
                        // Remaining purchases, e.g. buy_limit 5 and buy_count 2 give 3.
                        BuyLimit = MyDeulShopCardContainer.buy_limit - MyDeulShopCardContainer.buy_count;
                        ItemPrice = MyDeulShopCardContainer.price;
                        ItemName = MyDeulShopCardContainer.item_name;
                        ItemID = MyDeulShopCardContainer.shop_id;
                        // Duel cards are paid with d_ticket while regular shop cards use medal, so
                        // the popup compares the price against the matching balance.
                        HaveTicket = dataContainer.UserBase.d_ticket;
                    }

                    // The popup is flagged as a duel trade whenever no regular shop card is bound.
                    // Its OK handler performs the purchase and its back handler only closes it.
                    new PopupTicketCheck.Builder()
                            .setBuyLimit(BuyLimit)
                            .setItemPrice(ItemPrice)
                            .setItemName(ItemName)
                            .setHaveTicket(HaveTicket)
                            .setDuel((MyShopCardContainer != null) ? false : true)
                            .setOnOk((PopupTicketCheck x) =>
                            {
                                x.close();
                                // GetTrade is the amount chosen in the popup. Below 1, a failure
                                // message ("trade failed, please try again") is shown and no
                                // request is sent.
                                if(x.GetTrade() < 1)
                                {
                                    new PopupMessage.Builder()
                                        .setText("トレードに失敗しました。\n再度お試し下さい。")
                                        .addButton(PopupButton.typeClose, null)
                                        .open();
                                    return;
                                }

                                // act is declared as null before it is assigned so that the lambda
                                // can pass itself to PopupError.GetHandler. C# rejects a lambda
                                // that reads a local from inside that local's own initializer.
                                Action act = null;
                                act = () =>
                                {
                                    // The loading icon is parented to this node. It is hidden
                                    // again at the top of the response callback, before any result
                                    // popup opens.
                                    LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject).SetBlack(false));

                                    if (MyShopCardContainer != null)
                                    {
                                        // ItemID was captured when the button was tapped, while
                                        // the amount is read from the popup each time act runs.
                                        dataContainer.Cm.setTask(dataContainer.Con.BuyShopItem(ItemID, x.GetTrade(), (CalreTo.LordeNo.BuyShopItemResponse res) =>
                                        {
                                            dataContainer.Cm.finish();
                                            LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

                                            switch (res.Rescode)
                                            {
                                                case 0:
                                                    {
                                                        // On success, the cached user base is replaced with
                                                        // the first returned entry, so later balance checks
                                                        // see the spent currency. The message names the item
                                                        // and amount, e.g. "Name×3", and says it was sent to
                                                        // the present box.
                                                        dataContainer.SetUserBase(res.UserBase[0]);

                                                        new PopupMessage.Builder()
                                                        .setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", x.GetItemName(), x.GetTrade()))
                                                        .addButton(PopupButton.typeClose, null)
                                                        .open();

                                                        if (MyReloadAction != null)
                                                        {
                                                            MyReloadAction();
                                                        }
                                                    }
                                                    break;
                                                // A non-zero code only shows a popup and leaves the
                                                // cached user base and the list untouched. Code 4
                                                // tells the user newer data has been released and
                                                // the trade is cancelled, 201 says the exchange
                                                // period has ended, and any other code shows a
                                                // generic error.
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
                                    }
                                    else
                                    {
                                        // The duel path calls BuyDuelShopItem and reads a
                                        // BuyDuelShopItemResponse, handling the result codes with
                                        // the same messages as the shop path.
                                        dataContainer.Cm.setTask(dataContainer.Con.BuyDuelShopItem(ItemID, x.GetTrade(), (CalreTo.LordeNo.BuyDuelShopItemResponse res) =>
                                        {
                                            dataContainer.Cm.finish();
                                            LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

                                            switch (res.Rescode)
                                            {
                                                case 0:
                                                    {
                                                        dataContainer.SetUserBase(res.UserBase[0]);

                                                        new PopupMessage.Builder()
                                                        .setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]", x.GetItemName(), x.GetTrade()))
                                                        .addButton(PopupButton.typeClose, null)
                                                        .open();

                                                        if (MyReloadAction != null)
                                                        {
                                                            MyReloadAction();
                                                        }
                                                    }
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
                                    }
                                };

                                // Runs the request once right away; the same delegate has already
                                // been handed to the error handler.
                                act();
                            })
                             .setOnBack((PopupTicketCheck x) =>
                             {
                                 x.close();
                             })
                            .open();

                }
              break;

            default:
              break;
        }
    }

    //=============================================================================
    public void Set(ShopCardContainer container,Action reload,UIScrollView scrollview)
    {
        // Binds a regular shop card. This overload sets no detail text and leaves the button state
        // untouched, and UpdateChangeNum writes nothing for this container type.
        MyShopCardContainer = container;
        MyReloadAction = reload;
        MyUIDragScrollView.scrollView = scrollview;

        //デフォルト
        MyFrameSprite.spriteName = "tx_g_medal_item_frame_unit";
        
        // The price is shown in red through NGUI color tags, where [-] ends the color.
        MyTicketNumLabel.text = string.Format("[FF0000]{0}[-]",MyShopCardContainer.price);
        UpdateChangeNum();
    }

    public void Set(DuelShopCardContainer container, Action reload, UIScrollView scrollview)
    {
        // Binds a duel shop card. Unlike the shop overload, it also sets the detail text and the
        // button state.
        MyDeulShopCardContainer = container;
        MyReloadAction = reload;
        MyUIDragScrollView.scrollView = scrollview;

        //デフォルト
        MyFrameSprite.spriteName = string.Format("tx_g_medal_item_frame_unit{0}", MyDeulShopCardContainer.item_id);

        // The frame sprite name set just above appends item_id to its base, e.g. item_id 3 gives
        // tx_g_medal_item_frame_unit3. The price here is shown in blue.
        MyTicketNumLabel.text = string.Format("[0066FF]{0}[-]", MyDeulShopCardContainer.price);
        UpdateChangeNum();

        MyDetailLabel.text = MyDeulShopCardContainer.item_text;

        // The button is disabled when the user holds fewer duel tickets than the price or has used
        // up the limit. For example, 3 tickets against a price of 5, or buy_count 2 with buy_limit
        // 2, both disable it. The check reads the cached user base at bind time.
        if (dataContainer.UserBase.d_ticket < (MyDeulShopCardContainer.price) ||
            MyDeulShopCardContainer.buy_count >= (MyDeulShopCardContainer.buy_limit))
        {
            ButtonSwitch(false);
        }
        else
        {
            ButtonSwitch(true);
        }
    }

    /// <summary>
    /// true shows the OK sprite and enables the collider. false shows the NG sprite and disables
    /// the collider, so the button stops receiving taps.
    /// </summary>
    private void ButtonSwitch(bool flg)
    {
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

    // 交換回数
    //=============================================================================
    private void UpdateChangeNum()
    {
        // Only a bound duel card writes the count label, as "交換回数" (exchange count) followed by
        // buy_count. With a shop card bound, the label keeps whatever text it already had.
        if (MyShopCardContainer != null)
        {
        }
        else
        {
            MyChangeNumLabel.text = string.Format("[0066FF]交換回数 {0}[-]", MyDeulShopCardContainer.buy_count);
        }
    }
}

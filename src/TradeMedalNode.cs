/*
 * Drives one entry in the medal exchange list for three kinds of goods: regular shop items, duel
 * shop items and tower shop items. The matching Set overload stores its container, picks frame,
 * image and title sprites, and shows price and detail. It enables the trade button only when the
 * user holds enough of the matching currency and has purchases left. On "ChangeButton",
 * PressCall_Click checks the containers in the order shop, duel, tower, opens a PopupTicketCheck,
 * and on confirmation sends the matching buy request. A successful response replaces the cached
 * user base and runs the reload callback given to Set.
 */
using System;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;
using CalreTo;

public class TradeMedalNode : MonoBehaviour
{
    //=============================================================================
    [SerializeField] private UISprite MyFrameSprite;
    [SerializeField] private UISprite MyImageSprite;
    [SerializeField] private UISprite MyTitleSprite;
    /// <summary>
    /// The button sprite and its collider are switched together by ButtonSwitch, so the button's
    /// look and whether it takes taps stay in step.
    /// </summary>
    [SerializeField] private UISprite MyButtonSprite;
    [SerializeField] private BoxCollider MyButtonCollider;
    [SerializeField] private UILabel MyTicketNumLabel;
    [SerializeField] private UILabel MyChangeNumLabel;
    /// <summary>
    /// Holds the count label; only the tower overload hides it.
    /// </summary>
    [SerializeField] private GameObject MyChangeNum;
    /// <summary>
    /// Shown by the tower overload when the item is on sale.
    /// </summary>
    [SerializeField] private GameObject MySaleImage;
    [SerializeField] private UILabel MyDetailLabel;
    /// <summary>
    /// Given the list's scroll view in Set so that dragging on this node scrolls the list.
    /// </summary>
    [SerializeField] private UIDragScrollView MyUIDragScrollView;
    /// <summary>
    /// Set assigns one of these three. The code tests the shop container, then the duel container,
    /// and uses the tower container when both are null.
    /// </summary>
    ShopMedalContainer MyShopMedalContainer = null;
    DuelShopMedalContainer MyDeulShopMedalContainer = null;
    TowerShopItemContainer MyTowerShopTreeContainer = null;
    /// <summary>
    /// Callback from Set, run after a successful trade; when null, that step is skipped.
    /// </summary>
    Action MyReloadAction = null;

    /// <summary>
    /// Only "ChangeButton" does anything; other codes fall through to the empty default.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch(code)
        {
            case "ChangeButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                {
                    int BuyLimit = 0;
                    int ItemPrice = 0;
                    string ItemName = string.Empty;
                    int ItemID = 0;
                    int HaveTicket = 0;
                    if(MyShopMedalContainer != null)
                    {
                        // Remaining purchases for every kind, e.g. buy_limit 10 and buy_count 7
                        // give 3. Unlike the card node, regular shop items here also pass a limit.
                        BuyLimit = MyShopMedalContainer.buy_limit - MyShopMedalContainer.buy_count;
                        ItemPrice = MyShopMedalContainer.price;
                        ItemName = MyShopMedalContainer.item_name;
                        ItemID = MyShopMedalContainer.shop_id;
                        // Each kind is paid from its own balance: medal for the shop, d_ticket for
                        // duel and t_ticket for tower.
                        HaveTicket = dataContainer.UserBase.medal;
                    }
                    else
                    if (MyDeulShopMedalContainer != null)
                    {
                        BuyLimit = MyDeulShopMedalContainer.buy_limit - MyDeulShopMedalContainer.buy_count;
                        ItemPrice = MyDeulShopMedalContainer.price;
                        ItemName = MyDeulShopMedalContainer.item_name;
                        ItemID = MyDeulShopMedalContainer.shop_id;
                        HaveTicket = dataContainer.UserBase.d_ticket;
                    }
                    else
                    {
                        // Reached whenever neither the shop nor the duel container is set, so a
                        // Set call has to come before any tap.
                        BuyLimit = MyTowerShopTreeContainer.buy_limit - MyTowerShopTreeContainer.buy_count;
                        ItemPrice = MyTowerShopTreeContainer.price;
                        ItemName = MyTowerShopTreeContainer.name;
                        ItemID = MyTowerShopTreeContainer.shop_id;
                        HaveTicket = dataContainer.UserBase.t_ticket;
                    }

                    // setDuel only tests for a shop item, so it is true for both duel and tower
                    // items. The flag pair (duel, tower) is therefore (false, false) for shop,
                    // (true, false) for duel and (true, true) for tower.
                    new PopupTicketCheck.Builder()
                            .setBuyLimit(BuyLimit)
                            .setItemPrice(ItemPrice)
                            .setItemName(ItemName)
                            .setHaveTicket(HaveTicket)
                            .setDuel((MyShopMedalContainer != null) ? false : true)
                            .setTower((MyTowerShopTreeContainer != null) ? true : false)
                            .setOnOk((PopupTicketCheck x) =>
                            {
                                x.close();
                                // GetTrade is the amount chosen in the popup. Below 1, a failure
                                // message is shown and no request is sent.
                                if(x.GetTrade() < 1)
                                {
                                    new PopupMessage.Builder()
                                        .setText("トレードに失敗しました。\n再度お試し下さい。")
                                        .addButton(PopupButton.typeClose, null)
                                        .open();
                                    return;
                                }

                                // act is declared as null first so the lambda can pass itself to
                                // PopupError.GetHandler; C# does not allow a lambda to read a
                                // local inside its own initializer.
                                Action act = null;
                                act = () =>
                                {
                                    // The loading icon is parented to this node and hidden at the
                                    // top of each response callback, before the result popup
                                    // opens.
                                    LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject).SetBlack(false));

                                    if (MyShopMedalContainer != null)
                                    {
                                        // The request is chosen by the same container order as
                                        // above, and ItemID was captured at tap time.
                                        dataContainer.Cm.setTask(dataContainer.Con.BuyShopItem(ItemID, x.GetTrade(), (CalreTo.LordeNo.BuyShopItemResponse res) =>
                                        {
                                            dataContainer.Cm.finish();
                                            LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

                                            switch (res.Rescode)
                                            {
                                                case 0:
                                                    {
                                                        // On success, the cached user base is replaced with
                                                        // the first returned entry, so balances read later
                                                        // include the spent currency. The reload callback
                                                        // then lets the owner refresh.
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
                                                // A non-zero code only shows a popup and changes no
                                                // cached data. Code 4 says newer data is out and the
                                                // trade is cancelled, 201 says the exchange period
                                                // has ended, and any other code shows a generic
                                                // error.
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
                                        if (MyDeulShopMedalContainer != null)
                                    {
                                        // The duel path calls BuyDuelShopItem and handles its
                                        // result codes with the same messages as the shop path.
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
                                    else
                                    {
                                        // The tower path calls BuyTowerShopItem with the same id
                                        // and amount. Its success text differs: instead of
                                        // pointing to the present box, it says mana supply is now
                                        // possible in the garden.
                                        dataContainer.Cm.setTask(dataContainer.Con.BuyTowerShopItem(ItemID, x.GetTrade(), (CalreTo.LordeNo.BuyTowerShopItemResponse res) =>
                                        {
                                            dataContainer.Cm.finish();
                                            LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

                                            switch (res.Rescode)
                                            {
                                                case 0:
                                                    {
                                                        dataContainer.SetUserBase(res.UserBase[0]);

                                                        new PopupMessage.Builder()
                                                        .setText(string.Format("[ff0000]{0}×{1}\n[000000]と交換しました。\nガーデンでマナ供給ができるようになりました。[-]", x.GetItemName(), x.GetTrade()))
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
                                // been given to the error handler.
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
    public void Set(ShopMedalContainer container,Action reload,UIScrollView scrollview)
    {
        // Binds a regular shop item with a fixed frame and a red price.
        MyShopMedalContainer = container;
        MyReloadAction = reload;
        MyUIDragScrollView.scrollView = scrollview;

        MyFrameSprite.spriteName = "tx_g_medal_item_frame2";

        // The image and title names append item_id unpadded, e.g. item_id 7 gives item7 and
        // title7.
        MyImageSprite.spriteName = string.Format("item{0}",MyShopMedalContainer.item_id.ToString());

        MyTitleSprite.spriteName = string.Format("title{0}",MyShopMedalContainer.item_id.ToString());


        MyTicketNumLabel.text = string.Format("[FF0000]{0}[-]",MyShopMedalContainer.price);
        // Fills the count label from the shop container, which is the first one UpdateChangeNum
        // tests.
        UpdateChangeNum();

        MyDetailLabel.text = MyShopMedalContainer.item_text;

        // The button is disabled when medal is below the price or buy_count has reached buy_limit.
        // For example, medal 100 with price 150 disables it, and so does buy_count 3 with
        // buy_limit 3.
        if (dataContainer.UserBase.medal < (MyShopMedalContainer.price) ||
            MyShopMedalContainer.buy_count >= (MyShopMedalContainer.buy_limit))
        {
            ButtonSwitch(false);
        }
        else
        {
            ButtonSwitch(true);
        }
    }

    public void Set(DuelShopMedalContainer container, Action reload, UIScrollView scrollview)
    {
        // Binds a duel item. It uses the same layout as the shop overload but a different frame
        // and a blue price, and the button check uses the d_ticket balance.
        MyDeulShopMedalContainer = container;
        MyReloadAction = reload;
        MyUIDragScrollView.scrollView = scrollview;

        MyFrameSprite.spriteName = "tx_g_medal_item_frame5";

        // Image and title names come from item_id unpadded, as in the shop overload.
        MyImageSprite.spriteName = string.Format("item{0}", MyDeulShopMedalContainer.item_id.ToString());

        MyTitleSprite.spriteName = string.Format("title{0}", MyDeulShopMedalContainer.item_id.ToString());


        MyTicketNumLabel.text = string.Format("[0066FF]{0}[-]", MyDeulShopMedalContainer.price);
        UpdateChangeNum();

        MyDetailLabel.text = MyDeulShopMedalContainer.item_text;

        // Disabled when d_ticket is below the price or no purchases remain.
        if (dataContainer.UserBase.d_ticket < (MyDeulShopMedalContainer.price) ||
            MyDeulShopMedalContainer.buy_count >= (MyDeulShopMedalContainer.buy_limit))
        {
            ButtonSwitch(false);
        }
        else
        {
            ButtonSwitch(true);
        }
    }

    public void Set(TowerShopItemContainer container, Action reload, UIScrollView scrollview)
    {
        // Binds a tower item. The sprite names are zero-padded, the count display is hidden rather
        // than filled, and the button check uses t_ticket.
        MyTowerShopTreeContainer = container;
        MyReloadAction = reload;
        MyUIDragScrollView.scrollView = scrollview;

        // Sale takes precedence: is_sale 1 picks frame6 and shows the sale image whatever the
        // item_id. Otherwise an item_id above 100 (e.g. 101) picks frame9, and 100 or less picks
        // frame7.
        if(MyTowerShopTreeContainer.is_sale == 1)
        {
            MyFrameSprite.spriteName = "tx_g_medal_item_frame6";
            MySaleImage.gameObject.SetActive(true);
        }
        else
        if(MyTowerShopTreeContainer.item_id > 100)
        {
             MyFrameSprite.spriteName = "tx_g_medal_item_frame9";
        }
        else
        {
            MyFrameSprite.spriteName = "tx_g_medal_item_frame7";
        }

        // The image is keyed by army_type, not item_id. The "00" format pads to at least two
        // digits, so army_type 3 gives tx_g_medal_tree_img03, while 123 stays 123.
        MyImageSprite.spriteName = string.Format("tx_g_medal_tree_img{0}", MyTowerShopTreeContainer.army_type.ToString("00"));

        // The title is padded the same way from item_id, e.g. 5 gives tx_g_medal_tree_title05.
        MyTitleSprite.spriteName = string.Format("tx_g_medal_tree_title{0}", MyTowerShopTreeContainer.item_id.ToString("00"));


        // The price is shown in purple, which sets tower items apart from the red shop and blue
        // duel prices.
        MyTicketNumLabel.text = string.Format("[a812d9]{0}[-]", MyTowerShopTreeContainer.price);

        // The count display is hidden here instead of filled, so this overload does not call
        // UpdateChangeNum.
        MyChangeNum.gameObject.SetActive(false);

        MyDetailLabel.text = MyTowerShopTreeContainer.item_text;

        // Disabled when t_ticket is below the price or buy_count has reached buy_limit, e.g.
        // t_ticket 2 with price 4.
        if (dataContainer.UserBase.t_ticket < (MyTowerShopTreeContainer.price) ||
            MyTowerShopTreeContainer.buy_count >= (MyTowerShopTreeContainer.buy_limit))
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
        // Writes "交換回数" (exchange count) and buy_count from the first bound container, checked in
        // the order shop, duel, tower, all in the same blue color tag.
        if (MyShopMedalContainer != null)
        {
            MyChangeNumLabel.text = string.Format("[0066FF]交換回数 {0}[-]",MyShopMedalContainer.buy_count);
        }
        else if (MyDeulShopMedalContainer != null)
        {
            MyChangeNumLabel.text = string.Format("[0066FF]交換回数 {0}[-]", MyDeulShopMedalContainer.buy_count);
        }
        else
        {
            MyChangeNumLabel.text = string.Format("[0066FF]交換回数 {0}[-]", MyTowerShopTreeContainer.buy_count);
        }
    }
}

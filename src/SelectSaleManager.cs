/*
 * Runs the unit-sale menu. Begin wires the shared CardList's sale button and reloads the list.
 * CardListReset decides, each time a card is tapped, whether it can be marked, after warnings for
 * protected, deck-assigned or high-rarity units. SetSaleFlag keeps m_SaleCardId in step with the
 * list's marks and the button state. Confirming a sale shows the completion popup first; closing
 * it sends the IDs through PayoutCard, copies the returned cards, decks and money into
 * dataContainer, rebuilds the home and party menus, then clears the selection and reloads the
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CalreTo.LordeNo;

public class SelectSaleManager : MenuBaseSingleton<SelectSaleManager> {
    /// <summary>
    /// IDs of the cards marked for sale, in the order they were marked. It is created in
    /// Initialize, so ClearSaleList, End and SetSaleFlag need Initialize to have run first.
    /// SaleConfine and the sale callback return early while it is null.
    /// </summary>
    private List<long> m_SaleCardId;

    /// <summary>
    /// Set by SetTutorialMode and cleared in End. CardListReset reads it to pick the list mode and
    /// on every card tap.
    /// </summary>
    private bool m_IsTutorialMode = false;

    /// <summary>
    /// Copied into the list's ResetPosition on each CardListReset.
    /// </summary>
    private bool m_SetCardList = true;
    public  bool isSetCardList {
        get { return m_SetCardList; }
        set { m_SetCardList = value; }
    }

    /// <summary>
    /// Does the same clearing as End, but leaves the menu open.
    /// </summary>
    public void ClearSaleList() {
        //データ削除
        MainMenu.GetInstance().hasCardList.ClearSaleFlag();
        m_SaleCardId.Clear();

        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.SaleConfine, false);
    }

    /// <summary>
    /// Sends every marked ID, as a string, through dataContainer.PayoutIds. Returns without a
    /// request when nothing is marked.
    /// </summary>
    private void SaleConfine() {
        if (m_SaleCardId == null) {
            return;
        }

        var uCount = m_SaleCardId.Count;

        if (uCount == 0) {
            return;
        }

        dataContainer.PayoutIds = new string[uCount];

        for (int i = 0; i < uCount; i++) dataContainer.PayoutIds[i] = m_SaleCardId[i].ToString();

        Action payout_card = null;
        // payout_card refers to itself so that PopupError.GetHandler can retry the same request
        // with the PayoutIds already built.
        payout_card = () => {
            WaitIcon.Go(0.8f);
            //通信開始
            dataContainer.Cm.setTask(dataContainer.Con.PayoutCard(dataContainer.PayoutIds,
                                            PayoutCardRes => {
                                                                Debug.Log("PayoutCard Complete.\n");

                                                                // 通信成功
                                                                if (PayoutCardRes.Rescode == 0)
                                                                {
                                                                        dataContainer.UserCardList = PayoutCardRes.UserCardList.ToArray();
                                                                        dataContainer.UserDeckList = PayoutCardRes.UserDeckList.ToArray();

                                                                        dataContainer.UpdateUserDeck(dataContainer.UserDeckList);

                                                                        dataContainer.UserBase.money = PayoutCardRes.Money;

                                                                        // 売却ボタンの無効
                                                                        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.SaleConfine, false);

                                                                        // 所持数表示を更新
                                                                        MyPageTransControl.Instance.Set("HomeTopMenu", null);

                                                                        // デッキメニューを再生成
                                                                        MyPageTransControl.Instance.Set("PartySummaryMenu", null);
                                                                }
                                                                else
                                                                {
                                                                        // エラーポップアップを開く
                                                                        PopupError.Open();
                                                                }

                                                                // Runs for both outcomes, so the selection is
                                                                // cleared and the list is reloaded even when the
                                                                // sale failed.
                                                                dataContainer.Cm.finish();
                                                                WaitIcon.Stop();

                                                                m_SaleCardId.Clear();
                                                                CardListReset();
                                                            }, PopupError.GetHandler(payout_card), () => { }, WaitIcon.Progress));
        };
        payout_card();
    }

    /// <summary>
    /// Hides the base GetInstance with new so that this menu's prefab path is passed in.
    /// </summary>
    public static new SelectSaleManager GetInstance() {
        // 管理タグ
        var path = "Prefabs/MyPage/Party/SelectSaleMemberMenu";

        return MenuBaseSingleton<SelectSaleManager>.GetInstance(path);
    }

    /// <summary>
    /// The menu starts hidden; Begin shows it and End hides it again.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        gameObject.SetActive(false);
    }

    public override void Initialize() {
        //売却するエルフ
        m_SaleCardId = new List<long>();
    }

    public override bool IsInitializeEnd() {
        return true;
    }

    /// <summary>
    /// Installs the sale callback, shows and reloads the card list, then turns the sale button off
    /// so it starts disabled. The callback checks the selection again when tapped, so an empty
    /// selection does nothing.
    /// </summary>
    public override void Begin() {
        gameObject.SetActive(true);

        //タイトルプレート
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.RejectMember);

        // 売却確定
        Action sale_callback = () => {
            if (m_SaleCardId == null) {
                return;
            }

            var uCount = m_SaleCardId.Count;

            if (uCount == 0) {
                return;
            }

            // The unit count in the confirmation is taken at tap time, and the price comes from
            // the list's TotalPrise.
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            //売却するならばポップアップで確認手順を踏む
            (new PopupMessage.Builder())
                .setText(string.Format("[ff0000]{0}[000000]体のユニットを売却して、\n[ff0000]{1}[000000]ユニと交換しますか？", uCount,
                                        MainMenu.GetInstance().hasCardList.TotalPrise))
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, (PopupMessage x) => {
                    // The completion popup appears before any request is sent, and SaleConfine
                    // runs only when that popup is closed.
                    x.delayClose();

                    //完了メッセージを表示後通信開始
                    (new PopupMessage.Builder()).setTitle("完了")
                        .setText("[ff0000]" + MainMenu.GetInstance().hasCardList.TotalPrise + "[000000]ユニを獲得しました。")
                        .addButton(PopupButton.typeClose, (PopupMessage x2) => {
                            x2.close();

                            SaleConfine();
                        })
                        .open();
                }).open();
        };
        MainMenu.GetInstance().hasCardList.SetSideMenuClickAction(CardList.SideButtonType.SaleConfine, sale_callback);

        //CardListを表示
        MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
        //上部メニューを非表示
        MenuStatusBar.GetInstance().DisableBar();
        //カードリストを最初から取得しなおす
        CardListReset();

        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.SaleConfine, false);

        //チュートリアル確認
        MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
    }

    public override bool IsBeginEnd() {
        return true;
    }

    public override void Terminate() {
    }

    public override bool IsTerminateEnd() {
        return true;
    }

    /// <summary>
    /// Leaves tutorial mode and drops every mark, so the next Begin starts with an empty selection.
    /// </summary>
    public override void End() {

        m_IsTutorialMode = false;
        //データ削除
        MainMenu.GetInstance().hasCardList.ClearSaleFlag();
        m_SaleCardId.Clear();

        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.SaleConfine, false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the list in SALE or SALE_TUTORIAL mode. OnClick runs the checks below on every card
    /// tap. A detail tap hides the list and opens UnitStatusParam, whose callback returns with
    /// Back.
    /// </summary>
    public void CardListReset() {
        //カード単体がクリックされた時
        Action<Int64> OnClick = (user_card_id) => {
            string message = string.Empty;

            var isSale = false;
            // A card that is already marked skips every warning, so tapping it again goes straight
            // to SetSaleFlag to unmark it.
            foreach (Int64 card_id in m_SaleCardId) {
                if (card_id == user_card_id) {
                    isSale = true;
                    break;
                }
            }

            //デッキに入っているか確認
            bool[] isInDeck = new bool[9];
            // Nine decks of four slots each are scanned below. isInDeck marks every deck that
            // holds the card, and the warning names only the lowest-numbered one.
            for (int i = 0; i < 9; i++) {
                isInDeck[i] = false;
            }

            //カードが保護状態か確認
            var isCardProtect = (dataContainer.getUserCardContainer(user_card_id).protect == 0) ? false : true;

            //ユーザーのデッキチェック
            var isUserDeckInclude = false;
            //デッキリストチェック
            for (int i = 0; i < 9; i++) {
                for (int carD = 0; carD < 4; carD++) {
                    LitJson.CalreTo.UserDetailCardContainer detail_card =
                        dataContainer.GetUserDeckCard(i, carD);

                    if (detail_card != null && detail_card.user_card_id == user_card_id) {
                        isInDeck[i] = true;
                        isUserDeckInclude = true;
                    }
                }
            }


            //売却ユニットの確認
            bool isSaleDangerUnitSelected = false;
            // Rarity values of 4 and above trigger the high-rarity confirmation.
            var salerarity = (int)dataContainer.getUserCardContainer(user_card_id).rarity;
            if (salerarity >= 4) {
                salerarity = salerarity + 1;
                isSaleDangerUnitSelected = true;
            }

            // The checks run in the order protection, deck, then rarity, and only the first that
            // applies is shown. For example, a high-rarity unit that sits in a deck gets only the
            // deck warning.
            if (m_IsTutorialMode) {
                //チュートリアルだったら常に売却可能状態にする
                SetSaleFlag(user_card_id);

            } else if (isSale == false && isCardProtect == true) {
                //保護指定されていたら売却しない
                message = "[ff0000]保護されているため、売却できません。\n\n売却するにはユニットステータス画面から、\n保護を解除する必要があります。[-]";

                (new PopupMessage.Builder()).setText(message)
                    .addButton(PopupButton.typeOk, null).open();
                return;

            } else if (isSale == false && isUserDeckInclude == true) {
                //指定されたデッキ内に入っていたら売却しない
                for (int i = 0; i < 9; i++) {
                    if (i < isInDeck.Length &&
                        isInDeck[i] == true) {
                        // Decks are numbered from 1 in the message, so index 0 reads デッキ1.
                        message = "デッキ" + (i + 1);
                        break;
                    }
                }

                (new PopupMessage.Builder()).setText("[ff0000]" + message + "\n[000000]にセット中のユニットです。\n売却しますか？")
                                            .addButton(PopupButton.typeNo, null)
                                            .addButton(PopupButton.typeYes, (PopupMessage x) => {
                                                x.close();
                                                SetSaleFlag(user_card_id);
                                            })
                                            .open();
                return;

            } else if (isSale == false && isSaleDangerUnitSelected == true) {
                //レアリティ注意
                (new PopupMessage.Builder()).setText(string.Format("[ff0000]★★★★★以上のユニット[000000]です。\n売却しますか？",
                                                                    salerarity))
                    .addButton(PopupButton.typeNo, null)
                    .addButton(PopupButton.typeYes, (PopupMessage x) => {
                        x.close();
                        SetSaleFlag(user_card_id);
                    }).open();
                return;
            } else {
                SetSaleFlag(user_card_id);
            }
        };

        //カードの詳細が押された時
        Action<Int64> OnDetailClick = (user_card_id) => {
            MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

            MyPageTransControl.Instance.Trans("UnitStatusParam",
                                new MyPageTransControl.UNIT_STATUS_INFO(1, user_card_id,
                                () => {
                                    MyPageTransControl.Instance.Back();
                                }, null, 0));
        };

        //カードリストの更新
        CardList.MODE mode = CardList.MODE.SALE;
        if (m_IsTutorialMode) mode = CardList.MODE.SALE_TUTORIAL;

        MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
        MainMenu.GetInstance().hasCardList.Set(mode, OnDetailClick, OnClick, OnDetailClick);
    }

    /// <summary>
    /// The list's SetSaleFlag returns whether the card is now marked, and the ID list follows that
    /// result rather than toggling on its own. The sale button stays on only while at least one ID
    /// is held.
    /// </summary>
    private void SetSaleFlag(long user_card_id) {
        var isSelected = MainMenu.GetInstance().hasCardList.SetSaleFlag(user_card_id);

        // IDセット
        if (isSelected)
        {
                // セット確認
                m_SaleCardId.Add(user_card_id);
        }
        else
        {
                // セット削除
                m_SaleCardId.Remove(user_card_id);
        }

        //売却ボタンのフラグをセット
        if (m_SaleCardId.Count > 0)
        {
                // セットが1つでも存在している
                MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.SaleConfine, true);
        }
        else
        {
                // セット一つもなし
                MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.SaleConfine, false);
        }
    }

    // チュートリアル売却
    public void SetTutorialMode() {
        m_IsTutorialMode = true;
    }

    // ポップアップのチェック
    private bool PopupCheck() {
        // True while any popup is open, which makes Prev refuse to go back.
        if (PopupBase.PopupBaseTotal() > 0) {
            return true;
        }

        return false;
    }

    // 前のメニューへ戻る
    public override bool Prev() {
        // Returns false without going back while a popup is open or while the party summary is the
        // current party menu. Otherwise it plays the cancel sound and goes back.
        if (PopupCheck()) {
            return false;
        }

        if (PartyMenu.GetInstance().IsCurrentMenu(PartyMenuSummary.GetInstance())) {
            return false;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();

        return true;
    }
}

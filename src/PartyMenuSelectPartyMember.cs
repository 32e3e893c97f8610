/*
 * Menu for choosing the card that goes into one slot of a deck. Begin configures the shared card
 * list with the deck, the slot and a mode picked from SelectDeckIndex, and a tap on a card stores
 * its ID and calls UpdateDeck. UpdateDeck picks a server request by deck index range, for duel,
 * guild-battle round, tower or normal decks, and on success copies returned decks into the shared
 * data container and goes back one screen. SelectDeckIndex and SelectMemberIndex are read at Begin
 * and again when the request is sent.
 */
using UnityEngine;
using System;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;

public class PartyMenuSelectPartyMember : MenuBaseSingleton<PartyMenuSelectPartyMember>
{
    public int SelectDeckIndex;
    public int SelectMemberIndex;
    /// <summary>
    /// Card chosen by the last tap; set just before UpdateDeck so the request sends it.
    /// </summary>
    private long m_UpdateDeckUserCardId;

    /// <summary>
    /// Starts true so the first Begin resets the card list position; Begin clears it afterward, so
    /// later visits keep the scroll unless a caller sets it again.
    /// </summary>
    private bool m_IsResetListPosition = true;
    public bool isResetListPosition
    {
        get { return m_IsResetListPosition; }
        set { m_IsResetListPosition = value; }
    }

    public static PartyMenuSelectPartyMember GetInstance()
    {
        return MenuBaseSingleton<PartyMenuSelectPartyMember>.GetInstance("Prefabs/MyPage/Party/SelectPatryMemberMenu");
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.SetActive(false);
    }

    public override void Initialize()
    {

    }
    public override bool IsInitializeEnd()
    {
        return true;
    }

    private void UpdateDeck()
    {
        // Indices 100 and 102 both use the duel attack-deck request, which takes only the card and
        // slot, not a deck number.
        if (SelectDeckIndex == 100 || SelectDeckIndex == 102) 
        { // DuelSingle
			WaitIcon.Go(0.8f);
			System.Action act = null;
			act = () => {
				// Built as a self-referencing action so the error popup can resend the same
				// request.
				dataContainer.Cm.setTask(dataContainer.Con.DuelUpdateDeckAttack(m_UpdateDeckUserCardId, SelectMemberIndex, (res) =>
				{ // 更新に成功したら
					Debug.Log("UpdateDeck Complete.\n");
					// Called before the result code is read, so the task is finished whichever
					// branch follows.
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					if (res.Rescode == 0)
					{
					    ReturnAction();
                    }
                    else
                    {
                        // A non-zero code opens an error popup that resends the request through
                        // act.
                        PopupError.Open(null, act);
                    }
				}, PopupError.GetHandler(act), // エラー発生
						() =>
				{ // キャンセル
				}, WaitIcon.Progress));
			};
			act();
        } else if(SelectDeckIndex >= 200 && //200 -202
                 SelectDeckIndex <= 202) {
			WaitIcon.Go(0.8f);
			System.Action act = null;
			act = () => {
				// Round decks 200 to 202 are sent as 0 to 2, e.g. 201 becomes round deck 1.
				dataContainer.Cm.setTask(dataContainer.Con.GvgUpdateDeck(m_UpdateDeckUserCardId, SelectDeckIndex - 200, SelectMemberIndex, (res) =>
				{ // 更新に成功したら
					Debug.Log("UpdateDeck Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					if (res.Rescode == 0)
					{
						// On success the returned decks replace the cached user deck list, and the
						// guild-battle round decks are refreshed from that same array before
						// leaving.
						dataContainer.UserDeckList = res.UserDeckList.ToArray();
						dataContainer.UpdateGvgRoundUserDeck(dataContainer.UserDeckList);
						ReturnAction();
                    }
					else if (res.Rescode == ServerConst.RES_CLAN_IN_BATTLE || res.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT)
					{ // 軍編成変更禁止
						string t = string.Empty;
						string m = string.Empty;
						if (res.Rescode == ServerConst.RES_CLAN_IN_BATTLE) 
						{
							t = "確認";
                            m = "[FF0000]ギルドバトル開催中はデッキの変更ができません。[-]";
                        }
                        else if (res.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT)
                        {
                            t = "確認";
                            m = "[FF0000]ギルドバトルイベント開催中はデッキの変更ができません。[-]";
                        }
                        new PopupMessage.Builder().
                            setTitle(t).
                            setText(m).
                            addButton(PopupButton.typeOk, x =>
						{
							x.close();
							ReturnAction();
						})
						.open();
                    }
                    else
                    {
                        // Any other code goes back without a message.
                        MyPageTransControl.Instance.Back();
                    }

				}, PopupError.GetHandler(act), // エラー発生
						() =>
				{ // キャンセル
				}, WaitIcon.Progress));
			};
			act();
        } else if (SelectDeckIndex >= 101) 
        { // 循環の塔 or フレンド。
            WaitIcon.Go(0.8f);
            System.Action act = null;
            act = () =>
            {
                dataContainer.Cm.setTask(dataContainer.Con.SetTowerDeckAttack(m_UpdateDeckUserCardId, SelectMemberIndex, (res) =>
                { // 更新に成功したら
                    Debug.Log("UpdateDeck Complete.\n");
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();

                    if (res.Rescode == 0)
                    {
                        // The tower's own deck list is replaced with the returned decks.
                        dataContainer.TowerSelf.deck_list = res.DeckList.ToArray();
                        ReturnAction();
                    }
                    else
                    {
                        PopupError.Open(null, act);
                    }
                }, PopupError.GetHandler(act), // エラー発生
                        () =>
                {
                    // キャンセル
                }, WaitIcon.Progress));
            };
            act();
        }
        else
        {
            // Remaining indices, those below 100, update a normal deck by its number.
            System.Action update_deck = null;
            update_deck = () => {
                WaitIcon.Go(0.8f);
                dataContainer.Cm.setTask(dataContainer.Con.UpdateDeck(m_UpdateDeckUserCardId, SelectDeckIndex, SelectMemberIndex, (getUpdateDeckResponse) =>
                { // 更新に成功したら
                    Debug.Log("UpdateDeck Complete.\n");
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();

                    if (getUpdateDeckResponse.Rescode == 0)
                    {
                        // Caches the returned decks and hands the same array to UpdateUserDeck
                        // before going back.
                        dataContainer.UserDeckList = getUpdateDeckResponse.UserDeckList.ToArray();
                        dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
                        ReturnAction();
                    }
					else if (getUpdateDeckResponse.Rescode == ServerConst.RES_CLAN_IN_BATTLE || getUpdateDeckResponse.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT)
					{ // 軍編成変更禁止
						string t = string.Empty;
						string m = string.Empty;
						if (getUpdateDeckResponse.Rescode == ServerConst.RES_CLAN_IN_BATTLE) 
						{
							t = "確認";
                            m = "[FF0000]ギルドバトル開催中はデッキの変更ができません。[-]";
                        }
                        else if (getUpdateDeckResponse.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT)
                        {
                            t = "確認";
                            m = "[FF0000]ギルドバトルイベント開催中はデッキの変更ができません。[-]";
                        }
                        new PopupMessage.Builder().
                            setTitle(t).
                            setText(m).
                            addButton(PopupButton.typeOk, x =>
						{
							x.close();
							ReturnAction();
						})
						.open();
                    }
                    else 
                    {
                        MyPageTransControl.Instance.Back();
                    }

                }, PopupError.GetHandler(update_deck), () => { /* キャンセル */ }, WaitIcon.Progress));
            };
			update_deck();
        }
    }

    public override void Begin()
    {
        this.gameObject.SetActive(true);

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SelectParty);

		// Opens the unit status screen for a card; its close callback calls Back.
		System.Action<long> status_param = (user_card_id) => {
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
			MyPageTransControl.Instance.Trans(
				"UnitStatusParam",
				new MyPageTransControl.UNIT_STATUS_INFO(1, user_card_id, 
				                                        () => {
							MyPageTransControl.Instance.Back();
						},
						null,
						0));
		};

		// For deck indices 200 to 210, a card for which CheckUserDeckCard returns true asks for
		// confirmation first; Yes sends the update, No just closes the popup.
		System.Action<long> member_in = (user_card_id) => {
			if (SelectDeckIndex >= 200 &&
                SelectDeckIndex <= 210) {
				if (dataContainer.CheckUserDeckCard(SelectDeckIndex, user_card_id)) {
					LitJson.CalreTo.UserDetailCardContainer unitCard = dataContainer.getUserCardContainer(user_card_id);
					string msg = unitCard.card_name + "は\n" + "Round" + 1 + 
                        "に編成中です。\n現在のデッキと入れ替えますか？";

					new PopupMessage.Builder().
							setText(msg).
							addButton(PopupButton.typeYes, x =>
							{
				                x.close();
					            m_UpdateDeckUserCardId = user_card_id;
					            UpdateDeck();
							}).addButton(PopupButton.typeNo, x =>
							{
								x.close();
							}).open();
				}
				else {
					m_UpdateDeckUserCardId = user_card_id;
					UpdateDeck();
				}		
			}
			else {
				m_UpdateDeckUserCardId = user_card_id;
				UpdateDeck();
			}
		};


        MenuStatusBar.GetInstance().SetReturnBar(ReturnAction);

        // The card list gets a plain deck number: indices below 100 pass as is, 200 to 202 pass as
        // 0 to 2, and other indices leave the list's previous value.
        if (SelectDeckIndex < 100) { // ラウンド以下
            MainMenu.GetInstance().hasCardList.SelectDeckIndex = SelectDeckIndex;
        } else if (SelectDeckIndex >= 200 && // 200 or 201 or 202
                   SelectDeckIndex <= 202) { // デッキ200～202番をGVG　Roundのデッキを見ている場合
            MainMenu.GetInstance().hasCardList.SelectDeckIndex = SelectDeckIndex - 200;
        }
        
        MainMenu.GetInstance().hasCardList.SelectMemberIndex = SelectMemberIndex;
        // Consumes the reset flag so only the first Begin after it is set scrolls the list back.
        MainMenu.GetInstance().hasCardList.ResetPosition = m_IsResetListPosition;
        m_IsResetListPosition = false;

        // Mode defaults to party members; 100, 101, 102 and 200 to 202 switch it to duel, tower,
        // friend battle and guild-battle round.
        CardList.MODE mode = CardList.MODE.PARTY_MEMBER;

        if (SelectDeckIndex == 100)
        {
            mode = CardList.MODE.DUEL_MEMBER;
        }
        if (SelectDeckIndex == 101)
        {
            mode = CardList.MODE.TOWER_MEMBER;
        }
        if (SelectDeckIndex == 102) 
        {
            mode = CardList.MODE.FRIENDBATTLE_MEMBER;
        }
        if (SelectDeckIndex >= 200 && //200 or 201 or 202
            SelectDeckIndex <= 202) 
        {
                mode = CardList.MODE.GVG_ROUND_MEMBER;
        }

        // The same status action is given twice, while member_in handles the tap that picks a
        // card.
        MainMenu.GetInstance().hasCardList.Set(mode, status_param, member_in, status_param);
    }

    public override bool IsBeginEnd() { return true; }

    public override void Terminate()
    {

    }

    public override bool IsTerminateEnd() { return true; }

    public override void End()
    {
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    private void ReturnAction()
    {
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// While a popup is open the back press is refused with false; otherwise it goes back one
    /// screen and returns true.
    /// </summary>
    public override bool Prev()
    {
        //ポップアップ処理中か
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return false;
        }
        ReturnAction();
        return true;
    }
}

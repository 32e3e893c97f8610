/*
 * Runs the menu that lists cards for evolution. Begin shows the shared card list in evolution
 * mode. Tapping a card opens the evolution screen, and either view slot opens the unit status
 * screen. When dataContainer.ResultCardList holds at least two cards, Begin also runs a chain of
 * result popups: ticket refund, then an awakening or sale notice, then the ability popup. Each
 * step is started from the OK button of the popup before it. Prev refuses to go back while any
 * popup is open or while the party summary is the current menu.
 */
using System;

public class SelectEvolutionMember : MenuBaseSingleton<SelectEvolutionMember>
{
    /// <summary>
    /// Copied into the card list's ResetPosition on every Begin, so other screens can set it before
    /// coming here.
    /// </summary>
    private bool m_SetCardList = true;
    public bool isSetCardList { get { return m_SetCardList; } set { m_SetCardList = value; } }

    public static SelectEvolutionMember GetInstance()
    {
        return MenuBaseSingleton<SelectEvolutionMember>.GetInstance("Prefabs/MyPage/Party/SelectEvolutionMemberMenu");
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public override void Initialize()
    {
    }

    public override bool IsInitializeEnd()
    {
        return true;
    }

	public override void Begin()
	{
        gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Evolution);

        MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
        MenuStatusBar.GetInstance().DisableBar();

        // Used for both view slots of the card list. It hides the list and opens the unit status
        // screen, whose close callback steps back.
        Action<long> View = delegate(long card_id)
        {
            MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

            MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(
                (int)MyPageData.TYPE.BABY,
                card_id,
                delegate()
                {
                    MyPageTransControl.Instance.Back();
                }
            ));
        };

        // Tapping a card moves to the evolution menu with that card's id.
        Action<long> Click = delegate(long card_id)
        {
            MyPageTransControl.Instance.Trans("PartyEvolutionMenuID", card_id);
        };

        MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
        MainMenu.GetInstance().hasCardList.Set(CardList.MODE.EVOLUTION, View, Click, View);
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.Evolution, true);

        // Last step of the chain. It opens the ability popup and then clears isGeneration, so a
        // later Begin does not show it again.
        Action ability_popup = delegate()
        {
            if (dataContainer.isGeneration)
            {
                PopupAbilityGeneration.Open();
                dataContainer.isGeneration = false;
            }
        };

        Action awake_popup = delegate()
        {
            // State 1 reports that ResultCardList[1] is used for awakening. State 2 reports that
            // it is sold and shows PayoutMoney. Any other state goes straight to the ability step.
            if (dataContainer.EvolutionState == 1)
            {
                string text = "すでに同じユニットを所持していたので、\n"
                    + dataContainer.ResultCardList[1].card_name
                    + "は覚醒に使用されます。";

                new PopupMessage.Builder().setText(text)
                    .addButton(PopupButton.typeOk, delegate(PopupMessage com) { ability_popup(); com.close(); })
                    .open();
            }

            else if (dataContainer.EvolutionState == 2)
            {
                string text = dataContainer.ResultCardList[1].card_name
                    + "の\n覚醒値が最大のため売却されます。\n"
                    + dataContainer.PayoutMoney.ToString()
                    + "ユニを入手します。\n";

                new PopupMessage.Builder().setText(text)
                    .addButton(PopupButton.typeOk, delegate(PopupMessage com) { ability_popup(); com.close(); })
                    .open();
            }

            else
            {
                ability_popup();
            }

            // Cleared right after the popups are opened, once their texts are built, so the chain
            // does not run again on the next Begin.
            dataContainer.ResultCardList = null;
        };

        Action Action = delegate()
        {
            // First step. When tickets were refunded, it reports them along with the awake count
            // of ResultCardList[0] before moving on.
            if (dataContainer.NumPaybackTicket > 0)
            {
                string text = "進化前に"
                    + dataContainer.ResultCardList[0].awake.ToString() + "回覚醒していたので、\n"
                    + dataContainer.NumPaybackTicket.ToString() + "チケットが払い戻されました。";

                new PopupMessage.Builder().setText(text)
                    .addButton(PopupButton.typeOk, delegate(PopupMessage com) { awake_popup(); com.close(); })
                    .open();
            }

            else
            {
                awake_popup();
            }
        };

        // awake_popup reads index 1, so at least two result cards are required before the chain
        // starts.
        if (dataContainer.ResultCardList != null && dataContainer.ResultCardList.Length >= 2) Action();

		//チュートリアルチェック
		MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
	}

	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void Terminate()
	{
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.Evolution, false);
	}

	public override bool IsTerminateEnd()
	{
		return true;
	}

	public override void End()
	{
        gameObject.SetActive(false);
	}

    private bool PopupCheck()
    {
        if (PopupBase.PopupBaseTotal() > 0) return true;

        return false;
    }

	public override bool Prev()
	{
        if (PopupCheck()) return false;
        if (PartyMenu.GetInstance().IsCurrentMenu(PartyMenuSummary.GetInstance())) return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}

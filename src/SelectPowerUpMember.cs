/*
 * Runs the menu that lists cards for power-up. Begin shows the shared card list in power-up mode
 * and opens unit status when a card is viewed. A tap sends the card to the power-up screen after
 * registering how to come back. Prev is blocked while a popup is open or while the party summary
 * is current.
 */
using System;

public class SelectPowerUpMember : MenuBaseSingleton<SelectPowerUpMember>
{
    private bool m_SetCardList = true;
    public bool isSetCardList { get { return m_SetCardList; } set { m_SetCardList = value; } }

    public static SelectPowerUpMember GetInstance()
    {
        return MenuBaseSingleton<SelectPowerUpMember>.GetInstance("Prefabs/MyPage/Party/SelectPowerUpMemberMenu");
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
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.PowerUp);

        MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
        MenuStatusBar.GetInstance().DisableBar();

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

        // Declared as null first so that the delegate below can refer to itself inside
        // ReturnAction.
        Action<long> Click = null;
        Click = delegate(long card_id)
        {
            // On return, the list is restored in power-up mode with these same handlers, and
            // control goes to the party power-up menu.
            PowerUpMenu.GetInstance().ReturnAction = delegate()
            {
                MainMenu.GetInstance().hasCardList.Set(CardList.MODE.POWER_UP, View, Click, View);
                MyPageTransControl.Instance.Trans("PartyPowerUpMenu");
            };

            // The list is hidden before moving to the power-up screen for the tapped card.
            MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
            MyPageTransControl.Instance.Trans("UnitPowerUpMenuID", card_id);
        };

        MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
        MainMenu.GetInstance().hasCardList.Set(CardList.MODE.POWER_UP, View, Click, View);
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.PowerUp, true);


        //チュートリアルチェック
        var flg = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop);
        // The party tutorial advances only while the PartyTop tutorial flag is not set.
        if (!flg) {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
        }
	}

	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void Terminate()
	{
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.PowerUp, false);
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
        // Returning false keeps the current menu. Otherwise the cancel sound plays and control
        // steps back.
        if (PopupCheck()) return false;
        if (PartyMenu.GetInstance().IsCurrentMenu(PartyMenuSummary.GetInstance())) return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
    }
}

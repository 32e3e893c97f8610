/*
 * Runs the menu that lists cards for sublimation. Begin sets the background, the title and a
 * return bar that steps back. It then shows the shared card list in sublimation mode with its
 * position reset. Viewing a card opens its status screen, and tapping one hides the list and opens
 * the sublimation member menu with that id.
 */
using System;

public class SublimationListMenu : MenuBaseSingleton<SublimationListMenu>
{
    public static SublimationListMenu GetInstance()
    {
        return MenuBaseSingleton<SublimationListMenu>.GetInstance("Prefabs/MyPage/Party/SublimationListMenu");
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

		BackGroundManager.SetBG(0);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Sublimation);

		MenuStatusBar.GetInstance().SetReturnBar(delegate()
		{
			MyPageTransControl.Instance.Back();
		});

		Action<long> View = delegate(long id)
		{
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(
				(int)MyPageData.TYPE.BABY,
				id,
				delegate()
				{
					MyPageTransControl.Instance.Back();
				}
			));
		};

		Action<long> Click = delegate(long id)
		{
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

			MyPageTransControl.Instance.Trans("SublimationMemberMenuID", id);
		};

		MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
		MainMenu.GetInstance().hasCardList.ResetPosition = true;

		MainMenu.GetInstance().hasCardList.Set(CardList.MODE.SUBLIMATION, View, Click, View);
	}

	public override void End()
	{
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// Any open popup blocks going back, and the method returns false.
		if (0 < PopupBase.PopupBaseTotal())
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

    protected override void Awake()
    {
        base.Awake();
        // Starts hidden after base setup; Begin makes it visible.
        gameObject.SetActive(false);
    }
}

/*
 * Manager for the "other" section of the page. When the previous page was the story viewer, it
 * clears the menus and reopens the story menu. Base initialization waits for the connection
 * manager to report completion: Initialize tries it at once, and IsInitializeEnd keeps polling
 * until it can run it.
 */
using UnityEngine;

public class OtherMenu : MenuBaseManagerSingleton<OtherMenu>
{
    private enum LoadState
    {
        NON,
        FINISH,
    }

    private LoadState m_LoadState = LoadState.NON;

    public static OtherMenu GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Manager/OtherManager");
	}

	public override void Initialize()
	{
		if (MyPageData.m_LastPage == MyPageData.LastPage.StoryView)
		{
			MenuClear();
			SetOpenMenu(OtherMenuStory.GetInstance(), true);
		}
		else if (MyPageData.m_LastPage == MyPageData.LastPage.ReBattleTutorial)
		{
		}

	    // m_LoadState makes base.Initialize run at most once per Initialize call, either here or
	    // in the first IsInitializeEnd poll that sees the connection complete.
	    m_LoadState = LoadState.NON;
        if (dataContainer.Cm.isConnectComplete()) {
            m_LoadState = LoadState.FINISH;
            base.Initialize();
        }
	}

	public override bool IsInitializeEnd()
	{
        if (m_LoadState == LoadState.NON) {
            if (dataContainer.Cm.isConnectComplete()) {
                m_LoadState = LoadState.FINISH;
                base.Initialize();
            }
            else {
                return false;
            }
        }

		return base.IsInitializeEnd();
	}
	
	public override void Terminate()
	{
		base.Terminate();
	}

	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void Begin()
	{
		if (FadeManager.Instance.isActive)
		{
			FadeManager.Instance.FadeIn(0.4f);
		}
		
		BackGroundManager.SetBG(0);
		base.Begin();
	}
}

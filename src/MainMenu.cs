/*
 * Runs the main menu scene. A per-frame state machine in Update waits for the top frame asset
 * bundle, opens a first page chosen from the last visited page, and after that handles the Escape
 * key only while idle. Button codes and link strings are turned into page names and passed to
 * MyPageTransControl, which gets a reference back to this object in Start. Page managers are
 * swapped by coroutines that step each MenuManagerBase through Initialize, Cleanup or Terminate,
 * and Begin, polling its completion flags once per frame. MyState and MyManagerOpen are shared by
 * these coroutines and read back through isBackAction and isTransActive.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// INIT and LOAD each move on after one frame, and LOAD_WAIT polls the loader. WAIT is the only
	/// state in which Escape is handled. MENU_OPEN and SCENE_CHANGE are set by the coroutines, and
	/// Update does nothing while in them.
	/// </summary>
	private enum STATE { INIT, LOAD, LOAD_WAIT, WAIT, MENU_OPEN, SCENE_CHANGE }

	/// <summary>
	/// Awake assigns the most recent instance here, so GetInstance returns null until some MainMenu
	/// has woken.
	/// </summary>
	private static MainMenu	_Instance;

	/// <summary>
	/// Start begins the load. Its isEnd flag gates the first page open in Update.
	/// </summary>
	[SerializeField] private AssetBundleLoadObject	MyTopFrameLoader;
	[SerializeField] private MenuRoot		MyRoot;
	[SerializeField] private QuestWorldMap MyQuestWorldMap;
	[SerializeField] private CardList MyCardList;
	[SerializeField] private UserList MyUserList;
	/// <summary>
	/// _NextScene terminates and ends each manager in this list before it loads another scene.
	/// </summary>
	[SerializeField] private List<MenuManagerBase>	MyManagerList;

	private STATE								MyState;
	/// <summary>
	/// The first HPUpdate call that recomputes hp sets this to true, and nothing here sets it back
	/// to false.
	/// </summary>
	private bool								m_HPUpdateFlg;

	/// <summary>
	/// MyNowManager is the page manager that last finished Begin. MyNextManager is the one being
	/// opened. MyManagerOpen holds the running OpenManager/OpenMenu coroutine, or null when idle.
	/// </summary>
	private MenuManagerBase						MyNowManager;
	private MenuManagerBase						MyNextManager;
	private IEnumerator							MyManagerOpen;

	/// <summary>
	/// Overlay managers stacked on top of MyNowManager, with the newest last. Escape asks them from
	/// the end backward, and every full page open terminates and clears them.
	/// </summary>
	private List<MenuManagerBase>				MyAddManagerList = new List<MenuManagerBase>();

	/// <summary>
	/// Holds the web view popup while it is open. The popup's close callback sets it back to null.
	/// </summary>
	GameObject MyWebViewObject;

	public MainMenu()
	{
	}

	public static MainMenu GetInstance()
	{
		return _Instance;
	}

	public bool isHPUpdate
	{
		get { return m_HPUpdateFlg; }
	}

	public MenuRoot hasMenuRoot
	{
		get { return MyRoot; }
	}

	public GameObject hasRoot
	{
		get { return MyRoot.gameObject; }
	}

	public QuestWorldMap hasQuestWorldMap
	{
		get { return MyQuestWorldMap; }
	}

	public CardList hasCardList
	{
		get { return MyCardList; }
	}

	public UserList hasUserList
	{
		get { return MyUserList; }
	}

	/// <summary>
	/// This is true only while idle. It is false during loading, page transitions and scene change.
	/// </summary>
	public bool isBackAction
	{
		get { return (MyState == STATE.WAIT); }
	}

	/// <summary>
	/// Only OpenManager and OpenMenu assign MyManagerOpen, so overlay add or remove coroutines
	/// leave this false.
	/// </summary>
	public bool isTransActive
	{
		get { return (MyManagerOpen != null); }
	}

	/// <summary>
	/// Lets callers run coroutines on this MonoBehaviour. Unity stops them if this GameObject is
	/// deactivated or destroyed.
	/// </summary>
	public void SetCoroutine(IEnumerator enu)
	{
		StartCoroutine(enu);
	}

	/// <summary>
	/// Each known code plays the tap sound before acting, and an unrecognised code does nothing.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code)
		{
			case "HomeButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("HomeTopMenu", null);
				}
				break;

			case "QuestButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
				}
				break;

			case "GuildButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("GuildTopMenu", null);
				}
				break;

			case "PartyButton":
				{
					Debug.Log("Party");
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("PartySummaryMenu", null);
				}
				break;

			case "LotoButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("LotoMenu", null);
				}
				break;

			case "MenuButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("OtherTopMenu", null);
				}
				break;

			case "ChatButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("ChatMenu", null);
				}
				break;

			case "DuelButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					// The flag is recorded before either duel page is requested.
					dataContainer.FromMainmenu = 1;

					// A null DuelEvent falls through to the normal DuelMenu, as does an event that
					// is not active.
					if(dataContainer.DuelEvent != null && dataContainer.DuelEvent.is_event)
                    {
						MyPageTransControl.Instance.Trans("DuelEventMenu", null);
					}
                    else
                    {
						MyPageTransControl.Instance.Trans("DuelMenu", null);
					}
				}
				break;

			case "NewTrophyButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					// The new-trophy mark is reset before the trophy page is requested.
					MenuFrame.ResetNewTrophy();
					MyPageTransControl.Instance.Trans("TrophyMenu", null);
				}
				break;

			case "HelpButton":
				{ 
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					// Help is handled by MenuFrame and does not go through a page transition.
					MenuFrame.HelpButtonAction();
				}
				break;

			case "DispatchButton":
				{
					CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);

					MyPageTransControl.Instance.Trans("DispatchMenu", null);
				}
				break;
		}
	}

	public void ChangeSceneFade(string name)
	{
		StartCoroutine(_NextScene(name));
	}

	/// <summary>
	/// Turns a link string into a page transition and always returns true. It first reactivates the
	/// menu root, which undoes the deactivation applied by the web view's full mode, and closes any
	/// visible top news.
	/// </summary>
	public bool ChangeMenu(string link, MenuManagerBase menu_manager = null)
	{
		Global.SetActiveCompletion(hasRoot, true);

		GameObject news = GameObject.Find("TopNews");
		if (news != null && news.activeInHierarchy)
		{
			TopNews.close();
		}

		// The numbered Move links are first turned into page names. Those ending in a number keep
		// that suffix as an id, so "Move2" followed by an id becomes "RareGachaTop" with the same
		// id (one starting with 1 reads as "Move21").
		switch (link)
		{
			case "Move1":		link = "EventQuestTop";				break;
			case "Move3":		link = "TradeTop";					break;
			case "Move4":		link = "StoryPlayMain";				break;
			case "Move5":		link = "StoryPlayEvent";			break;
			case "Move6":		link = "RaidMain";					break;
			case "Move7":		link = "SerialCode";				break;
			case "Move9":		link = "HeroQuestTop";				break;
			case "Move10":		link = "UnitFormation";				break;
			case "Move11":		link = "PowerUpUnitSelect";			break;
			case "Move12":		link = "GuildTop";					break;
			case "Move13":		link = "JuelShop";					break;
			case "Move14":		link = "QuestWorldTop";				break;
			// A Move link that matches no case and no prefix below, such as "Move125", is left
			// unchanged. It reaches the final fallback as a page name.
			case "Move20":		link = "MusouQuestTop";             break;

			default:
				{
					// The exact-match cases above are checked first, so "Move20" reaches
					// MusouQuestTop before the "Move2" prefix test runs; that test passes over
					// "Move21", which goes to ArmyGachaTop.
					if (link.StartsWith("Move2") && !link.StartsWith("Move21"))
					{
						// Replace swaps every occurrence, but only the leading prefix is expected
						// here. For example, "Move2" followed by 7 becomes "RareGachaTop7", which
						// the second switch parses to id 7.
						link = link.Replace("Move2", "RareGachaTop");
					}
					else if (link.StartsWith("Move8"))
					{
						link = link.Replace("Move8", "EventGachaTop");
					}
					else if (link.StartsWith("Move15"))
					{
						link = link.Replace("Move15", "LimitGachaTop");
					}
					else if (link.StartsWith("Move16"))
					{
						link = link.Replace("Move16", "QuestDailyTop");
					}
					else if (link.StartsWith("Move17"))
					{
						link = link.Replace("Move17", "QuestStoryTop");
					}
					else if (link.StartsWith("Move18"))
					{
						link = link.Replace("Move18", "QuestDropTop");
					}
					else if (link.StartsWith("Move19"))
					{
						link = link.Replace("Move19", "ScratchGachaTop");
					}
					else if (link.StartsWith("Move21"))
					{
						link = link.Replace("Move21", "ArmyGachaTop");
					}
				}
				break;
		}

		// Records the resolved link, not the original Move code.
		GameData.DebugLog = string.Format("MainMenu.ChangeMenue : {0}", link);

		// Resolves page names to transitions. Only EventQuestTop and RaidMain pass a flag (true
		// and false) instead of null.
		switch (link)
		{
			case "PanelMissionTop":		MyPageTransControl.Instance.Trans("PanelMissionsMenu", null);						return true;
			case "EventQuestTop":		MyPageTransControl.Instance.Trans("EventQuestMenu", true);							return true;
			case "HeroQuestTop":		MyPageTransControl.Instance.Trans("HeroQuestMenu", null);							return true;
			case "MiniStoryQuest":		MyPageTransControl.Instance.Trans("MiniStoryQuestMenu", null);						return true;
			case "TradeTop":			MyPageTransControl.Instance.Trans("TradeMenu", null);								return true;
			case "StoryPlayMain":		MyPageTransControl.Instance.Trans("StoryViewMenu", null);							return true;
			case "StoryPlayEvent":		MyPageTransControl.Instance.Trans("EventViewMenu", null);							return true;
			case "RaidPrologue":		MyPageTransControl.Instance.Trans("RaidPrologueMenu", null);						return true;
			case "RaidMain":			MyPageTransControl.Instance.Trans("RaidMainMenu", false);							return true;
			case "SerialCode":			MyPageTransControl.Instance.Trans("SerialCodeMenu", null);							return true;
			case "UnitFormation":		MyPageTransControl.Instance.Trans("PartyFormationMenu", null);						return true;
			case "PowerUpUnitSelect":	MyPageTransControl.Instance.Trans("PartyPowerUpMenu", null);						return true;
			case "GuildTop":			MyPageTransControl.Instance.Trans("GuildTopMenu", null);							return true;
			case "JuelShop":			MyPageTransControl.Instance.Trans("ShopMenu", null);								return true;
			case "QuestWorldTop":		MyPageTransControl.Instance.Trans("QuestWorldMenu", null);							return true;
			case "MusouQuestTop":       MyPageTransControl.Instance.Trans("MusouQuestMenu", null);                          return true;

			default:
				{
					// Each prefix branch parses the text after the prefix as an id. A missing or
					// non-numeric suffix gives -1. For example, "GachaID45" sends LOTO_INFO(0,
					// 45), and a bare "RareGachaTop" sends -1.
					if (link.StartsWith("GachaID"))
					{
						int Id;
						if (!int.TryParse(link.Replace("GachaID", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(0, Id));
						return true;
					}
					else if (link.StartsWith("RareGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("RareGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("RareLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("EventGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("EventGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("EventLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("LimitGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("LimitGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("LimitLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("ScratchGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("ScratchGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("ScratchLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("ArmyGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("ArmyGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("ArmyLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("StepUpGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("StepUpGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("StepUpLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("ElementGachaTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("ElementGachaTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("ElementLotoMenuID", Id);
						return true;
					}
					else if (link.StartsWith("QuestDailyTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("QuestDailyTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("DailyQuestMenuID", Id);
						return true;
					}
					else if (link.StartsWith("QuestStoryTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("QuestStoryTop", string.Empty), out Id)) Id = -1;
						// Only the story quest branch sets LoadXmlCount, and it does so before its
						// transition.
						dataContainer.LoadXmlCount = 1;
						MyPageTransControl.Instance.Trans("StoryQuestMenuID", Id);
						return true;
					}
					else if (link.StartsWith("QuestDropTop"))
					{
						int Id;
						if (!int.TryParse(link.Replace("QuestDropTop", string.Empty), out Id)) Id = -1;
						MyPageTransControl.Instance.Trans("DropQuestMenuID", Id);
						return true;
					}
                    else if (link.StartsWith("QuestSuperDailyTop"))
                    {
                        int Id;
                        if (!int.TryParse(link.Replace("QuestSuperDailyTop", string.Empty), out Id)) Id = -1;
                        MyPageTransControl.Instance.Trans("SuperDailyQuestMenuID", Id);
                        return true;
                    }

                    // Any other link is used directly as a page name, which is why the method
                    // never returns false.
                    MyPageTransControl.Instance.Trans(link, null);
					return true;
				}
		}
	}

	/// <summary>
	/// When no open is running, it starts one. When one is running, it is stopped and restarted for
	/// the new manager, unless the requested manager is the page already shown. MyNowManager still
	/// holds the previous page during a transition.
	/// </summary>
	public void OpenManager(MenuManagerBase manager)
	{
		if (MyManagerOpen != null)
		{
			if (MyNowManager != manager)
			{
				StopCoroutine(MyManagerOpen);

				MyManagerOpen = _OpenManager(manager);
				StartCoroutine(MyManagerOpen);
			}
		}
		else
		{
			MyManagerOpen = _OpenManager(manager);
			StartCoroutine(MyManagerOpen);
		}
	}

	/// <summary>
	/// This does not check for a running open. A different manager gets a full _OpenManager. The
	/// page already shown is re-run in place through _OpenMenu, which uses MenuInitialize and
	/// MenuBegin.
	/// </summary>
	public void OpenMenu(MenuManagerBase manager)
	{
		if (MyNowManager != manager)
		{
			MyManagerOpen = _OpenManager(manager);
			StartCoroutine(MyManagerOpen);
		}
		else
		{
			MyManagerOpen = _OpenMenu(manager);
			StartCoroutine(MyManagerOpen);
		}
	}

	public void AddManager(MenuManagerBase manager)
	{
		StartCoroutine(_AddManager(manager));
	}

	public void SubManager(MenuManagerBase manager)
	{
		StartCoroutine(_SubManager(manager));
	}

	/// <summary>
	/// Opens a page manager in order: initialize the next one, retire the current one, terminate
	/// every overlay, begin the next one, then record it as current. A cancel during initialize
	/// restores WAIT and leaves MyNowManager and the overlays untouched. Each do-while yields at
	/// least one frame even if the flag is already set.
	/// </summary>
	private IEnumerator _OpenManager(MenuManagerBase manager)
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject));

		MyState = STATE.MENU_OPEN;

		MyNextManager = manager;
		MyNextManager.Initialize();

		do
		{
			yield return null;

			if (MyNextManager.IsInitializeCancel())
			{
				MyNextManager.InitializeCancel();

				MyPageTransControl.Instance.TransCanceled();

				MyManagerOpen = null;
				MyState = STATE.WAIT;

				LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

				yield break;
			}
		}
		while (!MyNextManager.IsInitializeEnd());

		// Reopening the page that is already shown cleans it up instead of terminating it. It is
		// then begun again below.
		if (MyNowManager != null && MyNowManager == MyNextManager)
		{
			MyNowManager.Cleanup();

			do
			{
				yield return null;
			}
			while (!MyNowManager.IsCleanupEnd());

			MyNowManager.CleanupEnd();
		}

		// A different previous page is terminated and ended before the new one begins.
		if (MyNowManager != null && MyNowManager != MyNextManager)
		{
			MyNowManager.Terminate();

			do
			{
				yield return null;
			}
			while (!MyNowManager.IsTerminateEnd());

			MyNowManager.End();
		}

		// Every overlay is told to terminate first, so they shut down together. Then each is
		// awaited in list order and ended.
		foreach (MenuManagerBase add in MyAddManagerList)
		{
			add.Terminate();
		}

		foreach (MenuManagerBase add in MyAddManagerList)
		{
			do
			{
				yield return null;
			}
			while (!add.IsTerminateEnd());

			add.End();
		}

		MyAddManagerList.Clear();

		MyNextManager.Begin();

		do
		{
			yield return null;
		}
		while (!MyNextManager.IsBeginEnd());

		// MyNowManager changes only after Begin completes, so OpenManager's same-page check
		// compares against the old page for the whole transition.
		MyNowManager = MyNextManager;

		// Runs after the old managers have ended, so their assets can be released.
		Resources.UnloadUnusedAssets();

		MyManagerOpen = null;
		MyState = STATE.WAIT;

		LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
	}

	/// <summary>
	/// Re-runs the current page in place. It calls MenuInitialize, then Cleanup, then terminates
	/// all overlays, then calls MenuBegin. It works on MyNowManager and so needs it to be non-null.
	/// OpenMenu reaches this only when the requested manager equals MyNowManager.
	/// </summary>
	private IEnumerator _OpenMenu(MenuManagerBase manager)
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject));

		MyState = STATE.MENU_OPEN;

		MyNowManager.MenuInitialize();

		do
		{
			yield return null;

			if (MyNowManager.IsInitializeCancel())
			{
				MyNowManager.InitializeCancel();

				MyPageTransControl.Instance.TransCanceled();

				MyManagerOpen = null;
				MyState = STATE.WAIT;

				LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

				yield break;
			}
		}
		while (!MyNowManager.IsInitializeEnd());

		MyNowManager.Cleanup();

		do
		{
			yield return null;
		}
		while (!MyNowManager.IsCleanupEnd());

		MyNowManager.CleanupEnd();

		foreach (MenuManagerBase add in MyAddManagerList)
		{
			add.Terminate();
		}

		foreach (MenuManagerBase add in MyAddManagerList)
		{
			do
			{
				yield return null;
			}
			while (!add.IsTerminateEnd());

			add.End();
		}

		MyAddManagerList.Clear();

		MyNowManager.MenuBegin();

		do
		{
			yield return null;
		}
		while (!MyNowManager.IsBeginEnd());

		MyManagerOpen = null;
		MyState = STATE.WAIT;

		LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
	}

	/// <summary>
	/// Adds an overlay without touching MyNowManager or MyManagerOpen. A new overlay is initialized
	/// and begun, and only then appended, so a cancelled initialize leaves it out of the list. An
	/// overlay already in the list is initialized, cleaned up and begun again without being added
	/// twice.
	/// </summary>
	private IEnumerator _AddManager(MenuManagerBase manager)
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject));

		MyState = STATE.MENU_OPEN;

		if (!MyAddManagerList.Contains(manager))
		{
			manager.Initialize();

			do
			{
				yield return null;

				if (manager.IsInitializeCancel())
				{
					manager.InitializeCancel();

					MyPageTransControl.Instance.TransCanceled();

					MyState = STATE.WAIT;

					LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

					yield break;
				}
			}
			while (!manager.IsInitializeEnd());

			manager.Begin();

			do
			{
				yield return null;
			}
			while (!manager.IsBeginEnd());

			MyAddManagerList.Add(manager);
		}
		else
		{
			manager.Initialize();

			do
			{
				yield return null;

				if (manager.IsInitializeCancel())
				{
					manager.InitializeCancel();

					MyPageTransControl.Instance.TransCanceled();

					MyState = STATE.WAIT;

					LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));

					yield break;
				}
			}
			while (!manager.IsInitializeEnd());

			manager.Cleanup();

			do
			{
				yield return null;
			}
			while (!manager.IsCleanupEnd());

			manager.CleanupEnd();

			manager.Begin();

			do
			{
				yield return null;
			}
			while (!manager.IsBeginEnd());
		}

		MyState = STATE.WAIT;

		LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
	}

	/// <summary>
	/// Removes an overlay by terminating it, ending it and taking it out of the list. A manager
	/// that is not in the list is left alone, though the state and loading icon still pass through
	/// MENU_OPEN back to WAIT.
	/// </summary>
	private IEnumerator _SubManager(MenuManagerBase manager)
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject));

		MyState = STATE.MENU_OPEN;

		if (MyAddManagerList.Contains(manager))
		{
			manager.Terminate();

			do
			{
				yield return null;
			}
			while (!manager.IsTerminateEnd());

			manager.End();

			MyAddManagerList.Remove(manager);
		}

		MyState = STATE.WAIT;

		LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
	}

	/// <summary>
	/// Stops the music, shows the wait icon and fades out over 0.4. SCENE_CHANGE keeps Update from
	/// handling input. After the fade, every manager in MyManagerList is terminated together,
	/// polled until all report done, ended, and then the scene is loaded. Nothing here sets the
	/// state back, because the scene is replaced.
	/// </summary>
	private IEnumerator _NextScene(string name)
	{
		CommonAudio.StopFadeBGM();
		WaitIcon.Go(0.8f);

		FadeManager.Instance.FadeOut(0.4f);
		MyState = STATE.SCENE_CHANGE;

		do
		{
			yield return null;
		}
		while (!FadeManager.Instance.isEnd);

		foreach (MenuManagerBase manager in MyManagerList)
		{
			manager.Terminate();
		}

		// Each frame, the list is scanned again. The first manager not yet terminated keeps the
		// loop going.
		bool loop;

		do
		{
			yield return null;

			loop = false;

			foreach (MenuManagerBase manager in MyManagerList)
			{
				if (!manager.IsTerminateEnd())
				{
					loop = true;
					break;
				}
			}
		}
		while (loop);


		foreach (MenuManagerBase manager in MyManagerList)
		{
			manager.End();
		}

		SceneManager.LoadScene(name);
	}

	/// <summary>
	/// Opens the first page after the top frame loads, based on MyPageData.m_LastPage. Pages that
	/// sit under the event quest screen pass EventQuestMenu to Set before their Trans call. Only
	/// the default quest type transitions straight to EventQuestMenu.
	/// </summary>
	private void _FirstMenuOpen()
	{
		MyPageTransControl.Instance.Reset();

		dataContainer.IsReloadQuestList = true;

		// The quest tutorial flag decides the default page. When it is false, the quest world map
		// opens instead of the home page.
		bool I = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);

		CommonAudio.PlayBGM(CommonAudio.BGM.COMMON_THEME, true);

		switch (MyPageData.m_LastPage)
		{
			case MyPageData.LastPage.Non:
			default:
				{
					if (!I)
					{
						MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
					}
					else
					{
						MyPageTransControl.Instance.Trans("HomeTopMenu", null);
					}
				}
				break;

			case MyPageData.LastPage.Quest:
				{
					MyPageTransControl.Instance.Trans("QuestRenewMenu", null);
				}
				break;

			case MyPageData.LastPage.EventQuest:
				{
					switch (dataContainer.QuestTypeID)
					{
						case dataContainer.QuestType.Story:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("StoryQuestMenuID", QuestMenu.GetInstance().LinkEventID);
							break;
						case dataContainer.QuestType.Drop:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("DropQuestMenuID", QuestMenu.GetInstance().LinkEventID);
							break;
						case dataContainer.QuestType.Daily:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("DailyQuestMenuID", QuestMenu.GetInstance().LinkEventID);
							break;
						case dataContainer.QuestType.SuperDaily:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("SuperDailyQuestMenuID", QuestMenu.GetInstance().LinkEventID);
							break;
						case dataContainer.QuestType.RaidPrologue:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("RaidPrologueMenu", null);
							break;
						case dataContainer.QuestType.MiniStory:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("MiniStoryQuestMenu", null);
							break;

						case dataContainer.QuestType.HeroTrial:
                            MyPageTransControl.Instance.Set("EventQuestMenu", null);
                            MyPageTransControl.Instance.Trans("HeroTrialQuestMenu", null);
							break;

						case dataContainer.QuestType.NewStory:
							MyPageTransControl.Instance.Set("EventQuestMenu", null);
							MyPageTransControl.Instance.Trans("NewStoryQuestMenu", null);
							break;

						default:
							MyPageTransControl.Instance.Trans("EventQuestMenu", null);
							break;
					}
				}
					break;

			case MyPageData.LastPage.StoryView:
				{
					MyPageTransControl.Instance.Trans("StoryMenu", null);
				}
				break;

			case MyPageData.LastPage.GuildBattle:
				{
					MyPageTransControl.Instance.Set("GuildTopMenu", null);
					MyPageTransControl.Instance.Trans("GuildBattleMenu", null);
				}
				break;

			case MyPageData.LastPage.RaidMain:
				{
					MyPageTransControl.Instance.Trans("RaidMainMenu", false);
				}
				break;

			case MyPageData.LastPage.HeroQuest:
				{
					if(dataContainer.CurrentCardQuest != null)
                    {
						// If a card quest is recorded, its card_root_id is passed along. Otherwise
						// the plain hero quest page opens.
						MyPageTransControl.Instance.Trans("HeroQuestMenuFilterID", dataContainer.CurrentCardQuest.card_root_id);
					}
                    else
                    {
						MyPageTransControl.Instance.Trans("HeroQuestMenu", null);
					}
				}
				break;

			case MyPageData.LastPage.MusouQuest:
				{
					MyPageTransControl.Instance.Set("EventQuestMenu", null);
					MyPageTransControl.Instance.Trans("MusouQuestMenu", null);
				}
				break;

			case MyPageData.LastPage.Round1Quest:
				{
					MyPageTransControl.Instance.Set("EventQuestMenu", null);
					MyPageTransControl.Instance.Trans("Round1Menu", null);
				}
				break;
							
			case MyPageData.LastPage.ReBattleTutorial:
				{
					MyPageTransControl.Instance.Trans("OtherTopMenu", null);
				}
				break;

			case MyPageData.LastPage.Duel:
				{
					// As with the duel button, missing duel event data opens the normal duel screen.
					if(dataContainer.DuelEvent == null || !dataContainer.DuelEvent.is_event)
                    {
						MyPageTransControl.Instance.Trans("DuelMenu", null);
					}
					else
                    {
						MyPageTransControl.Instance.Trans("DuelEventMenu", null);
					}
				}
				break;

			case MyPageData.LastPage.Tower:
				{
					MyPageTransControl.Instance.Trans("TowerTopMenu", null);
				}
				break;

			case MyPageData.LastPage.GuildChat:
				{
					MyPageTransControl.Instance.Trans("HomeTopMenu", null);
				}
				break;

			case MyPageData.LastPage.Library:
				{
					// The last page is reset first, so a later first open falls to the default
					// branch. CardParamIndex must be a valid index into CardParamIndexList. The
					// callback returns to the card list.
					MyPageData.m_LastPage = MyPageData.LastPage.Non;

					MyPageTransControl.Instance.Trans(
						"UnitStatusParam",
						new MyPageTransControl.UNIT_STATUS_INFO(
							2,
							dataContainer.CardParamIndexList[dataContainer.CardParamIndex],
							() =>
							{
								MyPageTransControl.Instance.Trans("CardListMenu", null);
							},
							null));
				}
				break;
		}
	}

	/// <summary>
	/// Runs every frame. hp is recomputed from the snapshot stored at UpdateUserBaseTime, not
	/// incremented, so repeated calls do not add up. Elapsed time in milliseconds past
	/// comp_recovery_time gives full hp. Otherwise one point is added per recovery_time
	/// milliseconds, capped at max_hp. For example, a snapshot of 10 with recovery_time 60000 after
	/// 150000 ms gives 12.5.
	/// </summary>
	private void HPUpdate()
	{
		if (dataContainer.UserBase == null) return;
		if (dataContainer.UserBase.hp >= dataContainer.UserBase.max_hp) return;

		TimeSpan ts = DateTime.Now - dataContainer.UpdateUserBaseTime;

		if (ts.TotalMilliseconds > dataContainer.UserBase.comp_recovery_time)
		{
			dataContainer.UserBase.hp = dataContainer.UserBase.max_hp;
		}
		else
		{
			dataContainer.UserBase.hp = 
									dataContainer.UpdateUserBaseLp +
									(float)(ts.TotalMilliseconds / dataContainer.UserBase.recovery_time);

			if (dataContainer.UserBase.hp > dataContainer.UserBase.max_hp)
			{
				dataContainer.UserBase.hp = dataContainer.UserBase.max_hp;
			}
		}

		m_HPUpdateFlg = true;
	}

	/// <summary>
	/// Clears the manager references and the overlay list before Start.
	/// </summary>
	private void Awake()
	{
		_Instance = this;

		MyNowManager = null;
		MyNextManager = null;
		MyAddManagerList.Clear();
	}

	/// <summary>
	/// Registers with MyPageTransControl here, before any Trans call, because the first transition
	/// comes from LOAD_WAIT in Update. It also starts the top frame load that LOAD_WAIT waits on.
	/// </summary>
	private void Start ()
	{
		FadeManager.Instance.Wait(true);

		MenuStatusBar.GetInstance().DisableBar();
		BackGroundManager.SetBG(0);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Home);

		MyTopFrameLoader.Load("TopFrame/asset_c_frame0");

		MyPageTransControl.Instance.MyMainMenu = this;

		MyState = STATE.INIT;
	}

	/// <summary>
	/// HPUpdate runs in every state. INIT and LOAD take one frame each, so the loader is polled
	/// from the third frame onward.
	/// </summary>
	private void Update ()
	{
		HPUpdate();

		switch (MyState)
		{
			case STATE.INIT:
				MyState = STATE.LOAD;
				break;

			case STATE.LOAD:
				MyState = STATE.LOAD_WAIT;
				break;

			case STATE.LOAD_WAIT:
				if (MyTopFrameLoader.isEnd)
				{
					_FirstMenuOpen();
					MyState = STATE.WAIT;
				}
				break;

			case STATE.WAIT:

				// Escape is handled only when no loading icon, tutorial or popup is active.
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					if (!LoadingIcon.Instance.isActive)
					{
						if (!MyPageTutorialManager.IsTutorial())
						{
							if (PopupBase.PopupBaseTotal() <= 0)
							{
								//ニュースが表示されてる場合は最優先で解除
								if (TopNews.isActive)
								{
									TopNews.close();
									break;
								}

								bool isBackAction = false;

								// Overlays are asked newest first, and the first one that handles
								// the back action stops the search.
								for (int cnt = MyAddManagerList.Count - 1; cnt >= 0; cnt--)
								{
									if (MyAddManagerList[cnt].BackAction())
									{
										isBackAction = true;
										break;
									}
								}

								if (!isBackAction)
								{
									// This break leaves the switch, not a loop. MyNowManager is
									// asked only when no overlay handled the action.
									if (MyNowManager.BackAction())
									{
										isBackAction = true;
										break;
									}
								}
							}
						}
					}
				}

				break;

			case STATE.MENU_OPEN:
			case STATE.SCENE_CHANGE:
				break;
		}
	}

	/// <summary>
	/// Opens a web view popup for InfoURL plus the given path. A link received from the page plays
	/// the tap sound and closes the popup. Full mode uses a close button 90% of the screen width
	/// and 60 high; for example, a width of 1080 gives 972. The full-mode actions hide the menu
	/// root on entry and show it again on exit.
	/// </summary>
	void _WebView(string url)
	{
		MyWebViewObject = Global.CreateWebViewObject();

		MyWebViewObject.GetComponent<WebViewPopup>()
			.Opening(new WebViewPopup.InitialState()

				.Set("デュエルキャンペーン", dataContainer.InfoURL + url, () =>
				{
					MyWebViewObject = null;
				})

				.SetReceiver((string link) =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				})

				.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
				.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
					() =>
					{
						Global.SetActiveCompletion(GetInstance().hasRoot, false);
					},
					() =>
					{
						Global.SetActiveCompletion(GetInstance().hasRoot, true);
					})));
	}
}

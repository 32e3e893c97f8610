/*
 * Runs a ranking popup with two sides, user and guild, each with several ranking kinds, plus
 * browsing of past months, a history log and a cross-fade between a summary panel and a ranking
 * list panel. Views that need data are fetched through dataContainer.Con.GetGvgMonthRanking or
 * GetGvgRankingHistory. A successful response overwrites the shared year, month and rank fields,
 * and SetRankingNodeData fills the labels and the list data. ChangeTab, ChangeUserButton or
 * ChangeGuildButton, ChangeOldRank and ChangeLog then rebuild the visible state from the flags
 * m_UserTabEnable, m_OldRankEnable, m_LogView and m_RankingView. A nonzero Rescode closes the
 * window through CloseError, while a request failure goes to RankingError, which offers a retry of
 * the same action. Each frame, Update checks flicks, steps the panel fade and handles the Escape
 * key.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo.LordeNo;

public class GVGMonthRankingWindow : PopupStackable
{
	/// <summary>
	/// Step added to or taken from each panel's alpha per frame in FadeUpdate; from 0 a fade-in
	/// takes four frames: 0.3, 0.6, 0.9, then 1.2 clamped to 1.0.
	/// </summary>
	const float AddAlpha = 0.3f;

	[SerializeField]
    private UILabel m_MainTitleLabel;
    [SerializeField]
    private UILabel m_ListTitleLabel;
    [SerializeField]
	private OnClickCallAction m_CloseButton;
    [SerializeField]
    private OnClickCallAction m_DailyRankButton;
    [SerializeField]
	private OnClickCallAction m_RightMoveButton;
    [SerializeField]
	private OnClickCallAction m_LeftMoveButton;
    /// <summary>
    /// User-side buttons as wired in Awake: 1 switches to this side, 2 to 5 select ranking kinds 0
    /// to 3, 6 opens the reward web view, 7 loads the previous month and 8 loads the history log,
    /// so Awake needs at least nine entries.
    /// </summary>
    [SerializeField]
    private List<OnClickCallAction> m_UserButton = new List<OnClickCallAction>();
    /// <summary>
    /// Guild-side buttons as wired in Awake: 1 switches to this side, 2 to 4 select ranking kinds 0
    /// to 2, 5 loads the previous month and 6 loads the history log, so Awake needs at least seven
    /// entries.
    /// </summary>
    [SerializeField]
    private List<OnClickCallAction> m_GuildButton = new List<OnClickCallAction>();
    /// <summary>
    /// Month navigation: 0 requests the previous month, 1 the next month, and 2 either leaves the
    /// log view or requests with year and month -1 and leaves past-month mode.
    /// </summary>
    [SerializeField]
    private List<OnClickCallAction> m_OldButton = new List<OnClickCallAction>();
    /// <summary>
    /// Summary panel; it is faded in while m_RankingView is false and faded out while it is true.
    /// </summary>
    [SerializeField]
    private UIPanel m_BasePanel;
    /// <summary>
    /// Ranking list panel; it is the counterpart of m_BasePanel, and the list helper is created
    /// under its transform in Awake.
    /// </summary>
    [SerializeField]
    private UIPanel m_ListPanel;
    [SerializeField]
    private UISprite[] m_UserSprite;
    [SerializeField]
    private UISprite[] m_GuildSprite;
    [SerializeField]
    private UISprite[] m_OldSprite;
    [SerializeField]
    private UILabel[] m_UserLabel;
    [SerializeField]
    private UILabel[] m_GuildLabel;
    [SerializeField]
    private UILabel[] m_OldLabel;
    /// <summary>
    /// Element 0 holds the log title; from element 1 on, the labels come in rank and point pairs,
    /// one pair per history entry, filled by ChangeLog.
    /// </summary>
    [SerializeField]
    private UILabel[] m_LogLabel;
    [SerializeField]
    private GameObject[] m_UserDrawObj;
    [SerializeField]
    private GameObject[] m_GuildDrawObj;
    /// <summary>
    /// Element 0 is the previous-month control, whose collider and first child sprite SetOldRanking
    /// enables or greys out; element 2 is also shown while the log view is open.
    /// </summary>
    [SerializeField]
    private GameObject[] m_OldRankDrawObj;
    /// <summary>
    /// Element 0 is shown outside the log view. Elements 1 to 3 are shown in the log view, where 4
    /// and 6 are for the user side and 5 and 7 are for the guild side.
    /// </summary>
    [SerializeField]
    private GameObject[] m_LogDrawObj;
    [SerializeField]
    private GameObject m_RightMoveObj;
    [SerializeField]
    private GameObject m_LeftMoveObj;
    [SerializeField]
    private UIScrollView m_LogUserPanelScroll;
    [SerializeField]
    private UIScrollView m_LogGuildPanelScroll;
    [SerializeField]
    private UIFlick m_WindowFlick;
    [SerializeField]
    private UIFlick m_ListWindowFlick;
    /// <summary>
    /// True while a past month is shown; it is written only at the end of ChangeOldRank, and
    /// UpdateOldRankData does nothing while it is false.
    /// </summary>
    private bool m_OldRankEnable;

    /// <summary>
    /// Selects the side: true for user requests (tab ID 0), false for guild requests (tab ID 1).
    /// </summary>
    private bool m_UserTabEnable = true;
    /// <summary>
    /// Stays -1 until the first successful response; every successful ranking response overwrites
    /// all six year and month fields together.
    /// </summary>
    private int m_NowYear = -1;
    private int m_NowMonh = -1;
    /// <summary>
    /// A value of -1 in m_NextYear or m_PrevYear marks that no later or earlier month exists;
    /// SetOldRankData and SetOldRanking branch on that value.
    /// </summary>
    private int m_NextYear = -1;
    private int m_NextMonh = -1;
    private int m_PrevYear = -1;
    private int m_PrevMonh = -1;
    /// <summary>
    /// Own rank from the last response, taken from RankingSelf[0]; GetRank returns it.
    /// </summary>
    private int m_MyRank = -1;
    /// <summary>
    /// Target of the cross-fade: true fades the list panel in and false fades the summary panel in;
    /// FadeUpdate moves the alphas toward it each frame.
    /// </summary>
    private bool m_RankingView;
    /// <summary>
    /// True while the history log replaces the ranking views; set only through ChangeLog or
    /// _ReOpen.
    /// </summary>
    private bool m_LogView;
    /// <summary>
    /// Selected ranking kind per side (0 to 3 for user, 0 to 2 for guild), sent as the second
    /// request argument; ClickUserButton and ClickGuildButton change it only after a successful
    /// fetch.
    /// </summary>
    private int m_UserButtonID;
    private int m_GuildButtonID;

    /// <summary>
    /// List helper created in Awake; SetRankingNodeData fills its m_ViewList, and SetListParam is
    /// called on it whenever the ranking kind or mode changes.
    /// </summary>
    private GVGMenuMonthRanking	m_MonthRanking;

    /// <summary>
    /// Loads the popup prefab and starts the first fetch; the window stays inactive from Awake
    /// until that fetch succeeds.
    /// </summary>
    public static void Open()
    {
		PopupBase.load<GVGMonthRankingWindow>("Prefabs/Frontmost/GVGMonthRanking")._Open();
    }
    
    /// <summary>
    /// Chooses the side and kind from the current fields (with the field defaults that is tab 0 and
    /// kind 0) and passes -1 for year and month instead of a stored month.
    /// </summary>
    private void _Open()
	{
        int nTabID = 0;
        int nBtnID = m_UserButtonID;
        if (!m_UserTabEnable)
        {
            nTabID = 1;
            nBtnID = m_GuildButtonID;
        }

		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgMonthRanking(nTabID, nBtnID, -1, -1
            	, (GvgRankingRes) =>
				{
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					// Rescode 0 is the only value treated as success; any other code closes the
					// window through CloseError.
					if(GvgRankingRes.Rescode == 0)
					{
                        m_NowYear = GvgRankingRes.Year;
                        m_NowMonh = GvgRankingRes.Monh;
                        m_NextYear = GvgRankingRes.NextYear;
                        m_NextMonh = GvgRankingRes.NextMonh;
                        m_PrevYear = GvgRankingRes.PrevYear;
                        m_PrevMonh = GvgRankingRes.PrevMonh;
                        // The own-rank entry is read from the first element of RankingSelf.
                        m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

                        appear();

						SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());

                        // Restores the side, past-month mode, kind and log view in that order.
                        // ChangeLog runs last because, in log view, it hides draw objects that
                        // ChangeTab and ChangeOldRank have just shown.
                        if (m_UserTabEnable)
                        {
                            ChangeTab(m_UserTabEnable);
                            ChangeOldRank(m_OldRankEnable);
                            ChangeUserButton(m_UserButtonID);
                            ChangeLog(m_LogView);
                        }
                        else
                        {
                            ChangeTab(m_UserTabEnable);
                            ChangeOldRank(m_OldRankEnable);
                            ChangeGuildButton(m_GuildButtonID);
                            ChangeLog(m_LogView);
                        }

                        // The GameObject is activated only after all views are set, because Awake
                        // deactivated it.
                        gameObject.SetActive(true);
					}
					else
					{
						CloseError(GvgRankingRes.Rescode);
					}
				}
				, RankingError(_Open)
            	, () =>
            	{
            	}
            	, WaitIcon.Progress
			)
		);
	}

    /// <summary>
    /// The parameters correspond to GetYear, GetMonh, IsUserTab, IsOldRank, GetUserTabID,
    /// GetGuildTabID and GetSliderValue, so a caller can capture the window state with those
    /// getters and rebuild it here.
    /// </summary>
    public static void ReOpen(int year, int monh, bool user, bool old_rank, int user_tab_id, int guild_tab_id, float slider_value)
    {
		PopupBase.load<GVGMonthRankingWindow>("Prefabs/Frontmost/GVGMonthRanking")._ReOpen(year, monh, user, old_rank, user_tab_id, guild_tab_id, slider_value);
    }
    
    /// <summary>
    /// Stores the given state before the request so that the request asks for that month and kind;
    /// the log view is forced off and the list panel is chosen as the fade target.
    /// </summary>
    private void _ReOpen(int year, int monh, bool user, bool old_rank, int user_tab_id, int guild_tab_id, float slider_value)
	{
        m_NowYear = year;
        m_NowMonh = monh;
        m_UserTabEnable = user;
        m_OldRankEnable = old_rank;
        m_UserButtonID = user_tab_id;
        m_GuildButtonID = guild_tab_id;
        m_LogView = false;
        m_RankingView = true;

		// The delegate is declared as null first and then assigned, so the lambda can pass itself
		// to RankingError as the retry action; C# rejects a lambda that reads a local variable
		// inside that variable's own initializer.
		System.Action open_action = null;
		open_action = (
			() =>
			{
				int nTabID = 0;
				int nBtnID = m_UserButtonID;
				if (!m_UserTabEnable)
				{
					nTabID = 1;
					nBtnID = m_GuildButtonID;
				}

				// Shows LoadingIcon parented to this window instead of WaitIcon; RankingError
				// turns both off, so a failure here still clears the indicator.
				LoadingIcon.Instance.ON ( new LoadingIcon.ONState().SetParent (gameObject) );
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(nTabID, nBtnID, m_NowYear, m_NowMonh
						, (GvgRankingRes) =>
						{
							dataContainer.Cm.finish();
							LoadingIcon.Instance.OFF ( new LoadingIcon.OFFState().SetParent (gameObject) );

							if(GvgRankingRes.Rescode == 0)
							{
                                m_NowYear = GvgRankingRes.Year;
                                m_NowMonh = GvgRankingRes.Monh;
                                m_NextYear = GvgRankingRes.NextYear;
                                m_NextMonh = GvgRankingRes.NextMonh;
                                m_PrevYear = GvgRankingRes.PrevYear;
                                m_PrevMonh = GvgRankingRes.PrevMonh;
                                m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
                                
								appear();

								SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                            
                                if (m_UserTabEnable)
                                {
                                    ChangeTab(m_UserTabEnable);
                                    ChangeOldRank(m_OldRankEnable);
                                    ChangeUserButton(m_UserButtonID);
                                    ChangeLog(m_LogView);
                                    // In past-month mode, the past-month labels and list
                                    // parameters are refreshed after the kind has been applied.
                                    if (m_OldRankEnable)
                                    {
                                        ChangeOldRank(m_OldRankEnable);
                                        UpdateOldRankData();
                                    }
                                }
                                else
                                {
                                    ChangeTab(m_UserTabEnable);
                                    ChangeOldRank(m_OldRankEnable);
                                    ChangeGuildButton(m_GuildButtonID);
                                    ChangeLog(m_LogView);
                                    if (m_OldRankEnable)
                                    {
                                        ChangeOldRank(m_OldRankEnable);
                                        UpdateOldRankData();
                                    }
                                }

                                // The slider position is restored after SetListParam has run for
                                // the current kind.
                                m_MonthRanking.SetSliderValue(slider_value);

                                gameObject.SetActive(true);
							}
							else
							{
								CloseError(GvgRankingRes.Rescode);
							}
						}
						, RankingError(open_action)
						, null
						, null
					)
				);
			}
		);
		// The request starts at once; later runs of open_action come only from retries.
		open_action();
	}

	/// <summary>
	/// Deactivates the window until the first successful fetch and attaches every button action;
	/// Update does not run while the object is inactive.
	/// </summary>
	void Awake()
	{
        gameObject.SetActive(false);

        m_MonthRanking = GVGMenuMonthRanking.GetInstance (m_ListPanel.transform);
        // Gives the list helper a reference back to this window.
        m_MonthRanking.RankingWindow = this;

        // The Escape handling in EscapeKeyAction also calls this action, so the key and the button
        // close the window the same way.
        m_CloseButton.m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
        };

        // Opens the daily ranking window with the list stored in dataContainer.GvgInfo, then
        // closes this window.
        m_DailyRankButton.m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			GVGDailyRankingWindow.Open(dataContainer.GvgInfo.gvg_ranking_list);
			close();
		};

		// Setting m_RankingView to true makes FadeUpdate fade the list panel in over the next
		// frames; the left button sets it to false and fades the summary panel in.
		m_RightMoveButton.m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_RankingView = true;
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(true);
        };

        m_LeftMoveButton.m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_RankingView = false;
            m_RightMoveObj.SetActive(true);
            m_LeftMoveObj.SetActive(true);
        };

        m_UserButton[0].m_Action = () =>
        {
        };

        // Switch to the user side. In log view this is done without a request and keeps the log
        // open; otherwise the user ranking of the stored kind and month is fetched first.
        m_UserButton[1].m_Action = () =>
        {
            if (m_LogView)
            {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_UserTabEnable = true;
                ChangeTab(m_UserTabEnable);
                ChangeOldRank(m_OldRankEnable);
                ChangeUserButton(m_UserButtonID);
                ChangeLog(m_LogView);
            }
            else
            {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(0, m_UserButtonID, m_NowYear, m_NowMonh
						, (GvgRankingRes) =>
						{
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							if(GvgRankingRes.Rescode == 0)
							{
                                m_NowYear = GvgRankingRes.Year;
                                m_NowMonh = GvgRankingRes.Monh;
                                m_NextYear = GvgRankingRes.NextYear;
                                m_NextMonh = GvgRankingRes.NextMonh;
                                m_PrevYear = GvgRankingRes.PrevYear;
                                m_PrevMonh = GvgRankingRes.PrevMonh;
                                m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
                                m_UserTabEnable = true;

                                SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                                ChangeTab(m_UserTabEnable);
                                ChangeOldRank(m_OldRankEnable);
                                ChangeUserButton(m_UserButtonID);
							}
							else
							{
								CloseError(GvgRankingRes.Rescode);
							}
						}
						, RankingError(m_UserButton[1].m_Action)
						, () =>
						{
            			}
						, WaitIcon.Progress
					)
				);
            }
        };

        // Buttons 2 to 5 request kinds 0 to 3; each button passes its own action so that a retry
        // repeats that button.
        m_UserButton[2].m_Action = () =>
        {
            ClickUserButton(0, m_UserButton[2].m_Action);
        };

        m_UserButton[3].m_Action = () =>
        {
            ClickUserButton(1, m_UserButton[3].m_Action);
        };

        m_UserButton[4].m_Action = () =>
        {
            ClickUserButton(2, m_UserButton[4].m_Action);
        };

        m_UserButton[5].m_Action = () =>
        {
            ClickUserButton(3, m_UserButton[5].m_Action);
        };

        // Opens a web view with a Japanese title and a page under dataContainer.InfoURL.
        m_UserButton[6].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WebViewPopup webViewPopup = Global.CreateWebViewObject().GetComponent<WebViewPopup>();
			webViewPopup.Opening
			(
				new WebViewPopup.InitialState()
				.Set
				(
					"報酬について",
					dataContainer.InfoURL + "webview_html/event/gvg_ranking_reward.php",
					() =>{}
				)
				.SetReceiver
				((link) =>
				 {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// A link inside the page is handed to MainMenu.ChangeMenu, and the web view
					// closes only when that call returns true.
					if(MainMenu.GetInstance().ChangeMenu(link))
				 	{
				 		webViewPopup.Close();
				 	}
				 }
				)
				.SetFullMode
				(
					new WebViewPopup.InitialState.CloseButtonInfo((int)(UnityEngine.Screen.width * 0.9f), 60)
				)
				.SetFullModeAction
				(
					new WebViewPopup.InitialState.FullModeAction(
						() => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false)
						, () => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true)
					)
				)
			);
        };

        // Requests the stored previous month for the current user kind, then enters past-month
        // mode and refreshes its labels.
        m_UserButton[7].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgMonthRanking(0, m_UserButtonID, m_PrevYear, m_PrevMonh
					, (GvgRankingRes) =>
					{
						dataContainer.Cm.finish();
						WaitIcon.Stop();

						if(GvgRankingRes.Rescode == 0)
						{
                            m_NowYear = GvgRankingRes.Year;
                            m_NowMonh = GvgRankingRes.Monh;
                            m_NextYear = GvgRankingRes.NextYear;
                            m_NextMonh = GvgRankingRes.NextMonh;
                            m_PrevYear = GvgRankingRes.PrevYear;
                            m_PrevMonh = GvgRankingRes.PrevMonh;
                            m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

                            SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                            ChangeOldRank(true);
                            UpdateOldRankData();
						}
						else
						{
							CloseError(GvgRankingRes.Rescode);
						}
					}
					, RankingError(m_UserButton[7].m_Action)
					, () =>
					{
            		}
					, WaitIcon.Progress
				)
			);
		};

        // Requests the history list; this callback does not check Rescode, and it opens the log
        // view with label pairs filled from the returned entries.
        m_UserButton[8].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgRankingHistory
					(
						(GvgHistoryRes) =>
						{
							dataContainer.Cm.finish();
							WaitIcon.Stop();
                            ChangeLog(true, GvgHistoryRes.History.ToArray());
						}
						, RankingError(m_UserButton[8].m_Action)
						, () =>
						{
            			}
						, WaitIcon.Progress
					)
				);
        };

        m_GuildButton[0].m_Action = () =>
        {
        };

        // Switch to the guild side; this mirrors user button 1, including the local switch while
        // the log view is open.
        m_GuildButton[1].m_Action = () =>
        {
            if (m_LogView)
            {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_UserTabEnable = false;
                ChangeTab(m_UserTabEnable);
                ChangeOldRank(m_OldRankEnable);
                ChangeGuildButton(m_GuildButtonID);
                ChangeLog(m_LogView);
            }
            else
            {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(1, m_GuildButtonID, m_NowYear, m_NowMonh
						, (GvgRankingRes) =>
						{
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							if(GvgRankingRes.Rescode == 0)
							{
                                m_NowYear = GvgRankingRes.Year;
                                m_NowMonh = GvgRankingRes.Monh;
                                m_NextYear = GvgRankingRes.NextYear;
                                m_NextMonh = GvgRankingRes.NextMonh;
                                m_PrevYear = GvgRankingRes.PrevYear;
                                m_PrevMonh = GvgRankingRes.PrevMonh;
                                m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
                                m_UserTabEnable = false;

                                SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                                ChangeTab(m_UserTabEnable);
                                ChangeOldRank(m_OldRankEnable);
                                ChangeGuildButton(m_GuildButtonID);
							}
							else
							{
								CloseError(GvgRankingRes.Rescode);
							}
						}
						, RankingError(m_GuildButton[1].m_Action)
						, () =>
						{
            			}
						, WaitIcon.Progress
					)
				);
            }
        };

        // Buttons 2 to 4 request guild kinds 0 to 2 through ClickGuildButton.
        m_GuildButton[2].m_Action = () =>
        {
            ClickGuildButton(0, m_GuildButton[2].m_Action);
        };

        m_GuildButton[3].m_Action = () =>
        {
            ClickGuildButton(1, m_GuildButton[3].m_Action);
        };

        m_GuildButton[4].m_Action = () =>
        {
            ClickGuildButton(2, m_GuildButton[4].m_Action);
        };

        // Requests the stored previous month for the current guild kind, then enters past-month
        // mode.
        m_GuildButton[5].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgMonthRanking(1, m_GuildButtonID, m_PrevYear, m_PrevMonh
					, (GvgRankingRes) =>
					{
						dataContainer.Cm.finish();
						WaitIcon.Stop();

						if(GvgRankingRes.Rescode == 0)
						{
                            m_NowYear = GvgRankingRes.Year;
                            m_NowMonh = GvgRankingRes.Monh;
                            m_NextYear = GvgRankingRes.NextYear;
                            m_NextMonh = GvgRankingRes.NextMonh;
                            m_PrevYear = GvgRankingRes.PrevYear;
                            m_PrevMonh = GvgRankingRes.PrevMonh;
                            m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

                            SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                            ChangeOldRank(true);
                            UpdateOldRankData();
						}
						else
						{
							CloseError(GvgRankingRes.Rescode);
						}
					}
					, RankingError(m_GuildButton[5].m_Action)
					, () =>
					{
            		}
					, WaitIcon.Progress
				)
			);
        };

        // Guild counterpart of the history button; the same history request is made and ChangeLog
        // then uses the guild layout.
        m_GuildButton[6].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgRankingHistory
					(
						(GvgHistoryRes) =>
						{
							dataContainer.Cm.finish();
							WaitIcon.Stop();
                            ChangeLog(true, GvgHistoryRes.History.ToArray());
						}
						, RankingError(m_GuildButton[6].m_Action)
						, () =>
						{
            			}
						, WaitIcon.Progress
					)
				);
        };

        // Buttons 0 and 1 step to the previous and next month through SetOldRankData.
        m_OldButton[0].m_Action = () =>
        {
            SetOldRankData(false);
        };

        m_OldButton[1].m_Action = () =>
        {
            SetOldRankData(true);
        };

        // In log view, the current kind is reloaded with log_return set, so the log closes only
        // after the refresh succeeds. Otherwise, year and month -1 are requested and past-month
        // mode is left.
        m_OldButton[2].m_Action = () =>
        {
            if (m_LogView)
            {
                if (m_UserTabEnable)
                {
                    ClickUserButton(m_UserButtonID, m_OldButton[2].m_Action, true);
                }
                else
                {
                    ClickGuildButton(m_GuildButtonID, m_OldButton[2].m_Action, true);
                }
            }
            else
            {
				int nTabID = 0;
				int nBtnID = m_UserButtonID;
				if (!m_UserTabEnable)
				{
					nTabID = 1;
					nBtnID = m_GuildButtonID;
				}

				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(nTabID, nBtnID, -1, -1
						, (GvgRankingRes) =>
						{
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							if(GvgRankingRes.Rescode == 0)
							{
                                m_NowYear = GvgRankingRes.Year;
                                m_NowMonh = GvgRankingRes.Monh;
                                m_NextYear = GvgRankingRes.NextYear;
                                m_NextMonh = GvgRankingRes.NextMonh;
                                m_PrevYear = GvgRankingRes.PrevYear;
                                m_PrevMonh = GvgRankingRes.PrevMonh;
                                m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

                                SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());

                                if (m_UserTabEnable)
                                {
                                    ChangeTab(m_UserTabEnable);
                                    ChangeUserButton(m_UserButtonID);
                                }
                                else
                                {
                                    ChangeTab(m_UserTabEnable);
                                    ChangeGuildButton(m_GuildButtonID);
                                }
                                
                                // ChangeOldRank(false) runs after the kind has been applied, so it
                                // restores the list parameters and the main title for that kind.
                                ChangeOldRank(false);
							}
							else
							{
								CloseError(GvgRankingRes.Rescode);
							}
						}
						, RankingError(m_OldButton[2].m_Action)
						, () =>
						{
						}
						, WaitIcon.Progress
					)
				);
            }
        };
    }

	/// <summary>
	/// Handles Escape only on Android and in the Windows and macOS editors. The key is ignored
	/// while WaitIcon is running, so a request in progress cannot be cut off by closing, and
	/// GetKeyUp fires once for each key release.
	/// </summary>
	private void EscapeKeyAction()
	{
		if( (Application.platform != RuntimePlatform.Android) &&
			(Application.platform != RuntimePlatform.WindowsEditor) &&
			(Application.platform != RuntimePlatform.OSXEditor) )
		{
			return;
		}

		if( WaitIcon.IsMoving() )
		{
			return;
		}
		
		if( !Input.GetKeyUp(KeyCode.Escape) )
		{
			return;
		}

		if( m_CloseButton != null && m_CloseButton.m_Action != null )
		{
			m_CloseButton.m_Action();
		}
	}

    /// <summary>
    /// Flick handling and the fade run before the Escape check each frame.
    /// </summary>
    private void Update()
	{
        FadeUpdate();
		EscapeKeyAction();
    }

    /// <summary>
    /// Shows one side's draw objects and hides the other side's.
    /// </summary>
    private void ChangeTab(bool bUser)
    {
        if (bUser)
        {
            for (int i = 0; i < m_GuildDrawObj.Length; i++)
            {
                m_GuildDrawObj[i].SetActive(false);
            }
            for (int i = 0; i < m_UserDrawObj.Length; i++)
            {
                m_UserDrawObj[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < m_UserDrawObj.Length; i++)
            {
                m_UserDrawObj[i].SetActive(false);
            }
            for (int i = 0; i < m_GuildDrawObj.Length; i++)
            {
                m_GuildDrawObj[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Applies user kind nID (0 to 3), which matches button index nID+2 and highlight sprite index
    /// nID+4. All four highlight sprites are first dimmed to alpha 0.5 and the chosen one is raised
    /// to 1.0. The chosen button's collider is disabled so it cannot be pressed again. List
    /// parameter 0 is used for kinds 0 and 1, and 1 for kinds 2 and 3. An nID outside 0 to 3
    /// matches no case and leaves every highlight dimmed.
    /// </summary>
    private void ChangeUserButton(int nID)
    {
        //  生成したオブジェクトの破棄
        Global.GarbageCollection(true, true);

        m_UserSprite[4].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        m_UserSprite[5].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        m_UserSprite[6].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        m_UserSprite[7].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        // The Japanese notice labels are written on every call, ahead of the switch.
        m_UserLabel[3].text = "[dad1d2]・ランキングは、ギルドバトル終了から約30分後に更新されます。";
        m_UserLabel[4].text = "[dad1d2]　※ランキング更新には時間が掛かる場合があります。";
        m_UserLabel[5].text = "[ffe400]・ランキングは、毎月1日にリセットされます。";
        m_LogDrawObj[0].SetActive(true);

        switch (nID)
        {
            case 0:
                {
                    m_UserSprite[4].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_UserSprite[0].spriteName = "tx_g_rank_frame_r2";
                    m_UserSprite[1].spriteName = "tx_g_rank_frame_r1";
                    m_UserSprite[2].spriteName = "tx_g_rank_title_user1";
                    m_UserLabel[0].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
                    m_ListTitleLabel.text = "個人貢献ポイントランキング(1試合)";
                    m_MonthRanking.SetListParam(false, 0);

                    m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled = false;
                    m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
                break;
            
            case 1:
                {
                    m_UserSprite[5].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_UserSprite[0].spriteName = "tx_g_rank_frame_r2";
                    m_UserSprite[1].spriteName = "tx_g_rank_frame_r1";
                    m_UserSprite[2].spriteName = "tx_g_rank_title_user2";
                    m_UserLabel[0].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
                    m_ListTitleLabel.text = "個人貢献ポイントランキング(累計/1ヶ月)";
                    m_MonthRanking.SetListParam(false, 0);

                    m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled = false;
                    m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
                break;
            
            case 2:
                {
                    m_UserSprite[6].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_UserSprite[0].spriteName = "tx_g_rank_frame_b2";
                    m_UserSprite[1].spriteName = "tx_g_rank_frame_b1";
                    m_UserSprite[2].spriteName = "tx_g_rank_title_user3";
                    m_UserLabel[0].text = "1ヶ月間で行ったSPアップ回数の累計でランキングが決まります。";
                    m_ListTitleLabel.text = "個人SPアップ回数ランキング(累計/1ヶ月)";
                    m_MonthRanking.SetListParam(false, 1);

                    m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled = false;
                    m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
                break;
            
            case 3:
                {
                    m_UserSprite[7].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_UserSprite[0].spriteName = "tx_g_rank_frame_g2";
                    m_UserSprite[1].spriteName = "tx_g_rank_frame_g1";
                    m_UserSprite[2].spriteName = "tx_g_rank_title_user4";
                    m_UserLabel[0].text = "1ヶ月間で行った救援回数の累計でランキングが決まります。";
                    m_ListTitleLabel.text = "個人救援回数ランキング(累計/1ヶ月)";
                    m_MonthRanking.SetListParam(false, 1);

                    m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled = false;
                }
                break;
        }

        m_UserSprite[2].MakePixelPerfect();
        m_UserSprite[3].MakePixelPerfect();

        // Does nothing unless past-month mode is on; in that mode it overrides the past-month
        // labels and list parameters for this kind.
        UpdateOldRankData();

		// Sets both alphas directly, so the view appears without a fade. The right arrow is shown
		// with the summary panel and the left arrow with the list panel.
		if (!m_RankingView)
		{
			m_BasePanel.alpha = 1.0f;
			m_ListPanel.alpha = 0.0f;
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(false);
		}
		else
		{
			m_BasePanel.alpha = 0.0f;
			m_ListPanel.alpha = 1.0f;
			m_RightMoveObj.SetActive(false);
			m_LeftMoveObj.SetActive(true);
		}
    }

    /// <summary>
    /// Applies guild kind nID (0 to 2), which matches button index nID+2 and highlight sprite index
    /// nID+3, using the same dim, highlight and collider pattern as the user side. Unlike
    /// ChangeUserButton, it leaves the panel alphas to FadeUpdate.
    /// </summary>
    private void ChangeGuildButton(int nID)
    {
        //  生成したオブジェクトの破棄
        Global.GarbageCollection(true, true);
        
        m_GuildSprite[3].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        m_GuildSprite[4].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        m_GuildSprite[5].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        // The notice labels are reset first because kind 2 replaces them; this way, leaving kind 2
        // brings back the default notices.
        m_GuildLabel[3].text = "[dad1d2]・ランキングは、ギルドバトル終了から約30分後に更新されます。";
        m_GuildLabel[4].text = "[dad1d2]　※ランキング更新には時間が掛かる場合があります。";
        m_GuildLabel[5].text = "[ffe400]・ランキングは、毎月1日の13時頃にリセットされます。";
        m_LogDrawObj[0].SetActive(true);
        
        switch (nID)
        {
	        case 0:
                {
                    m_GuildSprite[3].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_GuildSprite[0].spriteName = "tx_g_rank_frame_y2";
                    m_GuildSprite[1].spriteName = "tx_g_rank_frame_y1";
                    m_GuildSprite[2].spriteName = "tx_g_rank_title_guild1";
                    m_GuildLabel[0].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
                    m_ListTitleLabel.text = "ギルド貢献ポイントランキング(1試合)";
                    m_MonthRanking.SetListParam(true, 0);
                                        
                    m_GuildButton[2].gameObject.GetComponent<BoxCollider>().enabled = false;
                    m_GuildButton[3].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_GuildButton[4].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
                break;
            
	        case 1:
                {
                    m_GuildSprite[4].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_GuildSprite[0].spriteName = "tx_g_rank_frame_y2";
                    m_GuildSprite[1].spriteName = "tx_g_rank_frame_y1";
                    m_GuildSprite[2].spriteName = "tx_g_rank_title_guild2";
                    m_GuildLabel[0].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
                    m_ListTitleLabel.text = "ギルド貢献ポイントランキング(累計/1ヶ月)";
                    m_MonthRanking.SetListParam(true, 0);

                    m_GuildButton[2].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_GuildButton[3].gameObject.GetComponent<BoxCollider>().enabled = false;
                    m_GuildButton[4].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
                break;
            
	        case 2:
                {
                    m_GuildSprite[5].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    m_GuildSprite[0].spriteName = "tx_g_rank_frame_p2";
                    m_GuildSprite[1].spriteName = "tx_g_rank_frame_p1";
                    m_GuildSprite[2].spriteName = "tx_g_rank_title_guild3";
                    m_GuildLabel[0].text = "現在のギルドレートランキングが決まります。";
                    // Kind 2 replaces all three notice labels with its own Japanese text.
                    m_GuildLabel[3].text = "[dad1d2]・ランキングは、午前5時頃に更新されます。";
                    m_GuildLabel[4].text = "[dad1d2]　※ランキング更新には時間が掛かる場合があります。";
                    m_GuildLabel[5].text = "[ffe400]・3日以上ギルドバトルに参加していないギルドは、集計の対象外となります。";
                    m_ListTitleLabel.text = "ギルドレートランキング(デイリー)";
                    m_MonthRanking.SetListParam(true, 2);

                    m_GuildButton[2].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_GuildButton[3].gameObject.GetComponent<BoxCollider>().enabled = true;
                    m_GuildButton[4].gameObject.GetComponent<BoxCollider>().enabled = false;
                }
                break;
        }

        m_GuildSprite[2].MakePixelPerfect();

        UpdateOldRankData();

		if (!m_RankingView)
		{
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(false);
		}
		else
		{
			m_RightMoveObj.SetActive(false);
			m_LeftMoveObj.SetActive(true);
		}
    }

    /// <summary>
    /// When bChange is true, user draw objects from index 5 (guild from index 4) are hidden, the
    /// past-month objects are shown and SetOldRanking writes the month titles. When it is false,
    /// every draw object of the side is shown, the past-month objects are hidden, the list
    /// parameters of the current kind are restored and the main title is reset.
    /// </summary>
    private void ChangeOldRank(bool bChange)
    {
        if (bChange)
        {
            if (m_UserTabEnable)
            {
                for (int i = 5; i < m_UserDrawObj.Length; i++)
                {
                    m_UserDrawObj[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 4; i < m_GuildDrawObj.Length; i++)
                {
                    m_GuildDrawObj[i].SetActive(false);
                }
            }

            for (int i = 0; i < m_OldRankDrawObj.Length; i++)
            {
                m_OldRankDrawObj[i].SetActive(true);
            }

            m_LogDrawObj[0].SetActive(true);

            SetOldRanking();
        }
        else
        {
            if (m_UserTabEnable)
            {
                for (int i = 0; i < m_UserDrawObj.Length; i++)
                {
                    m_UserDrawObj[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < m_GuildDrawObj.Length; i++)
                {
                    m_GuildDrawObj[i].SetActive(true);
                }
            }

            for (int i = 0; i < m_OldRankDrawObj.Length; i++)
            {
                m_OldRankDrawObj[i].SetActive(false);
            }

            // The kind-to-parameter mapping here matches ChangeUserButton and ChangeGuildButton:
            // user kinds 0 and 1 use 0 and kinds 2 and 3 use 1; guild kinds 0 and 1 use 0 and kind
            // 2 uses 2.
            if (m_UserTabEnable)
            {
                switch (m_UserButtonID)
                {
                    case 0:
                    case 1:
                        m_MonthRanking.SetListParam(false, 0);
                        break;
                    case 2:
                    case 3:
                        m_MonthRanking.SetListParam(false, 1);
                        break;
                }
            }
            else
            {
                switch (m_GuildButtonID)
                {
                    case 0:
                    case 1:
                        m_MonthRanking.SetListParam(true, 0);
                        break;

                    case 2:
                        m_MonthRanking.SetListParam(true, 2);
                        break;
                }
            }

            m_MainTitleLabel.text = "月間ランキング";
        }

        // The flag is stored after the branch, so a call to UpdateOldRankData right after
        // ChangeOldRank(true) sees it set; SetOldRanking inside the branch does not read the flag.
        m_OldRankEnable = bChange;

        // The list title's parent is hidden in past-month mode, where m_OldLabel[2] carries the
        // title instead.
        if (!m_OldRankEnable)
	    {
		    m_ListTitleLabel.transform.parent.gameObject.SetActive(true);
	    }
	    else
	    {
		    m_ListTitleLabel.transform.parent.gameObject.SetActive(false);
	    }
    }
    
    /// <summary>
    /// Copies the current kind's frame sprites, title sprite, title and description into
    /// m_OldSprite and m_OldLabel[2] and [3], and sets the same list parameter that
    /// ChangeUserButton or ChangeGuildButton would use. An unknown kind leaves everything as it was
    /// except the pixel-perfect resize.
    /// </summary>
    private void UpdateOldRankData()
    {
        if (!m_OldRankEnable)
        {
            return;
        }

        if (m_UserTabEnable)
        {
            switch (m_UserButtonID)
            {
                case 0:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_r2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_r1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_user1";
                        m_OldLabel[2].text = "個人貢献ポイントランキング(1試合)";
                        m_OldLabel[3].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
                        m_MonthRanking.SetListParam(false, 0);
                    }
                    break;

                case 1:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_r2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_r1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_user2";
                        m_OldLabel[2].text = "個人貢献ポイントランキング(累計/1ヶ月)";
                        m_OldLabel[3].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
                        m_MonthRanking.SetListParam(false, 0);
                    }
                    break;
                
                case 2:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_b2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_b1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_user3";
                        m_OldLabel[2].text = "個人SPアップ回数ランキング(累計/1ヶ月)";
                        m_OldLabel[3].text = "1ヶ月間で行ったSPアップ回数の累計でランキングが決まります。";
                        m_MonthRanking.SetListParam(false, 1);
                    }
                    break;
                
                case 3:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_g2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_g1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_user4";
                        m_OldLabel[2].text = "個人救援回数ランキング(累計/1ヶ月)";
                        m_OldLabel[3].text = "1ヶ月間で行った救援回数の累計でランキングが決まります。";
                        m_MonthRanking.SetListParam(false, 1);
                    }
                    break;
            }
        }
        else
        {
            switch (m_GuildButtonID)
            {
                case 0:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_y2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_y1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_guild1";
                        m_OldLabel[2].text = "ギルド貢献ポイントランキング(1試合)";
                        m_OldLabel[3].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
                        m_MonthRanking.SetListParam(true, 0);
                    }
                    break;
                
                case 1:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_y2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_y1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_guild2";
                        m_OldLabel[2].text = "ギルド貢献ポイントランキング(累計/1ヶ月)";
                        m_OldLabel[3].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
                        m_MonthRanking.SetListParam(true, 0);
                    }
                    break;
                
                case 2:
                    {
                        m_OldSprite[0].spriteName = "tx_g_rank_frame_p2";
                        m_OldSprite[1].spriteName = "tx_g_rank_frame_p1";
                        m_OldSprite[2].spriteName = "tx_g_rank_title_guild3";
                        m_OldLabel[2].text = "ギルドレートランキング(デイリー)";
                        m_OldLabel[3].text = "現在のギルドレートランキングが決まります。";
                        m_MonthRanking.SetListParam(true, 2);
                    }
                    break;
            }
        }
        
		m_OldSprite[2].MakePixelPerfect();
	}

	/// <summary>
	/// Sets the log flag and rebuilds the view. A null history_list keeps the previous label texts,
	/// which is how the tab buttons switch sides while the log stays open.
	/// </summary>
	private void ChangeLog(bool bEnable, LitJson.CalreTo.GvgMonthRankingHistoryContainer[] history_list = null)
	{
		m_LogView = bEnable;

		if (m_LogView)
		{
            if (history_list != null)
            {
                // Counting starts at 1 because label 0 is the title. Entry i fills label 2i+1 with
                // its rank and label 2i+2 with its point; for example, three entries fill labels 1
                // to 6, so the array needs at least 2n+1 labels for n entries.
                int nCount = 1;
                for (int i = 0; i < history_list.Length; i++)
                {
                    // A rank of -1 is shown as a dash in place of the number.
                    if (history_list [ i ].ranking != -1) {
                        m_LogLabel [ nCount ].text = "[ffe400]" + history_list [ i ].ranking.ToString () + "位";
                    } else {
                        m_LogLabel [ nCount ].text = "[ffe400]-位";
                    }
                    nCount++;
                    m_LogLabel[nCount].text = history_list[i].point;
                    if (m_LogLabel[nCount].text == string.Empty)
                    {
                        m_LogLabel[nCount].text = "-";
                    }
                    nCount++;
                }
            }

            // Both arrows are hidden in log view; SetAllRanking and SetMyRanking check these
            // objects' activeSelf, so flicks are ignored while the log is open.
            m_RightMoveObj.SetActive(false);
            m_LeftMoveObj.SetActive(false);

            m_OldRankDrawObj[2].SetActive(true);
	        m_LogDrawObj[0].SetActive(false);
            m_LogDrawObj[1].SetActive(true);
            m_LogDrawObj[2].SetActive(true);
            m_LogDrawObj[3].SetActive(true);
            // The list panel is deactivated entirely in log view, not just faded.
            m_ListPanel.gameObject.SetActive(false);

            if (m_UserTabEnable)
            {
                m_LogUserPanelScroll.ResetPosition();
                m_LogGuildPanelScroll.ResetPosition();

                // Starts at index 1, so draw object 0 of the side stays visible beside the log.
                for (int i = 1; i < m_UserDrawObj.Length; i++)
                {
                    m_UserDrawObj[i].SetActive(false);
                }

                m_LogDrawObj[4].SetActive(true);
                m_LogDrawObj[5].SetActive(false);
                m_LogDrawObj[6].SetActive(true);
                m_LogDrawObj[7].SetActive(false);
                m_LogLabel[0].text = "今までの記録(個人)";
            }
            else
            {
                m_LogUserPanelScroll.ResetPosition();
                m_LogGuildPanelScroll.ResetPosition();

                for (int i = 1; i < m_GuildDrawObj.Length; i++)
                {
                    m_GuildDrawObj[i].SetActive(false);
                }

                m_LogDrawObj[4].SetActive(false);
                m_LogDrawObj[5].SetActive(true);
                m_LogDrawObj[6].SetActive(false);
                m_LogDrawObj[7].SetActive(true);
                m_LogLabel[0].text = "今までの記録(ギルド)";
            }
        }
        else
        {
            m_OldRankDrawObj[2].SetActive(false);
            m_LogDrawObj[0].SetActive(true);
            m_ListPanel.gameObject.SetActive(true);

            for (int i = 1; i < m_LogDrawObj.Length; i++)
            {
                m_LogDrawObj[i].SetActive(false);
            }

            if (m_UserTabEnable)
            {
                for (int i = 0; i < m_UserDrawObj.Length; i++)
                {
                    m_UserDrawObj[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < m_GuildDrawObj.Length; i++)
                {
                    m_GuildDrawObj[i].SetActive(true);
                }
            }

			if (!m_RankingView)
			{
				m_RightMoveObj.SetActive(true);
				m_LeftMoveObj.SetActive(false);
			}
			else
			{
				m_RightMoveObj.SetActive(false);
            	m_LeftMoveObj.SetActive(true);
			}
        }
    }

    /// <summary>
    /// Runs every frame. Flicks are checked first, so a flick that changes m_RankingView is faded
    /// in the same frame; then each alpha moves 0.3 toward its target and is clamped to the range 0
    /// to 1.
    /// </summary>
    private void FadeUpdate()
    {
        SetAllRanking();
        SetMyRanking();

		if (!m_RankingView)
		{
			m_BasePanel.alpha += AddAlpha;
			if (m_BasePanel.alpha >= 1.0f)
			{
				m_BasePanel.alpha = 1.0f;
			}
			m_ListPanel.alpha -= AddAlpha;
			if (m_ListPanel.alpha <= 0.0f)
			{
				m_ListPanel.alpha = 0.0f;
			}
		}
		else
		{
			m_BasePanel.alpha -= AddAlpha;
			if (m_BasePanel.alpha <= 0.0f)
			{
				m_BasePanel.alpha = 0.0f;
			}
			m_ListPanel.alpha += AddAlpha;
			if (m_ListPanel.alpha >= 1.0f)
			{
				m_ListPanel.alpha = 1.0f;
			}
		}
    }

    /// <summary>
    /// The rank, year and month getters return -1 before any successful fetch.
    /// </summary>
    public int GetRank()
    {
        return m_MyRank;
    }

    public int GetYear()
    {
        return m_NowYear;
    }

    public int GetMonh()
    {
        return m_NowMonh;
    }

    public bool IsUserTab()
    {
        return m_UserTabEnable;
    }

    public bool IsOldRank()
    {
        return m_OldRankEnable;
    }

    public int GetUserTabID()
    {
        return m_UserButtonID;
    }

    public int GetGuildTabID()
    {
        return m_GuildButtonID;
    }

    /// <summary>
    /// Reads the slider position from the list helper; _ReOpen passes such a value back through
    /// SetSliderValue.
    /// </summary>
    public float GetSliderValue()
    {
        return m_MonthRanking.GetSliderValue();
    }

    /// <summary>
    /// Builds an error handler that captures retry. It stops both LoadingIcon and WaitIcon, because
    /// callers use one or the other. Choosing No shows a second popup that closes the window,
    /// clears dataContainer.Cm when present and loads the Title scene; choosing Yes invokes retry.
    /// </summary>
    public RpcoderErrorHandler RankingError(System.Action retry)
    {
        return (string errorType, string message, string targetScene, System.Object errorData) =>
            {
                LoadingIcon.Instance.OFF ( new LoadingIcon.OFFState().SetParent (gameObject) );
                WaitIcon.Stop();

                string dispmessage = "通信に失敗しました。" +
                    Global.getErrorCauseString(errorData) + "\nリトライしますか？";
                new PopupMessage.Builder()
                    .setText(dispmessage)
                    .addButton(PopupButton.typeNo,
                    x =>
                    {
                        x.close();
                        new PopupMessage.Builder()
                            .setText("タイトルに戻ります。")
                            .addButton(PopupButton.typeOk,
                            x2 =>
                            {
                                x2.close();
                                close();
                                if (dataContainer.Cm != null)
                                {
                                    dataContainer.Cm.Clear();
                                }
                                UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
                            }
                            )
                            .open();
                        }
                    )
                    .addButton(PopupButton.typeYes,
                        x =>
                        {
                            x.close();
                            retry.Invoke();
                        }
                    )
                    .setErrorPop(true)
                    .open();
            };
    }

	/// <summary>
	/// Shows the numeric error code in a Japanese message; pressing the popup's close button closes
	/// both the popup and this window.
	/// </summary>
	public void CloseError(int nError)
	{
        string dispmessage = "通信エラーが発生しました。(エラー" + nError + ")\nしばらく時間をあけてから\n再度、お試しください。";
		new PopupMessage.Builder ().setText ( dispmessage )
			.addButton ( PopupButton.typeClose,
			x =>
			{
				close();
				x.close();
			}
		).open();
	}

    /// <summary>
    /// Requests user kind btn_id (tab ID 0) for the current month. Only on success does it store
    /// btn_id and redraw that kind, and with log_return set it then leaves the log view. The set
    /// argument becomes the retry action.
    /// </summary>
    private void ClickUserButton(int btn_id, System.Action set, bool log_return = false)
    {
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgMonthRanking(0, btn_id, m_NowYear, m_NowMonh
				, (GvgRankingRes) =>
				{
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if(GvgRankingRes.Rescode == 0)
					{
                        m_NowYear = GvgRankingRes.Year;
                        m_NowMonh = GvgRankingRes.Monh;
                        m_NextYear = GvgRankingRes.NextYear;
                        m_NextMonh = GvgRankingRes.NextMonh;
                        m_PrevYear = GvgRankingRes.PrevYear;
                        m_PrevMonh = GvgRankingRes.PrevMonh;
                        m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
                        m_UserButtonID = btn_id;
                        
                        SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                        ChangeUserButton(m_UserButtonID);

                        if (log_return)
                        {
                            ChangeLog(false);
                        }
					}
					else
					{
						CloseError(GvgRankingRes.Rescode);
					}
				}
				, RankingError(set)
				, () =>
				{
				}
				, WaitIcon.Progress
			)
		);
    }

    /// <summary>
    /// Guild counterpart of ClickUserButton: it sends tab ID 1, stores m_GuildButtonID and redraws
    /// through ChangeGuildButton.
    /// </summary>
    private void ClickGuildButton(int btn_id, System.Action set, bool log_return = false)
    {
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgMonthRanking(1, btn_id, m_NowYear, m_NowMonh
				, (GvgRankingRes) =>
				{
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if(GvgRankingRes.Rescode == 0)
					{
                        m_NowYear = GvgRankingRes.Year;
                        m_NowMonh = GvgRankingRes.Monh;
                        m_NextYear = GvgRankingRes.NextYear;
                        m_NextMonh = GvgRankingRes.NextMonh;
                        m_PrevYear = GvgRankingRes.PrevYear;
                        m_PrevMonh = GvgRankingRes.PrevMonh;
                        m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
                        m_GuildButtonID = btn_id;
                        
                        SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());
                        ChangeGuildButton(m_GuildButtonID);
                        
                        if (log_return)
                        {
                            ChangeLog(false);
                        }
					}
					else
					{
						CloseError(GvgRankingRes.Rescode);
					}
				}
				, RankingError(set)
				, () =>
				{
				}
				, WaitIcon.Progress
			)
		);
    }    

    /// <summary>
    /// Writes the own rank and point to labels 1 and 2 of the current side, and always to
    /// m_OldLabel[4] and [5]; a rank of -1 shows a dash with the rank suffix and an empty point
    /// shows a dash. Then it replaces the list helper's m_ViewList with a new array of the same
    /// length as node_data, so an empty input gives an empty list.
    /// </summary>
    private void SetRankingNodeData(LitJson.CalreTo.GvgMonthRankingSelfContainer my_rank, LitJson.CalreTo.GvgMonthRankingClanContainer[] node_data)
    {
        if (m_UserTabEnable)
        {
            if (my_rank.ranking != -1) {
                m_UserLabel [ 1 ].text = "[ffe400]" + my_rank.ranking.ToString () + "位";
            } else {
                m_UserLabel [ 1 ].text = "[ffe400]-位";
            }
            m_UserLabel[2].text = my_rank.point;
            if (my_rank.point == string.Empty)
            {
                m_UserLabel[2].text = "-";
            }
        }
        else
        {
            if (my_rank.ranking != -1) {
                m_GuildLabel [ 1 ].text = "[ffe400]" + my_rank.ranking.ToString () + "位";
            } else {
                m_GuildLabel [ 1 ].text = "[ffe400]-位";
            }
            m_GuildLabel[2].text = my_rank.point;
            if (my_rank.point == string.Empty)
            {
                m_GuildLabel[2].text = "-";
            }
        }
        if (my_rank.ranking != -1) {
            m_OldLabel [ 4 ].text = "[ffe400]" + my_rank.ranking.ToString () + "位";
        } else {
            m_OldLabel [ 4 ].text = "[ffe400]-位";
        }
        m_OldLabel[5].text = my_rank.point;
        if (my_rank.point == string.Empty)
        {
            m_OldLabel[5].text = "-";
        }

        m_MonthRanking.m_ViewList = new GuildRankingContainer[node_data.Length];
        for (int i = 0; i < node_data.Length; i++)
        {
            m_MonthRanking.m_ViewList[i] = new GuildRankingContainer();
            m_MonthRanking.m_ViewList[i].rank = node_data[i].ranking;
            m_MonthRanking.m_ViewList[i].card_id = node_data[i].leader_card_id;
            m_MonthRanking.m_ViewList[i].army_type = node_data[i].army_type;
            m_MonthRanking.m_ViewList[i].elementType = node_data[i].elementType;
            m_MonthRanking.m_ViewList[i].user_id = node_data[i].user_id;
            m_MonthRanking.m_ViewList[i].clan_id = node_data[i].clan_id;
            // The list point strings go through int.Parse, which throws FormatException for text
            // that is not an integer; the own point, by contrast, is displayed as the raw string.
            m_MonthRanking.m_ViewList[i].point = int.Parse(node_data[i].point);
            m_MonthRanking.m_ViewList[i].user_name = node_data[i].name;
            m_MonthRanking.m_ViewList[i].guild_name = node_data[i].clan_name;
            m_MonthRanking.m_ViewList[i].upgrade_level = node_data[i].upgrade_level;
         }
    }

    /// <summary>
    /// Sets the main title to the current year and month and writes the previous and next month
    /// labels.
    /// </summary>
    private void SetOldRanking()
    {
        //  メインタイトル変更
        m_MainTitleLabel.text = m_NowYear.ToString() + "年" + m_NowMonh.ToString() + "月のランキング";

        // m_PrevYear of -1 means no earlier month is available. The label is then computed locally
        // by stepping back one month (month 1 becomes month 12 of the year before), and the
        // previous-month control is disabled and greyed to RGB 0.5.
        if (m_PrevYear == -1)
        {
            int month = m_NowMonh - 1;
            int year = m_NowYear;

            if (month == 0)
            {
                month = 12;
                year -= 1;
            }

            m_OldLabel[0].text = year.ToString() + "年" + month.ToString() + "月";
            m_OldRankDrawObj[0].GetComponent<BoxCollider>().enabled = false;
            m_OldRankDrawObj[0].transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        }
        else
        {
            m_OldLabel[0].text = m_PrevYear.ToString() + "年" + m_PrevMonh.ToString() + "月";
            m_OldRankDrawObj[0].GetComponent<BoxCollider>().enabled = true;
            m_OldRankDrawObj[0].transform.GetChild(0).GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        m_OldLabel[1].text = m_NextYear.ToString() + "年" + m_NextMonh.ToString() + "月";
    }

    /// <summary>
    /// Captures the side, kind and target month when the button is pressed. The retry closure
    /// therefore requests that same month even if the fields change in the meantime.
    /// </summary>
    private void SetOldRankData(bool next)
    {
        int nTab = 0;
        int nType = m_UserButtonID;
        if (!m_UserTabEnable)
        {
            nTab = 1;
            nType = m_GuildButtonID;
        }

        int nYear = -1;
        int nMonh = -1;
        if (next)
        {
            nYear = m_NextYear;
            nMonh = m_NextMonh;
        }
        else
        {
            nYear = m_PrevYear;
            nMonh = m_PrevMonh;
        }

        
		System.Action old_action = null;
		old_action = (
			() =>
			{
		        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(nTab, nType, nYear, nMonh
						, (GvgRankingRes) =>
						{
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							if(GvgRankingRes.Rescode == 0)
							{
                                m_NowYear = GvgRankingRes.Year;
                                m_NowMonh = GvgRankingRes.Monh;
                                m_NextYear = GvgRankingRes.NextYear;
                                m_NextMonh = GvgRankingRes.NextMonh;
                                m_PrevYear = GvgRankingRes.PrevYear;
                                m_PrevMonh = GvgRankingRes.PrevMonh;
                                m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

                                SetRankingNodeData(GvgRankingRes.RankingSelf[0], GvgRankingRes.RankingListClan.ToArray());

                                // A loaded month with no later month (m_NextYear of -1) returns
                                // the window to the normal view; otherwise it stays in past-month
                                // mode with refreshed labels.
                                if (m_NextYear == -1)
                                {
                                    if (m_UserTabEnable)
                                    {
                                        ChangeTab(m_UserTabEnable);
                                        ChangeUserButton(m_UserButtonID);
                                    }
                                    else
                                    {
                                        ChangeTab(m_UserTabEnable);
                                        ChangeGuildButton(m_GuildButtonID);
                                    }
                                    ChangeOldRank(false);
                                }
                                else
                                {
                                    ChangeOldRank(true);
                                    UpdateOldRankData();
                                }
							}
							else
							{
								CloseError(GvgRankingRes.Rescode);
							}
						}
						, RankingError(old_action)
						, () =>
						{
						}
						, WaitIcon.Progress
					)
				);
			}
		);
		old_action();
    }

	/// <summary>
	/// Switches from the summary panel to the list panel on a flick in either direction. This
	/// happens only while the right arrow is active, which rules out the log view, and only once
	/// the summary panel has fully faded in, so flicks during a fade are ignored.
	/// </summary>
	private void SetAllRanking()
	{
		if (m_RightMoveObj.activeSelf)
		{
			if (m_WindowFlick.IsFlickLeft() || m_WindowFlick.IsFlickRight() )
			{
				if (!m_RankingView && m_BasePanel.alpha >= 0.99f)
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					m_RankingView = true;
					m_RightMoveObj.SetActive(true);
					m_LeftMoveObj.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// A flick on the list window switches back to the summary panel, under the same conditions as
	/// SetMyRankingChange.
	/// </summary>
	private void SetMyRanking()
	{
		if (m_LeftMoveObj.activeSelf)
		{
			if (m_ListWindowFlick.IsFlickRight() || m_ListWindowFlick.IsFlickLeft())
			{
				SetMyRankingChange();
			}
		}
	}

	/// <summary>
	/// Acts only while the list panel is the target and has fully faded in; it then sets the
	/// summary panel as the fade target.
	/// </summary>
	public void SetMyRankingChange()
	{
		if (m_RankingView && m_ListPanel.alpha >= 0.99f)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_RankingView = false;
	        m_RightMoveObj.SetActive(true);
	        m_LeftMoveObj.SetActive(true);
		}
	}
}

/*
 * Opens the game's menu screens by string code and keeps a history of them for back navigation.
 * One static table maps each code to a TRANS_ACTION. Each holds an open action (payload and a
 * flag: true on forward moves, false when Back reopens it), a close action, and a record function
 * that decides during Back and Close whether an earlier history entry stays as the stopping point.
 * Trans runs the open action and appends a TRANS_LOG of code and payload. Back pops entries until
 * a record function keeps one, then reopens it with the flag false; Close runs the current close
 * action and pops the same way without reopening anything. Trans reads the last history entry, so
 * the history needs one before it runs; Reset provides it by seeding HomeTopMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using LitJson.CalreTo;

/// <summary>
/// A single instance, reached through Instance, owns the history and the current codes. The screen
/// table and its lambdas are static and reach that instance through Instance only when they run.
/// </summary>
public class MyPageTransControl {
    /// <summary>
    /// Initialized while the type initializes, ahead of the table, so Instance is already set by
    /// the time any table lambda calls Back or _Trans on it.
    /// </summary>
    private static MyPageTransControl _Instance = new MyPageTransControl();
    /// <summary>
    /// Payload for the UnitStatusParam, LotoUnitStatusParam and MaxUnitStatusParam entries. It
    /// travels as the object argument of Trans and is unboxed there with an explicit cast, so a
    /// payload of any other type fails the cast.
    /// </summary>
    public struct UNIT_STATUS_INFO {
        /// <summary>
        /// MyType, MyIndex and MyRet become the first three arguments of UnitStatusParam.SetParam,
        /// and MyDummy is copied to its m_DummyUser.
        /// </summary>
        public int MyType;
        public long MyIndex;
        public Action MyRet;
        public UserDetailCardContainer MyDummy;
        /// <summary>
        /// Passed on as the fourth SetParam argument only by the UnitStatusParam entry; the two
        /// entries hosted by LotoMenu pass 0 whatever this field holds.
        /// </summary>
        public int status;

        /// <summary>
        /// Card source for a unit opened from the gacha gallery (an owned unit).
        /// </summary>
        public static class GalleryType {
            public const int LOTO = UnitStatusParam.ListType_GetMyUnit;
        }

        /// <summary>
        /// user and status default to null and 0, so a two- or three-argument call leaves
        /// m_DummyUser null and the status argument 0.
        /// </summary>
        public UNIT_STATUS_INFO(int type, long index, Action act , UserDetailCardContainer user = null, int status = 0) {
            this.MyType = type;
            this.MyIndex = index;
            this.MyRet = act;
            this.MyDummy = user;
            this.status = status;
        }
    };

    /// <summary>
    /// Modes of the unit status page: an owned unit shown without its evolution (the card source
    /// UnitStatusParam.ListType_GetMyUnit).
    /// </summary>
    public enum UNIT_STATUS_MODE {
        UNIT_STATUS_MODE_BASIC_STATUS_NO_EVOLUTION = UnitStatusParam.ListType_GetMyUnit,
    }

    /// <summary>
    /// Payload for PartySelectMemberMenu: the deck and the member slot, copied to SelectDeckIndex
    /// and SelectMemberIndex of the member screen.
    /// </summary>
    public struct PARTY_SELECT_INFO {
        public int MyDeckIndex;
        public int MyMemberIndex;

        public PARTY_SELECT_INFO(int deck, int member) {
            this.MyDeckIndex = deck;
            this.MyMemberIndex = member;
        }
    };

    /// <summary>
    /// Payload for LotoMenuID, handed unchanged to LotoMenu.SetFirstMenu as its two arguments; here
    /// the type comes first, while LOTO_ARMY_INFO takes the ID first.
    /// </summary>
    public struct LOTO_INFO {
        public int MyType;
        public int MyID;

        public LOTO_INFO(int type, int id) {
            this.MyType = type;
            this.MyID = id;
        }
    };

    /// <summary>
    /// Payload for the four GvGRanking entries. MyRankId is used as a user ID by
    /// GvGRankingOtherProfile and as a guild ID by the member and emblem entries;
    /// GvGRankingMyProfile reads only MyReturnAct.
    /// </summary>
    public struct GVG_RANKING_INFO {
        public long MyRankId;
        public Action MyReturnAct;

        /// <summary>
        /// ret defaults to null. The return callbacks still assign it to GuildMenuTop.m_ReturnAct,
        /// so with the default that field is null after the Back.
        /// </summary>
        public GVG_RANKING_INFO(long id, Action ret = null) {
            this.MyRankId = id;
            this.MyReturnAct = ret;
        }
    };

    /// <summary>
    /// Payload for GuildSearchResultMenu; each field is copied to the matching result screen
    /// property: SearchMode, SearchWord, Plan and AddLimit.
    /// </summary>
    public struct GUILD_SEARCH_INFO {
        public GuildMenuSearchResult.Mode MyMode;
        public string MyWord;
        public int MyPlan;
        public int MyLimit;

        public GUILD_SEARCH_INFO(GuildMenuSearchResult.Mode mode, string word, int plan, int limit) {
            this.MyMode = mode;
            this.MyWord = word;
            this.MyPlan = plan;
            this.MyLimit = limit;
        }
    };

    /// <summary>
    /// Payload for LotoResultListMenu: the list type to show and the callback stored in
    /// LotoMenuResultList.Retry.
    /// </summary>
    public struct LOTO_RESULTLIST_INFO {
        public LotoMenuResultList.ResultType MyListType;
        public Action MyRetryAction;

        public LOTO_RESULTLIST_INFO(LotoMenuResultList.ResultType type, Action act) {
            this.MyListType = type;
            this.MyRetryAction = act;
        }
    };

    /// <summary>
    /// Payload for LotoAnimMenu, passed field by field to LotoAnimMenu.SetParam in the same order
    /// as this constructor.
    /// </summary>
    public struct LOTO_ANIM_INFO {
        public Action MyReturnAct;
        public LotoMenuResultList.ResultType MyResultType;
        public LotoAnimMenu.LOTO_STONE MyStoneType;
        public int MyTopRarity;
        public Action MyRetry;

        public LOTO_ANIM_INFO(Action ret, LotoMenuResultList.ResultType result, LotoAnimMenu.LOTO_STONE type, int rarity, Action retry) {
            this.MyReturnAct = ret;
            this.MyResultType = result;
            this.MyStoneType = type;
            this.MyTopRarity = rarity;
            this.MyRetry = retry;
        }
    };

    /// <summary>
    /// Payload for PointTradeMenu: the callback given to LotoMenuPointTrade.SetParam.
    /// </summary>
    public struct RETURN_INFO {
        public Action MyReturnAct;

        public RETURN_INFO(Action act) {
            this.MyReturnAct = act;
        }
    };

    /// <summary>
    /// Payload for ArmyLotoMenuTrans: MyID is the argument to LotoMenuArmy.GetInstance, and MyType
    /// becomes StartArmyType on the instance it returns.
    /// </summary>
    public struct LOTO_ARMY_INFO {
        public int MyID;
        public int MyType;

        public LOTO_ARMY_INFO(int id, int type) {
            this.MyID = id;
            this.MyType = type;
        }
    };
    
    /// <summary>
    /// Screen table keyed by the codes given to Trans. During Back and Close, the record function
    /// of an earlier entry receives the node of the entry just after it. Returning true stops the
    /// walk there and makes that earlier entry the destination; false removes it as well. An entry
    /// whose record function returns false unconditionally is never a place where Back or Close
    /// stops.
    /// </summary>
    private static Dictionary<string, TRANS_ACTION> MyTransDictionary = new Dictionary<string, TRANS_ACTION>() {
        {
            "HomeTopMenu",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Most entries follow this shape: pick the sub-screen on a manager with
                    // SetOpenMenu, then hand the manager to MainMenu.OpenManager. This one ignores
                    // both the payload and the forward flag, so a Back to home sets up the same
                    // TopMenu as a forward move.
                    HomeMenuManager.GetInstance().SetOpenMenu(TopMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( HomeMenuManager.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PostMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The screen's own return callback is wired to Back, so leaving it pops this
                    // history entry instead of going to a fixed screen. The assignment replaces
                    // any earlier callback on each open.
                    HomeMenuPost.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuPost.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PresentMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Same Back wiring as PostMenu; the present screen exposes the callback as
                    // m_Return.
                    HomeMenuPresent.GetInstance().m_Return = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuPresent.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance()); 
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "TrophyMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // This entry assigns no return callback; the trophy screen is only selected
                    // and opened.
                    HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuTrophy.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( HomeMenuManager.GetInstance() ); 
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "UserEmblemMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    HomeMenuUserEmblem.GetInstance().m_Return_act = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    // A payload, when given, must be a boxed long user ID. Without one the emblem
                    // screen is given dataContainer.UserBase.user_id.
                    if( obj != null ) {
                        HomeMenuUserEmblem.GetInstance().UserID = (long)obj;
                    }
                    else {
                        HomeMenuUserEmblem.GetInstance().UserID = dataContainer.UserBase.user_id;
                    }
                    HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuUserEmblem.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( HomeMenuManager.GetInstance() ); 
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LoginBonusMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LoginBonusMenu.GetInstance().m_ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    HomeMenuManager.GetInstance().SetOpenMenu(LoginBonusMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( HomeMenuManager.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PanelMissionsMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    HomeMenuPanelMissions.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuPanelMissions.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance()); 
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestWorldMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // DefaultStarting runs on both paths. A forward move clears the quest type and
                    // linked event, sets IsReloadQuestList and turns FastView off. A Back keeps
                    // IsReloadQuestList as it is, turns FastView on and passes false to
                    // SetOpenMenu.
                    QuestMenuWorld.GetInstance().DefaultStarting();
                    if( trans ) { 
                        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                        QuestMenu.GetInstance().LinkEventID = -1;
                        dataContainer.IsReloadQuestList = true;
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = false;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);
                    }
                    else {
                        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                        QuestMenu.GetInstance().LinkEventID = -1;
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);
                    }
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestRenewMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Sets the RENEW quest type on both paths, then opens the world screen like
                    // QuestWorldMenu but without the reload request. Its record function returns
                    // false, so Back and Close never stop on this entry and continue to the one
                    // before it.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RENEW;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenuWorld.GetInstance().DefaultStarting();
                    if( trans ) { 
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = false;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);
                    }
                    else {
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);
                    }
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return false; }
            )
        },
        {
            "QuestAreaMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    // A payload, when present, must be a boxed bool for isMoveStart; null gives
                    // true. Because the payload is stored with the history entry, a Back reapplies
                    // the same value.
                    if( obj != null ) {
                        QuestMenuArea.GetInstance().isMoveStart = (bool)obj;
                    }
                    else {
                        QuestMenuArea.GetInstance().isMoveStart = true;
                    }
                    if( trans ) {
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuArea.GetInstance(), true);
                    }
                    else {
                        // Only a Back calls SetWaitAnim, and it then passes false to SetOpenMenu;
                        // a forward move passes true and skips SetWaitAnim.
                        QuestMenuArea.GetInstance().SetWaitAnim();
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuArea.GetInstance(), false);
                    }
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestMissionMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    // On both paths the area screen is set with false before the mission screen is
                    // set with true, both on QuestMenu.
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuArea.GetInstance(), false);
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuMission.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestFriendMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The friend screen's first SetParam argument is a return path through Back;
                    // the second argument is null. QuestGvGFriendMenu below differs only by using
                    // QUEST_GVG instead of QUEST_START.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenuFriend.GetInstance().SetParam(()=>{
                        MyPageTransControl.Instance.Back();
                    }, null);
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuFriend.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestGvGFriendMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_GVG;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenuFriend.GetInstance().SetParam(()=>{
                        MyPageTransControl.Instance.Back();
                    }, null);
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuFriend.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestConfirmationMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The same confirmation screen as QuestGvGConfirmationMenu; the two differ
                    // only in quest type, QUEST_START here and QUEST_GVG there.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuConfirmation.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "QuestGvGConfirmationMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_GVG;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuConfirmation.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RoundGvGConfirmationMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Opens RoundGvgConfirmation with the QUEST_GVG quest type and no linked
                    // event.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_GVG;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(RoundGvgConfirmation.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StartStoryQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // StartStoryQuestMenu, StartMiniStoryQuestMenu and StartRound1Menu share this
                    // body. They differ only in the start screen given to SetOpenMenu, and all use
                    // QUEST_START with LinkEventID -1.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestStartStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StartMiniStoryQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestStartMiniStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StartRound1Menu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestStartRound1.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "EventQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Until the Quest tutorial flag is set, this entry shows the world map
                    // instead, unless the world map is already current. Example: from HomeTopMenu,
                    // Trans("EventQuestMenu") redirects, so GetNowCode becomes QuestWorldMenu
                    // while the history gains an EventQuestMenu entry. A second
                    // Trans("EventQuestMenu") with a null payload then sees QuestWorldMenu and
                    // takes the else branch. It adds no entry, because the last one already has
                    // that code and payload.
                    if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest) &&
                        MyPageTransControl.Instance.GetNowCode != "QuestWorldMenu")
                    {
                        // On Back, GetNowCode already holds this entry's own code when the action
                        // runs, so while the tutorial flag is unset the guard redirects to the
                        // world map again.
                        MyPageTransControl.Instance._Trans("QuestWorldMenu");
                    }
                    else
                    {
                        // The event screen is stacked on the world map. The world screen is set
                        // with false and FastView on, then QuestMenuEvent is faded in and set with
                        // true, all under QuestMenu.
                        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.EVENT;
                        QuestMenu.GetInstance().LinkEventID = -1;
                        QuestMenuWorld.GetInstance().EventQuestStarting();
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);
                        // A boxed bool payload sets isStartView; null gives true.
                        if (obj != null)
                        {
                            QuestMenuEvent.GetInstance().isStartView = (bool)obj;
                        }
                        else
                        {
                            QuestMenuEvent.GetInstance().isStartView = true;
                        }
                        QuestMenuEvent.GetInstance().FadeIn();
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuEvent.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "HeroQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Same tutorial guard and redirect as EventQuestMenu.
                    if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest) &&
                        MyPageTransControl.Instance.GetNowCode != "QuestWorldMenu")
                    {
                        MyPageTransControl.Instance._Trans("QuestWorldMenu");
                    }
                    else
                    {
                        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                        QuestMenu.GetInstance().LinkEventID = -1;
                        // Built like EventQuestMenu, with HeroQuestStarting and
                        // QuestMenuSelectHero in place of the event calls. FilterClear is true
                        // here and in HeroQuestMenuID, and false in HeroQuestMenuFilterID.
                        QuestMenuWorld.GetInstance().HeroQuestStarting();
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);
                        if (obj != null)
                        {
                            QuestMenuSelectHero.GetInstance().IsStartView = (bool)obj;
                        }
                        else
                        {
                            QuestMenuSelectHero.GetInstance().IsStartView = true;
                        }
                        QuestMenuSelectHero.GetInstance().FilterClear = true;
                        QuestMenuSelectHero.GetInstance().FadeIn();
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuSelectHero.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "HeroQuestMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Like HeroQuestMenu, with three differences when the guard does not redirect:
                    // the world screen is set with true, IsStartView is forced true, and the
                    // payload is a required boxed int for StartUnitID. A null or non-int payload
                    // fails the unboxing cast.
                    if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest) &&
                        MyPageTransControl.Instance.GetNowCode != "QuestWorldMenu")
                    {
                        MyPageTransControl.Instance._Trans("QuestWorldMenu");
                    }
                    else
                    {
                        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                        QuestMenu.GetInstance().LinkEventID = -1;
                        QuestMenuWorld.GetInstance().HeroQuestStarting();
                        MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);
                        QuestMenuSelectHero.GetInstance().StartUnitID = (int)obj;
                        QuestMenuSelectHero.GetInstance().IsStartView = true;
                        QuestMenuSelectHero.GetInstance().FilterClear = true; 
                        QuestMenuSelectHero.GetInstance().FadeIn();
                        QuestMenu.GetInstance().SetOpenMenu(QuestMenuSelectHero.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "HeroQuestMenuFilterID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Unlike HeroQuestMenuID there is no tutorial guard, and FilterClear is false;
                    // the rest of the setup matches it.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenuWorld.GetInstance().HeroQuestStarting();
                    MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);
                    QuestMenuSelectHero.GetInstance().StartUnitID = (int)obj;
                    QuestMenuSelectHero.GetInstance().IsStartView = true;
                    QuestMenuSelectHero.GetInstance().FilterClear = false; 
                    QuestMenuSelectHero.GetInstance().FadeIn();
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuSelectHero.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DailyQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The plain quest entries set LinkEventID to -1; their ID twins, such as
                    // DailyQuestMenuID, take it from the payload instead.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DAILY;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuDailyMission.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DailyQuestMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DAILY;
                    // The payload must be a boxed int event ID. For example,
                    // Trans("DailyQuestMenuID", 12) sets LinkEventID to 12, while DailyQuestMenu
                    // sets -1.
                    QuestMenu.GetInstance().LinkEventID = (int)obj;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuDailyMission.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DropQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // DROP type with no linked event; DropQuestMenuID below is the same except
                    // that LinkEventID comes from a boxed int payload.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DROP;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuDropMission.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DropQuestMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DROP;
                    QuestMenu.GetInstance().LinkEventID = (int)obj;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuDropMission.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StoryQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // StoryQuestMenu and NewStoryQuestMenu both use the STORY type and differ only
                    // in the screen opened.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.STORY;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(StoryQuest.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "NewStoryQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.STORY;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(NewStoryQuest.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "EventTradeMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // EventTradeMenu and DuelEventTradeMenu open under OtherMenu rather than
                    // QuestMenu, and they set no quest type.
                    OtherMenu.GetInstance().SetOpenMenu(EventItemTrade.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
	        "DuelEventTradeMenu", 
	        new TRANS_ACTION( 
	            (obj,trans) => { 
	                OtherMenu.GetInstance().SetOpenMenu(DuelEventTradeMenu.GetInstance(), true);
	                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	            },
	            (obj) => { },
	            (obj) => { return true; }
	        )
	    },
        {
            "StoryQuestMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // StoryQuestMenu with a required boxed int event ID from the payload in place
                    // of -1.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.STORY;
                    QuestMenu.GetInstance().LinkEventID = (int)obj;
                    QuestMenu.GetInstance().SetOpenMenu(StoryQuest.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "MiniStoryQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.MINISTORY;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(MiniStoryQuest.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SuperDailyQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // SuperDailyQuestMenuID below differs from this entry only by taking
                    // LinkEventID from a boxed int payload.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.SUPERDAILY;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(SuperDailyQuestMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SuperDailyQuestMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.SUPERDAILY;
                    QuestMenu.GetInstance().LinkEventID = (int)obj;
                    QuestMenu.GetInstance().SetOpenMenu(SuperDailyQuestMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RaidPrologueMenu",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The raid prologue returns through Back; the quest type is RAID with no
                    // linked event.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    RaidPrologue.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    QuestMenu.GetInstance().SetOpenMenu(RaidPrologue.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RaidMainMenu",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    RaidVersus.GetInstance().m_ReturnThis = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    // A boxed bool payload sets RaidVersus.MyBlack; null gives true. The payload
                    // is kept with the history entry, so a Back to this entry reapplies the same
                    // value.
                    if( obj != null ) {
                        RaidVersus.GetInstance().MyBlack = (bool)obj;
                    } else {
                        RaidVersus.GetInstance().MyBlack = true;
                    }
                    QuestMenu.GetInstance().SetOpenMenu(RaidVersus.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
	        "RaidBossPopMenu",
	        new TRANS_ACTION( 
	            (obj,trans) => { 
	                // Its record function returns false, so Back and Close never stop on
	                // RaidBossPopMenu and continue past it.
	                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;
	                QuestMenu.GetInstance().LinkEventID = -1;
	                QuestMenu.GetInstance().SetOpenMenu(RaidBossPop.GetInstance(), true);
	                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
	            },
	            (obj) => { },
	            (obj) => { return false; }
	        )
	    },
	    {
            "MusouQuestMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.MUSOU;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuMusouMission.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "Round1Menu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.ROUND1;
                    QuestMenu.GetInstance().LinkEventID = -1;
                    QuestMenu.GetInstance().SetOpenMenu(Round1Quest.GetInstance(-1), true);
                    MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
	        "HeroTrialQuestMenu", 
	        new TRANS_ACTION( 
	            (obj,trans) => { 
	                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.HERO_TRIAL;
	                QuestMenu.GetInstance().LinkEventID = -1;
	                QuestMenu.GetInstance().SetOpenMenu(HeroTrialQuestMenu.GetInstance(), true);
	                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
	            },
	            (obj) => { },
	            (obj) => { return true; }
	        )
	    },
        /////////////////////////////////////////////////////////////
        // ギルドコード
        { 
            "GuildSoloMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Screens for users without a clan. A clan_id other than -1 sends the request
                    // to GuildTopMenu through _Trans, forwarding the payload. Example: with
                    // clan_id 5, Trans("GuildMakeMenu") shows the guild top; GetNowCode reads
                    // GuildTopMenu and the history entry stays GuildMakeMenu. GuildTopMenu tests
                    // the same condition the other way, so a redirect makes one hop and does not
                    // bounce back.
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                    }
                    else {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuSoloTop.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildMakeMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                    }
                    else {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuMakeGuild.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildScoutMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                    }
                    else {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuScoutClan.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildSearchMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                    }
                    else {
                        // The search screen gets a return path through Back only when the no-clan
                        // branch runs.
                        GuildMenuSearchGuild.GetInstance().m_ReturnAction = ()=>{
                            MyPageTransControl.Instance.Back();
                        };
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuSearchGuild.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildSearchResultMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                    }
                    else {
                        GuildMenuSearchResult.GetInstance().m_ReturnAction = ()=>{
                            MyPageTransControl.Instance.Back();
                        };
                        // A payload, when given, must be a boxed GUILD_SEARCH_INFO; its four
                        // fields replace the result screen's search settings. Without one, the
                        // settings already on the screen are left as they are.
                        if( obj != null ) {
                            GUILD_SEARCH_INFO param = (GUILD_SEARCH_INFO)obj;
                            GuildMenuSearchResult.GetInstance().SearchMode = param.MyMode;
                            GuildMenuSearchResult.GetInstance().SearchWord = param.MyWord;
                            GuildMenuSearchResult.GetInstance().Plan = param.MyPlan;
                            GuildMenuSearchResult.GetInstance().AddLimit = param.MyLimit;
                        }
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuSearchResult.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildWaitScoutMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                    }
                    else {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuWaitScout.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildTopMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Screens for clan members: a clan_id of -1 sends the request to GuildSoloMenu
                    // instead, forwarding the payload. Most of the clan screens after this one use
                    // the same test.
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuTop.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildBattleMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuBattle.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildScheduleMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        // The schedule needs GvgInfo loaded and gvg_join_flag[0] equal to 1;
                        // otherwise the request falls back to GuildTopMenu, and without a clan to
                        // GuildSoloMenu. Example: clan_id 3 with gvg_join_flag[0] at 0 ends on the
                        // guild top.
                        if ( (dataContainer.GvgInfo != null ) && ( dataContainer.GvgInfo.gvg_join_flag[0] == 1 ) ) 
                        {
                            if ( obj != null ) {
                                // An optional boxed int payload sets CurrentMap; null leaves the
                                // map unchanged.
                                GuildMenuSchedule.GetInstance().CurrentMap = (int)obj;
                            }
                            GuildMenu.GetInstance().SetOpenMenu(GuildMenuSchedule.GetInstance(), true);
                            MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                        }
                        else {
                            MyPageTransControl.Instance._Trans("GuildTopMenu", obj);
                        }
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildScoutToUserMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuClanScoutToUser.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildFacilityMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuFacility.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "MyGuildEmblemMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        // The own guild's emblem uses the user's clan_id as GuildID and sets
                        // ChangeUserList true; GuildEmblemMenuID shows any guild with
                        // ChangeUserList false.
                        GuildMenuGuildEmblem.GetInstance().m_Return_act = ()=>{
                            MyPageTransControl.Instance.Back();
                        };
                        GuildMenuGuildEmblem.GetInstance().GuildID = dataContainer.UserBase.clan_id;
                        GuildMenuGuildEmblem.GetInstance().ChangeUserList = true;
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildEmblemMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // No clan check here: the guild ID comes from a required boxed long payload,
                    // and the return goes through Back.
                    GuildMenuGuildEmblem.GetInstance().m_Return_act = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    GuildMenuGuildEmblem.GetInstance().GuildID = (long)obj;
                    GuildMenuGuildEmblem.GetInstance().ChangeUserList = false;
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildMemberMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenuMember.GetInstance().m_ReturnAct = ()=>{
                            MyPageTransControl.Instance.Back();
                        };
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuMember.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "GuildRecruitUserMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuRecruitUser.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
                
            )
        },
        { 
            "GuildSettingMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    if( dataContainer.UserBase.clan_id != -1 ) {
                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuSetting.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                    }
                    else {
                        MyPageTransControl.Instance._Trans("GuildSoloMenu", obj);
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        { 
            "OtherGuildMemberMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Another guild's members, by a required boxed long guild ID, with no clan
                    // check; the return goes through Back.
                    OtherGuildMemberMenu.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherGuildMemberMenu.GetInstance().GuildID = (long)obj;
                    GuildMenu.GetInstance().SetOpenMenu(OtherGuildMemberMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
                
            )
        },
        /////////////////////////////////////////////////////////////
        // パーティ画面のコード
        {
            "PartySummaryMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The summary is selected first, then isSetCardList is set. A forward move
                    // uses the payload's boxed bool, or true without one; a Back always uses
                    // false. PartyEvolutionMenu, PartyPowerUpMenu and PartySaleMenu apply the same
                    // rule to their screens.
                    PartyMenu.GetInstance().SetOpenMenu(PartyMenuSummary.GetInstance(), true);
                    if( trans ) {
                        if( obj != null ) {
                            PartyMenuSummary.GetInstance().isSetCardList = (bool)obj;
                        }
                        else {
                            PartyMenuSummary.GetInstance().isSetCardList = true;
                        }
                    }
                    else {
                        PartyMenuSummary.GetInstance().isSetCardList = false;
                    }
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PartyFormationMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PartyMenuSelectParty.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    // TopDeckIndex is written only on a forward move, from a boxed int payload or,
                    // without one, from dataContainer.QuestActiveDeckID. On Back it keeps the
                    // value it last had.
                    if( trans ) {
                        if( obj != null ) {
                            PartyMenuSelectParty.GetInstance().TopDeckIndex = (int)obj;
                        }
                        else {
                            PartyMenuSelectParty.GetInstance().TopDeckIndex = dataContainer.QuestActiveDeckID;
                        }
                    }
                    PartyMenu.GetInstance().SetOpenMenu(PartyMenuSelectParty.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PartySelectMemberMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PartyMenu.GetInstance().SetOpenMenu(PartyMenuSelectPartyMember.GetInstance(), true);
                    // The member screen is selected before its indexes are filled in, and both
                    // happen before OpenManager. Without a payload the previous SelectDeckIndex
                    // and SelectMemberIndex remain.
                    if( obj != null ) {
                        PARTY_SELECT_INFO param = (PARTY_SELECT_INFO)obj;
                        PartyMenuSelectPartyMember.GetInstance().SelectDeckIndex = param.MyDeckIndex;
                        PartyMenuSelectPartyMember.GetInstance().SelectMemberIndex = param.MyMemberIndex;
                    }
                    // isResetListPosition follows the forward flag: true when reached by Trans,
                    // false when reopened by Back.
                    if( trans ) {
                        PartyMenuSelectPartyMember.GetInstance().isResetListPosition = true;
                    }
                    else {
                        PartyMenuSelectPartyMember.GetInstance().isResetListPosition = false;
                    }
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "UnitPowerUpMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PowerUpMenu.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    // Requires a boxed long user card ID; the power-up screen returns through
                    // Back.
                    PowerUpMenu.GetInstance().UserCardId = (long)obj;
                    PartyMenu.GetInstance().SetOpenMenu(PowerUpMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PartyEvolutionMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PartyMenu.GetInstance().SetOpenMenu(SelectEvolutionMember.GetInstance(), true);
                    if( trans ) {
                        if( obj != null ) {
                            SelectEvolutionMember.GetInstance().isSetCardList = (bool)obj;
                        }
                        else {
                            SelectEvolutionMember.GetInstance().isSetCardList = true;
                        }
                    }
                    else {
                        SelectEvolutionMember.GetInstance().isSetCardList = false;
                    }
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PartyEvolutionMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Requires a boxed long card ID. SublimationFlg is false here;
                    // SublimationMemberMenuID opens the same EvolutionMember screen with it true.
                    EvolutionMember.GetInstance().UserCardId = (long)obj;
                    EvolutionMember.GetInstance().SublimationFlg = false;
                    PartyMenu.GetInstance().SetOpenMenu(EvolutionMember.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PartyPowerUpMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PartyMenu.GetInstance().SetOpenMenu(SelectPowerUpMember.GetInstance(), true);
                    if( trans ) {
                        if( obj != null ) {
                            SelectPowerUpMember.GetInstance().isSetCardList = (bool)obj;
                        }
                        else {
                            SelectPowerUpMember.GetInstance().isSetCardList = true;
                        }
                    }
                    else {
                        SelectPowerUpMember.GetInstance().isSetCardList = false;
                    }
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "PartySaleMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PartyMenu.GetInstance().SetOpenMenu(SelectSaleManager.GetInstance(), true);
                    if( trans ) {
                        if( obj != null ) {
                            SelectSaleManager.GetInstance().isSetCardList = (bool)obj;
                        }
                        else {
                            SelectSaleManager.GetInstance().isSetCardList = true;
                        }
                    }
                    else {
                        SelectSaleManager.GetInstance().isSetCardList = false;
                    }
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SelectTargetCardMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Requires a boxed int item ID; the target list position is reset on every
                    // open, forward or Back.
                    OtherMenuSelectTargetCard.GetInstance().UseItemID = (int)obj;
                    OtherMenuSelectTargetCard.GetInstance().isResetListPosition = true;
                    PartyMenu.GetInstance().SetOpenMenu( OtherMenuSelectTargetCard.GetInstance(), true );
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SublimationListMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    PartyMenu.GetInstance().SetOpenMenu(SublimationListMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SublimationMemberMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Looks up the card by its boxed long ID and branches on upgrade_level.
                    // Example: a level of 0 or below opens EvolutionMember with SublimationFlg
                    // true; level 2 opens SublimationMemberMenu with the same ID.
                    UserDetailCardContainer card = dataContainer.getUserCardContainer((long)obj);
                    if( card.upgrade_level <= 0 ) {
                        EvolutionMember.GetInstance().UserCardId = (long)obj;
                        EvolutionMember.GetInstance().SublimationFlg = true;
                        PartyMenu.GetInstance().SetOpenMenu(EvolutionMember.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                    }
                    else {
                        SublimationMemberMenu.GetInstance().UserCardId = (long)obj;
                        PartyMenu.GetInstance().SetOpenMenu(SublimationMemberMenu.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RoundGvgFormationMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Same deck index rule as PartyFormationMenu, applied to RoundGvgSelectParty,
                    // which also returns through Back.
                    RoundGvgSelectParty.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    if( trans ) {
                        if( obj != null ) {
                            RoundGvgSelectParty.GetInstance().TopDeckIndex = (int)obj;
                        }
                        else {
                            RoundGvgSelectParty.GetInstance().TopDeckIndex = dataContainer.QuestActiveDeckID;
                        }
                    }
                    PartyMenu.GetInstance().SetOpenMenu(RoundGvgSelectParty.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( PartyMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        /////////////////////////////////////////////////////////////
        // ガチャ画面のコード
        {
            "LotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // LotoMenu entries call the static SetFirstMenu before opening the manager,
                    // rather than SetOpenMenu, and pass -1 where no ID is given.
                    LotoMenu.SetFirstMenu(LotoMenu.Type.NON, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Requires a boxed LOTO_INFO; a null payload fails the unboxing cast.
                    LOTO_INFO param = (LOTO_INFO)obj;
                    LotoMenu.SetFirstMenu(param.MyType, param.MyID);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "TradeMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // SelectPanelNo is left as it is here. NormalTradeMenu, DuelTradeMenu and
                    // TowerTradeMenu set it to 0, 1 and 2 before making the same SetFirstMenu
                    // call.
                    LotoMenu.SetFirstMenu(LotoMenu.Type.TICKET, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "NormalTradeMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenuTrade.GetInstance().SelectPanelNo = 0;
                    LotoMenu.SetFirstMenu(LotoMenu.Type.TICKET, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DuelTradeMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenuTrade.GetInstance().SelectPanelNo = 1;
                    LotoMenu.SetFirstMenu(LotoMenu.Type.TICKET, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "TowerTradeMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenuTrade.GetInstance().SelectPanelNo = 2;
                    LotoMenu.SetFirstMenu(LotoMenu.Type.TICKET, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LotoProductListMenuID",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Opened with MainMenu.OpenMenu rather than OpenManager, as LotoAnimMenu,
                    // LotoResultListMenu, LotoUnitStatusParam, PointTradeMenu and
                    // MaxUnitStatusParam also are. The list ID is a required boxed int.
                    LotoMenuProductList.GetInstance().m_ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    LotoMenuProductList.GetInstance().GachaListID = (int)obj;
                    LotoMenu.GetInstance().SetOpenMenu( LotoMenuProductList.GetInstance(), true );
                    MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LotoAnimMenu",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Sets MyListRenew on LotoMenu on every open; SetParam runs only when a
                    // payload is given. The record function returns false, so Back and Close never
                    // stop on the animation.
                    LotoMenu.GetInstance().MyListRenew = true;
                    if( obj != null ) {
                        LOTO_ANIM_INFO param = (LOTO_ANIM_INFO)obj;
                        LotoAnimMenu.GetInstance().SetParam(param.MyReturnAct, param.MyResultType, param.MyStoneType, param.MyTopRarity, param.MyRetry);
                    }
                    LotoMenu.GetInstance().SetOpenMenu(LotoAnimMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return false; }
            )
        },
        {
            "LotoResultListMenu",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The return goes through Back, and the list position is reset on every open
                    // before the payload is applied.
                    LotoMenuResultList.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    LotoMenuResultList.GetInstance().ResetListPosition();
                    if( obj != null ) {
                        LOTO_RESULTLIST_INFO param = (LOTO_RESULTLIST_INFO)obj;
                        // Unboxing gives a copy, so switching ScratchBeforeAnim to
                        // ScratchAfterAnim changes only what is shown now. The stored payload
                        // keeps ScratchBeforeAnim, and the switch happens again on each Back to
                        // this entry; a forward move keeps the type as given.
                        if(!trans && param.MyListType == LotoMenuResultList.ResultType.ScratchBeforeAnim){
                            param.MyListType = LotoMenuResultList.ResultType.ScratchAfterAnim;
                        }
                        LotoMenuResultList.GetInstance().ListType = param.MyListType;
                        LotoMenuResultList.GetInstance().Retry = param.MyRetryAction;
                    }
                    LotoMenu.GetInstance().SetOpenMenu(LotoMenuResultList.GetInstance(), true);
                    MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (node) => { 
                    // Record function, called with the entry after this result list. If that entry
                    // is an animation or another result list, this one is dropped too. For
                    // example, after a retry the history reads result list, LotoAnimMenu, result
                    // list, and a Back passes all three.
                    if (node.Value.MyTransCode == "LotoAnimMenu" || node.Value.MyTransCode == "LotoResultListMenu"){
                        return false;
                    }
                    // Reads LastTransCode, the code of the last forward move that added an entry,
                    // rather than the node passed in. After Trans("LotoUnitStatusParam") from the
                    // list, a Back therefore stops here.
                    if (MyPageTransControl.Instance.LastTransCode == "LotoUnitStatusParam") 
                    { return true; }
                    switch (node.Value.MyTransCode){
                        // チャットを起動した場合はレコード可能
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            // For a chat entry that follows, the result list is kept only while
                            // LotoMenu's game object is active; anything else reaching the final
                            // return drops it.
                            if (LotoMenu.hasInstance.gameObject.activeSelf){
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                    return false; 
                }
            )
        },
        {
            "LotoUnitStatusParam",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Same unit status screen as the UnitStatusParam entry, but hosted by
                    // LotoMenu; a null payload leaves the screen's earlier parameters in place.
                    if( obj != null ) {
                        UNIT_STATUS_INFO param = (UNIT_STATUS_INFO)obj;
                        // The status argument is 0 here whatever the payload's status field holds.
                        UnitStatusParam.GetInstance().SetParam(param.MyType, param.MyIndex, param.MyRet, 0);
                        UnitStatusParam.GetInstance().m_DummyUser = param.MyDummy;
                    }
                    LotoMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);
                    MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (node) => { 
                    // Record function: this entry stays a stopping point only when a chat screen
                    // follows it while LotoMenu's object is active; any other following screen
                    // drops it.
                    switch (node.Value.MyTransCode){
                        // チャットを起動した場合はレコード可能
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            if (LotoMenu.hasInstance.gameObject.activeSelf){
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                    return false; 
                }
            )
        },
        {
            "PointTradeMenu",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // An optional boxed RETURN_INFO whose callback is given to
                    // LotoMenuPointTrade.SetParam.
                    if( obj != null ) {
                        RETURN_INFO param = (RETURN_INFO)obj;
                        LotoMenuPointTrade.GetInstance().SetParam(param.MyReturnAct);
                    }
                    LotoMenu.GetInstance().SetOpenMenu(LotoMenuPointTrade.GetInstance(), true);
                    MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (node) => { 
                    switch (node.Value.MyTransCode){
                        // チャットを起動した場合はレコード可能
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                        // Besides the chat screens, a following MaxUnitStatusParam also keeps the
                        // point trade as a stopping point while LotoMenu's object is active.
                        // Example: Back from MaxUnitStatusParam pushed over PointTradeMenu stops
                        // on the point trade.
                        case "MaxUnitStatusParam":
                            if (LotoMenu.hasInstance.gameObject.activeSelf){
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                    return false; 
                }
            )
        },
        {
            "MaxUnitStatusParam",
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Same body as LotoUnitStatusParam; only the record function differs.
                    if( obj != null ) {
                        UNIT_STATUS_INFO param = (UNIT_STATUS_INFO)obj;
                        UnitStatusParam.GetInstance().SetParam(param.MyType, param.MyIndex, param.MyRet, 0);
                        UnitStatusParam.GetInstance().m_DummyUser = param.MyDummy;
                    }
                    LotoMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);
                    MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (node) => { 
                    // Record function: kept only when the entry after it is PointTradeMenu and the
                    // point trade's object is active.
                    switch (node.Value.MyTransCode){
                        case "PointTradeMenu":
                            if (LotoMenuPointTrade.hasInstance.gameObject.activeSelf){
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                    return false; 
                }
            )
        },
        {
            "BeginnerSULotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // From here on, each plain lottery code passes -1 to SetFirstMenu and its ID
                    // twin passes a required boxed int. For example, Trans("LimitLotoMenuID", 30)
                    // calls SetFirstMenu(LotoMenu.Type.LIMIT, 30).
                    LotoMenu.SetFirstMenu(LotoMenu.Type.BEGINNER_SU, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "BeginnerSULotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.BEGINNER_SU, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LimitLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.LIMIT, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LimitLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.LIMIT, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.FRIEND, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.FRIEND, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RareLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.RARE, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RareLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.RARE, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "MedalLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.MEDAL, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "EventLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.EVENT, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "EventLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.EVENT, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "KillerLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.KILLER, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "KillerLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.KILLER, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ArmyLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.ARMY, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ArmyLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.ARMY, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ArmyLotoMenuTrans", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // An optional LOTO_ARMY_INFO sets StartArmyType on the instance that
                    // GetInstance(MyID) returns. The screen then selected is the one GetInstance()
                    // returns with no argument, and LotoMenu is opened with OpenManager.
                    if( obj != null ) {
                        LOTO_ARMY_INFO param = (LOTO_ARMY_INFO)obj;
                        LotoMenuArmy.GetInstance(param.MyID).StartArmyType = param.MyType;
                    }
                    LotoMenu.GetInstance().SetOpenMenu(LotoMenuArmy.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ElementLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.ELEMENT, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ElementLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.ELEMENT, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ScratchLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.SCRATCH, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ScratchLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.SCRATCH, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LotoScratchAnimMenu", 
            new TRANS_ACTION( 
                (obj,trans) => {
                    // Only hands LotoMenu to OpenManager; no sub-screen or first menu is chosen
                    // here.
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "LotoScratchCardMenu", 
            new TRANS_ACTION( 
                (obj,trans) => {
                    // The scratch card screen is hosted by OtherMenu, not LotoMenu.
                    OtherMenu.GetInstance().SetOpenMenu(ScratchCardMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StepUpLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.STEPUP, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StepUpLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.STEPUP, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FortuneLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.FORTUNE, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FortuneLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.FORTUNE, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SelectLotoMenu", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.SELECT, -1);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SelectLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    LotoMenu.SetFirstMenu(LotoMenu.Type.SELECT, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "BoxLotoMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // The payload must be a boxed int; it becomes the second SetFirstMenu argument
                    // with type BOX.
                    LotoMenu.SetFirstMenu(LotoMenu.Type.BOX, (int)obj);
                    MainMenu.GetInstance().OpenManager( LotoMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        /////////////////////////////////////////////////////////////
        // その他画面のコード
        {
            "OtherTopMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The entries from here open sub-screens of OtherMenu in the usual order:
                    // SetOpenMenu first, then OpenManager.
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuTop.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ItemMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Sets IsListPositonReset on every open, forward or Back.
                    OtherMenuItem.GetInstance().IsListPositonReset = true;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuItem.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ArtifactMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // ArtifactMenu and AbillityMenu return through Back via their ReturnAction
                    // field.
                    ArtifactMenu.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenu.GetInstance().SetOpenMenu(ArtifactMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "AbillityMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    AbillityMenu.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenu.GetInstance().SetOpenMenu(AbillityMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "GardenMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    
                    GardenMenu.GetInstance().m_ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenu.GetInstance().SetOpenMenu(GardenMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RuleMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // OtherMenuRule takes its Back-based return path through SetReturnAct rather
                    // than a field.
                    OtherMenuRule.GetInstance().SetReturnAct( ()=>{
                        MyPageTransControl.Instance.Back();
                    } );
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuRule.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "CardListMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuCardList.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DownloadMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuDownload.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "HowToPlayMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuHowToPlay.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "MyProfileMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenuProfile.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfile.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "BlockListMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The block and favourite lists both return through Back and set
                    // ResetListPosition on every open.
                    OtherMenuProfileBlockList.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenuProfileBlockList.GetInstance().ResetListPosition = true;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfileBlockList.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FavListMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenuProfileFavList.GetInstance().ReturnAction = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenuProfileFavList.GetInstance().ResetListPosition = true;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfileFavList.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "OtherProfileMenuID", 
            new TRANS_ACTION(
                (obj,trans) => {
                    // Requires a boxed long user ID, stored as m_UserID; the return goes through
                    // Back.
                    FriendProfile.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    FriendProfile.GetInstance().m_UserID = (long)obj;
                    OtherMenu.GetInstance().SetOpenMenu(FriendProfile.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (node) => { 
                    // Record function: node.Previous is this profile's own entry and node is the
                    // one after it. If the next entry is a profile of the same user, compared by
                    // unboxed ID, this entry is dropped too. Example: FriendListMenu, then profile
                    // 42, then profile 42 again: a Back lands on FriendListMenu. With 42 then 7, a
                    // Back from 7 stops at 42.
                    if(node.Previous.Value.MyTransCode == node.Value.MyTransCode){
                        if ((long)node.Previous.Value.MyTransObject == (long)node.Value.MyTransObject){
                            return false;
                        }
                    }
                    return true; 
                }
                
            )
        },
        {
            "StoryMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // StoryMenu leaves IsStartMode as it was; the four view entries below set
                    // MainStory, EventStory, RaidStory or CollaboStory before making the same
                    // call.
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "StoryViewMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.MainStory;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "EventViewMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.EventStory;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "RaidViewMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.RaidStory;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "CollaboViewMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.CollaboStory;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SerialCodeMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuSerialCode.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SettingMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuSetting.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriend.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendConsentMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The friend consent screen returns through Back; the other friend screens
                    // here get no return callback.
                    OtherMenuFriendConsent.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                    };
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendConsent.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendIDSearchMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendIDSearch.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendListMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendList.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "FriendRequestMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The request list sets ResetListPosition on every open.
                    OtherMenuFriendRequest.GetInstance().ResetListPosition = true;
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendRequest.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "ShopMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The shop takes its Back-based return path through SetReturnAct.
                    ShopMenu.GetInstance().SetReturnAct( ()=>{
                        MyPageTransControl.Instance.Back();
                    } );
                    OtherMenu.GetInstance().SetOpenMenu(ShopMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "UnitStatusBadge",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Casts the payload to UserDetailCardContainer; a null payload passes the cast
                    // and is stored as null.
                    UnitStatusBadge.GetInstance().m_CardData = (UserDetailCardContainer)obj;
                    OtherMenu.GetInstance().SetOpenMenu(UnitStatusBadge.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "UnitStatusParam",
            new TRANS_ACTION(
                (obj,trans) => {
                    if( obj != null ) {
                        UNIT_STATUS_INFO param = (UNIT_STATUS_INFO)obj;
                        // Unlike the two LotoMenu-hosted entries, this one passes the payload's
                        // status on to SetParam.
                        UnitStatusParam.GetInstance().SetParam(param.MyType, param.MyIndex, param.MyRet, param.status);
                        UnitStatusParam.GetInstance().m_DummyUser = param.MyDummy;
                    }
                    OtherMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "UnitStatusAbillity",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Same payload rule as UnitStatusBadge: the card container is cast from the
                    // payload and stored in m_CardData.
                    UnitStatusAbillity.GetInstance().m_CardData = (UserDetailCardContainer)obj;
                    OtherMenu.GetInstance().SetOpenMenu(UnitStatusAbillity.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DispatchMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The dispatch entries use DispatchMenu as their manager, with DispatchTop as
                    // the first screen.
                    DispatchMenu.GetInstance().SetOpenMenu(DispatchTop.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( DispatchMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DispatchDetail",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Requires a DispatchInfo payload; the detail screen returns through Back via
                    // SetReturnAct.
                    DispatchDetail.GetInstance().SetDispatchInfo((DispatchInfo)obj);
                    DispatchDetail.GetInstance().SetReturnAct(() => { MyPageTransControl.Instance.Back(); });
                    DispatchMenu.GetInstance().SetOpenMenu(DispatchDetail.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( DispatchMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DispatchConfirmationMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    DispatchMenu.GetInstance().SetOpenMenu(DispatchAreaConfirmation.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( DispatchMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
	        "HeroTrialSmeltingMenu", 
	        new TRANS_ACTION( 
	            (obj,trans) => { 
	                OtherMenu.GetInstance().SetOpenMenu(HeroTrialSmeltingMenu.GetInstance(), true);
	                MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
	            },
	            (obj) => { },
	            (obj) => { return true; }
	        )
		},
        /////////////////////////////////////////////////////////////
        // チャット
        {
            "ChatMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Chat opens as an extra manager through AddManager, and its close action
                    // removes it with SubManager; Close is what runs that action. ChatMenu itself
                    // leaves Global.MainChatMenuTab unchanged.
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.NONE);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    // Record function: an entry followed by any chat screen is dropped, so a run
                    // of chat entries collapses. Example: with PartySummaryMenu, ChatMenu and
                    // GuildChatMenu in the history, Close runs GuildChatMenu's SubManager and
                    // drops both chat entries. It stops at PartySummaryMenu without reopening it.
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "GuildChatMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Each chat tab entry stores its tab number before opening the chat: 0 here, 1
                    // for help, 2 for the battle log, 3 for rooms and 4 for the room list.
                    Global.MainChatMenuTab = 0;
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_LOG);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "GuildHelpChatMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    Global.MainChatMenuTab = 1;
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_HELP);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "GuildBattleLogMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    Global.MainChatMenuTab = 2;
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_BATTLELOG);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "ChatRoomMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    Global.MainChatMenuTab = 3;
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_LOG);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "ChatRoomListMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    Global.MainChatMenuTab = 4;
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_LIST);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "ChatRoomCreateMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Room creation sets no tab number, like ChatMenu.
                    ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_CREATE);
                    MainMenu.GetInstance().AddManager( ChatMenu.GetInstance() );
                },
                (obj) => {
                    MainMenu.GetInstance().SubManager( ChatMenu.GetInstance() );
                },
                (obj) => { 
                    switch(obj.Value.MyTransCode){
                        case "ChatMenu":
                        case "GuildChatMenu":
                        case "GuildHelpChatMenu":
                        case "GuildBattleLogMenu":
                        case "ChatRoomMenu":
                        case "ChatRoomListMenu":
                        case "ChatRoomCreateMenu":
                            return false;
                    }
                    return true;
                }
            )
        },
        {
            "GvGRankingMyProfile",
            new TRANS_ACTION(
                (obj,trans) => {
                    // All four GvGRanking entries require a boxed GVG_RANKING_INFO. The callback
                    // calls Back first, then restores GuildMenuTop.m_ReturnAct from the payload
                    // captured when this entry opened.
                    GVG_RANKING_INFO param = (GVG_RANKING_INFO)obj;
                    OtherMenuProfile.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                        GuildMenuTop.GetInstance().m_ReturnAct = param.MyReturnAct;
                    };
                    OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfile.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "GvGRankingOtherProfile",
            new TRANS_ACTION(
                (obj,trans) => {
                    // Shows another user's profile, using MyRankId as the user ID.
                    GVG_RANKING_INFO param = (GVG_RANKING_INFO)obj;
                    FriendProfile.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                        GuildMenuTop.GetInstance().m_ReturnAct = param.MyReturnAct;
                    };
                    FriendProfile.GetInstance().m_UserID = param.MyRankId;
                    OtherMenu.GetInstance().SetOpenMenu(FriendProfile.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "GvGRankingOtherMemberMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Shows another guild's members, using MyRankId as the guild ID.
                    GVG_RANKING_INFO param = (GVG_RANKING_INFO)obj;
                    OtherGuildMemberMenu.GetInstance().m_ReturnAct = ()=>{
                        MyPageTransControl.Instance.Back();
                        GuildMenuTop.GetInstance().m_ReturnAct = param.MyReturnAct;
                    };
                    OtherGuildMemberMenu.GetInstance().GuildID = param.MyRankId;
                    GuildMenu.GetInstance().SetOpenMenu(OtherGuildMemberMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
                
            )
        },
        {
            "GvGRankingEmblemMenuID", 
            new TRANS_ACTION( 
                (obj,trans) => { 
                    // Shows another guild's emblem with ChangeUserList false; it matches
                    // GuildEmblemMenuID apart from the return callback.
                    GVG_RANKING_INFO param = (GVG_RANKING_INFO)obj;
                    GuildMenuGuildEmblem.GetInstance().m_Return_act = ()=>{
                        MyPageTransControl.Instance.Back();
                        GuildMenuTop.GetInstance().m_ReturnAct = param.MyReturnAct;
                    };
                    GuildMenuGuildEmblem.GetInstance().GuildID = param.MyRankId;
                    GuildMenuGuildEmblem.GetInstance().ChangeUserList = false;
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( GuildMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DuelMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    DuelMenu.GetInstance().SetOpenMenu(DuelTopMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( DuelMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DuelMenuConfirmation",
            new TRANS_ACTION(
                (obj,trans) => {
                    // A boxed int payload sets IsSparring: 1 gives true, and any other value, such
                    // as 0 or 2, gives false; null leaves it unchanged.
                    if( obj != null ) {
                        dataContainer.IsSparring = ((int)obj == 1);
                    }
                    // When the confirmation object is already active, Begin runs on it; the screen
                    // is then set under DuelMenu with false.
                    if( DuelMenuConfirmation.GetInstance().gameObject.activeSelf ) {
                        DuelMenuConfirmation.GetInstance().Begin();
                    }
                    DuelMenu.GetInstance().SetOpenMenu(DuelMenuConfirmation.GetInstance(), false);
                    MainMenu.GetInstance().OpenManager( DuelMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DuelHistoryMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    DuelMenu.GetInstance().SetOpenMenu(DuelHistoryMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( DuelMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DuelSelectPartyMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    // The optional boxed int payload is stored in dataContainer.IsTower, with 0
                    // when absent. With 0 the party screen is hosted by DuelMenu; any other value,
                    // such as 1, hosts the same screen under TowerMenu. The payload is kept with
                    // the history entry, so a Back restores the same host.
                    int IsDuelTowerType = 0;
                    
                    if( obj != null ) {
                        IsDuelTowerType = (int)obj;
                    }
                    dataContainer.IsTower = IsDuelTowerType;
                    
                    if( dataContainer.IsTower == 0 ) {
                        DuelMenu.GetInstance().SetOpenMenu(DuelSelectPartyMenu.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( DuelMenu.GetInstance() );
                    }
                    else {
                        TowerMenu.GetInstance().SetOpenMenu(DuelSelectPartyMenu.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager( TowerMenu.GetInstance() );
                    }
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "DuelEventMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    DuelMenu.GetInstance().SetOpenMenu(DuelEventTopMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( DuelMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "TowerTopMenu",
            new TRANS_ACTION(
                (obj,trans) => {
                    TowerMenu.GetInstance().SetOpenMenu(TowerTopMenu.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( TowerMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "TowerMenuConfirmation",
            new TRANS_ACTION(
                (obj,trans) => {
                    TowerMenu.GetInstance().SetOpenMenu(TowerMenuConfirmation.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( TowerMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "OpeningMovie",
            new TRANS_ACTION(
                (obj,trans) => {
                    // OpeningMovieWindow.GetInstance is given null, and the window is hosted by
                    // OtherMenu.
                    OtherMenu.GetInstance().SetOpenMenu(OpeningMovieWindow.GetInstance(null), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        {
            "SupportUnitTop",
            new TRANS_ACTION(
                (obj,trans) => {
                    OtherMenu.GetInstance().SetOpenMenu(SupportUnitTop.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager( OtherMenu.GetInstance() );
                },
                (obj) => { },
                (obj) => { return true; }
            )
        },
        /////////////////////////////////////////////////////////////
    };
    /// <summary>
    /// Navigation history, oldest first; Last is the current entry. Each entry holds the code and
    /// payload given to Trans or Set, so Back reopens a screen with the same payload object.
    /// </summary>
    private LinkedList<TRANS_LOG> MyTransLog = new LinkedList<TRANS_LOG>();
    
    public static MyPageTransControl Instance {
        get { return _Instance; }
    }
    
    /// <summary>
    /// Code of the last Trans that added a history entry, or HomeTopMenu after Reset; Back, Close,
    /// Set and TransCanceled leave it unchanged. LotoResultListMenu's record function reads it.
    /// </summary>
    public string LastTransCode {
        get {
            return MyLastTransCode;
        }
    }
    
    /// <summary>
    /// Code of the screen actually shown. Trans sets it, or _Trans on a redirect, and Back sets it
    /// to the landing entry; Close and Reset leave it unchanged.
    /// </summary>
    public string GetNowCode {
        get {
            return MyNowTransCode;
        }
    }
    
    /// <summary>
    /// Code of the entry before the current one, or an empty string when the current entry is the
    /// only one. It reads MyTransLog.Last, so the history must hold at least one entry.
    /// </summary>
    public string GetPreviousCode {
        get {
            LinkedListNode<TRANS_LOG> prevNode = MyTransLog.Last.Previous;
            if (prevNode == null){
                return string.Empty;
            }
            return prevNode.Value.MyTransCode;
        }
    }
    
    /// <summary>
    /// Starts a fresh history holding only HomeTopMenu with no payload. HomeTopMenu's record
    /// function always returns true, so walks in Back and Close stop at it. The current code is
    /// left as it was.
    /// </summary>
    public void Reset() {
        GameData.DebugLog = string.Format( "[CLEAR]" );
        MyTransLog.Clear();
        MyTransLog.AddLast( new TRANS_LOG("HomeTopMenu", null) );
        MyLastTransCode = "HomeTopMenu";
    }
    
    /// <summary>
    /// Appends an entry without running any action or changing the current or last codes; unlike
    /// Trans, it does not skip a repeat of the current entry.
    /// </summary>
    public void Set( string code, object obj = null ) {
        GameData.DebugLog = string.Format( "[SET]{0}", code );
        MyTransLog.AddLast( new TRANS_LOG(code, obj) );
    }
    
    /// <summary>
    /// Forward move. The code must be a table key; its open action runs with the payload and trans
    /// true.
    /// </summary>
    public void Trans( string code, object obj = null ) {
        GameData.DebugLog = string.Format( "[TRANS]{0}", code );
        if( MyTransDictionary.ContainsKey( code ) ) {
            // The action still sees the previous screen through GetNowCode. A redirect through
            // _Trans inside the action sets it to the screen actually shown; otherwise it is set
            // to the requested code afterwards. The history keeps the requested code either way.
            MyTransRedirected = false;
            MyTransDictionary[code].MyTransAction( obj, true );
            if( !MyTransRedirected ) {
                MyNowTransCode = code;
            }
            LinkedListNode<TRANS_LOG> obLinkNode = MyTransLog.Last;
            // A new entry is added unless the current one has the same code and the very same
            // payload reference, with both null counting as the same. Each call boxes a value
            // payload anew, so two Trans("LotoMenuID", info) calls add two entries, while two
            // Trans("ItemMenu") calls add one. LastTransCode changes only when an entry is added.
            if( obLinkNode.Value.MyTransCode != code || obLinkNode.Value.MyTransObject != obj ) {
                MyTransLog.AddLast( new TRANS_LOG(code, obj) );
                MyLastTransCode = code;
            }
        }
        else {
            // An unknown code only logs an error; the history and the current code are left
            // unchanged.
            Debug.LogError ("TRAND CODE ERROR!");
        }
    }
    
    /// <summary>
    /// Drops the newest entry without reopening anything or changing the current code; it reads
    /// Last.Value first, so the history must not be empty.
    /// </summary>
    public void TransCanceled() {
        GameData.DebugLog = string.Format( "[TRANS CANCEL]{0}", MyTransLog.Last.Value.MyTransCode );
        MyTransLog.RemoveLast();
    }
    
    /// <summary>
    /// Does nothing while MyMainMenu is unset or its isBackAction is false.
    /// </summary>
    public void Back() {
        if( MyMainMenu == null || !MyMainMenu.isBackAction ) {
            return;
        }
        LinkedListNode<TRANS_LOG> obLinkNode = MyTransLog.Last;
        // With HomeTopMenu current, or only one entry in the history, there is nothing to go back
        // to, and the popup below asks about returning to the title scene.
        if (obLinkNode != null && obLinkNode.Previous != null) {
            // ホーム画面の場合はトップホームメニューに行く
            if (obLinkNode.Value.MyTransCode != "HomeTopMenu") {
                GameData.DebugLog = string.Format( "[BACK FROM]{0}", obLinkNode.Value.MyTransCode );
                bool bRetTrans = false;
                string strTransCode;
                // Each pass asks the record function of the entry below the top whether that entry
                // stays, then removes the top. Example: with HomeTopMenu, QuestRenewMenu and
                // QuestAreaMenu, QuestRenewMenu's function returns false, so QuestAreaMenu is
                // removed. HomeTopMenu's function then returns true and QuestRenewMenu is removed
                // too, leaving HomeTopMenu.
                do {
                    obLinkNode = MyTransLog.Last;
                    strTransCode = obLinkNode.Previous.Value.MyTransCode;
                    GameData.DebugLog = string.Format( "[BACK CHECK]{0}", strTransCode );
                    bRetTrans = MyTransDictionary[strTransCode].MyIsRecordFunction( obLinkNode );
                    MyTransLog.RemoveLast();
                } while(!bRetTrans);
                string strNextCode = MyTransLog.Last.Value.MyTransCode;
                GameData.DebugLog = string.Format( "[BACK TO]{0}", strNextCode );
                // The current code is set before the action runs, so guards that read GetNowCode
                // see the landing code. The action receives the stored payload and trans false;
                // the landing entry stays in the history and no entry is added.
                MyNowTransCode = strNextCode;
                MyTransDictionary[strNextCode].MyTransAction( MyTransLog.Last.Value.MyTransObject, false );
                return;
            }
        }
        // Confirmation popup with a No button and a Yes button; only Yes has an action.
        new PopupMessage.Builder().setTitle("確認").setText("タイトル画面に戻りますか？")
            .addButton(PopupButton.typeNo)
            .addButton(PopupButton.typeYes, (x) => {
                x.close();
                // On Yes the popup closes, dataContainer.Cm is cleared when it is non-null, and
                // the Title scene loads in place of the current one.
                if (dataContainer.Cm != null){
                    dataContainer.Cm.Clear();
                }
                SceneManager.LoadScene("Title");
            }).open();
    }
    
    /// <summary>
    /// Unlike Back, Close does not check MyMainMenu and runs the current entry's close action with
    /// its payload first. It neither reopens the entry it stops at nor changes the current code.
    /// For most entries the close action is empty; the chat entries use it to remove ChatMenu with
    /// SubManager.
    /// </summary>
    public void Close() {
        LinkedListNode<TRANS_LOG> obLinkNode = MyTransLog.Last;
        if (obLinkNode != null) {
            if (obLinkNode.Value.MyTransCode != "HomeTopMenu") {
                Action<object> actBack = MyTransDictionary[obLinkNode.Value.MyTransCode].MyCloseAction;
                actBack (obLinkNode.Value.MyTransObject);
                bool bRetTrans = false;
                string strNextCode;
                // Same walk as in Back: the top entry is removed on each pass, and the walk stops
                // once the record function of the entry below it returns true.
                do {
                    obLinkNode = MyTransLog.Last;
                    strNextCode = obLinkNode.Previous.Value.MyTransCode;
                    bRetTrans = MyTransDictionary[strNextCode].MyIsRecordFunction( obLinkNode );
                    GameData.DebugLog = string.Format( "[CLOSE]{0}", obLinkNode.Value.MyTransCode );
                    MyTransLog.RemoveLast();
                } while (!bRetTrans);
                return;
            }
        }
        // Same title-scene confirmation as in Back, reached when the current entry is HomeTopMenu
        // or the history is empty.
        new PopupMessage.Builder().setTitle("確認").setText("タイトル画面に戻りますか？")
            .addButton(PopupButton.typeNo)
            .addButton(PopupButton.typeYes, (x) => {
                x.close();
                if (dataContainer.Cm != null){
                    dataContainer.Cm.Clear();
                }
                SceneManager.LoadScene("Title");
            }).open();
    }
    
    /// <summary>
    /// Redirect used inside open actions. It makes the target the current code and runs the
    /// target's open action with trans true, but adds no entry, so the entry that Trans records
    /// afterwards keeps the requested code.
    /// </summary>
    private void _Trans( string code, object obj = null ) {
        GameData.DebugLog = string.Format( "[_TRANS]{0}", code );
        if( MyTransDictionary.ContainsKey( code ) ) {
            MyNowTransCode = code;
            // Tells the enclosing Trans not to overwrite the current code once the action returns.
            MyTransRedirected = true;
            Action<object, bool> actTrans = MyTransDictionary[code].MyTransAction;
            actTrans( obj, true );
        }
        else {
            Debug.LogError ("TRAND CODE ERROR!");
        }
    }
    
    /// <summary>
    /// Runs a code's close action with a null payload and leaves the history untouched; an unknown
    /// code throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    private void _Back( string code, object obj = null ) {
        GameData.DebugLog = string.Format( "[_BACK]{0}", code );
        Action<object> actBack = MyTransDictionary[code].MyCloseAction;
        actBack ( null );
    }
    
    /// <summary>
    /// Backing field of GetNowCode; null until the first Trans, _Trans or Back sets it.
    /// </summary>
    private string MyNowTransCode;
    private string MyLastTransCode;
    /// <summary>
    /// Cleared by Trans before it runs an action and set by _Trans; true after the action means it
    /// redirected.
    /// </summary>
    private bool MyTransRedirected;
    
    /// <summary>
    /// Gate for Back, assigned outside this class; while it is null, Back returns at once.
    /// </summary>
    public MainMenu MyMainMenu;
    
    /// <summary>
    /// One table row: the open action, the close action and the record function for a code.
    /// </summary>
    private struct TRANS_ACTION {
        /// <summary>
        /// Called with the payload and true by Trans and _Trans, and with the stored payload and
        /// false by Back.
        /// </summary>
        public Action<object, bool> MyTransAction;
        /// <summary>
        /// Run only by Close, with the stored payload, and by _Back, with null.
        /// </summary>
        public Action<object> MyCloseAction;
        /// <summary>
        /// Receives the history node just above this row's entry; true keeps this entry as the
        /// stopping point of a Back or Close walk.
        /// </summary>
        public Func<LinkedListNode<TRANS_LOG>, bool> MyIsRecordFunction;
        
        public TRANS_ACTION( Action<object, bool> transAct, Action<object> backAct, Func<LinkedListNode<TRANS_LOG>, bool> recFunc ) {
            MyTransAction = transAct;
            MyCloseAction = backAct;
            MyIsRecordFunction = recFunc;
        }
    };
    
    /// <summary>
    /// One history entry: the code and the payload object exactly as given to Trans or Set.
    /// </summary>
    private struct TRANS_LOG {
        public string MyTransCode;
        public object MyTransObject;
        
        public TRANS_LOG( string code, object obj ) {
            MyTransCode = code;
            MyTransObject = obj;
        }
    };
}

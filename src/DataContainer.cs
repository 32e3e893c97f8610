///--------------------------------------------------------------------------------
/// DataContainer.cs
///	
/// データ格納用クラス 
///--------------------------------------------------------------------------------
using UnityEngine;
using System;
using System.Collections;
using LitJson.CalreTo;
using System.Security.Cryptography;
using Ionic.Zip;
using LotoMenuDataContainers;

public static class dataContainer
{
#if !DOWNLOAD_ASSETBUNDLE
	public static readonly bool TutorialSkip = false;
#else
	public static readonly bool TutorialSkip = false;
#endif
	public static readonly bool EnableVerboseDebugLog = true;	// DEBUG.Log出力の有効化
	
	public static readonly int DefaultFPS = 30;		// FPS

	// 画面サイズ
	public const int ScreenWidth = 1136;
	public const int ScreenHeight = 640;
	public const int ScreenMinimumWidth = 960;

	// WWWタイムアウト時間
	public const int WWW_TIMEOUT = 10;

	// 管理メール
	public const string MANAGEMENT_MAIL = "support@game.example";

	// 内部開発サーバー
	public const string IN_DEVELOP_SERVER = "http://192.168.24.218:10180";
	public const string IN_DEVELOP_SERVER2 = "http://192.168.24.219:10280";
	public const string IN_DEVELOP_SERVER3 = "http://192.168.24.217:10380";
	public const string IN_DEVELOP_SERVER4 = "http://192.168.24.219:10480";
	public const string IN_DEVELOP_SERVER6 = "http://192.168.24.218:10680";
	public const string IN_PREV_SERVER = "http://192.168.24.217:10580";		// プレビュー
	public const string IN_STAGING_SERVER = "http://203.0.113.1";		// ステージング
	public const string IN_IXVIVEL_SERVER = "http://192.168.24.208";

	// デバッグ用の接続先
	public const string OUT_TEST_SERVER = "http://203.0.113.2/summon";	//  デバッグ用サーバー

	// 公開用サーバー
	public const string OUT_STAGING_SERVER = "http://203.0.113.3";
	public const string OUT_PRODUCTION_SERVER = "http://game.example";
	public const string OUT_PRODUCTION_DIRECT_SERVER = "http://203.0.113.4";
	public const string RAID_REWARD_PAGE_URL = "webview_html/event/raid_reward.php";
	public const string EXRTA_DETAIL_PAGE_URL = "webview_html/event/extra.php";
    public const string SCRATCH_PAGE_URL = "webview_html/event/scratch.php";
	public const string STORY_PAGE_URL = "webview_html/event/story.php";
    public const string ROUND1_INFO_URL = "webview_html/event/collabo/round1.php";

    public const string ASSETBUNDLE_IOS = "/lordeno_data_5/AssetBundle/ios/";
    public const string ASSETBUNDLE_ANDROID = "/lordeno_data_5/AssetBundle/android/";
    public const string ASSETBUNDLE_PC = "/lordeno_data/AssetBundle/PC/";
	public const string LAYOUT_IOS = "/lordeno_data_5/layout/";
	public const string LAYOUT_ANDROID = "/lordeno_data_5/layout/";
	public const string LAYOUT_PC="/lordeno_data/layout/";

	public const string IN_DEVELOP_ASSETBUNDLE = "http://192.168.24.217:10390";
	public const string IN_DEVELOP_ASSETBUNDLE2 = "http://192.168.24.219:10290";
	public const string IN_DEVELOP_ASSETBUNDLE3 = "http://192.168.24.217:10390";
	public const string IN_DEVELOP_ASSETBUNDLE4 = "http://192.168.24.219:10490";
	public const string IN_DEVELOP_UNITY5 = "http://192.168.24.218:10690";	        // Unity5
	public const string IN_PREV_ASSETBUNDLE = "http://192.168.24.217:10590";		// プレビュー
	public const string IN_STAGING_ASSETBUNDLE = "http://203.0.113.1:10080";	// ステージング
	public const string OUT_TEST_ASSETBUNDLE = "http://203.0.113.2";			// テスト
	public const string OUT_PRODUCTION_ASSETBUNDLE = "http://cdn.game.example";
	public const string OUT_PRODUCTION_DIRECT_ASSETBUNDLE = "http://203.0.113.5";

	public static string BaseURL = OUT_PRODUCTION_SERVER;
	
	// データの展開先 (AssetBundle)
	public static string serverUrl = "http://cdn.game.example/lordeno_data_5/AssetBundle/android/";	// ダウンロード先
	public static string layoutUrl = "http://cdn.game.example/lordeno_data_5/layout/";
	
	public static readonly int ClientVer = 73;	// クライアントバージョン
	public static int ServerVer = 0;
	
	public const string MENTENANCE_URL  =   "http://info.example/mainte/metaInfo.json";		//本番MetaURL
	public static string MaintenaceMessage = "";
	
	// 情報ページ関連定数
	public const string DEVELOP_INFO_ADDRESS = "http://192.168.24.217:40080/";	// 開発環境
	public const string TEST_INFO_ADDRESS = "http://203.0.113.2/";			// テスト環境
	public const string PRODUCTION_INFO_ADDRESS = "http://info.example/";		// 本番環境
	
	public static  string InfoURL = PRODUCTION_INFO_ADDRESS;	// 読み込みページURL
	
	public const string NEWS_INFO_PAGE_URL = "webview_html/event/info_top.php";			// お知らせ情報ページ
	public const string NEWS_INFO_TITLE_PAGE_URL = "webview_html/event/news.php";			// "お知らせ"タイトル情報ページ
	public const string INPUT_CODE_PAGE_URL = "webview_html/code.php";						// 特典コード入力ページ
	public const string HELP_TOP_PAGE_URL = "webview_html/help_top.html";					//ヘルプTOPページ
	public const string HELP_CONTACT_PAGE_URL = "cms/help/12.php";							// お問い合わせページ
	public const string RULE_PAGE_URL = "webview_html/rules.html";							// 利用規約
	public const string LAW_PAGE_URL = "webview_html/law.html";								// 特定商取引法
	public const string POLICY_PAGE_URL = "webview_html/policy.html";						// プライバシーポリシー
	public const string PAYMENT_PAGE_URL = "webview_html/payment.html";						// 支払い
	public const string CREDIT_PAGE_URL = "webview_html/credit.html";						// クレジット
	
	public const string GVG_REWARD_URL = "webview_html/event/gvg_ranking_reward.php";
	public const string DUEL_INFO_URL = "webview_html/event/duel_info.php";
	public const string DUEL_REWARD_URL = "webview_html/event/duel_reward.php";
	public const string OPENING_MOVIE_URL = "webview_html/op/opening.html";
	
	public const string DUEL_EVENT_INFO_URL = "webview_html/event/duel_event_info.php";
	public const string DUEL_EVENT_RANKING_URL = "webview_html/event/duel_event_ranking.php";
	public const string DUEL_EVENT_CP_URL = "webview_html/event/duel_event_cp.php";
	
	public const int DEVELOP_SERVER_VER = 1000;						//開発接続時に必ずサーバーバージョンを上げる	
	
	public static int ResourceVer = 0;	// ローカルに入っているリソースのバージョン
	
	// 通信関連
	public static ConnectManager Cm = null;
	public static CalreTo.LordeNo.Connecter Con = null;
	public static bool Connecting = false;
	public static RSACryptoServiceProvider Rsa = null;
	public static string EncodedPublicKey = string.Empty;
	
	// 個人情報
	public static string AccountID = "-1";
	public static long UserID = -1L;
	
	// デバイス情報
	public static string Deviceinfo = string.Empty;
	public static int Devicetype = -1;
	
	// ログ関連
	public static string RootPath = string.Empty;
	public static string DebugLog = string.Empty;
	public static string DebugLogFileName = "dlog";
	
	//GameService
	public const int GAME_SERVICE_FIRST = 0;
	public const int GAME_SERVICE_IN = 1;
	public const int GAME_SERVICE_OUT = 2;
	public static int GameService = GAME_SERVICE_FIRST;
	
	public static string XUIResourceURL = "";	// layoutダウンロード先
	
	// 公開データ
	public static string Username = string.Empty;
	public static UserBaseContainer UserBase = null;
	public static UserDetailCardContainer[] UserCardList = null;
	public static UserDeckContainer[] UserDeckList = null;
	public static UserItemContainer[] UserItemList = null;
	public static int UnitMax = 200;
	public static UserBadgeContainer[] UserBadgeList = null;
	public static AbilityContainer[] UserAbilityList = null;
	public static DateTime UpdateUserBaseTime = new DateTime();
	public static float UpdateUserBaseLp = 0f;
	public static System.Collections.Generic.List<UserLimitData> UserLimitList = null;
	public static bool IsReloadUserCardList = true;
	public static bool IsReloadQuestList = true;
	public static int[] CardParamIndexList = null;
	public static int CardParamIndex = 0;
	public static string BestSupportUserName = string.Empty;
	public static int SupportCount = 0;
	public static int SupportFp = 0;
	public static LoginDataContainer FirstLoginData = null;
	public static UserSettingContainer UserSetting = null;
	public static string[] VisitedList = null;
	public static bool PlayedNavVoice4news = false;
	public static int NumPresent = 0;
	public static int NumTrophy = 0;
	public static int NumFriendRequest = 0;
	public static int NumNotice = 0;
	public static int BufPresent = 0;
	public static int BufTrophy = 0;
	public static int BufFriendRequest = 0;
	public static int BufNotice = 0;
	public const string GvgGetSupportAnswerLastCheckDate = "1970-01-01 00:00:00";	// クイック出撃を利用したサポート回答チェックを行った時刻の初期化値
	public static UserListContainer[] UserList = null;
	public static int FriendListCapacity = 0;
	public static UserProfileContainer Profile = null;
	public static ClanListContainer ProfileClan = null;
	public static int IsBlocked = 0;
	public static int IsFavorite = 0;
	public static int IsFriend = 0;
	public static int IsFriendRequested = 0;
	public static bool IsGetAbility = false; //フレンド申請先でアビリティ展開するかどうかの使い回しフラグ
	public static AbilityContainer FriendAbility = null; //フレンド画面でのアビリティの検査と表示に使う
	public static PaymentItemContainer[] PaymentItemList = null;
 	public static HelpPageListContainer MyHelpPageListContainer = null;
	public static int ShopSaleMode = 0;
	public static HomeSaleButtonContainer MyHomeSaleButtonContainer = null;
	
	public static DbResNovelChar[] NovelChar = null;
	public static UnityEngine.Texture[] NewStoryQuestItem = null;
	
	public static int GachaNewJuel = 0;		// ガチャ中に増えた魔石
	public static int GachaNewMoney = 0;	// ガチャ中に増えたゴールド
	public static int GetSummonPoint = 0;   // バトルリザルトの交換ポイント獲得
	public static long SummonPointTimeLimit = 0;
	
	// ユニット属性補正
	public static int up_unit_element;
	public static float up_unit_percent;
	public static int down_unit_element;
	public static float down_unit_percent;
	
	// バトルリザルトの獲得量
	public static int GetExp;
	public static int GetMoney;
	public static int GetOrb;
	public static int GetAp;
	public static int GetJuel;
	public static int GetTicket;
	public static int CollaborationType;
	
	public static DbResUserExpTable[] UserExpTbl = null;	// ユーザー経験値テーブル
	public static DbResCardExpTable[] ExpTbl = null;		// 影響レベル経験値テーブル
	
	public enum QuestType
	{
		Normal,			// 通常クエスト(召喚の儀)
		Expert,			// エクストラクエスト(精霊の儀)
		Story,			// ストーリークエスト(Noexistence)
		Drop,			// ドロップクエスト(Flyort)
		Daily,			// デイリークエスト(戦乱の地)
		SuperDaily,		// 強デイリー
		RaidPrologue,	// レイドイベント(オープニング)
		RaidMain,		// レイドイベント(メイン)
		Hero,			// ヒロイン編
		HeroTrial,		// ヒロイン編
		GVG,			// ギルド同士の戦い
		Musou,			// 救援クエスト
		Round1,			// 潜入調査
		MiniStory,		// 黒の聖杯
        NewStory,       // レイドストーリー
	};
	
	public static string[] WorldPaths = null;
	public static System.Collections.Generic.List<QuestMapContainer>[] QuestList = null;
	public static System.Collections.Generic.List<QuestMapContainer>[] QuestListEx = null;
	public static EventQuestContainer[] Guerrillalist = null;		// レイド対戦用(FLYORT)
	public static EventQuestContainer[] Dailylist = null;			// 戦乱の地(DAILY QUEST)
	public static EventQuestContainer[] Storylist = null;	// 物語クエスト
	public static EventQuestContainer[] Droplist = null;			// ドロップクエスト
	public static EventQuestContainer[] RaidQuestList = null;		// レイドイベント（オープニング）クエスト一覧
	public static EventQuestContainer[] Round1Quest = null;			// 潜入調査
	public static EventQuestGroupContainer[] MiniStoryQuest = null;	// ミニストーリークエスト
	public static EventQuestContainer CurrentEventQuest = null;		// プレイするイベントクエスト
	public static int QuestFirstView = 0;
	public static CardQuestContainer CurrentCardQuest = null;		// ガチャから出撃
	public static int LoadXmlCount = 0;	// クエストリスト作成回数
	public static int LastPlayWorld = -1;
	public static int LastPlayMap = -1;
	
	public static QuestMapData[] WorldMapData = null;				// ワールドマップ用ローカルデータ
	public static int WorldMapOffSet = 0;							// ワールドマップデータページ番号
	
	public static int MiniQuestIndex = 0;           				// ミニストーリークエストIndex
	public static long Tapped_date = -1L;
	public static long PlayedNewsNavVoice_date = -1L;
	
	public static DateTime GvgSupportListGetTime = DateTime.MinValue;	// ギルド情報取得時間
	public static SupportUserListContainer[] SupportUserList = null;
	public static SupportUserListContainer SupportUser = null;
	
	public static int QuestWorldSelectId = 0;
	public static int QuestMapSelectId = 0;
	public static int QuestAreaSelectId = 0;
	public static int QuestDataSelectId = 0;
	public static int QuestRankSelectId = 0;
	public static int QuestActiveDeckID = 0;
	public const int DECK_CARD_MAX = 4;		// デッキ1つのカード枚数
	public static int QuestExSelect = 0;
	public static int DailySelectId = -1; // デイリークエスト用
	public static int DailySelectDifficulty = 0;
	public static QuestType QuestTypeID = QuestType.Normal;
	public static int IsStoryQuest = 0;
	public static bool IsNewStoryQuest = false; // レイド後の派生ストーリー
	public static int SelectNewStoryQuest = 0;
	public static int ActiveNewStoryQuest = 0;
	
	public static int EventQuestSelectId = 0;
	public static int EventQuestDataSelectId = 0;
	public static int EventQuestRankSelectId = 0;
	
	public static int[] SelectAreaMode = new int[5];
	
	public static StoryContainer[] NormalNovelList = null;			// 通常クエスト用物語データ
	public static StoryContainer[] EventNovelList = null;			// イベントクエスト用物語データ（レイド以外）
	public static StoryContainer[] RaidNovelList = null;			// レイドイベントクエスト用物語データ
	public static StoryContainer[] CollaboNovelList = null;			// 異世界クエスト用物語データ
	public static string Noveldata = string.Empty;					// データが有るnovel/***.xleteの***
	
	public static UserBattleCardContainer[] QuestCardList = null;
	public static EnemyContainer[] QuestEnemyList = null;
	public static BossContainer[] QuestBossList = null;
	public static long[] QuestDeckList = null;
	public static UserItemContainer[] QuestItemList = null;
	public static UserBadgeContainer[] QuestBadgeList = null;		// クエストで得られる記録証
	public static MasterCardContainer[] QuestGetCardList = null;
	
	public static GameObject RaidTPObject = null;
	public static RaidBossContainer CurrentRaidBoss = null;
	
	public static int QuestCost = 0;
	public static int QuestCostSp = 0;
	public static int RaidRescode = 0;
	
	public static RaidInfoContainer CommonRaidInfo = null;
	public static StoryEventInfoContainer CommonStoryInfo = null;
	public static float LastGetCommonStoryInfo = 0f;
	public static int RaidDamage = 0;
	public static UserCardBoostContainer[] RaidBoostCard = null;
	public static int IsEncountRaid = 0;
	public static bool IsJustClearPrologue = true;
	
	public static int CurrentMusouType = -1;
	public static HelpMemberBattleCardContainer[] MusouHelpMemberList = null;
	public static UserCardBoostContainer[] MusouBoostCard = null;
	public static MusouInfoContainer MusouInfo = null;
	
	public static float BPLastGetTime = 0f;	// バトルポイント取得時間
	
	public static DailyInfoContainer DailyInfo = null;
	
	public static float CurrentPostIndexRecv = 0.0f;  // 最後に読んだプレゼントNO.
	public static float CurrentPostIndexSend = 0.0f;  // 最後に読んだプレゼントNO.
	
	// 記録証合成用アイテム
	public static BadgeItemContainer    BadgeCompositionItem = null;		// 記録証合成用アイテム
	public static int                   BadgeCompositionItemMaxNum = 0;     // 記録証合成用アイテムの最大数
	
	// ガチャ関連   
	public static GachaListContainer[]  GachaList = null;
	public static GachaPartsContainer[]  GachaParts = null;
	public static System.Collections.Generic.List<UserLimitData>  GachaLimitList = null;
	public static System.Collections.Generic.List<ScratchPannelContainer>  ScratchPannelList = null;
	public static System.Collections.Generic.List<ScratchPannelContainer>  ScratchedPannel = null;
	public static System.Collections.Generic.List<ScratchPannelContainer>  ScratchCompItem = null;
	public static int   ScratchNum = 0;
	public static int   NextScratchNum = 0;
	public static string   ScratchCompMessage = "";
	public static LotoTab[]   LotoTabs = null;
	public static System.Collections.Generic.List<LotoPrefab>   LotoPrefabs = null;
	public static LotoWebView[]   LotoWebViews = null;
	public static System.Collections.Generic.List<LotoData>   LotoDatas = null;

	public static MasterCardContainer[] GachaCardList = null;
	public static UserDetailCardContainer[] GachaResultList = null;
	public static PresentContainer[] GachaBonusItem = null;
	
	public static string SearchID = "ココをタップして入力！";
	public static string SendMessage = "ココをタップして入力！";
	public static long ChatRoomId = -1L;
	
	private static System.Collections.Generic.List<long>  HelpAnswered = new System.Collections.Generic.List<long>();
	private static System.Collections.Generic.List<long>  HelpNotAnswered = new System.Collections.Generic.List<long>();
	
	public static ChatBalloonContainer Balloon = null;
	
	public static string ChatOffset = "0";
	
	public static string SearchWord = "";
	public static bool IsType0 = true;
	public static bool IsType1 = true;
	public static bool IsType2 = true;
	public static bool IsType3 = true;

	public static string ChatRoomName = "";
	public static string ChatRoomInfo = "";
	public static int ChatRoomType = 0;
	
	public static MissionGroupContainer[] MissionGroupContainer = null;
	
	public static ShopItemContainer[] ShopItemList = null;
	public static ShopMedalContainer[] ShopMedalList = null;
	
	public static DuelShopItemContainer[] DuelShopItemList = null;
	public static TowerShopItemContainer[] TowerShopItemList = null;
	public static TowerShopItemContainer[] TowerShopTreeList = null;
	public static TowerShopItemContainer[] TowerShopManaList = null;
	
	public static DuelShopMedalContainer[] DuelShopMedalList = null;
	public static TowerShopMedalContainer[] TowerShopMedalList = null;

	public static DuelShopCardContainer[] DuelShopCardList = null;

	//召喚ポイント交換用
	public static GachaPointShopItemContainer[] SummonPointShopItemList = null;
	
	public static MasterCardContainer EvolutionAfterCard = null;
	public static UserDetailCardContainer[] ResultCardList = null;
	
	public static string[] PayoutIds = null;
	public static int NumPaybackTicket = 0;
	public static int PayoutMoney = 0;
	
	// 進化演出用
	public static int EvolutionState = 0;
	public static int isLvupAbility = 0;
	public static bool isGeneration = false;

	// ギルドクエスト用
	public static ClanContainer ClanTop = null;
	public static ClanBaseContainer ClanBase = null;
	public static ClanEquipContainer[] ClanEquipList = null;
	public static ClanMemberContainer[] ClanMemberList = null;
	public static GvgResultContainer GvgResult = null;
	public static LayoutClanTopContainer ClanTopLayout = null;
	public static ClanListContainer[] ClanRecruitList = null;		// ポップアップ候補一覧
	public static ClanListContainer[] ClanScoutList = null;			// ポップアップ推薦者一覧
	public static ClanRecruitUserListContainer[] ClanRecruitUserList = null;		// ポップアップ候補一覧
	public static ClanScoutUserListContainer[] ClanScoutUserList = null;			// ポップアップ推薦者一覧
	
	public static GvgInfoContainer GvgInfo = null;				// ギルド情報
	public static DateTime GetGvgInfoTime = DateTime.MinValue;	// ギルド情報取得時間
	
	public static ClanMemberBattleCardContainer[] ClanMemberCardList = null;
	
	public static int GvgQuestAction = 0;							// バトル上限
	public static long GvgQuestTargetId = -1L;						// 攻撃対象ID
	public static int GvgBoostSp = 0;								// 行動力強化
	public static string[] AttackApStr = null;						// 攻撃に必要なAP
	public static int[] AttackAp = null;							// 攻撃に必要なAP
	
	private static int[,] GvgRoundDeck = new int[3, DECK_CARD_MAX];
	
	public static DateTime[] GvgSkillEndTime = new DateTime[2];
	public static int[] GvgSkillMaxTime = new int[2];

	public static GvgSkillInfoContainer GvgSkillInfo = null;
	public static BattleMessageContainer[] BattleMessage;
	public static GvgStateInfoContainer GvgStateInfo;
	
	public static string GvgGetSupportAnswerChatId = "1";
	
	// ギルドバトル記録
	public static ClanEquipBattleContainer ClanEquipBattle = null;
	public static ClanEquipBattleContainer ClanEquipBattleEnemy = null;
	
	// クエスト演出用
	public static DbResQuest QuestInfo = null;
	public static string MapXml = null;
	public static string FormationXml = null;
	public static string UnitAffinityXml = null;
	
	public static StoryEvent2DropContainer[] NewStoryQuestDrop = null;
	
	// デュエル用
	public static DuelTopSelfContainer DuelTopSelf;
	public static DuelTopMatchingContainer DuelTopMatching;
	public static DuelTopEnemyContainer DuelSelectUser;
	public static int DuelSelectIdx;
	public static UserDetailCardContainer DuelEnemyUnitInfo;
	public static bool DuelNewRecord;
	public static bool DuelGetReward;
	public static DuelEventContainer DuelEvent;
	public static float DPLastGetTime = 0f;
	public static PresentContainer[] DuelReward = null;
	public static DuelParamContainer DuelParam = null;
	public static int FromMainmenu = 0;
	
	// 図鑑用
	public static ZukanDetailCardContainer[] ZukanCardList = null;
	public static CardQuestContainer[] ZukanCardQuestList = null;
	
	// ガチャ結果用
	public static GachaDetailCardContainer[] GachaUnitParamContainer = null;
	
	public static int   IsSelectEmblemIcon = -1;   // お知らせまでのパスにエンブレムを入れるか（１以外スルー）
	public static int   UserSetEmblem = 0;
	public static int   GuildSetEmblem = 0;
	
	// ポップアップ
	public static bool IsPopupReviewWindow = false;

	//クライアント側で使用する表示文章定数
	public class HelpMessageContainer
	{
		public string Post;		//プレゼント
		public string Present;	//プリセント
		public string Partner;	//プレイヤー
		public string UnitList;		//ユニット一覧
		public string PartyUnitSelect;	//パーティユニット選択
		public string PartyEdit;	//パーティ編成
		public string UnitPowerUp;		//ユニット強化
		public string UnitEvolution;	//ユニット進化
		public string UnitSell;	//ユニット売却
		public string ItemUse;	//アイテム使用
		public string ArtifactList;	//記録証一覧
		public string UnitEquitList;	//ユニット装備一覧
		public string ArtifactTakeOffList;	//記録証外し一覧
		public string ArtifactPowerUpList;	//記録証強化一覧
		public string ArtifactSellList;		//記録証売却一覧
		public string FavoriteUserList;			//お気に入りユーザー一覧
		public string BlockUserList;			//ブロックリスト一覧
		public string UserEmblemList;			//個人エンブレム一覧
		public string GuildEmblemList;			//ギルドエンブレム一覧
		public string FriendList;				//フレンド一覧
		public string FriendRequestList;		//フレンド申請一覧
		public string FriendApprovalList;		//フレンド承認一覧
		public string PictureBook;		//図鑑
		public string AbilitylList;			//アビリティ一覧
		public string AbilityEquitList;		//アビリティ装備一覧
		public string AbilityTakeOffList;	//アビリティ外し一覧
		public string AbilityPowerUpList;	//アビリティ強化一覧
	}
	public static HelpMessageContainer MyHelpMessageContainer = null;
	
	private static UserDetailCardContainer[] m_ExtraDeck = null;
	private static int[,] m_UserDeck = new int[9,DECK_CARD_MAX];

	public static GardenTreeContainer[] GardenTreeList = null;
	public static GardenManaContainer[] GardenManaList = null;
	
	public static int GvGActiveDeck = 0;
	public static GvgAdjustParamContainer GvgAdParam = null;
	
	// タワー用
	public static TowerSelfContainer TowerSelf = null;
	public static TowerEnemyContainer TowerEnemy = null;
	public static bool IsTowerWin = false;	// ミニゲーム終了後の戦闘リザルトか
	public static int IsTower = 0;			// ダメージ計算用
	public static int TowerPowerUp = 0;		// 塔のパワーアップ

	public static int m_VoiceScene = -1;                //voice再生シーン変数

	//TVのチャットコントローラーグローバルアクセス用Bool
	public static bool m_isChat = false;
	public static bool m_isWeb = false;

	// 処理分岐用
	public static bool m_isPanelMissionTurtrial = true;	// パネルミッション中のチュートリアル分岐
	
	public static TrooperParameter TrooperParam = null;	// パーティ画面遷移用

	// ランサー演出用
	public static LancerParameter LancerParam = null;

	// フレンド選択型対戦
	public static bool IsSparring = false;
	public static SupportDeckContainer[] SparringDeck = null;
	public static long SparringUserId;
	public static long SparringChatId;
	
	public static System.Collections.Generic.List<SupportDeckContainer> SupportDeckList = new System.Collections.Generic.List<SupportDeckContainer>();
	public static int SupportEditType = 0;
	public static int SupportEditIndex = 0;

	public static int StorySkip = -1;

	public static int NewTrophy = 0;
	
	public static bool IsGvgFriendList = false;
	
	public static int AwakeItemTargetId = 0;
	
	public static string DuelRewardString = null;
	
	public static void addDebugLog(string str)
	{
		System.DateTime now = System.DateTime.Now;

		DebugLog += now.ToString("[yyyy-MM-dd HH:mm:ss]") + str + "\n";
		
		// 一定の長さを超えたら末尾だけ残す
		if (DebugLog.Length > 72*16)
		{
			DebugLog = DebugLog.Substring(DebugLog.Length-1024, 1024);	// 1024
		}
	}

	public static void saveDebugLog()
	{
		Debug.Log("saveDebugLog " + DebugLog);
		string path = RootPath + "/" + DebugLogFileName;
		System.IO.File.Delete(path);
		System.IO.File.WriteAllText(path,DebugLog);
	}

	public static IEnumerator uploadDebugLog()
	{
		string adminFile = RootPath + "/" + DebugLogFileName;
		string log = string.Empty;
		string upload_url = "http://game.example/UploadDebugLog";
		
		if(System.IO.File.Exists(adminFile))
		{
			var fileData = System.IO.File.ReadAllBytes(adminFile);
			log = System.Text.Encoding.UTF8.GetString(fileData);
			System.IO.File.Delete(adminFile);
		}
		else
		{
			yield break;
		}
		
		
		WWWForm form = new WWWForm();
		form.AddField("disp_id", UserBase == null ? string.Empty: UserBase.disp_id.ToString());
		form.AddField("log", log);
		Debug.Log("uploadDebugLog " + upload_url);
		WWW www = new WWW(upload_url, form.data, form.headers);
		yield return www;	
	}
	
	public static IEnumerator uploadUserProgress(int progress_id)
	{
		string upload_url = "http://game.example/UploadUserProgress";				// 製品

		WWWForm form = new WWWForm();
		form.AddField("progress_id", progress_id.ToString());
		form.AddField("user_id", UserID.ToString());
		form.AddField("pub_key",EncodedPublicKey);
	
		Debug.Log("uploadUserPrgress " + upload_url);
		WWW www = new WWW(upload_url, form.data, form.headers);
		yield return www;	
	}

	
	public static long GeneralTime      = -1L;
	public static long GetGeneralTimeLocaltime = -1L;

	public static IEnumerator setGeneralTime()
	{
		WWW www = new WWW( BaseURL + "/GetServerTime");
		yield return www;

		if( www.error == null)
		{
			GeneralTime = long.Parse(www.text);
			GetGeneralTimeLocaltime = getLocalTime();
		}

		yield return null;
	}
	
	public static long getLocalTime()
	{
		DateTime origin = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		System.TimeSpan timeSpan = System.DateTime.Now.ToUniversalTime() - origin;
		return (long)timeSpan.TotalSeconds;
	}
	
	public static long getLocalTimeMs()
	{
		DateTime origin = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		System.TimeSpan timeSpan = System.DateTime.Now.ToUniversalTime() - origin;
		return (long)timeSpan.TotalMilliseconds;
	}
	
	public static void SetUserBase(UserBaseContainer user_base)
	{
		if(UserBase != null && user_base != null)
		{
			if (UserBase.rank < 10 && user_base.rank >= 10)
			{
				IsPopupReviewWindow = true;
			}
		}
		
		UserBase = user_base;
		if (UserBase != null)
		{
			UpdateUserBaseTime = System.DateTime.Now;
			UpdateUserBaseLp = UserBase.hp;
			
			// LP回復時間をクライアント側で設定する
			if(UserBase.hp<UserBase.max_hp&&UserBase.recovery_time==0)
			{
				UserBase.recovery_time =  300000;
				UserBase.comp_recovery_time = (int)(UserBase.max_hp - UserBase.hp) * UserBase.recovery_time;
				Debug.Log("LP回復時間をクライアント側で設定しています......");
			}
			
			// プッシュ通知の設定
			Global.LPRecTimeNotification();
		}
	}
	
	// ジャイアントギルドバトル
	public static void SetGvgInfo(GvgInfoContainer gvg_info)
	{
		GvgInfo = gvg_info;
		GetGvgInfoTime = System.DateTime.Now;
	}
	
 	public static bool IsGVGTime(int round)
	{
		if(GvgInfo == null) return false;
		if(GvgInfo.gvg_time_start == null) return false;
		if(round >= GvgInfo.gvg_time_start.Length) return false;
		if(GvgInfo.gvg_time_end == null) return false;
		if(round >= GvgInfo.gvg_time_end.Length) return false;
		
		long now = (long)System.DateTime.Now.TimeOfDay.TotalMilliseconds;
		long gvgtimeStart = (long)GetGvgInfoTime.TimeOfDay.TotalMilliseconds;
		if(now > gvgtimeStart + GvgInfo.gvg_time_start[round] &&
		   now < gvgtimeStart + GvgInfo.gvg_time_end[round])
		{
			return true;
		}
		return false;
	}
	
	public static bool IsGVGJoin(int round)
	{
		if(GvgInfo == null) return false;
		if(GvgInfo.gvg_join_flag == null) return false;
		if(round >= GvgInfo.gvg_join_flag.Length) return false;
		
		if(GvgInfo.gvg_join_flag[round] == 1)
		{
			return true;
		}
		
		return false;
	}
	
	public static QuestMapContainer getCurrentQuestMap()
	{
		if (QuestList == null) return null;
		if (QuestMapSelectId<0) return null;
		if (QuestList[QuestWorldSelectId].Count <= QuestMapSelectId) return null;
		
		return QuestList[QuestWorldSelectId][QuestMapSelectId];
	}

	public static QuestAreaContainer getCurrentQuestArea()
	{
		QuestMapContainer quest_map = getCurrentQuestMap();
		if (quest_map == null) return null;
		if (quest_map.area == null) return null;
		if (QuestAreaSelectId<0) return null;
		if (quest_map.area.Length <= QuestAreaSelectId) return null;
		
		return quest_map.area[QuestAreaSelectId];
	}

	public static QuestDataContainer getCurrentQuestData()
	{
		QuestAreaContainer quest_area = getCurrentQuestArea();
		if (quest_area == null) return null;
		if (quest_area.quest == null) return null;
		if (QuestDataSelectId<0) return null;
		if (quest_area.quest.Length <= QuestDataSelectId) return null;
		
		return quest_area.quest[QuestDataSelectId];
	}

	public static DbResQuest getCurrentQuestRank()
	{
		QuestDataContainer quest_data = getCurrentQuestData();
		if (quest_data == null) return null;
		if (quest_data.quest == null) return null;
		if (QuestRankSelectId<0) return null;
		if (quest_data.quest.Length <= QuestRankSelectId) return null;
		
		return quest_data.quest[QuestRankSelectId];
	}

	public static QuestMapContainer getCurrentQuestMapEx()
	{
		if (QuestListEx == null) return null;
		if (QuestMapSelectId<0) return null;
		if (QuestListEx[QuestWorldSelectId].Count <= QuestMapSelectId) return null;
		
		return QuestListEx[QuestWorldSelectId][QuestMapSelectId];
	}

	public static QuestAreaContainer getCurrentQuestAreaEx()
	{
		QuestMapContainer quest_map = getCurrentQuestMapEx();
		if (quest_map == null) return null;
		if (quest_map.area == null) return null;
		if (QuestAreaSelectId<0) return null;
		if (quest_map.area.Length <= QuestAreaSelectId) return null;
		
		return quest_map.area[QuestAreaSelectId];
	}

	public static QuestDataContainer getCurrentQuestDataEx()
	{
		QuestAreaContainer quest_area = getCurrentQuestAreaEx();
		if (quest_area == null) return null;
		if (quest_area.quest == null) return null;
		if (QuestDataSelectId<0) return null;
		if (quest_area.quest.Length <= QuestDataSelectId) return null;
		
		return quest_area.quest[QuestDataSelectId];
	}

	public static DbResQuest getCurrentQuestRankEx()
	{
		QuestDataContainer quest_data = getCurrentQuestDataEx();
		if (quest_data == null) return null;
		if (quest_data.quest == null) return null;
		if (QuestRankSelectId<0) return null;
		if (quest_data.quest.Length <= QuestRankSelectId) return null;
		
		return quest_data.quest[QuestRankSelectId];
	}

	public static EventQuestContainer getCurrentEventQuest()
	{
		return CurrentEventQuest;
	}

	public static QuestDataContainer getCurrentEventQuestData()
	{
		EventQuestContainer event_quest = getCurrentEventQuest();
		if (event_quest == null) return null;
		if (event_quest.quest == null) return null;
		if (EventQuestDataSelectId<0) return null;
		if (event_quest.quest.Length <= EventQuestDataSelectId) return null;
		
		return event_quest.quest[EventQuestDataSelectId];
	}

	public static DbResQuest getCurrentEventQuestRank()
	{
		QuestDataContainer quest_data = getCurrentEventQuestData();
		if (quest_data == null) return null;
		if (quest_data.quest == null) return null;
		if (EventQuestRankSelectId<0) return null;
		if (quest_data.quest.Length <= EventQuestRankSelectId) return null;
		
		return quest_data.quest[EventQuestRankSelectId];
	}

	public static UserItemContainer getUserItemContainer(int item_id)
	{
		for (int i=0, imax=UserItemList.Length; i<imax; i++)
		{
			if (UserItemList[i].item_id == item_id)
			{
				return UserItemList[i];
			}
		}
		
		return new UserItemContainer();
	}

	public static UserDetailCardContainer getUserCardContainer(long user_card_id)
	{
		for (int i=0, imax=UserCardList.Length; i<imax; i++)
		{
			if (UserCardList[i].user_card_id == user_card_id)
			{
				return UserCardList[i];
			}
		}
		
		return null;
	}
	
	public static UserDetailCardContainer getUserCardContainerCardId(long card_id)
	{
		for (int i=0, imax=UserCardList.Length; i<imax; i++)
		{
			if(UserCardList[i].card_id == card_id)
			{
				return UserCardList[i];
			}
		}
		return null;
	}

	public static void UpdateUserDeck(UserDeckContainer[] deck)
	{
		for(int i=0; i<m_UserDeck.GetLength(0); i++)
		{
			for(int j=0; j<m_UserDeck.GetLength(1); j++)
			{
				m_UserDeck[i,j] = -1;
			}
		}

		for (int i=0; i<deck.Length; i++)
		{
			for (int j=0; j<UserCardList.Length; j++)
			{
				if(deck[i].user_card_id == UserCardList[j].user_card_id)
				{
					m_UserDeck[deck[i].deck_id, deck[i].pos] = j;
				}
			}
			
			if(deck[i].is_active == 1)
			{
				QuestActiveDeckID = deck[i].deck_id;
			}
		}
	}
	
	public static void UpdateUserExDeck(UserDetailCardContainer[] deck)
	{
		if(deck == null)
		{
			return;
		}
		
		m_ExtraDeck = deck;
	}
	
	public static void UpdateGvgRoundUserDeck(UserDeckContainer[] deck)
	{
		for(int i=0; i<GvgRoundDeck.GetLength(0); i++)
		{
			for(int j=0; j<GvgRoundDeck.GetLength(1); j++)
			{
				GvgRoundDeck[i,j] = -1;
			}
		}
		
		for (int i=0; i<deck.Length; i++)
		{
			for (int j=0; j<UserCardList.Length; j++)
			{
				if(deck[i].user_card_id == UserCardList[j].user_card_id)
				{
					if(deck[i].deck_id >= 3) continue;	// 3-4は対戦リーダー
					
					GvgRoundDeck[deck[i].deck_id,deck[i].pos] = j;
				}
			}
		}
	}
	
	public static void UpdateGvgRoundUserDeck(SupportDeckContainer[] deck)
	{
		for(int i=0; i<GvgRoundDeck.GetLength(0); i++)
		{
			for(int j=0; j<GvgRoundDeck.GetLength(1); j++)
			{
				GvgRoundDeck[i,j] = -1;
			}
		}
		for (int i=0; i<deck.Length; i++)
		{
			for (int j=0; j<UserCardList.Length; j++)
			{
				if(deck[i].card_param.user_card_id == UserCardList[j].user_card_id)
				{
					if(deck[i].card_param.deck_id >= 3) continue;	// 3-4は対戦リーダー
					
					GvgRoundDeck[deck[i].card_param.deck_id,deck[i].card_param.deck_pos] = j;
				}
			}
		}
	}
	
	// 指定デッキから指定ポジカードを取得
	public static UserDetailCardContainer GetUserDeckCard(int deck_no, int pos_no)
	{
		int usr_i = 0;	// ユーザーカードリストのインデックス
		
		// エクストラデッキ
		if(deck_no == -1)
		{
			if(pos_no >= m_ExtraDeck.Length)	return null;
			return m_ExtraDeck[pos_no];
		}
		// フレンド選択デュエル
		else if(deck_no == 100)
		{
			if(pos_no >= DuelTopSelf.card_param.Length || DuelTopSelf.card_param[pos_no] == null || DuelTopSelf.card_param[pos_no].card_param.user_card_id <= 0) return null;
			return DuelTopSelf.card_param[pos_no].card_param;
		}
		// タワー
		else if(deck_no == 101)
		{
			if(pos_no >= TowerSelf.deck_list.Length)	return null;
			return TowerSelf.deck_list[pos_no].card_param;
		}
		// フレンド選択型対戦
		else if(deck_no == 102)
		{
			if (pos_no >= SparringDeck.Length || SparringDeck[pos_no] == null || SparringDeck[pos_no].card_param.user_card_id <= 0) return null;
			return SparringDeck[pos_no].card_param;
		}
		// ギルド対戦
		else if(deck_no >= 200 && deck_no <= 202)
		{
			usr_i = GvgRoundDeck[deck_no - 200, pos_no];
			if(usr_i == -1)	return null;	// 未設定の位置
			return UserCardList[usr_i];
		}
		// 通常デッキの時
		else
		{
			if(deck_no < 0 || deck_no >= 9)	return null;
			if(pos_no < 0 || pos_no >= DECK_CARD_MAX)	return null;
			usr_i = m_UserDeck[deck_no, pos_no];
			if(usr_i == -1)	return null;	// 未設定の位置
			return UserCardList[usr_i];
		}
	}
	
	public static bool CheckUserDeckCard(int deck_no, long user_card_id)
	{
		if(deck_no == -1) return false;
		// フレンド選択デュエル
		else if(deck_no == 100)
		{
			for(int i = 0; i < DuelTopSelf.card_param.Length; i ++)
			{
				if(DuelTopSelf.card_param[i].card_param.user_card_id == user_card_id)
				{
					return true;
				}
			}
			return false;
		}
		// タワー
		else if(deck_no == 101)
		{
			for(int i = 0; i < TowerSelf.deck_list.Length; i ++)
			{
				if(TowerSelf.deck_list[i].card_param.user_card_id == user_card_id)
				{
					return true;
				}
			}
			return false;
		}
		// フレンド選択型対戦
		else if(deck_no == 102)
		{
			for(int i = 0; i < SparringDeck.Length; i ++)
			{
				if(SparringDeck[i].card_param.user_card_id == user_card_id)
				{
					return true;
				}
			}
			return false;
		}
		// ギルド対戦編成画面で他のギルドデッキの選出しているカードチェック
		else if((deck_no >= 200 && deck_no <= 210))
		{
			for(int i = 0; i < GvgRoundDeck.GetLength(0); i ++)
			{
				if(i == deck_no -200) continue;
				for(int j = 0; j < GvgRoundDeck.GetLength(1); j ++)
				{
					if(GvgRoundDeck[i, j] != -1 && UserCardList[GvgRoundDeck[i, j]].user_card_id == user_card_id)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public static SupportDeckContainer GetUserSupportDeckCard(int deck, int pos)
	{
		// フレンド選択デュエル
		if(deck == 100)
		{
			if(pos >= DuelTopSelf.card_param.Length || DuelTopSelf.card_param[pos] == null || DuelTopSelf.card_param[pos].card_param.user_card_id <= 0) return null;
			return DuelTopSelf.card_param[pos];
		}
		// フレンド選択型対戦
		else if(deck == 102)
		{
			if (pos >= SparringDeck.Length || SparringDeck[pos] == null || SparringDeck[pos].card_param.user_card_id <= 0) return null;
			return SparringDeck[pos];
		}
		
		return SupportDeckList.Find(
			delegate(SupportDeckContainer x){return (x.card_param.deck_id == deck && x.card_param.deck_pos == pos);}
		);
	}
	
	public static UserBadgeContainer getUserBadge(long user_badge_id)
	{
		for (int i=0; i<UserBadgeList.Length; i++)
		{
			if (user_badge_id == UserBadgeList[i].user_badge_id)
			{
				return UserBadgeList[i];
			}
		}
		
		return new UserBadgeContainer{ user_badge_id = -1, user_card_id = -1, badge_id = -1 };
	}
	
	//利用してるか否か
	public static int GetEquipBadgeID(UserDetailCardContainer user, int position)
	{
		//ユーザーカードクラスにてバッジパラメーター受け取ってる
		int[] pos_badge_id = new int[]{user.badge_pos0_id, user.badge_pos1_id, user.badge_pos2_id, user.badge_pos3_id, user.badge_pos4_id};
		if(position < 0)
		{
			return -1;
		}
		
		if(position >= pos_badge_id.Length)
		{
			return -1;
		}

		return pos_badge_id[position];
	}
	
	//装備位置で一致するの探す
	public static long GetEquipUserBadgeID(UserDetailCardContainer user, int position)
	{
		for (int i=0; i<UserBadgeList.Length; i++)
		{
			if (UserBadgeList[i].user_card_id == user.user_card_id && UserBadgeList[i].position == position)
			{
				return UserBadgeList[i].user_badge_id;
			}
		}
		
		return -1;
	}
	
	public static AbilityContainer GetUserAbility (long card_ability_id)
	{
		for (int i=0; i<UserAbilityList.Length; i++)
		{
			if (card_ability_id == UserAbilityList[i].card_ability_id)
			{
				return UserAbilityList[i];
			}
		}
		
		return new AbilityContainer(){ user_card_id = -1, card_ability_id = -1, root_id = -1};
	}
	//アビリティで一致するの探す
	public static int GetEquipUserAbillityID(UserDetailCardContainer user)
	{
		for (int i=0; i<UserAbilityList.Length; i++)
		{
			if (UserAbilityList[i].user_card_id == user.user_card_id)
			{
				return UserAbilityList[i].card_ability_id;
			}
		}

		return -1;
	}

	public static GardenManaContainer GetGardenManaList (int id)
	{
		for (int i=0; i<GardenManaList.Length; i++)
		{
			if (id == GardenManaList[i].mana_id)
			{
				return GardenManaList[i];
			}
		}
		
		return new GardenManaContainer(){ mana_id = -1 };
	}
	
	public static bool IsHelpAnswered(long chat_id)
	{
		for (int i=0; i<HelpAnswered.Count; i++)
		{
			if (HelpAnswered[i] == chat_id)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static void SetHelpAnswered(long chat_id)
	{
		HelpAnswered.Insert(0, chat_id);
		if (HelpAnswered.Count > 40)
		{
			HelpAnswered.RemoveAt(HelpAnswered.Count-1);
		}
	}
	
	public static bool IsHelpNotAnswered(long chat_id)
	{
		for (int i=0; i<HelpNotAnswered.Count; i++)
		{
			if (HelpNotAnswered[i] == chat_id)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static void SetHelpNotAnswered(long chat_id)
	{
		HelpNotAnswered.Insert(0, chat_id);
		if (HelpNotAnswered.Count > 40)
		{
			HelpNotAnswered.RemoveAt(HelpNotAnswered.Count-1);
		}
	}
	
	public static bool IsJoinedClan()
	{
		if(UserBase == null) return false;
		if(UserBase.clan_id == -1L) return false;
		return true;
	}
	
	public static bool IsLogin()
	{
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NAME_ENTRY) return false;	// アクセストークンは既にあるがチュートリアル前
		if (AccountID == null) return false;
		if (AccountID == string.Empty) return false;
		if (AccountID == "-1") return false;
		return true;
	}
	
	public static void AdjustGachaAwake()
	{
		if(GachaResultList == null) return;
		if(GachaResultList.Length < 1) return;

		// ガチャ各結果リスト
		System.Array.Reverse(GachaResultList);	// 低レア側から参照する

		System.Collections.Generic.List<int> newCards = new System.Collections.Generic.List<int>();	// i ガチャ結果のレアカードの
		for(int i=0; i<GachaResultList.Length; i++)
		{
			if(GachaResultList[i].g_state == 1)
			{
				foreach(int card_id in newCards )
				{
					if(GachaResultList[i].card_id == card_id)
					{
						GachaResultList[i].awake--;
						GachaResultList[i].max_level -= 5;
					}
				}
				newCards.Add(GachaResultList[i].card_id);
			}
		}
		System.Array.Reverse(GachaResultList);
	}
	
	public static int GetRarest(UserDetailCardContainer[] result_list)
	{
		if(result_list == null)
		{
			return 0;
		}
		
		short nRarity = 0;
		
		// 最大レア度を求める
		for(int i = 0; i < result_list.Length; i++)
		{
			if(nRarity < result_list[i].gacha_rarity)
			{
				nRarity = result_list[i].gacha_rarity;
			}
		}
		return nRarity;
	}
	
	//個人貢献度でソート
	private static int ContributionSort(ClanMemberContainer l, ClanMemberContainer r)
	{
		if(r.cont_point == l.cont_point)
		{
			return (int)(l.user_id -r.user_id);
		}
		return r.cont_point - l.cont_point;
	}

	// ギルドメンバー
	public static void SetClanMemberList(ClanMemberContainer[] clan_member_list)
	{
		ClanMemberList = clan_member_list;
		System.Array.Sort(ClanMemberList, ContributionSort);
		
		for(int i = 0; i < ClanMemberList.Length; i ++)
		{
			if(i > 0 && ClanMemberList[i].cont_point == ClanMemberList[i-1].cont_point)
			{
				ClanMemberList[i].cont_order = ClanMemberList[i-1].cont_order;
			}
			else
			{
				ClanMemberList[i].cont_order = i+1;
			}
		}
	}

	public static void save()
	{
		Debug.Log("dataContainer save()");
		
		PlayerPrefs.SetString("pkey",AccountID);
		
		PlayerPrefs.SetInt("user_card_sort_type",MyPageData.m_UserCardListSortType);
		PlayerPrefs.SetInt("binder_sort_type",MyPageData.m_BinderSortType);
		PlayerPrefs.SetInt("supporter_sort_type",MyPageData.m_SupporterSortType);
		PlayerPrefs.SetInt("user_badge_sort_type",MyPageData.m_UserBadgeListSortType);
		
		PlayerPrefs.SetInt("user_card_sort_mode",MyPageData.m_UserCardListSortDir);
		PlayerPrefs.SetInt("binder_sort_mode",MyPageData.m_BinderSortDir);
		PlayerPrefs.SetInt("suppoter_sort_mode",MyPageData.m_SupporterSortDir);
		PlayerPrefs.SetInt("user_badge_sort_mode",MyPageData.m_UserBadgeListSortDir);
		
		PlayerPrefs.SetInt("user_card_army_filter",(int)MyPageData.m_UserCardListArmyFilter);
		PlayerPrefs.SetInt("user_card_element_filter",(int)MyPageData.m_UserCardListElementFilter);
		PlayerPrefs.SetInt("user_zukan_card_army_filter",(int)MyPageData.m_UserZukanCardListArmyFilter);
		PlayerPrefs.SetInt("user_zukan_card_element_filter",(int)MyPageData.m_UserZukanCardListElementFilter);
		PlayerPrefs.SetInt("hero_quest_army_filter",(int)MyPageData.m_HeroQuestArmyFilter);
		PlayerPrefs.SetInt("hero_quest_element_filter",(int)MyPageData.m_HeroQuestElementFilter);
		PlayerPrefs.SetInt("hero_quest_rarity_filter",(int)MyPageData.m_HeroQuestRarityFilter);
		
		PlayerPrefs.SetFloat("BGMVol",MyPageData.m_BGMVolume);
		PlayerPrefs.SetFloat("SEVol",MyPageData.m_SEVolume);
		PlayerPrefs.SetFloat("VoiceVol",MyPageData.m_VoiceVolume);
		
		PlayerPrefs.SetInt("PopupGuildLog", MyPageData.m_IsPopupGuildLog ? 1 : 0);
		PlayerPrefs.SetInt("PopupRoomLog", MyPageData.m_IsPopupRoomLog ? 1 : 0);
		
		// 通知設定
		PlayerPrefs.SetInt("NotifyNews", MyPageData.m_NotifyNews ? 1 : 0);
		PlayerPrefs.SetInt("NotifyGuild", MyPageData.m_NotifyGuild ? 1 : 0);
		PlayerPrefs.SetInt("NotifyLPRest", MyPageData.m_NotifyLPRest ? 1 : 0);
		PlayerPrefs.SetInt("NotifyExplore", MyPageData.m_NotifyExplore ? 1 : 0);
		PlayerPrefs.SetInt("NotifyMessage", MyPageData.m_NotifyMessage ? 1 : 0);
		PlayerPrefs.SetInt("NotifyGuildWelcome", MyPageData.m_NotifyGuildWelcome ? 1 : 0);
		PlayerPrefs.SetInt("NotifyGuildApply", MyPageData.m_NotifyGuildApply ? 1 : 0);
		PlayerPrefs.SetInt("NotifyMidnight", MyPageData.m_NotifyMidnight ? 1 : 0);
		
		// 戦闘設定
		PlayerPrefs.SetInt("BattleSkillEffect", (MyPageData.m_BattleSkillEffect) ? 1 : 0);
		PlayerPrefs.SetInt("BattleSpeed", (MyPageData.m_BattleSpeed) ? 1 : 0);
		PlayerPrefs.SetInt("BattleAuto", (MyPageData.m_BattleAuto) ? 1 : 0);
		
		PlayerPrefs.SetInt("MessageRcvSetting", MyPageData.m_Message ? 1 : 0);
		
		PlayerPrefs.SetInt("system_voice",MyPageData.m_Navi);
		
		// ユニットエフェクト
		PlayerPrefs.SetInt("home_unit_effect", MyPageData.m_UnitEffect ? 1 : 0);
		PlayerPrefs.SetInt("cut_effect", MyPageData.m_CutEffect ? 1 : 0);
		
		// NEWトロフィ通知
		PlayerPrefs.SetInt("new_trophy_notify", MyPageData.m_NewTrophyNotify ? 1 : 0);
		
		// ソート条件の保存
		PlayerPrefs.SetInt("user_list_sort_type", MyPageData.m_UserListSortType);
		PlayerPrefs.SetInt("user_list_sort_dir", MyPageData.m_UserListSortDir);
		PlayerPrefs.SetInt("guild_member_sort_type", MyPageData.m_GuildMemberSortType);
		PlayerPrefs.SetInt("guild_member_sort_dir", MyPageData.m_GuildMemberSortDir);
		PlayerPrefs.SetInt("other_guild_member_sort_type", MyPageData.m_OtherGuildMemberSortType);
		PlayerPrefs.SetInt("other_guild_member_sort_dir", MyPageData.m_OtherGuildMemberSortDir);
		
		PlayerPrefs.SetInt("present_card_filter", MyPageData.m_PresentUnitFilter);
		
		// 魔石購入使用確認設定
		PlayerPrefs.SetInt("shop_juel_check", MyPageData.m_IsShopJuelCheck ? 1 : 0);
		
		// GvGイベント表示クエストの保存
		PlayerPrefs.SetInt("gvg_event_product", MyPageData.m_GvGEventProduct);
		
		PlayerPrefs.Save();
	}
	
	public static void load()
	{
		Debug.Log("dataContainer load()");
		AccountID = PlayerPrefs.GetString("pkey");
		Debug.Log("AccountID : " + (string.IsNullOrEmpty(AccountID) ? "(empty)" : "****"));
		
		//全てをロードできるかどうか
		if(IsLogin())
		{
			//並び替えの種類
			MyPageData.m_UserCardListSortType = PlayerPrefs.GetInt("user_card_sort_type",MyPageData.m_UserCardListSortType);
			MyPageData.m_BinderSortType = PlayerPrefs.GetInt("binder_sort_type",MyPageData.m_BinderSortType);
			MyPageData.m_SupporterSortType = PlayerPrefs.GetInt("supporter_sort_type",MyPageData.m_SupporterSortType);
			MyPageData.m_UserBadgeListSortType = PlayerPrefs.GetInt("user_badge_sort_type",MyPageData.m_UserBadgeListSortType);
			
			//並び替え方向
			MyPageData.m_UserCardListSortDir = PlayerPrefs.GetInt("user_card_sort_mode",MyPageData.m_UserCardListSortDir);
			MyPageData.m_BinderSortDir = PlayerPrefs.GetInt("binder_sort_mode",MyPageData.m_BinderSortDir);
			MyPageData.m_SupporterSortDir = PlayerPrefs.GetInt("suppoter_sort_mode",MyPageData.m_SupporterSortDir);
			MyPageData.m_UserBadgeListSortDir = PlayerPrefs.GetInt("user_badge_sort_mode",MyPageData.m_UserBadgeListSortDir);
			
			MyPageData.m_UserCardListArmyFilter = (MyPageData.FilterArmy)PlayerPrefs.GetInt("user_card_army_filter",-1);
			MyPageData.m_UserCardListElementFilter = (MyPageData.FilterElement)PlayerPrefs.GetInt("user_card_element_filter",-1);
			MyPageData.m_UserZukanCardListArmyFilter = (MyPageData.FilterArmy)PlayerPrefs.GetInt("user_zukan_card_army_filter",-1);
			MyPageData.m_UserZukanCardListElementFilter = (MyPageData.FilterElement)PlayerPrefs.GetInt("user_zukan_card_element_filter",-1);
			MyPageData.m_HeroQuestArmyFilter = (MyPageData.FilterArmy)PlayerPrefs.GetInt("hero_quest_army_filter",-1);
			MyPageData.m_HeroQuestElementFilter = (MyPageData.FilterElement)PlayerPrefs.GetInt("hero_quest_element_filter",-1);
			MyPageData.m_HeroQuestRarityFilter = (MyPageData.FilterRarity)PlayerPrefs.GetInt("hero_quest_rarity_filter",-1);
			
			//音量設定
			MyPageData.m_BGMVolume = PlayerPrefs.GetFloat("BGMVol");
			MyPageData.m_SEVolume = PlayerPrefs.GetFloat("SEVol");
			MyPageData.m_VoiceVolume = PlayerPrefs.GetFloat("VoiceVol");
			
			MyPageData.m_IsPopupGuildLog = PlayerPrefs.GetInt("PopupGuildLog") == 1 ? true : false;
			MyPageData.m_IsPopupRoomLog = PlayerPrefs.GetInt("PopupRoomLog") == 1 ? true : false;
			
			// 通知設定
			MyPageData.m_NotifyNews = PlayerPrefs.GetInt("NotifyNews") == 1 ? true : false;
			MyPageData.m_NotifyGuild = PlayerPrefs.GetInt("NotifyGuild") == 1 ? true : false;
			MyPageData.m_NotifyLPRest = PlayerPrefs.GetInt("NotifyLPRest") == 1 ? true : false;
			MyPageData.m_NotifyExplore = PlayerPrefs.GetInt("NotifyExplore") == 1 ? true : false;
			MyPageData.m_NotifyMessage = PlayerPrefs.GetInt("NotifyMessage") == 1 ? true : false;
			MyPageData.m_NotifyGuildWelcome = PlayerPrefs.GetInt("NotifyGuildWelcome") == 1 ? true : false;
			MyPageData.m_NotifyGuildApply = PlayerPrefs.GetInt("NotifyGuildApply") == 1 ? true : false;
			MyPageData.m_NotifyMidnight = PlayerPrefs.GetInt("NotifyMidnight") == 1 ? true : false;
			
			// 戦闘設定
			MyPageData.m_BattleSkillEffect = PlayerPrefs.GetInt("BattleSkillEffect", 0) == 1 ? true : false;
			MyPageData.m_BattleSpeed = PlayerPrefs.GetInt("BattleSpeed", 0) == 1 ? true : false;
			MyPageData.m_BattleAuto = PlayerPrefs.GetInt("BattleAuto", 1) == 1 ? true : false;

			MyPageData.m_Message = PlayerPrefs.GetInt("MessageRcvSetting", 0) == 1 ? true : false;			
			
			MyPageData.m_Navi = PlayerPrefs.GetInt("system_voice");

			// ユニットエフェクト
			MyPageData.m_UnitEffect = PlayerPrefs.GetInt("home_unit_effect", 0) == 1 ? true : false;			// 本番
			MyPageData.m_CutEffect = PlayerPrefs.GetInt("cut_effect", 0) == 1 ? true : false;			// 本番
			
			// NEWトロフィー通知
			MyPageData.m_NewTrophyNotify = PlayerPrefs.GetInt("new_trophy_notify", 1) == 1 ? true : false;
			
			MyPageData.m_UserListSortType = PlayerPrefs.GetInt("user_list_sort_type", MyPageData.m_UserListSortType);
			MyPageData.m_UserListSortDir = PlayerPrefs.GetInt("user_list_sort_dir", MyPageData.m_UserListSortDir);
			MyPageData.m_GuildMemberSortType = PlayerPrefs.GetInt("guild_member_sort_type", MyPageData.m_GuildMemberSortType);
			MyPageData.m_GuildMemberSortDir = PlayerPrefs.GetInt("guild_member_sort_dir", MyPageData.m_GuildMemberSortDir);
			MyPageData.m_OtherGuildMemberSortType = PlayerPrefs.GetInt("other_guild_member_sort_type", MyPageData.m_OtherGuildMemberSortType);
			MyPageData.m_OtherGuildMemberSortDir = PlayerPrefs.GetInt("other_guild_member_sort_dir", MyPageData.m_OtherGuildMemberSortDir);
			
			MyPageData.m_PresentUnitFilter = PlayerPrefs.GetInt("present_card_filter", 0);
			
			// 魔石購入確認フラグ
			MyPageData.m_IsShopJuelCheck = PlayerPrefs.GetInt("shop_juel_check", 0) == 1 ? true : false;
			
			//　GvGイベント表示クエストID
			MyPageData.m_GvGEventProduct = PlayerPrefs.GetInt("gvg_event_product", 0);
			
			MyPageTutorialData.Load();

			LastPlayWorld = PlayerPrefs.GetInt("last_play_world", LastPlayWorld);
			LastPlayMap = PlayerPrefs.GetInt("last_play_map", LastPlayMap);
			
			// フレンド選択ギルド対戦
			GvGActiveDeck = PlayerPrefs.GetInt("gvg_active_deck", 0);
			Debug.Log("MyPageTutorialData.Load");
		}
		else //ロードできなかった場合
		{
			MyPageTutorialData.InitMenuTutorial();
			Debug.Log("MyPageTutorialData.InitMenuTutorial");
		}
    }
	
	public static void saveDelete()
	{
		Debug.Log("dataContainer saveDelete()");
		
		PlayerPrefs.DeleteKey("pkey");
		PlayerPrefs.DeleteKey("user_card_sort_type");
		PlayerPrefs.DeleteKey("binder_sort_type");
		PlayerPrefs.DeleteKey("supporter_sort_type");
		PlayerPrefs.DeleteKey("user_badge_sort_type");
		
		PlayerPrefs.DeleteKey("user_card_sort_mode");
		PlayerPrefs.DeleteKey("binder_sort_mode");
		PlayerPrefs.DeleteKey("suppoter_sort_mode");
		PlayerPrefs.DeleteKey("user_badge_sort_mode");
		
		PlayerPrefs.DeleteKey("user_card_army_filter");
		PlayerPrefs.DeleteKey("user_card_element_filter");

		PlayerPrefs.DeleteKey("userName");
		PlayerPrefs.DeleteKey("dispID");
		
		PlayerPrefs.DeleteKey("BGMVol");
		PlayerPrefs.DeleteKey("SEVol");
		PlayerPrefs.DeleteKey("VoiceVol");
		
		// 通知設定
		PlayerPrefs.DeleteKey("NotifyNews");
		PlayerPrefs.DeleteKey("NotifyGuild");
		PlayerPrefs.DeleteKey("NotifyLPRest");
		PlayerPrefs.DeleteKey("NotifyExplore");
		PlayerPrefs.DeleteKey("NotifyMessage");
		PlayerPrefs.DeleteKey("NotifyGuildWelcome");
		PlayerPrefs.DeleteKey("NotifyGuildApply");
		PlayerPrefs.DeleteKey("NotifyMidnight");
		
		// 戦闘設定
		PlayerPrefs.DeleteKey("BattleSkillEffect");
		PlayerPrefs.DeleteKey("BattleSpeed");
		PlayerPrefs.DeleteKey("BattleAuto");
		
		// ソート条件の保存
		PlayerPrefs.DeleteKey("user_list_sort_type");
		PlayerPrefs.DeleteKey("user_list_sort_dir");
		PlayerPrefs.DeleteKey("guild_member_sort_type");
		PlayerPrefs.DeleteKey("guild_member_sort_dir");
		PlayerPrefs.DeleteKey("other_guild_member_sort_type");
		PlayerPrefs.DeleteKey("other_guild_member_sort_dir");
		
		PlayerPrefs.DeleteKey("present_card_filter");
		
		PlayerPrefs.DeleteKey("shop_juel_check");
		
		// ギルドログ、チャットログ
		PlayerPrefs.DeleteKey("PopupGuildLog");
		PlayerPrefs.DeleteKey("PopupRoomLog");
		
		PlayerPrefs.DeleteKey("PopupLogSE");
		PlayerPrefs.DeleteKey("present_card_filter");
		
		// ユニットエフェクト
		PlayerPrefs.DeleteKey("cut_effect");
		
		// GvGイベント表示クエスト
		PlayerPrefs.DeleteKey("gvg_event_product");
		
		// フレンド選択ギルド対戦
		PlayerPrefs.DeleteKey("gvg_active_deck");
		
		PlayerPrefs.DeleteAll();
		GameVariableInit();
		MyPageTutorialData.Delete();
		
		MyPageData.DeleteGVGID();
		Global.Delete_PanelMissionIsFirst();
	}
	
	public static void GameVariableInit()
	{
		Debug.Log("dataContainer - Initialization");
		// 通信関連
		if (Cm != null)
		{
			Cm.Clear();
		}
		Cm = null;
		Con = null;
		Connecting = false;
		Rsa = null;
		EncodedPublicKey = string.Empty;
		
		// 個人情報
		AccountID = "-1";
		UserID = -1;
		
		// デバイス情報
		Deviceinfo = string.Empty;
		Devicetype = -1;
		
		// クライアントバージョン
		ServerVer = 0;
		ResourceVer = 0;
		
		RootPath = string.Empty;
		
		// ユーザ情報
		Username = string.Empty;
		UserBase = null;
		UserCardList = null;
		UserDeckList = null;
		UserItemList = null;
		UnitMax	= 200;
		
		UserBadgeList = null;
		
		// LP
		UpdateUserBaseLp = 0;
		
		UserLimitList = null;
		
		IsReloadUserCardList = true;
		IsReloadQuestList = true;

		CardParamIndexList = null;
		
		// バックアップサポート
		BestSupportUserName = string.Empty;
		SupportCount = 0;
		SupportFp = 0;

		FirstLoginData = null;
		UserSetting = null;
		
		//タスク数
		NumPresent = 0;
		NumTrophy = 0;
		NumFriendRequest = 0;
		NumNotice = 0;
		BufPresent = 0;
		BufTrophy = 0;
		BufFriendRequest = 0;
		BufNotice = 0;
		
		UserList = null;
		FriendListCapacity = 0;
		Profile = null;
		ProfileClan = null;
		IsBlocked = 0;
		IsFavorite = 0;
		IsFriend = 0;
		IsFriendRequested = 0;
		PaymentItemList = null;
		ShopSaleMode = 0;
		
		NovelChar = null;
		
		// 経験値テーブル
		UserExpTbl = null;
		ExpTbl = null;
		
		// クエスト情報
		WorldPaths = null;
		QuestList = null;
		QuestListEx = null;
		
		// メインクエスト及びイベントクエスト一覧
		Guerrillalist = null;
		Dailylist = null;
		Storylist = null;
		Droplist = null;
		RaidQuestList = null;
		Round1Quest = null;
		MiniStoryQuest = null;
		CurrentEventQuest = null;
		
		QuestFirstView = 0;
		CurrentCardQuest = null;  // ガチャから出撃
		LoadXmlCount = 0;  // 読み込みクエストリスト回数
		
		// 最後にプレイしたワールド・マップ番号
		LastPlayWorld = -1;
		LastPlayMap = -1;
		
		MiniQuestIndex=0;	//ミニストーリークエスト番号
		
		// 人助け
		SupportUserList = null;
		SupportUser = null;
		
		// クエスト選択情報
		QuestMapSelectId = 0;
		QuestAreaSelectId = 0;
		QuestDataSelectId = 0;
		QuestRankSelectId = 0;
		QuestActiveDeckID = 0;
		QuestExSelect = 0;
		DailySelectId = -1;
		QuestTypeID   = QuestType.Normal;
		IsStoryQuest = 0;
		IsNewStoryQuest = false;
		SelectNewStoryQuest = -1;
		ActiveNewStoryQuest = 0;
		
		EventQuestSelectId = 0;
		EventQuestDataSelectId = 0;
		EventQuestRankSelectId = 0;
		
		// 小説
		NormalNovelList = null;
		EventNovelList = null;
		RaidNovelList = null;
		CollaboNovelList = null;
		Noveldata = string.Empty;
		
		// クエストバトルオブジェクト
		QuestCardList = null;
		QuestEnemyList = null;
		QuestBossList = null;
		QuestDeckList = null;
		QuestItemList = null;
		QuestBadgeList = null;
		QuestGetCardList = null;
		
		CurrentRaidBoss = null;

		// その他クエスト関連情報
		QuestCost = 0;
		QuestCostSp = 0;
		RaidRescode = 0;
		CommonRaidInfo = null;
		CommonStoryInfo = null;
		LastGetCommonStoryInfo = 0;
		
		// レイド情報
		RaidDamage = 0;
		RaidBoostCard = null;
		IsEncountRaid = 0;
		IsJustClearPrologue = true;
		
		// 救援救助情報
		CurrentMusouType = -1;
		MusouHelpMemberList = null;
		MusouBoostCard = null;
		MusouInfo = null;
		
		DailyInfo = null;
		
		// バトルポイント
		BPLastGetTime = 0;
		
		// 新ストーリーイベントクエスト
		NewStoryQuestItem = null;
		
		// 記録証合成用アイテム
		BadgeCompositionItem = null;
		BadgeCompositionItemMaxNum = 0;
		
		// 記録証受け取りのIndex
		CurrentPostIndexRecv = 0.0f;
		CurrentPostIndexSend = 0.0f;
		
		// ガチャ
		GachaList = null;
		GachaParts = null;
		GachaLimitList = null;
		
		ScratchPannelList = null;
		ScratchedPannel = null;
		ScratchCompItem = null;
		ScratchNum = 0;
		NextScratchNum = 0;
		ScratchCompMessage = "";
		
		LotoTabs = null;
		LotoPrefabs = null;
		LotoWebViews = null;
		LotoDatas = null;
		
		GachaCardList = null;
		GachaResultList = null;
		GachaBonusItem = null;
		
		SearchID = "ココをタップして入力！";
		SendMessage = "ココをタップして入力！";
		ChatRoomId = -1L;
		Balloon = null;
		
		SearchWord = "";
		IsType0 = true;
		IsType1 = true;
		IsType2 = true;
		IsType3 = true;
		
		ChatRoomName = "";
		ChatRoomInfo = "";
		ChatRoomType = 0;
		
		MissionGroupContainer = null;
		
		// 魔石ショップ
		ShopItemList = null;
		ShopMedalList = null;
		
		DuelShopItemList = null;
		TowerShopItemList = null;
		
		DuelShopMedalList = null;
		
		DuelShopCardList = null;
		
		// 進化
		EvolutionAfterCard = null;
		ResultCardList = null;
		PayoutIds = null;
		NumPaybackTicket = 0;
		PayoutMoney = 0;
		
		// 進化演出用
		EvolutionState = 0;
		
		// ギルドクエスト用
		ClanTop = null;
		ClanBase = null;
		ClanEquipList = null;
		ClanMemberList = null;
		GvgResult = null;
		ClanTopLayout = null;
		ClanRecruitList = null;
		ClanScoutList = null;
		ClanRecruitUserList = null;
		ClanScoutUserList = null;

		GvgInfo = null;										// ギルド情報
		GetGvgInfoTime = System.DateTime.MinValue;	// ギルド情報取得時間
		
		ClanMemberCardList = null;
		GvgQuestAction = 0;
		GvgQuestTargetId = -1L;
		GvgBoostSp = 0;
		AttackApStr = null;
		AttackAp = null;
		
		GvgGetSupportAnswerChatId = "1";
		
		GvgSkillInfo = null;
		
		// ユニット図鑑用
		ZukanCardList = null;
		
		// ホーム画面の設定用
		IsSelectEmblemIcon = -1;
		UserSetEmblem = 0;
		GuildSetEmblem = 0;

		// ポップアップ
		IsPopupReviewWindow = false;
		
		// ギルドバトル記録
		ClanEquipBattle = null;
		ClanEquipBattleEnemy = null;
		
		// クエスト演出用
		QuestInfo = null;
		MapXml = null;
		FormationXml = null;
		UnitAffinityXml = null;
		
		NewStoryQuestDrop = null;
		
		// 前回ロードしたワールドマップの参照画像データ
		WorldMapData = null;
		
		// デュエル
		DuelNewRecord = false;
		DuelGetReward = false;
		DuelReward = null;
		DuelParam = null;
		
		SupportDeckList = new System.Collections.Generic.List<SupportDeckContainer>();
		GvgRoundDeck = new int[3, DECK_CARD_MAX];
		
		// アバター画像キャッシュ
		if(Global.assetBundleManager != null)
		{
			Global.assetBundleManager.CacheRelease();
		}

		Global.firstDataCheck = false;
		
		Global.MainChatMenuTab = 0;
		MyPageData.m_LastPage = MyPageData.LastPage.Non;
		MyPageData.LastQuestMapSelectId = -1;
		MyPageData.LastQuestAreaSelectId = -1;
		MyPageData.LastQuestDataSelectId = -1;
		MyPageData.LastQuestRankSelectId = -1;
		
		// マイページ設定の初期値
		MyPageData.m_UserCardListArmyFilter = MyPageData.FilterArmy.All;
		MyPageData.m_UserCardListElementFilter = MyPageData.FilterElement.All;
		MyPageData.m_UserZukanCardListArmyFilter = MyPageData.FilterArmy.All;
		MyPageData.m_UserZukanCardListElementFilter = MyPageData.FilterElement.All;
		MyPageData.m_UserCardListSortType = 24;
		MyPageData.m_BinderSortType = 4;
		MyPageData.m_SupporterSortType = 1;
		MyPageData.m_UserCardListSortDir = 1;
		MyPageData.m_BinderSortDir = 1;
		MyPageData.m_SupporterSortDir = 1;
		MyPageData.m_UserBadgeListSortType = 12;
		MyPageData.m_UserBadgeListSortDir = 1;
		MyPageData.m_UserListSortType = 15;
		MyPageData.m_UserListSortDir = 1;
		MyPageData.m_GuildMemberSortType = 19;
		MyPageData.m_GuildMemberSortDir = 1;
		MyPageData.m_OtherGuildMemberSortType = 18;
		MyPageData.m_OtherGuildMemberSortDir = 1;
		MyPageData.m_PresentUnitFilter = 0;
		MyPageData.m_SelectBadgeEquipCardId = 0L;
		MyPageData.m_SelectBadgeId = 0L;
		MyPageData.m_SelectBadgeIndex = 0;
		MyPageData.m_BGMVolume = 0.5f;
		MyPageData.m_SEVolume = 0.5f;
		MyPageData.m_VoiceVolume = 0.5f;
		MyPageData.m_NotifyNews = true;
		MyPageData.m_NotifyGuild = true;
		MyPageData.m_NotifyLPRest = true;
		MyPageData.m_NotifyExplore = true;
		MyPageData.m_NotifyMessage = true;
		MyPageData.m_NotifyGuildWelcome = true;
		MyPageData.m_NotifyGuildApply = true;
		MyPageData.m_NotifyMidnight = true;
		MyPageData.m_BattleSkillEffect = false;
		MyPageData.m_BattleSpeed = false;
		MyPageData.m_BattleAuto = true;
		MyPageData.m_LoginAfterNews = true;
		MyPageData.m_IsPopupGuildLog = true;
		MyPageData.m_IsPopupRoomLog = true;
		
		// 魔石購入確認フラグ
		MyPageData.m_IsShopJuelCheck = false;
	}
}

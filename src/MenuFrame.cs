/*
 * Draws the shared menu header: a title-plate sprite, a scrolling chat balloon, a guild-battle
 * popup, medal and duel-event badges, a new-trophy slide-in and a help button. One scene instance
 * registers itself as a static singleton in Awake, and every public static method reaches the
 * scene objects through that instance. Each frame, Update polls the chat balloon and refreshes the
 * event badges from dataContainer. The chat poll runs at most once per GetChatInterval seconds,
 * allows only one request at a time, and shows either the server's latest balloon or a rotating
 * fixed phrase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreTo.LordeNo;

/// <summary>
/// Callers use the static methods, which read _implemented without a null check, so an instance
/// must have run Awake before any of them is called.
/// </summary>
public class MenuFrame : MonoBehaviour
{

	/// <summary>
	/// The numeric value of each member is used directly as an index into m_TitlePlateList, so
	/// members must stay in the same order as that array's entries, and a new member needs a
	/// matching entry at the same position.
	/// </summary>
	public enum TitlePlateType
	{
		Notification = 0,				// お知らせ（システムお知らせ）
		MessageBox_R,					// メッセージ（リクエスト）
		MessageBox_S,					// メッセージ（送信済み）
		Home,							// ホーム
		Present,						// プレゼントボックス、贈り物一覧
		Trophy,							// トロフィー
		Artifact,						// 装備品
		Ability,						// アビリティー
		IDSearch,						// IDサーチ
		FriendSearch,					// 検索
		AllDownload,					// ダウンロード
		Item,							// アイテム
		Approval,						// 承認
		Friend,							// フレンド
		FriendList,						// フレンド一覧								※おそらく誰も使ってない
		Pending,						// フレンド申請中の通知
		BlockUser,						// ブロックユーザー
		Favorite,						// お気に入り
		Profile,						// プロフィール
		Rule,							// ルール、ルール説明
		Setting,						// 設定（Home > Setting）
		SNS,							// FaceBook、Twitter
		Story,							// ストーリー
		Menu,							// メニュー			※おそらく誰も使ってない
		Status,							// ステータス		※おそらく誰も使ってない
		Library,						// ユニット図鑑
		DuelTop,						// デュエルトップ
		DuelHistory,					// デュエル履歴
		DuelEventTop,					// デュエルイベントトップ
		EventTradeTop,					// イベント交換・獲得トップ
		DuelEventTradeTop,				// デュエルイベント交換・獲得トップ
		GuildBattle,					// ギルドバトル
		Scout,							// スカウト
		Recruit,						// 募集						※おそらく誰も使ってない
		GuildSetting,					// ギルド設定
		Facility,						// 施設
		Member,							// メンバー
		GuildTop,						// ギルドトップ
		GuildSoloTop,					// ギルドソロトップ
		MakeGuild,						// ギルド新規作成
		SearchGuild,					// ギルド検索				※おそらく誰も使ってない
		SearchGuildResult,				// ギルド検索　結果
		WaitScoutList,					// スカウト希望者一覧
		Schedule,						// スケジュール
		ScoutGuildHope,					// スカウトギルド希望
		PowerUp,						// 強化
		UnitStatus,						// ユニットステータス
		SelectParty,					// パーティ選択
		RejectMember,					// メンバー除外
		Evolution,						// 進化
		Summary,						// いない					※おそらく誰も使ってない
		Sublimation,					// 昇華
		SupportUnit,					// サポートユニット
		Shop,							// ショップ
		Loto,							// ガチャ一覧
		LotoResult,						// ガチャ結果
		LotoList,						// ガチャ一覧
		World,							// ワールド選択
		Area,							// エリア選択
		Mission,						// ミッション達成状況
		Support,						// フレンド出撃
		Confirmation,					// 出撃確認
		EventQuest,						// イベントクエスト
		HeroQuest,						// 稀少クエスト
		UserEmblem,						// ユーザー用エンブレム
		GuildEmblem,					// ギルド用エンブレム
		Garden,							// ガーデン
		SearchSelect,					// サーチメニュー（描かれている田畑を選択）
		Refinery,						// 精錬
		PointTrade,						// ポイント交換
	}


	/// <summary>
	/// Indexed by TitlePlate.m_Index; the table uses indices 0 to 8, so this list needs at least
	/// nine atlases in that order.
	/// </summary>
	[SerializeField]
	private List<UIAtlas>	m_Atlases = new List<UIAtlas>();

	/// <summary>
	/// One entry per TitlePlateType, in enum order: the first argument picks the atlas in m_Atlases
	/// and the second is the sprite name inside that atlas.
	/// </summary>
	private TitlePlate[] m_TitlePlateList = new TitlePlate[] {
		new TitlePlate( 0, "tx_t_friend_title_friend1"),		// お知らせ（システムお知らせ）								Notification
		new TitlePlate( 0, "tx_t_friend_title_friend2"),		// メッセージ（リクエスト）									MessageBox_R
		new TitlePlate( 0, "tx_t_friend_title_friend3"),		// メッセージ（送信済み）									MessageBox_S
		new TitlePlate( 0, "tx_t_title_home1"),					// ホーム													Home
		new TitlePlate( 0, "tx_t_present_title_present1"),		// プレゼントボックス、贈り物一覧							Resent
		new TitlePlate( 0, "tx_t_trophy_title1"),				// トロフィー												Trophy
		new TitlePlate( 1, "tx_m_badge_title_badge1"),			// 装備品													EasyMenu_Artifact
		new TitlePlate( 1, "tx_m_ability_title"),				// アビリティー												EasyMenu_Ability
		new TitlePlate( 1, "tx_m_code_title_idserch1"),			// IDサーチ													EasyMenu_IDSearch
		new TitlePlate( 1, "tx_m_friend_title_idserch1"),		// 検索														EasyMenu_FriendSearch
		new TitlePlate( 1, "tx_m_dl_title_dl1"),				// ダウンロード												EasyMenu_Download
		new TitlePlate( 1, "tx_m_fitem_title_item1"),			// アイテム													EasyMenu_Item
		new TitlePlate( 1, "tx_m_friend_title_approval"),		// 承認														EasyMenu_Approval
		new TitlePlate( 1, "tx_m_friend_title_friend"),			// フレンド													EasyMenu_Friend
		new TitlePlate( 1, "tx_m_friend_title_friendlist"),		// フレンド一覧												EasyMenu_FriendList
		new TitlePlate( 1, "tx_m_friend_title_pending"),		// フレンド申請中の通知										EasyMenu_Pending
		new TitlePlate( 1, "tx_m_profile_title_block1"),		// ブロックユーザー											EasyMenu_BlockUser
		new TitlePlate( 1, "tx_m_profile_title_favorite1"),		// お気に入り												EasyMenu_Favorite
		new TitlePlate( 1, "tx_m_profile_title_profile1"),		// プロフィール												EasyMenu_Profile
		new TitlePlate( 1, "tx_m_rule_title_rule1"),			// ルール													EasyMenu_Rule
		new TitlePlate( 1, "tx_m_set_title_set1"),				// 設定														EasyMenu_Setting
		new TitlePlate( 1, "tx_m_sns_title_sns1"),				// FaceBook、Twitter										EasyMenu_SNS
		new TitlePlate( 1, "tx_m_story_title_story1"),			// ストーリー												EasyMenu_Story
		new TitlePlate( 1, "tx_m_top_title_menu1"),				// メニュー													EasyMenu_Menu
		new TitlePlate( 1, "tx_m_zukan_title_status1"),			// ステータス												EasyMenu_Status
		new TitlePlate( 1, "tx_m_zukan_title_unitlist1"),		// ユニット図鑑												EasyMenu_Library
		new TitlePlate( 1, "tx_m_duel_title"),					// デュエルトップ											EasyMenu_DuelTop
		new TitlePlate( 1, "tx_m_duel_title_history"),			// デュエル履歴												EasyMenu_DuelHistory
		new TitlePlate( 1, "tx_m_duelevent_title"),				// デュエルイベントトップ									EasyMenu_DuelEventTop
		new TitlePlate( 1, "tx_m_storytrade"),					// イベント交換・獲得トップ									EasyMenu_EventTradeTop
		new TitlePlate( 1, "tx_m_duel_trade_title"),			// デュエルイベント交換・獲得トップ							EasyMenu_DuelEventTradeTop
		new TitlePlate( 2, "tx_c_g_title_battle"),				// ギルドバトル												GuildBattle
		new TitlePlate( 2, "tx_g_scout1_title_scout"),			// スカウト													Scout
		new TitlePlate( 2, "tx_g_recruit_title_recruit1"),		// 募集														Recruit
		new TitlePlate( 2, "tx_g_setting1_title_setting"),		// ギルド設定												GuildSetting
		new TitlePlate( 2, "tx_g_invest_title_guildinvest"),	// 施設														Facility
		new TitlePlate( 2, "tx_c_g_title_member1"),				// メンバー													Member
		new TitlePlate( 2, "tx_c_g_title_guild1"),				// ギルドトップ												GuildTop
		new TitlePlate( 2, "tx_c_g_title_guild1"),				// ギルドソロトップ											GuildSoloTop
		new TitlePlate( 2, "tx_g_search2_title_formation"),		// ギルド新規作成											MakeGuild
		new TitlePlate( 2, "tx_c_g_title_search1"),				// ギルド検索												SearchGuild
		new TitlePlate( 2, "tx_c_g_title_search1"),				// ギルド検索　結果											SearchGuildResult
		new TitlePlate( 2, "tx_c_g_title_scout1"),				// スカウト希望者一覧										WaitScoutList
		new TitlePlate( 2, "tx_c_g_title_schedule1"),			// スケジュール												Schedule
		new TitlePlate( 2, "tx_g_scout2_title_scout"),			// スカウトギルド希望										ScoutGuildHope
		new TitlePlate( 3, "tx_p_title_strong1"),				// 強化														PowerUp
		new TitlePlate( 3, "tx_p_title_status1"),				// ユニットステータス										UnitStatus
		new TitlePlate( 3, "tx_p_title_custom1"),				// パーティ選択												SelectParty
		new TitlePlate( 3, "tx_p_title_sale1"),					// メンバー除外												RejectMember
		new TitlePlate( 3, "tx_p_title_evo1"),					// 進化														Evolution
		new TitlePlate( 3, "tx_p_title_list1"),					// いない													Summary
		new TitlePlate( 3, "tx_p_title_unittrue1"),				// 昇華														Sublimation
		new TitlePlate( 3, "tx_q_title_support"),				// サポートユニット											SupportUnit
		new TitlePlate( 4, "tx_s_title_syop1"),					// ショップ													Shop
		new TitlePlate( 5, "tx_g_title_gacya1"),				// ガチャ一覧												Loto
		new TitlePlate( 5, "tx_g_title_result"),				// ガチャ結果												LotoResult
		new TitlePlate( 5, "tx_g_title_kakutoku"),				// ガチャ一覧												LotoList
		new TitlePlate( 6, "tx_q_world_title_world1"),			// ワールド選択												World
		new TitlePlate( 6, "tx_q_quest_title_quest1"),			// エリア選択												Area
		new TitlePlate( 6, "tx_q_mission_title_mission1"),		// ミッション												Mission
		new TitlePlate( 6, "tx_q_friend__title_friend1"),		// フレンド出撃												Support
		new TitlePlate( 6, "tx_q_title_confirmation1"),			// 出撃確認													Confirmation
		new TitlePlate( 6, "tx_q_world_title_event"),			// イベントクエスト											EventQuest
		new TitlePlate( 6, "tx_q_title_hero"),					// 稀少クエスト												HeroQuest
		new TitlePlate( 7, "tx_a_title1"),						// ユーザー用エンブレム										UserEmblem
		new TitlePlate( 7, "tx_a_title2"),						// ギルド用エンブレム										GuildEmblem
		new TitlePlate( 8, "tx_garden_title"),					// ガーデン													Garden
		new TitlePlate( 0, "xxx"),								// サーチメニュー（描かれている田畑を選択）					SearchSelect
		new TitlePlate( 1, "tx_m_refinery_title"),				// 精錬														Refinery
		new TitlePlate( 5, "tx_g_title_point"),					// ポイント交換												PointTrade
	};



	[SerializeField]
	private UISprite	m_TitlePlateSprite;

	[SerializeField]
	private UIPanel		m_Panel;

	/// <summary>
	/// Shown by NotifyGVGUpdate while the player's guild has a battle both in its time window and
	/// joined; hidden whenever no user data is loaded.
	/// </summary>
	[SerializeField]
	private UnityEngine.Transform	m_GVGPopup;
	/// <summary>
	/// Loaded lazily the first time the campaign reward status reads 0; its loaded object is then
	/// toggled on and off on later frames.
	/// </summary>
	[SerializeField]
	private AssetBundleLoadObject		MyMedalGetLoader;

	/// <summary>
	/// Slid along local x by iTween in ShowNewTrophy and returned to x 0 by ResetNewTrophy.
	/// </summary>
	[SerializeField]
	private UnityEngine.GameObject	m_NewTrophy;
	/// <summary>
	/// Parent of m_NewTrophy; hidden in Awake and placed just left of the screen edge when a trophy
	/// is announced.
	/// </summary>
	[SerializeField]
	private UnityEngine.Transform	m_NewTrophyPivot;

	/// <summary>
	/// Loaded on the first frame a duel event is running; after that its loaded object follows
	/// is_event.
	/// </summary>
	[SerializeField]
	private AssetBundleLoadObject		m_DuelEvent;
	
	
	
	
	/// <summary>
	/// Seconds, compared against TotalSeconds since m_LastGetData.
	/// </summary>
	private const int GetChatInterval = 30;//この時間がたったら、更新

	/// <summary>
	/// Shown in turn, one per poll interval, when neither guild nor room chat is enabled for the
	/// balloon.
	/// </summary>
	private string[] FixedPhrase = new string[]{
		"進化素材を手に入れるなら曜日限定クエストがおすすめ！",
		"公式Twitterでは耳寄り情報を配信中！是非フォローしてね！",
	};

	/// <summary>
	/// Starts at DateTime.MinValue so the first poll passes the interval check at once; reset on
	/// every poll, success and error alike.
	/// </summary>
	private System.DateTime		m_LastGetData;							//前回取得した時間
	private bool				m_IsReqlog;                             //通信中ならtrue

	/// <summary>
	/// Last server balloon shown; its date is compared so the same message is not animated again.
	/// Cleared while fixed phrases run, so the next server balloon always shows.
	/// </summary>
	private LitJson.CalreTo.ChatBalloonContainer	m_PrevBalloon;

	private int					m_FixedPhraseID;							// 固定ツイートの何番目を表示するか
	
	/// <summary>
	/// Index 0 is the outgoing (previous) line and index 1 the incoming (current) one;
	/// updateBalloon shifts 1 into 0 before writing.
	/// </summary>
	[SerializeField]
	private List<UILabel>		m_BalloonLabel = new List<UILabel>();				// プレゼント、貰った、リクエストの文字格納UILabelを二つ持つ
	[SerializeField]
	private List<UISprite>		m_BalloonIcon = new List<UISprite>();				// プレゼントかリクエストかのアイコン画像を二つ持つ
	
	
	/// <summary>
	/// Set once the matching loader's Load has been called, so the load is requested only once per
	/// instance.
	/// </summary>
	private bool				MyMedalLoadFlg;
	private bool				MyDuelLoadFlg;
	
	[SerializeField]
	private UnityEngine.GameObject				m_HelpButton;		// ヘルプボタン
	/// <summary>
	/// Replaced on every SetActiveHelpButton call; a null action makes the button do nothing.
	/// </summary>
	private System.Action		m_HelpAction;						// ヘルプボタンアクション
	
	//シングルトン実装
	private static MenuFrame _implemented;
	//end



	// Use this for initialization
	void Awake()
	{
		// Destroy(this) removes only this component, leaving its GameObject in place, and the
		// early return keeps the duplicate from touching the balloon and trophy objects.
		if( _implemented != null ) {
			Destroy( this );
			return;
		}
		_implemented = this;


		m_IsReqlog = false;
		m_LastGetData = System.DateTime.MinValue;
		

		// Both balloon slots start hidden; updateBalloon turns slot 1 on with the first message
		// and copies its state to slot 0 on the next.
		m_BalloonLabel[0].gameObject.SetActive( false );
		m_BalloonLabel[1].gameObject.SetActive( false );
		m_BalloonIcon[0].gameObject.SetActive( false );
		m_BalloonIcon[1].gameObject.SetActive( false );

		// 新規トロフィー通知関連の非表示
		m_NewTrophyPivot.gameObject.SetActive( false );
		m_HelpButton.SetActive( false );
	}
	
	void OnDestroy()
	{
		// Clears the static only if it still points here, so a destroyed duplicate cannot
		// unregister the live instance.
		if( _implemented == this ) {
			_implemented = null;
		}
	}

	void OnDisable()
	{
		// Runs whenever the frame is hidden, e.g. through SetTitlePlateActive(false), cancelling
		// any trophy slide in progress.
		ResetNewTrophy();
	}

	/// <summary>
	/// NGUI更新前自動呼出
	/// </summary>
	void Update()
	{
		// チャットメニュー表示中は吹き出しを更新しない
		if( !ChatMenu.GetInstance().gameObject.activeSelf ) {
			// While the chat menu is open the poll is skipped entirely, so the interval timer does
			// not advance and the next poll runs as soon as the menu closes and 30 seconds have
			// passed.
			ChatLogUpdate();
		}

		// Runs every frame regardless of the chat menu.
		NotifyGVGUpdate();
	}

	/// <summary>
	/// ギルドorチャットルーム更新
	/// </summary>
	private void ChatLogUpdate()
	{
		// Blocks a second request while one is in flight; both callbacks clear the flag.
		if( m_IsReqlog ) {
			return;
		}

		// Waits for the connection manager to finish its current work before queuing a new task.
		if( !dataContainer.Cm.isConnectComplete() ) {
			return;
		}

		// With the default interval of 30, a call 29.5 seconds after m_LastGetData returns here
		// and one at 30 seconds proceeds.
		if( ( System.DateTime.Now - m_LastGetData ).TotalSeconds < GetChatInterval ) {
			return;
		}

		// ギルド・ルームどちらのログも表示しない場合
		if( !MyPageData.m_IsPopupGuildLog && !MyPageData.m_IsPopupRoomLog ) {

			//最後取得日時設定
			m_LastGetData = System.DateTime.Now;
			// Forgetting the server balloon means the next one fetched is shown even if its date
			// matches the last one seen.
			m_PrevBalloon = null;

			// The panel is snapped back to its rest position so the spring below always starts
			// from the same point and scrolls by exactly 38 units.
			m_Panel.transform.localPosition = Vector3.zero;
			m_Panel.clipOffset = Vector2.zero;

			// 固定ツイートを表示する
			string tweet = FixedPhrase[ m_FixedPhraseID ];
			// With two phrases the index runs 0, 1, 0, 1, so the phrases alternate on successive
			// polls.
			m_FixedPhraseID++;
			m_FixedPhraseID %= FixedPhrase.Length;

			// No icon argument, so the default int.MinValue hides the icon and the text sits at
			// the left margin.
			updateBalloon( tweet );
			// Springing the panel up 38 units with strength 8 scrolls the old line in slot 0 out
			// and the new line in slot 1 into view.
			Vector3 vec = new Vector3( 0f, Mathf.Ceil( 38f ), 0f );
			SpringPanel.Begin( m_Panel.gameObject, vec, 8f );		//次移行中はSpringmoveの処理をしない
			return;
		}


		//最後取得日時設定
		m_LastGetData    = System.DateTime.Now;
		// Both the timer and the busy flag are set before the request is queued, so the interval
		// counts from the request even if the reply is slow.
		m_IsReqlog       = true;

		System.Action<GetChatBalloonResponse> successDelegate = (GetChatBalloonResponse getChatBalloonRes) =>
		{
			Debug.Log("GetChatBalloon Complete.\n");
			
			// Releases the connection manager's task slot so isConnectComplete can report ready
			// again.
			dataContainer.Cm.finish();
			
			//最後取得日時設定
			m_LastGetData    = System.DateTime.Now;
			m_IsReqlog       = false;
			// Only the first balloon in the response is used; a null array or null first element
			// leaves the display unchanged.
			if( (getChatBalloonRes.Balloon != null) && (getChatBalloonRes.Balloon[0] != null) )
			{
				dataContainer.Balloon = getChatBalloonRes.Balloon[0];
				// Animates only when the balloon is new by date; an unchanged date keeps the
				// current text without scrolling.
				if (m_PrevBalloon == null || m_PrevBalloon.date != dataContainer.Balloon.date)
				{
					m_PrevBalloon = dataContainer.Balloon;

					// Guards against the panel or labels having been destroyed while the request
					// was in flight.
					if( m_Panel != null && m_BalloonLabel[0] != null && m_BalloonLabel[1] != null ) {
						//メニューバーの高さ+切る必要がある
						m_Panel.transform.localPosition = Vector3.zero;
						m_Panel.clipOffset = Vector2.zero;

						updateBalloon( dataContainer.Balloon.message , dataContainer.Balloon.type );
						Vector3 vec = new Vector3( 0f, Mathf.Ceil( 38f ), 0f );

						SpringPanel.Begin( m_Panel.gameObject, vec, 8f );		//次移行中はSpringmoveの処理をしない
					}
				}
			}
		};

		// On failure nothing is shown; resetting the timer makes the next attempt wait a full
		// interval rather than retry every frame.
		RpcoderErrorHandler errorDelegate = (string errorType, string message, string targetScene, object errorData ) =>
		{
			//最後取得日時設定
			m_LastGetData    = System.DateTime.Now;
			m_IsReqlog       = false;
		};

		// The two flags tell the server which logs to draw from; the last two empty callbacks
		// ignore the other notifications the call accepts.
		dataContainer.Cm.setTask( dataContainer.Con.GetChatBalloon( MyPageData.m_IsPopupGuildLog, MyPageData.m_IsPopupRoomLog, successDelegate, errorDelegate, 
		delegate()
		{
		},
		delegate( float time )
		{
		}));
	}



	/// <summary>
	/// バルーンテキストを更新
	/// </summary>
	/// <param name="text"></param>
	/// <param name="icon">0.ルーム　1.ギルド</param>
	private void updateBalloon( string text, int icon = int.MinValue ){
		//現在表示中のラベルを古いラベルへ入れ替える
		//表示中ウィンドのオンオフ
		m_BalloonLabel[0].gameObject.SetActive( m_BalloonLabel[1].gameObject.activeSelf );
		// Copying visibility, text, sprite and x position from slot 1 into slot 0 makes the old
		// line look identical to what was on screen, so the scroll appears continuous.
		m_BalloonLabel[0].text = m_BalloonLabel[1].text;

		m_BalloonIcon[0].gameObject.SetActive( m_BalloonIcon[1].gameObject.activeSelf );
		m_BalloonIcon[0].spriteName = m_BalloonIcon[1].spriteName;

		Vector3 vec = m_BalloonLabel[0].transform.localPosition;
		vec.x = m_BalloonLabel[1].transform.localPosition.x;
		m_BalloonLabel[0].transform.localPosition = vec;

		vec = m_BalloonIcon[0].transform.localPosition;
		vec.x = m_BalloonIcon[1].transform.localPosition.x;
		m_BalloonIcon[0].transform.localPosition = vec;
		
		//次回表示分
		m_BalloonLabel[1].gameObject.SetActive(true);
		
		// UpdateNGUIText loads this label's font settings into NGUIText's shared state, which
		// CalculatePrintedSize below relies on for the width.
		m_BalloonLabel[1].text = text;
		m_BalloonLabel[1].UpdateNGUIText();

		//テキストサイズ取得
		float lb_size = NGUIText.CalculatePrintedSize( text ).x;

		
		// lb_side is the width reserved for an icon: 69 when one is shown, 0 otherwise.
		UISprite lb_sp = null;
		float lb_side = 0.0f;
		// icon 0 selects the room icon and 1 the guild icon; any other value, including the
		// default, hides it.
		if( icon == 0 )
		{
			lb_sp = m_BalloonIcon[1];
			lb_sp.spriteName = "tx_ch_icon_room";
			lb_sp.gameObject.SetActive( true );
			lb_side = 69.0f;	//・アイコンサイズ30pixel ・アイコン：文字：間隔＝2：5：2
		}else if( icon == 1 )
		{
			lb_sp = m_BalloonIcon[1];
			lb_sp.spriteName = "tx_ch_icon_guild";
			lb_sp.gameObject.SetActive( true );
			lb_side = 69.0f;
		}else {
			m_BalloonIcon[1].gameObject.SetActive( false );
		}
		

		//左詰め位置調整
		float margin = 2;
		vec = m_BalloonLabel[1].transform.localPosition;
		// With an icon the label sits at 69 × 0.5 + 2 = 36.5; without one at 0 + 2 = 2.
		vec.x = (lb_side * 0.5f) + margin;
		m_BalloonLabel[1].transform.localPosition = vec;

		//アイコン位置調整
		margin = 4;	//バルーン境界と文字一番左の距離4
		vec = m_BalloonIcon[1].transform.localPosition;
		// Places the icon left of the text using its printed width: a 200-unit line puts the icon
		// at -200 × 0.5 - 4 = -104.
		vec.x = ( lb_size * -0.5f - margin );
		m_BalloonIcon[1].transform.localPosition = vec;
	}


	/// <summary>
	/// GVG開催中かどうかチェック->ポップアップ
	/// </summary>
	private void NotifyGVGUpdate()
	{
		// Without user data only the guild-battle popup is hidden; the medal and duel badges below
		// still follow their own data.
		if (dataContainer.UserBase == null) {
			m_GVGPopup.gameObject.SetActive(false);
			return;
		}
		
		// A battle counts only if the user has a guild (clan_id other than -1) and some slot of
		// gvg_join_flag is both inside its time window and joined.
		bool isGVGNow = false;
		if (dataContainer.UserBase.clan_id != -1 &&
		    dataContainer.GvgInfo != null) {
			for (int i=0; i<dataContainer.GvgInfo.gvg_join_flag.Length; i++) {
				if (dataContainer.IsGVGTime(i) &&
				    dataContainer.IsGVGJoin(i)) {
					isGVGNow = true;
					break;
				}
			}
		}
		
		// When GvgInfo is null, the popup and medal badge keep whatever state they last had.
		if (dataContainer.GvgInfo != null) {
			if (isGVGNow) {
				m_GVGPopup.gameObject.SetActive(true);
				if (MyMedalGetLoader.hasObject != null)
				{
					MyMedalGetLoader.hasObject.SetActive(false);
				}
			}
			else {
				m_GVGPopup.gameObject.SetActive(false);
				
				// Status 0 shows the medal badge and any other value hides it; the badge is also
				// hidden while a battle is running.
				if (dataContainer.GvgInfo.get_campaign_reward_status == 0) {
					// The first qualifying frame only starts the load; the loaded object is
					// activated on later frames once hasObject is set.
					if (!MyMedalLoadFlg)
					{
						MyMedalLoadFlg = true;
						MyMedalGetLoader.Load();
					}
					else
					{
						if (MyMedalGetLoader.hasObject != null)
						{
							MyMedalGetLoader.hasObject.SetActive(true);
						}
					}
				}
				else {
					if (MyMedalGetLoader.hasObject != null)
					{
						MyMedalGetLoader.hasObject.SetActive(false);
					}
				}
			}
		}
		
		// デュエルイベントメニューがタップできるのをお知らせする
		if( dataContainer.DuelEvent != null && dataContainer.DuelEvent.is_event )
		{
			// Same lazy pattern as the medal badge: load on the first event frame, then reactivate
			// the loaded object each frame.
			if (!MyDuelLoadFlg)
			{
				MyDuelLoadFlg = true;
				m_DuelEvent.Load();
			}
			else
			{
				if (m_DuelEvent.hasObject != null)
				{
					m_DuelEvent.hasObject.SetActive(true);
				}
			}
		}
		else
		{
			if (m_DuelEvent.hasObject != null)
			{
				m_DuelEvent.hasObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Activates the frame as a side effect, so it also undoes an earlier
	/// SetTitlePlateActive(false).
	/// </summary>
	public static void SetTitlePlate( TitlePlateType type )
	{
		_implemented._SetTitlePlate( type );
	}


	/// <summary>
	/// Hiding the whole GameObject stops Update and the chat poll and triggers OnDisable, which
	/// resets the trophy animation.
	/// </summary>
	public static void SetTitlePlateActive( bool active )
	{
		_implemented.gameObject.SetActive( active );
	}




	/// <summary>
	/// 新規トロフィー通知画像表示
	/// </summary>
	public static void ShowNewTrophy()
	{
		//顯示開關
		if( !MyPageData.m_NewTrophyNotify ){
			return;
		}

		// If SceneUIRoot or its UIPanel is missing, width stays 0 and the pivot is placed at x
		// -167.
		float width  = 0;
		float height = 0;
		GameObject sceneUIRoot = GameObject.Find("SceneUIRoot");
		if ( sceneUIRoot != null)
		{
			UIPanel uIPanel = sceneUIRoot.GetComponent("UIPanel")as UIPanel;
			if (uIPanel != null)
			{
				width  = uIPanel.width;
				height = uIPanel.height;
			}
		}

		CommonAudio.PlaySE( CommonAudio.SE.NEWTROPHY_SE );
		// The pivot sits off the left edge: with a 640-wide panel, x = -320 - 167 = -487.
		_implemented.m_NewTrophyPivot.localPosition = new Vector3(-width*0.5f - 167 , 267 , 0.0f);
		_implemented.m_NewTrophyPivot.gameObject.SetActive( true );
		
		Hashtable	ht;
		// 切替後のPivotをセット
		ht = new Hashtable();
		// First tween slides the image 334 units right in 0.4 seconds, i.e. twice the 167 offset
		// from the edge.
		ht.Add( "x", 334);
		ht.Add( "islocal", true );
		ht.Add( "time", 0.4f );
		ht.Add( "easetype", iTween.EaseType.easeInOutBack );
		iTween.MoveTo( _implemented.m_NewTrophy, ht );
		
		// 切替後のPivotをセット
		ht = new Hashtable();
		// Second tween starts 4.4 seconds after the call and returns the image to x 0, leaving it
		// fully in view for 4.0 seconds between the two 0.4-second moves.
		ht.Add( "delay", 4.4f );
		ht.Add( "x", 0);
		ht.Add( "islocal", true );
		ht.Add( "time", 0.4f );
		ht.Add( "easetype", iTween.EaseType.easeInOutBack );
		iTween.MoveTo( _implemented.m_NewTrophy, ht );
	}


	/// <summary>
	/// 新規トロフィー通知画像リセット
	/// </summary>
	public static void ResetNewTrophy()
	{
		// Stops any pending tween, including the delayed return, before snapping back; the pivot
		// stays active.
		iTween.Stop( _implemented.m_NewTrophy );
		_implemented.m_NewTrophy.transform.localPosition = new Vector3( 0, 0, 0 );
	}


	/*---------------*
	 * タイトルプレート
	 *---------------*/
	private void _SetTitlePlate( TitlePlateType type )
	{
		// Setting a title implies the frame should be visible.
		base.gameObject.SetActive( true );

		int listID     = (int)type;
		// The enum value picks the table entry and that entry's m_Index picks the atlas, e.g. Shop
		// is entry 53 with atlas index 4, so m_Atlases[4] supplies "tx_s_title_syop1".
		int atlasID    = m_TitlePlateList[ listID ].m_Index;
		m_TitlePlateSprite.atlas = m_Atlases[ atlasID ];
		m_TitlePlateSprite.spriteName  = m_TitlePlateList[ listID ].m_SpriteName;
		m_TitlePlateSprite.MakePixelPerfect();
		m_TitlePlateSprite.SetDirty();
	}


	/// <summary>
	/// Pairs an index into m_Atlases with the sprite name looked up inside that atlas.
	/// </summary>
	private struct TitlePlate
	{
		public int		m_Index;
		public string	m_SpriteName;

		public TitlePlate( int index, string name )
		{
			m_Index      = index;
			m_SpriteName = name;
		}
	}
	
	
	/*---------------*
	 * ヘルプボタン
	 *---------------*/
	public static void SetActiveHelpButton( bool _active, System.Action _act = null )
	{
		// Showing the button first queues its one-time tutorial if the player has not yet seen it.
		if ( _active )
		{
			//ヘルプボタンのチュートリアルチェックをして再表示
			CheckHelpButtonTutorial();
		}
		
		// The action is stored even when hiding, so passing false with a null action clears the
		// previous one.
		_implemented.m_HelpButton.SetActive( _active );
		_implemented.m_HelpAction = _act;
	}
	
	public static void HelpButtonAction()
	{
		if ( _implemented.m_HelpAction != null )
		{
			_implemented.m_HelpAction();
		}
	}
	
	public static void CheckHelpButtonTutorial()
	{
		// Once the tutorial's completion callback sets the flag to true, later calls skip
		// registration, so the tutorial is queued only until it has been marked seen.
		if( !MyPageTutorialData.Get( MyPageTutorialData.TutorialType.HelpButton ) ){
			MyPageTutorialManager.Set( MyPageTutorialManager.Type.HelpButton , delegate(){ MyPageTutorialData.Set( MyPageTutorialData.TutorialType.HelpButton , true);});
		}
	}
}

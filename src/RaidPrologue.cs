/*
 * Runs the raid prologue menu. Initialize sends two requests, one for the prologue quest data and
 * one for a layout config, and IsInitializeEnd waits until both have finished. Begin starts
 * _Loading, which loads three asset bundles, fills the period label, builds one node per prologue
 * quest and then sets the flag that IsBeginEnd reports. The shared dataContainer holds the fetched
 * raid info and quest lists, which the node setup, the clear check and the raid transition all
 * read. Prev closes an open web view before it leaves the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// Filled from the config JSON. The edge colour parts are 0–255 values that _Loading scales to 0–1.
/// If the config request returns a nonzero code, a default instance is used instead, so the colour
/// is all 0 and the paths and format are null.
/// </summary>
public class RaidPrologueContainer
{
	public int		LabelEdgeColorR;
	public int		LabelEdgeColorG;
	public int		LabelEdgeColorB;
	public int		LabelEdgeColorA;
	public string	PeriodLabelFormat;
	public string	AssetPathAtlas;
	public string	AssetPathBG;
	public string	AssetPathBanner;
	
	public RaidPrologueContainer() { }
}

public class RaidPrologue : MenuBaseSingleton<RaidPrologue>
{
	// -----------------------------------------------
	// const

	const float		NODE_HEIGHT = 96f;

	// -----------------------------------------------
	// inner class

	enum STATE
	{
		INIT,
		WAIT,
	};

	// -----------------------------------------------
	// serialize variables

	[SerializeField] GameObject						MyInArea;
	[SerializeField] UILabel						MyPeriodLabel;

	[SerializeField] AssetBundleLoadAtlas			MyAtlasLoad;
	[SerializeField] AssetBundleLoadObject			MyBGLoad;
	[SerializeField] AssetBundleLoadUITexture		MyBannerLoad;
	
	[SerializeField] UIPanel						MyQuestPanel;
	[SerializeField] NodeListBase					MyQuestNodeList;

	[SerializeField] GameObject						MyRaidTransObject;

	/// <summary>
	/// Passed to the status bar's return button in Begin.
	/// </summary>
	public Action									m_ReturnAct;

	// -----------------------------------------------
	// variables
	
	STATE		MyState;
	
	/// <summary>
	/// Rebuilt from scratch by CreateNode, which destroys the old nodes first.
	/// </summary>
	List< RaidPrologueNode >	MyRaidPrologueNodeList = new List< RaidPrologueNode >();

	RaidPrologueContainer		MyRaidPrologueContainer;

	/// <summary>
	/// Set only when the prologue request succeeds with rescode 0. Together with MyInitializeEnd it
	/// gates IsInitializeEnd.
	/// </summary>
	bool		MyServerLoaded;
	bool		MyInitializeEnd;
	/// <summary>
	/// Set at the end of _Loading and reported by IsBeginEnd.
	/// </summary>
	bool		MyBeginEnd;

	/// <summary>
	/// Kept so that a successful link from the web view can destroy the clear popup as well.
	/// </summary>
	GameObject	MyRaidPrologueClearPopup;
	/// <summary>
	/// Null when no web view is open. Prev checks it to decide between closing the web view and
	/// going back.
	/// </summary>
	GameObject	MyWebViewObject;

	// -----------------------------------------------
	// accessor

	public static RaidPrologue	GetInstance()
	{
		return	MenuBaseSingleton< RaidPrologue >.GetInstance( "Prefabs/MyPage/Raid/RaidPrologue" );
	}

	/// <summary>
	/// True only once all three loaders report done. _Loading polls it every frame.
	/// </summary>
	public bool	isLoaded {
		get {
			if ( !MyAtlasLoad.isLoadDone ) {
				return false;
			}
			if ( !MyBGLoad.isLoadDone ) {
				return false;
			}
			if ( !MyBannerLoad.isLoadDone ) {
				return false;
			}
		
			return true;
		}
	}

	/// <summary>
	/// True only if every quest in the first quest list has a non-empty disp_clear whose first
	/// entry is true. An empty quest array gives true. For example, disp_clear values [true] and
	/// [false] give false at the second quest.
	/// </summary>
	bool	isPrologueClear {
		get {
			for ( int i = 0; i < dataContainer.RaidQuestList[0].quest.Length; ++i ) {
				if ( dataContainer.RaidQuestList[0].quest[i].disp_clear == null ) {
					return	false;
				}
				if ( dataContainer.RaidQuestList[0].quest[i].disp_clear.Length == 0 ) {
					return	false;
				}
				if ( !dataContainer.RaidQuestList[0].quest[i].disp_clear[0] ) {
					return	false;
				}
			}

			return	true;
		}
	}

	// -----------------------------------------------
	// public functions
	
	public void	PressCall_Click( string code )
	{
		// Codes not listed here are ignored.
		switch ( code ) {
		case "BannerButton":
			// ころしてラッキーガチャ
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "KillerLotoMenu", null );
			break;
		case "DetailButton":
			// イベント詳細
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			OpenWebView( "イベント詳細", 1 );
			break;
		case "RewardButton":
			// 報酬リスト
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			OpenWebView( "報酬リスト", 2 );
			break;
		case "RaidTransButton":
			// 本編
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "RaidMainMenu", false );
			break;
		}
	}

	// -----------------------------------------------
	// private functions

	void	GetRaidPrologue( Action complete )
	{
		// On rescode 0 the callback stores the first raid info and all quest lists. It picks the
		// first list whose event category is 6 as CurrentEventQuest and leaves that field
		// unchanged if none matches. Only then does it call complete. Transport errors go to a
		// handler whose retry repeats this request.
		dataContainer.Cm.setTask(
			dataContainer.Con.GetRaidPrologue(
				(res) => {
					dataContainer.Cm.finish();
					if(res.Rescode == 0)
					{
						// First needs at least one raid info entry.
						dataContainer.CommonRaidInfo = res.RaidInfo.First();
						dataContainer.RaidQuestList = res.QuestList.ToArray();

						foreach(var quest in dataContainer.RaidQuestList)
						{
							if(quest.eventdata.category == 6)
							{
								dataContainer.CurrentEventQuest = quest;
								break;
							}
						}

						if(complete != null)
						{
							complete();
						}
					}
					else
					{
						// A nonzero rescode shows the error popup, whose retry sends this request
						// again.
						PopupError.Open(null, () => {GetRaidPrologue(complete);});
					}
				},
				PopupError.GetHandler(() => {GetRaidPrologue(complete);})
			)
		);
	}

	/// <summary>
	/// Any nonzero rescode falls back to an empty container instead of retrying, so MyInitializeEnd
	/// becomes true either way. Transport errors retry through the handler.
	/// </summary>
	void	GetRaidPrologueConfig()
	{
		LoadingIcon.Instance.ON();
		dataContainer.Cm.setTask(
			dataContainer.Con.GetLayoutXml(
				"Raid/RaidPrologueConfig.txt",
				(res) => {
					LoadingIcon.Instance.OFF();
					switch(res.Rescode) {
					case 0:
						// Only the first element of the JSON array is used.
						MyRaidPrologueContainer = LitJson.JsonMapper.ToObject<List<RaidPrologueContainer>>( res.XmlData ).First();			// とりあえず最初の1個
						break;
					default:
						MyRaidPrologueContainer = new RaidPrologueContainer();
						break;
					}
					MyInitializeEnd = true;
				},
				PopupError.GetHandler(() => {GetRaidPrologueConfig();} )
			)
		);
	}

	/// <summary>
	/// Any empty asset path is replaced with a default before its load starts, and the container
	/// keeps that value afterwards.
	/// </summary>
	IEnumerator	_Loading()
	{
		// NOTE: 一応未設定ERRORを回避するため何かそれっぽいの入れとく
		if ( string.IsNullOrEmpty( MyRaidPrologueContainer.AssetPathAtlas ) ) {
			MyRaidPrologueContainer.AssetPathAtlas = "Event/Raid/Raid_UI1";
		}
		MyAtlasLoad.Load( MyRaidPrologueContainer.AssetPathAtlas );
		
		if ( string.IsNullOrEmpty( MyRaidPrologueContainer.AssetPathBG ) ) {
			MyRaidPrologueContainer.AssetPathBG = "Event/Raid/PrologueBG";
		}
		MyBGLoad.Load( MyRaidPrologueContainer.AssetPathBG );
		
		if ( string.IsNullOrEmpty( MyRaidPrologueContainer.AssetPathBanner ) ) {
			MyRaidPrologueContainer.AssetPathBanner = "Event/Raid/RaidGachaBanner";
		}
		MyBannerLoad.Load( MyRaidPrologueContainer.AssetPathBanner );

		// A do-while loop, so the coroutine waits at least one frame even if all loads are already
		// done.
		do{
			yield return null;
		}while( !isLoaded );

		// Example: components 255, 128, 0, 255 become roughly (1, 0.502, 0, 1).
		MyPeriodLabel.effectColor = new Color(
			MyRaidPrologueContainer.LabelEdgeColorR / 255.0f,
			MyRaidPrologueContainer.LabelEdgeColorG / 255.0f,
			MyRaidPrologueContainer.LabelEdgeColorB / 255.0f,
			MyRaidPrologueContainer.LabelEdgeColorA / 255.0f
		);

		MyPeriodLabel.text = MyRaidPrologueContainer.PeriodLabelFormat;
		{
			var startdate = Global.STime2CTime(dataContainer.RaidQuestList[0].eventdata.start_date);
			var enddate = Global.STime2CTime(dataContainer.RaidQuestList[0].eventdata.end_date);
			// Format slots: {0}–{2} are the start month, day and weekday; {3}–{5} are the end
			// month, day and weekday; {6} and {7} are the end hour and minute. All of them come
			// from the first quest list's event dates.
			MyPeriodLabel.text = string.Format(
				MyPeriodLabel.text,
				 startdate.Month,
				 startdate.Day,
				 Global.GetDayOfWeekJP(startdate),
				 enddate.Month,
				 enddate.Day,
				 Global.GetDayOfWeekJP(enddate),
			 	 enddate.Hour,
				 enddate.Minute
			);
		}
		
		// --
		CreateNode();
		
		//--
		LoadingIcon.Instance.OFF();
		// The content area was hidden in Initialize and is shown only once everything has loaded.
		MyInArea.SetActive( true );
		
		//--
		MyBeginEnd = true;
		MyState = STATE.WAIT;
	}
	
	/// <summary>
	/// Nodes are created in reverse order. With 3 quests, i = 0 builds quest 2, then quest 1, then
	/// quest 0. _SetNode receives each quest's own index, which chooses its sprite number and the
	/// selection id. Renew runs once, after all nodes have been added.
	/// </summary>
	void	CreateNode()
	{
		foreach( RaidPrologueNode data in MyRaidPrologueNodeList ) {
			Destroy( data.gameObject );
		}
		MyRaidPrologueNodeList.Clear();
		MyQuestNodeList.Reset();
		
		// データ分ノード生成
		for ( int i = 0, index = 0; i < dataContainer.RaidQuestList[0].quest.Length; ++i ) {
			RaidPrologueNode node = Instantiate( Resources.Load< RaidPrologueNode >( "Prefabs/MyPage/Raid/RaidPrologueNode" ) );
			// すっごい変な並べ方だけどもともと下から作ってたのやりなおすのがめんどかったのでイベントクエストのまんまにやる
			_SetNode( dataContainer.RaidQuestList[0].quest.Length - 1 - i, dataContainer.RaidQuestList[0].quest[dataContainer.RaidQuestList[0].quest.Length - 1 - i], node );
			MyRaidPrologueNodeList.Add( node );
			MyQuestNodeList.Add( node.gameObject );
			
			++index;
		}
		
		MyQuestNodeList.Renew();
	}

	/// <summary>
	/// The support action records RaidPrologue as the quest type, changes page, and sets the event
	/// quest selection to this index with rank 0. The shop action only changes page.
	/// </summary>
	void	_SetNode( int index, QuestDataContainer container, RaidPrologueNode node )
	{
		Action	go_support_action = () => {
			dataContainer.QuestTypeID = dataContainer.QuestType.RaidPrologue;
			MyPageTransControl.Instance.Trans("QuestFriendMenu");
			dataContainer.EventQuestDataSelectId = index;
			dataContainer.EventQuestRankSelectId = 0;
		};

		Action	go_shop_action = () => {
			MyPageTransControl.Instance.Trans("ShopMenu");
		};
		
		// If the atlas is null, the node skips its sprite setup.
		node.Set( container, go_support_action, go_shop_action, MyAtlasLoad.hasAtlas, index );
		Global.SetActiveCompletion( node.gameObject, true );
	}

	/// <summary>
	/// Shows the button to the raid main menu only when every prologue quest is cleared and raid
	/// info exists.
	/// </summary>
	void	CheckRaidTrans()
	{
		if(isPrologueClear && dataContainer.CommonRaidInfo != null)
		{
			MyRaidTransObject.SetActive(true);
		}
		else
		{
			MyRaidTransObject.SetActive(false);
		}
	}

	/// <summary>
	/// Loads the popup and resets its scale and position. OK destroys the popup, and the web button
	/// opens page 3 of the web view.
	/// </summary>
	void	PrologueClearWindow()
	{
		MyRaidPrologueClearPopup = RaidPrologueClearPopup.Instance;
		MyRaidPrologueClearPopup.transform.localScale = Vector3.one;
		MyRaidPrologueClearPopup.transform.localPosition = Vector3.zero;
		MyRaidPrologueClearPopup.GetComponent<RaidPrologueClearPopup>().Set(() => {
			Destroy(MyRaidPrologueClearPopup);
			MyRaidPrologueClearPopup = null;
		}, () => {
			OpenWebView( "お知らせへ", 3 );
		});
	}

	/// <summary>
	/// If the current page has a help page, the help popup opens with the page code followed by the
	/// page number, e.g. code plus 2. Otherwise a web view opens on the reward page with
	/// &amp;page=N. Its close callback clears MyWebViewObject. A link tapped inside it goes through
	/// MainMenu.ChangeMenu, and only on success are the clear popup and the web view closed. Full
	/// mode hides the main menu root while the view is open. The close button is 90% of the screen
	/// width, e.g. 972 on a 1080-wide screen.
	/// </summary>
	void	OpenWebView(string title, int page)
	{
		if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode)) {
			HelpPagePopup help = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			help.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), string.Format("{0}{1}", MyPageTransControl.Instance.GetNowCode, page));
		} else {
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent< WebViewPopup >().Opening(new WebViewPopup.InitialState().Set(title, dataContainer.InfoURL + "webview_html/event/raid_reward.php", () => {
						MyWebViewObject = null;
					}).SetURLParameter( string.Format("&page={0}", page) ).SetReceiver((string link) => {
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						if( MainMenu.GetInstance().ChangeMenu( link, Manager ) )
						{
							// リンクへ飛ぶのに成功したときだけ端折っちゃう演出入れる
							if(MyRaidPrologueClearPopup != null)
							{
								Destroy(MyRaidPrologueClearPopup.gameObject);
								MyRaidPrologueClearPopup = null;
							}
							MyWebViewObject.GetComponent<WebViewPopup>().Close();
						}
					}).SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( (int)( Screen.width * 0.9f ), 60, 0 ) ).SetFullModeAction( new WebViewPopup.InitialState.FullModeAction(
						() => {
							Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot, false );
						}, () => {
							Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot, true );
						}) )
					);
		}
	}

	// -----------------------------------------------
	// base functions

	public override void	Initialize() 
	{
		// Clearing the flags makes IsInitializeEnd wait for fresh data.
		MyServerLoaded = false;
		MyInitializeEnd = false;
		MyBeginEnd = false;
		
		//最初のうちは出さないようで
		MyInArea.SetActive( false );

		// The icon is turned off by the config callback and again at the end of _Loading.
		LoadingIcon.Instance.ON();

		GetRaidPrologue( () => {
			MyServerLoaded = true;
		});
		GetRaidPrologueConfig();

		MyState = STATE.INIT;
	}
	
	public override bool	IsInitializeEnd()
	{
		if ( IsInitializeCancel() ) {
			return false;
		}
		
		if ( !MyServerLoaded || !MyInitializeEnd ) {
			return false;
		}

		return	base.IsInitializeEnd();
	}
	
	public override void	Begin()
	{
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.EventQuest );

		MenuStatusBar	status_bar = MenuStatusBar.GetInstance();
        if ( status_bar != null ) {
            status_bar.SetHpExpBar_Return( m_ReturnAct );
        }

		// The coroutine runs on later frames. The steps below only use server data that was
		// already loaded during initialization.
		StartCoroutine( _Loading() );

		//--
		CheckRaidTrans();

		// クリアしていたらお知らせ
		if(isPrologueClear && !dataContainer.IsJustClearPrologue)
		{
			PrologueClearWindow();
		}
		// Stores whether the prologue was clear at this Begin, so the popup appears only on the
		// first Begin where it is clear. For example, false then true shows the popup, and a
		// following true then true does not.
		dataContainer.IsJustClearPrologue = isPrologueClear;
	}
	
	public override bool	IsBeginEnd()
	{
		return	MyBeginEnd;
	}
	
	/// <summary>
	/// Destroys the menu object after the base cleanup.
	/// </summary>
	public override void	End()
	{
		base.End();
		Destroy( gameObject );
	}
	
	/// <summary>
	/// Refuses while any popup is open. Otherwise it plays the cancel sound, closes the web view if
	/// one is open or else goes back, and returns true.
	/// </summary>
	public override bool	Prev()
	{
		if ( PopupBase.PopupBaseTotal() > 0 ) {
			return	false;
		}

		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

		// とりあえずお知らせへスタイル
		if ( MyWebViewObject == null ) {
			MyPageTransControl.Instance.Back();
		} else {
			MyWebViewObject.GetComponent< WebViewPopup >().Close();
		}

		return	true;
	}
	
	/// <summary>
	/// Neither state does any work in Update.
	/// </summary>
	void	Update()
	{
		switch ( MyState ) {
		case STATE.INIT:
			break;
		case STATE.WAIT:
			break;
		}
	}
}

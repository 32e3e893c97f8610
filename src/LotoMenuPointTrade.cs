/*
 * Drives the point-trade menu. Initialize shows the selected panel and starts a coroutine on the
 * main menu. That coroutine waits for the background and atlas bundles, fetches the shop list from
 * the server into the shared data container, and builds the item nodes. Entries with shop_type 0
 * go to the left list and all others to the right. Nodes are cached by shop_id, so a reload
 * re-sets existing nodes instead of adding new ones. Each node gets a reload callback that
 * refetches and refreshes the lists after a trade. Begin and End show and hide the menu and keep
 * the right scroll position between visits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LotoMenuPointTrade : MenuBaseSingleton<LotoMenuPointTrade>
{
	/// <summary>
	/// IsInitializeEnd reports done only at LOADED, which _Load sets after the nodes are built.
	/// Initialize's first fade-in and Begin move the state to WAIT, and a fade-out sets FADE.
	/// </summary>
	private enum STATE
	{
		INIT		= 0,
		LOADED		= 1,
		WAIT		= 2,
		FADE		= 3,
	}

	[SerializeField]
	private PointTradeItemNode  pointTradeItemNode;
	[SerializeField]
	private AssetBundleLoadObject   selectBGLoad        = null;
	[SerializeField]
	private GameObject              MyHideObject        = null;
	[SerializeField]
	private LoaderManager           MyLoaderManager     = null;
	[SerializeField]
	private AssetBundleLoadAtlas    MyAtlasLoader       = null;
	[SerializeField]
	private UIScrollView			MyLeftUIScrollView	= null;
	[SerializeField]
	private UIScrollView            MyRightUIScrollView = null;
	[SerializeField]
	private NodeListBase			MyLeftNodeList      = null;
	[SerializeField]
	private NodeListBase            MyRightNodeList     = null;
	/// <summary>
	/// Indexed by MySelectPanelNo; only the selected panel is active and faded in.
	/// </summary>
	[SerializeField]
	private UIPanel[]				m_FadePanels		= null;

	[SerializeField]
	private iTween.EaseType			m_FadeOut			= iTween.EaseType.easeOutQuad;
	[SerializeField]
	private float					m_FadeOutSecond		= 0.05f;

	[SerializeField]
	private iTween.EaseType			m_FadeIn			= iTween.EaseType.easeInQuad;
	[SerializeField]
	private float					m_FadeInSecond		= 0.15f;

	/// <summary>
	/// The panel that is currently shown and animated. It is set from m_FadePanels in Initialize
	/// and on each FADE_IN, and it must be set before OnChangeFade or OnFrameAlpha runs.
	/// </summary>
	private UIPanel					m_TargetPanel		= null;

	/// <summary>
	/// Holds the nodes of both lists, keyed by shop_id, so CreateNode can reuse a node when the
	/// same shop entry returns after a reload.
	/// </summary>
	private Dictionary<int, PointTradeItemNode> pointTradeItemtemNodeDictionary = new Dictionary<int, PointTradeItemNode>();
	private Dictionary<int, TradeCardNode> MyCardNodeDictionary                 = new Dictionary<int, TradeCardNode>();
	private Dictionary<int, TradeMedalNode> MyMedalNodeDictionary               = new Dictionary<int, TradeMedalNode>();
	private Dictionary<int, TradeItemNode> MyItemNodeDictionary                 = new Dictionary<int, TradeItemNode>();

	private Dictionary<int, TradeCardNode> MyDuelCardNodeDictionary             = new Dictionary<int, TradeCardNode>();
	private Dictionary<int, TradeMedalNode> MyDuelMedalNodeDictionary           = new Dictionary<int, TradeMedalNode>();
	private Dictionary<int, TradeItemNode> MyDuelItemNodeDictionary             = new Dictionary<int, TradeItemNode>();

	private Dictionary<int, TradeItemNode> MyTowerRightNodeDictionary = new Dictionary<int, TradeItemNode>();
	private Dictionary<int, TradeItemNode> MyTowerManaNodeDictionary = new Dictionary<int, TradeItemNode>();
	private Dictionary<int, TradeItemNode> MyTowerItemNodeDictionary = new Dictionary<int, TradeItemNode>();
	private Dictionary<int, TradeMedalNode> MyTowerTreeNodeDictionary = new Dictionary<int, TradeMedalNode>();

	private Action returnAction = null;
	private STATE MyState                = STATE.INIT;
	private int	MySelectPanelNo					= 0;
	/// <summary>
	/// The right list's scroll bar value, saved by End and restored by Begin and by CreateNode when
	/// it reuses nodes. A value of -1 means nothing has been saved yet.
	/// </summary>
	private float rightScrollValue = -1.0f;

	public static LotoMenuPointTrade GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Loto/PointTradeMenu");
	}

	/// <summary>
	/// Index into m_FadePanels. Set it before Initialize, because Initialize and FADE_IN read it to
	/// pick the panel, and Begin uses the value 2 to choose the tower ticket bar.
	/// </summary>
	public int SelectPanelNo
	{
		set
		{
			MySelectPanelNo = value;
		}
	}

	/// <summary>
	/// _Load polls this every frame until both bundle loaders report finished and the atlas is
	/// present.
	/// </summary>
	bool isAssetLoaded {
		get {
			return MyAtlasLoader.isEnd 
				&& MyAtlasLoader.hasAtlas != null
				&& selectBGLoad.isEnd;
		}
	}

	/// <summary>
	/// Only "HelpButton" is handled, and the help popup opens only when a help page exists for this
	/// menu's key.
	/// </summary>
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "HelpButton":
			string MyHelpImagePath = "LotoMenuPointTrade";
			if (HelpPagePopup.isHelpPage(MyHelpImagePath))
			{
				HelpPagePopup MyHelpPagePopup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
				MyHelpPagePopup.Open( HelpPagePopup.GetHelpPageFile(MyHelpImagePath), MyHelpImagePath );
			}
			break;
		}
	}

	/// <summary>
	/// Shows the wait icon and requests the list. On result code 0 it stores the list in
	/// dataContainer.SummonPointShopItemList, which both coroutines poll. On any other code it
	/// opens the error popup and leaves the list null. The error handler retries this same method.
	/// </summary>
	private void GetGPShopItemList()
	{
		WaitIcon.Go( 0.8f );
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGPShopItemList( ( res ) =>
			{
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				if( res.Rescode == 0 ) {
					dataContainer.SummonPointShopItemList = res.ItemList.ToArray();
				} else {
					PopupError.Open( null, null );
				}
			},
			PopupError.GetHandler( GetGPShopItemList ) ) );
	}

	/// <summary>
	/// Runs on the main menu's coroutine runner. The list is cleared before the request, so the
	/// null check waits for this response and not for an older list. After the nodes are built, the
	/// right scroll bar is set to 0.5.
	/// </summary>
	IEnumerator _Load()
	{
		selectBGLoad.Load("BackGround/asset_l_bg1", null, false);
		MyAtlasLoader.Load("LotoImage/PointTrade/PointTrade", null, false);

		// A do-while always yields at least one frame before it checks the condition.
		do { yield return null; } while (!isAssetLoaded);

		dataContainer.SummonPointShopItemList = null;
		GetGPShopItemList();
		do { yield return null; } while( dataContainer.SummonPointShopItemList == null );

		CreateNode();

		MyState = STATE.LOADED;
        MyRightUIScrollView.verticalScrollBar.value = 0.5f;
	}

	/// <summary>
	/// Refetches the list behind a loading icon and updates the nodes in place. The nodes invoke it
	/// through their reload callback after a successful trade.
	/// </summary>
	private IEnumerator _ListReLoad() {
		LoadingIcon.Instance.ON( new LoadingIcon.ONState().SetParent( gameObject ).SetBlack( false ) );
		dataContainer.SummonPointShopItemList = null;
		GetGPShopItemList();
		do { yield return null; } while( dataContainer.SummonPointShopItemList == null );
		CreateNode();
		LoadingIcon.Instance.OFF( new LoadingIcon.OFFState().SetParent( gameObject ) );
        MyRightUIScrollView.verticalScrollBar.value = 0.5f;
	}

	private void CreateNode()
	{
		// Handed to every node. It starts the coroutine on the main menu rather than on this
		// component.
		Action _reload = delegate()
		{
			MainMenu.GetInstance().StartCoroutine( _ListReLoad() );
		};

		// The node lists are reset only on the first build or when the server returns no entries.
		// Otherwise the existing nodes stay and are updated below.
		if( pointTradeItemtemNodeDictionary.Count == 0 || dataContainer.SummonPointShopItemList.Length == 0 ) 
		{
			MyLeftNodeList.Reset();
			MyRightNodeList.Reset();
		}

		List<int> leftContents = new List<int>();
		List<int> rightContents = new List<int>();

		// Example: entries with shop_type 0, 0 and 3 give two left nodes and one right node. An
		// entry whose shop_id is already cached is re-set with the new data instead of
		// instantiated again.
		for (int i = 0; i < dataContainer.SummonPointShopItemList.Length; i++) {
			if (dataContainer.SummonPointShopItemList [i].shop_type == 0) {
				if (!pointTradeItemtemNodeDictionary.ContainsKey (dataContainer.SummonPointShopItemList [i].shop_id)) {
					PointTradeItemNode instance = Instantiate (pointTradeItemNode);
                    instance.Set(dataContainer.SummonPointShopItemList [i], _reload, MyLeftUIScrollView);
					instance.gameObject.SetActive (true);

					MyLeftNodeList.Add (instance.gameObject);
					pointTradeItemtemNodeDictionary.Add (dataContainer.SummonPointShopItemList [i].shop_id, instance);
				} else {
					pointTradeItemtemNodeDictionary [dataContainer.SummonPointShopItemList [i].shop_id].Set (dataContainer.SummonPointShopItemList [i], _reload, MyLeftUIScrollView);
				}

				leftContents.Add (dataContainer.SummonPointShopItemList [i].shop_id);
			} else {
				if (!pointTradeItemtemNodeDictionary.ContainsKey (dataContainer.SummonPointShopItemList [i].shop_id)) {
					PointTradeItemNode instance = Instantiate (pointTradeItemNode);
					instance.Set (dataContainer.SummonPointShopItemList [i], _reload, MyRightUIScrollView);
					instance.gameObject.SetActive (true);

					MyRightNodeList.Add (instance.gameObject);
					pointTradeItemtemNodeDictionary.Add (dataContainer.SummonPointShopItemList [i].shop_id, instance);
				} else {
					pointTradeItemtemNodeDictionary [dataContainer.SummonPointShopItemList [i].shop_id].Set (dataContainer.SummonPointShopItemList [i], _reload, MyRightUIScrollView);

					// Restores the saved right scroll position after a reused right node has been
					// refreshed.
					if (rightScrollValue != -1.0f) {
						MyRightUIScrollView.verticalScrollBar.value = rightScrollValue;
					}
				}
				rightContents.Add (dataContainer.SummonPointShopItemList [i].shop_id);
			}
		}
			
		// Renew runs once both lists hold all of their nodes for this pass.
		MyLeftNodeList.Renew(null);
		MyRightNodeList.Renew(null);
	}

	/// <summary>
	/// Starts a panel switch. The fade-out's completion callback fades in the panel chosen by
	/// MySelectPanelNo.
	/// </summary>
	private void _PageChange()
	{
		OnChangeFade( "FADE_OUT" );
	}

	/// <summary>
	/// iTween calls this by name every frame with the tweened alpha.
	/// </summary>
	private void OnFrameAlpha( float alpha )
	{
		m_TargetPanel.alpha = alpha;
	}

	/// <summary>
	/// Destroys any iTween already running on the target panel, so two tweens never drive its alpha
	/// at once. FADE_OUT tweens alpha to 0 and, on completion, calls this method again by name with
	/// FADE_IN. FADE_IN resets both scroll bars, swaps the active panel to
	/// m_FadePanels[MySelectPanelNo] and tweens it from its current alpha to 1. With the default
	/// values, a switch takes about 0.05 s out plus 0.15 s in.
	/// </summary>
	private void OnChangeFade( string state )
	{
		Hashtable args = new Hashtable();

		iTween itween    = m_TargetPanel.gameObject.GetComponent<iTween>();
		if( itween != null ) GameObject.Destroy( itween );

		switch( state ) {
			case "FADE_OUT"  :
				MyState = STATE.FADE;
				args.Add( "from", m_TargetPanel.alpha );
				args.Add( "to", 0.0f );
				args.Add( "time", m_FadeOutSecond );
				args.Add( "easetype", m_FadeOut );
				args.Add( "onupdate", "OnFrameAlpha" );
				args.Add( "onupdatetarget", base.gameObject );
				args.Add( "oncomplete", "OnChangeFade" );
				args.Add( "oncompletetarget", base.gameObject );
				args.Add( "oncompleteparams", "FADE_IN" );
				iTween.ValueTo( m_TargetPanel.gameObject, args );
				break;

			case "FADE_IN" :
				MyLeftNodeList.ResetBarPosition(0);
				MyRightNodeList.ResetBarPosition(0);

				Global.SetActiveCompletion( m_TargetPanel.gameObject, false );
				// Throws if MySelectPanelNo is outside the bounds of m_FadePanels.
				m_TargetPanel = m_FadePanels[MySelectPanelNo];
				Global.SetActiveCompletion( m_TargetPanel.gameObject, true );

				MyState = STATE.WAIT;
				args.Add( "from", m_TargetPanel.alpha );
				args.Add( "to", 1.0f );
				args.Add( "time", m_FadeInSecond );
				args.Add( "easetype", m_FadeIn );
				args.Add( "onupdate", "OnFrameAlpha" );
				args.Add( "onupdatetarget", base.gameObject );
				iTween.ValueTo( m_TargetPanel.gameObject, args );
				break;
		}
	}

	/// <summary>
	/// Hides every panel at alpha 0, then shows only the selected panel and fades it in while the
	/// load coroutine runs. The template node is deactivated so that only its instantiated copies
	/// appear in the lists.
	/// </summary>
	public override void Initialize()
	{
		MyState	          = STATE.INIT;
		gameObject.SetActive(true);
		MyHideObject.SetActive(false);

		pointTradeItemNode.gameObject.SetActive (false);

		foreach( var panel in m_FadePanels )
		{
			Global.SetActiveCompletion( panel.gameObject, false );
			panel.alpha = 0.0f;
		}

		m_TargetPanel = m_FadePanels[MySelectPanelNo];
		Global.SetActiveCompletion( m_TargetPanel.gameObject, true );
		OnChangeFade( "FADE_IN" );

		MyLoaderManager.Move();
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	public override bool IsInitializeEnd()
	{
		if( MyState != STATE.LOADED )
			return false;

		return true;
	}

	/// <summary>
	/// Stores the action that Begin gives to the point bar's return button, so call it before
	/// Begin.
	/// </summary>
	public void SetParam( Action act ) {
		returnAction = act;
	}

	public override void Begin()
	{
        // Panel 2 uses the tower ticket bar and every other panel uses the shop ticket bar. Both
        // bars open the shop menu.
        if (MySelectPanelNo != 2) {
            MenuStatusBar.GetInstance().SetTicketBar_Shop(() => { MyPageTransControl.Instance.Trans("ShopMenu", null); });
        } else {
            MenuStatusBar.GetInstance().SetTicketBar_TowerShop(() => { MyPageTransControl.Instance.Trans("ShopMenu", null); });
        }
		MenuStatusBar.GetInstance().SetPointBarReturn( returnAction );
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.PointTrade);

		// Forwards the gacha tutorial while the gacha-top tutorial flag is not set.
		if (!MyPageTutorialData.Get (MyPageTutorialData.TutorialType.GachaTop)) {
			MyPageTutorialManager.Forward (MyPageTutorialManager.Type.Gacha);
		}

		gameObject.SetActive(true);
		MyHideObject.SetActive(true);
		MyLoaderManager.ComeBack();

		MyState = STATE.WAIT;

		if (rightScrollValue != -1.0f) {
			MyRightUIScrollView.verticalScrollBar.value = rightScrollValue;
		}
	}

	public override void End()
	{
		// Saved before the lists scroll back to the top, so Begin can restore the right list's
		// position.
		rightScrollValue = MyRightUIScrollView.verticalScrollBar.value;

		MyLeftNodeList.ResetBarPosition(0);
		MyRightNodeList.ResetBarPosition(0);

		gameObject.SetActive(false);
		MyHideObject.SetActive(false);
	}

	public override bool Prev()
	{
		// Blocks back navigation and returns false while the loto menu's alert window is open.
		if(LotoMenu.GetInstance().IsOpenAlretMessageWindow() )
			return false;
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		MyPageTransControl.Instance.Back();
		return true;
	}
}

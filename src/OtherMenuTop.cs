/*
 * Top menu screen built as a menu singleton. Awake gathers the screen's OnClickCallAction
 * components into a dictionary. Start, which runs after Awake, binds each named entry to a screen
 * transition through MyPageTransControl. The "Title" entry instead asks for confirmation, clears
 * the connection manager and loads the Title scene. Begin resets the shared frame (title plate,
 * background, status bar, scroll position, voice scene), and Prev goes back one screen.
 */
using UnityEngine;
using LitJson.CalreTo;
using System.Collections.Generic;
using CalreTo.LordeNo;
using UnityEngine.SceneManagement;

/// <summary>
/// メニューTOP.
/// </summary>
public class OtherMenuTop : MenuBaseSingleton<OtherMenuTop> {

	[SerializeField] private UIScrollView		m_scrollView;				// スクロールビュー.
	/// <summary>
	/// Start looks up fixed string keys. If a key is missing from what ListupComponent returns, the
	/// lookup throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, OnClickCallAction>	m_Clicks;					// クリック情報管理対象(クリック).
	

	/// <summary>
	/// 本クラスのインスタンスを返す.
	/// </summary>
	/// <returns>本クラスのインスタンス.</returns>
	public static OtherMenuTop GetInstance()
	{
		return GetInstance( "Prefabs/MyPage/Other/OtherTopMenu" );
	}

	/// <summary>
	/// Awake this instance.
	/// 他の重要な関数を実行させる前に呼び出したい処理を記載. 
	/// ※Start()関数よりも最初に実行されます。
	/// SingletonのAwake()はそのままだと呼ばれないため、明示して呼び出し.
	/// </summary>
	protected override void Awake()
	{
		// Singleton側のAwake.
		base.Awake();

		// Filled in Awake so the dictionary is ready before Start binds the actions.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>( this.gameObject );

		// Hidden until Begin activates it.
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{

		
	}

	/// <summary>
	/// 初期化終了チェック.
	/// </summary>
	/// <returns><c>true</c>, if initialize end was ised, <c>false</c> otherwise.</returns>
	public override bool IsInitializeEnd()
	{
		return true;
	}
	
	//! 開始.
	public override void Begin()
	{
		this.gameObject.SetActive( true );

		//! 共通処理
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Menu);
		BackGroundManager.SetBG( 0 );
		MenuStatusBar.GetInstance().DisableBar(); // ステータスバー非表示.

		//スクロールビューの位置リセット
		m_scrollView.ResetPosition();

		// Sets the menu top as the current voice scene.
		dataContainer.m_VoiceScene = GameConst.MENU_TOP;

	}
	
	//! 開始完了.
	public override bool IsBeginEnd()
	{
		return true;
	}
	
	//! 終了.
	public override void Terminate()
	{
		
	}
	
	//! 終了完了.
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	//! 終了処理.
	public override void End()
	{
		this.gameObject.SetActive( false );
	}

	//! 前へ.
	public override bool Prev()
	{
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		// Returns true because the back input is always handled here.
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Each entry plays the tap sound and then moves to the screen named by the string.
		m_Clicks[ "Badge" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ArtifactMenu");
		};
		
		m_Clicks[ "Setting" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("SettingMenu");
		};

		m_Clicks[ "Profile" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("MyProfileMenu");
		};
		
		m_Clicks[ "Friend" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FriendMenu");
		};
		
		m_Clicks[ "CardList" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The card list name search is cleared, so the card list opens without a leftover
			// filter.
			MyPageData.m_UserZukanCardListNameSearch = string.Empty;
			MyPageTransControl.Instance.Trans("CardListMenu");
		};
		
		m_Clicks[ "SerialCode" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("SerialCodeMenu");
		};

		m_Clicks[ "FullDownload" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("DownloadMenu");
		};

		m_Clicks[ "Item" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ItemMenu");
		};
		
		m_Clicks[ "HowToPlay" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("HowToPlayMenu");
		};

		m_Clicks[ "Rule" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("RuleMenu");
		};

		m_Clicks[ "Story" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("StoryMenu");
		};

		m_Clicks[ "Abillity" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("AbillityMenu");
		};

		// つぶやきボタン.
		m_Clicks[ "Garden" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GardenMenu");
		};

		m_Clicks[ "Title" ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// メッセージを表示.
			new PopupMessage.Builder()
				.setTitle( "確認" )
				.setText( "タイトル画面に戻りますか？" )
				.addButton( PopupButton.typeNo, null )
				.addButton( PopupButton.typeYes, x => {
					// The popup is closed before the connection manager is cleared and the scene
					// is replaced.
					x.close();

					// 生成しているインスタンスを破棄
					if( dataContainer.Cm != null ) {
						// Skipped when Cm is null, so returning to the title works even without a
						// connection manager.
						dataContainer.Cm.Clear();
					}

					// タイトルに戻る
					SceneManager.LoadScene( "Title" );
				} )
				.open();
		};
	}
}

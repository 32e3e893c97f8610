/*
 * Runs a fixed, step-by-step guided tour of the party screens on top of the live menus. Initilaize
 * builds five overlay pieces from m_Prefab and shows the first page. Each page method rewrites the
 * message, shows or hides the overlay pieces, and moves the cut mask and arrow onto the control
 * being explained. It then arms one way forward: SetClick hands the next page to the click object,
 * while SetWaitCall parks it until an outside call to Forward, and every waiting page follows a
 * menu transition or a scripted card click. The last page arms TutorialFinalize, which runs the
 * caller's finalize callback and destroys the overlay.
 */
using UnityEngine;

public class MyPageTutorialParty : MyPageTutorialSuper
{
	/// <summary>
	/// Card list the tour drives: it clicks the card at index 0 on the player's behalf and sets
	/// IsTutorialMode around the power-up steps.
	/// </summary>
	[SerializeField]
	CardList m_CardList;
	[SerializeField]
	PartyMenu m_PartyMenu;
	PartyMenuSummary	m_Summary;
	PowerUpMenu			m_PowerUp;
	SelectPowerUpMember m_SelectPowerUp;
	EvolutionMember m_Evolution;
	SelectEvolutionMember m_SelectEvo;
	SelectSaleManager m_SelectSale;
	
	/// <summary>
	/// Overlay prefabs, read by index in Initilaize: 0 background sprite, 1 cut-mask texture, 2
	/// navigator sprite with its message label in a child, 3 click object, 4 arrow. With fewer than
	/// five entries the list indexer throws there.
	/// </summary>
	[SerializeField]
	System.Collections.Generic.List<GameObject> m_Prefab = new System.Collections.Generic.List<GameObject>();
	UISprite m_BackGround;
	UITexture m_CutMask;
	UISprite m_NaviChara;
	UILabel m_Mes;
	OnClickCallAction m_Click;
	GameObject	m_Arrow;
	/// <summary>
	/// Callback handed to Initilaize, run when the last page is clicked through.
	/// </summary>
	System.Action m_TutorialFinalize;
	/// <summary>
	/// Page parked until Forward is called; it is null whenever a click page is armed, so Forward
	/// then does nothing.
	/// </summary>
	System.Action m_WaitCall;
	
	/// <summary>
	/// Stores finalize, instantiates each overlay piece at this object's position as its child,
	/// caches the components the pages drive, then shows the first page.
	/// </summary>
	public override void	Initilaize( System.Action finalize, System.Action cancel )
	{
		m_TutorialFinalize = finalize;

		GameObject back = Instantiate( m_Prefab[0], transform.position, Quaternion.identity );
		// Setting the parent keeps the world scale, so local scale is reset to one to show the
		// prefab at its own size under this object.
		back.transform.parent = transform;
		back.transform.localScale = Vector3.one;
		m_BackGround = back.GetComponent<UISprite>();
		
		GameObject mask = Instantiate( m_Prefab[1], transform.position, Quaternion.identity );
		mask.transform.parent = transform;
		mask.transform.localScale = Vector3.one;
		m_CutMask = mask.GetComponent<UITexture>();
		
		GameObject nav = Instantiate( m_Prefab[2], transform.position, Quaternion.identity );
		nav.transform.parent = transform;
		nav.transform.localScale = Vector3.one;
		m_NaviChara = nav.GetComponent<UISprite>();
		// The message label is found among the navigator's children, so every page's text is shown
		// through the navigator prefab.
		m_Mes = nav.GetComponentInChildren<UILabel>();
		
		GameObject btn = Instantiate( m_Prefab[3], transform.position, Quaternion.identity );
		btn.transform.parent = transform;
		btn.transform.localScale = Vector3.one;
		m_Click = btn.GetComponent<OnClickCallAction>();

		// The arrow is kept as a bare GameObject; pages only toggle, move and once rotate it.
		m_Arrow = Instantiate( m_Prefab[4], transform.position, Quaternion.identity );
		m_Arrow.transform.parent = transform;
		m_Arrow.transform.localScale = Vector3.one;

		GuidePartyTop1();
	}

	/// <summary>
	/// First page shows just the navigator and the click object, with no background, mask or arrow.
	/// </summary>
	void GuidePartyTop1()
	{
		m_Mes.text = "召喚したユニットはここで確認してね！\nクエストを進める上でとても重要な機能だから\n要チェックよ！";

		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_NaviChara.gameObject.SetActive( true );
		m_Click.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( false );
		
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		// MakePixelPerfect sizes the sprite to its sprite's native dimensions, so it has to come
		// after spriteName is changed.
		m_NaviChara.MakePixelPerfect();
		
		// The navigator rests at (328, -134) on most pages and moves up to (328, 162) on pages
		// whose highlight is low on screen, such as CardPowerUp4 with its mask at y -45.
		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );
		
		SetClick( GuideChangeView1 );
	}

	void GuideChangeView1()
	{
		m_Mes.text = "ユニットのステータスをもっと見たいときは\n「表示切替」を押してね！";
		
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		
		// From here the mask is placed and sized per page over the control the message refers to,
		// with the arrow set near it.
		m_CutMask.transform.localPosition = new Vector3( -2.5f, 290, -1 );
		
		m_CutMask.width		= 154;
		m_CutMask.height	= 62;

		m_Arrow.gameObject.SetActive( true );
		// The arrow shares the mask's x and sits 48 units below its centre (290 - 242); later
		// pages use offsets between 48 and 88, e.g. CardPowerUp4 at -45 - (-133) = 88.
		m_Arrow.transform.localPosition = new Vector3( 0, 242, -20 );
		// The only rotation given to the arrow; later pages just move it, so this orientation
		// holds to the end.
		m_Arrow.transform.localRotation = new Quaternion( 0, 0, 180, 0 );
		
		SetClick( GuideChangeView2 );
	}

	void GuideChangeView2()
	{
		// Mask and arrow stay where the previous page put them; only the text changes.
		m_Mes.text = "クリティカル率や初期SP値、覚醒値、ASPを\n確認できるよ！";
		
		SetClick( GuideSort1 );
	}

	void GuideSort1()
	{
		m_Mes.text = "並び順を変えたいときにはここ！\n色々なパターンで、知りたい情報順に並び変えてね。";
		
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );

		m_CutMask.transform.localPosition = new Vector3( 196, 290, -1 );
		m_CutMask.width		= 216;
		m_CutMask.height	= 62;

		m_Arrow.gameObject.SetActive( true );
		m_Arrow.transform.localPosition = new Vector3( 195, 242, -20 );

		SetClick( UnitStatus1 );
	}

	void UnitStatus1()
	{
		m_Mes.text = "ユニットの更に詳細なステータスを確認したいときは\nユニットの「＋」をタップしてね！";

		// This card-list rectangle (-360, 64, 158 x 319) is reused in CardPowerUp2 and CardSale2.
		m_CutMask.transform.localPosition = new Vector3( -360, 64, -1 );
		m_CutMask.width		= 158;
		m_CutMask.height	= 319;
		
		m_Arrow.transform.localPosition = new Vector3( -360, 8, -20 );
			
		SetClick( UnitStatus2 );
	}

	void UnitStatus2()
	{
		// Hides the navigator, background, mask and arrow while the card is opened; the click
		// object stays active but has no action until UnitStatus3 arms one.
		m_NaviChara.gameObject.SetActive( false );
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );
		

		// Opens the first card in the list (index 0) on the player's behalf.
		m_CardList.ClickTragetCard( 0 );
		
		// Moves on only when Forward is called; UnitStatus3 then shows the four hidden pieces
		// again.
		SetWaitCall( UnitStatus3 );
	}

	void UnitStatus3()
	{
		m_Mes.text = "戻るときはここを押してね。";
		
		m_NaviChara.gameObject.SetActive( true );
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );

		m_CutMask.transform.localPosition = new Vector3( 406, 290, -1 );
		m_CutMask.width		= 150;
		m_CutMask.height	= 56;
		
		m_Arrow.transform.localPosition = new Vector3( 406, 233, -20 );
		
		SetClick( UnitStatus4 );
	}

	void UnitStatus4()
	{

		// Leaves the card detail for the summary menu; the next page waits for Forward.
		MyPageTransControl.Instance.Trans( "PartySummaryMenu",  null );

		SetWaitCall( DeckCreate1 );
	}

	void DeckCreate1()
	{
		m_Mes.text = "デッキ編成をするときはここから！\nクエストに挑むデッキは全部で8つまで\n組むことができるよ！";

		m_CutMask.transform.localPosition = new Vector3( 411, 120, -1 );
		m_Arrow.transform.localPosition = new Vector3( 411, 55, -20 );
		
		m_CutMask.width		= 114;
		m_CutMask.height	= 78;
		
		SetClick( DeckCreate1_1 );
	}

	void DeckCreate1_1()
	{
		MyPageTransControl.Instance.Trans( "PartySummaryMenu", null );
		
		SetWaitCall( DeckCreate2 );
	}

	void DeckCreate2()
	{
		m_Mes.text = "リーダースキルやクエストのマップ属性を考えて\nデッキを組むといいよ\n";
		
		Debug.Log ( "DeckCreate2" );

		SetClick( CardPowerUp1 );
	}

	void CardPowerUp1()
	{
		m_Mes.text = "ユニットを強くしたいときは強化を選択して・・・";
		
		m_CutMask.transform.localPosition = new Vector3( 411, 32, -1 );
		
		m_Arrow.transform.localPosition = new Vector3( 411, -36, -20 );
		
		SetClick( CardPowerUp1_1  );
	}

	void CardPowerUp1_1()
	{
		// Tutorial mode is set before the power-up menu opens and cleared in CardPowerUp4, after
		// CardPowerUp3 has clicked card 0, so it spans just that scripted pick.
		m_CardList.IsTutorialMode = true;

		MyPageTransControl.Instance.Trans( "PartyPowerUpMenu",  null );

		SetWaitCall( CardPowerUp2 );
	}

	void CardPowerUp2()
	{
		m_Mes.text = "強化したいユニットを選んでね。\nちなみに強化はユニを消費するよ。";

		m_CutMask.transform.localPosition = new Vector3( -360, 64, -1 );
		m_CutMask.width		= 158;
		m_CutMask.height	= 319;
		
		m_Arrow.transform.localPosition = new Vector3( -360, 8, -20 );

		SetClick( CardPowerUp3 );
	}

	void CardPowerUp3()
	{
		m_NaviChara.gameObject.SetActive( false );
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );

		Debug.Log ( "CardPowerUp3" );

		// Opens card 0 as the unit to power up, then waits for Forward.
		m_CardList.ClickTragetCard( 0 );

		SetWaitCall( CardPowerUp4 );
	}

	void	CardPowerUp4()
	{
		m_Mes.text = "「－」「＋」ボタンでどれだけ強化するか調整してね！\n強化に必要なユニは「消費ユニ」欄に表示されてるよ。";
		
		m_NaviChara.gameObject.SetActive( true );
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );

		m_NaviChara.transform.localPosition = new Vector3( 328, 162, -10 );
		
		m_CutMask.transform.localPosition	= new Vector3( 247, -45, -1 );
		m_CutMask.width		= 446;
		m_CutMask.height	= 135;
		
		m_Arrow.transform.localPosition = new Vector3( 254, -133, -20 );

		// Clears the tutorial mode set in CardPowerUp1_1.
		m_CardList.IsTutorialMode = false;

		Debug.Log ( "CardPowerUp4" );

		SetClick( CardPowerUp5 );
	}
	
	void CardPowerUp5()
	{
		m_Mes.text = "調整が完了したら「強化」ボタンで強化が完了！\n次は進化について説明するね。";
		
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );

		m_CutMask.transform.localPosition	= new Vector3( 245, -157, -1 );
		m_CutMask.width		= 212;
		m_CutMask.height	= 68;
		
		m_Arrow.transform.localPosition = new Vector3( 242, -224, -20 );

		SetClick( CardPowerUp6 );
	}

	void CardPowerUp6()
	{

		MyPageTransControl.Instance.Trans( "PartyPowerUpMenu",  null );
	
		SetWaitCall( CardEvo1 );
	}

	void	CardEvo1()
	{
		m_Mes.text = "進化には決まりごとがあって、ユニットレベルと、\nユニット毎に決まった進化素材が必要なの。";
		
		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );
		
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );
		
		SetClick( CardEvo2 );
	}
	
	void	CardEvo2()
	{
		m_Mes.text = "ここを押すと進化の可能性があるユニットが分かるよ。";
		
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );
		
		m_NaviChara.transform.localPosition = new Vector3( 328, 162, -10 );
		
		m_CutMask.transform.localPosition = new Vector3( 412, -56, -1 );
		
		m_CutMask.width		= 114;
		m_CutMask.height	= 78;
		
		m_Arrow.transform.localPosition = new Vector3( 411, -128, -20 );
		
		SetClick( CardEvo2_1 );
	}

	void CardEvo2_1()
	{
		MyPageTransControl.Instance.Trans( "PartyEvolutionMenu",  null );

		SetWaitCall( CardEvo3 );
	}

	void	CardEvo3()
	{
		m_Mes.text = "進化できるユニットがあったら後で選んでみてね。";
		
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );
		
		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );
		
		SetClick( CardSale1 );
	}

	/// <summary>
	/// ユニットチュートリアル（売却）
	/// </summary>
	void	CardSale1()
	{
		m_Mes.text = "ユニットを売却したいときは、ここを押して、";

		m_NaviChara.transform.localPosition = new Vector3( 328, 162, -10 );

		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );

		m_CutMask.transform.localPosition	= new Vector3( 411, -144, -1 );
		m_CutMask.width		= 114;
		m_CutMask.height	= 78;
		
		m_Arrow.transform.localPosition = new Vector3( 411, -209, -20 );
		

		SetClick( CardSale1_1 );
	}

	void CardSale1_1()
	{
		// Uses the sale manager cached in Start, so Start must have run before this page is
		// reached.
		m_SelectSale.SetTutorialMode();
		MyPageTransControl.Instance.Trans( "PartySaleMenu",  null );
		
		SetWaitCall( CardSale2 );
	}

	void CardSale2()
	{
		m_Mes.text = "ユニットを選択して、";
		
		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );

		m_CutMask.transform.localPosition = new Vector3( -360, 64, -1 );
		m_CutMask.width		= 158;
		m_CutMask.height	= 319;
		
		m_Arrow.transform.localPosition = new Vector3( -360, 8, -20 );

		SetClick( CardSale3 );
	}

	void CardSale3()
	{
		m_Mes.text = "これで売却できるようになったよ！";

		// Unlike the other scripted card clicks, the overlay stays up here and the click object,
		// not Forward, advances the page.
		m_CardList.ClickTragetCard( 0 );

		SetClick( CardSale4 );
	}

	void CardSale4()
	{
		m_Mes.text = "一度に売却できるのは10ユニットまでで、\nリーダー、アイコン、救援者、保護ユニットに設定\nされているユニットは売却できないから注意してね！";
		
		m_NaviChara.gameObject.SetActive( true );
		// Background, mask and arrow are hidden for this rules-only message; CardSale5 shows them
		// again.
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );
		
		SetClick( CardSale5 );
	}

	void CardSale5()
	{
		m_Mes.text = "売却額はここに表示されるよ！";
		
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );
		
		m_CutMask.transform.localPosition	= new Vector3( 411, 32, -1 );
		m_CutMask.width		= 128;
		m_CutMask.height	= 216;
		
		m_Arrow.transform.localPosition = new Vector3( 411, -40, -20 );

		SetClick( CardSale6 );
	}

	void CardSale6()
	{
		m_Mes.text = "ユニットの選択が完了したら決定ボタンを押してね。\n大丈夫！今は練習だから本当に売ったりしないよ。";

		m_NaviChara.transform.localPosition = new Vector3( 328, 162, -10 );
		
		m_CutMask.transform.localPosition	= new Vector3( 411, -131, -1 );
		m_CutMask.width		= 114;
		m_CutMask.height	= 78;
		
		m_Arrow.transform.localPosition = new Vector3( 411, -192, -20 );

		SetClick( PartyMesLast1 );
	}

	void	PartyMesLast1()
	{
		m_Mes.text = "これでユニットメニューの説明は終わり！";
		
		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );
		
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );
		
		SetClick( PartyMesLast2 );
	}

	void	PartyMesLast2()
	{
		// The name from dataContainer.UserBase is spliced into the closing message.
		m_Mes.text = "どんなデッキにするか、どのユニットを強化するかなど\n命運を分けるのは" + dataContainer.UserBase.name + "の戦略次第！\nうまくユニットを成長させて最強デッキを作ろう。";
		
		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );
		
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );

		// Returns to the summary menu while this last message is still shown; the click that
		// follows ends the tour.
		MyPageTransControl.Instance.Trans( "PartySummaryMenu",  null );

		SetClick( TutorialFinalize );
	}


	/// <summary>
	/// SetClick and SetWaitCall each arm one advance path and clear the other, so at any moment a
	/// page is armed either on the click object or for Forward, not both.
	/// </summary>
	void	SetClick( System.Action page )
	{
		m_Click.m_Action = page;
		m_WaitCall = null;
	}

	void	SetWaitCall(System.Action page)
	{
		// Leaves the click object with no action while waiting, so only Forward moves the tour on.
		m_Click.m_Action = null;
		m_WaitCall = page;
	}

	/// <summary>
	/// Hook for the waiting pages: runs the parked page, which arms the next path itself; when
	/// nothing is parked, as on click pages, it does nothing.
	/// </summary>
	public override void	Forward()
	{
		if ( m_WaitCall != null )
		{
			m_WaitCall();
		}
	}

	/// <summary>
	/// Runs the caller's finalize callback first, then destroys the five overlay objects made in
	/// Initilaize.
	/// </summary>
	protected override void	TutorialFinalize()
	{
		if ( m_TutorialFinalize != null )
		{
			m_TutorialFinalize();
		}
		
		Destroy( m_BackGround.gameObject );
		Destroy( m_CutMask.gameObject );
		Destroy( m_NaviChara.gameObject );
		Destroy( m_Click.gameObject );
		Destroy( m_Arrow.gameObject );
	}

	// Use this for initialization
	void	Start () 
	{
		// Caches the menu singletons on the first frame; of these, CardSale1_1 uses m_SelectSale.
		m_Summary = PartyMenuSummary.GetInstance();
		m_PowerUp = PowerUpMenu.GetInstance();
		m_SelectPowerUp = SelectPowerUpMember.GetInstance();
		m_Evolution = EvolutionMember.GetInstance();
		m_SelectEvo = SelectEvolutionMember.GetInstance();
		m_SelectSale = SelectSaleManager.GetInstance();
	}
}

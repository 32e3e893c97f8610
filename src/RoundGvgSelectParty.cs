/*
 * Shows the three round GvG decks as nodes in a centering scroll view and lets the player open a
 * deck's member selection or a unit's status. Initialize builds the nodes once. Begin hides the
 * view, fetches the support decks and shows the nodes only if the reply arrives while the screen
 * is still active. Terminate saves the centered deck so the next build starts from it.
 * TopDeckIndex carries that deck number plus RoundDeckOffset between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundGvgSelectParty : MenuBaseSingleton<RoundGvgSelectParty> {
	private const int DeckNodeMax = 3;
	/// <summary>
	/// Added to deck numbers stored in TopDeckIndex and passed to member selection; InitDeckList
	/// subtracts it again.
	/// </summary>
	private const int RoundDeckOffset = 200;

	public System.Action m_ReturnAct;
	[SerializeField]
	private ListScrollButton m_Left;
	[SerializeField]
	private ListScrollButton m_Right;
	[SerializeField]
	private ScrollButton	m_ScrollButton;
	[SerializeField]
	private UICenterOnChild m_Center;
	[SerializeField]
	private UIPanel m_Panel;
	private int		m_TopDeckIndex;
	[SerializeField]
	private OnClickCallAction m_ChangeViewButton;
	private int		m_IsViewLvHpAtkDef;
	[SerializeField]
	private OnClickCallAction m_SupportButton;
	[SerializeField]
	private UILabel MyHelpMessage;
	/// <summary>
	/// Set in Begin and cleared in End, so a reply arriving after End neither builds nor shows the
	/// list.
	/// </summary>
	private bool	m_IsActive;
	private List<DeckOrderManager> m_Nodes = new List<DeckOrderManager>();
	#region property

	public int TopDeckIndex
	{
		set
		{
			m_TopDeckIndex = value;
		}
		get
		{
			return m_TopDeckIndex;
		}
	}

	#endregion

	//-------------------
	// function
	//-------------------
	public static RoundGvgSelectParty GetInstance(){
		return MenuBaseSingleton<RoundGvgSelectParty>.GetInstance("Prefabs/MyPage/Party/" + "RoundGvgSelectParty");
	}
	
	protected override void Awake() {
		base.Awake();
        gameObject.SetActive(false);
	}
	
	public override void Initialize () {
		//--------------------------
		//	menu作成
		//--------------------------
		if( m_Nodes.Count < DeckNodeMax ){
			// Only missing nodes are created, so repeated Initialize calls keep the count at
			// DeckNodeMax.
			var unitNode = Resources.Load<DeckOrderManager>("Prefabs/MyPage/Party/RoundGvgDeckOrderNode");
			for( int i = m_Nodes.Count; i < DeckNodeMax; i++ ){
				DeckOrderManager node = Instantiate(unitNode, Vector3.zero, Quaternion.identity);
				node.transform.SetParent(m_Center.transform,false);
				node.name = "DeckNode" + i.ToString();
				m_Nodes.Add(node);
			}
		}
		// The scroll position is reset horizontally while its vertical part is kept.
		m_Panel.clipOffset = new Vector2(0,m_Panel.clipOffset.y);
		m_Panel.transform.localPosition = new Vector3(0,m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);

		dataContainer.SupportEditType = (int)GameConst.SupportEditType.Round;
		dataContainer.SupportEditIndex = 0;
		
	}
	
	public override bool IsInitializeEnd () {
		return true;
	}
	
	/// <summary>
	/// The object is hidden here and shown by the fetch callback once the decks arrive.
	/// </summary>
	public override void Begin () {
		//--------------------
        //  変数初期化
        //--------------------
        m_IsActive = true;

		//--------------------
		//	メニュー描画
		//--------------------
		gameObject.SetActive(false);

        MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
        MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SelectParty);
		
		//--------------------------
		//	操作
		//--------------------------
		int DeckCount = m_Nodes.Count;
		//	ボタン
		m_ScrollButton.Initialize(DeckCount);
		m_ScrollButton.Update(TopDeckIndex);
		// Keeps the page indicator on the deck of whichever node gets centered.
		m_Center.onCenter = (GameObject center_obj) =>
		{
			if( center_obj != null ){
				var deckorder = center_obj.GetComponent<DeckOrderManager>();
				
				if( deckorder != null ){
					m_ScrollButton.Update(deckorder.DeckIndex);
				}
			}
		};

		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.PartyEdit;

		//--------------------
		//	通信
		//--------------------
		System.Action act = null;
		act = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GvgGetSupportDeck(
				(CalreTo.LordeNo.GvgGetSupportDeckResponse Res) =>
				{
					WaitIcon.Stop();
					if( Res.Rescode == 0 ) {
						dataContainer.SupportDeckList = Res.UserDeckList;
						dataContainer.UpdateGvgRoundUserDeck(dataContainer.SupportDeckList.ToArray());
						
						if( m_IsActive )
						{
							InitDeckList();
							this.gameObject.SetActive(true);
						}
					}
					else {
						// A failing result code goes to the same error handler as a connection
						// error, with empty details and the same fetch as its action.
						PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
					}
				}, PopupError.GetHandler(act), () => 
				{
				}, WaitIcon.Progress));
		};
		act();

		m_SupportButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("SupportUnitTop", null);
		};
	}
	
	public override bool IsBeginEnd () {
		return true;
	}
	
	public override void Terminate () {
		// Expects a centered node; its deck number plus the offset becomes TopDeckIndex, and the
		// bare number becomes the quest's active deck id.
		DeckOrderManager deckorder = m_Center.centeredObject.GetComponent<DeckOrderManager>();
		TopDeckIndex = deckorder.DeckIndex + RoundDeckOffset;
		dataContainer.QuestActiveDeckID = deckorder.DeckIndex;
		// Dropping the callback stops centering events from reaching the scroll button after
		// leaving.
		m_Center.onCenter = null;
	}
	
	public override bool IsTerminateEnd () {
		return true;
	}
	
	public override void End () {
        m_IsActive = false;
		gameObject.SetActive(false);
	}
	
	private bool PopupCheck(){
		if( PopupBase.PopupBaseTotal() > 0 ){
			return true;
		}
		return false;
	}
	
	public override bool Prev () {
		if( !PopupCheck() ){
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			m_ReturnAct();
			return true;
		}
		return false;
	}
	
	private void InitDeckList(){
		int DeckCount = m_Nodes.Count;

		for( int i = 0; i < DeckCount; i++ ){
			// Rotates the decks so the last centered one comes first: TopDeckIndex 201 with three
			// nodes gives decks 1, 2 and 0 for nodes 0, 1 and 2.
			int view_deck_no = (TopDeckIndex - RoundDeckOffset + i) % DeckCount;
			var support_deck_list = SupportUnitTop.GetSupportDeck(view_deck_no);
			var deckorder = m_Nodes[i];
			
			deckorder.Set(view_deck_no,
				support_deck_list,
				(int card_index) =>
				{
					// The offset goes on a copy, so every call from the same node opens the same deck.
					int select_deck_no = view_deck_no + RoundDeckOffset;
					MyPageTransControl.Instance.Trans("PartySelectMemberMenu", new MyPageTransControl.PARTY_SELECT_INFO(select_deck_no, card_index));
				},
				(long card_id) =>
				{
					MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(1, card_id,
					   () =>
					   {
						  MyPageTransControl.Instance.Back();
					   }, null, 0));
				});
			// A change reported by any node refreshes every node's decks first and their use
			// values afterwards.
			deckorder.m_UpdateGVGDeckAll = () =>
			{
				m_Nodes.ForEach(x => x.UpdateGVGDeck());
				m_Nodes.ForEach(x => x.UpdateUseValue());
			};
			deckorder.m_UpdateDuelDeckAll = () =>
			{
				m_Nodes.ForEach(x => x.UpdateDuelDeck());
				m_Nodes.ForEach(x => x.UpdateUseValue());
			};
		}

		m_Left.Initialize(DeckCount);
		m_Right.Initialize(DeckCount);
		m_IsViewLvHpAtkDef = 0;
		m_ChangeViewButton.m_Action = () =>
		{
			// Toggles between views 0 and 1 and applies the result to every node.
			m_IsViewLvHpAtkDef++;
			m_IsViewLvHpAtkDef = m_IsViewLvHpAtkDef % 2;
			m_Nodes.ForEach(x =>
			{
				if( x != null )
				{
					x.SetViewLvHpAtkDef(m_IsViewLvHpAtkDef);
				}
			});
		};
	}
}

/*
 * Shows the player's four-slot party before a duel, sparring or tower run. Begin chooses a request
 * by dataContainer.IsTower: zero fetches the attack deck, and any other value fetches the tower
 * top and keeps its first Self entry in TowerSelf. Both paths then call SetCardData, which creates
 * the deck node once under m_Center and fills it with selection and status callbacks. The menu and
 * the node become visible only after the reply arrives. On failure, PopupError.GetHandler receives
 * the request action itself.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class DuelSelectPartyMenu : MenuBaseSingleton<DuelSelectPartyMenu>
{
	/// <summary>
	/// Set in Begin and called by Prev, so Prev depends on Begin having run first.
	/// </summary>
	System.Action m_ReturnAct;
	[SerializeField]
	Transform m_Center;
	[SerializeField]
	OnClickCallAction m_ChangeViewButton;
	[SerializeField]
	UILabel	MyHelpMessage;
	[SerializeField]
	OnClickCallAction	m_SupportButton;
	/// <summary>
	/// Alternates between 0 and 1 through the change-view button, and is reset to 0 each time
	/// SetCardData runs.
	/// </summary>
	int m_IsViewLvHpAtkDef;
	DuelDeckManager m_Node;

	public static DuelSelectPartyMenu	GetInstance()
	{
		return MenuBaseSingleton<DuelSelectPartyMenu>.GetInstance("Prefabs/MyPage/Duel/SelectDuelPartyMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		// Stays hidden until a reply handled in Begin makes it visible.
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		gameObject.SetActive(false);

		dataContainer.SupportEditIndex = 0;
		dataContainer.SupportEditType = 1;

		m_SupportButton.m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("SupportUnitTop", null);
		};
	}

	public override bool IsInitializeEnd()
	{
		return true;
	}

	public override void Begin()
	{
		m_ReturnAct = ()=>
		{
			MyPageTransControl.Instance.Back();
		};

		MenuStatusBar.GetInstance().SetReturnBar( m_ReturnAct );
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.SelectParty );

		BackGroundManager.SetBG(3);

		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.PartyEdit;

		MainMenu.GetInstance().hasCardList.gameObject.SetActive( false );
		// Hides any node left from an earlier visit until fresh data arrives.
		if( m_Node != null )
			m_Node.gameObject.SetActive(false);


		if( dataContainer.IsTower == 0 )
		{
			System.Action act = null;
			// The variable is declared before it is assigned so the lambda can pass itself to
			// PopupError.GetHandler.
			act = ()=>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.DuelGetMyDeckAttack(( res )=>
				{
					WaitIcon.Stop();

					int cnt = 0;

					if( dataContainer.IsSparring )
					{
						dataContainer.SparringDeck = new SupportDeckContainer[4];
						// Slots 0 to 3 are matched by deck_pos. A slot with no matching card stays
						// null and is not counted.
						for( int i=0; i<4; i++ )
						{
							dataContainer.SparringDeck[i] = res.BattleCardList.Find( x=> x.card_param.deck_pos == i );
							if( dataContainer.SparringDeck[i] != null )
								cnt++;
						}
					}
					else
					{
						dataContainer.DuelTopSelf.card_param = new SupportDeckContainer[4];
						for( int i=0; i<4; i++ )
						{
							dataContainer.DuelTopSelf.card_param[i] = res.BattleCardList.Find( x=> x.card_param.deck_pos == i );
							if( dataContainer.DuelTopSelf.card_param[i] != null )
								cnt++;
						}
					}

					SetCardData();

					// When no slot holds a card, the support button is greyed and its collider is
					// disabled, so taps do nothing.
					if( cnt == 0 )
					{
						m_SupportButton.GetComponent<BoxCollider>().enabled = false;
						m_SupportButton.GetComponent<UISprite>().color = Color.gray;
					}
					else
					{
						m_SupportButton.GetComponent<BoxCollider>().enabled = true;
						m_SupportButton.GetComponent<UISprite>().color = Color.white;
					}


					m_Node.gameObject.SetActive(true);
					gameObject.SetActive(true);



				}
					,PopupError.GetHandler( act ))
				);
			};
			act();
		}
		else
		{
			System.Action act = null;
			act = ()=>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetTowerTop(( GetTowerTopResponse Res )=>
				{
					WaitIcon.Stop();

					// A nonzero rescode goes to the same error handler as a failed request, called
					// with empty strings and a null last argument.
					if( Res.Rescode == 0 )
					{
						dataContainer.TowerSelf = Res.Self[0];

						WaitIcon.Stop();

						SetCardData();

						m_Node.gameObject.SetActive(true);
						gameObject.SetActive(true);
					}
					else
						PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
				}
				,PopupError.GetHandler( act ))
				);
			};
			act();
		}
	}

	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void Terminate()
	{
	}

	public override bool IsTerminateEnd()
	{
		return true;
	}

	public override void End()
	{
		gameObject.SetActive(false);
	}

	bool	PopupCheck()
	{
		if( PopupBase.PopupBaseTotal() > 0 )
			return true;
		return false;
	}

	/// <summary>
	/// Handles back input only when no popup is open, and returns false without acting otherwise.
	/// </summary>
	public override bool Prev()
	{
		if( !PopupCheck() )
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			m_ReturnAct();
			return true;
		}
		return false;
	}

	void	SetCardData()
	{
		var NodeFile = Resources.Load<DuelDeckManager>("Prefabs/MyPage/Duel/DuelDeckNode");

		if( m_Node == null )
		{
			var NewNode = Object.Instantiate(NodeFile, Vector3.zero, Quaternion.identity);
			NewNode.transform.SetParent(m_Center.transform,false);
			NewNode.name = "DeckNode";
			m_Node = NewNode;
		}

		UserDetailCardContainer[] userCards = null;
		SupportDeckContainer[] DeckCards = null;

		// Sparring and duel read support deck 0, while tower mode reads the four cards in
		// TowerSelf.deck_list.
		if( dataContainer.IsSparring || dataContainer.IsTower == 0 )
		{
			DeckCards = SupportUnitTop.GetSupportDeck(0);
		}
		else
		{
			userCards = new UserDetailCardContainer[]
			{
				dataContainer.TowerSelf.deck_list[0].card_param,
				dataContainer.TowerSelf.deck_list[1].card_param,
				dataContainer.TowerSelf.deck_list[2].card_param,
				dataContainer.TowerSelf.deck_list[3].card_param
			};
		}

		System.Action<int> selectAct = (int card_index)=>
		{
			// The screen type is 100 plus IsTower, so IsTower 0 gives 100 and IsTower 1 gives 101.
			// Sparring always overrides this to 102.
			int type = 100 + dataContainer.IsTower;

			if( dataContainer.IsSparring )
				type = 102;

			MyPageTransControl.Instance.Trans("PartySelectMemberMenu", new MyPageTransControl.PARTY_SELECT_INFO( type, card_index ));
		};

		System.Action<long> statusAct = (long card_id)=>
		{
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO( 1, card_id, ()=>{MyPageTransControl.Instance.Back();} ));
		};

		if( dataContainer.IsSparring || dataContainer.IsTower == 0 )
			m_Node.Set( DeckCards, selectAct, statusAct );
		else
			m_Node.Set( userCards, selectAct, statusAct );

		m_IsViewLvHpAtkDef = 0;

		m_ChangeViewButton.m_Action = ()=>
		{
			m_IsViewLvHpAtkDef++;
			// Wraps 1 back to 0, so successive taps alternate between the two views.
			m_IsViewLvHpAtkDef %= 2;

			m_Node.SetViewLvHpAtkDef( m_IsViewLvHpAtkDef );
		};
	}
}

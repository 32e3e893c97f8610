/*
 * Drives one deck row in a deck list. It lays out four small card views and fills them from either
 * a normal deck or a support deck, then shows the deck number, the total sp and the first card's
 * leader skill. UpdateDuelDeck and UpdateGVGDeck compare DeckIndex with the user's stored duel and
 * guild battle deck numbers, keep the result as bit flags in m_UseState and rewire the two
 * buttons. UpdateUseValue then picks the usage icon from those flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class DeckOrderManager : MonoBehaviour
{
	//ギルバト、デュエル配置画像用文字列
	private const string UseGVGButtonEnable = "tx_p_deckbg_gvgbtn1";
    private const string UseGVGButtonDisable = "tx_p_deckbg_gvgbtn2";
    private const string UseDuelButtonEnable = "tx_p_deckbg_duelbtn1";
    private const string UseDuelButtonDisable = "tx_p_deckbg_duelbtn2";

    /// <summary>
    /// Bit flags combined in m_UseState: 1 for guild battle, 2 for duel, 3 for both.
    /// </summary>
    private const int UseGvg = 1;
	private const int UseDuel = 2;

	//使用してるデッキかどうかの状態値
	private int m_UseState;

	//カードのPivot位置
	[SerializeField] private Transform m_CardPivot;
	
	//ギルバト、デュエル用デッキ登録用OnClickCallAction
	[SerializeField] private OnClickCallAction m_SetGuildBattleDeck;
	[SerializeField] private OnClickCallAction m_SetDuelDeck;

	/// <summary>
	/// SetCardNode fills this to four entries and nothing removes them, so both Set overloads read
	/// deck[0] to deck[3] and each deck array needs at least four elements.
	/// </summary>
	private List< CardSmall >	m_CardSmalls = new List< CardSmall >();
	/// <summary>
	/// Called after a successful server change of the matching deck; a null value is skipped.
	/// </summary>
	public Action m_UpdateGVGDeckAll, m_UpdateDuelDeckAll;
	public int DeckIndex;

	[SerializeField] private List< UILabel >	m_Label			  = new List< UILabel >();
	[SerializeField] private List< AtlasNumber >m_AtlasNumber	  = new List< AtlasNumber >();
	/// <summary>
	/// Index 0 is the usage icon, 1 the guild battle button sprite and 2 the duel button sprite;
	/// each is null-checked before use.
	/// </summary>
	[SerializeField] private List< UISprite >	m_Sprites		  = new List< UISprite >();

	private void SetCardNode()
	{
		// Creates only the missing cards, so repeated Set calls reuse the same four instances.
		for (int i = m_CardSmalls.Count; i < 4; ++i) {
			var card = CardSmall.GetInstance (m_CardPivot);
			m_CardSmalls.Add (card);
		}
		// One position per slot, with x values 163 apart at the same height.
		var list = new Vector2[] {
			new Vector2( -249, 22 ),
			new Vector2( -86, 22 ),
			new Vector2( 77, 22 ),
			new Vector2( 240, 22 ),
		};
		for (int i = 0; i < m_CardSmalls.Count; ++i) {
			m_CardSmalls [i].transform.localPosition = new Vector3 (list [i].x, list [i].y);
		}
	}

	/// <summary>
	/// Affects only cards that already exist; before the first Set the list is empty and this does
	/// nothing.
	/// </summary>
	public void SetViewLvHpAtkDef( int flag ) {
		m_CardSmalls.ForEach (delegate(CardSmall x) {
			x.ViewParamLvHpAtkDef = flag;
		});
	}
	
	public void Set( int deck_no,
					 UserDetailCardContainer[] deck, 
					 Action<int> click, Action<long> view )
	{
		SetCardNode ();

		DeckIndex = deck_no;

		// The leader skill comes from slot 0 only; an empty first slot clears both labels.
		if(deck[0] != null){
			m_Label[0].text = deck[0].leader_skill_name;
			m_Label[1].text = deck[0].leader_skill_summary;
		}
		else{
			m_Label[0].text = string.Empty;
			m_Label[1].text = string.Empty;
		}

		// The number on screen is one-based, so deck_no 0 shows 1.
		int deck_number = deck_no + 1;
		m_AtlasNumber[0].m_Value = deck_number;
		int total = 0;
		for (int i = 0; i < m_CardSmalls.Count; ++i)
		{
			// Copied on each pass because all closures share a for-loop variable; without the copy
			// every card would report slot 4.
			var index = i;
			var card = m_CardSmalls[ i ];

			// Ignores the long argument from the card and reports only the slot index to click.
			Action<long>hide_close = delegate(long dont_use) {
				click(index);
			};
			var user_card = deck[ i ];
			// A null entry or a card_id of -1 counts as an empty slot, which is hidden and given
			// the slot callback.
			if ( user_card == null || user_card.card_id == -1 )
			{
				card.Hide( hide_close );
			}
			else
			{
				// Only shown cards add to the total; sp values 10, 12 and 8 with one empty slot
				// give 30.
				total += user_card.sp;
				card.gameObject.SetActive( true );
				card.ViewParty( user_card, deck_no, view, hide_close, view, true,true,1 );
				card.SetStatusLayout( -67, -90, -113, -135 );
			}
			
			card.gameObject.SafeGetComponent<UIDragScrollView>();
		}
		m_AtlasNumber [1].m_Value = total;

		// Order matters: both deck updates set the m_UseState bits that UpdateUseValue reads.
		UpdateDuelDeck();
		UpdateGVGDeck();
		UpdateUseValue();
	}
    
    //支援カードセットとかでサポートカードデッキ作るのに使ってるやつ
    public void Set( int deck_no,
					 SupportDeckContainer[] deck,
					 Action<int> click, Action<long> view )
	{
		// Same flow as the other overload, but card data sits under card_param, and shown cards
		// are switched to the support style instead of getting the status layout.
		SetCardNode ();

		DeckIndex = deck_no;

		if(deck[0] != null){
			m_Label[0].text = deck[0].card_param.leader_skill_name;
			m_Label[1].text = deck[0].card_param.leader_skill_summary;
		}else{
			m_Label[0].text = string.Empty;
			m_Label[1].text = string.Empty;
		}

		int deck_number = deck_no + 1;
		m_AtlasNumber[0].m_Value = deck_number;
		int total = 0;
		for (int i = 0; i < m_CardSmalls.Count; ++i)
		{
			var index = i;
			var card = m_CardSmalls[ i ];
			
			Action<long>hide_close = delegate(long dont_use) {
				click(index);
			};

			if(deck[i] != null)
			{
				var user_card = deck[ i ];
				if ( user_card == null || user_card.card_param.card_id == -1 )
				{
					card.Hide( hide_close );
				}
				else
				{
					total += user_card.card_param.sp;
					card.gameObject.SetActive( true );
					card.ViewParty(user_card, 
							       deck_no, 
							       view, 
							       hide_close, 
							       view,
							       true,
							       true, 
							       1);
					card.ChangeSupportType();
				}
			}
			else
			{
				card.Hide( hide_close );
			}
			card.gameObject.SafeGetComponent<UIDragScrollView>();
		}
		m_AtlasNumber[1].m_Value = total;

		UpdateDuelDeck();
		UpdateGVGDeck();
		UpdateUseValue();
    }
    
    //デュエル用デッキ更新
    public void UpdateDuelDeck()
    {
	    if(dataContainer.UserBase.duel_deck_no == this.DeckIndex)
	    {
		    // Sets only the duel bit; the else branch clears only that bit, so the guild battle
		    // bit is kept.
		    m_UseState = m_UseState | UseDuel;

			if(m_Sprites[2] != null)
		    {
			    m_Sprites[2].spriteName = UseDuelButtonDisable;
		    }
		    
		    if(m_SetDuelDeck != null)
		    {
			    // Tapping the deck that is already the duel deck only plays the cancel sound and
			    // sends nothing.
			    m_SetDuelDeck.m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			    };
		    }
	    }
	    else
	    {
			m_UseState = m_UseState & ~UseDuel;

		    if(m_Sprites[2] != null)
		    {
			    m_Sprites[2].spriteName = UseDuelButtonEnable;
		    }

		    if(m_SetDuelDeck != null)
		    {
				m_SetDuelDeck.m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Declared as null first because a lambda cannot use a variable inside that
                    // variable's own initializer; the action passes itself to
                    // PopupError.GetHandler.
                    Action SetDuelDeck = null;
					SetDuelDeck = () =>
                    {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(dataContainer.Con.DuelSetDeckDefense(this.DeckIndex, delegate( DuelSetDeckDefenseResponse SetDuelDeckRes ) {
						WaitIcon.Stop();
						string title = string.Empty;
						string message = string.Empty;
						// Only rescode 0 stores the new duel deck number and calls
						// m_UpdateDuelDeckAll; any other code just opens the failure popup.
						if ( SetDuelDeckRes.Rescode == 0 ) {
						Debug.Log("DuelSetDeckDefense Complete.");
						dataContainer.UserBase.duel_deck_no = this.DeckIndex;
						if(m_UpdateDuelDeckAll != null) {
						m_UpdateDuelDeckAll();
				        }
						title = "確認";
						message = "[FF0000]デュエル用デッキを変更しました。[-]";
						}
						else {
						Debug.Log("SetDuelDeck Error.");
						title = "確認";
						message = "[FF0000]デッキの変更に失敗しました。[-]";
						}
						new PopupMessage.Builder()
						.setTitle(title)
						.setText(message)
						.open();
						}, PopupError.GetHandler(SetDuelDeck), delegate() {}, WaitIcon.Progress)
						);
					};
					SetDuelDeck ();
                };
            }
		}
	}

	//ギルバトデッキ更新
    public void UpdateGVGDeck()
    {
	    if(dataContainer.UserBase.gvg_deck_no == DeckIndex)
	    {
		    m_UseState = m_UseState | UseGvg;
		    
		    if(m_Sprites[1] != null)
		    {
			   m_Sprites[1].spriteName = UseGVGButtonDisable;
		    }
		    
		    if(m_SetGuildBattleDeck != null)
		    {
			    m_SetGuildBattleDeck.m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			    };
		    }
	    }
	    else
	    {
			m_UseState = m_UseState & ~UseGvg;

		    // Hides the usage icon; when this runs from Set, UpdateUseValue runs next and decides
		    // the icon's final state.
		    if(m_Sprites[0] != null)
		    {
			    m_Sprites[0].enabled = false;
		    }

		    if(m_Sprites[1] != null)
		    {
			    m_Sprites[1].spriteName = UseGVGButtonEnable;
		    }
		    
		    if(m_SetGuildBattleDeck != null)
		    {
			    m_SetGuildBattleDeck.m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    Action SetGvgDeck = null;
					SetGvgDeck = () =>
					{
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(dataContainer.Con.SetGvgDeck(DeckIndex, delegate( SetGvgDeckResponse SetGvgDeckRes ) {
						WaitIcon.Stop();
						string title = string.Empty;
						string message = string.Empty;
						// Two server codes get their own messages, and every other non-zero code
						// falls through to the general failure message.
						if ( SetGvgDeckRes.Rescode == 0 ) {
						Debug.Log("SetGvgDeck Complete.");
						dataContainer.UserBase.gvg_deck_no = DeckIndex;
							if(m_UpdateGVGDeckAll!= null) {
								m_UpdateGVGDeckAll();
							}
							title = "確認";
							message = "[FF0000]ギルドバトル用デッキを変更しました。[-]";
						}
						else if(SetGvgDeckRes.Rescode == ServerConst.RES_CLAN_IN_BATTLE ) {// ギルドイベント時は変更不可
							Debug.Log("SetGvgDeck Error.");
							title = "確認";
							message = "[FF0000]ギルドバトル開催中はデッキの変更ができません。[-]";
						}
						else if(SetGvgDeckRes.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT ) {// ギルドイベント時は変更不可
							Debug.Log("SetGvgDeck Error.");
							title = "確認";
							message = "[FF0000]ギルドバトルイベント開催中はデッキの変更ができません。[-]";
						}
						else {
							Debug.Log("SetGvgDeck Error.");
							title = "確認";
							message = "[FF0000]デッキの変更に失敗しました。[-]";
						}
						new PopupMessage.Builder()
						.setTitle(title)
						.setText(message)
						.open();
						}, PopupError.GetHandler(SetGvgDeck), delegate() {}, WaitIcon.Progress)
						);
					};
					SetGvgDeck ();
			    };
		    }
	    }
    }

    //使用状態更新
    public void UpdateUseValue()
    {
	    if(m_Sprites[0] != null)
	    {
		    m_Sprites[0].enabled = true;
			
			//デュエルで使用
			if(m_UseState == UseDuel)
			{
				m_Sprites[0].spriteName = "tx_p_deckbg_duelicon";
			}
			//ギルバトで使用
			else if(m_UseState == UseGvg)
			{
				m_Sprites[0].spriteName = "tx_p_deckbg_gvgicon";
			}
			//両方で使用
			else if(m_UseState == (UseGvg | UseDuel))
			{
				m_Sprites[0].spriteName = "tx_p_deckbg_gvg&duelicon";
			}
			else
			{
				m_Sprites[0].enabled = false;
			}
				
			// Resizes the sprite to its source size, since its name may have just changed.
			m_Sprites[0].MakePixelPerfect();
	    }
    }
}

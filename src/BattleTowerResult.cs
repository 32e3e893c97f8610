/*
 * Fills a tower battle result panel. Set is the entry point. It shows the power-up count from
 * dataContainer.TowerPowerUp as digit sprites. It then builds four small enemy cards under
 * m_DeckPivot and fills them from dataContainer.TowerEnemy.deck_list. Next it sets each card's HP
 * bar and death mark by matching the battle manager's enemy units to deck entries by cardno.
 * Finally SetLayer moves the whole panel hierarchy onto the TransparentFX layer.
 */
using UnityEngine;

public class BattleTowerResult : MonoBehaviour
{
	[SerializeField]
	private UISprite[]			m_HpBar;
	[SerializeField]
	private Transform 			m_DeckPivot;
	[SerializeField]
	private UISprite[]			m_PowerUp;

	private DuelCardSmall[]		m_Deck = null;

	/// <summary>
	/// Horizontal spacing between card slots: slot i sits at x = i * 137, so slot 3 is at 411.
	/// </summary>
	private readonly int CARD_OFFSET_X = 137;

	/// <summary>
	/// パラメータ設定
	/// </summary>
	public void Set( BattleManager_Script _battleManager )
	{
		// Two-digit case: a value of 23 puts sprite suffix 3 on m_PowerUp[0] at x 24 and suffix 2
		// on m_PowerUp[1] at x 5. When the value is zero or below, neither branch runs and the
		// power-up display is left as it was.
		if( dataContainer.TowerPowerUp >= 10 )
		{
			m_PowerUp[0].transform.localPosition	= new Vector3( 24.0f, m_PowerUp[0].transform.localPosition.y, m_PowerUp[0].transform.localPosition.z );
			m_PowerUp[1].transform.localPosition	= new Vector3( 5.0f, m_PowerUp[1].transform.localPosition.y, m_PowerUp[1].transform.localPosition.z );

			// 下一桁のスプライトをセット
			m_PowerUp[0].spriteName	= "tx_c_font_powerup_" + dataContainer.TowerPowerUp % 10;
			// 10の桁のスプライトをセット
			m_PowerUp[1].spriteName	= "tx_c_font_powerup_" + dataContainer.TowerPowerUp / 10;
		
			m_PowerUp[0].parent.gameObject.SetActive( true );
		}
		else if( dataContainer.TowerPowerUp > 0 )
		{
			m_PowerUp[0].transform.localPosition	= new Vector3( 15.0f, m_PowerUp[0].transform.localPosition.y, m_PowerUp[0].transform.localPosition.z );

			// 一桁のスプライトをセット
			m_PowerUp[0].spriteName	= "tx_c_font_powerup_" + dataContainer.TowerPowerUp % 10;

			// With one digit, the tens sprite is hidden and the ones sprite is moved to x 15.
			m_PowerUp[1].gameObject.SetActive( false );
			m_PowerUp[0].parent.gameObject.SetActive( true );
		}

		var units	= _battleManager.GetEnemyUnits();

		// Four slots are assumed throughout, so m_HpBar and deck_list must each have at least four
		// entries.
		m_Deck = new DuelCardSmall[4];

		for( int i=0; i<4; ++i )
		{
			m_Deck[i]	= DuelCardSmall.GetInstance( m_DeckPivot );
			m_Deck[i].transform.localPosition	= new Vector3( i * CARD_OFFSET_X, m_Deck[i].transform.localPosition.y, m_Deck[i].transform.localPosition.z );
			m_Deck[i].gameObject.layer			=  LayerMask.NameToLayer( "TransparentFX" );

			// The card's two inner panels get sorting orders 6 and 7, so the second draws above
			// the first.
			m_Deck[i].transform.GetChild( 0 ).GetChild( 0 ).GetComponent<UIPanel>().sortingOrder = 6;
			m_Deck[i].transform.GetChild( 0 ).GetChild( 1 ).GetComponent<UIPanel>().sortingOrder = 7;

			// Every slot starts hidden with an empty HP bar, so slots no deck entry refers to stay
			// blank.
			m_Deck[i].Hide( null );
			m_HpBar[i].fillAmount	= 0;
		}

		// アイコンセット
		for( int iDeck =0; iDeck < 4; iDeck++ )
		{
			int		pos		= dataContainer.TowerEnemy.deck_list[iDeck].pos;

			// A pos of -1 marks an empty deck entry. Otherwise pos is the on-screen slot, which
			// can differ from the deck index.
			if( pos != -1 )
			{
				bool	_kezuru = false;

				//敵で、ここでhpが０ならことわりなしにけずる
				if( dataContainer.TowerEnemy.deck_list[iDeck].hp <= 0 )
				{
					m_HpBar[pos].fillAmount = 0.0f;
					_kezuru = true;
				}

				// The third argument is true only for deck entry 0.
				m_Deck[pos].ViewUnit( dataContainer.TowerEnemy.deck_list[iDeck].card_param, null, ( iDeck == 0 ), _kezuru );
				m_Deck[pos].GetComponent<BoxCollider>().enabled = false;
			}
		}

		for( int i = 0; i < 4; ++i )
		{
			// Null units are skipped, leaving that bar as the earlier loops set it.
			if( units[i] == null )
				continue;

			int		_UnitImgId = units[i].GetImageID();

			// Enemy units may carry a negated image id (the card's cardno), so the absolute value is
			// compared with cardno.
			if( _UnitImgId < 0 )
				_UnitImgId *= -1;

			// Float division: 300 of 1200 HP gives 0.25. A max HP of 0 yields NaN or Infinity.
			float	percent = ( 1.0f * units[i].GetHp() / units[i].GetMaxHp() );

			//連続勝利中の敵の並び順が一番大事
			for( int iDeck = 0; iDeck < 4; iDeck++ )
			{
				if( dataContainer.TowerEnemy.deck_list[iDeck].card_param == null )
					continue;

				if( dataContainer.TowerEnemy.deck_list[iDeck].card_param.cardno == _UnitImgId )
				{
					// The HP bar and the death mark both use the on-screen slot (pos). Only the
					// first deck entry with a matching cardno is updated.
					m_HpBar[dataContainer.TowerEnemy.deck_list[iDeck].pos].fillAmount = percent;
					m_Deck[dataContainer.TowerEnemy.deck_list[iDeck].pos].SetDeth( ( units[i].GetHp() <= 0 ) );
					break;
				}
			}
		}

		// This runs last, so the cards created above are moved to the layer as well.
		SetLayer( gameObject, LayerMask.NameToLayer( "TransparentFX" ) );
	}

	/// <summary>
	/// 子供含めて全てのオブジェクトにレイヤーを一括で適用させる
	/// </summary>
	private void SetLayer( GameObject gameObject, int layerNo, bool needSetChildrens = true )
	{
		// A null object ends the recursion for that branch without error.
		if( gameObject == null )
		{
			return;
		}

		gameObject.layer = layerNo;

		// With needSetChildrens false, only the given object changes. Otherwise the walk recurses
		// depth-first over every descendant.
		if( needSetChildrens == false )
		{
			return;
		}

		foreach( Transform child in gameObject.transform )
		{
			SetLayer( child.gameObject, layerNo, needSetChildrens );
		}
	}
}

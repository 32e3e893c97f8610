/*
 * Shows a tower opponent's status popup and lets the player swap that opponent. Open loads the
 * prefab and calls _Open, which sets the atlases and opponent info, fills four HP bars, shows the
 * power-up digits and wires the change button. IsAttack records whether any occupied enemy slot is
 * already damaged, and the change button then asks for confirmation. A successful change refreshes
 * the bars and writes the new money and enemy into the shared dataContainer.
 */
using UnityEngine;
using CalreTo.LordeNo;

public class TowerOpponentStatusWindow : BaseOpponentStatusWindow
{

	[SerializeField]
	private UISprite[] m_Sprite;

	[SerializeField]
	private UISprite[] m_HPBar;

	private bool IsAttack;

	[SerializeField]
	private UISprite[] m_PowerUp;

	private UIAtlas m_DuelAtlas;
	private UIAtlas m_TowerAtlas;

	/// <summary>
	/// _hp is read at indexes 0 to 3, so it must hold at least four fill fractions.
	/// </summary>
	public static void Open( BaseOpponentStatusWindow.BaseEnemyStatus _enemy, UIAtlas _tower, UIAtlas _duel, float[] _hp ){
		PopupBase.load<TowerOpponentStatusWindow>("Prefabs/MyPage/Tower/TowerOpponentStatusWindow")._Open( _enemy, _tower, _duel, _hp );
	}

	private void _Open( BaseOpponentStatusWindow.BaseEnemyStatus _enemy, UIAtlas _tower, UIAtlas _duel, float[] _hp ){

		m_Type = eType.Tower;

		PopupFence.create().setParent( this.transform ).setAlpha( 0f );

		// Atlases are assigned only when still null, so an instance that already has them keeps
		// its first pair.
		if( m_DuelAtlas == null ) m_DuelAtlas = _duel;
		if( m_TowerAtlas == null ) m_TowerAtlas = _tower;

		SetAtlas();

		SetOpponentInfo( _enemy );

		m_UnitWindowIdx = -1;
		m_UnitNameWindow.GetComponent<UIPanel>().depth = 3;

		IsAttack = false;
		// Every bar is filled, but only slots with card_param count; for _hp {1, 0.5, 1, 1} with
		// slot 1 occupied, IsAttack becomes true.
		for( int i = 0; i < 4; i++ ){
			m_HPBar[i].fillAmount = _hp[i];
			if( dataContainer.TowerEnemy.deck_list[i].card_param == null )	continue;
			if( _hp[i] < 1f ){
				IsAttack = true;
			}
		}

		SetChangePopUp();


		// Two digits are shown for 10 or more; for 23, sprite 0 shows 3 at x 24 and sprite 1 shows
		// 2 at x 5.
		if( dataContainer.TowerPowerUp >= 10 ){
			Vector3 Local = m_PowerUp[0].transform.localPosition;
			Local.x = 24f;
			m_PowerUp[0].transform.localPosition = Local;
			Local = m_PowerUp[1].transform.localPosition;
			Local.x = 5f;
			m_PowerUp[1].transform.localPosition = Local;
			
			m_PowerUp[0].spriteName = "tx_c_font_powerup_" + dataContainer.TowerPowerUp % 10;
			m_PowerUp[1].spriteName = "tx_c_font_powerup_" + dataContainer.TowerPowerUp / 10;
			
			m_PowerUp[0].parent.gameObject.SetActive(true);
		}else if( dataContainer.TowerPowerUp > 0 ){
			// A single digit sits at x 15 and the second sprite is hidden; a power-up of 0 or less
			// changes nothing here.
			Vector3 Local = m_PowerUp[0].transform.localPosition;
			Local.x = 15f;
			m_PowerUp[0].transform.localPosition = Local;
			
			m_PowerUp[0].spriteName = "tx_c_font_powerup_" + dataContainer.TowerPowerUp % 10;
			
			m_PowerUp[1].gameObject.SetActive( false );
			m_PowerUp[0].parent.gameObject.SetActive(true);
		}

		appear();
		
		this.gameObject.SetActive( true );

	}

	/// <summary>
	/// Sprites whose GameObject name contains "Duel" take the duel atlas; every other sprite takes
	/// the tower atlas.
	/// </summary>
	private void SetAtlas(){
		for( int i = 0; i < m_Sprite.Length; i++ ){
			if( m_Sprite[ i ].gameObject.name.IndexOf( "Duel" ) != -1 ){
				m_Sprite[ i ].atlas = m_DuelAtlas;
			}else{
				m_Sprite[ i ].atlas = m_TowerAtlas;

			}
		}
	}

	/// <summary>
	/// Result codes from ChangeTowerEnemy: 0 applies the new opponent, 2 shows the not-enough-money
	/// message, anything else goes to the error handler.
	/// </summary>
	private const int T_CHANGE_ENEMY_NONE		= 0;
	private const int T_CHANGE_ENEMY_ERROR		= 1;
	private const int T_CHANGE_ENEMY_MONEY		= 2;
	private void SetChangePopUp(){
		System.Action act = null;
		// act is declared first so that the lambda can pass itself to PopupError.GetHandler for
		// both the error result code and the request's failure callback.
		act = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
			dataContainer.Con.ChangeTowerEnemy(
					(ChangeTowerEnemyResponse res) => {
					WaitIcon.Stop();
						if( res.Rescode == T_CHANGE_ENEMY_NONE ){
							
							m_DeckPivot.gameObject.SetActive(false);
							
							SetOpponentInfo( new BaseOpponentStatusWindow.BaseEnemyStatus( res.EnemyDetail[0] ) );
							m_DeckPivot.gameObject.SetActive(true);

							// Empty slots get 0; otherwise hp over max_hp, for example 300 of 1200
							// gives 0.25, with the float cast avoiding integer division.
							float[] hp = new float[4];
							for( int i = 0; i < 4; i++ ){
								if( res.EnemyDetail[0].deck_list[i].card_param == null ){
									hp[i] = 0f;
									continue;
								}
								hp[i] = res.EnemyDetail[0].deck_list[i].hp / (float)res.EnemyDetail[0].deck_list[i].card_param.max_hp;
							}
							for( int i = 0; i < 4; i++ ){
								m_HPBar[i].fillAmount = hp[i];
							}

							dataContainer.UserBase.money = res.UserMoney;
							dataContainer.TowerEnemy = res.EnemyDetail[0];

							// The new opponent has not been fought yet, so the next change skips
							// the confirmation dialog.
							IsAttack = false;

						}else if( res.Rescode == T_CHANGE_ENEMY_MONEY ){
							var dialog = new PopupMessage.Builder()
								.setTitle("確認")
								.setText("[FF0000]ユニが不足しています。")
								.addButton(PopupButton.typeOk)
								.open();
						}else{
							PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
						}
					}
				, PopupError.GetHandler( act )
			));
		};
		m_Buttons[ "ChangeButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Without a prior attack the change runs at once; otherwise Yes closes the dialog and
			// then runs act.
			if( !IsAttack ){
				act();
				return;
			}
			var dialog = new PopupMessage.Builder()
				.setTitle("確認")
				.setText( "[000000]既にバトルを挑んでいますが\n対戦者をチェンジしますか？")
				.addButton(PopupButton.typeNo)
				.addButton(PopupButton.typeYes, (PopupMessage obj) => {
					obj.close();
					act();
				})
				.open();
			dialog.GetComponent<UIPanel>().sortingOrder = 5;
		};
	}

}

/*
 * Keeps one status bar as a static instance and switches the top bar per page. Every public Set
 * method first calls Show, which activates only the requested bar and always hides the raid
 * button, then configures that bar; the raid variants call SetRaid afterward so the button comes
 * back. Callers reach it through GetInstance, which returns null until an instance has run Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// 画面上部のステータスバー
/// Each page picks its bar in Begin; the bar asked for is shown with its buttons and every other bar is hidden.
/// </summary>
public class MenuStatusBar : MonoBehaviour
{
	[SerializeField] private ReturnBar			m_ReturnBar;
	[SerializeField] private HpExpBar			m_HpExpBar;
	[SerializeField] private ExpBar				m_ExpBar;
	[SerializeField] private MoneyJuelBar		m_MoneyJuelBar;
	[SerializeField] private MoneyJuelLPBar		m_MoneyJuelLPBar;
	[SerializeField] private OrbAPBar			m_OrbAPBar;
	[SerializeField] private TicketBar			m_TicketBar;
	[SerializeField] private TicketBar			m_TowerTicketBar;		// タワーショップ用（メダル表示）
	[SerializeField] private PointTradeBar		m_PointTradeBar;
	[SerializeField] private PercentageBar		m_PercentageBar;
	[SerializeField] private HeroOrbBar			m_HeroOrbBar;

	[SerializeField] private OnClickCallAction	m_RaidButton;			// 共同クエストのボス出現中のみ表示

	//シングルトン実装
	private static MenuStatusBar _implemented;

	public static MenuStatusBar GetInstance()
	{
		return _implemented;
	}

	void Awake()
	{
		// A later instance removes only this component with Destroy(this); its GameObject stays,
		// and the first instance remains the one returned.
		if( _implemented != null ) {
			Destroy( this );
			return;
		}
		_implemented = this;
	}

	void OnDestroy()
	{
		// Only the registered instance clears the static, so a destroyed duplicate cannot wipe the
		// live reference.
		if( _implemented == this ) {
			_implemented = null;
		}
	}

	/// <summary>
	/// 指定のバーだけを表示する（null なら全て非表示）
	/// </summary>
	private void Show( MonoBehaviour bar )
	{
		// Every bar field must be assigned, because each entry is dereferenced; only the one equal
		// to bar stays active.
		MonoBehaviour[] bars = new MonoBehaviour[] {
			m_ReturnBar, m_HpExpBar, m_ExpBar, m_MoneyJuelBar, m_MoneyJuelLPBar, m_OrbAPBar,
			m_TicketBar, m_TowerTicketBar, m_PointTradeBar, m_PercentageBar, m_HeroOrbBar,
		};
		foreach( MonoBehaviour b in bars ) {
			b.gameObject.SetActive( b == bar );
		}
		// Hiding it here means the raid button survives only if SetRaid runs after Show.
		m_RaidButton.gameObject.SetActive( false );
	}

	private void SetRaid( Action raid )
	{
		m_RaidButton.gameObject.SetActive( true );
		// The tap sound plays even when raid is null; only the callback is skipped.
		m_RaidButton.m_Action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if( raid != null ) raid();
		};
	}

	public void DisableBar()
	{
		Show( null );
	}

	public void SetReturnBar( Action act )
	{
		Show( m_ReturnBar );
		m_ReturnBar.SetReturn( act );
	}

	public void SetHpExpBar()
	{
		Show( m_HpExpBar );
		m_HpExpBar.SetHpExpOnly();
	}

	public void SetHpExpBar_Return( Action act )
	{
		Show( m_HpExpBar );
		m_HpExpBar.SetReturn( act );
	}

	public void SetHpExpRaidBar( Action raid )
	{
		// Order matters: SetHpExpBar calls Show, which hides the raid button, so SetRaid must come
		// second.
		SetHpExpBar();
		SetRaid( raid );
	}

	public void SetHpExpRaidBar_Return( Action act, Action raid )
	{
		SetHpExpBar_Return( act );
		SetRaid( raid );
	}

	public void SetExpBar_Return( Action act )
	{
		Show( m_ExpBar );
		m_ExpBar.SetReturn( act );
	}

	public void SetMoneyJuelBar()
	{
		Show( m_MoneyJuelBar );
		m_MoneyJuelBar.SetJuelOnly();
	}

	public void SetMoneyJuelBar_Return( Action act )
	{
		Show( m_MoneyJuelBar );
		m_MoneyJuelBar.SetReturn( act );
	}

	public void SetMoneyJuelBar_Shop( Action act )
	{
		Show( m_MoneyJuelBar );
		m_MoneyJuelBar.SetShop( act );
	}

	public void SetMoneyJuelLP_Return( Action act )
	{
		Show( m_MoneyJuelLPBar );
		m_MoneyJuelLPBar.SetReturn( act );
	}

	public void SetOrbApBar()
	{
		Show( m_OrbAPBar );
		m_OrbAPBar.SetApOnly();
	}

	public void SetOrbApBar_Return( Action act )
	{
		Show( m_OrbAPBar );
		m_OrbAPBar.SetReturn( act );
	}

	public void SetTicketBar_Shop( Action act )
	{
		Show( m_TicketBar );
		m_TicketBar.SetShop( act );
	}

	public void SetTicketBar_TowerShop( Action act )
	{
		Show( m_TowerTicketBar );
		m_TowerTicketBar.SetShop( act );
	}

	/// <summary>
	/// 召喚ポイントバー。ガチャ画面はポイント交換ボタン付き、それ以外は交換ボタンなしで有効期限も表示する。
	/// Showing it turns its update back on (a gacha run stops it until the result is shown).
	/// </summary>
	private void ShowPointBar( bool is_trade_button )
	{
		Show( m_PointTradeBar );
		// The two settings are inverses: true gives SetIsPointTrade(false) with view type 0, and
		// false gives SetIsPointTrade(true) with view type 1.
		m_PointTradeBar.SetIsPointTrade( !is_trade_button );
		m_PointTradeBar.SetViewType( is_trade_button ? 0 : 1 );
		m_PointTradeBar.SetEnableUpdate( true );
	}

	public void SetPointBar()
	{
		ShowPointBar( false );
		m_PointTradeBar.SetPointOnly();
	}

	public void SetPointBarShop( Action act )
	{
		ShowPointBar( true );
		m_PointTradeBar.SetShop( act );
	}

	public void SetPointBarReturn( Action act )
	{
		ShowPointBar( false );
		m_PointTradeBar.SetReturn( act );
	}

	public void SetPointBarEnableUpdate( bool enable )
	{
		m_PointTradeBar.SetEnableUpdate( enable );
	}

	public void SetParcentage( Action act, Action percentage )
	{
		Show( m_PercentageBar );
		m_PercentageBar.SetReturn( act );
		m_PercentageBar.SetPercentage( percentage );
	}

	public void SetHeroOrb( List<HeroOrbContainer> orbList )
	{
		Show( m_HeroOrbBar );
		m_HeroOrbBar.Set( orbList );
	}
}

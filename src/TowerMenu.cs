/*
 * Screen manager loaded once from a prefab path through GetInstance; Begin fades the screen in
 * over 0.4 only when a fade is active, then runs the base begin.
 */
using UnityEngine;

/// <summary>
/// タワー画面のマネージャー(TowerTopMenu, TowerMenuConfirmation, タワー用のDuelSelectPartyMenu)
/// </summary>
public class TowerMenu : MenuBaseManagerSingleton<TowerMenu>
{
	public static TowerMenu GetInstance()
	{
		return MenuBaseManagerSingleton<TowerMenu>.GetInstance("Prefabs/MyPage/Manager/TowerManager");
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public override void Begin()
	{
		// フェード中ならフェードイン
		if( FadeManager.Instance.isActive ){ FadeManager.Instance.FadeIn( 0.4f ); }

		base.Begin();
	}
}

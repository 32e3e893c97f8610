/*
 * Opens the home menu as a singleton manager made from its prefab. On Begin it fades the screen in
 * only when arriving from a screen other than the home menu or the login-bonus menu, and only if a
 * fade is active.
 */
using UnityEngine;

//----------------------------------------------------------------------
public class HomeMenuManager : MenuBaseManagerSingleton<HomeMenuManager>
{

	/// <summary>
	/// コンポーネントをプレハブを作るようのメソッド
	/// </summary>
	/// <returns>The instance.</returns>
	public static HomeMenuManager GetInstance()
	{
		return MenuBaseManagerSingleton<HomeMenuManager>.GetInstance("Prefabs/MyPage/Manager/HomeMenuManager");
	}

	public bool IsOpenAlretMessageWindow()
	{
		// This returns true whenever PopupBase counts at least one open popup, of any kind.
		if(PopupBase.PopupBaseTotal() > 0 )
		{
			return true;
		}
		return false;
	}
	//----------------------------------------------------------------------
	protected  override void Awake()
	{
	    base.Awake();
	}

	//**************************************************************************
	//　開始処理
	//**************************************************************************
	public override void Begin()
	{
		// No fade is done when there is no last transition code, for example on the first entry.
		if(!string.IsNullOrEmpty(MyPageTransControl.Instance.LastTransCode))
		{
			if(MyPageTransControl.Instance.LastTransCode != "HomeTopMenu")//ホームメニューをすでに作っているなら再度作らない
			{
				if(MyPageTransControl.Instance.LastTransCode != "LoginBonusMenu")//ログインボーナスのボタンからだったらここでフェードしない
				{
					if(FadeManager.Instance.isActive == true )
					{
						FadeManager.Instance.FadeIn(0.4f);
					}
				}
			}
		}
		
    	//継承
        base.Begin();
	}

}

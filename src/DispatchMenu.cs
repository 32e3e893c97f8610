/*
 * Manager singleton for the dispatch menu, loaded from its prefab on the first GetInstance call.
 */
using UnityEngine;
using LitJson;

public class DispatchMenu : MenuBaseManagerSingleton<DispatchMenu>
{
	public static DispatchMenu GetInstance()
	{
		return MenuBaseManagerSingleton<DispatchMenu>.GetInstance("Prefabs/MyPage/Manager/DispatchManager");
	}
	
	/*******************************************************
	 * MenuScript持っているイニシャライズ
	 * 生成時に一度だけ行われる
	 *******************************************************/
	public override void Initialize()
	{
		base.Initialize();
	}
	
	public override bool IsInitializeEnd()
	{
		if( !base.IsInitializeEnd() ) return false;
		return true;
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	/*******************************************************
	 * ・画面ごとのリソースの初期化
	 * 画面遷移の度に行われる
	 * シーン開始の場合、begin -> IsEndBegin１番最初に完了
	 *******************************************************/
	public override void Begin()
	{
		// The 0.4 second fade in runs only when the fade manager is active. Background 0 is set
		// before the base Begin runs.
		if( FadeManager.Instance.isActive ){ FadeManager.Instance.FadeIn( 0.4f ); }
		
		BackGroundManager.SetBG(0);
		
		base.Begin();
	}
}

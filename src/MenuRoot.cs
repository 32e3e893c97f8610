/*
 * Menu scene root that clears the shared loading icon on wake and restores normal time scale at
 * start.
 */
using UnityEngine;

/// <summary>
/// 各メニューのシーンのルート
/// </summary>
public class MenuRoot : SceneRootBase 
{
	protected override void Awake()
	{
		base.Awake();

		LoadingIcon.Instance.Clear();
	}
	
	protected override void Start()
	{
		base.Start();
		
		Time.timeScale = 1.0f;
	}
	
	protected override void Update()
	{
		base.Update();
	}
}

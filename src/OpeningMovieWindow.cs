/*
 * Plays an opening video in a full-screen web view and then returns to the previous page.
 * GetInstance loads the prefab singleton and stores an optional end callback. Begin hides the
 * status bar, creates the web view and registers a close handler that stops the video, runs the
 * callback and navigates back. The page reports "op_start" and "op_end" links, and "op_end" or a
 * back press closes the popup.
 */
using UnityEngine;
using System;

public class OpeningMovieWindow : MenuBaseSingleton<OpeningMovieWindow>
{
	GameObject			MyWebViewObject;
	bool		IsPlay	= false;
	System.Action m_EndAction;
	
	public static OpeningMovieWindow GetInstance(System.Action _end = null)
	{
		OpeningMovieWindow Result = GetInstance("Prefabs/MyPage/Other/OpeningMovieWindow");
		Result._open(_end);
		return Result;
	}
	
	public void _open(System.Action _end = null)
	{
		m_EndAction = _end;
	}
	
	protected override void Awake()
	{
		base.Awake();
		this.gameObject.SetActive(false);
	}
	
	public override void Initialize()
	{
		this.IsPlay	= false;
	}
	public override bool IsInitializeEnd()
	{
		return true;
	}
	
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuStatusBar.GetInstance().DisableBar();
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Rule);
		
		//	webviewで表示する
		this.MyWebViewObject	= Global.CreateWebViewObject();
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState()
			.Set("オープニング",
				dataContainer.InfoURL + @"webview_html/op/opening.html",
				()=>{
					MyWebViewObject.GetComponent<WebViewPopup>().SetURL("javascript:EndVideo()");
					if (m_EndAction != null){
						m_EndAction.Invoke();
					}
					MyPageTransControl.Instance.Back();
				}
			)
			.SetReceiver((string link)=>{
				if (link == "op_end")
				{
					PlayEnd();
				}
				else if (link == "op_start")
				{
					IsPlay	= true;
				}
			})
			.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.98f), 30))
			.SetTopButton()
		);
	}
	
	void PlayEnd()
	{
		MyWebViewObject.GetComponent<WebViewPopup>().Close();
		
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
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns true while the web view exists, so the back press is consumed by closing the popup;
	/// otherwise it returns false.
	/// </summary>
	public override bool Prev()
	{
		if (this.MyWebViewObject != null)
		{
			PlayEnd();
			return true;
		}
		
		return false;
	}
	
	public void Update()
	{
		// Runs every frame while the web view object exists, so the play command is sent
		// repeatedly rather than once.
		if (this.MyWebViewObject != null)
		{
			MyWebViewObject.GetComponent<WebViewPopup>().SetURL("javascript:PlayVideo()");
		}
	}
}

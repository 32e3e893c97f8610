/*
 * Shows a popup with a live countdown and Yes and No choices, each running an action supplied by
 * the caller. Open reuses the window held by the weak reference or loads its prefab. _Open stores
 * the end time and both actions, activates the object, starts the once-per-second UpdateTime
 * coroutine and plays the open animation. Close closes the window and clears the reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class DispatchRightNowWindow : PopupStackable
{
	Dictionary<string, ButtonCollider> m_ButtonColl;
	Dictionary<string, UILabel> m_Labels;
	float m_EndTime;
	Action m_YesAction;
	Action m_NoAction;
	int m_SubJewel;
	
	static WeakReference m_Instance = new WeakReference(null);
	
	private Action CloseAction = () =>
	{
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		Close();
	};
	
	/**
	 * Open
	 */
	public static void Open( Action _yesaction, Action _noaction, float _endtime)
	{
		DispatchRightNowWindow window = m_Instance.Target as DispatchRightNowWindow;
		
		// 既にウィンドウが存在していない場合
		if( window == null )
		{
			window = DispatchRightNowWindow.load<DispatchRightNowWindow>("Prefabs/MyPage/Dispatch/DispatchRightNowWindow");
			m_Instance.Target = window;
		}
		window._Open(_yesaction, _noaction, _endtime);
	}
	public static void Close()
	{
		DispatchRightNowWindow window = m_Instance.Target as DispatchRightNowWindow;
		if( window != null )
		{
			window.close();
			m_Instance.Target = null;
		}
	}
	void _Open( Action _yesaction, Action _noaction, float _endtime)
	{
		m_EndTime = _endtime;
		m_YesAction = _yesaction;
		m_NoAction = _noaction;
		// Activation must come before StartCoroutine, because Unity starts no coroutine on an
		// inactive object, and Awake leaves it inactive.
		gameObject.SetActive(true);
		StartCoroutine("UpdateTime");
		// 開くアニメーションを行いスタック登録
		appear(null);
	}
		
	void Awake()
	{
		m_ButtonColl = MyPageUtility.ListupComponent<ButtonCollider>( gameObject, false );
		m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject, false );
		gameObject.SetActive(false);
	}
	
	void EscapeKeyAction ()
	{
		if(Application.platform != RuntimePlatform.OSXEditor &&
			Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor)
		{
			return;
		}
		
		if(WaitIcon.IsMoving ())
		{
			return;
		}
		
		// escapeキー以外は処理を抜ける
		if(!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		
		// Escape closes with the tap sound but does not run m_NoAction; only the No button runs
		// it.
		CloseAction.Invoke();
		
	}
	
	void Update()
	{
		EscapeKeyAction();
	}
	
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "Button_Yes":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// The Yes action runs before the window closes, and neither action may be null when
			// its button is pressed.
			m_YesAction.Invoke();
			Close();
			break;
		case "Button_No":
			m_NoAction.Invoke();
			CloseAction.Invoke();
			break;
		}
	}
	
	bool SetTimeData()
	{
		DateTime m_LimitTime = Global.STime2CTime(m_EndTime);
		// Example: an end 90 seconds after the server time shows 00:01:30.
		TimeSpan lot = m_LimitTime.Subtract(Global.ServerTime());
		// Returns false once the end is reached, which ends UpdateTime, and the label keeps its
		// last value.
		if (lot.Ticks > 0) {
			m_Labels["label_Time"].text = string.Format("{0:00}:{1:00}:{2:00}",lot.Hours, lot.Minutes, lot.Seconds );
			m_Labels["label_Time"].SetDirty();
			return true;
		}else{
			return false;
		}
	}

	IEnumerator UpdateTime()
	{
		while(SetTimeData())
		{
			yield return new WaitForSeconds(1f);
		}
	}
}

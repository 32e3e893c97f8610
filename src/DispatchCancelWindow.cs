/*
 * Shows a confirmation popup with a live countdown for cancelling a dispatch. The static Open
 * reuses the window held by the weak reference, or loads the prefab if there is none. _Open then
 * stores the end time and the caller's action, activates the object, starts the once-per-second
 * UpdateTime coroutine and plays the open animation. Close closes the window and clears the
 * reference, so the next Open loads a new one. Yes runs the stored action, while No and the Escape
 * key only close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class DispatchCancelWindow : PopupStackable
{
	Dictionary<string, ButtonCollider> m_ButtonColl;
	Dictionary<string, UILabel> m_Labels;
	float m_EndTime;
	Action m_Action;
	
	/// <summary>
	/// Open and Close treat a null Target as meaning no window is open.
	/// </summary>
	static WeakReference m_Instance = new WeakReference(null);
	
	private Action CloseAction = () =>
	{
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		Close();
	};
	
	/**
	 * Open
	 */
	public static void Open( Action _action, float _endtime)
	{
		DispatchCancelWindow window = m_Instance.Target as DispatchCancelWindow;
		
		// 既にウィンドウが存在していない場合
		if( window == null )
		{
			window = DispatchCancelWindow.load<DispatchCancelWindow>("Prefabs/MyPage/Dispatch/DispatchCancelWindow");
			m_Instance.Target = window;
		}
		window._Open(_action, _endtime);
	}
	public static void Close()
	{
		DispatchCancelWindow window = m_Instance.Target as DispatchCancelWindow;
		if( window != null )
		{
			window.close();
			m_Instance.Target = null;
		}
	}
	void _Open( Action _action, float _endtime)
	{
		m_EndTime = _endtime;
		m_Action = _action;
		// The object must be active before StartCoroutine, because Unity starts no coroutine on an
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
		// Escape is handled only in the macOS and Windows editors and on Android, where the back
		// button reports as Escape.
		if(Application.platform != RuntimePlatform.OSXEditor &&
			Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor)
		{
			return;
		}
		
		// Input is ignored while the wait icon is moving.
		if(WaitIcon.IsMoving ())
		{
			return;
		}
		
		// escapeキー以外は処理を抜ける
		if(!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		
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
		// "Button_Yes" runs the caller's action, so m_Action must not be null here, then closes
		// the window and shows the cancelled message.
		case "Button_Yes":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			m_Action.Invoke();
			Close();
			new PopupMessage.Builder().setText("探索を中止しました!").addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); } ).open();
			break;
		case "Button_No":
			CloseAction.Invoke();
			break;
		}
	}
	
	bool SetTimeData()
	{
		DateTime m_LimitTime = Global.STime2CTime(m_EndTime);
		TimeSpan lot = m_LimitTime.Subtract(Global.ServerTime());
		// Returns false once the end time is reached, which ends the UpdateTime loop, and the
		// label then keeps its last value. Example: 3725 seconds left shows 01:02:05.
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

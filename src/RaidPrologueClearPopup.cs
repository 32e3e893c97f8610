/*
 * A popup shown once the prologue is cleared, with an OK button and a web button. Set stores both
 * callbacks and moves the popup to WAIT. While waiting, Escape acts as OK.
 */
using UnityEngine;
using System;

public class RaidPrologueClearPopup : PopupBase
{
	// -----------------------------------------------
	// inner class
	
	enum STATE
	{
		INIT,
		WAIT,
		END,
	};

	// -----------------------------------------------
	// variables
	
	STATE		MyState;
	
	public Action	MyOKAction;
	public Action	MyWebAction;

	// -----------------------------------------------
	// accessor

	public static GameObject	Instance {
		get {
			return	PopupBase.load< PopupBase >( "Prefabs/MyPage/Raid/RaidPrologueClearPopup" ).gameObject;
		}
	}

	// -----------------------------------------------
	// public functions
	
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "Button_OK":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// Both actions are called without a null check, so Set must run before any button
			// press.
			MyOKAction();
			// END stops Escape handling. The web button leaves the state unchanged, so the popup
			// stays open.
			MyState = STATE.END;
			break;
		case "Button_WEB":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyWebAction();
			break;
		}
	}

	public void	Set( Action okAct, Action webAct )
	{
		MyOKAction = okAct;
		MyWebAction = webAct;
		MyState = STATE.WAIT;
	}

	// -----------------------------------------------
	// base functions

	void	Update()
	{
		switch ( MyState ) {
		case STATE.INIT:
			break;
		case STATE.WAIT:
			if( Input.GetKeyUp(KeyCode.Escape) )
			{
				PressCall_Click("Button_OK");
			}
			break;
		case STATE.END:
			break;
		}
	}
}

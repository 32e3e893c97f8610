/*
 * Opens the jewel selection from a continue prompt. A release over this button's collider, while
 * the battle manager is not waiting on a connection, swaps the continue check object for the jewel
 * select object and sets the shared isFront flag. Enabling the object replays the window's open
 * animation.
 */
using UnityEngine;
using System.Collections;

public class BtnContinueCheck : MonoBehaviour {

	private const float OpenTime = 0.3f;

	public BattleManager_Script mBattleManager;
	public GameObject mUiCameraObj;
	public GameObject mWindow;

	private Camera mUiCamera;
	private BoxCollider mBoxCollider;
	private Ray mBoxRay;

	void Start () {
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
	}

	void OnPress( bool pressed ){
		// NGUI calls OnPress(false) on release, and CheckOnButton also requires the release point
		// to still be over this collider, so sliding off before letting go does nothing.
		if ( (mBattleManager.IsConnectWait() == false) && (pressed == false) && CheckOnButton() ) {
			CommonUIRoot.Instance.isFront = true;
			mBattleManager.GetAudioManager().PlaySe(13);
			mBattleManager.GetJewelSelectObj().SetActive ( true );
			mBattleManager.GetContinueCheckObj().SetActive ( false );
		}
	}

	bool CheckOnButton () {
		Vector3 pos = new Vector3 ( BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f );
		mBoxRay = mUiCamera.ScreenPointToRay ( pos );
		RaycastHit hit;
		if ( mBoxCollider.Raycast ( mBoxRay, out hit , Mathf.Infinity ) ) {
			return true;		
		}
		return false;
	}

	void OnEnable () {
		mWindow.transform.localScale = new Vector3 ( 0.2f, 0.2f, 0.2f );
		
		// Alpha jumps to 0.1 at once (zero duration), then fades to 1 over OpenTime while the
		// scale tweens from 0.2 to 1.
		TweenAlpha.Begin ( mWindow.gameObject, 0.0f, 0.1f );
		
		Hashtable args = iTween.Hash ( 
		                              "scale",		Vector3.one,
		                              "time",		OpenTime,
		                              "easetype",	iTween.EaseType.easeInOutBack );
		iTween.ScaleTo ( mWindow.gameObject, args );

		TweenAlpha.Begin ( mWindow.gameObject, OpenTime, 1.0f );
	}
}

/*
 * A latching confirm button. The first release over its collider, with no connection wait pending,
 * plays a sound and sets mSelectFlag. The flag blocks further presses until SetSelectFlag(false)
 * re-arms the button, and GetSelectFlag exposes it.
 */
using UnityEngine;

public class BtnLastSelect : MonoBehaviour {

	public BattleManager_Script mBattleManager;

	private bool mSelectFlag;
	public GameObject mUiCameraObj;
	private Camera mUiCamera;
	private BoxCollider mBoxCollider;
	private Ray mBoxRay;

	void Start () {
		mSelectFlag = false;
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
	}
	
	void OnPress( bool pressed ){
		if ( (mSelectFlag == false) && (mBattleManager.IsConnectWait() == false) && (pressed == false) && CheckOnButton() ) {
			mBattleManager.GetAudioManager().PlaySe(13);
			mSelectFlag = true;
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

	public void SetSelectFlag( bool bSet ){
		mSelectFlag = bSet;
	}

	public bool GetSelectFlag(){
		return mSelectFlag;
	}
}

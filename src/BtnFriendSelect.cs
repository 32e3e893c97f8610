/*
 * A yes/no button that acts only once. The first release over its collider plays a sound, calls
 * SetFriendOrder on the battle manager when mYes is true, and latches mSelectFlag, which IsSelect
 * reports. Only Awake resets the flag, so later presses are ignored.
 */
using UnityEngine;

public class BtnFriendSelect : MonoBehaviour {

	public BattleManager_Script mBattleManager;
	public bool mYes;

	private bool mSelectFlag;
	public GameObject mUiCameraObj;
	private Camera mUiCamera;
	private BoxCollider mBoxCollider;
	private Ray mBoxRay;

	void Awake () {
		mSelectFlag = false;
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
	}

	void OnPress( bool pressed ){
		if ( (mSelectFlag == false) && (pressed == false) && CheckOnButton() ) {
			mBattleManager.GetAudioManager().PlaySe(13);
			if ( mYes == true ) {
				mBattleManager.SetFriendOrder();
			}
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

	public bool IsSelect () {
		return mSelectFlag;
	}
}

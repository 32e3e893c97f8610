/*
 * A yes/no button for the battle menu. On a release over its collider, both choices play a sound
 * and hide the menu object. The yes button then shows the last select object, while the no button
 * clears the game pause flag instead, so the pause flag stays untouched only on yes.
 */
using UnityEngine;

public class BtnMenuSelect : MonoBehaviour {

	public BattleManager_Script mBattleManager;
	public bool mYes;
	public GameObject mUiCameraObj;
	private Camera mUiCamera;
	private BoxCollider mBoxCollider;
	private Ray mBoxRay;

	void Start () {
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
	}

	void OnPress( bool pressed ){
		if ( pressed == false && CheckOnButton() ) {
			mBattleManager.GetAudioManager().PlaySe(13);
			if ( mYes == true ) {
				mBattleManager.GetMenuObj().SetActive ( false );
				mBattleManager.GetLastSelectObj().SetActive ( true );
			}else {
				mBattleManager.GetMenuObj().SetActive ( false );
				mBattleManager.SetGamePauseFlag ( false );
			}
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
}

/*
 * Closes the jewel select object, shows the continue object and clears the shared isFront flag.
 * This happens either on a checked button release or unconditionally through ForceClose.
 */
using UnityEngine;

public class BtnJewelClose : MonoBehaviour {

	public BattleManager_Script mBattleManager;
	public GameObject mUiCameraObj;

	private Camera mUiCamera;
	private BoxCollider mBoxCollider;
	private Ray mBoxRay;

	void Start () {
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
	}

	void OnPress( bool pressed ){
		// A release is ignored while a connection wait is pending or while
		// PopupBase.PopupBaseTotal() is nonzero.
		if ( (mBattleManager.IsConnectWait() == false) && (PopupBase.PopupBaseTotal() == 0) && (pressed == false) && CheckOnButton() ) {
			mBattleManager.GetAudioManager().PlaySe(13);
			mBattleManager.GetContinueObj().SetActive ( true );
			mBattleManager.GetJewelSelectObj().SetActive ( false );
			CommonUIRoot.Instance.isFront = false;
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

	/// <summary>
	/// Skips every check. Input.ResetInputAxes first zeroes Unity's input axes and button states
	/// for this frame, so the same touch is not read again after the switch.
	/// </summary>
	public void ForceClose () {
		Input.ResetInputAxes();
		mBattleManager.GetAudioManager().PlaySe(13);
		mBattleManager.GetContinueObj().SetActive ( true );
		mBattleManager.GetJewelSelectObj().SetActive ( false );
		CommonUIRoot.Instance.isFront = false;
	}
}

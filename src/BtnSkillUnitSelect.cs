/*
 * Forwards a release over its collider to SkillMenuSelect.SetPressUnitChange, passing the
 * serialized mAdd flag unchanged. SetEnable works like the skill menu buttons: it toggles mEnable,
 * tints the single sprite white or half grey, and switches the collider.
 */
using UnityEngine;

public class BtnSkillUnitSelect : MonoBehaviour {

	public SkillMenuSelect mSkillMenuSelect;
	public GameObject mUiCameraObj;
	public BoxCollider mBoxCollider;
	public UISprite mUISprite;
	public bool mAdd;

	private Color mEnableColor;
	private Color mDisableColor;
	
	private Camera mUiCamera;
	private Ray mBoxRay;
	private bool mEnable;
	
	void Awake () {
		mEnableColor = new Color ( 1.0f, 1.0f, 1.0f, 1.0f );
		mDisableColor = new Color ( 0.5f, 0.5f, 0.5f, 1.0f );
		
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mEnable = true;
	}
	
	void OnPress( bool pressed ){
		// The && operands run left to right, so presses are dropped while mEnable is false, before
		// any raycast is made.
		if ( (pressed == false) && (mEnable == true) && CheckOnButton() ) {
			mSkillMenuSelect.SetPressUnitChange ( mAdd );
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
	
	public void SetEnable( bool bSet ){
		// Acts only on a change, so calling it twice with the same value leaves colour and
		// collider as they are.
		if ( mEnable != bSet ) {
			mEnable = bSet;
			if ( mEnable == true ) {
				mUISprite.color = mEnableColor;
				mBoxCollider.enabled = true;
			}else {
				mUISprite.color = mDisableColor;
				mBoxCollider.enabled = false;
			}
		}
	}
	
	public bool IsEnable () {
		return mEnable;
	}
}

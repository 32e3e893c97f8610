/*
 * A yes or no button of a skill menu. A release over its collider is forwarded to SkillMenuSelect
 * as SetPressYes or SetPressNo, chosen by mYes. SetEnable switches it between active and greyed
 * out, keeping mEnable, the sprite and label colours and the collider in step.
 */
using UnityEngine;

public class BtnSkillMenuSelect : MonoBehaviour {

	public SkillMenuSelect mSkillMenuSelect;
	public GameObject mUiCameraObj;
	public BoxCollider mBoxCollider;
	public UISprite mUISprite;
	public UISprite mUISpriteLabel;
	public bool mYes;
	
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
		// The && operands run left to right, so no raycast is made while the button is disabled.
		if ( (pressed == false) && (mEnable == true) && CheckOnButton() ) {
			if ( mYes == true ) {
				mSkillMenuSelect.SetPressYes();
			}else {
				mSkillMenuSelect.SetPressNo();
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

	public void SetEnable( bool bSet ){
		// Acts only on a change, so repeated calls with the same value do nothing. Disabling tints
		// the sprite and label to half grey at full alpha and turns the collider off.
		if ( mEnable != bSet ) {
			mEnable = bSet;
			if ( mEnable == true ) {
				mUISprite.color = mEnableColor;
				mUISpriteLabel.color = mEnableColor;
				mBoxCollider.enabled = true;
			}else {
				mUISprite.color = mDisableColor;
				mUISpriteLabel.color = mDisableColor;
				mBoxCollider.enabled = false;
			}
		}
	}

	public bool IsEnable () {
		return mEnable;
	}
}

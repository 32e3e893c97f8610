/*
 * Toggles the battle manager's skill-skip flag with a button, hiding the button in tutorials. When
 * MyPageData.m_CutEffect is set, Start forces the flag on, shows the on sprite and disables the
 * collider, and OnPress ignores all input. Otherwise, a release over the collider plays a sound
 * and flips the flag. OnEnable redraws the sprite from the flag each time the button is enabled.
 */
using UnityEngine;

public class SkillSkipButton : MonoBehaviour
{
	const string OFF_SKIP_NAME = "tx_b_btn_skip_off";
	const string ON_SKIP_NAME = "tx_b_btn_skip_on";

	public BattleManager_Script mBattleManager;

	public UISprite mButton;
	public BoxCollider mBoxCollider;
	public Camera mUiCamera;
	private Ray mBoxRay;

	void Start ()
	{
		if( mBattleManager.IsTutorialFlag() ){
			gameObject.SetActive( false );
		}
		// ‰‰oƒXƒLƒbƒvƒRƒ“ƒtƒBƒO‚ªON‚Ìê‡
		if( MyPageData.m_CutEffect ){
			// The flag is forced on and input is shut off, so the player cannot turn skipping off
			// here.
			mBattleManager.SetSkillSkipFlag( true );
			mButton.spriteName = ON_SKIP_NAME;
			mButton.MakePixelPerfect ();
			mBoxCollider.enabled = false;
		}
	}

	void OnPress (bool pressed)
	{
		if( mBattleManager.IsTutorialFlag() ){
			return;
		}
	
		// ‰‰oƒXƒLƒbƒvƒRƒ“ƒtƒBƒO‚ªON‚Ìê‡
		if( MyPageData.m_CutEffect ){
			return;
		}

		// Acts on release only, and only when the release point still hits the collider.
		if( !pressed ){
			if( CheckOnButton() ){
				mBattleManager.GetAudioManager().PlaySe( 13 );
				if( mBattleManager.GetSkillSkipFlag() ){
					mBattleManager.SetSkillSkipFlag( false );
					mButton.spriteName = OFF_SKIP_NAME;
					mButton.MakePixelPerfect ();
				}else{
					mBattleManager.SetSkillSkipFlag( true );
					mButton.spriteName = ON_SKIP_NAME;
					mButton.MakePixelPerfect ();
				}
			}
		}
	}

	private bool CheckOnButton()
	{
		Vector3 worldPos = new Vector3( BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f );
		mBoxRay = mUiCamera.ScreenPointToRay( worldPos ); 
		RaycastHit hit;
		if( mBoxCollider.Raycast( mBoxRay, out hit, float.PositiveInfinity ) ){
			return true;
		}
		return false;
	}

	void OnEnable()
	{
		if( mBattleManager.IsTutorialFlag() ){
			gameObject.SetActive( false );
			return;
		}
	
		// ‰‰oƒXƒLƒbƒv
		if( mBattleManager.GetSkillSkipFlag() ){
			mButton.spriteName = ON_SKIP_NAME;
			mButton.MakePixelPerfect ();
		}else{
			mButton.spriteName = OFF_SKIP_NAME;
			mButton.MakePixelPerfect ();
		}
	}
}

/*
 * Toggles the battle's speed-up mode when a press is released over this object's box collider, and
 * keeps the button sprite in step with the battle manager's quick flag. Update compares the cached
 * mQuickFlag with the manager's flag every frame and swaps the sprite only when they differ, so
 * changes made elsewhere also show up. OnPress ignores input during the tutorial, while the
 * continue flag is set, or when the quest result type is not 0. CheckOnButton casts a ray from the
 * UI camera through input position 0 against the collider.
 */
using UnityEngine;

public class QuickButton : MonoBehaviour
{
	const string OFF_QUICK_NAME = "tx_speedup_off";
	const string ON_QUICK_NAME = "tx_speedup_on";

	public BattleManager_Script mBattleManager;
	public GameObject mButtonObj;
	public GameObject mUiCameraObj;

	private UISprite mButton;
	private Camera mUiCamera;
	private BoxCollider mBoxCollider;
	private Ray mBoxRay;

	/// <summary>
	/// Mirrors the flag last drawn, so Update redraws only on a change.
	/// </summary>
	private bool mQuickFlag;

	void Start ()
	{
		mButton = mButtonObj.GetComponent<UISprite>();
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = this.GetComponent<BoxCollider> ();
		// ‚‚Î‚â‚«ƒ{ƒ^ƒ“‰Ÿ‰º‚µ‚Ä‚¢‚È‚¢
		mQuickFlag = false;
	}

	void Update ()
	{
		if( mQuickFlag != mBattleManager.GetGameQuickFlag() ){
			// ‚‚Î‚â‚«’†
			if( mBattleManager.GetGameQuickFlag() ){
				mButton.spriteName = ON_QUICK_NAME;
				mButton.MakePixelPerfect ();
				mQuickFlag = true;
			}else{	// ’Êíƒ‚[ƒh’†
				mButton.spriteName = OFF_QUICK_NAME;
				mButton.MakePixelPerfect ();
				mQuickFlag = false;
			}
		}
	}

	void OnPress (bool pressed)
	{
		if( mBattleManager.IsTutorialFlag() ){
			return;
		}

		// ‰‰oƒXƒLƒbƒvƒtƒ‰ƒO‚ ‚è‚Ì‚İ
		if( !mBattleManager.GetContinueFlag() ){
			if( mBattleManager.GetQuestResultType() == 0 ){
				// Acts on release only, and only when the release point still hits the button.
				if( !pressed ){
					if( CheckOnButton() ){
						mBattleManager.GetAudioManager().PlaySe( 13 );
						if( mBattleManager.GetGameQuickFlag() ){
							mBattleManager.SetGameQuickFlag( false );
							mButton.spriteName = OFF_QUICK_NAME;
							mButton.MakePixelPerfect ();
							mQuickFlag = false;
						}else{
							mBattleManager.SetGameQuickFlag( true );
							mButton.spriteName = ON_QUICK_NAME;
							mButton.MakePixelPerfect ();
							mQuickFlag = true;
						}
					}
				}
			}
		}
	}

	private bool CheckOnButton()
	{
		Vector3 worldPos = new Vector3( BattleInput.GetPositionX( 0 ), BattleInput.GetPositionY( 0 ), 0.0f );
		mBoxRay = mUiCamera.ScreenPointToRay( worldPos ); 
		RaycastHit hit;
		if( mBoxCollider.Raycast( mBoxRay, out hit, float.PositiveInfinity ) ){
			return true;
		}
		
		return false;
	}
}

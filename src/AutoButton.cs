/*
 * Toggles the battle between manual and auto mode from an on-screen button, and keeps the button
 * sprite matched to the flag that BattleManager_Script holds. Each frame, Update compares its
 * cached mManualFlag with the manager's flag and redraws the sprite when the flag was changed
 * elsewhere. OnPress acts only on release, and only when a ray from the UI camera through the
 * touch still hits the button's collider. Start must fetch the components before either of the
 * other two methods runs.
 */
using UnityEngine;

public class AutoButton : MonoBehaviour {
	//! オート画像定義.
	const string OFF_AUTO_NAME = "tx_auto_off";
	const string ON_AUTO_NAME = "tx_auto_on";

	//! バトルの親.
	public BattleManager_Script mBattleManager;

	//! オートボタン.
	public GameObject mButtonObj;

	//! UIのカメラ.
	public GameObject mUiCameraObj;

	//----------------------------------------------------------
	// プライベート変数.

	UISprite mButton;
	Camera mUiCamera;

	//! コリジョン.
	private BoxCollider mBoxCollider;
	//! コリジョン用のレイ.
	private Ray mBoxRay;
	//! 手動設定フラグ.
	private bool mManualFlag;


	//! 初期化.
	void Start()
	{
		//! コンポーネント取得.
		mUiCamera = mUiCameraObj.GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
		mButton = mButtonObj.GetComponent<UISprite>();
		mManualFlag = false;
	}


	//! 更新.
	void Update()
	{
		// A mismatch means the flag was changed by other code, so only the sprite and the cache
		// need to catch up. Manual mode shows the "off" sprite.
		if ( mManualFlag != mBattleManager.GetGameManuaFlag() )
		{
			if ( mBattleManager.GetGameManuaFlag() )
			{
				mBattleManager.SetGameManualFlag( true );
				
				mButton.spriteName = OFF_AUTO_NAME;
				mButton.MakePixelPerfect();
				mManualFlag = true;
			}
			else
			{
				mBattleManager.SetGameManualFlag( false );
				
				mButton.spriteName = ON_AUTO_NAME;
				mButton.MakePixelPerfect();
				mManualFlag = false;
			}
		}
	}


	//! タッチ時の処理.
	void OnPress( bool pressed )
	{
		//! チュートリアル時は処理を飛ばす.
		if ( mBattleManager.IsTutorialFlag() )
		{
			return;
		}

		//コンティニュー中でもスキルメニュー中でもスキル中でもなく、クエスト結果が未確定のときに有効
		if ( mBattleManager.GetContinueFlag() == false && mBattleManager.GetGameSkillMenuFlag() == false && mBattleManager.GetGameSkillFlag() == false && mBattleManager.GetQuestResultType() == 0 )
		{
			// The button acts on release only if the finger is still over it, so sliding off
			// before letting go cancels the press.
			if ( pressed == false )
			{
				if ( CheckOnButton() == true)
				{
					mBattleManager.GetAudioManager().PlaySe(13);
					
					if ( mBattleManager.GetGameManuaFlag() )
					{
						mBattleManager.SetGameManualFlag( false );
						
						mButton.spriteName = ON_AUTO_NAME;
						mButton.MakePixelPerfect();
						mManualFlag = false;
					}
					else
					{
						mBattleManager.SetGameManualFlag( true );
						
						mButton.spriteName = OFF_AUTO_NAME;
						mButton.MakePixelPerfect();
						mManualFlag = true;
					}
				}
			}
		}
	}

	//! ボタンに触れていると、trueを返す.
	private bool CheckOnButton()
	{
		// Reads the first touch. With no touch, BattleInput returns 0,0, the bottom-left screen
		// corner.
		Vector3 bu_pos = new Vector3( BattleInput.GetPositionX(), BattleInput.GetPositionY(), 0.0f );
		mBoxRay = mUiCamera.ScreenPointToRay( bu_pos );

		RaycastHit hit;

		// Tests only this object's own collider, so other colliders along the ray cannot block the
		// hit.
		if( mBoxCollider.Raycast( mBoxRay, out hit, Mathf.Infinity ) )
		{
			return true;
		} 
		
		return false;
	}
}

/*
 * Records a tutorial button's taps: on release, the first input position is cast through the UI
 * camera at the collider, setting a push flag that holds until ReSet on a hit, or a miss flag on a
 * miss.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用のボタン制御クラス
/// </summary>
public class TutorialButton : MonoBehaviour
{
	public Camera mUiCamera;				// タップ判定計算用のカメラ情報
	public BoxCollider mBoxCollider;		// タップされた際のコリジョン部分

	private Ray mBoxRay;					// UICamera.lastHit用のRay情報

	private bool mPush;						// ボタンを押しているか

	private bool mPressed;					// ボタン押し検出情報
	private bool mNonPush;					// ボタン外し検出情報

	void OnPress(bool pressed)
	{
		Debug.Log("tap");
		mPressed = pressed;
		// Only the release point is tested, so a press that slides off the collider before lifting
		// counts as a miss.
		if(!pressed)
		{
			if(CheckOnButton() == true)
			{
				mPush = true;
			}
			else
			{
				mNonPush = true;
			}
		}

	}

	private bool CheckOnButton()
	{
		Vector3 tapPos = new Vector3(BattleInput.GetPositionX(0),BattleInput.GetPositionY(0),0);
		mBoxRay = mUiCamera.ScreenPointToRay(tapPos);

		RaycastHit cHit;
		if(mBoxCollider.Raycast(mBoxRay,out cHit,Mathf.Infinity) == true)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// ボタンが押されているか
	/// </summary>
	public bool IsPush()
	{
		return mPush;
	}

	/// <summary>
	/// ボタンが押されているか
	/// </summary>
	public bool IsPressed()
	{
		return mPressed;
	}

	/// <summary>
	/// ボタンが外されたか
	/// </summary>
	public bool IsNonPush()
	{
		// Read-and-clear: a second call with no new miss returns false.
		bool t = mNonPush;
		mNonPush = false;

		return t;
	}

	/// <summary>
	/// ボタンフラグのリセット
	/// </summary>
	public void ReSet()
	{
		mPush = false;
		mPressed = false;
		mNonPush = false;
	}
}

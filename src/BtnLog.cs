/*
 * Opens the story log when a press on this button is released over it: OnPress ignores the press
 * itself, and on release CheckOnButton casts a ray from the UI camera through the first pointer
 * position. Only a hit on the button's BoxCollider plays the tap sound and calls SetLogMode(true).
 */
using UnityEngine;

public class BtnLog : MonoBehaviour 
{
    public StoryManager mStoryManager;      // ストーリー参照
    public GameObject mUiCameraObj;          // UIカメラ

    private Camera mUiCamera;               // UIカメラ
    private BoxCollider mBoxCollider;       // ボタンのCollider参照
    private Ray mBoxRay;                    // タッチレイ

    // Use this for initialization
    private void Start () {
        mUiCamera = mUiCameraObj.GetComponent<Camera>();
        mBoxCollider = GetComponent<BoxCollider>();
	}
    //----------------------------------- private -----------------------------------

    /**
     * ボタンの上にマウスがあるか
     * */
    private bool CheckOnButton()
    {
        // タップチェック
		Vector3 position = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0f);
        mBoxRay = mUiCamera.ScreenPointToRay(position);
        RaycastHit hitInfo;
        // Collider.Raycast tests only this collider, so other colliders in front of the button do
        // not block the hit.
        if (mBoxCollider.Raycast(mBoxRay, out hitInfo, float.PositiveInfinity))
        {
            return true;
        }

        return false;
    }

    // ボタンが押されたときに呼ばれる
    /**
     * ボタンが押されたときに呼ばれる
     * @param  pressed 押下状態
     * @return null
     * */
    private void OnPress(bool pressed)
    {
        if (!pressed)
        {
            if (CheckOnButton())
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                mStoryManager.SetLogMode(true);
            }
        }
    }
}

/*
 * Skips the story once: on release, if the first pointer is still over the button's collider, it
 * plays the tap sound and calls TapSkip.
 */
using UnityEngine;

public class StorySkipButton : MonoBehaviour 
{
    public StoryManager mStoryManager;
    public Camera mUICamera;                // UIカメラ
    
    private BoxCollider mBoxCollider;       // ボタンのCollider参照
    private Ray mBoxRay;                    // タッチレイ
    private Vector3 mTouchPos;              // タッチ位置
	private bool bPressed;

	// Use this for initialization
	void Start () {
        mBoxCollider = GetComponent<BoxCollider>();
        mTouchPos = new Vector3();
		bPressed = false;
	}

    // ボタンが押されたときに呼ばれる
    private void OnPress(bool pressed)
    {
        // Press events are ignored; only a release counts, and bPressed blocks any skip after the
        // first.
        if (!pressed && !bPressed)
        {
            if (CheckOnButton())
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                mStoryManager.TapSkip();
				// Nothing in this class sets bPressed back to false, so later releases do nothing.
				bPressed = true;
            }
        }
    }

    //----------------------------------- private -----------------------------------

    /**
     * ボタンの上にマウスがあるか
     * */
    private bool CheckOnButton()
    {
        // タップチェック
        mTouchPos.x = BattleInput.GetPositionX(0);
        mTouchPos.y = BattleInput.GetPositionY(0);
        mTouchPos.z = 0f;
        mBoxRay = mUICamera.ScreenPointToRay(mTouchPos);
        RaycastHit hitInfo;
        // Raycast against this collider alone ignores other colliders in the way.
        if (mBoxCollider.Raycast(mBoxRay, out hitInfo, float.PositiveInfinity))
        {
            return true;
        }

        return false;
    }
}

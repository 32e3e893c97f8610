/*
 * Advances the story with TapNext as soon as the button is pressed, then auto-repeats while it
 * stays held over the button. Update runs only while OnPress has set mTapFlag. It counts frames in
 * mTapCount and checks the pointer against the button's BoxCollider through the UI camera.
 */
using UnityEngine;

public class StoryNextButton : MonoBehaviour {
    private readonly int TAP_COUNT_NUM = 15;

    public StoryManager mStoryManager;
    public Camera mUICamera;                // UIカメラ
    
    private BoxCollider mBoxCollider;       // ボタンのCollider参照
    private Ray mBoxRay;                    // タッチレイ
    private Vector3 mTouchPos;              // タッチ位置
    private int mTapCount;                  // タップカウント
    private bool mTapFlag;                  // タップフラグ

	// Use this for initialization
	void Start () {
        mBoxCollider = GetComponent<BoxCollider>();
        mTouchPos = new Vector3();
        mTapCount = 0;
        mTapFlag = false;
	}

    void Update()
    {
        // タップチェック
        if (mTapFlag)
        {
            if (CheckOnButton())
            {
                mTapCount++;
                // The repeat delay is counted in frames, so its length in time follows the frame
                // rate; from the fifteenth frame on, TapNext fires every frame.
                if (mTapCount >= TAP_COUNT_NUM)
                {
                    mTapCount = TAP_COUNT_NUM;
                    mStoryManager.TapNext();
                }
            }
            else
            {
                mTapFlag = false;
                mTapCount = 0;
            }
        }
    }


    // ボタンが押されたときに呼ばれる
    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            mTapFlag = true;
            // Resetting the count on each press restarts the repeat delay.
            mTapCount = 0;
            mStoryManager.TapNext();
        }
        else
        {
            mTapFlag = false;
            mTapCount = 0;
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
        // The touch position is kept in a reused field with z set to 0 before the ray is cast.
        mBoxRay = mUICamera.ScreenPointToRay(mTouchPos);;
        RaycastHit hitInfo;
        if (mBoxCollider.Raycast(mBoxRay, out hitInfo, float.PositiveInfinity))
        {
            return true;
        }

        return false;
    }
}

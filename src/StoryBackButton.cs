/*
 * Steps the story back as soon as the button is pressed, then repeats the step every frame once
 * the press has been held over the button for TAP_COUNT_NUM frames. OnPress starts and ends the
 * hold through mTapFlag and mTapCount. Update counts frames, using CheckOnButton to cast a ray
 * from the UI camera against this button's collider.
 */
using UnityEngine;

public class StoryBackButton : MonoBehaviour {
    private readonly int TAP_COUNT_NUM = 15;

    public StoryManager mStoryManager;
    public Camera mUICamera;
    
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

    /**
     * アップデート
     * @param   null
     * @return  null
     */
    private void Update()
    {
        // タップチェック
        if (mTapFlag)
        {
            if (CheckOnButton())
            {
                // E.g. the fifteenth held frame reaches 15 and calls TapBack; clamping keeps the
                // count at 15, so every later frame calls TapBack too.
                mTapCount++;
                if (mTapCount >= TAP_COUNT_NUM)
                {
                    mTapCount = TAP_COUNT_NUM;
                    mStoryManager.TapBack();
                }
            }
            else
            {
                // Sliding off the button ends the hold, so coming back does not resume repeating
                // until a new press.
                mTapFlag = false;
                mTapCount = 0;
            }
        }

    }

    // ボタンが押されたときに呼ばれる
    /**
     * OnPress
     * @param   pressed 押下状態
     * @return  null
     */
    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            mTapFlag = true;
            mTapCount = 0;
            mStoryManager.TapBack();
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
     * @param   null
     * @return  ボタンの上ならtrue
     * */
    private bool CheckOnButton()
    {
        // タップチェック
        mTouchPos.x = BattleInput.GetPositionX(0);
        mTouchPos.y = BattleInput.GetPositionY(0);
        mTouchPos.z = 0f;
        mBoxRay = mUICamera.ScreenPointToRay(mTouchPos);;
        RaycastHit hitInfo;
        if (mBoxCollider.Raycast(mBoxRay, out hitInfo, float.PositiveInfinity))
        {
            return true;
        }

        return false;
    }
}

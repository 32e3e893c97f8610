using UnityEngine;

public class StoryEnd : MonoBehaviour 
{
    private const float MOVE_LENGTH = 4f;
    private const float MOVE_SPEED = 1.5f;

    private Vector3 mPos;
    private Vector3 mBase;
    private bool mUpFlag;

	// Use this for initialization
	/**
	* 初期化
	* @param   null
	* @return  null
	*/
	void Awake () 
    {
        mBase = transform.localPosition;
        mPos = mBase;
        mUpFlag = false;
	}
	
	// Update is called once per frame
	/**
	* アップデート
	* @param   null
	* @return  null
	*/
	void Update () {

        // Speed is scaled to a 30 fps frame. At 60 fps the rate is about 0.5, so the marker moves
        // 0.75 units per frame.
        float rate = Time.deltaTime / 0.033f;

        // 位置チェック
        if (!mUpFlag)
        {
            mPos.y -= MOVE_SPEED * rate;
            // The marker bounces between base-4 and base+4, clamped at each end before it
            // reverses.
            if ((mBase.y - MOVE_LENGTH) > mPos.y)
            {
                mPos.y = mBase.y - MOVE_LENGTH;
                mUpFlag = true;
            }
        }
        else
        {
            mPos.y += MOVE_SPEED * rate;
            if ((mBase.y + MOVE_LENGTH) < mPos.y)
            {
                mPos.y = mBase.y + MOVE_LENGTH;
                mUpFlag = false;
            }
        }

        transform.localPosition = mPos;
	}

    /**
    * イネーブル
    * @param   null
    * @return  null
    */
    private void OnEnable()
    {
        // Each time it is shown again, the marker restarts at its base position, moving down.
        mPos = mBase;
        mUpFlag = false;
        transform.localPosition = mBase;
    }
}

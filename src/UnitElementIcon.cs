/*
 * Displays a unit's element icon that spins around z with a fixed 60 degree x tilt, plus a
 * separate skill icon whose transparency pulses between 0.15 and 0.5. FirstInit must run first,
 * because it sets the tilt and the starting colour and hides both objects. SetPosition only stores
 * a position; SetActive and every FixedUpdate copy it onto the transform, so the icon stays pinned
 * there at z 965.
 */
using UnityEngine;

/// <summary>
/// 属性所持者表示.
/// </summary>
public class UnitElementIcon : MonoBehaviour
{
    // 行動終了時等に使用する定数
    /// <summary>回転のx軸傾き</summary>
    const float ELEMENT_ROT_X = 60f;
    /// <summary>y軸回転方向速度</summary>
    const float ELEMENT_ROTATE_SPEED = 0.5f;

    // アルファ値用定数
    /// <summary>最小アルファ値</summary>
    const float MIN_ALPHA = 0.15f;
    /// <summary>最大アルファ値</summary>
    const float MAX_ALPHA = 0.5f;
    /// <summary>アルファ値を上下させる値</summary>
    const float ADD_ALPHA_VAL = 0.025f;

    public GameObject mSkillElementObj;             // 必殺技用属性表示のGameObject

    public SpriteRenderer mSpRenderer;              // 通常用アイコンのスプライトレンダラ
    public SpriteRenderer mSubSpRenderer;           // 必殺技用アイコンのスプライトレンダラ
    public Sprite[] mSpriteImage;                   // 表示する属性アイコン

    private Vector3 mPosition;                      // ポジション
    private Vector3 mRotate;                        // 角度
    private Color mColor;                           // 必殺技用の色
    private bool mAddAlphaFlag;                     // 加算する場合はtrue 減算する場合はfalse

    /// <summary>
    /// 有効か無効かを切り替える
    /// </summary>
    /// <param name="set">true=有効にする、false=無効にする</param>
    public void SetActive(bool set)
    {
        // Places the icon before activating it, so it shows at the stored position rather than
        // where it was last left.
        if (set && !gameObject.activeSelf)
        {
            transform.localPosition = mPosition;
        }
        gameObject.SetActive(set);
    }

    /// <summary>
    /// 属性アイコン表示中チェック
    /// </summary>
    /// <returns>true=表示中、fales=非表示中</returns>
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// 必殺技用の属性アイコンの有効無効設定
    /// </summary>
    /// <param name="set">true=有効にする、false=無効にする</param>
    public void SetSkillActive(bool set)
    {
        // The pulse restarts from the lowest alpha only while the icon's own object is inactive;
        // otherwise the current alpha and direction carry on.
        if (set && !gameObject.activeSelf)
        {
            mColor.a = MIN_ALPHA;
            mAddAlphaFlag = true;
        }
        mSkillElementObj.SetActive(set);
    }

    /// <summary>
    /// 使用箇所を問わない最初の初期化
    /// </summary>
    public void FirstInit()
    {
        mPosition = new Vector3();
        mRotate = new Vector3();

        mRotate.x = ELEMENT_ROT_X;
        mColor = new Color(1f, 1f, 1f, MIN_ALPHA);

        mAddAlphaFlag = true;

        gameObject.SetActive(false);
        mSkillElementObj.SetActive(false);
    }

    /// <summary>
    /// 属性アイコンを設定する
    /// </summary>
    /// <param name="nNo"></param>
    public void SetElementIcon(int nNo)
    {
        // nNo indexes mSpriteImage directly, so it must be within the array.
        mSpRenderer.sprite = mSpriteImage[nNo];
    }

    /// <summary>
    /// ポジション設定
    /// </summary>
    /// <param name="pos_x"></param>
    /// <param name="pos_y"></param>
    public void SetPosition(float pos_x, float pos_y)
    {
        mPosition.x = pos_x;
        mPosition.y = pos_y;
        mPosition.z = 965;
    }

    /// <summary>
    /// 定期的に呼ばれるUpdate
    /// </summary>
    private void FixedUpdate()
    {
        // The angle grows 0.5 degrees each fixed step and is never wrapped.
        mRotate.z += ELEMENT_ROTATE_SPEED;

        transform.localEulerAngles = mRotate;
        transform.localPosition = mPosition;
        if(mSkillElementObj.activeSelf)
        {
            // Alpha moves by 0.025 per step and flips direction at each bound, so one climb from
            // 0.15 to 0.5 takes about 14 steps. The colour is written only while the skill object
            // is active.
            if(mAddAlphaFlag)
            {
                mColor.a += ADD_ALPHA_VAL;
                if (mColor.a >= MAX_ALPHA)
                {
                    mColor.a = MAX_ALPHA;
                    mAddAlphaFlag = false;
                }
            }
            else
            {
                mColor.a -= ADD_ALPHA_VAL;
                if(mColor.a <= MIN_ALPHA)
                {
                    mColor.a = MIN_ALPHA;
                    mAddAlphaFlag = true;
                }
            }
            mSubSpRenderer.color = mColor;
        }
    }
}

/*
 * Fades the target sprite from transparent black up to 70% opacity. Each enable resets alpha to
 * zero, then every LateUpdate adds 0.075, so alpha reaches the cap on the tenth frame.
 */
using UnityEngine;

/// <summary>
/// チュートリアル開始時に一気に暗くなるから自動で暗くなるように
/// </summary>
public class TutoBgAutoColor : MonoBehaviour
{
    private const float MAX_ALPHA = 0.7f;
    private const float ADD_ALPHA = 0.075f;

    public UISprite mTargetSprite; // 対象となるスプライト


    private Color mCalcColor;

    void OnEnable()
    {
        mCalcColor = new Color(0, 0, 0, 0);
        mTargetSprite.color = mCalcColor;
    }

    void LateUpdate()
    {
        mCalcColor.a += ADD_ALPHA;

        if( mCalcColor.a >= MAX_ALPHA )
        {
            mCalcColor.a = MAX_ALPHA;
        }

        mTargetSprite.color = mCalcColor;
    }

}

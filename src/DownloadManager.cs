/*
 * Drives the loading screen's progress bar. Callers set the total with MaxValue, then report
 * progress with NowValue, which updates the slider ratio, the slider's active state and a
 * percentage label.
 */
using UnityEngine;

/**
* ローディング画面のパーセンテージ表示
*/
public class DownloadManager : MonoBehaviour
{
    [SerializeField]
    private UILabel     MyLabel     = null;
    [SerializeField]
    private UISlider    MySlider    = null;

    private int MyMaxValue      = 0;
    private int MyNowValue      = 0;

    /*---------------------------------------
     * 公開メソッド
     ----------------------------------------*/

    /// <summary>
    /// 最大値のセット
    /// </summary>
    /// <param name="value">割合の基準</param>
    public void MaxValue(int value)
    {
        MyMaxValue = value;
    }

    /// <summary>
    /// 現在の値のセット
    /// </summary>
    /// <param name="value">進行度</param>
    public void NowValue(int value)
    {
        MyNowValue = value;
        // MaxValue must already hold a nonzero total; e.g. 2 of 8 gives 0.25.
        MySlider.value = MyNowValue / (float)MyMaxValue;

        if(MySlider.value == 0)
        {
            Global.SetActiveCompletion(MySlider.gameObject, false);
        }
        else
        {
            Global.SetActiveCompletion(MySlider.gameObject, true);
        }

        // The percentage is truncated, so 2 of 3 shows 66%.
        MyLabel.text = string.Format("データダウンロード中　{0}%", (int)(MySlider.value * 100));
    }
}

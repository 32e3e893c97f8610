/*
 * Shows the result of a jewel conversion. Set fills four labels from the counts and shows the
 * popup, or destroys the popup when either count is not positive. The popup closes through
 * PressCall_Click, either from the OK button or, in the WAIT state, from the Escape key.
 */
using UnityEngine;

/// <summary>
/// ジュエル変換したときの結果
/// </summary>
public class JewelConvertPopup : PopupBase
{
    /// <summary>変換数のラベル</summary>
    [SerializeField] private UILabel MyMessageLine1;
    /// <summary>変換結果のラベル</summary>
    [SerializeField] private UILabel MyMessageLine2;
    /// <summary>レート表記のラベル</summary>
    [SerializeField] private UILabel MyMessageLine3;
    /// <summary>ジュエルの変化のラベル</summary>
    [SerializeField] private UILabel MyMessageLine4;

    /// <summary>ステータス管理用</summary>
    private enum STATE
    {
        INIT,
        WAIT,
        END,
    }
    private STATE MyState;
    public static GameObject Instance
    {
        // Each read loads the prefab again through PopupBase.load and returns its GameObject.
        get { return PopupBase.load<PopupBase>("Prefabs/MyPage/Shop/JewelConvertPopup").gameObject; }
    }
    public void PressCall_Click(string code)
    {
        switch (code)
        { 
            // Only this button code is handled; any other code passes through with no effect.
            case "Button_OK":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Destroy takes effect at the end of the frame, so the state change below still
                // runs.
                Destroy(gameObject);
                MyState = STATE.END;
                break;
        }
    }
    /// <summary>変換結果を表示</summary>
    public void Set(int fragments, int convert, int before, int after)
    {
        // 0で割らないようにする
        if (fragments > 0 && convert > 0)
        {
            // １個あたりの変換量
            var change_num = Mathf.Max(1, fragments / convert);
            // Integer division throughout. With 100 fragments and 10 gems, change_num is 10 and
            // div_num is 10 / (100 / 10) = 1. With 5 fragments and 10 gems, change_num is 1 and
            // div_num is 10 / (5 / 1) = 2.
            var div_num    = convert / (fragments / change_num);
            // レート変換数
            MyMessageLine1.text = string.Format(MyMessageLine1.text, fragments); 
            // 変換結果表示
            MyMessageLine2.text = string.Format(MyMessageLine2.text, convert);
            // レート表記
            MyMessageLine3.text = string.Format(MyMessageLine3.text, change_num, div_num);
            // Jemの変化
            MyMessageLine4.text = string.Format(MyMessageLine4.text, before, after); 
            // change_num never exceeds fragments, so the divisor in div_num is at least 1. Each
            // label's own text serves as its format template, so its placeholders are filled on
            // the first call.
            appear(null);
        }
        // 交換できないなら、終了してしまう
        else
        {
            // A zero or negative count closes the popup without ever showing it.
            Destroy(gameObject);
            MyState = STATE.END;
        }
    }

    // Use this for initialization
    void Awake()
    {
        init();
    }
    void Update()
    {
        switch (MyState)
        {
            // INIT and END do nothing each frame; only WAIT polls for input.
            case STATE.INIT:
                
                break;
            case STATE.WAIT:
                // Androidバックボタンで閉じます
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    // The back key goes through the OK path, so it plays the same tap sound and
                    // destroys the popup.
                    PressCall_Click("Button_OK");
                }
                break;
            case STATE.END:
                break;
        }
    }
}

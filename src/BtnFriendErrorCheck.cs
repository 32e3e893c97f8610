/*
 * Shows the outcome of a friend request in a popup and then leaves the battle. One of four setters
 * writes the message and activates mMain, and OnEnable grows and fades in the window. A release
 * over this button's collider, or a call to OnEscapePress, sets mSelectFlag once. From then on,
 * Update raises the fade sprite's alpha each frame. When the fade is opaque, it destroys the
 * battle root, unloads unused resources and loads BattleEndScene with BattleData.NextSceneName
 * already set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BtnFriendErrorCheck : MonoBehaviour
{
    /// <summary>
    /// Alpha added per frame, so the fade goes from 0 to 1 in about ten frames. Its speed depends
    /// on frame rate, not time.
    /// </summary>
    private const float ADD_ALPHA = 0.1f;

    /// <summary>
    /// Seconds used by both the scale tween and the alpha tween in OnEnable.
    /// </summary>
    private const float OpenTime = 0.3f;    // 開く時間

    public BattleManager_Script mBattleManager;
    public GameObject mUiCameraObj;                 // UIカメラオブジェクト

    public GameObject mMain;                        // メインオブジェクト
    public GameObject mWindow;                      // 窓オブジェクト
    public UILabel mLabel;                          // ラベル
    public UISprite mFade;                          // フェード

    /// <summary>
    /// Current fade opacity, kept in 0..1 because CheckEndEffect clamps it.
    /// </summary>
    private float mAlpha;                           // 透明度
    private Color mColor;                           // カラー

    /// <summary>
    /// Latch set by the first valid press or escape. Afterwards both inputs are ignored and Update
    /// keeps fading. This class never clears it.
    /// </summary>
    private bool mSelectFlag;                       // 決定フラグ

    private Camera mUiCamera;                       // UIカメラオブジェクト
    private BoxCollider mBoxCollider;               // ボックスコライダー
    private Ray mBoxRay;

    private void Awake()
    {
        mSelectFlag = false;
        // Awake needs a Camera on mUiCameraObj and a BoxCollider on this object. CheckOnButton
        // uses both.
        mUiCamera = mUiCameraObj.GetComponent<Camera>();
        mBoxCollider = GetComponent<BoxCollider>();

        // フェード
        mAlpha = 0;
        // The fade starts as fully transparent white, so nothing covers the screen until a choice
        // is made.
        mColor = new Color(1, 1, 1, mAlpha);
        mFade.color = mColor;
    }

    // エラー無し
    public void SetNoError()
    {
        // Each setter only replaces the label and shows mMain. None of them touches mSelectFlag.
        mLabel.text = "フレンド申請しました";
        mMain.SetActive(true);
    }

    // 自分が上限
    public void SetMyFriendMax()
    {
        mLabel.text = "フレンド申請に失敗しました。\nフレンド数が上限に達しています。";
        mMain.SetActive(true);
    }

    // 相手が上限
    public void SetOpponentFriendMax()
    {
        mLabel.text = "フレンド申請に失敗しました。\n相手のフレンド数が上限に達しています。";
        mMain.SetActive(true);
    }

    // 相手が申請上限
    public void SetOpponentListMax()
    {
        mLabel.text = "フレンド申請に失敗しました。\n相手の申請保留数が上限に達しています。";
        mMain.SetActive(true);
    }


    // マウスボタンプレス
    private void OnPress(bool pressed)
    {
        if (!mSelectFlag)
        {
            // Acts on release (pressed false), and only if pointer 0 is still over this collider
            // at that moment. Dragging off the button before releasing does nothing.
            if (!pressed && CheckOnButton())
            {
                mBattleManager.GetAudioManager().PlaySe(13);
                mSelectFlag = true;
            }
        }
    }

    /// <summary>
    /// マウスがボタンを押しているかを確認する
    /// </summary>
    /// <returns>押しているか</returns>
    private bool CheckOnButton()
    {
        // 強制的にマウスカーソルの位置をScreenPointに格納
        Vector3 screenpoint = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f);

        // mouseBox変数に格納
        mBoxRay = mUiCamera.ScreenPointToRay(screenpoint);
        // Casts a ray from the UI camera through pointer 0's screen position and tests it against
        // this collider alone, at unlimited range. Only hit or miss is used.
        RaycastHit mouthHit;
        // マウスが範囲内なら
        if (mBoxCollider.Raycast(mBoxRay, out mouthHit, float.PositiveInfinity))
        {
            return true;
        }
        return false;
    }

    private void Update()
    {
        // 決定したらフェードアウト後シーン切り替え
        if (mSelectFlag)
        {
            // フェード終了チェック
            if (CheckEndEffect())
            {
                // バトルルートを破棄
                Destroy(mBattleManager.mBattleRoot.gameObject);
                // now, unused assets of the Resources folder are released
                Resources.UnloadUnusedAssets();

                // StoryEndFlag picks the next scene. If it is false, StoryStartFlag is cleared and
                // the target is MyPage. If it is true, the target is Story. Either way
                // BattleEndScene is loaded.
                if (!BattleData.StoryEndFlag)
                {
                    BattleData.StoryStartFlag = false;
                    BattleData.NextSceneName = "MyPage";
                    SceneManager.LoadScene("BattleEndScene");
                }
                else
                {
                    BattleData.NextSceneName = "Story";
                    SceneManager.LoadScene("BattleEndScene");
                }
            }
        }
    }

    // フェード終了チェック
    private bool CheckEndEffect()
    {
        bool ret_flag = false;
        // Example: from 0, the call that brings alpha to about 1.0 clamps it to exactly 1 and
        // returns true. Every earlier call returns false and only darkens the fade.
        mAlpha += ADD_ALPHA;
        if (mAlpha >= 1.0f)
        {
            ret_flag = true;
            mAlpha = 1.0f;
        }
        mColor.a = mAlpha;
        mFade.color = mColor;

        return ret_flag;
    }

    private void OnEnable()
    {
        // The window starts at 20% scale and its alpha is set to 0.1 in zero time. iTween then
        // scales it to full size with easeInOutBack while TweenAlpha fades it to 1 over OpenTime.
        mWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        TweenAlpha.Begin(mWindow.gameObject, 0.0f, 0.1f);
        Hashtable hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
        iTween.ScaleTo(mWindow.gameObject, hash);
        TweenAlpha.Begin(mWindow.gameObject, OpenTime, 1.0f);
    }

    /// <summary>
    /// エスケープキーでメニューを閉じる(Windowsのみここで判定)
    /// </summary>
    public void OnEscapePress()
    {
        // Same latch as OnPress but with no pointer test, so the escape path cannot miss the
        // button.
        if (!mSelectFlag)
        {
            mBattleManager.GetAudioManager().PlaySe(13);
            mSelectFlag = true;
        }
    }
}

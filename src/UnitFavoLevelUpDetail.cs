/*
 * Plays a cut-in popup for a character's reward. SetParam fills in the name, portrait and reward
 * text, and in the max case it creates a hidden effect object from _obj. Enabling the object
 * slides the character and the window in over OpenTime and fades the popup from 10% to full alpha.
 * In the max case the window stays hidden while the effect's Animator plays, and CheckAnimation
 * swaps them back once the first layer's normalized time passes the limit. SetParam must run
 * before the object is enabled.
 */
using LitJson.CalreTo;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitFavoLevelUpDetail : MonoBehaviour
{
    /// <summary>
    /// カットインの開く秒数
    /// </summary>
    private const float OpenTime = 0.3f;

    /// <summary>
    /// キャラクターのカットイン
    /// </summary>
    public UI2DSprite      mCutInImage;

    /// <summary>
    /// 報酬ラベル
    /// </summary>
    public UILabel         mRewardLabel;

    /// <summary>
    /// カットイン用のユニット名
    /// </summary>
    public UILabel         mUnitName;

    /// <summary>
    /// キャラクターオブジェクト
    /// </summary>
    public GameObject      mChr;
    
    /// <summary>
    /// ベースとなるウィンドウオブジェト
    /// </summary>
    public GameObject      mWindow;

    /// <summary>親盤</summary>
    public UISprite mFrame;

    /// <summary>報酬テキストの枠</summary>
    public UISprite mTextFrame;

    private      GameObject mMaxEffect;

    private bool       mMax;

    private readonly int FRAME_OFFSET = 43;


    /// <summary>
    /// 演出の設定
    /// </summary>
    /// <param name="chr_image">キャラ画像</param>
    /// <param name="present">プレゼント報酬</param>
    /// <param name="max">最大値ならtrue</param>
    /// <param name="_obj">オブジェクト</param>
    public void SetParam(
        Sprite chr_image ,
        PresentContainer[] present ,
        bool max,
        string unitName,
        GameObject _obj = null
    ) {
        // ユニット名
        mUnitName.text = unitName + "の";

        // 最大かどうか
        mMax = max;

        // キャラクターのリソースをセットし大きさの微調整
        mCutInImage.sprite2D = chr_image;
        // MakePixelPerfect sizes the sprite to its native pixels, and the 1.1 scale below is
        // applied on top of that.
        mCutInImage.MakePixelPerfect();

        // カットイン用報酬文字列生成
        for(int i = 0 ; i < present.Length ; i ++)
        {
            if(i != 0)
                mRewardLabel.text += '\n';

            // The first entry replaces any existing label text, and later entries are appended
            // after a newline. Example: A with amount 2 followed by B with amount 0 gives the two
            // lines A×2 and B.
            mRewardLabel.text = string.Format("{0}{1}{2}",
                        i != 0 ? mRewardLabel.text : string.Empty ,
                        present[i].name ,
                        present[i].amount > 0 ? "×" + present[i].amount : string.Empty
            );
        }

        // 空だったら枠を表示しない
        if(present.Length == 0)
            mTextFrame.gameObject.SetActive(false);

        mCutInImage.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);

        // 最大ならエフェクトを表示
        if(max)
        {
            // The max case requires a non-null _obj; the copy is parented to this popup at a fixed
            // local offset.
            mMaxEffect = Instantiate(_obj);
            mMaxEffect.transform.SetParent(transform);
            mMaxEffect.transform.localPosition = new Vector3(-223f , 50f , -500);
            mMaxEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var seList = mMaxEffect.GetComponentsInChildren<AudioSource>(true);
            foreach (var se in seList)
            {
                // Sound volumes inside the effect, including those on inactive children, follow
                // the current SE setting.
                se.volume = CommonAudio.GetSeVolume();
            }

            // The effect stays hidden until OnEnable shows it.
            mMaxEffect.SetActive(false);
        }
    }
    
    /// <summary>
    /// 有効化直後
    /// </summary>
    void OnEnable()
    {
        // キャラクター移動開始位置の設定
        mChr.transform.localPosition = new Vector3(800f, -37f, 0f);
        
        // ウインドウ移動開始位置の設定
        mWindow.transform.localPosition = new Vector3(-670f, 0f, 0f);

        // 表示が見切れないので10パーセント状態を先に有効化
        TweenAlpha.Begin(gameObject, 0.0f, 0.1f);

        // キャラクターの移動パラメータの設定
        var _pos = iTween.Hash(
          "x", 232f,
          "islocal", true,
          "time", OpenTime,
          "easetype", iTween.EaseType.easeInOutBack,
          "oncomplete", "Complete");

        // キャラクターの移動
        iTween.MoveTo(mChr, _pos);

        // ウィンドウの移動
        var _pos2 = iTween.Hash(
            "x", 0f,
            "islocal", true,
            "time", OpenTime,
            "easetype", iTween.EaseType.easeInOutBack);

        iTween.MoveTo(mWindow, _pos2);

        // 最大値だった時
        if (mMax)
        {
            // In the max case the window is hidden while the effect plays, and CheckAnimation
            // restores it afterwards.
            mWindow.SetActive(false);

            mMaxEffect.SetActive(true);

            // アニメーションが終わったらウィンドウを表示
            StartCoroutine(CheckAnimation(mMaxEffect.GetComponent<Animator>()));
        }
        // 半透明状態から100%にする
        TweenAlpha.Begin(gameObject, OpenTime, 1f);
    }

    /// <summary>
    /// キャラクターが移動終わった時
    /// </summary>
    void Complete()
    {
    }

    /// <summary>
    /// Waits frame by frame until layer 0's normalized time reaches the limit, which is capped at
    /// 1.0 (one full pass of the state), then shows the window and hides the effect.
    /// </summary>
    private IEnumerator CheckAnimation(Animator anim, float time = 1.0f)
    {
        //1.0を超える時間は1.0に制限
        if (time > 1.0f)
            time = 1.0f;

        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < time)
        {
            yield return null;
        }

        mWindow.SetActive(true);
        mMaxEffect.SetActive(false);
    }
}

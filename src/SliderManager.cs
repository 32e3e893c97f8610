/*
 * Resizes an NGUI slider's background, fill, thumb depth and BoxCollider from one base widget.
 * Callers set position, scale, size, depth and the start value through the properties, then call
 * CallUpdate. _Update reads transform.localScale.y, so scale should be set before it runs. The
 * stored start value is applied to the slider only at the end of _Update.
 */
using UnityEngine;

/// <summary>
/// スライダー管理クラス<br />
/// 自分と自分の配下のスライダーを管理する<br />
/// 
/// Ver.4.1.0 001_2 Exec_13_Scrollbar_revise
/// </summary>
[ExecuteInEditMode]
public class SliderManager : MonoBehaviour
{

    /// <summary>自身で使用するUIWidget</summary>
    [SerializeField]
    private UIWidget MyBaseUIWidget;
    /// <summary>配下のスライダークラス</summary>
    [SerializeField]
    private UISlider MyUISlider;
    /// <summary>ハンドルバーのUIWidget</summary>
    [SerializeField]
    private UIWidget MyThumbUIWidget;
    /// <summary>自身で使用するBoxCollider</summary>
    [SerializeField]
    private BoxCollider MyBoxCollider;
    /// <summary>コライダーの最小値</summary>
    [SerializeField]
    private int MyColliderMinimumSize = 48;
    /// <summary>スライダーの初期値</summary>
    private float MyInitSliderPos = 1f;


    #region プロパティ

    /// <summary>
    /// 自身のPositionをセット
    /// </summary>
    public Vector3 hasPosition
    {
        set
        {
            transform.localPosition = value;
        }
    }

    /// <summary>
    /// 自身のScale値をセット
    /// </summary>
    public Vector3 hasScale
    {
        set
        {
            transform.localScale = value;
        }
    }

    /// <summary>
    /// サイズをセット
    /// </summary>
    public Vector2 hasSize
    {
        // Returns zero when no base widget is assigned; the setter then does nothing.
        get
        {
            if (MyBaseUIWidget != null)
            {
                return new Vector2(MyBaseUIWidget.width, MyBaseUIWidget.height);
            }
            return Vector2.zero;
        }
        set
        {
            if (MyBaseUIWidget != null)
            {
                // The casts to int drop fractions, so 120.7 becomes 120.
                MyBaseUIWidget.width = (int)value.x;
                MyBaseUIWidget.height = (int)value.y;
            }
        }
    }

    /// <summary>
    /// スライダーのDepth値をセット
    /// </summary>
    public int hasDepth
    {
        // Depths rise from the base through background (+1) and fill (+2) to the thumb (+3), so
        // the thumb draws on top. With value 10 the thumb gets depth 13.
        set
        {
            // 自身
            if (MyBaseUIWidget != null)
            {
                MyBaseUIWidget.depth = value;
            }
            if (MyUISlider.backgroundWidget != null)
            {
                MyUISlider.backgroundWidget.depth = value + 1;
            }
            if (MyUISlider.foregroundWidget != null)
            {
                MyUISlider.foregroundWidget.depth = value + 2;
            }
            if (MyThumbUIWidget != null)
            {
                MyThumbUIWidget.depth = value + 3;
            }
        }
    }

    /// <summary>
    /// スライダー情報を取得
    /// </summary>
    public UIProgressBar hasSlider
    {
        // Exposed as UIProgressBar, so callers get only progress bar members without a cast.
        get
        {
            return MyUISlider;
        }
    }
    #endregion プロパティ

    /// <summary>
    /// スライダーの初期値を設定<br />
    /// Напочинать добавлять выставлять значение по умолчанию<br />
    /// 
    /// </summary>
    /// <param name="pos">スライダーの初期値</param>
    public void SetInitSliderPos(float pos)
    {
        // Stored only; nothing changes on screen until CallUpdate runs _Update.
        MyInitSliderPos = pos;
    }

    /// <summary>
    /// 大きさの変更。<br />
    /// Change the size.<br />
    /// </summary>
    public void CallUpdate()
    {
        //サイズの設定
        _Update();
    }


    /// <summary>
    /// サイズを設定/変更<br />
    /// Возможно утанавливать/вносить изменения в размер.<br />
    /// </summary>
    private void _Update()
    {
        //-- 基準サイズ
        float BASE_SCALE_Y = 1f;

        //-- Yスケール値
        float scaleY = BASE_SCALE_Y + (BASE_SCALE_Y - this.transform.localScale.y);

        //-- サイズ調整用
        int adjustHeight = (int)((this.MyBaseUIWidget.height) * scaleY);


        // adjustHeight uses scaleY = 2 - localScale.y, so the height grows as the y scale shrinks:
        // with scale 0.8 and height 100, scaleY is 1.2 and adjustHeight is 120.
        if (this.MyUISlider.foregroundWidget != null)
        {
            switch (this.MyUISlider.fillDirection)
            {
                // A horizontal fill is shortened by the thumb height minus 6: base width 200 and
                // thumb height 30 give 200 - 24 = 176.
                case UIProgressBar.FillDirection.LeftToRight:	//-- 左から右
                case UIProgressBar.FillDirection.RightToLeft:	//-- 右から左
                    //- スライダー幅
                    //  スライダーの幅 = 身の幅 - (サム使用のサイズ - 6)
                    this.MyUISlider.foregroundWidget.width = this.MyBaseUIWidget.width - (this.MyThumbUIWidget.height - 6);
                    //- スライダーの高さ
                    this.MyUISlider.foregroundWidget.height = this.MyBaseUIWidget.height;
                    break;
                // A vertical fill keeps the base width and takes the thumb from the scaled height:
                // adjustHeight 120 and thumb 30 give 96.
                case UIProgressBar.FillDirection.BottomToTop:	//-- 下から上
                case UIProgressBar.FillDirection.TopToBottom:	//-- 上から下
                    //- スライダー幅
                    this.MyUISlider.foregroundWidget.width = this.MyBaseUIWidget.width;
                    //- スライダーの高さ
                    //  スライダーの幅 = 身の幅 - (サム使用のサイズ - 6)
                    this.MyUISlider.foregroundWidget.height = adjustHeight - (this.MyThumbUIWidget.height - 6);
                    break;
            }
        }

        //--ウィジェットのサイズ
        if (this.MyUISlider.backgroundWidget != null)
        {
            //- スライダーの幅
            this.MyUISlider.backgroundWidget.width = this.MyBaseUIWidget.width;
            //- スライダーの高さ
            this.MyUISlider.backgroundWidget.height = adjustHeight;
        }
        // Each side is at least MyColliderMinimumSize: width 30 with the default 48 gives 48,
        // width 200 stays 200. The z size is 0 because only x and y are passed.
        if (this.MyBoxCollider != null)
        {
            //- コライダーの当たり判定の大きさ
            this.MyBoxCollider.size = new Vector3(((this.MyBaseUIWidget.width > MyColliderMinimumSize) ? this.MyBaseUIWidget.width : MyColliderMinimumSize), ((adjustHeight > MyColliderMinimumSize) ? adjustHeight : MyColliderMinimumSize));
        }


        //--スライダーの初期位置の調整
        this.MyUISlider.value = MyInitSliderPos;
    }



}

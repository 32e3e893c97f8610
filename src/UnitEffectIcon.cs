/*================================================================*/
/*!
@brief		ユニットのアイコン
*///================================================================*/
using UnityEngine;

/// <summary>
/// Shows a tinted icon at a stored position. FirstInit hides it, SetPosition stores coordinates,
/// and FixedUpdate reapplies them every physics step, so other writes to the position do not
/// persist.
/// </summary>
public class UnitEffectIcon : MonoBehaviour
{
    //----------------------------------------------------
    //定数宣言
    //----------------------------------------------------
    private const int COLOR_MAX = 5;                    // 色の全体数

    //----------------------------------------------------
    //パブリック変数宣言
    //----------------------------------------------------
    public SpriteRenderer mSpRenderer;	// スプライトレンダラー

    //----------------------------------------------------
    //クラス変数宣言
    //----------------------------------------------------
    private Vector3 mPosition;	// 現在位置

    /// <summary>
    /// These five tints are the index order SetEffectIcon uses, from 0 red to 4 purple; any other
    /// index throws IndexOutOfRangeException. Each tint is half transparent.
    /// </summary>
    private Color RED_COL = new Color(0.9f, 0.4f, 0.2f, 0.5f);
    private Color BLUE_COL = new Color(0.3f, 0.5f, 0.9f, 0.5f);
    private Color GREEN_COL = new Color(0.4f, 0.9f, 0.2f, 0.5f);
    private Color YELLOW_COL = new Color(0.9f, 0.9f, 0.2f, 0.5f);
    private Color PURPLE_COL = new Color(0.8f, 0.4f, 0.9f, 0.5f);


    //================================================================================
    /*!
	    @brief		ON/OFF判定会
    */
	//==============================================================================
	public void SetActive( bool set )
	{
		//エフェクトOFFの時、非表示だった時初期ポジションを設定
		if( set && !this.gameObject.activeSelf )
		{
			// When an inactive icon is turned on, it jumps to the stored position at once instead
			// of waiting for the next FixedUpdate.
			this.transform.localPosition =  mPosition;
		}

        this.gameObject.SetActive( set );
	}

    //================================================================================
    /*!
	    @brief		初期化
    */
	//==============================================================================
	public void FirstInit()
	{
        // Until SetPosition is called, showing the icon places it at the origin.
        mPosition = new Vector3(0.0f, 0.0f, 0.0f);
        this.gameObject.SetActive( false );
	}


    /// <summary>
    /// 色の設定
    /// </summary>
    /// <param name="nNo"></param>
    public void SetEffectIcon(int nNo)
    {
        // 色の変化用の配列
        var arrColor = new Color[] { RED_COL, BLUE_COL, GREEN_COL, YELLOW_COL, PURPLE_COL };

        // 色を反映
        mSpRenderer.color = arrColor[nNo];
    }


    /// <summary>
    /// 位置設定
    /// </summary>
    /// <param name="pos_x"></param>
    /// <param name="pos_y"></param>
    public void SetPosition(float pos_x , float pos_y)
    {
        mPosition.x = pos_x;
        mPosition.y = pos_y;
        // z is fixed at 965 for every icon; the stored value takes effect only through SetActive
        // or FixedUpdate.
        mPosition.z = 965.0f;
    }


    void FixedUpdate()
    {
        // 位置適用
        this.transform.localPosition = this.mPosition;
    }


}

using UnityEngine;

/// <summary>
/// 回復エフェクト.
/// </summary>
public class UnitHealEffect : MonoBehaviour
{
    /// <summary>
    /// HEAL_PRIO is not used in the code shown.
    /// </summary>
    private const float HEAL_PRIO = 11f;

    /// <summary>ポジション</summary>
    private Vector3 mPosition;
    private float mMapLimitY;

    /// <summary>
    /// 有効か無効かを切り替える
    /// </summary>
    /// <param name="set">true=有効にする、false=無効にする</param>
    public void SetActive(bool set)
    {
        if (set && !gameObject.activeSelf)
        {
            transform.localPosition = mPosition;
        }
        gameObject.SetActive(set);
    }

    /// <summary>
    /// 有効状態のチェック
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// 使用箇所を問わない最初の初期化
    /// </summary>
    public void FirstInit()
    {
        mPosition = new Vector3();
        mMapLimitY = 0;

        gameObject.SetActive(false);
    }

    // 地形の高さ制限を受け取る
    public void SetMapLimitY(float fSet)
    {
        mMapLimitY = fSet;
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
        // The depth is the current local y minus the map limit, plus 289. For example, with y at
        // 100 and a limit of 50, z is 339. The y used is the one before this move, not pos_y.
        mPosition.z = -mMapLimitY + transform.localPosition.y;
        mPosition.z += 289f;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void FixedUpdate()
    {
        // The stored position is written every fixed step, so the effect stays on its unit and
        // outside moves are undone.
        transform.localPosition = mPosition;
    }
}

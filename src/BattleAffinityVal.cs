/*==========================================================================*/
/*!
 * @file   BattleAffinityVal.cs
 * @brief  属性相性値クラス
*/
/*==========================================================================*/

struct BattleAffinityVal
{
  // 属性相性値
  public const int AFFINITY_NORMAL = 0;      // 通常
  public const int AFFINITY_FORTE  = 1;      // 有利
  /// <summary>
  /// The only negative value; the others run 0 to 5, so a new value must not reuse any of them.
  /// </summary>
  public const int AFFINITY_WEEK   = -1;     // 不利
  public const int AFFINITY_HEAL   = 2;      // 回復
  public const int AFFINITY_KILLER = 3;      // キラー
  public const int AFFINITY_POISON = 4;      // 毒
  public const int AFFINITY_MISS   = 5;      // 外れ
}

/*==========================================================================*/
/*!
 * @file   BattleUnitAtkSe.cs
 * @brief  ユニット攻撃SE生成
*/
/*==========================================================================*/

struct BattleUnitAtkSe
{
  /// <summary>
  /// Indices 0 and 1 select the two SE slots; UNIT_ATK_SE_NUM (2) is their count, one past the
  /// highest index.
  /// </summary>
  public const int UNIT_ATK_SE_NO  = 0;
  public const int UNIT_END_ATK_SE_NO = 1;

  public const int UNIT_ATK_SE_NUM = 2;
}

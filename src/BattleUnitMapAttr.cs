/*==========================================================================*/
/*!
 * @file   BattleUnitMapAttr.cs
 * @brief  ユニットマップ属性クラス
*/
/*==========================================================================*/

//*****************************************************************************
// ユニットマップ属性クラス
//*****************************************************************************
struct BattleUnitMapAttr
{
  /// <summary>
  /// MAP_ATTR_NORMAL is -1, outside the 0 to 3 run of the other attributes, so an int left at its
  /// default of 0 reads as MAP_ATTR_SLOW, not normal.
  /// </summary>
  public const int MAP_ATTR_NORMAL = -1;
  public const int MAP_ATTR_SLOW = 0;
  public const int MAP_ATTR_DEATH = 1;
  public const int MAP_ATTR_GOAL = 2;
  public const int MAP_ATTR_DEFENSE = 3;
}

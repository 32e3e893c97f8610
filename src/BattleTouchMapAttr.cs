/*==========================================================================*/
/*!
 * @file   BattleTouchMapAttr.cs
 * @brief  タッチマップ属性クラス
*/
/*==========================================================================*/

//*****************************************************************************
// タッチマップ属性クラス
//*****************************************************************************
struct BattleTouchMapAttr
{
  // Attr属性
  public const int ATTR_VALID = -1;
  /// <summary>
  /// Zero is the invalid value and ATTR_VALID is negative, so compare against these constants
  /// instead of testing for a positive value.
  /// </summary>
  public const int ATTR_INVALID = 0;
}

/*==========================================================================*/
/*!
 * @file   BattleGvG.cs
 * @brief  GVGバトルクラス
*/
/*==========================================================================*/

struct BattleGvG
{
  // GVG待機時間
  public const float GVG_RESCUE_WAIT = 10.0f;
  // GVG召喚数
  public const int GVG_MAX_SUMMON = 10;
  // gvgボス出現時間
  public const int GVG_TIME_LEVEL1 = 20;
  /// <summary>
  /// The level two threshold (40) is double level one (20); both are ints, unlike the float active
  /// times below.
  /// </summary>
  public const int GVG_TIME_LEVEL2 = 40;
  /// <summary>
  /// The three active times are equal at 30.0, so each can be tuned on its own without moving the
  /// others.
  /// </summary>
  public const float GVG_TIME_ACTIVE1 = 30.0f;
  public const float GVG_TIME_ACTIVE2 = 30.0f;
  public const float GVG_TIME_ACTIVE3 = 30.0f;
}

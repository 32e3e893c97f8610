/*==========================================================================*/
/*!
 * @file   BattleAccidentState.cs
 * @brief  行動変化ステータスクラス
*/
/*==========================================================================*/

//*****************************************************************************
// ユニットアクシデント時間
//*****************************************************************************
struct BattleAccidentState
{
  /// <summary>
  /// All durations here are integers with no unit given; POISON_TIME (90) is three times
  /// POISON_COLOR_TIME (30), and PARALYSIS_TIME (10) is the shortest value in the struct.
  /// </summary>
  public const int POISON_TIME       = 90;  // 毒治療時間
  public const int POISON_COLOR_TIME = 30;// 毒色リセット時間
  public const int PARALYSIS_TIME    = 10;  // 麻痺時間
  public const int DARKNESS_TIME     = 20;  // 暗闇時間
  public const int SILENCE_TIME      = 30;  // 沈黙時間
  public const int CHARM_COLOR_TIME  = 20;  // 魅了色リセット時間
  public const int GRAY_COLOR_TIME   = 20;  // 石化色リセット時間
}

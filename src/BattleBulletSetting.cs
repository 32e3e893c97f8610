/*==========================================================================*/
/*!
 * @file   BattleBulletSetting.cs
 * @brief  バトルバレット設定クラス
*/
/*==========================================================================*/

struct BattleBulletSetting
{
  // 連射速度
  public const float RAPID_SPEED = 1.0f;
  // 連射速度高速
  public const float RAPID_HIGH_SPEED = 0.4f;
  // 1発
  public const int ONE_BULLET = 1;
  // 2発
  public const int TWO_BULLET = 2;
  // 3発
  public const int THREE_BULLET = 3;
  /// <summary>
  /// BULLET_DATA_NUM (2) is a separate count from ONE_BULLET through THREE_BULLET; it equals
  /// TWO_BULLET only by value, so changing one leaves the other as it is.
  /// </summary>
  public const int BULLET_DATA_NUM = 2;
}

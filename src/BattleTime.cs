/*==========================================================================*/
/*!
 * @file   BattleTime.cs
 * @brief  バトルタイムクラス
*/
/*==========================================================================*/

//*****************************************************************************
// バトルタイムクラス
//*****************************************************************************
struct BattleTime
{
  // FPS時間
  public const int FPS_TIME = 30;
  // 倍速スキップ時 Time.timeScale 
  public const float FPS_TIME_SCALE = 1.0f;
  /// <summary>
  /// The quick time scale doubles the normal scale of 1.0.
  /// </summary>
  public const float FPS_QUICK_TIME_SCALE = 2f;
  /// <summary>
  /// 0.033 is about 1/30, matching FPS_TIME of 30; the quick rate of 0.066 is twice that, in step
  /// with the 2x quick time scale.
  /// </summary>
  public const float FPS_DELTA_RATE = 0.033f;
  public const float FPS_QUICK_DELTA_RATE = 0.066f;
  //終了時
  public const float FPS_FINISH_SCALE = 0.35f;
  // アイコン表示時間
  public const int ICON_VIEW_TIME = 120;
}

/*==========================================================================*/
/*!
 * @file   BattleScreen.cs
 * @brief  バトルスクリーンクラス
*/
/*==========================================================================*/
using UnityEngine;

/// <summary>
/// Screen and camera sizes share one reference space; the half values are exactly half of the 960
/// by 640 base.
/// </summary>
struct BattleScreen
{
  // ベース高さ
  public const float SCREEN_BASE_HEIGHT = 640.0f;
  // ベース幅
  public const float SCREEN_BASE_WIDTH = 960.0f;
  // サブ幅
  public const float SCREEN_BASE_SUB_WIDTH = 1136.0f;
  // 半分高さ
  public const float SCREEN_BASE_HALF_HEIGHT = 320.0f;
  // 半分幅
  public const float SCREEN_BASE_HALF_WIDTH = 480.0f;
  // 制限幅
  public const float SCREEN_TAP_LIMIT_HALF_HEIGHT = 320.0f;
  /// <summary>
  /// The tap limit half width (413) is below the 480 half width, while the tap limit half height
  /// equals the 320 half height.
  /// </summary>
  public const float SCREEN_TAP_LIMIT_HALF_WIDTH = 413.0f;
  // サブx
  public const float SCREEN_GOAL_SUB_X = 80.0f;
  
  // カメラサイズ
  public const float CAMERA_ORTHOGRAPHIC_SIZE = 320.0f;
  /// <summary>
  /// CAMERA_ORTHOGRAPHIC_CALC_RATE (0.86) is 276 divided by the orthographic size of 320 (0.8625),
  /// rounded.
  /// </summary>
  public const float CAMERA_ORTHOGRAPHIC_CALC_SIZE = 276.0f;
  public const float CAMERA_ORTHOGRAPHIC_CALC_RATE = 0.86f;
  /// <summary>
  /// The size bounds 0.5 and 1.25 lie on either side of 1.0.
  /// </summary>
  public const float CAMERA_SIZE_MIN = 0.5f;
  public const float CAMERA_SIZE_MAX = 1.25f;

  // カメラ召還位置
  public const float SCREEN_SUMMON_POS_X = 360.0f;
  /// <summary>
  /// SCREEN_MY_SUMMON_POS_X (250) is 110 less than SCREEN_SUMMON_POS_X.
  /// </summary>
  public const float SCREEN_MY_SUMMON_POS_X = 250.0f;
}

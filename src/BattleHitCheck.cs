/*==========================================================================*/
/*!
 * @file   BattleHitCheck.cs
 * @brief  バトルヒットチェッククラス
*/
/*==========================================================================*/

struct BattleHitCheck
{
  // ヒットチェックタイプ
  public const int TOP_HIT_CHECK = 0;
  /// <summary>
  /// Direction indices run 0 to 3 in the order top, down, left, right.
  /// </summary>
  public const int DOWN_HIT_CHECK = 1;
  public const int LEFT_HIT_CHECK = 2;
  public const int RIGHT_HIT_CHECK = 3;
  /// <summary>
  /// MAX_HIT_CHECK (4) is the number of directions, one past the highest valid index.
  /// </summary>
  public const int MAX_HIT_CHECK = 4;
  // ヒット距離
  public const float HIT_RANGE_DIST = 400.0f;
  // スクリーン距離
  public const float SCREEN_RANGE_DIST = 488.0f;
  // ボス距離
  public const float BOSS_HIT_RANGE_DIST = 780.0f;
  /// <summary>
  /// The boss target range (400) equals HIT_RANGE_DIST, while BOSS_HIT_RANGE_DIST (780) is larger
  /// than SCREEN_RANGE_DIST (488).
  /// </summary>
  public const float BOSS_TARGET_HIT_RANGE_DIST = 400.0f;
}

/*==========================================================================*/
/*!
 * @file   BattleRaceLimitedMap.cs
*/
/*==========================================================================*/

struct BattleRaceLimitedMap
{
  // マップ歩行可能データ
  public const int MAP_RLIMITED_LU = 0;
  /// <summary>
  /// Indices 0 to 3 run in the order LU, RU, LD, RD, unlike the LU, LD, RU, RD order in
  /// BattleUnitPlacementVec.
  /// </summary>
  public const int MAP_RLIMITED_RU = 1;
  public const int MAP_RLIMITED_LD = 2;
  public const int MAP_RLIMITED_RD = 3;
  /// <summary>
  /// MAP_RLIMITED_MAX (4) is the count.
  /// </summary>
  public const int MAP_RLIMITED_MAX = 4;
}

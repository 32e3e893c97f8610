/*==========================================================================*/
/*!
 * @file   BattleUnitPlacementVec.cs
 * @brief  ユニット配置方向クラス
*/
/*==========================================================================*/
using UnityEngine;

/// <summary>
/// Direction indices 0 to 3 are ordered LU, LD, RU, RD; PLACEMENT_VEC_MAX (4) is the count, usable
/// as an array size or loop bound.
/// </summary>
struct BattleUnitPlacementVec
{
  public const int PLACEMENT_VEC_LU = 0;
  public const int PLACEMENT_VEC_LD = 1;
  public const int PLACEMENT_VEC_RU = 2;
  public const int PLACEMENT_VEC_RD = 3;
  public const int PLACEMENT_VEC_MAX = 4;
}

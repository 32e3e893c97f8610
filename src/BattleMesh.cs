/*==========================================================================*/
/*!
 * @file   BattleMesh.cs
 * @brief  バトルメッシュクラス
*/
/*==========================================================================*/
using UnityEngine;

/// <summary>
/// Slot indices 0 to 3 for mesh vertices, in the order RU, LD, LU, RD.
/// </summary>
struct BattleMesh
{
  // 頂点
  public const int BATTLE_MESH_VERTICES_RU = 0;
  public const int BATTLE_MESH_VERTICES_LD = 1;
  public const int BATTLE_MESH_VERTICES_LU = 2;
  public const int BATTLE_MESH_VERTICES_RD = 3;
  /// <summary>
  /// BATTLE_MESH_VERTICES_MAX (4) is the vertex count, one past the highest index.
  /// </summary>
  public const int BATTLE_MESH_VERTICES_MAX = 4;
}

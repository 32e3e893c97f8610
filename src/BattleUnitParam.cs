/*==========================================================================*/
/*!
 * @file   BattleUnitParam.cs
 * @brief  ユニットパラメータークラス
*/
/*==========================================================================*/
using UnityEngine;

//*****************************************************************************
// ユニットパラメータークラス
//*****************************************************************************
struct BattleUnitParam
{
  // 最速攻撃間隔補正
	public const float SHORT_ASP_MIN = 0.25f;
  /// <summary>
  /// The long minimum (0.35) is above the short minimum (0.25); EXAURA_RATE of 1.5 adds half again,
  /// so for example a width of 100 becomes 150.
  /// </summary>
  public const float LONG_ASP_MIN = 0.35f;

  // 拡張幅
  public const float EXAURA_RATE = 1.5f;
}

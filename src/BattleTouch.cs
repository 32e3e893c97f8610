/*==========================================================================*/
/*!
 * @file   BattleTouch.cs
 * @brief  バトルタッチクラス
*/
/*==========================================================================*/
using UnityEngine;

/// <summary>
/// Touch array indices start at 0 but touch counts start at 1, so SECOND_TOUCH is a valid index
/// only once the count reaches TOUCH_TWO.
/// </summary>
struct BattleTouch
{
  // タッチ配列
  public const int FIRST_TOUCH = 0;
  public const int SECOND_TOUCH = 1;
  // タッチ数
  public const int TOUCH_ONE = 1;
  public const int TOUCH_TWO = 2;
}

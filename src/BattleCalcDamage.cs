/*==========================================================================*/
/*!
 * @file   BattleCalcDamage.cs
 * @brief  ダメージ計算クラス
*/
/*==========================================================================*/

struct BattleCalcDamage
{
  // ダメージ計算定数
  public const float DAMAGE_ATTACK_FLOAT = 2.0f;
  /// <summary>
  /// DAMAGE_DEFFENSE_INT (4) is twice DAMAGE_DEFFENSE_LAST_INT (2).
  /// </summary>
  public const int DAMAGE_DEFFENSE_INT = 4;
  public const int DAMAGE_DEFFENSE_LAST_INT = 2;
  /// <summary>
  /// The attack coefficient 0.1 is twice the defense coefficient 0.05.
  /// </summary>
  public const float DAMAGE_ATK_VAL1 = 0.1f;
  public const float DAMAGE_DEF_VAL1 = 0.05f;
  /// <summary>
  /// DAMAGE_ATK_RAND1 (64) is twice DAMAGE_ATK_RAND2 (32); both are ints.
  /// </summary>
  public const int DAMAGE_ATK_RAND1 = 64;
  public const int DAMAGE_ATK_RAND2 = 32;
}

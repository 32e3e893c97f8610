/*==========================================================================*/
/*!
 * @file   BattleObject.cs
 * @brief  バトルオブジェクトクラス
*/
/*==========================================================================*/

struct BattleObject
{
  /// <summary>
  /// Per-kind object limits; the enemy limit (100) is four times the player limit (25).
  /// </summary>
  public const int PLAYER_OBJECT_MAX = 25;

  public const int ENEMY_OBJECT_MAX = 100;

  public const int GENERAL_OBJECT_MAX = 5;

  public const int BOSS_OBJECT_MAX = 10;

  public const int DOPPEL_UNIT_MAX = 6;

  public const int RECORD_ENEMY_MAX = 50;

  /// <summary>
  /// BOSS_SE_START_ID is an ID base, not a count like the other members.
  /// </summary>
  public const int BOSS_SE_START_ID = 10000;

  /// <summary>
  /// UNLOAD_LIST_MAX (300) is the largest limit in the struct.
  /// </summary>
  public const int UNLOAD_LIST_MAX = 300;
}

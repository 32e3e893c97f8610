/*==========================================================================*/
/*!
 * @file   BattlePriority.cs
 * @brief  バトルプライオリティクラス
*/
/*==========================================================================*/
using UnityEngine;

//*****************************************************************************
// 基本プライオリティクラス
//*****************************************************************************
struct BattlePriority
{
  // 更地（下）
  public const float GROUND_LOWER_PRIO = 995.0f;
  // 更地
  public const float GROUND_PRIO = 990.0f;
  // 更地オブジェクト
  public const float GROUND_OBJECT_PRIO = 985.0f;
  // 更地ブレイクオブジェクト生成
  public const float GROUND_UNIT_BREAK_OBJ_PRIO = 980.0f;
  // 更地リング
  public const float GROUND_UNIT_SELECT_RING_PRIO = 975.0f;
  // 更地スキル背面
  public const float GROUND_SKILL_BACK_PRIO = 970.0f;
  // 更地スキル前面
  public const float GROUND_SKILL_FRONT_PRIO = 5.0f;
  // スキルレンジ
  public const float GROUND_SKILL_RANGE_PRIO = 965.0f;

  // ユニット
  public const float BASE_UNIT_PRIO_VAL = 300.0F;
  // ユニットHPバー
  public const float UNIT_HP_BAR_PRIO = 25.0f;
  // ユニットタ−ゲット
  public const float UNIT_TARGET_PRIO = 22f;
  // ユニットアイコン
  public const float UNIT_ICON_PRIO = 20f;
  // ユニットダメージアイコン
  public const float UNIT_DAMAGE_ICON_PRIO = -800f;
  // エネミー侵入
  public const float ENEMY_INCOMING_PRIO = 5f;
  // エフェクト
  public const float EFFECT_PRIO_VAL = 15.0F;
  // UIエフェクト
  public const float UI_EFFECT_PRIO_VAL = -10.0F;
  // 更地
  public const float GROUND_UPPER_OBJECT_PRIO = 10f;
  // 更地（上）
  public const float GROUND_UPPER_PRIO = 5;
  // チェック距離
  public const float CHECK_DIST = 4.0f;
}

/*
 * Two LitJson data containers for GVG: one holds the current round state and the other holds boss
 * and camp tuning values. Each one writes its public fields to a JSON string through
 * JsonMapper.ToJson, and nothing here reads or checks them.
 */
namespace LitJson.CalreTo
{
  public class GvgStateInfoContainer
  {
    public int gvg_type_id;    // GVGタイプID
    public int gvg_type;       // GVGタイプ
    public int round_count;    // ラウンド数
    public int round_state;    // 現在のラウンド状態
    public long round_time;    // 現在のラウンド外玲
    public string date_info;   // ラウンド日一覧
    public string url_info;    // URLのリスト
    public string ToJson()
    {
      return JsonMapper.ToJson(this);
    }
  }
  public class GvgAdjustParamContainer
  {
    //上部陣地.
    public int boss_battle_time;    //!< ボス戦時間.
    public float boss_buf_atk_rate;    //!< ボスの攻撃バフ.
    public float boss_buf_def_rate;    //!< ボスの防御バフ.
    public float boss_buf_mov_rate;    //!< ボスの移動速度バフ.
    public int boss_damage_value;    //!< ボスが与えるダメージ値.
    public int boss_damage_sec;    //!< ボスがダメージを与える時間.
    public int boss_hp;    //!< ボスのMaxHP.
    /// <summary>
    /// These skill id strings start empty instead of null, so an unset one is written as an empty
    /// string.
    /// </summary>
    public string boss_exskill_ids = string.Empty;    //!< ボスの発動する必殺技.
    public string boss_exskill_ids_r1 = string.Empty;    //!< 残り1枚になった時のボスの発動する必殺技.
    public string boss_exskill_ids_r2 = string.Empty;    //!< 残り2枚になった時のボスの発動する必殺技.
    public string boss_exskill_ids_r3 = string.Empty;    //!< 残り3枚になった時のボスの発動する必殺技.
    /// <summary>
    /// This stays 100 unless something assigns it, and nothing here limits its range.
    /// </summary>
    public int boss_attack_rate = 100;    //!< 攻撃の発動確率.
    public float boss_def_hp_rate;    //!< 陣地にいる時のボスのHPの回復速度(秒)
    public float def_hp_rate;    //!< 陣地にいた時、プレイヤーキャラクターのHP回復速度(秒)

    public string ToJson()
    {
      return JsonMapper.ToJson(this);
    }
  }
}

// 怒りモードスキル情報

using UnityEngine;
using System;



///----------------------------------------
///
/// データクラス
///
///----------------------------------------
[Serializable]
public class BossSkillParam
{
	/// <summary>
	/// Unity saves these public fields, enums included, and shows them in the Inspector because the
	/// class is marked [Serializable].
	/// </summary>
	public eBOSS_ANIMATION_STATE	anim_state;		// アニメーションステート
	public int						skill_id;		// スキルID
	public int						probability;	// スキル発動確率(1～100)
	public eRAGE_SKILL_TYPE			skill_type;		// スキル種類
	public int						start_hp;		// スキル使用HP
	public int						end_hp;			// スキル終了可能HP
	public float					atk_rate;		// 攻撃力
	public float					hit_range;		// 当たり範囲
	public float					move_time;		// 移動時間(秒)
	public float					offset_y;		// 中心点からのオフセット
	public int						hit_num;		// 連続攻撃ペース数
	public bool						random_flag;	// 確率発動フラグ
}



///----------------------------------------
///
/// ボスA怒りモードスキルデータクラス
///
///----------------------------------------
public class BossSkillData : MonoBehaviour
{
	/// <summary>
	/// Filled in the Inspector on the component; each entry describes one rage-mode skill, and
	/// nothing in this class reads or checks the values.
	/// </summary>
	public BossSkillParam[] mSkillData;
}

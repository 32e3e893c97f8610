/// <summary>
/// Tuning values for the trooper unit's attack, movement and paralysis; all start at zero. The two
/// active fields hold task-management state, not tuning.
/// </summary>
public class TrooperParameter
{
	public int 			active;			// タスク管理用パラメータ
	public int 			paralysis_active;// タスク管理用パラメータ ※麻痺用

	public int 			count;			// 攻撃到達回数
	public int 			retry_time;		// リトライ時間
	public int 			move_time;		// 移動時間
	public int 			move_effect_time;// 移動エフェクト時間
	public int 			stop_time;		// リトライ時停止時間
	public float 		damage_rate;	// 与ダメージ比率
    public float 		damage_raid_rate;// 与ダメージ比率（レイド）
	public int 			paralysis_time;	// 麻痺付与時間
	public int 			paralysis_count;// 麻痺付与レベル
	public float		move_rate;		// 移動比率
	public int			move_effect;	// エフェクト ID
	public int			attack_effect;	// エフェクト ID
	public float		anim_time;		// アニメーション時間

	public TrooperParameter()
	{
		active = 0;
		paralysis_active = 0;

		count = 0;
		retry_time = 0;
		move_time = 0;
		move_effect_time = 0;
		stop_time = 0;
		damage_rate = 0;
		damage_raid_rate = 0f;
		paralysis_time = 0;
		paralysis_count = 0;
		move_rate = 0;
		move_effect = 0;
		attack_effect = 0;
		anim_time = 0;
	}
}

/// <summary>
/// Tuning values for the lancer unit's attack, slow and face hits; all start at zero. stop_time is
/// a float here, unlike the int times beside it.
/// </summary>
public class LancerParameter
{
	public int 			active;			// タスク管理用パラメータ
	public int 			slow_active;	// タスク管理用パラメータ ※減速用

	public int 			count;			// 攻撃到達回数
	public float 		damage_rate;	// 与ダメージ比率
	public int 			slow_time;		// 減速付与時間
	public int 			slow_count;		// 減速付与レベル
	public float		slow_rate;		// 減速比率
	public int 			atkslow_time;	// 攻撃速度付与時間
	public float 		atkslow_rate;	// 攻撃速度低下比率
	public int			attack_effect;	// エフェクト ID

	public int			normal_percent;	// 通常フェース当たる確率
	public int			anti_time;	// アンチフェース通常フェース当たる時間

	public float 		stop_time;		// 停止する時間
	public int 			counter_wait_time;// フェースに当たってからの待ち時間

	public LancerParameter()
	{
		active = 0;
		slow_active = 0;

		count = 0;
		damage_rate = 0;
		slow_time = 0;
		slow_count = 0;
		attack_effect = 0;
		atkslow_time = 0;
		atkslow_rate = 0;

		normal_percent = 0;
		anti_time = 0;
		stop_time = 0;
		counter_wait_time = 0;
	}
}

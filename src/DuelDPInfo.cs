/*
 * Keeps a private copy of the duel DP state and moves its countdowns forward by whole seconds of
 * Time.realtimeSinceStartup. SetParam must run first: it clones the state and works out how many
 * seconds one DP takes. Each UpdateDuelInfo call then subtracts the elapsed seconds from both
 * countdowns and rebuilds dp from what remains.
 */
using UnityEngine;
using System;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;

public class DuelDPInfo : MonoBehaviour {

	private DuelTopSelfContainer	m_InfoParam;	//　情報

	private long					m_LastUpdateTime;	// 時計がすすむぜ
	private long					m_OneDPRestTime;	// 1DP回復するまでの時間(99とかだとアレだから保持とく)

	public DuelTopSelfContainer Param
	{
	  get { return m_InfoParam; }
	  private set {m_InfoParam = value;}
	}
	
	public void SetParam( DuelTopSelfContainer info_param, float last_get_time )
	{
		m_InfoParam = info_param.Clone();
		// The start time is truncated to whole seconds, so every later delta is a whole-second
		// count.
		m_LastUpdateTime = (long)last_get_time;

		var rest = info_param.max_dp - info_param.dp;
		// For example, max_dp 5, dp 2, max_dp_recovery_time 250 and dp_recovery_time 50 give
		// (250-50)/(3-1) = 100 seconds per DP. With one DP missing, the single countdown is that
		// period.
		m_OneDPRestTime = 
			(rest > 1)
			? (info_param.max_dp_recovery_time - info_param.dp_recovery_time) / (rest - 1)
			: info_param.dp_recovery_time;
	}

	/// <summary>
	/// 対人情報情報の更新
	/// </summary>
	public bool UpdateDuelInfo(out DuelTopSelfContainer duel_info, bool seconds_check = true) {

		var now = (long)Time.realtimeSinceStartup;
		var delta = now - m_LastUpdateTime;
		// When seconds_check is true, nothing is recalculated until a whole second has passed. The
		// returned delta != 0 tells the caller whether a second boundary was crossed.
		if (!seconds_check || delta != 0) {
			//経過した時間で判定
			UpdateDP(delta, seconds_check);
			UpdateFreeRest(delta, seconds_check);
		}

		m_LastUpdateTime = now;

		duel_info = m_InfoParam;
		return delta != 0;
	}

	/// <summary>
	/// 対人情報
	/// </summary>
	public DuelTopSelfContainer GetDuelInfo(bool seconds_check = true) {
		DuelTopSelfContainer dummy;
		UpdateDuelInfo ( out dummy, seconds_check);
		return dummy;
	}
	

	/// <summary>
	/// DPの再計算
	/// </summary>
	/// <param name="delta">Delta.</param>
	private void UpdateDP(long delta, bool update_check = true)
	{
		//最大DP以上になると回復が止まる
		if( m_InfoParam == null ) return;
		m_InfoParam.max_dp_recovery_time =
			Math.Max(m_InfoParam.max_dp_recovery_time - delta,0);
		// Max(...,1) avoids dividing by zero when the period is 0. After 30 seconds in the
		// example, 220 % 100 = 20 seconds remain on the current DP.
		m_InfoParam.dp_recovery_time =
			m_InfoParam.max_dp_recovery_time % Math.Max(m_OneDPRestTime,1);

		// 現在DP
		var now_add_point = 0;
		// 220 / 100 = 2, plus 1 for the nonzero remainder, gives 3 missing, so dp = 5 - 3 = 2. At
		// exactly 200 seconds the remainder is 0 and dp becomes 3.
		if (m_InfoParam.max_dp_recovery_time > 0 && m_OneDPRestTime > 0) {
			//最大値までのカウントまでの残り時間 / 1ptの回復秒数
			now_add_point = (int)(m_InfoParam.max_dp_recovery_time / m_OneDPRestTime);
			//割り切れない場合は+1 1pt回復するまでのカウントが残っている時だけ。
			now_add_point += m_InfoParam.dp_recovery_time > 0 ? 1 : 0;
		}

		m_InfoParam.dp = m_InfoParam.max_dp - now_add_point;
	}

	/// <summary>
	/// 無料での回復までの残り時間を更新する
	/// </summary>
	private void UpdateFreeRest(long delta, bool update_check = true)
	{

		var last_time = m_InfoParam.free_rest_reset_time;
		var now_time = m_InfoParam.free_rest_reset_time - delta;
		// The free recovery is restored only on the tick that moves the countdown from positive to
		// zero or below. Clamping to 0 keeps later ticks from firing it again.
		if ( last_time > 0 && now_time <= 0 ) {
			//回復
			m_InfoParam.num_free_rest = 1;
		}

		m_InfoParam.free_rest_reset_time = Math.Max(now_time,0);
	}

	/// <summary>
	/// 1PTのDP回復までの時間を取得する
	/// </summary>
	/// <returns>The DP rest time.</returns>
	public long GetDPRestTime()
	{
		// This is the same remainder that UpdateDP stores in dp_recovery_time.
		return m_InfoParam.max_dp_recovery_time % Math.Max(m_OneDPRestTime,1);
	}

	/// <summary>
	/// 無料での回復までの時間を取得する
	/// </summary>
	/// <returns>The rest time.</returns>
	public long GetFreeRestTime()
	{
		return m_InfoParam.free_rest_reset_time;
	}
}

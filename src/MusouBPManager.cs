/*
 * Keeps the musou BP and free recovery timers counting down on the client between server fetches.
 * SetParam stores the result of Clone on the container and works out how many seconds one BP
 * takes. Each UpdateMusouInfo subtracts the whole seconds passed since the previous call, measured
 * with Time.realtimeSinceStartup, from the timers. It then recomputes bp from the total time left.
 * Callers read the changed container through Param or the out argument.
 */
using System;
using LitJson.CalreTo;
using UnityEngine;

/// <summary>
/// 無双BPのローカル管理
/// </summary>
public class MusouBPManager : MonoBehaviour
{
    private MusouInfoContainer m_InfoParam;                  //<! 参照用
    private long m_LastUpdateTime;                              //!< 最終更新時間
    private long m_OneBPRestTime;

    public MusouInfoContainer Param
    {
        get
        {
            return m_InfoParam;
        }
        private set
        {
            m_InfoParam = value;
        }
    }

    /// <summary>
    /// 無双BP情報の設定
    /// </summary>
    /// <param name="info_param">情報の参照</param>
    /// <param name="last_get_time">最後に情報を取得した時間</param>
    public void SetParam(MusouInfoContainer info_param, float last_get_time)
    {
        m_InfoParam = info_param.Clone();
        // Truncated to whole seconds. delta in UpdateMusouInfo is measured against this value, so
        // it must be on the same clock as realtimeSinceStartup.
        m_LastUpdateTime = (long)last_get_time;

        // 1BP当たりの回復時間を取得
        var rest_value = info_param.max_bp - info_param.bp;
        if (rest_value > 1)
        {
            // Example: max_bp 5 and bp 2 give rest_value 3. With max_bp_recovery_time 250 and
            // bp_recovery_time 50, one BP takes (250 - 50) / 2 = 100 s. When one BP or none is
            // missing, the current bp_recovery_time is used instead.
            m_OneBPRestTime = (info_param.max_bp_recovery_time - info_param.bp_recovery_time) / (rest_value - 1);
        }
        else
        {
            m_OneBPRestTime = info_param.bp_recovery_time;
        }
    }

    /// <summary>
    /// 無双BP情報の取得
    /// </summary>
    /// <param name="seconds_check">最終更新時に経過時間 0 だったら加算しない</param>
    /// <returns>情報</returns>
    public MusouInfoContainer GetMusouInfo(bool seconds_check = true)
    {
        MusouInfoContainer info;
        UpdateMusouInfo(out info, seconds_check);
        return info;
    }

    /// <summary>
    /// 無双BP情報の取得
    /// </summary>
    /// <param name="musou_info">情報の出力</param>
    /// <param name="seconds_check">最終更新時に経過時間 0 だったら加算しない</param>
    /// <returns>true:更新された,false 更新されなかった</returns>
    public bool UpdateMusouInfo(out MusouInfoContainer musou_info, bool seconds_check = true)
    {
        var nowTime = (long)Time.realtimeSinceStartup;

        // Both times are truncated to whole seconds, so calls within the same second give 0.
        var delta = nowTime - m_LastUpdateTime;
        // With seconds_check true, a zero delta changes nothing. With it false, the updates run
        // even for a zero delta.
        if (seconds_check && delta == 0)
        {// 加算できないタイミングだったら処理を抜ける
        }
        else
        {
            UpdateBP(delta, seconds_check);
            UpdateFreeRest(delta, seconds_check);
        }

        // Moves forward even when nothing was updated, so the next delta counts only from this
        // call.
        m_LastUpdateTime = nowTime;
        musou_info = m_InfoParam;

        // delta 0:加算できないタイミングだったらfalse
        // 表示更新用
        return !(delta == 0);
    }

    /// <summary>
    /// BPの情報更新
    /// </summary>
    private void UpdateBP(long delta, bool update_check = true)
    {
        if (m_InfoParam == null) { return; }
        m_InfoParam.max_bp_recovery_time = System.Math.Max(m_InfoParam.max_bp_recovery_time - delta, 0);
        // Math.Max with 1 keeps the modulo from dividing by zero when no per-BP time is known.
        m_InfoParam.bp_recovery_time = m_InfoParam.max_bp_recovery_time % System.Math.Max(m_OneBPRestTime, 1);

        int stock = 0; // 残りストック数
        // 残り回復時間が1つの回復時間より少ない時点で +1
        if (m_InfoParam.max_bp_recovery_time > 0 && m_OneBPRestTime > 0)
        {
            // Example with 100 s per BP: 250 s left gives remainder 50 and stock 2 + 1 = 3, so bp
            // is max_bp - 3. At 200 s the stock is 2, and at 0 s bp is max_bp. A per-BP time of 0
            // or less also gives bp = max_bp.
            stock += (int)(m_InfoParam.max_bp_recovery_time / m_OneBPRestTime);
            stock += m_InfoParam.bp_recovery_time > 0 ? 1 : 0;
        }

        m_InfoParam.bp = m_InfoParam.max_bp - stock;
    }

    /// <summary>
    /// 無料回復の情報更新
    /// </summary>
    private void UpdateFreeRest(long delta, bool update_check = true)
    {
        // 無料回復時間の処理
        var freeTimeBefo = m_InfoParam.free_rest_reset_time;
        var freeTime = m_InfoParam.free_rest_reset_time - delta;

        // 無料回復できるようになったタイミング
        if (freeTimeBefo > 0 && freeTime <= 0)
        {
            // Set to 1 only on the call where the timer crosses from positive to zero or below.
            // After that the timer stays clamped at 0.
            m_InfoParam.num_free_rest = 1;
        }

        m_InfoParam.free_rest_reset_time = System.Math.Max(freeTime, 0);
    }

    public long GetBPRestTime()
    {
        // Same formula as bp_recovery_time: seconds left until the next single BP.
        return m_InfoParam.max_bp_recovery_time % System.Math.Max(m_OneBPRestTime, 1);
    }

    public long GetFreeRestTime()
    {
        return m_InfoParam.free_rest_reset_time;
    }
}

/*
 * Animates an object around its starting local position with a short jump or a slow breathing
 * scale, chosen by state. Nothing here calls StateUpdata, so another script drives it and the
 * motion advances once per call; SetJump, SetIdling and SetDefault change the state.
 */
using UnityEngine;

//------------------------------------------------------------------------
//
//    具声アクション
//
//------------------------------------------------------------------------
public class UnitVoiceAction : MonoBehaviour
{
    public enum ActionState
	{
		DEFAULT,
		JUMP,
		IDLING,
	}

//------------------------------------------------------------------------
//    フィールド
//------------------------------------------------------------------------
    ActionState m_State;
	private Vector3  m_Pivot;
	Vector3    m_Pos;
	Vector3    m_Prev;
	Vector3    m_Temp;
	float     m_Power;
	bool      m_Active;

	private float m_Start;
	private float m_Delta;
	private const float LIMIT_ = 10.0f;

// Use this for initialization
	void Awake()
	{
		m_Pivot=gameObject.transform.localPosition;
	}
	
    /// <summary>
    /// 状態を初期化する。
    /// </summary>
	public void Reset()
	{
		m_State = ActionState.DEFAULT;
		m_Power  =0.0f;
		m_Pos=Vector3.zero;
		m_Prev=Vector3.zero;
		m_Temp=Vector3.zero;
	}

	public void StartIdling()
	{
		m_Delta = 0.0f;
		m_Start = Time.time;
	}

	public void StateUpdata()
	{
		switch(m_State)
		{
		case ActionState.DEFAULT:
			break;
		case ActionState.JUMP:
			Jump();
			break;
		case ActionState.IDLING:
			Idling();
			break;
		}
	}
	
	/// <summary>
	/// 待機動作
	/// </summary>
	private void Idling()
	{
		m_Delta = Time.time - m_Start;
		// Elapsed time is capped at 10 seconds; the scale follows half a sine wave, peaking at
		// 1.01 after 5 seconds and back to 1 at 10, when the cycle restarts.
		if((m_Delta)>=LIMIT_)
		{
			m_Delta = LIMIT_;
		}
		this.gameObject.transform.localScale = new Vector3(1.0f+0.01f*Mathf.Sin(Mathf.PI*(m_Delta/LIMIT_)),
		                                                   1.0f+0.01f*Mathf.Sin(Mathf.PI*(m_Delta/LIMIT_)),
		                                                   1.0f);
		if((m_Delta)>=LIMIT_)
		{
			m_Delta = 0.0f;
			m_Start = Time.time;
		}
	}

	/// <summary>
	/// ジャンプ動作
	/// </summary>
	private void Jump()
	{
		m_Temp=m_Pos;
		if(!m_Active)
		{
			m_Power=+7.0f;
			m_Active=true;
		}
		else
		{
			m_Power=-3.0f;
		}
		// Velocity is the last step, m_Pos.y minus m_Prev.y, plus a push of 7 on the first step
		// and -3 after that: heights go 7, 11, 12, 10, 5, and then -3 ends the jump on the sixth
		// call.
		m_Pos.y+=(m_Pos.y-m_Prev.y)+m_Power;
		this.gameObject.transform.localPosition=new Vector3(m_Pivot.x,m_Pivot.y+m_Pos.y,m_Pivot.z);
		m_Prev=m_Temp;
		if(m_Pos.y<=0.0f)
		{
			this.gameObject.transform.localPosition=m_Pivot;
			// Landing snaps back to the pivot and returns to DEFAULT, even if the jump began from
			// IDLING.
			this.Reset();
			m_Active=false;
		}
	}

	public void SetJump()
	{
		if(m_State==ActionState.DEFAULT||m_State==ActionState.IDLING)
		{
			m_State = ActionState.JUMP;
		}
	}

	public void SetIdling()
	{
		m_State = ActionState.IDLING;
		StartIdling();
	}

	public void SetDefault()
	{
		// A jump in progress cannot be cancelled this way.
		if(m_Active==false)
		{
			m_State = ActionState.DEFAULT;
		}
	}
}

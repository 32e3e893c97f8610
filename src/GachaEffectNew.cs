using UnityEngine;
using System;

/// <summary>
/// 新規獲得(NEW)演出
/// Played over the rarity effect for a card the player did not have; the voice trigger runs once
/// the effect has played to its end.
/// </summary>
public class GachaEffectNew : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator = null;

	private Action m_VoiceTrigger = null;

	private const string ANIM_NAME = "New";

	public void SetNewVoiceTrigger(Action trigger)
	{
		m_VoiceTrigger = trigger;
	}

	public void Play()
	{
		gameObject.SetActive(true);
		m_Animator.Play(ANIM_NAME, 0, 0f);
	}

	public bool IsNewEffectEnd()
	{
		return m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
	}

	public void SeekEnd()
	{
		m_Animator.Play(ANIM_NAME, 0, 1f);
	}

	void Update()
	{
		// NEW演出が終わったらボイス再生
		if(m_VoiceTrigger != null && IsNewEffectEnd())
		{
			m_VoiceTrigger();
		}
	}
}

using UnityEngine;

/// <summary>
/// 覚醒・しずく獲得演出
/// Played over the rarity effect with the drawn card's image when the draw awakens a card the player
/// has, or brings a shizuku (ability item).
/// </summary>
public class GachaEffectAwake : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Card = null;		// カード画像
	[SerializeField]
	private Animator m_Animator = null;

	private const string ANIM_NAME = "Awake";

	public void SetTexture(Texture tex)
	{
		m_Card.mainTexture = tex;
	}

	public void Play()
	{
		gameObject.SetActive(true);
		m_Animator.Play(ANIM_NAME, 0, 0f);
	}

	public bool IsAwakeEffectEnd()
	{
		return m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
	}

	public void SeekEnd()
	{
		m_Animator.Play(ANIM_NAME, 0, 1f);
	}
}

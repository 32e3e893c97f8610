using UnityEngine;

/// <summary>
/// レアリティ別の排出演出
/// Shows the drawn card's image in the reveal animation of one rarity; GachaEffectWindow keeps one
/// per rarity value.
/// </summary>
public class GachaEffect : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Card = null;		// カード画像
	[SerializeField]
	private Animator m_Animator = null;

	private const string ANIM_NAME = "Effect";

	// カード画像をセットして演出開始
	public void Set(Texture tex)
	{
		m_Card.mainTexture = tex;
		gameObject.SetActive(true);
		m_Animator.Play(ANIM_NAME, 0, 0f);
	}

	public bool IsAnimEnd()
	{
		return m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
	}

	// 演出を最後まで進める
	public void SetAnimLast()
	{
		m_Animator.Play(ANIM_NAME, 0, 1f);
	}
}

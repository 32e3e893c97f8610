/*
 * Sets a click callback and the sound effect volume in Initialize, which must run before PlaySe so
 * the sound uses MyPageData.m_SEVolume.
 */
using UnityEngine;

/// <summary>
/// スーパー振り分け分け用スロット演出
/// </summary>
public class ScratchBonusAnim : MonoBehaviour
{
	[SerializeField] private OnClickCallAction m_Click;
	[SerializeField] private AudioSource m_Source;

	// 初期化
	public void Initialize( System.Action click )
	{
		m_Click.m_Action = click;
		m_Source.volume = MyPageData.m_SEVolume;
	}

	// SE再生
	public void PlaySe()
	{
		m_Source.Play();
	}
}

using UnityEngine;

/// <summary>
/// スクロールするテキストを制御する
/// </summary>
public class ScrollSentence : MonoBehaviour
{
	
	/// <summary>
	/// Label whose text is replaced by SetSentenceLabel.
	/// </summary>
	[SerializeField] UILabel m_Sentence;

	/// <summary>
	/// 文面を変更
	/// </summary>
	public void SetSentenceLabel(string sentence)
	{
		m_Sentence.text = sentence;
	}

}

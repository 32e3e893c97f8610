/*
 * Fills a card's level label, leader marker and up to eight rank sprites, activating the object
 * first if it is hidden.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DuelDefanceCardInfo : MonoBehaviour {

	[SerializeField] UILabel m_Level;
	[SerializeField] GameObject m_Leader;
	[SerializeField] UISprite[] m_Rank = new UISprite[8];

	/// <summary>
	/// カードの進化状態の情報をセットする
	/// </summary>
	/// <param name="_level">レベル</param>
	/// <param name="_rank">進化状態</param>
	/// <param name="_leader">リーダーか</param>
	public void Set(int _level, int _rank, bool _leader = false)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		m_Level.text = "Lv." + _level;
		for (int i = 0; i < 8; i++)
		{
			// Sprite i shows when i <= _rank; its name ends in ceil((_rank - i - 1) / 2) + 1, so
			// _rank 3 gives 2, 2, 1, 1 for i 0 to 3.
			m_Rank[i].gameObject.SetActive(i <= _rank);
			m_Rank[i].spriteName = "tx_c_card_rea" + (Mathf.CeilToInt((_rank - i - 1) / 2.0f) + 1);
		}

		m_Leader.SetActive(_leader);
	}
}

using UnityEngine;

using LitJson.CalreTo;

/// <summary>
/// 討伐成功後に表示されるレイドダメージランキングノード.
/// </summary>
public class RaidDamageRankingNode : MonoBehaviour
{
	/// <summary>
	/// ランキング.
	/// </summary>
	[SerializeField]
	private UILabel MyRankerLabel;

	/// <summary>
	/// ダメージ量.
	/// </summary>
	[SerializeField]
	private UILabel MyDamageLabel;

	/// <summary>
	/// データをセットします.
	/// </summary>
	/// <param name="rank">ランク.</param>
	/// <param name="container">お友達のコンテナ.</param>
	public void Set(int rank, RaidFriendContainer container)
	{
		// The player's own row gets a yellow name through NGUI's colour tag; others are plain.
		if (container.user_id == dataContainer.UserBase.user_id)
		{
			MyRankerLabel.text = string.Format("{0}位　[FFFF00]{1}[-]", rank, container.name);
		}
		else
		{
			MyRankerLabel.text = string.Format("{0}位　{1}", rank, container.name);
		}

		// Damage is shown as the raw integer with no grouping.
		MyDamageLabel.text = string.Format("{0}", container.damage);
	}
}

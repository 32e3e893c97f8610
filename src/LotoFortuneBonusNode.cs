/*
 * Fills one row of the multi-prize list with a rank, the present's message text and a count
 * supplied by the caller.
 */
using UnityEngine;
using LitJson.CalreTo;

public class LotoFortuneBonusNode : MonoBehaviour
{
	[SerializeField]
	private UILabel MyBonusRankLabel;
	[SerializeField]
	private UILabel MyBonusItemLabel;
	[SerializeField]
	private UILabel MyBonusValueLabel;

	private PresentContainer MyContaienr;

	public void Set( PresentContainer container, int count )
	{
		MyContaienr = container;

		// present_id is shown plus one, so id 0 displays as 1.
		MyBonusRankLabel.text = ( MyContaienr.present_id + 1 ).ToString();
		MyBonusItemLabel.text = MyContaienr.message_text;
		MyBonusValueLabel.text = count.ToString();
	}
}

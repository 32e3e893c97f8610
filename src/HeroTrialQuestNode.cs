/*
 * Shows one hero trial quest. Set stores the quest, the reward text and the campaign flag, then
 * fills the LP cost label, shows the bonus frame or the book icon depending on whether a reward is
 * given, and chooses the name and element sprites from element1.
 */
using LitJson;
using LitJson.CalreTo;

using UnityEngine;


public class HeroTrialQuestNode : MonoBehaviour
{
	[SerializeField]
	UISprite			MyNameSprite;

	[SerializeField]
	UILabel				MyLPLabel;

	[SerializeField]
	GameObject			MyBonusFrame;
	[SerializeField]
	UILabel				MyBonusLabel;

	[SerializeField]
	UISprite			MyElementSprite;

	[SerializeField]
	UISprite			MyBookIcon;

	DbResQuest			MyContainer;

	string				MyReward;
	bool				MyCampaign;

	public void Set(DbResQuest container, string reward, bool campaign)
	{
		MyContainer = container;
		MyReward = reward;
		MyCampaign = campaign;

		if(MyCampaign == false)
		{
			MyLPLabel.text = string.Format("LP {0}", MyContainer.cost);
		}
		else
		{
			// The bracketed color markup shows the cost in green during a campaign; [-] ends the
			// color.
			MyLPLabel.text = string.Format("LP [00FF00]{0}[-]", MyContainer.cost);
		}
		
		// A non-empty reward shows the bonus frame and hides the book icon; an empty one does the
		// reverse.
		if(string.IsNullOrEmpty(MyReward) == false)
		{
			MyBonusFrame.SetActive(true);

			MyBookIcon.gameObject.SetActive(false);
		}
		else
		{
			MyBonusFrame.SetActive(false);

			MyBookIcon.gameObject.SetActive(true);
		}

		MyBonusLabel.text = MyReward;

		// element1 values 0 to 4 pick name sprites 1 to 5, so 0 gives name1. Any other value keeps
		// the previous name sprite and uses the element icon for 5.
		switch(MyContainer.element1)
		{
			case 0:
				MyNameSprite.spriteName = "tx_e_herotrial_name1";
				MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(MyContainer.element1);
				break;
			case 1:
				MyNameSprite.spriteName = "tx_e_herotrial_name2";
				MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(MyContainer.element1);
				break;
			case 2:
				MyNameSprite.spriteName = "tx_e_herotrial_name3";
				MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(MyContainer.element1);
				break;
			case 3:
				MyNameSprite.spriteName = "tx_e_herotrial_name4";
				MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(MyContainer.element1);
				break;
			case 4:
				MyNameSprite.spriteName = "tx_e_herotrial_name5";
				MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(MyContainer.element1);
				break;
			default:
				MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(5);
				break;
		}
	}
}

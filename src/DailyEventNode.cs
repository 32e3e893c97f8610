/*
 * Fills one quest row of a list from a quest record, a reward string, a campaign flag and a quest
 * type. Set is the only entry point. It picks the difficulty badge, name, cost text, bonus or book
 * marker and element icon in one pass over the serialized widgets.
 */
using UnityEngine;

public class DailyEventNode : MonoBehaviour
{
    [SerializeField] private UISprite MyLevel;
    [SerializeField] private UILabel  MyNameLabel;
    [SerializeField] private UILabel  MyLPLabel;
    [SerializeField] private GameObject MyBonusFrame;
    [SerializeField] private UILabel MyBonusLabel;

    [SerializeField] private UISprite MyElementSprite;

    [SerializeField] private UISprite MyBookIcon;
    
    /// <summary>
    /// These keep the values of the last Set call, but within this class they are read only inside
    /// that same call.
    /// </summary>
    private LitJson.CalreTo.DbResQuest MyContainer;
    private string MyReward;
    private bool   MyCampaign;

    /// <summary>
    /// Call Set after the serialized widgets are assigned. It dereferences every one of them and
    /// container without null checks.
    /// </summary>
    public void Set( LitJson.CalreTo.DbResQuest container ,string reward, bool campaign, dataContainer.QuestType type)
    {
        MyContainer = container;
        MyReward = reward;
        MyCampaign = campaign;

        // Ranks 0 to 3 each show the badge with a different sprite. Any other rank, such as -1 or
        // 4, hides the badge object instead.
        switch (MyContainer.questrank)
        {
            case 0:
                MyLevel.gameObject.SetActive(true);
                MyLevel.spriteName = "tx_e_week_course_easy";
                break;
            case 1:
                MyLevel.gameObject.SetActive(true);
                MyLevel.spriteName = "tx_e_week_course_normal";
                break;
            case 2:
                MyLevel.gameObject.SetActive(true);
                MyLevel.spriteName = "tx_e_week_course_hard";
                break;
            case 3:
                MyLevel.gameObject.SetActive(true);
                MyLevel.spriteName = "tx_e_week_course_vhard";
                break;
            default:
                MyLevel.gameObject.SetActive(false);
                break;
        }
        

        MyNameLabel.text = MyContainer.name;



        // Both branches print the cost. When campaign is true, the number is wrapped in NGUI color
        // markup (green, then [-] to restore), so cost 10 renders as a green "10" after "LP".
        if (!MyCampaign)
        {
            MyLPLabel.text = string.Format("LP {0}", MyContainer.cost);
        }
        else
        {
            MyLPLabel.text = string.Format("LP [00FF00]{0}[-]", MyContainer.cost);
        }

        // The bonus frame and the book icon never show together. A non-empty reward shows the
        // frame. An empty or null reward hides it and shows the book only for Daily quests.
        if (!string.IsNullOrEmpty(MyReward))
        {
            MyBonusFrame.SetActive(true);
            MyBookIcon.gameObject.SetActive(false);
        }
        else
        {
            MyBonusFrame.SetActive(false);

            if (type == dataContainer.QuestType.Daily)
            {
                MyBookIcon.gameObject.SetActive(true);
            }
            else
            {
                MyBookIcon.gameObject.SetActive(false);
            }

        }

        // This is assigned even when the reward is empty, but in that case the frame holding it
        // has just been hidden.
        MyBonusLabel.text = MyReward;

        // Elements 0 to 4 are passed straight to the icon lookup. Any other value, for example 9,
        // falls back to the icon for 5.
        switch (MyContainer.element1)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(MyContainer.element1);
                break;
            default:
                MyElementSprite.spriteName = MyPageData.GetAreaElementIconName(5);
                break;
        }
    }
}

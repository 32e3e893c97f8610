/*
 * Shows a popup for the card in dataContainer.EvolutionAfterCard, saying either that an ability
 * crystal was made or that the ability leveled up. Open loads the prefab and calls _Open. _Open
 * reads the user's ability, fills the labels and sprites, makes OK close the popup, then shows it.
 */
using System.Collections.Generic;

public class PopupAbilityGeneration : PopupStackable
{
    [UnityEngine.SerializeField] private OnClickCallAction m_OKButton = null;
    [UnityEngine.SerializeField] private UISprite m_AbilityIcon = null;
    [UnityEngine.SerializeField] private UISprite m_AbilityNum = null;

    /// <summary>
    /// Filled in Awake and keyed by label name. _Open indexes it with fixed keys, so each of those
    /// labels must exist on the prefab.
    /// </summary>
    private Dictionary<string, UILabel> m_Labels = null;

    public static void Open()
    {
        PopupBase.load<PopupAbilityGeneration>("Prefabs/Frontmost/PopupAbilityGeneration")._Open();
    }

    public void _Open()
    {
        var _param = dataContainer.GetUserAbility(dataContainer.EvolutionAfterCard.card_id);
        // ability_level is displayed one higher, so a stored level of 2 shows as Lv.3.
        string _lvString = "Lv." + (_param.ability_level + 1);

        m_Labels["GenerationLabel"].text = "アビリティの結晶が生成されました。";

        // A value of 1 replaces the message and wraps the level in color markup with a (+1)
        // suffix.
        if (dataContainer.isLvupAbility == 1)
        {
            m_Labels["GenerationLabel"].text = "アビリティのレベルが上がりました。";
            _lvString = "[ffff00]Lv." + (_param.ability_level + 1) + "(+1)[-]";
        }

        m_Labels["AbilityNameLabel"].text = _param.name;
        m_Labels["InfoLvLabel"].text = @"アビリティレベル：" + _lvString;
        m_Labels["InfoSummaryLabel"].text = _param.summary;

        m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName(_param.ability_level);
        m_AbilityNum.spriteName = "tx_m_ability_lv_" + (_param.ability_level + 1);

        m_OKButton.m_Action = delegate()
        {
            close();
        };

        appear(null);
    }

    void Awake()
    {
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
    }

    public override void close()
    {
        base.close();
    }
}

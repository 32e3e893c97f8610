/*
 * Builds and fills one list row that shows a user card and the ability it has equipped.
 * GetInstance loads the prefab from Resources and instantiates it at the origin, parenting it only
 * when a parent is given. Set relies on Awake having already filled m_Labels. Set stores the card
 * and creates the face icon on the first call only. It writes the card's stats, then shows either
 * the equipped ability's icon, level and text or an empty "未装備" state. Last, it wires the ability
 * frame's tap to record the card id in MyPageData and pass it to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

public class AbillityUserNode : MonoBehaviour
{
    [SerializeField]
    private UISprite m_AbillityImage;

    [SerializeField]
    private UISprite m_AbillityFrame;

    [SerializeField]
    private OnClickCallAction m_ClickAbillityFrame;

    [SerializeField]
    private UISprite m_Num;

    [SerializeField]
    private UISprite m_Lv;

    private FaceIcon m_FaceIcon;

    /// <summary>
    /// Child UILabels keyed by object name, gathered in Awake. Set indexes fixed keys such as
    /// "NameValue" and "AbillityNameLabel", so each must exist under the prefab or the dictionary
    /// indexer throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, UILabel> m_Labels;

    //// カード
    public UserDetailCardContainer m_CardData;



    void Awake()
    {
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
    }

    /// <summary>
    /// アビリティユーザーノードのインスタンス化
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static AbillityUserNode GetInstance(Transform parent)
    {
        // カードフレームのインスタンス化
        string path = "Prefabs/MyPage/Other/AbillityUserNode";

        AbillityUserNode prefab = Resources.Load<AbillityUserNode>(path);
        AbillityUserNode instance = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        // 親変更
        if (parent != null)
        {
            // worldPositionStays false keeps the prefab's local position, rotation and scale under
            // the new parent instead of preserving its world placement.
            instance.transform.SetParent(parent, false);
        }

        return instance;
    }

    /// <summary>
    /// セット
    /// </summary>
    public void Set(UserDetailCardContainer card_data, System.Action<long> face_click = null, System.Action<long> abillity_click = null)
    {
        // The tap action reads m_CardData when tapped, not when Set runs, so after a later Set a
        // tap reports the newer card's id.
        m_CardData = card_data;

        // カードインスタンス化
        if (m_FaceIcon == null)
        {
            // The icon is created only while m_FaceIcon is null, so calling Set again on the same
            // row refills the existing icon and adds no further children.
            m_FaceIcon = FaceIcon.GetInstance(transform);
            m_FaceIcon.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            m_FaceIcon.transform.localPosition = new Vector3(-306, 1.0f, 0.0f);
        }
        m_FaceIcon.Set(card_data);

        // カード名
        m_Labels["NameValue"].text = card_data.card_name;

        // 体力    
        m_Labels["HPValue"].text = card_data.last_hp.ToString();

        // 攻撃力
        m_Labels["AtkValue"].text = card_data.last_atk.ToString();

        // 防御力
        m_Labels["DefValue"].text = card_data.last_def.ToString();

        // アビリティアイコン
        m_AbillityFrame.spriteName = "tx_m_badge_btn_f1";
        // -1 means no ability is equipped and selects the empty branch; any other id is looked up
        // with GetUserAbility.
        int abillity_id = dataContainer.GetEquipUserAbillityID(card_data);
        if (abillity_id != -1)
        {
            Debug.Log("get ability id is:" + abillity_id.ToString());
            AbilityContainer container = dataContainer.GetUserAbility(abillity_id);
            m_AbillityImage.enabled = true;
            if (container.ability_type == 0)
            {// アビリティ
                m_AbillityImage.spriteName = MyPageData.GetAbilityLvName(container.ability_level);
                m_Lv.gameObject.SetActive(true);
                m_Num.gameObject.SetActive(true);
                // The number sprite uses level plus one, e.g. ability_level 2 gives
                // "tx_m_ability_lv_3".
                m_Num.spriteName = "tx_m_ability_lv_" + (container.ability_level + 1);
            }
            else if (container.ability_type == 1)
            {// 偉業アビリティ
                // GetAbilityLvName receives -1 here instead of a level, and the level and number
                // sprites are hidden. An ability_type other than 0 or 1 changes neither the sprite
                // nor these two objects, so they keep whatever an earlier Set left.
                m_AbillityImage.spriteName = MyPageData.GetAbilityLvName(-1);
                m_Lv.gameObject.SetActive(false);
                m_Num.gameObject.SetActive(false);
            }

            // アビリティ名
            m_Labels["AbillityNameLabel"].text = container.name;

            // アビリティ情報
            m_Labels["AbillityInfoLabel"].text = container.summary;

            // バッジ状態
            m_Labels["NoneEquipLabel"].text = string.Empty;
        }
        else
        {
            m_AbillityImage.enabled = false;


            // アビリティ名
            m_Labels["AbillityNameLabel"].text = string.Empty;

            // アビリティ情報
            m_Labels["AbillityInfoLabel"].text = string.Empty;

            m_Lv.gameObject.SetActive(false);
            m_Num.gameObject.SetActive(false);


            // バッジ状態
            m_Labels["NoneEquipLabel"].text = "未装備";
        }

        // タップ動作（アビリティ装備）
        m_ClickAbillityFrame.m_Action = () => 
        {
            // This lambda replaces any earlier one, so only the callback from the latest Set
            // fires. The selection is written to MyPageData before the callback runs, so code
            // reached from the callback already sees it.
            MyPageData.m_SelectAbillityEquipCardId = m_CardData.user_card_id;

            // タップ時コールバック
            if (abillity_click != null) abillity_click(m_CardData.user_card_id);
        };
        SetButtonAnim(m_ClickAbillityFrame, true);

    }

    // ボタンアニメ設定
    private void SetButtonAnim(OnClickCallAction click, bool amim_on)
    {
        // When amim_on is true, a UIButtonScale is added if missing, and its hover, pressed and
        // duration values are copied from MyPageData. When amim_on is false, nothing is changed.
        UIButtonScale scale = click.gameObject.GetComponent<UIButtonScale>();

        // アニメーション有効
        if (amim_on)
        {
            if (scale == null) scale = click.gameObject.AddComponent<UIButtonScale>();

            if (scale != null)
            {
                scale.enabled = true;
                scale.hover = MyPageData.m_ScaleHover;
                scale.pressed = MyPageData.m_ScalePressedReduction_S_2;
                scale.duration = MyPageData.m_ScaleDuration;
            }
        }
    }
}

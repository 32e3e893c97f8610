/*
 * Fills one list row that shows a user card and its five badge slots. Awake gathers child labels,
 * sprites and click handlers into name-keyed maps, and Set depends on all three. Set stores the
 * card, creates the face icon once and writes the card's stats. It then asks MyPageData how many
 * slots the card's rarity and awake state open, and walks every slot. An open slot shows its
 * equipped badge icon or "未装備", and gets a tap that records the card id and slot index in
 * MyPageData before calling the caller's callback. A closed slot loses its tap action, text and
 * image and gets a different frame sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

public class BadgeUserNode : MonoBehaviour
{
    private FaceIcon m_FaceIcon;

    private Dictionary<string, UILabel> m_Labels;
    private Dictionary<string, UISprite> m_Sprites;
    /// <summary>
    /// Keyed by object name like the sprites, so frame_names[i] finds both the frame sprite and the
    /// click handler of slot i.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Click;

    // カード
    public UserDetailCardContainer m_CardData;

		void Awake()
    {
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
        m_Click = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
    }

    /// <summary>
    /// バッジユーザーノードのインスタンス化
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static BadgeUserNode GetInstance(Transform parent)
    {
        // カードフレームのインスタンス化
        string path = "Prefabs/MyPage/Other/BadgeUserNode";

        BadgeUserNode prefab = Resources.Load<BadgeUserNode>(path);
        BadgeUserNode instance = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        // 親変更
        if (parent != null)
        {
            instance.transform.SetParent(parent, false);
        }

        return instance;
    }

    /// <summary>
    /// セット
    /// </summary>
    public void Set(UserDetailCardContainer card_data, System.Action<long> face_click = null, System.Action<long> badge_click = null)
    {
        m_CardData = card_data;

        // カードインスタンス化
        if (m_FaceIcon == null)
        {
            m_FaceIcon = FaceIcon.GetInstance(transform);
            m_FaceIcon.transform.localPosition = new Vector3(-306, 1.0f, 0.0f);
            m_FaceIcon.transform.localScale = Vector3.one * 1.1f;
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

        // バッジ状態
        int badge_num = MyPageData.GetEquipBadgeNum(card_data.rarity, card_data.awake);
        // Rarities of slots 0 to 4, indexed in step with the three name arrays below. Slots whose
        // index is below badge_num are open; e.g. badge_num 3 opens slots 0 to 2 and closes 3 and
        // 4.
        int[] badge_rarity =
        {
            card_data.badge_pos0_rarity,
            card_data.badge_pos1_rarity,
            card_data.badge_pos2_rarity,
            card_data.badge_pos3_rarity,
            card_data.badge_pos4_rarity,
        };

        string[] frame_names =
        {
            "Badge1Frame", "Badge2Frame",
            "Badge3Frame", "Badge4Frame",
            "Badge5Frame"
        };

        string[] image_names =
        {
            "Badge1Image", "Badge2Image",
            "Badge3Image", "Badge4Image",
            "Badge5Image"
        };

        string[] none_names =
        {
            "NoneEquipLabel1", "NoneEquipLabel2",
            "NoneEquipLabel3", "NoneEquipLabel4",
            "NoneEquipLabel5"
        };

        // All five slots are visited on every call, so a slot that was open in an earlier Set is
        // reset if it is now closed.
        for (int i = 0; i < 5; i++)
        {
            UISprite frame = m_Sprites[frame_names[i]];
            UISprite image = m_Sprites[image_names[i]];
            UILabel none = m_Labels[none_names[i]];
            // A missing name in any of the three maps throws KeyNotFoundException, so the prefab
            // needs all five frames, images and labels.
            OnClickCallAction click = m_Click[frame_names[i]];

            if (i < badge_num)
            {
                frame.spriteName = "tx_m_badge_btn_f1";

                // -1 marks an open slot with nothing equipped.
                int badge_id = dataContainer.GetEquipBadgeID(card_data, i);
                if (badge_id != -1)
                {
                    none.text = string.Empty;
                    image.enabled = true;
                    // The badge id picks an entry in the artifact table, and _ArtifactRarity turns
                    // the slot's rarity into an index into its IconTextureNames.
                    string image_name = GameConst.ArtifactCollectionDictionary[badge_id].IconTextureNames[_ArtifactRarity(badge_rarity[i])];
                    image.spriteName = image_name;
                }
                else
                {
                    none.text = "未装備";
                    image.enabled = false;
                }

                // C# shares one i across all iterations of a for loop, so this copy lets each
                // lambda keep its own slot number. Without it, every tap would see i's value after
                // the loop.
                int index = i;
                click.m_Action = () =>
                               {
                                   // The card id and slot index are both recorded before the
                                   // callback, so code reached from the callback can tell which
                                   // slot was tapped.
                                   MyPageData.m_SelectBadgeEquipCardId = m_CardData.user_card_id;
                                   MyPageData.m_SelectBadgeIndex = index;

                                   // タップ時コールバック
                                   if (badge_click != null) badge_click(m_CardData.user_card_id);
                               };

                SetButtonAnim(click, true);
            }
            else
            {
                // With a null action the closed slot does nothing when tapped.
                click.m_Action = null;
                none.text = string.Empty;
                image.enabled = false;

                frame.spriteName = "tx_m_badge_btn_f2";

                // SetButtonAnim acts only when passed true, so passing false here changes nothing
                // on the slot's UIButtonScale.
                SetButtonAnim(click, false);
            }
        }
    }

    // ボタンアニメ設定
    private void SetButtonAnim(OnClickCallAction click, bool amim_on)
    {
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


    /// <summary>
    /// Maps rarity to an icon index: 2 or below gives 0, and above that rarity minus 2, e.g. 1
    /// gives 0, 3 gives 1 and 5 gives 3.
    /// </summary>
    private int _ArtifactRarity(int rarity)
    {
        if (2 >= rarity) return 0;

        return rarity - 2;
    }
}

/*
 * Shows one entry in the story quest list. GetInstance loads the prefab from Resources and
 * instantiates it. Set then fills the title and reward labels, the element icon, the new and
 * got-reward icons and three atlases from a Param, and wires the click action. Set builds the
 * clear animation child the first time it runs and only toggles it after that. Param is a plain
 * holder for what one entry shows.
 */
using System;
using UnityEngine;

public class MiniStoryQuestNode : MonoBehaviour
{
    [SerializeField]
    UILabel m_QuestTitleLabel;
    [SerializeField]
    UILabel m_RewardLabel;
    [SerializeField]
    UISprite m_ElementIcon;
    [SerializeField]
    UISprite m_GotRewardIcon;
    [SerializeField]
    UISprite m_NewIcon;
    [SerializeField]
    OnClickCallAction m_Click;
    [SerializeField]
    UISprite m_Frame;
    [SerializeField]
    UISprite m_RewardFrame;
    [SerializeField]
    OnEventSendMessage m_EventSend;

    GameObject m_ClearAnim;          //!< クリアアニメーション

    public static MiniStoryQuestNode GetInstance(Transform parent = null)
    {
        const string path = "Prefabs/MyPage/Quest/Story/MiniStoryQuestNode";
        var res = Resources.Load<MiniStoryQuestNode>(path);
        var instance = Instantiate(res, Vector3.zero, Quaternion.identity);
        // Passing false to SetParent keeps the prefab's local position, rotation and scale under
        // the new parent.
        if (parent != null)
            instance.transform.SetParent(parent, false);
        return instance;
    }

    public void Set(Param param, Action click, UIAtlas atlas, GameObject send = null)
    {
        m_QuestTitleLabel.text = param.m_QuestTitle;
        m_RewardLabel.text = param.m_Reward;
        // The element id becomes a sprite name through MyPageData.
        m_ElementIcon.spriteName = MyPageData.GetAreaElementIconName(param.m_Element);
        m_GotRewardIcon.atlas = atlas;
        m_Frame.atlas = atlas;
        m_RewardFrame.atlas = atlas;
        m_NewIcon.gameObject.SetActive(param.m_IsNew);
        m_GotRewardIcon.gameObject.SetActive(param.m_GotReward);
        m_Click.m_Action = click;
        // The clear animation is instantiated only on the first Set. Later calls reuse the same
        // object and only switch it on or off.
        if (m_ClearAnim == null)
        {
            const string path = "Prefabs/MyPage/Quest/quest_clear";
            var clearAnimRes = Resources.Load<GameObject>(path);
            // Because the parent is set with false, this position ends up as a local offset inside
            // the frame.
            var clearAnim = Instantiate(clearAnimRes, new Vector3(-146, 31, 0), Quaternion.identity);
            clearAnim.transform.SetParent(m_Frame.transform, false);
            clearAnim.name = "ClearIcon";
            m_ClearAnim = clearAnim;
        }
        m_ClearAnim.SetActive(param.m_IsClear);

        // A null send leaves any receiver from an earlier call in place.
        if (send != null)
        {
            m_EventSend.hasReceiver = send;
        }
    }

    public class Param
    {
        public string m_QuestTitle;
        /// <summary>
        /// 報酬
        /// </summary>
        public string m_Reward;
        /// <summary>
        /// 報酬の受け取り済みか?
        /// </summary>
        public bool m_GotReward;
        /// <summary>
        /// 属性
        /// </summary>
        public int m_Element;
        /// <summary>
        /// 新しいか?
        /// </summary>
        public bool m_IsNew;
        /// <summary>
        /// クリア済みか
        /// </summary>
        public bool m_IsClear;
    }
}

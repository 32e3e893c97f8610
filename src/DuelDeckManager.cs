/*
 * Shows a four-card party as CardSmall nodes under m_CardPivot, for either plain card data or
 * support-deck entries. Each Set overload switches the duel or tower frame from
 * dataContainer.IsTower, tops up and places the four nodes with SetCardNode, shows the leader
 * skill of entry 0, then fills or hides each node and binds its tap to the slot index.
 * SetViewLvHpAtkDef reaches only nodes that already exist, so it has no effect before the first
 * Set.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class DuelDeckManager : MonoBehaviour
{

    /// <summary>
    /// カードを作る場所
    /// </summary>
    [SerializeField] Transform m_CardPivot;

    /// <summary>
    /// リーダースキル名
    /// </summary>
    [SerializeField] UILabel m_LeaderSkillLabel;

    /// <summary>
    /// リーダースキル内容
    /// </summary>
    [SerializeField] UILabel m_SummaryLabel;

    /// <summary>
    /// 0：デュエル 1：タワー
    /// </summary>
    [SerializeField] GameObject[] m_FrameLabel;


    /// <summary>
    /// 動的に作られるカードのスモールが入ってる
    /// </summary>
    List<CardSmall> m_CardSmalls = new List<CardSmall>();

    public System.Action m_UpdateGVGDeckAll;
    public System.Action m_UpdateDuelDeckAll;

    /// <summary>
    /// カードノードを生成する
    /// </summary>
    void SetCardNode()
    {
        // Starts from the current count, so the four nodes are created on the first call and
        // reused afterwards.
        for(int i = m_CardSmalls.Count; i < 4; i++)
        {
            CardSmall inst = CardSmall.GetInstance(m_CardPivot);
            m_CardSmalls.Add(inst);
        }

        // Slots sit 163 apart in x, all at y 22; node i goes to POS[i].
        Vector2[] POS = new Vector2[4]
        {
            new Vector2(-249, 22),
            new Vector2(-86, 22),
            new Vector2(77, 22),
            new Vector2(240, 22),
        };

        for(int i = 0; i < m_CardSmalls.Count; i++)
        {
            m_CardSmalls[i].transform.localPosition = new Vector3(POS[i].x, POS[i].y);
        }
    }

    public void SetViewLvHpAtkDef(int flag)
    {
        m_CardSmalls.ForEach((x) => {  x.ViewParamLvHpAtkDef = flag; });
    }


    /// <summary>
    /// パーティーでデッキをセットする
    /// </summary>
    public void Set(UserDetailCardContainer[] deck, System.Action<int> click, System.Action<long> view)
    {
        // IsTower is read as 0 or 1; any other value hides both frames.
        m_FrameLabel[0].SetActive(dataContainer.IsTower == 0);
        m_FrameLabel[1].SetActive(dataContainer.IsTower == 1);

        SetCardNode();

        // deck[0] is taken as the leader; when it is null both skill labels are cleared.
        if(deck[0] == null)
        {
            m_LeaderSkillLabel.text = string.Empty;
            m_SummaryLabel.text = string.Empty;
        }
        else
        {
            m_LeaderSkillLabel.text = deck[0].leader_skill_name;
            m_SummaryLabel.text = deck[0].leader_skill_summary;
        }

        int sp = 0;

        // Reads deck[i] for each of the four nodes, so deck needs at least four entries; a shorter
        // array throws IndexOutOfRangeException.
        for (int i = 0; i < m_CardSmalls.Count; i++ )
        {
            int card_index = i;

            CardSmall target = m_CardSmalls[i];
            // Drops the long it is given and reports the slot index instead, captured per
            // iteration in card_index.
            System.Action<long> setclick = (dont_use) => { click(card_index); };

            UserDetailCardContainer cont = deck[i];
            // A null entry or card_id -1 hides the node but still hands it setclick, so empty
            // slots can be tapped.
            if (cont == null || cont.card_id == -1)
            {
                target.Hide(setclick);
            }
            else
            {
                sp += cont.sp;

                target.gameObject.SetActive(true);

                // 100 for duel, 101 when IsTower is 1, and 102 whenever sparring, which overrides
                // both.
                int attack_type = 100 + dataContainer.IsTower;
                if (dataContainer.IsSparring) { attack_type = 102; }//スパーリングなら

                //view
                target.ViewPartyDummy(cont, attack_type, view, setclick, view);
            }

            GameObjectExtensions.SafeGetComponent<UIDragScrollView>(target.gameObject);
        }
    }

    public void Set(SupportDeckContainer[] deck, System.Action<int> click, System.Action<long> view)
    {
        m_FrameLabel[0].SetActive(dataContainer.IsTower == 0);
        m_FrameLabel[1].SetActive(dataContainer.IsTower == 1);

        SetCardNode();

        if(deck[0] == null || deck[0].card_param == null)
        {
            m_LeaderSkillLabel.text = string.Empty;
            m_SummaryLabel.text = string.Empty;
        }
        else
        {
            m_LeaderSkillLabel.text = deck[0].card_param.leader_skill_name;
            m_SummaryLabel.text = deck[0].card_param.leader_skill_summary;
        }

        int sp = 0;

        for(int i = 0; i < m_CardSmalls.Count; i++)
        {
            int card_index = i;

            CardSmall target = m_CardSmalls[i];
            System.Action<long> setclick = (dont_use) => { click(card_index); };

            if(deck[i] == null)
            {
                target.Hide(setclick);
            }
            else
            {
                UserDetailCardContainer cont = deck[i].card_param;
                // Here a card is hidden when card_id is 0 or below, a wider test than the -1 check
                // in the other overload.
                if (cont == null || cont.card_id <= 0)
                {
                    target.Hide(setclick);
                }
                else
                {
                    sp += cont.sp;

                    target.gameObject.SetActive(true);

                    int attack_type = 100 + dataContainer.IsTower;
                    if (dataContainer.IsSparring) { attack_type = 102; }//スパーリングなら

                    //view
                    target.ViewPartyDummy(deck[i], attack_type, view, setclick, view);
                    target.ChangeSupportType();
                }
            }

            GameObjectExtensions.SafeGetComponent<UIDragScrollView>(target.gameObject);
        }
    }



}

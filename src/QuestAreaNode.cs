/*
 * Unity component that draws one quest area node: its name, number sprite, frame sprite and at
 * most one of the complete, clear or new markers. The clear and complete icons are created from
 * prefabs under m_Pivot on the first Set and reused after that. StateActive shows or hides the
 * pivot, WaitMove starts a looping bob on the pivot, and StopAnim removes the iTween components
 * that drive it.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson.CalreTo;

public class QuestAreaNode : MonoBehaviour
{
    private const string CompleteAnimation = "quest_complete";
    private const string ClearAnimation = "ani_quest_clear";
    private const string AreaNoSpriteBaseName = "tx_q_quest_quest_stage";

    [SerializeField]
    private UILabel m_AreaName;
    [SerializeField]
    private UISprite m_AreaNo;
    [SerializeField]
    private UISprite m_NewIcon;
    [SerializeField]
    private Animator m_PrefabClearIcon;
    private Animator m_ClearIcon;
    [SerializeField]
    private Animator m_PrefabCompleteIcon;
    private Animator m_CompleteIcon;
    [SerializeField]
    private GameObject m_Pivot;
    [SerializeField]
    private OnClickCallAction m_Button;
    [SerializeField]
    private UISprite m_AreaIconFrame;
    /// <summary>
    /// Set computes this flag from the shown area's quests, and it keeps its value even though the
    /// new icon is hidden again later in Set.
    /// </summary>
    private bool m_IsDispNew;

    public bool IsDispNew { get { return this.m_IsDispNew; } private set { this.m_IsDispNew = value; } }
    /// <summary>
    /// Replaces the button's action, so only the last assigned handler runs.
    /// </summary>
    public System.Action Click { set { this.m_Button.m_Action = value; } }

    public void StateActive(bool flag)
    {
        m_Pivot.SetActive(flag);
    }

    public void Set(QuestAreaContainer area_data, QuestAreaContainer area_data_ex)
    {
        // Created once, parented to the pivot with fixed local offsets; later Set calls reuse the
        // icons.
        if (m_ClearIcon == null)
        {
            m_ClearIcon = Animator.Instantiate(
                    m_PrefabClearIcon
                );
            m_ClearIcon.transform.parent = m_Pivot.transform;
            m_ClearIcon.transform.localScale = Vector3.one;
            m_ClearIcon.transform.localPosition = new Vector3(-88, 28, 0);
        }

        if (m_CompleteIcon == null)
        {
            m_CompleteIcon = Animator.Instantiate(
                    m_PrefabCompleteIcon
                );
            m_CompleteIcon.transform.parent = m_Pivot.transform;
            m_CompleteIcon.transform.localScale = Vector3.one;
            m_CompleteIcon.transform.localPosition = new Vector3(-59, 28, 0);
        }

        QuestAreaContainer area = area_data;
        int difficulty = 0;
        // The hard data is shown instead of the normal data when the normal area is cleared and
        // any hard quest has any disp_clear entry set. Difficulty 1 then selects the boss frame.
        // The break leaves only the inner loop, but later passes just repeat the same assignment.
        if (area_data.isClear() && area_data_ex != null && area_data_ex.quest != null)
        {
            for (int i = 0; i < area_data_ex.quest.Length; ++i)
            {
                for (int j = 0; j < area_data_ex.quest[i].disp_clear.Length; ++j)
                {
                    if (area_data_ex.quest[i].disp_clear[j])
                    {
                        area = area_data_ex;
                        difficulty = 1;
                        break;
                    }
                }
            }
        }

        this.m_AreaName.text = area.area.name;
        // Sprite name is the base name plus the area number, e.g. number 3 gives
        // "tx_q_quest_quest_stage3".
        this.m_AreaNo.spriteName = AreaNoSpriteBaseName + area.area.number.ToString();
        // These icon states are all reset further down, so from this block only m_IsDispNew has a
        // lasting effect.
        if (area.isClear())
        {
            this.m_ClearIcon.gameObject.SetActive(true);
        }
        else
        {
            this.m_ClearIcon.gameObject.SetActive(false);
        }
        this.m_IsDispNew = false;
        this.m_NewIcon.gameObject.SetActive(false);
        for (int i = 0; i < area.quest.Length; i++)
        {
            if (area.quest[i].disp_new == true)
            {
                this.m_IsDispNew = true;
                this.m_NewIcon.gameObject.SetActive(true);
                break;
            }
        }

        if (difficulty == 0)
        {
            this.m_AreaIconFrame.spriteName = "tx_q_quest_quest_icon";
        }
        else
        {
            this.m_AreaIconFrame.spriteName = "tx_q_quest_quest_icon_boss";
        }

        var isNewQuest = false;
        var isClear = false;
        // Indexed by quest position i, so the shown area must hold at most three quests or this
        // throws. Fewer than three quests leaves slots false, so the clear mark is never shown.
        var isDispClear = new bool[3] { false, false, false };
        // Starts true, so an area with no quests counts as complete.
        bool isQuestClear = true;
        for (int i = 0; i < area.quest.Length; i++)
        {
            if (area.quest[i].disp_new == true)
            {
                isNewQuest = true;
            }

            if (area.quest[i].isClear() == false)
            {
                isQuestClear = false;
            }

            for (int j = 0; j < area.quest[i].disp_clear.Length; j++)
            {
                if (area.quest[i].disp_clear[j] == true)
                {
                    isDispClear[i] = true;
                }
            }
        }

        // クリア条件確認.
        if ((isDispClear[0] == true) && (isDispClear[1] == true) && (isDispClear[2] == true))
        {
            isClear = true;
        }

        this.m_CompleteIcon.gameObject.SetActive(false);
        this.m_ClearIcon.gameObject.SetActive(false);
        this.m_NewIcon.gameObject.SetActive(false);

        // Only one marker shows, in priority order: complete, then clear, then new.
        if (isQuestClear == true)
        {
            this.m_CompleteIcon.gameObject.SetActive(true);
            this.m_CompleteIcon.Play(CompleteAnimation);
        }
        else if (isClear == true)
        {
            this.m_ClearIcon.gameObject.SetActive(true);
            this.m_ClearIcon.Play(ClearAnimation);
        }
        else if (isNewQuest == true)
        {
            this.m_NewIcon.gameObject.SetActive(true);
        }
    }

    public void StopAnim()
    {
        // Destroying every iTween on the pivot ends the WaitMove loop. The position is not reset
        // here, but WaitMove sets it back to zero when it restarts.
        var ret = this.m_Pivot.GetComponents<iTween>();

        for (int i = 0; i < ret.Length; ++i)
        {
            Destroy(ret[i]);
        }
    }

    public void WaitMove()
    {
        this.m_Pivot.gameObject.transform.localPosition = Vector3.zero;
        // The pivot moves from 0 up 10 units and back over 1 second, in a linear loop that repeats
        // in local space.
        float sub_y = 10;
        Vector3[] path = new Vector3[3];
        path[0] = Vector3.zero;
        path[1] = new Vector3(0, sub_y);
        path[2] = Vector3.zero;

        var opt = new Hashtable();
        opt.Add("islocal", true);
        opt.Add("path", path);
        opt.Add("movetopath", false);
        opt.Add("time", 1f);
        opt.Add("easetype", iTween.EaseType.linear);
        opt.Add("looptype", iTween.LoopType.loop);

        iTween.MoveTo(m_Pivot.gameObject, opt);
    }
}

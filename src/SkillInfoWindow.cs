/*
 * A popup that shows a leader skill and a friend skill, each with a name and a description. Open
 * loads the prefab and fills its four labels. When the leader flag is false, the layout is
 * rearranged and shrunk. Awake keeps the window hidden until it is filled and wires the close
 * button. Each frame, Update removes a finished alpha tween and lets Escape close the window on
 * Android and in the editors.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfoWindow : PopupStackable
{

    [SerializeField]
    private UISprite m_Frame;

    [SerializeField]
    private OnClickCallAction m_CloseButton;

    [SerializeField]
    private GameObject[] m_Objects;

    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();

    public static SkillInfoWindow Open(string leader_skill_name, string leader_skill_summary, string friend_skill_name, string friend_skill_summary,bool leader=true)
    {
        return load<SkillInfoWindow>("Prefabs/Frontmost/SkillInfoWindow")._Open(leader_skill_name, leader_skill_summary, friend_skill_name, friend_skill_summary, leader);
    }

    private SkillInfoWindow _Open(string leader_skill_name, string leader_skill_summary, string friend_skill_name, string friend_skill_summary,bool leader=true)
    {
        // Only the skill names are stripped of CR and LF characters. The descriptions are shown
        // unchanged. Label order is leader name, friend name, leader description, friend
        // description.
        string leader_skill_name_no_newlines = leader_skill_name;
        string friend_skill_name_no_newlines = friend_skill_name;

        if (leader_skill_name_no_newlines != null)
            leader_skill_name_no_newlines = leader_skill_name_no_newlines.Replace("\r", string.Empty).Replace("\n", string.Empty);

        if (friend_skill_name_no_newlines != null)
            friend_skill_name_no_newlines = friend_skill_name_no_newlines.Replace("\r", string.Empty).Replace("\n", string.Empty);

        m_Labels[0].text = leader_skill_name_no_newlines;
        m_Labels[1].text = friend_skill_name_no_newlines;
        m_Labels[2].text = leader_skill_summary;
        m_Labels[3].text = friend_skill_summary;

        if (!leader)
        {
            // Without a leader, three objects are moved, the fourth is hidden, and the frame
            // shrinks to 502 by 316.
            m_Objects[0].transform.localPosition = new Vector3(0, -100, 0);
            m_Objects[1].transform.localPosition = new Vector3(0, 123, 0);
            m_Objects[2].transform.localPosition = new Vector3(0, 26, 0);
            m_Objects[3].SetActive(false);
            m_Frame.SetDimensions(502, 316);
        }

        appear();

        gameObject.SetActive(true);

        return this;
    }


    private void Awake()
    {
        // Starts inactive so the window is not seen before _Open fills it. The close action plays
        // a tap sound, then closes.
        gameObject.SetActive(false);
        m_CloseButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            close();
        };
    }

    private void EscapeKeyAction()
    {
        // The Escape key only closes the window on Android or in the Windows or macOS editor, and
        // not while the wait icon is moving.
        if (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }

        //送信中は入力受付しない
        if (WaitIcon.IsMoving())
        {
            return;
        }

        //アンドロイドの場合バックボタン
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (m_CloseButton != null && m_CloseButton.m_Action != null)
            {
                m_CloseButton.m_Action();
            }
        }
    }

    /// <summary>
    /// tweanimationが終わったかどうか
    /// </summary>
    private void Update()
    {
        // Once the TweenAlpha is disabled, the frame is marked dirty and the tween is destroyed,
        // so this check stops on later frames.
        TweenAlpha tween_alpha = m_Frame.gameObject.GetComponent<TweenAlpha>();
        if (tween_alpha != null)
        {
            if (!tween_alpha.enabled)
            {
                if (m_Frame != null)
                {
                    m_Frame.SetDirty();
                }
                Destroy(tween_alpha);
            }
        }

        EscapeKeyAction();
    }


    public override void close()
    {
        base.close();
    }
}

/*
 * Fills one guild member row from a ClanMemberContainer, then wires its buttons by comparing the
 * viewer's job with the member's job. A master can change the job of ordinary members and
 * sub-masters, appoint defenders, and remove members. A sub-master can only remove ordinary
 * members. Each action goes through confirmation popups, then a request sent through
 * dataContainer.Cm and Con. On success the returned list is stored with
 * dataContainer.SetClanMemberList and the reload callback given to Set is called. Awake must run
 * before Set, because Set reads the labels that Awake collects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class GuildMemberNode : MonoBehaviour {

    public const string PrefabPath = "Prefabs/MyPage/Guild/GuildMemberNode";

    FaceIcon m_FaceIcon;
    /// <summary>
    /// Set reads this with fixed keys such as "Name" and "JobValue"; a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<string, UILabel> m_Labels;
    /// <summary>
    /// Entries 0 to 2 hold the two job-change actions and the remove action, and entry 3 holds the
    /// defender appointment. Set indexes all four.
    /// </summary>
    [SerializeField] List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
    /// <summary>
    /// SetButtonEnable switches these in pairs (0 and 3, 1 and 4, 2 and 5), and 6 and 7 belong to
    /// the defender appointment. At least eight entries are indexed.
    /// </summary>
    [SerializeField] List<ButtonCollider> m_Button = new List<ButtonCollider>();

    [SerializeField] UISprite m_DoSubMaster;

    /// <summary>
    /// Assigned only for rows that get a remove action; the removal popups and the request read its
    /// name and user_id.
    /// </summary>
    [SerializeField] ClanMemberContainer m_MemberData;
    Action m_Reload;

    [SerializeField] Transform m_View1;
    [SerializeField] Transform m_View2;

    [SerializeField] GameObject m_DefenceObject;

    /// <summary>
    /// 0 shows m_View1; any other value shows m_View2.
    /// </summary>
    public int ViewMode;

    void Awake()
    {
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);         
    }

    public void Set(int my_job, ClanMemberContainer member_data, Action click , Action reload ,int view_mode)
    {
        // The face icon is created on the first Set only, so later calls on the same row reuse it.
        if (m_FaceIcon == null)
        {
            m_FaceIcon = FaceIcon.GetInstance(this.transform);
            m_FaceIcon.transform.localScale = Vector3.one * 1.3f;
            m_FaceIcon.transform.localPosition = new Vector3(-365, 3, 0);
        }
        m_FaceIcon.Set(member_data.leader_card_id, member_data.elementType , member_data.army_type, member_data.upgrade_level);
        m_FaceIcon.m_Depth = 3;

        m_Reload = reload;
        ViewMode = view_mode;
        // ----- テキストセット
        m_Labels["Name"].text = member_data.name;
        m_Labels["JobValue"].text = MyPageData.GetClanJobName(member_data.job_id);

        m_Labels["UserRankValue"].text = member_data.rank.ToString();
        m_Labels["CombatPowerValue"].text = member_data.total_battle_param.ToString();
        m_Labels["GuildRankValue"].text = member_data.cont_order.ToString();
        m_Labels["GuildPointValue"].text = member_data.cont_point.ToString();
        m_Labels["LastLoginValue"].text = SummonUtil.GetLastTime(member_data.time_ago);
        m_Labels["WorkingDaysValue"].text = member_data.joined_date.ToString() + "日";
        m_Labels["DonationValue"].text = member_data.total_equip_point.ToString();
        m_Labels["TotalGuildPointValue"].text = member_data.total_clan_point.ToString();

        // Called with the stored mode so the row opens on the requested view.
        ChangeView(ViewMode);
        // ----- サブ系統の操作を無効に

        m_Click[0].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);};
        // All three actions are first reset to a plain tap sound, so a reused row keeps no
        // callback from an earlier member. The role checks below overwrite the ones that apply.
        m_Click[1].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); };
        m_Click[2].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); };

        // Shared by the job buttons: it confirms with a popup naming the member and the target
        // job, then sends UpdateClanMemberJob. func refers to itself so that the error handler is
        // built from this same request.
        Action<int> change_job = (int job) =>
        {
            new PopupMessage.Builder().setText("[ff0000]" + member_data.name + "[000000]を\n" + "[ff0000]" + MyPageData.GetClanJobName(job) + "[000000]に\n" + "任命しますか？")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (x) =>
            {
                x.delayClose();
                Action func = null;
                func = () =>
                {
                    WaitIcon.Go(0.8f);
                    dataContainer.Cm.setTask(dataContainer.Con.UpdateClanMemberJob(
                            member_data.user_id.ToString(),
                            job,
                            (UpdateClanMemberJobResponse res) =>
                            {
                                WaitIcon.Stop();
                                dataContainer.Cm.finish();
                                Debug.Log("UpdateClanMemberJob Complete.\n");
                                // Code 0 stores the returned list and reloads the view once the
                                // popup closes. RES_CLAN_IN_BATTLE shows that nothing can change
                                // now. Any other code shows no popup.
                                if (res.Rescode == 0)
                                {
                                dataContainer.SetClanMemberList(res.MemberList.ToArray());
                                new PopupMessage.Builder().setTitle("完了").setText("[ff0000]" + MyPageData.GetClanJobName(job) + "[000000]に\n" + "任命しました。")
                                    .addButton(PopupButton.typeClose, (x2) => { x2.close(); m_Reload(); })
                                    .open();
                                }
                                else if (res.Rescode == ServerConst.RES_CLAN_IN_BATTLE)
                                {
                                    new PopupMessage.Builder().setTitle("確認").setText("[ff0000]バトル中のため変更できません。")
                                        .addButton(PopupButton.typeClose, (x2) => { x2.close(); })
                                        .open();
                                }


                            },
                            PopupError.GetHandler(func),
                            () => { },
                            WaitIcon.Progress
                        ));
                };
                func();
            }).open();
        };
        // All buttons start disabled, then each role case enables its set. A sub-master viewing a
        // member gets (false,false,true); a master viewing another master, or any other pairing,
        // keeps all three off.
        SetButtonEnable(false,false,false);
        if (my_job == ServerConst.CLAN_JOB_SUBMASTER)
        {
            if (member_data.job_id == ServerConst.CLAN_JOB_MEMBER)
            {
                SetButtonEnable(false,false,true);

                // Stored just before the remove action is attached, because RemoveMemberSequence
                // reads it later.
                m_MemberData = member_data;
                m_Click[2].m_Action = () => RemoveMemberSequence();
            }
        }
        else if (my_job == ServerConst.CLAN_JOB_MASTER)
        {
            if (member_data.job_id == ServerConst.CLAN_JOB_MEMBER)
            {
                SetButtonEnable(true, true, true);

                // For an ordinary member, button 0 hands over the master job and button 1 makes
                // the member a sub-master.
                m_Click[0].m_Action = () => 
                { 
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(ServerConst.CLAN_JOB_MASTER); 
                };

                m_Click[1].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(ServerConst.CLAN_JOB_SUBMASTER);
                };

                m_MemberData = member_data;
                m_Click[2].m_Action = () => RemoveMemberSequence();
            }
            else if (member_data.job_id == ServerConst.CLAN_JOB_SUBMASTER)
            {
                SetButtonEnable(true, true, true);
                // For a sub-master, button 0 hands over the master job and button 1 returns them
                // to ordinary member.
                m_Click[0].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(ServerConst.CLAN_JOB_MASTER);
                };

                m_Click[1].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(ServerConst.CLAN_JOB_MEMBER); 
                };
                m_MemberData = member_data;
                m_Click[2].m_Action = () => RemoveMemberSequence();
            }
        }

        // The defender marker follows is_defender == 1, and the two defender buttons are shown to
        // a master only.
        m_DefenceObject.SetActive(member_data.is_defender == 1);
        m_Button[6].gameObject.SetActive(my_job == ServerConst.CLAN_JOB_MASTER);
        m_Button[7].gameObject.SetActive(my_job == ServerConst.CLAN_JOB_MASTER);

        // A member who is already defender gets both buttons disabled, and the appointment action
        // is attached only in the other branch.
        if (member_data.is_defender == 1)
        {
            m_Button[6].Set(false);
            m_Button[7].Set(false);
        }
        else
        {
            m_Button[6].Set(true);
            m_Button[7].Set(true);
            m_Click[3].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                new PopupMessage.Builder().setText("[ff0000]" + member_data.name + "[000000]を\n" + "[ff0000]本拠点防衛[000000]に任命しますか？")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, (x) =>
                {
                    x.delayClose();
                    Action func = null;
                    func = () =>
                    {
                        WaitIcon.Go(0.8f);
                        // The flow is the same as change_job: a self-referencing func, the stored
                        // list and a reload on code 0, and a battle notice on RES_CLAN_IN_BATTLE.
                        dataContainer.Cm.setTask(dataContainer.Con.UpdateClanMemberDefender(
                                member_data.user_id.ToString(),
                                (UpdateClanMemberDefenderResponse res) =>
                                {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();
                                    Debug.Log("UpdateClanMemberJob Complete.\n");
                                    if (res.Rescode == 0)
                                    {
                                        dataContainer.SetClanMemberList(res.MemberList.ToArray());
                                        new PopupMessage.Builder().setTitle("完了").setText("[ff0000]本拠点防衛[000000]に\n" + "任命しました。")
                                            .addButton(PopupButton.typeClose, (x2) => { x2.close(); m_Reload(); })
                                            .open();
                                    }else if(res.Rescode == ServerConst.RES_CLAN_IN_BATTLE)
                                    {
                                        new PopupMessage.Builder().setTitle("確認").setText("[ff0000]バトル中のため変更できません。")
                                            .addButton(PopupButton.typeClose, (x2) => { x2.close();})
                                            .open();
                                    }

                                },
                                PopupError.GetHandler(func),
                                () => { },
                                WaitIcon.Progress
                            ));
                    };
                    func();
                }).open();
              };
        }

        if(member_data.job_id == ServerConst.CLAN_JOB_SUBMASTER)
        {
            // The sprite shows dismissal for a sub-master and appointment for everyone else.
            m_DoSubMaster.spriteName = "tx_g_member_btn_dismissal";
        }else
        {
            m_DoSubMaster.spriteName = "tx_g_member_btn_appoin";
        }

        // Tapping the face runs the caller's click action, which can be null.
        m_FaceIcon.Click = click;

        // 領土戦をしていなくてサブマスの領土防衛の設定を解除
        if (dataContainer.GvgStateInfo == null || dataContainer.GvgStateInfo.gvg_type != 1)
        {
            // This runs last, so it overrides the defender visibility set above whenever
            // GvgStateInfo is null or its gvg_type is not 1.
            m_DefenceObject.SetActive(false);
            m_Button[6].gameObject.SetActive(false);
            m_Button[7].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each flag drives two buttons: master drives 0 and 3, sub drives 1 and 4, remove drives 2 and
    /// 5.
    /// </summary>
    void SetButtonEnable(bool master_button, bool sub_button, bool remove_button)
    {
        m_Button[0].Set(master_button);
        m_Button[3].Set(master_button);

        m_Button[1].Set(sub_button);
        m_Button[4].Set(sub_button);

        m_Button[2].Set(remove_button);
        m_Button[5].Set(remove_button);
    }

    //除名以来を通知
    void RemoveMemberSequence()
    {
        // Removal needs two confirmations. Window1 names the member, Window2 asks again, and only
        // Window2's Yes calls RemoveMember.
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        RemoveMemberCheckWindow1();
    }

    void RemoveMemberCheckWindow1()
    {
        string mes = m_MemberData.name + "をギルドから除名しますか？";
        new PopupMessage.Builder()
            .setText(mes)
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (x) => {
                // The second popup is opened before the first one closes.
                RemoveMemberCheckWindow2();
                x.close();})
            .open();
    }

    void RemoveMemberCheckWindow2()
    {
        string mes = "本当によろしいですか？";
        new PopupMessage.Builder()
            .setText(mes)
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (x) => {
                RemoveMember();
                x.close();})
            .open();
    }

    void RemoveMember()
    {
        WaitIcon.Go(0.8f);
        // The user id is sent as a string with a fixed second argument of 1. The error handler is
        // built from this same method, as the job and defender requests use their own func.
        dataContainer.Cm.setTask(dataContainer.Con.RemoveClanMember(
            m_MemberData.user_id.ToString(),
            1,
            (RemoveClanMemberResponse removeClanMemberRes) =>
            {
                Debug.Log("RemoveClanMember Complete.\n");
                dataContainer.Cm.finish();
                WaitIcon.Stop();
                // This default stays for any result code not matched below.
                string message = "通信に失敗しました。";
                if (removeClanMemberRes.Rescode == 0)
                {
                    // A null list leaves the stored member list unchanged; the name and the reload
                    // still run.
                    if (removeClanMemberRes.MemberList != null)
                    {
                        dataContainer.SetClanMemberList(removeClanMemberRes.MemberList.ToArray());
                    }
                    message = m_MemberData.name + "を除名しました。";
                    if (m_Reload != null)
                        m_Reload();
                }
                else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_BATTLE)
                    message = "ギルドバトル開催中は脱退させる事ができません。";
                else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT)
                    message = "ギルドバトルイベント開催中は脱退させる事ができません。";
                else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_RAID_EVENT)
                    message = "討伐イベント開催中は脱退させることができません。";
                else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_GVG_TOURNAMENT)
                    message = "トーナメント参加中は脱退させることができません。";
                // A result popup opens for every response, whether it succeeded or not.
                new PopupMessage.Builder()
                    .setText(message)
                    .addButton(PopupButton.typeOk)
                    .open();
            },
            PopupError.GetHandler(RemoveMember),
            () => { },
            WaitIcon.Progress    //ローディング中の表示
        ));
    }

    /// <summary>
    /// Stores the mode first, so a later Set that reads ViewMode sees this choice.
    /// </summary>
    public void ChangeView(int view_mode)
    {
        ViewMode = view_mode;
        m_View1.gameObject.SetActive(ViewMode == 0);
        m_View2.gameObject.SetActive(!(ViewMode == 0));
    }
}

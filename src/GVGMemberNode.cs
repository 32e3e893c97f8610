/*
 * Shows one guild-battle member row with name, card stats and leader face icon. For allies it adds
 * a help button that asks for confirmation and then sends a support answer to the server. Answer
 * state is read from and written to dataContainer by chat_id, so rebuilt rows keep the same label
 * and button state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GVGMemberNode : MonoBehaviour
{
    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();
    [SerializeField]
    private FaceIcon m_Prefab;
    private FaceIcon m_FaceIcon;
    [SerializeField]
    private UISprite m_HelpButtonImage;
    [SerializeField]
    private ButtonCollider m_HelpButtonCollider;
    [SerializeField]
    private OnClickCallAction m_HelpButton;

    static Action exa;

    public void Set(LitJson.CalreTo.GvgMapAttackContainer data, bool ally = false)
    {
        // The face icon is created on the first Set and reused when the row is set again.
        if (m_FaceIcon == null)
        {
            m_FaceIcon = Instantiate(m_Prefab);
            m_FaceIcon.transform.parent = this.transform;
            m_FaceIcon.transform.localScale = Vector3.one;
            m_FaceIcon.transform.localPosition = new Vector3(-218, 0, 0);
            m_FaceIcon.m_Depth = 3;
        }
        if (ally)
        {
            m_HelpButton.m_Action = delegate {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Helping costs 1 LP, so below 1.0 hp only an explanatory popup opens and no
                // request is made.
                if (dataContainer.UserBase.hp < 1.0f)
                {
                    new PopupMessage.Builder()
                        .setText("LPが不足しているので救援する事ができません。\n救援にはLPが1必要です。")
                        .addButton(PopupButton.typeOk, delegate(PopupMessage x) {
                            x.close();
                        })
                        .open();
                }
                else
                {
                    // yes_act is declared before assignment so the delegate can pass itself to
                    // PopupError.GetHandler.
                    Action yes_act = null;
                    yes_act = delegate {
                        WaitIcon.Go();
                        dataContainer.Cm.setTask(dataContainer.Con.AnswerForGvgSupport(data.chat_id, delegate(CalreTo.LordeNo.AnswerForGvgSupportResponse res)
                        {
                            // The task is finished and the wait icon stopped before the result
                            // code is examined, so each response code ends the busy state.
                            dataContainer.Cm.finish();
                            WaitIcon.Stop();
                            Debug.Log("AnswerForGvgSupport Complete.\n");
                            string text = string.Empty;
                            switch (res.Rescode)
                            {
                                // Success marks chat_id answered, shows the answered label, picks
                                // the reward text by which of GetMoney and GetTicket is not -1,
                                // and stores the first returned UserBase.
                                case 0:
                                    dataContainer.SetHelpAnswered(data.chat_id);
                                    this.SetAnswered();
                                    if(res.GetMoney != -1) {
                                        text = "救援を送りました。\n救援報酬としてユニとポイントを獲得しました。";
                                    } else if(res.GetTicket != -1) {
                                        text = "救援を送りました。\n救援報酬としてチケットとポイントを獲得しました。";
                                    } else {
                                        text = "救援を送りました。";
                                    }
                                    dataContainer.SetUserBase(res.UserBase[0]);
                                    break;
                                // Already-answered and already-cleared both disable the button but
                                // record opposite states, so a later Set keeps it disabled either
                                // way, with the answered label only in the answered case.
                                case ServerConst.GVG_ANSEWER_SUPPORT_ANSWERD:
                                    text = "すでに救援を送っています。";
                                    m_HelpButtonCollider.Set(false);
                                    dataContainer.SetHelpAnswered(data.chat_id);
                                    break;
                                case ServerConst.GVG_ANSEWER_SUPPORT_CLEARED:
                                    text = "すでにバトルは終了しています。";
                                    m_HelpButtonCollider.Set(false);
                                    dataContainer.SetHelpNotAnswered(data.chat_id);
                                    break;
                                // Nothing is recorded here, so a later Set re-enables the button
                                // unless chat_id is marked otherwise.
                                case ServerConst.GVG_NO_PRIVILEGE:
                                    text = "ギルドバトル開始時に\nギルドに所属していなかったため\n救援を送ることができません。";
                                    m_HelpButtonCollider.Set(false);
                                    break;
                                default:
                                    text = "通信に失敗しました。";
                            break;
                            }
                            new PopupMessage.Builder()
                                .setText(text)
                                .addButton(PopupButton.typeOk, delegate(PopupMessage x) {
                                    x.close();
                                })
                                .open();
                        }, PopupError.GetHandler(yes_act)));
                    };
                    new PopupMessage.Builder()
                        .setText("[FF0000]LP[-][000000]を[-][FF0000]1[-][000000]消費して[-]\n[FF0000]" + data.name + "[-][000000]さんに救援を送りますか？[-]")
                        .addButton(PopupButton.typeNo, delegate(PopupMessage x) {
                            x.close();
                        })
                        .addButton(PopupButton.typeYes, delegate(PopupMessage x) {
                            x.close();
                            yes_act();
                        })
                        .open();
                }
            };
            m_HelpButton.gameObject.SetActive(true);
        }
        else
        {
            // Non-allies get an empty action and a hidden button, so a reused row never keeps an
            // ally's handler.
            m_HelpButton.m_Action = delegate { 
               
            };
            m_HelpButton.gameObject.SetActive(false);
        }
        m_Labels[0].text = data.name;
        m_Labels[1].text = data.card_hp.ToString();
        m_Labels[2].text = data.card_atk.ToString();
        m_Labels[3].text = data.card_def.ToString();
        m_Labels[4].text = data.card_level.ToString();
        // Answered rows show label 5 and lock the button; rows recorded as not answered lock it
        // without the label; all others enable it.
        if (dataContainer.IsHelpAnswered(data.chat_id))
        {
            SetAnswered();
        }
        else if(dataContainer.IsHelpNotAnswered(data.chat_id)) {
            m_Labels[5].gameObject.SetActive(false);
            m_HelpButtonCollider.Set(false);
        }
        else
        {
            m_Labels[5].gameObject.SetActive(false);
            m_HelpButtonCollider.Set(true);
        }
        m_FaceIcon.Set(data.leader_card_id, data.elementType, data.army_type, data.upgrade_level, -1, false);
    }
    /// <summary>
    /// Label 5 marks the row as already helped, and the collider is turned off so the button cannot
    /// be pressed again.
    /// </summary>
    void SetAnswered()
    {
        m_Labels[5].gameObject.SetActive(true);
        m_HelpButtonCollider.Set(false);
    }
}

/*
 * Drives the guild chat screen on top of the shared chat table, using chat type 1 and the clan id
 * as the place id. The send button only stores the confirmed text in mSendText, and the base
 * class's LateUpdate posts it on a later frame. The battle button asks the server for a sparring
 * deck and opens FriendBattleWindow, which hands its message back through SetSendMessage so that
 * it goes out as a friend battle post. Begin builds the table only when the player is in a clan,
 * and Terminate hides the screen and prepares resume state before releasing the table.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

// ギルドチャット用 ChatTableView継承
public class ChatMenuGuild : ChatTableView
{
    protected override int cGetChatType
    {
        get
        {
            return 1;
        }
    }

    protected override long cPlaceId
    {
        get
        {
            return dataContainer.UserBase.clan_id;
        }
    }

    protected override bool cIsHelp
    {
        get
        {
            return false;
        }
    }

    [SerializeField] ChatWindow m_ChatWindow;
    [SerializeField] GameObject m_pivotGuildIsNotSelected;
    [SerializeField] GameObject m_pivotTable;
    [SerializeField] OnClickCallAction m_buttonSendChat;
    [SerializeField] OnClickCallAction m_buttonBattle;

    [SerializeField] GameObject m_StampNew;

    void Awake()
    {
        this.gameObject.SetActive(false);

        // Blank or whitespace-only input does nothing, and a confirmed message is not sent here
        // but left in mSendText for the polling loop.
        m_buttonSendChat.m_Action = delegate
        {
            if (!string.IsNullOrEmpty(m_inputChat.value) && 0 < m_inputChat.value.Trim().Length)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                var title = "投稿確認";
                var desc = "以下のメッセージを送信しますか？";

                new PopupInputReadonly.Builder()
                    .setTitle(title)
                    .setDesc(desc)
                    .setText(m_inputChat.value)
                    .addButton(PopupButton.typeNo, null)
                    .addButton(PopupButton.typeYes, _ =>
                    {
                        _.close();

                        mSendText = m_inputChat.value;
                    })
                    .open();
            }
        };


        m_buttonBattle.m_Action = delegate
        {
            // act is declared before it is assigned so the request can pass itself to
            // PopupError.GetHandler.
            Action act = null;
            act = delegate
            {
                WaitIcon.Go(0.8f);

                dataContainer.Cm.setTask(
                    dataContainer.Con.ConfirmSparring(
                    (ConfirmSparringResponse res) =>
                    {
                        WaitIcon.Stop();

                        // Only the first deck in the response is shown, with the server's default
                        // message as the prefilled text.
                        FriendBattleWindow.Open(this, res.Deck[0].deck_list, res.DefaultMsg);

                    },
                    PopupError.GetHandler(act),
                    () =>
                    {
                    },
                    WaitIcon.Progress
                    ));
            };
            act();
        };
    }

    public override void Begin()
    {
        //戻るコールバック設定
        ChatMenu.GetInstance().SetCloseAction = delegate
        {
            // Leaving chat closes the page stack when chat was the last transition and steps back
            // one page otherwise; Prev makes the same choice.
            if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" || MyPageTransControl.Instance.LastTransCode == "GuildChatMenu")
            {
                MyPageTransControl.Instance.Close();
            }
            else
            {
                MyPageTransControl.Instance.Back();
            }
        };

        this.gameObject.SetActive(true);
        //最初にクランボタンを有効にしておく
        m_ChatWindow.SetButton(0);

        var joinedClan = dataContainer.IsJoinedClan();
        m_pivotGuildIsNotSelected.SetActive(!joinedClan);
        m_pivotTable.SetActive(joinedClan);

        // Without a clan the battle button is greyed and its collider disabled so it cannot be
        // tapped, and no table is built.
        if (joinedClan)
        {
            initTable();
            clearTable();

            m_buttonBattle.GetComponent<UISprite>().color = Color.white;
            m_buttonBattle.GetComponent<Collider>().enabled = true;
        }
        else
        {
            m_buttonBattle.GetComponent<UISprite>().color = Color.gray;
            m_buttonBattle.GetComponent<Collider>().enabled = false;
        }
        
        if (false == MyPageTutorialData.Get(MyPageTutorialData.TutorialType.ChatTop))
        {
            MyPageTutorialManager.Set(
                MyPageTutorialManager.Type.Chat,
                () =>
                {
                    MyPageTutorialData.Set(MyPageTutorialData.TutorialType.ChatTop, true);
                }
            );
        }
    }

    public override void Terminate()
    {
        this.gameObject.SetActive(false);
        // Resume state is prepared before the table is released, and the first-fetch branch of
        // LateUpdate checks it to resume instead of fetching afresh.
        prepareResume();

        releaseTable();
    }

    public override bool Prev()
    {
        // While an alert window is open the back request is refused by returning false.
        if(ChatMenu.GetInstance().IsOpenAlretMessageWindow() == true)
        {
            return false;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

        if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" || MyPageTransControl.Instance.LastTransCode == "GuildChatMenu")
        {
            MyPageTransControl.Instance.Close();
        }
        else
        {
            MyPageTransControl.Instance.Back();
        }

        return true;
    }

    public void SetSendMessage(string _text)
    {
        // Setting mFriendBattle makes the next pending send go through sendChatFriendBattle
        // instead of sendChat.
        mFriendBattle = true;
        mSendText = _text;
    }

    void Update()
    {
        m_StampNew.SetActive(cIsNewStamp);
    }
}

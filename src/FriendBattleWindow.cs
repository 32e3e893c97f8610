/*
 * Shows the friend battle popup: it prefills a message, lays out four cards from a sparring deck
 * and, once the player confirms, closes and passes the text back to the guild chat screen, which
 * sends it as a friend battle post. Open loads the prefab and _Open fills it, so the view and its
 * button actions are set again on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class FriendBattleWindow : PopupStackable
{
    Dictionary<string, OnClickCallAction> m_Buttons;
    FriendBattleWindow m_Window;

    [SerializeField] UIInput m_inputChat;
    System.Action m_CloseAction;

    [SerializeField]
    private UILabel m_Count;

    //デッキ
    [SerializeField]
    protected Transform m_DeckPivot;
    DuelCardSmall[] m_Deck;

    ChatMenuGuild m_Cmg;

    void Awake()
    {
        // Buttons are kept in a map keyed by name strings, which _Open indexes with "CreateButton"
        // and "ChancelButton".
        m_Buttons = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
        m_Window = this;

        m_CloseAction = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            close();
        };

        gameObject.SetActive(false);
    }

    private void EscapeKeyAction()
    {
        // The Escape key closes the window only on Android and in the Windows and macOS editors,
        // and is ignored while the wait icon is moving.
        if (Application.platform != RuntimePlatform.Android
         && Application.platform != RuntimePlatform.WindowsEditor
         && Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }

        if (WaitIcon.IsMoving())
        {
            return;
        }

        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        m_CloseAction();
    }

    void Update()
    {
        EscapeKeyAction();

        // Rebuilt every frame, so the count follows each keystroke.
        m_Count.text = "（" + m_inputChat.value.Length + "文字/最大25文字）";
    }



    static public void Open(ChatMenuGuild _chat, TowerDeckContainer[] _deck,string _def)
    {
        load<FriendBattleWindow>(
            "Prefabs/MyPage/ChatMenu/FriendBattleWindow"
        )._Open(_chat, _deck,_def);
    }

    void _Open(ChatMenuGuild _chat, TowerDeckContainer[] _deck,string _def)
    {
        m_Cmg = _chat;


        m_inputChat.value = _def;
        //デッキ
        UserDetailCardContainer[] cards = new UserDetailCardContainer[4] { 
                    _deck[0].card_param , _deck[1].card_param, _deck[2].card_param, _deck[3].card_param };
        // The cards array needs at least four deck entries and uses only their card_param; the
        // four card views are created once under m_DeckPivot and reused on later opens, each
        // hidden before it is refilled.
        if (m_Deck == null)
        {
            m_Deck = new DuelCardSmall[4];
            for (var i = 0; i < 4; ++i)
            {
                m_Deck[i] = DuelCardSmall.GetInstance(m_DeckPivot);
                m_Deck[i].Hide(null);
            }
        }
        for (var i = 0; i < cards.Length; ++i)
        {
            m_Deck[i].Hide(null);
            UserDetailCardContainer _udc = cards[i];
            // Only the first card gets the third ViewUnit flag set.
            m_Deck[i].ViewUnit(_udc, null, i == 0, false);
        }



        appear(null);
        m_Buttons["CreateButton"].m_Action = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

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
                        m_Window.close();
                        // The window closes before the text is handed over; SetSendMessage only
                        // queues it, and the chat table posts it on a later frame.
                        m_Cmg.SetSendMessage(m_inputChat.value);
                    })
                    .open();
            }
        };
        m_Buttons["ChancelButton"].m_Action = delegate
        {
            m_CloseAction();
        };

        gameObject.SetActive(true);
    }

}

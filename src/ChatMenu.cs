/*
 * Runs the chat screen as a singleton menu. Initialize activates the object and chat window,
 * raises dataContainer.m_isChat, silences the voice of each gacha menu that already exists, and
 * opens one entry of m_Menu picked from the tutorial state, MyChatType or Global.MainChatMenuTab.
 * Terminate lets those voices play again, and End lowers the flag and hides the window. Awake
 * hides the object and binds the first five link buttons to screen transitions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChatMenu : MenuBaseManagerSingleton<ChatMenu>
{
	[SerializeField]
	private OnClickCallAction m_CloseButton;

	[SerializeField]
	private GameObject m_ChatWindow;

	/// <summary>
	/// Initialize casts these values to int and uses them as indexes into m_Menu, so the list must
	/// keep this order: GUILD_LOG is 0 and ROOM_CREATE is 5. NONE is never used as an index; it
	/// makes Initialize use Global.MainChatMenuTab instead.
	/// </summary>
	public enum CHAT_TYPE
	{
		GUILD_LOG,			//ギルドチャット
		GUILD_HELP,			//ギルドヘルプチャット
		GUILD_BATTLELOG,	//ギルドバトルログ
		ROOM_LOG,			//部屋チャット
		ROOM_LIST,			//部屋一覧
		ROOM_CREATE,		//部屋作成
		NONE				//なし
	};

    private Action m_PrevEscapeKeyAction;

    public static ChatMenu GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Manager/ChatManager");
	}
	
	[SerializeField]
	private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();	//リンクボタン

	[SerializeField]
	private List<MenuBase> m_Menu = new List<MenuBase>(); //メニュー配列

	//=========================================================================
	//リファレンス
	//=========================================================================
	CHAT_TYPE MyChatType = CHAT_TYPE.NONE;

	//メニューを開く時のタイプ
	public void SetOpenMenu(CHAT_TYPE type)
	{
		// Only the next Initialize reads this, and Initialize does not reset it, so the chosen tab
		// is reused on later openings until it is set again.
		MyChatType = type;
	}

	public bool IsOpenAlretMessageWindow()
	{
		//ポップアップが開いているか
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}

		//なし
		return false;
	}

	//閉じるを押した時のアクション
	public Action SetCloseAction
	{
		set
		{
			// Each assignment replaces the previous button action, and the wrapper plays the
			// cancel sound before the given action.
			m_CloseButton.m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				value();
			};
		}
	}

	public override void Initialize()
	{
        //有効化
		gameObject.SetActive(true);
		m_ChatWindow.SetActive(true);

		dataContainer.m_isChat = true;

        //レアガチャのボイス停止
        if (LotoMenuRare2.hasInstance)
        {
            // Each gacha menu is touched only if hasInstance reports one. The parameterless
            // GetInstance of these menus also resets their start gacha ID to -1.
            LotoMenuRare2.GetInstance().StopVoice();
        }

        //イベントガチャのボイス停止
        if (LotoMenuEvent2.hasInstance)
        {
            LotoMenuEvent2.GetInstance().StopVoice();
        }
        //キラーガチャのボイス停止
        if (LotoMenuKiller2.hasInstance)
        {
            LotoMenuKiller2.GetInstance().StopVoice();
        }

		// While the ChatTop tutorial flag is unset and no tutorial is running, the menu stack is
		// cleared and m_Menu[0] always opens, whatever MyChatType holds.
		if (!MyPageTutorialData.Get (MyPageTutorialData.TutorialType.ChatTop) && !MyPageTutorialManager.IsTutorial ()) 
		{
			MenuClear();
			SetOpenMenu (m_Menu [0], true);
		} 
		else if(MyChatType == CHAT_TYPE.NONE)
		{
			SetOpenMenu (m_Menu [Global.MainChatMenuTab], true);
		}
		else
		{
			// For example, ROOM_LIST (4) opens m_Menu[4].
			SetOpenMenu (m_Menu [(int)MyChatType], true);
		}
			
		base.Initialize();
	}
	
	public override void Terminate()
	{
		base.Terminate();

        //レアガチャのボイス再生
        if (LotoMenuRare2.hasInstance)
        {
            // Voices resume only after base.Terminate has run, mirroring the stops in Initialize.
            LotoMenuRare2.GetInstance().PlayVoice();
        }
        //イベントガチャのボイス再生
        if (LotoMenuEvent2.hasInstance)
        {
            LotoMenuEvent2.GetInstance().PlayVoice();
        }
        //キラーボイスの再生
        if (LotoMenuKiller2.hasInstance)
        {
            LotoMenuKiller2.GetInstance().PlayVoice();
        }
	}

	public override void End()
	{
		dataContainer.m_isChat = false;
		
		//無効化
		m_ChatWindow.SetActive(false);
		
		base.End();
	}
	
	/////////////////////////////////////////////////////
	// MonoBehavior methods
	/////////////////////////////////////////////////////
	
	// Use this for initialization
    protected override void Awake()
	{
		base.Awake();
        //最初は表示させておかず
        gameObject.SetActive(false);

		// Button index to screen: 0 guild chat, 1 guild help, 2 guild battle log, 3 chat room, 4
		// room list.
		m_Clicks [0].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GuildChatMenu");
		};

		m_Clicks[1].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GuildHelpChatMenu");
		};

		m_Clicks[2].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GuildBattleLogMenu");
		};

		m_Clicks[3].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ChatRoomMenu");
		};

		m_Clicks[4].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ChatRoomListMenu");
		};
	}
}

/*
 * Shows the guild's help chat as a table view tied to the player's clan. Begin sets the close
 * action, shows either the no-guild panel or the table, and builds the table only for a clan
 * member. Terminate hides the view, calls prepareResume and then releases the table. Back presses
 * are refused while an alert window is open.
 */
using UnityEngine;

// ギルド救援チャット用 ChatTableView継承
// ギルドバトル中の救援要請が流れ、各投稿の救援ボタンから救援を送る(BasicPost, ChatTableViewBase)
public class ChatMenuGuildHelp : ChatTableView
{
	/// <summary>
	/// 2 selects the guild help log.
	/// </summary>
	protected override int cGetChatType { get { return 2; } }

	/// <summary>
	/// The log is looked up by the player's own clan id.
	/// </summary>
	protected override long cPlaceId { get { return dataContainer.UserBase.clan_id; } }

	protected override bool cIsHelp { get { return true; } }

	[SerializeField] ChatWindow m_ChatWindow;
	[SerializeField] GameObject m_pivotGuildIsNotSelected;
	[SerializeField] GameObject m_pivotTable;

	void Awake()
	{
		// Begin までは非表示
		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		//戻るコールバック設定
		ChatMenu.GetInstance().SetCloseAction = delegate
		{
			// When the last transition code is ChatMenu or GuildHelpChatMenu, closing ends the
			// whole page transition; from anywhere else it steps back one screen.
			if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" || MyPageTransControl.Instance.LastTransCode == "GuildHelpChatMenu")
			{
				MyPageTransControl.Instance.Close();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		this.gameObject.SetActive(true);
		m_ChatWindow.SetButton(1);

		//	所属ギルド有無でテーブル表示切替え
		var joinedClan = dataContainer.IsJoinedClan();
		m_pivotGuildIsNotSelected.SetActive(!joinedClan);
		m_pivotTable.SetActive(joinedClan);
		// For a clan member, initTable runs before clearTable; with no clan neither runs and only
		// the no-guild panel shows.
		if (joinedClan)
		{
			initTable();
			clearTable();
		}
	}

	public override void Terminate()
	{
		this.gameObject.SetActive(false);

		// prepareResume is called while the table is still held, and releaseTable comes last.
		prepareResume();
		releaseTable();
	}

	public override bool Prev()
	{
		// Returning false leaves the back press unhandled and plays no sound.
		if(ChatMenu.GetInstance().IsOpenAlretMessageWindow() == true)
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" || MyPageTransControl.Instance.LastTransCode == "GuildHelpChatMenu")
		{
			MyPageTransControl.Instance.Close();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}

		return true;
	}
}

/*
 * Shows the guild battle log as a chat menu tab, reusing the log table base with chat type 3 and
 * the player's clan id as the place. Begin sets a close action, shows the object and either
 * prepares an empty table or a no-guild panel; Terminate hides it and releases the table.
 */
using UnityEngine;

/// <summary>
/// ギルド戦ログ.
/// </summary> 
public class ChatMenuBattleLog : LogTableView {
	#region SerializeField
	// ----------------------------------------
	// SerializeField

	[SerializeField]
	private ChatWindow m_ChatWindow;
	[SerializeField]
	private GameObject m_pivotGuildIsNotSelected;
	[SerializeField]
	private GameObject m_pivotTable;
	#endregion

	protected override int cGetChatType { get { return 3; } }

	/// <summary>
	/// Read each time it is accessed, so it follows the current clan.
	/// </summary>
	protected override long cPlaceId { get { return dataContainer.UserBase.clan_id; } }

	protected override bool cIsHelp { get { return false; } }
	
	// ==============================================================
	// Unity event functions
	
	private void Awake()
	{
		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	// ==============================================================
	// 基底クラスオーバーライド

	public override void Begin()
	{
		// Opened from chat or battle-log transitions, closing ends the whole transition; otherwise
		// it steps back one screen, as Prev does.
		ChatMenu.GetInstance().SetCloseAction = () => {
			if(	MyPageTransControl.Instance.LastTransCode == "ChatMenu"
				|| MyPageTransControl.Instance.LastTransCode == "GuildBattleLogMenu" )
			{
				MyPageTransControl.Instance.Close();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		this.gameObject.SetActive(true);
	
		m_ChatWindow.SetButton(2);

		//	所属ギルド有無でテーブル表示切替え
		if(dataContainer.IsJoinedClan())
		{
			m_pivotGuildIsNotSelected.SetActive(false);
			m_pivotTable.SetActive(true);

			initTable();
			clearTable();
		}
		else
		{
			// Without a clan, no table is set up.
			m_pivotGuildIsNotSelected.SetActive(true);
			m_pivotTable.SetActive(false);
		}
	}

	public override void Terminate()
	{
		this.gameObject.SetActive(false);

		releaseTable();
	}

	public override bool Prev()
	{
		// While an alert window is open, nothing plays or navigates and false is returned.
		if(ChatMenu.GetInstance().IsOpenAlretMessageWindow()) {return false;}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if(	MyPageTransControl.Instance.LastTransCode == "ChatMenu"
			|| MyPageTransControl.Instance.LastTransCode == "GuildBattleLogMenu" )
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

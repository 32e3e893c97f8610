//
// チャットメニュー ルーム画面
//
using System;
using UnityEngine;


/// <summary>
/// Drives the chat room screen: Awake hides it and wires the send button to a confirmation popup,
/// Begin shows the selected room's table or a placeholder, roomIsDeleted and Terminate release the
/// table, and Prev or the close action leave the screen. The state hangs on
/// dataContainer.ChatRoomId, where -1 means no room and ChatRoomIdDeleted a removed one. Update
/// refreshes the new-stamp marker every frame.
/// </summary>
public class ChatMenuRoom : ChatTableView
{
	/// <summary>
	/// Stored in dataContainer.ChatRoomId by roomIsDeleted so that a later Begin shows the deleted
	/// pivot instead of the table.
	/// </summary>
	public const long ChatRoomIdDeleted = -2;

	[SerializeField] ChatWindow m_ChatWindow;
	[SerializeField] ChatMenuRoomList m_ChatMenuRoomList;
	[SerializeField] GameObject m_pivotRoomIsDeleted;//ルーム削除
	[SerializeField] GameObject m_pivotRoomIsNotSelected;//ルーム未選択
	[SerializeField] GameObject m_pivotTable;
	[SerializeField] UISprite m_imageRoomType;
	[SerializeField] UILabel m_labelRoomName;
	[SerializeField] OnClickCallAction m_buttonSendChat;
	[SerializeField]
	GameObject m_StampNew;
	public bool m_IsFirstRoomIn = false;

	protected override int cGetChatType { get { return 0; } }
	protected override long cPlaceId { get { return dataContainer.ChatRoomId; } }
	protected override bool cIsHelp { get { return false; } }
	
	void	Awake()
	{
		this.gameObject.SetActive(false);

		m_buttonSendChat.m_Action = () => 
		{
			// Whitespace-only input is ignored; for example "  " trims to length 0, so no popup
			// opens.
			if(string.IsNullOrEmpty(m_inputChat.value) == false && 0 < m_inputChat.value.Trim().Length)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				new PopupInputReadonly.Builder()
					.setTitle("投稿確認")
					.setDesc("以下のメッセージを送信しますか？")
					.setText(m_inputChat.value)
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (PopupInputReadonly popup) => {
						popup.close();
						// The text is handed over through mSendText only after the user confirms;
						// choosing No leaves it unsent.
						mSendText = m_inputChat.value;
					})
					.open();
				return;
			}
		};
	}
	
	override public void	Begin()
	{
		ChatMenu.GetInstance().SetCloseAction = () => {
			// Reached directly as ChatMenu or ChatRoomMenu, the whole transition closes; otherwise
			// it goes back one screen. Prev keeps the same rule.
			if( MyPageTransControl.Instance.LastTransCode=="ChatMenu" || MyPageTransControl.Instance.LastTransCode == "ChatRoomMenu" ){
				MyPageTransControl.Instance.Close();
			}
			else {
				MyPageTransControl.Instance.Back();
			}
		};
		this.gameObject.SetActive(true);

		// Window設定
		m_ChatWindow.SetButton( 3 );

		// ルーム選択状態セット
		if(dataContainer.ChatRoomId != -1 && dataContainer.ChatRoomId != ChatRoomIdDeleted)
		{
			m_pivotRoomIsDeleted.SetActive(false);
			m_pivotRoomIsNotSelected.SetActive(false);
			m_pivotTable.SetActive(true);

			switch(dataContainer.ChatRoomType)
			{
			default:	m_imageRoomType.spriteName	= "tx_c_ch_roomsetting_icon_zatugaku";		break;
			case 1:		m_imageRoomType.spriteName	= "tx_c_ch_roomsetting_icon_senyuu";		break;
			case 2:		m_imageRoomType.spriteName	= "tx_c_ch_roomsetting_icon_situmon";		break;
			case 3:		m_imageRoomType.spriteName	= "tx_c_ch_roomsetting_icon_youbou";	break;
			}
			m_labelRoomName.text	= dataContainer.ChatRoomName;

			initTable();
			clearTable();
		}
		else
		{
			m_pivotRoomIsDeleted.SetActive(dataContainer.ChatRoomId == ChatRoomIdDeleted);
			// Any other id reaching this branch, such as -1, shows the not-selected pivot.
			m_pivotRoomIsNotSelected.SetActive(!(dataContainer.ChatRoomId == ChatRoomIdDeleted));
			m_pivotTable.SetActive(false);
		}

		if (m_IsFirstRoomIn) {
			// Cleared before the popup opens, so the joined message appears once per setting of
			// the flag.
			m_IsFirstRoomIn = false;
			new PopupMessage.Builder()
				.setText("ルームに参加しました。")
				.addButton( PopupButton.typeOk, null )
				.open();
		}
	}
	
	protected override void	roomIsDeleted()
	{
		dataContainer.ChatRoomId	= ChatRoomIdDeleted;
		releaseTable();

		m_pivotRoomIsDeleted.SetActive(true);
		m_pivotRoomIsNotSelected.SetActive(false);
		m_pivotTable.SetActive(false);
	}
	
	override public void	Terminate()
	{
		this.gameObject.SetActive(false);

		prepareResume();
		releaseTable();
	}
	
	override public bool	Prev()
	{
		// While an alert window is open, back is refused by returning false and no sound plays.
		if(ChatMenu.GetInstance().IsOpenAlretMessageWindow() == true)
		{
			return false;
		}
		
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if( MyPageTransControl.Instance.LastTransCode=="ChatMenu" || MyPageTransControl.Instance.LastTransCode == "ChatRoomMenu" ){
			MyPageTransControl.Instance.Close();
		}
		else {
			MyPageTransControl.Instance.Back();
		}
		return	true;
	}

	void Update() {
		// Reads cIsNewStamp every frame, so the marker follows it without explicit refresh calls.
		m_StampNew.SetActive(cIsNewStamp);
	}
}

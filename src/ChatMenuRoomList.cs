//
// チャットメニュー ルーム一覧画面
//
using System;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

// みんなが作ったルームを GetChatRoom で一覧し(キーワード検索可)、選んだルームに参加する。
// 自分のルームは DeleteChatRoom で削除でき、作成は ChatRoomCreateMenu へ。
public class ChatMenuRoomList : TableViewExtend
{
	/// <summary>
	/// All three sizes are MyPageData.ChatRoomViewNodeNum, so the reserve and the shown count equal
	/// one fetch.
	/// </summary>
	protected override int cDataReserved { get { return cDataCount; } }
	protected override int cDataCount { get { return MyPageData.ChatRoomViewNodeNum; } }
	protected override int cFetchCount { get { return MyPageData.ChatRoomViewNodeNum; } }

	[SerializeField] ChatWindow m_ChatWindow;
	[SerializeField] ChatMenuRoom m_ChatMenuRoom;
	[SerializeField] UIInput m_inputKeyword;
	[SerializeField] OnClickCallAction m_buttonSearch;
	[SerializeField] OnClickCallAction m_buttonCreate;
	[SerializeField] GameObject m_pivotNoRoom;

	void Awake()
	{
		// Hidden until Begin shows it.
		this.gameObject.SetActive(false);

		m_buttonSearch.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Search restarts the list from the first page; fetchDatas reads the keyword field
			// again on every request.
			fetchDatasFirst();
		};
		m_buttonCreate.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ChatRoomCreateMenu");
		};
	}

	/// <summary>
	/// Rooms are identified by room_id; anything that is not a ChatRoomContainer gets
	/// long.MinValue.
	/// </summary>
	protected override long getDataId(object data)
	{
		ChatRoomContainer room = data as ChatRoomContainer;
		return room != null ? room.room_id : long.MinValue;
	}

	/// <summary>
	/// getType and id come from the table base and go straight to GetChatRoom with the current
	/// keyword, id as a string; func refers to itself so both error paths can resend the same
	/// request.
	/// </summary>
	protected override void fetchDatas(int getType, long id, int count, Action<object[]> complete)
	{
		Action func = null;
		func = delegate
		{
			// endConnection runs on every reply, before the rescode is checked, so each
			// startConnection is matched.
			startConnection();
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetChatRoom(
				getType, m_inputKeyword.value, id.ToString(), 0, count, true, true, true, true,
				(GetChatRoomResponse res) =>
				{
					WaitIcon.Stop();
					dataContainer.Cm.finish();
					endConnection();
					// A non-zero rescode opens the error popup with retry and never calls
					// complete.
					if (res.Rescode != 0)
					{
						PopupError.Open(null, func);
						return;
					}
					// The no-room notice follows only this reply's count, so an empty follow-up
					// page shows it too.
					m_pivotNoRoom.SetActive(res.ChatList.Count == 0);
					complete(res.ChatList.ToArray());
				},
				getConnectionError(func), () => {}, WaitIcon.Progress));
		};
		func();
	}

	protected override void updateTableExtent()
	{
		// The table's head and tail are set to the data's head and tail before the base update
		// runs.
		mIndexTableHead = mIndexDatasHead;
		mIndexTableTail = mIndexDatasTail;

		base.updateTableExtent();
	}

	protected override MonoBehaviour createCell(int index, MonoBehaviour cell)
	{
		// The base createCell gets the first chance; a room node is made from the cached prefab
		// only when it returns null.
		MonoBehaviour mb = base.createCell(index, cell);
		if (mb != null)
		{
			return mb;
		}

		ChatRoomNode node = mPrefabCache.instantinate(m_PrefabCell, cell) as ChatRoomNode;
		ChatRoomContainer room = getData(index) as ChatRoomContainer;
		// When the prefab is not a ChatRoomNode or the index has no room, whatever was made is
		// returned unset.
		if (node == null || room == null)
		{
			return node;
		}

		// 自分が作ったルームだけ削除できる
		Action delete_action = null;
		// delete_action stays null for other players' rooms, so node.Set gets no delete action for
		// them.
		if (room.owner_user_id == dataContainer.UserBase.user_id)
		{
			delete_action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				DeleteRoom(room);
			};
		}
		node.Set(room, () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			JoinRoom(room);
		}, delete_action);
		return node;
	}

	// ルームに参加してルームログへ
	void JoinRoom(ChatRoomContainer room)
	{
		new PopupMessage.Builder()
			.setText("[ff0000]" + room.room_name + "[000000]\nに参加しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (PopupMessage x) =>
			{
				// On Yes the chosen room just becomes the current one and the screen moves to the
				// room log; no join request is sent here.
				x.close();
				dataContainer.ChatRoomId = room.room_id;
				dataContainer.ChatRoomName = room.room_name;
				dataContainer.ChatRoomType = room.type;
				m_ChatMenuRoom.m_IsFirstRoomIn = true;
				MyPageTransControl.Instance.Trans("ChatRoomMenu");
			})
			.open();
	}

	void DeleteRoom(ChatRoomContainer room)
	{
		new PopupMessage.Builder()
			.setText("[ff0000]" + room.room_name + "[000000]\nを削除しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (PopupMessage x) =>
			{
				x.delayClose();
				Action func = null;
				// func refers to itself, so both a failed connection and a non-zero rescode resend
				// the same delete.
				func = () =>
				{
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.DeleteChatRoom(room.room_id.ToString(), (DeleteChatRoomResponse res) =>
					{
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						if (res.Rescode == 0)
						{
							// 参加中のルームなら未選択に戻る
							if (dataContainer.ChatRoomId == room.room_id)
							{
								dataContainer.ChatRoomId = -1;
								dataContainer.ChatRoomName = "";
								dataContainer.ChatRoomType = 0;
							}
							new PopupMessage.Builder()
								.setText("削除しました。")
								.addButton(PopupButton.typeOk, null)
								.open();
							// The list is fetched again from the first page, so the deleted room
							// drops out.
							fetchDatasFirst();
						}
						else
						{
							PopupError.Open(null, func);
						}
					}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
				};
				func();
			})
			.open();
	}

	public override void Begin()
	{
		ChatMenu.GetInstance().SetCloseAction = () => {
			// Opened straight from ChatMenu or ChatRoomListMenu, closing ends the page transition;
			// otherwise it steps back one screen.
			if( MyPageTransControl.Instance.LastTransCode == "ChatMenu" || MyPageTransControl.Instance.LastTransCode == "ChatRoomListMenu" ){
				MyPageTransControl.Instance.Close();
			}
			else {
				MyPageTransControl.Instance.Back();
			}
		};
		this.gameObject.SetActive(true);

		m_ChatWindow.SetButton(4);
		// The notice stays hidden until the first reply sets it.
		m_pivotNoRoom.SetActive(false);

		// initTable must run before fetchDatasFirst fills the table; Terminate undoes it with
		// releaseTable.
		initTable();
		fetchDatasFirst();
	}

	public override void Terminate()
	{
		this.gameObject.SetActive(false);
		releaseTable();
	}

	public override bool Prev()
	{
		// While an alert window is open, the back press is left unhandled and plays no sound.
		if (ChatMenu.GetInstance().IsOpenAlretMessageWindow() == true)
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if( MyPageTransControl.Instance.LastTransCode == "ChatMenu" || MyPageTransControl.Instance.LastTransCode == "ChatRoomListMenu" ){
			MyPageTransControl.Instance.Close();
		}
		else {
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}

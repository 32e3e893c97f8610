//
// チャットメニュー ルーム作成画面
//
using System;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

// ルーム名・説明・種類(雑談/戦友/質問/要望)を決めて CreateChatRoom で作成し、作ったルームに入る。
public class ChatMenuRoomCreate : MenuBase
{
	[SerializeField] ChatWindow m_ChatWindow;
	[SerializeField] ChatMenuRoom m_ChatMenuRoom;
	[SerializeField] UIInput m_inputName;
	[SerializeField] UIInput m_inputInfo;
	[SerializeField] UISprite m_imageRoomType;
	[SerializeField] List<OnClickCallAction> m_buttonRoomType = new List<OnClickCallAction>();
	[SerializeField] OnClickCallAction m_buttonCreate;

	/// <summary>
	/// Index of the last room type button picked, 0 by default; it is kept between visits because
	/// Begin reapplies it.
	/// </summary>
	private int mRoomType = 0;

	void Awake()
	{
		// Stays hidden until Begin shows it.
		this.gameObject.SetActive(false);

		// ボタンの順番がルームの種類
		for (int i = 0; i < m_buttonRoomType.Count; i++)
		{
			// A fresh copy per pass, so each lambda keeps its own index; a for loop's i is shared,
			// so capturing it would give every button the final count.
			int type = i;
			m_buttonRoomType[i].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				SetRoomType(type);
			};
		}

		m_buttonCreate.m_Action = () =>
		{
			// An empty or all-whitespace name plays the cancel sound and sends nothing;
			// IsNullOrEmpty is checked first, because Trim on null would throw.
			if (string.IsNullOrEmpty(m_inputName.value) || m_inputName.value.Trim().Length == 0)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				return;
			}
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupMessage.Builder()
				.setText("[ff0000]" + m_inputName.value + "[000000]\nを作成しますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (PopupMessage x) =>
				{
					x.delayClose();
					// The name, the info and mRoomType are read when Yes is pressed, not when
					// Create was tapped.
					CreateRoom(m_inputName.value, m_inputInfo.value, mRoomType);
				})
				.open();
		};
	}

	void SetRoomType(int type)
	{
		mRoomType = type;
		m_imageRoomType.spriteName = MyPageData.GetChatRoomIconName(type);
	}

	void CreateRoom(string name, string info, int type)
	{
		Action func = null;
		// func refers to itself so the handler from PopupError.GetHandler can resend the same
		// create request.
		func = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.CreateChatRoom(name, info, type, (CreateChatRoomResponse res) =>
			{
				WaitIcon.Stop();
				dataContainer.Cm.finish();
				// On success the first returned room becomes the current chat room, and both
				// inputs are cleared for the next visit.
				if (res.Rescode == 0)
				{
					// 作ったルームに入る
					ChatRoomContainer room = res.Room[0];
					dataContainer.ChatRoomId = room.room_id;
					dataContainer.ChatRoomName = room.room_name;
					dataContainer.ChatRoomType = room.type;
					m_inputName.value = string.Empty;
					m_inputInfo.value = string.Empty;
					// Set before Trans, so the flag is already in place when ChatRoomMenu opens.
					m_ChatMenuRoom.m_IsFirstRoomIn = true;
					MyPageTransControl.Instance.Trans("ChatRoomMenu");
				}
				else
				{
					// A failed create shows the server's ErrorMsg, or a fixed text when it is
					// empty; it is not retried.
					new PopupMessage.Builder()
						.setText(string.IsNullOrEmpty(res.ErrorMsg) ? "ルームを作成できませんでした。" : res.ErrorMsg)
						.addButton(PopupButton.typeOk, null)
						.open();
				}
			}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
		};
		func();
	}

	public override void Begin()
	{
		// From this screen, closing always steps back one screen and never closes the whole page.
		ChatMenu.GetInstance().SetCloseAction = () => {
			MyPageTransControl.Instance.Back();
		};
		this.gameObject.SetActive(true);
		m_ChatWindow.SetButton(4);
		// Reapplies the remembered type, so the icon matches it each time the screen opens.
		SetRoomType(mRoomType);
	}

	public override void Terminate()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (ChatMenu.GetInstance().IsOpenAlretMessageWindow() == true)
		{
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}

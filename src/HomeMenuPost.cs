/*
 * Shows one page of the mailbox, as the server sends it, and rebuilds the grid rows from it.
 * GetMessage, DeleteMessage and DeleteMessageAll each replace m_Messages with the reply's list.
 * Every reply except the first load after Initialize then redraws through RenewState(false).
 * m_Type and m_Page hold the tab and page that later requests use. m_Page only moves once a reply
 * arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// メッセージボックス.
/// Lists the messages received or sent, one page at a time (GetMessage). Tapping a message shows it
/// with a delete button (DeleteMessage), marking a received one read (ReadMessage); received
/// messages can be protected from deletion through each row's lock icons.
/// </summary>
public class HomeMenuPost : MenuBaseSingleton<HomeMenuPost>
{
	[SerializeField] private HomeMessageNode	m_NodePrefab = null;		// 一行のプレハブ.
	[SerializeField] private UIGrid				m_Grid = null;				// 行を並べるグリッド.
	[SerializeField] private UIScrollView		m_ScrollView = null;
	[SerializeField] private GameObject			m_NoMessage = null;			// メッセージなし表示.
	[SerializeField] private OnClickCallAction	m_ReceiveTab = null;		// 受信一覧.
	[SerializeField] private OnClickCallAction	m_SendTab = null;			// 送信一覧.
	[SerializeField] private OnClickCallAction	m_PrevButton = null;		// 前のページ.
	[SerializeField] private OnClickCallAction	m_NextButton = null;		// 次のページ.
	[SerializeField] private OnClickCallAction	m_DeleteAllButton = null;	// 一括削除.

	/// <summary>
	/// Run by the return bar and the back key.
	/// </summary>
	public Action ReturnAction = null;

	/// <summary>
	/// Holds the tab shown. It picks the title plate, whether rows can be protected, and whether a
	/// tap first marks the message read.
	/// </summary>
	private string m_Type = ServerConst.MESSAGELIST_TYPE_RECEIVE;
	/// <summary>
	/// The page number starts at 1, and the previous button is shown only above page 1.
	/// </summary>
	private int m_Page = 1;
	private bool m_HasNext = false;
	/// <summary>
	/// Null means no reply has arrived since Initialize; both IsInitializeEnd and GetMessage's
	/// first-load check test for it.
	/// </summary>
	private List<MessageContainer> m_Messages = null;
	/// <summary>
	/// These are the rows built by the last RenewState, destroyed when it runs again.
	/// </summary>
	private List<HomeMessageNode> m_Nodes = new List<HomeMessageNode>();

	public static HomeMenuPost GetInstance()
	{
		return MenuBaseSingleton<HomeMenuPost>.GetInstance("Prefabs/MyPage/Home/PostMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		// The prefab only serves as the template of the rows.
		m_NodePrefab.gameObject.SetActive(false);

		// ChangeType ignores a tap on the tab already shown, apart from the sound.
		m_ReceiveTab.m_Action = () => { ChangeType(ServerConst.MESSAGELIST_TYPE_RECEIVE); };
		m_SendTab.m_Action = () => { ChangeType(ServerConst.MESSAGELIST_TYPE_SEND); };
		m_PrevButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The page is only requested here; m_Page keeps its value until the reply sets it.
			GetMessage(m_Page - 1);
		};
		m_NextButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			GetMessage(m_Page + 1);
		};
		m_DeleteAllButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupMessage.Builder()
				.setText("[000000]保護していないメッセージを\n全て削除しますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, x => {
					x.close();
					DeleteMessageAll();
				})
				.open();
		};

		// The menu stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens on the first page of the received messages; IsInitializeEnd holds the menu until it
	/// arrives.
	/// </summary>
	public override void Initialize()
	{
		m_Type = ServerConst.MESSAGELIST_TYPE_RECEIVE;
		m_Messages = null;
		GetMessage(1);
	}

	public override bool IsInitializeEnd()
	{
		return m_Messages != null;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuStatusBar.GetInstance().SetReturnBar(() => {
			if (ReturnAction != null) {
				ReturnAction();
			}
		});
		// This draws the page fetched by Initialize, since the first reply does not redraw by
		// itself.
		RenewState(false);
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// While the home alert window is open, the back key does nothing here and returns false.
		if (HomeMenuManager.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (ReturnAction != null) {
			ReturnAction();
		}
		return true;
	}

	/// <summary>
	/// Shows the page again; with reload it is fetched from the server first.
	/// </summary>
	public void RenewState(bool reload)
	{
		if (reload) {
			GetMessage(m_Page);
			return;
		}

		MenuFrame.SetTitlePlate(m_Type == ServerConst.MESSAGELIST_TYPE_RECEIVE ? MenuFrame.TitlePlateType.MessageBox_R : MenuFrame.TitlePlateType.MessageBox_S);
		// The next button follows the server's Hasnext flag, not the number of rows.
		m_PrevButton.gameObject.SetActive(m_Page > 1);
		m_NextButton.gameObject.SetActive(m_HasNext);

		// Rows are rebuilt from scratch on each redraw: all old ones are destroyed, then one
		// prefab copy is made per message.
		foreach (var node in m_Nodes) {
			Destroy(node.gameObject);
		}
		m_Nodes.Clear();
		foreach (MessageContainer message in m_Messages) {
			// A per-iteration local, so each row's tap lambda captures its own message together
			// with its own node.
			MessageContainer mes = message;
			HomeMessageNode node = Instantiate(m_NodePrefab);
			node.transform.SetParent(m_Grid.transform, false);
			node.gameObject.SetActive(true);
			// Only received messages can be protected.
			node.Set(mes, () => { ReadMessage(mes, node); }, null, m_Type == ServerConst.MESSAGELIST_TYPE_RECEIVE);
			m_Nodes.Add(node);
		}
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
		// The empty notice shows exactly when the page produced no rows.
		m_NoMessage.SetActive(m_Nodes.Count == 0);
	}

	private void ChangeType(string type)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		if (m_Type == type) {
			return;
		}
		m_Type = type;
		GetMessage(1);
	}

	private void GetMessage(int page)
	{
		// Declared before it is assigned so the lambda can hand itself to PopupError.GetHandler,
		// letting the error popup rerun the same request with the same page.
		Action get_message = null;
		get_message = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetMessage(
				dataContainer.UserBase.user_id.ToString(),
				page,
				m_Type,
				(GetMessageResponse res) => {
					Debug.Log("GetMessage Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_Page = page;
					m_HasNext = res.Hasnext != 0;
					// Checked before m_Messages is replaced: null here means the first load, which
					// Begin draws instead.
					bool first = m_Messages == null;
					m_Messages = res.Messagelist;
					// The first page is shown by Begin.
					if (!first) {
						RenewState(false);
					}
				},
				PopupError.GetHandler(get_message),
				() => {},
				WaitIcon.Progress
			));
		};
		get_message();
	}

	/// <summary>
	/// A received message is marked read first.
	/// </summary>
	private void ReadMessage(MessageContainer mes, HomeMessageNode node)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		if (m_Type != ServerConst.MESSAGELIST_TYPE_RECEIVE) {
			ShowMessage(mes);
			return;
		}
		Action read_message = null;
		read_message = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.ReadMessage(
				mes.message_id.ToString(),
				(ReadMessageResponse res) => {
					Debug.Log("ReadMessage Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					// The list is not fetched again; the message's is_new is cleared and only this
					// row's new icon is switched off.
					mes.is_new = 0;
					node.SetNewIcon(false);
					ShowMessage(mes);
				},
				PopupError.GetHandler(read_message),
				() => {},
				WaitIcon.Progress
			));
		};
		read_message();
	}

	/// <summary>
	/// A message that is not protected can be deleted from here.
	/// </summary>
	private void ShowMessage(MessageContainer mes)
	{
		var b = new PopupMessage.Builder().setText("[000000]" + mes.title);
		// Any status other than 1 and 5 gets the delete button.
		if (mes.status != 1 && mes.status != 5) {
			b.addButton(PopupButton.typeDelete, x => {
				x.close();
				DeleteMessage(mes);
			});
		}
		b.addButton(PopupButton.typeClose, null);
		b.open();
	}

	private void DeleteMessage(MessageContainer mes)
	{
		Action delete_message = null;
		delete_message = () => {
			WaitIcon.Go(0.8f);
			// The current page and tab go with the request, and the reply's list replaces the
			// shown one, so no separate GetMessage is needed after a deletion.
			dataContainer.Cm.setTask(dataContainer.Con.DeleteMessage(
				mes.message_id.ToString(),
				dataContainer.UserBase.user_id.ToString(),
				m_Page,
				m_Type,
				(DeleteMessageResponse res) => {
					Debug.Log("DeleteMessage Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					// A nonzero Rescode leaves the list as it was, without a redraw.
					if (res.Rescode == 0) {
						m_Messages = res.Messagelist;
						RenewState(false);
					}
				},
				PopupError.GetHandler(delete_message),
				() => {},
				WaitIcon.Progress
			));
		};
		delete_message();
	}

	private void DeleteMessageAll()
	{
		Action delete_message_all = null;
		delete_message_all = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.DeleteMessageAll(
				dataContainer.UserBase.user_id.ToString(),
				(DeleteMessageAllResponse res) => {
					Debug.Log("DeleteMessageAll Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if (res.Rescode == 0) {
						// The reply to a delete-all is shown as page 1, so m_Page is reset before
						// the redraw sets the previous button.
						m_Page = 1;
						m_Messages = res.Messagelist;
						RenewState(false);
					}
				},
				PopupError.GetHandler(delete_message_all),
				() => {},
				WaitIcon.Progress
			));
		};
		delete_message_all();
	}
}

/*
 * Shows a reward popup with a message, item name and item icon, then runs an optional callback
 * when it is dismissed. Open loads the prefab and hands the values to _Open, which fills the
 * widgets, wires the OK button to play a tap sound, close, then call the callback, and only then
 * shows the window. Awake keeps the object hidden until that point. Each frame, on Android or the
 * Windows editor, Escape runs the same OK action unless the wait icon is moving.
 */
using UnityEngine;

/// <summary>
/// クエスト報酬ウィンドウ
/// </summary>
public class QuestPresentWindow : PopupStackable
{
	[SerializeField]
	private OnClickCallAction m_OKButton;

	[SerializeField]
	private UILabel m_Message;

	[SerializeField]
	private UILabel m_ItemName;

	[SerializeField]
	private UIWidget m_Frame;

	[SerializeField]
	Transform m_ItemPivot;

	ItemIcon m_ItemIcon;

	/// <summary>
	/// 窓をあける
	/// </summary>
	/// <param name="message">表示メッセージ</param>
	/// <param name="item_name">報酬アイテム名</param>
	/// <param name="param">報酬アイテムアイコンのパラメータ</param>
	/// <param name="complete">閉じた後に呼ばれる処理</param>
	public static void Open(
		string message,
		string item_name,
		ItemIcon.Param param,
		System.Action complete = null
		)
	{
		PopupBase.load<QuestPresentWindow>("Prefabs/Frontmost/QuestPresentWindow")
			._Open(message, item_name, param, complete);
	}

	void _Open(
		string message,
		string item_name,
		ItemIcon.Param param,
		System.Action complete = null
		)
	{
		// The icon is created once and reused if this window opens again.
		if( m_ItemIcon == null ){
			m_ItemIcon = ItemIcon.GetInstance( m_ItemPivot );
		}
		m_ItemIcon.transform.localPosition = new Vector3( 0f, 11f, 0f );
		m_ItemIcon.Set( param, 0.9f, 1f );
		// The frame grows by the label's height change after the new text; e.g. 40 becoming 70
		// adds 30.
		int y = m_Message.height;
		m_Message.text = message;
		m_ItemName.text = item_name;
		m_Frame.height += (m_Message.height-y);

		m_OKButton.m_Action = () =>
		{
			// SE再生
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			close();
			if( complete != null ){
				complete();
			}
		};

		// 開く
		appear(null);

		// アクティベート
		gameObject.SetActive(true);
	}

	/**
	 * Xperiaの物理戻るボタン対応：押したらOKボタンの動作を実行
	 */
	private void EscapeKeyAction() {
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor) return;

		if (WaitIcon.IsMoving()) return;

		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (m_OKButton != null && m_OKButton.m_Action != null) {
				// Before _Open has set an action, Escape does nothing.
				m_OKButton.m_Action();
			}
		}
	}

	/// <summary>
	/// 生成時は非表示にしておく
	/// </summary>
	void Awake()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		EscapeKeyAction();
	}

	public override void close()
	{
		base.close();
	}
}

/*
 * Shows a unit's name, its awakening value before and after one step, and the item's name and
 * count. Open loads the prefab and hands the item id, card id and callback to _Open, which stores
 * them for the Yes button. Yes closes the window and asks the server to use one item on the card.
 * On success the server's item and card lists replace the local ones, then complete runs and the
 * mission tutorial moves on. A nonzero rescode shows a failure message instead.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// Confirmation window of the awakening: uses one awakening piece on a unit (UseAwakeItem) when the
/// Yes button is pressed.
/// </summary>
public class UnitArousalWindows : PopupStackable
{
	[SerializeField] private UILabel m_NameLabel = null;	// ユニット名.
	[SerializeField] private UILabel m_AwakeLabel = null;	// 覚醒値 (現在→覚醒後).
	[SerializeField] private UILabel m_ItemLabel = null;	// アイテム名と所持数.

	private int m_ItemId;
	private long m_UserCardId;
	private Action m_Complete;

	/// <summary>
	/// complete runs once the server has awakened the unit and the card and item lists are updated.
	/// </summary>
	public static UnitArousalWindows Open(int item_id, long user_card_id, Action complete)
	{
		UnitArousalWindows window = PopupBase.load<UnitArousalWindows>("Prefabs/Frontmost/UnitArousalWindows");
		window._Open(item_id, user_card_id, complete);
		return window;
	}

	private void _Open(int item_id, long user_card_id, Action complete)
	{
		m_ItemId = item_id;
		m_UserCardId = user_card_id;
		m_Complete = complete;

		UserDetailCardContainer card = dataContainer.getUserCardContainer(user_card_id);
		UserItemContainer item = dataContainer.getUserItemContainer(item_id);
		m_NameLabel.text = card.card_name;
		m_AwakeLabel.text = string.Format("覚醒値 {0} → [ff0000]{1}[-]", card.awake, card.awake + 1);
		m_ItemLabel.text = string.Format("{0} 所持数 {1}", item.item_name, item.count);

		this.gameObject.SetActive(true);
		appear();
	}

	private void Awake()
	{
		// Hidden until _Open has filled the labels and turned the object back on.
		this.gameObject.SetActive(false);
	}

	public void PressCall_Click(string code)
	{
		switch (code) {
		case "YesButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The window closes before the request starts. UseAwakeItem is static, so the stored
			// ids and callback go in as arguments.
			close();
			UseAwakeItem(m_ItemId, m_UserCardId, m_Complete);
			break;

		case "NoButton":
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();
			break;
		}
	}

	// 覚醒
	private static void UseAwakeItem(int item_id, long user_card_id, Action complete)
	{
		// Declared before it is assigned so the lambda can hand itself to PopupError.GetHandler,
		// which can then run the same request again.
		Action use_awake_item = null;
		use_awake_item = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.UseAwakeItem(
				item_id.ToString(),
				user_card_id.ToString(),
				1,
				(UseAwakeItemResponse res) => {
					Debug.Log("UseAwakeItem Complete.\n");
					Debug.Log("Rescode  : " + res.Rescode);
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					// On failure the local lists stay as they were and complete is not called.
					if (res.Rescode != 0) {
						new PopupMessage.Builder()
							.setText("[000000]覚醒に失敗しました。")
							.addButton(PopupButton.typeClose, null)
							.open();
						return;
					}
					dataContainer.UserItemList = res.UserItemList.ToArray();
					dataContainer.UserCardList = res.UserCardList.ToArray();
					if (complete != null) {
						complete();
					}
					// The mission tutorial waits for the awakening to finish.
					MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
				},
				PopupError.GetHandler(use_awake_item),
				() => {},
				WaitIcon.Progress
			));
		};
		use_awake_item();
	}

	// エスケープキー押下時の動作
	private void Update()
	{
		// Escape closes the window only on Android and in the editors, and only while the wait
		// icon is not moving.
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor &&
			Application.platform != RuntimePlatform.OSXEditor) return;

		if (WaitIcon.IsMoving()) return;

		if (!Input.GetKeyUp(KeyCode.Escape)) return;

		close();
	}
}

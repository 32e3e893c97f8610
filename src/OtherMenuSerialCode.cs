/*
 * Takes a code from the input field and redeems it. The send button rejects empty input locally;
 * otherwise UseSerialCode sends the code through the shared task queue and shows one popup chosen
 * by the reply's Rescode, listing the campaign names on success.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// シリアルコード入力.
/// Sends the code typed in (UseSerialCode); the server sends the reward of the campaigns it belongs
/// to into the present box.
/// </summary>
public class OtherMenuSerialCode : MenuBaseSingleton<OtherMenuSerialCode>
{
	[SerializeField] private UIInput			m_Input = null;			// コード入力.
	[SerializeField] private OnClickCallAction	m_SendButton = null;	// 送信ボタン.

	/// <summary>
	/// No campaign is chosen on this menu: the server finds the campaign from the code.
	/// </summary>
	private const int CampaignId = 0;

	public static OtherMenuSerialCode GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/SerialCodeMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_SendButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Trimmed first, so input of only spaces counts as empty and sends no request.
			string code = m_Input.value.Trim();
			if (code.Length == 0) {
				new PopupMessage.Builder()
					.setText("[000000]シリアルコードを入力してください。")
					.addButton(PopupButton.typeClose, null)
					.open();
				return;
			}
			UseSerialCode(code);
		};

		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });
		// Cleared on each Begin so a code typed on an earlier visit is not shown again.
		m_Input.value = string.Empty;
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	private void UseSerialCode(string code)
	{
		// Assigned after declaration so the error handler can rerun the same request with the same
		// code.
		Action use_serial_code = null;
		use_serial_code = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.UseSerialCode(
				CampaignId,
				code,
				(UseSerialCodeResponse res) => {
					Debug.Log("UseSerialCode Complete.\n");
					Debug.Log("Rescode  : " + res.Rescode);
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					var b = new PopupMessage.Builder();
					if (res.Rescode == 0) {
						string text = "[000000]シリアルコードを受け付けました。\n特典はプレゼントボックスに送られます。";
						// The campaign list may be absent; each name is added on its own line in
						// red, with [-] ending the colour.
						if (res.CampaignList != null) {
							foreach (var campaign in res.CampaignList) {
								text += "\n[ff0000]" + campaign.campaign_name + "[-]";
							}
						}
						b.setTitle("完了");
						b.setText(text);
						// Cleared only on success; a rejected code stays in the field to be
						// corrected.
						m_Input.value = string.Empty;
					} else {
						b.setTitle("確認");
						b.setText("[000000]このシリアルコードは使用できません。");
					}
					b.addButton(PopupButton.typeClose, null);
					b.open();
				},
				PopupError.GetHandler(use_serial_code),
				() => {},
				WaitIcon.Progress
			));
		};
		use_serial_code();
	}
}

using UnityEngine;

/// <summary>
/// 一括ダウンロード.
/// After a confirmation the MyPage scene gives way to the full download scene (FullDownloadRoot),
/// which loads every asset bundle and comes back to MyPage.
/// </summary>
public class OtherMenuDownload : MenuBaseSingleton<OtherMenuDownload>
{
	[SerializeField] private OnClickCallAction m_DownloadButton = null;		// ダウンロード開始.

	/// <summary>
	/// The scene of FullDownloadRoot.
	/// </summary>
	private const string FullDownloadScene = "FullDownload";

	public static OtherMenuDownload GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/DownloadMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_DownloadButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("[000000]全てのデータをダウンロードしますか？\n通信量が多くなるため、Wi-Fi環境での\nダウンロードをおすすめします。")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, x => {
					x.close();
					MainMenu.GetInstance().ChangeSceneFade(FullDownloadScene);
				})
				.open();
		};

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.AllDownload);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });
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
}

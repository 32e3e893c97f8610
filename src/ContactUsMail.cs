using UnityEngine;

/// <summary>
/// お問い合わせメール
/// Opens the device's mail app addressed to support, with the player ID and device in the body.
/// </summary>
public static class ContactUsMail
{
	public const string MailAddress = "support@studio.example";

	public static void Call()
	{
		string id = PlayerPrefs.HasKey("dispID") ? PlayerPrefs.GetString("dispID") : string.Empty;

		string subject = "お問い合わせ";
		string body = "\n\n\n"
			+ "--------------------\n"
			+ "ID : " + id + "\n"
			+ "Version : " + dataContainer.ClientVer + "\n"
			+ "OS : " + SystemInfo.operatingSystem + "\n"
			+ "Model : " + SystemInfo.deviceModel + "\n";

		Application.OpenURL( "mailto:" + MailAddress
			+ "?subject=" + System.Uri.EscapeDataString( subject )
			+ "&body=" + System.Uri.EscapeDataString( body ) );
	}
}

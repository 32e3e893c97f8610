/*
 * Keeps at most one quit-confirmation popup in a static field. Open builds it only when none
 * exists, Close shuts it and clears the field, and isActive reports whether it is up.
 */
using UnityEngine;


public class ApplicationExitWindow : MonoBehaviour {

	/// <summary>
	/// ウインドウが起動しているかの確認
	/// </summary>
	public static bool isActive()
	{
		return (MyPopup != null) ? true : false;
	}
	
	/// <summary>
	/// ウインドウの起動をする
	/// </summary>
	public static void Open()
	{
		if(MyPopup != null){
			return;
		}

		MyPopup = new PopupMessage.Builder()
		.setText("[000000]アプリケーションを終了しますか？[-]")
			.addButton(PopupButton.typeNo, (x) => {
				// Clearing the field here lets the next Open build a fresh popup.
				Close();
				x.close();
			})
			.addButton(PopupButton.typeYes, (x) => {
				Application.Quit();
			})
		.open();
	}
	
	/// <summary>
	/// ウインドウを閉じる
	/// </summary>
	public static void Close()
	{
		if(MyPopup == null){
			return;
		}

		MyPopup.close();
		MyPopup = null;
	}


	/// <summary>
	/// ポップアップメッセージ
	/// </summary>
	private static PopupMessage MyPopup = null;
}

/*
 * Opens a text input for a message to all guild members, limited to MessageLength characters, with
 * Return inserting a new line. Decide sends the text through SendMessageToGuildMember. On Rescode
 * 0 the response is passed to the success callback after the completion popup is closed; otherwise
 * a plain failure popup is shown.
 */
using UnityEngine;

using CalreTo.LordeNo;


/// <summary>
/// ギルドメンバー全員へのメッセージ一括送信。本文を入力して SendMessageToGuildMember を送り、
/// 成功したら次に送れるまでの時間(LockTime/UnlockTime)を持つ応答を呼び出し元へ返す。
/// </summary>
public class PopupSendMessageToGuild {
	/// <summary>
	/// 本文の上限文字数
	/// </summary>
	private const int MessageLength = 200;

	//------//------//------//------//------//------//------//------//------//------//------//------
	public class Builder {
		public System.Action<SendMessageToGuildMemberResponse>	success = null;

		public Builder() {
		}

		// 成功時のコールバック
		public Builder setSuccess( System.Action<SendMessageToGuildMemberResponse> success_ ) {
			success = success_;
			return this;
		}

		// ポップアップ生成
		public PopupInput open() {
			return new PopupInput.Builder()
				.setTitle( "ギルドメンバーへ一括送信" )
				.setCharacterLimit( MessageLength )
				.setOnReturnKey( UIInput.OnReturnKey.NewLine )
				.addButton( PopupButton.typeCancel )
				.addButton( PopupButton.typeDecide, ( PopupInput x ) => {
					x.delayClose();
					// The text is copied before the request action is built, so every run of func
					// sends the same message.
					string message = x.text;

					System.Action func = null;
					func = delegate {
						WaitIcon.Go( 0.8f );
						dataContainer.Cm.setTask( dataContainer.Con.SendMessageToGuildMember( message, ( SendMessageToGuildMemberResponse res ) => {
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log( "SendMessageToGuildMember Complete. Rescode : " + res.Rescode );

							var builder = new PopupMessage.Builder();
							if( res.Rescode == 0 ) {
								builder.setTitle( "完了" )
									.setText( "ギルドメンバーにメッセージを送信しました。" )
									.addButton( PopupButton.typeClose, ( PopupMessage x2 ) => {
										x2.close();
										if( success != null ) {
											success( res );
										}
									} );
							} else {
								// No callback runs on failure, so the caller only hears about
								// sends that succeeded.
								builder.setText( "メッセージを送信できませんでした。" )
									.addButton( PopupButton.typeClose );
							}
							builder.open();
						}, PopupError.GetHandler( func ), () => {}, WaitIcon.Progress ) );
					};
					func();
				} )
				.setOnChange( ( PopupInput x ) => {
					// 空の本文は送れない
					x.setButtonEnabled( PopupButton.typeDecide, x.text.Trim().Length > 0 );
				} )
				.open();
		}
	};
	//------//------//------//------//------//------//------//------//------//------//------//------
}

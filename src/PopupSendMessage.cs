using UnityEngine;

/// <summary>
/// Message writing and sending flow; the caller passes the IDs of the players who receive the
/// message through the Builder.
/// </summary>
public class PopupSendMessage {

	public class Builder {
		public string[] senderId	= null;

		public Builder setSenderId( string[] senderId_ ) {
			senderId = senderId_;
			return this;
		}

		public PopupInput open() {
			return new PopupInput.Builder()
				.setTitle( "メッセージ送信" )
				.setCharacterLimit( 100 )
				.setOnReturnKey( UIInput.OnReturnKey.NewLine )
				.addButton( PopupButton.typeCancel, null )
				.addButton( PopupButton.typeSend, ( PopupInput x ) => {
					x.delayClose();
					string message = x.text;
					System.Action func = null;
					func = () => {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(
							dataContainer.Con.SendMessage(
								senderId,
								message,
								( CalreTo.LordeNo.SendMessageResponse res ) => {
									WaitIcon.Stop();
									dataContainer.Cm.finish();
									Debug.Log("SendMessage Complete.\n");
									Debug.Log("Rescode  : " + res.Rescode );

									var b = new PopupMessage.Builder();
									if( res.Rescode == 0 ) {
										b.setTitle( "完了" );
										b.setText( "[000000]メッセージを送信しました。" );
									} else {
										b.setTitle( "確認" );
										b.setText( "[000000]メッセージの送信に失敗しました。" );
									}
									b.addButton( PopupButton.typeClose, null );
									b.open();
								}, PopupError.GetHandler( func ), () => {}, WaitIcon.Progress ) );
					};
					func();
				} )
				.setOnChange( x => {
					// Send works only for a message that is not blank or all whitespace.
					x.setButtonEnabled( PopupButton.typeSend, x.text.Trim().Length != 0 );
				} )
				.open();
		}
	}
}

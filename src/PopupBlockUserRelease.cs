/*
 * Asks the player to confirm unblocking the named user, then sends RemoveBlacklistUser with the
 * user ID and reports the result in a second popup. The request runs inside an action that refers
 * to itself, so the same call can be handed to PopupError.GetHandler. On success it clears
 * dataContainer.IsBlocked and replaces dataContainer.UserList with the response's list. The
 * caller's callback runs only after that.
 */
using UnityEngine;

/// <summary>
/// Confirmation and request flow for removing a player from the block list; the caller passes the
/// user ID, the name and a success callback through the Builder.
/// </summary>
public class PopupBlockUserRelease {

	public class Builder {
		public long userId   	= 0;
		public string name;
		public System.Action success	= null;

		public Builder setUserId( long userId_ ) {
			userId = userId_;
			return this;
		}

		public Builder setName( string name_ ) {
			name = name_;
			return this;
		}

		public Builder setSuccess( System.Action success_ ) {
			success = success_;
			return this;
		}

		public PopupMessage open() {
			return new PopupMessage.Builder()
				.setText( "[ff0000]" + name + "[000000]さん\nのブロックを解除しますか？" )
				.addButton( PopupButton.typeNo, null )
				.addButton( PopupButton.typeYes, ( PopupMessage x ) => {
					x.delayClose();
					// Declared as null first so the lambda assigned next can refer to itself when
					// it is passed to PopupError.GetHandler.
					System.Action func = null;
					func = () => {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(
							dataContainer.Con.RemoveBlacklistUser(
								userId,
								( CalreTo.LordeNo.RemoveBlacklistUserResponse res ) => {
									// The wait icon and task are released before the result code
									// is checked, so both the failure and the success path leave
									// them closed.
									WaitIcon.Stop();
									dataContainer.Cm.finish();
									Debug.Log("RemoveBlacklistUser Complete.\n");
									Debug.Log("Rescode  : " + res.Rescode );

									if( res.Rescode != 0 ) {
										new PopupMessage.Builder()
											.setText( "ブロックの解除に失敗しました。" )
											.open();
										return;
									}
									dataContainer.IsBlocked = 0;
									dataContainer.UserList = res.UserList.ToArray();

									new PopupMessage.Builder()
										.setTitle( "完了" )
										.setText( "[ff0000]" + name + "[000000]さん\nのブロックを解除しました。" )
										.addButton( 
										    PopupButton.typeClose,
										    ( PopupMessage x2 ) => {
												x2.close();
												if( success != null ) {
													success();
												}
										})
										.open();
									
								}, PopupError.GetHandler( func ), () => {}, WaitIcon.Progress ) );
					};
					func();
				} )
				.open();
		}
	}
}

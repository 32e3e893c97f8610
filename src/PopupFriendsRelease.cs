/*
 * Wraps the "remove friend" confirmation in a builder that collects the target's id, display name
 * and a success callback. open shows a yes/no popup, and choosing yes sends FriendDelete for that
 * id. After the completion popup closes, the success callback runs.
 */
using UnityEngine;

public class PopupFriendsRelease {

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
				.setText( "[ff0000]" + name + "[000000]さん\nをフレンドから解除しますか？" )
				.addButton( PopupButton.typeNo, null )
				.addButton( PopupButton.typeYes, ( PopupMessage x ) => {
					x.delayClose();
					System.Action func = null;
					// As in the profile screen, the request action is assigned after its
					// declaration so it can pass itself to PopupError.GetHandler.
					func = () => {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(
							dataContainer.Con.FriendDelete(
								userId.ToString(),
								( CalreTo.LordeNo.FriendDeleteResponse res ) => {
									WaitIcon.Stop();
									dataContainer.Cm.finish();
									Debug.Log("FriendDelete Complete.\n");
									Debug.Log("Rescode  : " + res.Rescode );
									// IsFriend is cleared only on 0, and the "released" popup and
									// the success callback run only then.
									if( res.Rescode == 0 ) {
										dataContainer.IsFriend = 0;
									} else {
										// A failed release closes the confirmation popup and
										// leaves IsFriend unchanged.
										x.close();
										return;
									}

									new PopupMessage.Builder()
										.setTitle( "完了" )
										.setText( "[ff0000]" + name + "[000000]さん\nをフレンドから解除しました。" )
										.addButton( 
										    PopupButton.typeClose,
										    ( PopupMessage x2 ) => {
												x2.close();
												// The success callback is optional, and a null value
												// is skipped.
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

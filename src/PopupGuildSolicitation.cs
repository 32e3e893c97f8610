/*
 * Confirms sending a scout request to the user with the given ID and calls DoScoutUser, passing
 * the ID as a string. A single PopupMessage.Builder is filled according to the result code and
 * opened once. Rescode 0 gives the completion popup. A blocked user or a full member list gives a
 * specific message, and any other code a general failure. The request action refers to itself so
 * PopupError.GetHandler can be given it.
 */
using UnityEngine;

using CalreTo.LordeNo;


/// <summary>
/// ユーザーを自分のギルドへ勧誘(スカウト)する確認と DoScoutUser の送信。
/// </summary>
public class PopupGuildSolicitation {
	//------//------//------//------//------//------//------//------//------//------//------//------
	public class Builder {
		public long		userId;
		public string	name;
		public System.Action	success = null;

		public Builder() {
		}

		// 勧誘するユーザーのID
		public Builder setUserId( long userId_ ) {
			userId = userId_;
			return this;
		}
		// 勧誘するギルド(自分のギルド)の名前
		public Builder setName( string name_ ) {
			name = name_;
			return this;
		}
		// 成功時のコールバック
		public Builder setSuccess( System.Action success_ ) {
			success = success_;
			return this;
		}

		// ポップアップ生成
		public PopupMessage open() {
			return new PopupMessage.Builder()
					.setText( string.Format( "[ff0000]{0}\n[000000]に勧誘しますか？", name ) )
					.addButton( PopupButton.typeNo, null )
					.addButton( PopupButton.typeYes, delegate( PopupMessage x ) {
						x.delayClose();

						// Assigned after the declaration so the delegate body below can name func
						// itself.
						System.Action func = null;
						func = delegate {
							WaitIcon.Go();

							dataContainer.Cm.setTask( dataContainer.Con.DoScoutUser( userId.ToString(), delegate( DoScoutUserResponse res ) {
								WaitIcon.Stop();

								dataContainer.Cm.finish();

								Debug.Log("DoScoutUserRes Complete.\n");
								Debug.Log("Rescode. " + res.Rescode);

								var	builder	= new PopupMessage.Builder();

								// success runs only on Rescode 0, after the player closes the done popup.
								if( res.Rescode == 0 )
								{
									builder
										.setTitle( "完了" )
										.setText( string.Format( "[ff0000]{0}\n[000000]に勧誘しました。", name ) )
										.addButton( PopupButton.typeClose, delegate( PopupMessage x2 ) {
											x2.close();
											if ( success != null )
												success();
										} );
								}
								else
								{
									// Each failure branch sets only the text and a plain close
									// button, so the success callback is not run for these codes.
									switch( res.Rescode )
									{
									case ServerConst.ERROR_BLOCKED_USER:
										builder.setText( "相手にブロックされているため、\n勧誘できません。" );
										break;

									case ServerConst.RES_CLAN_MEMBER_MAX:
										// For ServerConst.RES_CLAN_MEMBER_MAX the name from
										// setName is shown in red before the notice, while the
										// blocked case uses fixed text.
										builder.setText( string.Format( "[ff0000]{0}\n[000000]はメンバー数が上限に達しているため、\n勧誘できません。", name ) );
										break;

									default:
										builder.setText( "勧誘に失敗しました。" );
										break;
									}

									builder.addButton( PopupButton.typeClose );
								}

								builder.open();
							}, PopupError.GetHandler(func), delegate {
							}, WaitIcon.Progress ) );
						};

						func();
					} ).open();
		}
	};
	//------//------//------//------//------//------//------//------//------//------//------//------
}

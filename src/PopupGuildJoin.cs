/*
 * Builds a yes/no confirmation popup for joining a guild, either as a direct join or as a join
 * application. isApplication only changes the wording; both cases send the same AddRecruitUser
 * request with the clan id as a string. On Yes the request is sent and a result popup follows:
 * success text with a close button that then runs the success callback, or a message chosen by the
 * error code. A connection failure retries the whole request, because func passes itself to
 * PopupError.GetHandler.
 */
using UnityEngine;

using CalreTo.LordeNo;


public class PopupGuildJoin {
	//------//------//------//------//------//------//------//------//------//------//------//------
	public class Builder {
		public bool		isApplication = false;
		public long		clanId;
		public string	name;
		public System.Action	success = null;

		public Builder() {
		}

		// 申請扱いにするかどうか
		public Builder setIsApplication( bool isApplication_ ) {
			isApplication = isApplication_;
			return this;
		}
		// 申請したギルドのID
		public Builder setClanId( long clanId_ ) {
			clanId = clanId_;
			return this;
		}
		// 加入を申請したギルドの名前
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
			// Both the question text and the result text insert this word after the guild name.
			string action = isApplication? "加入申請" : "加入";

			return new PopupMessage.Builder()
					.setText( string.Format( "[ff0000]{0}\n[000000]に{1}しますか？", name, action ) )
					.addButton( PopupButton.typeNo, null )
					.addButton( PopupButton.typeYes, delegate( PopupMessage x ) {
						// The confirmation popup closes before the request starts.
						x.delayClose();

						System.Action func = null;
						func = delegate {
							WaitIcon.Go();

							dataContainer.Cm.setTask( dataContainer.Con.AddRecruitUser( clanId.ToString(), -1, delegate( AddRecruitUserResponse res ) {
								WaitIcon.Stop();

								dataContainer.Cm.finish();


								Debug.Log("AddRecruitUserRes Complete.\n");

								Debug.Log("Rescode. " + res.Rescode);


								var	builder	= new PopupMessage.Builder();

								if( res.Rescode == 0 )
								{
									builder
										.setTitle( "完了" )
										.setText( string.Format( "[ff0000]{0}\n[000000]に{1}しました。", name, action ) )
										.addButton( PopupButton.typeClose, delegate( PopupMessage x2 ) {
											x2.close();
											// success runs only for Rescode 0, and only after the
											// result popup closes.
											if ( success != null )
												success();
										} );
								}
								else
								{
									switch( res.Rescode )
									{
									case ServerConst.ERROR_BLOCKED_USER:
										builder.setText( string.Format( "[ff0000]{0}\n[000000]のギルドマスターにブロックされているため、\n{1}できません。", name, action ) );
										break;

									case ServerConst.RES_CLAN_MEMBER_MAX:
										builder.setText( string.Format( "[ff0000]{0}\n[000000]はメンバー数が上限に達しているため、\n{1}できません。", name, action ) );
										break;

									case ServerConst.RES_CLAN_IN_GVG_TOURNAMENT:
										builder.setText( string.Format( "[ff0000]{0}\n[000000]はトーナメント参加中のため、\n{1}できません。", name, action ) );
										break;

									default:
										builder.setText( string.Format( "[ff0000]{0}\n[000000]の{1}に失敗しました。", name, action ) );
										break;
									}
									
									// Failure popups get a plain close button and never call
									// success.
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

/*
 * Requests the player's clan data and, on success, copies it into the shared dataContainer before
 * calling the caller's callback. Rescode 0 stores the clan top, equipment, members, GvG info, GvG
 * result and layout, and updates UserBase clan id, name and orb. The two update codes show a popup
 * that returns to MyPage or to the title. Other codes open the error popup. Connection failures
 * rerun the same Request through PopupError's handler, and TopNews closes after every handled
 * response.
 */
using UnityEngine;

using CalreTo.LordeNo;

namespace MyPageConnectAPI {
	public static class GetClan {
		public static void Request( System.Action<GetClanResponse> res_success ) {
			WaitIcon.Go();

			dataContainer.Cm.setTask(
				dataContainer.Con.GetClan(
					delegate( GetClanResponse res ) {
						dataContainer.Cm.finish();

						WaitIcon.Stop();

						switch(res.Rescode)
						{
							case 0:
								{
									// Clan, GvgInfo, GvgResult and LayoutClan must each hold at
									// least one entry here; only the first is used.
									dataContainer.ClanTop		= res.Clan[ 0 ];
									dataContainer.ClanEquipList		= res.EquipList.ToArray();

									// UserBase copies its clan id and name from the stored
									// ClanTop, so both stay in step.
									dataContainer.UserBase.clan_id	= dataContainer.ClanTop.clan_id;
									dataContainer.UserBase.clan_name	= dataContainer.ClanTop.name;
									dataContainer.UserBase.orb		= res.GjAmount;
									dataContainer.SetClanMemberList( res.MemberList.ToArray() );

									dataContainer.SetGvgInfo( res.GvgInfo[ 0 ] );
									dataContainer.GvgResult		= res.GvgResult[ 0 ];

									dataContainer.ClanTopLayout	= res.LayoutClan[ 0 ];

									// res_success may be null and runs only after Rescode 0 has
									// been stored.
									if( res_success != null ) {
										res_success( res );
									}
								}
								break;
							case ResponseCode.RESOURCE_UPDATE:
								{
									string	message	= "新しい配信データがあります。\nロードするためにホームに戻ります。";

									new PopupMessage.Builder()
										.setText( message )
										.addButton( PopupButton.typeOk, delegate( PopupMessage x) {
											x.close();
											MainMenu.GetInstance().ChangeSceneFade( "MyPage" );
										} ).setErrorPop( true ).open();
								}
								break;
							case ResponseCode.SERVER_UPDATE:
								{
									string	message	= "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
									new PopupMessage.Builder()
										.setText( message )
										.addButton( PopupButton.typeOk, delegate( PopupMessage x) {
											x.close();

											MainMenu.GetInstance().ChangeSceneFade( "Title" );
										} ).setErrorPop( true ).open();
								}
								break;
							default:
								PopupError.Open( null, null );
								break;
						}

						TopNews.close();
					},
					PopupError.GetHandler(delegate { Request(res_success); } ),
					null, null ));
		}
	}
}

/*
 * Drives the profile screen for another user as a menu singleton. Initialize fetches the profile
 * for m_UserID, and the response fills the shared dataContainer fields. Begin then draws those
 * fields and wires every button, and the button handlers change the friend, favorite and block
 * flags through further server calls. ButtonLabelUpdate and ButtonGray0utUpdate turn those flags
 * into button captions and enabled states. The menu framework polls IsInitializeEnd and
 * IsInitializeCancel to learn whether the fetch finished or failed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CalreTo.LordeNo;

public class FriendProfile : MenuBaseSingleton<FriendProfile> {
	[SerializeField] private LeaderCardImage m_LeaderCardImage = null;
	[SerializeField] private AtlasNumber m_Rank = null;
	/// <summary>
	/// Index 0 holds the name, 1 the guild name, 2 the last-active time and 3 the display id, as
	/// Begin assigns them.
	/// </summary>
	[SerializeField] private List<UILabel> m_Label = new List<UILabel>();
	[SerializeField] private UILabel m_LabelHitokoto = null;
	[SerializeField] private AtlasNumber m_Point = null;
	/// <summary>
	/// Captions in order: friend, favorite, block, guild.
	/// </summary>
	[SerializeField] private List<UILabel> m_ButtonLabel = new List<UILabel>();
	/// <summary>
	/// Actions by index: 0 mail, 1 guild details, 2 friend, 3 guild join or invite, 4 favorite, 5
	/// block, 6 unit status.
	/// </summary>
	[SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
	[SerializeField] private OnClickCallAction m_ClickCombatRanking = new OnClickCallAction();
	/// <summary>
	/// Begin and the button update read only indices 0 to 4 of this list.
	/// </summary>
	[SerializeField] private List<ButtonCollider> m_ButtonCol = new List<ButtonCollider>();
	public System.Action m_ReturnAct = null;

	private GameObject m_EmblemObj = null;
	/// <summary>
	/// The target user. It must be set before Initialize, because the value -1 makes Initialize
	/// return without sending a request.
	/// </summary>
	public long m_UserID = -1;
	private bool m_IsGetProfile = false;
	private bool m_IsCancelInitilize = false;
	/// <summary>
	/// Set to 1 only when the server answers "blocked" and the user closes the notice. It greys out
	/// the buttons just as dataContainer.IsBlocked == 1 does.
	/// </summary>
	private int  m_IsIBlocked = 0;

	public static FriendProfile GetInstance() {
		return GetInstance( "Prefabs/MyPage/Other/FriendProfileMenu" );
	}

	protected override void Awake() {
		base.Awake();
		gameObject.SetActive( false );
	}

	public override void Initialize() {
		// On an early return neither flag is reset, so the framework sees whatever values were
		// left from the previous run.
		if( m_UserID == -1 ) {
			return;
		}
		m_IsGetProfile = false;
		m_IsCancelInitilize = false;
		m_IsIBlocked = 0;
		// The action is declared as null first and assigned afterwards because the lambda passes
		// itself to PopupError.GetHandler. C# does not allow a lambda to refer to itself in its
		// own initializer.
		System.Action GetProfile = null;
		GetProfile = () => {
			WaitIcon.Go();
			dataContainer.Cm.setTask(
				dataContainer.Con.GetProfile(
					m_UserID,
					( GetProfileRes ) => {
						Debug.Log( "GetProfile Complete.\n" );
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						// On success every list is read at index 0, so an empty Profile, Clan or
						// Ability list throws here.
						if( GetProfileRes.Rescode == 0 ) {
							m_IsGetProfile = true;
							dataContainer.Profile = GetProfileRes.Profile[0];
							dataContainer.ProfileClan = GetProfileRes.Clan[0];
							dataContainer.IsBlocked = GetProfileRes.IsBlocked;
							dataContainer.IsFavorite = GetProfileRes.IsFavorite;
							dataContainer.IsFriend = GetProfileRes.IsFriend;
							dataContainer.IsFriendRequested = GetProfileRes.IsFriendRequested;
							dataContainer.FriendAbility = GetProfileRes.Ability[0];
							m_LabelHitokoto.text = dataContainer.Profile.profile;
							m_Point.m_Value = GetProfileRes.Profile[0].all_unit_combat;
						} else if( GetProfileRes.Rescode == ServerConst.ERROR_BLOCKED_USER ) {
							string text =
								"ブロックされています。";
							System.Action ok_click =
								() => {
									m_IsGetProfile = true;
									m_IsIBlocked = 1;
									dataContainer.Profile = GetProfileRes.Profile[0];
									dataContainer.ProfileClan = GetProfileRes.Clan[0];
									dataContainer.IsBlocked = GetProfileRes.IsBlocked;
									dataContainer.IsFavorite = GetProfileRes.IsFavorite;
									dataContainer.IsFriend = GetProfileRes.IsFriend;
									dataContainer.IsFriendRequested = GetProfileRes.IsFriendRequested;
									dataContainer.FriendAbility = GetProfileRes.Ability[0];
									m_LabelHitokoto.text = dataContainer.Profile.profile;
									m_Point.m_Value = GetProfileRes.Profile[0].all_unit_combat;
								};
							new PopupMessage.Builder()
								.setText( text )
							    .addButton( PopupButton.typeOk, ( PopupMessage x ) => {
									ok_click();
									x.close();
								} )
								.setErrorPop( true )
								.open();
						} else {
							// Any other result code marks the initialization as cancelled, which
							// IsInitializeCancel reports, and shows a generic error popup.
							m_IsCancelInitilize = true;
							string error_text = "エラーが発生しました。";
							new PopupMessage.Builder()
								.setText( error_text )
								.addButton( PopupButton.typeOk, null )
							    .setErrorPop( true )
								.open();
						}
					}, PopupError.GetHandler(GetProfile), () => {}, WaitIcon.Progress ) );
		};
		GetProfile();
		// The greeting label is cleared once the request is queued. The response callback writes
		// the fetched text into it.
		m_LabelHitokoto.text = string.Empty;
	}

	public override bool IsInitializeEnd() {
		return m_IsGetProfile;
	}

	public override void InitializeCancel() {
		
	}

	public override bool IsInitializeCancel(){
		return m_IsCancelInitilize;
	}

	public override void Begin() {
		// Begin draws nothing when no profile was stored, for example after a cancelled fetch.
		if( dataContainer.Profile == null ) {
			return;
		}
		gameObject.SetActive( true );
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Profile );
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return( m_ReturnAct );
		m_LeaderCardImage.Reload( Global.GetMImageUrl( dataContainer.Profile.leader_card_id, dataContainer.Profile.upgrade_level ) );
		MiddleCard.attachEffect( dataContainer.Profile.leader_card_id, dataContainer.Profile.upgrade_level );
		m_Label[0].text = dataContainer.Profile.name;
		// A clan_id of -1 means the user belongs to no guild. In that case the label shows the
		// "unaffiliated" text.
		if( dataContainer.Profile.clan_id != -1 ) {
			m_Label[1].text = dataContainer.Profile.clan_name;
		} else {
			m_Label[1].text = "未所属";
		}
		m_Label[2].text = SummonUtil.GetLastTime( dataContainer.Profile.time_ago );
		m_Label[3].text = dataContainer.Profile.disp_id.ToString();
		m_Rank.m_Value = dataContainer.Profile.rank;
		ButtonLabelUpdate();


		// The emblem built by a previous Begin is destroyed first, so calling Begin again does not
		// stack icons.
		if( m_EmblemObj != null ) {
			Destroy( m_EmblemObj );
		}
		System.Action act00 = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "UserEmblemMenuID", dataContainer.Profile.user_id );
		};
		m_EmblemObj = MyPage.UserAward.Load( dataContainer.Profile.user_emblem_id, this.transform, 5, false, act00 );
		m_EmblemObj.transform.localPosition = new Vector3( -383.0f, 233.0f, 0.0f );
		m_EmblemObj.name = "EmblemIcon";

		//メール送信コール
		m_Click[0].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			new PopupSendMessage.Builder()
				.setSenderId( new string[]{ dataContainer.Profile.user_id.ToString() } )
				.open();
		};
		//ギルドコール
		m_Click[1].m_Action = () => {
			// A user without a guild gets only the cancel sound, and no window opens.
			if( dataContainer.Profile.clan_id == -1 ) {
				CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			} else {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				System.Action Goto_Guild = () => {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// The guild button goes to the own-guild member menu when the viewed guild is
					// the viewer's own, and to the other-guild menu with the clan id otherwise.
					if( dataContainer.ProfileClan.clan_id == dataContainer.UserBase.clan_id  ) {
						MyPageTransControl.Instance.Trans( "GuildMemberMenu" );
					} else {
						MyPageTransControl.Instance.Trans( "OtherGuildMemberMenuID", dataContainer.Profile.clan_id );
					}
				};
				System.Action Goto_ClanMaster = () => {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// When the guild leader is the viewer, the viewer's own profile menu opens
					// instead of another user's profile.
					if( dataContainer.ProfileClan.leader_user_id == dataContainer.UserBase.user_id ) {
						MyPageTransControl.Instance.Trans( "MyProfileMenu" );
					} else {
						MyPageTransControl.Instance.Trans( "OtherProfileMenuID", dataContainer.ProfileClan.leader_user_id );
					}
				};
				System.Action Goto_ClanMember = () => {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					if( dataContainer.ProfileClan.clan_id != -1 ) {
						MyPageTransControl.Instance.Trans( "GuildEmblemMenuID", dataContainer.ProfileClan.clan_id );
					}
				};
				GuildDetailInfoWindow.Open( dataContainer.ProfileClan, Goto_Guild, Goto_ClanMaster, Goto_ClanMember );
			}
		};
		m_Click[2].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// A pending request takes priority over friendship. For a current friend the button
			// opens the release popup, and otherwise it asks whether to send a request.
			if( dataContainer.IsFriendRequested == 1 ) {
				new PopupMessage.Builder()
					.setText( "すでにフレンド申請中です。" )
					.open();
			} else if( dataContainer.IsFriend == 1 ) {
				PopupFriendsRelease.Builder FriendsRelease = new PopupFriendsRelease.Builder();
				FriendsRelease.setUserId( dataContainer.Profile.user_id );
				FriendsRelease.setName( dataContainer.Profile.name );
				FriendsRelease.setSuccess( () => {
						ButtonLabelUpdate();
					} );
				FriendsRelease.open();

			} else {
				new PopupMessage.Builder()
					.setText( "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nへフレンド申請を送りますか？" )
					.addButton( PopupButton.typeNo, null )
					.addButton( PopupButton.typeYes, ( PopupMessage x ) => {
						x.delayClose();
						System.Action func = null;
						func = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(
								dataContainer.Con.FriendRequest(
									new string[]{ dataContainer.Profile.user_id.ToString() },
										( FriendRequestResponse res ) => {
											WaitIcon.Stop();
											dataContainer.Cm.finish();
											Debug.Log("FriendRequest Complete.\n");
											Debug.Log("friendRequestRes.Rescode : " + res.Rescode);

											PopupMessage.Builder b = new PopupMessage.Builder();

											// Only result 0 changes state, by setting
											// IsFriendRequested. Each other known code picks a
											// matching failure text, and any unknown code gets a
											// generic exception message. Closing the result popup
											// refreshes the button labels.
											if( res.Rescode == 0 ) {
												dataContainer.IsFriendRequested = 1;

												b.title = "完了";
												b.text = "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nへフレンド申請を送りました。";
											} else {
												b.title = "確認";
												if( res.Rescode == 3 ){
													b.text = "フレンド申請に失敗しました。\nフレンド数が上限に達しています。";
												} else if( res.Rescode == 4 ){
													b.text = "フレンド申請に失敗しました。\n相手のフレンド数が上限に達しています。";
												} else if( res.Rescode == 6 ){
													b.text = "フレンド申請に失敗しました。\n申請したユーザーにブロックされています。";
												} else if( res.Rescode == 7 ){
													b.text = "フレンド申請に失敗しました。\n申請数が上限に達しています。";
												} else if( res.Rescode == 8 ){
													b.text = "フレンド申請に失敗しました。\nすでにフレンドになっています。";
												} else if( res.Rescode == 9 ){
													b.text = "フレンド申請に失敗しました。\n相手の申請保留数が上限に達しています。";
												} else if( res.Rescode == 10 ){
													b.text = "フレンド申請に失敗しました。\n既にフレンド申請済みです。";
												} else if( res.Rescode == 11 ){
													b.text = "フレンド申請に失敗しました。\n相手はブロック中のユーザーです。";
												} else {
													b.text = "例外が発生しました。";
												}
											}
											b.addButton(
											    PopupButton.typeClose,
												( PopupMessage x2 ) => {
													x2.close();
													ButtonLabelUpdate();
												}
											);
											b.open();
												
										}, PopupError.GetHandler( func ), () => {}, WaitIcon.Progress ) );
						};
						func();
					} )
					.open();
			}
		};
		m_Click[3].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// If the target is in a guild, the button sends a join application to that guild.
			// Otherwise it invites the target into the viewer's own guild, which is why the
			// viewer's clan name is used.
			if( dataContainer.Profile.clan_id != -1 ) {
                new PopupGuildJoin.Builder()
					.setIsApplication(true)
					.setName(dataContainer.Profile.clan_name)
                    .setClanId(dataContainer.Profile.clan_id)
					.open();
			} else {
				new PopupGuildSolicitation.Builder()
					.setUserId( dataContainer.Profile.user_id )
					.setName( dataContainer.UserBase.clan_name )
					.open();
			}
		};
		m_Click[4].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if( dataContainer.IsFavorite == 1 ) {
				PopupFavoriteUserRelease.Builder FavoriteUserRelease = new PopupFavoriteUserRelease.Builder();
				FavoriteUserRelease.setUserId( dataContainer.Profile.user_id );
				FavoriteUserRelease.setName( dataContainer.Profile.name );
				FavoriteUserRelease.setSuccess( () => {
						ButtonLabelUpdate();
					} );
				FavoriteUserRelease.open();
			} else {
				new PopupMessage.Builder()
					.setText( "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nをお気に入り登録しますか？" )
					.addButton( PopupButton.typeNo, null )
					.addButton( PopupButton.typeYes, ( PopupMessage x ) => {
						x.delayClose();
						System.Action func = null;
						func = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(
								dataContainer.Con.AddFavoriteUser(
									dataContainer.Profile.user_id,
										( AddFavoriteUserResponse res ) => {
											WaitIcon.Stop();
											dataContainer.Cm.finish();
											Debug.Log("AddFavoriteUser Complete.\n");
											// Result 0 sets IsFavorite, replaces
											// dataContainer.UserList with the returned list, sets
											// FriendListCapacity to 100 and refreshes the buttons.
											// Result 2 reports that the limit is reached.
											if( res.Rescode == 0 ) {
												dataContainer.IsFavorite = 1;
												dataContainer.UserList = res.UserList.ToArray();
												dataContainer.FriendListCapacity = 100;
												ButtonLabelUpdate();
												new PopupMessage.Builder()
													.setTitle( "完了" )
													.setText( "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nをお気に入り登録しました。" )
													.addButton( PopupButton.typeClose, null )
													.open();
											}  else if( res.Rescode == 2 ) {
												new PopupMessage.Builder()
													.setText( "上限に達しているため登録できません。" )
													.open();
											}
											
										}, PopupError.GetHandler( func ), () => {}, WaitIcon.Progress ) );
						};
						func();
					} )
					.open();
			}
		};
		m_Click[5].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if( dataContainer.IsBlocked == 1 ) {
				PopupBlockUserRelease.Builder BlockUserRelease = new PopupBlockUserRelease.Builder();
				BlockUserRelease.setUserId( dataContainer.Profile.user_id );
				BlockUserRelease.setName( dataContainer.Profile.name );
				BlockUserRelease.setSuccess( () => {
						ButtonLabelUpdate();
					} );
				BlockUserRelease.open();
			} else {
				new PopupMessage.Builder()
					.setText( "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nをブロック登録しますか？" )
					.addButton( PopupButton.typeNo, null )
					.addButton( PopupButton.typeYes, ( PopupMessage x ) => {
						x.delayClose();
						System.Action func = null;
						func = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(
								dataContainer.Con.AddBlacklistUser(
									dataContainer.Profile.user_id,
										( AddBlacklistUserResponse res ) => {
											WaitIcon.Stop();
											dataContainer.Cm.finish();
											Debug.Log("AddFavoriteUser Complete.\n");
											// Result 0 marks the user as blocked and stores the
											// returned list the same way the favorite path does.
											// Result 3 means the target is a friend and cannot be
											// blocked, and result 2 means the limit is reached.
											if( res.Rescode == 0 ) {
												dataContainer.IsBlocked = 1;
												dataContainer.UserList = res.UserList.ToArray();
												dataContainer.FriendListCapacity = 100;
												ButtonLabelUpdate();
												new PopupMessage.Builder()
													.setTitle( "完了" )
													.setText( "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nをブロック登録しました。" )
													.addButton( PopupButton.typeClose, null )
													.open();
											} else if( res.Rescode == 3 ) {
												new PopupMessage.Builder()
													.setText( "[000000]フレンドのためブロックできません。" )
													.open();
											} else if( res.Rescode == 2 ) {
												new PopupMessage.Builder()
													.setText( "[000000]上限に達しているため登録できません。" )
													.open();
											}
											
										}, PopupError.GetHandler( func ), () => {}, WaitIcon.Progress ) );
						};
						func();
					} )
					.open();
			}
		};
		m_Click[6].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Sets IsGetAbility before the transition, so the unit status screen opens for the
			// profile's user_id. That screen's back callback returns here through
			// MyPageTransControl.Back.
			dataContainer.IsGetAbility = true;
			var arg = new MyPageTransControl.UNIT_STATUS_INFO(
				0,
				dataContainer.Profile.user_id,
				() => { MyPageTransControl.Instance.Back(); },
				null,
				0
			);
			MyPageTransControl.Instance.Trans("UnitStatusParam", arg);
		};
		m_ClickCombatRanking.m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			CombatRankingWindow.Open();
		};
	}

	/// <summary>
	/// Any block, in either direction, disables all five buttons. Otherwise all are enabled first
	/// and then 3 and 4 are narrowed down. Button 3 needs the target to be in a guild. Button 4
	/// needs either the target in a guild while the viewer is in none, or the target in none while
	/// the viewer is a guild master. For example, target clan 12 with viewer -1 enables button 4,
	/// and both -1 disables it.
	/// </summary>
	void ButtonGray0utUpdate() {
		if( dataContainer.IsBlocked == 1 || m_IsIBlocked == 1 ) {
			for( int i = 0; i <= 4; i++ ) {
				m_ButtonCol[i].Set( false );
			}
		} else {
			for( int i = 0; i <= 4; i++ ) {
				m_ButtonCol[i].Set( true );
			}
			if( dataContainer.Profile.clan_id != -1 ) {
				m_ButtonCol[3].Set( true );
			} else {
				m_ButtonCol[3].Set( false );
			}
			if( dataContainer.Profile.clan_id != -1 && dataContainer.UserBase.clan_id == -1 ) {
				m_ButtonCol[4].Set( true );
			} else if( dataContainer.Profile.clan_id == -1 && dataContainer.UserBase.clan_id != -1 && dataContainer.UserBase.is_clan_master != 0 ) {
				m_ButtonCol[4].Set( true );
			} else {
				m_ButtonCol[4].Set( false );
			}
		}

	}

	/// <summary>
	/// Refreshes the enabled states first, then sets each caption from the current flags. Every
	/// popup success path calls this so the screen follows dataContainer.
	/// </summary>
	void ButtonLabelUpdate() {
		ButtonGray0utUpdate();
		if( dataContainer.IsFriend == 1 ) {
			m_ButtonLabel[0].text = "フレンド解除";
		} else {
			m_ButtonLabel[0].text = "フレンド申請";
		}
		if( dataContainer.IsFavorite == 1 ) {
			m_ButtonLabel[1].text = "お気に入り解除";
		} else {
			m_ButtonLabel[1].text = "お気に入り登録";
		}
		if( dataContainer.IsBlocked == 1 ) {
			m_ButtonLabel[2].text = "ブロック解除";
		} else {
			m_ButtonLabel[2].text = "ブロック登録";
		}
		// The guild caption reads "guild application" only when the target has a guild and the
		// viewer has none. In every other case it reads "guild invite".
		if( dataContainer.Profile.clan_id == -1 && dataContainer.UserBase.clan_id != -1 ) {
			m_ButtonLabel[3].text = "ギルド勧誘";
		} else if( dataContainer.Profile.clan_id != -1 && dataContainer.UserBase.clan_id == -1 )  {
			m_ButtonLabel[3].text = "ギルド申請";
		} else {
			m_ButtonLabel[3].text = "ギルド勧誘";
		}
	}
	
	public override bool IsBeginEnd() {
		return true;
	}

	public override void Terminate() {
	}

	public override bool IsTerminateEnd() {
		return true;
	}

	public override void End(){
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Returns true while any PopupBase is open.
	/// </summary>
	private bool PopupCheck(){
		if( PopupBase.PopupBaseTotal() > 0 ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// The back action is handled only when no popup is open. It then plays the cancel sound and
	/// calls m_ReturnAct, which must be set before this point.
	/// </summary>
	public override bool Prev() {
		if( !PopupCheck() ) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			m_ReturnAct();
			return true;
		}
		return false;
	}
}

/*
 * Shows the daily GvG ranking popup. The static Open loads the prefab and hands the ranking rows
 * to _Open. When no ranking data is held, _Open shows only a waiting message; otherwise it fills
 * labels and sprites for each row and requests today's schedule. Once the schedule arrives, the
 * four clan buttons open a clan detail window, showing the matching opponent from the schedule or,
 * when there is none, a record built from the player's own clan. Awake hides the window and wires
 * the close, monthly ranking and event ranking buttons, and Update polls the Escape key each
 * frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class GVGDailyRankingWindow : PopupStackable
{
	[ SerializeField ]private OnClickCallAction m_ClanButton0;
	[ SerializeField ]private OnClickCallAction m_ClanButton1;
	[ SerializeField ]private OnClickCallAction m_ClanButton2;
	[ SerializeField ]private OnClickCallAction m_ClanButton3;
	[ SerializeField ]private List< UILabel >	m_Labels = new List< UILabel >();
	/// <summary>
	/// Sprites sit at fixed indices per row i: i*2 and i*2+1 hold the win and loss digits, i*2+8
	/// the divider line, i*2+9 the rank number and i+16 the draw digit, so four rows use indices 0
	/// to 19.
	/// </summary>
	[ SerializeField ]private List< UISprite >	m_Sprits = new List< UISprite >();
	[ SerializeField ]private UISprite			m_Frame;
	[ SerializeField ]private OnClickCallAction m_CloseButton;
	[ SerializeField ]private OnClickCallAction m_Close2Button;
	[ SerializeField ]private OnClickCallAction m_MonthRankButton;
	[ SerializeField ]private OnClickCallAction m_EventRankingButton;
	/// <summary>
	/// Holds the event ranking web view while it is open; the view's close callback sets it back to
	/// null.
	/// </summary>
	private			 GameObject					MyWebViewObject;
	
	[SerializeField ]GameObject m_RankingMain = null;
	[SerializeField ]GameObject m_WaitMsg	= null;
	
	/// <summary>
	/// The rows in daily_rakning map one-to-one onto the four clan buttons, the labels and the
	/// fixed sprite layout.
	/// </summary>
	public static void Open( LitJson.CalreTo.GvgRankingContainer[] daily_rakning )
	{
		PopupBase.load<GVGDailyRankingWindow>("Prefabs/Frontmost/GVGDailyRanking")._Open( daily_rakning );
    }
	
	private void _Open(  LitJson.CalreTo.GvgRankingContainer[] daily_rakning  )
	{
		//参加登録していないときは、ランキングを見れないようにしておきます
		m_WaitMsg.SetActive(false);
		
		// The check reads the stored GvgInfo, not the daily_rakning argument. If it fails, the
		// window appears with only the waiting message and no schedule request is made.
		if( dataContainer.GvgInfo == null || dataContainer.GvgInfo.gvg_ranking_list == null || dataContainer.GvgInfo.gvg_ranking_list.Length == 0 )
		{
			m_RankingMain.SetActive(false);
			m_WaitMsg.SetActive(true);
			appear();
			this.gameObject.SetActive(true);
			return;
		}
		m_RankingMain.SetActive(true);	
		
		// The wait icon is stopped in the schedule success callback; the error handler is given
		// close() as its action.
		WaitIcon.Go(0.8f);
		
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgTodaySchedule(
				(CalreTo.LordeNo.GetGvgTodayScheduleResponse GetGvgTodayScheduleRes)=>
				{
					Debug.Log( "GetGvgTodaySchedule Complete.\n" );
					
					//クラン戦の対戦相手一覧を取得しておく
					LitJson.CalreTo.ClanListContainer my_clan = new LitJson.CalreTo.ClanListContainer();
					
					// my_clan copies the player's own clan from ClanTop so the detail window can
					// show it when a ranked clan is not among today's opponents. ClanEquipList
					// must hold at least five entries for the indexing below.
					my_clan.clan_id = dataContainer.ClanTop.clan_id;
					my_clan.name = dataContainer.ClanTop.name;
					my_clan.plan = dataContainer.ClanTop.plan;
					my_clan.add_limit = dataContainer.ClanTop.add_limit;
					my_clan.schedule = dataContainer.ClanTop.schedule;
					my_clan.clan_emblem_id = dataContainer.ClanTop.clan_emblem_id;
					my_clan.member_count = dataContainer.ClanTop.member_count;
					my_clan.clan_area_id = dataContainer.ClanTop.clan_area_id;
					my_clan.clan_area_name = string.Empty;
					my_clan.clan_rate = dataContainer.ClanTop.clan_rate;
					my_clan.equip_id0_lv = dataContainer.ClanEquipList[0].lv;
					my_clan.equip_id1_lv = dataContainer.ClanEquipList[1].lv;
					my_clan.equip_id2_lv = dataContainer.ClanEquipList[2].lv;
					my_clan.equip_id3_lv = dataContainer.ClanEquipList[3].lv;
					my_clan.equip_id4_lv = dataContainer.ClanEquipList[4].lv;
					my_clan.profile = dataContainer.ClanTop.profile;
					my_clan.leader_user_id = dataContainer.ClanTop.master_user_id;
					my_clan.leader_user_name = dataContainer.ClanTop.leader_user_name;
					my_clan.leader_card_id = dataContainer.ClanTop.master_card_id;
					my_clan.leader_card_level = 0;//関係ないので入れない;
					my_clan.leader_card_element_type = dataContainer.ClanTop.master_card_element;
					my_clan.leader_card_rarity = 0;//関係ないので入れない;
					my_clan.leader_card_army_type = dataContainer.ClanTop.master_card_army;
					my_clan.win = dataContainer.ClanTop.win;
					my_clan.lose = dataContainer.ClanTop.lose;
					
					
					//共通部分抽出
					//クランのメンバーを見る処理
					Action<long> member_act = (long guild_id)=>
					{
						// Plays the tap sound, then opens the guild member menu for guild_id and
						// closes this popup, whether or not the id is the player's own clan.
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

						
						if( guild_id == dataContainer.UserBase.clan_id )
						{
							//自分のクランのメンバーをみる
							MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID",guild_id);
							close();
						}
						else
						{
							//ちがうクランのメンバーをみる
							MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID",guild_id);
							close();
						}
					};
					
					//顔Iconを押したときの処理
					Action<long> face_click = ( long leader_user_id ) => 
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						 
						// The player's own user id leads to their own profile menu, which takes no
						// id; any other id opens that user's profile.
						if( leader_user_id == dataContainer.UserBase.user_id )
						{
							MyPageTransControl.Instance.Trans("MyProfileMenu",null);
							close();
					 	}
					 	else
					 	{ 
					 	   	MyPageTransControl.Instance.Trans("OtherProfileMenuID",leader_user_id);
							close();
					 	}
					};
					  
					//エンブレムを押したときの処理
					Action<long> emblem_click = ( long guild_id )=>
					{ 
					   	CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						// An id of -1 only plays the tap sound and keeps the popup open.
						if( guild_id != -1 )
						{
							MyPageTransControl.Instance.Trans("GuildEmblemMenuID",guild_id);
							close();
						}
					};
					
					//ボタン設定
					m_ClanButton0.m_Action = ()=>
					{
						// Each button serves one ranking row. With two rows, for example, buttons
						// 2 and 3 return here and do nothing, not even play the tap sound.
						if( daily_rakning.Length <= 0 ) return;
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						
						bool is_found = false;
						
						// Looks for today's scheduled opponent whose clan id matches this row's
						// clan; the first match wins.
						for( int i = 0 ; i < GetGvgTodayScheduleRes.Schedule.Count ; ++i )
						{
							if( daily_rakning[0].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id )
							{
								GuildDetailInfoWindow.Open(
									GetGvgTodayScheduleRes.Schedule[i].enemy_clan,
									()=>
									{
										// These callbacks read i when the detail window invokes
										// them. Because the loop breaks right after the match, i
										// still holds the matching index at that point.
										member_act( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									},
									()=>
									{
										face_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id );
									},
									()=>
									{
										emblem_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									}
								);
								is_found = true;
								break;
							}
						}
						
						// Any ranked clan not found among today's opponents, including the
						// player's own clan, shows the my_clan record instead.
						if( ! is_found )
						{
							GuildDetailInfoWindow.Open(
								my_clan,
								()=>
								{
									member_act( my_clan.clan_id );
								},
								()=>
								{
									face_click( my_clan.leader_user_id );
								},
								()=>
								{
									emblem_click( my_clan.clan_id );
								}
							);
						}
					};
					
					//ボタン設定
					m_ClanButton1.m_Action = ()=>
					{
						// Same flow as the first button, for the second ranking row.
						if( daily_rakning.Length <= 1 ) return;
						bool is_found = false;
						
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						
						for( int i = 0 ; i < GetGvgTodayScheduleRes.Schedule.Count ; ++i )
						{
							if( daily_rakning[1].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id )
							{
								GuildDetailInfoWindow.Open(
									GetGvgTodayScheduleRes.Schedule[i].enemy_clan,
									()=>
									{
										member_act( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									},
									()=>
									{
										face_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id );
									},
									()=>
									{
										emblem_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									}
								);
								is_found = true;
								break;
							}
						}
						
						if( ! is_found )
						{
							GuildDetailInfoWindow.Open(
								my_clan,
								()=>
								{
									member_act( my_clan.clan_id );
								},
								()=>
								{
									face_click( my_clan.leader_user_id );
								},
								()=>
								{
									emblem_click( my_clan.clan_id );
								}
							);
						}
					};
					
					//ボタン設定
					m_ClanButton2.m_Action = ()=>
					{
						// Same flow as the first button, for the third ranking row.
						if( daily_rakning.Length <= 2 ) return;
						bool is_found = false;
						
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						
						for( int i = 0 ; i < GetGvgTodayScheduleRes.Schedule.Count ; ++i )
						{
							if( daily_rakning[2].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id )
							{
								GuildDetailInfoWindow.Open(
									GetGvgTodayScheduleRes.Schedule[i].enemy_clan,
									()=>
									{
										member_act( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									},
									()=>
									{
										face_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id );
									},
									()=>
									{
										emblem_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									}
								);
								is_found = true;
								break;
							}
						}
						
						if( ! is_found )
						{
							GuildDetailInfoWindow.Open(
								my_clan,
								()=>
								{
									member_act( my_clan.clan_id );
								},
								()=>
								{
									face_click( my_clan.leader_user_id );
								},
								()=>
								{
									emblem_click( my_clan.clan_id );
								}
							);
						}
					};
					
					//ボタン設定
					m_ClanButton3.m_Action = ()=>
					{
						// Same flow as the first button, for the fourth ranking row.
						if( daily_rakning.Length <= 3 ) return;
						bool is_found = false;
						
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						
						for( int i = 0 ; i < GetGvgTodayScheduleRes.Schedule.Count ; ++i )
						{
							if( daily_rakning[3].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id )
							{
								GuildDetailInfoWindow.Open(
									GetGvgTodayScheduleRes.Schedule[i].enemy_clan,
									()=>
									{
										member_act( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									},
									()=>
									{
										face_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id );
									},
									()=>
									{
										emblem_click( GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id );
									}
								);
								is_found = true;
								break;
							}
						}
						
						if( ! is_found )
						{
							GuildDetailInfoWindow.Open(
								my_clan,
								()=>
								{
									member_act( my_clan.clan_id );
								},
								()=>
								{
									face_click( my_clan.leader_user_id );
								},
								()=>
								{
									emblem_click( my_clan.clan_id );
								}
							);
						}
					};
					
					// Ends the task started by setTask above, then stops the wait icon shown
					// before the request.
					dataContainer.Cm.finish();
					
					WaitIcon.Stop();
				},
			
				PopupError.GetHandler( () => close() ),
				()=>{ },
				WaitIcon.Progress
			)
		);
		
		// Fills the rows from daily_rakning alone, so this part does not depend on the schedule
		// response; it expects at most four rows, matching the sprite layout.
		for( int i = 0; i < daily_rakning.Length; i++ )
		{
			m_Labels[i].text = daily_rakning[i].clan_name;
			
			// Digit sprites are chosen by appending the count to a base name; for example, num_win
			// 3 selects "tx_g_top_ranking_wp3".
			m_Sprits[i*2+0].spriteName = "tx_g_top_ranking_wp" + daily_rakning[i].num_win;
			m_Sprits[i*2+1].spriteName = "tx_g_top_ranking_wp" + daily_rakning[i].num_lose;
			m_Sprits[i+16].spriteName  = "tx_g_top_ranking_wp" + daily_rakning[i].num_draw;
			
			// Rank is zero-based. Rank 0 takes the first line style and every other rank the
			// second, and the number sprite adds one, so rank 0 shows "tx_g_top_ranking_no1".
			if( daily_rakning[i].rank == 0 )
			{
			   m_Sprits[i*2+8].spriteName = "tx_g_top_ranking_line1";	
			}
			else
			{
			    m_Sprits[i*2+8].spriteName = "tx_g_top_ranking_line2";
			}
			m_Sprits[i*2+9].spriteName = "tx_g_top_ranking_no" + ( daily_rakning[i].rank+1 );
			m_Sprits[i*2+9].MakePixelPerfect();
		}
		
		// appear() and activation come last so the window shows with its rows already filled; the
		// schedule callback may still be pending at this point.
		appear();
		this.gameObject.SetActive(true);
	}
	
	private void Awake()
	{
		// Keeps the popup hidden until _Open activates it.
		base.gameObject.SetActive(false);
		
		m_CloseButton.m_Action = () => 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);	 
			close();
		};
		
		m_Close2Button.m_Action = () => 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);	 
			close();
		};	 	
		
		m_MonthRankButton.m_Action = () => 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			GVGMonthRankingWindow.Open();
			this.close();
		};
		
		// The event ranking button is hidden when is_event is 0, though its action is still
		// assigned below.
		if( dataContainer.GvgInfo.is_event == 0 )
		{
			m_EventRankingButton.gameObject.SetActive(false);
		}
		
		m_EventRankingButton.m_Action = () => 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyWebViewObject = Global.CreateWebViewObject();
			// The default page is the tournament ranking URL from GvgInfo; when is_event is 1, a
			// fixed event ranking page replaces it. Both are relative to InfoURL.
			string url = dataContainer.InfoURL + dataContainer.GvgInfo.gvg_tournament_info.url_ranking;
			if ( dataContainer.GvgInfo.is_event == 1 )
			{
				url = dataContainer.InfoURL + "webview_html/event/gvg_event_ranking.php";
			}
			
			MyWebViewObject.GetComponent<WebViewPopup> () 
			.Opening (
					new WebViewPopup.InitialState() 
					.Set (
							"イベントランキング", 
							url,
							()=>{ 
									MyWebViewObject = null;
								}
							) 
			          .SetFullMode( 
						  new WebViewPopup.InitialState.CloseButtonInfo( 
									(int)( Screen.width * 0.9f ),	//X座標
									60,								//Y座標
									0 )								//Depth
									) 
			          .SetFullModeAction( 
						new WebViewPopup.InitialState.FullModeAction( 
						  () => 
						  {
							// The first full-mode action deactivates the main menu root and the
							// second reactivates it.
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
						  }, 
						  () => 
						  { 
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
						  } 
						) 
					) 
			 );			
			// The ranking popup closes right after it starts the web view.
			close();
		};
	}

	private void EscapeKeyAction()
	{
        var foo_platform = Application.platform;
        // Escape handling runs only in the Windows and macOS editors and on Android; on any other
        // platform it returns here.
        if ( foo_platform != RuntimePlatform.WindowsEditor
			&& foo_platform != RuntimePlatform.Android
            && foo_platform != RuntimePlatform.OSXEditor )
		{
			return;
		}
		
		// Escape is ignored while the wait icon is animating, for example during the schedule
		// request.
		if( WaitIcon.IsMoving() )
		{
			return;
		}
		
		// Acts on key release, so a single press triggers only once.
		if( Input.GetKeyUp( KeyCode.Escape ) == false )
		{
			return;
		}

		// Reuses the close button's action so Escape plays the same sound and closes the popup the
		// same way.
		if( this.m_CloseButton != null && this.m_CloseButton.m_Action != null )
		{
			this.m_CloseButton.m_Action();
		}
	}
	
	private void Update()
	{
		EscapeKeyAction();
	}
	
}

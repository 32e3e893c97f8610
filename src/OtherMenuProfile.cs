/*
 * Profile screen built as a menu singleton. Initialize asks the server for the player's profile
 * and sets one of two flags, which the menu flow polls through IsInitializeEnd and
 * IsInitializeCancel. Begin binds the buttons by list index, fills the labels from
 * dataContainer.Profile and UserBase, and rebuilds the emblem icon. Each edit button runs the same
 * chain: an input popup, then a confirmation popup, then a server call, then a result popup. Only
 * a zero Rescode writes the new value back to dataContainer and the labels. m_HitokotoView tracks
 * which of two comments the shared label is showing.
 */
using UnityEngine;
using CalreTo.LordeNo;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// プロフィール.
/// </summary>
public class OtherMenuProfile : MenuBaseSingleton<OtherMenuProfile> {

	/// <summary>
	/// Begin assigns indices 0 through 6: name, guild battle comment, favourites, block list,
	/// transfer ID, one-line comment and the comment toggle. The inspector list needs at least
	/// seven entries, or the indexing throws.
	/// </summary>
	[SerializeField] private List< OnClickCallAction > 	m_Clicks = new List< OnClickCallAction >();			// クリック情報管理対象.
	/// <summary>
	/// Index 0 is the user name, 1 the clan, 2 the last login time and 3 the display ID. All four
	/// are written in Begin.
	/// </summary>
	[SerializeField] private List< UILabel > 	m_Labels = new List< UILabel >();  			// ラベル管理対象.
	[SerializeField] private List< ButtonCollider > m_ButtonCollider = new List<ButtonCollider>(); // ボタンコライダー.

	[SerializeField] private LeaderCardImage	m_LeaderCardImage;
	[SerializeField] private AtlasNumber 		m_Rank;

	[SerializeField] private GameObject 		MyAchievementsObject;

	[SerializeField] private UILabel 			m_LabelHitokoto;
	[SerializeField] private UISprite 			m_Title;
	/// <summary>
	/// True while m_LabelHitokoto shows the profile comment and false while it shows the guild
	/// battle message. Every change also sets m_Title's sprite, so the two stay in step.
	/// </summary>
	private bool 								m_HitokotoView = true;
	[SerializeField] private AtlasNumber 		m_Point;
	[SerializeField] private OnClickCallAction 	m_ClickCombatRanking;


	/// <summary>
	/// Called by Prev and handed to the status bar as its return action. It must be set before
	/// Begin or Prev runs, or Invoke throws on null.
	/// </summary>
	public Action					m_ReturnAct;

	/// <summary>
	/// Kept so the next Begin can destroy the old icon before loading a new one; without this the
	/// icons would pile up under the transform.
	/// </summary>
	private GameObject m_EmblemObj;

	private bool m_PopupWindowOpen = false;
	/// <summary>
	/// Set only on a zero Rescode. It is the sole signal that initialization finished.
	/// </summary>
	private bool					m_IsGetProfile;			// 通信開始フラグ.
	/// <summary>
	/// Set on a blocked-user or other non-zero Rescode, so the menu flow can abandon this screen.
	/// </summary>
	private bool					m_IsCancelInitilize;	// キャラ情報取得後フラグ.

	/// <summary>
	/// 本クラスのインスタンスを返す.
	/// </summary>
	/// <returns>本クラスのインスタンス.</returns>
	public static OtherMenuProfile GetInstance()
	{
		return GetInstance( "Prefabs/MyPage/Other/ProfileMenu" );
	}

	/// <summary>
	/// Awake this instance.
	/// 他の重要な関数を実行させる前に呼び出したい処理を記載. 
	/// ※Start()関数よりも最初に実行されます。
	/// SingletonのAwake()はそのままだと呼ばれないため、明示して呼び出し.
	/// </summary>
	protected override void Awake()
	{
		// Singleton側のAwake.
		base.Awake();

		// Stays hidden until Begin turns it on; End hides it again.
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{
		// Both flags are reset so that a repeated Initialize waits for a fresh reply instead of
		// reusing the last result.
		m_IsGetProfile = false;
		m_IsCancelInitilize = false;

		/**
		 * プロフィール
		 */
		Action get_profile = null;
		// Declared as null first so the lambda can pass itself to PopupError.GetHandler as the
		// retry action. After a communication error neither flag is set, and the screen keeps
		// waiting until a retry succeeds.
		get_profile = () => {
			WaitIcon.Go( 0f );

			// プロフィール取得
			dataContainer.Cm.setTask(
				dataContainer.Con.GetProfile(
					dataContainer.UserBase.user_id,
					// 正常
					GetProfileRes => {
						Debug.Log( "GetProfile Complete.\n" );
						// The first profile entry is stored before Rescode is checked, so Begin
						// reads whatever this reply held.
						dataContainer.Profile = GetProfileRes.Profile[0];
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						// 正常終了
						if(GetProfileRes.Rescode == 0){
							m_IsGetProfile = true;
						// ブロック中
						}else if(GetProfileRes.Rescode == ServerConst.ERROR_BLOCKED_USER){
							m_IsCancelInitilize = true;
							string errorText = ("ブロックされているため、\n表示することができません。");
							new PopupMessage.Builder()
								.setText( errorText )
								.addButton(PopupButton.typeOk,null)
								.open();
						//その他のエラー
						}else{
							m_IsCancelInitilize = true;
							string errorText = ("エラーが発生しました。");
							new PopupMessage.Builder()
								.setText( errorText )
								.addButton(PopupButton.typeOk,null)
								.open();
						}
					},
					//! 汎用エラー.
					PopupError.GetHandler( get_profile ),
					() => {
						// 終了した際の処理.
					},
					WaitIcon.Progress
				)
			);
		};

		get_profile();

		// The leader card comes from UserBase, which is already held, so it does not wait for the
		// profile reply.
		m_LeaderCardImage.Reload (Global.GetMImageUrl( dataContainer.UserBase.leader_card_id, dataContainer.UserBase.upgrade_level ));
		MiddleCard.attachEffect (dataContainer.UserBase.leader_card_id, dataContainer.UserBase.upgrade_level);

		// The label is cleared here; Begin fills it from the fetched profile.
		m_LabelHitokoto.text = "";
		m_Title.spriteName = "tx_m_cmt_user";
		m_Title.MakePixelPerfect();
		m_HitokotoView	= true;
	}

	/// <summary>
	/// 初期化終了チェック.
	/// </summary>
	/// <returns><c>true</c>, if initialize end was ised, <c>false</c> otherwise.</returns>
	public override bool IsInitializeEnd()
	{
		return m_IsGetProfile;
	}

	//! 初期化エラー処理.
	public override void InitializeCancel()
	{
		// この画面では特になし.
	}

	/// <summary>
	/// 初期化エラー終了チェック.
	/// </summary>
	/// <returns>The initialize cancel.</returns>
	public override bool IsInitializeCancel()
	{
		return m_IsCancelInitilize;
	}
	
	//! 開始.
	public override void Begin()
	{
		this.gameObject.SetActive( true );

		// The status bar's return button runs the same action as Prev.
		MenuStatusBar.GetInstance().SetReturnBar( m_ReturnAct );
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Profile);

		// ユーザー名変更.
		m_Clicks[ 0 ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// ユーザー名変更ポップアップを開く
			new PopupNameChange.Builder()
				.setTitle( "ユーザー名変更" )
				.setText( dataContainer.UserBase.name )
				.addButton(PopupButton.typeCancel, null)
				.addButton(PopupButton.typeDecide, x => {
					// Here x is the name-entry popup and x2 this confirmation popup. Choosing No
					// closes only the confirmation, so the user can keep editing.
					new PopupMessage.Builder()
						.setText( "[ff0000]" + x.text + "\n[000000]このユーザー名で本当によろしいでしょうか？\n※ユーザー名は何回でも変更可能です。" )
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes, x2 => {
							// ウィンドウを削除
							x.delayClose();
							// Both popups are closed before the request is sent.
							x2.delayClose();

							dataContainer.SendMessage = x.text;

							Action func = null;
							// Self-referencing, like get_profile, so a generic error can resend
							// the same name.
							func = () => {
								WaitIcon.Go( 0.8f );

								// ユーザー名変更
								dataContainer.Cm.setTask(
									dataContainer.Con.SetUserName(
										x.text,
										// 正常
										res => {
											// ウェイトアイコン解除
											WaitIcon.Stop();

											dataContainer.Cm.finish();

											var b = new PopupMessage.Builder();
											// On success the name is copied to UserBase, Username,
											// label 0 and PlayerPrefs. Any non-zero code is shown
											// as an invalid-word message.
											if( res.Rescode == 0 ){
												Debug.Log( "SetUserName Complete.\n" );
												dataContainer.UserBase.name = x.text;
												dataContainer.Username = x.text;
												m_Labels[ 0 ].text = x.text;
												// PlayerPrefs is written and saved only when the
												// stored "userName" differs from the new name.
												if( !PlayerPrefs.GetString( "userName" ).Equals( x.text ) ){
													PlayerPrefs.SetString( "userName", x.text );
													PlayerPrefs.Save();
												}

												b.setTitle( "完了" );
												b.setText( "[000000]ユーザー名を\n[ff0000]" + x.text + "\n[000000]に変更しました。" );
											}
											else{
												Debug.Log( "SetUserName Failed.\n" );
												b.setTitle( "エラー" );
												b.setText( "[000000]不正なワードが含まれています。" );
											}
											b.open();
										},
										//! 汎用エラー.
										PopupError.GetHandler( func ),
										() => {},
										WaitIcon.Progress
									)	// setTask.
								);		// m_Cm.setTask.
							};	// func.

							func();
						})
						.open();
				})
				.setOnChange(x => {
					// Decide is enabled only when the text differs from the current name and is
					// not blank once trimmed. For example, "   " leaves it disabled.
					x.setButtonEnabled( PopupButton.typeDecide, ( x.text != dataContainer.UserBase.name && x.text.Trim().Length != 0 ) );
				})
				.open();
		};

		// ギルバト出撃コメント編集
		m_Clicks[ 1 ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Entry is capped at 30 characters and starts from the current gvg_message.
			new PopupInput.Builder()
				.setTitle( "ギルバト出撃コメント編集" )
				.setCharacterLimit( 30 )
				.setText( dataContainer.UserBase.gvg_message )
				.addButton(PopupButton.typeCancel, null)
				.addButton(PopupButton.typeDecide, x => {
					new PopupInputReadonly.Builder()
						.setDesc( "以下のコメントを使用しますか？" )
						.setText( x.text )
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes, x2 => {
							// ウィンドウを削除
							x.delayClose();
							x2.delayClose();

							Action func = null;
							func = () => {
								WaitIcon.Go( 0.8f );

								// ギルバト出撃コメント変更
								dataContainer.Cm.setTask(
									dataContainer.Con.SetGvgMessage(
										x.text,
										// 正常
										res => {
											// ウェイトアイコン解除
											WaitIcon.Stop();

											dataContainer.Cm.finish();

											var b = new PopupMessage.Builder();
											// Zero means success. The NG-word code and the two
											// codes for a guild battle or guild battle event in
											// progress each get their own message, and every other
											// code gets a general error.
											switch( res.Rescode ){
											// 成功.
											case 0:
												b.setTitle( "完了" );
												b.setText( "[000000]ギルバト出撃コメントを更新しました。" );
												dataContainer.UserBase.gvg_message = x.text;
												// After a successful update the shared label
												// switches to the guild comment view, so the new
												// text is visible at once.
												m_HitokotoView = false;
												m_Title.spriteName = "tx_m_cmt_guild";
												m_Title.MakePixelPerfect();
												m_LabelHitokoto.text = dataContainer.UserBase.gvg_message;

												break;
											// 不正チェックNG.
											case ServerConst.NGWORD_ERROR:
												b.setText( "[000000]不適切な表現が含まれています。" );
												break;
											// ギルバト開催中.
											case ServerConst.RES_CLAN_IN_BATTLE:
												b.setText( "[000000]ギルドバトル開催中は\nコメントの編集はできません。" );
												break;
											// ギルバトイベント開催中.
											case ServerConst.RES_CLAN_IN_GVG_EVENT:
												b.setText( "[000000]ギルドバトルイベント開催中は\nコメントの編集はできません。" );
												break;
											// エラー.
											default:
												b.setText( "[000000]エラーが発生しました。" );
												break;
											}
											b.open();
										},
										//! 汎用エラー.
										PopupError.GetHandler( func ),
										() => {},
										WaitIcon.Progress
									)	// setTask.
								);		// m_Cm.setTask.
							};	// func.

							func();
						})
						.open();
				})
				.setOnChange(x => {
					// Uses the same enable rule as the name editor, compared against gvg_message.
					x.setButtonEnabled( PopupButton.typeDecide, ( x.text != dataContainer.UserBase.gvg_message && x.text.Trim().Length != 0 ) );
				})
				.open();		// ポップアップを開く.
		};

		// お気に入り
		m_Clicks[ 2 ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FavListMenu");
		};

		// ブロック
		m_Clicks[ 3 ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("BlockListMenu");
		};

		// 引き継ぎ
		m_Clicks[ 4 ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			Action get_user_change_id = null;
			// No Rescode check here: the returned ChangeId goes straight to InheritingInputWindow.
			// A communication error retries through the same action.
			get_user_change_id = () => {
				WaitIcon.Go( 0.8f );
				
				// 引き継ぎID取得
				dataContainer.Cm.setTask(
					dataContainer.Con.GetUserChangeId(
						// 正常
						GetUserChangeIdRes => {
							Debug.Log( "GetUserChangeId Complete.\n" );
							string mChange_Id = GetUserChangeIdRes.ChangeId;
							dataContainer.Cm.finish();
							
							WaitIcon.Stop();

							InheritingInputWindow.Open(mChange_Id);
						},
						//! 汎用エラー.
						PopupError.GetHandler( get_user_change_id ),
						() => {},
						WaitIcon.Progress
					)	// setTask.
				);		// m_Cm.setTask.
			};	// func.
			
			get_user_change_id();

		};

		// 一言コメント編集
		m_Clicks[ 5 ].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Capped at 50 characters and seeded from Profile.profile, not UserBase.
			new PopupInput.Builder()
				.setTitle( "一言コメント編集" )
				.setCharacterLimit( 50 )
				.setText( dataContainer.Profile.profile )
				.addButton(PopupButton.typeCancel, null)
				.addButton(PopupButton.typeDecide, x => {
					new PopupInputReadonly.Builder()
						.setDesc( "以下の一言コメントを使用しますか？" )
						.setText( x.text )
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes, x2 => {
							// ウィンドウを削除
							x.delayClose();
							x2.delayClose();

							Action func = null;
							func = () => {
								WaitIcon.Go( 0.8f );

								// 一言コメント変更
								dataContainer.Cm.setTask(
									dataContainer.Con.SetUserProfile(
										x.text,
										// 正常
										res => {
											// ウェイトアイコン解除
											WaitIcon.Stop();

											dataContainer.Cm.finish();

											var b = new PopupMessage.Builder();
											switch( res.Rescode ){
											// 成功.
											case 0:
												b.setTitle( "完了" );
												b.setText( "[000000]一言コメントを更新しました。" );
												// On success the label switches back to the profile
												// comment view.
												dataContainer.Profile.profile = x.text;
												m_HitokotoView = true;
												m_Title.spriteName = "tx_m_cmt_user";
												m_Title.MakePixelPerfect();
												m_LabelHitokoto.text = dataContainer.Profile.profile;
												break;
											// 不正チェックNG.
											case ServerConst.NGWORD_ERROR:
												b.setText( "[000000]不適切な表現が含まれています。" );
												break;
											// エラー.
											default:
												b.setText( "[000000]エラーが発生しました。" );
												break;
											}
											b.open();
										},
										//! 汎用エラー.
										PopupError.GetHandler( func ),
										() => {},
										WaitIcon.Progress
									)	// setTask.
								);		// m_Cm.setTask.
							};	// func.

							func();
						})
						.open();
				})
				.setOnChange(x => {
					// This editor has no blank check, so an empty comment can be submitted
					// whenever the current one is not empty.
					x.setButtonEnabled( PopupButton.typeDecide, ( x.text != dataContainer.Profile.profile ) );
				})
				.open();		// ポップアップを開く.
		};

		// コメント切り替え.
		m_Clicks[ 6 ].m_Action = () => {

			// 変更ボタンを押した際、表示部分をトグルさせる.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Flips between the two comments. The guild text comes from UserBase and the profile
			// text from Profile.
			if( m_HitokotoView ){
				m_HitokotoView = false;
				m_Title.spriteName = "tx_m_cmt_guild";
				m_LabelHitokoto.text = dataContainer.UserBase.gvg_message;
			}
			else{
				m_HitokotoView = true;
				m_Title.spriteName = "tx_m_cmt_user";
				m_LabelHitokoto.text = dataContainer.Profile.profile;
			}
			m_Title.MakePixelPerfect();
		};

		// 各項目に挿入する文章の初期設定
		m_LabelHitokoto.text = dataContainer.Profile.profile;
		m_Title.spriteName = "tx_m_cmt_user";
		m_Title.MakePixelPerfect();
		m_HitokotoView = true;

		m_Point.m_Value = dataContainer.Profile.all_unit_combat;
		m_ClickCombatRanking.m_Action = () => {
			//ポイントランキングウィンドウを開く
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			CombatRankingWindow.Open();
		};

		// ユーザー名
		m_Labels[ 0 ].text = dataContainer.Profile.name;
		// 所属クラン
		if (dataContainer.UserBase != null && dataContainer.UserBase.clan_id != -1)
		{
			m_Labels[ 1 ].text = dataContainer.UserBase.clan_name;
		}
		else
		{
			m_Labels[ 1 ].text = "未所属";
		}
		//最終ログイン時間
		m_Labels[ 2 ].text = SummonUtil.GetLastTime( dataContainer.Profile.time_ago );
		// ID.
		m_Labels[ 3 ].text = dataContainer.Profile.disp_id.ToString();

		m_Rank.m_Value = dataContainer.Profile.rank;

		// Destroy is deferred to the end of the frame, but the old reference is replaced right
		// away below.
		if (m_EmblemObj != null) {
			Destroy (m_EmblemObj);
		}
		Action act = () => {
			//ユーザーエンブレムウィンドウを開く
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("UserEmblemMenuID",dataContainer.Profile.user_id);
		};
		m_EmblemObj = MyPage.UserAward.Load (dataContainer.Profile.user_emblem_id, this.transform, 5, false,act);
		// Fixed position relative to this screen's transform.
		m_EmblemObj.transform.localPosition = new Vector3 (-381, 223, 0);
		m_EmblemObj.name = "EmblemIcon";
		MyAchievementsObject.SetActive (true);

	}

	//! 開始完了.
	public override bool IsBeginEnd()
	{
		// Begin does all its work in one call, so there is nothing to wait for.
		return true;
	}
	
	//! 終了.
	public override void Terminate()
	{
	}
	
	//! 終了完了.
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	//! 終了処理.
	public override void End()
	{
		this.gameObject.SetActive( false );
	}

	//! ポップアップ中チェック.
	private bool PopupCheck(){
		// Any open popup counts, whichever screen opened it.
		if( PopupBase.PopupBaseTotal() > 0 ){
			return true;
		}
		return false;
	}

	//! 前へ.
	public override bool Prev()
	{
		// The back action runs only when no popup is open. Returning false leaves the back input
		// to the popup.
		if( !PopupCheck() ) {
			CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			m_ReturnAct.Invoke ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the loading icon, starts the game service, and checks isInit once per frame until it
	/// is true. Achievements open only if GameService has become 1, and the loading icon is hidden
	/// either way. If isInit never turns true, the loop keeps waiting.
	/// </summary>
	private IEnumerator _ServiceConnect()
	{
		// ロードアニメをオン.
		LoadingIcon.Instance.ON( null );

		// GameのAPIを呼ぶ
		NativeGameService.GetInstance.Init();

		// サービスへログインが完了するまで待つ
		do {
			yield return null;
		} while( NativeGameService.GetInstance.isInit == false );

		// サービスへ接続成功
		if (dataContainer.GameService == 1){
			NativeGameService.GetInstance.ShowAchievements();
		}
		// ロードアニメ終了.
		LoadingIcon.Instance.OFF( null );
	}

	// ボタンによるクリックイベント
	public void PressCall_Click(string code){
		switch(code){
		case "AchievementsButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (dataContainer.GameService == 1){
				NativeGameService.GetInstance.ShowAchievements();
			// 未接続の場合は接続する
			}else{
				// Started by name, so the string must match the coroutine method's name exactly.
				StartCoroutine("_ServiceConnect");
			}
			break;
		}
	}
}

/*
 * Drives the settings menu: sliders for BGM, SE and voice volume, and toggle buttons for
 * notifications, message limits, battle options, the navigator character and home-page effects.
 * Awake hides the object, and Begin shows it, wires every click action and paints the sprites. End
 * stops any sample voice and hides the object again, so Update syncs volumes only between Begin
 * and End. Some toggles just flip a MyPageData flag, save and repaint; notification,
 * message-limit, battle-speed and navigator changes also send server requests handled in
 * callbacks. SetButtonSprite reads MyPageData and is where every on/off visual is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// その他の設定メニュー
/// </summary>
public class OtherMenuSetting : MenuBaseSingleton<OtherMenuSetting>
{
	/// <summary>
	/// Background sprites for a toggle pair: brown when the flag is false, green when it is true.
	/// </summary>
	private const string BUTTON_BROUN = "tx_c_g_btn_s2_br";
	private const string BUTTON_GREEN = "tx_c_g_btn_s2_gr";

	/// <summary>
	/// Marker sprites for the second element of each pair, matching the background's state.
	/// </summary>
	private const string BUTTON_ON = "tx_c_btn_on1";
	private const string BUTTON_OFF = "tx_c_btn_off1";

	/// <summary>
	/// Indexed 0 BGM, 1 SE, 2 voice; m_VolumeValues keeps the same order for its labels.
	/// </summary>
	[SerializeField]
	private List<UISlider> m_Sliders = new List<UISlider>();

	[SerializeField]
	private List<UILabel> m_VolumeValues = new List<UILabel>();

	/// <summary>
	/// Entry i passes type i to SetNotify, and its sprites sit at m_NotifyButton[2i] (background)
	/// and [2i+1] (marker). Both lists must therefore keep SetNotify's order: news, guild, LPRest,
	/// explore, message, guild welcome, guild apply, midnight.
	/// </summary>
	[SerializeField]
	private List<OnClickCallAction> m_NotifyClick = new List<OnClickCallAction>();

	[SerializeField]
	private List<UISprite> m_NotifyButton = new List<UISprite>();

	[SerializeField]
	private List<OnClickCallAction> m_MessageClick = new List<OnClickCallAction>();

	[SerializeField]
	private List<UISprite> m_MessageButton = new List<UISprite>();

	/// <summary>
	/// Index 0 toggles skill effect, 1 battle speed and 2 auto; m_BattleButton holds their pairs at
	/// 0–1, 2–3 and 4–5.
	/// </summary>
	[SerializeField]
	private List<OnClickCallAction> m_BattleClick = new List<OnClickCallAction>();

	[SerializeField]
	private List<UISprite> m_BattleButton = new List<UISprite>();

	/// <summary>
	/// Entry i selects navigator id i. Its Count also splits m_NaviButton into backgrounds (the
	/// first Count entries) and markers (the next Count entries).
	/// </summary>
	[SerializeField]
	private List<OnClickCallAction> m_NaviClick = new List<OnClickCallAction>();

	[SerializeField]
	private List<UISprite> m_NaviButton = new List<UISprite>();

	/// <summary>
	/// Starts null, so the inspector must supply both entries before Begin indexes them: 0 toggles
	/// m_UnitEffect, 1 toggles m_NewTrophyNotify.
	/// </summary>
	[SerializeField]
	private List<OnClickCallAction> m_HomePageSetteinClick = null;

	[SerializeField]
	private List<UISprite> m_HomePageSetteinButton = new List<UISprite>();

	[SerializeField]
	private List<UISprite> m_CutEffectButton = new List<UISprite>();

	[SerializeField]
	private OnClickCallAction m_CutEffectClick = null;

	/// <summary>
	/// Pairs 0–1 show the guild-log popup toggle and 2–3 the room-log popup toggle.
	/// </summary>
	[SerializeField]
	private List<UISprite> m_ImageBalloon = new List<UISprite>();

	[SerializeField]
	private OnClickCallAction m_ClickBalloonGuild = null;

	[SerializeField]
	private OnClickCallAction m_ClickBalloonRoom = null;

	/// <summary>
	/// インスタンスの取得.
	/// </summary>
	public static OtherMenuSetting GetInstance()
	{
		// Passes the prefab resource path to the base singleton lookup.
		return GetInstance("Prefabs/MyPage/Other/SettingMenu");
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake() 
	{
		base.Awake();

		// Starts hidden, so Update does not copy slider values until Begin activates the object.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{
		// マイページデータの呼出し
		float bgm = MyPageData.m_BGMVolume;
		float se  = MyPageData.m_SEVolume;
		float voice = MyPageData.m_VoiceVolume;

		// Seeding the sliders from the saved volumes matters because Update copies slider values
		// back into MyPageData every frame.
		m_Sliders[0].value = bgm;
		m_Sliders[1].value = se;
		m_Sliders[2].value = voice;

		UpdateBGMText();
		UpdateSEText();
		UpdateVoiceText();

		// -1 marks that no sample voice handle is held.
		m_PlayVoice = -1;
	}

	/// <summary>
	/// 初期化の終了を取得.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		return true;
	}

	/// <summary>
	/// BGM音量を設定.
	/// </summary>
	private void SetBGMVolume()
	{
		UpdateBGMText();

		// The slider value is stored in MyPageData before it is applied, so the saved volume and
		// the playing volume stay equal.
		MyPageData.m_BGMVolume = m_Sliders[0].value;

		CommonAudio.SetBGMVoluem(MyPageData.m_BGMVolume);
	}

	/// <summary>
	/// SE音量を設定.
	/// </summary>
	private void SetSEVolume()
	{
		UpdateSEText();

		MyPageData.m_SEVolume = m_Sliders[1].value;

		CommonAudio.SetSeVolume(MyPageData.m_SEVolume);
	}

	/// <summary>
	/// ボイス音量を設定
	/// </summary>
	private void SetVoiceVolume()
	{
		UpdateVoiceText();

		MyPageData.m_VoiceVolume = m_Sliders[2].value;

		CommonAudio.SetVoiceVolume(MyPageData.m_VoiceVolume);

		// Applies the volume to navigator ids 1 and 2, which play through NaviChrAudio; id 0 plays
		// through CommonAudio, set just above.
		for (int i = 0; i < 2; i++) {
			NaviChrAudio.SetVoiceVolume(i + 1, MyPageData.m_VoiceVolume);
        }
    }

	/// <summary>
	/// 開始.
	/// </summary>
	public override void Begin()
	{
		// Activating the object also starts the per-frame volume sync in Update.
		this.gameObject.SetActive(true);
		
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		// タイトルプレートを設定
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Setting);


		// Re-derives the message toggle from the user data on every Begin: 1 means on, any other
		// value off.
		MyPageData.m_Message = dataContainer.UserBase.message_limit_setting == 1;

		// Releasing the SE slider plays a tap sound, and releasing the voice slider plays a random
		// voice, so the new level can be heard.
		m_Sliders[1].onDragFinished += () => { CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP); };
		m_Sliders[2].onDragFinished += () => { PlayVoiceRandom(); };

		// Each notification button passes its own index as the SetNotify type; the local flag
		// changes only after the server replies.
		m_NotifyClick[0].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); SetNotify (0); };
        m_NotifyClick[1].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); SetNotify (1); };
        m_NotifyClick[2].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); SetNotify (2); };
        m_NotifyClick[3].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); Debug.Log("explore click"); SetNotify (3); };
        m_NotifyClick[4].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); Debug.Log("message click"); SetNotify (4); };
        m_NotifyClick[5].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); Debug.Log("message click"); SetNotify (5); };
        m_NotifyClick[6].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); Debug.Log("message click"); SetNotify (6); };
        m_NotifyClick[7].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); Debug.Log("message click"); SetNotify (7); };

        // The message toggle flips, saves and repaints locally first, then SetMessageLimit sends
        // the new state.
        m_MessageClick[0].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_Message = !MyPageData.m_Message;
			dataContainer.save();
			SetButtonSprite();

            SetMessageLimit();
        };

        m_BattleClick[0].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_BattleSkillEffect = !MyPageData.m_BattleSkillEffect;
			dataContainer.save();
			SetButtonSprite();
		};
		// Battle speed flips locally, but saving and repainting wait for SendBattleSpeed's success
		// response.
		m_BattleClick[1].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_BattleSpeed = !MyPageData.m_BattleSpeed;
			SendBattleSpeed();
		};
		m_BattleClick[2].m_Action = () =>
		{
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_BattleAuto = !MyPageData.m_BattleAuto;
			dataContainer.save();
			SetButtonSprite();
		};
		// Tapping the navigator already selected sends no request, so the current sample voice
		// keeps playing.
		m_NaviClick[0].m_Action = () =>
		{
			if (MyPageData.m_Navi != 0) {
				SetIconNavi(0);
			}
		};
		m_NaviClick[1].m_Action = () =>
		{
			if (MyPageData.m_Navi != 1) {
				SetIconNavi(1);
			}
		};
		m_NaviClick[2].m_Action = () =>
		{
			if (MyPageData.m_Navi != 2) {
				SetIconNavi(2);
			}
        };

        // ホームページ設定
        m_HomePageSetteinClick[0].m_Action = () =>
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_UnitEffect = !MyPageData.m_UnitEffect;
			dataContainer.save();
			SetButtonSprite();
		};
		m_HomePageSetteinClick[1].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_NewTrophyNotify = !MyPageData.m_NewTrophyNotify;
			dataContainer.save();
			SetButtonSprite();
		};

        // バトル演出のカットエフェクト
        m_CutEffectClick.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageData.m_CutEffect = !MyPageData.m_CutEffect;
            dataContainer.save();
            SetButtonSprite();
        };

        // The guild and room popup-log toggles are local only: flip, save, repaint.
        m_ClickBalloonGuild.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageData.m_IsPopupGuildLog = !MyPageData.m_IsPopupGuildLog;
            dataContainer.save();
            SetButtonSprite();
        };

        m_ClickBalloonRoom.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageData.m_IsPopupRoomLog = !MyPageData.m_IsPopupRoomLog;
            dataContainer.save();
            SetButtonSprite();
        };

		// Paints every toggle from MyPageData once all actions are wired.
		SetButtonSprite ();
	}

	// ナビアイコン設定
	// 通信によって変更
	private void SetIconNavi(int navi_id)
	{
        // Plays the tap sound, shows the wait icon and sends navi_id; MyPageData.m_Navi changes
        // only when the server returns rescode 0.
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		WaitIcon.Go(0.8f);
		Debug.Log ("setnaviicon start");
		// Declared as null first so the delegate can hand a reference to itself to
		// PopupError.GetHandler for the error path.
		Action set_navi = null;
		set_navi = delegate {
			dataContainer.Cm.setTask(dataContainer.Con.SetIconNavi(navi_id, delegate (global::CalreTo.LordeNo.SetIconNaviResponse seticonnavires) {
				Debug.Log ("setnaviicon complete");
				WaitIcon.Stop();
				// The wait icon and the Cm task are ended before any branch, so the failure
				// branches release them too.
				dataContainer.Cm.finish();
				if( seticonnavires.Rescode == 0 ){

					// ボイスストップ
					if( m_PlayVoice != -1 ){
						if( MyPageData.m_Navi == 0 ) {
							CommonAudio.StopVOICE( m_PlayVoice );
						}
						else {
							NaviChrAudio.StopVOICE( MyPageData.m_Navi );
						}
					}
					MyPageData.m_Navi = navi_id;
					dataContainer.save();

					// ボイス設定
					if( navi_id != 0 ) {
						NaviChrAudio.LoadVoice( 10, navi_id, CommonAudio.VOICE.LOADING_TOUCH_4, delegate {
							m_PlayVoice = NaviChrAudio.PlayVOICE( navi_id, CommonAudio.VOICE.LOADING_TOUCH_4 );
						});
					}
					else {
						m_PlayVoice = CommonAudio.PlayVOICE( CommonAudio.VOICE.LOADING_TOUCH_2 );
					}

				SetButtonSprite ();
				}
				else if ( seticonnavires.Rescode == 1 ) {
					new global::PopupMessage.Builder().setText (seticonnavires.ErrorMsg)
						.addButton (global::PopupButton.typeOk, null)
						.open ();
				}
				else {
					PopupError.Open();
				}
		   }, PopupError.GetHandler(set_navi), () => {
			}, WaitIcon.Progress ));
		};
		// Sends the first request.
		set_navi ();
	}

	/// <summary>
	/// バトルスピード設定の送信.
	/// </summary>
	private void SendBattleSpeed()
	{
		// Follows the same request pattern as SetIconNavi: a self-referencing delegate, the wait
		// icon, and the Cm task finished in the callback.
		WaitIcon.Go(0.8f);
		Action sendBattleSetting = null;
		sendBattleSetting = delegate {
			// Sends the already-flipped flag as 1 for true and 0 for false.
			dataContainer.Cm.setTask(dataContainer.Con.SetBattleSpeed(MyPageData.m_BattleSpeed == true ? 1 : 0, delegate (global::CalreTo.LordeNo.SetBattleSpeedResponse seticonnavires) {
				Debug.Log ("setnaviicon complete");
				WaitIcon.Stop();
				dataContainer.Cm.finish();
				// Only success saves and repaints; any non-zero rescode opens the generic error
				// popup.
				if( seticonnavires.Rescode == 0 ){
					dataContainer.save();
					SetButtonSprite ();
				}
				else {
					PopupError.Open();
				}
			}, PopupError.GetHandler(sendBattleSetting), () => {
			}, WaitIcon.Progress ));
		};
		sendBattleSetting ();
	}

	/// <summary>
	/// ボイス乱数再生.
	/// </summary>
	private void PlayVoiceRandom()
	{
		CommonAudio.VOICE[] voices = {
			CommonAudio.VOICE.LOADING_TOUCH_1,
			CommonAudio.VOICE.LOADING_TOUCH_2,
			CommonAudio.VOICE.LOADING_TOUCH_3,
			CommonAudio.VOICE.LOADING_TOUCH_4,
			CommonAudio.VOICE.LOGIN_BONUS_1,
			CommonAudio.VOICE.QUEST_WIN,
			CommonAudio.VOICE.QUEST_LOSE,
			CommonAudio.VOICE.TITLE_CALL,
		};


		// Stops the held sample first, so a new drag replaces it rather than overlapping it.
		if( m_PlayVoice != -1 ) {
			CommonAudio.StopVOICE( m_PlayVoice );
		}

		// Unity's int Random.Range excludes the maximum, so rand runs from 0 to 7 over the eight
		// voices.
		int rand = UnityEngine.Random.Range (0, voices.Length);
		m_PlayVoice = CommonAudio.PlayVOICE ( voices[rand] );
	}


	/// <summary>
	/// 開始の終了を取得.
	/// </summary>
	public override bool IsBeginEnd()
	{
		return true;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override void Terminate()
	{
		// Persists all settings when the menu is left.
		dataContainer.save();
	}

	/// <summary>
	/// 終了の終了を取得.
	/// </summary>
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	/// <summary>
	/// 終了.
	/// </summary>
	public override void End()
	{
		// ボイス停止
		if( MyPageData.m_Navi == 0 ) {
			// For navigator 0 the handle belongs to CommonAudio; it is stopped and cleared only if
			// it is still playing.
			if( m_PlayVoice != -1 && CommonAudio.isPlayVOICE( m_PlayVoice ) ) {
				CommonAudio.StopVOICE( m_PlayVoice );
				m_PlayVoice = -1;
			}
		}
		else {
			// Other navigators are checked with the same handle and stopped through NaviChrAudio
			// by navigator id.
			if( m_PlayVoice != -1 && NaviChrAudio.isPlayVOICE( MyPageData.m_Navi, m_PlayVoice ) ) {
				NaviChrAudio.StopVOICE( MyPageData.m_Navi );
				m_PlayVoice = -1;
			}
		}

		// Hiding the object stops the volume sync in Update until the next Begin.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 戻る.
	/// </summary>
	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// Handle of the sample voice this menu last started, or -1 when none is held. SetIconNavi,
	/// PlayVoiceRandom and End use it to stop that voice.
	/// </summary>
	private int m_PlayVoice = -1;

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
	    // Runs every frame while the object is active, copying each slider into MyPageData and the
	    // audio systems. The order of the three calls does not matter because they touch separate
	    // values.
	    SetBGMVolume();
		SetSEVolume();
		SetVoiceVolume();
	}

	/// <summary>
	/// 更新のBGMのテキスト.
	/// </summary>
	private void UpdateBGMText()
	{
		// Shows the volume as a truncated percentage: 0.756 becomes 75.
		int text = (int)(MyPageData.m_BGMVolume * 100);
		m_VolumeValues[0].text = "" + text;
	}

	/// <summary>
	/// 更新のSEのテキスト.
	/// </summary>
	private void UpdateSEText()
	{
		int text = (int)(MyPageData.m_SEVolume * 100);
		m_VolumeValues [1].text = "" + text;
	}

	/// <summary>
	/// 更新のVOICEのテキスト
	/// </summary>
	private void UpdateVoiceText()
	{
		int text = (int)(MyPageData.m_VoiceVolume * 100);
		m_VolumeValues [2].text = "" + text;
	}

	/// <summary>
	/// ボタンのスプライトを設定.
	/// </summary>
	private void SetButtonSprite()
	{
		// Every toggle follows one rule. True puts green at the pair's first index and the on
		// marker at its second; false puts brown and the off marker.
		if(MyPageData.m_Message == true)
		{
			m_MessageButton[0].spriteName = BUTTON_GREEN;
			m_MessageButton[1].spriteName = BUTTON_ON;
		}else{
			m_MessageButton[0].spriteName = BUTTON_BROUN;
			m_MessageButton[1].spriteName = BUTTON_OFF;
		}

		if(MyPageData.m_NotifyNews == true)
		{
			m_NotifyButton[0].spriteName = BUTTON_GREEN;
			m_NotifyButton[1].spriteName = BUTTON_ON;
		}else{
			m_NotifyButton[0].spriteName = BUTTON_BROUN;
			m_NotifyButton[1].spriteName = BUTTON_OFF;
		}

		if(MyPageData.m_NotifyGuild == true)
		{
			m_NotifyButton[2].spriteName = BUTTON_GREEN;
			m_NotifyButton[3].spriteName = BUTTON_ON;
		}else{
			m_NotifyButton[2].spriteName = BUTTON_BROUN;
			m_NotifyButton[3].spriteName = BUTTON_OFF;
		}

		if(MyPageData.m_NotifyLPRest == true)
		{
			m_NotifyButton[4].spriteName = BUTTON_GREEN;
			m_NotifyButton[5].spriteName = BUTTON_ON;
		}else{
			m_NotifyButton[4].spriteName = BUTTON_BROUN;
			m_NotifyButton[5].spriteName = BUTTON_OFF;
		}

		if (MyPageData.m_NotifyExplore == true) {
			m_NotifyButton[6].spriteName = BUTTON_GREEN;
			m_NotifyButton[7].spriteName = BUTTON_ON;
		}else {
			m_NotifyButton[6].spriteName = BUTTON_BROUN;
			m_NotifyButton[7].spriteName = BUTTON_OFF;
		}

		if (MyPageData.m_NotifyMessage == true) {
			m_NotifyButton[8].spriteName = BUTTON_GREEN;
			m_NotifyButton[9].spriteName = BUTTON_ON;
		}else {
			m_NotifyButton[8].spriteName = BUTTON_BROUN;
			m_NotifyButton[9].spriteName = BUTTON_OFF;
		}

		if (MyPageData.m_NotifyGuildWelcome == true) {
			m_NotifyButton[10].spriteName = BUTTON_GREEN;
			m_NotifyButton[11].spriteName = BUTTON_ON;
		}else {
			m_NotifyButton[10].spriteName = BUTTON_BROUN;
			m_NotifyButton[11].spriteName = BUTTON_OFF;
		}

		if (MyPageData.m_NotifyGuildApply == true) {
			m_NotifyButton[12].spriteName = BUTTON_GREEN;
			m_NotifyButton[13].spriteName = BUTTON_ON;
		}else {
			m_NotifyButton[12].spriteName = BUTTON_BROUN;
			m_NotifyButton[13].spriteName = BUTTON_OFF;
		}

		if (MyPageData.m_NotifyMidnight == true) {
			m_NotifyButton[14].spriteName = BUTTON_GREEN;
			m_NotifyButton[15].spriteName = BUTTON_ON;
		}else {
			m_NotifyButton[14].spriteName = BUTTON_BROUN;
			m_NotifyButton[15].spriteName = BUTTON_OFF;
		}

        if (MyPageData.m_IsPopupGuildLog == true) {
            m_ImageBalloon[0].spriteName = BUTTON_GREEN;
            m_ImageBalloon[1].spriteName = BUTTON_ON;
        } else {
            m_ImageBalloon[0].spriteName = BUTTON_BROUN;
            m_ImageBalloon[1].spriteName = BUTTON_OFF;
        }

        if (MyPageData.m_IsPopupRoomLog == true) {
            m_ImageBalloon[2].spriteName = BUTTON_GREEN;
            m_ImageBalloon[3].spriteName = BUTTON_ON;
        } else {
            m_ImageBalloon[2].spriteName = BUTTON_BROUN;
            m_ImageBalloon[3].spriteName = BUTTON_OFF;
        }

        if (MyPageData.m_BattleSkillEffect == true){
			m_BattleButton[0].spriteName = BUTTON_GREEN;
			m_BattleButton[1].spriteName = BUTTON_ON;
		}else{
			m_BattleButton[0].spriteName = BUTTON_BROUN;
			m_BattleButton[1].spriteName = BUTTON_OFF;
		}
		if (MyPageData.m_BattleSpeed == true) {
			m_BattleButton[2].spriteName = BUTTON_GREEN;
			m_BattleButton[3].spriteName = BUTTON_ON;
		} else {
			m_BattleButton[2].spriteName = BUTTON_BROUN;
			m_BattleButton[3].spriteName = BUTTON_OFF;
		}
		if (MyPageData.m_BattleAuto == true){
			m_BattleButton[4].spriteName = BUTTON_GREEN;
			m_BattleButton[5].spriteName = BUTTON_ON;
		}else{
			m_BattleButton[4].spriteName = BUTTON_BROUN;
			m_BattleButton[5].spriteName = BUTTON_OFF;
		}

		// With three navigator buttons, selecting id 1 makes m_NaviButton[1] green and
		// m_NaviButton[4] on, while the other entries get brown and off.
		for (int i = 0; i < m_NaviClick.Count; ++i) {
			if( i == MyPageData.m_Navi ) {
				m_NaviButton[i].spriteName = BUTTON_GREEN;
				m_NaviButton[i + m_NaviClick.Count].spriteName = BUTTON_ON;
			} else {
				m_NaviButton[i].spriteName = BUTTON_BROUN;
				m_NaviButton[i + m_NaviClick.Count].spriteName = BUTTON_OFF;
			}
		}

		// リーダーページ設定
		if (MyPageData.m_UnitEffect == true) {
			m_HomePageSetteinButton [0].spriteName = BUTTON_GREEN;
			m_HomePageSetteinButton [1].spriteName = BUTTON_ON;
		} else {
			m_HomePageSetteinButton [0].spriteName = BUTTON_BROUN;
			m_HomePageSetteinButton [1].spriteName = BUTTON_OFF;
		}
		if (MyPageData.m_NewTrophyNotify == true) {
			m_HomePageSetteinButton [2].spriteName = BUTTON_GREEN;
			m_HomePageSetteinButton [3].spriteName = BUTTON_ON;
		} else {
			m_HomePageSetteinButton [2].spriteName = BUTTON_BROUN;
			m_HomePageSetteinButton [3].spriteName = BUTTON_OFF;
		}

		// バトル演出設定
		if (MyPageData.m_CutEffect == true) {
			m_CutEffectButton [0].spriteName = BUTTON_GREEN;
			m_CutEffectButton [1].spriteName = BUTTON_ON;
		} else {
			m_CutEffectButton [0].spriteName = BUTTON_BROUN;
			m_CutEffectButton [1].spriteName = BUTTON_OFF;
		}
	}

     /// <summary>
     /// 連絡先交換リクエストの通知ONOFF
     /// </summary>
	void SetMessageLimit()
    {
        // type stays 0 here; flag is the already-flipped m_Message sent as 1 or 0.
        int type = 0;
        int flag = (MyPageData.m_Message == true) ? 1 : 0;
        Action set_messagelimit = null;
		set_messagelimit = delegate {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.SetMessageLimit(type, flag, delegate (global::CalreTo.LordeNo.SetMessageLimitResponse ResSetMessageLimit) {
				Debug.Log("SetNotification Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				// On success the user value is flipped rather than set from flag: 1 becomes 0 and
				// anything else becomes 1. Example: with setting 1, m_Message starts true; a tap
				// makes it false, flag 0 is sent, and the setting becomes 0, matching Begin's next
				// read.
				if (ResSetMessageLimit.Rescode == 0){
					Debug.Log("res message limit " + ResSetMessageLimit.Rescode);
					dataContainer.save();
					dataContainer.UserBase.message_limit_setting = (dataContainer.UserBase.message_limit_setting == 1) ? 0 : 1;
				}
			}, PopupError.GetHandler(set_messagelimit), () => {
			}, WaitIcon.Progress ));
		};
		set_messagelimit ();
    }


	/// <summary>
	/// Sets the notify.
	/// </summary>
	/// <param name="type">Type</param>
	void SetNotify(int type)
    {
        // flag asks for the opposite of the current state, so with m_NotifyGuild true, type 1
        // sends 0. A type outside 0–7 leaves flag at 0.
        int flag = 0;
		if (type == 0 ) {
			flag = (MyPageData.m_NotifyNews == true) ? 0 : 1;
        } else if ( type == 1 ) {
			flag = (MyPageData.m_NotifyGuild == true) ? 0 : 1;
        } else if ( type == 2 ) {
			flag = (MyPageData.m_NotifyLPRest == true) ? 0 : 1;
        } else if ( type == 3 ) {
			flag = (MyPageData.m_NotifyExplore == true) ? 0 : 1;
        } else if ( type == 4 ) {
			flag = (MyPageData.m_NotifyMessage == true) ? 0 : 1;
        } else if ( type == 5 ) {
            flag = (MyPageData.m_NotifyGuildWelcome == true) ? 0 : 1;
        } else if (type == 6) {
            flag = (MyPageData.m_NotifyGuildApply == true) ? 0 : 1;
        } else if (type == 7) {
			flag = (MyPageData.m_NotifyMidnight == true) ? 0 : 1;
        } else {
		}
		Debug.Log ("check flg " + flag + " : " + type);

		Action set_notification = null;
		set_notification = delegate {
			// The wait icon starts inside the delegate, so every call of set_notification shows
			// it.
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.SetNotification (type, flag, delegate (global::CalreTo.LordeNo.SetNotificationResponse ResSetNotification) 
			{
				Debug.Log ("SetNotification Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				// All eight flags are replaced from the first UserSetting entry, with 1 meaning
				// on, so the server's state overrides the local one.
				if (ResSetNotification.Rescode == 0) {
					MyPageData.m_NotifyNews = (ResSetNotification.UserSetting[0].is_push_type_master == 1 ) ? true : false;
					MyPageData.m_NotifyGuild = (ResSetNotification.UserSetting[0].is_push_type_clan == 1 ) ? true : false;
					MyPageData.m_NotifyLPRest = (ResSetNotification.UserSetting[0].is_push_type_hp == 1 ) ? true : false;
					MyPageData.m_NotifyExplore = (ResSetNotification.UserSetting[0].is_push_type_explore == 1 ) ? true : false;
					MyPageData.m_NotifyMessage = (ResSetNotification.UserSetting[0].is_push_type_message == 1 ) ? true : false;
					MyPageData.m_NotifyGuildWelcome = (ResSetNotification.UserSetting[0].is_push_type_guild_welcome == 1 ) ? true : false;
					MyPageData.m_NotifyGuildApply	= (ResSetNotification.UserSetting[0].is_push_type_guild_apply == 1 ) ? true : false;
					MyPageData.m_NotifyMidnight	= (ResSetNotification.UserSetting[0].is_push_type_midnight == 1 ) ? true : false;

					Debug.Log(" push type explore " + ResSetNotification.UserSetting[0].is_push_type_guild_apply);

                    // ギルド更新通知の有無を設定
                    Global.SetGVGInfoNotification();

					// Saves and repaints only after MyPageData holds the server's values.
					dataContainer.save();
					SetButtonSprite();
				}
			}, PopupError.GetHandler(set_notification), () => {
			}, WaitIcon.Progress ));
		};
		set_notification ();
	}
}

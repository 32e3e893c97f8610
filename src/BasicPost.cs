/*
 * A chat-list cell that renders one post: speaker face icon, name, message balloon, elapsed time,
 * a rescue-help countdown and button, sparring buttons and an optional stamp image. Set fills
 * everything from a ChatContainer and mirrors the layout for a left or right speaker. Each frame,
 * Update subtracts real elapsed milliseconds from the post time and the help limit, redraws the
 * countdown while help is open, and polls a pending stamp bundle until it loads. The height
 * helpers share static values: prepareCalculateHeight must run on a laid-out instance before the
 * static calculateHeight is used, and setHeight then applies the result.
 */
using UnityEngine;

public class BasicPost : TableViewExtend.CellBase
{
	public enum FaceSide
	{
		Left,
		Right,
	}

	[SerializeField]
	private UISprite m_HelpButtonImage;
	[SerializeField]
	private ButtonCollider m_HelpButtonCollider;
	[SerializeField]
	private OnClickCallAction m_HelpButton;

	[SerializeField]
	private UISprite m_Balloon;
	[SerializeField]
	private System.Collections.Generic.List<Transform> m_Trans = new System.Collections.Generic.List<Transform>();
	/// <summary>
	/// Set resets the face icon here each time before the side-specific x is written through
	/// m_Trans[1], so only the y of this value survives.
	/// </summary>
	private readonly Vector2 BASE_FACEICON_POS = new Vector2(0f, 75f);
	[SerializeField]
	private System.Collections.Generic.List<UILabel> m_Labels = new System.Collections.Generic.List<UILabel>();

	[SerializeField]
	private OnClickCallAction[] m_TrainingButton;

	[SerializeField]
	private FaceIcon m_Prefab;
	
	private FaceIcon m_FaceIcon;

	[SerializeField]
	private GameObject m_FriendObject;
	[SerializeField]
	private UILabel[] m_FriendBattleText;
	[SerializeField]
	private UISprite m_FriendBattleResult;
	[SerializeField]
	private BattleMVPManager m_MvpWindow;

	/// <summary>
	/// While true, Update redraws the help countdown every frame; every path that ends help clears
	/// it.
	/// </summary>
	private bool m_IsUpdateCheck = false;

	/// <summary>
	/// Realtime stamp of the previous frame (or of Set), used by Update to measure elapsed time.
	/// </summary>
	private float m_DataGetTime;

	private FaceSide m_FaceSide;

	public string m_Contributor;
	public string m_Message;
	/// <summary>
	/// Both this and m_HelpLimit are in milliseconds and are counted down by Update, not refreshed
	/// from the server.
	/// </summary>
	public long m_PostTime;
	public long m_HelpLimit;
	public System.Action m_HelpClick = null;

	/// <summary>
	/// True while a stamp bundle load is pending; Update calls LoadStamp only while this holds.
	/// </summary>
	private bool m_IsStamp = false;
	private LitJson.CalreTo.ChatContainer m_Data;
	private int m_StampBundleNo;
	/// <summary>
	/// Name of the stamp whose texture is currently shown; SetStampData compares against it to skip
	/// reloading.
	/// </summary>
	private string m_StampName = string.Empty;
	private AssetBundleObjects m_StampBundle;
	[SerializeField]
	private UITexture m_StampTexture;

	/// <summary>
	/// Builds the whole cell from one chat entry and may be called repeatedly on the same instance,
	/// so every branch rewrites the positions, sprites and actions it uses. A null entry only hides
	/// the cell, though m_HelpClick has already been replaced.
	/// </summary>
	public void Set(LitJson.CalreTo.ChatContainer chat_data, FaceSide _faceSide = FaceSide.Left, System.Action face_click = null, System.Action help_click = null, System.Boolean ishelp = false)
	{
		m_HelpClick = help_click;

		if (chat_data == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		// The face icon is instantiated once per cell and reused on later calls.
		if (m_FaceIcon == null)
		{
			m_FaceIcon = FaceIcon.Instantiate (m_Prefab);
			m_FaceIcon.transform.parent = this.transform;
			m_FaceIcon.transform.localScale = Vector3.one;
		}
		m_FaceIcon.transform.localPosition = BASE_FACEICON_POS;
		m_Trans [1] = m_FaceIcon.transform;

		m_Balloon.spriteName = "tx_c_ch_c_balloon";

		// Mirrors the layout for the speaker side; the offsets are not exact mirrors, for example
		// slot 2 goes to 274 on the right but 314 on the left. On the left the balloon is flipped
		// horizontally.
		if (_faceSide == FaceSide.Right)
		{
			m_Trans [0].localPosition = new Vector3 (-57f, m_Trans [0].localPosition.y, m_Trans [0].localPosition.z);
			m_Trans [1].localPosition = new Vector3 (364f, m_Trans [1].localPosition.y, m_Trans [1].localPosition.z);
			m_Trans [2].localPosition = new Vector3 (274f, m_Trans [2].localPosition.y, m_Trans [2].localPosition.z);
			m_Trans [3].localPosition = new Vector3 (-309f, m_Trans [3].localPosition.y, m_Trans [3].localPosition.z);
			m_Trans [4].localPosition = new Vector3 (-309f, m_Trans [4].localPosition.y, m_Trans [4].localPosition.z);
			m_Trans [5].localPosition = new Vector3 (274f, -33f, m_Trans [5].localPosition.z);
			m_Trans [6].localPosition = new Vector3 (274f, m_Trans [6].localPosition.y, m_Trans [6].localPosition.z);

			m_HelpButton.transform.localPosition = new Vector3 (228f, m_HelpButton.transform.localPosition.y, m_HelpButton.transform.localPosition.z);

			m_Balloon.flip = UIBasicSprite.Flip.Nothing;
		}
		else
		{
			m_Trans [0].localPosition = new Vector3 (57f, m_Trans [0].localPosition.y, m_Trans [0].localPosition.z);
			m_Trans [1].localPosition = new Vector3 (-364f, m_Trans [1].localPosition.y, m_Trans [1].localPosition.z);
			m_Trans [2].localPosition = new Vector3 (314f, m_Trans [2].localPosition.y, m_Trans [2].localPosition.z);
			m_Trans [3].localPosition = new Vector3 (-269f, m_Trans [3].localPosition.y, m_Trans [3].localPosition.z);
			m_Trans [4].localPosition = new Vector3 (-269f, m_Trans [4].localPosition.y, m_Trans [4].localPosition.z);
			m_Trans [5].localPosition = new Vector3 (314f, -33f, m_Trans [5].localPosition.z);
			m_Trans [6].localPosition = new Vector3 (314f, m_Trans [6].localPosition.y, m_Trans [6].localPosition.z);

			m_HelpButton.transform.localPosition = new Vector3 (268f, m_HelpButton.transform.localPosition.y, m_HelpButton.transform.localPosition.z);

			m_Balloon.flip = UIBasicSprite.Flip.Horizontally;
		}

		m_FaceIcon.Click = face_click;
		m_FaceIcon.Set(chat_data.leader_card_id, chat_data.leader_card_element_type, chat_data.leader_card_army_type, chat_data.upgrade_level);
		m_Labels[1].text = chat_data.name;
		SetMessage(chat_data.message);

		// Copied values are the starting point for Update's countdown; resetting m_DataGetTime
		// next keeps the first Update from subtracting time that passed before this call.
		m_PostTime = chat_data.time_ago;
		m_HelpLimit = chat_data.time_limit;
		m_Labels[3].text = SummonUtil.GetLastTime(chat_data.time_ago);

		m_IsUpdateCheck = ishelp;
		m_DataGetTime = Time.realtimeSinceStartup;

		// Precedence: an answered post shows answered; otherwise the player's own post, a post
		// recorded as not answered, or an expired limit all show help unavailable, so an own post
		// with 30000 ms left still gets no button.
		if (ishelp == true)
		{
			if (dataContainer.IsHelpAnswered(chat_data.chat_id) == true)
			{
				SetAnsewerd();
			}
			else if (chat_data.user_id == dataContainer.UserBase.user_id)
			{
				SetNotHelp();
			}
			else if (dataContainer.IsHelpNotAnswered(chat_data.chat_id) == true)
			{
				SetNotHelp();
			}
			else if (m_HelpLimit > 0f)
			{
				SetHelp (chat_data);
			}
			else
			{
				SetNotHelp ();
			}
		}
		else
		{
			m_Labels[0].gameObject.SetActive(false);
			m_Labels[4].gameObject.SetActive(false);
			m_HelpButton.gameObject.SetActive(false);
		}

		// Training buttons are reset before the chat_type branch so state from an earlier Set does
		// not carry over; slot 0 goes back to x = -22 and its collider is re-enabled.
		m_TrainingButton [0].gameObject.SetActive (false);
		Vector3 vec = m_TrainingButton [0].transform.localPosition;
		m_TrainingButton [0].transform.localPosition = new Vector3 (-22f,vec.y,vec.z);
		m_TrainingButton [1].gameObject.SetActive (false);
		m_TrainingButton [0].GetComponent<ButtonCollider> ().Set(true);

		// chat_type 1 offers a challenge (plus cancel on the right side), 2 shows a disabled
		// battle label, 3 and 4 show attack and defence results, and any other positive type only
		// hides the friend panel.
		if (chat_data.chat_type > 0) {

			m_Balloon.spriteName = "tx_c_ch_c_balloon2";
			m_TrainingButton [0].gameObject.SetActive (true);
			var sp01 = m_TrainingButton [0].GetComponent<UISprite> ();
			var sp02 = m_TrainingButton [0].transform.GetChild (0).GetComponent<UISprite> ();
			
			if (_faceSide == FaceSide.Right) {
				m_Trans [8].localPosition = new Vector3 (-22f, m_Trans [8].localPosition.y, m_Trans [8].localPosition.z);

				if (chat_data.chat_type == 1) {

					m_TrainingButton [0].transform.localPosition = new Vector3 (-122f, vec.y, vec.z);
					m_TrainingButton [1].gameObject.SetActive (true);
					m_TrainingButton [1].transform.localPosition = new Vector3 (88f, vec.y, vec.z);

					sp01.spriteName = "tx_c_g_btn_s1_re";
					sp02.spriteName = "tx_c_ch_btn_challenge";

					// The button closures capture these copies of the post's ids.
					var _chatID = chat_data.chat_id;
					var _userID = chat_data.user_id;

					m_TrainingButton [0].m_Action = () => {
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						// act is declared before assignment so the lambda can pass itself to
						// PopupError.GetHandler as the request tied to the error popup.
						System.Action act = null;
						act = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(
								dataContainer.Con.DuelGetMyDeckAttack(new System.Action<CalreTo.LordeNo.DuelGetMyDeckAttackResponse>((res) =>
							{
								WaitIcon.Stop();

								// Four slots indexed by deck_pos 0 to 3; cards at any other
								// position are not copied. The chat and user ids are stored
								// alongside so the confirmation screen knows which post is being
								// answered.
								dataContainer.SparringDeck = new LitJson.CalreTo.SupportDeckContainer[4];
								for (int i = 0; i < 4; i++) {
									dataContainer.SparringDeck[i] = res.BattleCardList.Find(x => x.card_param.deck_pos == i);
								}

								dataContainer.SparringChatId = _chatID;
								dataContainer.SparringUserId = _userID;

								MyPageTransControl.Instance.Trans("DuelMenuConfirmation",1);
							}),
								PopupError.GetHandler(act),
								()=>{},
								WaitIcon.Progress)
							);
						};
						act();
					};

					m_TrainingButton [1].m_Action = () => {
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						System.Action act = null;
						act = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(
								dataContainer.Con.CancelSparring(_chatID, new System.Action<CalreTo.LordeNo.CancelSparringResponse>((res) => {
								WaitIcon.Stop();
								// Either result code shows a popup whose OK button returns to the
								// guild chat menu.
								if (res.Rescode == 0) {
									var pop = new PopupMessage.Builder ()
										.setText ("削除しました。")
										.addButton (PopupButton.typeOk, (x) => {
										x.close ();
										MyPageTransControl.Instance.Trans ("GuildChatMenu",null);
									})
										.setErrorPop (true)
										.open ();
								} else {
									var pop = new PopupMessage.Builder ()
										.setText ("エラーが発生しました。")
										.addButton (PopupButton.typeOk, (x) => {
										MyPageTransControl.Instance.Trans ("GuildChatMenu",null);
										x.close ();
									})
										.setErrorPop (true)
										.open ();
								}
							}), 
								PopupError.GetHandler(act),
								()=>{},
								WaitIcon.Progress)
							)
							;
						};
						act();
					};
				}


				m_FriendBattleText [0].transform.localPosition = new Vector3 (-27f, m_FriendBattleText [0].transform.localPosition.y, m_FriendBattleText [0].transform.localPosition.z);
				m_FriendBattleText [1].transform.localPosition = new Vector3 (-27f, m_FriendBattleText [1].transform.localPosition.y, m_FriendBattleText [1].transform.localPosition.z);
				m_FriendBattleResult.transform.localPosition = new Vector3 (-171f, m_FriendBattleResult.transform.localPosition.y, 0f) ;

			} else {
				m_Trans [8].localPosition = new Vector3 (16f, m_Trans [8].localPosition.y, m_Trans [8].localPosition.z);

				if (chat_data.chat_type == 1) {

					// Re-enables the collider on the button sprite, which the chat_type 2 branch
					// leaves disabled.
					sp01.GetComponent<Collider> ().enabled = true;
					sp01.spriteName = "tx_c_g_btn_s1_re";
					sp02.spriteName = "tx_c_ch_btn_challenge";

					var _chatID = chat_data.chat_id;
					var _userID = chat_data.user_id;

					m_TrainingButton [0].m_Action = () => {
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						System.Action act = null;
						act = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(
								dataContainer.Con.DuelGetMyDeckAttack(new System.Action<CalreTo.LordeNo.DuelGetMyDeckAttackResponse>((res) =>
							{
								WaitIcon.Stop();

								dataContainer.SparringDeck = new LitJson.CalreTo.SupportDeckContainer[4];
								for (int i = 0; i < 4; i++) {
									dataContainer.SparringDeck[i] = res.BattleCardList.Find(x => x.card_param.deck_pos == i);
								}

								dataContainer.SparringChatId = _chatID;
								dataContainer.SparringUserId = _userID;

								MyPageTransControl.Instance.Trans("DuelMenuConfirmation",1);
							}),
								PopupError.GetHandler(act),
								() => {},
								WaitIcon.Progress)
							);
						};
						act();
					};
				}

				m_FriendBattleText [0].transform.localPosition = new Vector3 (10, m_FriendBattleText [0].transform.localPosition.y, m_FriendBattleText [0].transform.localPosition.z);
				m_FriendBattleText [1].transform.localPosition = new Vector3 (10, m_FriendBattleText [1].transform.localPosition.y, m_FriendBattleText [1].transform.localPosition.z);
				m_FriendBattleResult.transform.localPosition = new Vector3 (-134, m_FriendBattleResult.transform.localPosition.y, 0f) ;

			}

			// Types 3 and 4 differ only in the result sprite and the flag passed to
			// m_MvpWindow.Set: true for type 3, false for type 4.
			if (chat_data.chat_type == 3) {

				m_FriendObject.SetActive (true);
				SetMessage (string.Empty);
				sp01.spriteName = "tx_c_g_btn_s1_gr";
				sp02.spriteName = "tx_c_ch_btn_result";

				// The message must contain the attack marker before the defence marker. With the
				// attack marker at 0 and the defence marker at 20, the first text is Substring(0,
				// 19), dropping the character just before the defence marker, and the second runs
				// from index 20 to the end.
				var bcind = chat_data.message.IndexOf ("【攻撃】");
				var bdind = chat_data.message.IndexOf ("【防衛】");

				var batl = chat_data.message.Substring (bcind,bdind - bcind - 1);
				var bmatl = chat_data.message.Substring (bdind);

				m_FriendBattleText [0].text = batl;
				m_FriendBattleText [1].text = bmatl;

				m_FriendBattleResult.spriteName = "tx_c_ch_mozi_atk";

				var _chatID = chat_data.chat_id;

				m_TrainingButton [0].m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					System.Action act = null;
					act = () => {
						WaitIcon.Go (0.8f);
						dataContainer.Cm.setTask (
							dataContainer.Con.ViewResultSparring (_chatID, new System.Action<CalreTo.LordeNo.ViewResultSparringResponse> ((res) => {
							WaitIcon.Stop ();
							if (res.Rescode == 0) {
								m_MvpWindow.gameObject.SetActive (true);
								m_MvpWindow.Set (res, true);
							} else {
								// A non-zero result code is sent through the same error handler as
								// a transport failure, with empty texts.
								PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
							}
						}), 
								PopupError.GetHandler(act),
								() => {},
								WaitIcon.Progress)
						)
						;
					};
					act ();


				};


			} else if (chat_data.chat_type == 4) {

				m_FriendObject.SetActive (true);
				SetMessage (string.Empty);
				sp01.spriteName = "tx_c_g_btn_s1_gr";
				sp02.spriteName = "tx_c_ch_btn_result";

				var bcind = chat_data.message.IndexOf ("【攻撃】");
				var bdind = chat_data.message.IndexOf ("【防衛】");

				var batl = chat_data.message.Substring (bcind,bdind - bcind - 1);
				var bmatl = chat_data.message.Substring (bdind);

				m_FriendBattleText [0].text = batl;
				m_FriendBattleText [1].text = bmatl;

				m_FriendBattleResult.spriteName = "tx_c_ch_mozi_def";

				var _chatID = chat_data.chat_id;

				m_TrainingButton [0].m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					System.Action act = null;
					act = () => {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(
							dataContainer.Con.ViewResultSparring(_chatID, new System.Action<CalreTo.LordeNo.ViewResultSparringResponse>((res) => {
							WaitIcon.Stop();
							if (res.Rescode == 0) {
								m_MvpWindow.gameObject.SetActive (true);
								m_MvpWindow.Set (res, false);
							} else {
								PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
							}
						}), 
								PopupError.GetHandler(act),
								() =>{},
								WaitIcon.Progress)
						)
						;
					};
					act();
				};

			} else if (chat_data.chat_type == 2) {

				m_FriendObject.SetActive (false);
				// Type 2 is display only: the button's collider is turned off and its background
				// sprite name is replaced.
				sp01.GetComponent<ButtonCollider> ().Set (false);
				sp01.spriteName = "-----";
				sp02.spriteName = "tx_c_ch_mozi_battle";

			} else {

				m_FriendObject.SetActive (false);

			}

			// Slot 4 sits at y -75 when the training button row is shown and at -90 otherwise.
			m_Trans [4].localPosition = new Vector3 (m_Trans [4].localPosition.x, -75f, m_Trans [4].localPosition.z);

			sp01.MakePixelPerfect();
			sp02.MakePixelPerfect();

		} else {
			m_FriendObject.SetActive(false);
			m_Trans[4].localPosition = new Vector3(m_Trans[4].localPosition.x, -90f, m_Trans[4].localPosition.z);
		}

		m_IsStamp = false;

		// A non-empty stamp name switches to the tall stamp layout (balloon 402×265, face icon at
		// y 210, name font 20, slot 4 hidden); otherwise the cell returns to the 714×150 text
		// layout with font 25.
		if(chat_data.stamp_name != string.Empty)
		{
			SetStampData(chat_data);

			m_Balloon.SetRect(0, 0, 402, 265);
			m_Pivot.height = 265;

			m_FaceIcon.transform.localPosition = new Vector2(m_FaceIcon.transform.localPosition.x, 210f);

			if(_faceSide == FaceSide.Left)
			{
				m_Balloon.transform.localPosition = new Vector3(-156f, m_Balloon.transform.localPosition.y, 0f);
				m_Trans[3].localPosition = new Vector3(-115f, -24f, m_Trans[3].localPosition.z);
				m_Trans[5].localPosition = new Vector3(153f, -24f, m_Trans[5].localPosition.z);
				m_StampTexture.transform.localPosition = new Vector3(18f, -148f, 0f); 
			}
			else
			{
				m_Balloon.transform.localPosition = new Vector3(156f, m_Balloon.transform.localPosition.y, 0f);
				m_Trans[3].localPosition = new Vector3(-153f, -24f, m_Trans[3].localPosition.z);
				m_Trans[5].localPosition = new Vector3(115, -24f, m_Trans[5].localPosition.z);
				m_StampTexture.transform.localPosition = new Vector3(-18f, -148f, 0f); 
			}

			m_Labels[1].fontSize = 20;
			m_Trans[4].gameObject.SetActive(false);
		}
		else
		{
			m_Balloon.SetRect(0, 0, 714, 150);

			m_Pivot.height = 150;

			m_Trans[3].localPosition = new Vector3(m_Trans[3].localPosition.x, -23f, m_Trans[3].localPosition.z);
			m_Balloon.transform.localPosition = new Vector3(0f, m_Balloon.transform.localPosition.y, 0f);

			m_StampTexture.gameObject.SetActive(false);

			m_Labels[1].fontSize = 25;
			m_Trans[4].gameObject.SetActive(true);

		}

	}

	/// <summary>
	/// Converts the remaining milliseconds to TimeSpan ticks (1 ms = 10000 ticks) and appends only
	/// non-zero minutes and seconds. For example, 95000 ms becomes 1 minute 35 seconds. At 500 ms
	/// both parts are zero, so only the prefix shows, but TotalSeconds is still positive. Help
	/// switches off only when TotalSeconds reaches zero or below.
	/// </summary>
	private void DrawHelpLimit()
	{
		long ticks = m_HelpLimit * 10000 ;
		var time = new System.TimeSpan(ticks);

		m_Labels[0].text = "残り";
		if (time.Minutes > 0)
			m_Labels[0].text += time.Minutes.ToString() + "分";
		if (time.Seconds > 0)
			m_Labels[0].text += time.Seconds.ToString() + "秒";
		if (time.TotalSeconds <= 0)
		{
			SetNotHelp();
			m_IsUpdateCheck = false;
		}
	}

	/// <summary>
	/// Hides the help labels and makes the help button play only the cancel sound.
	/// </summary>
	private void HelpNonActive()
	{
		m_Labels[0].gameObject.SetActive(false);
		m_Labels[4].gameObject.SetActive(false);
		m_HelpButtonCollider.Set(false);
		m_HelpButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		};
	}

	/// <summary>
	/// Uses the counted-down m_PostTime, so repeated calls track time since Set.
	/// </summary>
	public void UpdateTime()
	{
		m_Labels[3].text = SummonUtil.GetLastTime(m_PostTime);
	}

	/// <summary>
	/// Elapsed real time since the last frame is converted to milliseconds and truncated to long,
	/// so a 0.0167 s frame subtracts 16 from both counters.
	/// </summary>
	void Update()
	{
		float time = Time.realtimeSinceStartup;
		float subtract = time - m_DataGetTime;
		m_DataGetTime = time;
		float sub_mills = subtract * 1000f;
		m_PostTime -= (long)sub_mills;
		m_HelpLimit -= (long)sub_mills;

		if(m_IsUpdateCheck == true)
		{
			DrawHelpLimit();
		}

		if(m_IsStamp == true)
		{
			LoadStamp(m_Data, m_StampBundleNo);
		}
	}

	/// <summary>
	/// The stamp is hidden whenever the cell is disabled; SetStampData shows it again when the same
	/// stamp name comes back.
	/// </summary>
	void OnDisable()
	{
		m_StampTexture.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same as SetAnsewerd except for the label text: the countdown stops, label 4 hides, and the
	/// button only plays the cancel sound.
	/// </summary>
	private void SetNotHelp()
	{
		m_IsUpdateCheck = false;
		m_Labels[0].gameObject.SetActive(true);
		m_Labels[0].text = "救援不可";
		m_Labels[4].gameObject.SetActive(false);
		m_HelpButtonCollider.Set(false);
		m_HelpButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		};
	}

	public void SetAnsewerd()
	{
		m_IsUpdateCheck = false;
		m_Labels[0].gameObject.SetActive(true);
		m_Labels[0].text = "救援済み";
		m_Labels[4].gameObject.SetActive(false);
		m_HelpButtonCollider.Set(false);
		m_HelpButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		};
	}

	/// <summary>
	/// Only reached with a positive limit, so DrawHelpLimit will not switch to unavailable here.
	/// The tap reads m_HelpClick when it fires, so a later Set with a new callback takes effect.
	/// </summary>
	private void SetHelp(LitJson.CalreTo.ChatContainer chat_data)
	{
		m_Labels[0].gameObject.SetActive(true);
		DrawHelpLimit ();
		m_Labels [4].gameObject.SetActive (true);
		m_HelpButtonCollider.Set(true);
		m_HelpButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(m_HelpClick != null)
			{
				m_HelpClick();
			}
		};
	}

	public void SetMessage(string str)
	{
		// The bracketed hex prefix is an NGUI colour tag that draws the message in black.
		m_Labels[2].text = "[000000]" + str;
	}

	/// <summary>
	/// A stamp already shown by name is just made visible. Otherwise m_StampName is cleared until
	/// LoadStamp succeeds, the bundle load is started, and Update polls it through LoadStamp.
	/// </summary>
	private void SetStampData(LitJson.CalreTo.ChatContainer _chat)
	{
		if(m_StampName == _chat.stamp_name)
		{
			m_StampTexture.gameObject.SetActive(true);
			return;
		}

		m_IsStamp = true;

		string _name = _chat.stamp_name;
		m_StampName = string.Empty;

		_name = Global.GetStampUrl(_name);
		m_StampBundleNo = Global.assetBundleManager.Load(_name, null, true, false);
		m_StampBundle = Global.assetBundleManager.Get(m_StampBundleNo);

		m_Data = _chat;
	}

	/// <summary>
	/// Runs each frame while a stamp is pending. An error opens a popup whose callback restarts
	/// SetStampData. An unfinished bundle waits. A finished one has its first asset read as a
	/// GameObject and the bundle unloaded; its UITexture's texture is then copied. If no UITexture
	/// is found, polling stops without showing anything.
	/// </summary>
	private void LoadStamp(LitJson.CalreTo.ChatContainer _chat, int _no)
	{
		if(m_StampBundle == null)
		{
			return;
		}

		if(m_StampBundle.isError == true)
		{
			PopupError.Open(m_StampBundle, () =>
			                {
				SetStampData(_chat);
			});
			m_StampBundle = null;
			m_IsStamp = false;
			return;
		}

		if(m_StampBundle.isDone == false)
		{
			return;
		}

		GameObject buf = (GameObject)m_StampBundle.Object[0].asset;

		Global.assetBundleManager.Unload(_no);

		UITexture texture = buf.GetComponent<UITexture>();
		if(texture == null)
		{
			m_StampBundle = null;
			m_IsStamp = false;
			return;
		}

		m_StampTexture.mainTexture = texture.mainTexture;
		m_StampName = _chat.stamp_name;
		m_StampTexture.MakePixelPerfect();
		m_StampTexture.gameObject.SetActive(true);

		m_StampBundle = null;
		m_IsStamp = false;
	}

	/// <summary>
	/// Static, so all cells share the values measured by the last prepareCalculateHeight call.
	/// </summary>
	static float mBaseHeight;
	static float mLineHeight;
	static float mLineHeightMin;
	static float mLineHeightMax;
	/// <summary>
	/// Base height is the cell height minus the message label height; message height is then
	/// limited to between two and five lines.
	/// </summary>
	public void prepareCalculateHeight()
	{
		m_Labels[2].ProcessText();
		mBaseHeight = m_Pivot.height - m_Labels[2].height;
		mLineHeight = NGUIText.finalLineHeight;
		mLineHeightMin = mLineHeight * 2;
		mLineHeightMax = mLineHeight * 5;
	}

	public static float calculateHeight(string text)
	{
		// Example with a 30-unit line height: min 60, max 150; printed text 90 high gives 90 + 30
		// = 120, within range, so the result is base + 120.
		return mBaseHeight + System.Math.Min(System.Math.Max( NGUIText.CalculatePrintedSize(text).y + mLineHeight, mLineHeightMin), mLineHeightMax);
	}

	/// <summary>
	/// diff is the new height minus the old one. The message label height and position shift by it,
	/// and the face icon is centred vertically at height / 2.
	/// </summary>
	public void setHeight(float height)
	{
		// Example: going from 150 to 210 gives diff 60, so the label grows by 60 and its y moves
		// up 30. The balloon is kept 4 shorter than the cell and placed at height - 2.
		float diff = height - m_Pivot.height;
		m_Pivot.height = (int)height;
		m_Balloon.height = (int)height-4;
		m_Balloon.transform.localPosition = new Vector3(0,height - 2, 0);
		m_Labels[2].height += (int)diff;
		var pos = m_Labels[2].transform.localPosition;
		pos.y += diff * 0.5f;
		m_Labels[2].transform.localPosition = pos;
		pos = m_FaceIcon.transform.localPosition;
		pos.y = height * 0.5f;
		m_FaceIcon.transform.localPosition = pos;
	}

	/// <summary>
	/// Unlike UpdateTime, this shows the entry's original time_ago and does not change m_PostTime.
	/// </summary>
	public void SetTime(LitJson.CalreTo.ChatContainer data) {
		m_Labels [3].text = SummonUtil.GetLastTime (data.time_ago);
	}

	/// <summary>
	/// Passes 0 as the last FaceIcon.Set argument, where Set passes the entry's upgrade_level.
	/// </summary>
	public void SetFace(LitJson.CalreTo.ChatContainer data) {
		m_FaceIcon.Set (data.leader_card_id, data.leader_card_element_type, data.leader_card_army_type, 0);
	}

	public void SetName(string str) {
		m_Labels [1].text = str;
	}
}

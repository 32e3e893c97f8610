/*
 * Drives the guild settings screen. Initialize fetches the clan's base record into
 * dataContainer.ClanBase, and IsInitializeEnd reports when that fetch has finished; Begin must not
 * run before then, because it fills the labels and wires the buttons from that record. Begin
 * decides once whether the current user is guild master or sub-master, and every click handler it
 * installs captures that decision to choose between editing and read-only views. Edits are written
 * to the shared dataContainer caches and sent through dataContainer.Con, and each request is
 * wrapped in a self-referencing action so the error popup can resend it. Leaving the guild clears
 * the user's clan fields and moves to the guild top menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CalreTo.LordeNo;

public class GuildMenuSetting : MenuBaseSingleton<GuildMenuSetting> {
	[SerializeField]
	private List<UISprite> m_Sprites = new List<UISprite>();

	[SerializeField]
	private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();

	[SerializeField]
	private List<ButtonCollider> m_ButtonCol = new List<ButtonCollider>();

	[SerializeField]
	private List<UILabel> m_Labels = new List<UILabel>();

	[SerializeField]
	private List<UISprite> m_Icons = new List<UISprite>();

	/// <summary>
	/// Set only in the GetClanBase success callback. Begin reads dataContainer.ClanBase, so it must
	/// wait until this is true.
	/// </summary>
	private bool m_IsGetClanBase = false;

	/// <summary>
	/// Sizes for the read-only and memo text areas. InputWindowHeight is also passed as the
	/// character limit of the profile and memo inputs, so that limit is 300.
	/// </summary>
	private const int InputWindowWidth  = 750;
	private const int InputWindowHeight = 300;

	public static GuildMenuSetting GetInstance() {
		return GetInstance("Prefabs/MyPage/Guild/GuildSettingMenu");
	}

	protected override void Awake() {
		base.Awake();
		gameObject.SetActive(false);
	}

	public override void Initialize() {
		// Reset so that a repeated Initialize waits for a fresh fetch.
		m_IsGetClanBase = false;

		// Declared as null first so the lambda can name itself. PopupError.GetHandler receives
		// this same action and can rerun the whole request.
		System.Action GetClanBaseFunc = null;
		GetClanBaseFunc = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetClanBase(GetClanBaseRes => {
				// Only the first entry of the returned list is kept, so the response must hold at
				// least one clan base.
				dataContainer.ClanBase = GetClanBaseRes.ClanBase.ToArray()[0];
				Debug.Log("GetClanBase Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				m_IsGetClanBase = true;
			}, PopupError.GetHandler(GetClanBaseFunc), () => {}, WaitIcon.Progress));
		};
		GetClanBaseFunc();
	}

	public override bool IsInitializeEnd() {
		if (m_IsGetClanBase == false) { return false; }
		return true;
	}

	public override void Begin() {
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildSetting);
		BackGroundManager.SetBG(1);

		// m_Labels is used by position: entry 0 holds the name, 1 the plan and 2 the approval
		// setting.
		m_Labels[0].text = dataContainer.ClanBase.name;

		ChangePlan(dataContainer.ClanBase.plan);

		// Stays 0 when the member list is null or the user is not in it, and 0 counts as having no
		// edit rights.
		int jobId = 0;
		if (dataContainer.ClanMemberList != null) {
			for (int i = 0; i < dataContainer.ClanMemberList.Length; i++) {
				if (dataContainer.UserID == dataContainer.ClanMemberList[i].user_id) {
					jobId = dataContainer.ClanMemberList[i].job_id;
					break;
				}
			}
		}

		bool is_mod_permit = false;
		// Only master and sub-master may edit. Every click handler below captures this result, so
		// a role change takes effect only after Begin runs again.
		if ((jobId == ServerConst.CLAN_JOB_MASTER) || (jobId == ServerConst.CLAN_JOB_SUBMASTER)) { is_mod_permit = true; }

		// Sprites 0 and 1 show either the enabled or the disabled change-button art.
		if (is_mod_permit) {
			m_Sprites[0].spriteName = "tx_g_setting1_btn_change";
			m_Sprites[1].spriteName = "tx_g_setting1_btn_change";
		} else {
			m_Sprites[0].spriteName = "tx_g_setting1_btn_change2";
			m_Sprites[1].spriteName = "tx_g_setting1_btn_change2";
		}

		// Buttons 0 to 3 are hidden entirely for members without edit rights.
		if (is_mod_permit == true) {
			m_ButtonCol[0].gameObject.SetActive(true);
			m_ButtonCol[1].gameObject.SetActive(true);
			m_ButtonCol[2].gameObject.SetActive(true);
			m_ButtonCol[3].gameObject.SetActive(true);
		} else {
			m_ButtonCol[0].gameObject.SetActive(false);
			m_ButtonCol[1].gameObject.SetActive(false);
			m_ButtonCol[2].gameObject.SetActive(false);
			m_ButtonCol[3].gameObject.SetActive(false);
		}

		ChangeAddLimit(dataContainer.ClanBase.add_limit);
		ChangeSchedule();

		// Name change runs in three steps: an input popup, a confirmation, then the request. The
		// cache and label change only when the server returns rescode 0; any other rescode shows
		// the invalid-word error.
		m_Clicks[0].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			new PopupNameChange.Builder()
				.setTitle("ギルド名変更")
				.setText(dataContainer.ClanBase.name)
				.addButton(PopupButton.typeCancel)
				.addButton(PopupButton.typeDecide, (PopupNameChange x) => {
					new PopupMessage.Builder()
					.setText("[ff0000]" + x.text + "\n[000000]このギルド名で本当によろしいですか？\n※ギルド名は何回でも変更可能です。")
					.addButton(PopupButton.typeNo)
					.addButton(PopupButton.typeYes, x2 => {
						x.delayClose();
						x2.delayClose();

						dataContainer.SendMessage = x.text;

						System.Action UpdateClanNameFunc = null;
						UpdateClanNameFunc = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.UpdateClanName(x.text, res => {
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								Debug.Log("UpdateClanName Complete.\n");
								PopupMessage.Builder msgBuild = new PopupMessage.Builder();
								if (res.Rescode == 0) {
									dataContainer.ClanBase.name = x.text;
									m_Labels[0].text = x.text;
									msgBuild.setTitle("完了");
									msgBuild.setText("[000000]ギルド名を\n[ff0000]" + x.text + "\n[000000]に変更しました。");
								} else {
									msgBuild.setTitle("エラー");
									msgBuild.setText("[000000]不正なワードが含まれています。");
								}
								msgBuild.open();
							}, PopupError.GetHandler(UpdateClanNameFunc), () => {}, WaitIcon.Progress));
						};
						UpdateClanNameFunc();
					})
					.open();
				})
				.setOnChange((PopupNameChange x) => {
					// Decide is enabled only for a name that differs from the current one and is
					// not blank after trimming; for example, "  " keeps it disabled.
					x.setButtonEnabled(PopupButton.typeDecide, (x.text != dataContainer.ClanBase.name) && (x.text.Trim().Length != 0));
				})
				.open();
		};

		m_Clicks[1].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Editors get an editable popup; everyone else gets a read-only popup with the same
			// text.
			if (is_mod_permit == true) {
				new PopupInput.Builder()
					.setTitle("説明入力")
					.setText(dataContainer.ClanBase.profile)
					.setCharacterLimit(InputWindowHeight)
					.setOnReturnKey(UIInput.OnReturnKey.NewLine)
					.setFontSize(21)
					.setTextSize(632, 156)
					.addButton(PopupButton.typeCancel)
					.addButton(PopupButton.typeDecide, (PopupInput x) => {
						x.delayClose();

						// The cache is updated before the server replies, and a retry resends this
						// cached value, so a failed request still leaves the new profile in
						// dataContainer.
						dataContainer.ClanBase.profile = x.text;

						System.Action UpdateClanProfileFunc = null;
						UpdateClanProfileFunc = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.UpdateClanProfile(dataContainer.ClanBase.profile, res => {
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								Debug.Log("UpdateClanProfile Complete.\n");
								new PopupMessage.Builder().setText("説明を変更しました。").open();
							}, PopupError.GetHandler(UpdateClanProfileFunc), () => {}, WaitIcon.Progress));
						};
						UpdateClanProfileFunc();
					})
					.setOnChange((PopupInput x) => {
						// Decide stays enabled only while the text differs from the cached
						// profile.
						x.setButtonEnabled(PopupButton.typeDecide, (dataContainer.ClanBase.profile != x.text));
					})
					.open();
			} else {
				new PopupInputReadonly.Builder()
					.setTitle("説明")
					.setText(dataContainer.ClanBase.profile)
					.setTextSize(InputWindowWidth, InputWindowHeight)
					.open();
			}
		};

		m_Clicks[2].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			// The window reports the chosen plan when it closes. A value equal to the current plan
			// sends nothing.
			GuildPolicyWindow.Open(policy => {
				if (dataContainer.ClanBase.plan != policy) {
					System.Action UpdateClanPlanFunc = null;
					UpdateClanPlanFunc = () => {
						// Set inside the retried action, so each resend writes the same plan again
						// before the request.
						dataContainer.ClanBase.plan = policy;
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(dataContainer.Con.UpdateClanPlan(policy, updateClanPlanRes => {
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							// ClanTop.plan is kept in step because GuildPolicyWindow takes its
							// initial selection from it.
							dataContainer.ClanTop.plan = policy;

							ChangePlan(policy);

							new PopupMessage.Builder().setText("ギルド方針を変更しました。").addButton(PopupButton.typeOk).open();
						}, PopupError.GetHandler(UpdateClanPlanFunc), () => {}, WaitIcon.Progress));
					};
					UpdateClanPlanFunc();
				}
			});
		};

		m_Clicks[3].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			if (is_mod_permit == true) {
				new PopupInput.Builder()
					.setTitle("ギルドメモ")
					.setText(dataContainer.ClanBase.memo)
					.setCharacterLimit(InputWindowHeight)
					.setOnReturnKey(UIInput.OnReturnKey.NewLine)
					.setTextSize(InputWindowWidth, InputWindowHeight)
					.addButton(PopupButton.typeCancel)
					.addButton(PopupButton.typeDecide, (PopupInput x) => {
						x.delayClose();

						// As with the profile, the memo cache changes before the request is sent.
						dataContainer.ClanBase.memo = x.text;

						System.Action UpdateClanMemoFunc = null;
						UpdateClanMemoFunc = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.UpdateClanMemo(dataContainer.ClanBase.memo, res => {
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								new PopupMessage.Builder().setText("MEMOを変更しました。").open();
							}, PopupError.GetHandler(UpdateClanMemoFunc), () => {}, WaitIcon.Progress));
						};
						UpdateClanMemoFunc();
					})
					.setOnChange((PopupInput x) => {
						x.setButtonEnabled(PopupButton.typeDecide, (dataContainer.ClanBase.memo != x.text));
					})
					.open();
			} else {
				new PopupInputReadonly.Builder()
					.setTitle("ギルドメモ")
					.setText(dataContainer.ClanBase.memo)
					.setTextSize(InputWindowWidth, InputWindowHeight)
					.open();
			}
		};

		m_Clicks[4].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Editors open the calendar in Change mode and others in View mode. The close callback
			// refreshes the schedule icons from ClanBase.schedule.
			GuildCalendarWindow.Mode mode = GuildCalendarWindow.Mode.View;
			if (is_mod_permit == true) {
				mode = GuildCalendarWindow.Mode.Change;
			}

			GuildCalendarWindow.Open(() => {
				ChangeSchedule();
			}, mode);
		};

		m_Clicks[5].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Toggles between 0 and 1 in the cache before sending, and any nonzero value becomes
			// 0. The label is refreshed only in the success callback.
			if (dataContainer.ClanBase.add_limit == 0) {
				dataContainer.ClanBase.add_limit = 1;
			} else {
				dataContainer.ClanBase.add_limit = 0;
			}

			System.Action UpdateClanAddLimitFunc = null;
			UpdateClanAddLimitFunc = () => {
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.UpdateClanAddLimit(dataContainer.ClanBase.add_limit, updateClanAddLimitRes => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					ChangeAddLimit(dataContainer.ClanBase.add_limit);

					new PopupMessage.Builder().setText("承認設定を変更しました。").addButton(PopupButton.typeOk).open();
				}, PopupError.GetHandler(UpdateClanAddLimitFunc), () => {}, WaitIcon.Progress));
			};
			UpdateClanAddLimitFunc();
		};

		m_Clicks[6].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Leaving takes up to two rounds. The first request sends force_flag 0; if the server
			// answers RES_CLAN_IN_GVG_EVENT_AFTER, a warning popup lets the user resend with
			// force_flag 1.
			System.Action<int> remove_yes = null;
			remove_yes = (int force_flag) => {
				System.Action remove = null;
				remove = () => {
					WaitIcon.Go(0.8f);
					// The user ID is sent as a string, together with the current force_flag.
					dataContainer.Cm.setTask(dataContainer.Con.RemoveClanMember(dataContainer.UserID.ToString(), force_flag, removeClanMemberRes => {
						Debug.Log("RemoveClanMember Complete.\n");
						Debug.Log("Rescode = " + removeClanMemberRes.Rescode);

						dataContainer.Cm.finish();
						WaitIcon.Stop();

						// This rescode returns before any cache change, so nothing is cleared
						// until a later request succeeds.
						if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT_AFTER) {
							string text = "[000000]"
								+ "まだギルバトイベントの報酬が配布されていません。"
								+ "[-]" + "\n"
								+ "[FF0000]"
								+ "報酬が配布される前にギルドの移動を行いますと、"
								+ "[-]" + "\n"
								+ "[FF0000]"
								+ "現ギルドの報酬は配布されません。"
								+ "[-]" + "\n"
								+ "[000000]"
								+ "本当に脱退してもよろしいでしょうか？"
								+ "[-]";
							new PopupMessage.Builder()
							.setText(text)
							.addButton(PopupButton.typeYes, x => {
								remove_yes(1);
								x.close();
							})
							.addButton(PopupButton.typeNo)
							.open();
							return;
						}

						// Default message for any rescode not matched below. ok stays null in that
						// case, so closing the popup does nothing more.
						string str = "通信に失敗しました。";
						System.Action ok = null;

						if (removeClanMemberRes.Rescode == 0) {
							// On success the user's clan fields are reset, with -1 marking no
							// clan, and the cached clan records are dropped before the move to
							// GuildTopMenu.
							dataContainer.UserBase.clan_id      = -1;
							dataContainer.UserBase.clan_name    = String.Empty;
							dataContainer.UserBase.is_clan_master = 0;
							dataContainer.ClanBase = null;
							dataContainer.ClanTop = null;
							dataContainer.SetClanMemberList(removeClanMemberRes.MemberList.ToArray());
							str = "ギルドから脱退しました。";
							// The screen change waits until the player presses OK.
							ok = () => { MyPageTransControl.Instance.Trans("GuildTopMenu", null); };
						} else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_BATTLE) {
							str = "ギルドバトル開催中は脱退できません。";
						} else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_GVG_EVENT) {
							str = "ギルドバトルイベント開催中は脱退できません。";
						} else if (removeClanMemberRes.Rescode == ServerConst.RES_CLAN_IN_GVG_TOURNAMENT) {
							str = "トーナメント参加中は脱退できません。";
						}

						new PopupMessage.Builder()
							.setText(str)
							.addButton(PopupButton.typeOk, x => {
								if (ok != null) { ok(); }
								x.close();
							})
							.open();
					}, PopupError.GetHandler(remove), () => {}, WaitIcon.Progress));
				};

				remove();
			};

			// First round: confirm, then send with force_flag 0.
			new PopupMessage.Builder()
				.setText("脱退します。\n本当によろしいでしょうか？")
				.addButton(PopupButton.typeNo)
				.addButton(PopupButton.typeYes, x => {
					remove_yes(0);
					x.close();
				})
				.open();
		};

		// The status bar's return button goes back one screen without the open-popup check that
		// Prev makes.
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
	}

	public override void End() {
		base.End();
		gameObject.SetActive(false);
	}

	private void ChangePlan(int plan) {
		// Plans 0 to 2 map to the three plan labels; any other value leaves label 1 unchanged.
		switch (plan) {
			case 0:
				m_Labels[1].text = "まったり";
				break;
			case 1:
				m_Labels[1].text = "こつこつ";
				break;
			case 2:
				m_Labels[1].text = "がっつり";
				break;
		}
	}

	private void ChangeAddLimit(int add_limit) {
		// 0 shows automatic approval, and any other value shows manual approval.
		if (add_limit == 0) {
			m_Labels[2].text = "自動承認";
		} else {
			m_Labels[2].text = "手動承認";
		}
	}

	private void ChangeSchedule() {
		Debug.Log("ChangeSchedule");
		for (int i = 0; i < m_Icons.Count; i++) {
			// Each icon tests its own 3-bit group, bits 3i to 3i+2. For example, icon 2 uses 7 <<
			// 6 = 448, so a schedule of 64 (bit 6) marks it OK, while a schedule of 0 marks every
			// icon NG.
			int bit = 7 << (i * 3);
			if ((dataContainer.ClanBase.schedule & bit) != 0) {
				m_Icons[i].spriteName = "tx_g_setting1_calendar_ok";
			} else {
				m_Icons[i].spriteName = "tx_g_setting1_calendar_ng";
			}
		}
	}

	private bool PopupCheck() {
		// True while at least one popup is open.
		return (PopupBase.PopupBaseTotal() > 0) ? true : false;
	}

	/// <summary>
	/// Goes back only when no popup is open, and returns true only in that case.
	/// </summary>
	public override bool Prev() {
		if (PopupCheck() == false) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
}

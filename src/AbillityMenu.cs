/*
 * Drives the ability screen as a small state machine over the Mode values. Four tab handlers wired
 * in Awake, and the back key in Prev, call ChangeMode. ChangeMode resets the three tabs, then one
 * Change* method highlights the active tab and refills either the ability list or the unit list
 * with tap callbacks for that mode. Initialize fetches the user's abilities into
 * dataContainer.UserAbilityList, and IsInitializeEnd reports when the reply has arrived. Equip and
 * remove requests go through dataContainer.Con.EquipAbility, and MyPageData carries the chosen
 * ability and unit ids between the select modes.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;


/// <summary>
/// Overrides the lifecycle members of MenuBaseSingleton; GetInstance supplies the instance from the
/// prefab path below.
/// </summary>
public class AbillityMenu : MenuBaseSingleton<AbillityMenu>
{
	enum Mode
	{
		Summary, // 概要
		PowerUp, // 強化
		Eject, // 外す
		User, // ユニット一覧
		UserEject, // ユニット一覧から外す
		UserSelect, // ユニット一覧で装備させる
		AbillitySelect, // アビリティ一覧から装備させる
	}

    /// <summary>
    /// Only ChangeMode writes this; the tab handlers and Prev branch on it.
    /// </summary>
    private Mode m_Mode;
	/// <summary>
	/// The string keys used below ("SummaryButton", "PowerUpButton", "EjectButton",
	/// "ListSwitchButton", "ListSwitchImage") must all be present, or the dictionary indexer throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, ButtonCollider> m_Colliders;
	/// <summary>
	/// Both lists are created under m_ObjectON in Initialize, and each Change* method hides the
	/// list it is not using, so only one shows at a time.
	/// </summary>
	private UnitListForEquip m_UnitList;
	private AbillityList m_AbillityList;
	/// <summary>
	/// Shown in the browse modes and hidden in UserSelect and AbillitySelect.
	/// </summary>
	[SerializeField]
	private Transform m_NormalBar;

	/// <summary>
	/// m_ObjectON holds the lists and shows only when at least one ability is owned; m_ObjectOFF is
	/// the empty view shown otherwise.
	/// </summary>
	[SerializeField]
	private GameObject m_ObjectON;
	[SerializeField]
	private GameObject m_ObjectOFF;

	/// <summary>
	/// Run by the return bar and by Prev in Summary mode; Prev calls it without a null check, so it
	/// must be assigned before the back key is used there.
	/// </summary>
	public System.Action ReturnAction;

	/// <summary>
	/// Set to false at the start of Initialize and to true once the ability list reply arrives.
	/// </summary>
	private bool m_IsRespons = false;
	private const int JewelCost = 1;

	public static AbillityMenu GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/AbillityMenu");
	}

    protected override void Awake()
	{
		Debug.Log("ability menu awake start");

		base.Awake();

		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(gameObject, false);

		// アビリティ一覧
		m_Clicks[ "SummaryButton" ].m_Action = () =>
		{
			//概要
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// From UserEject this tab goes back to the unit list (User), not to Summary; in User
			// or Summary the tap only plays the sound.
			if (m_Mode == Mode.UserEject)
			{
				ChangeMode(Mode.User);
				return;
			}
			else if (m_Mode != Mode.User && m_Mode != Mode.Summary)
			{
				ChangeMode(Mode.Summary);
				return;
			}
		};

		// アビリティ強化
		m_Clicks[ "PowerUpButton" ].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_Mode != Mode.PowerUp)
			{
				ChangeMode(Mode.PowerUp);
				return;
			}
		};

		// ユニットから外す
		m_Clicks[ "EjectButton" ].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Removal stays on the current kind of list: from User it goes to UserEject on the
			// unit list, and from any other mode to Eject on the ability list. A tap while already
			// removing is ignored.
			if (m_Mode != Mode.Eject && m_Mode != Mode.UserEject)
			{
				if (m_Mode != Mode.User)
				{
					ChangeMode(Mode.Eject);
				}
				else
				{
					ChangeMode(Mode.UserEject);
				}
				return;
			}
		};

		// ユニット・アビリティ一覧で、装備させるしつに変更する
		m_Clicks[ "ListSwitchButton" ].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Toggles between the ability-list modes and the unit-list modes; in the two select
			// modes the button is hidden, and this handler has no branch for them.
			if (m_Mode == Mode.Summary || m_Mode == Mode.PowerUp || m_Mode == Mode.Eject)
			{
				ChangeMode(Mode.User);
			}
			else if (m_Mode == Mode.User || m_Mode == Mode.UserEject)
			{
				ChangeMode(Mode.Summary);
				return;
			}
		};

		// Stays hidden until Begin activates it.
		gameObject.SetActive(false);

		Debug.Log("ability menu awake end");
	}

	/// <summary>
	/// Requests the user's abilities, stores them in dataContainer.UserAbilityList, then runs
	/// complete if it is not null; dataContainer.Cm is handed the task and finish is called when
	/// the reply arrives.
	/// </summary>
	private void GetAbillityList(System.Action complete)
	{
		// Declared as null first so the lambda can pass itself to PopupError.GetHandler; C#
		// rejects a lambda that reads its own variable inside the same declaration.
		System.Action get_user_ability_list = null;
		get_user_ability_list =() =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetAbilityList(GetUserAbilityListRes =>
			{
				Debug.Log("get user ability list complete");
				dataContainer.UserAbilityList = GetUserAbilityListRes.AbilityList.ToArray();
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				if (complete != null)
				{
					complete();
				}
			},
			PopupError.GetHandler(get_user_ability_list),
			() =>
			{
			},
			WaitIcon.Progress));
		};
		get_user_ability_list();
	}

	public override void Initialize()
	{
		// The lists are created once and reused on later Initialize calls.
		if (m_UnitList == null)
		{
			m_UnitList = UnitListForEquip.GetInstance(m_ObjectON.transform);
		}
		
		if (m_AbillityList == null)
		{
			m_AbillityList = AbillityList.GetInstance(m_ObjectON.transform);
		}
		
		// Cleared before the request, so IsInitializeEnd stays false until this fetch completes
		// rather than an earlier one.
		m_IsRespons = false;

		GetAbillityList(() => m_IsRespons = true);
	}
    public override bool IsInitializeEnd()
	{
        return m_IsRespons;
	}

	private void SetReturnTop()
	{
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			if(ReturnAction != null)
			{
				ReturnAction();
			}
		});
	}

	public override void Begin()
	{
		gameObject.SetActive(true);

		SetReturnTop();
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Ability);

		// Begin always opens on Summary, which fills the ability list with the data fetched in
		// Initialize.
		ChangeMode(Mode.Summary);

		if(dataContainer.UserAbilityList == null || dataContainer.UserAbilityList.Length == 0)
		{
			m_ObjectON.SetActive(false);
			m_ObjectOFF.SetActive(true);
		}
		else
		{
			m_ObjectON.SetActive(true);
			m_ObjectOFF.SetActive(false);
		}
	}

	/// <summary>
	/// Every mode change first returns all three tabs to their normal sprite with the collider set
	/// to true. The chosen Change* method then swaps in the active sprite and sets that tab's
	/// collider to false, so the tab for the mode being shown is the one marked.
	/// </summary>
	private void ChangeMode(Mode mode)
	{
		m_Mode = mode;

		m_Sprites["SummaryButton"].spriteName = "tx_p_btn_sum1";
			m_Colliders["SummaryButton"].Set(true);
		m_Sprites["PowerUpButton"].spriteName = "tx_p_btn_strong1";
			m_Colliders["PowerUpButton"].Set(true);
		m_Sprites["EjectButton"].spriteName = "tx_m_badge_btn_hazusu";
			m_Colliders["EjectButton"].Set(true);

		// UserSelect and AbillitySelect mark no tab.
		switch (m_Mode)
		{
			case Mode.Summary:
				ChangeSummary();
				break;
			
			case Mode.PowerUp:
				ChangePowerUp();
				break;

			case Mode.Eject:
				ChangeEject();
				break;

			case Mode.UserEject:
				ChangeUserEject();
				break;

			case Mode.User:
				ChangeUser();
				break;

			case Mode.UserSelect:
				ChangeUserSelect();
				break;

			case Mode.AbillitySelect:
				ChangeAbillitySelect();
				break;
		}

		//0枚所持の場合の表示制御
		if(dataContainer.UserAbilityList == null || dataContainer.UserAbilityList.Length == 0)
		{
			// This runs after every mode change, so a reply that leaves UserAbilityList empty
			// switches to the empty view on the next redraw.
			m_ObjectON.SetActive(false);
			m_ObjectOFF.SetActive(true);
		}
		else
		{
			m_ObjectON.SetActive(true);
			m_ObjectOFF.SetActive(false);
		}
	}

	/// <summary>
	/// In Summary, each kind of card tap stores the ability id as m_SelectAbillityId and moves to
	/// UserSelect, where the unit to equip it on is chosen.
	/// </summary>
	private void ChangeSummary()
	{
		m_Sprites["SummaryButton"].spriteName = "tx_p_btn_sum2";
		m_Colliders["SummaryButton"].Set(false);

		m_NormalBar.gameObject.SetActive(true);

		System.Action<long> CardClickAction =null;
		CardClickAction = (long id) =>
		{
			MyPageData.m_SelectAbillityId = id;
			ChangeMode(Mode.UserSelect);
		};
		
		m_UnitList.gameObject.SetActive(false);
		m_AbillityList.Reset(AbillityList.Mode.Summay, CardClickAction, CardClickAction, CardClickAction, () =>
		{
			m_AbillityList.AbillitySortAction(null);
		});
		SetReturnTop();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_unit";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();
		// Summary shows the list switch button again, because User and the select modes hide it.
		m_Clicks["ListSwitchButton"].gameObject.SetActive(true);
	}

	private void ChangePowerUp()
	{
		m_Sprites["PowerUpButton"].spriteName = "tx_p_btn_strong2";
		m_Colliders["PowerUpButton"].Set(false);

		m_NormalBar.gameObject.SetActive(true);

		// Opens the strengthen popup for the tapped ability; its callback redraws PowerUp so the
		// list is rebuilt from the current data.
		System.Action<long> CardClickAction = (long id) =>
		{
			PopupAbilityStrength.Open(dataContainer.GetUserAbility(id),() =>
			{
				ChangeMode(Mode.PowerUp);
			});
		};

		m_UnitList.gameObject.SetActive(false);
		m_AbillityList.Reset(AbillityList.Mode.PowerUp, CardClickAction, CardClickAction, CardClickAction, () =>
		{
			m_AbillityList.AbillitySortAction(null);
		});
		SetReturnTop();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_unit";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();
	}

	private void ChangeEject()
	{
		m_Sprites["EjectButton"].spriteName = "tx_m_badge_btn_hazusu_on";
		m_Colliders["EjectButton"].Set(false);

		m_NormalBar.gameObject.SetActive(true);

		// Sends a removal (first argument false) of the ability from its unit; it is declared null
		// first so the retry handler can run it again with the same id and ability.
		System.Action<long, AbilityContainer> equip_ability = null;
		equip_ability = ( id, ability ) =>
		{
			dataContainer.Cm.setTask(dataContainer.Con.EquipAbility(false,ability.card_ability_id,ability.user_card_id,
			EquipAbilityRes =>
			{
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// On a nonzero Rescode the list and the mode stay as they were and no message is
				// shown.
				if (EquipAbilityRes.Rescode == 0)
				{
					dataContainer.UserAbilityList = EquipAbilityRes.AbilityList.ToArray();
					ChangeMode(Mode.Eject);

					new PopupMessage.Builder()
						.setTitle("完了")
						.setText("[ff0000]" + ability.name + "\n[000000]をユニットから外しました。")
						.addButton(PopupButton.typeClose, null)
						.open();
				}
			},
			PopupError.GetHandler(() => { equip_ability(id, ability); }),
			() =>
			{
			},
			WaitIcon.Progress));
		};

		// Only an ability whose user_card_id is not -1, i.e. one on a unit, offers removal; a tap
		// on any other ability does nothing.
		System.Action<long> CardClickAction = ( long id ) =>
		{
			AbilityContainer ability = dataContainer.GetUserAbility(id);

			if(ability.user_card_id != -1)
			{
				new PopupMessage.Builder()
					.setText("[ff0000]" + ability.name + "\n[000000]をユニットから外しますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, x =>
					{
						x.delayClose();
						equip_ability(id, ability);
					})
					.open();
			}
		};

		m_UnitList.gameObject.SetActive(false);
		// The third callback is null here, unlike in the other ability-list modes, so that kind of
		// tap does nothing in Eject.
		m_AbillityList.Reset(AbillityList.Mode.Eject, CardClickAction, CardClickAction, null, () =>
		{
			m_AbillityList.AbillitySortAction(null);
		});
		SetReturnTop();
	}

	private void ChangeUserEject()
	{
		Debug.Log("change user eject start");

		m_Sprites["EjectButton"].spriteName = "tx_m_badge_btn_hazusu_on";
		m_Colliders["EjectButton"].Set(false);

		m_NormalBar.gameObject.SetActive(true);

		m_AbillityList.gameObject.SetActive(false);
		m_UnitList.Reset(UnitListForEquip.Mode.UserEject,
			UnitListForEquip.Equip.Abillity,
			(long id) =>
		{
			UserDetailCardContainer equip_card = dataContainer.getUserCardContainer(id);
			// The -1 check below treats -1 as the unit having no ability.
			MyPageData.m_SelectAbillityId = dataContainer.GetEquipUserAbillityID(equip_card);
			// アビリティが存在しない場合は装備しない
			if (MyPageData.m_SelectAbillityId == -1)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                return;
			}
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			System.Action equip_ability = null;
			equip_ability = () =>
			{
				Debug.Log("equip ability  start");
				WaitIcon.Go(0.8f);
				// Removes the unit's ability. Unlike the Eject path, UserEject is redrawn even on
				// a nonzero Rescode, with the old list kept.
				dataContainer.Cm.setTask(dataContainer.Con.EquipAbility(false, MyPageData.m_SelectAbillityId, id,
				EquipAbilityRes =>
				{
					Debug.Log("equip ability complete");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if(EquipAbilityRes.Rescode == 0)
					{
						dataContainer.UserAbilityList = EquipAbilityRes.AbilityList.ToArray();
					}
					ChangeMode(Mode.UserEject);
				},
				PopupError.GetHandler(equip_ability),
				()=>
				{
				},
				WaitIcon.Progress));
			};
			equip_ability();
		},
		null,
		null,
		()=>
		{
			m_UnitList.CardListSortAction();
		});
		SetReturnTop();
	}

	private void ChangeUser()
	{
		Debug.Log("change user start");

		m_Sprites["SummaryButton"].spriteName = "tx_p_btn_sum2";
		m_Colliders["SummaryButton"].Set(false);

		m_NormalBar.gameObject.SetActive(true);
		
		m_AbillityList.gameObject.SetActive(false);
		// Picks a unit first; its tap leads to AbillitySelect, which reads the unit id stored in
		// MyPageData.m_SelectAbillityEquipCardId.
		m_UnitList.Reset(UnitListForEquip.Mode.User, 
			UnitListForEquip.Equip.Abillity, 
		(long id) =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			ChangeMode(Mode.AbillitySelect);
		},
		null,
		null,
		()=>
		{
			m_UnitList.CardListSortAction();
		});
		SetReturnTop();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_ab";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();

		// Hidden here; the Summary tab or the back key returns to the ability list.
		m_Clicks["ListSwitchButton"].gameObject.SetActive(false);
	}

	private void ChangeUserSelect()
	{
		Debug.Log("change user select start");
		m_NormalBar.gameObject.SetActive(false);

		m_AbillityList.gameObject.SetActive(false);
		m_UnitList.Reset(UnitListForEquip.Mode.UserSelect,
			UnitListForEquip.Equip.Abillity,
			(long user_card_id) =>
		{
			Debug.Log("node touch change user select");
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// This is the ability chosen in Summary. If a unit is found for its user_card_id, that
			// unit goes to EquipAbillity as sub_card so the swap check runs; otherwise no sub_card
			// is passed.
			AbilityContainer select_ability = dataContainer.GetUserAbility(MyPageData.m_SelectAbillityId);

			UserDetailCardContainer dest_card = dataContainer.getUserCardContainer(user_card_id);
			UserDetailCardContainer source_card = dataContainer.getUserCardContainer(select_ability.user_card_id);
			if(source_card != null)
			{
				EquipAbillity(dest_card, select_ability, () =>
				{
					ChangeMode(Mode.Summary);
				},source_card);
			}
			else
			{
				EquipAbillity(dest_card, select_ability, () =>
				{
					ChangeMode(Mode.Summary);
				});
			}
		},
		null,
		null,
		() =>
		{
			m_UnitList.CardListSortAction();
		});
		// While selecting, the return bar goes back to Summary instead of calling ReturnAction.
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			ChangeMode(Mode.Summary);
		});
		m_Clicks["ListSwitchButton"].gameObject.SetActive(false);
	}

	private void ChangeAbillitySelect()
	{
		Debug.Log("change ability select start");
		m_NormalBar.gameObject.SetActive(false);

		// Mirrors UserSelect: the unit is fixed from User mode and the tapped ability is the one
		// to equip; if that ability sits on a unit, that unit becomes sub_card.
		System.Action<long> CardClickAction = (long user_abillity_id) =>
		{
			AbilityContainer dest_abillity = dataContainer.GetUserAbility(user_abillity_id);

			// Reads the unit id that the unit tap in User mode stores (AbillityUserNode sets it
			// before calling the tap action).
			UserDetailCardContainer source_card = dataContainer.getUserCardContainer(MyPageData.m_SelectAbillityEquipCardId);
			UserDetailCardContainer dest_card = dataContainer.getUserCardContainer(dest_abillity.user_card_id);
			if(dest_card != null)
			{
				EquipAbillity(source_card, dest_abillity, () =>
				{
					ChangeMode(Mode.Summary);
				},dest_card);
			}
			else
			{
				EquipAbillity(source_card, dest_abillity, () =>
				{
					ChangeMode(Mode.Summary);
				});
			}
		};
		m_UnitList.gameObject.SetActive(false);
		m_AbillityList.Reset(AbillityList.Mode.AbillitySelect, CardClickAction, CardClickAction, CardClickAction,() =>
		{
			m_AbillityList.AbillitySortAction(null);
		});
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			// The return bar goes back to the unit list.
			ChangeMode(Mode.User);
		});
		m_Clicks["ListSwitchButton"].gameObject.SetActive(false);
	}

	/// <summary>
	/// Equips ability on card after two checks. If that unit already has this exact ability, a
	/// notice opens; if CheckAbillity rejects the swap, a different notice opens. Only if both
	/// checks pass is the request sent, with the first argument true. sub_card is the unit now
	/// holding the ability, or null.
	/// </summary>
	private void EquipAbillity(UserDetailCardContainer card, AbilityContainer ability, System.Action complete,UserDetailCardContainer sub_card = null)
	{
		Debug.Log("equip ability start");


		if (CheckEqualsAbillity(card, ability))
		{
			string text = "選択中のアビリティと同じアビリティです。";

			new PopupMessage.Builder()
			.setText(text)
			.addButton(PopupButton.typeOk, null)
			.open();
		}
		else if(CheckAbillity(card,ability,sub_card))
		{
			string text = "入れ替えできないアビリティです。";

			new PopupMessage.Builder()
			.setText(text)
			.addButton(PopupButton.typeOk, null)
			.open();
		}
		else
		{
			Debug.Log("EquipAbillity Start.\n");
			// The request reads both ids back from MyPageData, including when it is retried.
			MyPageData.m_SelectAbillityId = ability.card_ability_id;
			MyPageData.m_SelectAbillityEquipCardId = card.user_card_id;

			AbilityContainer selected_ability = System.Array.Find<AbilityContainer>(dataContainer.UserAbilityList, x => x.user_card_id == MyPageData.m_SelectAbillityEquipCardId);
			long old_select_id = -1;
			if (selected_ability != null)
			{
				old_select_id = selected_ability.card_ability_id;
			}
			if (old_select_id == -1)
			{
				old_select_id = MyPageData.m_SelectAbillityId;
			}

			System.Action equip_ability = null;
			equip_ability = () =>
			{
				Debug.Log("equip ability start");
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.EquipAbility(true, MyPageData.m_SelectAbillityId, MyPageData.m_SelectAbillityEquipCardId,
				equipabilityres =>
				{
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					Debug.Log("equip ability complete");
					// complete runs only on Rescode 0; otherwise an error popup opens and the mode
					// is not redrawn.
					if(equipabilityres.Rescode == 0)
					{
						dataContainer.UserAbilityList = equipabilityres.AbilityList.ToArray();
					
						if(complete != null)
						{
							complete();
						}
					}
					else
					{
						PopupError.Open(null, null);
					}
				},
				PopupError.GetHandler(equip_ability),
				()=>
				{
				},
				WaitIcon.Progress));
			};
			equip_ability();
		}
	}

	/// <summary>
	/// True only when the ability already belongs to card and is the one GetEquipUserAbillityID
	/// reports for it; e.g. unit 12 with ability 5 equipped, tapped on ability 5 whose user_card_id
	/// is 12.
	/// </summary>
	private bool CheckEqualsAbillity(UserDetailCardContainer card, AbilityContainer ability)
	{
		int card_ability = dataContainer.GetEquipUserAbillityID(card);
		if(card.user_card_id == ability.user_card_id && card_ability == ability.card_ability_id)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// With no sub_card the swap is allowed. Otherwise it reads the ability on card and blocks the
	/// swap when that ability's root_id is not -1 and differs from sub_card's root_id. For example,
	/// 3 against 7 is blocked, 3 against 3 passes, and -1 always passes.
	/// </summary>
	private bool CheckAbillity(UserDetailCardContainer card, AbilityContainer ability, UserDetailCardContainer sub_card)
	{
		if(sub_card == null)
		{
			return false;
		}

		UserDetailCardContainer ab_card = dataContainer.getUserCardContainer(ability.user_card_id);
		//タイプ別中を確認する
		AbilityContainer card_ability = dataContainer.GetUserAbility(dataContainer.GetEquipUserAbillityID(card));
		if(card_ability.root_id != -1 && card_ability.root_id != sub_card.root_id)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false when both are the same unit, true when the two units report the same equipped
	/// ability id, and false otherwise.
	/// </summary>
	private bool CheckOverlapTypeCard(UserDetailCardContainer card, int index, UserDetailCardContainer sub_card, int sub_index)
	{
		if(card.user_card_id == sub_card.user_card_id)
		{
			return false;
		}

		int card_ability = dataContainer.GetEquipUserAbillityID(card);
		int sub_card_ability = dataContainer.GetEquipUserAbillityID(sub_card);

		if(card_ability == sub_card_ability)
		{
			return true;
		}

		int temp = card_ability;
		card_ability = sub_card_ability;
		sub_card_ability = temp;
		return false;
	}

	public override bool IsBeginEnd()
	{
		// Begin finishes in one call, so there is nothing to wait for.
		return true;
	}

	public override void Terminate()
	{
	}

	public override bool IsTerminateEnd()
	{
		// Terminate does no work, so it is reported as finished at once.
		return true;
	}

	public override void End()
	{
		// Hides the menu, then destroys its GameObject.
		gameObject.SetActive(false);
		Destroy( this.gameObject );
	}

	private bool PopupCheck()
	{
		// True while any popup is open.
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns false and does nothing while a popup is open. Otherwise it plays the cancel sound
	/// and steps back: Summary leaves through ReturnAction, UserEject and AbillitySelect go to
	/// User, and every other mode goes to Summary. It then returns true.
	/// </summary>
	public override bool Prev()
	{
		if (!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			switch(m_Mode)
			{
				case Mode.Summary:
					ReturnAction();
					break;

				case Mode.PowerUp:
					ChangeMode(Mode.Summary);
					break;

				case Mode.Eject:
					ChangeMode(Mode.Summary);
					break;

				case Mode.UserSelect:
					ChangeMode(Mode.Summary);
					break;

				case Mode.User:
					ChangeMode(Mode.Summary);
					break;

				case Mode.UserEject:
					ChangeMode(Mode.User);
					break;

				case Mode.AbillitySelect:
					ChangeMode(Mode.User);
					break;
			}
			return true;
		}

		return false;
	}
}

/*
 * Runs the badge (artifact) screen: a badge list or a unit list, plus tabs to summarise, power up,
 * sell and unequip badges and to equip them on units. ChangeMode is the single switch: it stores
 * the mode, resets the tab buttons, then calls one Change* method that rebuilds the list and hooks
 * up click callbacks. Server calls go through dataContainer.Cm.setTask. Each request closure
 * passes itself to PopupError.GetHandler so a failed call can be retried, and successful responses
 * replace dataContainer.UserBadgeList and UserCardList. The host must call Awake, then Initialize
 * until IsInitializeEnd is true, then Begin. The badge and unit choices pass between modes through
 * the static MyPageData fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class ArtifactMenu : MenuBaseSingleton<ArtifactMenu>
{
	/// <summary>
	/// Summary, PowerUp, Sale, Eject and BadgeSelect fill m_ArtifactList, while User, UserEject and
	/// UserSelect fill m_UnitList and hide the badge list.
	/// </summary>
	private enum Mode
	{
		Summary,
		PowerUp,
		Sale,
		Eject,
		User,
		UserEject,
		UserSelect,
		BadgeSelect,
	}

	/// <summary>
	/// Assigned only in ChangeMode; the button handlers and Prev read it to decide where to go
	/// next.
	/// </summary>
	private Mode m_Mode;

	/// <summary>
	/// Filled in Awake and indexed by fixed strings such as "SummaryButton"; indexing a key that is
	/// not present throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, ButtonCollider> m_Colliders;

	/// <summary>
	/// In every mode at most one bar is visible: the sale bar only in Sale, and neither bar in
	/// UserSelect and BadgeSelect.
	/// </summary>
	[SerializeField]
	private Transform m_NormalBar;
	[SerializeField]
	private Transform m_SaleBar;

	/// <summary>
	/// m_ObjectON parents both lists and is shown only when the user owns at least one badge;
	/// m_ObjectOFF is shown otherwise.
	/// </summary>
	[SerializeField]
	private GameObject m_ObjectON;
	[SerializeField]
	private GameObject m_ObjectOFF;

	/// <summary>
	/// Created once in Initialize; every mode method and handler uses them, so Begin must not run
	/// before Initialize.
	/// </summary>
	private UnitListForEquip m_UnitList;
	private ArtifactList m_ArtifactList;

	/// <summary>
	/// Used by the return bar in most modes and by Prev in Summary mode; Prev calls it directly, so
	/// it must be assigned before the back action can reach Summary.
	/// </summary>
	public Action ReturnAction = null;

	/// <summary>
	/// Set to false by each Initialize and back to true only when the badge list response arrives.
	/// </summary>
	private bool m_IsRespons = false;

	/// <summary>
	/// Only shown in the popup text; the jewel checks compare juel against the literal 1.
	/// </summary>
	private const int JewelCost = 1;

	public static ArtifactMenu GetInstance()
	{
		return GetInstance ("Prefabs/MyPage/Other/ArtifactMenu");
	}

	/// <summary>
	/// The listed components must exist under this object, and the four keyed names must be
	/// present. The object is then deactivated until Begin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction> (this.gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite> (this.gameObject);
		m_Labels = MyPageUtility.ListupComponent<UILabel> (this.gameObject);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider> (this.gameObject);

		// From UserEject this goes back to User; from User or Summary it does nothing; from any
		// other mode it goes to Summary.
		m_Clicks ["SummaryButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_Mode == Mode.UserEject) {
				ChangeMode (Mode.User);
			} else if (!(m_Mode == Mode.User || m_Mode == Mode.Summary)) {
				ChangeMode (Mode.Summary);
			}
		};

		//ジュエル消費してバッジ所持数増加
		m_Clicks ["LimitOpenButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			BadgeUpperLimitOpen();
		};

		m_Clicks ["PowerUpButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_Mode != Mode.PowerUp) {
				ChangeMode (Mode.PowerUp);
			}
		};

		m_Clicks ["SaleButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_Mode != Mode.Sale) {
				ChangeMode (Mode.Sale);
			}
		};

		// Picks UserEject when the unit list is showing (User) and Eject otherwise; it does
		// nothing if either eject mode is already active.
		m_Clicks ["EjectButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_Mode != Mode.Eject && m_Mode != Mode.UserEject) {
				if (m_Mode != Mode.User) {
					ChangeMode (Mode.Eject);
				} else {
					ChangeMode (Mode.UserEject);
				}
			}
		};

		// ChangeMode(Summary) runs before ReserveClear, so the labels are refreshed from the
		// emptied reservation.
		m_Clicks ["ResetButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeMode(Mode.Summary);
			m_ArtifactList.ReserveClear();
			UpdateSaleLabel();
		};

		// Does nothing with zero reservations (the collider is also off then). After SaleConfine
		// reports back, re-entering Sale rebuilds the list before the reservation is cleared and
		// the labels are refreshed.
		m_Clicks ["DoneButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_ArtifactList.GetSaleReserveNum() >= 1) {
				m_ArtifactList.SaleConfine(() => {
					ChangeMode(Mode.Sale);
					m_ArtifactList.ReserveClear();
					m_ArtifactList.ResetPanelPosition();
					UpdateSaleLabel();
				});
			}
		};

		// Toggles between the badge-list modes and the unit-list modes; UserSelect and BadgeSelect
		// are ignored, and both hide this button.
		m_Clicks["ListSwitchButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_Mode == Mode.Summary || m_Mode == Mode.PowerUp || m_Mode == Mode.Sale || m_Mode == Mode.Eject) {
				ChangeMode(Mode.User);
			} else if (m_Mode == Mode.User || m_Mode == Mode.UserEject) {
				ChangeMode(Mode.Summary);
			}
		};
		
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the wait icon, asks the server for the user's badges and cards, stores both arrays in
	/// dataContainer, then calls complete.
	/// </summary>
	private void GetBadgeList (Action complete)
	{
		Action get_user_badge_list = null;
		// The closure refers to itself so that the error handler can re-run the same request.
		get_user_badge_list = () => {
            WaitIcon.Go(0.8f);

			dataContainer.Cm.setTask(dataContainer.Con.GetUserBadgeList(
				(GetUserBadgeListRes) => {
					Debug.Log("GetUserBadgeList Complete.\n");
					
					dataContainer.UserBadgeList = GetUserBadgeListRes.UserBadgeList.ToArray();
					dataContainer.UserCardList = GetUserBadgeListRes.UserCardList.ToArray();
					dataContainer.Cm.finish();
                    WaitIcon.Stop();
					
					if (complete != null) {
						complete ();
					}
				},
				PopupError.GetHandler(get_user_badge_list),
				() => {},
				WaitIcon.Progress	// プログレス
			));
		};

		get_user_badge_list ();
	}
	
	// バッジ制限解放
	private void BadgeUpperLimitOpen()
	{
		// Offers the purchase only while badge_count_max is below badge_count_max_ex; otherwise it
		// says the limit is reached.
		if(dataContainer.UserBase.badge_count_max < dataContainer.UserBase.badge_count_max_ex) {
			string text = "[000000]ジュエルが不足しています\n購入しますか？" +
						  "\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個";

			// ジュエルが足りてる時だけ「１つ使うと」表示
			if(dataContainer.UserBase.juel >= 1) {
				// Replaces the shortage text with a before/after count, e.g. juel 3 gives
				// "3→1"-style text reading 3 then 2.
				text = "現在のジュエル数" + dataContainer.UserBase.juel + "→消費後のジュエル数" + (dataContainer.UserBase.juel - 1);
			}

			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("所持数(5個)を増やしますか？" + "\n" + JewelCost + "ジュエル消費" + "\n\n" + text)
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, x => {
					// The jewel count is checked again when Yes is pressed: with at least one
					// jewel it buys, otherwise it moves to ShopMenu.
					x.close();
					if(dataContainer.UserBase.juel >= 1) {
						BuyBadgeMax();
					}
					else {
						MyPageTransControl.Instance.Trans("ShopMenu");
					}
			})
			.open();
		}
		else {
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("所持数をこれ以上購入して\n増加することはできません。")
				.addButton(PopupButton.typeClose, null)
				.open();
		}
	}

	//上限拡張購入
	private void BuyBadgeMax()
	{
		// Sends the purchase and branches on Rescode: 0 stores the new UserBase and refreshes the
		// badge count, 1101 shows the limit message, 1001 offers the shop, and any other code
		// opens the generic error.
		Action buy_badge_max = null;
		buy_badge_max = () => {
			WaitIcon.Go(0.8f);
			
			dataContainer.Cm.setTask(dataContainer.Con.BuyBadgeMax(
				(getBuyBadgeMaxRes) => {
					Debug.Log("BuyBadgeMax Complete.\n");
					if(getBuyBadgeMaxRes.Rescode == 0) {
						dataContainer.SetUserBase(getBuyBadgeMaxRes.UserBase[0]);
						m_ArtifactList.SetBadgeNum();
						new PopupMessage.Builder()
							.setTitle("完了")
							.setText("所持数(5個)を増やしました。")
							.addButton(PopupButton.typeClose, null)
							.open();
					}
					else if(getBuyBadgeMaxRes.Rescode == 1101){
						new PopupMessage.Builder()
							.setTitle("確認")
							.setText("所持数をこれ以上購入して\n増加することはできません。")
							.addButton(PopupButton.typeClose, null)
							.open();
					}
					else if(getBuyBadgeMaxRes.Rescode == 1001){
					    new PopupMessage.Builder()
							.setTitle("確認")
							.setText("[000000]ジュエルが不足しています\n購入しますか？")
							.addButton(PopupButton.typeNo, null)
							.addButton(PopupButton.typeYes, x => {
								//ショプページへ
								MyPageTransControl.Instance.Trans("ShopMenu");
							})
							.open();
					}
					else {
						PopupError.Open(null, null);
					}

					// Runs after the popup for every Rescode, so the task is finished and the wait
					// icon stopped on all response branches.
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				},
				PopupError.GetHandler(buy_badge_max),
				() => {},
				WaitIcon.Progress	// プログレス
			));
		};
		
		buy_badge_max ();
	}
	
	/// <summary>
	/// The lists are built under m_ObjectON only on the first call and reused afterwards; the badge
	/// list is fetched again on every call.
	/// </summary>
	public override void Initialize()
	{
		if(m_UnitList == null) {
			m_UnitList = UnitListForEquip.GetInstance(m_ObjectON.transform);
		}
		
		if(m_ArtifactList == null) {
			m_ArtifactList = ArtifactList.GetInstance(m_ObjectON.transform);
		}
		
		m_IsRespons = false;
		
		GetBadgeList(() => {
			m_IsRespons = true;
		});
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	/// <summary>
	/// ReturnAction is checked when the bar is pressed, not here, so assigning it later still takes
	/// effect.
	/// </summary>
	private void SetReturnTop()
	{
		MenuStatusBar.GetInstance ().SetReturnBar (() => {
			if (ReturnAction != null) {
				ReturnAction ();
			}
		});
	}

	/// <summary>
	/// Shows the screen in Summary mode, then starts the list tabs, refreshing the sale labels when
	/// InitTab calls back.
	/// </summary>
	public override void Begin()
	{
		this.gameObject.SetActive (true);
		SetReturnTop ();
		MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.Artifact);
		ChangeMode (Mode.Summary);
		
		m_ArtifactList.InitTab(() => {
			UpdateSaleLabel();
		});
		
		// アイテムが存在するかどうか判断
		if(dataContainer.UserBadgeList != null && dataContainer.UserBadgeList.Length > 0) {
			m_ObjectON.SetActive(true);
			m_ObjectOFF.SetActive(false);
		}
		else {
			m_ObjectON.SetActive(false);
			m_ObjectOFF.SetActive(true);
		}
	}

	/// <summary>
	/// All four tab sprites are reset to their unselected look, and the Summary, PowerUp and Eject
	/// colliders are re-enabled, before the switch. This order lets the chosen mode method
	/// highlight its own tab. The SaleButton collider is never changed in this class.
	/// </summary>
	private void ChangeMode (Mode mode)
	{
		m_Mode = mode;

		m_Sprites ["SummaryButton"].spriteName = "tx_p_btn_sum1";
		m_Colliders ["SummaryButton"].Set (true);
		m_Sprites ["PowerUpButton"].spriteName = "tx_p_btn_strong1";
		m_Colliders ["PowerUpButton"].Set (true);
		m_Sprites ["SaleButton"].spriteName = "tx_p_btn_sale1";
		m_Sprites ["EjectButton"].spriteName = "tx_m_badge_btn_hazusu";
		m_Colliders ["EjectButton"].Set (true);

		switch (m_Mode) {
		case Mode.Summary:
			ChangeSummary();
			break;
		case Mode.PowerUp:
			ChangePowerUp();
			break;
		case Mode.Sale:
			ChangeSale();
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
		case Mode.BadgeSelect:
			ChangeBadgeSelect();
			break;
		default:
			break;
		}
		
		// アイテムが存在するかどうか判断
		if(dataContainer.UserBadgeList != null && dataContainer.UserBadgeList.Length > 0) {
			m_ObjectON.SetActive(true);
			m_ObjectOFF.SetActive(false);
		}
		else {
			m_ObjectON.SetActive(false);
			m_ObjectOFF.SetActive(true);
		}
	}
	
	/// <summary>
	/// Each of the three badge callbacks stores the clicked badge in MyPageData.m_SelectBadgeId and
	/// opens the unit list in UserSelect mode. The last Reset callback sorts the list and then
	/// refreshes the labels.
	/// </summary>
	private void ChangeSummary()
	{
		m_Sprites ["SummaryButton"].spriteName = "tx_p_btn_sum2";
		m_Colliders ["SummaryButton"].Set (false);
		
		m_NormalBar.gameObject.SetActive(true);
		m_SaleBar.gameObject.SetActive(false);
		
		Action<long> on_click = (id) => {
			MyPageData.m_SelectBadgeId = id;
			ChangeMode(Mode.UserSelect);
		};
		
		m_UnitList.gameObject.SetActive(false);
		
		m_ArtifactList.Reset(ArtifactList.Mode.Summay, on_click, on_click, on_click, () => {
			m_ArtifactList.BadgeSortAction(()=>{
				UpdateSaleLabel();
			});
		});
		
		SetReturnTop();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_unit";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();
		m_Clicks["ListSwitchButton"].gameObject.SetActive(true);
		// The limit button appears here only when the user owns badges.
		m_Clicks["LimitOpenButton"].gameObject.SetActive(dataContainer.UserBadgeList.Length > 0);
	}

	/// <summary>
	/// A clicked badge opens a power-up window, and closing it re-enters PowerUp so the list shows
	/// the updated badge.
	/// </summary>
	private void ChangePowerUp()
	{
		m_Sprites ["PowerUpButton"].spriteName = "tx_p_btn_strong2";
		m_Colliders ["PowerUpButton"].Set (false);

		m_NormalBar.gameObject.SetActive(true);
		m_SaleBar.gameObject.SetActive(false);

		Action<long> on_click = (id) => {
			var badge = dataContainer.getUserBadge(id);
			
			// badge_id 10 to 14 inclusive use UltimateBadgePowerUpWindow; every other id uses
			// BadgePowerUpWindow.
			if(badge.badge_id >= 10 && badge.badge_id <= 14) {
				UltimateBadgePowerUpWindow.Open(badge, () => {
					ChangeMode (Mode.PowerUp);
				});
			}
			else {
				BadgePowerUpWindow.Open(badge, () => {
					ChangeMode (Mode.PowerUp);
				});
			}
		};
		m_UnitList.gameObject.SetActive(false);
		
		m_ArtifactList.Reset(ArtifactList.Mode.PowerUp, on_click, on_click, on_click, () => {
			m_ArtifactList.BadgeSortAction(()=>{
				UpdateSaleLabel();
			});
		});

		SetReturnTop ();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_unit";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();
		m_Clicks["LimitOpenButton"].gameObject.SetActive(true);
	}

	/// <summary>
	/// The first and third callbacks pass the badge id to SetSaleReserve and refresh the totals;
	/// the second ignores clicks. The return bar goes back to Summary instead of calling
	/// ReturnAction.
	/// </summary>
	private void ChangeSale()
	{
		m_Sprites ["SaleButton"].spriteName = "tx_p_btn_sale2";

		m_NormalBar.gameObject.SetActive(false);
		m_SaleBar.gameObject.SetActive(true);

		Action<long> on_click = (id) => {
			m_ArtifactList.SetSaleReserve(id);
			UpdateSaleLabel();
		};
		Action<long> do_nothing = (id) => {};
		m_UnitList.gameObject.SetActive(false);
		
		m_ArtifactList.Reset(ArtifactList.Mode.Sale, on_click, do_nothing, on_click, () => {
			m_ArtifactList.BadgeSortAction(()=>{
				UpdateSaleLabel();
			});
		});
		
		MenuStatusBar.GetInstance ().SetReturnBar (() => {
			ChangeMode (Mode.Summary);
		});
		
		UpdateSaleLabel();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_unit";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();
		m_Clicks["LimitOpenButton"].gameObject.SetActive(true);
	}

	//バッジ取外(アーティファクト)
	private void ChangeEject()
	{
		m_Sprites ["EjectButton"].spriteName = "tx_m_badge_btn_hazusu_on";
		m_Colliders ["EjectButton"].Set (false);

		m_NormalBar.gameObject.SetActive(true);
		m_SaleBar.gameObject.SetActive(false);

		//バッジを外す
		Action<long, UserBadgeContainer> equip_badge = null;
		// Sends EquipBadge with false first, plus the badge's position, id and current card. On
		// success it stores the new lists, rebuilds Eject mode and then reports the removed badge.
		equip_badge = (id,badge_data) => {
			WaitIcon.Go(0.8f);
			
			dataContainer.Cm.setTask(
				dataContainer.Con.EquipBadge(
					false,					//装着強制
					badge_data.position,	//バッジ装着場所
					id,						//バッジID
					badge_data.user_card_id,//装着ID
					(EquipBadgeRes) => {
						WaitIcon.Stop();
						dataContainer.Cm.finish();

						Debug.Log("UnEquipBadge Complete.\n");

						dataContainer.UserBadgeList = EquipBadgeRes.UserBadgeList.ToArray();
						dataContainer.UserCardList = EquipBadgeRes.UserCardList.ToArray();

						ChangeMode (Mode.Eject);
						
						new PopupMessage.Builder()
							.setTitle("完了")
							.setText("[ff0000]" + badge_data.badge_name + "\n[000000]をユニットから外しました。")
							.addButton(PopupButton.typeClose, null)
							.open();
					},
					PopupError.GetHandler(()=>{
						equip_badge(id,badge_data);
					}),
					() => {},
					WaitIcon.Progress	// プログレス
				)
			);
		};

		Action<long> on_click = (id) => {
			var badge = dataContainer.getUserBadge(id);
			if(badge.user_card_id != -1) {
				new PopupMessage.Builder()
					.setText("[ff0000]" + badge.badge_name + "\n[000000]をユニットから外しますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, x => {
						// delayClose is used instead of close before the request starts.
						x.delayClose();
						equip_badge(id,badge);
					})
					.open();
			}
		};
		m_UnitList.gameObject.SetActive(false);
		
		m_ArtifactList.Reset(ArtifactList.Mode.Eject, on_click, on_click, null, () => {
			m_ArtifactList.BadgeSortAction(()=>{
				UpdateSaleLabel();
			});
		});
		
		SetReturnTop ();
		m_Clicks["LimitOpenButton"].gameObject.SetActive(true);
	}
	
	//バッジ取外(ユニット)
	private void ChangeUserEject()
	{
		m_Sprites ["EjectButton"].spriteName = "tx_m_badge_btn_hazusu_on";
		m_Colliders ["EjectButton"].Set (false);

		m_NormalBar.gameObject.SetActive(true);
		m_SaleBar.gameObject.SetActive(false);

		m_ArtifactList.gameObject.SetActive(false);

		m_UnitList.Reset(UnitListForEquip.Mode.UserEject, UnitListForEquip.Equip.Artifact, (id) => {
			var user_card = dataContainer.getUserCardContainer(id);
			MyPageData.m_SelectBadgeId = dataContainer.GetEquipUserBadgeID(user_card, MyPageData.m_SelectBadgeIndex);
			if (MyPageData.m_SelectBadgeId == -1) {
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				return;
			}
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("EquipBadge Start.\n");

			Action equip_badge = null;
			equip_badge = () => {
				WaitIcon.Go(0.8f);
				
				// Sends EquipBadge for that slot and badge; on success it refreshes both lists and
				// rebuilds UserEject so the unit shows the slot emptied.
				dataContainer.Cm.setTask(
					dataContainer.Con.EquipBadge(
						false, 
						MyPageData.m_SelectBadgeIndex, 
						MyPageData.m_SelectBadgeId, 
						id, 
						(EquipBadgeRes) => {
							dataContainer.UserBadgeList = EquipBadgeRes.UserBadgeList.ToArray();
							dataContainer.UserCardList = EquipBadgeRes.UserCardList.ToArray();
							Debug.Log ("EquipBadge Complete.\n");
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							ChangeMode (Mode.UserEject);
						},
						PopupError.GetHandler(equip_badge),
						() => {},
						WaitIcon.Progress	// プログレス
				      )
				);
			};

			equip_badge();
		}, null, null, () => {
			m_UnitList.CardListSortAction();
		});
		SetReturnTop ();
		m_Clicks["LimitOpenButton"].gameObject.SetActive(false);
	}
	
	//ユニット選択
	private void ChangeUser()
	{
		m_Sprites ["SummaryButton"].spriteName = "tx_p_btn_sum2";
		m_Colliders ["SummaryButton"].Set (false);

		m_NormalBar.gameObject.SetActive(true);
		m_SaleBar.gameObject.SetActive(false);

		m_ArtifactList.gameObject.SetActive(false);

		m_UnitList.Reset(UnitListForEquip.Mode.User, UnitListForEquip.Equip.Artifact, (id) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeMode (Mode.BadgeSelect);
		}, null, null, () => {
			m_UnitList.CardListSortAction();
		});
		SetReturnTop ();

		m_Sprites["ListSwitchImage"].spriteName = "tx_c_search_af";
		m_Sprites["ListSwitchImage"].MakePixelPerfect();
		m_Clicks["ListSwitchButton"].gameObject.SetActive(false);
		m_Clicks["LimitOpenButton"].gameObject.SetActive(false);
	}

	//ユニット選択後
	private void ChangeUserSelect()
	{
		m_NormalBar.gameObject.SetActive(false);
		m_SaleBar.gameObject.SetActive(false);

		m_ArtifactList.gameObject.SetActive(false);

		m_UnitList.Reset(UnitListForEquip.Mode.UserSelect, UnitListForEquip.Equip.Artifact, (user_card_id) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			var user_badge = dataContainer.getUserBadge(MyPageData.m_SelectBadgeId);
			var next_user_card = dataContainer.getUserCardContainer(user_card_id);
			// Holds the card the badge is on now. When it is found, that card and the badge's
			// position are passed on, so EquipBadge can also check the card the badge leaves.
			var badge = dataContainer.getUserCardContainer(user_badge.user_card_id);	// バッジが元々付いていたカード
			if(badge != null) {
				EquipBadge(next_user_card, user_badge, () => {
					ChangeMode (Mode.Summary);
				}, badge, user_badge.position);
			}
			else {
				EquipBadge(next_user_card, user_badge, () => {
					ChangeMode (Mode.Summary);
				});
			}
		}, null, null, () => {
			m_UnitList.CardListSortAction();
		});
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			ChangeMode (Mode.Summary);
		});
		m_Clicks["ListSwitchButton"].gameObject.SetActive(false);
		m_Clicks["LimitOpenButton"].gameObject.SetActive(false);
	}
	
	// バッジ選択後
	private void ChangeBadgeSelect()
	{
		m_NormalBar.gameObject.SetActive(false);
		m_SaleBar.gameObject.SetActive(false);
		
		Action<long> on_click = (user_badge_id) => {
			var next_badge = dataContainer.getUserBadge(user_badge_id);
			var next_user_card = dataContainer.getUserCardContainer(MyPageData.m_SelectBadgeEquipCardId);
			var badge = dataContainer.getUserCardContainer(next_badge.user_card_id);	// もとから付いていたカード
			if(badge != null) {
				EquipBadge(next_user_card, next_badge, () => {
					ChangeMode (Mode.Summary);
				}, badge, next_badge.position);
			}
			else {
				EquipBadge(next_user_card, next_badge, () => {
					ChangeMode (Mode.Summary);
				});
			}
		};
		
		m_UnitList.gameObject.SetActive(false);
		
		m_ArtifactList.Reset(ArtifactList.Mode.BadgeSelect, on_click, on_click, on_click, () => {
			m_ArtifactList.BadgeSortAction(()=>{
				UpdateSaleLabel();
			});
		});
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			ChangeMode (Mode.User);
		});
		m_Clicks["ListSwitchButton"].gameObject.SetActive(false);
		m_Clicks["LimitOpenButton"].gameObject.SetActive(false);
	}
	
	//バッジを付ける＆外す
	private void EquipBadge(UserDetailCardContainer card, UserBadgeContainer badge, Action complete,
	                        UserDetailCardContainer sub_card = null, int sub_index = -1)
	{
		if(sub_card != null && CheckOverlapTypeCard(card, sub_index, sub_card, MyPageData.m_SelectBadgeIndex)) {
			string str_message = "装備できるアーティファクトは" + "\n" + "1種類に付き1つまでです。";
			new PopupMessage.Builder()
				.setText(str_message)
				.addButton(PopupButton.typeOk, null)
				.open();
		}
		// 選択なし、その上何もしてない場合は同じバッジ
		else if(CheckEqualsBadge(card,badge) == true) {
			string str_message = "選択中のアーティファクトと同じアーティファクトです。";
			new PopupMessage.Builder()
				.setText(str_message)
				.addButton(PopupButton.typeOk, null)
				.open();
		}
		else if(CheckOverlapType(card, badge, MyPageData.m_SelectBadgeIndex) == true) {
			string str_message = "装備できるアーティファクトは" + "\n" + "1種類に付き1つまでです。";
			new PopupMessage.Builder()
				.setText(str_message)
				.addButton(PopupButton.typeOk, null)
				.open();
		}
		else {
			Debug.Log ("EquipBadge Start.\n");
			
			// The chosen badge and card are written back to MyPageData before the layout is built,
			// because the layout code reads them from there.
			MyPageData.m_SelectBadgeId = badge.user_badge_id;
			MyPageData.m_SelectBadgeEquipCardId = card.user_card_id;

			// Maps the target card's current badges into slots by their position, with -1 for
			// empty slots; position must be 0 to 4 or the index throws.
			var badges = Array.FindAll(dataContainer.UserBadgeList, x => x.user_card_id == MyPageData.m_SelectBadgeEquipCardId);
			// 装着バッジ対応表作成
			long[] user_badge_ids = new long[5] { -1, -1, -1, -1, -1 };
			for(var i = 0; i < user_badge_ids.Length; i ++) {
				if(i < badges.Length) {
					var next_badge = badges[i];
					user_badge_ids[next_badge.position] = next_badge.user_badge_id;
				}
			}
			
			// If the chosen badge is already on this card, it swaps slots. For example, with
			// [7,-1,9,-1,-1], slot 0 and badge 9, the result is [9,-1,7,-1,-1]. If it is not on
			// the card, it simply overwrites the slot, so the badge that was there is left out of
			// the request.
			int item_index = Array.FindIndex(user_badge_ids, x => {return x == MyPageData.m_SelectBadgeId;});
			if(item_index == -1) {
				user_badge_ids[MyPageData.m_SelectBadgeIndex] = MyPageData.m_SelectBadgeId;
			}
			else {
				long num = user_badge_ids[MyPageData.m_SelectBadgeIndex];
				user_badge_ids[MyPageData.m_SelectBadgeIndex] = MyPageData.m_SelectBadgeId;
				user_badge_ids[item_index] = num;
			}
			
			// The server receives every slot as a string, with "-1" marking an empty slot.
			string[] str_user_badge_ids = new string[5] { user_badge_ids[0].ToString(), user_badge_ids[1].ToString(), user_badge_ids[2].ToString(), user_badge_ids[3].ToString(), user_badge_ids[4].ToString() };

			Action equip_badge_multi = null;
			equip_badge_multi = () => {
				WaitIcon.Go(0.8f);

				dataContainer.Cm.setTask(
					dataContainer.Con.EquipBadgeMulti(
						str_user_badge_ids,
						MyPageData.m_SelectBadgeEquipCardId,
						(EquipBadgeMultiRes) => {
							dataContainer.Cm.finish();
							Debug.Log("EquipBadgeMulti Complete.\n");
							Debug.Log("EquipBadgeMulti ResCode."  + EquipBadgeMultiRes.Rescode);
							WaitIcon.Stop();
							
							// finish and Stop already ran above, for any Rescode. Code 2 is shown
							// as the one-per-type message; other non-zero codes open the generic
							// error.
							if(EquipBadgeMultiRes.Rescode == 0) {
								dataContainer.UserBadgeList = EquipBadgeMultiRes.UserBadgeList.ToArray();
								dataContainer.UserCardList = EquipBadgeMultiRes.UserCardList.ToArray();
								if(complete != null){
									complete();
								}
							}
							else if(EquipBadgeMultiRes.Rescode == 2){	// ※APIにはdefineで記載ある為findできなかった
								string str_message = "装備できるアーティファクトは" + "\n" + "1種類に付き1つまでです。";
								new PopupMessage.Builder()
									.setText(str_message)
									.addButton(PopupButton.typeOk, null)
									.open();
							}
							else {
								PopupError.Open(null, null);
							}
						},
						PopupError.GetHandler(equip_badge_multi),
						() => {},
						WaitIcon.Progress	// プログレス
					)
				);
			};
			
			equip_badge_multi ();		// ユニット選択後実行
		}
	}

	//選択したバッジと同じか
	private bool CheckEqualsBadge(UserDetailCardContainer card,UserBadgeContainer badge)
	{
		int[] badge_ids = new int[5]{card.badge_pos0_id, card.badge_pos1_id, card.badge_pos2_id, card.badge_pos3_id, card.badge_pos4_id};

		if(card.user_card_id == badge.user_card_id && badge_ids[MyPageData.m_SelectBadgeIndex] == badge.badge_id){
			return true;
		}

		return false;
	}
	
	// バッジ装着済みカード内：重複不可バッジ（タイプ強化）に同種類の物が無いかどうか判断
	private bool CheckOverlapType(UserDetailCardContainer card, UserBadgeContainer badge, int index)
	{
		// 本当に元々装備していたバッジであれば、替えても関係ないので処理を緩和する
		if(card.user_card_id == badge.user_card_id){
			return false;
		}
		
		// 交換対象を一時的に省く
		List<int> badge_Ids;
		badge_Ids = new List<int>(){card.badge_pos0_id, card.badge_pos1_id, card.badge_pos2_id, 
			card.badge_pos3_id, card.badge_pos4_id};
		badge_Ids.RemoveAt(index);
		
		// タイプ強化
		for(int i = 0; i < badge_Ids.Count; i++) {
			if (badge.badge_id < 5) {
				if (badge_Ids[i] == badge.badge_id) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// As called from EquipBadge, index is the badge's slot on its old card and sub_index is the
	/// target slot. The moving badge goes into the target card's slot, and the target's old badge
	/// goes back to the old card. Each card is then checked for a repeated id in the range 0 to 4.
	/// Example: target [1,-1,-1,-1,-1] receiving badge 1 in slot 2 becomes [1,-1,1,-1,-1], so the
	/// result is true.
	/// </summary>
	private bool CheckOverlapTypeCard(UserDetailCardContainer card, int index, UserDetailCardContainer sub_card, int sub_index)
	{
		if(card.user_card_id == sub_card.user_card_id){
			return false;
		}

		int[] badge_Ids = new int[5]{card.badge_pos0_id, card.badge_pos1_id, card.badge_pos2_id, card.badge_pos3_id, card.badge_pos4_id};
		int[] sub_badge_Ids = new int[5]{sub_card.badge_pos0_id, sub_card.badge_pos1_id, sub_card.badge_pos2_id, sub_card.badge_pos3_id, sub_card.badge_pos4_id};
		
		int temp = badge_Ids[sub_index];
		badge_Ids [sub_index] = sub_badge_Ids [index];
		sub_badge_Ids [index] = temp;

		// バッジ付替え前に重複（タイプ強化）がないか
		for (int i = 0; i < badge_Ids.Length; i++) {
			if (badge_Ids[i] == -1 || badge_Ids[i] >= 5) {
				continue;
			}
			for (int j = 0; j < badge_Ids.Length; j++) {
				if (i != j && badge_Ids[i] == badge_Ids[j]) {
					return true;
				}
			}
		}

		// 付替え後に重複がないか
		for (int i = 0; i < sub_badge_Ids.Length; i++) {
			if (sub_badge_Ids[i] == -1 || sub_badge_Ids[i] >= 5) {
				continue;
			}
			for (int j = 0; j < sub_badge_Ids.Length; j++) {
				if (i != j && sub_badge_Ids[i] == sub_badge_Ids[j]) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Shows the reserved count, their total price and the user's money. The Done button is
	/// highlighted and clickable only when at least one badge is reserved.
	/// </summary>
	private void UpdateSaleLabel()
	{
		var amount = m_ArtifactList.GetSaleReserveNum();
		m_Labels ["AmountValue"].text = amount.ToString();
		m_Labels ["PriceValue"].text = m_ArtifactList.GetSaleReserveTotalPrise().ToString();
		m_Labels ["WalletValue"].text = dataContainer.UserBase.money.ToString();

		if (amount > 0) {
			m_Sprites["DoneButton"].spriteName = "tx_p_btn_ok2";
			m_Colliders["DoneButton"].Set(true);
		} else {
			m_Sprites["DoneButton"].spriteName = "tx_p_btn_ok1";
			m_Colliders["DoneButton"].Set(false);
		}
	}

	/// <summary>
	/// Begin finishes synchronously, so the host can move on at once; Terminate has no work and
	/// likewise reports completion immediately.
	/// </summary>
	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void Terminate()
	{

	}

	public override bool IsTerminateEnd()
	{
		return true;
	}

	/// <summary>
	/// Deactivates and then destroys the menu object, so the lists built in Initialize go with it.
	/// </summary>
	public override void End()
	{
		this.gameObject.SetActive (false);
		Destroy (this.gameObject);
	}

	/// <summary>
	/// True while any popup is open.
	/// </summary>
	private bool PopupCheck()
	{
		if(PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}	
		return false;
	}

	/// <summary>
	/// Back handling. It returns false without acting while a popup is open. Otherwise it plays the
	/// cancel sound and steps back: UserEject and BadgeSelect go to User, Summary calls
	/// ReturnAction, and every other mode goes to Summary.
	/// </summary>
	public override bool Prev()
	{
		if (!PopupCheck ()) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			switch (m_Mode) {
			case Mode.Summary:
				ReturnAction.Invoke ();
				break;
			case Mode.PowerUp:
				ChangeMode (Mode.Summary);
				break;
			case Mode.Sale:
				ChangeMode (Mode.Summary);
				break;
			case Mode.Eject:
				ChangeMode (Mode.Summary);
				break;
			case Mode.UserSelect:
				ChangeMode (Mode.Summary);
				break;
			case Mode.User:
				ChangeMode (Mode.Summary);
				break;
			case Mode.UserEject:
				ChangeMode (Mode.User);
				break;
			case Mode.BadgeSelect:
				ChangeMode (Mode.User);
				break;
			default:
				break;
			}
			return true;
		}
		return false;
	}
}

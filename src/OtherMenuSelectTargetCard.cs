using System;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// Unit list for choosing the unit an item is used on: an awakening piece awakens the unit
/// (UnitArousalWindows), a seed raises one of its stats (UseSeedItem). UseItemID must be set before
/// Begin.
/// </summary>
public class OtherMenuSelectTargetCard : MenuBaseSingleton<OtherMenuSelectTargetCard>
{
	[NonSerialized] public int UseItemID;
	[NonSerialized] public bool isResetListPosition;

	public static OtherMenuSelectTargetCard GetInstance()
	{
		return MenuBaseSingleton<OtherMenuSelectTargetCard>.GetInstance("Prefabs/MyPage/Party/SelectTargetCardMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	private bool IsSeed
	{
		get {
			return UseItemID == (int)ItemList.Id.CharacterSeed1 || UseItemID == (int)ItemList.Id.CharacterSeed2
				|| UseItemID == (int)ItemList.Id.CharacterSeed3;
		}
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Item);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		CardList card_list = MainMenu.GetInstance().hasCardList;
		card_list.ResetPosition = isResetListPosition;
		isResetListPosition = false;
		card_list.SelectItemID = UseItemID;
		// These items are not tied to one unit, so the list is not narrowed to a card number.
		dataContainer.AwakeItemTargetId = -1;
		SetCardList();
	}

	/// <summary>
	/// Builds the list again, so it shows the units as the last use left them.
	/// </summary>
	private void SetCardList()
	{
		CardList card_list = MainMenu.GetInstance().hasCardList;
		card_list.gameObject.SetActive(true);
		card_list.Set(IsSeed ? CardList.MODE.POWER_SEED : CardList.MODE.AROUSAL, View, Click, View);
	}

	/// <summary>
	/// Opens the unit's status screen; its close callback returns here through Back.
	/// </summary>
	private void View(long card_id)
	{
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
		MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(
			(int)MyPageData.TYPE.BABY,
			card_id,
			delegate()
			{
				MyPageTransControl.Instance.Back();
			}
		));
	}

	private void Click(long card_id)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		if (IsSeed) {
			UseSeed(card_id);
		}
		else {
			UnitArousalWindows.Open(UseItemID, card_id, SetCardList);
		}
	}

	public override void End()
	{
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	// 種の使用
	private void UseSeed(long card_id)
	{
		var item = dataContainer.getUserItemContainer(UseItemID);
		var card = dataContainer.getUserCardContainer(card_id);
		new PopupMessage.Builder()
			.setText("[ff0000]" + item.item_name + "[000000]を\n[ff0000]" + card.card_name + "[000000]に使用しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x => {
				x.close();
				Action use_seed_item = null;
				use_seed_item = () => {
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.UseSeedItem(
						UseItemID.ToString(),
						card_id.ToString(),
						1,
						(UseSeedItemResponse res) => {
							Debug.Log("UseSeedItem Complete.\n");
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							if (res.Rescode != 0) {
								new PopupMessage.Builder()
									.setText("[000000]アイテムを使用できませんでした。")
									.addButton(PopupButton.typeClose, null)
									.open();
								return;
							}
							dataContainer.UserItemList = res.UserItemList.ToArray();
							dataContainer.UserCardList = res.UserCardList.ToArray();
							SetCardList();
						},
						PopupError.GetHandler(use_seed_item),
						() => {},
						WaitIcon.Progress
					));
				};
				use_seed_item();
			})
			.open();
	}
}

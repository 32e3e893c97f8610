/*
 * Runs a load, show and act cycle. Initialize reads the base card from the data container, chains
 * GetAbilityList into the evolution or upgrade info request, and sets m_IsRespons when that second
 * reply lands. Begin draws the labels from those replies. The button confirms and calls
 * EvolutionCard or UpgradeCard, which write the new lists back into the data container, hand the
 * show to EvolutionWindow and step back when it completes.
 */
using System;
using System.Linq;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// Evolution screen for one unit: the unit before and after, and the button that evolves it
/// (GetEvolutionInfo, EvolutionCard). With SublimationFlg, opened for a unit that was never
/// sublimated, it makes the first sublimation the same way (GetUpgradeInfo, UpgradeCard).
/// UserCardId must be set before Initialize.
/// </summary>
public class EvolutionMember : MenuBaseSingleton<EvolutionMember>
{
	[SerializeField] private UILabel			m_BeforeLabel = null;		// 進化前のユニット.
	[SerializeField] private UILabel			m_AfterLabel = null;		// 進化後のユニット.
	[SerializeField] private UILabel			m_MaterialLabel = null;		// 真化素材.
	[SerializeField] private OnClickCallAction	m_EvolutionButton = null;	// 進化ボタン.

	/// <summary>
	/// Must be set before Initialize, like SublimationFlg.
	/// </summary>
	[NonSerialized] public long UserCardId;
	/// <summary>
	/// Picks the requests, the title, the confirm text and the window flag; it is read again when
	/// Yes is pressed.
	/// </summary>
	[NonSerialized] public bool SublimationFlg;

	/// <summary>
	/// Taken from local data in Initialize, not from a reply.
	/// </summary>
	private UserDetailCardContainer	m_BaseCard = null;
	/// <summary>
	/// Null when the unit has nothing to evolve into; Begin then hides the button.
	/// </summary>
	private MasterCardContainer		m_AfterCard = null;
	/// <summary>
	/// Filled only on the sublimation path, where Begin and UpgradeCard read it.
	/// </summary>
	private CardUpgradeContainer	m_UpgradeInfo = null;
	/// <summary>
	/// Cleared at the start of Initialize and set only by the info reply.
	/// </summary>
	private bool					m_IsRespons = false;

	/// <summary>
	/// Texts of the EvolutionCard and UpgradeCard reply codes (ServerConst.EVOLUTION_CARD_ERROR_*),
	/// where {0} is the name of the operation.
	/// </summary>
	private static readonly string[] ErrorTexts = {
		"エラーが発生しました。",
		"例外が発生しました。",
		"{0}先が見つかりません。",
		"要求パラメータが不正です。",
		"装備解除に失敗しました。",
		"所持金の更新に失敗しました。",
		"{0}元ユニットの削除に失敗しました。",
		"{0}素材の削除に失敗しました。",
		"覚醒値の更新に失敗しました。",
		"売却に失敗しました。",
		"{0}元がデッキに入っており、置き換えに失敗しました。",
		"{0}元がアイコンまたは救援者であり、置き換えに失敗しました。",
		"最大レベルに達していません。",
		"ギルドバトルの出撃中のため{0}できません。",
	};

	public static EvolutionMember GetInstance()
	{
		return MenuBaseSingleton<EvolutionMember>.GetInstance("Prefabs/MyPage/Party/EvolutionMemberMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_EvolutionButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupMessage.Builder()
				.setText(SublimationFlg ? "[000000]真化素材を消費して\nユニットを真化させますか？" : "[000000]ユニットを進化させますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, x => {
					x.close();
					if (SublimationFlg) {
						UpgradeCard();
					}
					else {
						EvolutionCard();
					}
				})
				.open();
		};

		// Hidden until Begin.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Fetches the player's abilities, then what the unit becomes; IsInitializeEnd holds the menu until the replies arrive.
	/// </summary>
	public override void Initialize()
	{
		// Cleared first, so a reopened menu waits for fresh replies.
		m_IsRespons = false;
		m_BaseCard = dataContainer.getUserCardContainer(UserCardId);

		Action get_info = null;
		// get_info refers to itself so its error handler resends the same request.
		get_info = () => {
			WaitIcon.Go(0.8f);
			if (SublimationFlg) {
				dataContainer.Cm.setTask(dataContainer.Con.GetUpgradeInfo(UserCardId.ToString(),
					(GetUpgradeInfoResponse res) => {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						// First needs at least one entry in each list and throws on an empty one,
						// unlike FirstOrDefault on the evolution path.
						m_AfterCard = res.UpgradeAfterCard.First();
						m_UpgradeInfo = res.UpgradeInfo.First();
						// Replaced so that Begin's getUserItemContainer sees the current material
						// counts.
						dataContainer.UserItemList = res.UserItemList.ToArray();
						m_IsRespons = true;
					},
					PopupError.GetHandler(get_info), () => {}, WaitIcon.Progress));
			}
			else {
				dataContainer.Cm.setTask(dataContainer.Con.GetEvolutionInfo(UserCardId.ToString(),
					(GetEvolutionInfoResponse res) => {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						// An empty list means the unit has nothing to evolve into.
						m_AfterCard = res.EvolutionAfterCard.FirstOrDefault();
						dataContainer.UserItemList = res.UserItemList.ToArray();
						m_IsRespons = true;
					},
					PopupError.GetHandler(get_info), () => {}, WaitIcon.Progress));
			}
		};
		// The evolution's show looks up the player's abilities for a unit that becomes rarity 6.
		Action get_abilities = null;
		get_abilities = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetAbilityList(
				(GetAbilityListResponse res) => {
					dataContainer.Cm.finish();
					dataContainer.UserAbilityList = res.AbilityList.ToArray();
					// get_info starts only after the ability list is stored, so the two requests
					// run one after the other.
					get_info();
				},
				PopupError.GetHandler(get_abilities), () => {}, WaitIcon.Progress));
		};
		get_abilities();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

		MenuFrame.SetTitlePlate(SublimationFlg ? MenuFrame.TitlePlateType.Sublimation : MenuFrame.TitlePlateType.Evolution);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate()
		{
			MyPageTransControl.Instance.Back();
		});

		// Example: a level 30 unit capped at 50 named X shows X on one line and Lv30/50 on the
		// next.
		m_BeforeLabel.text = string.Format("{0}\nLv{1}/{2}", m_BaseCard.card_name, m_BaseCard.level, m_BaseCard.max_level);
		m_MaterialLabel.text = string.Empty;
		// With no target, the button is hidden and the material text stays empty.
		if (m_AfterCard == null) {
			m_AfterLabel.text = "進化できません";
			m_EvolutionButton.gameObject.SetActive(false);
			return;
		}
		m_AfterLabel.text = m_AfterCard.card_name;
		m_EvolutionButton.gameObject.SetActive(true);

		if (SublimationFlg) {
			// The explicit cast throws at run time if the upgrade reply's card is not a
			// UserDetailCardContainer.
			m_AfterLabel.text += string.Format("\n真化値{0}", ((UserDetailCardContainer)m_AfterCard).upgrade_level);
			UserItemContainer item1 = dataContainer.getUserItemContainer(m_UpgradeInfo.material1);
			UserItemContainer item2 = dataContainer.getUserItemContainer(m_UpgradeInfo.material2);
			// Example: holding 3 of a material that needs 5 shows its name followed by 3/5.
			m_MaterialLabel.text = string.Format("{0} {1}/{2}\n{3} {4}/{5}",
				item1.item_name, item1.count, m_UpgradeInfo.neednum1,
				item2.item_name, item2.count, m_UpgradeInfo.neednum2);
		}
	}

	public override void End()
	{
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// Back is refused while any popup is open, the confirm and error popups included.
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	// 進化
	private void EvolutionCard()
	{
		// Cleared before the request; only a successful reply sets it again.
		dataContainer.EvolutionAfterCard = null;
		Action evolution_card = null;
		evolution_card = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.EvolutionCard(UserCardId.ToString(),
				(EvolutionCardResponse res) => {
					WaitIcon.Stop();
					dataContainer.Cm.finish();
					// On a non-zero code the data container lists are left untouched and the menu
					// stays open.
					if (res.Rescode != 0) {
						OpenError(res.Rescode, "進化");
						return;
					}
					dataContainer.ResultCardList = res.ResultCardList.ToArray();
					dataContainer.UserCardList = res.UserCardList.ToArray();
					dataContainer.UserDeckList = res.UserDeckList.ToArray();
					// Runs after UserDeckList is replaced, so it gets the new decks.
					dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
					dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
					dataContainer.UserItemList = res.UserItemList.ToArray();
					dataContainer.UserBase.money = res.Money;

					// Read by SelectEvolutionMember's result popups and by the evolution window.
					dataContainer.EvolutionState = res.State;
					dataContainer.NumPaybackTicket = res.NumPaybackTicket;
					// Example: with two or more results, the second one's sell_price is the
					// payout; a single result gives 0.
					dataContainer.PayoutMoney = dataContainer.ResultCardList.Length >= 2 ? dataContainer.ResultCardList[1].sell_price : 0;
					dataContainer.isLvupAbility = res.IsLvupAbility;
					dataContainer.EvolutionAfterCard = m_AfterCard;

					// Set before Open; when it runs, it steps back from this menu.
					EvolutionWindow.OnComplete = delegate()
					{
						MyPageTransControl.Instance.Back();
					};
					// A negative flag is the evolution by experience: both images are the plain ones.
					EvolutionWindow.Open(m_BaseCard.card_id, m_AfterCard.card_id, m_AfterCard.elementType, -1, false, m_AfterCard.voice_id);
				},
				PopupError.GetHandler(evolution_card), () => {}, WaitIcon.Progress));
		};
		evolution_card();
	}

	// 真化
	private void UpgradeCard()
	{
		dataContainer.EvolutionAfterCard = null;
		Action upgrade_card = null;
		upgrade_card = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.UpgradeCard(UserCardId.ToString(),
				(UpgradeCardResponse res) => {
					WaitIcon.Stop();
					dataContainer.Cm.finish();
					if (res.Rescode != 0) {
						OpenError(res.Rescode, "真化");
						return;
					}
					dataContainer.ResultCardList = res.ResultCardList.ToArray();
					dataContainer.UserCardList = res.UserCardList.ToArray();
					dataContainer.UserDeckList = res.UserDeckList.ToArray();
					dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
					dataContainer.UserItemList = res.UserItemList.ToArray();

					EvolutionWindow.OnComplete = delegate()
					{
						MyPageTransControl.Instance.Back();
					};
					UpgradeSkillContainer[] skills = dataContainer.ResultCardList[0].upgrade_skill;
					// True when any upgrade skill of the first result has get_flg above 0; a null
					// skill array gives false.
					bool ex_skill = skills != null && skills.Any(v => v.get_flg > 0);
					// Flag 0: the plain image before, the sublimated one after.
					EvolutionWindow.Open(m_UpgradeInfo.base_id, m_UpgradeInfo.base_id, m_AfterCard.elementType, 0, ex_skill, m_AfterCard.voice_id);
				},
				PopupError.GetHandler(upgrade_card), () => {}, WaitIcon.Progress));
		};
		upgrade_card();
	}

	private void OpenError(int rescode, string name)
	{
		// Codes outside 1 to Length-1 fall back to entry 0; example: 13 with 真化 gives the guild
		// battle text naming 真化, while 99 or -1 gives the generic text.
		string text = (rescode > 0 && rescode < ErrorTexts.Length) ? ErrorTexts[rescode] : ErrorTexts[0];
		new PopupMessage.Builder()
			.setText(string.Format(text, name))
			.open();
	}
}

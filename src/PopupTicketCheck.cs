/*
 * Lets the player choose a trade quantity from 1 up to the most their tickets or points cover,
 * capped by buyLimit when that is positive. internal_open works out the maximum, wires the four
 * buttons and shows the count. Plus, Minus and UpdateText keep the label and question text in step
 * with m_Trade. OK and back only call the caller's actions, which read GetTrade and decide whether
 * to close. Two tutorial flags can freeze the buttons.
 */
using UnityEngine;
using System;

/// <summary>
/// トレード個数選択ポップアップ
/// The player picks how many of an item to trade, up to what the held tickets (or points) pay for
/// and the buy limit; OK and back hand the popup to the caller, which reads GetTrade.
/// </summary>
public class PopupTicketCheck : PopupStackable
{
	public class Builder
	{
		public int		buyLimit	= -1;		// 交換できる残り回数 (0以下は制限なし)
		public int		itemPrice	= 0;
		public string	itemName	= null;
		public int		haveTicket	= 0;
		public bool		duel		= false;	// デュエルチケット
		public bool		tower		= false;	// タワーチケット
		public bool		pointTrade	= false;	// 召喚ポイント
		public Action<PopupTicketCheck>	onOk	= null;
		public Action<PopupTicketCheck>	onBack	= null;

		protected string prefabName = "Prefabs/Frontmost/PopupTicketCheck";

		public Builder setBuyLimit(int buyLimit_)
		{
			buyLimit = buyLimit_;		return this;
		}
		public Builder setItemPrice(int itemPrice_)
		{
			itemPrice = itemPrice_;		return this;
		}
		public Builder setItemName(string itemName_)
		{
			itemName = itemName_;		return this;
		}
		public Builder setHaveTicket(int haveTicket_)
		{
			haveTicket = haveTicket_;		return this;
		}
		public Builder setDuel(bool duel_)
		{
			duel = duel_;		return this;
		}
		public Builder setTower(bool tower_)
		{
			tower = tower_;		return this;
		}
		public Builder setPointTrade(bool pointTrade_)
		{
			pointTrade = pointTrade_;		return this;
		}
		public Builder setOnOk(Action<PopupTicketCheck> onOk_)
		{
			onOk = onOk_;		return this;
		}
		public Builder setOnBack(Action<PopupTicketCheck> onBack_)
		{
			onBack = onBack_;		return this;
		}

		public PopupTicketCheck open()
		{
			PopupTicketCheck dialog = load<PopupTicketCheck>(prefabName);
			dialog.internal_open(this);
			return dialog;
		}
	}

	[SerializeField]
	private UILabel m_Text;				// 確認文
	[SerializeField]
	private UILabel m_TradeLabel;		// 交換個数
	[SerializeField]
	private OnClickCallAction m_Plus;
	[SerializeField]
	private OnClickCallAction m_Minus;
	[SerializeField]
	private OnClickCallAction m_Ok;
	[SerializeField]
	private OnClickCallAction m_Back;

	private Builder m_Builder;
	private int m_Trade;
	private int m_TradeMax;
	private bool m_TutorialLock = false;	// チュートリアル中はボタンを受け付けない
	private bool m_TutorialOkLock = false;

	public int GetTrade()
	{
		return m_Trade;
	}

	public string GetItemName()
	{
		return m_Builder.itemName;
	}

	// チュートリアル: 個数を1つ増やしてボタンを止める
	public void TutorialSelectPlus()
	{
		Plus();
		m_TutorialLock = true;
		// After this, plus, minus and back are ignored for the rest of the popup's life, since
		// nothing else in the class clears m_TutorialLock; only TutorialOkButton unlocks OK.
		m_TutorialOkLock = true;
	}

	// チュートリアル: OKボタンだけ押せるようにする
	public void TutorialOkButton()
	{
		m_TutorialOkLock = false;
	}

	void internal_open(Builder builder)
	{
		m_Builder = builder;

		// A free item is traded one at a time unless a limit says otherwise.
		m_TradeMax = 1;
		if(0 < builder.itemPrice)
		{
			// Integer division gives the affordable count. For example, 25 held at a price of 10
			// gives 2, and a buyLimit of 1 would then lower it to 1.
			m_TradeMax = builder.haveTicket / builder.itemPrice;
		}
		if(0 < builder.buyLimit && builder.buyLimit < m_TradeMax)
		{
			m_TradeMax = builder.buyLimit;
		}
		// When nothing is affordable the count starts at 0 and Plus cannot raise it, so GetTrade
		// returns 0 to onOk and onBack.
		m_Trade = Math.Min(1, m_TradeMax);

		m_Plus.m_Action = () => {
			if(m_TutorialLock) return;
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Plus();
		};
		m_Minus.m_Action = () => {
			if(m_TutorialLock) return;
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The count never drops below 1 here, though a starting count of 0 is left as it is.
			if(1 < m_Trade)
			{
				m_Trade--;
				UpdateText();
			}
		};
		m_Ok.m_Action = () => {
			if(m_TutorialOkLock) return;
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(builder.onOk != null) builder.onOk(this);
		};
		m_Back.m_Action = () => {
			if(m_TutorialLock) return;
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if(builder.onBack != null) builder.onBack(this);
		};

		UpdateText();
		appear();
	}

	void Plus()
	{
		if(m_Trade < m_TradeMax)
		{
			m_Trade++;
			UpdateText();
		}
	}

	void UpdateText()
	{
		string ticket = "チケット";
		string unit = "枚";
		// Points take priority over the tower and duel flags, and only points change the unit from
		// 枚 to pt.
		if(m_Builder.pointTrade)
		{
			ticket = "ポイント";
			unit = "pt";
		}
		else if(m_Builder.tower)
		{
			ticket = "タワーチケット";
		}
		else if(m_Builder.duel)
		{
			ticket = "デュエルチケット";
		}

		m_TradeLabel.text = m_Trade.ToString();
		// The total cost is price times count: a price of 10 with m_Trade at 2 shows 20, followed
		// by the held amount.
		m_Text.text = "[ff0000]" + m_Builder.itemName + "×" + m_Trade + "[000000]と\n"
			+ ticket + "[ff0000]" + (m_Builder.itemPrice * m_Trade) + "[000000]" + unit + "を交換しますか？\n"
			+ "所持" + ticket + "：[ff0000]" + m_Builder.haveTicket + "[000000]" + unit;
	}
}

/*
 * Lets the player pick how many times to use the item, from 1 up to the highest count that both
 * the held books and LP allow. internal_open computes that limit once. Plus and Minus then go
 * through UpdateCount, which clamps the count and refreshes the labels and the OK button. OK hands
 * the popup to onOk without closing it, and the caller reads GetCount.
 */
using UnityEngine;
using System;

/// <summary>
/// 短縮書(クエストスキップ)の使用回数選択。
/// 1回ごとに短縮書を need 冊と LP を use_hp 消費するので、回数は所持数と LP の両方で決まる。
/// </summary>
public class PopupReductionBook : PopupStackable
{
	public class Builder
	{
		public int poss;
		public int hp;
		public int use_hp;
		public int max;
		public int need;
		public Action<PopupReductionBook> onBack;
		public Action<PopupReductionBook> onOk;

		public Builder()
		{
		}

		// 所持数
		public Builder SetPoss(int _poss)
		{
			poss = _poss;
			return this;
		}

		// 現在のLP
		public Builder SetHp(int _hp)
		{
			hp = _hp;
			return this;
		}

		// 1回に消費するLP
		public Builder SetUseHp(int _use_hp)
		{
			use_hp = _use_hp;
			return this;
		}

		// 所持上限
		public Builder SetMax(int _max)
		{
			max = _max;
			return this;
		}

		// 1回に必要な冊数
		public Builder SetNeed(int _need)
		{
			need = _need;
			return this;
		}

		public Builder setOnBack(Action<PopupReductionBook> _onBack)
		{
			onBack = _onBack;
			return this;
		}

		public Builder setOnOk(Action<PopupReductionBook> _onOk)
		{
			onOk = _onOk;
			return this;
		}

		public PopupReductionBook open()
		{
			PopupReductionBook dialog = PopupReductionBook.load<PopupReductionBook>("Prefabs/Frontmost/PopupReductionBook");
			dialog.internal_open(this);
			return dialog;
		}
	}

	[SerializeField] private UILabel m_PossLabel;
	[SerializeField] private UILabel m_CountLabel;
	[SerializeField] private UILabel m_UseBookLabel;
	[SerializeField] private UILabel m_HpLabel;
	[SerializeField] private OnClickCallAction m_Plus;
	[SerializeField] private OnClickCallAction m_Minus;
	[SerializeField] private OnClickCallAction m_Ok;
	[SerializeField] private ButtonCollider m_OkCollider;
	[SerializeField] private OnClickCallAction m_Back;

	private Builder m_Builder;
	private int m_Count;
	private int m_MaxCount;

	/// <summary>
	/// 選んだ使用回数
	/// </summary>
	public int GetCount()
	{
		return m_Count;
	}

	void internal_open(Builder builder)
	{
		m_Builder = builder;
		// 所持数とLPの両方で使える回数
		m_MaxCount = (builder.need > 0) ? builder.poss / builder.need : builder.poss;
		if (builder.use_hp > 0)
		{
			m_MaxCount = Math.Min(m_MaxCount, builder.hp / builder.use_hp);
		}
		// Starts at 1, or at 0 when not even one use is affordable.
		m_Count = Math.Min(1, m_MaxCount);

		m_PossLabel.text = builder.poss + "/" + builder.max;
		m_Plus.m_Action = delegate {
			// The cancel sound plays when the count is already at the maximum; UpdateCount then
			// leaves it unchanged.
			CommonAudio.PlaySE(m_Count < m_MaxCount ? CommonAudio.SE.NOMAL_TAP : CommonAudio.SE.CANCEL);
			UpdateCount(m_Count + 1);
		};
		m_Minus.m_Action = delegate {
			CommonAudio.PlaySE(m_Count > 1 ? CommonAudio.SE.NOMAL_TAP : CommonAudio.SE.CANCEL);
			UpdateCount(m_Count - 1);
		};
		m_Back.m_Action = delegate {
			if (m_Builder.onBack != null) m_Builder.onBack(this);
			else close();
		};
		UpdateCount(m_Count);
		appear();
	}

	void UpdateCount(int count)
	{
		// Clamps to the range from 1 to m_MaxCount, or to 0 when m_MaxCount is 0. With a maximum
		// of 2, a request of 3 gives 2 and a request of 0 gives 1.
		m_Count = Math.Max(Math.Min(count, m_MaxCount), Math.Min(1, m_MaxCount));
		m_CountLabel.text = m_Count.ToString();
		m_UseBookLabel.text = (m_Count * m_Builder.need).ToString();
		// Shows LP before and after use: hp 50, use_hp 20 and a count of 2 give "50⇒10".
		m_HpLabel.text = m_Builder.hp + "⇒" + (m_Builder.hp - m_Count * m_Builder.use_hp);
		// 1回も使えなければ決定できない
		m_OkCollider.Set(m_Count > 0);
		if (m_Count > 0)
		{
			m_Ok.m_Action = delegate {
				if (m_Builder.onOk != null) m_Builder.onOk(this);
			};
		}
		else
		{
			m_Ok.m_Action = delegate { CommonAudio.PlaySE(CommonAudio.SE.CANCEL); };
		}
	}
}

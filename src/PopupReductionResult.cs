/*
 * Shows how many quests were skipped and the rank, experience, money and LP before and after. It
 * stores the after state with dataContainer.SetUserBase as soon as the popup opens. Closing plays
 * a sound, closes the popup and then runs the end callback.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;

/// <summary>
/// 短縮書(クエストスキップ)の結果。使用前後のユーザー情報を並べ、使用後の情報を反映する。
/// </summary>
public class PopupReductionResult : PopupStackable
{
	public class Builder
	{
		public SkipQuestContainer[] skipQuestList;
		public UserBaseContainer beforeUser;
		public UserBaseContainer[] afterUser;
		public Action end;

		public Builder()
		{
		}

		// スキップしたクエスト
		public Builder SetSkipQuestList(SkipQuestContainer[] _skipQuestList)
		{
			skipQuestList = _skipQuestList;
			return this;
		}

		// 使用前
		public Builder SetBeforeUser(UserBaseContainer _beforeUser)
		{
			beforeUser = _beforeUser;
			return this;
		}

		// 使用後
		public Builder SetAfterUser(UserBaseContainer[] _afterUser)
		{
			afterUser = _afterUser;
			return this;
		}

		public Builder SetEnd(Action _end)
		{
			end = _end;
			return this;
		}

		public PopupReductionResult Open()
		{
			PopupReductionResult dialog = PopupReductionResult.load<PopupReductionResult>("Prefabs/Frontmost/PopupReductionResult");
			dialog.internal_open(this);
			return dialog;
		}
	}

	[SerializeField] private UILabel m_CountLabel;
	[SerializeField] private UILabel m_RankLabel;
	[SerializeField] private UILabel m_ExpLabel;
	[SerializeField] private UILabel m_MoneyLabel;
	[SerializeField] private UILabel m_HpLabel;
	[SerializeField] private OnClickCallAction m_Close;

	void internal_open(Builder builder)
	{
		UserBaseContainer before = builder.beforeUser;
		// Only the first entry of afterUser is used, so the array must hold at least one element;
		// skipQuestList and beforeUser must also be set.
		UserBaseContainer after = builder.afterUser[0];

		m_CountLabel.text = builder.skipQuestList.Length + "回スキップしました。";
		m_RankLabel.text = before.rank + "⇒" + after.rank;
		m_ExpLabel.text = before.exp + "⇒" + after.exp;
		m_MoneyLabel.text = before.money + "⇒" + after.money;
		// The casts drop any fractional part of LP before display.
		m_HpLabel.text = (int)before.hp + "⇒" + (int)after.hp;

		// 使用後のユーザー情報を反映
		dataContainer.SetUserBase(after);

		m_Close.m_Action = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
			if (builder.end != null) builder.end();
		};
		appear();
	}
}

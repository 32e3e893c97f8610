using UnityEngine;
using System;

/// <summary>
/// ジュエル購入前の年齢確認ポップアップ
/// Asks whether the player is 20 or over before the jewel shop opens; OK (yes) and No hand the popup
/// to the caller.
/// </summary>
public class PopupShopCheck : PopupStackable
{
	public class Builder
	{
		public Action<PopupShopCheck> onOk = null;
		public Action<PopupShopCheck> onNo = null;

		public Builder setOnOk(Action<PopupShopCheck> onOk_)
		{
			onOk = onOk_;		return this;
		}
		public Builder setOnNo(Action<PopupShopCheck> onNo_)
		{
			onNo = onNo_;		return this;
		}

		public PopupShopCheck open()
		{
			PopupShopCheck dialog = load<PopupShopCheck>("Prefabs/Frontmost/PopupShopCheck");
			dialog.internal_open(this);
			return dialog;
		}
	}

	[SerializeField]
	private UILabel m_Text;
	[SerializeField]
	private OnClickCallAction m_Ok;
	[SerializeField]
	private OnClickCallAction m_No;

	void internal_open(Builder builder)
	{
		m_Text.text = "ジュエルを購入する前にご確認ください。\nあなたは20歳以上ですか？";
		m_Ok.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(builder.onOk != null) builder.onOk(this);
		};
		m_No.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(builder.onNo != null) builder.onNo(this);
		};
		appear();
	}
}

using UnityEngine;
using System;

/// <summary>
/// しずく獲得ポップアップ
/// Tells the player that a drawn unit brought its shizuku (ability item), which opens its ability
/// page; OK hands the popup to the caller.
/// </summary>
public class PopupShizukuGet : PopupStackable
{
	public class Builder
	{
		public string unitName = null;
		public Action<PopupShizukuGet> onOk = null;

		public Builder setUnitName(string unitName_)
		{
			unitName = unitName_;		return this;
		}
		public Builder setOnOk(Action<PopupShizukuGet> onOk_)
		{
			onOk = onOk_;		return this;
		}

		public PopupShizukuGet open()
		{
			PopupShizukuGet dialog = load<PopupShizukuGet>("Prefabs/Frontmost/PopupShizukuGet");
			dialog.internal_open(this);
			return dialog;
		}
	}

	[SerializeField]
	private UILabel m_Text;
	[SerializeField]
	private OnClickCallAction m_Ok;

	void internal_open(Builder builder)
	{
		m_Text.text = "[ff0000]" + builder.unitName + "[000000]のしずくを獲得しました。\nしずくの広場が解放されました。";
		m_Ok.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(builder.onOk != null) builder.onOk(this);
		};
		appear();
	}
}

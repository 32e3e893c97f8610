/*
 * Shows a popup with two text inputs and Close and Decide buttons. The Decide action receives the
 * popup, so the caller can read the trimmed id and pass values. Builder<TYPE> is generic so that
 * subclasses can open their own prefab and get their own type back.
 */
using UnityEngine;
using System;

/// <summary>
/// データ引き継ぎ：引き継ぎIDとパスワードを入力するポップアップ
/// The caller's OK action reads id and pass; the popup stays open until the caller closes it.
/// </summary>
public class PopupIdConnect : PopupButtons
{
	[SerializeField] private UIWidget m_Frame = null;
	[SerializeField] private UIInput m_InputID = null;
	[SerializeField] private UIInput m_InputPass = null;

	// 入力した引き継ぎID
	public string id
	{
		get { return m_InputID.value.Trim(); }
	}

	// 入力したパスワード
	public string pass
	{
		get { return m_InputPass.value.Trim(); }
	}

	void Awake()
	{
		// 初期状態は全て非アクティブ
		gameObject.SetActive(false);
	}

	// 初期設定
	protected void internal_open(BuilderBase<PopupIdConnect> builder)
	{
		// Both fields are emptied on every open, so no earlier entry is shown.
		m_InputID.value = string.Empty;
		m_InputPass.value = string.Empty;

		builder.applyButtons(this);
		UpdateAnchorsRecursive(m_Frame.transform);

		appear();
	}

	// ビルダー（閉じる／決定）
	public class Builder<TYPE> : BuilderBase<PopupIdConnect> where TYPE : PopupIdConnect
	{
		private string m_Prefab;

		protected Builder(string prefab)
		{
			m_Prefab = prefab;
		}

		// 決定ボタンが押されたとき
		public Builder<TYPE> setOnOk(Action<TYPE> onOk_)
		{
			// Any buttons already in the list are discarded, leaving exactly Close followed by
			// Decide.
			buttons.Clear();
			buttons.Add(new Button(PopupButton.typeClose, null));
			buttons.Add(new Button(PopupButton.typeDecide, x => { if (onOk_ != null) onOk_((TYPE)x); }));
			return this;
		}

		public TYPE open()
		{
			TYPE popup = load<TYPE>(m_Prefab);
			popup.internal_open(this);
			return popup;
		}
	}

	public class Builder : Builder<PopupIdConnect>
	{
		public Builder() : base("Prefabs/Frontmost/PopupIdConnect")
		{
		}
	}
}

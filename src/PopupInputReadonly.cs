/*
 * Opens a read-only popup showing a title, an optional description and a block of text, with
 * buttons supplied through the Builder. The frame is resized so the text area matches a requested
 * size, and it is widened further if the buttons need more room.
 */
using UnityEngine;
using System;

/// <summary>
/// 入力内容の確認用ポップアップ（編集不可のテキスト表示）
/// </summary>
public class PopupInputReadonly : PopupButtons
{
	[SerializeField] private UIWidget m_Frame = null;
	[SerializeField] private UILabel m_LabelTitle = null;
	[SerializeField] private UILabel m_LabelDesc = null;
	[SerializeField] private UIPanel m_TextPanel = null;
	[SerializeField] private UILabel m_LabelText = null;

	void Awake()
	{
		// 初期状態は全て非アクティブ
		gameObject.SetActive(false);
	}

	// 初期設定
	void internal_open(Builder builder)
	{
		// フレームとテキスト表示領域との差分
		int text_diff_w = m_Frame.width - (int)(m_TextPanel.width - m_TextPanel.clipSoftness.x*2);
		int text_diff_h = m_Frame.height - (int)(m_TextPanel.height - m_TextPanel.clipSoftness.y*2);
		int frame_w = m_Frame.width;
		int frame_h = m_Frame.height;

		if (builder.title != null)
		{
			m_LabelTitle.text = builder.title;
		}

		// 説明がなければ非表示
		m_LabelDesc.gameObject.SetActive(!string.IsNullOrEmpty(builder.desc));
		if (!string.IsNullOrEmpty(builder.desc))
		{
			m_LabelDesc.text = builder.desc;
		}

		m_LabelText.text = (builder.text != null) ? builder.text : string.Empty;

		// テキスト表示領域の大きさ
		if (0 < builder.width)
		{
			frame_w = builder.width + text_diff_w;
		}
		if (0 < builder.height)
		{
			frame_h = builder.height + text_diff_h;
		}

		int button_w = builder.applyButtons(this);

		// The frame is at least 80 wider than the combined buttons: with buttons 500 wide and
		// frame_w at 520, the width becomes 580.
		m_Frame.width = Math.Max(button_w + 80, frame_w);
		m_Frame.height = frame_h;

		UpdateAnchorsRecursive(m_Frame.transform);
		// Set after the anchors are updated so the label takes the panel's new visible width.
		m_LabelText.width = (int)(m_TextPanel.width - m_TextPanel.clipSoftness.x*2);

		appear();
	}

	// ビルダー
	public class Builder : BuilderBase<PopupInputReadonly>
	{
		public string title;	// タイトル
		public string desc;		// 説明
		public string text;		// 表示するテキスト
		/// <summary>
		/// A value of zero or below keeps the prefab's own size.
		/// </summary>
		public int width, height;

		public Builder setTitle(string title_)
		{
			title = title_;
			return this;
		}

		public Builder setDesc(string desc_)
		{
			desc = desc_;
			return this;
		}

		public Builder setText(string text_)
		{
			text = text_;
			return this;
		}

		// テキスト表示領域の大きさを設定
		public Builder setTextSize(int width_, int height_)
		{
			width = width_;
			height = height_;
			return this;
		}

		public Builder addButton(PopupButton.Type type, Action<PopupInputReadonly> onClick = null)
		{
			buttons.Add(new Button(type, onClick));
			return this;
		}

		public PopupInputReadonly open()
		{
			var popup = load<PopupInputReadonly>("Prefabs/Frontmost/PopupInputReadonly");
			popup.internal_open(this);
			return popup;
		}
	}
}

/*
 * Builds and shows a message popup sized to fit its content. The nested Builder collects the
 * title, text, size hints, buttons, sort order and error flag, and its open loads the prefab and
 * passes itself to internal_open. internal_open reads margins from the prefab layout, fills the
 * labels and applies the buttons. It then measures the printed title and text through NGUIText,
 * resizes the frame, updates anchors and calls appear.
 */
using System;
using UnityEngine;

public class PopupMessage : PopupButtons
{
    /// <summary>
    /// Colour tag put in front of any non-empty text that does not already begin with '['.
    /// </summary>
    public static string defaultBBCode = "[ff0000]";

	// 共通

	[UnityEngine.SerializeField]
	UIWidget	m_Frame;
	[UnityEngine.SerializeField]
	UILabel		m_LabelTitle;
	[UnityEngine.SerializeField]
	UILabel		m_LabelText;

	// 引数
	public class Builder : BuilderBase<PopupMessage>
	{
		public string				title;
		public string				text;
		public int					width;
		public int					height;
		public int					sortOrder;
		public bool					errorPop;
        /// <summary>
        /// Kept large so text wraps only at the label's own width unless a smaller cap is set.
        /// </summary>
        public int maxWidth = 1000000;

		public Builder setTitle(string title_)
		{
			this.title = title_;
			return this;
		}

		public Builder setText(string text_)
		{
			this.text = text_;
			return this;
		}

		public Builder setTextSize(int width_, int height_)
		{
			this.width = width_;
			this.height = height_;
			return this;
		}

        public Builder setTextMaxWidth(int maxWidth_)
        {
            this.maxWidth = maxWidth_;
            return this;
        }

		public Builder addButton(PopupButton.Type type, System.Action<PopupMessage> onClick = null)
		{
			this.buttons.Add(new Button(type, onClick));
			return this;
		}

		public Builder setSortOrder(int order_)
		{
			this.sortOrder = order_;
			return this;
		}

		public Builder setErrorPop(bool error_)
		{
			this.errorPop = error_;
			return this;
		}


		public PopupMessage open()
		{
			PopupMessage dialog = PopupBase.load<PopupMessage>("Prefabs/Frontmost/PopupMessage");
			dialog.internal_open(this);
			return dialog;
		}
	}

	// 初期化
	void Awake()
	{
		// The popup stays inactive until internal_open has finished its layout and called appear.
		this.gameObject.SetActive(false);
	}

	void internal_open(Builder builder)
	{
		// These margins are read before any resizing. For example, a frame of 400 and a text label
		// of 320 give WIDTH_MARGIN2 = 80, so a builder width of 500 makes WIDTH_MIN 580.
		int WIDTH_MARGIN  = this.m_Frame.width  - this.m_LabelTitle.width;
		int WIDTH_MARGIN2 = this.m_Frame.width  - this.m_LabelText.width;
		int HEIGHT_MARGIN = this.m_Frame.height - this.m_LabelText.height;

		int WIDTH_MIN = this.m_Frame.width;
		int HEIGHT_MIN = this.m_Frame.height;

		// 初期化
		if (builder.title != null)
		{
			this.m_LabelTitle.text = builder.title;
		}
		if (builder.text != null)
		{
			// Empty text is kept as is, so it never gets the colour prefix.
			if (builder.text.Length > 0 && builder.text[0] != '[')
			{
				this.m_LabelText.text = defaultBBCode + builder.text;
			}
			else
			{
				this.m_LabelText.text = builder.text;
			}
		}
		if (0 < builder.width)
		{
			WIDTH_MIN = builder.width + WIDTH_MARGIN2;
		}
		if (0 < builder.height)
		{
			HEIGHT_MIN = builder.height + HEIGHT_MARGIN;
		}

        // ソート設定
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.sortingOrder = builder.sortOrder;
        }

		// ボタン設定
		int WIDTH_BUTTONS = builder.applyButtons (this);

		// 原寸サイズの取得 先に原寸のサイズを取る
		// タイトルの幅を調整
		this.m_LabelTitle.ProcessText ();
		this.m_LabelTitle.UpdateNGUIText ();
		// A huge rect width lets the title be measured on one line at its natural width.
		NGUIText.rectWidth = 1000000;
		int WIDTH_MIN_TITLE = (int) NGUIText.CalculatePrintedSize (this.m_LabelTitle.text).x;

		// テキストの幅を決める
		this.m_LabelText.ProcessText ();
		this.m_LabelText.UpdateNGUIText ();
        NGUIText.rectWidth = Math.Max(builder.maxWidth, m_LabelText.width);
		Vector2 textSize = NGUIText.CalculatePrintedSize(this.m_LabelText.text);

        // ステータスで指定した幅 タイトル幅 ボタン幅
        this.m_Frame.width = Math.Max(Math.Max(Math.Max(WIDTH_MIN_TITLE + WIDTH_MARGIN, (int) (textSize.x + this.m_LabelText.spacingY + 8f)                             + WIDTH_MARGIN2), WIDTH_BUTTONS + 80), WIDTH_MIN);

        // From 960 up the width is capped, and the text shrinks to fit instead.
        if (this.m_Frame.width >= 960)
        {
            this.m_Frame.width = 960;
            this.m_LabelText.overflowMethod = UILabel.Overflow.ShrinkContent;
        }

        // ステータスで指定した高さ
        this.m_Frame.height = Math.Max((int)(textSize.y + this.m_LabelText.spacingY + 8f) + HEIGHT_MARGIN , HEIGHT_MIN);

		// エラーで呼び出しの場合はエラー用のルートに登録
		if (builder.errorPop)
		{
			this.transform.parent = this.getErrorRoot();
			this.transform.localPosition = Vector3.zero;
		}

		// Anchors are refreshed after the frame is resized so that child widgets follow its new
		// size.
		PopupMessage.UpdateAnchorsRecursive(m_Frame.transform);

		appear(null);
	}
}

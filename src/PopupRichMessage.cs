/*
 * Shows a popup whose frame grows to fit its title, body text and buttons. The nested builder
 * collects the settings, and open() loads the prefab and passes the builder to internal_open. That
 * method sets the labels, applies the buttons, measures the printed text and resizes the frame
 * before calling appear. Awake hides the object until then.
 */
using System;
using UnityEngine;

public class PopupRichMessage : PopupButtons
{
    [SerializeField]
    private UIWidget m_Frame;

    [SerializeField]
    private UILabel m_LabelTitle;

    [SerializeField]
    private UILabel m_LabelText;

    /// <summary>
    /// Goes in front of body text whose first character is not '[', so text that already starts
    /// with a tag keeps its own; empty text gets no prefix.
    /// </summary>
    public static string defaultBBCode = "[ff0000]";

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void internal_open(Builder builder)
    {
        // Margins come from the prefab's sizes before anything is resized, so the frame can be
        // rebuilt as content plus margin; a 600 frame with a 520 text label gives textMarginX 80.
        int titleMarginX = m_Frame.width - m_LabelTitle.width;
        int textMarginX = m_Frame.width - m_LabelText.width;
        int textMarginY = m_Frame.height - m_LabelText.height;
        int frameWidth = m_Frame.width;
        int frameHeight = m_Frame.height;

        if (builder.title != null)
        {
            m_LabelTitle.text = builder.title;
        }
        if (builder.text != null)
        {
            if (0 < builder.text.Length && builder.text[0] != '[')
            {
                m_LabelText.text = defaultBBCode + builder.text;
            }
            else
            {
                m_LabelText.text = builder.text;
            }
        }
        // Builder width and height describe the text area, so adding the margin gives a frame
        // size; zero or less keeps the prefab size.
        if (0 < builder.width)
        {
            frameWidth = builder.width + textMarginX;
        }
        if (0 < builder.height)
        {
            frameHeight = builder.height + textMarginY;
        }

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.sortingOrder = builder.sortOrder;
        }

        int buttonsWidth = builder.applyButtons(this);

        m_LabelTitle.ProcessText();
        m_LabelTitle.UpdateNGUIText();
        // A huge rect width measures the title on one unwrapped line.
        NGUIText.rectWidth = 1000000;
        int titleWidth = (int)NGUIText.CalculatePrintedSize(m_LabelTitle.text).x;

        m_LabelText.ProcessText();
        m_LabelText.UpdateNGUIText();
        // Text wraps at the larger of maxWidth and the label's width.
        NGUIText.rectWidth = Math.Max(builder.maxWidth, m_LabelText.width);
        Vector2 textSize = NGUIText.CalculatePrintedSize(m_LabelText.text);

        // The widest of title plus margin, padded text plus margin, buttons plus 80 and the
        // requested width wins.
        m_Frame.width = Math.Max(
            Math.Max(
                Math.Max(titleWidth + titleMarginX, (int)(textSize.x + m_LabelText.spacingY + 8f) + textMarginX),
                buttonsWidth + 80),
            frameWidth);
        // Width is capped at 960, and the text then shrinks to fit instead of overflowing.
        if (m_Frame.width >= 960)
        {
            m_Frame.width = 960;
            m_LabelText.overflowMethod = UILabel.Overflow.ShrinkContent;
        }
        m_Frame.height = Math.Max((int)(textSize.y + m_LabelText.spacingY + 8f) + textMarginY, frameHeight);

        if (builder.errorPop)
        {
            transform.parent = getErrorRoot();
            transform.localPosition = Vector3.zero;
        }

        // Child anchors are refreshed so they follow the resized frame.
        UpdateAnchorsRecursive(m_Frame.transform);
        appear(null);
    }

    public class Builder : BuilderBase<PopupRichMessage>
    {
        public string title;
        public string text;
        public int width;
        public int height;
        public int sortOrder;
        public bool errorPop;
        public int maxWidth = 1000000;

        public Builder setTitle(string title_)
        {
            title = title_;
            return this;
        }

        public Builder setText(string text_)
        {
            text = text_;
            return this;
        }

        public Builder setTextSize(int width_, int height_)
        {
            width = width_;
            height = height_;
            return this;
        }

        public Builder setTextMaxWidth(int maxWidth_)
        {
            maxWidth = maxWidth_;
            return this;
        }

        public Builder addButton(PopupButton.Type type, Action<PopupRichMessage> onClick = null)
        {
            buttons.Add(new Button(type, onClick));
            return this;
        }

        public Builder setSortOrder(int order_)
        {
            sortOrder = order_;
            return this;
        }

        public Builder setErrorPop(bool error_)
        {
            errorPop = error_;
            return this;
        }

        public PopupRichMessage open()
        {
            PopupRichMessage popup = PopupBase.load<PopupRichMessage>("Prefabs/Frontmost/PopupRichMessage");
            popup.internal_open(this);
            return popup;
        }
    }
}

/*
 * A popup with a title, a text input, a character-count label and buttons. It is configured
 * through the chained Builder, whose open() loads the prefab and passes itself to internal_open.
 * internal_open measures the prefab's margins before resizing anything, applies the builder's
 * settings and buttons, and sizes the frame to fit the title, the buttons and any requested text
 * area. It then re-anchors the children, refreshes the counter and shows the popup.
 */
using UnityEngine;
using System;

/// <summary>
/// Ok/Cancelボタンつきテキストを入力できるポップアップ
/// </summary>
public class PopupInput : PopupButtons
{
    [SerializeField] private UIWidget m_Frame = null;
    [SerializeField] private UILabel m_LabelTitle = null;
    [SerializeField] private UILabel m_LabelLimit = null;
    [SerializeField] private UIPanel m_InputTextPanel = null;
    [SerializeField] private UIInput m_InputText = null;
    
    // callback
    [NonSerialized] private Action<PopupInput> m_OnChange;

    /// <summary>
    /// Hidden on load so nothing shows before internal_open calls appear().
    /// </summary>
    void Awake()
    {
        // 初期状態は全て非アクティブ
        gameObject.SetActive(false);
    }

    // 初期設定
    void internal_open(Builder builder)
    {
        // フレームと各要素との差分を計算
        int frame_diff_w = m_Frame.width - m_LabelTitle.width;
        // The margins are read from the prefab's sizes before resizing, so a requested width or
        // height means the visible text area, minus soft clipping on both sides. Example: frame
        // 600, panel 500, softness 10 gives a visible width of 480 and a margin of 120.
        int text_diff_w = m_Frame.width - (int)(m_InputTextPanel.width - m_InputTextPanel.clipSoftness.x*2);
        int text_diff_h = m_Frame.height - (int)(m_InputTextPanel.height - m_InputTextPanel.clipSoftness.y*2);
        int frame_w = m_Frame.width;
        int frame_h = m_Frame.height;

        // 入力文字数の設定
        m_InputText.characterLimit = builder.characterLimit;

        // テキストが設定されていれば設定しておく
        if (builder.title != null)
        {
            m_LabelTitle.text = builder.title;
        }

        // 入力初期文字が設定されていれば設定しておく
        if (builder.text != null)
        {
            m_InputText.value = builder.text;
        }

        // テキストサイズの設定
        if (0 < builder.size)
        {
            m_InputText.label.fontSize = builder.size;
        }

        // フレームサイズの設定
        if (0 < builder.width)
        {
            // Continuing the example, a builder width of 300 makes frame_w 420. A value of zero or
            // less keeps the prefab's size.
            frame_w = builder.width + text_diff_w;
        }
        if (0 < builder.height)
        {
            frame_h = builder.height + text_diff_h;
        }

        m_InputText.onReturnKey = builder.onReturnKey;
        // Input is hidden for every return-key mode except NewLine.
        m_InputText.hideInput = (builder.onReturnKey != UIInput.OnReturnKey.NewLine);

        // callback
        m_OnChange = builder.onChange;

        // ボタンを適用→ボタン部分の最低限必要な幅を計算
        int button_w = builder.applyButtons(this);

        // タイトルの表示幅を計算
        m_LabelTitle.ProcessText();
        m_LabelTitle.UpdateNGUIText();
        // A very large rect width measures the title on a single line, without wrapping.
        NGUIText.rectWidth = 1000000;
        int label_w = (int)NGUIText.CalculatePrintedSize(m_LabelTitle.text).x; 

        // The widest need wins. Example: a title of 200 plus a margin of 40 gives 240, buttons of
        // 300 plus 80 give 380, and frame_w is 420, so the frame becomes 420.
        m_Frame.width = Math.Max(Math.Max(label_w + frame_diff_w, button_w + 80), frame_w);
        m_Frame.height = frame_h;

        // ボタンの配置
        UpdateAnchorsRecursive(m_Frame.transform);
        m_InputText.label.width = (int)(m_InputTextPanel.width - m_InputTextPanel.clipSoftness.x*2); // テキストは表示領域を優先する
        
        // 制限字数表示
        onChange();

        // ポップアップ表示
        appear();
    }

    // ビルダー
    new public class Builder : PopupButtons.BuilderBase<PopupInput>
    {
        public string title; // タイトル
        public string text; // 入力初期文字
        /// <summary>
        /// size is the font size; width and height set the visible text area. Values of zero or
        /// less leave the prefab as it is.
        /// </summary>
        public int size, width, height; // テキストの大きさ
        public int characterLimit = 100; // 入力上限文字数
        public UIInput.OnReturnKey onReturnKey = UIInput.OnReturnKey.Submit;
        public Action<PopupInput> onChange; // 入力したテキストが変化したとき

        // タイトルを設定
        public Builder setTitle(string title_)
        {
            title = title_;
            return this;
        }

        // 表示するテキストを設定
        public Builder setText(string text_)
        {
            text = text_;
            return this;
        }

        // テキストの大きさを設定
        public Builder setFontSize(int size_)
        {
            size = size_;
            return this;
        }

        // テキストの大きさを設定
        public Builder setTextSize(int width_, int height_)
        {
            width = width_;
            height = height_;
            return this;
        }

        // 入力可能上限文字数を設定
        public Builder setCharacterLimit(int characterLimit_)
        {
            characterLimit = characterLimit_;
            return this;
        }

        // 決定キーの動作を設定
        public Builder setOnReturnKey(UIInput.OnReturnKey onReturnKey_)
        {
            onReturnKey = onReturnKey_;
            return this;
        }

        // 入力したテキストが変化したとき
        public Builder setOnChange(Action<PopupInput> onChange_)
        {
            onChange = onChange_;
            return this;
        }

        // ボタンを追加
        public Builder addButton(PopupButton.Type type, Action<PopupInput> onClick = null)
        {
            buttons.Add(new Button(type, onClick));
            return this;
        }

        // ポップアップを開く
        public PopupInput open()
        {
            // The popup is created from the prefab and then configured by internal_open with this
            // builder's values.
            var popup = load<PopupInput>("Prefabs/Frontmost/PopupInput");
            popup.internal_open(this);
            return popup;
        }
    }

    // 入力した文字列
    public string text
    {
        get { return m_InputText.value; }
        set { m_InputText.value = value; }
    }

    // 入力したテキストが変化したとき
    public void onChange()
    {
        // The count is value.Length, so it counts UTF-16 characters.
        m_LabelLimit.text = "(" + m_InputText.value.Length + "文字/最大" + m_InputText.characterLimit + "文字)";

        if (m_OnChange != null) {
            m_OnChange(this);
        }
    }
}

/*
 * Shows a single-line text input popup. The nested Builder gathers the title, description, initial
 * text, character limit, change callback and buttons. open loads the prefab, and internal_open
 * applies these settings, lays out the description, runs onChange once and then shows the popup.
 */
using UnityEngine;
using System;

public class PopupNameChange : PopupButtons
{
	public class Builder : BuilderBase<PopupNameChange>
	{
		public string title = null;
		public string desc = null;
		public string text = null;
		/// <summary>
		/// Limit used when setCharacterLimit is not called.
		/// </summary>
		public int characterLimit = 8;
		public Action<PopupNameChange> onChange = null;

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

		public Builder setCharacterLimit(int characterLimit_)
		{
			characterLimit = characterLimit_;
			return this;
		}

		public Builder setOnChange(Action<PopupNameChange> onChange_)
		{
			onChange = onChange_;
			return this;
		}

		public Builder addButton(PopupButton.Type type, Action<PopupNameChange> onClick = null)
		{
			buttons.Add(new Button(type, onClick));
			return this;
		}

		public PopupNameChange open()
		{
			PopupNameChange x = load<PopupNameChange>("Prefabs/Frontmost/PopupNameChange");
			x.internal_open(this);
			return x;
		}
	}

	private void internal_open(Builder builder)
	{
		m_InputText.characterLimit = builder.characterLimit;
		
		// A null title or text leaves whatever the prefab already holds.
		if(builder.title != null)
		{
			m_LabelTitle.text = builder.title;
		}

		if(builder.text != null)
		{
			m_InputText.value = builder.text;
		}

		m_OnChange = builder.onChange;

		builder.applyButtons(this);
		
		if(builder.desc != null && 0 < builder.desc.Length)
		{
			m_LabelDesc.gameObject.SetActive(true);
			
			m_LabelDesc.text = builder.desc;
			
			// With a description, the limit label and the input background shift by the
			// description label's height so they sit below it. An empty or null description hides
			// the label instead.
			m_LabelLimit.topAnchor.absolute -= m_LabelDesc.height;
			m_LabelLimit.bottomAnchor.absolute -= m_LabelDesc.height;
			
			m_InputTextBg.topAnchor.absolute -= m_LabelDesc.height;
			m_InputTextBg.bottomAnchor.absolute -= m_LabelDesc.height;
		}
		else
		{
			m_LabelDesc.gameObject.SetActive(false);
		}
		
		UpdateAnchorsRecursive(m_Frame.transform);
		
		// Runs once so the limit label and the callback reflect the initial text before the popup
		// appears.
		onChange ();
		
		appear();
	}
	
	[SerializeField]
	private UIWidget	m_Frame;

	[SerializeField]
	private UILabel		m_LabelTitle;

	[SerializeField]
	private UILabel		m_LabelDesc;

	[SerializeField]
	private UILabel		m_LabelLimit;
	
	[SerializeField]
	private UIWidget	m_InputTextBg;

	[SerializeField]
	private UIInput		m_InputText;

	public string text
	{
		get
		{
			return m_InputText.value;
		}
		set
		{
			m_InputText.value = value;
		}
	}

	[NonSerialized]
	private Action<PopupNameChange> m_OnChange;

	public void onChange()
	{
		// For the text abc with a limit of 8, this shows (3文字/最大8文字).
		m_LabelLimit.text = "(" + m_InputText.value.Length + "文字/最大" + m_InputText.characterLimit + "文字)";

		if(m_OnChange != null)
		{
			m_OnChange(this);
		}
	}
}

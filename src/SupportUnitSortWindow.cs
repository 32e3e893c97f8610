using System;
using UnityEngine;

public class SupportUnitSortWindow : PopupStackable
{
	/// <summary>
	/// Title text is chosen by window type in _Open: type 0 gets one caption, any other value the
	/// other.
	/// </summary>
	[SerializeField]
	private UILabel m_Title;

	/// <summary>
	/// Callback for non-zero window types, invoked on confirm with m_Type and m_Element.
	/// </summary>
	private Action<int, int> m_AutoAction;

	/// <summary>
	/// Callback for window type 0, invoked on confirm with m_Filter, m_Sort and m_Option.
	/// </summary>
	private Action<int, int, int> m_SortAction;

	[SerializeField]
	private OnClickCallAction[] m_SystemButtons;

	[SerializeField]
	private OnClickCallAction[] m_SortButtons;

	[SerializeField]
	private OnClickCallAction[] m_FilterButtons;

	[SerializeField]
	private OnClickCallAction[] m_OptionButtons;

	[SerializeField]
	private UISprite[] m_SortSprites;

	[SerializeField]
	private UISprite[] m_FilterSprites;

	[SerializeField]
	private UISprite[] m_OptionSprites;

	[SerializeField]
	private GameObject m_SortObject;

	/// <summary>
	/// 0 shows the sort/filter/option layout; any other value uses single-choice filters and
	/// confirms through m_AutoAction.
	/// </summary>
	private int m_WindowType;

	/// <summary>
	/// Index of the last pressed sort button; _Open resets it to 0, matching the first sort sprite
	/// lit by IntSprite in non-zero mode.
	/// </summary>
	private int m_Type;

	/// <summary>
	/// Selected filter index, or -1 when none is selected.
	/// </summary>
	private int m_Element;

	/// <summary>
	/// Bitmask in type 0: bit i set means filter button i is on; for example 0b101 marks buttons 0
	/// and 2.
	/// </summary>
	private int m_Filter;

	/// <summary>
	/// Sort code stored as sprite index plus 4, so IntSprite reads it back as m_Sort - 4.
	/// </summary>
	private int m_Sort;

	private int m_Option;

	/// <summary>
	/// Type-0 entry: the given filter, sort and option seed both the highlights and the values
	/// returned on confirm.
	/// </summary>
	public static void Open(int _type, int _filter, int _sort, int _option, Action<int, int, int> _act)
	{
		PopupBase.load<SupportUnitSortWindow>("Prefabs/Frontmost/SupportUnitSortWindow")._Open(_type, _filter, _sort, _option, null, _act);
	}

	/// <summary>
	/// The -1 placeholders are never read, because in non-zero mode IntSprite turns every sprite
	/// off instead of using them.
	/// </summary>
	public static void Open(int _type, Action<int, int> _act)
	{
		PopupBase.load<SupportUnitSortWindow>("Prefabs/Frontmost/SupportUnitSortWindow")._Open(_type, -1, -1, -1, _act, null);
	}

	/// <summary>
	/// State must be stored before IntSprite and SetButtons, which both branch on m_WindowType and
	/// read these values.
	/// </summary>
	private void _Open(int _type, int _filter, int _sort, int _option, Action<int, int> _act, Action<int, int, int> _sortact)
	{
		m_Title.text = ((_type == 0) ? "フィルター" : "おまかせ設定");
		m_WindowType = _type;
		m_AutoAction = _act;
		m_SortAction = _sortact;
		m_Filter = _filter;
		m_Sort = _sort;
		m_Option = _option;
		m_Type = 0;
		m_Element = -1;
		IntSprite();
		SetButtons();
		appear(null);
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Starts hidden, so the prefab appears only once _Open has set it up.
	/// </summary>
	private void Awake()
	{
		base.gameObject.SetActive(false);
	}

	private void EscapeKeyAction()
	{
		// Escape closes the window only on Android or in the editors, and not while the wait icon
		// is moving; closing this way calls neither callback.
		if ((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) || WaitIcon.IsMoving() || !Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		close();
	}

	private void Update()
	{
		EscapeKeyAction();
	}

	public override void close()
	{
		base.close();
	}

	private void SetButtons()
	{
		// Buttons 0 and 2 close without calling back; only button 1 reports the choices.
		m_SystemButtons[0].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			base.close();
		};
		// Confirm sits at x 250 in type 0 and x 125 otherwise, taking y and z from button 2, which
		// is shown only when the type is exactly 1.
		m_SystemButtons[1].transform.localPosition = new Vector3((m_WindowType == 0) ? 250 : 125, m_SystemButtons[2].transform.localPosition.y, m_SystemButtons[2].transform.localPosition.z);
		m_SystemButtons[1].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_WindowType == 0)
			{
				m_SortAction(m_Filter, m_Sort, m_Option);
			}
			else
			{
				m_AutoAction(m_Type, m_Element);
			}
			base.close();
		};
		m_SystemButtons[2].gameObject.SetActive(m_WindowType == 1);
		m_SystemButtons[2].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			base.close();
		};
		m_SortButtons[0].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetSortSprite(0);
		};
		m_SortButtons[1].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetSortSprite(1);
		};
		m_SortButtons[2].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetSortSprite(2);
		};
		m_FilterButtons[0].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetElementSprite(0);
		};
		m_FilterButtons[1].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetElementSprite(1);
		};
		m_FilterButtons[2].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetElementSprite(2);
		};
		m_FilterButtons[3].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetElementSprite(3);
		};
		m_FilterButtons[4].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetElementSprite(4);
		};
		// In non-zero mode the option buttons only play the sound.
		m_OptionButtons[0].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_WindowType == 0)
			{
				SetOptionSprite(0);
			}
		};
		m_OptionButtons[1].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_WindowType == 0)
			{
				SetOptionSprite(1);
			}
		};
		m_SortObject.SetActive(m_WindowType == 0);
	}

	/// <summary>
	/// Radio-style: every sort sprite is switched off, then the pressed one is lit. m_Type is set
	/// before any check, so it follows the last press even where m_Sort does not change.
	/// </summary>
	private void SetSortSprite(int _id)
	{
		m_Type = _id;
		for (int i = 0; i < m_SortSprites.Length; i++)
		{
			// Replace changes every "on" in a name, not just a suffix, so any other "on" in a
			// sprite name would change too.
			m_SortSprites[i].spriteName = m_SortSprites[i].spriteName.Replace("on", "off");
		}
		if (m_SortSprites[_id].spriteName.IndexOf("on") != -1)
		{
			m_SortSprites[_id].spriteName = m_SortSprites[_id].spriteName.Replace("on", "off");
			return;
		}
		// For example, _id 2 stores 6, and IntSprite lights index 6 - 4 = 2 on reopen.
		m_Sort = 4 + _id;
		m_SortSprites[_id].spriteName = m_SortSprites[_id].spriteName.Replace("off", "on");
	}

	private void SetElementSprite(int _id)
	{
		// Type 0 toggles independently: XOR flips bit _id, for example 0b00101 with _id 1 becomes
		// 0b00111, and the sprite flips to match.
		if (m_WindowType == 0)
		{
			m_Filter ^= 1 << _id;
			if (m_FilterSprites[_id].spriteName.IndexOf("on") != -1)
			{
				m_FilterSprites[_id].spriteName = m_FilterSprites[_id].spriteName.Replace("on", "off");
			}
			else
			{
				m_FilterSprites[_id].spriteName = m_FilterSprites[_id].spriteName.Replace("off", "on");
			}
			return;
		}
		// Other modes act as a radio group that can be cleared: pressing the lit button sets
		// m_Element back to -1.
		for (int i = 0; i < m_FilterSprites.Length; i++)
		{
			if (_id != i)
			{
				m_FilterSprites[i].spriteName = m_FilterSprites[i].spriteName.Replace("on", "off");
			}
		}
		if (m_FilterSprites[_id].spriteName.IndexOf("on") != -1)
		{
			m_Element = -1;
			m_FilterSprites[_id].spriteName = m_FilterSprites[_id].spriteName.Replace("on", "off");
		}
		else
		{
			m_Element = _id;
			m_FilterSprites[_id].spriteName = m_FilterSprites[_id].spriteName.Replace("off", "on");
		}
	}

	/// <summary>
	/// Same pattern as SetSortSprite, but it stores the plain index in m_Option.
	/// </summary>
	private void SetOptionSprite(int _id)
	{
		for (int i = 0; i < m_OptionSprites.Length; i++)
		{
			m_OptionSprites[i].spriteName = m_OptionSprites[i].spriteName.Replace("on", "off");
		}
		if (m_OptionSprites[_id].spriteName.IndexOf("on") != -1)
		{
			m_OptionSprites[_id].spriteName = m_OptionSprites[_id].spriteName.Replace("on", "off");
			return;
		}
		m_Option = _id;
		m_OptionSprites[_id].spriteName = m_OptionSprites[_id].spriteName.Replace("off", "on");
	}

	private void IntSprite()
	{
		// Type 0 needs m_Sort between 4 and 3 plus the sort sprite count, and m_Option within the
		// option sprites. Otherwise the indexing below throws.
		if (m_WindowType == 0)
		{
			for (int i = 0; i < m_SortSprites.Length; i++)
			{
				m_SortSprites[i].spriteName = m_SortSprites[i].spriteName.Replace("on", "off");
			}
			for (int j = 0; j < m_OptionSprites.Length; j++)
			{
				m_OptionSprites[j].spriteName = m_OptionSprites[j].spriteName.Replace("on", "off");
			}
			for (int k = 0; k < m_FilterSprites.Length; k++)
			{
				// Filters whose bit is set are left with their current sprite name rather than
				// being switched on here.
				if ((m_Filter & (1 << k)) == 0)
				{
					m_FilterSprites[k].spriteName = m_FilterSprites[k].spriteName.Replace("on", "off");
				}
			}
			m_SortSprites[m_Sort - 4].spriteName = m_SortSprites[m_Sort - 4].spriteName.Replace("off", "on");
			m_OptionSprites[m_Option].spriteName = m_OptionSprites[m_Option].spriteName.Replace("off", "on");
			return;
		}
		for (int l = 0; l < m_SortSprites.Length; l++)
		{
			m_SortSprites[l].spriteName = m_SortSprites[l].spriteName.Replace("on", "off");
		}
		for (int m = 0; m < m_FilterSprites.Length; m++)
		{
			m_FilterSprites[m].spriteName = m_FilterSprites[m].spriteName.Replace("on", "off");
		}
		for (int n = 0; n < m_OptionSprites.Length; n++)
		{
			m_OptionSprites[n].spriteName = m_OptionSprites[n].spriteName.Replace("on", "off");
		}
		m_SortSprites[0].spriteName = m_SortSprites[0].spriteName.Replace("off", "on");
	}
}

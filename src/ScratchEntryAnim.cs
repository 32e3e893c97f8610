/*
 * Controls a 12-cell scratch grid. Awake removes null entries from the serialized lists.
 * Initialize hooks each cell's click so it reports that cell's index, applies the atlas, resets
 * every cell to the unscratched frame, and then redraws the panels that are already scratched.
 * After that, SetCellActive updates one cell, SetCursol moves or hides a highlight over a sheet,
 * and SetMessage replaces the label text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScratchEntryAnim : MonoBehaviour {
	[SerializeField] private List<UISprite> m_Sheets = new List<UISprite> ();
	[SerializeField] private List<UISprite> m_Items = new List<UISprite> ();
	[SerializeField] private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction> ();
	[SerializeField] private GameObject m_Cursol  = null;
	[SerializeField] private List<UISprite> m_OtherScratchAtlasSprite = new List<UISprite>();
	[SerializeField] private UILabel m_Message = null;

	void Awake ()
	{
		gameObject.SetActive (true);
		m_Sheets.RemoveAll (x => x == null);
		m_Items.RemoveAll (x => x == null);
		m_Clicks.RemoveAll (x => x == null);
		m_OtherScratchAtlasSprite.RemoveAll (x => x == null);
	}

	public void Initialize (UIAtlas atlas, UIFont font, string message, System.Action<int> click)
	{
		m_Message.bitmapFont = font;
		m_Message.text = message;
		// After Awake removes nulls, each list must still hold at least 12 entries, because cells
		// 0 to 11 are indexed directly.
		for (var i = 0; i < 12; ++i)
		{
			// The copy gives each delegate its own index, so cell 3's click reports 3 and not the
			// loop's final value.
			int index = i;
			m_Clicks [index].m_Action = delegate
			{
				if(click != null)
				{
					click.Invoke(index);
				}
			};
		}

		if (atlas != null)
		{
			foreach (var sprite in m_Sheets)
			{
				sprite.atlas = atlas;
			}
			foreach (var sprite in m_Items)
			{
				sprite.atlas = atlas;
			}
			//他スクラッチの素材を更新
			foreach (var sprite in m_OtherScratchAtlasSprite)
			{
				sprite.atlas = atlas;
			}
		}

		for (int i = 0; i < 12; ++i)
		{
			m_Sheets [i].spriteName = "tx_g_scratch_frm1";
			m_Items [i].enabled = false;
			m_Items [i].spriteName = string.Empty;
		}

		// For each saved panel, scratched_pos chooses the cell and scratch_pannel_id chooses the
		// image, offset by one: id 4 shows tx_g_scratch_item5.
		for (int i = 0; i < dataContainer.ScratchPannelList.Count; ++i)
		{
			//スクラッチ済アイテムを表示
			int cell = dataContainer.ScratchPannelList [i].scratched_pos;
			int itemId = dataContainer.ScratchPannelList [i].scratch_pannel_id;
			m_Sheets [cell].spriteName = "tx_g_scratch_frm0";
			m_Items [cell].enabled = true;
			m_Items [cell].spriteName = "tx_g_scratch_item" + (itemId + 1).ToString ();
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Open ()
	{
		gameObject.SetActive (true);
	}
	/// <summary>
	/// メッセージを設定.
	/// </summary>
	/// <param name="mes">Mes.</param>
	public void SetMessage(string mes)
	{
		m_Message.text = mes;
	}

	public void SetCursol (int index)
	{
		// A value of -1 hides the cursor. Any other value must be a valid sheet index, and the
		// cursor takes that sheet's local position.
		if (index == -1)
		{
			m_Cursol.SetActive (false);
		}
		else
		{
			m_Cursol.SetActive (true);
			m_Cursol.transform.localPosition = m_Sheets[index].transform.localPosition;
		}
	}

	/// <summary>
	/// セルを表示・非表示
	/// </summary>
	/// <param name="cell_index">Cell index.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetCellActive(int cell_index, bool active, int item_id = -1)
	{
		if (cell_index < 0 || cell_index >= 12)
		{
			return;
		}

		// A cell shows an item only when it is active and has an id. An active cell with no id
		// falls back to the blank frame.
		if (active && item_id != -1)
		{
			m_Sheets [cell_index].spriteName = "tx_g_scratch_frm0";
			m_Items [cell_index].enabled = true;
			m_Items [cell_index].spriteName = "tx_g_scratch_item" + (item_id + 1).ToString ();
		}
		else
		{
			m_Sheets [cell_index].spriteName = "tx_g_scratch_frm1";
			m_Items [cell_index].enabled = false;
			m_Items [cell_index].spriteName = string.Empty;
		}
	}
}

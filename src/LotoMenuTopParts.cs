/*
 * Builds a row of NGUI tab buttons for a lottery menu and lays it out. Initialize compares
 * dataContainer.LotoTabs with the cached tab data and, when they differ or after Terminate,
 * rebuilds the row: it clears decorations, hides the old tabs, adds a tab for each GachaList entry
 * named by its type and group id, and sets the sprites. SetActiveButton then places the tabs by
 * weight, fits them into the display width, orders their depth by x and swaps images for the
 * selected and closed tabs. Four dictionaries keyed by tab name hold the shared state; Awake must
 * create them before any other call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LotoMenuTopParts : MonoBehaviour
{
	/// <summary>
	/// Instantiated at most once per tab name; its UISprite and OnClickCallAction components are
	/// registered only if they are present.
	/// </summary>
	[SerializeField]
	private GameObject MyLotoTopButtonPrefab;

	/// <summary>
	/// Pixel width that SetGrid fits all active tabs into.
	/// </summary>
	private const int TAB_SHOWAREA_W = 960;

	/// <summary>
	/// Keyed by tabName; when LotoTabs repeats a name, the first entry is kept.
	/// </summary>
	Dictionary<string, LotoMenuDataContainers.LotoTab> m_TabDatas;
	Dictionary<string, GameObject> m_Tabs;
	Dictionary<string, OnClickCallAction> m_Clicks;
	Dictionary<string, UISprite> m_Sprites;
	/// <summary>
	/// Decoration pivots are children of their tab objects and are emptied by ClearDeco, so
	/// decorations load again on every rebuild.
	/// </summary>
	Dictionary<string, GameObject> m_Decos;
	UIGrid m_Grid;
	/// <summary>
	/// Set by Terminate so that the next Initialize rebuilds even when the tab data is unchanged.
	/// </summary>
	bool MyTerminate = false;

	public void Initialize(List<UIAtlas> altas_list)
	{
		bool isNew = true;
		// A rebuild is skipped only when the counts match and every name is present with an equal
		// entry. If LotoTabs has 3 entries and two share a name, the cache holds 2, so the counts
		// never match and every call rebuilds.
		if (m_TabDatas != null && m_TabDatas.Count == dataContainer.LotoTabs.Length)
		{
			isNew = false;
			for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
			{
				string tab_name = dataContainer.LotoTabs[i].tabName;
				if (m_TabDatas.ContainsKey(tab_name))
				{
					if (!m_TabDatas[tab_name].Equals(dataContainer.LotoTabs[i]))
					{
						isNew = true;
						break;
					}
				}
				else
				{
					isNew = true;
					break;
				}
			}
		}

		if (MyTerminate)
		{
			isNew = true;
			MyTerminate = false;
		}

		if (isNew)
		{
			m_TabDatas = new Dictionary<string, LotoMenuDataContainers.LotoTab>();

			for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
			{
				string tab_name = dataContainer.LotoTabs[i].tabName;
				if (m_TabDatas.ContainsKey(tab_name))
				{
					continue;
				}
				else
				{
					m_TabDatas.Add(tab_name, dataContainer.LotoTabs[i]);
				}
			}

			// AddTab creates a deco pivot only for names that have none, so clearing first makes
			// each tab's decoration load again.
			ClearDeco();

			// Tabs that the current GachaList no longer references stay hidden; AddTab turns the
			// others back on.
			DisableTabs();

			AddTabFromData();

			foreach (var tab in m_TabDatas.Values)
			{
				UISprite temp_sprite;
				if (!m_Sprites.TryGetValue(tab.tabName, out temp_sprite))
				{
					continue;
				}

				if (!string.IsNullOrEmpty(tab.atlas))
				{
					// An atlas is replaced only when one with the matching name is in the list,
					// but onImage is always set.
					UIAtlas temp_atlas = altas_list.Find(x => x.name == tab.atlas);
					if (temp_atlas != null)
					{
						temp_sprite.atlas = temp_atlas;
					}
				}
				temp_sprite.spriteName = tab.onImage;
			}
		}
	}

	/// <summary>
	/// Re-points sprites at an atlas that becomes available later, touching only tabs whose atlas
	/// name equals this atlas's name.
	/// </summary>
	public void SetAtlas(UIAtlas loto_atlas)
	{
		foreach (var tab_data in m_TabDatas.Values)
		{
			if (tab_data.atlas == string.Empty)
			{
				continue;
			}
			if (tab_data.atlas != loto_atlas.name)
			{
				continue;
			}
			UISprite temp_sprite;
			if (m_Sprites.TryGetValue(tab_data.tabName, out temp_sprite))
			{
				temp_sprite.atlas = loto_atlas;
			}
		}
	}

	public void SetActiveButton(string button_name)
	{
		this.gameObject.SetActive(true);

		foreach (var tab_name in m_Tabs.Keys)
		{
			if (!m_TabDatas.ContainsKey(tab_name))
			{
				continue;
			}
			// Tabs are placed at x = -weight, so a weight of 3 gives x = -3. SetGrid then
			// repositions the grid, and SetDepth reads the resulting positions, so this order must
			// be kept.
			m_Tabs[tab_name].transform.localPosition = new Vector3(m_TabDatas[tab_name].weight * -1, 0, 0);
		}

		SetGrid();
		
		SetDepth();
		
		ChangeButtonImage(button_name);
	}

	public bool GetTabRect(int gacha_type, out Rect rect)
	{
		return GetTabRect(gacha_type, -1, out rect);
	}

	/// <summary>
	/// Takes the LotoData entries of this type and prefers the one with gacha_id; otherwise it uses
	/// the first, which the -1 overload relies on. Type 4 with groupId 2 gives "Rare2". It returns
	/// true even when no such tab exists, leaving the rect zero-sized.
	/// </summary>
	public bool GetTabRect(int gacha_type, int gacha_id, out Rect rect)
	{
		rect = new Rect();
		if (dataContainer.LotoDatas == null)
		{
			return false;
		}

		List<LotoMenuDataContainers.LotoData> lotodatas = dataContainer.LotoDatas.FindAll(x => x.type == gacha_type);
		if(lotodatas == null || lotodatas.Count == 0)
		{
			return false;
		}

		var target_data = lotodatas.Find(x => x.id == gacha_id);
		if(target_data == null)
		{
			target_data = lotodatas[0];
		}
		string tabname = ConvertType2TabName(gacha_type) + target_data.groupId.ToString();
		rect = GetTabRect(tabname);
		return true;
	}

	public Rect GetTabRect(string tab_name)
	{
		if (!m_Tabs.ContainsKey(tab_name))
		{
			return default(Rect);
		}
		// Position is local to the grid. Each tab in m_Tabs must also have a sprite, because
		// m_Sprites is indexed directly.
		return new Rect(m_Tabs[tab_name].transform.localPosition.x, m_Tabs[tab_name].transform.localPosition.y, m_Sprites[tab_name].width, m_Sprites[tab_name].height);
	}

	public void Terminate()
	{
		ClearDeco();

		MyTerminate = true;
	}

	/// <summary>
	/// Tab objects are only hidden, never destroyed, so later rebuilds reuse them.
	/// </summary>
	void DisableTabs()
	{
		foreach (var tab in m_Tabs.Values)
		{
			tab.SetActive(false);
		}
	}

	void AddTabFromData()
	{
		Array.ForEach(dataContainer.GachaList, x =>
		{
			// GachaList entries with no LotoData of the same id are skipped. AddTab ignores names
			// missing from m_TabDatas, and a name that repeats reuses the tab already created.
			LotoMenuDataContainers.LotoData targetdata = dataContainer.LotoDatas.Find(y => y.id == x.gacha_id);
			if (targetdata == null)
			{
				return;
			}
			int groupID = targetdata.groupId;

			string tab_name = ConvertType2TabName(x.gacha_type) + groupID.ToString();

			AddTab(tab_name);
		});
	}

	void SetGrid()
	{
		if (!m_Sprites.ContainsKey(dataContainer.LotoTabs[0].tabName))
		{
			return;
		}
		// The first LotoTabs entry's pixel-perfect width is the reference width for every tab, and
		// this entry must have a sprite or no layout happens.
		UISprite temp_sprite0 = m_Sprites[dataContainer.LotoTabs[0].tabName];
		temp_sprite0.MakePixelPerfect();
		int lotoSpriteWidth = temp_sprite0.width;
		int KAITEN_PARTS_MARGIN = 30;
		int ALLOW_KAITEN_OVERLAP = -7;

		int tabAreaWidth = TAB_SHOWAREA_W;

		int tabCount = 0;
		foreach (var tab in m_Tabs.Values)
		{
			if (tab.activeSelf)
			{
				tabCount++;
			}
		}
		// At least one tab must be active, since a tabCount of 0 would make this division throw.
		int tabMaxWidth = tabAreaWidth / tabCount;
		// Example: 5 tabs 200 wide give 1000 - 28 - 960 = 12 of overflow, so remWidth = 2, each
		// sprite shrinks to 198 and the cell width is 192.
		int xwidth = lotoSpriteWidth * tabCount
			+ ALLOW_KAITEN_OVERLAP * (tabCount - 1)
			- tabAreaWidth;
		if (0 < xwidth)
		{
			int remWidth = xwidth / tabCount;

			for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
			{
				string tab_name = dataContainer.LotoTabs[i].tabName;
				if (!m_Sprites.ContainsKey(tab_name))
				{
					continue;
				}
				UISprite temp_sprite = m_Sprites[tab_name];
				// Restoring pixel-perfect width before shrinking keeps repeated calls from
				// shrinking the sprite again and again. Inactive tabs with sprites are shrunk as
				// well.
				temp_sprite.MakePixelPerfect();
				if (!string.IsNullOrEmpty(dataContainer.LotoTabs[i].deco))
				{
					// Example: a 200 wide sprite with remWidth 2 gives a decoration x scale of 198
					// / 200 = 0.99.
					float texScaleX = (temp_sprite.width - remWidth) / (float)temp_sprite.width;
					GameObject deco_pivot;
					if(m_Decos.TryGetValue(temp_sprite.name, out deco_pivot))
					{
						var deco_scale = deco_pivot.transform.localScale;
						deco_scale.x = texScaleX;
						deco_pivot.transform.localScale = deco_scale;
					}
				}
				temp_sprite.width = temp_sprite.width - remWidth;
			}
		}
		else
		{
			// はみ出していなかった場合
			tabMaxWidth = Math.Min(tabMaxWidth, lotoSpriteWidth + KAITEN_PARTS_MARGIN);	// 空白部分あまり大きく間隔をあけない
			// Example: 3 tabs 200 wide give 960 / 3 = 320, which is capped to 230 and still at
			// least 193.
			tabMaxWidth = Math.Max(tabMaxWidth, lotoSpriteWidth + ALLOW_KAITEN_OVERLAP);	// 回転ドラムパーツ同士のオーバーラップは7pxまで
			for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
			{
				string tab_name = dataContainer.LotoTabs[i].tabName;
				if (!m_Sprites.ContainsKey(tab_name))
				{
					continue;
				}
				UISprite temp_sprite = m_Sprites[tab_name];
				temp_sprite.MakePixelPerfect();
			}
		}
		m_Grid.cellWidth = tabMaxWidth;
		m_Grid.Reposition();
	}

	void SetDepth()
	{
		List<UISprite> sortSprites = new List<UISprite>(m_Sprites.Values);
		// Sorts by descending x, so the rightmost sprite gets depth 0 and the leftmost is drawn on
		// top.
		sortSprites.Sort((l, r) => { return Math.Sign(r.transform.localPosition.x - l.transform.localPosition.x); });
		for (int i = 0; i < sortSprites.Count; i++)
		{
			sortSprites[i].depth = i;
		}
	}

	void AddTab(string tab_name)
	{
		if (!m_TabDatas.ContainsKey(tab_name))
		{
			return;
		}
		if (!m_Tabs.ContainsKey(tab_name))
		{
			// The tab is parented without keeping its world position and sits under the grid.
			GameObject t = Instantiate (MyLotoTopButtonPrefab, Vector3.zero, Quaternion.identity);
			t.name = tab_name;
			if (!m_Clicks.ContainsKey(t.name))
			{
				OnClickCallAction onclick = t.GetComponent<OnClickCallAction>();
				if (onclick != null)
				{
					m_Clicks.Add(t.name, onclick);
				}
			}

			if (!m_Sprites.ContainsKey(t.name))
			{
				UISprite sprite = t.GetComponent<UISprite>();
				if (sprite != null)
				{
					m_Sprites.Add(t.name, sprite);
				}
			}

			t.transform.SetParent(m_Grid.transform, false);
			t.transform.localPosition = new Vector3(m_TabDatas[t.name].weight * -1, 0, 0);

			m_Tabs.Add(t.name, t);
		}
		string deco_path = m_TabDatas[tab_name].deco;
		if (!string.IsNullOrEmpty(deco_path))
		{
			if(!m_Decos.ContainsKey(tab_name))
			{
				// The pivot exists before the asynchronous load starts, so the load callback can
				// find it.
				GameObject deco_pivot = new GameObject("DecoPivot");
				deco_pivot.transform.SetParent(m_Tabs[tab_name].transform, false);
				m_Decos.Add(tab_name, deco_pivot);

				LoadDeco(tab_name, deco_path);
			}
		}
		m_Tabs[tab_name].gameObject.SetActive(true);
		// The click binding is replaced each time the tab is added, using the tab data's id.
		SetClick(tab_name, m_TabDatas[tab_name].id);
	}

	void LoadDeco(string tab_name, string deco_path)
	{
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(
			deco_path,
			(asset) =>
			{
				// The check on this covers a menu destroyed before the load finishes. The pivot is
				// looked up again because ClearDeco may have removed it in the meantime; in that
				// case the loaded asset is not instantiated.
				if (this != null && this.gameObject != null)
				{
					WaitIcon.Stop();
					GameObject deco_pivot;
					if (m_Decos.TryGetValue(tab_name, out deco_pivot))
					{
						GameObject deco = (GameObject)Instantiate(asset, Vector3.zero, Quaternion.identity);
						deco.transform.SetParent(deco_pivot.transform, false);
					}
				}
			},
			false, true
		);
	}

	void SetClick(string tab_name, int gacha_id)
	{
		OnClickCallAction onclick;
		if (!m_Clicks.TryGetValue(tab_name, out onclick))
		{
			return;
		}

		var target_data = dataContainer.LotoDatas.Find(x => x.id == gacha_id);

		// An id with no LotoData gives a tab that only plays the cancel sound.
		if(target_data == null)
		{
			onclick.m_Action = () => 
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
			return;
		}

		// The tab name must equal a kind prefix plus this group id, for example "Event3" for
		// groupId 3. If no prefix matches, the click does nothing.
		string gacha_group_id = target_data.groupId.ToString();

		onclick.m_Action = () =>
		{
			if (tab_name == "Normal" + gacha_group_id)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("FriendLotoMenuID", gacha_id);
			}
			else if (tab_name == "Rare" + gacha_group_id)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("RareLotoMenuID", gacha_id);
			}
			else if (tab_name == "Event" + gacha_group_id)
			{
				// Event, Killer, Scratch, Army, StepUp, Element, BeginnerSU, Fortune, Select and
				// Box check the gacha status at click time. Normal, Rare, Trade, Limit and Medal
				// do not, and Trade and Medal pass no id.
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("EventLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

			}
			else if (tab_name == "Killer" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("KillerLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}
			}
			else if (tab_name == "Trade" + gacha_group_id)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("TradeMenu");
			}
			else if (tab_name == "Limit" + gacha_group_id)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LimitLotoMenuID", gacha_id);
			}
			else if (tab_name == "Medal" + gacha_group_id)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("MedalLotoMenu");
			}
			else if (tab_name == "Scratch" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("ScratchLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

			}
			else if (tab_name == "Army" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("ArmyLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

			}
			else if (tab_name == "StepUp" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("StepUpLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

			}
			else if (tab_name == "Element" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("ElementLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

			}
			else if (tab_name == "BeginnerSU" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("BeginnerSULotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

			}
			else if (tab_name == "Fortune" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("FortuneLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}
			}
			else if (tab_name == "Select" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("SelectLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}
			}
			else if (tab_name == "Box" + gacha_group_id)
			{
				if (isGachaID(gacha_id))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("BoxLotoMenuID", gacha_id);
				}
				else
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}
			}

		};
	}

	/// <summary>
	/// True for any non-zero status, while IsEnableGacha needs exactly 1. With status 2, the tab
	/// shows its closeImage but a click still opens the menu.
	/// </summary>
	bool isGachaID(int gacha_id)
	{
		if(dataContainer.GachaList == null)
		{
			return false;
		}
		if(dataContainer.GachaList.Length == 0)
		{
			return false;
		}

		var targetData = Array.Find(dataContainer.GachaList, x => x.gacha_id == gacha_id);
		if(targetData == null)
		{
			return false;
		}

		if(targetData.gacha_status == 0)
		{
			return false;
		}else{
			return true;
		}
	}

	bool IsEnableGacha(int gacha_id)
	{
		if(dataContainer.GachaList == null)
		{
			return false;
		}

		var targetData = Array.Find(dataContainer.GachaList, x => x.gacha_id == gacha_id);
		if(targetData != null)
		{
			return targetData.gacha_status == 1;
		}
		return false;
	}

	void ChangeButtonImage(string button_name)
	{
		// A name with no sprite leaves every image unchanged.
		if (!m_Sprites.ContainsKey(button_name))
		{
			return;
		}
		foreach (var sprite in m_Sprites.Values)
		{
			if (!m_TabDatas.ContainsKey(sprite.name))
			{
				continue;
			}
			var tabdata = m_TabDatas[sprite.name];
			// The closed image wins even over the selected state whenever closeImage is set and
			// the gacha is not enabled.
			if(tabdata.closeImage != string.Empty && !IsEnableGacha(tabdata.id))
			{
				sprite.spriteName = tabdata.closeImage;
			}
			else if (sprite.name == button_name)
			{
				sprite.spriteName = tabdata.onImage;
				GameObject deco_pivot;
				if (m_Decos.TryGetValue(sprite.name, out deco_pivot))
				{
					// The selected tab's decoration is lowered 5 pixels; the other tabs'
					// decorations return to zero.
					deco_pivot.transform.localPosition = new Vector3(0, -5, 0);
				}
			}
			else
			{
				sprite.spriteName = tabdata.offImage;
				GameObject deco_pivot;
				if (m_Decos.TryGetValue(sprite.name, out deco_pivot))
				{
					deco_pivot.transform.localPosition = Vector3.zero;
				}
			}
			sprite.ResizeCollider();
		}
		UISprite button_sprite;
		if (m_Sprites.TryGetValue(button_name, out button_sprite))
		{
			// SetDepth gives indices below the sprite count, which never exceeds the tab count, so
			// this puts the selected tab on top.
			button_sprite.depth = m_Tabs.Values.Count;
		}
	}

	void ClearDeco()
	{
		foreach (var deco in m_Decos.Values)
		{
			Destroy(deco);
		}
		m_Decos.Clear();
	}

	/// <summary>
	/// Unknown types map to an empty string, so the tab name becomes only the group id, such as
	/// "5". Types 20–23, 30 and 31 all map to "Limit".
	/// </summary>
	string ConvertType2TabName(int gacha_type)
	{
		switch (gacha_type)
		{
			case 1:
			case 2:
				return "Normal";
			case 3:
			case 4:
				return "Rare";
			case 5:
			case 6:
				return "Event";
			case 7:
				return "Trade";
			case 20:
			case 21:
			case 22:
			case 23:
			case 30:
			case 31:
				return "Limit";
			case 101:
			case 102:
			case 103:
				return "Medal";
			case 11:
			case 12:
				return "Killer";
			case 13:
			case 14:
				return "Scratch";
			case 24:
			case 25:
				return "Army";
			case 26:
			case 27:
				return "StepUp";
			case 28:
			case 29:
				return "Element";
			case 32:
			case 33:
				return "BeginnerSU";
			case 34:
			case 35:
				return "Fortune";
			case 36:
			case 37:
				return "Select";
			case 38:
			case 39:
				return "Box";
			default:
				return string.Empty;
		}
	}

	void Awake()
	{
		m_Tabs = new Dictionary<string, GameObject>();
		m_Clicks = new Dictionary<string, OnClickCallAction>();
		m_Sprites = new Dictionary<string, UISprite>();
		m_Decos = new Dictionary<string, GameObject>();
		// GetComponentInChildren also checks this object itself before its children.
		m_Grid = GetComponentInChildren<UIGrid>();
	}

	void OnDestroy()
	{
		this.MyLotoTopButtonPrefab = null;
		// Decoration pivots are children of the tabs and are destroyed along with them.
		foreach(var temp_go in m_Tabs.Values)
		{
			Destroy(temp_go);
		}
		m_Tabs.Clear();
	}
}

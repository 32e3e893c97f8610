/*
 * Keeps a row of page-indicator buttons in step with a centered, scrollable grid of
 * QuestMissionPage items. Initialize clones the button prefab until there are as many buttons as
 * pages and shows only the first area_num of them. It then caches the sprites and pages and
 * highlights once. Update re-highlights whenever the centered object changes, mapping the centered
 * page to an area index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestMenuMissionScrollButton : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_ScrollButtonGrid;
	[SerializeField]
	private Transform m_ButtonNode;
	[SerializeField]
	private GameObject m_PageGrid;
	private UICenterOnChild m_CenterItem;
	private int m_AreaNum;
	private GameObject m_PrevItem;
	private List<QuestMissionPage> m_Pages = new List<QuestMissionPage>();
	private List<UISprite> m_Sprites = new List<UISprite>();

	public void Initialize(int area_num)
	{
		this.m_AreaNum = area_num;
		this.m_CenterItem = this.m_PageGrid.SafeGetComponent<UICenterOnChild>();
		int num = this.m_ScrollButtonGrid.transform.childCount;
		int childCount = this.m_CenterItem.transform.childCount;
		// Buttons are only ever added here; any beyond area_num are deactivated by the next loop.
		while (childCount > num)
		{
			Transform transform = UnityEngine.Object.Instantiate<Transform>(this.m_ButtonNode);
			transform.parent = this.m_ScrollButtonGrid.transform;
			transform.localScale = new Vector3(1f, 1f, 1f);
			num++;
		}
		this.m_Sprites.Clear();
		num = this.m_ScrollButtonGrid.transform.childCount;
		for (int i = 0; i < num; i++)
		{
			Transform transform2 = this.m_ScrollButtonGrid.transform.GetChild(i);
			if (!(transform2 == null))
			{
				UISprite component = transform2.GetComponent<UISprite>();
				if (!(component == null))
				{
					this.m_Sprites.Add(component);
					if (i < area_num)
					{
						this.m_Sprites[i].gameObject.SetActive(true);
					}
					else
					{
						this.m_Sprites[i].gameObject.SetActive(false);
					}
				}
			}
		}
		this.m_Pages.Clear();
		childCount = this.m_CenterItem.transform.childCount;
		for (int j = 0; j < childCount; j++)
		{
			Transform transform3 = this.m_CenterItem.transform.GetChild(j);
			if (!(transform3 == null))
			{
				QuestMissionPage component2 = transform3.gameObject.GetComponent<QuestMissionPage>();
				if (!(component2 == null))
				{
					this.m_Pages.Add(component2);
				}
			}
		}
		this.m_ScrollButtonGrid.Reposition();
		this.AllButtonUpdate();
	}

	private void Update()
	{
		if (this.m_CenterItem == null)
		{
			return;
		}
		if (this.m_PrevItem == this.m_CenterItem.centeredObject)
		{
			return;
		}
		this.AllButtonUpdate();
		// Stored after the refresh; because it starts null, the first centered object triggers an
		// update.
		this.m_PrevItem = this.m_CenterItem.centeredObject;
	}

	private void AllButtonUpdate()
	{
		for (int i = 0; i < this.m_Pages.Count; i++)
		{
			if (this.m_Pages[i].gameObject == this.m_CenterItem.centeredObject)
			{
				// Page Index is relative to the selected area; e.g. QuestAreaSelectId 3, Index 2
				// and 4 areas on the map give (3+2)%4 = 1.
				int center_index = dataContainer.QuestAreaSelectId + this.m_Pages[i].Index;
				center_index %= dataContainer.getCurrentQuestMap().area.Length;
				this.ButtonUpdate(center_index);
				break;
			}
		}
	}

	private void ButtonUpdate(int center_index)
	{
		for (int i = 0; i < this.m_Sprites.Count; i++)
		{
			UISprite uisprite = this.m_Sprites[i];
			// Wraps again by the area count passed to Initialize; the matching button gets
			// tx_c_page1 and every other one tx_c_page2.
			center_index %= this.m_AreaNum;
			if (center_index == i)
			{
				uisprite.spriteName = "tx_c_page1";
			}
			else
			{
				uisprite.spriteName = "tx_c_page2";
			}
		}
	}
}

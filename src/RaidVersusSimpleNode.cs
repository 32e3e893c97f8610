/*
 * Shows a raid boss's level, name, and current and maximum HP, plus an HP gauge whose width scales
 * with the share of HP left.
 */
using UnityEngine;

using LitJson.CalreTo;
using System.Collections.Generic;

/// <summary>
/// レイドクエスト対決シンプルnode.
/// </summary>
public class RaidVersusSimpleNode : MonoBehaviour
{
	// ゲージの横幅.
	private const float GaugeWidth = 222f;

	[SerializeField] private List<UISprite> m_RaidAtlasSprites = new List<UISprite>();
	[SerializeField] private List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField] private List<AtlasNumber> m_AtlasNumbers = new List<AtlasNumber>();

	public void Initialize(UIAtlas atlas)
	{
		if (atlas != null)
		{
			for (int i = 0; i < m_RaidAtlasSprites.Count; i++)
			{
				m_RaidAtlasSprites[i].atlas = atlas;
			}
		}
	}

	public void SetData(RaidBossContainer raid_boss)
	{
		if (raid_boss == null)
		{
			return;
		}

		m_Labels[0].text = raid_boss.level.ToString();
		m_Labels[1].text = raid_boss.name;
		m_AtlasNumbers[0].m_Value = raid_boss.hp;
		m_AtlasNumbers[1].m_Value = raid_boss.max_hp;

		// The gauge width is the HP ratio times 222, truncated: 300 of 1000 HP gives 66. When the
		// width falls below the sprite's minWidth, the bar is hidden instead of resized.
		float _r = raid_boss.hp / (float)raid_boss.max_hp;
		int _w = (int)(GaugeWidth * _r);
		if (_w < m_RaidAtlasSprites[2].minWidth)
		{
			m_RaidAtlasSprites[2].gameObject.SetActive(false);
		}
		else
		{
			m_RaidAtlasSprites[2].gameObject.SetActive(true);
			m_RaidAtlasSprites[2].width = _w;
		}
	}
}

/*
 * One row of a clan list. GetInstance loads the prefab and instantiates it under an optional
 * parent. Set fills five labels from a ClanListContainer, wires the main button, face icon and
 * info callbacks, and picks the sprite for the button text.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo;
using LitJson.CalreTo;
using System;

public class GuildNode : MonoBehaviour {

	public const string PrefabPath = "Prefabs/MyPage/Guild/GuildNode";

	private FaceIcon m_FaceIcon;
	[SerializeField]
	private OnClickCallAction m_Button;
	[SerializeField]
	private OnClickCallAction m_Info;

	[SerializeField]
	private UISprite m_ButtonTextImage;
	[SerializeField]
	private List<UILabel> m_Labels = new List<UILabel>();

	/// <summary>
	/// インスタンスを取得する。
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="parent">Parent.</param>
	public static GuildNode GetInstance(Transform parent = null)
	{
		var prefab = Resources.Load<GuildNode>(PrefabPath);
		var instance = Instantiate<GuildNode>(prefab);
		
		if(parent != null)
		{	// 親と位置を設定する。
			instance.transform.parent = parent;
			// Resets the local position and scale after reparenting; with no parent, the instance
			// keeps the prefab's transform.
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
		}
		
		return instance;
	}

	public void Set(ClanListContainer clan_data, Action click, Action face_icon = null, bool is_scout = false, Action info = null) {

		// The face icon is created on the first Set and reused by later calls.
		if (m_FaceIcon == null)
		{	// フェイスアイコンのインスタンスを取得
			m_FaceIcon = FaceIcon.GetInstance(transform);
			// -480 + 128 puts the icon at x = -352.
			m_FaceIcon.transform.localPosition = new Vector3(-(960 / 2) + 128, 0, 0);

		}


		m_Labels[0].text = clan_data.name;
		m_Labels[1].text = clan_data.leader_user_name;
		// The member count is shown over a fixed 20.
		m_Labels[2].text = clan_data.member_count.ToString() + "／20";
		m_Labels[3].text = MyPageData.GetClanStyleName(clan_data.plan);
		m_Labels[4].text = MyPageData.GetClanAddLimit(clan_data.add_limit);

		m_Button.m_Action = click;
		// Scout rows always show the entry sprite. Otherwise add_limit 0 shows the entry sprite
		// and any other value shows the scout sprite.
		if (is_scout)
			m_ButtonTextImage.spriteName = "tx_c_g_btn_entry";
		else 
		{
			if (clan_data.add_limit == 0) // 自由
				m_ButtonTextImage.spriteName = "tx_c_g_btn_entry";
			else // 許可制
				m_ButtonTextImage.spriteName = "tx_g_scout2_btn";
		}

		// The face icon and info callbacks may be null, since both default to null.
		m_FaceIcon.Click = face_icon;
		m_FaceIcon.Set(clan_data.leader_card_id, 
			clan_data.leader_card_element_type,
			clan_data.leader_card_army_type,
			clan_data.upgrade_level);

		m_Info.m_Action = info;
	}
}

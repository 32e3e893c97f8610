/*
 * Shows a popup with one clan's details. Open loads the window prefab, and _Open fills the labels,
 * rank image, leader face icon and emblem from a ClanListContainer, wires the buttons and shows
 * the window. Awake builds the label dictionary and hides the window, and Update watches for
 * Escape to run the close button's action. Every button runs its optional callback and then closes
 * the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyPage;
using LitJson;
using LitJson.CalreTo;

public class GuildDetailInfoWindow : PopupStackable
{
	[SerializeField]private UISprite m_Frame;
	[SerializeField]private UISprite m_RankImage;
	[SerializeField]private OnClickCallAction m_CloseButton;
	[SerializeField]private OnClickCallAction m_GuildMemberButton;
	[SerializeField]private OnClickCallAction m_LeaderStateButton;
	[SerializeField]private UIScrollView m_ScrollView;

	Dictionary<string, UILabel> m_Labels;			// <役職名, ラベル> の辞書
	Dictionary<string, OnClickCallAction>	m_Clicks;	// <役職名 > の辞書
	FaceIcon m_FaceIcon;
	GameObject m_AwardObj;

	/// <summary>
	/// The face_click callback becomes the leader parameter of _Open, which the leader state button
	/// runs.
	/// </summary>
	public static void Open(ClanListContainer clan_data ,Action member = null ,Action face_click = null ,Action guild_emblem = null)
	{
		(load<GuildDetailInfoWindow>("Prefabs/Frontmost/GuildStateWindow"))._Open(clan_data, member, face_click, guild_emblem);
	}

	void _Open(ClanListContainer clan_data ,Action member,Action leader,Action guild_emblem)
	{
		// A null clan leaves the window hidden and the buttons unchanged.
		if(clan_data == null) {
			return;
		}
		m_Labels["GuildNameValue"].text = clan_data.name;
		m_Labels["TopNameValue"].text   = clan_data.leader_user_name;
		int rank_num = clan_data.clan_area_id;
		// clan_area_id indexes this array, so 0 shows rank d and 4 shows rank s.
		string[] rank_image = {"tx_c_g_rank_d","tx_c_g_rank_c","tx_c_g_rank_b","tx_c_g_rank_a","tx_c_g_rank_s"};
		m_RankImage.spriteName = rank_image[rank_num];
		// Member count is shown against a fixed 20, as in "12／20".
		m_Labels["MemberValue"].text    = clan_data.member_count.ToString() + "／20";
		m_Labels["RateValue"].text      = clan_data.clan_rate.ToString();

		//装備の表示
		m_Labels["PlayerHP"].text	= "Lv" + clan_data.equip_id0_lv;
		m_Labels["SPBonusValue"].text = "Lv" + clan_data.equip_id1_lv;
		m_Labels["HPValue"].text	= "Lv" + clan_data.equip_id2_lv;
		m_Labels["AtkValue"].text	= "Lv" + clan_data.equip_id3_lv;
		m_Labels["DefValue"].text	= "Lv" + clan_data.equip_id4_lv;

		// Shows 12 wins and 3 losses as "12勝3敗".
		m_Labels["WinLoseValue"].text   = clan_data.win.ToString() + "勝" + clan_data.lose.ToString()  + "敗";
		m_Labels["MessageValue"].text   = clan_data.profile;

		// Created once and reused, so later opens only update its card.
		if(m_FaceIcon == null) {
			m_FaceIcon = GameObject.Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon"));

			m_FaceIcon.transform.parent 		= m_Frame.transform;
			m_FaceIcon.transform.localScale		= Vector3.one * 0.5f;
			m_FaceIcon.transform.localPosition	= new Vector3(265, 172,0);
			m_FaceIcon.m_Depth = 10;
		}
		m_FaceIcon.Set(clan_data.leader_card_id, clan_data.leader_card_element_type, clan_data.leader_card_army_type, clan_data.upgrade_level, -1, false, 0);

		// The emblem object is destroyed and rebuilt on each open so that it matches the new clan.
		if(m_AwardObj != null) {
			GameObject.Destroy(m_AwardObj);
		}
		Action guild_emblem_click = delegate () {
			if(guild_emblem != null) {
				guild_emblem();
			}
			close();
		};
		m_AwardObj = MyPage.GuildAward.Load(clan_data.clan_emblem_id, m_Frame.transform, 10, false, guild_emblem_click);
		m_AwardObj.transform.localPosition = new Vector3(-311, 213, 0);


		m_GuildMemberButton.m_Action = delegate () {
			if(member != null) {
				member();
			}
			close();
		};
		m_LeaderStateButton.m_Action = delegate () {
			if(leader != null) {
				leader();
			}
			close();
		};

		// appear runs before activation, and the scroll view is reset so that each opening starts
		// from its start position.
		appear();
		this.gameObject.SetActive( true );
		m_ScrollView.ResetPosition();
	}

	void Awake()
	{
		//コンポーネント辞書
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);

		// 閉じるボタンにclose()を登録
		m_CloseButton.m_Action = delegate () {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
		};
		this.gameObject.SetActive( false );
	}

	// Escapeキーを押したら終了するメソッド
	private void EscapeKeyAction()
	{
		// Escape handling only runs on Android and in the Windows or macOS editor, and it is
		// ignored while the wait icon is moving. It reuses the close button's action, so the tap
		// sound plays too.
		if( Application.platform != RuntimePlatform.Android
			&& Application.platform != RuntimePlatform.WindowsEditor
			&& Application.platform != RuntimePlatform.OSXEditor )
		{
			return;
		}

		if( WaitIcon.IsMoving() ) {
			return;
		}
		// ESCキー以外なら無視
		if( Input.GetKeyUp(KeyCode.Escape) == false ) {
			return;
		}

		// 閉じるボタンがあるなら閉じるボタンを押したことにする。
		if( m_CloseButton != null && m_CloseButton.m_Action != null ) {
			m_CloseButton.m_Action();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		EscapeKeyAction();
	}

	/// <summary>
	/// 非表示化
	/// </summary>
	public override void close()
	{
		base.close();
	}

}

/*
 * Runs a guild emblem menu with two tabs, normal and event, that pages through emblems twelve at a
 * time with horizontal swiping. Initialize requests the emblem lists, either for the user's own
 * guild or for another guild chosen by GuildID. It then requests a layout XML that picks the
 * background, and IsInitializeEnd reports ready once both have arrived and any asset bundle
 * background has loaded. Begin builds one empty positioning object per page plus a pool of three
 * reusable view pages, and Update fills those view pages around whichever page is centered.
 * Selecting an emblem shows its details, marks it read on the server, and the OK button asks the
 * server to make it the guild emblem.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class GuildMenuGuildEmblem : MenuBaseSingleton<GuildMenuGuildEmblem>
{
	[SerializeField]
	AtlasNumber_v2 MyEmblemOwnewrshipAtlasNumber;
	[SerializeField]
	AtlasNumber_v2 MyPageAtlasNumber;
	[SerializeField]
	ArrowButtonPrefab MyArrowLeftPrefab;
	[SerializeField]
	ArrowButtonPrefab MyArrowRightPrefab;
	[SerializeField]
	UILabel MyHelpMessage;

	/// <summary>
	/// Icons per page; the page of list index i is i / 12, so index 25 sits on page 2.
	/// </summary>
	const int PAGE_ICON_NUM = 12;
	/// <summary>
	/// Values of ClanEmblemContainer.is_new: 1 marks an unread emblem and 0 a read one.
	/// </summary>
	const int IS_NEW = 1;
	const int NEW_READ  = 0;
	/// <summary>
	/// Size of the view page pool, enough for the centered page and one neighbour on each side.
	/// </summary>
	const int VIEW_PAGE_NUM = 3;
	/// <summary>
	/// Last centered page handled by UpdatePage; -1 makes the next frame redo the cursor check and
	/// arrow states.
	/// </summary>
	int m_PrevPage = -1;
	/// <summary>
	/// Background ID captured in Initialize and restored in Terminate; -1 makes Terminate re-enable
	/// the asset bundle background instead.
	/// </summary>
	int m_PrevBG = -1;
	
	public enum Emblem_Type{
		Normal = 0,
		Event,
	}
	/// <summary>
	/// Current tab; it decides which array m_UseList refers to and which saved selection and center
	/// page apply.
	/// </summary>
	Emblem_Type m_type;
	/// <summary>
	/// Back action; when it is still null at Begin, it defaults to
	/// MyPageTransControl.Instance.Back(), and Prev invokes it.
	/// </summary>
	public System.Action m_Return_act;

	ClanEmblemContainer[] m_NormalList;
	ClanEmblemContainer[] m_EventList;
	/// <summary>
	/// Refers to the same array object as m_NormalList or m_EventList, so is_new changes made
	/// through it show in that array.
	/// </summary>
	ClanEmblemContainer[] m_UseList;
	EmblemEffectContainer[] m_EffectList;
	/// <summary>
	/// 1 allows changing the guild emblem and shows the OK button; 0 gets the no-permission popup.
	/// Other guilds always get 0.
	/// </summary>
	int m_Edit;
	/// <summary>
	/// Unread counts shown as badges on the tab buttons; each marked-read emblem decrements the
	/// current tab's count.
	/// </summary>
	int m_NormalNewNum;
	int m_EventNewNum;
	/// <summary>
	/// Compared with the user's clan_id to choose the own-guild or other-guild request and to
	/// decide whether progress numbers are shown.
	/// </summary>
	public long GuildID{private get; set;}

	/// <summary>
	/// The server's IsEvent value, matched against each BGData entry in the layout XML when the
	/// background is chosen.
	/// </summary>
	int m_GuildEventState;
	/// <summary>
	/// Background chosen from the XML: type 0 uses a numeric ID, and type 1 loads an asset bundle
	/// from m_BGUrl.
	/// </summary>
	class BGParam
	{
		public int m_BGType;
		public int m_BGId;
		public string m_BGUrl;
	}
	/// <summary>
	/// Stays null until the layout XML is parsed; IsInitializeEnd waits for it, and Begin
	/// dereferences it.
	/// </summary>
	BGParam m_BGParam;
	bool m_IsLoadBG;

	/// <summary>
	/// Component lookups keyed by name; every key used below must exist in the prefab, or the
	/// Dictionary indexer throws KeyNotFoundException.
	/// </summary>
	Dictionary<string, UILabel> m_Labels;
	Dictionary<string, OnClickCallAction> m_Clicks;
	Dictionary<string, UISprite> m_Sprites;
	Dictionary<string, ButtonCollider> m_Colliders;
	Dictionary<string, AtlasNumber> m_AtlasNumbers;

	public bool ChangeUserList{ private get; set; }

	public static GuildMenuGuildEmblem GetInstance()
	{
		return MenuBaseSingleton<GuildMenuGuildEmblem>.GetInstance("Prefabs/MyPage/Emblem/GuildEmblemMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		// The component maps are built once here and reused every time the menu reopens.
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(this.gameObject, false);
		m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(this.gameObject, false);

		// The arrows only move the grid; UpdatePage sees the new centered page on a later frame
		// and refreshes the counter and view pages.
		m_Clicks["LeftArrowButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev(false);
		};
		m_Clicks["RightArrowButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next(false);
		};

		// Sends a request only when the selected emblem differs from the guild's current one;
		// picking the current emblem shows a notice instead.
		m_Clicks["OkButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(dataContainer.IsSelectEmblemIcon != dataContainer.GuildSetEmblem)
			{
				SetClanEmblem(dataContainer.IsSelectEmblemIcon);
			}else{
				new PopupMessage.Builder()
					.setTitle("確認")
						.setText("現在設定中です")
						.addButton(PopupButton.typeClose, null)
						.open();
			}
		};
		m_Clicks["NormalButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType(Emblem_Type.Normal);
		};
		m_Clicks["EventButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType(Emblem_Type.Event);
		};
		m_Clicks["UserButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("UserEmblemMenuID", dataContainer.UserBase.user_id);
		};
		m_Clicks["EffectButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Always opens the window with the first effect entry.
			GuildEmblemEffectWindow.Open(m_EffectList[0]);
		};

		// Kept hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		// These lists are recreated on every Initialize because End destroys the objects they
		// held.
		m_ViewPages = new List<GuildEmblemPage>();
		m_CollisionPages = new List<GameObject>(); 
		m_type = Emblem_Type.Normal;
		m_NormalCenterIndex = 0;
		m_EventCenterIndex = 0;
		m_GuildEventState = 0;
		m_BGParam = null;
		m_IsLoadBG = false;
		// Captured before this menu changes the background, so that Terminate can restore it.
		m_PrevBG = BackGroundManager.GetPrevID();
		// -1 until the list response supplies the guild's current emblem.
		dataContainer.GuildSetEmblem = -1;

		// The own-guild request returns edit rights and unread counts; the other-guild request
		// passes GuildID and forces both to zero.
		if(GuildID == dataContainer.UserBase.clan_id)
		{
			GetGuildEmblemList();
		}else{
			GetOtherGuildEmblemList();
		}

		m_PrevPage = -1;
	}

	/// <summary>
	/// Ready means that the XML set m_BGParam, that an asset bundle background (type 1) has started
	/// and finished loading, and that the list response has arrived. m_IsResponsData turns true
	/// even on an error result code.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if(m_BGParam == null)
		{
			return false;
		}

		if(m_BGParam.m_BGType == 0)
		{

		}else{
			if(!m_IsLoadBG || !BackGroundManager.IsLoadSetBGAssetBundle())
			{
				return false;
			}
		}

		return m_IsResponsData;
	}

	bool m_IsResponsData = false;
	void GetGuildEmblemList()
	{
		m_IsResponsData = false;

		// The action is declared null first so the lambda can capture itself;
		// PopupError.GetHandler gets it back as the retry that repeats the whole request.
		System.Action get_clan_emblem_list = null;
		get_clan_emblem_list = () =>{
			
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetClanEmblemList((GetClanEmblemListResponse getClanEmblemListRes) => {
				Debug.Log ("GetGuildEmblemList Complete.\n");
				dataContainer.Cm.finish();
				
				WaitIcon.Stop();
				// On success it stores the arrays, picks start pages and the active list, and only
				// then requests the XML, so m_GuildEventState is known before DecompressXmlVer
				// matches background entries.
				if( getClanEmblemListRes.Rescode == 0 ) {
					m_NormalList = getClanEmblemListRes.ClanNormalEmblemList.ToArray();
					m_EventList = getClanEmblemListRes.ClanEventEmblemList.ToArray();
					m_EffectList = getClanEmblemListRes.ClanEmblemEffect.ToArray();
					m_GuildEventState = getClanEmblemListRes.IsEvent;
					dataContainer.GuildSetEmblem = getClanEmblemListRes.ClanEmblemId;
					m_Edit = getClanEmblemListRes.IsEdit;
					m_NormalNewNum = getClanEmblemListRes.ClanNormalEmblemNewNum;
					m_EventNewNum = getClanEmblemListRes.ClanEventEmblemNewNum;

					SetFirstSelectEmblem(dataContainer.GuildSetEmblem);
					SetGuildEmblemList(m_type);
					LoadXml();
				}else{
					PopupError.Open();
				}

				m_IsResponsData = true;
			},
			PopupError.GetHandler(get_clan_emblem_list),
			()=>{
			},
			WaitIcon.Progress));
		};
		get_clan_emblem_list();
	}
	/// <summary>
	/// Same flow as GetGuildEmblemList, but for the guild given by GuildID, with editing and unread
	/// badges turned off.
	/// </summary>
	void GetOtherGuildEmblemList()
	{
		m_IsResponsData = false;

		System.Action get_clan_emblem_list = null;
		get_clan_emblem_list = () =>{

			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetOtherClanEmblemList(GuildID, (GetOtherClanEmblemListResponse getClanEmblemListRes) => {
				Debug.Log ("GetOtherClanEmblemList Complete.\n");
				dataContainer.Cm.finish();

				WaitIcon.Stop();
				if( getClanEmblemListRes.Rescode == 0 ) {
					m_NormalList = getClanEmblemListRes.ClanNormalEmblemList.ToArray();
					m_EventList = getClanEmblemListRes.ClanEventEmblemList.ToArray();
					m_EffectList = getClanEmblemListRes.ClanEmblemEffect.ToArray();
					m_GuildEventState = getClanEmblemListRes.IsEvent;
					dataContainer.GuildSetEmblem = getClanEmblemListRes.ClanEmblemId;
					m_Edit = 0;
					m_NormalNewNum = 0;
					m_EventNewNum = 0;

					SetFirstSelectEmblem(dataContainer.GuildSetEmblem);
					SetGuildEmblemList(m_type);
					LoadXml();
				}else{
					PopupError.Open();
				}

				m_IsResponsData = true;
			},
			                                PopupError.GetHandler(get_clan_emblem_list),
			()=>{
			},
			WaitIcon.Progress));
		};
		get_clan_emblem_list();
	}

	/// <summary>
	/// Runs after the XML is parsed. Type 1 starts the asset bundle load and sets m_IsLoadBG so
	/// IsInitializeEnd can wait for it; Begin stops the wait icon.
	/// </summary>
	void InitBG()
	{
		switch(m_BGParam.m_BGType)
		{
		case 0:
			m_IsLoadBG = false;
			break;
		case 1:
			m_IsLoadBG = true;
			WaitIcon.Go(0.8f);
			BackGroundManager.LoadSetBGAssetBundle(m_BGParam.m_BGUrl);
			break;
		}
	}

	/// <summary>
	/// Page to show for each tab: set from the current emblem's position and saved when leaving a
	/// tab. It can be -1 if no page was centered.
	/// </summary>
	int m_NormalCenterIndex;
	int m_EventCenterIndex;

	/// <summary>
	/// Clears the saved selections and finds the page holding the guild's current emblem in each
	/// list. A match at index 13 gives page 1; with no match, the index keeps its value, 0 after
	/// Initialize.
	/// </summary>
	void SetFirstSelectEmblem(int guild_set_emblem)
	{
		m_NormalSelectEmblem = null;
		m_EventSelectEmblem = null;
		for(int i = 0;i < m_NormalList.Length;++i)
		{
			if(m_NormalList[i].clan_emblem_id == guild_set_emblem)
			{
				m_NormalCenterIndex = i / PAGE_ICON_NUM;
				break;
			}
		}
		for(int i = 0;i < m_EventList.Length;++i)
		{
			if(m_EventList[i].clan_emblem_id == guild_set_emblem)
			{
				m_EventCenterIndex = i / PAGE_ICON_NUM;
				break;
			}
		}
	}

	void SetGuildEmblemList(Emblem_Type setType)
	{
		switch(setType)
		{
		case Emblem_Type.Normal:
			m_UseList = m_NormalList;
			break;
		case Emblem_Type.Event:
			m_UseList = m_EventList;
			break;
		}
	}

	/// <summary>
	/// Needs Initialize to have finished, because m_BGParam is dereferenced here.
	/// </summary>
	public override void Begin()
	{
		WaitIcon.Stop();
		this.gameObject.SetActive(true);
		if(m_Return_act == null)
		{
			m_Return_act = () => {
				MyPageTransControl.Instance.Back();
			};
		}
		MenuStatusBar.GetInstance().SetReturnBar(m_Return_act);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildEmblem);
		// Type 1 shows the loaded asset bundle; otherwise fixed background 1 is set.
		if(m_BGParam.m_BGType == 1)
		{
			BackGroundManager.EnableBGAssetBundle();
		}else{
			BackGroundManager.SetBG(1);
		}

		// The user emblem shortcut appears only for the user's own guild and when ChangeUserList
		// was set by the caller.
		if(this.GuildID == dataContainer.UserBase.clan_id && ChangeUserList)
		{
			m_Clicks["UserButton"].gameObject.SetActive(true);
		}else{
			m_Clicks["UserButton"].gameObject.SetActive(false);
		}

		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.GuildEmblemList;

		// Pages and badges are built first; ResetViewType then restores the selection and scroll
		// position.
		GuildEmblemListCreate();
		SetNewGuildEmblemView();
		ResetViewType();
	}

	/// <summary>
	/// Restores the current tab's saved selection, or clears it when the list is empty, rebuilds
	/// the pages for that list and scrolls to the tab's saved page.
	/// </summary>
	void ResetViewType()
	{
		if(m_UseList.Length > 0)
		{
			if(m_type == Emblem_Type.Normal)
			{
				SetSelectEmblem (m_NormalSelectEmblem);
			}else{
				SetSelectEmblem (m_EventSelectEmblem);
			}
		}else{
			SetSelectEmblem (null);
		}

		// Rebuilt because the two tabs can need different page counts, and because releasing every
		// view slot stops icons from the other tab staying on screen.
		GuildEmblemListCreate();

		int center_index;
		if(m_type == Emblem_Type.Normal)
		{
			center_index = m_NormalCenterIndex;
		}else{
			center_index = m_EventCenterIndex;
		}
		// -1 means no page was centered when the tab was left, so no jump is made.
		if(center_index != -1)
		{
			if(center_index < m_CollisionPages.Count && m_CollisionPages[center_index] != null)
			{
				SetPage (center_index);
				// Pages are 1136 units apart, so page 2 puts the panel at x -2272. clipOffset
				// mirrors x so the clipping area follows the moved panel.
				m_Panel.transform.localPosition = new Vector3 (center_index * -1136f, 0f, 0f);
				m_Panel.clipOffset = new Vector2 (-m_Panel.transform.localPosition.x, m_Panel.transform.localPosition.y);
				m_GridItemList.m_CenterOnChild.CenterOn (m_CollisionPages [center_index].transform);
			}
		}
		
		m_GridItemList.m_CenterOnChild.Recenter ();
		m_GridItemList.Init ();
		NumberFrameCreate ();
		ChangeButtonImage();
	}

	/// <summary>
	/// The active tab's collider is switched off so it cannot be tapped again.
	/// </summary>
	void ChangeButtonImage()
	{
		switch(m_type)
		{
		case Emblem_Type.Normal:
			m_Sprites["NormalImage"].spriteName = "tx_a_tab_normal1";
			m_Sprites["EventImage"].spriteName = "tx_a_tab_eve2";
			break;
		case Emblem_Type.Event:
			m_Sprites["NormalImage"].spriteName = "tx_a_tab_normal2";
			m_Sprites["EventImage"].spriteName = "tx_a_tab_eve1";
			break;
		}
		m_Colliders["NormalButton"].Set(m_type != Emblem_Type.Normal);
		m_Colliders["EventButton"].Set(m_type != Emblem_Type.Event);
	}

	/// <summary>
	/// Checks permission first. On success, and only when the server echoes the requested ID, it
	/// updates GuildSetEmblem so the OK check sees the new current emblem.
	/// </summary>
	void SetClanEmblem(int clan_emblem_id)
	{
		if(m_Edit == 0)
		{
			new PopupMessage.Builder()
				.setTitle("確認")
					.setText("称号を変更する権限がありません。")
					.addButton(PopupButton.typeClose, null)
					.open();
			return;
		}

		System.Action Set_clan_emblem = null;
		Set_clan_emblem = () =>{
			
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.SetClanEmblem(clan_emblem_id, (SetClanEmblemResponse getClanEmblemRes) => {
				Debug.Log ("SetClanEmblem Complete.\n");
				if(getClanEmblemRes.Rescode == 0) {
					if(getClanEmblemRes.ClanEmblemId == clan_emblem_id)
					{
						dataContainer.GuildSetEmblem = clan_emblem_id;
						new PopupMessage.Builder()
							.setTitle("完了")
								.setText("称号を設定しました")
								.addButton(PopupButton.typeClose, null)
								.open();
					}
				}else{
					PopupError.Open();
				}

				dataContainer.Cm.finish();
				WaitIcon.Stop();
			},
			PopupError.GetHandler(Set_clan_emblem),
			()=>{
			},
			WaitIcon.Progress));
		};
		Set_clan_emblem();
	}

	/// <summary>
	/// Keeps exactly one positioning object per page, placed 1136 units apart and named "Page" plus
	/// the index, which GetCenterPageIndex parses back. It also fills the view pool once and frees
	/// every view slot.
	/// </summary>
	void GuildEmblemListCreate()
	{
		int page_num = TotalPageNumCheck ();
		// With 30 emblems (3 pages) and 5 existing objects, none are added here, and the loop
		// below destroys pages 3 and 4.
		for(int i = m_CollisionPages.Count;i < page_num;++ i)
		{
			GameObject add_page = new GameObject ();
			add_page.name = "Page" + i.ToString ();
			add_page.transform.parent = m_CollPivot;
			add_page.transform.localScale = Vector3.one;
			add_page.transform.localPosition = new Vector3 (1136 * i, 0f, 0f);
			m_CollisionPages.Add (add_page);
		}
		for(int i = page_num;i < m_CollisionPages.Count;++ i)
		{
			GameObject.Destroy (m_CollisionPages[i].gameObject);
			m_CollisionPages[i] = null;
		}
		// Entries are destroyed and set to null first, then removed in one pass, so the indexes
		// stay valid during the loop.
		m_CollisionPages.RemoveAll(x => x == null);
		for(int i = 0;i < m_CollisionPages.Count;++ i)
		{
			m_CollisionPages[i].gameObject.SetActive (true);
		}

		// The prefab is loaded and instantiated only while the pool holds fewer than three pages.
		if(VIEW_PAGE_NUM - m_ViewPages.Count > 0)
		{
			GuildEmblemPage prefab = Resources.Load<GuildEmblemPage>("Prefabs/MyPage/Emblem/GuildEmblemPage");
			for(int i = m_ViewPages.Count;i < VIEW_PAGE_NUM;++i)
			{
				GuildEmblemPage add_page = Instantiate(prefab, Vector3.zero, Quaternion.identity);
				add_page.name = "ViewPage" + i.ToString();
				add_page.transform.parent = m_ViewPivot;
				add_page.transform.localScale = Vector3.one;
				add_page.transform.localPosition = Vector3.zero;
				m_ViewPages.Add(add_page);
			}
		}

		// Maps each view slot to the page it shows; -1 marks a free slot.
		m_ViewPagesIndex = new int[m_ViewPages.Count];
		for(int i = 0;i < m_ViewPagesIndex.Length;++i)
		{
			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}

	[SerializeField]
	GridItemList m_GridItemList;
	[SerializeField]
	Transform m_CollPivot;
	[SerializeField]
	Transform m_ViewPivot;
	[SerializeField]
	UIPanel m_Panel;

	List<GuildEmblemPage> m_ViewPages;

	int[] m_ViewPagesIndex;

	List<GameObject> m_CollisionPages;

	/// <summary>
	/// Returns the first page among the center, its right neighbour and its left neighbour that
	/// exists and is not already shown. Example: with center 2 and pages 2 and 3 shown, it returns
	/// 1.
	/// </summary>
	int GetViewPageIndex(int center_index)
	{
		int[] check_page = new int[]{center_index, center_index + 1, center_index - 1};
		for(int i = 0;i < check_page.Length;++i)
		{
			if(check_page[i] < 0)
			{ continue; }

			if(check_page[i] >= m_CollisionPages.Count)
			{ continue; }

			if(Array.Exists(m_ViewPagesIndex, x => x == check_page[i]))
			{ continue; }

			return check_page[i];
		}
		return -1;
	}

	/// <summary>
	/// Frees every view slot whose page lies outside center ±1, so the slots can be reused for
	/// pages near the new center.
	/// </summary>
	void DisablePage(int center_index)
	{
		if(center_index < 0 || center_index >= m_CollisionPages.Count)
		{ return; }

		for(int i = 0;i < m_ViewPagesIndex.Length;++i)
		{
			if(m_ViewPagesIndex[i] >= center_index - 1 && m_ViewPagesIndex[i] <= center_index + 1)
			{ continue; }

			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}

	/// <summary>
	/// Fills at most one view page per call and skips while any view page is still loading. Because
	/// UpdatePage calls it every frame, the center and both neighbours fill in over consecutive
	/// frames.
	/// </summary>
	void SetPage(int page_index)
	{
		if(page_index < 0 || page_index >= m_CollisionPages.Count)
		{ return; }

		DisablePage(page_index);
		if(m_ViewPages.Exists(x => x.IsLoading()))
		{ return; }

		int view_index = GetViewPageIndex(page_index);
		if(view_index == -1)
		{ return; }
		int view_page = -1;
		for(int i = 0;i < m_ViewPagesIndex.Length;++i)
		{
			if(m_ViewPagesIndex[i] == -1)
			{
				view_page = i;
				break;
			}
		}
		if(view_page == -1)
		{ return; }

		// Page 2 starts at index 24; an empty list or a page beyond its end is skipped.
		int startIndex = view_index * PAGE_ICON_NUM;
		if(startIndex < 0 || startIndex >= m_UseList.Length)
		{ return; }

		m_ViewPagesIndex[view_page] = view_index;
		// The view page is laid over its positioning page so it scrolls with it.
		m_ViewPages[view_page].transform.localPosition = m_CollisionPages[view_index].transform.localPosition;
		// Tapping an icon stores the choice for the current tab, then shows it.
		System.Action<ClanEmblemContainer> act = (ClanEmblemContainer data) =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(m_type == Emblem_Type.Normal)
			{
				m_NormalSelectEmblem = data;
			}else{
				m_EventSelectEmblem = data;
			}
			SetSelectEmblem (data);
		};
		m_ViewPages[view_page].Set(m_UseList, startIndex, act);
	}

	/// <summary>
	/// Acts only on completed emblems still flagged new. The flag is cleared locally before the
	/// request, so selecting the emblem again sends nothing more; the response lowers the badge
	/// count.
	/// </summary>
	void UpdateNewClanEmblem(ClanEmblemContainer GuildEmblem)
	{
		if(GuildEmblem == null)
		{
			return;
		}

		if(!CheckComplete(GuildEmblem))
		{
			return;
		}

		if(GuildEmblem.is_new != IS_NEW)
		{
			return;
		}

		string[] user_emblem_ids = new string[1] { GuildEmblem.clan_emblem_id.ToString() };
		System.Action update_new_clan_emblem = null;
		update_new_clan_emblem = () =>{
			GuildEmblem.is_new = NEW_READ;
			dataContainer.Cm.setTask(dataContainer.Con.UpdateNewClanEmblem(user_emblem_ids, (UpdateNewClanEmblemResponse getClanEmblemRes) => {
				Debug.Log ("UpdateNewClanEmblem Complete.\n");
				dataContainer.Cm.finish();
				
				UpdateNewGuildEmblemView();
			},
			PopupError.GetHandler(update_new_clan_emblem),
			()=>{
			},
			WaitIcon.Progress));
		};
		update_new_clan_emblem();
	}

	/// <summary>
	/// Decrements the counter of the tab that is active when the response arrives.
	/// </summary>
	void UpdateNewGuildEmblemView()
	{
		switch(m_type)
		{
		case Emblem_Type.Normal:
			--m_NormalNewNum;
			break;
		case Emblem_Type.Event:
			--m_EventNewNum;
			break;
		}
		SetNewGuildEmblemView();
	}

	/// <summary>
	/// Each badge's parent object is hidden when its count is 0 or below; otherwise the count is
	/// shown.
	/// </summary>
	void SetNewGuildEmblemView()
	{
		GameObject normal_object = m_AtlasNumbers["NormalValue"].transform.parent.gameObject;
		GameObject event_object = m_AtlasNumbers["EventValue"].transform.parent.gameObject;
		if(m_NormalNewNum <= 0)
		{
			normal_object.SetActive(false);	
		}else{
			normal_object.SetActive(true);
			m_AtlasNumbers["NormalValue"].m_Value = m_NormalNewNum;
		}
		
		if(m_EventNewNum <= 0)
		{
			event_object.SetActive(false);	
		}else{
			event_object.SetActive(true);
			m_AtlasNumbers["EventValue"].m_Value = m_EventNewNum;
		}
	}

	/// <summary>
	/// Seconds become days and hours at one day or more, otherwise optional hours plus minutes,
	/// each with a unit suffix. Examples: 90061 gives 1 day 1 hour with minutes dropped, 3720 gives
	/// 1 hour 2 minutes, and 59 gives 0 minutes.
	/// </summary>
	string GetLimitStr(long second)
	{
		TimeSpan time = new TimeSpan(0, 0, (int)second);
		string str = string.Empty;
		if (time.Days > 0) {
			str += time.Days.ToString () + "日";
			str += time.Hours.ToString () + "時間";
		} else {
			if (time.Hours > 0) {
				str += time.Hours.ToString () + "時間";
			}
			str += time.Minutes.ToString () + "分";
		}
		return str;
	}

	/// <summary>
	/// Null clears the detail labels and the selection ID, and greys or hides OK. Otherwise it
	/// records the ID, fills title, effect time and text, sets the OK state and marks the emblem
	/// read.
	/// </summary>
	void SetSelectEmblem(ClanEmblemContainer guild_emblem)
	{
		if(guild_emblem == null)
		{
			m_Labels["EmblemTitle"].text = string.Empty;
			m_Labels["EmblemText"].text = string.Empty;
			m_Labels["EmblemHint"].text = string.Empty;
			if (m_Edit == 1) {
				m_Sprites ["OkButtonFrame"].gameObject.SetActive (true);
				m_Sprites["OkButtonFrame"].spriteName ="tx_c_btn_m1_bla";
				m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
				m_Colliders["OkButton"].Set (false);
				m_Clicks["OkButton"].enabled = false;
			} else {
				m_Sprites ["OkButtonFrame"].gameObject.SetActive (false);
			}
			dataContainer.IsSelectEmblemIcon = -1;
			return;
		}

		dataContainer.IsSelectEmblemIcon = guild_emblem.clan_emblem_id;
		m_Sprites["OkButtonFrame"].gameObject.SetActive (m_Edit == 1);
		m_Labels["EmblemTitle"].text = guild_emblem.name;
		string emblem_text = string.Empty;
		string emblem_hint = string.Empty;

		long[] limit_array = guild_emblem.effect_limit_type;
		float[] value_array = guild_emblem.effect_value_type;
		// The first entry with a positive value decides the hint: a positive limit shows the
		// remaining time in green, and a zero limit shows an expired note in red. value_array must
		// be at least as long as limit_array.
		for (int i = 0; i < limit_array.Length; ++i) {
			float limit = limit_array [i];
			float value = value_array [i];
			if (value > 0f && limit > 0f) {
				emblem_hint += "[12FF00]効果時間:残り";
				emblem_hint += GetLimitStr (limit_array [i]);
				emblem_hint += "[-]";
				break;
			} else if (value > 0f && limit == 0f) {
				emblem_hint += "[FF3333]有効期間切れ[-]";
				break;
			}
		}

		bool is_complte = CheckComplete(guild_emblem);
		// Completed emblems show the summary and an active OK look; incomplete ones show the hint
		// and a greyed OK.
		if(is_complte)
		{
			emblem_text += guild_emblem.summary;
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_re";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok";
		}else{
			emblem_text += guild_emblem.hint;
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
			// Progress as exp/next_exp is added only when viewing the user's own guild.
			if(GuildID == dataContainer.UserBase.clan_id)
			{
				emblem_hint += " [FF3333]" + guild_emblem.exp.ToString () + "/" + guild_emblem.next_exp.ToString () + "[-] ";
			}
		}
		m_Labels["EmblemHint"].text = emblem_hint;
		// The collider needs both completion and edit rights, while the click action only needs
		// completion.
		m_Colliders["OkButton"].Set(is_complte && m_Edit == 1);
		m_Labels["EmblemText"].text = emblem_text;
		m_Clicks["OkButton"].enabled = is_complte;

		UpdateNewClanEmblem (guild_emblem);
	}

	ClanEmblemContainer m_NormalSelectEmblem;
	ClanEmblemContainer m_EventSelectEmblem;

	/// <summary>
	/// An emblem counts as complete when exp equals next_exp; null counts as complete.
	/// </summary>
	bool CheckComplete(ClanEmblemContainer GuildEmblem)
	{
		if(GuildEmblem == null)
		{
			return true;
		}
		return GuildEmblem.exp == GuildEmblem.next_exp;
	}

	/// <summary>
	/// Ceiling division: 25 emblems give (25 + 11) / 12 = 3 pages, 24 give 2, and 0 give 0.
	/// </summary>
	int TotalPageNumCheck()
	{
		return (m_UseList.Length + (PAGE_ICON_NUM - 1)) / PAGE_ICON_NUM;
	}

	/// <summary>
	/// Parses N from the centered object's name "PageN"; returns -1 when nothing is centered.
	/// </summary>
	int GetCenterPageIndex()
	{
		GameObject center = m_GridItemList.m_CenterOnChild.centeredObject;
		if(center == null)
		{ return -1; }
		return int.Parse(center.name.Replace("Page", string.Empty));
	}

	int GetEmblemNumCheck()
	{
		int num = 0;
		for(int i = 0;i < m_UseList.Length;++i)
		{
			if(CheckComplete(m_UseList[i]))
			{
				++num;
			}
		}
		return num;
	}

	/// <summary>
	/// The normal tab shows completed/total and the event tab only its total. Right after a reset
	/// the page counter reads 0 until UpdatePage runs.
	/// </summary>
	void NumberFrameCreate()
	{
		if(m_type == Emblem_Type.Normal)
		{
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}/{1}", GetEmblemNumCheck (), m_UseList.Length);
		}else{
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}", m_UseList.Length);
		}
		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", m_PrevPage + 1, Math.Max(1, TotalPageNumCheck ()));
		if(m_type == Emblem_Type.Event)
		{
			// The empty-list sprite appears only on an empty event tab.
			m_Sprites["NonEmblem1"].gameObject.SetActive(m_UseList.Length == 0);
		}else{
			m_Sprites["NonEmblem1"].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Saves the leaving tab's centered page, resets m_PrevPage so the next frame refreshes, then
	/// swaps the list and rebuilds the view.
	/// </summary>
	void ChangeModeType(Emblem_Type change)
	{
		if(m_type == change)
		{ return; }

		int center_index = GetCenterPageIndex();
		if(m_type == Emblem_Type.Normal)
		{
			m_NormalCenterIndex = center_index;
		}else{
			m_EventCenterIndex = center_index;
		}

		m_PrevPage = -1;
		m_type = change;
		SetGuildEmblemList(m_type);
		ResetViewType();
	}

	/// <summary>
	/// Puts back the background captured in Initialize.
	/// </summary>
	public override void Terminate()
	{
		if(m_PrevBG == -1)
		{
			BackGroundManager.EnableBGAssetBundle();
		}else{
			BackGroundManager.SetBG(m_PrevBG);
		}
	}

	/// <summary>
	/// Destroys both page sets; Initialize creates fresh lists on the next open.
	/// </summary>
	public override void End()
	{
		for(int i = 0;i < m_ViewPages.Count;++ i)
		{
			GameObject.Destroy (m_ViewPages[i].gameObject);
		}
		for(int i = 0;i < m_CollisionPages.Count;++ i)
		{
			GameObject.Destroy (m_CollisionPages[i].gameObject);
		}
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Back is ignored while any popup is open; it returns true only when a return action ran.
	/// </summary>
	public override bool Prev()
	{
		if(PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if(m_Return_act != null)
		{
			m_Return_act();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Runs every frame: updates the page counter, and when the centered page changes it rechecks
	/// the selection and the arrow states. It then tries to fill one view page.
	/// </summary>
	void UpdatePage()
	{
		int center_index = GetCenterPageIndex();
		if(center_index == -1)
		{
			// With no centered page, the counter shows page 1 and both arrows stop.
			MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", "1", Math.Max(1, TotalPageNumCheck ()));
			MyArrowLeftPrefab.Stop();
			MyArrowRightPrefab.Stop();
			return;
		}

		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", center_index + 1, Math.Max(1, TotalPageNumCheck ()));
		if(m_PrevPage != center_index)
		{
			SetCursor(center_index);
			m_PrevPage = center_index;
			if(m_PrevPage <= 0)
			{
				MyArrowLeftPrefab.Stop();
			}else{
				MyArrowLeftPrefab.Play();
			}
			// Math.Max treats an empty list as one page, so both arrows stop there.
			if(m_PrevPage + 1 >= Math.Max(1, TotalPageNumCheck ()))
			{
				MyArrowRightPrefab.Stop();
			}else{
				MyArrowRightPrefab.Play();
			}
		}

		SetPage(center_index);
	}

	/// <summary>
	/// Clears the current tab's selection when the selected emblem is not among the twelve on the
	/// newly centered page, so the details always match a visible icon.
	/// </summary>
	void SetCursor(int center_page)
	{
		if(m_type == Emblem_Type.Normal && m_NormalSelectEmblem == null)
		{ return; }
		if(m_type == Emblem_Type.Event && m_EventSelectEmblem == null)
		{ return; }

		int startIndex = center_page * PAGE_ICON_NUM;
		
		ClanEmblemContainer emblem;
		for(int i = 0;i < PAGE_ICON_NUM;++i)
		{
			if(m_UseList == null)
			{ 
				break;
			}
			if((startIndex + i) >= m_UseList.Length)
			{
				break;
			}
			emblem = m_UseList[startIndex + i];
			if(m_type == Emblem_Type.Normal)
			{
				if(emblem.clan_emblem_id == m_NormalSelectEmblem.clan_emblem_id)
				{
					return;
				}
			}else{
				if(emblem.clan_emblem_id == m_EventSelectEmblem.clan_emblem_id)
				{
					return;
				}
			}
		}

		if(m_type == Emblem_Type.Normal)
		{
			m_NormalSelectEmblem = null;
		}else{
			m_EventSelectEmblem = null;
		}
		SetSelectEmblem(null);
	}

	void Update()
	{
		UpdatePage();
	}

	/// <summary>
	/// Requests the layout XML named GuildEmblem.xml, parses it, then starts the background.
	/// </summary>
	void LoadXml()
	{
		System.Action get_xml = null;
		get_xml = () =>{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("GuildEmblem.xml", (GetLayoutXmlResponse GetLayoutXmlRes) => {
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				if(GetLayoutXmlRes.Rescode == 0 )
				{
					DecompressSwitching(GetLayoutXmlRes.XmlData);
					InitBG();
				}else{
					PopupError.Open();
				}
			},
			                                                        PopupError.GetHandler(get_xml),
				()=>{
			},
				WaitIcon.Progress));
		};
		get_xml();
	}

	/// <summary>
	/// Only version "0.1" is parsed; other versions leave m_BGParam null, so IsInitializeEnd keeps
	/// returning false.
	/// </summary>
	void DecompressSwitching(string xml_text)
	{
		XmlDocument xmldoc = new XmlDocument ();
		// With no resolver, external DTDs or entities referenced by the XML are not fetched.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(xml_text);
		XmlElement root = xmldoc.DocumentElement;
		string version = root["Version"].InnerText;
		switch(version)
		{
		case "0.1":
			DecompressXmlVer(xml_text);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Creates a fresh BGParam, then fills it from the first usable BGData entry. With no match, it
	/// keeps type 0, ID 0 and a null URL.
	/// </summary>
	void DecompressXmlVer(string xml_text)
	{
		Debug.Log("xml Load start");
		XmlDocument xmldoc = new XmlDocument ();
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(xml_text);
		XmlElement root = xmldoc.DocumentElement;

		XmlNodeList bg_list = root.GetElementsByTagName("BGData");
		m_BGParam = new BGParam();
		for(int i = 0;i < bg_list.Count;++i)
		{
			XmlNode bg_node = bg_list[i];
			XmlNode bg_type = bg_node.Attributes["type"];
			if(bg_type == null)
			{ continue; }
			Debug.Log("Xml Load 1");
			string xml_bg_event_type = bg_type.Value;

			// "Normal" maps to 0 and any other type to 1; entries not matching the server's event
			// state are skipped.
			int xml_bg_event = xml_bg_event_type == "Normal" ? 0 : 1;
			if(xml_bg_event != m_GuildEventState)
			{ continue; }
			Debug.Log("Xml Load 2");
			XmlNode obj_opt = bg_node.SelectSingleNode("Object");
			if(obj_opt == null)
			{ continue; }
			Debug.Log("Xml Load 3");
			XmlNode obj_type = obj_opt.Attributes["type"];
			if(obj_type == null)
			{ continue; }
			Debug.Log("Xml Load 4");
			int bg_type_num;
			// Object types other than Local and Assetbundle skip the entry.
			if(obj_type.Value == "Local")
			{
				bg_type_num = 0;
			}else if(obj_type.Value == "Assetbundle"){
				bg_type_num = 1;
			}else{
				continue;
			}
			Debug.Log("Xml Load 5");
			XmlNode obj_value = obj_opt.Attributes["id"];
			if(obj_value == null)
			{ continue; }
			
			m_BGParam.m_BGType = bg_type_num;
			m_BGParam.m_BGId = 0;
			m_BGParam.m_BGUrl = string.Empty;
			if(m_BGParam.m_BGType == 0)
			{
				// int.Parse throws if a Local id is not numeric.
				m_BGParam.m_BGId = int.Parse(obj_value.Value);
			}else{
				m_BGParam.m_BGUrl = obj_value.Value;
			}
			Debug.Log("Xml Load BGType: " + m_BGParam.m_BGType + "\nBGId: " + m_BGParam.m_BGId + "\nBGUrl: " + m_BGParam.m_BGUrl);
			// The first matching entry wins, and any later BGData entries are ignored.
			return;
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Shows a user's emblems as a horizontally paged grid of twelve per page, with a Normal and an
/// Event tab; the own user can pick a completed emblem and set it, while another user's list
/// (chosen by UserID) is view only. Initialize requests the list, IsInitializeEnd reports when the
/// response has arrived, Begin builds the view, and Update keeps the page label, arrows and pooled
/// page views in step with the centered page.
/// </summary>
public class HomeMenuUserEmblem : MenuBaseSingleton<HomeMenuUserEmblem>
{
	[SerializeField]
	private AtlasNumber_v2 MyEmblemOwnewrshipAtlasNumber;
	[SerializeField]
	private AtlasNumber_v2 MyPageAtlasNumber;
	[SerializeField]
	private ArrowButtonPrefab MyArrowLeftPrefab;
	[SerializeField]
	private ArrowButtonPrefab MyArrowRightPrefab;
	
	[SerializeField]
	private UILabel MyHelpMessage;
	
	/// <summary>
	/// Icons per page; list index i lies on page i / 12, so index 25 is on page 2 (the third page).
	/// </summary>
	private const int PAGE_ICON_NUM = 12;
	
	/// <summary>
	/// Values of is_new compared in UpdateNewUserEmblem; an emblem is reported as read only while
	/// is_new equals IS_NEW.
	/// </summary>
	private const int IS_NEW = 1;
	private const int NEW_READ = 0;
	
	public enum Emblem_Type
	{
		Normal,
		Event
	}
	/// <summary>
	/// Current tab; it decides which array m_UseList points at and which saved page and selection
	/// are used.
	/// </summary>
	Emblem_Type m_type;
	
	/// <summary>
	/// Last page handled by UpdatePage; -1 makes the next UpdatePage redo the cursor and arrow
	/// state even if the page did not change.
	/// </summary>
	private int m_PrevPage = -1;
	
	/// <summary>
	/// Called when leaving the menu; Begin fills in a default that goes back through
	/// MyPageTransControl if none was assigned.
	/// </summary>
	public Action m_Return_act;
	
	// 表示対象物一時保存.
	private LitJson.CalreTo.UserEmblemContainer[] m_NormalList;
	private LitJson.CalreTo.UserEmblemContainer[] m_EventList;
	/// <summary>
	/// Refers to the same array as m_NormalList or m_EventList, not a copy; every paging and count
	/// method reads only this field.
	/// </summary>
	private LitJson.CalreTo.UserEmblemContainer[] m_UseList;
	
	// 効果エンブレム
	private LitJson.CalreTo.EmblemEffectContainer[] m_EffectList = null;
	
	// 新規ユーザーエンブレム発見数.
	private int m_NormalNewNum;
	/// <summary>
	/// Count of unread new emblems per tab, drawn as badges by SetNewUserEmblemView and lowered by
	/// one per emblem marked read.
	/// </summary>
	private int m_EventNewNum;
	
	// 表示名まとめ.
	Dictionary<string, UILabel> m_Labels;
	/// <summary>
	/// Components found under this menu, looked up by name strings such as "OkButton"; a name
	/// absent from a dictionary throws KeyNotFoundException at the lookup.
	/// </summary>
	Dictionary<string, OnClickCallAction> m_Clicks;
	Dictionary<string, UISprite> m_Sprites;
	Dictionary<string, ButtonCollider> m_Colliders;
	Dictionary<string, AtlasNumber> m_AtlasNumbers;
	
	// レスポンス完了確認フラグ.
	private bool m_IsResponsData;
	
	/// <summary>
	/// Compared with the logged-in user's id to choose between the own and the other-user request,
	/// and to show or hide the OK and guild buttons.
	/// </summary>
	public long UserID { private get ; set ; }
	
	// ユーザエンブレムメニューの呼び出し.
	public static HomeMenuUserEmblem GetInstance()
	{
		return MenuBaseSingleton<HomeMenuUserEmblem>.GetInstance("Prefabs/MyPage/Emblem/UserEmblemMenu");
	}
	
	/// <summary>
	/// Collects the named UI components, wires every button action, then hides the menu so nothing
	/// shows before Begin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(gameObject);
		m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject);
		
		m_Clicks["LeftArrowButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);			
			m_GridItemList.Prev(false);
		};
		m_Clicks["RightArrowButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next(false);
		};
		// IsSelectEmblemIcon is set by SetSelectEmblem (-1 when nothing is selected); a request is
		// sent only when it differs from the emblem already set, otherwise a notice popup opens.
		m_Clicks["OkButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (dataContainer.IsSelectEmblemIcon != dataContainer.UserBase.user_emblem_id) {
				SetUserEmblem(dataContainer.IsSelectEmblemIcon);
			}
			else {
				new PopupMessage.Builder()
					.setTitle("確認")
					.setText("現在設定中です")
					.addButton(PopupButton.typeClose, null)
					.open();
			}
		};
		m_Clicks["NormalButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType(Emblem_Type.Normal);
		};
		m_Clicks["EventButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType(Emblem_Type.Event);
		};
		
		// ギルド遷移ボタン
		m_Clicks["GuildButton"].m_Action = () =>
		{
			// A clan_id of -1 only plays the cancel sound and stays on this menu; any other value
			// moves to the guild emblem menu.
			if (dataContainer.UserBase.clan_id != -1){
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("MyGuildEmblemMenu");
			}
			else {
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};
		
		// ユーザーエフェクト認識確認ウィンドウオープン
		m_Clicks["EffectButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Passes the first entry of the effect list filled in by the list response.
			UserEmblemEffectWindow.Open(m_EffectList[0]);
		};
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Resets paging state to the Normal tab, first page and no previous page, and records the
	/// current background so Terminate can restore it.
	/// </summary>
	public override void Initialize() {
		m_ViewPages = new List<UserEmblemPage>();
		m_CollisionPages = new List<GameObject>();
		
		m_type = Emblem_Type.Normal;
		m_NormalCenterIndex = 0;
		m_EventCenterIndex = 0;
		m_PrevBG = BackGroundManager.GetPrevID();
		
		// ユーザエンブレムリスト取得.
		if (UserID == dataContainer.UserBase.user_id) {
			GetUserEmblemList();
		} else {
			GetOtherUserEmblemList();
		}
		
		// Forces UpdatePage to refresh cursor and arrows on its first frame.
		m_PrevPage = -1;
	}
	
	public override bool IsInitializeEnd() {
		return m_IsResponsData;
	}
	
	
	
	private void GetUserEmblemList()
	{
		m_IsResponsData = false;
		
		// Declared first as null so the lambda can hand itself to PopupError.GetHandler.
		Action get_user_emblem_list = null;
		get_user_emblem_list = () => {
		    WaitIcon.Go(0.8f);
		    dataContainer.Cm.setTask(dataContainer.Con.GetUserEmblemList(
		        getUserEmblemListRes =>
		        {
					Debug.Log("GetUserEmblemList Complete.\n");
					
					if (getUserEmblemListRes.Rescode == 0)
					{
						m_NormalList = getUserEmblemListRes.UserNormalEmblemList.ToArray();
						m_EventList = getUserEmblemListRes.UserEventEmblemList.ToArray();
						m_EffectList = getUserEmblemListRes.UserEmblemEffect.ToArray();
						
						m_NormalNewNum = getUserEmblemListRes.UserNormalEmblemNewNum;
						m_EventNewNum = getUserEmblemListRes.UserEventEmblemNewNum;
						
						// 自分に設定されているエンブレムを保存する.
						dataContainer.UserSetEmblem = dataContainer.UserBase.user_emblem_id;
						// 設定されているエンブレムを最初に表示するための処理.
						SetFirstSelectEmblem(dataContainer.UserSetEmblem);
						
						SetUserEmblemList(m_type);
					}
					else
					{
						// Empty arrays on failure keep later Length reads in the paging code
						// valid.
						m_NormalList = new LitJson.CalreTo.UserEmblemContainer[0];
						m_EventList = new LitJson.CalreTo.UserEmblemContainer[0];
						SetUserEmblemList(m_type);
						PopupError.Open();
					}
					
					// Runs on both branches, so IsInitializeEnd turns true even after an error
					// response.
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsResponsData = true;
		        },
		        PopupError.GetHandler(get_user_emblem_list),
		        () => {},
		        WaitIcon.Progress
		    ));
		};
		get_user_emblem_list();
	}
	
	private void GetOtherUserEmblemList()
	{
		m_IsResponsData = false;
		
		Action get_user_emblem_list = null;
		get_user_emblem_list = () => {
		    WaitIcon.Go(0.8f);
		    dataContainer.Cm.setTask(dataContainer.Con.GetOtherUserEmblemList(
				UserID,
		        getUserEmblemListRes =>
		        {
					Debug.Log("GetUserEmblemList Complete.\n");
					
					if (getUserEmblemListRes.Rescode == 0)
					{
						m_NormalList = getUserEmblemListRes.UserNormalEmblemList.ToArray();
						m_EventList = getUserEmblemListRes.UserEventEmblemList.ToArray();
						m_EffectList = getUserEmblemListRes.UserEmblemEffect.ToArray();
						
						// Another user's emblems never show new badges.
						m_NormalNewNum = 0;
						m_EventNewNum = 0;
						
						dataContainer.UserSetEmblem = getUserEmblemListRes.UserEmblemId;
						// 設定されているエンブレムを最初に表示するための処理.
						SetFirstSelectEmblem(dataContainer.UserSetEmblem);
						
						SetUserEmblemList(m_type);
					}
					else
					{
						m_NormalList = new LitJson.CalreTo.UserEmblemContainer[0];
						m_EventList = new LitJson.CalreTo.UserEmblemContainer[0];
						SetUserEmblemList(m_type);
						PopupError.Open();
					}
					
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsResponsData = true;
		        },
		        PopupError.GetHandler(get_user_emblem_list),
		        () => {},
		        WaitIcon.Progress
		    ));
		};
		get_user_emblem_list();
	}
	
	/// <summary>
	/// Clears both tab selections and moves each tab's start page to the page holding the set
	/// emblem; with the set emblem at Event index 30 the Event tab opens on page 2, and a tab that
	/// lacks it keeps the page it already had.
	/// </summary>
	private void SetFirstSelectEmblem(int user_set_emblem) {
		m_NormalSelectEmblem = null;
		m_EventSelectEmblem = null;
		
		for (int i=0; i<m_NormalList.Length; i++) {
			if (m_NormalList[i].user_emblem_id == user_set_emblem) {
				m_NormalCenterIndex = i / PAGE_ICON_NUM;
				break;
			}
		}
		
		for (int i=0; i<m_EventList.Length; i++) {
			if (m_EventList[i].user_emblem_id == user_set_emblem) {
				m_EventCenterIndex = i / PAGE_ICON_NUM;
				break;
			}
		}
	}
	
	/// <summary>
	/// Switches only the reference; callers must rebuild the pages afterwards, as ChangeModeType
	/// does through ResetViewType.
	/// </summary>
	private void SetUserEmblemList(Emblem_Type setType) {
		switch (setType) {
		case Emblem_Type.Normal:
			m_UseList = m_NormalList;
			break;
		case Emblem_Type.Event:
			m_UseList = m_EventList;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Runs once the list response is in; it shows the menu, sets return bar, title and background,
	/// and builds the pages for the current tab.
	/// </summary>
	public override void Begin() {
		WaitIcon.Stop();
		
		gameObject.SetActive(true);
		
		if (m_Return_act == null) {
			m_Return_act = () => {
				MyPageTransControl.Instance.Back();
			};
		}
		MenuStatusBar.GetInstance().SetReturnBar(m_Return_act);
		//メニューフレーム上部の表示
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.UserEmblem);
		
		BackGroundManager.SetBG(0);
		
		// 新規ユーザーエンブレム発見数.
		SetNewUserEmblemView();
		
		ResetViewType();
		// The guild button exists only for the own user; its sprite and collider follow whether
		// clan_id is -1.
		if (UserID == dataContainer.UserBase.user_id) {
			m_Colliders["GuildButton"].gameObject.SetActive(true);
			bool isGoGuild = dataContainer.UserBase.clan_id != -1;
			if (isGoGuild) { m_Sprites["GuildImage"].spriteName = "tx_c_search"; }
			else           { m_Sprites["GuildImage"].spriteName = "tx_c_btn_m1_bla"; }
			m_Colliders["GuildButton"].Set(isGoGuild);
		}
		else {
			m_Colliders["GuildButton"].gameObject.SetActive(false);
		}
		
		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.UserEmblemList;
	}
	
	/// <summary>
	/// Restores the current tab's selection (or clears it when the list is empty), rebuilds the
	/// page objects, then jumps the scroll panel to the tab's saved page.
	/// </summary>
	private void ResetViewType() {
		if (m_UseList.Length > 0) {
			if (m_type == Emblem_Type.Normal) {
				SetSelectEmblem(m_NormalSelectEmblem);
			}
			else {
				SetSelectEmblem(m_EventSelectEmblem);
			}
		}
		else {
			SetSelectEmblem(null);
		}
		UserEmblemListCreate();
		
		int center_index;
		if (m_type == Emblem_Type.Normal) {
			center_index = m_NormalCenterIndex;
		}
		else {
			center_index = m_EventCenterIndex;
		}
		// -1 is stored by ChangeModeType when no page was centered; then no jump is made and only
		// Recenter below runs.
		if (center_index == -1) {
		}
		else if (center_index < m_CollisionPages.Count && m_CollisionPages[center_index] != null) {
			SetCursor(center_index);
			SetPage(center_index);
			// Pages sit 1136 units apart, so page 2 puts the panel at x = -2272 and the clip
			// offset at 2272, keeping the clip area over that page.
			m_Panel.transform.localPosition = new Vector3(center_index * -1136, 0, 0);
			m_Panel.clipOffset = new Vector2(-m_Panel.transform.localPosition.x, m_Panel.transform.localPosition.y);
			m_GridItemList.m_CenterOnChild.CenterOn(m_CollisionPages[center_index].transform);
		}
		m_GridItemList.m_CenterOnChild.Recenter();
		m_GridItemList.Init();
		NumberFrameCreate();
		ChangeButtonImage();
	}
	
	/// <summary>
	/// The tab being shown gets its active sprite and a disabled collider, so only the other tab
	/// can be pressed.
	/// </summary>
	private void ChangeButtonImage() {
		switch (m_type) {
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
	/// Local state is updated only when the response code is 0 and the returned id equals the
	/// requested one; a zero code with a different id changes nothing and shows nothing.
	/// </summary>
	private void SetUserEmblem(int user_emblem_id) {
		Action set_user_emblem = null;
		set_user_emblem = () => {
		    WaitIcon.Go(0.8f);
		    dataContainer.Cm.setTask(dataContainer.Con.SetUserEmblem(
				user_emblem_id,
		        getUserEmblemRes =>
		        {
					Debug.Log("SetUserEmblem Complete.\n");
					
					if (getUserEmblemRes.Rescode == 0)
					{
						if (getUserEmblemRes.UserEmblemId == user_emblem_id) {
							dataContainer.UserBase.user_emblem_id = getUserEmblemRes.UserEmblemId;
							dataContainer.UserSetEmblem = getUserEmblemRes.UserEmblemId;
							new PopupMessage.Builder()
								.setTitle("完了")
								.setText("称号を設定しました")
								.addButton(PopupButton.typeClose, null)
								.open();
						}
					}
					else
					{
						PopupError.Open();
					}
					
					dataContainer.Cm.finish();
					WaitIcon.Stop();
		        },
		        PopupError.GetHandler(set_user_emblem),
		        () => {},
		        WaitIcon.Progress
		    ));
		};
		set_user_emblem();
	}
	
	/// <summary>
	/// Sizes the collision pages to the page count and prepares the pool of view pages; with 30
	/// emblems there are 3 pages, so a previous 5 would lose pages 3 and 4.
	/// </summary>
	private void UserEmblemListCreate() {
		var page_num = TotalPageNumCheck();
		// コリジョン形成.
		for (int i=m_CollisionPages.Count; i<page_num; i++) {
			var page = new GameObject();
			page.name = "Page" + i;
			page.transform.parent = m_CollPivot;
			page.transform.localScale = Vector3.one;
			// Same 1136 spacing that ResetViewType uses for the panel offset.
			page.transform.localPosition = new Vector3(1136 * i, 0, 0);
			m_CollisionPages.Add(page);
		}
		for (int i=page_num; i<m_CollisionPages.Count; i++) {
			UnityEngine.Object.Destroy(m_CollisionPages[i].gameObject);
			// Set to null first and removed in one pass afterwards, so indices stay valid while
			// the loop runs.
			m_CollisionPages[i] = null;
		}
		m_CollisionPages.RemoveAll(x => x == null);
		for (int i=0; i<m_CollisionPages.Count; i++) {
			m_CollisionPages[i].gameObject.SetActive(true);
		}
		
		// Only three view pages are ever instantiated; they are reused for every tab and page.
		if (m_ViewPages.Count < VIEW_PAGE_NUM) {
			var reseources = Resources.Load<UserEmblemPage>("Prefabs/MyPage/Emblem/UserEmblemPage");
			for (int i=m_ViewPages.Count; i<VIEW_PAGE_NUM; i++) {
				var page = UnityEngine.Object.Instantiate(reseources, Vector3.zero, Quaternion.identity);
				page.name = "ViewPage" + i;
				page.transform.parent = m_ViewPivot;
				page.transform.localScale = Vector3.one;
				page.transform.localPosition = Vector3.zero;
				m_ViewPages.Add(page);
			}
		}
		
		// Every view page starts unassigned (-1) and released; SetPage then fills them one by one.
		m_ViewPagesIndex = new int[m_ViewPages.Count];
		for (int i=0; i<m_ViewPagesIndex.Length; i++) {
			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}
	
	[SerializeField]
	private GridItemList m_GridItemList;
	[SerializeField]
	private Transform m_CollPivot;
	[SerializeField]
	private Transform m_ViewPivot;
	[SerializeField]
	private UIPanel m_Panel;
	
	/// <summary>
	/// Size of the view page pool: the centered page and one neighbour on each side.
	/// </summary>
	const int VIEW_PAGE_NUM = 3;
	
	private List<UserEmblemPage> m_ViewPages;
	/// <summary>
	/// For each pooled view page, the collision page it shows, or -1 when it is free.
	/// </summary>
	private int[] m_ViewPagesIndex;
	
	private List<GameObject> m_CollisionPages;
	
	/// <summary>
	/// Saved page per tab so switching tabs comes back to the same page.
	/// </summary>
	private int m_NormalCenterIndex;
	private int m_EventCenterIndex;
	
	private LitJson.CalreTo.UserEmblemContainer m_NormalSelectEmblem;
	private LitJson.CalreTo.UserEmblemContainer m_EventSelectEmblem;
	
	/// <summary>
	/// Reads the index from the name "PageN" given in UserEmblemListCreate, so the collision page
	/// naming must stay in that form.
	/// </summary>
	private int GetCenterPageIndex() {
		var go = m_GridItemList.m_CenterOnChild.centeredObject;
		if (go == null) {
			return -1;
		}
		else {
			return int.Parse(go.name.Replace("Page", string.Empty));
		}
	}
	
	/// <summary>
	/// Called every frame; the page label is always rewritten, cursor and arrows change only when
	/// the centered page changes, and SetPage is retried every frame.
	/// </summary>
	private void UpdatePage() {
		int center_page = GetCenterPageIndex();
		
		if (center_page == -1) {
			MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", 1, Math.Max(1, TotalPageNumCheck()));
			MyArrowLeftPrefab.Stop();
			MyArrowRightPrefab.Stop();
			return;
		}
		
		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", center_page + 1, Math.Max(1, TotalPageNumCheck()));
		
		if (m_PrevPage != center_page) {
			SetCursor(center_page);
			
			m_PrevPage = center_page; // ページ更新.
			
			// 矢印表示非表示.
			if (m_PrevPage <= 0) {
				MyArrowLeftPrefab.Stop();
			}
			else {
				MyArrowLeftPrefab.Play();
			}
			
			// With 3 pages and page 2 centered, 2 + 1 >= 3 stops the right arrow; page 0 stops the
			// left one.
			if (m_PrevPage + 1 >= Math.Max(1, TotalPageNumCheck())) {
				MyArrowRightPrefab.Stop();
			}
			else {
				MyArrowRightPrefab.Play();
			}
		}
		
		SetPage(center_page);
	}
	
	// 設定されているエンブレムのセット解除
	private void SetCursor(int center_page) {
		// 選択されている物がない場合回避処理.
		if (m_type == Emblem_Type.Normal && m_NormalSelectEmblem == null) {
			return;
		}
		else if (m_type == Emblem_Type.Event && m_EventSelectEmblem == null){
			return;
		}
		
		// 表示しているページから選択しているものを見つけたら回避.
		int page_index = center_page * PAGE_ICON_NUM;
		for(int i=0; i<PAGE_ICON_NUM; i++) {
			// マスターがnullならば回避処理.
			if (m_UseList == null) { break; }
			// 範囲を超えた場合回避.
			if (page_index + i >= m_UseList.Length) { break; }
			// ユーザエンブレムマスターデータを保存.
			LitJson.CalreTo.UserEmblemContainer master = m_UseList[page_index + i];
			// 選択中のエンブレムが見つかったら解除しない.
			if (m_type == Emblem_Type.Normal) {
				if (master.user_emblem_id == m_NormalSelectEmblem.user_emblem_id) {
					return;
				}
			}
			else {
				if (master.user_emblem_id == m_EventSelectEmblem.user_emblem_id) {
					return;
				}
			}
		}
		
		if (m_type == Emblem_Type.Normal) {
			m_NormalSelectEmblem = null;
		}
		else {
			m_EventSelectEmblem = null;
		}
		SetSelectEmblem(null);
	}
	
	/// <summary>
	/// Tries the centered page, then the right neighbour, then the left one, returning the first
	/// that exists and is not already shown, or -1.
	/// </summary>
	private int GetViewPageIndex(int center_index) {
		int[] check_page = new int[]{center_index, center_index+1, center_index-1};
		
		for (int i=0; i<check_page.Length; ++i) {
			if (check_page[i] < 0) { continue; }
			else if (check_page[i] >= m_CollisionPages.Count) { continue; }
			if (Array.Exists(m_ViewPagesIndex, x => x == check_page[i])) {
				continue;
			}
			else {
				return check_page[i];
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Frees view pages showing anything other than the centered page and its neighbours; with
	/// center 0 the range -1 to 1 also covers free slots, which then stay untouched.
	/// </summary>
	private void DisablePage(int center_index) {
		if (center_index < 0 || center_index >= m_CollisionPages.Count) {
			return;
		}
		
		for (int i=0; i<m_ViewPagesIndex.Length; ++i) {
			if (m_ViewPagesIndex[i] >= center_index - 1 &&
					m_ViewPagesIndex[i] <= center_index + 1) {
				continue;
			}
			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}
	
	/// <summary>
	/// Assigns at most one missing page per call and nothing while any view page is still loading,
	/// so filling all three pages takes several frames of UpdatePage.
	/// </summary>
	private void SetPage(int page_index) {
		if (page_index < 0 || page_index >= m_CollisionPages.Count) {
			return;
		}
		DisablePage(page_index);
		if (m_ViewPages.Exists(x => x.IsLoading())) {
			return;
		}
		
		int search_page = GetViewPageIndex(page_index);
		if (search_page == -1) {
			return;
		}
		
		int view_page = -1;
		for (int i=0; i<m_ViewPagesIndex.Length; ++i) {
			if (m_ViewPagesIndex[i] == -1) {
				view_page = i;
				break;
			}
		}
		
		if (view_page == -1) {
			return;
		}
		
		int target_master = search_page * PAGE_ICON_NUM;
		if (target_master < 0 || target_master >= m_UseList.Length) {
			return;
		}
		
		m_ViewPagesIndex[view_page] = search_page;
		// The view page is moved onto its collision page so it scrolls into the same place.
		m_ViewPages[view_page].transform.localPosition = m_CollisionPages[search_page].transform.localPosition;
		// Tapping an icon stores it as the current tab's selection and shows its details.
		Action<LitJson.CalreTo.UserEmblemContainer> action = data => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_type == Emblem_Type.Normal) {
				m_NormalSelectEmblem = data;
			}
			else {
				m_EventSelectEmblem = data;
			}
			SetSelectEmblem(data);
		};
		m_ViewPages[view_page].Set(m_UseList, target_master, action);
	}
	
	// 新規ユーザエンブレムを取得した場合のアップデート処理.
	private void UpdateNewUserEmblem(LitJson.CalreTo.UserEmblemContainer UserEmblem)
	{
		if (UserEmblem == null)
		{
			return;
		}
		if (CheckComplete(UserEmblem) == false) {
			return;
		}
		if (UserEmblem.is_new == IS_NEW)
		{
			string[] user_emblem_ids = new string[1];
	        user_emblem_ids[0] = UserEmblem.user_emblem_id.ToString();
			
			
			Action update_new_user_emblem = null;
			update_new_user_emblem = () => {
			    WaitIcon.Go(0.8f);
			    dataContainer.Cm.setTask(dataContainer.Con.UpdateNewUserEmblem(
					user_emblem_ids,
			        getUserEmblemRes =>
			        {
						Debug.Log("UpdateNewUserEmblem Complete.\n");
						
						// Stops the wait icon and finishes the task before checking the response
						// code.
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						if (getUserEmblemRes.Rescode == 0)
						{
							UserEmblem.is_new = NEW_READ; // 既読として登録
							UpdateNewUserEmblemView();
						}
			        },
			        PopupError.GetHandler(update_new_user_emblem),
			        () => {},
			        WaitIcon.Progress
			    ));
			};
			update_new_user_emblem();
		}
	}
	
	// 新規エンブレム取得時.
	private void UpdateNewUserEmblemView() {
		switch (m_type) {
		case Emblem_Type.Normal:
			m_NormalNewNum--;
			break;
		case Emblem_Type.Event:
			m_EventNewNum--;
			break;
		}
		SetNewUserEmblemView();
	}
	
	// 新規エンブレム表示.
	private void SetNewUserEmblemView() {
		GameObject normal_new_frame = m_Sprites["NormalNewFrame"].gameObject;
		GameObject event_new_frame = m_Sprites["EventNewFrame"].gameObject;
		
		if (m_NormalNewNum <= 0) {
			normal_new_frame.SetActive(false);
		}
		else {
			normal_new_frame.SetActive(true);
			m_AtlasNumbers["NormalValue"].m_Value = m_NormalNewNum;
		}
		
		if (m_EventNewNum <= 0) {
			event_new_frame.SetActive(false);
		}
		else {
			event_new_frame.SetActive(true);
			m_AtlasNumbers["EventValue"].m_Value = m_EventNewNum;
		}
	}
	
	/// <summary>
	/// Turns seconds into days and hours, or hours and minutes under a day: 90061 gives "1日1時間",
	/// 3720 gives "1時間2分", and 59 gives "0分".
	/// </summary>
	private string GetLimitStr(long second)
	{
		TimeSpan t = new TimeSpan(0, 0, (int)second);
		string limit_time = string.Empty;
		
		if ( t.Days > 0 ) {
			limit_time += t.Days.ToString() + "日";
			limit_time += t.Hours.ToString() + "時間";
		}
		else {
			if (t.Hours > 0) {
				limit_time += t.Hours.ToString() + "時間";
			}
			limit_time += t.Minutes.ToString() + "分";
		}
		
		return limit_time;
	}
	
	// 選択しているエンブレムの切り替え表示.
	private void SetSelectEmblem(LitJson.CalreTo.UserEmblemContainer user_emblem) {
		if (user_emblem == null) {
			m_Labels["EmblemTitle"].text = string.Empty;
			m_Labels["EmblemText"].text = string.Empty;
			m_Labels["EmblemHint"].text = string.Empty;
			if (UserID == dataContainer.UserBase.user_id) {
				m_Sprites["OkButtonFrame"].gameObject.SetActive(true);
				
				m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
				m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
				m_Colliders["OkButton"].Set(false);
				m_Clicks["OkButton"].enabled = false;
			}
			else {
				m_Sprites["OkButtonFrame"].gameObject.SetActive(false);
			}
			dataContainer.IsSelectEmblemIcon = -1;
			return;
		}
		else {
			dataContainer.IsSelectEmblemIcon = user_emblem.user_emblem_id;
		}
		// The OK frame is shown only for the own user; its sprites and collider below follow
		// completion.
		m_Sprites["OkButtonFrame"].gameObject.SetActive(UserID == dataContainer.UserBase.user_id);
		
		m_Labels["EmblemTitle"].text = user_emblem.name;
		
		string has_summary = string.Empty;
		string limit_value = string.Empty;
		bool is_complete = CheckComplete(user_emblem);
		
		// 完成しているかで表示文章を切り替える.
		if (is_complete == true) {
			has_summary = user_emblem.summary;
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_re";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok";
		}
		else {
			has_summary = user_emblem.hint;
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
			if (UserID == dataContainer.UserBase.user_id) {
				// Progress such as exp/next_exp is added only for the own user, in red by the NGUI
				// color tag.
				limit_value += " [FF3333]" + user_emblem.exp.ToString() + "/" + user_emblem.next_exp.ToString() + "[-] ";
			}
		}
		m_Labels["EmblemText"].text = has_summary;
		
		// 効果時間系の表示
		var limits = user_emblem.effect_limit_type;
		var values = user_emblem.effect_value_type;
		// values is indexed with the positions of limits, so it needs at least as many entries.
		for (int i = 0;i < limits.Length;i++) {
			float value = values[i];
			float limit = limits[i];
			
			// The first entry with a positive value decides the note: a positive limit shows
			// remaining time, a limit of 0 shows expired, and entries with a value of 0 or below
			// are skipped.
			if (value > 0 && limit > 0) {
				limit_value += "[12FF00]効果時間:残り";
				limit_value += GetLimitStr(limits[i]);
				limit_value += "[-]";
				break;
			}
			else if (value > 0 && limit == 0) {
				limit_value += "[FF3333]有効期間切れ[-]";
				break;
			}
		}
		
		m_Labels["EmblemHint"].text = limit_value;
		
		// 完成条件が満たされていたら設定するボタンが押せるように.
		m_Colliders["OkButton"].Set(is_complete);
		m_Clicks["OkButton"].enabled = is_complete;
		// May send the read request for a new emblem; incomplete ones are skipped inside.
		UpdateNewUserEmblem(user_emblem);
	}
	
	/// <summary>
	/// Complete only when exp equals next_exp exactly.
	/// </summary>
	private bool CheckComplete(LitJson.CalreTo.UserEmblemContainer UserEmblem)
	{
		return UserEmblem.exp == UserEmblem.next_exp;
	}
	
	/// <summary>
	/// Ceiling division: 25 emblems give 3 pages, 24 give 2, and 0 give 0, which is why display
	/// code wraps it in Math.Max(1, ...).
	/// </summary>
	private int TotalPageNumCheck()
	{
		return (m_UseList.Length + PAGE_ICON_NUM - 1) / PAGE_ICON_NUM;
	}
	
	private int GetEmblemNumCheck()
	{
		int count = 0;
		for(int i = 0; i < m_UseList.Length; i++)
		{
			
			if (CheckComplete(m_UseList[i])) {
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// The Normal tab shows completed/total while the Event tab shows only the total; the empty
	/// marker appears only for an empty Event list.
	/// </summary>
	private void NumberFrameCreate()
	{
		// エンブレム所持数表示.
		if (m_type == Emblem_Type.Normal) {
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}/{1}",
			GetEmblemNumCheck(), m_UseList.Length);
		}
		else {
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}",
			m_UseList.Length);
		}
		
		// ページ数.
	    MyPageAtlasNumber.hasValue = string.Format("{0}/{1}",
	    m_PrevPage + 1, Math.Max(1, TotalPageNumCheck()));
		
		if (m_type == Emblem_Type.Event) {
			m_Sprites["NonEmblem1"].gameObject.SetActive(m_UseList.Length == 0);
		}
		else {
			m_Sprites["NonEmblem1"].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Saves the centered page of the tab being left, switches the list and rebuilds the view for
	/// the new tab.
	/// </summary>
	private void ChangeModeType(Emblem_Type change) {
		if (m_type == change) { return; }
		
		int page_index = GetCenterPageIndex();
		
		// 今の記録を保存
		if (m_type == Emblem_Type.Normal) {
			m_NormalCenterIndex = page_index;
		}
		else {
			m_EventCenterIndex = page_index;
		}
		
		// 切り替えた時に強制的に切り替え処理が走るように
		m_PrevPage = -1;
		
		// タイプを変える
		m_type = change;
		
		// 使用するユーザーの所持リストを変える
		SetUserEmblemList(m_type);
		
		
		ResetViewType();
	}
	
	private int m_PrevBG = -1;
	
	/// <summary>
	/// Restores the background recorded in Initialize, or re-enables asset bundle backgrounds when
	/// none was recorded.
	/// </summary>
	public override void Terminate() {
		if (m_PrevBG == -1) {
			BackGroundManager.EnableBGAssetBundle();
		}
		else {
			BackGroundManager.SetBG(m_PrevBG);
		}
	}
	
	/// <summary>
	/// Destroys the pooled and collision pages; Initialize creates fresh lists before they are used
	/// again.
	/// </summary>
	public override void End() {
		foreach (var page in m_ViewPages) {
			UnityEngine.Object.Destroy(page.gameObject);
		}
		for (int i=0; i<m_CollisionPages.Count; i++) {
			UnityEngine.Object.Destroy(m_CollisionPages[i].gameObject);
		}
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Refuses to go back while any popup is open, returning false so the menu bar press is
	/// ignored.
	/// </summary>
	public override bool Prev() {
		//ダイアログが生成されている場合、MenuBarのアイコンを押せなくする
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		
		if (m_Return_act != null) {
			m_Return_act();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
	
	private void Update() {
		UpdatePage();
	}
}

/*
 * Story menu that lets the player replay story novels, organised in three levels: category, story
 * and chapter. Initialize either fetches the novel lists from the server, restores the screen left
 * when a novel was started, or keeps the current list mode. Each screen reuses a growing pool of
 * StoryListNode buttons. A tap changes m_Mode and calls PageFadeOut, whose completion calls
 * PageFadeIn, which rebuilds the nodes through SetNodes before fading back in. Slider positions
 * and the selected indices are kept in MyPageData so that StartNovel and a later Initialize can
 * return to the same spot.
 */
using UnityEngine;
using System.Collections;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;

public class OtherMenuStory : MenuBaseSingleton<OtherMenuStory>
{
	/// <summary>
	/// Category is the top screen. Each story mode lists the stories of one kind, and its Chapter
	/// mode lists the chapters of the story chosen in it.
	/// </summary>
	public enum ViewMode
	{
		Category,
		
		MainStory,
		MainStoryChapter,
		
		EventStory,
		EventStoryChapter,

		RaidStory,
		RaidStoryChapter,

		CollaboStory,
		CollaboStoryChapter,
	};
	
	/// <summary>
	/// m_Pivot is the parent of the pooled nodes, m_Panel's alpha is the value being faded, and
	/// m_Slider holds the scroll position that is saved into MyPageData and restored from it.
	/// </summary>
	[SerializeField] Transform m_Pivot;
	[SerializeField] UISlider m_Slider;
	[SerializeField] UIPanel m_Panel;
	[SerializeField] UIScrollView m_ScrollView;

	ViewMode m_Mode;
	ViewMode m_StartMode;
	/// <summary>
	/// Set from outside to open directly on one of the four story lists. Begin reads it, and
	/// Terminate resets it to Category.
	/// </summary>
	public ViewMode IsStartMode
	{
		set 	{ m_StartMode = value;}
		private get { return m_StartMode;	}
	}
	/// <summary>
	/// Indices into the active novel list and into that story's chapter array. The chapter builders
	/// index with them directly, so they must be in range for the current list.
	/// </summary>
	int			m_SelectStoryIndex			= 0;
	int			m_SelectStoryChapterIndex	= 0;

	/// <summary>
	/// Pool of node buttons. It only grows, and SetNodes hides every node before each rebuild.
	/// </summary>
	List<StoryListNode> m_NodeList	= new List<StoryListNode>();
	/// <summary>
	/// Reported by IsInitializeEnd. It is false while the novel lists are being fetched and set
	/// true by the response callback or by the restore path.
	/// </summary>
	bool m_IsInitialize = false;

	/// <summary>
	/// Instance取得
	/// </summary>
	/// <returns> OtherMenuメニュー </returns>
	public static OtherMenuStory GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Story/StoryMenu");
	}
	
	/// <summary>
	/// 最初に一度呼び出される
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// An area counts as clear only when each of its first three quests has at least one of its
	/// first three disp_clear flags set. An area with fewer than three quests is never clear.
	/// </summary>
	private bool	IsAreaClear(QuestAreaContainer area_data) {
		if (area_data.quest.Length < 3) {
			return false;
		}

		bool flg	= true;
		for (int j = 0; j < 3; ++j) {
			if (!area_data.quest[j].disp_clear[0] &&
				!area_data.quest[j].disp_clear[1] &&
				!area_data.quest[j].disp_clear[2])
			{
				flg	= false;
			}
		}
		
		return flg;
	}

	/// <summary>
	/// Builds NormalNovelList from the selected world's quest maps, but only when that list is null
	/// or empty: one story per map and one chapter per leading clear area.
	/// </summary>
	private void	CreateNovelFromQuestData() {
		if (dataContainer.NormalNovelList == null ||
			dataContainer.NormalNovelList.Length == 0) {

			if (dataContainer.QuestList != null) {
				bool	exist_active_quest	= false;
				StoryContainer[]	new_list	= new StoryContainer[dataContainer.QuestList[ dataContainer.QuestWorldSelectId ].Count];
				for (int i = 0; i < new_list.Length; ++i) {
					QuestMapContainer	mapdata	= dataContainer.QuestList[ dataContainer.QuestWorldSelectId ][ i ];

					new_list[ i ]				= new StoryContainer();
					StoryContainer	story_data	= new_list[ i ];
					story_data.event_title		= mapdata.country.name;
					int	chapter_num	= 0;
					// The chapter count stops at the first area that is not clear. For example,
					// areas that are clear, clear, not clear, clear give two chapters.
					for(int j = 0; j < mapdata.area.Length; ++j) {
						QuestAreaContainer	chapter_data	= mapdata.area[ j ];
						//ストーリーでは空のエリア(ストーリーが無いエリア)は作らない
						if (!IsAreaClear(chapter_data)) {
							break;
						}
						chapter_num	+= 1;
					}
					story_data.chapter	= new ChapterContainer[ chapter_num ];
					for (int j = 0; j < story_data.chapter.Length; ++j) {
						QuestAreaContainer	chapter_data	= mapdata.area[ j ];
						//ストーリーでは空のエリア(ストーリーが無いエリア)は作らない
						if (!IsAreaClear(chapter_data)) {
							break;
						}
						story_data.chapter[ j ]					= new ChapterContainer();
						ChapterContainer	chapter_info		= story_data.chapter[ j ];
						chapter_info.chapter_title				= chapter_data.area.name;
						// Six slots, two per quest: slot k reads quest k/2, even slots take
						// novel_prev and odd slots novel_after. For example, k=3 gives quest 1's
						// novel_after. A slot stays null when its quest has no disp_clear flag set
						// or the index runs past the quests.
						chapter_info.novel_no					= new string[ 6 ];
						for (int k = 0; k < chapter_info.novel_no.Length; ++k) {
							int	index	= k / 2;
							if (index >= chapter_data.quest.Length) {
								break;
							}
							for(int l = 0; l < chapter_data.quest[index].disp_clear.Length; ++l) {
								if (!chapter_data.quest[index].disp_clear[l]) {
									continue;
								}

								exist_active_quest	= true;
								if( k % 2 == 0) {
									chapter_info.novel_no[ k ]	= chapter_data.quest[ index ].quest[ 0 ].novel_prev;
								}
								else {
									chapter_info.novel_no[ k ]	= chapter_data.quest[ index ].quest[ 0 ].novel_after;
								}
							}
						}
					}
				}

				// When no quest in any chapter had a flag set, the list is set to null, and the
				// main story category then shows as disabled.
				if (exist_active_quest) {
					dataContainer.NormalNovelList	= new_list;
				}
				else {
					dataContainer.NormalNovelList	= null;
				}
			}
		}
	}

	/// <summary>
	/// Queues the compressed novel-list request behind a wait icon. The success callback fills all
	/// four novel lists, finishes the task and sets m_IsInitialize, which ends the wait in
	/// IsInitializeEnd. This method itself is handed to PopupError.GetHandler.
	/// </summary>
	private void GetQuestNovelList()
	{
        WaitIcon.Go(0.8f);
        dataContainer.Cm.setTask(dataContainer.Con.GetQuestNovelListCompress((CalreTo.LordeNo.GetQuestNovelListCompressResponse getQuestNovelListCompressResponse) =>
        {
            Debug.Log("GetQuestNovelListCompress Complete.\n");
            dataContainer.NormalNovelList = getQuestNovelListCompressResponse.NormalList.ToArray();
            dataContainer.EventNovelList = getQuestNovelListCompressResponse.EventList.ToArray();
            dataContainer.RaidNovelList = getQuestNovelListCompressResponse.RaidList.ToArray();
            dataContainer.CollaboNovelList = getQuestNovelListCompressResponse.SpList.ToArray();

            dataContainer.Cm.finish();

            WaitIcon.Stop();
            m_IsInitialize = true;
        },
        PopupError.GetHandler(GetQuestNovelList),
        () => { },
        WaitIcon.Progress));
	}

	public override void Initialize()
	{
		// A freshly instantiated menu is attached under its manager and given unit scale at the
		// origin.
		if (this.transform.parent == null)
		{
			this.transform.parent = this.Manager.transform;
			this.transform.localScale = Vector3.one;
			this.transform.localPosition = Vector3.zero;
		}
				
		// If the menu is still on a story list, the existing data is reused and only the fade-in
		// runs. m_IsInitialize is left as it was.
		if (m_Mode == ViewMode.MainStory
			|| m_Mode == ViewMode.EventStory
			|| m_Mode == ViewMode.RaidStory
			|| m_Mode == ViewMode.CollaboStory)
		{
			PageFadeIn();
		}
		else if (MyPageData.m_LastPage == MyPageData.LastPage.StoryView)
		{
			MyPageData.m_LastPage = MyPageData.LastPage.Non;
			m_SelectStoryIndex = MyPageData.m_LastPlayStory;
			m_SelectStoryChapterIndex = MyPageData.m_LastPlayStoryChapter;

			if(MyPageData.m_LastPlayStoryMode == 0)
			{
				m_Mode = ViewMode.MainStoryChapter;
			}
			else if (MyPageData.m_LastPlayStoryMode == 1)
			{
				m_Mode = ViewMode.EventStoryChapter;
			}
			else if (MyPageData.m_LastPlayStoryMode == 2)
			{
				m_Mode = ViewMode.RaidStoryChapter;
			}
			else if (MyPageData.m_LastPlayStoryMode == 3)
			{
				m_Mode = ViewMode.CollaboStoryChapter;
			}

			m_IsInitialize = true;
		}
		else
		{
			// A fresh entry resets the saved positions and the selection, clears the cached lists
			// and waits for the server response.
			MyPageData.m_SliderBarPosStory = 0;
			MyPageData.m_SliderBarPosStoryChapter = 0;
			m_SelectStoryIndex = 0;
			m_SelectStoryChapterIndex = 0;
			
			m_Mode = ViewMode.Category;

			dataContainer.QuestList = null;
			dataContainer.NormalNovelList = null;
			m_IsInitialize = false;
			GetQuestNovelList();
		}
	}

	public override bool IsInitializeEnd()
	{
		return m_IsInitialize;
	}

	private void AddNewNode()
	{
		// If the prefab fails to load, the pool does not grow.
		StoryListNode node_object = Resources.Load<StoryListNode>("Prefabs/MyPage/Story/StoryNode");
		if(node_object != null)
		{
			StoryListNode node = Instantiate(node_object);
			node.transform.parent = m_Pivot;
			node.transform.localScale = Vector3.one;

			m_NodeList.Add(node);
		}
	}

	private void StartNovel(ChapterContainer chapter, ViewMode view_mode) {
		// These values are what Initialize reads to reopen this chapter list after the story
		// scene. Mode numbers 0 to 3 stand for main, event, raid and collabo.
		MyPageData.m_LastPage = MyPageData.LastPage.StoryView;
		MyPageData.m_LastPlayStory = m_SelectStoryIndex;
		MyPageData.m_LastPlayStoryChapter = m_SelectStoryChapterIndex;

		if(view_mode == ViewMode.MainStory
			|| view_mode ==ViewMode.MainStoryChapter)
		{
			MyPageData.m_LastPlayStoryMode = 0;
		}
		else if (view_mode == ViewMode.EventStory
			|| view_mode == ViewMode.EventStoryChapter)
		{
			MyPageData.m_LastPlayStoryMode = 1;
		}
		else if (view_mode == ViewMode.RaidStory
			|| view_mode == ViewMode.RaidStoryChapter)
		{
			MyPageData.m_LastPlayStoryMode = 2;
		}
		else if (view_mode == ViewMode.CollaboStory
			|| view_mode == ViewMode.CollaboStoryChapter)
		{
			MyPageData.m_LastPlayStoryMode = 3;
		}

		BattleData.StoryOnlyFlag = true;
        // Holds the two battle arrays by reference, so writing through list[type] fills BattleData
        // directly.
        string[][] list = { BattleData.StoryPrevList, BattleData.StoryAfterList };

        // Every slot is reset first, so entries left over from a previous novel do not carry over.
        for (int loop = 0; loop < BattleData.StoryPrevList.Length; loop++) {
            BattleData.StoryPrevList[loop] = "0.0";
        }
        for (int loop = 0; loop < BattleData.StoryAfterList.Length; loop++) {
            BattleData.StoryAfterList[loop] = "0.0";
        }
        // novel_no is interleaved: even positions fill StoryPrevList and odd positions
        // StoryAfterList at loop/2. For example, novel_no[5] goes to StoryAfterList[2]. Each
        // target list needs at least half as many slots as novel_no, rounded up.
        for (int loop = 0; loop < chapter.novel_no.Length; loop++) {
            int type = loop % 2;
            int index = loop / 2;
			list[type][index] = chapter.novel_no[loop];
            Debug.Log(type.ToString() + "," + index.ToString() + "," + chapter.novel_no[loop].ToString());
        }
        BattleData.StoryLoadMax = 3;

		MainMenu menu_object = MainMenu.GetInstance();
		menu_object.ChangeSceneFade("Story");
	}

	private void SetNode(int index, string title, Action click, bool active = true)
	{
		m_NodeList[index].gameObject.SetActive(true);
		m_NodeList[index].Set(title,click);
		// Nodes are stacked 115 units apart, so index 2 sits at y=230. Passing active=false shows
		// the node as disabled but keeps its click.
		m_NodeList[index].transform.localPosition = new Vector3(0, 115*index, 0);
		m_NodeList[index].SetActive(active);
	}

	private void PageFadeUpdate(float alpha)
	{
		m_Panel.alpha = alpha;
	}

	/// <summary>
	/// Rebuilds the nodes for the current m_Mode first, then tweens the panel alpha from its
	/// current value to 1 over 0.15 seconds through PageFadeUpdate.
	/// </summary>
	private void PageFadeIn()
	{
		SetNodes();

		Hashtable ht = new Hashtable();
		ht.Add("from", m_Panel.alpha);
		ht.Add("to", 1f);
		ht.Add("time", 0.15f);
		ht.Add("onupdate", "PageFadeUpdate");
		ht.Add("onupdatetarget", this.gameObject);
		iTween.ValueTo(m_Panel.gameObject, ht);
	}

	/// <summary>
	/// Fades to 0 and then chains into PageFadeIn, so callers must set m_Mode before calling. The
	/// nodes are swapped while the page is invisible.
	/// </summary>
	private void PageFadeOut()
	{
		Hashtable ht = new Hashtable();
		ht.Add("from", m_Panel.alpha);
		ht.Add("to", 0f);
		ht.Add("time", 0.15f);
		ht.Add("onupdate", "PageFadeUpdate");
		ht.Add("onupdatetarget", this.gameObject);
		ht.Add("oncomplete", "PageFadeIn");
		ht.Add("oncompletetarget", this.gameObject);
		iTween.ValueTo(m_Panel.gameObject, ht);
	}

	private void SetCategoryNodes()
	{
		// The titles, the actions and the novel lists are parallel arrays: position i of each
		// belongs to the same category.
		String[] title = { "コラボストーリー",
			"討伐イベント",
			"イベントストーリー",
			"メインストーリー"
		};

		Action[] category_select =
		{
			() => { 
				m_Mode = ViewMode.CollaboStory;
				PageFadeOut();
			},
			() => {
				m_Mode = ViewMode.RaidStory;
				PageFadeOut();
			},
			() => {
				m_Mode = ViewMode.EventStory;
				PageFadeOut();
			},
			() => {
				m_Mode = ViewMode.MainStory;
				PageFadeOut();
			}
		};

		StoryContainer[][] list = {
			dataContainer.CollaboNovelList,
			dataContainer.RaidNovelList,
			dataContainer.EventNovelList,
			dataContainer.NormalNovelList
		};
		
		// Grows the pool to at least four nodes without ever shrinking it.
		for(int loop = m_NodeList.Count; loop < title.Length; loop++)
		{
			AddNewNode();
		}

		for(int loop = 0; loop < title.Length; loop++)
		{
			// A per-iteration copy, so each lambda captures its own position instead of the shared
			// loop variable.
			int index = loop;
			Action action = null;
			
			// A category with a null or empty list is shown disabled and only plays the cancel
			// sound when tapped.
			if (list[loop] == null || list[loop].Length == 0)
			{
				action = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				};

				SetNode(loop, title[loop], action, false);
			}
			else
			{

				action = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					category_select[index]();

				};
				SetNode(loop, title[loop], action);
			}


		}
	}

	private void SetNormalStoryNodes()
	{
		// With no main stories, every node stays hidden after SetNodes.
		if (dataContainer.NormalNovelList == null ||
			dataContainer.NormalNovelList.Length == 0) {
			return;
		}

		for (int loop = m_NodeList.Count; loop < dataContainer.NormalNovelList.Length; loop++ ) 
		{
			AddNewNode();
		}

		for(int loop=0; loop < dataContainer.NormalNovelList.Length; loop++)
		{
			int index = loop;

			// Saves the chosen story and the current scroll position, then fades to that story's
			// chapter list.
			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryIndex = index;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				m_Mode = ViewMode.MainStoryChapter;
				PageFadeOut();
			};

			String title = dataContainer.NormalNovelList[loop].event_title;
			SetNode(loop, title, action);
		}
	}

	private void SetNormalStoryChapterNodes()
	{
		if (dataContainer.NormalNovelList == null ||
			dataContainer.NormalNovelList.Length == 0) {
			return;
		}

		// m_SelectStoryIndex must be a valid index into NormalNovelList here. On the restore path
		// it comes from MyPageData.
		var story = dataContainer.NormalNovelList[m_SelectStoryIndex];
		for (int loop = m_NodeList.Count; loop < story.chapter.Length; loop++ ) 
		{
			AddNewNode();
		}

		for (int loop = 0; loop < story.chapter.Length; loop++) 
		{
			int index = loop;

			// Saves the chapter and the scroll position, then leaves for the story scene through
			// StartNovel.
			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryChapterIndex = index;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				StartNovel(story.chapter[index], ViewMode.MainStoryChapter);
			};

			String title = story.chapter[loop].chapter_title;

			SetNode(loop, title, action);
		}
	}

	private void SetEventStoryNodes()
	{
		// EventNovelList must be non-null here. The category screen only opens it when it is
		// non-empty.
		for (int loop = m_NodeList.Count; loop < dataContainer.EventNovelList.Length; loop++ ) 
		{
			AddNewNode();
		}

		for(int loop=0; loop < dataContainer.EventNovelList.Length; loop++)
		{
			int index = loop;

			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryIndex = index;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				m_Mode = ViewMode.EventStoryChapter;
				PageFadeOut();
			};

			String title = dataContainer.EventNovelList[loop].event_title;
			SetNode(loop, title, action);
		}
	}

	private void SetEventStoryChapterNodes()
	{
		// Reads the story chosen on the event list, or the one restored from MyPageData.
		var story = dataContainer.EventNovelList[m_SelectStoryIndex];
		for (int loop = m_NodeList.Count; loop < story.chapter.Length; loop++ ) 
		{
			AddNewNode();
		}

		for (int loop = 0; loop < story.chapter.Length; loop++) 
		{
			int index = loop;

			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryChapterIndex = index;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				StartNovel(story.chapter[index], ViewMode.EventStoryChapter);
			};

			String title = story.chapter[loop].chapter_title;

			SetNode(loop, title, action);
		}
	}

	private void SetRaidStoryNodes()
	{
		// RaidNovelList must be non-null here, as for the event list.
		for (int loop = m_NodeList.Count; loop < dataContainer.RaidNovelList.Length; loop++ ) 
		{
			AddNewNode();
		}

		for(int loop=0; loop < dataContainer.RaidNovelList.Length; loop++)
		{
			int index = loop;

			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryIndex = index;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				m_Mode = ViewMode.RaidStoryChapter;
				PageFadeOut();
			};

			String title = dataContainer.RaidNovelList[loop].event_title;
			SetNode(loop, title, action);
		}
	}

	private void SetRaidStoryChapterNodes()
	{
		// Uses m_SelectStoryIndex against RaidNovelList, so the index saved from the raid list
		// must still be in range.
		var story = dataContainer.RaidNovelList[m_SelectStoryIndex];
		for (int loop = m_NodeList.Count; loop < story.chapter.Length; loop++ ) 
		{
			AddNewNode();
		}

		for (int loop = 0; loop < story.chapter.Length; loop++) 
		{
			int index = loop;

			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryChapterIndex = index;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				StartNovel(story.chapter[index], ViewMode.RaidStoryChapter);
			};

			String title = story.chapter[loop].chapter_title;

			SetNode(loop, title, action);
		}
	}

	private void SetCollaboStoryNodes()
	{
		// CollaboNovelList must be non-null here, as for the event list.
		for (int loop = m_NodeList.Count; loop < dataContainer.CollaboNovelList.Length; loop++ ) 
		{
			AddNewNode();
		}

		for(int loop=0; loop < dataContainer.CollaboNovelList.Length; loop++)
		{
			int index = loop;

			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryIndex = index;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				m_Mode = ViewMode.CollaboStoryChapter;
				PageFadeOut();
			};

			String title = dataContainer.CollaboNovelList[loop].event_title;
			SetNode(loop, title, action);
		}
	}

	private void SetCollaboStoryChapterNodes()
	{
		// Uses m_SelectStoryIndex against CollaboNovelList, set by the collabo list or restored
		// after a novel.
		var story = dataContainer.CollaboNovelList[m_SelectStoryIndex];
		for (int loop = m_NodeList.Count; loop < story.chapter.Length; loop++ ) 
		{
			AddNewNode();
		}

		for (int loop = 0; loop < story.chapter.Length; loop++) 
		{
			int index = loop;

			Action action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryChapterIndex = index;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				StartNovel(story.chapter[index], ViewMode.CollaboStoryChapter);
			};

			String title = story.chapter[loop].chapter_title;

			SetNode(loop, title, action);
		}
	}

	private void SetNodes()
	{
		// Every pooled node is hidden first, so nodes left from a longer previous list do not stay
		// visible.
		for (int loop = 0; loop < m_NodeList.Count; loop++)
		{
			m_NodeList[loop].gameObject.SetActive(false);
		}

		MenuStatusBar status_bar = MenuStatusBar.GetInstance();

		// In Category the return bar leaves the page, and the slider and scroll view are reset to
		// the top.
		if (m_Mode == ViewMode.Category)
		{
			{
				Action click = () => {
					MyPageTransControl.Instance.Back();
				};
				status_bar.SetReturnBar(click);
			}

			SetCategoryNodes();
			m_Panel.Refresh();
			MyPageData.m_SliderBarPosStory = 0;
			m_Slider.value = 0;
			m_Slider.alpha = 0;
			m_ScrollView.ResetPosition();
		}
		else if (m_Mode == ViewMode.MainStory)
		{
			// In a story list the return bar goes back to Category. The chapter position is
			// cleared, and the scroll position saved for this level is restored.
			Action click = () => {
				m_Mode = ViewMode.Category;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetNormalStoryNodes();
			MyPageData.m_SliderBarPosStoryChapter = 0;
			m_Panel.Refresh();
			m_ScrollView.ResetPosition();
			m_Slider.value = MyPageData.m_SliderBarPosStory;
		}
		else if (m_Mode == ViewMode.MainStoryChapter)
		{
			Action click = () => {
				m_Mode = ViewMode.MainStory;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetNormalStoryChapterNodes();
			m_Panel.Refresh();
			m_Slider.value = MyPageData.m_SliderBarPosStoryChapter;
			// The scroll view is reset only when no chapter position was saved, so a restored
			// position is kept.
			if (MyPageData.m_SliderBarPosStoryChapter == 0){	m_ScrollView.ResetPosition();	}
		}
		else if (m_Mode == ViewMode.EventStory)
		{
			Action click = () => {
				m_Mode = ViewMode.Category;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetEventStoryNodes();
			MyPageData.m_SliderBarPosStoryChapter = 0;
			m_Panel.Refresh();
			m_ScrollView.ResetPosition();
			m_Slider.value = MyPageData.m_SliderBarPosStory;
		}
		else if (m_Mode == ViewMode.EventStoryChapter)
		{
			Action click = () => {
				m_Mode = ViewMode.EventStory;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetEventStoryChapterNodes();
			m_Panel.Refresh();
			m_Slider.value = MyPageData.m_SliderBarPosStoryChapter;
			if (MyPageData.m_SliderBarPosStoryChapter == 0){	m_ScrollView.ResetPosition();	}
		}
		else if (m_Mode == ViewMode.RaidStory)
		{
			Action click = () => {
				m_Mode = ViewMode.Category;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetRaidStoryNodes();
			MyPageData.m_SliderBarPosStoryChapter = 0;
			m_Panel.Refresh();
			m_ScrollView.ResetPosition();
			m_Slider.value = MyPageData.m_SliderBarPosStory;
		}
		else if (m_Mode == ViewMode.RaidStoryChapter)
		{
			Action click = () => {
				m_Mode = ViewMode.RaidStory;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetRaidStoryChapterNodes();
			m_Panel.Refresh();
			m_Slider.value = MyPageData.m_SliderBarPosStoryChapter;
			if (MyPageData.m_SliderBarPosStoryChapter == 0){	m_ScrollView.ResetPosition();	}
		}
		else if (m_Mode == ViewMode.CollaboStory)
		{
			Action click = () => {
				m_Mode = ViewMode.Category;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetCollaboStoryNodes();
			MyPageData.m_SliderBarPosStoryChapter = 0;
			m_Panel.Refresh();
			m_ScrollView.ResetPosition();
			m_Slider.value = MyPageData.m_SliderBarPosStory;
		}
		else if (m_Mode == ViewMode.CollaboStoryChapter)
		{
			Action click = () => {
				m_Mode = ViewMode.CollaboStory;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				PageFadeOut();
			};
			status_bar.SetReturnBar(click);
			
			SetCollaboStoryChapterNodes();
			m_Panel.Refresh();
			m_Slider.value = MyPageData.m_SliderBarPosStoryChapter;
			if (MyPageData.m_SliderBarPosStoryChapter == 0){	m_ScrollView.ResetPosition();	}
		}
	}

	public override void Begin()
	{
		// The return bar set here leaves the page. SetNodes replaces it for any mode other than
		// Category.
		this.gameObject.SetActive(true);

		{
			Action click = () => {
				MyPageTransControl.Instance.Back();
			};

			MenuStatusBar status_bar = MenuStatusBar.GetInstance();
			status_bar.SetReturnBar(click);
		}

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Story);

		// A start mode other than the four story lists leaves m_Mode as Initialize set it.
		if(IsStartMode == ViewMode.CollaboStory)
		{
			m_Mode = ViewMode.CollaboStory;
		}
		else if (IsStartMode == ViewMode.RaidStory)
		{
			m_Mode = ViewMode.RaidStory;
		}
		else if (IsStartMode == ViewMode.EventStory)
		{
			m_Mode = ViewMode.EventStory;
		}
		else if (IsStartMode == ViewMode.MainStory)
		{
			m_Mode = ViewMode.MainStory;
		}
		
		SetNodes();
	}
	
	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void Terminate()
	{
		// Cleared so the next opening does not jump straight to a story list again.
		IsStartMode = ViewMode.Category;
	}
	public override bool IsTerminateEnd()
	{
		return true;
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		// Only Category, Main, Event and their chapter screens change here. Any other mode only
		// plays the sound.
		switch(m_Mode)
		{
		case ViewMode.Category:
			{
				MyPageTransControl.Instance.Back();
				break;
			}

		case ViewMode.MainStory:
		case ViewMode.EventStory:
			m_Mode = ViewMode.Category;
			PageFadeOut();
			break;

		case ViewMode.EventStoryChapter:
			m_Mode = ViewMode.EventStory;
			PageFadeOut();
			break;

		case ViewMode.MainStoryChapter:
			m_Mode = ViewMode.MainStory;
			PageFadeOut();
			break;

		default:
			break;
		}

		// The slider value is stored as the story position on every back press, including from
		// chapter screens. The method always returns true, so the back press is always consumed.
		MyPageData.m_SliderBarPosStory = m_Slider.value;

		return true;
	}
}

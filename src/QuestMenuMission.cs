/*
 * Shows the mission pages for the chosen area in a wrapping grid that centers on a child.
 * Initialize sizes the page pool with ViewPageNum, lays the pages out, parks extras on Bench,
 * wires the shop and friend transitions and queues the extension bundles named by each area's
 * first quest. IsInitializeEnd waits for the visible pages. Begin sets up the status bar, the
 * mirroring of page modes, the scroll position and the buttons, and End moves every page back
 * under the grid. Update runs the same review-window flow as the area menu.
 */
using CalreTo.LordeNo;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class QuestMenuMission : MenuBaseSingleton<QuestMenuMission>
{
    private enum MenuState
    {
        Non,
        Run,
        Review,
    }

    private MenuState m_MenuState = MenuState.Non;

    [SerializeField]
    private Transform m_MissionParts;
    [SerializeField]
    private FadeSprite m_AreaFade;
    [SerializeField]
    private QuestMenuMissionScrollButton m_ScrollButton;
    [SerializeField]
    private QuestMissionPage m_PagePrefab;
    [SerializeField]
    private ListScrollButton m_Left;
    [SerializeField]
    private ListScrollButton m_Right;
    [SerializeField]
    private Transform Bench;
    [SerializeField]
    private GameObject m_PageGrid;
    [SerializeField]
    private UICenterOnChild m_CenterOnChild;
    [SerializeField]
    private GridItemList m_GridItemList;
    [SerializeField]
    private UIPanel m_PagePanel;
    [SerializeField]
    private UIWrapContent m_WrapContent;

    private List<QuestMissionPage> m_Pages = new List<QuestMissionPage>();
    private AssetBundleLoader m_AssetBundleLoader;

    private bool m_IsWrapContentStart = true;

    private bool MyRaidMoveFlg;
    public static QuestMenuMission GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Quest/SelectMissionMenu");
    }

    protected override void Awake()
    {
        base.Awake();
        // Lets the first Begin after Awake skip re-sorting the wrap content.
        m_IsWrapContentStart = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初期化中は一回でもやれ。
    /// </summary>
    public override void Initialize()
    {
        // 可変にするのでこの方式でやる
        m_MenuState = MenuState.Non;
		int view_page_num = ViewPageNum ();
        // The pool only grows, so nodes created on earlier visits are reused.
        for (int i = m_Pages.Count; i < view_page_num; ++i)
        {
            QuestMissionPage page = Instantiate(m_PagePrefab);
            page.transform.parent = m_PageGrid.transform;
            page.transform.localScale = Vector3.one;
            page.transform.localPosition = Vector3.zero;
            m_Pages.Add(page);
        }

		System.Action shop_trans = () => { MyPageTransControl.Instance.Trans("ShopMenu", null); };
        System.Action friend_trans = () => {
            // Expert is chosen when QuestExSelect is 1 and Normal otherwise. The story-quest flag
            // is forced to 1 before the friend menu opens.
            dataContainer.QuestTypeID = dataContainer.QuestType.Normal;
            if (dataContainer.QuestExSelect == 1)
            {
                dataContainer.QuestTypeID = dataContainer.QuestType.Expert;
            }
            dataContainer.IsStoryQuest = 1; // ストーリー固定
            MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
        };

        for (int i = 0; i < m_Pages.Count; ++i)
        {
            QuestMissionPage page = m_Pages[i];
            page.Index = i;
			if (i < view_page_num) {

				page.gameObject.SetActive (true);

				page.Hide ();
				page.transform.localScale = Vector3.one;
				// Pages sit 1136 units apart, so page 3 is at x = 3408.
				float pos_x = i * 1136f;
				page.transform.localPosition = new Vector3 (pos_x, 0, 0);

				page.Initialize (shop_trans, friend_trans);
			} else {
				page.gameObject.SetActive (false);
				page.Hide ();
				// Surplus pages go under Bench and are deactivated. End moves them back under the
				// grid so a later Initialize can reuse them.
				page.transform.parent = Bench;
				page.gameObject.SetActive (false);
				page.transform.localPosition = Vector3.zero;
            }
        }

        List<string> bundle = new List<string>();

        foreach (QuestAreaContainer area in dataContainer.getCurrentQuestMap().area)
        {
            // Only the first quest of each area supplies URLs, so each area must have at least one
            // quest. Null, empty and repeated URLs are skipped, so each URL is requested once.
            QuestDataContainer quest = area.quest[0];
            
            for (int i = 0; i < quest.ext_bundle_url.Length; ++i)
            {
                if (quest.ext_bundle_url[i] == null) continue;
                string url = quest.ext_bundle_url[i];
                if (url == string.Empty) continue;
                if (bundle.Contains(url)) continue;

                bundle.Add(url);
            }
        }
        if (m_AssetBundleLoader == null)
        {
             AssetBundleLoader prefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
             // The loader is created once and reused on later visits.
             m_AssetBundleLoader = Instantiate(prefab);
        }
        m_AssetBundleLoader.LoadAssetBundles(bundle.ToArray(), 2, false);
    }

    public override bool IsInitializeEnd()
    {
		for (int i = 0; i < m_Pages.Count; ++i)
        {
			// Only pages below the view count are checked before the base check runs.
			int page_length = ViewPageNum ();
			if (i < page_length && !m_Pages[i].IsInitiliazeEnd())
            {
                return false;
            }
        }

        return base.IsInitializeEnd();
    }

    /// <summary>
    /// ステータスバー表示＋何か状態を開始しなければならないような処理のところ.
    /// </summary>
    public override void Begin()
    {
        WaitIcon.Stop();

        this.gameObject.SetActive(true);
        MyRaidMoveFlg = false;

        // チュートリアル進行
        bool is_finished = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
        if (!is_finished)
        {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);
        }

        System.Action toRaidBegin = () => {
			if (!MyRaidMoveFlg) {
				MyRaidMoveFlg = true;
				MyPageTransControl.Instance.Trans("RaidMainMenu", false);
			}
		};
        if (dataContainer.CommonRaidInfo != null && dataContainer.CommonRaidInfo.appeared_boss > 0)
        {
			// ボス登場時は戻るボタンだけでなく、ボスであるかのチェックが動く。
			MenuStatusBar.GetInstance().SetHpExpRaidBar_Return(ReturnArea, toRaidBegin);
        }
        else
        {
            MenuStatusBar.GetInstance().SetHpExpBar_Return(ReturnArea);
        }


		int scroll_button_num = dataContainer.getCurrentQuestMap().area.Length;

		int view_page_num = ViewPageNum ();
        // On later visits the wrap content is re-sorted and rewrapped before the pages are shown
        // again.
        if (!m_IsWrapContentStart)
        {
            m_WrapContent.SortBasedOnScrollMovement();
            m_WrapContent.WrapContent();
        }
        m_IsWrapContentStart = false;
		for (int i = 0; i < view_page_num; ++i)
        {
			m_Pages [i].ChangeMode = (index, mode) => {
				// Mirroring only happens when the page count differs from the area count. Through
				// ViewPageNum that means only a 2-area map shown on 4 pages. Pages 0 and 2 are
				// paired, as are 1 and 3, so changing the mode on page 1 calls
				// m_Pages[3].SetPage(mode).
				if (scroll_button_num != view_page_num) {
					if (index == 0) {				
						m_Pages[2].SetPage(mode);
					} else if (index == 1)
					{
						m_Pages[3].SetPage(mode);			
					} else if (index == 2)
					{
						m_Pages[0].SetPage(mode);			
					} else if (index == 3)
					{
						m_Pages[1].SetPage(mode);			
					}
				}
			};
			m_Pages [i].View ();
		}
        // The panel position and clip offset are reset before Recenter, so every visit starts from
        // the same scroll origin.
        m_PagePanel.transform.localPosition = new Vector3(0f, 19f, 0f);
        m_PagePanel.clipOffset = new Vector2(29f, 0f);
        m_CenterOnChild.Recenter();
        m_GridItemList.m_CenterOnChild = m_CenterOnChild;




        // The scroll buttons count the real areas, while the left and right buttons count view
        // pages, which is 4 for a 2-area map.
        m_ScrollButton.Initialize(scroll_button_num);
		m_Left.Initialize (view_page_num);
		m_Right.Initialize (view_page_num);

        m_AreaFade.Depth = -1;
        m_AreaFade.FadeOut(0.2f, 0.5f);

		MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.Mission);
        m_MenuState = MenuState.Run;
    }

    /// <summary>
    /// ステータスバー隠す
    /// </summary>
    public override void End()
    {
        // All pages return under the grid, including those parked on Bench, so the next Initialize
        // sees one pool.
        for (int i = 0; i < m_Pages.Count; i++)
        {
            m_Pages[i].transform.parent = m_PageGrid.transform;
        }
        m_AreaFade.Fade(0f);
        this.gameObject.SetActive(false);
    }

    public override bool Prev()
    {
        if (QuestMenu.GetInstance().IsOpenAlretMessageWindow())
            return false;

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        ReturnArea(); 
        return true;
    }
    void Update()
    {
        switch (m_MenuState)
        {
            case MenuState.Non:
                break;
            case MenuState.Run:
                if (dataContainer.IsPopupReviewWindow)
                {
                    dataContainer.IsPopupReviewWindow = false;
                    m_MenuState = MenuState.Review;
                    System.Action end_action = () =>
                    {
                        m_MenuState = MenuState.Run;
                    };
                    var open_review_window = new OpenReviewWindow();
                    open_review_window.Open(end_action);
                }
                break;
            case MenuState.Review:
                break;
            default:
                break;
        }      
    }

    /// <summary>
    /// Used by the status-bar return button, by Prev and by the area menu's Prev.
    /// </summary>
    public void ReturnArea()
    {
        MyPageTransControl.Instance.Back();
    }

	private int ViewPageNum()
	{
		LitJson.CalreTo.QuestMapContainer map_data = dataContainer.getCurrentQuestMap();
		int view_page_num = map_data.area.Length;
		// Only a count of 2 changes, and it becomes 4. Other counts pass through unchanged, so 3
		// stays 3 and 1 stays 1.
		if (view_page_num == 2) {
			view_page_num = 4;
		}
		return view_page_num;
	}

}

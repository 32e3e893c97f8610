/*
 * Shows the areas of the current quest map as nodes over a map texture loaded from an asset
 * bundle. Initialize grows the node pool and starts the image load, and IsInitializeEnd waits
 * until the texture is set. Begin binds each node to its area data, positions it from
 * WorldMapData, hides surplus nodes and, when isMoveStart is true, plays the zoom, fade and idle
 * animations and sets the status-bar return buttons. Clicking a node stores the area index and
 * moves to the mission menu. Update opens the review window whenever dataContainer flags one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class QuestMenuArea : MenuBaseSingleton<QuestMenuArea>
{
    /// <summary>
    /// Only Update reads this state. Run polls the review flag, and AppReview blocks a second
    /// window until end_action restores Run.
    /// </summary>
    private enum MenuState
    {
        Non,
        Run,
        AppReview,
    }

    private MenuState m_MenuState = MenuState.Non;

    [SerializeField]
    private Transform m_AreaParts;
    [SerializeField]
    private QuestAreaNode m_Prefab;
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UITexture m_LocalMap;

    /// <summary>
    /// When true, Begin plays the entry zoom, the fade and the node animations and sets the return
    /// buttons. When false, the map and panel are simply shown at full size and opacity.
    /// </summary>
    private bool m_IsMoveStart;

    public bool isMoveStart
    {
        get{
            return m_IsMoveStart;
        }
    
        set{
            m_IsMoveStart = value;
        }
    }

    private List<QuestAreaNode> m_Node = new List<QuestAreaNode>();
    private int m_WaitSecond;
    private System.DateTime m_PrevTime; 
    private GameObject m_PopupObj;
    /// <summary>
    /// Handle of the current map-image load. Success clears it, and failure hands it to the error
    /// popup before clearing it.
    /// </summary>
    private AssetBundleObjects m_AssetBundleObjects;
    private bool MyRaidMoveFlg;

    public static QuestMenuArea GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Quest/SelectAreaMenu");
    }

    protected override void Awake()
    {

        base.Awake();
        // The menu stays hidden until Begin activates it.
        this.gameObject.SetActive(false);
    }

    public override void Initialize()
    {
        // 可変にするのでこの方式でやる
        QuestAreaContainer[] areas = dataContainer.getCurrentQuestMap().area;
        // The loop starts at the existing node count, so only missing nodes are created. For
        // example, 3 nodes and 5 areas creates 2 more. Nodes are never removed, and Begin hides
        // the surplus.
        for (int i = m_Node.Count; i < areas.Length; ++i)
        {
            QuestAreaNode node = Instantiate(m_Prefab);
            node.transform.parent = m_Panel.transform;
            node.transform.localScale = Vector3.one;
            node.transform.localPosition = Vector3.zero;
            m_Node.Add(node);
        }

        m_WaitSecond = UnityEngine.Random.Range(300,800);
        m_PrevTime = System.DateTime.Now;

        LoadMapImage();
        m_MenuState = MenuState.Non;
    }

    public override bool IsInitializeEnd()
    {
        if (IsInitializeCancel()) return false;
        // The load's success callback sets this texture. A failed load leaves it null, so
        // initialization keeps waiting until a retry succeeds.
        if (m_LocalMap.mainTexture == null) return false;
        return true;
    }

    private void LoadMapImage()
    {
        WaitIcon.Go(0.8f);
        var loader = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
        System.Action<UnityEngine.Object> success = (asset) =>
        {
            // Unity's overloaded comparison makes this test false once the menu has been
            // destroyed, so a late callback does not touch the destroyed menu.
            if((this != null) && (this.gameObject != null))
            {
                m_AssetBundleObjects = null;
                var obj = (GameObject)asset;
                var texture = obj.GetComponent<UITexture>();
                // If the loaded prefab has no UITexture, mainTexture stays null and
                // IsInitializeEnd keeps returning false.
                if (texture != null)
                    m_LocalMap.mainTexture = texture.mainTexture;
                WaitIcon.Stop();

            }


        };
        
        System.Action failure = () =>
        {
            if (this.gameObject != null)
            {
                WaitIcon.Stop();
                // The retry calls LoadMapImage again, which instantiates a new loader and clears
                // the texture first.
                PopupError.Open(m_AssetBundleObjects, () => { LoadMapImage(); });
                m_AssetBundleObjects = null;
            }
        };
        // Clearing the texture first makes IsInitializeEnd wait for this load instead of accepting
        // the previous map's texture.
        m_LocalMap.mainTexture = null;
        LitJson.CalreTo.DbResAreaCountry country = dataContainer.getCurrentQuestMap().country;
        // The file number is the country id plus one, padded to two digits. For example, id 0
        // gives Quest/Area/tx_q_quest_map01 and id 11 gives tx_q_quest_map12.
        string mapFileName = string.Format("tx_q_quest_map{0:D2}", country.id + 1);
        string path = "Quest/Area/";
        m_AssetBundleObjects = loader.LoadStart(path + mapFileName, success, failure, false);
    }

    public override void Begin()
    {
        m_MenuState = MenuState.Run;
        // Reset on each visit so the raid button can trigger only one transition per visit.
        MyRaidMoveFlg = false;

        // チュートリアル進行
        bool is_finished = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
        if (!is_finished)
        {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);
        }

        if (isMoveStart)
        {
            // The map starts at 1.2 scale and eases back to 1 over 0.4 s while the panel alpha
            // fades to 1 over the same time. IsBeginEnd waits for that alpha.
            m_LocalMap.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            Hashtable param = new Hashtable();
            param.Add("scale", Vector3.one);
            param.Add("islocal", true);
            param.Add("easetype", iTween.EaseType.easeOutCubic);
            param.Add("time", 0.4f);

            iTween.ScaleTo(m_LocalMap.gameObject, param);

            TweenAlpha.Begin(m_Panel.gameObject, 0.4f, 1f);
        }
        else
        {
            m_LocalMap.transform.localScale = Vector3.one;
            m_Panel.alpha = 1f;
        }

        QuestMapContainer map_data = dataContainer.getCurrentQuestMap();
        QuestMapContainer map_data_ex = dataContainer.getCurrentQuestMapEx();
        // 可変にするのでこの方式でやる
        var mapSize = map_data.area.Length;
		for (int i = 0; i < m_Node.Count; ++i) {
	        // A copy is taken because the for loop variable is shared across iterations. Without
	        // it, every click lambda would see the final value of i.
	        var area_no = i;
			if (i < mapSize) {
                LitJson.CalreTo.QuestAreaContainer area_data_ex = null;
                // Ex data is optional. A missing Ex map, or one with fewer areas, gives this node
                // null.
                if (map_data_ex != null && map_data_ex.area != null && i < map_data_ex.area.Length)
                {
                    area_data_ex = map_data_ex.area[i];
                }

                m_Node [i].gameObject.SetActive (true);
                m_Node [i].Set(map_data.area[i], area_data_ex);
				m_Node [i].Click = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					StopAnimAll();

					// The mission menu reads this index to know which area was chosen.
					dataContainer.QuestAreaSelectId = area_no;
					MyPageTransControl.Instance.Trans("QuestMissionMenu", null);
				};

				// The position is indexed by the selected world, the selected map and the node
				// index. Quest must have at least as many entries as the map has areas.
				m_Node [i].transform.localPosition = new Vector3 (
					dataContainer.WorldMapData [dataContainer.QuestWorldSelectId].Area [dataContainer.QuestMapSelectId].Quest [i].PosX,
					dataContainer.WorldMapData [dataContainer.QuestWorldSelectId].Area [dataContainer.QuestMapSelectId].Quest [i].PosY,
					0);
			} else {
				m_Node [i].gameObject.SetActive (false);
			}

		}

        // All animations stop first, so nodes do not carry over bobbing from a previous visit when
        // isMoveStart is false.
        StopAnimAll();
        if (isMoveStart)
        {
            SetWaitAnim();
        }

        if (isMoveStart) {
			System.Action popPage = () =>
			{
				MyPageTransControl.Instance.Back();
			};
            System.Action toRaidBegin = () =>
			{
                // The flag turns repeated taps into a single transition to the raid menu.
                if (!MyRaidMoveFlg) {
                    MyRaidMoveFlg = true;
                    MyPageTransControl.Instance.Trans("RaidMainMenu", false);
                }
			};
			// The raid variant of the status bar is used only when a boss has appeared, meaning
			// appeared_boss is above zero.
			if (dataContainer.CommonRaidInfo != null && dataContainer.CommonRaidInfo.appeared_boss > 0)
			{
				// ボス登場時は戻るボタンだけでなく、ボスであるかのチェックが動く。
				MenuStatusBar.GetInstance().SetHpExpRaidBar_Return(popPage, toRaidBegin);
			}
			else
			{
		        MenuStatusBar.GetInstance().SetHpExpBar_Return(popPage);
			}
		}

        this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Area);
    }

    public override bool IsBeginEnd()
    {
        // This is an exact comparison. The non-animated path sets the alpha to 1 directly, and the
        // animated path relies on TweenAlpha ending at exactly 1f.
        return m_Panel.alpha == 1f;
    }

    public override void End()
    {
        // The load handle is null after a successful load, so the texture survives End. It is
        // cleared only when a load was still pending.
        AssetBundleRelease();

        this.gameObject.SetActive(false);
    }

    public override bool Prev()
    {
        // Returning false refuses the back action while an alert window is open.
        if(QuestMenu.GetInstance().IsOpenAlretMessageWindow())
            return false;

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		// While the mission menu is active, back goes through its ReturnArea. Otherwise this menu
		// pops itself.
		if (QuestMenuMission.hasInstance.gameObject.activeSelf)
        {
            QuestMenuMission.GetInstance().ReturnArea();
        }
        else
        {
            MyPageTransControl.Instance.Back();
        }
        return true;
    }

    private void AssetBundleRelease()
    {
        if (m_AssetBundleObjects != null)
        {
            m_AssetBundleObjects = null;
            m_LocalMap.mainTexture = null;
        }
    }

    public void SetState(bool flag)
    {
        for (int i = 0; i < m_Node.Count; ++i)
        {
            m_Node[i].StateActive(flag);
        }
    }
    void Update()
    {
        switch (m_MenuState)
        {
            case MenuState.Non:
                break;
            case MenuState.Run:
                // The flag is cleared before the window opens, so a single request shows the
                // window exactly once.
                if (dataContainer.IsPopupReviewWindow)
                {
                    dataContainer.IsPopupReviewWindow = false;
                    m_MenuState = MenuState.AppReview;
                    System.Action end_action = () =>
                    {
                        m_MenuState = MenuState.Run;
                    };
                    var open_review_window = new OpenReviewWindow();
                    open_review_window.Open(end_action);
                }
                break;
            case MenuState.AppReview:
                break;
            default:
                break;
        }
    }

    private void EndPopUp()
    {
        StopAnimAll();
        MyPageTransControl.Instance.Trans("QuestMissionMenu", null);
    }

    private void WaitMove(GameObject obj)
    {
        obj.transform.localPosition = Vector3.zero;
        var move_move = 10;
        Vector3[] pos = new Vector3[]
        {
            Vector3.zero,
            new Vector3(0,move_move,0),
            Vector3.zero,
        };

        Hashtable param = new Hashtable();
        param.Add("islocal", true);
        param.Add("path", pos);
        param.Add("movetopath", false);
        param.Add("time", 1.0f);
        param.Add("easetype", iTween.EaseType.linear);
        param.Add("looptype", iTween.LoopType.loop);

        iTween.MoveTo(obj, param);
    }

    private void StopAnim(int index)
    {
        if (index >= m_Node.Count) return;
        m_Node[index].StopAnim();
    }
    private void StopAnimAll()
    {
        for (int i = 0; i < m_Node.Count; ++i)
        {
            m_Node[i].StopAnim();
        }
    }
    
    public void SetWaitAnim()
    {
        for (int i = 0; i < m_Node.Count; ++i)
        {
            QuestMapContainer map_data = dataContainer.getCurrentQuestMap();
            // The map is read on each pass, and the loop ends as soon as the nodes outnumber the
            // areas. Any remaining nodes are left as they are, since Begin has already hidden
            // them.
            if (i >= map_data.area.Length) return;

            // An uncleared area bobs. A cleared area still bobs when its Ex counterpart exists,
            // has quests and is not cleared. Every other node is stopped.
            if (!map_data.area[i].isClear())
            {
                m_Node[i].WaitMove();
            }
            else
            {
                QuestMapContainer map_data_ex = dataContainer.getCurrentQuestMapEx();
                if (map_data_ex != null && map_data_ex.area != null
                     && i < map_data_ex.area.Length && map_data_ex.area[i].quest != null
                     && !map_data_ex.area[i].isClear())
                {
                    m_Node[i].WaitMove();
                }
                else
                {
                    m_Node[i].StopAnim();
                }

            }
        }
    }
}

/*
 * Drives the garden screen. Initialize requests the garden data and copies its trees and mana into
 * shared dataContainer arrays. Begin creates the six mana tabs once, then a coroutine waits for
 * the wood atlas and the level-up prefab before NodeSet fills the pooled tree nodes. A level-up
 * plays the prefab behind a touch blocker until CheckAnim flags the end for Update. Arrow buttons
 * fade the panel out, swap which arrow is visible and so which trees are hidden, then fade back
 * in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.LordeNo;
using LitJson.CalreTo;
using LitJson;

public class GardenMenu : MenuBaseSingleton<GardenMenu>
{
	private GameObject MyWebViewObject;

	[SerializeField]
	private AssetBundleLoadAtlas m_GardenWoodAtlas;

	[SerializeField]
	private GardenTreeNode m_Tree;

	[SerializeField]
	private GardenTab m_Tab;

	[SerializeField]
	private GameObject m_Grid;
	
	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UIScrollView m_View;

	[SerializeField]
	private UISlider m_Slider;

	[SerializeField]
	private Transform m_Frame;

	[SerializeField]
	private OnClickCallAction m_Ticket;

	[SerializeField]
	private OnClickCallAction m_Mana;

	[SerializeField]
	private OnClickCallAction m_NonTouch;

	private UnityEngine.Object m_LvUpAnimObject;
	private GameObject m_LvUpAnim;

	//滅びの塔素材アトラスファイルが配置されているディレクトリ
	private const string START_GARDEN_DIR = "Garden/";
	private const string GARDEN_WOOD = "Garden_wood";

	private List<GardenTab> m_TabList = new List<GardenTab>();
	private List<GardenTreeNode> m_TreeList = new List<GardenTreeNode>();

	private const int SIZE_WIDTH = 280;
	public Action m_ReturnAction;
	private int m_SelectTab;

	private bool m_isGardenTree;
	private bool m_isAnimEnd;

	public static GardenMenu GetInstance()
	{
		return MenuBaseSingleton<GardenMenu>.GetInstance("Prefabs/MyPage/Other/GardenMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		// Both arrows start hidden; GetGardenTree may later show the second, and the visible arrow
		// decides which trees NodeSet hides.
		m_ArrowObject[0].SetActive(false);
		m_ArrowObject[1].SetActive(false);
		gameObject.SetActive(false);
	}

	private void SetReturn()
	{
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			if(m_ReturnAction != null)
			{
				m_ReturnAction();
			}
		});
	}

	private void GetGardenTree()
	{
		// The variable is declared before assignment so the lambda can refer to itself and hand
		// itself to the error popups as the retry action.
		Action get_garden_tree = null;
		//mono挙動不審対策　動作を確認できないので保険
		get_garden_tree = () =>
		{
			m_isGardenTree = false;
			Debug.Log("get garden top start");
			dataContainer.Cm.setTask(dataContainer.Con.GetGardenTop(
				(GetGardenTopResponse getgardentopres) =>
				{
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					Debug.Log("get garden top complete");
					if(getgardentopres.Rescode == 0)
					{
						// Only the first Self element is read; the shared arrays are resized to
						// the response lengths, then filled in place.
						if(dataContainer.GardenTreeList == null || getgardentopres.Self[0].GardenTrees.Length != dataContainer.GardenTreeList.Length)
						{
							System.Array.Resize(ref dataContainer.GardenTreeList, getgardentopres.Self[0].GardenTrees.Length);
						}

						for(int i = 0; i < getgardentopres.Self[0].GardenTrees.Length; i++)
						{
							dataContainer.GardenTreeList[i] = getgardentopres.Self[0].GardenTrees[i];
						}

						if(dataContainer.GardenManaList == null || getgardentopres.Self[0].garden_mana.Length != dataContainer.GardenManaList.Length)
						{
							System.Array.Resize(ref dataContainer.GardenManaList, getgardentopres.Self[0].garden_mana.Length);
						}

						for(int i = 0; i < getgardentopres.Self[0].garden_mana.Length; i++)
						{
							dataContainer.GardenManaList[i] = getgardentopres.Self[0].garden_mana[i];
						}

						NodeCreate();
						m_isGardenTree = true;
						// Shows the second arrow when more than three trees fall to each of six
						// groups and no arrow is visible yet; for example, 24 trees give 24 / 6 =
						// 4.
						if(!m_ArrowObject[0].activeSelf && !m_ArrowObject[1].activeSelf && dataContainer.GardenTreeList.Length / 6  > 3)
						{
							m_ArrowObject[1].SetActive(true);
						}
					}
					else
					{
						Debug.Log("rescode :"+getgardentopres.Rescode);
						PopupError.Open(get_garden_tree);
					}
				}, 
				PopupError.GetHandler(get_garden_tree),
				()=>{},
				WaitIcon.Progress));
		};

		get_garden_tree();
	}


	private void LoadBundle(string url, Action<UnityEngine.Object> act)
	{
		AssetBundleObjects objects = null;

		AssetBundleLoadAuto ab_loader = AssetBundleLoadAuto.GetInstance();

		// Both callbacks act only while this menu object still exists, so a load finishing after
		// it is destroyed does nothing.
		Action<UnityEngine.Object> end = (UnityEngine.Object asset) =>
		{
			if(this != null && this.gameObject != null)
			{
				act(asset);
				objects = null;
			}
		};

		//ロードに失敗したら、エラー表示の前にやり直す処理
		Action error = () =>
		{
			if(this != null && this.gameObject != null)
			{
				WaitIcon.Stop();
				// On failure, the error popup gets the load handle and retries by calling
				// LoadBundle again with the same url and callback.
				PopupError.Open(objects, ()=>
				{
					LoadBundle(url, act);
				});
			}
		};

		objects = ab_loader.LoadStart(url, end, error, false);
	}

	public override bool IsInitializeEnd()
	{
		return base.IsInitializeEnd() && m_isGardenTree;
	}


	public override void Initialize()
	{
		WaitIcon.Go(0.8f);
		base.Initialize();
		GetGardenTree();
	}


	private void LoadAssetBundleData()
	{
		m_GardenWoodAtlas.Load(START_GARDEN_DIR + GARDEN_WOOD);

		Action<UnityEngine.Object> set_lvup_event_anim = (UnityEngine.Object obj) => 
		{
			if(obj != null)
			{
				m_LvUpAnimObject = obj;
			}
		};
		
		if(m_LvUpAnimObject == null)
		{
			LoadBundle("Event/Tower/Tower_garden_lvup", set_lvup_event_anim);
		}
	}

	private bool isAssetBundleLoad()
	{
		return m_GardenWoodAtlas.isEnd && m_GardenWoodAtlas.hasAtlas != null;
	}


	private IEnumerator CheckAnim()
	{
		Animator anim = m_LvUpAnim.GetComponent<Animator>();
		
		if(anim != null)
		{
			// Waits until layer 0's current state has played through once (normalized time 1);
			// without an Animator, the end is flagged at once.
			while(anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
			{
				yield return null;
			}
		}
		
		m_isAnimEnd = true;
	}
	
	private IEnumerator CheckLoad()
	{
		WaitIcon.Go(0.8f);
		LoadAssetBundleData();
		// Polls every frame until the atlas load has ended with an atlas and the level-up prefab
		// is set, keeping the wait icon up meanwhile.
		while(!isAssetBundleLoad() || m_LvUpAnimObject == null)
		{
			WaitIcon.Go(0.8f);
			yield return null;
		}

		WaitIcon.Stop();
		NodeSet(m_SelectTab * (dataContainer.GardenManaList.Length / 6));

		if(m_LvUpAnim == null)
		{
			// The level-up prefab has loaded by this point; it is waited on above together with
			// the atlas.
			m_LvUpAnim = Instantiate(m_LvUpAnimObject) as GameObject;
			m_LvUpAnim.transform.SetParent(m_Frame);
			m_LvUpAnim.transform.localScale = new Vector3(0.5f,0.5f,1.0f);
			m_LvUpAnim.transform.localPosition = Vector3.zero;
		}
		
		m_LvUpAnim.SetActive(false);
	}
	
	public override void Begin()
    {
		base.Begin();
		gameObject.SetActive(true);
		m_NonTouch.m_Action = () => {};
		// The touch blocker sits under the object named UICamera_70 while the menu is open and
		// goes back to m_Frame in End; it stays hidden until a level-up starts.
		m_NonTouch.gameObject.transform.SetParent(GameObject.Find("UICamera_70").transform);
		m_NonTouch.gameObject.SetActive(false);

		SetReturn();

		m_Ticket.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
			{
				HelpPagePopup card_info = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
				card_info.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode);
			}
		};

		m_Mana.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupManaDisp.Builder()
				.SetMana(dataContainer.GardenManaList)
				.Open();
		};

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Garden);

		// Six fixed x positions, 127 units apart, one per tab; the loop starts at the current tab
		// count, so repeated Begin calls add no tabs.
		int[] positionList = {-317, -190, -63, 63, 190, 317};
		for(int i = m_TabList.Count; i < positionList.Length; i++)
		{
			GardenTab tab = Instantiate(m_Tab);
			tab.gameObject.transform.SetParent(m_Grid.transform);
			tab.gameObject.transform.localScale = Vector3.one;
			if(i < positionList.Length)
			{
				tab.gameObject.transform.localPosition = new Vector3(positionList[i], 0, 0);
			}
			else
			{
				tab.gameObject.transform.localPosition = Vector3.zero;
			}

			Action<int> tab_click = null;
			// Every tab is reset to unselected with this handler, then the chosen one is switched
			// to selected with a no-op click. The index arrives from GardenTab as its mana id
			// minus one and is used as the tab position.
			tab_click = (int index) =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				for(int j = 0; j < m_TabList.Count; j++)
				{
					m_TabList[j].Active(tab_click);
				}
				m_SelectTab = index;
				m_TabList[m_SelectTab].NonActive();

				NodeSet(index * (dataContainer.GardenManaList.Length / 6));
			};
			// Tab i shows the mana entry at i times the stride GardenManaList.Length / 6; with 12
			// entries, tab 2 uses entry 4.
			tab.Set(dataContainer.GardenManaList[i * (dataContainer.GardenManaList.Length / 6)].mana_id, tab_click);

			if(i == 0)
			{
				tab.NonActive();
				m_SelectTab = 0;
			}
			else
			{
				tab.Active(tab_click);
			}
			
			m_TabList.Add(tab);
		}
		MenuFrame.SetActiveHelpButton(true, m_Ticket.m_Action);
		StartCoroutine(CheckLoad());
	}

	/// <summary>
	/// tab_index is an index into GardenManaList. Every pooled node is hidden, then each tree whose
	/// mana_id modulo 100 equals that entry's mana_id is bound to the next node in list order.
	/// </summary>
	private void NodeSet(int tab_index)
	{
		m_Slider.value = 0.0f;

		for(int i = 0; i < m_TreeList.Count; i++)
		{
			m_TreeList[i].gameObject.SetActive(false);
		}

		int j = 0;
		for(int i = 0; i < dataContainer.GardenTreeList.Length; i++)
		{
			if(dataContainer.GardenManaList[tab_index].mana_id == dataContainer.GardenTreeList[i].mana_id % 100)
			{
				GardenTreeContainer container = dataContainer.GardenTreeList[i];
				GardenTreeNode node = m_TreeList[j];
				// Trees with mana_id 100 or more take their name from the next mana entry; at
				// index 2 with mana_id 3, tree 103 matches because 103 % 100 = 3 and is named from
				// entry 3.
				int man_id = (dataContainer.GardenTreeList[i].mana_id >= 100) ? tab_index + 1 : tab_index;
				node.Set(container, j, dataContainer.GardenManaList[man_id].mana_name, m_GardenWoodAtlas.hasAtlas, (int index) => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// The animation moves onto the tapped node, 75 units up, and the blocker stops
					// taps until Update sees m_isAnimEnd. With no animation, the flag is set at
					// once, so Update still redraws.
					if(m_LvUpAnim != null)
					{
						m_LvUpAnim.transform.SetParent(m_TreeList[index].gameObject.transform);
						m_LvUpAnim.transform.localPosition = new Vector3(0, 75, 0);
						
						CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP);
						m_LvUpAnim.gameObject.SetActive(true);
						m_isAnimEnd = false;
						m_NonTouch.gameObject.SetActive(true);
						
						StartCoroutine(CheckAnim());
					}
					else
					{
						m_isAnimEnd = true;
					}
				});
				node.gameObject.SetActive(true);
				// j advances even when the node is hidden below, so hidden trees still use up a
				// node and its x position.
				j ++;
				node.transform.localPosition = new Vector3 (node.transform.localPosition.x, 0.0f, 0.0f);
				
				// With arrow 0 visible, only trees with mana_id 100 or more stay shown; with arrow
				// 1 visible, only those below 100 do.
				if(m_ArrowObject[0].activeSelf && dataContainer.GardenTreeList[i].mana_id < 100)
				{
					node.gameObject.SetActive(false);
				}
				else if(m_ArrowObject[1].activeSelf && dataContainer.GardenTreeList[i].mana_id >= 100)
				{
					node.gameObject.SetActive(false);
				}
			}
		}
	}

	private void NodeCreate()
	{
		m_Slider.value = 0.0f;
		// Grows the pool to one node per six trees and never shrinks it; with 36 trees, six nodes
		// sit at x 0, 280, 560 and so on up to 1400.
		for(int i = m_TreeList.Count; i < dataContainer.GardenTreeList.Length / 6; i++)
		{
			GardenTreeNode Node = Instantiate(m_Tree);
			Node.transform.SetParent(m_Panel.gameObject.transform);
			Node.transform.localPosition = new Vector3(SIZE_WIDTH * i, 0, 0);
			Node.transform.localScale = Vector3.one;
			Node.gameObject.SetActive(true);
			m_TreeList.Add(Node);
		}
	}
	private void Update()
	{
		for(int i = 0; i < m_TreeList.Count; i++)
		{
			if(m_TreeList[i].gameObject.activeInHierarchy)
			{
				m_TreeList[i].NodeUpdate();
			}
		}

		// Once a level-up ends, the blocker and animation are hidden and the nodes are rebuilt
		// from the shared data for the selected tab.
		if(m_isAnimEnd)
		{
			if(m_LvUpAnim != null)
			{
				m_LvUpAnim.gameObject.SetActive(false);
			}
			m_NonTouch.gameObject.SetActive(false);
			m_isAnimEnd = false;
			NodeSet(m_SelectTab * (dataContainer.GardenManaList.Length / 6));
		}
	}

	public override void End()
	{
		m_NonTouch.gameObject.transform.SetParent(m_Frame);
		m_LvUpAnim.gameObject.transform.SetParent(m_Frame);
		gameObject.SetActive(false);
	}



	public override bool Prev()
	{
		// Returns true when the back action was handled here: a web view popup is closed first,
		// otherwise the page goes back only if no popup is open.
		if(MyWebViewObject != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}

		if(!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}

	/// <summary>
	/// ポップアップ表示中かのチェック
	/// 表示中ならtrue 
	/// </summary>
	private bool PopupCheck()
	{
		if(PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}

	public void PressCall_Click(string code)
	{
		if(m_SwitchTree)
		{
			return;
		}

		switch(code)
		{
			case "ArrowButtonHigh":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				SwitchTree(1);
				break;
			case "ArrowButtonNormal":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				SwitchTree(0);
				break;
		}
	}

	private void SwitchTree(int num)
	{
		// num is the pressed arrow, 1 for high and 0 for normal; FADE_IN later hides that arrow
		// and shows the other.
		m_TreeStatus = num;
		OnChangeFade("FADE_OUT");
	}

	private void OnChangeFade(string state)
	{
		Hashtable ht_fade = new Hashtable();
		// Any running tween on the panel is destroyed first so two fades never drive the alpha at
		// once.
		iTween Com = m_PanelColor.gameObject.GetComponent<iTween>();

		if(Com != null)
		{
			Destroy(Com);
		}

		switch(state)
		{
			case "FADE_OUT":
				m_SwitchTree = true;
				ht_fade.Add("from", m_PanelColor.alpha);
				ht_fade.Add("to", 0.0f);
				ht_fade.Add("time", 0.05f);
				ht_fade.Add("easetype", iTween.EaseType.easeOutQuad);
				// iTween calls SetTreeAlpah and, on completion, OnChangeFade with FADE_IN by
				// method name, so renaming either breaks the switch.
				ht_fade.Add("onupdate", "SetTreeAlpah");
				ht_fade.Add("onupdatetarget", gameObject);
				ht_fade.Add("oncomplete", "OnChangeFade");
				ht_fade.Add("oncompletetarget", gameObject);
				ht_fade.Add("oncompleteparams", "FADE_IN");
				
				iTween.ValueTo(m_PanelColor.gameObject, ht_fade);
				break;
			case "FADE_IN":
				m_SwitchTree = false;
				// With m_TreeStatus 1, arrow 0 is shown and arrow 1 hidden, so NodeSet keeps only
				// trees with mana_id 100 or more.
				m_ArrowObject[(m_TreeStatus + 1) % 2].SetActive(true);
				m_ArrowObject[m_TreeStatus].SetActive(false);
				NodeSet(m_SelectTab * (dataContainer.GardenManaList.Length / 6));
				
				ht_fade.Add("from", m_PanelColor.alpha);
				ht_fade.Add("to", 1.0f);
				ht_fade.Add("time", 0.15f);
				ht_fade.Add("easetype", iTween.EaseType.easeInQuad);
				ht_fade.Add("onupdate", "SetTreeAlpah");
				ht_fade.Add("onupdatetarget", gameObject);
				
				iTween.ValueTo(m_PanelColor.gameObject, ht_fade);
				break;
		}
	}

	private void SetTreeAlpah(float _val)
	{
		m_PanelColor.alpha = _val;
	}

	[SerializeField]
	private GameObject[] m_ArrowObject;

	[SerializeField]
	private UITexture m_PanelColor;

	private int m_TreeStatus;
	private bool m_SwitchTree;
	
}

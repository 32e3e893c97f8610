/*
 * Shows the hero quest selection menu, a scrollable two-column list of card quests drawn from a
 * pool of reusable nodes. Initialize fetches the quest list from the server and splits it into
 * running and completed quests, and IsInitializeEnd reports when that has finished. Begin wires
 * the buttons and calls InitCardNode, which builds the visible list: it copies the chosen tab's
 * list, removes entries hidden by the army, element and rarity bit flags kept in MyPageData, sorts
 * by card level, and pins the starter unit first. After that, Update calls UpdateNode every frame,
 * which frees nodes that have scrolled out of range and assigns free nodes to unshown entries near
 * the top of the view. Begin reads m_RunList, so it needs a successful Initialize first.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class QuestMenuSelectHero : MenuBaseSingleton<QuestMenuSelectHero>
{
	#region フィールド
	[SerializeField]
	private UIWidget m_Pivot;
	[SerializeField]
	private UIPanel m_CardPanel;
	[SerializeField]
	private UIScrollView m_CardPanelScroll;
	[SerializeField]
	private UIWidget m_TotalHeight;
	[SerializeField]
	private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();
	private List<HeroQuestNode> m_CardNodes = new List<HeroQuestNode>();
	/// <summary>
	/// Runs parallel to m_CardNodes. Each slot holds the m_ViewList index its node shows, or -1
	/// when the node is free.
	/// </summary>
	private int[] m_CardNodesToLocalDataIndex;
	private List<CardQuestContainer> m_RunList;
	private List<CardQuestContainer> m_CompleteList;
	/// <summary>
	/// A filtered and sorted copy of m_RunList or m_CompleteList. All node positions and data
	/// indexes refer to this list.
	/// </summary>
	private List<CardQuestContainer> m_ViewList;
	[SerializeField]
	private UISprite m_ProgressButton;		// 開催中
	[SerializeField]
	private UISprite m_ClearButton;			// 終了済
	[SerializeField]
	private UISprite m_RefineButton;        // 絞込ボタン
	[SerializeField]
	private UISprite m_RefineLabel;         // 絞込文字

	private bool m_IsGetUserCardList = false;
	private UIAtlas m_HeroAtlas;
	private const int Column = 2;
	/// <summary>
	/// Sets the size of the node pool and the width of the data window that NodeActiveManager
	/// keeps.
	/// </summary>
	private const int ViewNodeNum = 16;
	private const int CardNodeWidth = 205;
	private const int CardNodeHeight = 130;
	/// <summary>
	/// 0 selects the running tab, and any other value selects the completed tab.
	/// </summary>
	private int m_ListMode = 0;
	/// <summary>
	/// Holds the card_root_id of the unit to pin at the top of the list, or -1 for none.
	/// </summary>
	private int m_StartUnitId = -1;

	/// <summary>
	/// When true and the starter unit is in the current tab, InitCardNode resets all filters to All
	/// so that unit stays visible.
	/// </summary>
	private bool m_FilterClear = true;

	/// <summary>
	/// When true, Begin shows the menu at full alpha right away; otherwise it starts transparent
	/// and waits for FadeIn.
	/// </summary>
	private bool m_IsStartView = false;
	#endregion
	#region プロパティ
	public bool IsStartView
	{
		get { return m_IsStartView; }
		set { m_IsStartView = value; }
	}
	public int StartUnitID
	{
		get { return m_StartUnitId; }
		set { m_StartUnitId = value; }
	}
	public bool FilterClear
	{
		get { return m_FilterClear; }
		set { m_FilterClear = value; }
	}
	#endregion
	#region メソッド
	public static QuestMenuSelectHero GetInstance()
	{
		return MenuBaseSingleton<QuestMenuSelectHero>.GetInstance("Prefabs/MyPage/Quest/SelectHeroMenu");
	}
	public void FadeIn()
	{
		TweenAlpha.Begin(m_Pivot.gameObject, 0.4f, 1f);
		m_CardPanelScroll.ResetPosition();
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.HeroQuest);
	}
	public void FadeOut()
	{
		TweenAlpha.Begin(m_Pivot.gameObject, 0.4f, 0f);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.World);
	}
	/// <summary>
	/// WebViewが有効だったら閉じて true を返す
	/// </summary>
	public bool HideWebView()
	{
		if (MyWebViewObject != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}

		return false;
	}
	/// <summary>
	/// get_user_card_list is declared before it is assigned so the lambda can pass itself as the
	/// retry action. A retry reruns the whole request, wait icon included. complete runs only when
	/// the response code is SUCCESS.
	/// </summary>
	private void GetUserCardList(Action complete)
	{
		Debug.Log("GetCardQuestList Start.\n");
		Action get_user_card_list = null;
		get_user_card_list = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetCardQuestList(
				// カードストーリー取得 
				res =>
				{
					Debug.Log("GetCardQuestList Complete.");
					WaitIcon.Stop();
					dataContainer.Cm.finish();

					if (res.Rescode == ResponseCode.SUCCESS)
					{
						var all = res.QuestList.ToArray();
						// A quest counts as running while card_story_id <= card_story_id_max. For
						// example, id 5 with max 5 is running, and id 6 with max 5 is completed.
						m_RunList = new List<CardQuestContainer>(Array.FindAll(all, x => x.card_story_id <= x.card_story_id_max));
						m_CompleteList = new List<CardQuestContainer>(Array.FindAll(all, x => x.card_story_id > x.card_story_id_max));
						if (complete != null)
						{
							complete();
						}
					}
					else
					{
						PopupError.Open(null, get_user_card_list);
					}
				},
				PopupError.GetHandler(get_user_card_list)
            ));
		};
		get_user_card_list();
	}
	/// <summary>
	/// Rebuilds the visible list for the given tab. It deactivates every node and marks every slot
	/// free, so nothing shows until UpdateNode refills the slots on later frames.
	/// </summary>
	private void InitCardNode(int state_refine)
	{
		m_ListMode = state_refine;

		// 16個に収まるように

		// ノードを16個作る
		for (int i = m_CardNodes.Count; i < ViewNodeNum; i++)
		{
			HeroQuestNode node = HeroQuestNode.GetInstance(m_CardPanel.transform);
			UIDragScrollView scroll = node.gameObject.SafeGetComponent<UIDragScrollView>();
			// Gives each node a drag-forwarding component so that dragging a node scrolls the
			// panel.
			scroll.scrollView = m_CardPanel.GetComponent<UIScrollView>();
			m_CardNodes.Add(node);
		}

        // ノードに表示しているデータ番号保存
		m_CardNodesToLocalDataIndex = new int[m_CardNodes.Count];
		for (int i = 0; i < m_CardNodes.Count; i++)
		{
			m_CardNodes[i].gameObject.SetActive(false);
			m_CardNodesToLocalDataIndex[i] = -1;
		}
        // 開催中、終了済みボタンの画像切り替え
		if (state_refine == 0)
		{
			m_ProgressButton.spriteName = "tx_c_g_btn_s1_gr";
			m_ClearButton.spriteName = "tx_c_g_btn_s1_off";
		}
		else
		{
			m_ProgressButton.spriteName = "tx_c_g_btn_s1_off";
			m_ClearButton.spriteName = "tx_c_g_btn_s1_gr";
		}

		if (state_refine == 0)
		{
			// 開催中表示
			m_ViewList = new List<CardQuestContainer>(m_RunList);
		}
		else
		{
			// 終了済表示
			m_ViewList = new List<CardQuestContainer>(m_CompleteList);
		}

		// フィルタクリア時はステータスをAllに（スターターフラグがあるときはスターターフラグの優先）
		if (m_FilterClear == true && m_StartUnitId != -1)
		{
			int index = m_ViewList.FindIndex(x => x.card_root_id == m_StartUnitId);
			if (index != -1)
			{
				MyPageData.m_HeroQuestArmyFilter = MyPageData.FilterArmy.All;
				MyPageData.m_HeroQuestElementFilter = MyPageData.FilterElement.All;
				MyPageData.m_HeroQuestRarityFilter = MyPageData.FilterRarity.All;
				dataContainer.save();
			}
		}

        // フィルタが失敗していたらフィルタボタンの色を変える
		bool filter_fail = false;
		// ジョブ
		if ((MyPageData.m_HeroQuestArmyFilter & MyPageData.FilterArmy.Fencer) == 0) { m_ViewList.RemoveAll(x => x.army_type == (int)Global.Army.Fencer); filter_fail = true; }
		if ((MyPageData.m_HeroQuestArmyFilter & MyPageData.FilterArmy.Trooper) == 0) { m_ViewList.RemoveAll(x => x.army_type == (int)Global.Army.Trooper); filter_fail = true; }
		if ((MyPageData.m_HeroQuestArmyFilter & MyPageData.FilterArmy.Archer) == 0) { m_ViewList.RemoveAll(x => x.army_type == (int)Global.Army.Archer); filter_fail = true; }
		if ((MyPageData.m_HeroQuestArmyFilter & MyPageData.FilterArmy.Sorcerer) == 0) { m_ViewList.RemoveAll(x => x.army_type == (int)Global.Army.Sorcerer); filter_fail = true; }
		if ((MyPageData.m_HeroQuestArmyFilter & MyPageData.FilterArmy.Berserker) == 0) { m_ViewList.RemoveAll(x => x.army_type == (int)Global.Army.Berserker); filter_fail = true; }
        if ((MyPageData.m_HeroQuestArmyFilter & MyPageData.FilterArmy.Lancer) == 0) { m_ViewList.RemoveAll(x => x.army_type == (int)Global.Army.Lancer); filter_fail = true; }
		// 属性
		if ((MyPageData.m_HeroQuestElementFilter & MyPageData.FilterElement.Fire) == 0) { m_ViewList.RemoveAll(x => x.elementType == (int)Global.ElementType.Fire); filter_fail = true; }
		if ((MyPageData.m_HeroQuestElementFilter & MyPageData.FilterElement.Water) == 0) { m_ViewList.RemoveAll(x => x.elementType == (int)Global.ElementType.Water); filter_fail = true; }
		if ((MyPageData.m_HeroQuestElementFilter & MyPageData.FilterElement.Wind) == 0) { m_ViewList.RemoveAll(x => x.elementType == (int)Global.ElementType.Wind); filter_fail = true; }
		if ((MyPageData.m_HeroQuestElementFilter & MyPageData.FilterElement.Light) == 0) { m_ViewList.RemoveAll(x => x.elementType == (int)Global.ElementType.Light); filter_fail = true; }
		if ((MyPageData.m_HeroQuestElementFilter & MyPageData.FilterElement.Darkness) == 0) { m_ViewList.RemoveAll(x => x.elementType == (int)Global.ElementType.Darkness); filter_fail = true; }
		// レアリティ
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.N) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.N); filter_fail = true; }
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.R) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.R); filter_fail = true; }
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.HR) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.HR); filter_fail = true; }
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.SR) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.SR); filter_fail = true; }
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.SSR) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.SSR); filter_fail = true; }
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.LR) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.LR); filter_fail = true; }
		if ((MyPageData.m_HeroQuestRarityFilter & MyPageData.FilterRarity.UR) == 0) { m_ViewList.RemoveAll(x => x.rarity == (int)Global.Rarity.UR); filter_fail = true; }
		if (filter_fail == true)
		{
			m_RefineButton.spriteName = "tx_c_g_btn_s1_re";
			m_RefineLabel.spriteName = "tx_q_btn_filter_on";
			m_RefineLabel.MakePixelPerfect();
		}
		else
		{
			m_RefineButton.spriteName = "tx_c_g_btn_s1_bl";
			m_RefineLabel.spriteName = "tx_q_btn_filter_off";
			m_RefineLabel.MakePixelPerfect();
		}

		// Sorts by card_lv, highest first; levels 10, 40, 25 become 40, 25, 10. List.Sort is not
		// stable, so entries with equal levels can come out in any order.
		m_ViewList.Sort((l, r) => r.card_lv - l.card_lv);

		// スターターフラグがあるときは最初の要素に持ってくる
		if (m_StartUnitId != -1)
        {
            // 各要素、IDを受け取る
			int index = m_ViewList.FindIndex(x => x.card_root_id == m_StartUnitId);
			if (index != -1)
			{
				CardQuestContainer target = m_ViewList[index];
				m_ViewList.RemoveAt(index);
				m_ViewList.Insert(0, target);
			}
		}

		// The integer division rounds the row count up. For example, 5 entries give 3 rows, so the
		// height is 390; 0 entries give 0.
		m_TotalHeight.height = ((m_ViewList.Count + 1) / Column) * CardNodeHeight;
		// For height 390 this gives 195 - 65 = 130, so the widget is placed at y = -130. The 65 is
		// half of CardNodeHeight.
		int height = (m_TotalHeight.height / 2) - 65;
		m_TotalHeight.transform.localPosition = new Vector3(0, -height, 0);
		m_CardPanelScroll.ResetPosition();
	}
	/// <summary>
	/// Frees each node whose data index is outside [top, top + 16). For example, with top 4, nodes
	/// showing 4 to 19 are kept.
	/// </summary>
	private void NodeActiveManager()
	{
		int top_data_index = GetTopDataIndex();
		if (top_data_index == -1)
		{
			return;
		}

		for (int i = 0; i < m_CardNodesToLocalDataIndex.Length; i++)
		{
			if (m_CardNodesToLocalDataIndex[i] == -1)
			{
				continue;
			}

			if (top_data_index <= m_CardNodesToLocalDataIndex[i] && m_CardNodesToLocalDataIndex[i] < top_data_index + ViewNodeNum)
			{
				continue;
			}

			m_CardNodesToLocalDataIndex[i] = -1;
			m_CardNodes[i].gameObject.SetActive(false);
		}
	}
	private bool IsViewDataIndex(int index)
	{
		// A linear scan over the 16 slots.
		return Array.Exists(m_CardNodesToLocalDataIndex, x => x == index);
	}
	/// <summary>
	/// Returns the first index from the top of the window that no node shows, or -1. The index can
	/// be past the end of m_ViewList, and UpdateNode checks for that.
	/// </summary>
	private int GetViewDataIndex()
	{
		int top_data_index = GetTopDataIndex();
		if (top_data_index == -1)
		{
			return -1;
		}

		int view_data_index = -1;
		for (int i = top_data_index; i < top_data_index + m_CardNodesToLocalDataIndex.Length; i++)
		{
			if (IsViewDataIndex(i))
			{
				continue;
			}

			view_data_index = i;
			break;
		}

		return view_data_index;
	}
	/// <summary>
	/// Assigns at most Column * 4 = 8 nodes per frame, which spreads a large refill over several
	/// frames. If every slot is taken, an iteration assigns nothing.
	/// </summary>
	private void UpdateNode()
	{
		NodeActiveManager();
		for (int i = 0; i < Column * 4; i++)
		{
			// A -1 comes back before Begin, while m_ViewList is null, and also when the list is
			// empty, because GetTopDataIndex clamps to Count - 1.
			int view_data_index = GetViewDataIndex();
			if (view_data_index == -1)
			{
				break;
			}

			/// ミニリストサイズを超えているか
			if (view_data_index >= m_ViewList.Count)
			{
				break;
			}
			for (int j = 0; j < m_CardNodesToLocalDataIndex.Length; j++)
			{
				if (m_CardNodesToLocalDataIndex[j] == -1)
				{
					m_CardNodesToLocalDataIndex[j] = view_data_index;
					SetNode(j);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Builds the tap and memo callbacks around this node's entry, then places the node in the grid
	/// and activates it.
	/// </summary>
	private void SetNode(int node_index)
	{
		HeroQuestNode node = m_CardNodes[node_index];
		int data_index = m_CardNodesToLocalDataIndex[node_index];
		if (m_ViewList.Count == 0)
		{
			// 空データ
			return;
		}
		if (data_index < 0)
		{
			return;
		}
		CardQuestContainer data = m_ViewList[data_index];
		if (data == null)
		{
			return;
		}

		// ノードタップ挙動
		Action touchCallback = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			if (data != null)
			{
				// 未開催
				if (data.require_msg != string.Empty)
				{
					// 開放条件表記に「進化」が入っていたら進化画面に、それ以外は強化画面に飛ぶ
					// 開放条件「進化」
					if (data.user_card_id != -1)
					{
						// Messages that contain this text go to the party summary screen. All
						// other messages go to the power-up screen with the user's card id.
						if (data.require_msg.IndexOf("進化") >= 0)
						{
							new PopupMessage.Builder()
								.setText("「開放条件:" + data.require_msg + "」が達成されていません。")
								.addButton(PopupButton.typeBack, null)
								.addButton(PopupButton.typeUnit, (x2) => { MyPageTransControl.Instance.Trans("PartySummaryMenu", null); x2.close(); })
								.open();
						}
						// 開放条件「それ以外」
						else
						{
							new PopupMessage.Builder()
								.setText("「開放条件:" + data.require_msg + "」が達成されていません。")
								.addButton(PopupButton.typeBack, null)
								.addButton(PopupButton.typePower, (x2) => { MyPageTransControl.Instance.Trans("UnitPowerUpMenuID", data.user_card_id); x2.close(); })
								.open();
						}
					}
					// ユーザーに持っていない
					else
					{
						new PopupMessage.Builder()
							.setText("「開放条件:" + data.require_msg + "」が達成されていません。")
							.addButton(PopupButton.typeBack, null)
							.open();
					}
				}
				// 開催中
				else if (data.card_story_id <= data.card_story_id_max)
				{
					dataContainer.CurrentCardQuest = data;
					dataContainer.QuestTypeID = dataContainer.QuestType.Hero;
					MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
				}
			}
		};

		// メモボタン挙動
		Action memo1Callback = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			dataContainer.CurrentCardQuest = data;
			StartNovel(data.novel_part1);
		};

		// メモボタン挙動
		Action memo2Callback = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			dataContainer.CurrentCardQuest = data;
			StartNovel(data.novel_part2);
		};

		// The column is index % 2 and the row is index / 2. For example, index 5 lands at x = 175
		// and y = -260.
		float pos_x = -175 + ((m_CardNodesToLocalDataIndex[node_index] % Column) * 350);
		float pos_y = ((m_CardNodesToLocalDataIndex[node_index] / Column) * CardNodeHeight);
		node.transform.localPosition = new Vector3(pos_x, -pos_y, 0);
		node.gameObject.SetActive(true);
		node.Initialize(data, touchCallback, memo1Callback, memo2Callback);
	}
	/// <summary>
	/// Converts the panel's scroll offset to the first data index of the row one above the visible
	/// top. For example, y = 400 gives (400 - 130) / 130 = 2 rows, which is index 4. The result is
	/// capped at Count - 1.
	/// </summary>
	private int GetTopDataIndex()
	{
		if (m_ViewList == null)
		{
			return -1;
		}

		int top_data_index = (int)(m_CardPanel.transform.localPosition.y - CardNodeHeight) / CardNodeHeight;
		top_data_index *= Column;
		top_data_index = Math.Min(top_data_index, m_ViewList.Count - 1);
		return top_data_index;
	}

    /// <summary>
    /// Set by ShowWebView and cleared by its close callback. HideWebView checks it.
    /// </summary>
    GameObject MyWebViewObject = null;

    /// <summary>
    /// Even positions of novel_ids fill StoryPrevList and odd positions fill StoryAfterList, and a
    /// null entry is written as "0.0". For example, 4 ids give prev[0], after[0], prev[1], after[1]
    /// and StoryLoadMax 2. An odd length still rounds StoryLoadMax down.
    /// </summary>
    private void StartNovel(string[] novel_ids)
	{
		if (novel_ids == null) { return; }
		if (novel_ids.Length == 0) { return; }

		// ストーリー再生
		MyPageData.m_LastPage = MyPageData.LastPage.HeroQuest;
		BattleData.StoryOnlyFlag = true;

		// 読み込み済み部分はクリア
        int count1 = 0;
		int count2 = 0;
		for (int i = 0; i < novel_ids.Length; i++)
		{
			if (i % 2 == 0)
			{
				if (novel_ids[i] == null) { BattleData.StoryPrevList[count1] = "0.0"; }
				else { BattleData.StoryPrevList[count1] = novel_ids[i]; }
				count1 = count1 + 1;
			}
			else
			{
				if (novel_ids[i] == null) { BattleData.StoryAfterList[count2] = "0.0"; }
				else { BattleData.StoryAfterList[count2] = novel_ids[i]; }
				count2 = count2 + 1;
			}
		}
		BattleData.StoryLoadMax = novel_ids.Length / 2;

		dataContainer.StorySkip = 0;
		MainMenu.GetInstance().ChangeSceneFade("Story");
	}

    /// <summary>
    /// If the current screen has a help page, this opens the help popup titled with the screen code
    /// plus the title. Otherwise it opens a full-mode web view at InfoURL + url, with a close
    /// button 90% of the screen wide and 60 high.
    /// </summary>
    private void ShowWebView(string title, string url)
    {
		if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode)){
			HelpPagePopup.Instance.GetComponent<HelpPagePopup>().Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode + title);
		}else{
        MyWebViewObject = Global.CreateWebViewObject();
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState()
				.Set(title, dataContainer.InfoURL + url, () => { MyWebViewObject = null; })
				.SetReceiver(link =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// リクエストが飛んできたので、WebViewオブジェクトを閉じて適当なメニューへ入る
					if (MainMenu.GetInstance().ChangeMenu(link,this.Manager))
					{
              MyWebViewObject.GetComponent<WebViewPopup>().Close();
					}
				})
				.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
				.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
				() => { return; },
				() => { return; }
			)));
		}
	}

	/// <summary>
	/// Opens the filter window with the current flags. On return, each changed flag is written back
	/// and the data is saved.
	/// </summary>
	private void CardListSortAction()
	{
		// 現在の設定で開く
		UnitFilterWindow.SortParam param = new UnitFilterWindow.SortParam();
		param.m_Army = MyPageData.m_HeroQuestArmyFilter;
		param.m_Element = MyPageData.m_HeroQuestElementFilter;
		param.m_Rarity = MyPageData.m_HeroQuestRarityFilter;
		// 戻ってきたときのコール
		Action<UnitFilterWindow.SortParam> call_back = (UnitFilterWindow.SortParam x) =>
		{
			bool param_change = false;
			if (MyPageData.m_HeroQuestArmyFilter != x.m_Army) { MyPageData.m_HeroQuestArmyFilter = x.m_Army; param_change = true; }
			if (MyPageData.m_HeroQuestElementFilter != x.m_Element) { MyPageData.m_HeroQuestElementFilter = x.m_Element; param_change = true; }
			if (MyPageData.m_HeroQuestRarityFilter != x.m_Rarity) { MyPageData.m_HeroQuestRarityFilter = x.m_Rarity; param_change = true; }
			dataContainer.save();

			// 変更が入ったらリストを切り替え
			if (param_change == true)
			{
				// Changed filters clear the starter unit, so it is no longer pinned and no longer
				// forces the filters back to All.
				m_StartUnitId = -1;
				InitCardNode(m_ListMode);
			}
			UnitFilterWindow.Close();
		};
		UnitFilterWindow.Open(param, call_back);
	}
	#endregion
	#region MonoBehaviourコールバック
	/// <summary>
	/// Keeps the menu hidden until Begin activates it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		IsStartView = false;
		m_ListMode = 0;
		gameObject.SetActive(false);
	}
	private void Update()
	{
		// Runs every frame while the menu is active, so scrolling fills and frees nodes.
		UpdateNode();
	}
	#endregion
	#region IMenuCallback
	public override void Initialize()
	{
		m_IsGetUserCardList = false;
		// The flag stays false if the request fails, so IsInitializeEnd keeps returning false
		// while the error popup offers a retry.
		GetUserCardList(() => { m_IsGetUserCardList = true; });
	}
	public override bool IsInitializeEnd()
	{
		return m_IsGetUserCardList;
	}
	public override void Begin()
	{
		gameObject.SetActive(true);

		Action<int> change_mode = (int next_mode) =>
		{
			// Tapping the tab that is already selected only plays the cancel sound.
			if (m_ListMode == next_mode)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				return;
			}

			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			InitCardNode(next_mode);
		};

		// タブ
		m_Clicks[0].m_Action = () => { change_mode(0); m_CardPanelScroll.DisableSpring(); m_CardPanelScroll.InvalidateBounds(); m_CardPanelScroll.RestrictWithinBounds(true); };
		m_Clicks[1].m_Action = () => { change_mode(1); m_CardPanelScroll.DisableSpring(); m_CardPanelScroll.InvalidateBounds(); m_CardPanelScroll.RestrictWithinBounds(true); };
		// 絞込みボタン
		m_Clicks[2].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); CardListSortAction(); };
		// 遊び方ボタン
		m_Clicks[3].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); ShowWebView("遊び方", "webview_html/event/hero.php"); };
		// 配信ユニットボタン
		m_Clicks[4].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); ShowWebView("配信ユニット一覧", "webview_html/event/hero_before.php"); };

		// The starter unit picks the tab: running if m_RunList contains it, otherwise the
		// completed tab, even if m_CompleteList does not contain it either.
		if (m_StartUnitId != -1)
		{
			if (m_RunList.Exists(x => m_StartUnitId == x.card_root_id))
			{
				m_ListMode = 0;
			}
			else
			{
				m_ListMode = 1;
			}
		}
		InitCardNode(m_ListMode);
		m_CardPanelScroll.DisableSpring();
		m_CardPanelScroll.InvalidateBounds();
		m_CardPanelScroll.RestrictWithinBounds(true);
		if (IsStartView == true)
		{
			m_Pivot.alpha = 1;
			MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.HeroQuest);
		}
		else
		{
			m_Pivot.alpha = 0;
		}
	}
	/// <summary>
	/// Resets the starter unit, the tab and the start-view flag so the next opening starts on the
	/// running tab with no pinned unit.
	/// </summary>
	public override void Terminate()
	{
		IsStartView = false;
		m_ListMode = 0;
		m_StartUnitId = -1;
	}
	public override void End()
	{
		gameObject.SetActive(false);
	}
	#endregion
}

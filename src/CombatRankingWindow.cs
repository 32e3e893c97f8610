/*
 * Shows a stacked popup with three ranking tabs (total, beginner, duel) that share one list view.
 * Open and DuelOpen load the prefab and call ConnectRanking. Its response callback fills the list
 * through one of the SetRankingNodeData overloads, sets captions and frame sprites, lays out the
 * own-rank panel and list sizes, and loads the player's leader card image. Tab buttons save the
 * scroll value for the tab being left and restore the stored value for the tab being entered. The
 * window stays inactive from Awake until the first successful response.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class CombatRankingWindow : PopupStackable 
{
	[SerializeField]
	private OnClickCallAction m_LeftTabButton;
	[SerializeField]
	private OnClickCallAction m_RightTabButton;
	[SerializeField]
	private OnClickCallAction m_DuelTabButton;
	[SerializeField]
	private OnClickCallAction m_CloseButton;

	/// <summary>
	/// Objects shown only while the matching tab is selected; ChangeTab switches whole arrays on or
	/// off.
	/// </summary>
	[SerializeField]
	private GameObject[] m_LeftDrawObj;
	[SerializeField]
	private GameObject[] m_RightDrawObj;
	[SerializeField]
	private GameObject[] m_DuelDrawObj;
	[SerializeField]
	private UIPanel m_ListPanel;
	[SerializeField]
	private UITexture m_CardImage;
	/// <summary>
	/// Indices used: 0 to 2 for the own-rank rank, name and point, 3 to 6 for tab captions, 7 for
	/// the empty-duel notice, so the list needs at least eight entries.
	/// </summary>
	[SerializeField]
	private List<UILabel> m_Labels = new List<UILabel>();
	/// <summary>
	/// Indices 0 and 1 are the own-rank element frame and army icon; 2 to 5 are frame and
	/// title-line sprites that differ between the duel tab and the others.
	/// </summary>
	[SerializeField]
	private List<UISprite> m_Sprites = new List<UISprite>();
	[SerializeField]
	private GameObject m_SubTitleObj;
	[SerializeField]
	private GameObject m_MyRankObj;

	[SerializeField]
	private UIWidget m_BackFrameWidget;

	/// <summary>
	/// Current tab: 0 total, 1 beginner, 2 duel. The response callback in ConnectRanking reads it
	/// when the reply arrives, not when the request is sent.
	/// </summary>
	private int m_SelectTab;
	/// <summary>
	/// False for the first request, which also makes the window appear; true for tab switches,
	/// which only refresh the contents.
	/// </summary>
	private bool m_Update;
	/// <summary>
	/// Scroll value applied after the next response; the three fields below hold the last scroll
	/// value saved for each tab.
	/// </summary>
	private float m_SliderValue;
	private float m_AllSliderValue;
	private float m_BegSliderValue;
	private float m_DuelSliderValue;
	/// <summary>
	/// Sizes passed to the list's SetSize. Every layout keeps range minus back at 16 and back minus
	/// fore at 64, as in 300, 284, 220.
	/// </summary>
	private float m_RangeSize = 300.0f;
	private int m_BackSize = 284;
	private int m_ForeSize = 220;

	/// <summary>
	/// Non-null once a card image load has started; CardImageLoad then skips further image loads.
	/// </summary>
	private AssetBundleLoadAuto m_AssetBundleLoader;
	private OtherMenuProfileCombatRanking m_CombatRanking;

	/// <summary>
	/// Opens on the tab held in m_SelectTab, which is 0 for a fresh instance.
	/// </summary>
	public static void Open()
	{
		PopupBase.load<CombatRankingWindow>("Prefabs/Frontmost/CombatRanking")._Open();
	}

	/// <summary>
	/// Clears every stored scroll position, so each tab starts at 0.
	/// </summary>
	private void _Open()
	{
		m_SliderValue = 0.0f;
		m_AllSliderValue = 0.0f;
		m_BegSliderValue = 0.0f;
		m_DuelSliderValue = 0.0f;
		ConnectRanking(m_SelectTab);
	}

	/// <summary>
	/// Same as Open, but always starts on the duel tab.
	/// </summary>
	public static void DuelOpen()
	{
		PopupBase.load<CombatRankingWindow>("Prefabs/Frontmost/CombatRanking")._DuelOpen();
	}

	private void _DuelOpen()
	{
		m_SliderValue = 0.0f;
		m_AllSliderValue = 0.0f;
		m_BegSliderValue = 0.0f;
		m_DuelSliderValue = 0.0f;
		ConnectRanking(2);
	}

	/// <summary>
	/// Keeps the window hidden until the first response in ConnectRanking activates it, and links
	/// the list view back to this window.
	/// </summary>
	private void Awake()
	{
		gameObject.SetActive(false);

		m_CombatRanking = OtherMenuProfileCombatRanking.GetInstance(m_ListPanel.transform);
		m_CombatRanking.RankingWindow = this;

		// The order matters. m_SliderValue takes the target tab's stored value before the live
		// list position is saved into the slot of the tab being left. The request then runs with
		// bUpdate true, so contents refresh without reopening. Example: going from tab 2 to tab 0
		// saves the live value in m_DuelSliderValue and restores m_AllSliderValue after the
		// response.
		m_LeftTabButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SliderValue = m_AllSliderValue;
			if (m_SelectTab == 0)
			{
				m_AllSliderValue = m_CombatRanking.GetSliderValue();
			}
			else if (m_SelectTab == 1)
			{
				m_BegSliderValue = m_CombatRanking.GetSliderValue();
			}
			else if (m_SelectTab == 2)
			{
				m_DuelSliderValue = m_CombatRanking.GetSliderValue();
			}
			ConnectRanking(0, true);
		};

		// Same pattern as the left tab, with tab 1 and m_BegSliderValue as the target.
		m_RightTabButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SliderValue = m_BegSliderValue;
			if (m_SelectTab == 0)
			{
				m_AllSliderValue = m_CombatRanking.GetSliderValue();
			}
			else if (m_SelectTab == 1)
			{
				m_BegSliderValue = m_CombatRanking.GetSliderValue();
			}
			else if (m_SelectTab == 2)
			{
				m_DuelSliderValue = m_CombatRanking.GetSliderValue();
			}
			ConnectRanking(1, true);
		};

		// Same pattern as the left tab, with tab 2 and m_DuelSliderValue as the target.
		m_DuelTabButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SliderValue = m_DuelSliderValue;
			if (m_SelectTab == 0)
			{
				m_AllSliderValue = m_CombatRanking.GetSliderValue();
			}
			else if (m_SelectTab == 1)
			{
				m_BegSliderValue = m_CombatRanking.GetSliderValue();
			}
			else if (m_SelectTab == 2)
			{
				m_DuelSliderValue = m_CombatRanking.GetSliderValue();
			}
			ConnectRanking(2, true);
		};

		m_CloseButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
		};
	}

	/// <summary>
	/// Treats a released Escape key as a tap on the close button. This happens only on Android and
	/// in the Windows or macOS editor, and not while WaitIcon.IsMoving reports true.
	/// </summary>
	void EscapeKeyAction()
	{
		if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXEditor) == false)
		{
			return;
		}
		if (WaitIcon.IsMoving())
		{
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape) == false)
		{
			return;
		}

		if ((m_CloseButton != null) && (m_CloseButton.m_Action != null))
		{
			m_CloseButton.m_Action();
		}
	}

	private void Update() 
	{
		EscapeKeyAction();
	}

	/// <summary>
	/// Forces a garbage collection, then turns off the other two tabs' objects before turning on
	/// the chosen ones. An object listed in more than one array therefore ends up active. Values
	/// other than 0, 1 or 2 change nothing after the collection.
	/// </summary>
	private void ChangeTab(int nSelectTab)
	{
		Global.GarbageCollection();

		if (nSelectTab == 0)
		{
			for (int i = 0; i < m_RightDrawObj.Length; i++)
			{
				m_RightDrawObj[i].SetActive(false);
			}
			for (int i = 0; i < m_DuelDrawObj.Length; i++)
			{
				m_DuelDrawObj[i].SetActive(false);
			}
			for (int i = 0; i < m_LeftDrawObj.Length; i++)
			{
				m_LeftDrawObj[i].SetActive(true);
			}
		}
		else if (nSelectTab == 1)
		{
			for (int i = 0; i < m_LeftDrawObj.Length; i++)
			{
				m_LeftDrawObj[i].SetActive(false);
			}
			for (int i = 0; i < m_DuelDrawObj.Length; i++)
			{
				m_DuelDrawObj[i].SetActive(false);
			}
			for (int i = 0; i < m_RightDrawObj.Length; i++)
			{
				m_RightDrawObj[i].SetActive(true);
			}
		}
		else if (nSelectTab == 2)
		{
			for (int i= 0; i < m_RightDrawObj.Length; i++)
			{
				m_RightDrawObj[i].SetActive(false);
			}
			for (int i = 0; i < m_LeftDrawObj.Length; i++)
			{
				m_LeftDrawObj[i].SetActive(false);
			}
			for (int i = 0; i < m_DuelDrawObj.Length; i++)
			{
				m_DuelDrawObj[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Builds the server error handler for one request; retry is the action to rerun. It clears the
	/// loading and wait icons and asks whether to retry. Yes calls retry. No shows a second message
	/// whose button closes this window, clears dataContainer.Cm when present and loads the Title
	/// scene.
	/// </summary>
	public CalreTo.LordeNo.RpcoderErrorHandler RankingError(System.Action retry)
	{
		return delegate(string errorType, string message, string targetScene, object errorData) {
			LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
			WaitIcon.Stop();
			new PopupMessage.Builder().setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？").addButton(PopupButton.typeNo, (PopupMessage x) => {
				x.close();
				new PopupMessage.Builder().setText("タイトルに戻ります。").addButton(PopupButton.typeOk, (x2) =>
				{
					x2.close();
					close();
					if (dataContainer.Cm != null)
					{
						dataContainer.Cm.Clear();
					}
					SceneManager.LoadScene("Title");
				}).open();
			}).addButton(PopupButton.typeYes, (PopupMessage x) => {
				x.close();
				retry();
			}).setErrorPop(true).open();
		};
	}
	
	/// <summary>
	/// Used when the server replies with a non-zero result code. The code goes into the message,
	/// and the button closes both the message and this window.
	/// </summary>
	public void CloseError(int nError)
	{
		string strString = "通信エラーが発生しました。(エラー" + nError + ")\nしばらく時間をあけてから\n再度、お試しください。";
		new PopupMessage.Builder().setText(strString).addButton(PopupButton.typeClose, (PopupMessage x) => {
			close();
			x.close();
		}).open();
	}

	/// <summary>
	/// Replaces the list view's contents with one GuildRankingContainer per entry, with point taken
	/// from all_unit_combat, then rebuilds the list. Returns true when the logged-in user's id
	/// appears among the entries. An empty array gives an empty list and false.
	/// </summary>
	private bool SetRankingNodeData(LitJson.CalreTo.TotalStatusRankingContainer[] node_data)
	{
		bool ret_flag = false;

		m_CombatRanking.m_ViewList = new GuildRankingContainer[node_data.Length];
		for (int i = 0; i < node_data.Length; i++)
		{

			m_CombatRanking.m_ViewList[i] = new GuildRankingContainer();
			m_CombatRanking.m_ViewList[i].rank = node_data[i].ranking;
			m_CombatRanking.m_ViewList[i].card_id = node_data[i].leader_card_id;
			m_CombatRanking.m_ViewList[i].army_type = node_data[i].army_type;
			m_CombatRanking.m_ViewList[i].elementType = node_data[i].elementType;
			m_CombatRanking.m_ViewList[i].user_id = node_data[i].user_id;
			m_CombatRanking.m_ViewList[i].clan_id = node_data[i].clan_id;
			m_CombatRanking.m_ViewList[i].point = node_data[i].all_unit_combat;
			m_CombatRanking.m_ViewList[i].user_name = node_data[i].name;
			m_CombatRanking.m_ViewList[i].guild_name = node_data[i].clan_name;
			m_CombatRanking.m_ViewList[i].upgrade_level = node_data[i].upgrade_level;
			if (node_data[i].user_id == dataContainer.UserBase.user_id)
			{
				ret_flag = true;
			}
		}

		m_CombatRanking.SetListInit();
		return ret_flag;
	}

	/// <summary>
	/// Same copy for the beginner ranking entries.
	/// </summary>
	private bool SetRankingNodeData(LitJson.CalreTo.TotalStatusBeginnerRankingContainer[] node_data)
	{
		bool ret_flag = false;

		m_CombatRanking.m_ViewList = new GuildRankingContainer[node_data.Length];
		for (int i = 0; i < node_data.Length; i++)
		{

			m_CombatRanking.m_ViewList[i] = new GuildRankingContainer();
			m_CombatRanking.m_ViewList[i].rank = node_data[i].ranking;
			m_CombatRanking.m_ViewList[i].card_id = node_data[i].leader_card_id;
			m_CombatRanking.m_ViewList[i].army_type = node_data[i].army_type;
			m_CombatRanking.m_ViewList[i].elementType = node_data[i].elementType;
			m_CombatRanking.m_ViewList[i].user_id = node_data[i].user_id;
			m_CombatRanking.m_ViewList[i].clan_id = node_data[i].clan_id;
			m_CombatRanking.m_ViewList[i].point = node_data[i].all_unit_combat;
			m_CombatRanking.m_ViewList[i].user_name = node_data[i].name;
			m_CombatRanking.m_ViewList[i].guild_name = node_data[i].clan_name;
			m_CombatRanking.m_ViewList[i].upgrade_level = node_data[i].upgrade_level;
			if (node_data[i].user_id == dataContainer.UserBase.user_id)
			{
				ret_flag = true;
			}
		}

		m_CombatRanking.SetListInit();
		return ret_flag;
	}

	/// <summary>
	/// Same copy for the duel ranking entries.
	/// </summary>
	private bool SetRankingNodeData(LitJson.CalreTo.DuelRankingContainer[] node_data)
	{
		bool ret_flag = false;

		m_CombatRanking.m_ViewList = new GuildRankingContainer[node_data.Length];
		for (int i = 0; i < node_data.Length; i++)
		{

			m_CombatRanking.m_ViewList[i] = new GuildRankingContainer();
			m_CombatRanking.m_ViewList[i].rank = node_data[i].ranking;
			m_CombatRanking.m_ViewList[i].card_id = node_data[i].leader_card_id;
			m_CombatRanking.m_ViewList[i].army_type = node_data[i].army_type;
			m_CombatRanking.m_ViewList[i].elementType = node_data[i].elementType;
			m_CombatRanking.m_ViewList[i].user_id = node_data[i].user_id;
			m_CombatRanking.m_ViewList[i].clan_id = node_data[i].clan_id;
			m_CombatRanking.m_ViewList[i].point = node_data[i].all_unit_combat;
			m_CombatRanking.m_ViewList[i].user_name = node_data[i].name;
			m_CombatRanking.m_ViewList[i].guild_name = node_data[i].clan_name;
			m_CombatRanking.m_ViewList[i].upgrade_level = node_data[i].upgrade_level;
			if (node_data[i].user_id == dataContainer.UserBase.user_id)
			{
				ret_flag = true;
			}
		}

		m_CombatRanking.SetListInit();
		return ret_flag;
	}

	/// <summary>
	/// Stores the tab and mode in fields that the response callback reads, then sends one ranking
	/// request for that tab.
	/// </summary>
	private void ConnectRanking(int nSelectTab, bool bUpdate = false)
	{
		m_SelectTab = nSelectTab;
		m_Update = bUpdate;

		// Declared before it is assigned so that the lambda can pass itself to RankingError as the
		// retry action, which reruns the whole request.
		System.Action connect_action = null;
		connect_action = () => {
			WaitIcon.Go(0.8f);
			// The tab index is sent with the request, and the callback picks RankingListTotal,
			// RankingListBeginner or RankingListDuel by the same index.
			dataContainer.Cm.setTask(dataContainer.Con.GetTotalStatusRanking(m_SelectTab, (TotalRankingRes) => {
				dataContainer.Cm.finish();

				// A non-zero result code ends here with CloseError, before any list or layout
				// change.
				if (TotalRankingRes.Rescode != 0)
				{
					CloseError(TotalRankingRes.Rescode);
					return;
				}


				// First response: appear, switch tab objects, fill the list and captions, then
				// activate the window that Awake hid.
				if (m_Update == false)
				{
					WaitIcon.Stop();
					appear(null);
					ChangeTab(m_SelectTab);
					if (m_SelectTab == 0)
					{
						SetRankingNodeData(TotalRankingRes.RankingListTotal.ToArray());
						m_Labels[3].text = "総合戦闘力ランキング（総合）";
						m_Labels[4].text = "全ユニット総合戦闘力";
						m_Labels[5].text = "※自身の全ユニット総合戦闘力は、1日1回最初のログイン時に更新されます。";
						m_Labels[6].text = "※ランキングの更新は、1日1回AM3:00～AM4:00の間に行われます。";
						m_Sprites[2].spriteName = "tx_g_rank_outerframe";
						m_Sprites[3].spriteName = "tx_g_rank_iframe";
						m_Sprites[4].spriteName = "tx_m_rank_own_frm";
						m_Sprites[5].spriteName = "tx_g_rank_titleline";
						m_Sprites[5].width = 367;
					}
					else if (m_SelectTab == 1)
					{
						SetRankingNodeData(TotalRankingRes.RankingListBeginner.ToArray());
						m_Labels[3].text = "総合戦闘力ランキング（新人）";
						m_Labels[4].text = "全ユニット総合戦闘力";
						m_Labels[5].text = "※自身の全ユニット総合戦闘力は、1日1回最初のログイン時に更新されます。";
						m_Labels[6].text = "※ランキングの更新は、1日1回AM3:00～AM4:00の間に行われます。";
						m_Sprites[2].spriteName = "tx_g_rank_outerframe";
						m_Sprites[3].spriteName = "tx_g_rank_iframe";
						m_Sprites[4].spriteName = "tx_m_rank_own_frm";
						m_Sprites[5].spriteName = "tx_g_rank_titleline";
						m_Sprites[5].width = 367;
					}
					else if (m_SelectTab == 2)
					{
						SetRankingNodeData(TotalRankingRes.RankingListDuel.ToArray());
						m_Labels[3].text = "デュエル：現在のランキング（総合）";
						m_Labels[4].text = "デュエルランキング";
						m_Labels[5].text = "※デュエルランキングはリアルタイムで反映されます。";
						m_Labels[6].text = "※攻撃時に上位プレイヤーに勝利するとそのプレイヤーと順位が入れ替わります";
						m_Sprites[2].spriteName = "tx_g_rank_outerframe_bl";
						m_Sprites[3].spriteName = "tx_g_rank_iframe_bl";
						m_Sprites[4].spriteName = "tx_m_rank_own_frm_bl";
						m_Sprites[5].spriteName = "tx_g_title_line_bl";
						m_Sprites[5].width = 430;
					}
					gameObject.SetActive(true);
				}
				else
				{
					WaitIcon.Stop();
					ChangeTab(m_SelectTab);
						if (m_SelectTab == 0)
						{
							SetRankingNodeData(TotalRankingRes.RankingListTotal.ToArray());
							m_Labels[3].text = "総合戦闘力ランキング（総合）";
							m_Labels[4].text = "全ユニット総合戦闘力";
							m_Labels[5].text = "※自身の全ユニット総合戦闘力は、1日1回最初のログイン時に更新されます。";
							m_Labels[6].text = "※ランキングの更新は、1日1回AM3:00～AM4:00の間に行われます。";
							m_Sprites[2].spriteName = "tx_g_rank_outerframe";
							m_Sprites[3].spriteName = "tx_g_rank_iframe";
							m_Sprites[4].spriteName = "tx_m_rank_own_frm";
							m_Sprites[5].spriteName = "tx_g_rank_titleline";
							m_Sprites[5].width = 367;
						}
						else if (m_SelectTab == 1)
						{
							SetRankingNodeData(TotalRankingRes.RankingListBeginner.ToArray());
							m_Labels[3].text = "総合戦闘力ランキング（新人）";
							m_Labels[4].text = "全ユニット総合戦闘力";
							m_Labels[5].text = "※自身の全ユニット総合戦闘力は、1日1回最初のログイン時に更新されます。";
							m_Labels[6].text = "※ランキングの更新は、1日1回AM3:00～AM4:00の間に行われます。";
							m_Sprites[2].spriteName = "tx_g_rank_outerframe";
							m_Sprites[3].spriteName = "tx_g_rank_iframe";
							m_Sprites[4].spriteName = "tx_m_rank_own_frm";
							m_Sprites[5].spriteName = "tx_g_rank_titleline";
							m_Sprites[5].width = 367;
						}
						else if (m_SelectTab == 2)
						{
							SetRankingNodeData(TotalRankingRes.RankingListDuel.ToArray());
							m_Labels[3].text = "デュエル：現在のランキング（総合）";
							m_Labels[4].text = "デュエルランキング";
							m_Labels[5].text = "※デュエルランキングはリアルタイムで反映されます。";
							m_Labels[6].text = "※攻撃時に上位プレイヤーに勝利するとそのプレイヤーと順位が入れ替わります";
							m_Sprites[2].spriteName = "tx_g_rank_outerframe_bl";
							m_Sprites[3].spriteName = "tx_g_rank_iframe_bl";
							m_Sprites[4].spriteName = "tx_m_rank_own_frm_bl";
							m_Sprites[5].spriteName = "tx_g_title_line_bl";
							m_Sprites[5].width = 430;
						}
					}

					// The notice label is hidden by default and is shown only on the duel tab when
					// the duel list is empty.
					m_Labels[7].gameObject.SetActive(false);
					if (m_SelectTab == 2)
					{
						if (TotalRankingRes.RankingListDuel.Count == 0)
						{
							m_Labels[7].gameObject.SetActive(true);
							m_Labels[7].text = "イベント中はランキングが表示されません。"; 
						}
					}

					// ranking_up decides whether the own-rank panel is shown; ranking is the
					// number passed to CardImageLoad. RankingSelf must hold at least one entry.
					bool ranking_up = false;
					int ranking = 0;

					// Beginner tab. A ranking_beginner of 0 hides the own-rank panel and gives the
					// list the freed space (frame 392, list y 12, sizes 336/320/256). Otherwise
					// the panel shows and the list shrinks (frame 303, list y -31, sizes
					// 255/239/175).
					if (m_SelectTab == 1)
					{
						if (TotalRankingRes.RankingSelf[0].ranking_beginner == 0)
						{
							ranking_up = false;
							m_BackFrameWidget.height = 392;
							Vector3 pos = m_SubTitleObj.transform.localPosition;
							pos.y = 163.0f;
							m_SubTitleObj.transform.localPosition = pos;

							pos = m_CombatRanking.transform.localPosition;
							pos.y = 12.0f;
							m_CombatRanking.transform.localPosition = pos;
							m_RangeSize = 336.0f;
							m_BackSize = 320;
							m_ForeSize = 256;
						}
						else
						{
							ranking_up = true;
							ranking = TotalRankingRes.RankingSelf[0].ranking_beginner;
							m_BackFrameWidget.height = 303;
							Vector3 pos = m_MyRankObj.transform.localPosition;
							pos.y = 91.0f;
							m_MyRankObj.transform.localPosition = pos;

							pos = m_SubTitleObj.transform.localPosition;
							pos.y = 78.0f;
							m_SubTitleObj.transform.localPosition = pos;

							pos = m_CombatRanking.transform.localPosition;
							pos.y = -31.0f;
							m_CombatRanking.transform.localPosition = pos;
							m_RangeSize = 255.0f;
							m_BackSize = 239;
							m_ForeSize = 175;
						}
					}
					else
					{
						// The total and duel tabs always show the own-rank panel (frame 340, list
						// y -13, sizes 290/274/210). A rank of 0 there is printed by CardImageLoad
						// as a dash.
						ranking_up = true;

						if (m_SelectTab == 0)
						{
							ranking = TotalRankingRes.RankingSelf[0].ranking_total;
						}
						else if (m_SelectTab == 2)
						{
							ranking = TotalRankingRes.RankingSelf[0].ranking_duel;
						}

						Vector3 pos = m_MyRankObj.transform.localPosition;
						pos.y = 128.0f;
						m_MyRankObj.transform.localPosition = pos;

						m_BackFrameWidget.height = 340;
						pos = m_SubTitleObj.transform.localPosition;
						pos.y = 115.0f;
						m_SubTitleObj.transform.localPosition = pos;

						pos = m_CombatRanking.transform.localPosition;
						pos.y = -13.0f;
						m_CombatRanking.transform.localPosition = pos;
						m_RangeSize = 290.0f;
						m_BackSize = 274;
						m_ForeSize = 210;
					}
					m_CombatRanking.SetSize(m_RangeSize, m_BackSize, m_ForeSize);
					// Restores the scroll value chosen by the tab button, or 0 after Open.
					m_CombatRanking.SetSliderValue(m_SliderValue);


					if (ranking_up == false)
					{
						m_MyRankObj.SetActive(false);
					}
					else
					{
						m_MyRankObj.SetActive(true);
						CardImageLoad(TotalRankingRes.RankingSelf[0].leader_card_id, TotalRankingRes.RankingSelf[0].army_type, TotalRankingRes.RankingSelf[0].elementType, TotalRankingRes.RankingSelf[0].name, ranking, TotalRankingRes.RankingSelf[0].all_unit_combat, TotalRankingRes.RankingSelf[0].upgrade_level);
					}
			}, RankingError(connect_action), () => { }, WaitIcon.Progress));
		};

		// Runs the first attempt at once.
		connect_action();
	}

	/// <summary>
	/// Fills the own-rank panel. Rank, name, point and the element and army sprites update on every
	/// call, and a rank of 0 or less prints a dash instead of a number.
	/// </summary>
	private void CardImageLoad(int nCard, int nArmy, int nElement, string name, int nRank, int nPoint, int upgrade_level)
	{
		if (nRank > 0)
		{
			m_Labels[0].text = nRank.ToString() + "位";
		}
		else
		{
			m_Labels[0].text = "-位";
		}
		m_Labels[1].text = name;
		m_Labels[2].text = nPoint.ToString();

		m_Sprites[0].spriteName = MyPageData.GetElementFaceFrameName(nElement);
		m_Sprites[1].spriteName = MyPageData.GetArmyIconName(nArmy);

		// The card texture is loaded at most once per window. Once a texture is set or a loader
		// exists, later calls only refresh text and sprites. A card id of -1 loads nothing.
		if ((m_CardImage.mainTexture != null) || (m_AssetBundleLoader != null))
		{
			return;
		}

		if (nCard == -1)
		{
			return;
		}

		m_CardImage.mainTexture = null;

		if (m_AssetBundleLoader != null) 	
		{
			Destroy(m_AssetBundleLoader.gameObject);
			m_AssetBundleLoader = null;
		}

		// Applies the loaded texture at depth 7 and marks the widget for redraw.
		System.Action<Texture> set_texture = (tex) => {
			m_CardImage.mainTexture = tex;
			m_CardImage.depth = 7;
			m_CardImage.SetDirty();
		};


		// The URL depends on both the card id and the upgrade level.
		string assetURL = Global.GetSImageUrl(nCard, upgrade_level);
		m_CardImage.mainTexture = null;
		AssetBundleObjects card_image = null;
		m_AssetBundleLoader = AssetBundleLoadAuto.GetInstance(null);

		// Runs when the bundle is loaded. The this check skips work if the window was destroyed in
		// the meantime. It reads card_image, which is assigned only when LoadStart returns, and
		// takes the texture of the UITexture on the first loaded object.
		System.Action<Object> load_finish = (asset) => {
			if (this != null && gameObject != null)
			{
				var card = (GameObject)card_image.Object[0].asset;
				var tex = card.GetComponent<UITexture>();
				card_image = null;
				if (tex != null)
				{
					set_texture(tex.mainTexture);
				}
			}
		};

		// On a load failure, opens an error popup for the handle. Its callback calls CardImageLoad
		// again with upgrade_level 0.
		System.Action retryAction = () => {
			PopupError.Open(card_image, () => {
				CardImageLoad(nCard, nArmy, nElement, name, nRank, nPoint, 0);
			});
			card_image = null;
		};
		card_image = m_AssetBundleLoader.LoadStart(assetURL, load_finish, retryAction, true);
	}
}

/*
 * A menu screen that lets the player pick a party for a mini story quest and start it. Awake
 * gathers components and wires the fixed buttons. Initialize builds nine party nodes, fetches the
 * support decks and loads the start button from an asset bundle. The menu framework polls
 * IsInitializeEnd, then calls Begin, which resets the scroll, assigns a deck to each node and
 * binds the start button. QuestStart sends the start request, copies the response into
 * dataContainer and changes scene; End destroys the nodes, the loaded buttons and the menu itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// ミニストーリー開始画面
/// </summary>
public class QuestStartMiniStory : MenuBaseSingleton<QuestStartMiniStory>
{
	private const string StartButtonFile = "Event/MiniStoryQuest/MiniStory_btnStart";

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private Transform m_Pivot;

	[SerializeField]
	private GridItemList m_GridItemList;

	//ボタン、ラベル等依存系
	private UIFont m_Font;				//ボタン、ラベル類使用フォント

	/// <summary>
	/// The object this component sits on is also the parent of every party node, so its centred
	/// child is the party the buttons act on.
	/// </summary>
	private UICenterOnChild m_Center;	//部隊画像(list/grid)

	private ScrollButton m_ScrollButton;	//ページスクロールのパーティ名ボタン

	/// <summary>
	/// Instances loaded by LoadButtonBundle; they are owned here and destroyed in DestroyButton.
	/// </summary>
	private List<GameObject> m_ButtonObj;

	/// <summary>
	/// Holds nine nodes, created in Initialize and destroyed in End; list order matches the scroll
	/// order set up in Begin.
	/// </summary>
	private List<QuestPartyManager> m_Partys;

	/// <summary>
	/// Keyed by GameObject name, so every lookup such as "RightArrow" needs a child with exactly
	/// that name.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;

	private Dictionary<string, UILabel> m_Labels;

	/// <summary>
	/// Set only when the button bundle has finished loading; until then IsInitializeEnd reports
	/// false.
	/// </summary>
	private bool m_IsInitilizeEnd;

	public static QuestStartMiniStory GetInstance()
	{
		return MenuBaseSingleton<QuestStartMiniStory>.GetInstance("Prefabs/MyPage/Quest/QuestStartMiniStory");
	}

	/// <summary>
	/// Deactivates the menu at the end so that nothing shows until Begin turns it on again.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_Font = GetComponent<UIFont>();
		m_ScrollButton = GetComponentInChildren<ScrollButton>();
		m_Center = GetComponentInChildren<UICenterOnChild>();

		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);

		// The partner skill text is filled in only when the support user is a friend; otherwise an
		// empty name and a fixed notice are shown beside the leader skill of the centred deck.
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton", delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Can be null when nothing is centred.
			QuestPartyManager centerManager = GetCenterManager();
			if (centerManager == null)
			{
				return;
			}
			LitJson.CalreTo.UserDetailCardContainer userDeckCard = dataContainer.GetUserDeckCard(centerManager.m_DeckIndex, 0);
			LitJson.CalreTo.SupportUserListContainer supportUser = dataContainer.SupportUser;
			string skill_name = string.Empty;
			string skill_summary = "フレンド以外はパートナースキルが有効になりません。";
			if (supportUser.is_friend == 1)
			{
				skill_name = supportUser.leader_skill_name;
				skill_summary = supportUser.leader_skill_summary;
			}
			SkillInfoWindow.Open(userDeckCard.leader_skill_name, userDeckCard.leader_skill_summary, skill_name, skill_summary, true);
		});
		MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton", delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			QuestPartyManager centerManager = GetCenterManager();
			if (centerManager == null)
			{
				return;
			}
			MyPageTransControl.Instance.Trans("PartyFormationMenu", centerManager.m_DeckIndex);
		});

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the wait icon, loads and instantiates the bundle, and merges its buttons and labels
	/// into the shared dictionaries. The icon is not stopped here; Begin stops it later.
	/// </summary>
	private void LoadButtonBundle(string url, Action next_)
	{
		WaitIcon.Go();
		Action<GameObject> init_gameobject = delegate(GameObject obj)
		{
			Debug.Log("obj_name:" + obj.name);
			Vector3 localPosition = obj.transform.localPosition;

			OnClickCallAction[] componentsInChildren = obj.GetComponentsInChildren<OnClickCallAction>();
			// Existing keys win, so a bundle child that has the same name as a prefab child is not
			// reachable by name.
			Array.ForEach(componentsInChildren, delegate(OnClickCallAction x)
			{
				if (!m_Clicks.ContainsKey(x.name))
				{
					m_Clicks.Add(x.name, x);
				}
			});
			UILabel[] componentsInChildren2 = obj.GetComponentsInChildren<UILabel>();
			Array.ForEach(componentsInChildren2, delegate(UILabel x)
			{
				if (!m_Labels.ContainsKey(x.name))
				{
					m_Labels.Add(x.name, x);
				}
			});

			// Passing false keeps the local values; the saved local position is then applied again
			// so the bundle's layout is kept under the pivot.
			obj.transform.SetParent(m_Pivot, false);
			obj.transform.localPosition = localPosition;
			m_ButtonObj.Add(obj);
			if (next_ != null)
			{
				next_();
			}
		};
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(url, delegate(UnityEngine.Object asset)
		{
			// Unity's overloaded null check skips the instantiation if the menu was destroyed
			// while the load was in progress.
			if ((this != null) && (this.gameObject != null))
			{
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(asset);
				// Removing "(Clone)" lets the start button keep its asset name, which
				// SetStartButton and QuestStart use as a dictionary key.
				gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
				init_gameobject(gameObject);
			}
		}, false, true);
	}

	public override void Initialize()
	{
		m_Partys = new List<QuestPartyManager>();
		for (int i = 0; i < 9; i++)
		{
			QuestPartyManager questPartyManager = QuestPartyManager.GetInstance(m_Center.transform);
			questPartyManager.name = "PartyNode" + i;
			m_Partys.Add(questPartyManager);
		}
		m_ButtonObj = new List<GameObject>();
		m_IsInitilizeEnd = false;
		Action act = null;
		// The delegate refers to itself so that the error handlers can run the whole request again
		// as a retry.
		act = delegate
		{
			WaitIcon.Go();
			dataContainer.Cm.setTask(dataContainer.Con.GetSupportDeck(delegate(CalreTo.LordeNo.GetSupportDeckResponse Res)
			{
				WaitIcon.Stop();
				if (Res.Rescode == 0)
				{
					dataContainer.SupportDeckList = Res.UserDeckList;
					LoadButtonBundle("Event/MiniStoryQuest/MiniStory_btnStart", delegate
					{
						m_IsInitilizeEnd = true;
					});
				}
				else
				{
					// A nonzero result code goes through the same retry handler as a transport
					// error.
					PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
				}
			}, PopupError.GetHandler(act), delegate
			{
			}, WaitIcon.Progress));
		};
		act();
	}

	private void DestroyButton()
	{
		if (m_ButtonObj == null)
		{
			return;
		}
		for (int i = 0; i < m_ButtonObj.Count; i++)
		{
			UnityEngine.Object.Destroy(m_ButtonObj[i].gameObject);
			m_ButtonObj[i] = null;
		}
		m_ButtonObj.Clear();
	}

	/// <summary>
	/// Both this menu's load flag and the base class's own check must be true.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if (!m_IsInitilizeEnd)
		{
			return false;
		}
		return base.IsInitializeEnd();
	}

	/// <summary>
	/// Runs after initialization: it shows the panel and resets the scroll to its first page.
	/// </summary>
	public override void Begin()
	{
		WaitIcon.Stop();
		gameObject.SetActive(true);

		// Moving the panel and its clip offset together back to x = 0 undoes any earlier scrolling
		// before Recenter runs.
		m_Panel.clipOffset = new Vector2(0f, m_Panel.clipOffset.y);
		Vector3 localPosition = m_Panel.transform.localPosition;
		localPosition.x = 0f;
		m_Panel.transform.localPosition = localPosition;

		m_Center.Recenter();
		SetArrow();

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate
		{
			MyPageTransControl.Instance.Back();
		});

		m_ScrollButton.Initialize(m_Partys.Count);
		Action<long> viewAction = delegate(long user_card_id)
		{
			LitJson.CalreTo.UserDetailCardContainer userCardContainer = dataContainer.getUserCardContainer(user_card_id);
			int num = 1;
			if (userCardContainer == null)
			{
				num = 0;
			}
			MyPageTransControl.Instance.Trans("UnitStatusParam",
				new MyPageTransControl.UNIT_STATUS_INFO(num, user_card_id, delegate
				{
					MyPageTransControl.Instance.Back();
				},
				null, 0));
		};
		for (int i = 0; i < m_Partys.Count; i++)
		{
			// The decks are rotated so that node 0 holds the active deck. Example: with
			// QuestActiveDeckID 7 and nine nodes, nodes 0, 1 and 2 get decks 7, 8 and 0.
			int num = (dataContainer.QuestActiveDeckID + i) % m_Partys.Count;
			QuestPartyManager questPartyManager = m_Partys[i];
			questPartyManager.m_DeckIndex = num;
			questPartyManager.ViewAction = viewAction;
			questPartyManager.Initialize(QuestPartyManager.Mode.Story);
		}
		SetStartButton();
		// Places the two buttons on the left and right of the bottom edge, at x = -366 and x =
		// 366.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366f, -160f, 0f);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366f, -160f, 0f);
	}

	/// <summary>
	/// Shows the LP cost of rank 0 of the current event quest on the start button, and makes a tap
	/// store that rank and call QuestStart.
	/// </summary>
	private void SetStartButton()
	{
		var current_quest = dataContainer.CurrentEventQuest.quest[0];

		var setCost = new Action<int>(index =>
		{
			string cost = "LP-" + CalreTo.LordeNo.JsonExtensions.ToJson(current_quest.quest[index].cost);

			string unique_label = "LpLabel";
			UILabel lpLabel = null;
			// A label named "LpLabel" is used first; if there is none, the first label of the
			// loaded button at the same index is used instead.
			if (!m_Labels.TryGetValue(unique_label, out lpLabel))
			{
				lpLabel = m_ButtonObj[index].GetComponentInChildren<UILabel>();
			}

			if (lpLabel != null)
			{
				lpLabel.bitmapFont = m_Font;
				lpLabel.text = cost;
			}

			var key = "MiniStory_btnStart";
			m_Clicks[key].m_Action = () =>
			{
				dataContainer.EventQuestRankSelectId = index;
				QuestStart();
			};
		});
		setCost(0);

	}

	/// <summary>
	/// Destroys the menu object as well, so the next GetInstance call builds it from the prefab
	/// again.
	/// </summary>
	public override void End()
	{
		DestroyButton();
		for (int i = 0; i < m_Partys.Count; i++)
		{
			UnityEngine.Object.Destroy(m_Partys[i].gameObject);
			m_Partys[i] = null;
		}
		m_Partys.Clear();
		gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Going back is refused while an alert window or any popup is open; returning false leaves the
	/// screen as it is.
	/// </summary>
	public override bool Prev()
	{
		if (QuestMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// Each frame, the scroll button is given the deck index of the centred node, so its party name
	/// follows the swipe.
	/// </summary>
	private void Update()
	{
		QuestPartyManager centerManager = GetCenterManager();
		if (centerManager != null)
		{
			m_ScrollButton.Update(centerManager.m_DeckIndex);
		}
	}

	/// <summary>
	/// Both arrows move the grid one page and bob in a loop, pinging between ±454 and ±444 on x
	/// every half second.
	/// </summary>
	private void SetArrow()
	{
		m_Clicks["RightArrow"].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next();
		};
		m_Clicks["LeftArrow"].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev();
		};
		Transform transform = m_Clicks["RightArrow"].transform;
		transform.localPosition = new Vector3(454f, 0f, 0f);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("islocal", true);
		hashtable.Add("position", new Vector3(444f, 0f, 0f));
		hashtable.Add("time", 0.5f);
		hashtable.Add("easetype", iTween.EaseType.linear);
		hashtable.Add("looptype", iTween.LoopType.pingPong);
		iTween.MoveTo(transform.gameObject, hashtable);
		Transform transform2 = m_Clicks["LeftArrow"].transform;
		transform2.localPosition = new Vector3(-454f, 0f, 0f);
		Hashtable hashtable2 = new Hashtable();
		hashtable2.Add("islocal", true);
		hashtable2.Add("position", new Vector3(-444f, 0f, 0f));
		hashtable2.Add("time", 0.5f);
		hashtable2.Add("easetype", iTween.EaseType.linear);
		hashtable2.Add("looptype", iTween.LoopType.pingPong);
		iTween.MoveTo(transform2.gameObject, hashtable2);
	}

	/// <summary>
	/// Does nothing if no party is centred. Otherwise the centred deck becomes the active deck
	/// before the request is sent, so on success it is the deck used.
	/// </summary>
	public void QuestStart()
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		int quest_id = dataContainer.getCurrentEventQuestRank().id;
		QuestPartyManager centerManager = GetCenterManager();
		if (centerManager == null)
		{
			return;
		}
		dataContainer.QuestActiveDeckID = centerManager.m_DeckIndex;
		long supporter_id = dataContainer.SupportUser.user_id;

		Action act = null;
		// Only the transport error handler retries through this delegate; result codes other than
		// 0 show a message instead.
		act = delegate
		{
			Debug.Log(string.Format("Start StoryQuest: quest_id ={0} deck_index ={1}", quest_id, dataContainer.QuestActiveDeckID));
			WaitIcon.Go();
			dataContainer.Cm.setTask(dataContainer.Con.StartQuest(quest_id, dataContainer.QuestActiveDeckID, supporter_id.ToString(), 0, delegate(CalreTo.LordeNo.StartQuestResponse getStartQuestResponse)
			{
				WaitIcon.Stop();
				if (getStartQuestResponse.Rescode == 0)
				{
					dataContainer.QuestInfo = getStartQuestResponse.Quest[0];
					dataContainer.MapXml = getStartQuestResponse.MapXml;
					dataContainer.FormationXml = getStartQuestResponse.FormationXml;
					dataContainer.QuestCardList = getStartQuestResponse.QuestCardList.ToArray();
					dataContainer.QuestDeckList = getStartQuestResponse.QuestDeckList.ToArray();
					dataContainer.ClanEquipBattle = getStartQuestResponse.ClanEquipList[0];
					dataContainer.QuestEnemyList = getStartQuestResponse.QuestEnemyList.ToArray();
					dataContainer.QuestBossList = getStartQuestResponse.QuestBossList.ToArray();
					dataContainer.GetExp = getStartQuestResponse.GetExp;
					dataContainer.GetMoney = getStartQuestResponse.GetMoney;
					dataContainer.GetAp = getStartQuestResponse.GetAp;
					dataContainer.GetJuel = getStartQuestResponse.GetJuel;
					dataContainer.GetOrb = getStartQuestResponse.GetOrb;
					dataContainer.GetTicket = getStartQuestResponse.GetTicket;
					dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray();
					dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray();
					dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray();
					dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;
					dataContainer.NewStoryQuestDrop = null;
					Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());
					dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);
					dataContainer.SupportUserList = null;
					// Clearing the start action stops a second tap from sending another start
					// request while the scene changes.
					m_Clicks["MiniStory_btnStart"].m_Action = null;
					LitJson.CalreTo.QuestDataContainer currentEventQuestData = dataContainer.getCurrentEventQuestData();
					MyPageData.m_LastPage = MyPageData.LastPage.EventQuest;
					// The story scene is the default. It is skipped if any disp_clear entry is
					// true, or if novel_prev is "0.0". In the second case StoryEndFlag is set when
					// novel_after is not "0.0", so the story after the battle can still run.
					bool flag = true;
					if (currentEventQuestData != null)
					{
						if (Array.Exists(currentEventQuestData.disp_clear, (bool x) => x == true))
						{
							flag = false;
						}
					}
					if (flag)
					{
						string novel_prev = dataContainer.QuestInfo.novel_prev;
						if (novel_prev.CompareTo("0.0") == 0)
						{
							string novel_after = dataContainer.QuestInfo.novel_after;
							if (novel_after.CompareTo("0.0") != 0)
							{
								BattleData.StoryEndFlag = true;
							}
							flag = false;
						}
					}
					// -1 goes with the direct path to the battle, and 0 with the path through the
					// story scene.
					dataContainer.StorySkip = -1;
					if (flag)
					{
						dataContainer.StorySkip = 0;
						MainMenu.GetInstance().ChangeSceneFade("Story");
					}
					else
					{
						MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
					}
				}
				else if (getStartQuestResponse.Rescode == 2)
				{
					// Result code 2 opens the rest window, whose callback moves to the shop menu.
					new RestWindow().Open(delegate
					{
						MyPageTransControl.Instance.Trans("ShopMenu", null);
					});
				}
				else
				{
					// Codes 6, 8, 9, 11 and 12 get their own messages; codes 11 and 12 also link
					// the OK button to the artifact or present menu. Any other code shows the
					// generic text with no action.
					string text = "エラーが発生しました。";
					Action<PopupMessage> onClick = null;
					switch (getStartQuestResponse.Rescode)
					{
						case 6:
							text = "クエストの期限が切れています。";
							break;
						case 8:
							text = "敵のデータの取得に失敗しました。";
							break;
						case 9:
							text = "ボスのデータの取得に失敗しました。";
							break;
						case 11:
							text = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max.ToString() + "個以下にして下さい。";
							onClick = delegate(PopupMessage x)
							{
								MyPageTransControl.Instance.Trans("ArtifactMenu", null);
								x.close();
							};
							break;
						case 12:
							text = "プレゼントボックスが" + 200.ToString() + "件を超えています。\nプレゼントを受け取ってください。";
							onClick = delegate(PopupMessage x)
							{
								MyPageTransControl.Instance.Trans("PresentMenu", null);
								x.close();
							};
							break;
					}
					new PopupMessage.Builder().setText(text).addButton(PopupButton.typeOk, onClick).open();
				}
				// Runs after every result code that reaches this callback, not only after success.
				dataContainer.Cm.finish();
			}, PopupError.GetHandler(), delegate
			{
			}, WaitIcon.Progress));
		};
		act();
	}

	/// <summary>
	/// Returns null if the centring component is missing, if nothing is centred, or if the centred
	/// object has no party manager.
	/// </summary>
	private QuestPartyManager GetCenterManager()
	{
		if (m_Center == null)
		{
			return null;
		}
		if (m_Center.centeredObject == null)
		{
			return null;
		}
		return m_Center.centeredObject.GetComponent<QuestPartyManager>();
	}
}

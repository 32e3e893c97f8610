/*
 * Runs the quest confirmation screen, where the player swipes through nine party nodes to pick a
 * deck and then presses a start button; both the button and the start request depend on
 * dataContainer.QuestTypeID. Initialize builds the nodes and has CreateButton load the type's
 * button prefabs from asset bundles, plus an atlas for Musou and Story. It also fetches the
 * support deck list, and IsInitializeEnd reports false until the loaded buttons are registered in
 * m_Clicks, any needed atlas has arrived and IsInit is set. Begin then lays out the nodes and
 * status bar in InitMenuData and wires the buttons through SetQuestButton, while Update keeps the
 * active deck id in step with the centered node. The start methods send the centered deck and, on
 * success, copy the response into dataContainer and fade to the Story or BattleLoad scene; End
 * destroys the buttons, nodes and the menu object itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using CalreTo;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// Menu singleton whose three name-keyed dictionaries let every method reach buttons, labels and
/// colliders by GameObject name, whether they came with the menu prefab or were instantiated later
/// from asset bundles.
/// </summary>
public class QuestMenuConfirmation : MenuBaseSingleton<QuestMenuConfirmation>
{
	// ボタンのプリハブ参照定数.
	const string GVGStartDir		= "Guild/";
	/// <summary>
	/// These file names double as dictionary keys. LoadButtonBundle registers each loaded object
	/// under its name once "(Clone)" is stripped, so the lookups in IsInitializeEnd and
	/// SetQuestButtonGVG expect each prefab's root to be named like its file. The "2" variants add
	/// that suffix to both the path and the key.
	/// </summary>
	const string GVGStartEasyFile	= "GVGStartEasy";
	const string GVGStartNormalFile	= "GVGStartNormal";
	const string GVGStartHardFile	= "GVGStartHard";

	const string RaidStartDir				= "Event/Raid/";
	/// <summary>
	/// Raid always loads all five buttons. SetQuestButtonRaid first hides them all and then shows
	/// only the ones that fit the boss owner and the cost type.
	/// </summary>
	const string RaidStartNormalFile		= "Raid_btnStartNormal";
	const string RaidStartSupportFile		= "Raid_btnStartSupport";
	const string RaidStartSupportGuildFile	= "Raid_btnStartSupport_guild";
	const string RaidStartHardFile			= "Raid_btnStartHard";
	const string RaidStartHardJewelFile		= "Raid_btnStartHard_jewel";

	const string MusouStartDir				= "Event/Challenge/";
	/// <summary>
	/// Musou loads two buttons plus the atlas named by MusouUIAtlas, which InitMenuData hands to
	/// the BP button.
	/// </summary>
	const string MusouStartNormalFile		= "Challenge_btnStartNormal";
	const string MusouStartHardFile			= "Challenge_btnStartHard";
	const string MusouUIAtlas				= "Challenge_UI";

	/// <summary>
	/// The story paths include their folder, so IsInitializeEnd runs them through Path.GetFileName
	/// to get the keys; for example, "Event/StoryQuest/Story_btnStartHard" becomes
	/// "Story_btnStartHard".
	/// </summary>
	const string StoryStartEasyFile         = "Event/StoryQuest/Story_btnStartNormal";
	const string StoryStartNormalFile       = "Event/StoryQuest/Story_btnStartNormal";
	const string StoryStartHardFile         = "Event/StoryQuest/Story_btnStartHard";
	const string StoryUIAtlas               = "Event/quest/story_event";

	/// <summary>
	/// InitMenuData resets this panel's clip offset x and position x to 0, and its parent receives
	/// the Musou BP button and the raid TP object.
	/// </summary>
	[SerializeField] UIPanel m_Panel				= null;
	[SerializeField] Transform m_LeftArrow			= null;		
	[SerializeField] Transform m_RightArrow			= null;
	/// <summary>
	/// Parent transform for every button instantiated by LoadButtonBundle.
	/// </summary>
	[SerializeField] Transform m_Pivot				= null;	

	/// <summary>
	/// Whichever child this component centers decides the selected deck through GetCenterManager;
	/// the party nodes are created as its children in Initialize.
	/// </summary>
	UICenterOnChild m_Center						= null;
	ScrollButton m_ScrollButton						= null;

	/// <summary>
	/// Root objects instantiated from bundles, kept so DestroyButton can remove them; the list is
	/// null until the first CreateButton.
	/// </summary>
	List<GameObject> m_ButtonObj					= null;

	/// <summary>
	/// Nine QuestPartyManager nodes, rebuilt by each Initialize and destroyed in End.
	/// </summary>
	List<QuestPartyManager> m_Partys				= null;

	/// <summary>
	/// Keyed by GameObject name. LoadButtonBundle keeps the first entry for a name and skips later
	/// objects with the same name.
	/// </summary>
	Dictionary<string, OnClickCallAction> m_Clicks	= null;

	Dictionary<string, UILabel> m_Labels			= null;

	Dictionary<string, ButtonCollider> m_Colliders	= null;

	/// <summary>
	/// Filled asynchronously by AtlasLoad. While it is null, IsInitializeEnd returns false for
	/// Musou and Story.
	/// </summary>
	UIAtlas m_Atlas									= null;
	/// <summary>
	/// Created in InitMenuData for Musou only, while it is null, then destroyed and set back to
	/// null in End.
	/// </summary>
	MusouBPButton m_MusouBP							= null;

	/// <summary>
	/// Set to true only by a successful support-deck response in Initialize, and reset to false at
	/// the start of each Initialize.
	/// </summary>
	bool IsInit										= false;

	/// <summary>
	/// Read together with the quest type and GvgStateInfo.gvg_type to choose the round GVG paths
	/// for the support deck fetch and the party menu.
	/// </summary>
	bool IsRoundDeck								= false;

	public static QuestMenuConfirmation GetInstance()
	{
		// Hands the menu's prefab path to the base singleton's GetInstance.
		return MenuBaseSingleton<QuestMenuConfirmation>.GetInstance("Prefabs/MyPage/Quest/ConfirmationQuestMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		// Components under this object are gathered once here. Later bundle loads add to the same
		// dictionaries, and Initialize prunes entries whose objects have since been destroyed.
		m_ScrollButton			= GetComponentInChildren<ScrollButton>();
		m_Center				= GetComponentInChildren<UICenterOnChild>();
		m_Clicks				= MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Labels				= MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Colliders				= MyPageUtility.ListupComponent<ButtonCollider>(gameObject, false);

		// スキルの詳細表示.
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton", delegate
		{
			// Shows the leader skill of card 0 in the centered deck. The support user's skill name
			// and summary replace the empty name and the fixed message only when is_friend or
			// is_guild equals 1. Nothing opens when no node is centered.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			var manager = GetCenterManager();
			if(manager == null) return;
			var leader_card = dataContainer.GetUserDeckCard(manager.m_DeckIndex, 0);
			var support_user = dataContainer.SupportUser;
			string s_name = string.Empty;
			string s_summary = "フレンド以外はパートナースキルが有効になりません。";
			if(support_user.is_friend == 1 || support_user.is_guild == 1)
			{
				s_name = support_user.leader_skill_name;
				s_summary = support_user.leader_skill_summary;
			}
			SkillInfoWindow.Open(leader_card.leader_skill_name, leader_card.leader_skill_summary,
			                     s_name, s_summary, true);
		});

		MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton", delegate
		{
			// Opens party formation for the centered deck, or does nothing if no node is centered.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			var manager = GetCenterManager();
			if(manager == null) return;
			// Round GVG is chosen only when IsRoundDeck is true, the quest type is GVG and
			// gvg_type is 1. In that case 200 is added, so deck 3 reaches RoundGvgFormationMenu as
			// 203; every other case passes the plain index to PartyFormationMenu.
			int param = manager.m_DeckIndex;
			if(IsRoundDeck == true && dataContainer.QuestTypeID == dataContainer.QuestType.GVG
				&& dataContainer.GvgStateInfo.gvg_type == 1) // ラウンドGVG
			{
				// ラウンドGVG用なので念のため専用の値を渡す.
				param += 200;
				MyPageTransControl.Instance.Trans("RoundGvgFormationMenu", param);
			}
			else
			{
				MyPageTransControl.Instance.Trans("PartyFormationMenu", param);
			}
		});

		// ライトアップやタップ無効などをつけている場合が有るため無効化.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts an asynchronous bundle load for one button prefab. On arrival it instantiates the
	/// prefab, registers the clone's components in the three dictionaries, parents it under m_Pivot
	/// and appends it to list. On failure it shows an error popup whose retry calls this method
	/// again with the same url and list.
	/// </summary>
	void LoadButtonBundle(string url, List<GameObject> list)
	{
		Action<GameObject> init_gameobject = (obj) =>
		{
			// init.
			Debug.Log("obj_name:" + obj.name);
			// Assigning transform.parent keeps the world position and rewrites localPosition.
			// Saving it first and restoring it afterwards keeps the offset authored in the prefab,
			// now measured from m_Pivot.
			Vector3 prev_pos = obj.transform.localPosition;
			
			// Dictをセット.
			OnClickCallAction cmp = obj.GetComponent<OnClickCallAction>();
			if(cmp != null && m_Clicks.ContainsKey(cmp.name) == false) m_Clicks.Add(cmp.name, cmp);
			// GetComponentsInChildren also returns components on obj itself, so the root found
			// above shows up again here and is skipped by the ContainsKey check.
			OnClickCallAction[] cmps = obj.GetComponentsInChildren<OnClickCallAction>();
			for(int i=0; i<cmps.Length; i++)
			{
				if(m_Clicks.ContainsKey(cmps[i].name) == true) continue;
				m_Clicks.Add(cmps[i].name, cmps[i]);
			}
			UILabel label = obj.GetComponent<UILabel>();
			if(label != null && m_Labels.ContainsKey(label.name) == false) m_Labels.Add(label.name, label);
			UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
			for(int i=0; i<labels.Length; i++)
			{
				if(m_Labels.ContainsKey(labels[i].name) == true) continue;
				m_Labels.Add(labels[i].name, labels[i]);
			}
			ButtonCollider coll = obj.GetComponent<ButtonCollider>();
			if(coll != null && m_Colliders.ContainsKey(coll.name) == false) m_Colliders.Add(coll.name, coll);
			ButtonCollider[] colls = obj.GetComponentsInChildren<ButtonCollider>();
			for(int i=0; i<colls.Length; i++)
			{
				if(m_Colliders.ContainsKey(colls[i].name) == true) continue;
				m_Colliders.Add(colls[i].name, colls[i]);
			}
			
			// set.
			obj.transform.parent = m_Pivot;
			// Reparenting likewise rewrites localScale to preserve world scale, so it is forced
			// back to 1.
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = prev_pos;
			// Entries are appended in the order in which loaded_action runs, and that order is
			// what DestroyButton later walks.
			list.Add(obj);
		};

		// Bundleを再度読み込まないようにする.
		AssetBundleObjects objs = null;

		// データを読み込む.
		AssetBundleLoadAuto load = AssetBundleLoadAuto.GetInstance();

		Action<UnityEngine.Object> loaded_action = (asset) =>
		{
			// Unity's overloaded == makes a destroyed component compare equal to null, so a load
			// that finishes after this menu was destroyed neither instantiates nor registers
			// anything.
			if(this != null && gameObject != null)
			{
				var obj = (GameObject)Instantiate(asset);
				// Stripping the suffix makes the clone's name match the prefab name that the
				// dictionary lookups use as a key.
				obj.name = obj.name.Replace("(Clone)", string.Empty);
				init_gameobject(obj); // 子要素も含めてclone化される.
				objs = null;
			}
		};

		Action loaded_action_error = () =>
		{
			if(this != null && gameObject != null)
			{
				WaitIcon.Stop();
				// The retry delegate reruns the whole load for the same url and list; objs is the
				// handle returned by LoadStart below.
				PopupError.Open(objs, delegate { LoadButtonBundle(url, list); });
			}
		};
		// objs is assigned only after LoadStart returns, and the error callback reads it when it
		// runs.
		objs = load.LoadStart(url, loaded_action, loaded_action_error, false);
	}

	/// <summary>
	/// Clears m_Atlas and then loads the asset at path. The UIAtlas is taken from the loaded
	/// GameObject or, failing that, from one of its children; if neither has one, m_Atlas stays
	/// null and IsInitializeEnd keeps returning false for Musou and Story.
	/// </summary>
	void AtlasLoad(string path)
	{
		m_Atlas = null;
		AssetBundleLoadAuto load = AssetBundleLoadAuto.GetInstance();

		load.LoadStartDefaultRetry(path, (asset) =>
		{
			if(this != null && gameObject != null)
			{
				Debug.Log("Load MusouAtlas");
				GameObject go = asset as GameObject;
				if(go != null)
				{
					m_Atlas = go.GetComponent<UIAtlas>();
					if(m_Atlas == null)
					{
						m_Atlas = go.GetComponentInChildren<UIAtlas>();
					}
				}
			}
		}, false, true);
	}

	/// <summary>
	/// Prepares the menu before Begin. It builds nine fresh party nodes, drops dictionary entries
	/// whose objects were destroyed, reloads the start buttons and requests the support deck list.
	/// The request retries through the error popup until a response with Rescode 0 sets IsInit.
	/// </summary>
	public override void Initialize()
	{
		IsInit = false;

		// 見た目の初期化.
		m_Partys = new List<QuestPartyManager>();
		// The count of nine sets both the number of decks cycled through in InitMenuData and the
		// count passed to m_ScrollButton.Initialize.
		for(int i=0; i<9; i++)
		{
			var node = QuestPartyManager.GetInstance(m_Center.transform);
			node.name = "PartyNode" + i;
			m_Partys.Add(node);
		}
		
		// nullをクリアする.
		new List<string>(m_Clicks.Keys)
			.ForEach(x => {if(m_Clicks[x] == null) m_Clicks.Remove(x);});
		// Keys are copied to a new list before removal, because removing from a Dictionary while
		// enumerating its Keys throws. Destroyed Unity objects compare equal to null, so buttons
		// destroyed by DestroyButton or End are removed here.
		new List<string>(m_Labels.Keys)
			.ForEach(x => {if(m_Labels[x] == null) m_Labels.Remove(x);});
		new List<string>(m_Colliders.Keys)
			.ForEach(x => {if(m_Colliders[x] == null) m_Colliders.Remove(x);});

		// ボタンをロードする.
		CreateButton();

		// act is declared first and assigned afterwards so the delegate can pass itself to
		// PopupError.GetHandler as the retry action.
		Action act = null;

		act = delegate
		{
			WaitIcon.Go();

			// 支援キャラを取得する.
			if(IsRoundDeck == true && dataContainer.QuestTypeID == dataContainer.QuestType.GVG
				&& dataContainer.GvgStateInfo.gvg_type == 1) // ラウンドGVG
			{
				// Round GVG asks for its support decks with GvgGetSupportDeck; every other case
				// goes through GetSupportDeck below. Both store the result in
				// dataContainer.SupportDeckList.
				dataContainer.Cm.setTask(dataContainer.Con.GvgGetSupportDeck((Res) => 
				{
					// Only this success branch and its counterpart below set IsInit, which
					// IsInitializeEnd waits for.
					if(Res.Rescode == 0)
					{
						dataContainer.SupportDeckList = Res.UserDeckList;
						IsInit = true;
					}
					else
					{
						// For a nonzero code the error handler is called so that the request can
						// be retried; IsInit stays false until it succeeds.
						PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
					}
				}, PopupError.GetHandler(act), delegate {}, WaitIcon.Progress));
			}
			else
			{
				dataContainer.Cm.setTask(dataContainer.Con.GetSupportDeck((Res) => 
				{
					if(Res.Rescode == 0)
					{
						dataContainer.SupportDeckList = Res.UserDeckList;
						IsInit = true;
					}
					else
					{
						// Same retry path as the round GVG branch: a nonzero Rescode calls the
						// error handler built around act.
						PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
					}
				}, PopupError.GetHandler(act), delegate {}, WaitIcon.Progress));
			}
		};

		// Sends the first attempt; the retries come only from the error handlers.
		act();
	}

	void CreateButton()
	{
		// Destroys the buttons of a previous session first, so the same keys are not created
		// twice.
		DestroyButton();

		m_ButtonObj = new List<GameObject>();

		switch(dataContainer.QuestTypeID)
		{
		case dataContainer.QuestType.GVG:
			WaitIcon.Go();
			// Target ids 1 and 11 load the "2" variants, for example "Guild/GVGStartNormal2".
			// IsInitializeEnd and SetQuestButtonGVG use the same test to pick their keys.
			if(dataContainer.GvgQuestTargetId != 1 && dataContainer.GvgQuestTargetId != 11)
			{
			LoadButtonBundle(GVGStartDir + GVGStartNormalFile, m_ButtonObj);
			LoadButtonBundle(GVGStartDir + GVGStartEasyFile, m_ButtonObj);
			LoadButtonBundle(GVGStartDir + GVGStartHardFile, m_ButtonObj);
			}
			else 
			{
				LoadButtonBundle(GVGStartDir + GVGStartNormalFile + "2", m_ButtonObj);
				LoadButtonBundle(GVGStartDir + GVGStartEasyFile + "2", m_ButtonObj);
				LoadButtonBundle(GVGStartDir + GVGStartHardFile + "2", m_ButtonObj);
			}
			break;
		case dataContainer.QuestType.RaidMain:
			WaitIcon.Go();
            // Raid needs all five buttons registered before IsInitializeEnd passes.
            LoadButtonBundle(RaidStartDir + RaidStartNormalFile, m_ButtonObj);
            LoadButtonBundle(RaidStartDir + RaidStartSupportFile, m_ButtonObj);
            LoadButtonBundle(RaidStartDir + RaidStartSupportGuildFile, m_ButtonObj);
            LoadButtonBundle(RaidStartDir + RaidStartHardFile, m_ButtonObj);
            LoadButtonBundle(RaidStartDir + RaidStartHardJewelFile, m_ButtonObj);
			break;
		case dataContainer.QuestType.Musou:
			WaitIcon.Go();
			LoadButtonBundle(MusouStartDir + MusouStartNormalFile, m_ButtonObj);
			LoadButtonBundle(MusouStartDir + MusouStartHardFile, m_ButtonObj);
			// Musou also needs its atlas before IsInitializeEnd passes, because InitMenuData gives
			// m_Atlas to the BP button.
			AtlasLoad(MusouStartDir + MusouUIAtlas);
			break;
        case dataContainer.QuestType.NewStory:
        case dataContainer.QuestType.Story:
			WaitIcon.Go();
			LoadButtonBundle(StoryStartNormalFile, m_ButtonObj);
			LoadButtonBundle(StoryStartNormalFile, m_ButtonObj);
			LoadButtonBundle(StoryStartHardFile, m_ButtonObj);
			// Story and NewStory load the story atlas, which IsInitializeEnd also waits for.
			AtlasLoad(StoryUIAtlas);
			break;
		// Any other quest type loads no bundle buttons and uses the QuestStartButton already in
		// the menu prefab.
		default: break;
		}
	}

	void DestroyButton()
	{
		// Null only before the first CreateButton; after that the list is reused and emptied.
		if(m_ButtonObj == null) return;
		foreach(var item in m_ButtonObj)
		{
			// Unity's Destroy takes effect at the end of the frame, so the dictionary entries are
			// still present right after this and are pruned by the next Initialize.
			Destroy(item);
		}
		m_ButtonObj.Clear();
	}

	bool IsInitializedButton(params string[] keys)
	{
		// A key counts as present even if its object is already destroyed, because only
		// ContainsKey is checked. An empty key array yields true.
		return Array.TrueForAll(keys, x => m_Clicks.ContainsKey(x));
	}

	/// <summary>
	/// Returns false until the buttons for the current quest type are registered, the Musou or
	/// Story atlas has loaded and the support deck request has succeeded; only then does it defer
	/// to the base class. Other quest types skip the button and atlas checks.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		// ビジュアルを確認する.
		if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
		{
			if(dataContainer.GvgQuestTargetId != 1 && dataContainer.GvgQuestTargetId != 11)
			{
				if(IsInitializedButton(new string[]{GVGStartNormalFile, GVGStartEasyFile, GVGStartHardFile}) == false)
				{
					return false;
				}
			}
			else
			{
				// These literals are the GVG file names with "2" appended, matching what
				// CreateButton loads for target ids 1 and 11.
				if(IsInitializedButton(new string[]{"GVGStartNormal2", "GVGStartEasy2", "GVGStartHard2"}) == false)
				{
					return false;
				}
			}
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
		{
			if(IsInitializedButton(new string[]{RaidStartSupportFile, RaidStartNormalFile, RaidStartHardFile
				, RaidStartSupportGuildFile, RaidStartHardJewelFile}) == false)
			{
				return false;
			}
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
		{
			if(IsInitializedButton(new string[]{MusouStartNormalFile, MusouStartHardFile}) == false)
			{
				return false;
			}

			// Atlasを確認.
			if(m_Atlas == null) return false;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Story || dataContainer.QuestTypeID == dataContainer.QuestType.NewStory)
		{
			// GetFileName strips "Event/StoryQuest/", so the keys are the bare prefab names; the
			// normal key appears twice in the array.
			if(IsInitializedButton(new string[]{System.IO.Path.GetFileName(StoryStartNormalFile), System.IO.Path.GetFileName(StoryStartNormalFile), System.IO.Path.GetFileName(StoryStartHardFile)}) == false)
			{
				return false;
			}

			// Atlasを確認.
			if(m_Atlas == null) return false;
		}

		// 初期化が終わっているか.
		if(IsInit == false) return false;
		
		// Reached only after every quest-type check above and IsInit have passed.
		return base.IsInitializeEnd();
	}

	/// <summary>
	/// Shows the menu. InitMenuData runs before SetQuestButton because SetQuestButtonMusou reads
	/// m_MusouBP, which InitMenuData creates.
	/// </summary>
	public override void Begin()
	{
		// AP回復不能なボタンクリックに対しての現象が信じがたいので、チュートリアルを消す.
		bool IsTutorialType = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
		// When the quest tutorial flag is false, the tutorial manager is moved forward for the
		// quest tutorial.
		if(IsTutorialType == false) MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);

		// 情報の初期化.
		InitMenuData();

		// ボタンをセットする.
		gameObject.SetActive(true);
		// The object was deactivated at the end of Awake and becomes active only here, after the
		// nodes have been set up.
		SetQuestButton();
	}

	void InitMenuData()
	{
		// 見た目を綺麗に整える.
		m_Panel.clipOffset = new Vector2(0, m_Panel.clipOffset.y);
		// Together with the clip offset above, this puts the scroll panel back at x 0 before
		// Recenter runs.
		m_Panel.transform.localPosition = new Vector3(0, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);
		m_Center.Recenter();

		// メニューの下の土台.
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);

        // Each quest type gets its own status bar, and every variant's return action calls
        // MyPageTransControl.Instance.Back.
        if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
		{
			//  ステータス情報を設定.
			MenuStatusBar.GetInstance().SetOrbApBar_Return(() => 
			{
				// 今のままだとgvg_topに戻ってしまう.
				MyPageTransControl.Instance.Back();
			});
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
		{
			MenuStatusBar.GetInstance().SetExpBar_Return(() =>
			{
				MyPageTransControl.Instance.Back();
			});

			// The BP button is created only once per session and receives m_Atlas, which
			// IsInitializeEnd made sure was loaded.
			if(m_MusouBP == null)
			{
				m_MusouBP = MusouBPButton.GetInstance(m_Panel.transform.parent);
				m_MusouBP.transform.localPosition = new Vector3(210, 287, 0);
				m_MusouBP.Set(dataContainer.MusouInfo, m_Atlas, dataContainer.BPLastGetTime);
				m_MusouBP.BPFreeRestPosScale(new Vector3(10, 21, 0), Vector3.one * 0.8f);
				m_MusouBP.NextFreeFramePosScale(new Vector3(-9, 21, 0));
				m_MusouBP.InfoFramePos(new Vector3(-12, -32, 0));
				// Runs whenever the BP button updates and enables the hard button's collider only
				// while bp is above 1; for example, bp 1 disables it and bp 2 enables it. The
				// m_Colliders lookup expects the hard button to be registered.
				m_MusouBP.m_BPUpdateAction = () =>
				{
					m_Colliders[MusouStartHardFile].Set(m_MusouBP.Param.bp > 1 ? true : false);
				};
				// Tapping the BP button opens MusouBPRestWindow.
				m_MusouBP.SetClick(MusouBPRestWindow);
				m_MusouBP.UpdateView(false);
			}
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
		{
			// cost_type 0 uses the HP/EXP bar; any other value uses the EXP bar and shows the
			// shared raid TP object.
			if(dataContainer.CommonRaidInfo.cost_type == 0) // LP制
			{
				MenuStatusBar.GetInstance().SetHpExpBar_Return(() =>
				{
					// 今のままだとevent_answerに戻ってしまう.
					MyPageTransControl.Instance.Back();
				});
			}
			else // TP制
			{
				MenuStatusBar.GetInstance().SetExpBar_Return(() =>
				{
					// 今のままだとevent_answerに戻ってしまう.
					MyPageTransControl.Instance.Back();
				});

				// The TP object belongs to dataContainer, not to this menu. It is borrowed here
				// and detached again in End.
				if(dataContainer.RaidTPObject != null)
				{
					dataContainer.RaidTPObject.transform.parent = m_Panel.transform.parent;
					dataContainer.RaidTPObject.transform.localPosition = new Vector3(210, 288, 0);
					dataContainer.RaidTPObject.transform.localScale = new Vector3(0.8f, 0.8f, 0);
					dataContainer.RaidTPObject.SetActive(true);
				}
			}
		}
		else
		{
			//  ステータス情報を設定.
			MenuStatusBar.GetInstance().SetHpExpBar_Return(() =>
			{
				// 今のままだとquest_topに戻ってしまう.
				MyPageTransControl.Instance.Back();
			});
		}

        // 回転ボタンの初期化.
        m_ScrollButton.Initialize(m_Partys.Count);

		// 当初の指定デッキ用のクリックイベント.
		Action<long> ChoiceUnit = (user_card_id) =>
		{
			// Detail mode is 1 when the card is found in the user's card container and 0
			// otherwise; the Back callback returns to this menu.
			var container = dataContainer.getUserCardContainer(user_card_id);
			int isDetailMode = 1;
			if(container == null) isDetailMode = 0;
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(isDetailMode, user_card_id, () =>
			{
				MyPageTransControl.Instance.Back();
			}, null, 0));
		};
		
		// 見た目の初期化.
		for(int panel_num = 0; panel_num < m_Partys.Count; panel_num++)
		{
			// Node i shows deck (active + i) mod 9, so with QuestActiveDeckID 7 the nodes show
			// decks 7, 8, 0, 1, 2, 3, 4, 5 and 6. GVG uses GvGActiveDeck instead.
			int index = (dataContainer.QuestActiveDeckID + panel_num) % m_Partys.Count;
			if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
			{
				index = (dataContainer.GvGActiveDeck + panel_num) % m_Partys.Count;
			}

			QuestPartyManager node = m_Partys[panel_num];
			// m_DeckIndex is what GetCenterManager's callers read as the deck to send or edit.
			node.m_DeckIndex = index;
			node.ViewAction = ChoiceUnit;
			// Raid, GVG and Musou each have their own node mode; every other quest type uses
			// Normal.
			if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
			{
				node.Initialize(QuestPartyManager.Mode.Raid);
			}
			else if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
			{
				node.Initialize(QuestPartyManager.Mode.GVG);
			}
			else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
			{
				node.Initialize(QuestPartyManager.Mode.Musou);
			}
			else
			{
				node.Initialize(QuestPartyManager.Mode.Normal);
			}
		}
	}

	void SetQuestButton()
	{
		// Story, NewStory and all other types without a case of their own fall through to
		// SetQuestButtonNormal and its single QuestStartButton.
		switch(dataContainer.QuestTypeID)
		{
		case dataContainer.QuestType.GVG:
			SetQuestButtonGVG();
			break;
		case dataContainer.QuestType.RaidMain:
			SetQuestButtonRaid();
			break;
		case dataContainer.QuestType.Musou:
			SetQuestButtonMusou();
			break;
		default: SetQuestButtonNormal(); break;
		}
	}

	void SetQuestButtonGVG()
	{
		if(dataContainer.QuestTypeID != dataContainer.QuestType.GVG) return;
		if(dataContainer.AttackAp == null) return;
		// The method returns before touching any button if AttackAp is missing or has fewer than
		// three entries, which leaves the GVG buttons without actions.
		if(dataContainer.AttackAp.Length < 3) return;

		// The common start button is hidden because GVG starts through its three bundle buttons.
		m_Clicks["QuestStartButton"].gameObject.SetActive(false);

		string[] start_file = new string[]{GVGStartNormalFile, GVGStartEasyFile, GVGStartHardFile};// ボタンの.prefaを指定するためのもの。順番は3種類統一で.

		// ボタンの見た目を設定.
		UIFont font = GetComponent<UIFont>();
		// Normal targets read labels 0 to 2; targets 1 and 11 read labels 3 to 5.
		if(dataContainer.GvgQuestTargetId != 1 && dataContainer.GvgQuestTargetId != 11)
		{
			MyPageUtility.SetDictionaryLabel(m_Labels, "NormalAP", dataContainer.AttackApStr[0], font);
			MyPageUtility.SetDictionaryLabel(m_Labels, "EasyAP", dataContainer.AttackApStr[1], font);
			MyPageUtility.SetDictionaryLabel(m_Labels, "HardAP", dataContainer.AttackApStr[2], font);
		}
		else
		{
			MyPageUtility.SetDictionaryLabel(m_Labels, "NormalAP", dataContainer.AttackApStr[3], font);
			MyPageUtility.SetDictionaryLabel(m_Labels, "EasyAP", dataContainer.AttackApStr[4], font);
			MyPageUtility.SetDictionaryLabel(m_Labels, "HardAP", dataContainer.AttackApStr[5], font);
		}

		// APが十分か確認し、十分ならボタンを活性化.
		int ap = dataContainer.UserBase.ap;
		for(int i=0; i<start_file.Length; i++)
		{
			string key = start_file[i];
			// The mode sent to GVGStart is the button's position in start_file, plus 3 for targets
			// 1 and 11; for example, target 11 with Hard uses key "GVGStartHard2" and mode 5.
			int start_mode = i;
			if(dataContainer.GvgQuestTargetId == 1 || dataContainer.GvgQuestTargetId == 11)
			{
			key += "2";
			start_mode += 3;
			} 
			// AttackAp holds the three costs (Normal, Easy, Hard); the "2" buttons cost the same,
			// their AttackApStr labels 3 to 5 repeating labels 0 to 2.
			bool enable = ap >= dataContainer.AttackAp[i];

			// A button is enabled only when the current ap reaches its AttackAp cost; with ap 10
			// and a cost of 12 it stays disabled.
			m_Colliders[key].Set(enable);
			// start_mode is declared inside the loop, so each closure keeps its own value instead
			// of sharing the last one.
			Action act = () => GVGStart(start_mode);
			Action fail_act = () => CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			// A button that cannot be afforded still reacts, but only with the cancel sound.
			m_Clicks[key].m_Action = enable == true ? act : fail_act;
		}

		// ボタンの見た目を変更.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366, -160, 0);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366, -160, 0);
	}
	
	/// <summary>
	/// Public and reentrant: the RestWindow callback below calls it again through GetInstance to
	/// rebuild the buttons after recovery. All five raid buttons are hidden first, so each call
	/// shows only the set chosen by the branches that follow.
	/// </summary>
	public void SetQuestButtonRaid()
	{
		if(dataContainer.QuestTypeID != dataContainer.QuestType.RaidMain) return;

		// Summonの通信ボタンを統括して非表示にする.
		m_Clicks["QuestStartButton"].gameObject.SetActive(false);

		// ボスを取得.
        RaidBossContainer boss = dataContainer.CurrentRaidBoss;
        RaidInfoContainer raid_info = dataContainer.CommonRaidInfo;

		Global.SetActiveCompletion(m_Clicks[RaidStartNormalFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartSupportFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartSupportGuildFile].gameObject, false);
        Global.SetActiveCompletion(m_Clicks[RaidStartHardFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartHardJewelFile].gameObject, false);

        if(dataContainer.CommonRaidInfo.cost_type == 0) // LP制
        {
			// A boss owned by another user with new_flag 1 shows only a support button, the guild
			// one when owner_user_status is 2. Otherwise the normal and hard buttons are shown.
			if(boss.owner_user_id != dataContainer.UserBase.user_id && boss.new_flag == 1)
			{
				if(boss.owner_user_status == 2) // MyGuildMemberCheck
				{
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportGuildFile].gameObject, true);
					m_Clicks[RaidStartSupportGuildFile].m_Action = delegate { RaidQuestStart(0); };
				}
				else
				{
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportFile].gameObject, true);
					m_Clicks[RaidStartSupportFile].m_Action = delegate { RaidQuestStart(0); };
				}
			}
			else
			{
				Global.SetActiveCompletion(m_Clicks[RaidStartNormalFile].gameObject, true);
				// The normal start sends boost mode 0 without a cost check here.
				m_Clicks[RaidStartNormalFile].m_Action = delegate { RaidQuestStart(0); };

				Global.SetActiveCompletion(m_Clicks[RaidStartHardFile].gameObject, true);
				m_Clicks[RaidStartHardFile].m_Action = delegate
				{
					// Hard needs QuestCostSp not above hp. For example, with hp 20 and QuestCostSp
					// 30 the RestWindow opens instead of sending boost mode 1.
					if(dataContainer.QuestCostSp <= dataContainer.UserBase.hp) // LPが足りている.
					{
						RaidQuestStart(1);
					}
					else // 足りていない.足りないのでウィンドウを出す.
					{
                        new RestWindow()
                            .Open(() => 
                                  {
                                      // After the window's callback runs, the raid buttons are
                                      // rebuilt with the current values.
                                      GetInstance().SetQuestButtonRaid();
                                  });
					}
				};			

				// ボタンを開いて文字を付け足す.ついでにここで適当.
				UIFont font = GetComponent<UIFont>();
				m_Labels["RaidNormalLP"].bitmapFont = font;
				// The labels show the costs with a prefix; QuestCost 10 reads "LP-10".
				m_Labels["RaidNormalLP"].text = "LP-" + dataContainer.QuestCost;
				m_Labels["RaidHardLP"].bitmapFont = font;
				m_Labels["RaidHardLP"].text = "LP-" + dataContainer.QuestCostSp;
			}
        }
        else // TP制
        {
			if(boss.owner_user_id != dataContainer.UserBase.user_id && boss.new_flag == 1)
			{
				if(boss.owner_user_status == 2) // MyGuildMemberCheck
				{
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportGuildFile].gameObject, true);
					m_Clicks[RaidStartSupportGuildFile].m_Action = delegate { RaidQuestStart(0); };
				}
				else
				{
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportFile].gameObject, true);
					m_Clicks[RaidStartSupportFile].m_Action = delegate { RaidQuestStart(0); };
				}
			}
			else
			{
				// With juel_tp above 0 only the jewel hard button is offered, and it starts with
				// boost mode 0. Otherwise the normal and hard pair is shown as in the LP case.
				if(raid_info.tp.juel_tp > 0)
				{
					Global.SetActiveCompletion(m_Clicks[RaidStartHardJewelFile].gameObject, true);
					m_Clicks[RaidStartHardJewelFile].m_Action = delegate { RaidQuestStart(0); };			

					// ボタンを開いて文字を付け足す.ついでにここで適当.
					UIFont font = GetComponent<UIFont>();
					// This label is guarded with ContainsKey, whereas the other raid labels are
					// indexed directly and must exist.
					if(m_Labels.ContainsKey("RaidHardJewelLP") == true)
					{
						m_Labels["RaidHardJewelLP"].bitmapFont = font;
						m_Labels["RaidHardJewelLP"].text = "TP-" + dataContainer.QuestCost;
					}
				}
				else
				{
					Global.SetActiveCompletion(m_Clicks[RaidStartNormalFile].gameObject, true);
					m_Clicks[RaidStartNormalFile].m_Action = delegate { RaidQuestStart(0); };

					Global.SetActiveCompletion(m_Clicks[RaidStartHardFile].gameObject, true);
					m_Clicks[RaidStartHardFile].m_Action = delegate
					{
						
						// Hard compares QuestCostSp with the raid's tp value instead of hp.
						if(dataContainer.QuestCostSp <= raid_info.tp.tp) // TPが足りている.
						{
							RaidQuestStart(1);
						}
						else // 足りていない.足りないのでウィンドウを出す.
						{
							RaidTPManager.TPRecover("ジュエル1個を消費して\nTPを回復(10ポイント)しますか？\n(ジュエルで回復したポイントは1TPで3倍攻撃ができます)", () =>
							{
								// After the TP recovery prompt finishes, the TP object's
								// RaidTPManager refreshes its display with Set.
								dataContainer.RaidTPObject.GetComponent<RaidTPManager>().Set();
							});
						}
					};			
					
					// ボタンを開いて文字を付け足す.ついでにここで適当.
					UIFont font = GetComponent<UIFont>();
					m_Labels["RaidNormalLP"].bitmapFont = font;
					m_Labels["RaidNormalLP"].text = "TP-" + dataContainer.QuestCost;
					m_Labels["RaidHardLP"].bitmapFont = font;
					m_Labels["RaidHardLP"].text = "TP-" + dataContainer.QuestCostSp;
				}
			}
        }

		// ボタンの見た目を変更.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366, -160, 0);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366, -160, 0);
	}

	void SetQuestButtonMusou()
	{
		// As with the other per-type setters, this does nothing unless the current quest type
		// matches.
		if(dataContainer.QuestTypeID != dataContainer.QuestType.Musou) return;
		
		// Summonの通信ボタンを統括して非表示にする.
		m_Clicks["QuestStartButton"].gameObject.SetActive(false);

		UIFont font = GetComponent<UIFont>();
		// Both BP labels get the font and a null text.
		MyPageUtility.SetDictionaryLabel(m_Labels, "ChallengeHardBP", null, font);
		MyPageUtility.SetDictionaryLabel(m_Labels, "ChallengeNormalBP", null, font);

		// Normal Musou starts with boost mode 0 at any bp.
		m_Clicks[MusouStartNormalFile].m_Action = () => 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MusouQuestStart(0);
		};

		ButtonCollider coll = null;
		// TryGetValue tolerates a missing collider here, unlike the direct lookup in
		// m_BPUpdateAction.
		if(m_Colliders.TryGetValue(MusouStartHardFile, out coll) == true)
		{
			coll.Set(m_MusouBP.Param.bp > 1 ? true : false);
		}
		m_Clicks[MusouStartHardFile].m_Action = () => 
		{
			// bp is checked again at tap time because recovery or the BP button's own updates can
			// change it after this setup.
			if(m_MusouBP.Param.bp > 1)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MusouQuestStart(1);
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};
		
		// ボタンの見た目を変更.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366, -160, 0);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366, -160, 0);
	}

	void SetQuestButtonNormal()
	{
		// Only non-special quest types use the prefab's own start button, wired to QuestStart.
		m_Clicks["QuestStartButton"].gameObject.SetActive(true);
		m_Clicks["QuestStartButton"].m_Action = () => QuestStart();

		// ボタンの見た目を変更.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(291, -160, 0);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-291, -160, 0);
	}
	
	public override void End()
	{
		// レイドの場合TP回収ボタンを消す.
		if(dataContainer.RaidTPObject != null)
		{
			// Setting the parent to null detaches the shared TP object from this menu's hierarchy
			// before the menu object is destroyed below.
			dataContainer.RaidTPObject.transform.parent = null;
			dataContainer.RaidTPObject.SetActive(false);
		}

		// The bundle buttons go first; their dictionary entries become null and are pruned by the
		// next Initialize.
		DestroyButton();

		// Clearing m_Atlas means the next session's IsInitializeEnd waits for a fresh AtlasLoad.
		m_Atlas = null;

		// Destroying the BP button lets the next Musou InitMenuData create a new one.
		if(m_MusouBP != null)
		{
			Destroy(m_MusouBP.gameObject);
			m_MusouBP = null;
		}

		// The nodes are destroyed, and Initialize creates nine new ones next time.
		for(int i=0; i<m_Partys.Count; i++)
		{
			Destroy(m_Partys[i].gameObject);
			m_Partys[i] = null;
		}
		m_Partys.Clear();

		gameObject.SetActive(false);
		// The whole menu object is destroyed after being deactivated.
		Destroy(gameObject);
	}

	public override bool Prev()
	{
		// ウィンドウが出ているなら抜ける.
		if(QuestMenu.GetInstance().IsOpenAlretMessageWindow() == true) return false;
		// Back does nothing and returns false while the quest menu's alert window or any popup is
		// open.
		if(PopupBase.PopupBaseTotal() > 0) return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	void Update()
	{
		// スワイプで回している時の挙動を含める.
		if(m_Center.centeredObject != null)
		{
			// Every frame in which a node is centered, its deck index becomes the active deck, so
			// a swipe alone changes the deck that later requests send.
			var manager = GetCenterManager();
			if(manager != null)
			{
				int index = manager.m_DeckIndex;
				// GVG keeps its own active deck, so a GVG selection does not overwrite
				// QuestActiveDeckID.
				if(dataContainer.QuestTypeID != dataContainer.QuestType.GVG)
				{
					dataContainer.QuestActiveDeckID = index;
				}
				else
				{
					dataContainer.GvGActiveDeck = index;
				}
				// The scroll button is told the deck index, not the node position.
				m_ScrollButton.Update(index);
			}
		}
	}

	// クエスト開始.
	public void QuestStart()
	{
		// Starts a normal, expert, event or hero quest. The other start buttons use GVGStart,
		// RaidQuestStart and MusouQuestStart instead.
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        // クエストIDを取得.
        int quest_id = -1;
		// The quest id comes from the current rank, the current event rank or the current card
		// quest, depending on the type. A type matching none of the branches keeps -1.
		if(dataContainer.QuestTypeID == dataContainer.QuestType.Normal)
		{
			// クエストはランクで取る.
	        quest_id = dataContainer.getCurrentQuestRank().id;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Expert)
		{
			quest_id = dataContainer.getCurrentQuestRankEx().id;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Daily 
		        || dataContainer.QuestTypeID == dataContainer.QuestType.SuperDaily
		        || dataContainer.QuestTypeID == dataContainer.QuestType.Drop
		        || dataContainer.QuestTypeID == dataContainer.QuestType.Story
		        || dataContainer.QuestTypeID == dataContainer.QuestType.RaidPrologue
		        || dataContainer.QuestTypeID == dataContainer.QuestType.HeroTrial
		        || dataContainer.QuestTypeID == dataContainer.QuestType.NewStory)
		{
			quest_id = dataContainer.getCurrentEventQuestRank().id;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Hero)
		{
			quest_id = dataContainer.CurrentCardQuest.quest_id;
		}

        // Nothing is sent when no node is centered.
        QuestPartyManager supportpager = GetCenterManager();
        if(supportpager == null) return;
        // The centered deck is written back before the request, so the request and the later debug
        // output use the same index.
        dataContainer.QuestActiveDeckID = supportpager.m_DeckIndex;

        Action act = null;

		act = delegate 
		{
			WaitIcon.Go();

			// The request carries the quest id, the deck, the support user's id as a string and a
			// fixed 0. Communication failures go to StartQuestError, which offers no retry.
			dataContainer.Cm.setTask(dataContainer.Con.StartQuest(quest_id, dataContainer.QuestActiveDeckID, dataContainer.SupportUser.user_id.ToString(), 0, (StartQuestResponse getStartQuestResponse) =>
			                           {
			    // 通信終了,アイコン表示消去.
			    WaitIcon.Stop();

			    if (getStartQuestResponse.Rescode == 0) // 成功.
			    {
				    // On success, the response's first Quest, UserBase and ClanEquipList entries
				    // and all its lists are copied into dataContainer for the next scene.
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
					dataContainer.GetOrb = getStartQuestResponse.GetOrb;						//btl報酬オーブ
					dataContainer.GetTicket = getStartQuestResponse.GetTicket;					//btl報酬チケット
				    dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray();
				    dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray();		//btl報酬アーティファクト
				    dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray();	//btl報酬カード
					dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;
					// NewStoryQuestDrop is cleared on every successful start.
					dataContainer.NewStoryQuestDrop = null;

					Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID);
				    // クエストで消費したAPやモナコインの差分を表示.
				    dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);

				    Debug.Log("dataContainer.QuestGetCardList : " + dataContainer.QuestGetCardList.Length);
				    Debug.Log("After LP = " + dataContainer.UserBase.hp);

				    dataContainer.SupportUserList = null;			// サポート編成画面を開く際に強制通信

					// Once the scene change begins, the start button's action is cleared so
					// further taps do nothing.
					m_Clicks["QuestStartButton"].m_Action = null;

					QuestDataContainer cond = null;

					// Normal and Expert also save the four selection ids in MyPageData. m_LastPage
					// becomes Non instead of Quest when Global.Get_TutorialBreak returns true.
					if(dataContainer.QuestTypeID == dataContainer.QuestType.Normal)
					{
						MyPageData.LastQuestMapSelectId = dataContainer.QuestMapSelectId;
						MyPageData.LastQuestAreaSelectId = dataContainer.QuestAreaSelectId;
						MyPageData.LastQuestDataSelectId = dataContainer.QuestDataSelectId;
						MyPageData.LastQuestRankSelectId = dataContainer.QuestRankSelectId;
						
						if(Global.Get_TutorialBreak() == true)
						{
							MyPageData.m_LastPage = MyPageData.LastPage.Non;
						}
						else
						{
							MyPageData.m_LastPage = MyPageData.LastPage.Quest;
						}

						// cond supplies the disp_clear flags used below; it stays null for Hero.
						cond = dataContainer.getCurrentQuestData();
					}
					else if(dataContainer.QuestTypeID == dataContainer.QuestType.Expert)
					{
						MyPageData.LastQuestMapSelectId = dataContainer.QuestMapSelectId;
						MyPageData.LastQuestAreaSelectId = dataContainer.QuestAreaSelectId;
						MyPageData.LastQuestDataSelectId = dataContainer.QuestDataSelectId;
						MyPageData.LastQuestRankSelectId = dataContainer.QuestRankSelectId;
						
						if(Global.Get_TutorialBreak() == true)
						{
							MyPageData.m_LastPage = MyPageData.LastPage.Non;
						}
						else
						{
							MyPageData.m_LastPage = MyPageData.LastPage.Quest;
						}

						cond = dataContainer.getCurrentQuestDataEx();
					}
					else if(dataContainer.QuestTypeID == dataContainer.QuestType.Daily 
					        || dataContainer.QuestTypeID == dataContainer.QuestType.SuperDaily
					        || dataContainer.QuestTypeID == dataContainer.QuestType.Drop
					        || dataContainer.QuestTypeID == dataContainer.QuestType.Story
					        || dataContainer.QuestTypeID == dataContainer.QuestType.RaidPrologue
					        || dataContainer.QuestTypeID == dataContainer.QuestType.HeroTrial
                            || dataContainer.QuestTypeID == dataContainer.QuestType.NewStory)
					{
						MyPageData.m_LastPage = MyPageData.LastPage.EventQuest;
						cond = dataContainer.getCurrentEventQuestData();
					}
					else if(dataContainer.QuestTypeID == dataContainer.QuestType.Hero)
					{
						// Hero sets only the last page, so cond stays null and only the novel test
						// below decides.
						MyPageData.m_LastPage = MyPageData.LastPage.HeroQuest;
					}
					else
					{
						// ここに来ることはもうないはず.
					}

					// The outcome is the Story scene only when no disp_clear entry of cond is true
					// and novel_prev differs from "0.0". For example, a Hero quest with novel_prev
					// "1.2" goes to Story, while any quest with novel_prev "0.0" goes to
					// BattleLoad.
					bool skip = true; // ストーリーをスキップするか判定.

					// 更にページによる判定.
					// 1回もクリアしていないなら見終わってない、を見終わっていないならとスキップしない.
					if(skip == true && cond != null)
					{
						// Any single true entry in disp_clear is enough to go to battle directly.
						if(Array.Exists(cond.disp_clear, (x) => x == true) == true)
						{
							skip = false;
						}
					}

					// ストーリー進んでなかったらスキップさせない
					if(skip == true)
					{
						// CompareTo returns 0 for equal strings, so this branch runs only when
						// novel_prev is exactly "0.0".
						string ret_story = dataContainer.QuestInfo.novel_prev;
						if(ret_story.CompareTo("0.0") == 0)
						{
							string ret_story1 = dataContainer.QuestInfo.novel_after;
							// When novel_prev is "0.0" but novel_after is not,
							// BattleData.StoryEndFlag is set before going to battle.
							if(ret_story1.CompareTo("0.0") != 0)  // 戦闘後の会話がある場合
							{
								BattleData.StoryEndFlag =  true;
							}
							skip = false;
						}
					}

					// ストーリーを見るかバトルを見るかを決める.
					dataContainer.StorySkip = -1; // 初期値はバグの可能性もあるのでのせておく.
					
					// StorySkip becomes 0 only on the Story path and stays -1 on the battle path.
					if(skip == true)
					{
						dataContainer.StorySkip = 0; // スキップしない → スキップボタンをだす.
						MainMenu.GetInstance().ChangeSceneFade("Story");
					}
				    else
				    {
						MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
				    }
			    } 
			    else if (getStartQuestResponse.Rescode == 2) // LP 消費数よりも残り宝玉が小さい
			    {
                    // Rescode 2 opens the RestWindow, whose callback moves to ShopMenu.
                    new RestWindow()
                        .Open(() => 
                              {
                                  MyPageTransControl.Instance.Trans("ShopMenu");
                              });
			    } 
			    else  // 計測系.
			    {
				    string message = "エラーが発生しました。";
				    Action ok_click = null;
				    // Codes 1, 3, 4, 5, 7 and 10 keep the generic message. Only codes 11 and 12
				    // add a follow-up move to ArtifactMenu or PresentMenu after OK, and any
				    // unlisted code also shows the generic text.
				    if(getStartQuestResponse.Rescode == 1     // 不正なパラメータでアクセスされた
				    || getStartQuestResponse.Rescode == 3     // パーティが１つも編成登録されていない
				    || getStartQuestResponse.Rescode == 4     // DBエラー
				    || getStartQuestResponse.Rescode == 5     // 指定されたクエストが見つからない
				    || getStartQuestResponse.Rescode == 7     // 所有していないカードを利用しようとした
				    || getStartQuestResponse.Rescode == 10    // 利用予定の自称カードのマスターが見つからない
				    )
				    {
						message = "エラーが発生しました。";
				    }
				    else if(getStartQuestResponse.Rescode == 6)	// 期限切れ
				    {
						message = "クエストの期限が切れています。";
				    }
				    else if(getStartQuestResponse.Rescode == 8)	// クエストに必要な敵データのマスター取得に失敗
				    {
						message = "敵のデータの取得に失敗しました。";
				    }
				    else if(getStartQuestResponse.Rescode == 9) // クエストに必要なボスデータのマスター取得に失敗
				    {
						message = "ボスのデータの取得に失敗しました。";
				    }
				    else if(getStartQuestResponse.Rescode == 11) // アーティファクトが手持ち数最大
				    {
						// The message includes the user's badge_count_max.
						message = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max + "個以下にして下さい。";
						ok_click = () => { MyPageTransControl.Instance.Trans("ArtifactMenu");};
				    }
					else if(getStartQuestResponse.Rescode == 12)	// プレゼントボックス満杯
					{
						message = "プレゼントボックスが" + 200 + "件を超えています。\nプレゼントを受け取ってください。";
						ok_click = () => { MyPageTransControl.Instance.Trans("PresentMenu");};
					}

					// The popup closes itself first and then runs the follow-up move, if any.
					new PopupMessage.Builder()
					.setText(message)
					.addButton(PopupButton.typeOk, 
					           delegate(PopupMessage x) 
					           {
						x.close();
						if(ok_click != null) ok_click();
					})
					.open();

			    }

			    // finish is called after every response branch, including the error popups.
			    dataContainer.Cm.finish();
			},
													  // エラー.
			StartQuestError(),
													   // キャンセル.
			delegate {},
				WaitIcon.Progress));
		}; // Action.
		act();
	}
	
	// ギルドバトル開始.
	void GVGStart(int mode = 0)
	{
		// mode comes from SetQuestButtonGVG, ranging from 0 to 2 for normal targets and from 3 to
		// 5 for targets 1 and 11.
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		Action start_quest = null;

		// Passed to the error handler as the retry action, so a failed call rebuilds the request
		// and reads the centered deck again.
		start_quest = delegate
		{
		    QuestPartyManager manager = GetCenterManager();
		    if(manager == null) return;

            // 回して出ている場合を考慮し、再度manager.m_DeckIndexから引く.

            WaitIcon.Go();

			// The request carries the GVG action and target id, the centered deck, the support
			// user's id and the mode. Both the cancel and progress arguments are null.
			dataContainer.Cm.setTask(dataContainer.Con.StartGvgQuest (dataContainer.GvgQuestAction, dataContainer.GvgQuestTargetId, manager.m_DeckIndex, dataContainer.SupportUser.user_id.ToString(), mode, (CalreTo.LordeNo.StartGvgQuestResponse StartGvgQuestRes) =>
			{
		        Debug.Log("StartGvgQuestRes Complete.\n");
		        Debug.Log("StartGvgQuestRes.Rescode : " + StartGvgQuestRes.Rescode);

				// Unlike QuestStart, finish runs here before any result handling.
				dataContainer.Cm.finish();

				// 通信終了,アイコン表示消去.
				WaitIcon.Stop();
				
		        if (StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_NON) // 成功.
		        {
					// Battle data is copied only when Rescode is ACT_GVG_MAP_ERROR_NON and
					// GvgRescode is also GVG_STATE_IN_BATTLE; any other GvgRescode leads to a
					// popup instead.
					if(StartGvgQuestRes.GvgRescode == GvgConst.GVG_STATE_IN_BATTLE)
					{
					    dataContainer.QuestInfo = StartGvgQuestRes.Quest[0];
					    dataContainer.MapXml = StartGvgQuestRes.MapXml;
					    dataContainer.FormationXml = StartGvgQuestRes.FormationXml;
					    dataContainer.QuestCardList = StartGvgQuestRes.QuestCardList.ToArray();
						dataContainer.ClanMemberCardList = StartGvgQuestRes.ClanMemberCardList.ToArray();
					    dataContainer.QuestDeckList = StartGvgQuestRes.QuestDeckList.ToArray();
					    dataContainer.ClanEquipBattle = StartGvgQuestRes.ClanEquipList[0]; 
						dataContainer.ClanEquipBattleEnemy = StartGvgQuestRes.EnemyClanEquipList[0];
					    dataContainer.QuestEnemyList = StartGvgQuestRes.QuestEnemyList.ToArray();
					    dataContainer.QuestBossList = StartGvgQuestRes.QuestBossList.ToArray();
						dataContainer.GvgGetSupportAnswerChatId = StartGvgQuestRes.ChatId.ToString();
						dataContainer.BattleMessage = StartGvgQuestRes.BattleMessage.ToArray();	// ギルドチャット会話をBLへ
						dataContainer.CollaborationType = StartGvgQuestRes.CollaborationType;				//コラボ用ID ない場合0 どこの世界かの判定用に変更 strからintへ

						dataContainer.NewStoryQuestDrop = null;
						
						dataContainer.SetUserBase(StartGvgQuestRes.UserBase[0]);
						
						// 戦闘後画像に差し込むAPとサポート編成情報, 招き猫ボーナス用報酬者
						dataContainer.GetExp = 0;
						// GVG battles zero the exp, money, ap, jewel and ticket rewards and use
						// empty item, badge and card lists.
						dataContainer.GetMoney = 0;
						dataContainer.GetAp = 0;
						dataContainer.GetJuel = 0;
						dataContainer.GetTicket = 0;
						dataContainer.QuestItemList = new UserItemContainer[0];
						dataContainer.QuestBadgeList = new UserBadgeContainer[0];
						dataContainer.QuestGetCardList = new MasterCardContainer[0];
	
						dataContainer.GvGActiveDeck = manager.m_DeckIndex;

						// The chosen GVG deck is also saved in PlayerPrefs under
						// "gvg_active_deck".
						PlayerPrefs.SetInt("gvg_active_deck", dataContainer.GvGActiveDeck);

						// バトル前パラメータ調整用
						dataContainer.GvgAdParam = StartGvgQuestRes.GvgAdjustParam[0];
						
					    MyPageData.m_LastPage = MyPageData.LastPage.GuildBattle;
					    MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
						m_Clicks["QuestStartButton"].m_Action = null;
					}
					else
					{
						// GvgRescode 5 and GVG_STATE_END_ROUND each show a message and then move
						// to GuildTopMenu after OK.
						if(StartGvgQuestRes.GvgRescode == 5)
						{
							Action click = () => MyPageTransControl.Instance.Trans("GuildTopMenu");
							new PopupMessage.Builder()
								.setText("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
								.addButton(PopupButton.typeOk,
								           delegate(PopupMessage x) 
								           {
								x.close();
								click();
							}).open();
						}
						else if(StartGvgQuestRes.GvgRescode == GvgConst.GVG_STATE_END_ROUND)
						{
							Action click = () => MyPageTransControl.Instance.Trans("GuildTopMenu");
							new PopupMessage.Builder()
								.setText("Roundが終了しました。\n更新後に改めて選択して下さい。")
								.addButton(PopupButton.typeOk,
								           delegate(PopupMessage x) 
								           {
								x.close();
								click();
							}).open();
						}
						else
						{
							PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
						}
					}
		        }
		        else if (StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR) // ないよ
		        {
					// ACT_GVG_MAP_ERROR and unmatched codes go to the default error handler,
					// without the retry action.
					PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
				}
				else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_REROAD)
				{
					Action click = () => MyPageTransControl.Instance.Trans("GuildTopMenu");
					new PopupMessage.Builder()
						.setText("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
						.addButton(PopupButton.typeOk,
						           delegate(PopupMessage x) 
						           {
							x.close();
							click();
						}).open();
				}
				else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_ACT_NOTFOUND)
				{
					new PopupMessage.Builder()
						.setText("存在しないコマンドが選択されており、\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,
						           delegate(PopupMessage x) 
						           {
							x.close();
						}).open();
				}
				else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_QUEST_NOTFOUND)
				{
					new PopupMessage.Builder()
						.setText("クエストIDが不正です。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,
						           delegate(PopupMessage x) 
						           {
							x.close();
						}).open();
				}
				else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_USER_NOTFOUND)
				{
					new PopupMessage.Builder()
						.setText("ユーザー情報が見つかりません。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,
						           delegate(PopupMessage x) 
						           {
							x.close();
						}).open();
				}
				else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_AP)
				{
					new PopupMessage.Builder()
						.setText("APが不足しています。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,
						           delegate(PopupMessage x) 
						           {
							x.close();
						}).open();
				}
				else
				{
					PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
				}
				
				// Runs after every response branch. If the support list time is still
				// DateTime.MinValue, the cached SupportUserList is dropped; otherwise it is
				// checked against a 30 limit.
				if(dataContainer.GvgSupportListGetTime == DateTime.MinValue)
				{
					dataContainer.SupportUserList = null;
				}
				else
				{
					if((Global.ServerTime() - dataContainer.GvgSupportListGetTime).Minutes > 30)
					{
						// 30分経過でリセット.
						dataContainer.SupportUserList = null;
					}
				}
			},
			// エラー.
			PopupError.GetHandler(start_quest),
			// キャンセル.
			null, 
			null));
		};

		start_quest();
	}

	void RaidQuestStart(int boost_mode)
	{
		// Does nothing unless the current quest type is RaidMain.
		if(dataContainer.QuestTypeID != dataContainer.QuestType.RaidMain) return;

		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		// The boss identifiers are read once, before the request is built.
		int raid_id = dataContainer.CurrentRaidBoss.raid_id;
		long owner_user_id = dataContainer.CurrentRaidBoss.owner_user_id;
		int boss_seq_id = dataContainer.CurrentRaidBoss.boss_seq_id;

        // 開催期間終了時のエラー反応はGVGと同じになる.
        Action<int, int> error_reaction = (quest_rescode, raid_rescode) =>
            {
                // Every raid failure first resets RaidRescode to 0. Quest codes are tested before
                // raid codes in one else-if chain, so quest code 1 with RAID_RES_CLOSE shows only
                // the generic message.
                dataContainer.RaidRescode = 0;
                if(quest_rescode == 2) // LP 消費数よりも残り宝玉が小さい
                {
                    new RestWindow().Open(() => MyPageTransControl.Instance.Trans("ShopMenu"));
                }
                else
                {
                    string message = "エラーが発生しました。";
                    Action ok_click = null;
                    if(quest_rescode == 1     // 不正なパラメータでアクセスされた
                       || quest_rescode == 3     // パーティが１つも編成登録されていない
                       || quest_rescode == 4     // DBエラー
                       || quest_rescode == 5     // 指定されたクエストが見つからない
                       || quest_rescode == 7     // 所有していないカードを利用しようとした
                       || quest_rescode == 10    // 利用予定の自称カードのマスターが見つからない
                       )
                    {
                        message = "エラーが発生しました。";
                    }
                    else if(quest_rescode == 6) // 期限切れ
                    {
                        message = "クエストの期限が切れています。";
                    }
                    else if(quest_rescode == 8) // クエストに必要な敵データのマスター取得に失敗
                    {
                        message = "敵のデータの取得に失敗しました。";
                    }
                    else if(quest_rescode == 9) // クエストに必要なボスデータのマスター取得に失敗
                    {
                        message = "ボスのデータの取得に失敗しました。";
                    }
                    else if(quest_rescode == 11) // アーティファクトが手持ち数最大
                    {
                        message = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max + "個以下にして下さい。";
                        ok_click = () => { MyPageTransControl.Instance.Trans("ArtifactMenu");};
                    }
                    else if(quest_rescode == 12) // プレゼントボックス満杯
                    {
                        message = "プレゼントボックスが" + 200 + "件を超えています。\nプレゼントを受け取ってください。";
                        ok_click = () => { MyPageTransControl.Instance.Trans("PresentMenu");};
                    }

                    // エラー時.
                    else if(raid_rescode == ServerConst.RAID_RES_CLOSE) // レイド期間外
                    {
                        // Raid codes are reached only when the quest code matches none of the
                        // listed values. For example, quest code 0 with RAID_RES_KILLED shows this
                        // branch's message and goes Back after OK.
                        message = "開催期間が終わっています。\nホームに戻ります。";
                        ok_click = () => { MyPageTransControl.Instance.Trans("HomeTopMenu");};
                    }
                    else if(raid_rescode == ServerConst.RAID_RES_KILLED) // 撃破済み
                    {
                        message = "すでに凶敵が討伐されています。";
                        ok_click = () => { MyPageTransControl.Instance.Back();};
                    }
                    else if(raid_rescode == ServerConst.RAID_RES_TIMEUP) // 未開招待
                    {
                        message = "すでに凶敵は立ち去りました。";
                        ok_click = () => { MyPageTransControl.Instance.Back(); };
                    }
                    else
                    {
                    }

                    new PopupMessage.Builder()
						.setText(message)
						.addButton(PopupButton.typeOk, delegate(PopupMessage x) { x.close(); if(ok_click != null) ok_click();})
						.open();
                }
            };
		
		Action act = null;

		act = delegate
		{
			QuestPartyManager manager = GetCenterManager();
			if(manager == null) return;
			// RaidRescode is set before the request, and error_reaction and StartQuestError set it
			// back to 0.
			dataContainer.RaidRescode = ServerConst.RAID_RES_NON; // 開始時点で倍率1倍.
            dataContainer.QuestActiveDeckID = manager.m_DeckIndex;
		    Debug.Log("Send Deck ID = " + manager.m_DeckIndex);
	        WaitIcon.Go();
			dataContainer.Cm.setTask(dataContainer.Con.StartRaidQuest (raid_id, owner_user_id, boss_seq_id, manager.m_DeckIndex, dataContainer.SupportUser.user_id.ToString(), boost_mode, (StartRaidQuestResponse getStartRaidQuestResponse) =>
			{
				// 通信終了,アイコン表示消去.
				WaitIcon.Stop();
                // The start counts as a success only when both Rescode and RaidRescode are 0; any
                // other pair goes to error_reaction.
                if (getStartRaidQuestResponse.Rescode == 0 && getStartRaidQuestResponse.RaidRescode == 0) // 成功.
                {
					dataContainer.QuestInfo = getStartRaidQuestResponse.Quest[0];
					dataContainer.MapXml = getStartRaidQuestResponse.MapXml;
					dataContainer.FormationXml = getStartRaidQuestResponse.FormationXml;
					dataContainer.QuestCardList = getStartRaidQuestResponse.QuestCardList.ToArray();
					dataContainer.QuestDeckList = getStartRaidQuestResponse.QuestDeckList.ToArray();
					dataContainer.ClanEquipBattle = getStartRaidQuestResponse.ClanEquipList[0]; 
					dataContainer.QuestEnemyList = getStartRaidQuestResponse.QuestEnemyList.ToArray();
					dataContainer.QuestBossList = getStartRaidQuestResponse.QuestBossList.ToArray();
					// On top of the usual quest data, raid keeps its boost cards and the damage
					// value.
					dataContainer.RaidBoostCard = getStartRaidQuestResponse.QuestCardBoost.ToArray();
					dataContainer.RaidDamage = getStartRaidQuestResponse.Damage;
					dataContainer.SetUserBase(getStartRaidQuestResponse.UserBase[0]);
					dataContainer.GetExp = getStartRaidQuestResponse.GetExp;
					dataContainer.GetMoney = getStartRaidQuestResponse.GetMoney;
					dataContainer.GetAp = getStartRaidQuestResponse.GetAp;
					dataContainer.GetJuel = getStartRaidQuestResponse.GetJuel;
					dataContainer.GetOrb = getStartRaidQuestResponse.GetOrb;						
					dataContainer.GetTicket = getStartRaidQuestResponse.GetTicket;					
					dataContainer.QuestItemList = getStartRaidQuestResponse.QuestItemList.ToArray();
					dataContainer.QuestBadgeList = getStartRaidQuestResponse.QuestBadgeList.ToArray();	
					dataContainer.QuestGetCardList = getStartRaidQuestResponse.QuestGetCardList.ToArray();	
					dataContainer.CollaborationType = getStartRaidQuestResponse.CollaborationType;
					dataContainer.NewStoryQuestDrop = null;
					
					Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID);
					
					dataContainer.SupportUserList = null;			// サポート編成画面を開く際に強制通信
					
					MyPageData.m_LastPage = MyPageData.LastPage.RaidMain;
					MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
					// As in QuestStart, the common start button's action is cleared once the scene
					// change starts.
					m_Clicks["QuestStartButton"].m_Action = null;

			    }
			    else 
			    {
                    error_reaction(getStartRaidQuestResponse.Rescode, getStartRaidQuestResponse.RaidRescode);
				}
				
				// finish runs after both the success and the error branches.
				dataContainer.Cm.finish();
				
			},
				// エラー.
			StartQuestError(),
				// キャンセル.
			delegate {},
			WaitIcon.Progress));
		
		};
		act();
	}
	
	/// <summary>
	/// Opens the BP recovery flow. It refuses when BP is full, then offers a free recovery, then a
	/// jewel recovery, and otherwise offers the shop. Confirming runs rest, which sends RestBp and
	/// updates MusouInfo and the BP button from the response.
	/// </summary>
	void MusouBPRestWindow()
	{
		// 本人の回復アクションを書いておく.
		Action<PopupMessage> rest = null;
		
		System.Action<string> check_mes = (mes) => 
		{
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText(mes)
				.addButton(PopupButton.typeOk, null)
				.open();
		};

		// prev_bp is captured when the window opens, so the result message compares the old value
		// with the value returned by the server.
		int prev_bp = m_MusouBP.Param.bp;
		rest = (popup) =>
		{
			WaitIcon.Go();
			dataContainer.Cm.setTask(dataContainer.Con.RestBp((ResRestBp) => 
			{
				// The confirm popup closes as soon as any response arrives, whatever the code.
				popup.close();
				WaitIcon.Stop();
				if(ResRestBp.Rescode == 0)
				{
					// 無料回数がなくなっているかもしれないので上書き.
					dataContainer.MusouInfo.num_free_rest = ResRestBp.NumFreeRest;
					// The free recovery count and its reset time are overwritten from the
					// response.
					dataContainer.MusouInfo.free_rest_reset_time = ResRestBp.FreeRestResetTime;

					// BPの回復をする.
					dataContainer.MusouInfo.bp = ResRestBp.Bp;
					dataContainer.MusouInfo.max_bp = ResRestBp.MaxBp;
					// Both recovery times are set to 0, and BPLastGetTime takes the current
					// realtimeSinceStartup.
					dataContainer.MusouInfo.bp_recovery_time = 0;
					dataContainer.MusouInfo.max_bp_recovery_time = 0;
					dataContainer.BPLastGetTime = Time.realtimeSinceStartup;

					// ジュエルの減算.
					dataContainer.SetUserBase(ResRestBp.UserBase[0]);
					new PopupMessage.Builder()
						.setTitle("確認")
						.setText("回復(" + prev_bp + "⇒" + dataContainer.MusouInfo.bp + ")しました。")
						.addButton(PopupButton.typeOk, delegate(PopupMessage x)
						{
							x.close();
							// After OK the BP button is refreshed with the new MusouInfo and a
							// null atlas.
							m_MusouBP.Set(dataContainer.MusouInfo, null, dataContainer.BPLastGetTime);
							m_MusouBP.UpdateView(false);
						})
						.open();
				}
				else if(ResRestBp.Rescode == ResponseCode.CANCEL_BP_MAX_OR_OVER) // 無駄通信.
				{
					// The three cancel cases each show one confirmation popup and change no state.
					check_mes("BPが回復しているため、\nキャンセルされました。");
				}
				else if(ResRestBp.Rescode == ResponseCode.CANCEL_BP_END_EVENT) // イベント終了.
				{
					check_mes("イベントが終了しているため、\nキャンセルされました。");
				}
				else // エラー関係.
				{
					check_mes("エラーが発生したため、\nキャンセルされました。");
				}

			}, 
								  // エラー. 通信のリトライ.
			PopupError.GetHandler(() => 
			{
				// A communication error reruns rest with the same popup.
				rest(popup);
			})
				, delegate // キャンセル.
			{
			},WaitIcon.Progress));
		};

		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		// 全快だったら回復操作はだせない.
		if(m_MusouBP.Param.bp == m_MusouBP.Param.max_bp)
		{
			// bp equal to max_bp stops the flow before any prompt.
			check_mes("BPが全快のため回復できません。");
			return;
		}

		if(m_MusouBP.Param.num_free_rest > 0)
		{
            // The free prompt shows 5 - bp; for example, bp 2 shows 3 points.
            int recover = 5 - m_MusouBP.Param.bp;
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText(string.Format("無料で回復できます。\nBPを回復({0}ポイント)しますか？", recover))
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, rest)
				.open();
			return;
		}

		if(dataContainer.UserBase.juel > 0)
		{
            // The jewel prompt shows 6 - bp; for example, bp 2 shows 4 points. It is offered only
            // when the user's juel is above 0 and no free recovery is left.
            int recover = 6 - m_MusouBP.Param.bp;
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText(string.Format("ジュエル1個を消費して\nBPを回復({0}ポイント)しますか？", recover))
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, rest)
				.open();
			return;
		}
		else // ジュエルが足りない.
		{
			// With no free recovery and no jewels, Yes closes the popup and moves to ShopMenu.
			Action<PopupMessage> shop = (popup) =>
			{
				popup.close();
				MyPageTransControl.Instance.Trans("ShopMenu");
			};
			new PopupMessage.Builder()
				.setTitle("確認")
					.setText("回復に必要なジュエルが不足しています。\nジュエルを購入しますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, shop)
				.open();
			return;
		}
	}

	void MusouQuestStart(int boost_mode)
	{
        // Nothing is sent when no node is centered; otherwise the centered deck becomes
        // QuestActiveDeckID.
        QuestPartyManager manager = GetCenterManager();
        if(manager == null) return;
        dataContainer.QuestActiveDeckID = manager.m_DeckIndex;
	    Debug.Log("Send Deck ID = " + manager.m_DeckIndex);

        WaitIcon.Go();
		
		// The request carries CurrentMusouType, the deck, the support user's id and boost_mode: 0
		// for normal and 1 for hard.
		dataContainer.Cm.setTask(dataContainer.Con.StartMusouQuest (dataContainer.CurrentMusouType, manager.m_DeckIndex, dataContainer.SupportUser.user_id.ToString(), boost_mode, (StartMusouQuestResponse getStartMusouQuestResponse) =>
		{
			// 通信終了,アイコン表示消去.
			WaitIcon.Stop();
			
			Debug.Log("StartMusouQuest ResCode: " + getStartMusouQuestResponse.Rescode);
			// On success, Musou copies its help members and boost cards and keeps money and orb
			// from the response.
			if (getStartMusouQuestResponse.Rescode == 0) // 成功.
			{
				dataContainer.QuestInfo = getStartMusouQuestResponse.Quest[0];
				dataContainer.MapXml = getStartMusouQuestResponse.MapXml;
				dataContainer.FormationXml = getStartMusouQuestResponse.FormationXml;
				dataContainer.QuestCardList = getStartMusouQuestResponse.QuestCardList.ToArray();
				dataContainer.QuestDeckList = getStartMusouQuestResponse.QuestDeckList.ToArray();
				dataContainer.ClanEquipBattle = getStartMusouQuestResponse.ClanEquipList[0]; // クランスキルはとりあえずばっちくんのみ.
				dataContainer.QuestEnemyList = getStartMusouQuestResponse.QuestEnemyList.ToArray();
				dataContainer.QuestBossList = getStartMusouQuestResponse.QuestBossList.ToArray();
				dataContainer.MusouHelpMemberList = getStartMusouQuestResponse.HelpMemberCardList.ToArray();
				dataContainer.MusouBoostCard = getStartMusouQuestResponse.QuestCardBoost.ToArray();
				dataContainer.SetUserBase(getStartMusouQuestResponse.UserBase[0]);
				dataContainer.GetMoney = getStartMusouQuestResponse.GetMoney;
				dataContainer.GetOrb = getStartMusouQuestResponse.GetOrb;						
				dataContainer.CollaborationType = getStartMusouQuestResponse.CollaborationType;
				dataContainer.NewStoryQuestDrop = null;
				
                // 無双もAPが必要な敵はでない予定なので直接代入する.
				dataContainer.GetExp = 0;
				// Exp, ap, jewel and ticket are zeroed and the reward lists are set to empty
				// arrays.
				dataContainer.GetAp = 0;
                dataContainer.GetJuel = 0;
                dataContainer.GetTicket = 0;
				dataContainer.QuestItemList = new UserItemContainer[0];
				dataContainer.QuestBadgeList = new UserBadgeContainer[0];
                dataContainer.QuestGetCardList = new MasterCardContainer[0];
                
                Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID);

				dataContainer.SupportUserList = null;			// サポート編成画面を開く際に強制通信
				
				MyPageData.m_LastPage = MyPageData.LastPage.MusouQuest;

                // Unlike QuestStart, there is no disp_clear test, so only novel_prev and
                // novel_after decide between Story and BattleLoad.
                bool skip = true; // ストーリーをスキップするか判定.

                if(skip == true)
                {
                    string ret_story = dataContainer.QuestInfo.novel_prev;
                    if(ret_story.CompareTo("0.0") == 0)
                    {
                        string ret_story1 = dataContainer.QuestInfo.novel_after;
                        if(ret_story1.CompareTo("0.0") != 0)  // 戦闘後の会話がある場合
                        {
							BattleData.StoryEndFlag =  true;
                        }
                        skip = false;
                    }
                }

                // ストーリーを見るかバトルを見るかを決める.
                dataContainer.StorySkip = -1; // 初期値はバグの可能性もあるのでのせておく.

                if(skip == true)
                {
                    dataContainer.StorySkip = 0; // スキップしない → スキップボタンをだす.
                    MainMenu.GetInstance().ChangeSceneFade("Story");
                }
                else
                {

                    MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
                }
			}
			else if (getStartMusouQuestResponse.Rescode == 2) // LP 消費数よりも残り宝玉が小さい
			{
                // Rescode 2 gets the same RestWindow-to-ShopMenu reaction as QuestStart.
                new RestWindow()
                    .Open(() => 
                          {
                              MyPageTransControl.Instance.Trans("ShopMenu");
                          });
			}
			else  // 計測系.
			{
				string message = "エラーが発生しました。";
				Action ok_click = null;
				// The code-to-message mapping matches QuestStart.
				if(getStartMusouQuestResponse.Rescode == 1     // 不正なパラメータでアクセスされた
				   || getStartMusouQuestResponse.Rescode == 3     // パーティが１つも編成登録されていない
				   || getStartMusouQuestResponse.Rescode == 4     // DBエラー
				   || getStartMusouQuestResponse.Rescode == 5     // 指定されたクエストが見つからない
				   || getStartMusouQuestResponse.Rescode == 7     // 所有していないカードを利用しようとした
				   || getStartMusouQuestResponse.Rescode == 10    // 利用予定の自称カードのマスターが見つからない
				   )
				{
					message = "エラーが発生しました。";
				}
				else if(getStartMusouQuestResponse.Rescode == 6) // 期限切れ
				{
					message = "クエストの期限が切れています。";
				}
				else if(getStartMusouQuestResponse.Rescode == 8) // クエストに必要な敵データのマスター取得に失敗
				{
					message = "敵のデータの取得に失敗しました。";
				}
				else if(getStartMusouQuestResponse.Rescode == 9) // クエストに必要なボスデータのマスター取得に失敗
				{
					message = "ボスのデータの取得に失敗しました。";
				}
				else if(getStartMusouQuestResponse.Rescode == 11) // アーティファクトが手持ち数最大
				{
					message = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max + "個以下にして下さい。";
					ok_click = () => { MyPageTransControl.Instance.Trans("ArtifactMenu");};
				}
				else if(getStartMusouQuestResponse.Rescode == 12) // プレゼントボックス満杯
				{
					message = "プレゼントボックスが" + 200 + "件を超えています。\nプレゼントを受け取ってください。";
					ok_click = () => { MyPageTransControl.Instance.Trans("PresentMenu");};
				}
				
				new PopupMessage.Builder()
					.setText(message)
					.addButton(PopupButton.typeOk, delegate(PopupMessage x) { x.close(); if(ok_click != null) ok_click();})
					.open();
			}

			// finish runs after every response branch.
			dataContainer.Cm.finish();
		},
			// エラー.
		StartQuestError(),
			// キャンセル.
		delegate {},
		WaitIcon.Progress));
	}

	// 選択されているユニットを返す.
	QuestPartyManager GetCenterManager()
	{
		// Returns null when nothing is centered; the callers then do nothing.
		if(m_Center == null) return null;
		if(m_Center.centeredObject == null) return null;
		// The result is null if the centered child has no QuestPartyManager.
		return m_Center.centeredObject.GetComponent<QuestPartyManager>();
	}

	/// <summary>
	/// Builds the communication-failure handler shared by QuestStart, RaidQuestStart and
	/// MusouQuestStart. It offers no retry: it stops the wait icon and shows an error popup with
	/// the cause text, and OK resets RaidRescode to 0 and moves to HomeTopMenu.
	/// </summary>
	public CalreTo.LordeNo.RpcoderErrorHandler StartQuestError() // 通信失敗.
	{
		CalreTo.LordeNo.RpcoderErrorHandler HandlerOnError = delegate(string errorType, string message, string targetScene, object errorData)
		{
			// ホームに戻る.
			Action ret_home = () => 
			{
				// 開催期間終了時のエラーの場合はステータスを戻しておく.
				dataContainer.RaidRescode = 0;

				// ホームに強制帰還.
				MyPageTransControl.Instance.Trans("HomeTopMenu");
			};

			// エラー表示&ホーム帰還.
			WaitIcon.Stop();
			// The popup is marked as an error popup with setErrorPop(true).
			Debug.Log("StartQuestError:" + message);
			new PopupMessage.Builder()
				.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。")
				.addButton(PopupButton.typeOk, delegate(PopupMessage x) { x.close(); ret_home(); })
				.setErrorPop(true)
				.open();
		};
		return HandlerOnError;
	}

	/// <summary>
	/// Coroutine that yields once per frame until the first GvgSkillEndTime entry is at or before
	/// the server time, then ends.
	/// </summary>
	IEnumerator GvgSkillTime()
	{
		while(true)
		{
			TimeSpan subTime = dataContainer.GvgSkillEndTime[0].Subtract(Global.ServerTime());
			// Zero or negative ticks mean the end time has been reached.
			if(subTime.Ticks <= 0)
			{
				break;
			}
			yield return null;
		}
	}
}

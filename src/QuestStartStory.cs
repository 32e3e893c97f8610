/*
 * Runs the story-quest start page: nine party nodes in a centered scroll strip, three difficulty
 * start buttons with clear icons, and arrow, skill and party buttons. Initialize chains callbacks
 * in order: support decks, the three button bundles, the atlas, the clear icon, then the done
 * flag. Begin numbers each node's deck from the active deck and wires the start buttons by index,
 * so the loads must have finished first. QuestStart sends the start request for the centered deck,
 * stores the reply in dataContainer and opens the story or battle-loading scene.
 */
using CalreTo.LordeNo;
using LitJson.CalreTo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestStartStory : MenuBaseSingleton<QuestStartStory>
{
    private const string StoryQuestDir = "Event/StoryQuest/";
    private const string StartEasyFile = "Story_btnStartLv1";
    private const string StartNormalFile = "Story_btnStartLv2";
    private const string StartHardFile = "Story_btnStartLv3";
    private const string StoryAtlasDir = "Event/quest/";
    private const string AtlasFile = "story_event";

    [SerializeField]
    private UIPanel m_Panel;

    [SerializeField]
    private Transform m_Pivot;

    [SerializeField]
    private GridItemList m_GridItemList;

    /// <summary>
    /// Read from this object's own UIFont component in Awake, and set on the LP labels of the start
    /// buttons.
    /// </summary>
    private UIFont m_Font;
    /// <summary>
    /// Centers one party node in the strip; the centered node decides which deck the skill, party
    /// and start buttons act on.
    /// </summary>
    private UICenterOnChild m_Center;
    /// <summary>
    /// Page indicator sized to the party count in Begin and moved to the centered deck index each
    /// frame in Update.
    /// </summary>
    private ScrollButton m_ScrollButton;

    /// <summary>
    /// Start-button roots in load order, so index 0 to 2 is also the quest rank index used by
    /// SetStartButton.
    /// </summary>
    private List<GameObject> m_ButtonObj;
    /// <summary>
    /// Three clear icon copies, reparented onto the matching start buttons in SetStartButton.
    /// </summary>
    private List<GameObject> m_ClearIcon;

    /// <summary>
    /// Nine party nodes created in Initialize under the center component's transform.
    /// </summary>
    private List<QuestPartyManager> m_Partys;
    /// <summary>
    /// Click handlers by object name, collected from this page in Awake and then from each loaded
    /// button bundle; a duplicate name keeps its first entry.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;

    /// <summary>
    /// Labels by object name, filled the same way as m_Clicks; SetStartButton looks up the
    /// LabelLPLv keys here.
    /// </summary>
    private Dictionary<string, UILabel> m_Labels;
    private UIAtlas m_Atlas;

    /// <summary>
    /// Set only at the end of the Initialize load chain; IsInitializeEnd reports false until then.
    /// </summary>
    private bool m_IsInitilizeEnd;

    /// <summary>
    /// Passes the page's prefab path to the base singleton lookup.
    /// </summary>
    public static QuestStartStory GetInstance()
    {
        return MenuBaseSingleton<QuestStartStory>.GetInstance("Prefabs/MyPage/Quest/QuestStartStory");
    }

    protected override void Awake()
    {
        base.Awake();
        this.m_Font = base.GetComponent<UIFont>();
        this.m_ScrollButton = base.GetComponentInChildren<ScrollButton>();
        this.m_Center = base.GetComponentInChildren<UICenterOnChild>();
        this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject, false);
        this.m_Labels = MyPageUtility.ListupComponent<UILabel>(base.gameObject, false);
        // The skill button shows the centered deck's leader skill beside the support user's. The
        // support skill name and summary are shown only when is_friend is 1. Otherwise the name is
        // empty, and a fixed notice says that partner skills do not work for non-friends.
        MyPageUtility.SetDictionaryClick(this.m_Clicks, "SkillViewButton", delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            QuestPartyManager centerManager = this.GetCenterManager();
            if (centerManager == null)
            {
                return;
            }
            UserDetailCardContainer userDeckCard = dataContainer.GetUserDeckCard(centerManager.m_DeckIndex, 0);
            SupportUserListContainer supportUser = dataContainer.SupportUser;
            string empty = string.Empty;
            string text = "フレンド以外はパートナースキルが有効になりません。";
            if (supportUser.is_friend == 1)
            {
                empty = supportUser.leader_skill_name;
                text = supportUser.leader_skill_summary;
            }
            SkillInfoWindow.Open(userDeckCard.leader_skill_name, userDeckCard.leader_skill_summary, empty, text, true);
        });
        // The party button opens the formation menu on the centered deck index; it does nothing
        // when no node is centered.
        MyPageUtility.SetDictionaryClick(this.m_Clicks, "PartyMenuButton", delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            QuestPartyManager centerManager = this.GetCenterManager();
            if (centerManager == null)
            {
                return;
            }
            MyPageTransControl.Instance.Trans("PartyFormationMenu", centerManager.m_DeckIndex);
        });
        // The page starts hidden. Begin activates it, and End deactivates and destroys it.
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads one button prefab, instantiates it, merges its click handlers and labels into the
    /// shared dictionaries, parents it under the pivot, appends it to m_ButtonObj, then calls
    /// next_. On a load error a popup offers a retry that reruns this method with the same
    /// arguments, so the chain resumes at the step that failed.
    /// </summary>
    private void LoadButtonBundle(string url, Action next_)
    {
        // Begin calls WaitIcon.Stop, so this icon lasts across the whole load chain unless an
        // error stops it first.
        WaitIcon.Go(0.8f);
        Action<GameObject> init_gameobject = delegate(GameObject obj)
        {
            Debug.Log("obj_name:" + obj.name);
            Vector3 localPosition = obj.transform.localPosition;
            OnClickCallAction[] componentsInChildren = obj.GetComponentsInChildren<OnClickCallAction>();
            // Names already present, from Awake or an earlier bundle, keep their first handler, so
            // later bundles cannot replace it.
            Array.ForEach<OnClickCallAction>(componentsInChildren, delegate(OnClickCallAction x)
            {
                if (!this.m_Clicks.ContainsKey(x.name))
                {
                    this.m_Clicks.Add(x.name, x);
                }
            });
            UILabel[] componentsInChildren2 = obj.GetComponentsInChildren<UILabel>();
            Array.ForEach<UILabel>(componentsInChildren2, delegate(UILabel x)
            {
                if (!this.m_Labels.ContainsKey(x.name))
                {
                    this.m_Labels.Add(x.name, x);
                }
            });
            obj.transform.SetParent(this.m_Pivot, false);
            obj.transform.localPosition = localPosition;
            // Append order is load order, so the Lv1, Lv2, Lv3 chain in Initialize fixes indexes
            // 0, 1 and 2.
            this.m_ButtonObj.Add(obj);
            if (next_ != null)
            {
                next_();
            }
        };
        // Captured by the closures so the error popup receives the loader started at the end of
        // this method; it is cleared after a success.
        AssetBundleObjects objectLoader = null;
        AssetBundleLoadAuto instance = AssetBundleLoadAuto.GetInstance(null);
        Action<UnityEngine.Object> init_asset = delegate(UnityEngine.Object asset)
        {
            // The page can be destroyed while the bundle loads; Unity's overloaded null check on
            // this then skips the callback.
            if (this != null && base.gameObject != null)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
                // Instantiate appends (Clone) to the name; stripping it makes the root's name
                // equal the prefab name for the name-keyed dictionaries.
                gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
                init_gameobject(gameObject);
                objectLoader = null;
            }
        };
        Action error_retry = delegate
        {
            if (this != null && base.gameObject != null)
            {
                WaitIcon.Stop();
                PopupError.Open(objectLoader, delegate
                {
                    this.LoadButtonBundle(url, next_);
                });
            }
        };
        objectLoader = instance.LoadStart(url, init_asset, error_retry, false);
    }

    /// <summary>
    /// Loads the story event bundle and keeps its first UIAtlas in m_Atlas. A non-GameObject asset
    /// leaves m_Atlas unchanged, and the chain still continues. Errors retry the same way as in
    /// LoadButtonBundle.
    /// </summary>
    private void AtlasLoad(Action next_)
    {
        AssetBundleObjects objectLoader = null;
        AssetBundleLoadAuto instance = AssetBundleLoadAuto.GetInstance(null);
        Action<UnityEngine.Object> init_asset = delegate(UnityEngine.Object asset)
        {
            if (this != null && base.gameObject != null)
            {
                GameObject gameObject = asset as GameObject;
                if (gameObject != null)
                {
                    this.m_Atlas = gameObject.GetComponentInChildren<UIAtlas>();
                }
                objectLoader = null;
                if (next_ != null)
                {
                    next_();
                }
            }
        };
        Action error_retry = delegate
        {
            if (this != null && base.gameObject != null)
            {
                WaitIcon.Stop();
                PopupError.Open(objectLoader, delegate
                {
                    this.AtlasLoad(next_);
                });
            }
        };
        objectLoader = instance.LoadStart("Event/quest/story_event", init_asset, error_retry, false);
    }

    /// <summary>
    /// Instantiates the clear icon asset three times, one per start button, under the pivot. A copy
    /// that is not a GameObject is not added. Errors retry as in LoadButtonBundle.
    /// </summary>
    private void ClearIconLoad(Action next_)
    {
        AssetBundleObjects objectLoader = null;
        AssetBundleLoadAuto instance = AssetBundleLoadAuto.GetInstance(null);
        Action<UnityEngine.Object> init_asset = delegate(UnityEngine.Object asset)
        {
            if (this != null && base.gameObject != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    GameObject gameObject = UnityEngine.Object.Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
                    if (gameObject != null)
                    {
                        gameObject.transform.SetParent(this.m_Pivot, false);
                        this.m_ClearIcon.Add(gameObject);
                    }
                }
                objectLoader = null;
                if (next_ != null)
                {
                    next_();
                }
            }
        };
        Action error_retry = delegate
        {
            if (this != null && base.gameObject != null)
            {
                WaitIcon.Stop();
                PopupError.Open(objectLoader, delegate
                {
                    this.ClearIconLoad(next_);
                });
            }
        };
        objectLoader = instance.LoadStart("Event/StoryQuest/Story_btnStartClear", init_asset, error_retry, false);
    }

    /// <summary>
    /// Creates the nine party nodes at once, then starts the async chain. act refers to itself so
    /// the error handlers can rerun the whole support-deck request.
    /// </summary>
    public override void Initialize()
    {
        this.m_Partys = new List<QuestPartyManager>();
        // Begin maps node i to deck (QuestActiveDeckID + i) % 9.
        for (int i = 0; i < 9; i++)
        {
            QuestPartyManager instance = QuestPartyManager.GetInstance(this.m_Center.transform);
            instance.name = "PartyNode" + i;
            this.m_Partys.Add(instance);
        }
        this.m_ButtonObj = new List<GameObject>();
        this.m_ClearIcon = new List<GameObject>();
        this.m_IsInitilizeEnd = false;
        Action act = null;
        act = delegate
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetSupportDeck(delegate(GetSupportDeckResponse Res)
            {
                // Rescode 0 is success. Any other code goes to the same handler as a failed
                // request, and that handler gets act for retrying.
                if (Res.Rescode == 0)
                {
                    dataContainer.SupportDeckList = Res.UserDeckList;
                    this.LoadButtonBundle("Event/StoryQuest/Story_btnStartLv1", delegate
                    {
                        this.LoadButtonBundle("Event/StoryQuest/Story_btnStartLv2", delegate
                        {
                            this.LoadButtonBundle("Event/StoryQuest/Story_btnStartLv3", delegate
                            {
                                this.AtlasLoad(delegate
                                {
                                    this.ClearIconLoad(delegate
                                    {
                                        // Last link of the chain; only now can IsInitializeEnd
                                        // report true, if the base also agrees.
                                        this.m_IsInitilizeEnd = true;
                                    });
                                });
                            });
                        });
                    });
                }
                else
                {
                    PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
                }
            }, PopupError.GetHandler(act), delegate
            {
            }, new Action<float>(WaitIcon.Progress)));
        };
        act();
    }

    /// <summary>
    /// Destroys the clear icons first, then the button roots, and empties both lists. It returns at
    /// once when Initialize has not created the lists.
    /// </summary>
    private void DestroyButton()
    {
        if (this.m_ButtonObj == null)
        {
            return;
        }
        for (int i = 0; i < this.m_ClearIcon.Count; i++)
        {
            UnityEngine.Object.Destroy(this.m_ClearIcon[i].gameObject);
            this.m_ClearIcon[i] = null;
        }
        this.m_ClearIcon.Clear();
        for (int j = 0; j < this.m_ButtonObj.Count; j++)
        {
            UnityEngine.Object.Destroy(this.m_ButtonObj[j].gameObject);
            this.m_ButtonObj[j] = null;
        }
        this.m_ButtonObj.Clear();
    }

    public override bool IsInitializeEnd()
    {
        return this.m_IsInitilizeEnd && base.IsInitializeEnd();
    }

    /// <summary>
    /// Shows the page and resets its horizontal scroll. The clip offset x and the panel's local x
    /// go to 0 while y and z stay, and then the strip recenters.
    /// </summary>
    public override void Begin()
    {
        WaitIcon.Stop();
        base.gameObject.SetActive(true);
        this.m_Panel.clipOffset = new Vector2(0f, this.m_Panel.clipOffset.y);
        this.m_Panel.transform.localPosition = new Vector3(0f, this.m_Panel.transform.localPosition.y, this.m_Panel.transform.localPosition.z);
        this.m_Center.Recenter();
        this.SetArrow();
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
        MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate
        {
            MyPageTransControl.Instance.Back();
        });
        // The indicator gets one slot per party node, which is nine.
        this.m_ScrollButton.Initialize(this.m_Partys.Count);
        // Tapping a card opens the unit status page. The mode is 1 when the card id is found among
        // the user's cards and 0 otherwise, and the page's back action returns here.
        Action<long> viewAction = delegate(long user_card_id)
        {
            UserDetailCardContainer userCardContainer = dataContainer.getUserCardContainer(user_card_id);
            int mode_ = 1;
            if (userCardContainer == null)
            {
                mode_ = 0;
            }
            MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(mode_, user_card_id, delegate
            {
                MyPageTransControl.Instance.Back();
            }, null, 0));
        };
        for (int i = 0; i < this.m_Partys.Count; i++)
        {
            // Example: with QuestActiveDeckID 7, nodes 0, 1 and 2 show decks 7, 8 and 0, so the
            // strip starts at the active deck and wraps around.
            int num = (dataContainer.QuestActiveDeckID + i) % this.m_Partys.Count;
            QuestPartyManager questPartyManager = this.m_Partys[i];
            questPartyManager.m_DeckIndex = num;
            questPartyManager.ViewAction = viewAction;
            questPartyManager.Initialize(QuestPartyManager.Mode.Story, null);
        }
        // Needs m_ButtonObj, m_ClearIcon, and the labels and handlers collected during Initialize.
        this.SetStartButton();
        // Fixed positions place the party button on the right and the skill button on the left, at
        // the same height.
        this.m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366f, -160f, 0f);
        this.m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366f, -160f, 0f);
    }

    /// <summary>
    /// Configures the three start buttons from the selected event quest. Index i uses rank i's cost
    /// for its LP label and disp_clear[i] for its clear icon. Its click stores i as
    /// EventQuestRankSelectId and then calls QuestStart.
    /// </summary>
    private void SetStartButton()
    {
        QuestDataContainer current_quest = dataContainer.CurrentEventQuest.quest[dataContainer.EventQuestDataSelectId];
        Action<int> action = delegate(int index)
        {
            // Example: index 1 with a cost that serializes as 15 gives the text LP-15 on
            // LabelLPLv2 and the handler key Story_btnStartLv2.
            string text = "LP-" + current_quest.quest[index].cost.ToJson();
            int num = index + 1;
            string key = "LabelLPLv" + num;
            UILabel uILabel;
            // Falls back to the first label inside the button when no label with that key was
            // collected.
            if (!this.m_Labels.TryGetValue(key, out uILabel))
            {
                uILabel = this.m_ButtonObj[index].GetComponentInChildren<UILabel>();
            }
            if (uILabel != null)
            {
                uILabel.bitmapFont = this.m_Font;
                uILabel.text = text;
            }
            GameObject gameObject = this.m_ClearIcon[index];
            // The icon moves under its button, so it follows the button and sits at (55, 28) in
            // the button's space.
            gameObject.transform.SetParent(this.m_ButtonObj[index].transform, false);
            gameObject.transform.localPosition = new Vector3(55f, 28f, 0f);
            gameObject.SetActive(current_quest.disp_clear[index]);
            string key2 = "Story_btnStartLv" + num;
            // Assignment replaces any earlier handler, so calling Begin again does not stack
            // actions; each call of action captures its own index.
            this.m_Clicks[key2].m_Action = delegate
            {
                dataContainer.EventQuestRankSelectId = index;
                this.QuestStart();
            };
        };
        action(0);
        action(1);
        action(2);
    }

    /// <summary>
    /// Tears down in order: buttons and icons, the atlas reference, the party nodes, and finally
    /// the page object itself.
    /// </summary>
    public override void End()
    {
        this.DestroyButton();
        this.m_Atlas = null;
        for (int i = 0; i < this.m_Partys.Count; i++)
        {
            UnityEngine.Object.Destroy(this.m_Partys[i].gameObject);
            this.m_Partys[i] = null;
        }
        this.m_Partys.Clear();
        base.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Back is refused while the quest menu's alert window or any popup is open; returning false
    /// leaves the page in place.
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
    /// Each frame the indicator follows the centered node's deck index; it stays put while no node
    /// is centered.
    /// </summary>
    private void Update()
    {
        QuestPartyManager centerManager = this.GetCenterManager();
        if (centerManager != null)
        {
            this.m_ScrollButton.Update(centerManager.m_DeckIndex);
        }
    }

    /// <summary>
    /// Arrow taps step the grid list. Each arrow ping-pongs 10 units toward the center, the right
    /// one between x 454 and 444 and the left one between -454 and -444, taking half a second per
    /// leg.
    /// </summary>
    private void SetArrow()
    {
        this.m_Clicks["RightArrow"].m_Action = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            this.m_GridItemList.Next(true);
        };
        this.m_Clicks["LeftArrow"].m_Action = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            this.m_GridItemList.Prev(true);
        };
        Transform transform = this.m_Clicks["RightArrow"].transform;
        transform.localPosition = new Vector3(454f, 0f, 0f);
        Hashtable hashtable = new Hashtable();
        hashtable.Add("islocal", true);
        hashtable.Add("position", new Vector3(444f, 0f, 0f));
        hashtable.Add("time", 0.5f);
        hashtable.Add("easetype", iTween.EaseType.easeInOutSine);
        hashtable.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(transform.gameObject, hashtable);
        Transform transform2 = this.m_Clicks["LeftArrow"].transform;
        transform2.localPosition = new Vector3(-454f, 0f, 0f);
        Hashtable hashtable2 = new Hashtable();
        hashtable2.Add("islocal", true);
        hashtable2.Add("position", new Vector3(-444f, 0f, 0f));
        hashtable2.Add("time", 0.5f);
        hashtable2.Add("easetype", iTween.EaseType.easeInOutSine);
        hashtable2.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(transform2.gameObject, hashtable2);
    }

    /// <summary>
    /// Reads the rank chosen by the start button, saves the centered deck as the active deck, and
    /// sends StartQuest with the support user's id as a string.
    /// </summary>
    public void QuestStart()
    {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        int quest_id = dataContainer.getCurrentEventQuestRank().id;
        QuestPartyManager centerManager = this.GetCenterManager();
        if (centerManager == null)
        {
            return;
        }
        // Saved before the request is sent, so the next Begin starts the strip at this deck.
        dataContainer.QuestActiveDeckID = centerManager.m_DeckIndex;
        long supporter_id = dataContainer.SupportUser.user_id;
        Action action = null;
        action = delegate
        {
            Debug.Log(string.Format("Start StoryQuest: quest_id ={0} deck_index ={1}", quest_id, dataContainer.QuestActiveDeckID));
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.StartQuest(quest_id, dataContainer.QuestActiveDeckID, supporter_id.ToString(), 0, delegate(StartQuestResponse getStartQuestResponse)
            {
                WaitIcon.Stop();
                if (getStartQuestResponse.Rescode == 0)
                {
                    // Success copies the quest, map, formation, enemy, reward and drop data into
                    // dataContainer. Only the first element is taken from Quest, ClanEquipList and
                    // UserBase.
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
                    dataContainer.NewStoryQuestDrop = getStartQuestResponse.QuestStoryDropList.ToArray();
                    Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());
                    dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);
                    dataContainer.SupportUserList = null;
                    // Clearing the three start handlers stops further taps from sending a second
                    // start request while the scene changes.
                    this.m_Clicks["Story_btnStartLv1"].m_Action = null;
                    this.m_Clicks["Story_btnStartLv2"].m_Action = null;
                    this.m_Clicks["Story_btnStartLv3"].m_Action = null;
                    // The story is skipped when any rank of this quest shows its clear icon.
                    // Otherwise it is skipped only when novel_prev is 0.0, and StoryEndFlag is set
                    // when novel_after is not 0.0.
                    QuestDataContainer currentEventQuestData = dataContainer.getCurrentEventQuestData();
                    MyPageData.m_LastPage = MyPageData.LastPage.EventQuest;
                    bool flag = true;
                    if (currentEventQuestData != null && Array.Exists<bool>(currentEventQuestData.disp_clear, (bool x) => x))
                    {
                        flag = false;
                    }
                    if (flag)
                    {
                        string novel_prev = dataContainer.QuestInfo.novel_prev;
                        // Example: novel_prev 0.0 with novel_after 1.5 goes straight to battle
                        // loading with StoryEndFlag set; novel_prev 0.0 with novel_after 0.0 goes
                        // to battle without it.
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
                    // StorySkip stays -1 on the battle path and becomes 0 when the Story scene
                    // opens first.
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
                    // Rescode 2 opens RestWindow, whose callback moves to the shop menu.
                    new RestWindow().Open(delegate
                    {
                        MyPageTransControl.Instance.Trans("ShopMenu", null);
                    });
                }
                else
                {
                    // Other codes show one OK popup. It uses a generic message by default and
                    // specific texts for 6, 8, 9, 11 and 12. For 11 and 12 the OK button also
                    // moves to the artifact or present menu before closing.
                    string msg = "エラーが発生しました。";
                    Action<PopupMessage> action3 = null;
                    if (getStartQuestResponse.Rescode == 6)
                    {
                        msg = "クエストの期限が切れています。";
                    }
                    else if (getStartQuestResponse.Rescode == 8)
                    {
                        msg = "敵のデータの取得に失敗しました。";
                    }
                    else if (getStartQuestResponse.Rescode == 9)
                    {
                        msg = "ボスのデータの取得に失敗しました。";
                    }
                    else if (getStartQuestResponse.Rescode == 11)
                    {
                        // The limit in this message is read from UserBase.badge_count_max.
                        msg = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max.ToString() + "個以下にして下さい。";
                        action3 = delegate(PopupMessage x)
                        {
                            MyPageTransControl.Instance.Trans("ArtifactMenu", null);
                            x.close();
                        };
                    }
                    else if (getStartQuestResponse.Rescode == 12)
                    {
                        // The present box limit in this text is fixed at 200.
                        int num = 200;
                        msg = "プレゼントボックスが" + num.ToString() + "件を超えています。\nプレゼントを受け取ってください。";
                        action3 = delegate(PopupMessage x)
                        {
                            MyPageTransControl.Instance.Trans("PresentMenu", null);
                            x.close();
                        };
                    }
                    new PopupMessage.Builder().setText(msg).addButton(PopupButton.typeOk, action3).open();
                }
                // finish is called for every result code, after each branch's own handling.
                dataContainer.Cm.finish();
            }, PopupError.GetHandler(), delegate
            {
            }, new Action<float>(WaitIcon.Progress)));
        };
        action();
    }

    /// <summary>
    /// Returns the QuestPartyManager on the centered node, or null when there is no center
    /// component or nothing is centered. Every deck action goes through this method.
    /// </summary>
    private QuestPartyManager GetCenterManager()
    {
        if (this.m_Center == null)
        {
            return null;
        }
        if (this.m_Center.centeredObject == null)
        {
            return null;
        }
        return this.m_Center.centeredObject.GetComponent<QuestPartyManager>();
    }
}

/*
 * Loads the quest data a quest screen needs and reports when it is ready, driven by Initialize and
 * then polled through IsInitializeEnd. Initialize picks a valid active deck and calls InitLoad,
 * which starts GetQuestList once the connection manager reports it is free. GetQuestList runs a
 * chain of steps: the world map layout XML (only when not cached), then the city list (unless
 * cached or GVG), then one fetch chosen by MyGetQuestType, ending in a shared success action. That
 * action sets m_LoadState to FINISH. For RENEW, the quest lists from before and after the reload
 * are compared to choose which screen to open. MyGetQuestType and LinkEventID must be set before
 * Initialize, because the callbacks read them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CalreTo.LordeNo;
using LitJson.CalreTo;
using System.Xml;

public class QuestMenu : MenuBaseManagerSingleton<QuestMenu>
{
    /// <summary>
    /// Chooses which fetch GetQuestList runs after the shared world map and city steps. NONE and
    /// any value without its own case fall to default, which only calls success. MINISTORY, RAID,
    /// QUEST_GVG and QUEST_START also fetch nothing more.
    /// </summary>
    public enum GetQuestType
    {
        NONE = 0,
        RENEW,      // マップパスとイベントクエストの取得
        EVENT,      // イベントクエスト用XMLの取得ののみ
        DAILY,      // デイリークエスト
        DROP,       // ドロップ=ショップ（旧）

        STORY,      // Story = 各章のクエストカテゴリ
        MINISTORY,  // 初心ストーリー

        SUPERDAILY, //スペシャルデイリー

        RAID,
        MUSOU,
        ROUND1,
        HERO_TRIAL,
        QUEST_GVG,
        QUEST_START,
    };

    /// <summary>
    /// NON means loading has not started, REQUEST means the fetch chain is running, and FINISH
    /// means the success action has run. IsInitializeEnd reads this state.
    /// </summary>
    private enum LoadState
    {
        NON = 0,
        REQUEST,
        FINISH,
    }
    private LoadState m_LoadState;

    public GetQuestType MyGetQuestType = GetQuestType.NONE;


    /// <summary>
    /// -1 means the menu was not reached through an event. In that case the fetch callbacks search
    /// the list by a fixed category number instead of by this event id.
    /// </summary>
    private int m_EventID = -1;//どのイベントから飛んできたか
                              /// <summary>)
                              /// イベントからリンクしてきたかどうか
                              /// </summary>
    public int LinkEventID
    {
        get
        {
            return m_EventID;
        }
        set
        {
            m_EventID = value;
        }
    }
    public static QuestMenu GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Manager/QuestManager");
    }
    /// <summary>
    /// True when m_ChildMenuList.Find returns a non-null result for the given menu.
    /// </summary>
    public bool IsActiveMenu(MenuBase menu_base)
    {
        if (m_ChildMenuList.Find(menu_base) != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// メニューを開いているかどうか
    /// </summary>
    public bool IsOpenAlretMessageWindow()
    {
        //排他制御 
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing until the connection manager reports complete. IsInitializeEnd calls this again
    /// on each poll while the state is still NON, so a busy connection just delays the load.
    /// Setting REQUEST first stops those repeat calls.
    /// </summary>
    private void InitLoad()
    {
        if (dataContainer.Cm.isConnectComplete())
        {
            m_LoadState = LoadState.REQUEST;
            // When the quest tutorial flag from MyPageTutorialData.Get is false, the card and deck
            // lists are checked first. When the flag is true, quests load directly.
            if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest))
            {
                if (dataContainer.UserCardList == null || dataContainer.UserDeckList == null)
                {
                    // If either the card list or the deck list is missing, the card list request
                    // is made first, and the quest load continues in its callback.
                    MyPageConnectAPI.UserCardList.Request((CalreTo.LordeNo.GetUserCardListResponse GetUserCardListRes) =>
                    {
                        WaitIcon.Stop();
                        GetQuestList();
                    });
                }
                else
                {
                    // Both lists are present, so this path calls finish on the connection manager
                    // and stops the wait icon itself before loading quests.
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();
                    GetQuestList();
                }


            }
            else
            {
                GetQuestList();
            }

        }
    }

    //
    //新規コンテンツin
    //
    private void _NewQuestInduction(QuestMapContainer[] now, QuestMapContainer[] prev, List<QuestMapContainer>[] now_world, List<QuestMapContainer>[] prev_world)
    {
        // Picks the screen to open after a RENEW reload by comparing the new and previous quest
        // lists. The checks run in this order, and the first match wins: new map across world
        // lists, changed map count in the selected world, changed area count in the selected map,
        // changed mission count in the selected area, and the last mission newly cleared. With no
        // match it opens the mission menu. callback is set only for the last-clear case.
        Action callback = null;
        MenuClear();
        //１どのマップが追加された
        if (CheckNewMap(now_world, prev_world))
        {
            MyPageTransControl.Instance.Trans("QuestWorldMenu");
        } //２どのワールドが追加後な
        else if (CheckNewWorld(now, prev))
        {
            // For a new map, the remembered last-played map is reset to -1 and saved under
            // "last_play_map", so the saved value matches dataContainer.
            dataContainer.LastPlayMap = -1;
            PlayerPrefs.SetInt("last_play_map", dataContainer.LastPlayMap);
            PlayerPrefs.Save();
            MyPageTransControl.Instance.Trans("QuestWorldMenu");
        }//３どのエリアが追加された
        else if (CheckNewArea(now, prev))
        {
            // Moves the selection to the next area. Example: with 3 areas and a selected id of 3,
            // the id becomes 4, and 4 > 3, so the id wraps to 0 and the area menu opens. Otherwise
            // the mission menu opens.
            dataContainer.QuestAreaSelectId++;

            if (dataContainer.QuestAreaSelectId > now[dataContainer.QuestMapSelectId].area.Length)
            {
                dataContainer.QuestAreaSelectId = 0;
                MyPageTransControl.Instance.Trans("QuestAreaMenu", true);
            }
            else
            {
                MyPageTransControl.Instance.Trans("QuestMissionMenu");
            }
        } //４どのミッションが追加された
        else if (CheckNewMission(now, prev))
        {
            MyPageTransControl.Instance.Trans("QuestMissionMenu");
        }//５最終クリア
        else if (CheckLastMissionClear(now, prev))
        {
            MyPageTransControl.Instance.Trans("QuestMissionMenu");
            // The end-of-story popup is held back and only shown below if no raid transition takes
            // priority.
            callback = () =>
            {
                new PopupMessage.Builder()
                .setText("現在、遊べるメインストーリーはここまでです。\n次回アップデートをお待ち下さい！")
                .addButton(PopupButton.typeOk, (PopupMessage x) =>
                {
                    x.close();
                })
                .open();

            };
        }
        else
        {
            MyPageTransControl.Instance.Trans("QuestMissionMenu");
        }

        // A pending raid encounter (IsEncountRaid == 1) or a return from RaidMain opens the raid
        // menu on top. In that case the deferred popup is not shown.
        if (dataContainer.IsEncountRaid == 1 || MyPageData.m_LastPage == MyPageData.LastPage.RaidMain)
        {
            MyPageTransControl.Instance.Trans("RaidBossPopMenu");
        }
        else if (callback != null)
        {
            callback();
        }
    }


    private void GetQuestList()
    {
        // The only place m_LoadState becomes FINISH. A step that never reaches success leaves
        // IsInitializeEnd returning false.
        Action success = () =>
        {
            WaitIcon.Stop();

            MyPageData.m_LastPage = MyPageData.LastPage.Non;

            base.Initialize();
            m_LoadState = LoadState.FINISH;
        };

        List<QuestMapContainer>[] prev_list = null;
        // For RENEW, the current lists are kept before reloading. CopyTo copies the List
        // references into a new array, so the snapshot still holds the old lists if the reload
        // puts new lists into QuestList.
        if (MyGetQuestType == GetQuestType.RENEW && dataContainer.QuestList != null)
        {
            prev_list = new List<QuestMapContainer>[dataContainer.QuestList.Length];
            dataContainer.QuestList.CopyTo(prev_list, 0);
        }

        Action type_action = () =>
        {
            switch (MyGetQuestType)
            {
                case GetQuestType.NONE:
                default:
                    {

                        success();
                    }
                    break;
                case GetQuestType.RENEW:
                    {
                        // After the world area list request returns, the selected world's new and
                        // saved lists are compared, along with the full arrays, before finishing.
                        MyPageConnectAPI.GetWorldAreaList.Request(x2 =>
                        {




                            //新規コンテンツの参照
                            _NewQuestInduction(dataContainer.QuestList[dataContainer.QuestWorldSelectId].ToArray(),
                                                prev_list[dataContainer.QuestWorldSelectId].ToArray(),
                                                dataContainer.QuestList,
                                                prev_list);

                            success();
                        });
                    }
                    break;
                case GetQuestType.EVENT:
                    {
                        // Loads the event banner XML and finishes at once, with no request.
                        XUIUtil.loadXml("XUI/event_banner/EventBanner.xml");

                        success();
                    }
                    break;
                case GetQuestType.DAILY:
                    {
                        Action get_daily = null;
                        // The action is declared null first so the lambda can pass itself to
                        // PopupError.GetHandler. A lambda cannot refer to the variable it is
                        // assigning.
                        get_daily = () =>
                        {
                            dataContainer.Cm.setTask(dataContainer.Con.GetDailyQuestTop(dataContainer.DailySelectId, (GetDailyQuestTopResponse getDailyQuestRes) =>
                                {
                                    dataContainer.Dailylist = getDailyQuestRes.QuestList.ToArray();

                                    // With a linked event, the entry whose questlist_event_id
                                    // matches is chosen. Otherwise the entry with category 1 is
                                    // chosen, and the result is null if none matches.
                                    if (m_EventID != -1)
                                    {
                                        dataContainer.CurrentEventQuest = GetEventQuestData(dataContainer.Dailylist, m_EventID);
                                    }
                                    else
                                    {
                                        dataContainer.CurrentEventQuest = GetCategoryQuestData(dataContainer.Dailylist, 1);
                                    }
                                    success();
                                }, PopupError.GetHandler(get_daily)));
                        };
                        get_daily();
                    }
                    break;
                case GetQuestType.DROP:
                    {
                        MyPageConnectAPI.GetQuestList.Request((GetQuestListCompressResponse x) =>
                        {
                            if (m_EventID != -1)
                            {
                                dataContainer.CurrentEventQuest = GetEventQuestData(dataContainer.Droplist, m_EventID);
                            }
                            else
                            {
                                // When no event is linked, drop quests are looked up with category
                                // 5.
                                dataContainer.CurrentEventQuest = GetCategoryQuestData(dataContainer.Droplist, 5);
                            }
                            success();
                        });
                    }
                    break;
                case GetQuestType.STORY:
                    {
                        MyPageConnectAPI.GetQuestList.Request((GetQuestListCompressResponse x) =>
                        {
                            if (m_EventID != -1)
                            {
                                dataContainer.CurrentEventQuest = GetEventQuestData(dataContainer.Storylist, m_EventID);
                            }
                            else
                            {
                                dataContainer.CurrentEventQuest = GetCategoryQuestData(dataContainer.Storylist, 3);
                            }

                            // If the last story entry's last quest has disp_new set, that entry is
                            // selected. Example: with 4 story entries, EventQuestSelectId becomes
                            // 3.
                            if (dataContainer.Storylist.Length > 0)
                            {
                                var last = dataContainer.Storylist[dataContainer.Storylist.Length - 1].quest;

                                if (last[last.Length - 1].disp_new)
                                {
                                    dataContainer.EventQuestSelectId = dataContainer.Storylist.Length - 1;
                                }
                            }

                            success();
                        });
                    }
                    break;
                case GetQuestType.MINISTORY:
                    {
                        success();
                    }
                    break;
                case GetQuestType.SUPERDAILY:
                    {
                        Action get_superdaily = null;
                        get_superdaily = () =>
                        {
                            dataContainer.Cm.setTask(dataContainer.Con.GetEventDailyQuestTop((CalreTo.LordeNo.GetEventDailyQuestTopResponse res) =>
                            {
                                // This callback calls finish and stops the wait icon itself before
                                // choosing the quest.
                                dataContainer.Cm.finish();
                                WaitIcon.Stop();

                                if (m_EventID != -1)
                                {
                                    dataContainer.CurrentEventQuest = GetEventQuestData(res.QuestList.ToArray(), m_EventID);
                                }
                                else
                                {
                                    // Tries category 104 first. Because GetCategoryQuestData
                                    // returns null when nothing matches, the fallback to 105 runs
                                    // only in that case.
                                    dataContainer.CurrentEventQuest = GetCategoryQuestData(res.QuestList.ToArray(), 104);
                                    if (dataContainer.CurrentEventQuest == null)
                                        dataContainer.CurrentEventQuest = GetCategoryQuestData(res.QuestList.ToArray(), 105);
                                }

                                success();
                            }, PopupError.GetHandler(get_superdaily)));
                        };
                        get_superdaily();
                    }
                    break;

                case GetQuestType.RAID:
                    {
                        success();
                    }
                    break;
                case GetQuestType.MUSOU:
                    {
                        // Resets the rank selection to 0 and clears the last-page marker before
                        // finishing.
                        dataContainer.EventQuestRankSelectId = 0;
                        MyPageData.m_LastPage = MyPageData.LastPage.Non;
                        success();
                    }
                    break;
                case GetQuestType.ROUND1:
                    {
                        MyPageConnectAPI.GetQuestList.Request((GetQuestListCompressResponse x) =>
                        {
                            if (m_EventID != -1)
                            {
                                dataContainer.CurrentEventQuest = GetEventQuestData(dataContainer.Round1Quest, m_EventID);
                            }
                            else
                            {
                                dataContainer.CurrentEventQuest = GetCategoryQuestData(dataContainer.Round1Quest, 101);
                            }

                            success();
                        });
                    }
                    break;
                case GetQuestType.HERO_TRIAL:
                    {

                        Action get_trial = null;

                        get_trial = () =>
                        {
                            dataContainer.Cm.setTask(dataContainer.Con.GetHeroUpgradeQuestTop((CalreTo.LordeNo.GetHeroUpgradeQuestTopResponse res) =>
                                {
                                    // Hero trial always looks up category 11, whatever LinkEventID
                                    // is. It also stores the response's IsFirstTime flag in
                                    // QuestFirstView.
                                    dataContainer.CurrentEventQuest = GetCategoryQuestData(res.QuestList.ToArray(), 11);
                                    dataContainer.QuestFirstView = res.IsFirstTime;
                                    success();
                                }, PopupError.GetHandler(get_trial)));
                        };
                        get_trial();
                    }
                    break;
                case GetQuestType.QUEST_GVG:
                    success();
                    break;
                case GetQuestType.QUEST_START:
                    success();
                    break;
            }
        };

        Action get_city = () =>
         {
             // The city list is skipped for GVG, and also when a quest list exists and no reload
             // was requested. Otherwise the per-type fetch waits for the city list response.
             if (MyGetQuestType == QuestMenu.GetQuestType.QUEST_GVG ||
                    (dataContainer.QuestList != null && dataContainer.IsReloadQuestList == false))
             {
                 type_action();
                 return;
             }

             MyPageConnectAPI.GetWorldCityList.Request((GetWorldCityResponse x) =>
             {
                 type_action();
             });
         };

        Action get_worldmap = null;
        get_worldmap = () =>
        {
            // Shows the wait icon and fetches the world map layout. The XML is parsed only when
            // Rescode is 0, but the chain continues to the city step either way.
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Quest/WorldMap.xml", (GetLayoutXmlResponse GetLayoutXmlRes) =>
            {
                dataContainer.Cm.finish();

                if (GetLayoutXmlRes.Rescode == 0)
                {
                    DecompressSwitching(GetLayoutXmlRes.XmlData);
                }

                get_city();
            }, PopupError.GetHandler(get_worldmap), null));
        };

        // WorldMapData stays null until a successful parse fills it, so later loads skip the
        // layout request.
        if (dataContainer.WorldMapData == null)
        {
            get_worldmap();
        }
        else
        {
            get_city();
        }

    }


    /// <summary>
    /// xmlバージョンを判別する
    /// </summary>
    public void DecompressSwitching(string xml_text)
    {
        // Reads the text of the root's Version child. Only "0.1" is parsed. Any other version is
        // ignored, which leaves WorldMapData unchanged.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml_text);
        XmlElement root = doc.DocumentElement;
        //バージョンの判定
        switch (root["Version"].InnerText)
        {
            case "0.1":
                DecompressXmlVer_0_1(xml_text);
                break;
            default:
                break;
        }


    }
    /// <summary>
    /// xmlを解凍するだけ
    /// </summary>
    /// <param name="xml_text"></param>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        // Builds one QuestMapData per WorldData element. GetElementsByTagName searches all
        // descendants, not only direct children. Each world gets its MapPath strings, its areas
        // with id and position, and each area's quest positions.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml_text);
        XmlElement root = doc.DocumentElement;
        //ワールドデータ
        XmlNodeList world_list = root.GetElementsByTagName("WorldData");
        //オフセット
        XmlNode ofs_node = root.GetElementsByTagName("WorldOffSet")[0];
        // An XmlNodeList indexer returns null past the end. So when WorldOffSet is absent,
        // ofs_node is null and the previous offset is kept.
        if (ofs_node != null)
        {
            dataContainer.WorldMapOffSet = int.Parse(ofs_node.InnerText);
        }


        int size = world_list.Count;
        // Replaces the whole array. With no WorldData elements it becomes an empty array.
        dataContainer.WorldMapData = new QuestMapData[size];
        for (int i2 = 0; i2 < size; i2++)
        {
            XmlNode world = world_list[i2];
            dataContainer.WorldMapData[i2] = new QuestMapData();
            //パス
            XmlNodeList map_path = ((XmlElement)world_list[i2]).GetElementsByTagName("MapPath");
            if (map_path != null)
            {
                // Every MapPath element found under the world becomes one string, in document
                // order. With none, MapPath is a zero-length array.
                dataContainer.WorldMapData[i2].MapPath = new string[map_path.Count];
                for (int i = 0; i < map_path.Count; i++)
                {
                    dataContainer.WorldMapData[i2].MapPath[i] = map_path[i].InnerText;
                }
            }

            //エリアデータ
            XmlNodeList map_area = ((XmlElement)world_list[i2]).GetElementsByTagName("Area");
            if (map_area != null)
            {
                // Only the first Area element under the world is used, and all Data elements
                // beneath it become areas.
                XmlNodeList data_area = ((XmlElement)map_area[0]).GetElementsByTagName("Data");

                if (data_area != null)
                {
                    dataContainer.WorldMapData[i2].Area = new QuestMapData.AreaData[data_area.Count];
                    for (int i = 0; i < data_area.Count; i++)
                    {
                        dataContainer.WorldMapData[i2].Area[i] = new QuestMapData.AreaData();
                        // The id attribute is required and parsed as an int. PosX and PosY are
                        // optional and parsed with float.Parse, which follows the current
                        // culture's number format.
                        dataContainer.WorldMapData[i2].Area[i].Id = int.Parse(data_area[i].Attributes["id"].Value);

                        XmlNode posx = ((XmlElement)data_area[i]).GetElementsByTagName("PosX")[0];
                        if (posx != null)
                        {
                            dataContainer.WorldMapData[i2].Area[i].PosX = float.Parse(posx.InnerText);
                        }

                        XmlNode posy = ((XmlElement)data_area[i]).GetElementsByTagName("PosY")[0];
                        if (posy != null)
                        {
                            dataContainer.WorldMapData[i2].Area[i].PosY = float.Parse(posy.InnerText);
                        }

                        XmlNodeList quest = ((XmlElement)data_area[i]).GetElementsByTagName("Quest");
                        if (quest != null)
                        {
                            // Each Quest element beneath the area's Data gets an entry, and only
                            // its PosX and PosY are read. posx and posy are reused from the area
                            // step.
                            dataContainer.WorldMapData[i2].Area[i].Quest = new QuestMapData.QuestData[quest.Count];
                            for (int j = 0; j < quest.Count; j++)
                            {
                                dataContainer.WorldMapData[i2].Area[i].Quest[j] = new QuestMapData.QuestData();
                                posx = ((XmlElement)quest[j]).GetElementsByTagName("PosX")[0];
                                if (posx != null)
                                {
                                    dataContainer.WorldMapData[i2].Area[i].Quest[j].PosX = float.Parse(posx.InnerText);
                                }
                                posy = ((XmlElement)quest[j]).GetElementsByTagName("PosY")[0];
                                if (posy != null)
                                {
                                    dataContainer.WorldMapData[i2].Area[i].Quest[j].PosY = float.Parse(posy.InnerText);
                                }
                            }
                        }
                    }
                }
            }
        }


    }




    /// <summary>
    /// 新規コンテンツをチェックする
    /// </summary>
    private bool CheckNewMap(List<QuestMapContainer>[] now, List<QuestMapContainer>[] prev)
    {
        //このワールドにマップが増えた
        if (now.Length != prev.Length)
        {
            // True when the two arrays of world lists differ in length. When the lengths match, a
            // final slot that was null before and is now filled also counts as new.
            return true;
        }

        //マップが追加された
        if (now[now.Length - 1] != null && prev[prev.Length - 1] == null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 新規コンテンツをチェックする
    /// </summary>
    private bool CheckNewWorld(QuestMapContainer[] now, QuestMapContainer[] prev)
    {

        // Compares only how many entries the two arrays hold. The caller passes the selected
        // world's new and saved lists.
        if (now.Length != prev.Length)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 新規コンテンツをチェックする
    /// </summary>
    private bool CheckNewArea(QuestMapContainer[] now, QuestMapContainer[] prev)
    {

        // Compares area counts of the entry at QuestMapSelectId in the new and saved lists.
        if (now[dataContainer.QuestMapSelectId].area.Length != prev[dataContainer.QuestMapSelectId].area.Length)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 新規コンテンツをチェックする
    /// </summary>
    private bool CheckNewMission(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        // Reached only after the area counts were found equal, so the same QuestAreaSelectId is
        // used for both sides.
        var now_area = now[dataContainer.QuestMapSelectId].area[dataContainer.QuestAreaSelectId];
        var prev_area = prev[dataContainer.QuestMapSelectId].area[dataContainer.QuestAreaSelectId];

        if (now_area.quest.Length != prev_area.quest.Length)
        {
            return true;
        }

        return false;
    }

    private bool CheckLastMissionClear(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        // True only when the last quest of the last area of the last map had no disp_clear flag
        // set before and has at least one set now. A null area or quest array on either side gives
        // false.
        var ago_map = prev[prev.Length - 1];
        if (ago_map.area == null)
        {
            return false;
        }
        var ago_area = ago_map.area[ago_map.area.Length - 1];
        if (ago_area.quest == null)
        {
            return false;
        }
        var ago_mission = ago_area.quest[ago_area.quest.Length - 1];
        foreach (bool b in ago_mission.disp_clear)
        {
            if (b)
            {
                return false;
            }
        }

        var new_map = now[now.Length - 1];
        if (new_map.area == null)
        {
            return false;
        }
        var new_area = new_map.area[new_map.area.Length - 1];
        if (new_area.quest == null)
        {
            return false;
        }
        var new_mission = new_area.quest[new_area.quest.Length - 1];
        foreach (bool b in new_mission.disp_clear)
        {
            if (b)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsEventQuestData(EventQuestContainer[] event_quest)
    {
        // False for a null array, an empty array, or a null first entry.
        if (event_quest == null || event_quest.Length == 0 || event_quest[0] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// カテゴリ番号からイベントクエストデータを検索
    /// </summary>
    /// <param name="event_quest_list"></param>
    /// <returns></returns>
    private EventQuestContainer GetCategoryQuestData(EventQuestContainer[] event_quest_list, int category)
    {
        // Linear search that returns the first entry whose eventdata.category equals category, or
        // null when none matches.
        for (int i = 0; i < event_quest_list.Length; i++)
        {
            if (category == event_quest_list[i].eventdata.category)
            {
                return event_quest_list[i];
            }
        }
        return null;
    }
    /// <summary>
    /// イベントIDからイベントクエストデータを検索
    /// </summary>
    /// <param name="event_quest_list"></param>
    /// <returns></returns>
    private EventQuestContainer GetEventQuestData(EventQuestContainer[] event_quest_list, int event_id)
    {
        // Same search, but it matches eventdata.questlist_event_id against event_id.
        for (int i = 0; i < event_quest_list.Length; i++)
        {
            if (event_id == event_quest_list[i].eventdata.questlist_event_id)
            {
                return event_quest_list[i];
            }
        }
        return null;
    }


    #region IMenuBase

    public override void Initialize()
    {
        // Resets to NON so a repeated Initialize loads again.
        m_LoadState = LoadState.NON;

        if (dataContainer.UserDeckList != null)
        {
            // The deck id is only corrected when it falls outside 0 to 8. Example: with -1 stored
            // and deck 3 flagged is_active == 1, the id becomes 3. With no active deck it becomes
            // 0.
            if (dataContainer.QuestActiveDeckID < 0 ||
            dataContainer.QuestActiveDeckID >= 9)
            {
                UserDeckContainer active_deck = Array.Find(dataContainer.UserDeckList, (UserDeckContainer x) => { return x.is_active == 1; });
                if (active_deck != null)
                {
                    dataContainer.QuestActiveDeckID = active_deck.deck_id;
                }
                else
                {
                    dataContainer.QuestActiveDeckID = 0;
                }
            }
        }

        // InitLoad may return without doing anything while the connection is busy. The state then
        // stays NON and IsInitializeEnd retries it.
        WaitIcon.Go(0.8f);
        InitLoad();
    }

    public override bool IsInitializeEnd()
    {
        if (m_LoadState == LoadState.NON)
        {
            InitLoad();
            return false;
        }

        if (m_LoadState == LoadState.REQUEST)
        {
            return false;
        }

        // Once loading reaches FINISH, the result depends on the base menu's own initialization.
        if (!base.IsInitializeEnd())
        {
            return false;
        }

        return true;
    }

    public override void Begin()
    {
        // Fades the screen in only when a fade is active, before the base Begin runs.
        if (FadeManager.Instance.isActive)
        {
            FadeManager.Instance.FadeIn(0.4f);
        }
        base.Begin();
    }
    #endregion
}

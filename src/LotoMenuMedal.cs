/*
 * Lists the medal gachas as nodes and runs medal draws from them. Initialize keeps the GachaList
 * entries of the eight medal item types. It then starts the background load and a user item
 * request whose callback builds one node per medal gacha; IsInitializeEnd waits for both. A node
 * tap checks the medal count, asks for confirmation and calls RequestRunGacha, which stores the
 * result in dataContainer. Its callback then moves either to the draw animation menu or, for a
 * select draw, through the effect window to the unit status screen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using CalreTo;
using CalreTo.LordeNo;

public class LotoMenuMedal : MenuBaseSingleton<LotoMenuMedal>
{
    [SerializeField]
    private UITexture m_BG;
    [SerializeField]
    private NodeListBase MyNodeListBase;

    /// <summary>
    /// Stays -1 until GetInstance receives a real id; a later GetInstance(-1) keeps the stored
    /// value.
    /// </summary>
    private int m_StartGachaId = -1;
    /// <summary>
    /// Holds the group of the start gacha, or -1 when the start id matches no loto data; Begin uses
    /// it to build the top button key.
    /// </summary>
    private int m_Group = -1;
    /// <summary>
    /// This and m_IsBGLoaded must both be true before IsInitializeEnd defers to the base class.
    /// </summary>
    private bool m_IsInitMedalNode = false;
    private bool m_IsBGLoaded = false;
    private List<LitJson.CalreTo.GachaListContainer> m_MedalGachaList;

    public LotoMenuMedal() : base()
    {

    }

    public static LotoMenuMedal GetInstance()
    {
        return GetInstance(-1);
    }

    public static LotoMenuMedal GetInstance(int gacha_id)
    {
        LotoMenuMedal obj = MenuBaseSingleton<LotoMenuMedal>.GetInstance("Prefabs/MyPage/Loto/MedalLotoMenu");
        if (gacha_id != -1)
        {
            obj.m_StartGachaId = gacha_id;
        }
        return obj;
    }

    /// <summary>
    /// Builds the error handler for the draw request. It stops the wait icon and opens an error
    /// popup whose OK button flags the card list for reload, moves to HomeTopMenu and closes the
    /// popup.
    /// </summary>
    public RpcoderErrorHandler RunGachaError()
    {
        RpcoderErrorHandler handler = new RpcoderErrorHandler(
            delegate(string errorType, string message, string targetScene, object errorData)
            {
                WaitIcon.Stop();
                new PopupMessage.Builder()
                    .setTitle("確認")
                    .setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。")
                    .addButton(PopupButton.typeOk, delegate(PopupMessage popup)
                    {
                        dataContainer.IsReloadUserCardList = true;
                        MyPageTransControl.Instance.Trans("HomeTopMenu");
                        popup.close();
                    })
                    .setErrorPop(true)
                    .open();
            });
        return handler;
    }

    private void InitNode()
    {
        // Clears the nodes from an earlier Initialize before new ones are added.
        MyNodeListBase.Reset();
        MedalNode node_prefab = Resources.Load<MedalNode>("Prefabs/MyPage/Loto/MedalNode");
        for(int i = 0; i < m_MedalGachaList.Count; i++)
        {
            LitJson.CalreTo.GachaListContainer gacha_data = m_MedalGachaList[i];
            MedalNode node = MonoBehaviour.Instantiate(node_prefab);
            // The gacha type also serves as the user item id whose count is the medal stock.
            int item_id = gacha_data.gacha_type;
            // The count is read once here and captured by all three tap actions, so their checks
            // use the stock as it was when the node was built. Example: with 7 medals, the single
            // and detail taps go ahead, while the ten-draw tap only plays the cancel sound.
            int item_num = dataContainer.getUserItemContainer(item_id).count;
            string gacha_name = gacha_data.name;
            Action ActionTap1 = new Action(() =>
            {
                if (item_num < 1)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                    return;
                }

                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                CheckGachaWindow(gacha_name, () => { StartGacha(gacha_name, item_id, 1); } );
            });

            Action ActionTap10 = new Action(() =>
            {
                if (item_num < 10)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                    return;
                }
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                CheckGachaWindow(gacha_name, () => { StartGacha(gacha_name, item_id, 10); }, 10);
            });

            Action ActionTapDetail = new Action(() =>
            {
                if (item_num < 1)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                    return;
                }
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // The detail tap opens a select window for this gacha id; confirming there runs
                // StartSelectGacha with one medal.
                GameObject window = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/MyPage/Loto/R5SelectMedalWindow"));
                R5SelectMedalWindow select_medal_window = window.GetComponent<R5SelectMedalWindow>();
                select_medal_window.Set(gacha_data.gacha_id, () => { StartSelectGacha(gacha_name, item_id, 1); });
            });

            // The node receives the gacha type, the three actions, the per-draw amounts 1 and 10,
            // and the current count.
            node.Set(gacha_data.gacha_type, ActionTap1, ActionTap10, ActionTapDetail, 1, 10, item_num);
            MyNodeListBase.Add(node.gameObject);
        }

        // Renew runs once after all nodes are added; the flag set below then lets IsInitializeEnd
        // move on.
        MyNodeListBase.Renew();
        m_IsInitMedalNode = true;
    }

    private void BGLoad()
    {
        m_IsBGLoaded = false;

        // The last gacha with a non-empty bg_path sets the background. Example: paths "", "a", "b"
        // give "b".
        string bg_path = string.Empty;
        for(int i = 0; i < m_MedalGachaList.Count; i++)
        {
            LitJson.CalreTo.GachaListContainer gacha_data = m_MedalGachaList[i];
            if(gacha_data.bg_path != string.Empty)
            {
                bg_path = gacha_data.bg_path;
            }
        }

        AssetBundleLoadAuto auto_load = AssetBundleLoadAuto.GetInstance();
        auto_load.LoadStartDefaultRetry(bg_path,
            delegate(UnityEngine.Object asset)
            {
                // The flag is set only when the loaded object carries a UITexture; without one,
                // the background is unchanged and IsInitializeEnd keeps returning false.
                WaitIcon.Stop();

                GameObject asset_game_object = (GameObject)asset;
                UITexture asset_texture = asset_game_object.GetComponent<UITexture>();
                if (asset_texture != null)
                {
                    m_BG.mainTexture = asset_texture.mainTexture;
                    m_BG.SetDirty();
                    m_IsBGLoaded = true;
                }
            }
        );
    }
    
    private void RequestItemList(System.Action next)
    {
        // Declared null first so the delegate can refer to itself and pass itself to
        // PopupError.GetHandler as the request to run again.
        Action get_user_item = null;
        get_user_item = delegate()
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetUserItemList(
                delegate(GetUserItemListResponse res)
                {
                    Debug.Log("GetUserItemList Complete.\n");
                    dataContainer.Cm.finish();

                    // The item list is replaced before next runs, so InitNode reads the new
                    // counts.
                    dataContainer.UserItemList = res.UserItemList.ToArray();

                    if (next != null)
                    {
                        next();
                    }
                },
                PopupError.GetHandler(get_user_item)
            ));
        };

        get_user_item();
    }

    private void CheckGachaWindow(string gacha_name, System.Action gacha, int amount = 1)
    {
        // The No button has no callback. Yes closes the popup before the draw starts. The text
        // shows the gacha name and the amount, 1 by default.
        new PopupMessage.Builder()
            .setTitle("召喚確認")
            .setText(string.Format("[000000]メダルを使って召喚しますか？\n[ff0000]{0}[000000]を[ff0000]{1}[000000]枚消費", gacha_name, amount))
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, delegate(PopupMessage popup)
            {
                popup.close();
                gacha();
            })
            .open();
    }

    private void RequestRunGacha(int item_id, int amount, System.Action run_gacha_response)
    {
        // Uses the same self-referencing delegate as RequestItemList; communication failures go to
        // the handler from RunGachaError.
        Action run_gacha = null;
        run_gacha = delegate()
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.RunItemGacha(item_id, amount,
                delegate(RunItemGachaResponse res)
                {
                    Debug.Log("RunItemGacha Complete.\n");
                    dataContainer.Cm.finish();

                    // Rescode 0 is success; any other value leaves dataContainer unchanged and
                    // only shows a popup.
                    if (res.Rescode == 0)
                    {
                        dataContainer.GachaResultList = res.GachaCardList.ToArray();
                        // The new juel and money are kept in GachaNewJuel and GachaNewMoney and
                        // also applied through SetUserBase; StartGacha's callback then writes the
                        // old values back into UserBase.
                        dataContainer.GachaNewJuel = res.UserBase[0].juel;
                        dataContainer.GachaNewMoney = res.UserBase[0].money;
                        dataContainer.SetUserBase(res.UserBase[0]);
                        dataContainer.UserItemList = res.UserItemList.ToArray();

                        dataContainer.IsReloadUserCardList = true;
                        dataContainer.AdjustGachaAwake();

                        AssetBundleLoader prefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
                        AssetBundleLoader load = MonoBehaviour.Instantiate(prefab);
                        // Builds one image URL per drawn card, for example ten for a ten-draw, and
                        // passes them to a new AssetBundleLoader instance before the callback
                        // runs.
                        string[] url_list = new string[dataContainer.GachaResultList.Length];
                        for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
                        {
                            url_list[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
                        }
                        load.LoadAssetBundles(url_list, 0, true);
                        run_gacha_response();
                    }
                    else
                    {
                        string message_str = string.Empty;
                        Action<PopupMessage> ok_callback = null;
                        // On failure, the wait icon is stopped before the message popup opens.
                        WaitIcon.Stop();
                        var main_menu = MainMenu.GetInstance();
                        switch (res.Rescode)
                        {
                            case (int)RpcoderConst.result_type.BASE_VERSION_ERROR:
                                message_str = "最新の情報がリリースされています。\n召喚をキャンセルして、最新の情報を取得します。";
                                ok_callback = delegate(PopupMessage popup)
                                {
                                    popup.close();
                                    MyPageTransControl.Instance.Trans("LotoMenu");
                                };
                                break;
                            case (int)Def.StatusType.STATUS_TYPE_RELEASEDATA_HOME:
                                message_str = "新しい配信データがあります。\nロードするためにホームに戻ります。";
                                ok_callback = delegate(PopupMessage popup)
                                {
                                    popup.close();
                                    main_menu.ChangeSceneFade("MyPage");
                                };
                                break;
                            case (int)Def.StatusType.STATUS_TYPE_RELEASEDATA_TITLE:
                                message_str = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
                                ok_callback = delegate(PopupMessage popup)
                                {
                                    popup.close();
                                    main_menu.ChangeSceneFade("Title");
                                };
                                break;
                            // Code 2 gets its own message. It and the default case leave
                            // ok_callback null, while the three cases above close the popup and
                            // change screen.
                            case 2:
                                message_str = "メダルが足りません。";
                                break;
                            default:
                                message_str = "エラーが発生しました。";
                                break;
                        }

                        new PopupMessage.Builder()
                            .setTitle("確認")
                            .setText(message_str)
                            .addButton(PopupButton.typeOk, ok_callback)
                            .setErrorPop(true)
                            .open();
                    }
                },
                RunGachaError()
            ));
        };
        run_gacha();
    }

    private void StartGacha(string gacha_name, int item_id, int amount)
    {
        // Saves juel and money from before the draw so the response callback can write them back
        // into UserBase.
        int prev_juel = dataContainer.UserBase.juel;
        int prev_money = dataContainer.UserBase.money;

        System.Action gacha_response = new System.Action(() =>
        {
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;
            Action loto_result_load = new Action(() =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);
                // This callback is handed to LotoMenu.GetMyPage. When it runs, it fades to white
                // and opens LotoAnimMenu with the rarest result; the last callback reruns
                // StartGacha with the same name, item and amount.
                MyPageTransControl.Instance.Trans("LotoAnimMenu",
                new MyPageTransControl.LOTO_ANIM_INFO(
                    () => { MyPageTransControl.Instance.Back(); },
                    LotoMenuResultList.ResultType.Medal, LotoAnimMenu.LOTO_STONE.Rare,
                    dataContainer.GetRarest(dataContainer.GachaResultList),
                    () => { StartGacha(gacha_name, item_id, amount); }
                ));
            });
            LotoMenu.GetInstance().GetMyPage(loto_result_load);
        });

        RequestRunGacha(item_id, amount, gacha_response);
    }

    private void StartSelectGacha(string gacha_name, int item_id, int amount)
    {
        System.Action gacha_response = new System.Action(() =>
        {
            Action loto_result_load = new Action(() =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);
                // Both static callbacks are set before Open. OnComplete closes the window and
                // opens unit status for the first result card; the single call site passes amount
                // 1.
                GachaEffectWindow.OnLastaAnimEnd = delegate
                {
                };

                GachaEffectWindow.OnComplete = delegate
                {
                    GachaEffectWindow.Close();
                    MyPageTransControl.Instance.Trans("LotoUnitStatusParam",
                        new MyPageTransControl.UNIT_STATUS_INFO(1, dataContainer.GachaResultList[0].user_card_id,
                            () => { MyPageTransControl.Instance.Back(); }
                        )
                    );
                };
                GachaEffectWindow.Open(dataContainer.GachaResultList, -1);
                
            });
            LotoMenu.GetInstance().GetMyPage(loto_result_load);
        });

        RequestRunGacha(item_id, amount, gacha_response);
    }

    private void NotifyPopup()
    {
        // Queues results with g_state 2 and a non-empty g_message. Each OK closes its popup and
        // opens the next one; an empty queue opens nothing.
        List<LitJson.CalreTo.UserDetailCardContainer> m_payout_list = new List<LitJson.CalreTo.UserDetailCardContainer>();
        for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
        {
            if (dataContainer.GachaResultList[i].g_state == 2 && dataContainer.GachaResultList[i].g_message != null && dataContainer.GachaResultList[i].g_message != string.Empty)
            {
                m_payout_list.Add(dataContainer.GachaResultList[i]);
            }
        }

        System.Action notify_popup = null;
        notify_popup = delegate
        {
            if (m_payout_list.Count > 0)
            {
                string common_message = m_payout_list[0].g_message;
                // Removes element 0, so the queue shrinks by one for each popup.
                m_payout_list.Remove(m_payout_list[0]);
                new PopupMessage.Builder()
                    .setTitle("確認")
                    .setText(common_message)
                    .setSortOrder(20)
                    .addButton(PopupButton.typeOk, delegate(PopupMessage popup)
                    {
                        popup.close();
                        notify_popup();
                    })
                    .open();
            }
        };
        notify_popup();
    }

    private void ShizukuGetPopup(System.Action complete)
    {
        List<LitJson.CalreTo.UserDetailCardContainer> m_shizuku_list = new List<LitJson.CalreTo.UserDetailCardContainer>();
        for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
        {
            if (dataContainer.GachaResultList[i].is_get_ability_item == (int)Def.GetType.GET_TYPE_GET)
            {
                m_shizuku_list.Add(dataContainer.GachaResultList[i]);
            }
        }

        // With no matching cards, complete runs at once; otherwise it runs after the OK on the
        // last popup.
        if (m_shizuku_list.Count <= 0)
        {
            if (complete != null)
            {
                complete();
            }
            return;
        }

        System.Action shizuku_popup = null;
        shizuku_popup = delegate
        {
            if (m_shizuku_list.Count > 0)
            {
                string unit_name = m_shizuku_list[0].card_name;
                m_shizuku_list.Remove(m_shizuku_list[0]);
                new PopupShizukuGet.Builder()
                    .setUnitName(unit_name)
                    .setOnOk(delegate(PopupShizukuGet popup)
                    {
                        popup.close();
                        shizuku_popup();
                    })
                    .open();
            }
            else
            {
                if (complete != null)
                {
                    complete();
                }
            }
        };
        shizuku_popup();
    }

    public override void Initialize()
    {
        base.Initialize();

        m_IsInitMedalNode = false;
        m_IsBGLoaded = false;
        m_MedalGachaList = new List<LitJson.CalreTo.GachaListContainer>();

        // With m_StartGachaId at -1 this normally finds nothing, so m_Group stays -1.
        LotoMenuDataContainers.LotoData start_data = dataContainer.LotoDatas.Find(x => x.id == m_StartGachaId);

        m_Group = -1;
        if (start_data != null)
        {
            m_Group = start_data.groupId;
        }

        // Only the eight medal item types are kept, in GachaList order, and that becomes the node
        // order.
        foreach (LitJson.CalreTo.GachaListContainer gacha in dataContainer.GachaList)
        {
            switch (gacha.gacha_type)
            {
                case (int)Def.ItemType.ITEM_TYPE_LEGEND_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_GOLD_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_SILVER_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_KNIGHT_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_LEGEND_GRANDPRIX_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_GOLD_GRANDPRIX_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_SILVER_GRANDPRIX_MEDAL:
                case (int)Def.ItemType.ITEM_TYPE_KNIGHT_GRANDPRIX_MEDAL:
                    m_MedalGachaList.Add(gacha);
                    break;
                default:
                    break;
            }
        }

        // Both loads run without waiting for each other; IsInitializeEnd joins them.
        BGLoad();
        RequestItemList(InitNode);
    }

    public override bool IsInitializeEnd()
    {
        if(!m_IsInitMedalNode)
        {
            return false;
        }

        if(!m_IsBGLoaded)
        {
            return false;
        }

        return base.IsInitializeEnd();
    }

    public override void Begin()
    {
        // Stops the wait icon that RequestItemList started, since its success path never stops it.
        WaitIcon.Stop();

        gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
        // The key is "Medal" plus the group; for example, group 2 gives "Medal2" and no group
        // gives "Medal-1".
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Medal" + m_Group);
        MenuStatusBar.GetInstance().SetPointBarShop(delegate()
        {
            MyPageTransControl.Instance.Trans("ShopMenu");
        });
    }

    public override void End()
    {
        // Saves the scroll position before hiding. This End does not call base.End.
        MyNodeListBase.SaveBarPosition();
        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public override bool Prev()
    {
        // Returns false, leaving back input unhandled, while an alert window is open.
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }
}

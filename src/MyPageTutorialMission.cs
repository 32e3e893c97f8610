/*
 * Runs a scripted tutorial overlay across the My Page menus. Initilaize builds six overlay pieces:
 * a dim background, a cut-out highlight mask, a guide character with its message label, two click
 * catchers and an arrow. It then enters a chain of step methods at a point chosen by the saved
 * panel-mission tutorial step. Each step moves, shows or hides these pieces, writes the guide
 * text, often switches menus through MyPageTransControl or calls tutorial hooks on other menus,
 * and then registers the step after it with SetClick, SetClickBtn or SetWaitCall. The chain ends
 * in TutorialFinalize, which runs the caller's callback and destroys the overlay objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides MyPageTutorialSuper's initialise, forward and finalize hooks. All progress state lives
/// in the three handler slots: m_Click.m_Action, m_ClickBt.m_Action and m_WaitCall. The step
/// methods pass control to each other only through these slots and the two polling coroutines.
/// </summary>
public class MyPageTutorialMission : MyPageTutorialSuper {

    //■統合時にアタッチして下さい
    [SerializeField]
    CardList m_CardList;
    [SerializeField]
    PartyMenu m_PartyMenu;//パーティメニュー
    [SerializeField]
    PartyMenuSummary m_Summary;
    [SerializeField]
    PowerUpMenu m_PowerUp;
    [SerializeField]
    SelectPowerUpMember m_SelectPowerUp;//パワーアップメンバー選択
    [SerializeField]
    EvolutionMember m_Evolution;//進化
    [SerializeField]
    SelectEvolutionMember m_SelectEvo;
    /// <summary>
    /// Switched into tutorial mode by CardSale1_1 before the sale menu is opened.
    /// </summary>
    [SerializeField]
    SelectSaleManager m_SelectSale;
    //■統合時にアタッチして下さい


    //prefab
    [SerializeField]
    List<GameObject> m_Prefab = new List<GameObject>();
    /// <summary>
    /// These references are filled in Initilaize from instances of m_Prefab[0] to m_Prefab[5].
    /// Every step after that assumes they are non-null.
    /// </summary>
    UISprite m_BackGround;
    UITexture m_CutMask;
    UISprite m_NaviChara;
    UILabel m_Mes;
    /// <summary>
    /// The next step can be reached in two ways. m_Click takes a tap wherever its own collider
    /// reaches. m_ClickBt is moved and resized per step, so it only reacts inside the highlighted
    /// area. The SetClick helpers make sure only one of the two holds a handler at a time.
    /// </summary>
    OnClickCallAction m_Click;
    OnClickCallAction m_ClickBt;
    /// <summary>
    /// Stored as a bare GameObject, unlike the other overlays, so steps toggle it with SetActive
    /// directly or through gameObject.
    /// </summary>
    GameObject m_Arrow;
    /// <summary>
    /// Callback passed to Initilaize. TutorialFinalize invokes it before the overlays are
    /// destroyed.
    /// </summary>
    System.Action m_TutorialFinalize;
    /// <summary>
    /// Step to run when Forward is called. It is set only by SetWaitCall and is cleared by SetClick
    /// and SetClickBtn.
    /// </summary>
    System.Action m_WaitCall;

    static System.Action<float> mtn;

    // Use this for initialization
    public override void Initilaize(System.Action finalize, System.Action cancel)
    {
        //初期設定
        m_TutorialFinalize = finalize;
        // The prefab order is fixed. Index 0 is the background, 1 the cut mask, 2 the guide
        // character, 3 the general click catcher, 4 the button click catcher and 5 the arrow.
        // m_Prefab must hold at least six entries, or indexing throws before any overlay exists.
        GameObject mBack = GameObject.Instantiate(m_Prefab[0], transform.position, Quaternion.identity);
        // Each instance is parented under this object and its localScale is reset to one.
        // Assigning transform.parent keeps the world scale, so without this reset the overlays
        // would carry any scale of their new parent.
        mBack.transform.parent = transform;
        mBack.transform.localScale = Vector3.one;
        m_BackGround = mBack.GetComponent<UISprite>();
        //CutMask
        GameObject mCut = GameObject.Instantiate(m_Prefab[1], transform.position, Quaternion.identity);
        mCut.transform.parent = transform;
        mCut.transform.localScale = Vector3.one;
        m_CutMask = mCut.GetComponent<UITexture>();

        //ナビキャラ
        GameObject mChara = GameObject.Instantiate(m_Prefab[2], transform.position, Quaternion.identity);
        mChara.transform.parent = transform;
        mChara.transform.localScale = Vector3.one;
        m_NaviChara = mChara.GetComponent<UISprite>();
        // The label is looked up under the character instance. Hiding m_NaviChara's object
        // therefore also hides the message. Steps that set text while the character is hidden only
        // change what shows once it is reactivated.
        m_Mes = mChara.GetComponentInChildren<UILabel>();
        //クリックするやつ
        GameObject mClick = GameObject.Instantiate(m_Prefab[3], transform.position, Quaternion.identity);
        mClick.transform.parent = transform;
        mClick.transform.localScale = Vector3.one;
        m_Click = mClick.GetComponent<OnClickCallAction>();
        GameObject mClickBt = GameObject.Instantiate(m_Prefab[4], transform.position, Quaternion.identity);
        mClickBt.transform.parent = transform;
        mClickBt.transform.localScale = Vector3.one;
        m_ClickBt = mClickBt.GetComponent<OnClickCallAction>();
        m_Arrow = GameObject.Instantiate(m_Prefab[5], transform.position, Quaternion.identity);
        m_Arrow.transform.parent = transform;
        m_Arrow.transform.localScale = Vector3.one;
        Debug.Log(m_Arrow);

        //最初は初期デッキ
        m_NaviChara.spriteName = "tx_tuto_navichara3";
        // MakePixelPerfect resizes the sprite to the native size of the newly assigned sprite.
        // Every step that sets spriteName follows it with this call.
        m_NaviChara.MakePixelPerfect();

        // start boot strap series.
        int stepd = Global.Get_PanelMissionTutorialStep();
        // The saved step picks the entry point. 1 starts at GuideMissionTop1. 2 starts at
        // GuideMissionTopNew1, a value written by GoodByeMissionTutorialFirst. 3 starts at
        // GuideMissionTopNew9, a value written by GuideMissionTopNew8. 4 reloads items and resumes
        // at the awakening status step. 5 resumes at GuideMissionTopNew25. For 0, and for any
        // value not listed, no handler is registered, so the overlays stay as instantiated and no
        // tap advances anything.
        switch (stepd)
        {
            case 0:
                // first run.
                break;

            case 1:

                // second run.
                GuideMissionTop1();

                break;

            case 2:
                //最初からパネルミッション
                GuideMissionTopNew1();
                break;

            case 3:
                //パネルミッション挨拶してからスタート
                GuideMissionTopNew9();
                break;

            case 4:
                //覚醒
                System.Action get_user_item = null;
                // The delegate is declared null first and assigned afterwards. C# needs this for
                // the lambda to refer to itself: get_user_item is passed to PopupError.GetHandler
                // inside its own body, so the error handler receives the same request action.
                get_user_item = () =>
                {
                    // The wait icon is started before the request is queued. The success callback
                    // stops it again after the data is stored and the next step has been shown.
                    WaitIcon.Go(0.8f);

                    dataContainer.Cm.setTask(
                        dataContainer.Con.GetUserItemList(
                            (CalreTo.LordeNo.GetUserItemListResponse GetUserItemtRes) =>
                            {
                                Debug.Log("GetUserItemList Complete.\n");
                                dataContainer.Cm.finish();

                                // The response is stored on dataContainer before the menu
                                // transition and GuideMissionTopNew21. The target-card menu opened
                                // next can then read the refreshed item list.
                                dataContainer.UserItemList = GetUserItemtRes.UserItemList.ToArray();
                                MyPageTransControl.Instance.Trans("SelectTargetCardMenu", 19);
                                GuideMissionTopNew21();

                                WaitIcon.Stop();
                            },
                            PopupError.GetHandler(get_user_item), () => { },
                            WaitIcon.Progress

                        )
                    );
                };
                // This runs the request once. Later runs come only through the error handler that
                // was given this same delegate.
                get_user_item();
                break;
            case 5:
                //チュートおわりー
                MyPageTransControl.Instance.Trans("SelectTargetCardMenu", 19);
                GuideMissionTopNew25();
                break;
        }
    }


    
    //---------------------------
    //MissionTutorial
    //---------------------------
    #region missionTutorial
    //MissionTutorialAfter
    void GuideMissionTop1()
    {
        // This is the first step of the original chain. Only the guide character and the general
        // click catcher are shown. The background, mask, arrow and button catcher are hidden, so
        // any tap on m_Click moves on to GuideMissionTop2.
        m_Mes.text = "インストールありがとうね♪";
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_NaviChara.gameObject.SetActive(true);
        m_Click.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_NaviChara.spriteName = "tx_tuto_navichara3";
        m_NaviChara.MakePixelPerfect();
        // The character is placed at (328, -134). Later steps move it between this spot and (328,
        // 162), depending on where the highlighted area lies.
        m_NaviChara.transform.localPosition = new Vector3(328f, -134, -10);
        SetClick(GuideMissionTop2);
    }
    void GuideMissionTop2()
    {
        // This step only changes the text. The overlay layout from GuideMissionTop1 stays in
        // place.
        m_Mes.text = "まずは、簡単なミッションに挑戦して、\nたくさん報酬をGETしよう！！";
        SetClick(GuideMissionTop3);
    }
    void GuideMissionTop3()
    {
        m_Mes.text = "パネルに書いてあるミッションをクリアすると\n報酬が貰えるよ！";
        // Here the dimmed background and the cut mask first appear together. The mask is centred
        // at its localPosition, and its width and height set the size of the cut-out in UI units,
        // here 545 by 360.
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(185f, 15f, -1f);
        m_CutMask.width = 545;
        m_CutMask.height = 360;
        SetClick(GuideMissionTop4);
    }
    void GuideMissionTop4()
    {
        m_Mes.text = "全部のパネルをめくると、";
        SetClick(GuideMissionTop5);
    }
    void GuideMissionTop5()
    {
        // The same mask is moved and resized to 368 by 480 centred at (-295, 25). The background
        // stays on from the previous step.
        m_Mes.text = "ここだけの限定ユニットをプレゼントするよ♪";
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-295f, 25, -1f);
        m_CutMask.width = 368;
        m_CutMask.height = 480;
        SetClick(GuideMissionTop6);
    }
    void GuideMissionTop6()
    {
        // This step skips straight to GuideMissionTop8.
        m_Mes.text = "さっそく、１つやってみよっか！";
        SetClick(GuideMissionTop8);
    }
    void GuideMissionTop7()
    {
        // Same text and same next step as GuideMissionTop6.
        m_Mes.text = "さっそく、１つやってみよっか！";
        SetClick(GuideMissionTop8);
    }
    void GuideMissionTop8()
    {
        // This step first uses the button catcher. Its position and BoxCollider size match the
        // mask, 180 by 117 at (189, 137), so only a tap inside the cut-out reaches
        // GuideMissionTop9. The collider depth is zero because only the x and y extent matters.
        m_Mes.text = "このパネルをタップしてね！";
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(189f, 137, -1f);
        m_CutMask.width = 180;
        m_CutMask.height = 117;
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(189f, 137, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(180, 117, 0);
        SetClickBtn(GuideMissionTop9);
    }
    void GuideMissionTop9()
    {
        // The mask, background and button catcher are hidden before the menu switch. The
        // transition then shows unobstructed, and the next tap anywhere on m_Click continues.
        m_Mes.text = "ユニットの強化方法について説明するね！";
        m_CutMask.gameObject.SetActive(false);
        m_BackGround.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        //カード強化をテスト
        MyPageTransControl.Instance.Trans("PartySummaryMenu",null);
        SetClick(GuideMissionTop10);
    }
    void GuideMissionTop10()
    {
        // With the party summary menu open, the background and a 640 by 320 cut-out are shown
        // again at (-116, 65).
        m_Mes.text = "ここには所持しているユニットが一覧で表示されているの";
        m_CutMask.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-116f, 65, -1f);
        m_CutMask.width = 640;
        m_CutMask.height = 320;
        SetClick(GuideMissionTop11);
    }
    void GuideMissionTop11()
    {
        m_Mes.text = "強化させる場合は、ここを選んでね！";
        // The mask shrinks to 103 by 73 at (413, 33). The button catcher is given the same centre
        // and collider size, so the tap must land on that spot.
        m_CutMask.transform.localPosition = new Vector3(413f, 33, -1f);
        m_CutMask.width = 103;
        m_CutMask.height = 73;
        m_Arrow.gameObject.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(415, 115, -20);
        // Quaternion's constructor takes raw x, y, z, w components, not Euler angles. Steps switch
        // the arrow between the component sets (0,0,0,0) and (0,0,180,0).
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);

        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(413f, 33, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(103, 73, 0);
        SetClickBtn(GuideMissionTop12);
    }
    void GuideMissionTop12()
    {
        // This step leaves m_Mes unchanged, so the previous text stays visible while the power-up
        // menu opens. The button catcher stays active, but SetClick removes its handler.
        m_CutMask.gameObject.SetActive(false);
        m_BackGround.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);

        //パワーアップ画面へ遷移
        MyPageTransControl.Instance.Trans("PartyPowerUpMenu", null);

        SetClick(GuideMissionTop13);
    }
    void GuideMissionTop13()
    {
        // The button catcher, still active from GuideMissionTop11, is moved to a 155 by 317 area
        // at (-360, 65) to match the new cut-out.
        m_Mes.text = "次に、強化したいユニットをタップすると、";
        m_CutMask.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-360, 65, -1f);
        m_CutMask.width = 155;
        m_CutMask.height = 317;
        m_ClickBt.transform.localPosition = new Vector3(-360, 65, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(155, 317, 0);
        SetClickBtn(GuideMissionTop14);
    }
    void GuideMissionTop14()
    {
        m_Mes.text = "ここから強化することができるの！";
        m_CutMask.gameObject.SetActive(false);
        m_BackGround.gameObject.SetActive(false);
        // The user base is passed back into SetUserBase before a card is selected. The log reads
        // UserCardList[0], so the list must hold at least one card or this step throws.
        dataContainer.SetUserBase(dataContainer.UserBase);
        Debug.Log("Leader card id" + dataContainer.UserCardList[0].card_id);
        // The CardList object is found by name in the scene, not through the m_CardList field. It
        // is then clicked at index 0, which selects the first entry shown in the power-up list.
        GameObject.Find("CardList").GetComponent<CardList>().ClickTragetCard(0);
        SetClick(GuideMissionTop15);
    }
    void GuideMissionTop15()
    {
        m_NaviChara.transform.localPosition = new Vector3(328, 162, -10);
        // The character moves to the upper position (328, 162) because the highlighted area lies
        // lower on screen.
        m_Mes.text = "レベルを上げたい分、＋ボタンをタップしてね！\n長押しもできるよ！！";
        m_CutMask.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(245, -43, -1f);
        m_CutMask.width = 425;
        m_CutMask.height = 125;
        m_Arrow.gameObject.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(415, -145, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        // The tap area differs from the highlight. The mask covers 425 by 125 at (245, -43), while
        // the button catcher is an 80 by 80 square at (415, -60), so only a tap on that smaller
        // square continues.
        m_ClickBt.transform.localPosition = new Vector3(415, -60, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(80, 80, 0);
        SetClickBtn(GuideMissionTop17);
    }
    void GuideMissionTop16()
    {
        // Shows only the long-press hint and continues to GuideMissionTop17 on any tap.
        m_Mes.text = "長押しもできるよ！！";
        SetClick(GuideMissionTop17);
    }
    void GuideMissionTop17()
    {
        // The PowerUpMenu clone is reached through an exact hierarchy path under MenuRoot, and one
        // plusOne call is made. This is how the tap on the plus area turns into one level step. If
        // any name on the path is missing, the lookup yields null and this line throws.
        GameObject.Find("MenuRoot").transform.FindChild("MainMenu/MenuCamera_5/Manager/PartyManager/PowerUpMenu(Clone)").GetComponent<PowerUpMenu>().plusOne();
        
        m_CutMask.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(245, -85, -1f);
        m_CutMask.width = 425;
        m_CutMask.height = 210;
        SetClick(GuideMissionTop18);
    }
    void GuideMissionTop18()
    {
        // Only the text, arrow and a 425 by 45 cut-out at (245, 0) change. The button catcher
        // keeps its last position, but SetClick leaves it without a handler.
        m_Mes.text = "強化はユニを消費するよ！";
        m_Arrow.transform.localPosition = new Vector3(415, -70, -20);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(245f, 0, -1f);
        m_CutMask.width = 425;
        m_CutMask.height = 45;
        SetClick(GuideMissionTop19);
    }
    void GuideMissionTop19()
    {
        m_Mes.text = "強化ボタンを押すと、強化完了だよ！！";
        // The arrow drops to (240, -240), and the mask and button catcher both move to a 188 by 60
        // area at (245, -155). The level-up is only triggered by a tap inside that area.
        m_Arrow.transform.localPosition = new Vector3(240, -240, -20);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(245f, -155, -1f);
        m_CutMask.width = 188;
        m_CutMask.height = 60;
        m_ClickBt.transform.localPosition = new Vector3(245f, -155, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(188, 60, 0);
        SetClickBtn(GuideMissionTop20);
    }
    
    void GuideMissionTop20()
    {
        // All overlays are hidden so the level-up animation is visible. No handler is replaced
        // here. The chain continues only when WaitPMCAnimCoroutine sees the menu's flag go false.
        m_NaviChara.gameObject.SetActive(false);
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.SetActive(false);

        // The menu is stored in the pum field so the coroutine, which runs across frames, can keep
        // reading mission_tutorial_flg on the same instance.
        pum = GameObject.Find("MenuRoot").transform.FindChild("MainMenu/MenuCamera_5/Manager/PartyManager/PowerUpMenu(Clone)").GetComponent<PowerUpMenu>();
        pum.GoLevelUp();
        // The coroutine is started by its string name. Renaming the method without updating this
        // string stops the chain here with no compile error.
        StartCoroutine("WaitPMCAnimCoroutine");
    }
    PowerUpMenu pum;
    Animator puw;
    /// <summary>
    /// The first check runs at once inside StartCoroutine. After that, the flag is polled every 0.2
    /// seconds of scaled time. For example, if the flag clears 0.5 seconds later, GuideMissionTop21
    /// runs on the third poll, about 0.6 seconds after the start.
    /// </summary>
    IEnumerator WaitPMCAnimCoroutine()
    {
        bool flg = true;
        while (flg)
        {
            Debug.Log(pum.mission_tutorial_flg);
            if (!pum.mission_tutorial_flg)
            {
                GuideMissionTop21();
                flg = false;
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    void GuideMissionTop21()
    {
        // The character is shown again at the lower position (328, -134) after being hidden during
        // the level-up.
        m_NaviChara.gameObject.SetActive(true);
        m_NaviChara.transform.localPosition = new Vector3(328, -134, -10);
        m_Mes.text = "これで、強化はバッチリだね♪";
        SetClick(GuideMissionTop22);
    }
    void GuideMissionTop22()
    {
        m_Mes.text = "ユニはクエストクリアでGETできるからね！！";
        SetClick(GoodByeMissionTutorialFirst);
    }
    //次チュートサヨナラのところへ
    //今はアニメ判定がスルーされて速攻でTopmenuに戻ってくるので
    //緊急でWait挟んでます
    void GoodByeMissionTutorialFirst()
    {
        MyPageTransControl.Instance.Trans("HomeTopMenu", null);
        // Step 2 is saved before the wait begins. If the app restarts from here, Initilaize enters
        // at GuideMissionTopNew1 instead of repeating the power-up part.
        Global.Save_PanelMissionTutorialStep(2);
        m_NaviChara.gameObject.SetActive(false);
        // Assigning the empty clickDummy leaves m_Click with a handler that does nothing. Taps are
        // absorbed without advancing, and the button catcher and wait handler are cleared until
        // the coroutine picks the next step.
        SetClick(clickDummy);
        // Also started by name, so this string must match the coroutine method exactly.
        StartCoroutine("WaitBackToPanelMissionCoroutine");

    }


    //パネルミッションに戻ってきてるか判定
    IEnumerator WaitBackToPanelMissionCoroutine()
    {
        bool flg = true;
        // The instance may not exist yet right after the switch to the home menu. The loop fetches
        // it again while it is still null.
        HomeMenuPanelMissions hmpm = HomeMenuPanelMissions.GetInstance();
        while (flg)
        {
            if (hmpm == null) hmpm = HomeMenuPanelMissions.GetInstance();
            Debug.Log(hmpm);
            // Polls every 0.2 s for the panel-missions instance to exist and its clear animation
            // to end. The instance is fetched again on each pass while it is still null.
            if ((hmpm != null) && (!hmpm.is_running_clear_anim))
            {
                Debug.Log("detect finish");
                m_NaviChara.gameObject.SetActive(true);
                m_Mes.text = "これで一つクリアだよ♪";
                // Control moves back to tap-driven steps only once the home panel missions are
                // found and their clear animation has ended.
                SetClick(GuideMissionTop25);
                flg = false;
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// An intentionally empty handler used as a placeholder tap target while waiting.
    /// </summary>
    void clickDummy()
    {

    }
    void GuideMissionTop23()
    {
        // Same text and next step as the branch inside WaitBackToPanelMissionCoroutine.
        m_Mes.text = "これで一つクリアだよ♪";
        SetClick(GuideMissionTop25);
    }

    void GuideMissionTop24()//24と25のスケジュールがかぶっているので無視してください
    {
        m_Mes.text = "後はお任せするから、コンプリート目指して頑張ってね！！\n分かんないことがあったら、";
        SetClick(GuideMissionTop26);
    }
    void GuideMissionTop25()
    {
        // Both this step and GuideMissionTop24 lead to GuideMissionTop26.
        m_Mes.text = "分かんないことがあったら、";
        SetClick(GuideMissionTop26);
    }
    void GuideMissionTop26()
    {
        // The character moves up, and a 285 by 35 cut-out is shown at (-295, -170). Any tap on
        // m_Click still continues.
        m_NaviChara.transform.localPosition = new Vector3(328, 162, -10);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-295, -170, -1f);
        m_CutMask.width = 285;
        m_CutMask.height = 35;
        m_Mes.text = "このボタンを押してみてね！";
        SetClick(GuideMissionTopNew1);
    }
    void GuideMissionTopNew1()
    {
        // This is also the entry point for saved step 2, so it sets every overlay's visibility and
        // the character sprite itself. It does not rely on state left by earlier steps, which do
        // not run after a restart.
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);
        m_BackGround.gameObject.SetActive(true);
        m_Click.gameObject.SetActive(true);
        m_ClickBt.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.SetActive(false);
        m_NaviChara.spriteName = "tx_tuto_navichara3";
        m_NaviChara.MakePixelPerfect();
        m_Mes.text = "次は覚醒にチャレンジ！\n覚醒をすると英雄がすごく強くなるよ！";
        SetClick(GuideMissionTopNew2);
    }

    void GuideMissionTopNew2()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        // The mask and button catcher share the same 116 by 100 area at (174, -284), so only a tap
        // inside the cut-out continues.
        m_CutMask.transform.localPosition = new Vector3(174f, -284f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(174f, -284f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(116, 100f, 0);
        m_CutMask.width = 116;
        m_CutMask.height = 100;
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(175f, -207, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        m_Mes.text = "まずはアイテムをゲットしよう！\n召喚ボタンを押してね！";
        SetClickBtn(GuideMissionTopNew3Wait);
    }
    void GuideMissionTopNew3Wait()
    {
        // The trade menu is opened, and the next step waits for Forward. Taps do nothing until the
        // code outside this class reports back.
        MyPageTransControl.Instance.Trans("NormalTradeMenu", null);
        SetWaitCall(GuideMissionTopNew3_0);
    }
    void GuideMissionTopNew3_0()
    {
        // The object named Tutorial_38 must be active, because GameObject.Find returns only active
        // objects. Its camera depth is raised to 90, so it renders after any camera with a lower
        // depth. Turning the object off and on again reruns the disable and enable callbacks of
        // its components.
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 90;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        // The background is hidden while the button catcher is placed on a 116 by 42 area at (314,
        // 45). Because SetClick is used, a tap anywhere on m_Click continues.
        m_BackGround.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(314f, 45, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(116, 42, 0);
        m_Click.gameObject.SetActive(true);
        m_Arrow.SetActive(false);
        m_Mes.text = "ここはチケット交換所！\nチケットとアイテムを交換できるよ！";
        m_NaviChara.transform.localPosition = new Vector3(328, -176, -10);
        SetClick(GuideMissionTopNew3);
    }
    void GuideMissionTopNew3()
    {
        // The same camera depth and toggle as GuideMissionTopNew3_0 are applied again, since this
        // step can be entered after that one has already run.
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 90;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(314f, 45, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(314f, 45, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(116, 42, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 116;
        m_CutMask.height = 42;
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(318, -9, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 1800, 0);
        m_Mes.text = "今回は特別に覚醒に\n必要なアイテムを２つプレゼントするね！";
        m_NaviChara.transform.localPosition = new Vector3(328, -176, -10);
        // Unlike the previous step, this one uses the button catcher, so the tap must land on the
        // 116 by 42 area.
        SetClickBtn(GuideMissionTopNew4);
    }
    void GuideMissionTopNew4()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(89, -60f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(89, -60f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(100, 100f, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 100;
        m_CutMask.height = 100;
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(88, 15, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        m_Mes.text = "[＋]ボタンを押して、交換する個数を２つに変更してね。";
        m_NaviChara.transform.localPosition = new Vector3(328, -176, -10);
        // The trade item node is found by its clone name. If several nodes share that name,
        // GameObject.Find returns only one of them, and TutorialSelect acts on that one.
        TradeItemNode tradeItemNode = GameObject.Find("TradeItemNode(Clone)").GetComponent<TradeItemNode>();
        tradeItemNode.TutorialSelect();
        SetClickBtn(GuideMissionTopNew5);
    }
    void GuideMissionTopNew5()
    {
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_Arrow.SetActive(false);
        // The ticket popup opened by the previous step is found by its clone name.
        // TutorialSelectPlus is called on it while the mask and button catcher are hidden.
        PopupTicketCheck popupTicketCheck = GameObject.Find("PopupTicketCheck(Clone)").GetComponent<PopupTicketCheck>();
        popupTicketCheck.TutorialSelectPlus();
        m_Mes.text = "今回は特別にプレゼント！\nだけど本当はチケットが一定数必要になるから\n注意してね！";
        SetClick(GuideMissionTopNew6);
    }
    void GuideMissionTopNew6()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(128, -153f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(128, -153f, -1f);
        // The mask and button catcher cover 210 by 78 at (128, -153). The arrow sits above at
        // (131, -89).
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(210, 78f, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 210;
        m_CutMask.height = 78;
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(131, -89, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        m_Mes.text = "じゃあ、交換してみよう！";
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);
        SetClickBtn(GuideMissionTopNew7);
    }
    void GuideMissionTopNew7()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-2, -97f, -1f);
        // Both click catchers are turned off, and the button catcher is only repositioned. The
        // popup's own OK button, enabled through TutorialOkButton, is what the player taps, and
        // progress waits for Forward.
        m_ClickBt.gameObject.SetActive(false);
        m_ClickBt.transform.localPosition = new Vector3(-2, -97f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(210, 78f, 0);
        m_Click.gameObject.SetActive(false);
        m_CutMask.width = 210;
        m_CutMask.height = 78;

        //ここでOKボタンタップ出来るように
        PopupTicketCheck popupTicketCheck = GameObject.Find("PopupTicketCheck(Clone)").GetComponent<PopupTicketCheck>();
        popupTicketCheck.TutorialOkButton();
        m_NaviChara.transform.localPosition = new Vector3(328, -182, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-2, -36, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetWaitCall(GuideMissionTopNew8_Wait);
    }
    void GuideMissionTopNew8_Wait()
    {
        // This runs after Forward. The background is hidden and taps on m_Click resume.
        m_BackGround.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_Arrow.SetActive(false);
        m_Mes.text = "これで交換完了！";
        m_NaviChara.transform.localPosition = new Vector3(328, -182, -10);
        SetClick(GuideMissionTopNew8);
    }
    void GuideMissionTopNew8()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-403, -277f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-403, -277f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(118, 82, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 118;
        m_CutMask.height = 82;
        // Step 3 is saved as soon as this step appears, before the player taps. A restart from
        // here enters at GuideMissionTopNew9.
        Global.Save_PanelMissionTutorialStep(3);
        m_Mes.text = "プレゼントはホームのから受け取れるよ。";
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-408, -205, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew9_Wait);
    }
    void GuideMissionTopNew9_Wait()
    {
        // The home menu is opened and the character hidden. The next step waits for Forward, after
        // the menu transition reports back.
        MyPageTransControl.Instance.Trans("HomeTopMenu", null);
        m_BackGround.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_NaviChara.gameObject.SetActive(false);
        SetWaitCall(GuideMissionTopNew9);
    }
    
    void GuideMissionTopNew9()
    {
        //新スタートのための
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 38;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-424, -154f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-424, -154f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(90, 90, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 90;
        m_CutMask.height = 90;
        m_Mes.text = "[INFO]ボタンをおしてみよう。";
        m_NaviChara.gameObject.SetActive(true);
        m_NaviChara.spriteName = "tx_tuto_navichara3";
        m_NaviChara.MakePixelPerfect();
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-424, -87, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew10);
    }

    void GuideMissionTopNew10()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-312, -66, -1f);
        // The button catcher is disabled and the info view is opened directly through TopMenu's
        // PressCall_Click. The mask highlights (-312, -66), and any tap on m_Click continues.
        m_ClickBt.gameObject.SetActive(false);
        m_ClickBt.transform.localPosition = new Vector3(-312, -66, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(90, 90, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 90;
        m_CutMask.height = 90;
        TopMenu top = GameObject.Find("TopMenu(Clone)").GetComponent<TopMenu>();
        top.PressCall_Click("InfoButton");
        m_Mes.text = "これはプレゼントボックス。獲得したアイテムが\n受け取れるよ！受取期限があるものもあるから注意してね！！";
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);

        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew11);
    }
    void GuideMissionTopNew11()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        // The 90 by 90 highlight moves along the row at y = -66. It goes from x = -312, to -222 in
        // this step, to -134 in the next, about 90 units apart each time.
        m_CutMask.transform.localPosition = new Vector3(-222, -66, -1f);
        m_ClickBt.gameObject.SetActive(false);
        m_ClickBt.transform.localPosition = new Vector3(-222, -66, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(90, 90, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 90;
        m_CutMask.height = 90;
        m_Mes.text = "これはトロフィー。\n目標を達成すると豪華なアイテムが貰えるの！\nぜひチャレンジしてみてね！";
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);

        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew12);
    }
    void GuideMissionTopNew12()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-134, -66, -1f);
        m_ClickBt.gameObject.SetActive(false);
        m_ClickBt.transform.localPosition = new Vector3(-134, -66, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(90, 90, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 90;
        m_CutMask.height = 90;
        m_Mes.text = "これはお知らせ。\n最新イベント情報やアップデート情報\n運営からのお知らせを確認できるよ！";
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);

        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew13);
    }
    void GuideMissionTopNew13()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-312, -66, -1f);
        // The highlight returns to x = -312, and this time the button catcher is active, so the
        // tap on that spot opens the present box.
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-312, -66, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(90, 90, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 90;
        m_CutMask.height = 90;
        m_Mes.text = "さっき交換した ★5覚醒のカケラは\nココに入っているから確認してみよう！！";
        m_NaviChara.transform.localPosition = new Vector3(328, 162f, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-313, -133, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        SetClickBtn(GuideMissionTopNew14_Wait);

    }

    void GuideMissionTopNew14_Wait()
    {
        // The present menu is opened right away. The overlays are hidden, and a tap anywhere
        // continues, because SetClick is used rather than a wait.
        MyPageTransControl.Instance.Trans("PresentMenu", null);
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_Mes.text = "ここがプレゼントボックスだよ。";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew14);
    }
    void GuideMissionTopNew14()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(303, 82, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(303, 82, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(182, 56, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 182;
        m_CutMask.height = 56;
        m_Mes.text = "このアイテムを受け取ってね！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(305, 133, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew15);
    }
    void GuideMissionTopNew15()
    {
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        // The present menu clone is found by name, and the present is received through its
        // tutorial hook. The character and arrow are hidden, and the chain then waits for Forward.
        HomeMenuPresent homeMenuPresent = GameObject.Find("PresentMenu(Clone)").GetComponent<HomeMenuPresent>();
        homeMenuPresent.TutorialGetPresent();
        m_NaviChara.gameObject.SetActive(false);
        m_Arrow.SetActive(false);
        SetWaitCall(GuideMissionTopNew16_Wait);
    }

    void GuideMissionTopNew16_Wait()
    {
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_NaviChara.gameObject.SetActive(true);
        m_Mes.text = "これで受け取り完了だよ！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        SetClick(GuideMissionTopNew16_GoMenu);
    }
    void GuideMissionTopNew16_GoMenu()
    {
        //ここメニュー押しに行くところに
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        // The mask and button catcher cover 110 by 80 at (291, -275), with the arrow just above at
        // (288, -210).
        m_CutMask.transform.localPosition = new Vector3(291, -275, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(291, -275, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(110, 80, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 110;
        m_CutMask.height = 80;
        m_Mes.text = "アイテムを使うときはここを押してね！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(288, -210, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew16);
    }
    void GuideMissionTopNew16()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-290, 209, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-290, 209, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(256, 90, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 256;
        m_CutMask.height = 90;
        // The menu switch happens while this step's overlay is drawn. The same text is kept, and
        // the highlight moves to 256 by 90 at (-290, 209), which only the button catcher accepts.
        MyPageTransControl.Instance.Trans("OtherTopMenu", null);
        m_Mes.text = "アイテムを使うときはここを押してね！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-292, 142, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        SetClickBtn(GuideMissionTopNew17_Wait);
    }
    void GuideMissionTopNew17_Wait()
    {
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);

        // The item menu is opened, and the overlays are hidden so it can be seen. A tap anywhere
        // continues.
        MyPageTransControl.Instance.Trans("ItemMenu", null);
        m_Mes.text = "ここに所持してるアイテムがあるよ。";
        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew17);
    }
    void GuideMissionTopNew17()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(283, 184, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(283, 184, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(188, 44, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 188;
        m_CutMask.height = 44;
        m_Mes.text = "それじゃ、★5覚醒のカケラを使ってみよう！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(290, 136, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        SetClickBtn(GuideMissionTopNew18_Wait);

    }
    void GuideMissionTopNew18_Wait()
    {
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        // The target-card menu is opened with the argument 19, the same call that saved steps 4
        // and 5 make in Initilaize.
        MyPageTransControl.Instance.Trans("SelectTargetCardMenu",19);

        m_Mes.text = "使用できるユニットの一覧が表示されるよ。";
        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew18);
    }
    void GuideMissionTopNew18()
    {
        // Raises the Tutorial_38 camera to depth 90 again for the card selection.
        // GuideMissionTopNew20Wait lowers it to 38 after the choice.
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 90;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-357, 58f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-357, 58, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(160, 334, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 160;
        m_CutMask.height = 334;
        string name = string.Empty;
        // The loop walks the whole card list, and the last card with rarity 4 wins. For cards A
        // with rarity 4, B with rarity 3 and C with rarity 4, the label shows C's name. If no card
        // has rarity 4, the label shows only the text after the name.
        for (int i = 0; i < dataContainer.UserCardList.Length; ++i)
        {
            if (dataContainer.UserCardList[i].rarity == 4)
            {
                name = dataContainer.UserCardList[i].card_name;
            }
        }
        m_Mes.text = name + "\nを選択してね！";
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-355, 257, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew19_Wait);
    }
    void GuideMissionTopNew19_Wait()
    {
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_Mes.text = "OKボタンで覚醒するよ！";
        m_Arrow.SetActive(false);
        //選択したことにしてOKださす

        CardList cardList = GameObject.Find("CardList").GetComponent<CardList>();
        // The card at index 0 of the scene's CardList is clicked, not the card chosen by the loop
        // in the previous step.
        cardList.ClickTragetCard(0);
        SetClick(GuideMissionTopNew19);
    }
    void GuideMissionTopNew19()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(127, -188, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(127, -188, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(198, 78, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 198;
        m_CutMask.height = 78;
        m_NaviChara.gameObject.SetActive(false);
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(126, -120, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew20Wait);
    }
    void GuideMissionTopNew20Wait()
    {
        // The camera depth goes back to 38 with the same off-and-on toggle. Then the awakening
        // window's YesButton is pressed through its PressCall_Click, and the chain waits for
        // Forward.
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 38;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        m_Arrow.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        UnitArousalWindows awake = GameObject.Find("UnitArousalWindows(Clone)").GetComponent<UnitArousalWindows>();
        awake.PressCall_Click("YesButton");
        SetWaitCall(GuideMissionTopNew20);
    }
    void GuideMissionTopNew20()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-357, 58f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-357, 58, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(160, 334, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 160;
        m_CutMask.height = 334;
        // After Forward, the 160 by 334 highlight at (-357, 58) is shown with a tap anywhere to
        // continue.
        m_Mes.text = "やったね！覚醒値が１になったよ！\n一度ステータスを確認してみよう！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        m_NaviChara.gameObject.SetActive(true);
        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew21);
    }
    void GuideMissionTopNew21()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        // The highlight narrows to a 160 by 34 strip at (-357, 8), with the arrow above it at
        // (-357, 72). Case 4 of Initilaize resumes here after reloading the item list.
        m_CutMask.transform.localPosition = new Vector3(-357, 8, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-357, 8, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(160, 34, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 160;
        m_CutMask.height = 34;
        m_Mes.text = "覚醒をすると、Lvの上限が上昇するよ！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        m_NaviChara.gameObject.SetActive(true);
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-357, 72, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClick(GuideMissionTopNew22);
    }
    void GuideMissionTopNew22()
    {
        //一回目はこれをかます
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-357, 58f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-357, 58, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(160, 334, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 160;
        m_CutMask.height = 334;
        m_Mes.text = "もう１個残ってるから、もう１回覚醒してみよう！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);

        m_NaviChara.gameObject.SetActive(true);
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-357, 253, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        // The button catcher covers the full 160 by 334 card area, so the second awakening starts
        // from a tap on that card.
        SetClickBtn(GuideMissionTopNew23);
    }
    void GuideMissionTopNew23()
    {
        // Repeats the first awakening round: camera depth 90, a simulated selection of card index
        // 0, and a tap inside the 198 by 78 area at (127, -188).
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 90;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(127, -188, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(127, -188, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(198, 78, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 198;
        m_CutMask.height = 78;
        //選択したことにしてOKださす
        CardList cardList = GameObject.Find("CardList").GetComponent<CardList>();
        cardList.ClickTragetCard(0);
        m_Mes.text = "もう１個残ってるから、もう１回覚醒してみよう！";
        m_NaviChara.gameObject.SetActive(false);
        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(126, -120, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew24);
    }
    void GuideMissionTopNew24()
    {
        GameObject.Find("Tutorial_38").GetComponent<Camera>().depth = 38;
        GameObject tmpt38 = GameObject.Find("Tutorial_38");
        tmpt38.SetActive(false);
        tmpt38.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        // During this wait, both click catchers and the mask are off while the background stays
        // on. Only Forward can move the chain on.
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(false);
        UnitArousalWindows awake = GameObject.Find("UnitArousalWindows(Clone)").GetComponent<UnitArousalWindows>();
        awake.PressCall_Click("YesButton");
        m_Mes.text = "もう１個残ってるから、もう１回覚醒してみよう！";
        m_NaviChara.gameObject.SetActive(false);
        m_Arrow.SetActive(false);
        SetWaitCall(GuideMissionTopNew25);
    }
    void GuideMissionTopNew25()
    {
        // This is also the entry point for saved step 5. The overlay visibility and character
        // position are set here, and the character sprite comes from Initilaize.
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_ClickBt.gameObject.SetActive(false);
        m_Click.gameObject.SetActive(true);
        m_Mes.text = "覚醒値が２になったね！\n一度ステータスを確認してみよう！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);
        m_NaviChara.gameObject.SetActive(true);
        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew26);
    }
    void GuideMissionTopNew26()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-357, 58, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(-357, 58, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(160, 334, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 160;
        m_CutMask.height = 334;
        m_Mes.text = "長押しで英雄のステータスを確認できるよ！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);

        m_Arrow.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(-357, 253, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        SetClickBtn(GuideMissionTopNew27);
    }
    void GuideMissionTopNew27()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(284, 19f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(284, 19f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(322, 272, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 322;
        m_CutMask.height = 272;
        CardList cardList = GameObject.Find("CardList").GetComponent<CardList>();
        // The status view of card index 0 is opened through CardList's tutorial hook. The
        // highlight then covers the 322 by 272 panel at (284, 19).
        cardList.TutorialUnitStatus(0);
        m_Mes.text = "実は覚醒値が増えると、上昇するのはLv上限だけじゃ\nないんだよ！";
        m_NaviChara.transform.localPosition = new Vector3(328, -80, -10);

        m_Arrow.SetActive(false);
        SetClick(GuideMissionTopNew28);
    }
    void GuideMissionTopNew28()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(284, -47f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(284, -47f, -1f);
        // Thin 322 by 28 strips at y = -47 and later y = -82 pick out single rows of the status
        // panel. The arrow is placed below each strip at y = -106 and y = -140.
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(322, 28, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 322;
        m_CutMask.height = 28;
        m_Mes.text = "その一つがASP(攻撃速度)！\n英雄の攻撃速度を表しているよ！";
        m_NaviChara.transform.localPosition = new Vector3(328f, 164f, -10);

        m_Arrow.gameObject.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(160f, -106f, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        SetClick(GuideMissionTopNew29);
    }
    void GuideMissionTopNew29()
    {
        m_Mes.text = "数字が低いほど、英雄の攻撃の間隔が早くなるの！！";
        // This step and the three text-only steps after it change only the message. Each then
        // waits for a tap on m_Click.
        SetClick(GuideMissionTopNew31);
    }
    void GuideMissionTopNew31()
    {
        m_Mes.text = "ちなみに、覚醒値が 2 上がる毎に 0.1 低下するよ！";
        SetClick(GuideMissionTopNew32);
    }
    void GuideMissionTopNew32()
    {
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(284, -82f, -1f);
        m_ClickBt.gameObject.SetActive(true);
        m_ClickBt.transform.localPosition = new Vector3(284, -82f, -1f);
        m_ClickBt.GetComponent<BoxCollider>().size = new Vector3(322, 28, 0);
        m_Click.gameObject.SetActive(true);
        m_CutMask.width = 322;
        m_CutMask.height = 28;
        m_Mes.text = "そして二つ目がCRI(クリティカル)！\n英雄のクリティカル攻撃の発生確率を表しているよ！";
        m_NaviChara.transform.localPosition = new Vector3(328f, 164, -10);

        m_Arrow.gameObject.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(160f, -140, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        SetClick(GuideMissionTopNew33);
    }
    void GuideMissionTopNew33()
    {
        m_Mes.text = "数字が高いほど、クリティカルダメージが\n発生しやすくなるよ！";
        SetClick(GuideMissionTopNew34);
    }
    void GuideMissionTopNew34()
    {
        m_Mes.text = "クリティカルは相手の防御力を\n無視したダメージを与えることが出来るから\nなるべく高くしようね！";
        SetClick(GuideMissionTopNew35);
    }
    void GuideMissionTopNew35()
    {
        m_Mes.text = "ちなみに覚醒値が 1 上がる毎に、 1 増加するよ！";
        SetClick(GuideMissionTopNew36);
    }
    void GuideMissionTopNew36()
    {
        HelpPagePopup helpPagePopup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
        // The help page is opened by name, and the chain waits for Forward before the closing
        // messages in GuideMissionTop27.
        helpPagePopup.Open(HelpPagePopup.GetHelpPageFile("TutorialHelpAwake"), "TutorialHelpAwake");
        SetWaitCall(GuideMissionTop27);
    }
    void GuideMissionTop27()
    {
        // The background, mask and arrow are hidden. The final message stays on screen until the
        // next tap.
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        m_Mes.text = "後はお任せするから、コンプリート目指して頑張ってね！\nそれじゃ、ホシリベで良い出会いがありますように☆";
        SetClick(GuideMissionTop28);
    }
    //最後のタイミングで
    void GuideMissionTop28()
    {
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        // Hides the background and mask, then ends the tutorial through GuideFinish.
        GuideFinish();
    }
    void GuideFinish()
    {
        // GuideFinish only calls TutorialFinalize.
        TutorialFinalize();
    }
    void GuideChangeView1()
    {
        // Starts a chain covering the view switch, sort, unit status, deck, power-up, evolution
        // and sale steps, which ends in TutorialFinalize. It uses the serialized m_CardList and
        // m_SelectSale rather than scene lookups.
        m_Mes.text = "ユニットのステータスをもっと見たいときは\n「表示切替」を押してね！";
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(-2.5f, 290f, -1f);
        m_CutMask.width = 154;
        m_CutMask.height = 62;
        m_Arrow.gameObject.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(0, 242, -20);
        m_Arrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        SetClick(GuideChangeView2);
    }
    void GuideChangeView2()
    {
        m_Mes.text = "クリティカル率や初期SP値、覚醒値、ASPを\n確認できるよ！";
        SetClick(GuideSort1);
    }
    void GuideSort1()
    {
        m_Mes.text = "並び順を変えたいときにはここ！\n色々なパターンで、知りたい情報順に並び変えてね。";
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(196f, 290f, -1f);
        m_CutMask.width = 216;
        m_CutMask.height = 62;
        m_Arrow.gameObject.SetActive(true);
        m_Arrow.transform.localPosition = new Vector3(195, 242, -20);
        SetClick(UnitStatus1);
    }
    void UnitStatus1()
    {
        m_Mes.text = "ユニットの更に詳細なステータスを確認したいときは\nユニットの「＋」をタップしてね！";
        m_CutMask.transform.localPosition = new Vector3(-360f, 64, -1f);
        m_CutMask.width = 158;
        m_CutMask.height = 319;
        m_Arrow.transform.localPosition = new Vector3(-360, 8, -20);
        SetClick(UnitStatus2);
    }
    //ユニットステータスで
    void UnitStatus2()
    {
        m_NaviChara.gameObject.SetActive(false);
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        // Uses the inspector-assigned m_CardList, so this chain needs that field set in the
        // inspector.
        m_CardList.ClickTragetCard(0);
        SetClick(UnitStatus3);
    }
    //ユニットステータスからもう一度戻る
    void UnitStatus3()
    {
        m_Mes.text = "戻るときはここを押してね。";
        m_NaviChara.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(406f, 290f, -1f);
        m_CutMask.width = 150;
        m_CutMask.height = 56;
        m_Arrow.transform.localPosition = new Vector3(406f, 233, -20);

        SetClick(UnitStatus4);
    }
    void UnitStatus4()
    {
        Debug.Log("UnitStatus4");
        MyPageTransControl.Instance.Trans("PartySummaryMenu", null);
        // The summary menu is opened, and DeckCreate1 waits for Forward.
        SetWaitCall(DeckCreate1);
    }

    //デッキ編成に入った後
    void DeckCreate1()
    {
        // No visibility is toggled here. It relies on the background, mask, arrow and character
        // that UnitStatus3 left on.
        m_Mes.text = "デッキ編成をするときはここから！\nクエストに挑むデッキは全部で8つまで\n組むことができるよ！";

        m_CutMask.transform.localPosition = new Vector3(411, 120f, -1f);
        m_Arrow.transform.localPosition = new Vector3(411, 55, -20);
        m_CutMask.width = 114;
        m_CutMask.height = 78;
        SetClick(DeckCreate1_1);
    }
    void DeckCreate1_1()
    {
        // The summary menu transition is requested again, and the chain waits for Forward before
        // DeckCreate2.
        MyPageTransControl.Instance.Trans("PartySummaryMenu", null);
        SetWaitCall(DeckCreate2);
    }
    void DeckCreate2()
    {
        m_Mes.text = "リーダースキルやクエストのマップ属性を考えて\nデッキを組むといいよ\n";
        Debug.Log("DeckCreate2");

        SetClick(CardPowerUp1);
    }
    void CardPowerUp1()
    {
        //方法の説明開始のメッセージ
        m_Mes.text = "ユニットを強くしたいときは強化を選択して・・・";
        m_CutMask.transform.localPosition = new Vector3(411, 32, -1f);
        m_Arrow.transform.localPosition = new Vector3(411, -36, -20);

        SetClick(CardPowerUp1_1);
    }
    void CardPowerUp1_1()
    {
        // The card list is put into tutorial mode before the power-up menu opens. CardPowerUp4
        // switches it back off, so every step in between runs with the mode on.
        m_CardList.IsTutorialMode = true;
        MyPageTransControl.Instance.Trans("PartyPowerUpMenu", null);
        SetWaitCall(CardPowerUp2);
    }
    void CardPowerUp2()
    {
        m_Mes.text = "強化したいユニットを選んでね。\nちなみに強化はユニを消費するよ。";

        m_CutMask.transform.localPosition = new Vector3(-360, 64, -1f);
        m_CutMask.width = 158;
        m_CutMask.height = 319;
        m_Arrow.transform.localPosition = new Vector3(-360, 8, -20);
        SetClick(CardPowerUp3);
    }
    void CardPowerUp3()
    {
        m_NaviChara.gameObject.SetActive(false);
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);

        Debug.Log("CardPowerUp3");
        // Card index 0 is clicked with all overlays hidden, and progress then waits for Forward.
        m_CardList.ClickTragetCard(0);
        SetWaitCall(CardPowerUp4);
    }
    void CardPowerUp4()
    {
        m_Mes.text = "「－」「＋」ボタンでどれだけ強化するか調整してね！\n強化に必要なユニは「消費ユニ」欄に表示されてるよ。";
        m_NaviChara.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(true);
        m_NaviChara.transform.localPosition = new Vector3(328, 162, -10);
        m_CutMask.transform.localPosition = new Vector3(247, -45, -1f);
        m_CutMask.width = 446;
        m_CutMask.height = 135;
        m_Arrow.transform.localPosition = new Vector3(254, -133, -20);
        m_CardList.IsTutorialMode = false;

        Debug.Log("CardPowerUp4");
        SetClick(CardPowerUp5);
    }
    void CardPowerUp5()
    {
        m_Mes.text = "調整が完了したら「強化」ボタンで強化が完了！\n次は進化について説明するね。";
        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(245, -157, -1f);
        m_CutMask.width = 212;
        m_CutMask.height = 68;
        m_Arrow.transform.localPosition = new Vector3(242, -224, -20);
        SetClick(CardPowerUp6);
    }
    void CardPowerUp6()
    {
        // The power-up menu is requested again, and CardEvo1 runs only after Forward.
        MyPageTransControl.Instance.Trans("PartyPowerUpMenu", null);
        SetWaitCall(CardEvo1);
    }
    void CardEvo1()
    {
        m_Mes.text = "進化には決まりごとがあって、ユニットレベルと、\nユニット毎に決まった進化素材が必要なの。";

        m_NaviChara.transform.localPosition = new Vector3(328, -134, -10);
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        SetClick(CardEvo2);
    }
    void CardEvo2()
    {
        m_Mes.text = "ここを押すと進化の可能性があるユニットが分かるよ。";

        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(true);
        m_NaviChara.transform.localPosition = new Vector3(328, 162, -10);
        m_CutMask.transform.localPosition = new Vector3(412, -56, -1f);
        m_CutMask.width = 114;
        m_CutMask.height = 78;
        m_Arrow.transform.localPosition = new Vector3(411, -128, -20);
        SetClick(CardEvo2_1);
    }
    void CardEvo2_1()
    {
        // The evolution menu is opened, and the explanation continues after Forward.
        MyPageTransControl.Instance.Trans("PartyEvolutionMenu", null);
        SetWaitCall(CardEvo3);
    }
    void CardEvo3()
    {
        m_Mes.text = "進化できるユニットがあったら後で選んでみてね。";
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        m_NaviChara.transform.localPosition = new Vector3(328, -134, -10);

        SetClick(CardSale1);
    }
    void CardSale1()
    {
        m_Mes.text = "ユニットを売却したいときは、ここを押して、";
        m_NaviChara.transform.localPosition = new Vector3(328, 162, -10);

        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(411, -144, -1f);
        m_CutMask.width = 114;
        m_CutMask.height = 78;
        m_Arrow.transform.localPosition = new Vector3(411, -209, -20);
        SetClick(CardSale1_1);
    }
    void CardSale1_1()
    {
        //売却モード起動
        m_SelectSale.SetTutorialMode();
        MyPageTransControl.Instance.Trans("PartySaleMenu", null);
        SetWaitCall(CardSale2);
    }
    void CardSale2()
    {
        m_Mes.text = "ユニットを選択して、";
        m_NaviChara.transform.localPosition = new Vector3(328, -134, -10);

        m_CutMask.transform.localPosition = new Vector3(-360, 64, -1f);
        m_CutMask.width = 158;
        m_CutMask.height = 319;
        m_Arrow.transform.localPosition = new Vector3(-360, 8, -20);

        SetClick(CardSale3);
    }
    void CardSale3()
    {
        m_Mes.text = "これで売却できるようになったよ！";
        // Selects card index 0 in the sale list while the 158 by 319 highlight from CardSale2 is
        // still drawn.
        m_CardList.ClickTragetCard(0);
        SetClick(CardSale4);
    }
    void CardSale4()
    {
        m_Mes.text = "一度に売却できるのは10ユニットまでで、\nリーダー、アイコン、救援者、保護ユニットに設定\nされているユニットは売却できないから注意してね！";

        m_NaviChara.gameObject.SetActive(true);
        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        SetClick(CardSale5);
    }
    void CardSale5()
    {
        m_Mes.text = "売却額はここに表示されるよ！";

        m_BackGround.gameObject.SetActive(true);
        m_CutMask.gameObject.SetActive(true);
        m_Arrow.gameObject.SetActive(true);
        m_CutMask.transform.localPosition = new Vector3(411, 32, -1f);
        m_CutMask.width = 128;
        m_CutMask.height = 216;
        m_Arrow.transform.localPosition = new Vector3(411, -40, -20);
        SetClick(CardSale6);
    }
    void CardSale6()
    {
        m_Mes.text = "ユニットの選択が完了したら決定ボタンを押してね。\n大丈夫！今は練習だから本当に売ったりしないよ。";
        m_NaviChara.transform.localPosition = new Vector3(328, 162, -10);

        m_CutMask.transform.localPosition = new Vector3(411, -131, -1f);
        m_CutMask.width = 114;
        m_CutMask.height = 78;
        m_Arrow.transform.localPosition = new Vector3(411, -192, -20);
        SetClick(PartyMesLast1);
    }
    void PartyMesLast1()
    {
        m_Mes.text = "これでユニットメニューの説明は終わり！";
        m_NaviChara.transform.localPosition = new Vector3(328, -134, -10);

        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        SetClick(PartyMesLast2);
    }
    void PartyMesLast2()
    {
        // The player's name is read from dataContainer.UserBase, which must not be null here.
        m_Mes.text = "どんなデッキにするか、どのユニットを強化するかなど\n命運を分けるのは" + dataContainer.UserBase.name + "の戦略次第！\nうまくユニットを成長させて最強デッキを作ろう。";
        m_NaviChara.transform.localPosition = new Vector3(328, -134, -10);

        m_BackGround.gameObject.SetActive(false);
        m_CutMask.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);

        MyPageTransControl.Instance.Trans("PartySummaryMenu", null);
        // The summary menu is restored, and the next tap on m_Click ends the tutorial directly
        // through TutorialFinalize.
        SetClick(TutorialFinalize);
    }
    #endregion
    


	#region other
    void SetClick(System.Action page)
    {
        // Registers the next step on the general click catcher. It clears the wait handler and the
        // button catcher's handler, so neither Forward nor a tap on the button area can skip
        // ahead.
        m_Click.m_Action = page;
        m_WaitCall = null;//blank
        m_ClickBt.m_Action = null;
        Debug.Log(page);
        Debug.Log("default click");

    }
    void SetClickBtn(System.Action page)
    {
        // Registers the next step on the button catcher only, clearing the other two slots. The
        // caller must already have activated m_ClickBt and set its position and collider size.
        m_ClickBt.m_Action = page;
        m_WaitCall = null;//blank
        m_Click.m_Action = null;
        Debug.Log("button click");
    }
    void SetWaitCall(System.Action page)
    {

        // Leaves both click catchers without handlers, so taps do nothing until Forward runs the
        // stored step.
        m_Click.m_Action = null;
        m_WaitCall = page;
        m_ClickBt.m_Action = null;
    }


    //サーバを受け取ったときに返す
    public override void Forward()
    {
        // Forward does not clear m_WaitCall itself. The step it runs replaces or clears it through
        // its own SetClick, SetClickBtn or SetWaitCall call. When no wait is pending, Forward does
        // nothing.
        if (m_WaitCall != null) m_WaitCall();
    }
	#endregion

    /// <summary>
    /// Reached from GuideFinish and from the last tap of PartyMesLast2. The caller's callback runs
    /// first, while the overlay objects still exist.
    /// </summary>
    protected override void TutorialFinalize()
    {
        if (m_TutorialFinalize != null) {
            m_TutorialFinalize ();
        }

        // Clears the panel-mission first-run record, then sets the flag read elsewhere for the
        // after-login news.
        Global.Delete_PanelMissionTutorialIsFirst ();
    MyPageData.m_LoginAfterNews = true;

    // destroy.
    GameObject.Destroy(m_BackGround.gameObject);
    // The background, mask, character, general click catcher and arrow instances created in
    // Initilaize are destroyed here.
    GameObject.Destroy(m_CutMask.gameObject);
    GameObject.Destroy(m_NaviChara.gameObject);
    GameObject.Destroy(m_Click.gameObject);
    GameObject.Destroy(m_Arrow.gameObject);
    }
}

/*
 * Runs the tutorial screen where the player picks starting units. Start loads a background and a
 * character image. The _Load coroutine then requests the gacha lineup and the current selection,
 * polls until both are non-null, splits the rarity-4 lineup entries into six per-army lists, and
 * fades in. RenewSelectList fills the scroll list for the active army filter, and RenewMySelect
 * shows MySelectList[0] as the main card and later entries as face icons. Tapping a card loads
 * evolution info into TutorialSelectUnitInfoWindow, which can call UnitSelect to replace slot 0.
 * Decision registers the user, and Update then loads the Tutorial scene.
 */
using CalreTo;
using LitJson.CalreTo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TutorialSelectUnit : MonoBehaviour
{
    [SerializeField]
    AssetBundleLoadObject MyBGLoader = null;
    [SerializeField]
    AssetBundleLoadObject MyChrLoader = null;
    [SerializeField]
    Transform MyUnitCardParent = null;
    [SerializeField]
    FaceIconBase_v2[] MySelectFaceIcons = null;
    [SerializeField]
    UISprite MyArmyInfoSprite = null;
    [SerializeField]
    GameObject[] MyFilterArmyOnObjects = null;
    [SerializeField]
    GameObject[] MyFilterArmyOffObjects = null;
    [SerializeField]
    NodeListBase MyNodeList = null;
    [SerializeField]
    TutorialSelectUnitInfoWindow MyTutorialSelectUnitInfoWindow = null;
    [SerializeField]
    GameObject MyCommentObject = null;
    [SerializeField]
    UISprite MyCommentChara = null;
    [SerializeField]
    UILabel MyCommentLabel = null;

    BACKKEY_ACTION MyBackKeyAction = BACKKEY_ACTION.NONE;
    FILTER_ARMY MyFilterArmy = FILTER_ARMY.FENCER;
    /// <summary>
    /// Update polls this every frame. It stays INIT until _Load finishes and becomes SELECT, and it
    /// reaches END after registration succeeds or after the last comment is tapped through.
    /// </summary>
    STATE MyState = STATE.INIT;
    /// <summary>
    /// The main card, built from MySelectList[0]. RenewMySelect destroys and recreates it, and
    /// RenewSelectList reads its click-event name.
    /// </summary>
    MasterCardSmall MySelectCard = null;
    /// <summary>
    /// Current selection: slot 0 is the main card and slots 1 onward feed MySelectFaceIcons. It is
    /// null while a server request is in flight.
    /// </summary>
    List<MasterCardContainer> MySelectList = null;
    /// <summary>
    /// Full lineup from the server, null until the response arrives. UnitSelect looks up ids here.
    /// </summary>
    List<GachaDetailCardContainer> MySelectLineupList = null;
    /// <summary>
    /// Per-army subsets of the rarity-4 lineup entries. They are built once in _Load and are null
    /// before that.
    /// </summary>
    List<GachaDetailCardContainer> MyR5FencerLineupList = null;
    List<GachaDetailCardContainer> MyR5SorcererLineupList = null;
    List<GachaDetailCardContainer> MyR5LancerLineupList = null;
    List<GachaDetailCardContainer> MyR5BarserkerLineupList = null;
    List<GachaDetailCardContainer> MyR5TrooperLineupList = null;
    List<GachaDetailCardContainer> MyR5ArcherLineupList = null;
    /// <summary>
    /// Ids of the non-null MySelectList entries. Cards with these ids are drawn as already set and
    /// get no click event.
    /// </summary>
    List<int> MySelectIDList = new List<int>();
    /// <summary>
    /// Maps a card's click-event name, "unitcard_{id}" or "selectcard_{id}", to its card id, so
    /// PressCall_Click can tell a card tap from a button tap.
    /// </summary>
    Dictionary<string, int> MyUnitCardButtonDictionary = new Dictionary<string, int>();

    #region BackKeyCallBack
    /// <summary>
    /// Receives every tap on this screen by event name and ignores all of them while
    /// FadeManager.Instance.isEnd is false. Names found in the dictionary are cards and open their
    /// info. Other names are matched to the fixed buttons, and unknown names do nothing.
    /// </summary>
    public void PressCall_Click(string code)
    {
        if (!FadeManager.Instance.isEnd)
        {
            return;
        }

        if (MyUnitCardButtonDictionary.ContainsKey(code))
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyNodeList.SaveBarPosition();
            GetCardEvoInfo(MyUnitCardButtonDictionary[code]);
        }
        else
        {
            switch (code)
            {
                case "RecommendButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    TutorialGachaSetDefaultUnitList();
                    break;
                case "DecisionButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Only the OK button's callback registers the user; the back button is added
                    // without a callback.
                    new PopupMessage
                    .Builder()
                    .setText("このユニットで開始します。\r\nよろしいでしょうか？")
                    .addButton(PopupButton.typeBack)
                    .addButton(PopupButton.typeOk, (PopupMessage x) =>
                    {
                        TutorialRegistUser();
                        x.close();
                        return;
                    })
                    .setErrorPop(true)
                    .open();
                    break;
                // Each army button acts only when it changes the filter: it resets the bar to 0
                // and rebuilds the list. Tapping the active army just plays the sound.
                case "FencerArmyButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (MyFilterArmy != FILTER_ARMY.FENCER)
                    {
                        MyFilterArmy = FILTER_ARMY.FENCER;
                        MyNodeList.ResetBarPosition(0.0f);
                        RenewSelectList();
                    }
                    break;
                case "SorcererArmyButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (MyFilterArmy != FILTER_ARMY.SORCERER)
                    {
                        MyFilterArmy = FILTER_ARMY.SORCERER;
                        MyNodeList.ResetBarPosition(0.0f);
                        RenewSelectList();
                    }
                    break;
                case "LancerArmyButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (MyFilterArmy != FILTER_ARMY.LANCER)
                    {
                        MyFilterArmy = FILTER_ARMY.LANCER;
                        MyNodeList.ResetBarPosition(0.0f);
                        RenewSelectList();
                    }
                    break;
                case "BerserkerArmyButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (MyFilterArmy != FILTER_ARMY.BERSERKER)
                    {
                        MyFilterArmy = FILTER_ARMY.BERSERKER;
                        MyNodeList.ResetBarPosition(0.0f);
                        RenewSelectList();
                    }
                    break;
                case "TrooperArmyButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (MyFilterArmy != FILTER_ARMY.TROOPER)
                    {
                        MyFilterArmy = FILTER_ARMY.TROOPER;
                        MyNodeList.ResetBarPosition(0.0f);
                        RenewSelectList();
                    }
                    break;
                case "ArcherArmyButton":
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (MyFilterArmy != FILTER_ARMY.ARCHER)
                    {
                        MyFilterArmy = FILTER_ARMY.ARCHER;
                        MyNodeList.ResetBarPosition(0.0f);
                        RenewSelectList();
                    }
                    break;
                case "CommentButton":

                    // Taps count only in a *_WAIT state. Each one moves to the next comment state,
                    // which Update shows on its next frame, and COMMENT3_WAIT moves to END.
                    switch (MyState)
                    {
                        case STATE.COMMENT1_WAIT:
                            MyState = STATE.COMMENT2;
                            break;
                        case STATE.COMMENT2_WAIT:
                            MyState = STATE.COMMENT3;
                            break;
                        case STATE.COMMENT3_WAIT:
                            MyState = STATE.END;
                            break;
                        default:
                            break;
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// ユニット選択のコールバック
    /// </summary>
    public void UnitSelect(int id)
    {
        foreach (GachaDetailCardContainer container in MySelectLineupList)
        {
            if (container.card_id == id)
            {
                MySelectList[0] = container;
                break;
            }
        }
        RenewMySelect();
    }
    #endregion

    #region Initialize
    void Initialize()
    {
        FadeManager.Instance.Wait(true);
        MyBGLoader.Load(Global.GetStoryBgImageUrl(1));
        MyChrLoader.Load(Global.GetStoryChrImageUrl(31));
        CommonAudio.PlayBGM(CommonAudio.BGM.GACHA_THEME);
        StartCoroutine(_Load());
    }

    /// <summary>
    /// Clears the field first so that _Load keeps waiting until this response assigns
    /// res.GachaList. The method itself is handed to PopupError.GetHandler as the failure action.
    /// </summary>
    void GetTutorialGachaLineup()
    {
        MySelectLineupList = null;
        dataContainer.Cm.setTask(
           dataContainer.Con.GetTutorialGachaLineup((CalreTo.LordeNo.GetTutorialGachaLineupResponse res) =>
           {
               dataContainer.Cm.finish();
               MySelectLineupList = res.GachaList;
           },
           PopupError.GetHandler(GetTutorialGachaLineup)
           ));
    }

    /// <summary>
    /// When Rescode is not 0, only the error popup opens, so MySelectList stays null and _Load
    /// keeps waiting.
    /// </summary>
    void TutorialGachaGetUnitList()
    {
        MySelectList = null;
        dataContainer.Cm.setTask(
           dataContainer.Con.TutorialGachaGetUnitList((CalreTo.LordeNo.TutorialGachaGetUnitListResponse res) =>
           {
               dataContainer.Cm.finish();
               if (res.Rescode == 0)
               {
                   MySelectList = res.SelectCardList;
               }
               else
               {
                   PopupError.Open();
               }
           },
           PopupError.GetHandler(TutorialGachaGetUnitList)
           ));
    }

    /// <summary>
    /// Checks once per frame, first for both images and then for both server lists. The lists must
    /// be present because the building below dereferences them.
    /// </summary>
    IEnumerator _Load()
    {
        do
        {
            yield return null;
        } while (MyBGLoader.hasObject == null || MyChrLoader.hasObject == null);

        // データ受信開始
        GetTutorialGachaLineup();
        TutorialGachaGetUnitList();

        do
        {
            yield return null;
        } while (MySelectLineupList == null || MySelectList == null);
       
        // The army mapping is fencer to eINFANTRY, sorcerer to eWIZARD, trooper to eKNIGHT, and
        // the rest to the like-named type. An army with no matching entries gets an empty list,
        // not null.
        List<GachaDetailCardContainer> r5List = MySelectLineupList.FindAll(x => x.rarity == 4);
        MyR5FencerLineupList = r5List.FindAll(x => x.army_type == (int)eARMY_TYPE.eINFANTRY);
        MyR5SorcererLineupList = r5List.FindAll(x => x.army_type == (int)eARMY_TYPE.eWIZARD);
        MyR5LancerLineupList = r5List.FindAll(x => x.army_type == (int)eARMY_TYPE.eLANCER);
        MyR5BarserkerLineupList = r5List.FindAll(x => x.army_type == (int)eARMY_TYPE.eBERSERKER);
        MyR5TrooperLineupList = r5List.FindAll(x => x.army_type == (int)eARMY_TYPE.eKNIGHT);
        MyR5ArcherLineupList = r5List.FindAll(x => x.army_type == (int)eARMY_TYPE.eARCHER);

        RenewMySelect();

        MyNodeList.ResetBarPosition(1.0f);
        yield return null;
        MyNodeList.ResetBarPosition(0.0f);
        yield return null;

        FadeManager.Instance.FadeIn(0.4f);
        MyState = STATE.SELECT;
    }
    #endregion

    #region Initialize
    /// <summary>
    /// Needs MySelectList to have at least one entry, since slot 0 is read without a check. The id
    /// list is rebuilt before RenewSelectList because _CreateUnitCard consults it to mark chosen
    /// cards.
    /// </summary>
    void RenewMySelect()
    {
        MySelectIDList.Clear();
        foreach (MasterCardContainer card in MySelectList)
        {
            if (card != null)
            {
                MySelectIDList.Add(card.card_id);
            }
        }

        RenewSelectList();

        if (MySelectCard != null)
        {
            Destroy(MySelectCard.gameObject);
        }

        MySelectCard = MasterCardSmall.GetInstance(MyUnitCardParent);
        MySelectCard.Set(MySelectList[0]);
        string selectUnitName = string.Format("selectcard_{0}", MySelectList[0].card_id);
        MySelectCard.SetClickEvent(selectUnitName, gameObject);
        // RenewSelectList ran while MySelectCard was still the old card, so it registered the old
        // name under the new id. The new name is added only if missing, since Dictionary.Add
        // throws on a repeated key. Reselecting id 5 yields "selectcard_5" again, which is already
        // present.
        if (!MyUnitCardButtonDictionary.ContainsKey(selectUnitName))
        {
            MyUnitCardButtonDictionary.Add(selectUnitName, MySelectList[0].card_id);
        }
        MySelectCard.hasDepth = 50;
        MySelectCard.hasSortingOrder = 2;

        // Icon i shows MySelectList[i + 1]. With three icons and a three-entry list, icons 0 and 1
        // show entries 1 and 2, and icon 2 is hidden, as is any icon whose entry is null.
        for (int i = 0; i < MySelectFaceIcons.Length; ++i)
        {
            if (i + 1 < MySelectList.Count && MySelectList[i + 1] != null)
            {
                Global.SetActiveCompletion(MySelectFaceIcons[i].gameObject, true);
                MySelectFaceIcons[i].Set(MySelectList[i + 1]);
            }
            else
            {
                Global.SetActiveCompletion(MySelectFaceIcons[i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// Requires the per-army lists from _Load. The dictionary is cleared first, so every card name
    /// is registered again below.
    /// </summary>
    void RenewSelectList()
    {
        MyUnitCardButtonDictionary.Clear();
        MyNodeList.Reset();

        // Shows the active army's On object and hides its Off object, and does the reverse at
        // every other index.
        for (int i = 0; i < MyFilterArmyOnObjects.Length; ++i)
        {
            if (i == (int)MyFilterArmy)
            {
                Global.SetActiveCompletion(MyFilterArmyOnObjects[i], true);
            }
            else
            {
                Global.SetActiveCompletion(MyFilterArmyOnObjects[i], false);
            }
        }

        for (int i = 0; i < MyFilterArmyOffObjects.Length; ++i)
        {
            if (i == (int)MyFilterArmy)
            {
                Global.SetActiveCompletion(MyFilterArmyOffObjects[i], false);
            }
            else
            {
                Global.SetActiveCompletion(MyFilterArmyOffObjects[i], true);
            }
        }

        switch (MyFilterArmy)
        {
            case FILTER_ARMY.FENCER:
                MyArmyInfoSprite.spriteName = "tx_tuto_mozi01";
                for (int i = 0; i < MyR5FencerLineupList.Count; ++i)
                {
                    _CreateUnitCard(MyR5FencerLineupList[i]);
                }
                break;
            case FILTER_ARMY.LANCER:
                MyArmyInfoSprite.spriteName = "tx_tuto_mozi03";
                for (int i = 0; i < MyR5LancerLineupList.Count; ++i)
                {
                    _CreateUnitCard(MyR5LancerLineupList[i]);
                }
                break;
            case FILTER_ARMY.ARCHER:
                MyArmyInfoSprite.spriteName = "tx_tuto_mozi06";
                for (int i = 0; i < MyR5ArcherLineupList.Count; ++i)
                {
                    _CreateUnitCard(MyR5ArcherLineupList[i]);
                }
                break;
            case FILTER_ARMY.TROOPER:
                MyArmyInfoSprite.spriteName = "tx_tuto_mozi05";
                for (int i = 0; i < MyR5TrooperLineupList.Count; ++i)
                {
                    _CreateUnitCard(MyR5TrooperLineupList[i]);
                }
                break;
            case FILTER_ARMY.SORCERER:
                MyArmyInfoSprite.spriteName = "tx_tuto_mozi02";
                for (int i = 0; i < MyR5SorcererLineupList.Count; ++i)
                {
                    _CreateUnitCard(MyR5SorcererLineupList[i]);
                }
                break;
            case FILTER_ARMY.BERSERKER:
                MyArmyInfoSprite.spriteName = "tx_tuto_mozi04";
                for (int i = 0; i < MyR5BarserkerLineupList.Count; ++i)
                {
                    _CreateUnitCard(MyR5BarserkerLineupList[i]);
                }
                break;
            default:
                break;
        }

        MyNodeList.Renew();

        // Clear removed the main card's name, so it is added back under slot 0's id. On the first
        // RenewMySelect, MySelectCard is still null and RenewMySelect adds the name itself.
        if (MySelectCard != null)
        {
            MyUnitCardButtonDictionary.Add(MySelectCard.GetClickEventName(), MySelectList[0].card_id);
        }
    }

    /// <summary>
    /// A card whose id is already selected shows the configured label and gets no click event, so
    /// tapping it does nothing. Ids must be unique within one army list, since Dictionary.Add
    /// throws on a repeated key.
    /// </summary>
    void _CreateUnitCard(MasterCardContainer container)
    {
        MasterCardSmall card = null;

        card = MasterCardSmall.GetInstance(MyNodeList.transform);

        if (MySelectIDList.Contains(container.card_id))
        {
            card.Set(container);
            card.hasConfigured = "設定済み";
        }
        else
        {
            card.Set(container);
            string unitName = string.Format("unitcard_{0}", container.card_id);
            card.SetClickEvent(unitName, gameObject);
            MyUnitCardButtonDictionary.Add(unitName, container.card_id);
        }

        card.hasDepth = 50;
        card.hasSortingOrder = 2;
        MyNodeList.Add(card.gameObject);
    }

    /// <summary>
    /// The request sits in the local delegate act so that the same call can be handed to
    /// PopupError.GetHandler. The select flag is true unless the id equals slot 0's, so the main
    /// card opens with OK instead of select. First throws if BaseInfo or EvoInfo is empty.
    /// </summary>
    void GetCardEvoInfo(int id)
    {
       System.Action act = null;
       act = () =>
       {
           LoadingIcon.Instance.ON();
           dataContainer.Cm.setTask(dataContainer.Con.GetCardEvoInfo(id,
            (CalreTo.LordeNo.GetCardEvoInfoResponse res) =>
            {
                LoadingIcon.Instance.OFF();
                dataContainer.Cm.finish();

                if (res.Rescode == 0)
                {
                    MyTutorialSelectUnitInfoWindow.gameObject.SetActive(true);
                    MyTutorialSelectUnitInfoWindow.Set(this, res.BaseInfo.First(), res.EvoInfo.First(), !(MySelectList[0].card_id == id));
                }
                else
                {
                    PopupError.Open();
                }
            },
            PopupError.GetHandler(act)
            ));
       };
       act();
    }

    /// <summary>
    /// Sends the selection's ids as strings, then replaces MySelectList with the server's list and
    /// redraws. The failure action puts prevList back before calling this method again, so the
    /// retry sends the same ids.
    /// </summary>
    void TutorialGachaSetDefaultUnitList()
    {
        LoadingIcon.Instance.ON();
        List<string> cardIdList = new List<string>();
        foreach (MasterCardContainer card in MySelectList)
        {
            cardIdList.Add(card.card_id.ToString());
        }

        List<MasterCardContainer> prevList = MySelectList;
        MySelectList = null;
        dataContainer.Cm.setTask(
           dataContainer.Con.TutorialGachaSetDefaultUnitList(cardIdList,
           (CalreTo.LordeNo.TutorialGachaSetDefaultUnitListResponse res) =>
           {
               LoadingIcon.Instance.OFF();
               dataContainer.Cm.finish();
               if (res.Rescode == 0)
               {
                   MySelectList = res.SelectCardList;
                   RenewMySelect();
               }
               else
               {
                   PopupError.Open();
               }
           },
           PopupError.GetHandler(() => { MySelectList = prevList; TutorialGachaSetDefaultUnitList(); })
           ));
    }

    /// <summary>
    /// On Rescode 0, the account id is stored and saved and the state becomes END. The next Update
    /// then saves the tutorial phase and loads the Tutorial scene. On any other code, prevList is
    /// restored so the player can try again.
    /// </summary>
    void TutorialRegistUser()
    {
        LoadingIcon.Instance.ON();
        List<string> cardIdList = new List<string>();
        foreach (MasterCardContainer card in MySelectList)
        {
            cardIdList.Add(card.card_id.ToString());
        }
        List<MasterCardContainer> prevList = MySelectList;
        MySelectList = null;
        dataContainer.Cm.setTask(
           dataContainer.Con.TutorialRegistUser(cardIdList, dataContainer.Devicetype, dataContainer.Deviceinfo,
           (CalreTo.LordeNo.TutorialRegistUserResponse res) =>
           {
               LoadingIcon.Instance.OFF();
               dataContainer.Cm.finish();
               if (res.Rescode == 0)
               {
                   dataContainer.AccountID = res.AccountId;
                   dataContainer.save();
                   MyState = STATE.END;
               }
               else
               {
                   MySelectList = prevList;
                   PopupError.Open();
               }
           },
           PopupError.GetHandler(() => { MySelectList = prevList; TutorialRegistUser(); })
           ));
    }
    #endregion

    #region Unity Event
    /// <summary>
    /// When dataContainer.Connecting is false, this loads the Title scene, but the rest of the
    /// method still runs.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = Global.DefaultFPS;
        MyTutorialSelectUnitInfoWindow.gameObject.SetActive(false);

        if (!dataContainer.Connecting)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        }

        MyCommentObject.SetActive(false);

        MyBackKeyAction = BACKKEY_ACTION.NONE;
    }

    void Start()
    {
        Initialize();
    }

    void Update()
    {
        if (dataContainer.Cm != null)
        {
            dataContainer.Cm.update();
        }

        // Each COMMENTn state sets the sprite and text once and moves straight to its wait state.
        // Only CommentButton leaves a wait state.
        switch (MyState)
        {
            case STATE.INIT:
                break;
            case STATE.SELECT:
                break;
            case STATE.COMMENT1:
                MyCommentObject.SetActive(true);
                MyCommentChara.spriteName = "tx_tuto_navichara";
                MyCommentLabel.text = "信頼できる英雄を得られたようでなによりです。";
                MyState = STATE.COMMENT1_WAIT;
                break;
            case STATE.COMMENT1_WAIT:
                break;
            case STATE.COMMENT2:
                MyCommentChara.spriteName = "tx_tuto_navichara";
                MyCommentLabel.text = "……貴方だけがこの世界の希望です。";
                MyState = STATE.COMMENT2_WAIT;
                break;
            case STATE.COMMENT2_WAIT:
                break;
            case STATE.COMMENT3:
                MyCommentChara.spriteName = "tx_tuto_navichara";
                MyCommentLabel.text = "この世界を……惑星を、よろしくお願いします……。";
                MyState = STATE.COMMENT3_WAIT;
                break;
            case STATE.COMMENT3_WAIT:
                break;
            case STATE.END:
                Global.Save_TutorialPhase(Global.TUTORIAL_STATE.UNIT_SELECT_END);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Tutorial");
                break;
            default:
                break;

        }
    }
    #endregion

    #region Types
    enum BACKKEY_ACTION
    {
        NONE,
        ERROR
    }

    enum STATE
    {
        INIT,
        SELECT,
        COMMENT1,
        COMMENT1_WAIT,
        COMMENT2,
        COMMENT2_WAIT,
        COMMENT3,
        COMMENT3_WAIT,
        END
    }

    /// <summary>
    /// The declaration order fixes each army's int value, which indexes MyFilterArmyOnObjects and
    /// MyFilterArmyOffObjects. Fencer is 0, lancer 1, archer 2, trooper 3, sorcerer 4 and berserker
    /// 5.
    /// </summary>
    enum FILTER_ARMY
    {
        FENCER,
        LANCER,
        ARCHER,
        TROOPER,
        SORCERER,
        BERSERKER
    }
    #endregion
}

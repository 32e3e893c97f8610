/*
 * Drives the duel event top screen. Begin hides the menu, loads the duel UI atlas from an asset
 * bundle, then requests the duel top data. When the data arrives it moves to the plain DuelMenu if
 * no event is running; otherwise it fills in the buttons, defence deck, DP button, opponents, rank
 * digits and event info, gives the atlas to any sprites lacking one, and shows the object. Begin
 * also picks a navigator voice, which IsBeginEnd plays once it is ready and End stops. Screen data
 * comes from shared dataContainer fields that the GetDuelTop request fills before its callback
 * runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class DuelEventTopMenu : MenuBaseSingleton<DuelEventTopMenu>
{
    //=============================================================================
    //=============================================================================
    GameObject MyWebViewObject = null;

	//=============================================================================
    // インスペクタ
	//=============================================================================
    [SerializeField]
    private Transform m_IconPivot;
    /// <summary>
    /// Parents for the two opponent face icons: index 0 holds the strong enemy and index 1 the
    /// other enemy, matching the order used in SetDuelOpponent.
    /// </summary>
    [SerializeField]
    private Transform[] m_DuelPivot = new Transform[2];
    /// <summary>
    /// Template defence info: SetMyDefanceDeck uses this object itself for deck slot 0 and
    /// instantiates copies of it for slots 1 to 3.
    /// </summary>
    [SerializeField]
    private DuelDefanceCardInfo m_DefanceBase;
    /// <summary>
    /// One defence info widget per deck slot, each parented under the face icon of the same index.
    /// </summary>
    private DuelDefanceCardInfo[] m_DdfanceDeckList = new DuelDefanceCardInfo[4];

    //=============================================================================
    // メンバ
    //=============================================================================
    // アイコン
    private FaceIcon[] m_MyDeckFaceIcon;
    /// <summary>
    /// Opponent face icons, created once on the first SetDuelOpponent call and reused on later
    /// Begin calls.
    /// </summary>
    private FaceIcon[] m_DuelFaceIcon;

    // ネームプレート
    private Dictionary<string, UILabel> m_Labels;
    /// <summary>
    /// Button and sprite lookups keyed by name, filled in Awake; later code reads entries such as
    /// "EditButton", "Duel1BattleButton" and "UpArrow".
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Buttons;
    private Dictionary<string, UISprite> m_Sprites;
    private int m_ChangeCnt = 0;

    /// <summary>
    /// Sum of last_hp, last_atk and last_def over the filled deck slots; it is reset and rebuilt on
    /// each SetMyDefanceDeck call.
    /// </summary>
    private int m_DefanceCombat = 0;
    private DateTime m_LockTime;
    /// <summary>
    /// Colliders of the Duel1 and Duel2 battle buttons, cached on the first SetButton call.
    /// </summary>
    private ButtonCollider[] m_DuelButton = null;
    /// <summary>
    /// Created on the first SetDuelPoint call; it also serves as the target of DuelDPRestWindow.
    /// </summary>
    private DuelDPButton m_DPButton = null;
    /// <summary>
    /// Set by DuelAtlasLoad. It stays null until the load finishes, and also if the loaded asset
    /// has no UIAtlas.
    /// </summary>
    private UIAtlas m_DuelAtlas = null;
    /// <summary>
    /// Joined with DuelUIAtlas to give the asset bundle path "Duel/Duel_eve_UI".
    /// </summary>
    private const string DuelStartDir = "Duel/";
    private const string DuelUIAtlas = "Duel_eve_UI";

    /// <summary>
    /// Id of the voice started in IsBeginEnd; -1 means no voice is being tracked.
    /// </summary>
    private int m_CheckID = -1;
    /// <summary>
    /// Becomes true once the chosen voice can be played; IsBeginEnd waits on it.
    /// </summary>
    private bool m_isVoice = false;
    private CommonAudio.VOICE m_VoiceID = CommonAudio.VOICE.NONE;



    //=============================================================================
    // メソッド
    //=============================================================================
    // シングルトンでのGetInstance
    public static DuelEventTopMenu GetInstance()
    {
		// The first call instantiates this prefab from Resources; later calls return the cached
		// instance.
		return GetInstance( "Prefabs/MyPage/Duel/DuelEventTopMenu" );
	}

    // メニューの最初の表示
    // ここはパブリック必須！
    // 別クラスからコールバック式で呼び出すため
    public override void Initialize()
    {
        // Only starts the wait icon; the real setup happens in Begin, and IsInitializeEnd reports
        // completion at once.
        WaitIcon.Go( 0.8f );
    }

    // Initializeが完了したか
    public override bool IsInitializeEnd()
    {
        return true;
    }

    public override void Begin()
    {
        // 最初に非表示にする
        gameObject.SetActive( false );
        // The menu stays hidden until the duel top response arrives and load_end activates it.
        MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.DuelEventTop );

        // 背景を変更する
        BackGroundManager.SetBG( BackGroundManager.BG.MYPAGE_COMMON );

        // ステータスバーの変更
        MenuStatusBar.GetInstance().SetMoneyJuelBar();

        // Runs after the atlas load callback, which calls it whether or not an atlas was found.
        Action load_end = () =>
            {

                //ハローページAPI
                Action<DuelGetTopResponse> duel_get_top_responce = (DuelGetTopResponse x) =>
                {
                    // is_event is false when the response carried no event info, as GetDuelTop
                    // sets; the screen then stays hidden and moves to DuelMenu.
                    if(dataContainer.DuelEvent.is_event == false)
                    {
                        MyPageTransControl.Instance.Trans("DuelMenu");
                    }
                    else
                    {
                        WaitIcon.Stop();

                        //デュエル報酬受け取り告知チェック
                        if (!(PlayerPrefs.HasKey("DuelEventNotice")))
                        {
                            // Writes the key only on the first visit, so a value already stored is
                            // left untouched.
                            PlayerPrefs.SetInt("DuelEventNotice", 1);
                            PlayerPrefs.Save();
                        }

                        // SetAtlas runs after the screen data is filled, then the object is shown,
                        // so sprites receive the atlas before they appear.
                        SetDuelData();
                        SetAtlas();
                        gameObject.SetActive(true);
                    }
                };

                // The request shows its own wait icon, fills dataContainer before calling back,
                // and its error handler repeats the request with this same callback.
                MyPageConnectAPI.GetDuelTop.Request(duel_get_top_responce);
            };

        Action init = () =>
            {
                DuelAtlasLoad(DuelStartDir + DuelUIAtlas, load_end);
            };

        // The atlas load starts here; the voice setup below runs at once and does not wait for it.
        init();

        // A new greeting voice is chosen only when arriving from another voice scene; storing
        // DUEL_TOP marks the greeting as given.
        if (dataContainer.m_VoiceScene != GameConst.DUEL_TOP)
        {
            dataContainer.m_VoiceScene = GameConst.DUEL_TOP;
            // UnityEngine.Random.Range with int arguments excludes the maximum, so this picks
            // DUEL_TOP_NAVI_1 or the next enum value.
            m_VoiceID = (CommonAudio.VOICE)UnityEngine.Random.Range((int)CommonAudio.VOICE.DUEL_TOP_NAVI_1, (int)CommonAudio.VOICE.DUEL_TOP_NAVI_1 + 2);
            if (MyPageData.m_Navi != NaviChrAudio.NavigatorCharacters.None)
            {
                // With a navigator set, the voice must be loaded first, so m_isVoice turns true
                // only in the load callback.
                NaviChrAudio.LoadVoice((int)m_VoiceID, MyPageData.m_Navi, m_VoiceID, () =>
                {
                    m_isVoice = true;
                });
            }
            else
            {
                m_isVoice = true;
            }
        }
        else
        {
            m_VoiceID = CommonAudio.VOICE.TITLE_CALL;	//ダメだったときReplayで再生されるボイスを他の画面と違うようにする
            m_isVoice = true;
        }
    }

    /// <summary>
    /// Returns false until m_isVoice is set. It then starts the voice at most once, clears the flag
    /// and returns true, so later calls return false again until the next Begin.
    /// </summary>
    public override bool IsBeginEnd()
    {
        if (m_isVoice)
        {
            if (m_VoiceID != CommonAudio.VOICE.NONE)
            {
                if (MyPageData.m_Navi != NaviChrAudio.NavigatorCharacters.None)
                {
                    // A new voice starts only when none is tracked or the tracked one has
                    // finished, so a voice that is still playing is not started a second time.
                    if (m_CheckID == -1 || NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID) == false)
                    {
                        m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, m_VoiceID);
                    }
                }
                else
                {
                    if (m_CheckID == -1 || CommonAudio.isPlayVOICE(m_CheckID) == false)
                    {
                        m_CheckID = CommonAudio.PlayVOICE(m_VoiceID);
                    }
                }
            }
            m_isVoice = false;
            return true;
        }
        return false;
    }

    // メニューの終了時
    // 特別に重い処理がなければここで済ませる
    public override void End()
    {
        base.End();

        // Stops the voice through the same path, navigator or common audio, that IsBeginEnd used.
        // m_CheckID is reset only when a playing voice was stopped.
        if (MyPageData.m_Navi == NaviChrAudio.NavigatorCharacters.None)
        {
            if (m_CheckID != -1 && CommonAudio.isPlayVOICE(m_CheckID) == true)
            {
                CommonAudio.StopVOICE(m_CheckID);
                m_CheckID = -1;
            }
        }
        else
        {
            if (m_CheckID != -1 && NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID) == true)
            {
                NaviChrAudio.StopVOICE(MyPageData.m_Navi);
                m_CheckID = -1;
            }
        }

        gameObject.SetActive( false );
    }

    // メニューが切り替わるときにMainMenuから呼ばれる
    // 前の画面に戻るときに呼ばれる
    public override bool Prev()
    {
        // A back press first closes an open web view. Otherwise it goes back only when no popup is
        // open, and it returns false and does nothing while popups are open.
        if (MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }
        if (!PopupCheck())
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }
        return false;
    }

	// 現在のすべてのポップアップ数を取得
	private bool PopupCheck()
	{
		// True when PopupBase counts at least one open popup.
		if( PopupBase.PopupBaseTotal() > 0 ){
			return true;
		}
		return false;
	}

    //=============================================================================
    // 初期化
    //=============================================================================

    // 起動時の初期化
    protected override void Awake()
    {
        base.Awake();
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, true);
        m_Buttons = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, true);
        // Kept hidden until Begin has loaded the data.
        gameObject.SetActive( false );
    }

    private void SetDuelData()
    {
        // SetButton must run first because it caches m_DuelButton, which SetDuelButton needs. The
        // DP rest action it may assign uses m_DPButton, which SetDuelPoint creates later in this
        // sequence, before any tap can call it.
        SetButton();
        SetWebButton();
        SetMyDefanceDeck();
        SetDuelPoint();
        SetDuelOpponent();
        SetMyRanking();
        SetEventData();
        // Written last because SetMyDefanceDeck computes m_DefanceCombat.
        m_Labels["MyCombatNum"].text = m_DefanceCombat.ToString();
    }

    private void SetButton()
    {
        // Opens the party formation menu for the deck number used as the duel deck.
        m_Buttons["EditButton"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("PartyFormationMenu",dataContainer.UserBase.duel_deck_no);
            };

        // Built only once, since the button components stay in place between Begin calls.
        if(m_DuelButton == null)
        {
            m_DuelButton = new ButtonCollider[2];
            for(int i=0; i<2; i++)
            {
                m_DuelButton[i] = m_Buttons["Duel" + (i + 1) + "BattleButton"].GetComponent<ButtonCollider>();
            }
        }
        SetDuelButton();

        m_Buttons["HistoryButton"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("DuelHistoryMenu");
            };

        m_Buttons["RankingButton"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                CombatRankingWindow.DuelOpen();
            };

        m_Buttons["TicketButton"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("DuelEventTradeMenu");
            };

    }

    /// <summary>
    /// With DP above 0, each battle button stores its opponent in DuelSelectUser and its index in
    /// DuelSelectIdx (0 strong, 1 other) and then moves to the confirmation menu. With 0 DP, both
    /// buttons open the DP rest window instead. The DP button calls this again when DP changes.
    /// </summary>
    private void SetDuelButton()
    {
        if(dataContainer.DuelTopSelf.dp > 0)
        {
            m_Buttons["Duel1BattleButton"].m_Action = () =>
                {
                    dataContainer.DuelSelectUser = dataContainer.DuelTopMatching.strong_enemy_list[0];
                    dataContainer.DuelSelectIdx = 0;
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("DuelMenuConfirmation" ,0);
                };
            m_Buttons["Duel2BattleButton"].m_Action = () =>
                {
                    dataContainer.DuelSelectUser = dataContainer.DuelTopMatching.other_enemy_list[0];
                    dataContainer.DuelSelectIdx = 1;
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("DuelMenuConfirmation" ,0);
                };
            for(int i=0; i<2; i++)
            {
                // Both buttons are enabled here, but the null checks below run afterwards, so a
                // slot with no opponent ends up disabled. With 0 DP the buttons keep whatever
                // enabled state they had before.
                m_DuelButton[i].Set(true);
            }
        }
        else
        {
            for(int i=0; i<2; i++)
            {
                m_Buttons["Duel" + (i + 1) + "BattleButton"].m_Action = DuelDPRestWindow;
            }
        }

        if(dataContainer.DuelTopMatching.strong_enemy_list[0] == null)
        {
            m_DuelButton[0].Set(false);
        }
        if(dataContainer.DuelTopMatching.other_enemy_list[0] == null)
        {
            m_DuelButton[1].Set(false);
        }
    }

    /// <summary>
    /// On the first call it builds four face icons under m_IconPivot, each carrying one defence
    /// info widget. On every call it refreshes the icons from the four slots of the duel deck.
    /// </summary>
    private void SetMyDefanceDeck()
    {
        if(m_MyDeckFaceIcon == null)
        {
            m_MyDeckFaceIcon = new FaceIcon[4];
            var defance_info_base = m_DefanceBase;

            for (int i = 0; i < 4; ++i)
            {
                m_MyDeckFaceIcon[i] = FaceIcon.GetInstance( m_IconPivot );
                m_MyDeckFaceIcon[i].transform.localScale = Vector3.one;
                m_MyDeckFaceIcon[i].transform.localPosition = Vector3.zero;
                m_MyDeckFaceIcon[i].m_Depth = 2;

                // Slot 0 uses the inspector template itself, while slots 1 to 3 get instantiated
                // copies of it.
                if(i == 0)
                {
                    defance_info_base.transform.parent = m_MyDeckFaceIcon[i].transform;
                    defance_info_base.transform.localPosition = Vector3.zero;
                    defance_info_base.transform.localScale = Vector3.one;
                    m_DdfanceDeckList[i] = defance_info_base;
                }
                else
                {
                    var defance_info = GameObject.Instantiate(defance_info_base);

                    defance_info.transform.parent = m_MyDeckFaceIcon[i].transform;
                    defance_info.transform.localPosition = Vector3.zero;
                    defance_info.transform.localScale = Vector3.one;
                    m_DdfanceDeckList[i] = defance_info;
                }
            }

            // UIGrid lays out the four newly created icons.
            m_IconPivot.GetComponent<UIGrid>().Reposition();
        }

        m_DefanceCombat = 0;
        // Slots 0 to 3 of the deck numbered duel_deck_no.
        var deck_list = new SupportDeckContainer[]{ dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 0),
            dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 1),
            dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 2),
            dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 3) };

        for(int i=0; i<4; i++)
        {
            if(deck_list[i] == null)
            {
                // An empty slot gets a blank icon, and its defence info is hidden.
                m_MyDeckFaceIcon[i].Set(0, 0, 0, 0, -1);
                m_DdfanceDeckList[i].gameObject.SetActive(false);
            }
            else
            {
                // Example: two filled slots with 100/50/30 and 80/40/20 give a total of 180 + 140
                // = 320.
                m_DefanceCombat += deck_list[i].card_param.last_hp + deck_list[i].card_param.last_atk + deck_list[i].card_param.last_def;

                m_MyDeckFaceIcon[i].Set(deck_list[i].card_param.cardno,
                    deck_list[i].card_param.elementType,
                    deck_list[i].card_param.army_type,
                    deck_list[i].card_param.upgrade_level);

                // The final argument is true only for slot 0.
                m_DdfanceDeckList[i].Set(deck_list[i].card_param.level,
                    deck_list[i].card_param.rarity,
                    (i == 0) );

            }
        }
    }

    /// <summary>
    /// The first call creates and positions the DP button and wires it up. Every call then
    /// refreshes it with the current DuelTopSelf and the time DP was last fetched.
    /// </summary>
    private void SetDuelPoint()
    {
        if(m_DPButton == null)
        {
            m_DPButton = DuelDPButton.GetInstance(transform);
            m_DPButton.transform.localPosition = new Vector3(-45f, 158f, 0f);
            m_DPButton.Set( dataContainer.DuelTopSelf, m_DuelAtlas, dataContainer.DPLastGetTime);
            m_DPButton.DPFreeRestPosScale(new Vector3(15f, 32f, 0f), Vector3.one, -1);
            m_DPButton.NextFreeFramePosScale( new Vector3(0f, 35f, 0f) );
            m_DPButton.InfoFramePos(new Vector3(-2f, -32f, 0f));
            m_DPButton.GetComponent<UIButtonScale>().pressed = new Vector3(0.9f, 0.9f, 1f);

            // When DP changes, the battle button actions are rebuilt; for example, going from 0 DP
            // to 1 replaces the rest window action with the battle action.
            m_DPButton.m_DPUpdateAction = SetDuelButton;
            m_DPButton.UpdateView(false);
        }
        m_DPButton.Set( dataContainer.DuelTopSelf, m_DuelAtlas, dataContainer.DPLastGetTime);
    }

    /// <summary>
    /// Shows the rank as up to five digit sprites keyed "10000", "1000", "100", "10" and "1", with
    /// leading zeros hidden.
    /// </summary>
    private void SetMyRanking()
    {
        var rank = dataContainer.DuelTopSelf.rank;
        // Ranks above 99999 are clamped so they fit in five digits.
        if(rank > 99999){ rank = 99999; }

        int num = 10000;
        bool is_on = false;
        for(int i=0; i<5; i++)
        {
            // Example for rank 305: the 10000 and 1000 digits are 0 and hidden. The 100 digit
            // shows 3, the 10 digit shows 0 because a nonzero digit has already appeared, and the
            // 1 digit shows 5. A rank of 0 hides every digit.
            var on_num = (rank / num) % 10;
            if(on_num > 0)
            {
                m_Sprites[num.ToString()].spriteName = "tx_d_rank_suji_" + on_num;
                is_on = true;
            }
            else
            {
                if(is_on)
                {
                    m_Sprites[num.ToString()].spriteName = "tx_d_rank_suji_0";
                }
            }
            m_Sprites[num.ToString()].gameObject.SetActive(is_on);
            num /= 10;
        }
    }

    private void SetAtlas()
    {
        // Only sprites that have no atlas receive the duel atlas. If the load failed, they receive
        // null.
        foreach (var sprite in m_Sprites.Values) {
            if (sprite.atlas == null) {
                sprite.atlas = m_DuelAtlas;
            }
        }
    }

    private void DuelAtlasLoad(string path, Action loadend)
    {
        // Cleared first so that a failed load leaves null rather than an atlas from an earlier
        // visit.
        m_DuelAtlas = null;
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, (asset) => {
            // Skips reading the asset if this menu was destroyed during the load; loadend is still
            // called either way.
            if (this != null && gameObject != null)
            {
                Debug.Log("Load DuelAtlas");
                GameObject ob = asset as GameObject;
                if (ob != null) {
                    m_DuelAtlas = ob.GetComponent<UIAtlas>();
                    // Falls back to a child object when the root of the asset has no UIAtlas.
                    if (m_DuelAtlas == null){
                        m_DuelAtlas = ob.GetComponentInChildren<UIAtlas>();
                    }
                }
            }
            loadend();
        },false,true);
    }

    /// <summary>
    /// Relies on m_DPButton, which SetDuelPoint creates during SetDuelData.
    /// </summary>
    private void DuelDPRestWindow()
    {
        m_DPButton.DuelDPRestWindow();
    }

    /// <summary>
    /// Only the first entry of each enemy list is shown. A null entry gets an empty name, "-" as
    /// its combat value, and a blank icon.
    /// </summary>
    private void SetDuelOpponent()
    {
        var opponent_list = new DuelTopEnemyContainer[]{ dataContainer.DuelTopMatching.strong_enemy_list[0],
            dataContainer.DuelTopMatching.other_enemy_list[0] };

        if(m_DuelFaceIcon == null)
        {
            m_DuelFaceIcon = new FaceIcon[2];
            for(int i=0; i<2; i++)
            {
                // Depth 15 and the opponent's pivot are applied once, when the icons are first
                // created.
                m_DuelFaceIcon[i] = FaceIcon.GetInstance( m_DuelPivot[i] );
                m_DuelFaceIcon[i].transform.localScale = Vector3.one;
                m_DuelFaceIcon[i].transform.localPosition = Vector3.zero;
                m_DuelFaceIcon[i].m_Depth = 15;
            }
        }

        for(int i=0; i<2; i++)
        {
            var name_label = "Duel" + (i + 1);

            if(opponent_list[i] != null)
            {
                //ネームプレート
                m_Labels[name_label + "Name"].text = opponent_list[i].name;
                m_Labels[name_label + "CombatNum"].text = opponent_list[i].deck_total_status.ToString();

                m_DuelFaceIcon[i].Set( opponent_list[i].leader_card_id,
                    opponent_list[i].elementType,
                    opponent_list[i].army_type,
                    opponent_list[i].upgrade_level,
                    -1,
                    false );

                // The opponent icon's collider is turned off, so the icon does not react to taps.
                m_DuelFaceIcon[i].GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                //ネームプレート
                m_Labels[name_label + "Name"].text = String.Empty;
                m_Labels[name_label + "CombatNum"].text = "-";
                m_DuelFaceIcon[i].Set(-1, 0, 0, 0, -1);
            }
        }
    }

    private void SetEventData()
    {
        m_Labels["NowPoint"].text = dataContainer.DuelEvent.point.ToString();

        // Values above 0 are shown as a percentage with an arrow; 0 or less shows "なし" and hides
        // the arrow.
        if(dataContainer.DuelEvent.up_element_value > 0f)
        {
            m_Labels["UpNum"].text = dataContainer.DuelEvent.up_element_value + "%";
            m_Sprites["UpArrow"].gameObject.SetActive(true);
        }
        else
        {
            m_Labels["UpNum"].text = "なし";
            m_Sprites["UpArrow"].gameObject.SetActive(false);
        }

        if(dataContainer.DuelEvent.down_element_value > 0f)
        {
            m_Labels["DownNum"].text = dataContainer.DuelEvent.down_element_value + "%";
            m_Sprites["DownArrow"].gameObject.SetActive(true);
        }
        else
        {
            m_Labels["DownNum"].text = "なし";
            m_Sprites["DownArrow"].gameObject.SetActive(false);
        }

        m_Labels["Time"].text = dataContainer.DuelEvent.date_info;

        // Maps element types 0 to 4 to sprite name suffixes. A negative type gives the bare
        // "tx_d_icon", and a type above 4 throws IndexOutOfRangeException.
        string[] element_rep = new string[]{"rd", "bl", "gr", "ye", "pu"};
        if(dataContainer.DuelEvent.up_element_type >= 0)
        {
            m_Sprites["UpElement"].spriteName = "tx_d_icon" + element_rep[dataContainer.DuelEvent.up_element_type];
        }
        else
        {
            m_Sprites["UpElement"].spriteName = "tx_d_icon";
        }

        if(dataContainer.DuelEvent.down_element_type >= 0)
        {
            m_Sprites["DownElement"].spriteName = "tx_d_icon" + element_rep[dataContainer.DuelEvent.down_element_type];
        }
        else
        {
            m_Sprites["DownElement"].spriteName = "tx_d_icon";
        }

        // Reward windows open only when the event has a reward list. If the defence result popup
        // is shown, they open after it; otherwise they open right away.
        Action present = () =>
        {
            if(dataContainer.DuelEvent.get_reward_list != null)
            {
                OpenPresentWindows();
            }
        };

        if(dataContainer.DuelEvent.is_def_popup == true)
        {
            DuelEventDefenceResult.Open(m_DuelAtlas, present);
        }
        else
        {
            present();
        }
    }

    /// <summary>
    /// Sets the button to open the help page popup when the current page has one. Otherwise it
    /// opens a full-screen web view at InfoURL plus _url, with "&amp;page=" and _page added, and
    /// keeps it in MyWebViewObject until its close callback clears it.
    /// </summary>
    private void SetWebView(string _button, string _url, string _title, int _page = 0)
    {
        m_Buttons[_button].m_Action = () =>
            {
                if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
                {
                    HelpPagePopup hp = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
                    hp.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode + _title);
                }
                else
                {
                    MyWebViewObject = Global.CreateWebViewObject();
                    MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                        new WebViewPopup.InitialState().Set(
                            _title,
                            dataContainer.InfoURL + _url,
                            () =>
                            {
                                MyWebViewObject = null;
                            }).SetURLParameter(
                            "&page=" + _page).SetReceiver(
                            (string link) => {
                                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                                // The web view closes only when ChangeMenu reports that it
                                // switched to the tapped link's menu.
                                if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                                {
                                    MyWebViewObject.GetComponent<WebViewPopup>().Close();
                                }
                            }
                        ).SetFullMode(
                            new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0)
                        ).SetFullModeAction(
                            new WebViewPopup.InitialState.FullModeAction(
                                () =>
                                {
                                    // The main menu root is hidden while the full-screen view is
                                    // open and shown again when it leaves full mode.
                                    Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                                },
                                () =>
                                {
                                    Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                                }
                            )
                        )
                    );
                }
            };
    }

    private void OpenPresentWindows()
    {
        // Works on a copy, so removing entries does not change the list in dataContainer.
        var present_list = new List<DuelEventPointRewardContainer>(dataContainer.DuelEvent.get_reward_list);

        OpenPresentWindow(present_list);
    }

    /// <summary>
    /// Shows one reward window at a time. Closing a window removes the head of the list and opens
    /// the next, and an empty list ends the chain; for example, three rewards give three windows in
    /// a row.
    /// </summary>
    private void OpenPresentWindow(List<DuelEventPointRewardContainer> list)
    {
        if(list.Count == 0)
        {
            return;
        }

        Action open = null;
        open = () =>
        {
            list.RemoveAt(0);
            OpenPresentWindow(list);
        };

        var param = new ItemIcon.Param(list[0].present);

        // The bracketed hex codes and [-] are NGUI color tags: the point value is shown in red,
        // and the rest in another color.
        var message = "[FF0000]" + list[0].point + "[-][320703]ポイント達成報酬が\nプレゼントボックスに贈られました。[-]";

        var firstname = "[320703]" + list[0].present.name + "[-]";
        // The amount and unit are added only when the present has a unit name.
        if(string.IsNullOrEmpty(list[0].present.unit_name) == false)
        {
            firstname += "[320703]×" + list[0].present.amount + list[0].present.unit_name + "[-]";
        }
        QuestPresentWindow.Open(message,
            firstname,
            param,
            open);
    }

    private void SetWebButton()
    {
        // The rule and reward buttons open the same page; only the page parameter differs, 0 or 1.
        SetWebView("RuleButton", "webview_html/event/duel_event_info.php", "イベント詳細", 0);
        SetWebView("RewardButton", "webview_html/event/duel_event_info.php", "報酬リスト", 1);
        SetWebView("RankingButton", "webview_html/event/duel_event_ranking.php", "ランキング", 0);
    }

    /// <summary>
    /// Opens a full-screen web view with a fixed title; tapping any link in it just closes it.
    /// </summary>
    private void _WebView(string url)
    {
        MyWebViewObject = Global.CreateWebViewObject();
        MyWebViewObject.GetComponent<WebViewPopup>().Opening(
            new WebViewPopup.InitialState().Set(
            "デュエルキャンペーン",
            dataContainer.InfoURL + url,
            () =>
            {
                MyWebViewObject = null;
            }).SetReceiver(
            (string link) => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyWebViewObject.GetComponent<WebViewPopup>().Close();
            }
            ).SetFullMode(
                new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0)
            ).SetFullModeAction(
                new WebViewPopup.InitialState.FullModeAction(
                    () =>
                    {
                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                    },
                    () =>
                    {
                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                    }
                )
            )
        );
    }
}

/*
 * Fills an opponent's status popup from a BaseEnemyStatus built from either duel or tower server
 * data, and wires its buttons. Awake collects the window's labels and buttons into dictionaries
 * and hides the window. A subclass then sets m_Type, m_Defence and m_UnitWindowIdx and calls
 * SetOpponentInfo or SetEventOpponentInfo, which read those fields while filling the face icon,
 * four reused card slots and the labels. Tapping a card opens a small name window placed over that
 * card's slot. In duel mode the guild button calls GetClanData, which fetches the guild and opens
 * its detail window; on a failed request RankingError offers a retry that reruns the same request.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;


public class BaseOpponentStatusWindow : PopupStackable
{

    /// <summary>
    /// 敵リーダー
    /// </summary>
    private BaseEnemyStatus EnemyData;

    /// <summary>
    /// リーダーアイコン
    /// </summary>
    [SerializeField]
    private Transform m_FaceIconPivot;
    /// <summary>
    /// Created on the first fill and re-set, not recreated, on later fills of the same window.
    /// </summary>
    protected FaceIcon m_FaceIcon;

    /// <summary>
    /// デッキ
    /// </summary>
    [SerializeField]
    protected Transform m_DeckPivot;
    /// <summary>
    /// Four card slots under m_DeckPivot, indexed by each card's pos (0 to 3) rather than by its
    /// order in the enemy's list.
    /// </summary>
    private DuelCardSmall[] m_Deck;

    /// <summary>
    /// ラベル
    /// </summary>
    private Dictionary<string, UILabel> m_Labels;
    /// <summary>
    /// ボタン
    /// </summary>
    protected Dictionary<string, OnClickCallAction> m_Buttons;

    /// <summary>
    /// Set to this in Awake; the guild-window tap handlers close this window through it.
    /// </summary>
    private BaseOpponentStatusWindow m_BaseStatusWindow;

    /// <summary>
    /// Local position of the name window over slot 0; each slot further right adds OFFSET_WINDOW_X
    /// to x while y stays 58.
    /// </summary>
    private readonly Vector3 m_BaseUnitNameWindow = new Vector3(-131, 58, 0);
    const int OFFSET_WINDOW_X = 137;

    [SerializeField]
    protected GameObject m_UnitNameWindow;
    [SerializeField]
    UILabel m_UnitName;
    [SerializeField]
    UILabel m_UnitNameF;
    /// <summary>
    /// Index into the enemy's card list of the card whose name the name window shows;
    /// DuelEventStatusInfoWindow sets it to -1, which matches no card.
    /// </summary>
    protected int m_UnitWindowIdx;

    /// <summary>
    /// カードの説明ダイアログを閉じるアクション
    /// </summary>
    System.Action m_CloseAction;

    /// <summary>
    /// 防衛,攻撃デッキ
    /// </summary>
    protected int m_Defence;

    /// <summary>
    /// ウィンドウタイプ
    /// </summary>
    protected eType m_Type;

    /// <summary>
    /// Chooses which array a fill reads, card_param for Duel and deck_list for Tower, and which
    /// extra labels and buttons get set.
    /// </summary>
    protected enum eType
    {
        Duel,
        Tower
    }

    /// <summary>
    /// ギルド、ユーザーの必要な情報を乗せたクラス
    /// </summary>
    public class BaseEnemyStatus
    {
        public long user_id;
        public int duel_rank;
        public int duel_max_rank;
        public int user_rank;
        public string name;
        public long clan_id;
        public string clan_name;
        public int leader_card_id;
        public int army_type         ;
        public int elementType;
        public int deck_id;
        public int deck_total_status;
        public int upgrade_level;
        /// <summary>
        /// Only the duel constructor fills card_param and only the tower constructor fills
        /// deck_list; the other stays null, so m_Type must match the source the status was built
        /// from.
        /// </summary>
        public LitJson.CalreTo.DuelTopDeckContainer[] card_param;

        public LitJson.CalreTo.TowerDeckContainer[] deck_list;

        public BaseEnemyStatus(DuelTopEnemyContainer _duel)
        {
            user_id = _duel.user_id;
            duel_rank = _duel.duel_rank;
            duel_max_rank = _duel.duel_max_rank;
            user_rank = _duel.user_rank;
            name = _duel.name;
            clan_id = _duel.clan_id;
            clan_name = _duel.clan_name;
            leader_card_id = _duel.leader_card_id;
            army_type = _duel.army_type;
            elementType = _duel.elementType;
            deck_id = _duel.deck_id;
            deck_total_status = _duel.deck_total_status;
            upgrade_level = _duel.upgrade_level;
            card_param = _duel.card_param;
        }

        /// <summary>
        /// Tower data carries no ranks or guild, so those fields keep their defaults (0 or null)
        /// and card_param stays null.
        /// </summary>
        public BaseEnemyStatus(TowerEnemyContainer _tower)
        {
            user_id = _tower.user_id;
            name = _tower.name;
            deck_total_status = _tower.total_status;
            leader_card_id = _tower.leader_card_id;
            army_type = _tower.army_type;
            elementType = _tower.element_type;
            deck_list = _tower.deck_list;
            upgrade_level = _tower.upgrade_level;
        }
        
    }


    // Use this for initialization
    void Awake()
    {
        // Both dictionaries are built once here and later read by fixed keys such as NameLabel or
        // CloseButton; a key that is not present throws KeyNotFoundException when a fill runs.
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);

        m_Buttons = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

        m_BaseStatusWindow = this;

        // カードの説明ダイアログを閉じるアクションを作成
        m_CloseAction = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            close();
        };

        // Stays hidden until a subclass fills it and activates it again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 端末の戻るボタンが押されたら閉じる
    /// </summary>    
    void EscapeKeyAction()
    {
        // Only Android and the two editors react to Escape; every other platform returns here at
        // once.
        if (Application.platform != RuntimePlatform.Android
            && Application.platform != RuntimePlatform.WindowsEditor
            && Application.platform != RuntimePlatform.OSXEditor
            ) { return; }

        // Escape is ignored while WaitIcon reports it is moving, so the window cannot be closed
        // from the keyboard at that time.
        if(WaitIcon.IsMoving()) { return; }

        // GetKeyUp is true only on the frame the key is released, so a held key closes the window
        // once.
        if(!Input.GetKeyUp(KeyCode.Escape)) { return; }

        m_CloseAction();
    }


    // Update is called once per frame
    void Update()
    {
        // Polled every frame because the back key is read through Input rather than delivered as
        // an event.
        EscapeKeyAction();
    }

    /// <summary>
    /// デュエル・タワーなり情報をセットする
    /// </summary>
    protected void SetOpponentInfo(BaseEnemyStatus _enemy)
    {
        //ここからはデュエルならデュエルの情報１・２・３が入る
        //タワーならタワーの段別情報が入る
        if (m_FaceIcon == null)
        {
            // GetInstance runs only on the first fill; later fills re-set the same icon.
            m_FaceIcon = FaceIcon.GetInstance(m_FaceIconPivot);
        }
        //顔アイコンを作成
        m_FaceIcon.Set(_enemy.leader_card_id, _enemy.elementType, _enemy.army_type, _enemy.upgrade_level);
        //アイコンタップで消しておく
        if(m_Type == eType.Duel)
        {
            // Bound only in Duel mode; user_id is captured now, and a tap closes this window
            // before moving to that player's profile.
            m_FaceIcon.Click = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                close();
                MyPageTransControl.Instance.Trans("GvGRankingOtherProfile", new MyPageTransControl.GVG_RANKING_INFO(_enemy.user_id));

            };
        }

        //タッチした時に下に出てくるウィンドウ
        m_UnitNameWindow.SetActive(false);
        // Each fill hides the name window and rebinds its close button.
        m_Buttons["UnitNameClose"].m_Action = () => {
            m_UnitNameWindow.SetActive(false);
        };

        //デッキを作成
        if (m_Deck == null)
        {
            // The four slots are made only on the first fill and kept for every later one.
            m_Deck = new DuelCardSmall[4];

            for (int i = 0; i < 4; i++)
            {
                m_Deck[i] = DuelCardSmall.GetInstance(m_DeckPivot);
                //一回隠す
                m_Deck[i].Hide(null);
            }
        }
        //リーダーを先頭にソートしたものから順に外見を作る

        int lp=(m_Type==eType.Duel)? _enemy.card_param.Length:_enemy.deck_list.Length;
        
        // Every slot is hidden first, so only the cards drawn below stay visible.
        for (int i = 0; i < m_Deck.Length; i++)
        {
            m_Deck[i].Hide(null);
        }

        // A pos past the last slot would run past m_Deck.
        for (int Idx = 0; Idx < lp; Idx++)//Idx
        {

            //クロージャ対策
            int idx = Idx;
            //クリックアクションはどっちも共通
            System.Action action = () =>
            {
                // The card is looked up again at tap time from the captured _enemy and idx, using
                // m_Type as it is when tapped.
                LitJson.CalreTo.UserDetailCardContainer Card_cont = (m_Type == eType.Duel) ? _enemy.card_param[idx].card : _enemy.deck_list[idx].card_param;

                if (Card_cont == null)
                {
                    return;//こうしないとNULLエラーが出る
                }

                //開いてなかったら開いてくれる
                if (m_UnitNameWindow.activeSelf == false || m_UnitWindowIdx != idx)
                {
                    m_UnitNameWindow.SetActive(true);

                    m_UnitName.text = Card_cont.card_name;

                    m_UnitNameF.text = Card_cont.name_f;

                    int posno = (m_Type == eType.Duel) ? _enemy.card_param[idx].pos : _enemy.deck_list[idx].pos;
                    // Example: pos 0 puts the window at x = -131, pos 3 at -131 + 3 × 137 = 280.
                    m_UnitNameWindow.transform.localPosition = m_BaseUnitNameWindow + new Vector3(OFFSET_WINDOW_X * posno, 0, 0);

                    // Recorded so a second tap on the same card while the window is open skips the
                    // rewrite and leaves the window as it is.
                    m_UnitWindowIdx = idx;
                }
            };

            int PosNum = (m_Type == eType.Duel) ? _enemy.card_param[Idx].pos : _enemy.deck_list[Idx].pos;
            // A pos of -1 marks an entry with no slot; it gets no card and no tap action.
            if (PosNum == -1) { continue; }

            LitJson.CalreTo.UserDetailCardContainer view = (m_Type == eType.Duel) ? _enemy.card_param[idx].card : _enemy.deck_list[idx].card_param;
            bool is_dead = false;
            if (m_Type == eType.Tower)
            {
                // Only tower cards can be shown dead, when hp is 0 or below; duel cards always
                // pass false.
                is_dead = (_enemy.deck_list[Idx].hp <= 0);
            }
            // The third argument is true only for the first list entry, whichever slot its pos
            // picks; if that entry's pos is -1, no slot gets it.
            m_Deck[PosNum].ViewUnit(view, action, (Idx == 0), is_dead);
        }

        //アカウント名
        m_Labels["NameLabel"].text = _enemy.name;
        //デッキ合計
        m_Labels["CombatNum"].text = _enemy.deck_total_status.ToString();
        //ターゲットがユーザーなら特別な情報を表示。ギルドならランキング情報のみ表示
        if (m_Type == eType.Duel)
        {
            //ユーザーランク表示
            m_Labels["RankLabel"].text = _enemy.user_rank.ToString();
            //デュエルランク
            m_Labels["MyRanking"].text = _enemy.duel_rank + "位";
            //デュエル最大ランク
            m_Labels["MaxRanking"].text = _enemy.duel_max_rank + "位";

            //所属ギルドがあれば
            if (_enemy.clan_id > 0)
            {
                // A clan_id above 0 means the player belongs to a guild, so the button is shown
                // and bound.
                m_Buttons["ClanButton"].gameObject.SetActive(true);
                //ギルドボタンにギルド情報を開くメソッドをセット
                m_Buttons["ClanButton"].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // The guild is fetched only when the button is tapped, using the id captured
                    // at fill time.
                    GetClanData((int)_enemy.clan_id);
                };
                //ギルド名を表示
                m_Labels["ClanName"].text = _enemy.clan_name;
            }
            else
            {
                //所属ギルドがなければボタンを無効にしておく
                m_Buttons["ClanButton"].gameObject.SetActive(false);
                //ギルドがない旨を表示する
                m_Labels["ClanName"].text = "未所属";
            }
            //デフォルトならば
            m_Labels["DeckLabel"].text = (m_Defence == 0)? "対戦者のデュエル防衛デッキ" : "対戦者のデュエル攻撃デッキ";
        }
        else if (m_Type == eType.Tower)
        {
            //協力ボタンにメニューを開くトランザクションをセット
            m_Buttons["YesButton"].m_Action = () => {
                // Tower only: the button closes this window and then moves to the tower menu
                // confirmation screen with no data.
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                close();
                MyPageTransControl.Instance.Trans("TowerMenuConfirmation", null);
            };

        }


        //閉じるボタンに自分自身を閉じるメソッドをセット        
        m_Buttons["CloseButton"].m_Action = m_CloseAction;

    }

    /// <summary>
    /// デュエルでトップ画面から開く時に呼ばれる
    /// </summary>
    protected void SetEventOpponentInfo(BaseEnemyStatus _enemy)
    {


        //ここからはデュエルならデュエルの情報１・２・３が入る
        //タワーならタワーの段別情報が入る
        if (m_FaceIcon == null)
        {
            // Same steps as SetOpponentInfo for the icon, name window and cards, but the icon gets
            // no tap handler here and no rank, guild, deck-type or tower-button labels are set;
            // m_Type still picks the card array.
            m_FaceIcon = FaceIcon.GetInstance(m_FaceIconPivot);
        }
        //顔アイコンを作成
        m_FaceIcon.Set(_enemy.leader_card_id, _enemy.elementType, _enemy.army_type, _enemy.upgrade_level);

        //タッチした時に下に出てくるウィンドウ
        m_UnitNameWindow.SetActive(false);
        m_Buttons["UnitNameClose"].m_Action = () => {
            m_UnitNameWindow.SetActive(false);
        };

        //デッキを作成
        if (m_Deck == null)
        {
            m_Deck = new DuelCardSmall[4];

            for (int i = 0; i < 4; i++)
            {
                m_Deck[i] = DuelCardSmall.GetInstance(m_DeckPivot);
                //一回隠す
                m_Deck[i].Hide(null);
            }
        }
        //リーダーを先頭にソートしたものから順に外見を作る

        int lp=(m_Type==eType.Duel)? _enemy.card_param.Length:_enemy.deck_list.Length;
        
        for (int i = 0; i < m_Deck.Length; i++)
        {
            m_Deck[i].Hide(null);
        }

        for (int Idx = 0; Idx < lp; Idx++)//Idx
        {

            //クロージャ対策
            int idx = Idx;
            //クリックアクションはどっちも共通
            System.Action action = () =>
            {
                LitJson.CalreTo.UserDetailCardContainer Card_cont = (m_Type == eType.Duel) ? _enemy.card_param[idx].card : _enemy.deck_list[idx].card_param;

                if (Card_cont == null)
                {
                    return;//こうしないとNULLエラーが出る
                }

                //開いてなかったら開いてくれる
                if (m_UnitNameWindow.activeSelf == false || m_UnitWindowIdx != idx)
                {
                    m_UnitNameWindow.SetActive(true);

                    m_UnitName.text = Card_cont.card_name;

                    m_UnitNameF.text = Card_cont.name_f;

                    int posno = (m_Type == eType.Duel) ? _enemy.card_param[idx].pos : _enemy.deck_list[idx].pos;
                    m_UnitNameWindow.transform.localPosition = m_BaseUnitNameWindow + new Vector3(OFFSET_WINDOW_X * posno, 0, 0);

                    m_UnitWindowIdx = idx;
                }
            };

            int PosNum = (m_Type == eType.Duel) ? _enemy.card_param[Idx].pos : _enemy.deck_list[Idx].pos;
            if (PosNum == -1) { continue; }

            LitJson.CalreTo.UserDetailCardContainer view = (m_Type == eType.Duel) ? _enemy.card_param[idx].card : _enemy.deck_list[idx].card_param;
            bool is_dead = false;
            if (m_Type == eType.Tower)
            {
                is_dead = (_enemy.deck_list[Idx].hp <= 0);
            }
            // As in SetOpponentInfo, the first list entry is flagged as leader, and only tower
            // entries with hp 0 or below are shown dead.
            m_Deck[PosNum].ViewUnit(view, action, (Idx == 0), is_dead);
        }

        //アカウント名
        m_Labels["NameLabel"].text = _enemy.name;
        //デッキ合計
        m_Labels["CombatNum"].text = _enemy.deck_total_status.ToString();

        //閉じるボタンに自分自身を閉じるメソッドをセット        
        m_Buttons["CloseButton"].m_Action = m_CloseAction;

    }

    /// <summary>
    /// ギルド情報を開く際にギルドデータを取得しておく
    /// </summary>
    /// <param name="_clanId"></param>
    private void GetClanData(int _clanId)
    {
        int id = _clanId;

        // Declared before it is assigned so the lambda can pass itself to RankingError; a retry
        // reruns the whole request, wait icon included.
        System.Action act = null;

        //エラーもあるので外部メソッドにしておく
        act = () =>
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetClanInfo(id, (GvgClanRes) =>
            {
                // The task is finished and the wait icon stopped before the result is checked, so
                // both also happen when the guild is gone.
                dataContainer.Cm.finish();
                WaitIcon.Stop();

                // An empty ClanInfo list is treated as a disbanded guild; otherwise only the first
                // entry is used.
                if (GvgClanRes.ClanInfo.Count == 0)
                {
                    new PopupMessage.Builder().setTitle("確認").setText("ギルドが解散されている為\n表示することができません。")
                        .addButton(PopupButton.typeClose, null)
                        .open();
                    return;
                }
                var clan_data = GvgClanRes.ClanInfo[0];

                //ギルドメンバータップ時のアクション
                System.Action<long> member_act = ((long guild_id) =>
                {
                    // Each handler moves to its screen first and then closes this status window
                    // through m_BaseStatusWindow.
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("GvGRankingOtherMemberMenuID",
                            new MyPageTransControl.GVG_RANKING_INFO(guild_id));

                    //ランキングウィンドウを閉じる
                    m_BaseStatusWindow.close();
                });

                //リーダーの顔をタップしたときのアクション
                System.Action<long> face_click = ((long leader_user_id) =>
                {

                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    // The leader gets the own-profile screen when the id equals the user id in
                    // dataContainer.UserBase, and the other-profile screen otherwise.
                    if (leader_user_id == dataContainer.UserBase.user_id)
                    {
                        MyPageTransControl.Instance.Trans("GvGRankingMyProfile",
                            new MyPageTransControl.GVG_RANKING_INFO(leader_user_id));

                    }
                    else
                    {
                        MyPageTransControl.Instance.Trans("GvGRankingOtherProfile",
                            new MyPageTransControl.GVG_RANKING_INFO(leader_user_id));
                    }


                    //ランキングウィンドウを閉じる
                    m_BaseStatusWindow.close();
                });

                //エンブレムタップ時のアクション
                System.Action<long> emblem_click = ((long guild_id) =>
                {

                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    // An id of -1 plays the sound but opens nothing and leaves this window open.
                    if (guild_id != -1)
                    {

                        MyPageTransControl.Instance.Trans("GvGRankingEmblemMenuID",
                            new MyPageTransControl.GVG_RANKING_INFO(guild_id));

                        //ランキングウィンドウを閉じる
                        m_BaseStatusWindow.close();

                    }

                });

                // The three handlers read their ids from clan_data at the moment of the tap.
                GuildDetailInfoWindow.Open(clan_data,
                    () => member_act(clan_data.clan_id),
                    () => face_click(clan_data.leader_user_id),
                    () => emblem_click(clan_data.clan_id));
            }, RankingError(act), () => { }, WaitIcon.Progress));//setTaskはreassign代入するまで実行されない

        };
        //最初の更新を行う
        act();

    }



    /// <summary>
    /// ランキング情報取得時のエラー
    /// ネットワーク中（雷）マークを消しておく
    /// </summary>
    /// <param name="retry"></param>
    private RpcoderErrorHandler RankingError(System.Action retry)
    {
        // The returned handler hides the loading icon on this window and the wait icon, then asks
        // whether to retry. Yes runs retry; No shows a second popup whose OK closes this window,
        // clears dataContainer.Cm when it is set, and loads the Title scene.
        return (errorType, message, targetScene, errorData) =>
        {
            LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
            WaitIcon.Stop();
            new PopupMessage.Builder()
                .setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？")
                .addButton(PopupButton.typeNo, (p) =>
                {
                    p.close();
                    new PopupMessage.Builder()
                        .setText("タイトルに戻ります。")
                        .addButton(PopupButton.typeOk, (p2) =>
                        {
                            p2.close();
                            close();
                            if (dataContainer.Cm != null) { dataContainer.Cm.Clear(); }
                            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
                        })
                        .open();
                })
                .addButton(PopupButton.typeYes, (p) =>
                {
                    p.close();
                    retry();
                })
                .setErrorPop(true)
                .open();
        };
    }
}

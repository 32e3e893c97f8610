/*
 * Drives the guild-battle start confirmation screen. Awake collects named click, label and
 * collider components into dictionaries and wires the skill-view and formation buttons. For GVG
 * quests, Initialize builds one party node, loads three start-button bundles and requests support
 * decks. IsInitializeEnd waits until the button names are registered and the deck response has set
 * IsInit. Begin lays out the panel and party, then enables each difficulty button by comparing the
 * user's AP with its cost. A tap on an enabled button sends the start request through GVGStart,
 * which either switches to the battle scene or shows a popup.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;
using UnityEngine;


/// <summary>
/// GVG開始リアクトクラス
/// </summary>
public class RoundGvgConfirmation : MenuBaseSingleton<RoundGvgConfirmation> {
	/// <summary>
	/// ギルドフォルダ名
	/// </summary>
	const string GVGStartDir = "Guild/";
	/// <summary>
	/// GVGStartファイル名
	/// </summary>
	const string GVGStartEasyFile = "GVGStartEasy";
	/// <summary>
	/// GVGStartファイル名
	/// </summary>
	const string GVGStartNormalFile = "GVGStartNormal";
	/// <summary>
	/// GVGStartファイル名
	/// </summary>
	const string GVGStartHardFile = "GVGStartHard";

	/// <summary>
	/// パネル
	/// </summary>
	[SerializeField]
	private UIPanel m_Panel;
	/// <summary>
	/// ピボット
	/// </summary>
	[SerializeField]
	private Transform m_Pivot;

	/// <summary>
	/// スクロールセンタリング
	/// </summary>
	private UICenterOnChild m_Center;
	/// <summary>
	/// スクロールボタンコンポーネント
	/// </summary>
	private ScrollButton m_ScrollButton;
	/// <summary>
	/// ボタンオブジェクトリスト
	/// </summary>
	private List<GameObject> m_ButtonObj;
	/// <summary>
	/// デッキ自分のPT情報
	/// </summary>
	private List<QuestPartyManager> m_Partys;
	/// <summary>
	/// Keyed by GameObject name and extended by LoadButtonBundle; the first component registered
	/// under a name wins, and later ones with the same name are ignored.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, ButtonCollider> m_Colliders;

	/// <summary>
	/// アトラス
	/// </summary>
	private UIAtlas m_Atlas;
	/// <summary>
	/// 無双パートナーバトンボタンプレハブ
	/// </summary>
	private MusouBPButton m_MusouBP;

	/// <summary>
	/// 初期化完了フラグ
	/// </summary>
	private bool IsInit = false;

	/// <summary>
	/// ラウンド防衛デッキを使用するかどうかフラグ
	/// </summary>
	private bool IsRoundDeck = false;

	/// <summary>
	/// ギルド防衛イベント用編成画面の取得
	/// </summary>
	public static RoundGvgConfirmation GetInstance() {
		// Passes this prefab path to the base singleton accessor.
		return GetInstance("Prefabs/MyPage/Quest/ConfirmationRoundGvg");
	}

	/// <summary>
	/// 起動時に呼び出されます
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_ScrollButton = GetComponentInChildren<ScrollButton>();
		m_Center = GetComponentInChildren<UICenterOnChild>();

		// Later lookups such as "QuestStartButton", "PartyMenuButton" and the bundle names go
		// through these name keys, so renaming an object in a prefab makes the indexer lookups
		// throw KeyNotFoundException.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(this.gameObject, false);

		// スキル詳細表示ボタン
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton",
			() =>
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				QuestPartyManager pm = GetCenterManager();
				// Slot 0 of the centered deck is treated as the leader. Nothing centered shows
				// nothing.
				if (pm == null) return;
				UserDetailCardContainer leader = dataContainer.GetUserDeckCard(pm.m_DeckIndex, 0);
				SupportUserListContainer supp = dataContainer.SupportUser;
				string skillname = string.Empty;
				string skillphrase = "フレンド以外はパートナースキルが有効になりません。";
				// Partner skill text is shown only when the support user is a friend or guild
				// member (either flag equal to 1); otherwise the skill name stays empty and the
				// fixed phrase says partner skills are inactive.
				if (supp.is_friend == 1 || supp.is_guild == 1) {
					skillname = supp.leader_skill_name;
					skillphrase = supp.leader_skill_summary;
				}
				SkillInfoWindow.Open(leader.leader_skill_name, leader.leader_skill_summary, skillname, skillphrase);
				return;
			});

		// 編成メニューボタン
		MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton",
			() =>
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				// round_count is 1-based and deck indexes are 0-based, so round 3 gives deck 2;
				// for GVG type 1 the offset of 200 makes it 202 and the round formation menu is
				// opened instead.
				int deck_index = dataContainer.GvgStateInfo.round_count - 1;
				if (dataContainer.QuestTypeID == dataContainer.QuestType.GVG
					&& dataContainer.GvgStateInfo.gvg_type == 1)   {
					deck_index += 200;
					MyPageTransControl.Instance.Trans("RoundGvgFormationMenu", deck_index);
				} else {
					MyPageTransControl.Instance.Trans("PartyFormationMenu", deck_index);
				}
			});

		// Kept hidden until Begin activates it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ボタンのロード<br />
	/// 引数：GVGSTARTボタンのバンドルファイル名
	/// </summary>
	private void LoadButtonBundle( string url, List<GameObject> list)
	{
		// Registers every OnClickCallAction, UILabel and ButtonCollider on the loaded object and
		// its children by name, then moves the object under m_Pivot and adds it to the caller's
		// list.
		Action<GameObject> init_gameobject = delegate(GameObject obj) {
			Debug.Log("obj_name:" + obj.name );
			// Saved before reparenting and written back after it, so the prefab's own local offset
			// is applied relative to the pivot.
			Vector3 obj_pos = obj.transform.localPosition;

			OnClickCallAction clicks = obj.GetComponent<OnClickCallAction>();
			if (clicks != null) {
				if (!m_Clicks.ContainsKey(clicks.name)) {
					m_Clicks.Add(clicks.name, clicks);
				}
			}
			OnClickCallAction[] child_click = obj.GetComponentsInChildren<OnClickCallAction>();
			for(int i=0; i<child_click.Length; i++) {
				if (m_Clicks.ContainsKey(child_click[i].name)) { continue; }
				m_Clicks.Add(child_click[i].name, child_click[i]);
			}

			UILabel labels = obj.GetComponent<UILabel>();
			if (labels != null) {
				if (!m_Labels.ContainsKey(labels.name)) {
					m_Labels.Add(labels.name, labels);
				}
			}
			UILabel[] child_label = obj.GetComponentsInChildren<UILabel>();
			for(int i=0; i<child_label.Length; i++) {
				if (m_Labels.ContainsKey(child_label[i].name)) { continue; }
				m_Labels.Add(child_label[i].name, child_label[i]);
			}

			ButtonCollider colliders = obj.GetComponent<ButtonCollider>();
			if (colliders != null) {
				if (!m_Colliders.ContainsKey(colliders.name)) {
					m_Colliders.Add(colliders.name, colliders);
				}
			}
			ButtonCollider[] child_collider = obj.GetComponentsInChildren<ButtonCollider>();
			for(int i=0; i<child_collider.Length; i++) {
				if (m_Colliders.ContainsKey(child_collider[i].name)) { continue; }
				m_Colliders.Add(child_collider[i].name, child_collider[i]);
			}

			obj.transform.parent = m_Pivot;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = obj_pos;
			list.Add(obj);
		};

		AssetBundleObjects assets = null;
		AssetBundleLoadAuto assetAuto = AssetBundleLoadAuto.GetInstance();
		Action<UnityEngine.Object> end_load = delegate(UnityEngine.Object asset) {
			// Unity's overloaded null check catches a screen destroyed while the load was still in
			// progress.
			if (this == null || gameObject == null) {	// 戻るボタンで画面が削除されていた
				return;
			}
			GameObject obj = (GameObject)Instantiate(asset);
			// Stripping "(Clone)" makes the name equal the bundle name, for example
			// "GVGStartNormal", which is the key IsInitializeEnd looks for.
			obj.name = obj.name.Replace("(Clone)", string.Empty);
			init_gameobject(obj);
			assets = null;
		};
		Action err_load = delegate() {
			if (this == null || gameObject == null) {	// 戻るボタンで画面が削除されていた
				return;
			}
			WaitIcon.Stop();
			// Retry calls this method again with the same url and list, so a failed bundle is
			// loaded again into the same button list.
			PopupError.Open(assets, () => { LoadButtonBundle(url, list); });
		};
		// The handle is stored so err_load can pass it to the error popup; end_load clears it
		// after a successful load.
		assets = assetAuto.LoadStart(url, end_load, err_load);
	}

	/// <summary>
	/// アトラスの読み込み
	/// </summary>
	/// <param name="path">パス</param>
	private void AtlasLoad(string path) {
		// アトラスの読み込み
		m_Atlas = null;
		// The atlas is looked up on the loaded prefab's root first and then in its children; a
		// non-GameObject asset leaves m_Atlas null.
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, delegate (UnityEngine.Object asset) {
			// ここでコンポーネント参照なのは、親のSafeDestroyでAssetもDestroyしてしまいEmptyになる為
			if (this != null && gameObject != null) {
				Debug.Log("Load MusouAtlas");
				GameObject prefab = asset as GameObject;
				if (prefab != null) {
					m_Atlas = prefab.GetComponent<UIAtlas>();
					if (m_Atlas == null) {
						m_Atlas = prefab.GetComponentInChildren<UIAtlas>();
					}
				}
			}
		});
	}

	/// <summary>
	/// 初期化<br />
	/// クエスト参加声でデータの抽出を行う
	/// </summary>
	public override void Initialize()
	{
		// IsInitializeEnd stays false until a support-deck response with Rescode 0 sets this
		// again.
		IsInit = false;
		m_Partys = new List<QuestPartyManager>();
		// The loop runs once, so there is exactly one party node, named "PartyNode0", under the
		// centering transform.
		for (int i=0; i<1; i++) {
			QuestPartyManager qpm = QuestPartyManager.GetInstance(m_Center.transform);
			qpm.name = "PartyNode" + i.ToString();
			m_Partys.Add(qpm);
		}
		// Drops entries whose Unity object has been destroyed; the keys are copied first because
		// removing while enumerating Keys would throw.
		new List<string>(m_Clicks.Keys).ForEach(x => {
			if (m_Clicks[x] == null) {
				m_Clicks.Remove(x);
			}
		});
		new List<string>(m_Labels.Keys).ForEach(x => {
			if (m_Labels[x] == null) {
				m_Labels.Remove(x);
			}
		});
		new List<string>(m_Colliders.Keys).ForEach(x => {
			if (m_Colliders[x] == null) {
				m_Colliders.Remove(x);
			}
		});
		// Button loading and the deck request below both finish asynchronously; IsInitializeEnd
		// waits for both.
		CreateButton();
		Action act = null;
		// act is declared as null first so the lambda can refer to itself and pass itself as the
		// retry action to the error handler.
		act = () => {
			WaitIcon.Go(0.8f);
			// The round-defense deck request is used only when IsRoundDeck is set and the quest is
			// a GVG of type 1; its decks are also passed to UpdateGvgRoundUserDeck.
			if (IsRoundDeck && dataContainer.QuestTypeID == dataContainer.QuestType.GVG
			&& dataContainer.GvgStateInfo.gvg_type == 1) {
				// ギルド防衛のラウンド攻撃Deckならラウンド防衛Deck取得
				dataContainer.Cm.setTask(dataContainer.Con.GvgGetSupportDeck((GvgGetSupportDeckResponse Res) => {
					if (Res.Rescode == 0) {
						dataContainer.SupportDeckList = Res.UserDeckList;
						IsInit = true;
						dataContainer.UpdateGvgRoundUserDeck(Res.UserDeckList.ToArray());
					} else {
						// A nonzero Rescode goes through the same retry handler as a transport
						// error, so retrying runs act again from the start.
						PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
					}
				}, PopupError.GetHandler(act), () => {}, WaitIcon.Progress));
			} else {
				// 通常通りサポートデッキを取得する
				dataContainer.Cm.setTask(dataContainer.Con.GetSupportDeck((GetSupportDeckResponse Res) => {
					if (Res.Rescode == 0) {
						dataContainer.SupportDeckList = Res.UserDeckList;
						IsInit = true;
					} else {
						PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
					}
				}, PopupError.GetHandler(act), () => {}, WaitIcon.Progress));
			}
		};
		act();
	}

	/// <summary>
	/// ボタンの作成
	/// </summary>
	private void CreateButton()
	{
		// Objects from any earlier load are destroyed before the new list is created.
		DestroyButton();
		m_ButtonObj = new List<GameObject>();

		switch (dataContainer.QuestTypeID) {
		case dataContainer.QuestType.GVG:
			WaitIcon.Go(0.8f);
			// Target ids 1 and 11 load the variant with the "2" suffix, for example
			// "Guild/GVGStartNormal2"; every other target loads the plain names.
			if (dataContainer.GvgQuestTargetId != 1
			&& dataContainer.GvgQuestTargetId != 11) {	// ギルド防衛イベント以外はこちら
				LoadButtonBundle(GVGStartDir + GVGStartNormalFile, m_ButtonObj);
				LoadButtonBundle(GVGStartDir + GVGStartEasyFile, m_ButtonObj);
				LoadButtonBundle(GVGStartDir + GVGStartHardFile, m_ButtonObj);
			} else {
				LoadButtonBundle(GVGStartDir + GVGStartNormalFile + "2", m_ButtonObj);
				LoadButtonBundle(GVGStartDir + GVGStartEasyFile + "2", m_ButtonObj);
				LoadButtonBundle(GVGStartDir + GVGStartHardFile + "2", m_ButtonObj);
			}
			break;
		}
	}

	/// <summary>
	/// ボタンの破壊
	/// </summary>
	private void DestroyButton()
	{
		// Null before the first CreateButton, so End and CreateButton can both call this safely on
		// a fresh instance.
		if( m_ButtonObj == null ){ return; }
		
		foreach( GameObject obj in m_ButtonObj ){
			Destroy( obj );
		}
		m_ButtonObj.Clear();
	}

	/// <summary>
	/// 全ボタンの取得を確認する
	/// </summary>
	/// <param name="keys">キー</param>
	/// <returns>全ボタンの取得完了ならtrue</returns>
	private bool IsInitializedButton(params string[] keys)
	{
		// True only when every name is a key in m_Clicks; with no names, TrueForAll returns true.
		return Array.TrueForAll(keys, x => m_Clicks.ContainsKey(x));
	}

	/// <summary>
	/// 初期化完了の確認
	/// </summary>
	public override bool IsInitializeEnd()
	{
		switch (dataContainer.QuestTypeID) {
		case dataContainer.QuestType.GVG:
			if (dataContainer.GvgQuestTargetId != 1
			&& dataContainer.GvgQuestTargetId != 11) {	// ギルド防衛イベント以外はこちら
				// These names must match the target-id choice in CreateButton, or this check never
				// passes.
				if(!IsInitializedButton(GVGStartNormalFile, GVGStartEasyFile, GVGStartHardFile)){
					return false;
				}
			} else {
				if(!IsInitializedButton(GVGStartNormalFile + "2", GVGStartEasyFile + "2", GVGStartHardFile + "2")){
					return false;
				}
			}
			break;
		}
		// Checked after the buttons, so both the bundles and the deck response must be complete.
		if( IsInit == false ){ return false; }
		
		return base.IsInitializeEnd();
	}

	/// <summary>
	/// 演出開始
	/// </summary>
	public override void Begin()
	{
		// If the quest tutorial is not finished, it is advanced before the menu is shown.
		bool tut_end = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
		if ( tut_end == false ){
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);
		}
		InitMenuData();
		gameObject.SetActive(true);

		// パーティの描画
		SetQuestButton();
	}

	/// <summary>
	/// データ初期化
	/// </summary>
	private void InitMenuData() {
		// 位置・数調整系処理
		{
			// パネル位置初期化
			m_Panel.clipOffset = new Vector2(0, m_Panel.clipOffset.y);
			// Only x is reset, in both the clip offset and the position; y and z keep their
			// values, so the scroll view opens at its horizontal start.
			m_Panel.transform.localPosition = new Vector3(0, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);
			// 中座調整（１人ぶん）
			m_Center.Recenter();
		}

		{
			MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
			if( dataContainer.QuestTypeID == dataContainer.QuestType.GVG )
			{
				MenuStatusBar.GetInstance().SetOrbApBar_Return( () => {
					MyPageTransControl.Instance.Back(); } );
			}
		}
		// With one party node this initializes the scroll buttons for a count of 1.
		m_ScrollButton.Initialize(m_Partys.Count);

		// The flag is 1 when the card id resolves to a card container and 0 when it does not.
		Action<long> viewAction = (long user_card_id) => {
			UserDetailCardContainer user_cont = dataContainer.getUserCardContainer(user_card_id);
			int flag = 1;
			if (user_cont == null) {
				flag = 0;
			}
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(flag, user_card_id, () => { MyPageTransControl.Instance.Back(); }, null));
		};

		// パーティの初期化
		for( int i=0; i<m_Partys.Count; i++ ){
			// Every party node gets the same deck index, round_count - 1.
			int deck_index = dataContainer.GvgStateInfo.round_count - 1;
			QuestPartyManager qpm = m_Partys[i];
			qpm.m_DeckIndex = deck_index;
			qpm.ViewAction = viewAction;
			qpm.Initialize( QuestPartyManager.Mode.GVG );
		}
	}

	/// <summary>
	/// クエストボタンの設定
	/// </summary>
	private void SetQuestButton() {
		switch (dataContainer.QuestTypeID) {
		case dataContainer.QuestType.GVG:
			{
				SetQuestButtonGVG();
			}
			break;
		}
	}

	/// <summary>
	/// ボタンの設定 - GVG用
	/// </summary>
	private void SetQuestButtonGVG() {
		// Returns before any button is touched unless this is GVG and there are at least three AP
		// costs, one for each difficulty.
		if (dataContainer.QuestTypeID != dataContainer.QuestType.GVG) {
			return;
		}
		if (dataContainer.AttackAp == null) {
			return;
		}
		if (dataContainer.AttackAp.Length < 3) {
			return;
		}
		// ラウンド防衛時は"ギルド戦開始"ボタンを無効にして、"戦闘準備完了"ボタン1つだけ表示
		m_Clicks["QuestStartButton"].gameObject.SetActive(false);

		UIFont font = GetComponent<UIFont>();
		// Index order is 0 Normal, 1 Easy, 2 Hard, the same as GVGStartFileNameList and the mode
		// passed to GVGStart.
		MyPageUtility.SetDictionaryLabel(m_Labels, "NormalAP", dataContainer.AttackApStr[0], font);
		MyPageUtility.SetDictionaryLabel(m_Labels, "EasyAP", dataContainer.AttackApStr[1], font);
		MyPageUtility.SetDictionaryLabel(m_Labels, "HardAP", dataContainer.AttackApStr[2], font);

		string[] GVGStartFileNameList = { GVGStartNormalFile, GVGStartEasyFile, GVGStartHardFile };
		int user_ap = dataContainer.UserBase.ap;
		for (int i = 0; i < GVGStartFileNameList.Length; ++i) {
			string filename = GVGStartFileNameList[i];
			if (dataContainer.GvgQuestTargetId == 1
			|| dataContainer.GvgQuestTargetId == 11) {	// ギルド防衛イベント
				filename += "2";
			}
			int need_ap = dataContainer.AttackAp[i];
			// Example: with user AP 20 and costs {10, 5, 30}, Normal and Easy are enabled, while
			// Hard is disabled and only plays the cancel sound.
			bool active = (user_ap >= need_ap);
			m_Colliders[filename].Set(active);
			// Copied into a local variable because a for-loop variable is shared across
			// iterations, so closures capturing i would all see 3.
			int start_mode = i;
			Action onclick = () =>
				{
					GVGStart(start_mode);
				};
			Action onfalse = () => {
					CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
				};
			m_Clicks[filename].m_Action = active ? onclick : onfalse;
		}

		// Places the formation and skill buttons at mirrored x positions on the same row.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366.0f, -160.0f, 0.0f);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366.0f, -160.0f, 0.0f);
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void End()
	{
		// RAIDのTPイベント用オブジェクトは他用で使うため一旦消してから無効化
		if( dataContainer.RaidTPObject != null ){
			// Detached from this hierarchy before the screen is destroyed below, so this shared
			// object is kept and only disabled.
			dataContainer.RaidTPObject.transform.parent = null;
			dataContainer.RaidTPObject.SetActive(false);
		}

		// Removes the difficulty buttons and the partner-button object before the party nodes and
		// the screen itself are destroyed.
		DestroyButton();
		m_Atlas = null;
		if (m_MusouBP != null) {
			Destroy(m_MusouBP.gameObject);
			m_MusouBP = null;
		}

		// パーティの除外
		for( int i=0; i<m_Partys.Count; i++ ){
			// ここでの Destroyは緊急用
			// CircleObject と QuestPartyManager は End の時点では Destroy
			Destroy(m_Partys[i].gameObject);
			// Both the slot and the list are cleared so no entries point to destroyed nodes.
			m_Partys[i] = null;
		}
		m_Partys.Clear();
		// Deactivated first so Update stops before the screen object is destroyed.
		gameObject.SetActive(false);
		// ここでの Destroyは緊急用
		Destroy(gameObject);
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public override bool Prev() {
		// Back is refused while an alert window or any popup is open, and the false result tells
		// the caller nothing happened.
		if (QuestMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		//パネルが選択中であれば更新を行う
		if( m_Center.centeredObject != null )
		{
			// Each frame the centered deck index is written to the GVG or the quest active-deck
			// field, and the scroll buttons are updated.
			QuestPartyManager pm = GetCenterManager();
			if( pm != null )
			{
				int deck_id = pm.m_DeckIndex;
				if( dataContainer.QuestTypeID != dataContainer.QuestType.GVG )
				{
					// クエストデッキ
					dataContainer.QuestActiveDeckID = deck_id;
				}
				else
				{
					// GVGのデッキ
					dataContainer.GvGActiveDeck = deck_id;
				}

				m_ScrollButton.Update( deck_id );
			}
		}
	}

	//戦闘開始
	private void GVGStart(int mode = 0)
	{
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

		Action start_quest = null;
		// start_quest refers to itself so the error handler can send the whole start request
		// again.
		start_quest = () => {
			// 戦闘中から戻ってきた際に、戦闘に入るのを防止
			QuestPartyManager target_pm = GetCenterManager();
			WaitIcon.Go(0.8f);
			// Sends the deck index round_count - 1, the support user id as a string, and the
			// difficulty mode 0 to 2.
			dataContainer.Cm.setTask(dataContainer.Con.StartGvgQuest(dataContainer.GvgQuestAction,dataContainer.GvgQuestTargetId,dataContainer.GvgStateInfo.round_count - 1,dataContainer.SupportUser.user_id.ToString(), mode, (StartGvgQuestResponse StartGvgQuestRes) => {
				Debug.Log("StartGvgQuestRes Complete.\n");
				Debug.Log("StartGvgQuestRes.Rescode : " + StartGvgQuestRes.Rescode);
				// The task is finished and the wait icon stopped before any branch runs, so each
				// popup below appears without the wait icon.
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// The battle starts only when Rescode is the no-error value and GvgRescode reports
				// the in-battle state; the first element of several response lists is taken as the
				// single entry.
				if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_NON) {
					if(StartGvgQuestRes.GvgRescode == GvgConst.GVG_STATE_IN_BATTLE) {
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
						dataContainer.BattleMessage = StartGvgQuestRes.BattleMessage.ToArray();
						dataContainer.CollaborationType = StartGvgQuestRes.CollaborationType;
						dataContainer.NewStoryQuestDrop = null;
						dataContainer.SetUserBase(StartGvgQuestRes.UserBase[0]);

						// クエスト結果系を初期化
						dataContainer.GetExp = 0;
						dataContainer.GetMoney = 0;
						dataContainer.GetAp = 0;
						dataContainer.GetJuel = 0;
						dataContainer.GetTicket = 0;
						dataContainer.QuestItemList = new UserItemContainer[0];
						dataContainer.QuestBadgeList = new UserBadgeContainer[0];
						dataContainer.QuestGetCardList = new MasterCardContainer[0];

						dataContainer.GvgAdParam = StartGvgQuestRes.GvgAdjustParam[0];

						MyPageData.m_LastPage = MyPageData.LastPage.GuildBattle;
						MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
						// Clearing this action makes a later tap on QuestStartButton do nothing.
						m_Clicks["QuestStartButton"].m_Action = null;
					} else if (StartGvgQuestRes.GvgRescode == 5) {
						Action click = () => {
							MyPageTransControl.Instance.Trans("GuildTopMenu");
						};
						new PopupMessage.Builder()
							.setText("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
							.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); click(); })
							.open();
					} else if (StartGvgQuestRes.GvgRescode == GvgConst.GVG_STATE_END_ROUND) {
						Action click = () => {
							MyPageTransControl.Instance.Trans("GuildTopMenu");
						};
						new PopupMessage.Builder()
							.setText("Roundが終了しました。\n更新後に改めて選択して下さい。")
							.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); click(); })
							.open();
					} else {
						PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
					}
				} else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR) {
					PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
				} else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_REROAD) {
					Action click = () => {
						MyPageTransControl.Instance.Trans("GuildTopMenu");
					};
					new PopupMessage.Builder()
						.setText("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
						.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); click(); })
						.open();
				} else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_ACT_NOTFOUND) {
					new PopupMessage.Builder()
						.setText("存在しないコマンドが選択されており、\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); })
						.open();
				} else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_QUEST_NOTFOUND) {
					new PopupMessage.Builder()
						.setText("クエストIDが不正です。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); })
						.open();
				} else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_USER_NOTFOUND) {
					new PopupMessage.Builder()
						.setText("ユーザー情報が見つかりません。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); })
						.open();
				} else if(StartGvgQuestRes.Rescode == GvgConst.ACT_GVG_MAP_ERROR_AP) {
					new PopupMessage.Builder()
						.setText("APが不足しています。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); })
						.open();
				} else {
					PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
				}

				//フレンド・サポートリスト情報取得時間が30分以上経っていた場合は、初期化
				if(dataContainer.GvgSupportListGetTime == DateTime.MinValue) {
					dataContainer.SupportUserList = null;
				} else {
					if((Global.ServerTime() - dataContainer.GvgSupportListGetTime).TotalMinutes > 30) {
						dataContainer.SupportUserList = null;
					}
				}
			},PopupError.GetHandler(start_quest),null,null));
		};
		start_quest ();
	}

	/// <summary>
	/// クリックで返すPartyManager
	/// </summary>
	private QuestPartyManager GetCenterManager() {
		// Returns null when there is no centering component or nothing is centered, so callers
		// must check for null.
		if( m_Center == null ){
			return null;
		}
		if( m_Center.centeredObject == null ){
			return null;
		}
		return m_Center.centeredObject.GetComponent<QuestPartyManager>();
	}

	/// <summary>
	/// 戦闘開始できない時のエラーハンドラー
	/// </summary>
	public RpcoderErrorHandler StartQuestError()
	{
		// Shows a communication-failure popup with the error cause; OK resets RaidRescode and goes
		// to the home top menu.
		RpcoderErrorHandler onError = (errorType, message, targetScene, errorData) =>
		{
			// 「戻る」時のフェードにお任せする
			Action ret_home = () => {
				dataContainer.RaidRescode = 0;
				MyPageTransControl.Instance.Trans("HomeTopMenu");
			};

			WaitIcon.Stop();
			Debug.Log("StartQuestError:" + message);
			new PopupMessage.Builder()
			.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。")
			.addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); ret_home(); })
			.setErrorPop(true)
			.open();
		};
			
		return onError;
	}
}

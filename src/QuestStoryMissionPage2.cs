/*
 * Drives one page of a story-mission menu: event title and summary, up to three quests with three
 * difficulty levels each, clear marks, LP costs, completion rate, a downloaded stage-name image
 * and downloaded decorations. Awake indexes child labels, sprites and AtlasNumber widgets by
 * GameObject name. Initialize stores the event data and starts the image download. Begin must run
 * after both, because it creates the icons and cursor, fills the widgets and wires the six click
 * actions. Difficulty taps change m_SelectGameLevel and refresh icons and cursor; quest taps write
 * the selection into dataContainer and then either call the friend-selection callback or start the
 * LP-recovery popups.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestStoryMissionPage2 : MonoBehaviour {

	[SerializeField]
	private List<UISprite> m_NewIcon = new List<UISprite>();
	private List<Animator> m_ClearIcon = new List<Animator>();
	private List<Animator> m_CompleteIcon = new List<Animator>();

	[SerializeField]
	private Animator m_PrefabClearIcon = null;
	[SerializeField]
	private Animator m_PrefabCompleteIcon = null;

	// 受け取り時に使用する情報
	private string m_BundlePath = string.Empty;

	[SerializeField]
	private List<GameObject> m_Items = new List<GameObject>();

	private List<GameObject> m_LPDecoObjects = new List<GameObject>();
	[SerializeField]
	private List<Transform> m_DecorationPivot = new List<Transform>();

	// アイテム更新────────────────
	// テキストテーブル
	private Dictionary<string, UILabel> m_Labels;
	// スプライトテーブル
	private Dictionary<string, UISprite> m_Sprites;
	// できごとLPテーブル
	private Dictionary<string, AtlasNumber> m_LPs;

	// SelectItem
	[SerializeField]
	private GameObject m_PrefabCursor = null;
	private GameObject m_Cursor = null;
	[SerializeField]
	private Transform m_LevelPivot = null;

	[SerializeField]
	private UISprite m_AreaElement = null;

	[SerializeField]
	private UITexture m_StageName = null;
	private AssetBundleObjects m_StageNameBundle = null;

	[SerializeField]
	private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

	// クエストデータ
	private LitJson.CalreTo.EventQuestContainer m_EventQuestData;

	private int m_SelectGameLevel = 0;

	public int Index = 0;

	private System.Action m_ChangeShop = null;
	private System.Action m_ChangeSelectFriend = null;
	// 処理────────────────
	void Awake() {
		// LPの情報を取得する
		m_LPs = new Dictionary<string, AtlasNumber>();
		// Only the first component with a given name is kept and later duplicates are skipped, so
		// child names must be unique for each lookup to reach the intended widget.
		AtlasNumber[] atlasNumber = this.GetComponentsInChildren<AtlasNumber>();
		for( int i=0; i<atlasNumber.Length; i++ ) {
			string key = atlasNumber[i].name;
			if( m_LPs.ContainsKey( key ) ) { continue; }
			m_LPs.Add( key, atlasNumber[i] );
		}

		// ラベルを取得
		m_Labels = new Dictionary<string, UILabel>();
		UILabel[] labels = this.GetComponentsInChildren<UILabel>();
		for( int i=0; i<labels.Length; i++ ) {
			string key = labels[i].name;
			if( m_Labels.ContainsKey( key ) ) { continue; }
			m_Labels.Add( key, labels[i] );
		}

		// スプライトを取得
		m_Sprites = new Dictionary<string, UISprite>();
		UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
		for( int i=0; i<sprites.Length; i++ ) {
			string key = sprites[i].name;
			if( m_Sprites.ContainsKey( key ) ) { continue; }
			m_Sprites.Add( key, sprites[i] );
		}

		m_LPDecoObjects = new List<GameObject>();
	}

	/// <summary>
	/// Returns without storing anything when the data or its eventdata is null, leaving
	/// m_EventQuestData as it was.
	/// </summary>
	public void Initialize( LitJson.CalreTo.EventQuestContainer event_quest_data, UIAtlas atlas = null, System.Action change_shop = null, System.Action change_select_friend = null ) {
		if( event_quest_data == null ) { return; }
		if( event_quest_data.eventdata == null ) { return; }

		m_ChangeShop = change_shop;
		m_ChangeSelectFriend = change_select_friend;

		m_EventQuestData = event_quest_data;
		LoadImage(event_quest_data.eventdata.title_url);
	}
	/// <summary>
	/// Forwards to the main overload with a null atlas.
	/// </summary>
	public void Initialize( LitJson.CalreTo.EventQuestContainer event_quest_data, System.Action change_shop = null, System.Action change_select_friend = null) {
		this.Initialize( event_quest_data, null, change_shop, change_select_friend );
	}

	/// <summary>
	/// Reports ready when no bundle path is set, because there is nothing to wait for; otherwise it
	/// waits for the texture to arrive.
	/// </summary>
	public bool IsInitialize() {
		if( m_BundlePath == null || m_BundlePath == string.Empty ) { return true; }
		if( m_StageName.mainTexture == null ) { return false; }
		return true;
	}

	private void LoadImage( string file_name ) {
		WaitIcon.Go(0.8f);
		// A new loader is instantiated from a Resources prefab on every call, including each
		// retry.
		AssetBundleLoadAuto load_auto = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		System.Action<Object> post = delegate(Object asset){
			// The callback can arrive after the page is destroyed; Unity's overloaded == makes
			// destroyed objects compare equal to null, so the late result is dropped.
			if(this == null || this.gameObject == null) {
				// このページは破棄されています
				return;
			}
			m_StageNameBundle = null;

			GameObject go = (GameObject)asset;
			UITexture tex = go.GetComponent<UITexture>();
			if(tex != null) {
				m_StageName.mainTexture = tex.mainTexture;
			}
			WaitIcon.Stop();
		};

		System.Action err = delegate(){
			if(this.gameObject == null) {
				// このページは破棄されています
				return;
			}
			WaitIcon.Stop();
			// The retry reruns LoadImage with the stored path, which creates a fresh loader and
			// callbacks.
			PopupError.Open(m_StageNameBundle, delegate(){
				LoadImage(m_BundlePath);
			});

			m_StageNameBundle = null;
		};

		m_BundlePath = file_name;
		if( m_BundlePath == null || m_BundlePath == string.Empty ) { return; }
		// Clearing the old texture makes IsInitialize report false until the new image arrives.
		m_StageName.mainTexture = null;

		// The download starts only if dataContainer's current event has at least one quest, and
		// that quest has at least one entry.
		LitJson.CalreTo.EventQuestContainer event_data = dataContainer.getCurrentEventQuest();
		if(event_data == null){
			return;
		}
		if(event_data.quest == null || event_data.quest.Length == 0){
			return;
		}
		if(event_data.quest[0].quest == null || event_data.quest[0].quest.Length == 0){
			return;
		}
		string url = "Event/quest/" + m_BundlePath;
		// The returned handle is kept so that the error popup can refer to it.
		m_StageNameBundle = load_auto.LoadStart(url, post, err, false);
	}

	/// <summary>
	/// Destroys the decorations spawned earlier and starts a fresh tracking list.
	/// </summary>
	private void DestroyLPInfo() {
		for( int i=0; i<m_LPDecoObjects.Count; i++ ) {
			Destroy(m_LPDecoObjects[i]);
		}
		m_LPDecoObjects = new List<GameObject>();
	}

	/// <summary>
	/// For each pivot, the code hides it and then loads the decoration at the same index of the
	/// first quest's ext_bundle_url. A pivot becomes visible only after its instance is attached.
	/// Pivots beyond the URL count, or with a null or empty URL, stay hidden.
	/// </summary>
	private void LoadLPInfo(){
		if( m_EventQuestData.quest[0].ext_bundle_url == null ) {
			return;
		}

		DestroyLPInfo();

		for( int i=0; i<m_DecorationPivot.Count; i++ ) {
			Transform t = m_DecorationPivot[i];
			GameObject pivot = t.gameObject;
			pivot.SetActive( false );

			// ベースから使ってよいデコレーション数を超えていたら終了
			if( i >= m_EventQuestData.quest[0].ext_bundle_url.Length ) {
				continue;
			}

			// アドレスが無い場合は終了
			string url_base = m_EventQuestData.quest[0].ext_bundle_url[i];
			if( url_base == null ) {
				continue;
			}
			if( url_base == string.Empty ) {
				continue;
			}

			// 読み込み、生成後に親を設定する
			System.Action<string> load = null;
			// load is declared as null first so that the error retry closure can call it again
			// with the same url.
			load = delegate(string url){
				AssetBundleObjects obj = null;
				AssetBundleLoadAuto load_auto = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
				System.Action<Object> post = delegate(Object asset){
					if(this != null && this.gameObject != null) {
						// The instance is attached to the pivot with unit scale and zero offset,
						// and it is tracked so that DestroyLPInfo can remove it.
						GameObject go = (GameObject)Instantiate(asset);
						go.transform.parent = pivot.transform;
						go.transform.localScale = Vector3.one;
						go.transform.localPosition = Vector3.zero;
						m_LPDecoObjects.Add( go );
						pivot.gameObject.SetActive( true );
					}
				};
				System.Action err = delegate(){
					if(this.gameObject != null) {
						WaitIcon.Stop();
						PopupError.Open(obj, delegate(){
							load(url);
						});
					}
				};
				obj = load_auto.LoadStart(url, post, err, false);
			};
			load(url_base);
		}
	}

	public void Begin() {
		WaitIcon.Stop();
		// クリア用アイコンを生成
		for( int i=m_ClearIcon.Count; i<3; i++ ) {
			Animator a = Instantiate( m_PrefabClearIcon );
			a.transform.parent = m_Items[i].transform;
			a.transform.localScale = Vector3.one;
			a.transform.localPosition = new Vector3( -143, 36 );
			m_ClearIcon.Add( a );
		}

		// コンプリート用アイコンを生成
		for( int i=m_CompleteIcon.Count; i<3; i++ ) {
			Animator a = Instantiate( m_PrefabCompleteIcon );
			a.transform.parent = m_Items[i].transform;
			a.transform.localScale = Vector3.one;
			a.transform.localPosition = new Vector3( -112, 36 );
			m_CompleteIcon.Add( a );
		}

		// The cursor is created only once and starts on the Easy sprite; GameLevelCursorUpdate
		// later moves it with an offset.
		if( m_Cursor == null ) {
			m_Cursor = Instantiate( m_PrefabCursor );
			m_Cursor.transform.parent = m_LevelPivot;
			m_Cursor.transform.localScale = Vector3.one;
			Vector3 cp = m_Sprites["Easy"].transform.localPosition;
			m_Cursor.transform.localPosition = cp;
		}

		m_Labels["QuestName"].text = m_EventQuestData.eventdata.title;
		m_Labels["QuestInfo"].text = m_EventQuestData.eventdata.summary;

		// LPの取得
		if( m_EventQuestData.quest[0] != null && m_EventQuestData.quest[0].quest[0] != null ) {
			m_LPs["EasyLPValue"].m_Value = m_EventQuestData.quest[0].quest[0].cost;
			m_LPs["NormalLPValue"].m_Value = m_EventQuestData.quest[0].quest[1].cost;
			m_LPs["HardLPValue"].m_Value = m_EventQuestData.quest[0].quest[2].cost;
		}

		// クエストとその情報の表示生成　エピソードの数によって可変する
		int num = m_EventQuestData.quest.Length;
		// Visible items are stacked from y=0 downward in 92-unit steps in the order 3, 2, 1. With
		// three quests, Quest3 sits at 0, Quest2 at -92 and Quest1 at -184; with only one quest,
		// Quest1 sits at 0.
		float ypos = 0.0f;
		// Itemの表示
		if( m_EventQuestData.quest.Length > 2 ) {
			m_Items[2].SetActive( true );
			m_Labels["Quest3Name"].text = m_EventQuestData.quest[2].name;
			if( m_EventQuestData.quest[2].info != null && m_EventQuestData.quest[2].info != string.Empty ) {
				m_Labels["Quest3Info"].enabled = true;
				m_Labels["Quest3Info"].text = m_EventQuestData.quest[2].info;
			} else {
				m_Labels["Quest3Info"].enabled = false;
			}
			m_Items[2].transform.localPosition = new Vector3( 0, ypos, 0 );
			ypos -= 92;
		} else {
			m_Items[2].SetActive( false );
		}

		if( m_EventQuestData.quest.Length > 1 ) {
			m_Items[1].SetActive( true );
			m_Labels["Quest2Name"].text = m_EventQuestData.quest[1].name;
			if( m_EventQuestData.quest[1].info != null && m_EventQuestData.quest[1].info != string.Empty ) {
				m_Labels["Quest2Info"].enabled = true;
				m_Labels["Quest2Info"].text = m_EventQuestData.quest[1].info;
			} else {
				m_Labels["Quest2Info"].enabled = false;
			}
			m_Items[1].transform.localPosition = new Vector3( 0, ypos, 0 );
			ypos -= 92;
		} else {
			m_Items[1].SetActive( false );
		}

		if( m_EventQuestData.quest.Length > 0 ) {
			m_Items[0].SetActive( true );
			m_Labels["Quest1Name"].text = m_EventQuestData.quest[0].name;
			if( m_EventQuestData.quest[0].info != null && m_EventQuestData.quest[0].info != string.Empty ) {
				m_Labels["Quest1Info"].enabled = true;
				m_Labels["Quest1Info"].text = m_EventQuestData.quest[0].info;
			} else {
				m_Labels["Quest1Info"].enabled = false;
			}
			m_Items[0].transform.localPosition = new Vector3( 0, ypos, 0 );
			ypos -= 92;
		} else {
			m_Items[0].SetActive( false );
		}

		// 達成率算出
		int rate = 0;
		int clear_num = 0;
		// The denominator is fixed at 9 (three quests times three levels). Example: 4 clears give
		// 400/9 = 44 by integer division, shown as "44%".
		int max_mission_num = (3 * 3);
		for( int i=0; i<m_EventQuestData.quest.Length; i++ ) {
			for( int j=0; j<m_EventQuestData.quest[i].disp_clear.Length; j++ ){
				if( m_EventQuestData.quest[i].disp_clear[j] ) {
					clear_num ++;
				}
			}
		}
		rate = (clear_num * 100) / max_mission_num;
		m_Labels["Prise"].text = m_EventQuestData.eventdata.reward;
		m_Labels["Percent"].text = rate.ToString() + "%";

		m_AreaElement.spriteName = MyPageData.GetAreaElementIconName( m_EventQuestData.eventdata.element );

		// 新着　クリア　コンプリートの生成
		for( int i=0; i<num; i++ ) {
			LitJson.CalreTo.QuestDataContainer qdc = m_EventQuestData.quest[i];
			// 難易度毎のクリア判定
			for( int j=0; j<qdc.disp_clear.Length; j++ ) {
				// イージーならL1
				string key = "Q" + (i+1).ToString() + "L" + (j+1).ToString();
				if( qdc.disp_clear[j] ) {
					m_Sprites[key].gameObject.SetActive( true );
				} else {
					m_Sprites[key].gameObject.SetActive( false );
				}
			}
		}

		// Uses the same wrap as the scroll dots. Example: 3+2 with 4 stories gives 1, so the
		// sprite is "tx_q_event_stage2".
		int no = (dataContainer.EventQuestSelectId + this.Index) % dataContainer.Storylist.Length;
		m_Sprites["StageNo"].spriteName = "tx_q_event_stage" + (1+no).ToString();
		m_Sprites["StageNo"].MakePixelPerfect();

		UpdateMissionState();
		SetGameLevel();

		// Slots 0-2 select a difficulty and slots 3-5 select a quest, so m_Click needs six
		// entries.
		m_Click[0].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 0;
			UpdateMissionState();
			GameLevelCursorUpdate();
		};
		m_Click[1].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 1;
			UpdateMissionState();
			GameLevelCursorUpdate();
		};
		m_Click[2].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 2;
			UpdateMissionState();
			GameLevelCursorUpdate();
		};
		m_Click[3].m_Action = ()=>{
			ClickMission( m_EventQuestData, 0);
		};
		m_Click[4].m_Action = ()=>{
			ClickMission( m_EventQuestData, 1);
		};
		m_Click[5].m_Action = ()=>{
			ClickMission( m_EventQuestData, 2);
		};

		 //イベント用LPに固有のデコレーションデータを取得する
		LoadLPInfo();
	}

	/// <summary>
	/// Looks for the story list index whose questlist_event_id matches this event; if none matches,
	/// the previous EventQuestSelectId stays. It then records the quest and rank and compares the
	/// selected rank's cost with the user's hp.
	/// </summary>
	private void ClickMission( LitJson.CalreTo.EventQuestContainer event_quest_data, int quest_id ) {
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		for( int i=0; i<dataContainer.Storylist.Length; i++ ) {
			int id1 = dataContainer.Storylist[i].eventdata.questlist_event_id;
			int id2 = event_quest_data.eventdata.questlist_event_id;
			if( id1 == id2 ) {
				dataContainer.EventQuestSelectId = i;
				break;
			}
		}


		dataContainer.EventQuestDataSelectId = quest_id;
		dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
		dataContainer.CurrentEventQuest = dataContainer.Storylist[dataContainer.EventQuestSelectId];

		LitJson.CalreTo.DbResQuest rs = dataContainer.getCurrentEventQuestRank();
		// A cost equal to hp still counts as enough.
		if( rs.cost <= (int)dataContainer.UserBase.hp ) {
			if( m_ChangeSelectFriend != null ) {
				m_ChangeSelectFriend();
			}
		} else {
			OpenLPRestWindow();
		}
	}


	/// <summary>
	/// The popups form a chain. open asks yes or no; yes runs check_juel. With at least one jewel,
	/// rest_hp sends the recovery request; after success and OK, the my-page data is refetched.
	/// With no jewels, a popup offers the shop instead.
	/// </summary>
	private void OpenLPRestWindow(){
		// 報酬の受け取り用予約メソッド
		System.Action get_my_page = null;
		get_my_page = delegate(){
			// 報酬受け取り処理
			MyPageConnectAPI.GetMyPage.Request( delegate(CalreTo.LordeNo.GetMyPageResponse getMyPageRes){
				WaitIcon.Stop();
			});

		};

		// LP回復用予約メソッド
		System.Action rest_hp = null;
		rest_hp = delegate(){
			WaitIcon.Go(0.8f);
			// LP回復
			dataContainer.Cm.setTask(dataContainer.Con.RestHp((CalreTo.LordeNo.RestHpResponse restHpRes) => {
				Debug.Log("RestHp Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				if(restHpRes.Rescode == 0){
					new PopupMessage.Builder().setText("LPが全回復しました。").addButton(PopupButton.typeOk,
					    (PopupMessage x) => {
							x.close();
							get_my_page();
						}
					).open();

				} else {
					PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
				}
			}, PopupError.GetHandler(rest_hp), () => {}, WaitIcon.Progress));
		};

		// ショップを開かせるためのメソッドに移る
		System.Action change_shop = delegate(){
			// LPが足りない場合は、ショップを開く
			if( m_ChangeShop != null ) {
				m_ChangeShop();
			}
			// ショップのレベル表示用
			dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
		};

		// ジュエルがあるか。なかったら強制的にジュエル購入画面を開く
		System.Action check_juel = delegate(){
			if (dataContainer.UserBase.juel > 0) {
				rest_hp();
			} else {
				string message = "ジュエルが不足しています。\nショップでジュエルを購入しますか？";
				new PopupMessage.Builder().setText(message).addButton(PopupButton.typeOk,
					(PopupMessage x) => {
						x.close();
						change_shop();
					}
				).open();
			}
		};

		// どっちか
		System.Action open = delegate(){
			string message = "LPが不足しています。\nジュエル1個を消費して\nLPを回復しますか？";
			new PopupMessage.Builder().setText(message).addButton(PopupButton.typeYes,
				(PopupMessage x) => {
					x.close();
					check_juel();
				}
			).addButton(PopupButton.typeNo,
			    (PopupMessage x) => {
					x.close();
				}
			).open();
		};

		open();
	}
	// ゲームレベル（集中力）───────────────
	private void SetGameLevel() {
		// An out-of-range stored rank is reset to 0, which keeps later indexing into the level
		// names and disp_clear within 0-2.
		if( dataContainer.EventQuestRankSelectId < 0 || dataContainer.EventQuestRankSelectId >= 3 ) {
			dataContainer.EventQuestRankSelectId = 0;
		}
		m_SelectGameLevel = dataContainer.EventQuestRankSelectId;
		UpdateMissionState();
		GameLevelCursorUpdate();
	}
	private void GameLevelCursorUpdate() {
		string[] strs = new string[3]{ "Easy", "Normal", "Hard" };
		Vector3 vec = m_Sprites[strs[m_SelectGameLevel]].transform.localPosition;
		// Places the cursor offset from the selected level's sprite by +1 on x and -2 on y.
		m_Cursor.transform.localPosition = new Vector3( vec.x + 1, vec.y - 2, vec.z );
	}
	/// <summary>
	/// For each quest, at most one icon is shown, with priority complete, then cleared at the
	/// selected level, then new. The icon lists need an entry per quest, so Begin must create them
	/// first.
	/// </summary>
	private void UpdateMissionState() {
		int num = m_EventQuestData.quest.Length;
		for( int i = 0; i < num; i ++ ) {
			bool isNew = m_EventQuestData.quest[i].disp_new;

			bool isClearNow = false;
			bool isCompleteNow = false;
			if( m_EventQuestData.quest[i].disp_clear[m_SelectGameLevel] ) {
				isClearNow = true;
			}
			// isClear() does not depend on j, so complete is set only when the quest has at least
			// one entry and isClear() is true.
			for( int j=0; j<m_EventQuestData.quest[i].quest.Length; j++ ) {
				if( m_EventQuestData.quest[i].isClear() ) {
					isCompleteNow = true;
				}
			}
			m_CompleteIcon[i].gameObject.SetActive( false );
			m_ClearIcon[i].gameObject.SetActive( false );
			m_NewIcon[i].gameObject.SetActive( false );
			if( isCompleteNow ) {
				m_CompleteIcon[i].gameObject.SetActive( true );
				m_CompleteIcon[i].Play ("quest_complete");
			} else if( isClearNow ) {
				m_ClearIcon[i].gameObject.SetActive( true );
				m_ClearIcon[i].Play ("ani_quest_clear");
			} else if( isNew ) {
				m_NewIcon[i].gameObject.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Swaps the atlas on the listed sprites that exist and skips missing names; m_Sprites is built
	/// in Awake, so this needs Awake to have run.
	/// </summary>
	public void SetAtlas( UIAtlas atlas ) {
		string[] strs = { "Easy", "Normal", "Hard", "Info", "Quest1", "Quest2", "Quest3", "StageNo" };
		for( int i=0; i<strs.Length; i++ ) {
			if( !m_Sprites.ContainsKey( strs[i] ) ) {
				continue;
			}
			m_Sprites[strs[i]].atlas = atlas;
		}
	}

}

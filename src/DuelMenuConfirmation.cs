/*
 * Runs the duel confirmation screen, where the player checks the attack deck before starting
 * either a normal duel or a sparring match. Awake indexes clickable, label and collider components
 * by GameObject name into three shared dictionaries. Initialize removes destroyed entries, starts
 * the atlas load, and chains the loads of the two start-button bundles, wiring the buttons only
 * once both are registered. Begin either fetches the deck from the server or, in sparring mode,
 * uses the local sparring deck, then builds the party display. The two start methods send four
 * card ids, copy the reply into dataContainer and fade to the battle loader, or show a popup for
 * each result code.
 */
using LitJson.CalreTo;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using System.Collections.ObjectModel;

/// <summary>
/// Every lookup in m_Clicks, m_Labels and m_Colliders is by GameObject name, so renaming a prefab
/// child breaks the string keys used throughout this class.
/// </summary>
public class DuelMenuConfirmation : MenuBaseSingleton<DuelMenuConfirmation>
{
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private Transform m_Pivot;

	/// <summary>
	/// Holds the party display nodes. Initialize creates exactly one, and End destroys them all.
	/// </summary>
	private List<QuestPartyManager> m_Partys;
	/// <summary>
	/// Holds the instances loaded from the button bundles. CreateButton destroys the old ones and
	/// refills this list.
	/// </summary>
	private List<GameObject> m_ButtonObj; 

	/// <summary>
	/// Objects loaded from bundles are added under their own names with "(Clone)" stripped. The
	/// start buttons are later looked up by the bundle-name constants, so the loaded objects must
	/// carry those names.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, ButtonCollider> m_Colliders;
	/// <summary>
	/// Created lazily by SetDuelPoint, which only runs outside sparring mode. It can therefore
	/// still be null, which is why SetFriendBattleButton checks it.
	/// </summary>
	private DuelDPButton m_DPButton;

	[SerializeField]
	private Transform m_StartButtonPivot;

	// button atlas
	private UIAtlas m_Atlas;

	/// <summary>
	/// DuelStartAtlas and DuelStartAtlas02 serve twice: prefixed with DuelStartDir they are bundle
	/// paths, and on their own they are m_Clicks keys.
	/// </summary>
	private const string DuelStartDir = "Duel/";
	private const string DuelUIAtlas = "Duel_UI";
	private const string DuelStartAtlas = "Duel_btnStartNormal";
	private const string DuelStartAtlas02 = "Duel_btnStartNormal2";

	/// <summary>
	/// Indices into dataContainer.UserCardList, sorted by DPSSort so that ChangeForm visits the
	/// strongest cards first.
	/// </summary>
	private int[] m_UserCardIndex;
	private int[] m_ElementIndex;

	/// <summary>
	/// ChangeForm indexes this table with an enemy element to get the element type it searches for.
	/// Valid indices are 0 to 4.
	/// </summary>
	private readonly ReadOnlyCollection<int> WEAK_POINT =
		Array.AsReadOnly(new int[]{
			1, //Water
			2, //Fire
			0, //ForestGreen
			4, //Light
			3, //Dark
		}
	);

	public DuelMenuConfirmation() {}

	/// <summary>
	/// Returns the shared instance, loading it from the given prefab path when needed.
	/// </summary>
	public static DuelMenuConfirmation GetInstance()
	{
		return MenuBaseSingleton<DuelMenuConfirmation>
			.GetInstance("Prefabs/MyPage/Duel/ConfirmationDuelMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		//local variable init
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(gameObject, false);

		// Shows the leader skill of deck slot 0, taken from the sparring deck in sparring mode and
		// from the duel deck otherwise.
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton", delegate() 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			UserDetailCardContainer detailCard = null;
			if(!dataContainer.IsSparring)
			{
				if(dataContainer.DuelTopSelf.card_param[0] != null) detailCard = dataContainer.DuelTopSelf.card_param[0].card_param;
			}
			else
			{
				if(dataContainer.SparringDeck[0] != null) detailCard = dataContainer.SparringDeck[0].card_param;
			}
			// With no leader card in slot 0 the tap only plays the sound and opens nothing.
			if(detailCard == null) { return; }

			var title = string.Empty;
			var buttons = "フレンド以外はパートナースキルが有効になりません。";
			SkillInfoWindow.Open(
				detailCard.leader_skill_name,
				detailCard.leader_skill_summary,
				title,
				buttons,
				false);
		});
		MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton", delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("DuelSelectPartyMenu");
		});

		// Places the two buttons as a mirrored pair, at x = ±291 on the same row.
		Transform trName;
		trName = m_Clicks["PartyMenuButton"].transform;
		trName.localPosition = new Vector3(291f, -160f, 0f);

		trName = m_Clicks["SkillViewButton"].transform;
		trName.localPosition = new Vector3(-291f, -160f, 0f);


		// Kept hidden until Begin activates it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads one prefab from an asset bundle and instantiates it. It registers the prefab's
	/// components in the three dictionaries, parents it under m_StartButtonPivot hidden, appends it
	/// to list, and then calls act. On a load failure it shows an error popup whose retry calls
	/// this method again with the same arguments.
	/// </summary>
	void LoadButtonBundle(string url, List<GameObject> list, System.Action act)
	{
		System.Action<GameObject> init_gameobject = delegate(GameObject obj)
		{
			Debug.Log("obj_name:" + obj.name);
			// Captured before reparenting. Setting transform.parent keeps the world position,
			// which changes localPosition, so this value is written back afterwards.
			var v = obj.transform.localPosition;

			OnClickCallAction onClick = obj.GetComponent<OnClickCallAction> ();
			// The check is needed because Dictionary.Add throws on a duplicate key. The first
			// object registered under a name wins.
			if (onClick != null && !m_Clicks.ContainsKey (onClick.name)) {
				m_Clicks.Add (onClick.name, onClick);
			}

			// GetComponentsInChildren also returns the root's own component, so the root seen
			// above comes up again here and is skipped by ContainsKey.
			OnClickCallAction[] onClicks = obj.GetComponentsInChildren<OnClickCallAction> ();
			for (int i = 0; i < onClicks.Length; i++) {
				if (m_Clicks.ContainsKey (onClicks [i].name)) {
					continue;
				}
				m_Clicks.Add (onClicks [i].name, onClicks [i]);
			}

			UILabel label = obj.GetComponent<UILabel> ();
			if (label != null && !m_Labels.ContainsKey (label.name)) {
				m_Labels.Add (label.name, label);
			}

			UILabel[] labels = obj.GetComponentsInChildren<UILabel> ();
			for (int i = 0; i < labels.Length; i++) {
				if (m_Labels.ContainsKey (labels [i].name)) {
					continue;
				}
				// A label without a bitmap font gets the UIFont found on this menu's own
				// GameObject, not on the loaded object.
				if (labels [i].bitmapFont == null) {
					labels [i].bitmapFont = GetComponent<UIFont> ();
				}
				m_Labels.Add (labels [i].name, labels [i]);
			}

			ButtonCollider collider = obj.GetComponent<ButtonCollider> ();
			if (collider != null && !m_Colliders.ContainsKey (collider.name)) {
				m_Colliders.Add (collider.name, collider);
			}

			ButtonCollider[] colliders = obj.GetComponentsInChildren<ButtonCollider> ();
			for (int i = 0; i < colliders.Length; i++) {
				if (m_Colliders.ContainsKey (colliders [i].name)) {
					continue;
				}
				m_Colliders.Add (colliders [i].name, colliders [i]);
			}


			// After this reset the object is hidden. SetQuestButtonDuel and SetFriendBattleButton
			// decide which start button becomes visible.
			obj.transform.parent = m_StartButtonPivot;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = v;
			obj.SetActive (false);

			list.Add (obj);

			// Called only after registration, so the next step in the chain can already find this
			// object's keys.
			act ();
		};

		// Captured by the error callback so PopupError can use the loader handle. It is cleared
		// again on success.
		AssetBundleObjects abo = null;
		AssetBundleLoadAuto ld = AssetBundleLoadAuto.GetInstance ();
		abo = ld.LoadStart (url, delegate(UnityEngine.Object asset) {
			// Unity's overloaded null comparison makes a callback that arrives after End has
			// destroyed this menu do nothing.
			if (this != null && this.gameObject != null) {
				GameObject obj = UnityEngine.Object.Instantiate (asset) as GameObject;
				obj.name = obj.name.Replace ("(Clone)", string.Empty);
				init_gameobject (obj);
				abo = null;
			}
		}, delegate() {
			if (this != null && this.gameObject != null) {
				WaitIcon.Stop ();
				PopupError.Open (abo, delegate() {
					LoadButtonBundle (url, list, act);
				});
			}
		}, false);
	}

	/// <summary>
	/// The loads run in sequence: the second bundle starts only after the first is registered, and
	/// SetQuestButton runs only after both are. SetQuestButtonDuel indexes both start-button keys
	/// without checks, so wiring earlier would throw KeyNotFoundException.
	/// </summary>
	void CreateButton()
	{
		DestroyButton ();
		m_ButtonObj = new List<GameObject> ();

		System.Action voidOp = delegate() {
			System.Action voidOpS = delegate() {
				SetQuestButton ();
			};
			LoadButtonBundle(DuelStartDir + DuelStartAtlas02, m_ButtonObj, voidOpS);
		};
		LoadButtonBundle(DuelStartDir + DuelStartAtlas, m_ButtonObj, voidOp);
	}

	/// <summary>
	/// Does nothing before the first CreateButton, when the list is still null.
	/// </summary>
	void DestroyButton()
	{
		if (m_ButtonObj == null) {
			return;
		}
		foreach(GameObject obj in m_ButtonObj) {
			UnityEngine.Object.Destroy(obj);
		}
		m_ButtonObj.Clear();
	}

	/// <summary>
	/// Clears m_Atlas, then loads the atlas prefab and takes UIAtlas from its root or, failing
	/// that, from a child.
	/// </summary>
	private void AtlasLoad(string path)
	{
		m_Atlas = null;
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, delegate(UnityEngine.Object asset) {
			if(this != null && gameObject != null) {
				Debug.Log ("Load DuelUIAtlas");
				GameObject prefab = asset as GameObject;
				if(prefab != null) {
					m_Atlas = prefab.GetComponent<UIAtlas>();
					if(m_Atlas == null) {
						m_Atlas = prefab.GetComponentInChildren<UIAtlas>();
					}
					// The DP button needs the loaded atlas, so it is built inside this callback
					// and only outside sparring mode.
					if (!dataContainer.IsSparring) {
						SetDuelPoint ();
					}

					// atlasを設定
					m_Clicks["RecommendButton"].GetComponent<UISprite> ().atlas = m_Atlas;
				}
			}
		}, false);
	}

	/// <summary>
	/// Creates the party node under m_Pivot (the loop runs once), removes dictionary entries whose
	/// objects were destroyed, and then starts the atlas and button loads without waiting for
	/// either.
	/// </summary>
	public override void Initialize()
	{
		m_Partys = new List<QuestPartyManager>();
		for(int i = 0; i < 1; i++)
		{
			var elem = QuestPartyManager.GetInstance(m_Pivot);
			elem.name = "PartyNode" + i;
			m_Partys.Add (elem);
		}

		// ヌル オブジェクトを消す
		var keys = new List<string>(m_Clicks.Keys);
		// The keys are copied into a list first because removing from a Dictionary while
		// enumerating it throws. Unity's null comparison catches destroyed components.
		keys.ForEach(x => { 
			if(m_Clicks[x] == null) { 
				m_Clicks.Remove(x); 
			}
		});
		keys = new List<string>(m_Labels.Keys);
		keys.ForEach(x => { 
			if(m_Labels[x] == null) {
				m_Labels.Remove(x); 
			}
		});
		keys = new List<string>(m_Colliders.Keys);
		keys.ForEach(x => { 
			if(m_Colliders[x] == null) { 
				m_Colliders.Remove(x); 
			}
		});


		// The atlas load and the button loads run independently, and either may finish first.
		AtlasLoad (DuelStartDir + DuelUIAtlas);

		// ここで動的にロードする ロード終わったらボタンの設定に
		CreateButton ();
	}

	/// <summary>
	/// True when every given key is already registered. With no keys, TrueForAll returns true.
	/// </summary>
	private bool IsInitializedButton(params string[] keys)
	{
		return Array.TrueForAll(keys, x => m_Clicks.ContainsKey(x));
	}

	public override bool IsInitializeEnd()
	{
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		System.Action rest = null;

		gameObject.SetActive(false);
		// When the quest tutorial flag is not yet set, the tutorial is advanced one step.
		bool flg = MyPageTutorialData.Get (MyPageTutorialData.TutorialType.Quest);
		if(!flg) {
			MyPageTutorialManager.Forward (MyPageTutorialManager.Type.Quest);
		}

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
		BackGroundManager.SetBG(BackGroundManager.BackgroundType.MyPage_Quest);
		MenuStatusBar.GetInstance().SetReturnBar(delegate() {
			MyPageTransControl.Instance.Back();
		});

		
		// ロード開始
		rest = delegate() {
			WaitIcon.Go(0.8f);
			// The rest delegate is declared null first so that its own error handler can call it
			// again as a retry.
			dataContainer.Cm.setTask(dataContainer.Con.DuelGetMyDeckAttack(delegate(CalreTo.LordeNo.DuelGetMyDeckAttackResponse res) {
				WaitIcon.Stop();
				// Rebuilds the four slots by matching deck_pos. List.Find returns null when
				// nothing matches, so with cards only at positions 0 and 2, slots 1 and 3 stay
				// null.
				dataContainer.DuelTopSelf.card_param =  new LitJson.CalreTo.SupportDeckContainer[4];
				for(int i = 0; i < 4; i++){
					dataContainer.DuelTopSelf.card_param[i] = res.BattleCardList.Find(x => {return x.card_param.deck_pos == i;});
				}

				// 基底のお掃除
				m_Panel.clipOffset = new Vector2(0, m_Panel.clipOffset.y);
				// Resets the panel's horizontal scroll by zeroing clipOffset.x and localPosition.x
				// while keeping y.
				m_Panel.transform.localPosition = new Vector3 (0, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);

				// ボタンアクションの設定
				System.Action<long> act = delegate(long user_card_id) {

					// Opens the unit status screen for the tapped card. t is 1 when the card is
					// found in the user's list and 0 otherwise, and the back callback returns
					// here.
					var param = dataContainer.getUserCardContainer(user_card_id);

					// ユニット情報のセット
					// ユニットステータス一覧画面に遷移
					int t = 1;
					if(param == null) {
						t = 0;
					}
					MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(t, user_card_id, 
						delegate() {
							MyPageTransControl.Instance.Back();
						}, null, 0));
				};

				m_UserCardIndex = new int[dataContainer.UserCardList.Length];
				m_ElementIndex = new int[5];
				for (var i = 0; i < m_ElementIndex.Length; i++) {
					m_ElementIndex [0] = -1;
				}

				for (var i = 0; i < m_UserCardIndex.Length; i++) {
					m_UserCardIndex [i] = i;
				}
				// Sorts the indices rather than the cards, so UserCardList itself keeps its order.
				Array.Sort (m_UserCardIndex, DPSSort);
				for (var i = 0; i < m_Partys.Count; i++) {
					// Every party node is bound to deck index 0.
					const int deck_identifier = 0;
					int deck_index = deck_identifier;

					QuestPartyManager control = m_Partys[i];
					control.m_DeckIndex = deck_index;
					control.ViewAction = act;
					control.Initialize(QuestPartyManager.Mode.Duel, null);
				}
				// The screen is shown again only after the reply has been applied.
				gameObject.SetActive(true);
			}, PopupError.GetHandler(rest)
				));
		};

		// The buttons are configured before any data arrives. Begin may run before the bundles
		// finish loading, so the method below guards each key.
		SetFriendBattleButton ();
		gameObject.SetActive (true);

		// Normal mode fetches the deck from the server. Sparring mode builds from local data with
		// no request.
		if (!dataContainer.IsSparring) {
			rest ();
		} else {
			SetDeck ();
		}

	}

	/// <summary>
	/// Switches between modes. Normal mode shows the DP button and the first start button (which
	/// calls DuelStart), sets the DP label, and enables the recommend button. Sparring mode hides
	/// the DP button, shows the second start button (which calls FriendBattleStart), grays the
	/// recommend sprite and disables its collider. ContainsKey guards allow calls before the
	/// bundles have loaded.
	/// </summary>
	public void SetFriendBattleButton()
	{
		// 普通のクエスト
		if (!dataContainer.IsSparring) {
			if (m_DPButton != null) {
				if (!m_DPButton.gameObject.activeSelf) {
					m_DPButton.gameObject.SetActive (true);
				}
			}
			if (m_Clicks.ContainsKey (DuelStartAtlas)) {
				m_Clicks [DuelStartAtlas].gameObject.SetActive (true);
				m_Clicks [DuelStartAtlas].m_Action = delegate() {
					DuelStart ();
				};
			}
			if (m_Clicks.ContainsKey (DuelStartAtlas02)) {
				m_Clicks [DuelStartAtlas02].gameObject.SetActive (false);
			}
			if (m_Labels.ContainsKey ("DuelNormalLP")) {
				m_Labels ["DuelNormalLP"].text = "DP -1個";
				m_Labels ["DuelNormalLP"].fontSize = 18;
				m_Labels ["DuelNormalLP"].overflowMethod = UILabel.Overflow.ResizeFreely;
			}
			if (m_Clicks.ContainsKey ("RecommendButton")) {
				m_Clicks ["RecommendButton"].GetComponent<UISprite> ().color = Color.white;
				m_Clicks ["RecommendButton"].GetComponent<Collider> ().enabled = true;
			}
		} else {
			if (m_DPButton != null) {
				if (m_DPButton.gameObject.activeSelf) {
					m_DPButton.gameObject.SetActive (false);
				}
			}
			if (m_Clicks.ContainsKey (DuelStartAtlas)) {
				m_Clicks [DuelStartAtlas].gameObject.SetActive (false);
			}
			if (m_Clicks.ContainsKey (DuelStartAtlas02)) {
				m_Clicks [DuelStartAtlas02].gameObject.SetActive (true);
				m_Clicks [DuelStartAtlas02].m_Action = delegate() {
					FriendBattleStart ();
				};
			}
			if (m_Clicks.ContainsKey ("RecommendButton")) {
				m_Clicks ["RecommendButton"].GetComponent<UISprite> ().color = Color.gray;
				m_Clicks ["RecommendButton"].GetComponent<Collider> ().enabled = false;
			}
		}
	}

	/// <summary>
	/// Performs the same party rebuild as Begin's server callback, without a request and in
	/// FriendBattle mode.
	/// </summary>
	public void SetDeck()
	{
		// 基底のお掃除
		m_Panel.clipOffset = new Vector2(0, m_Panel.clipOffset.y);
		m_Panel.transform.localPosition = new Vector3 (0, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);

		// ボタンアクションの設定
		System.Action<long> act = delegate(long user_card_id) {

			var param = dataContainer.getUserCardContainer(user_card_id);

			// ユニット情報のセット
			// ユニットステータス一覧画面に遷移
			int t = 1;
			if(param == null) {
				t = 0;
			}
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(t, user_card_id, 
				delegate() {
					MyPageTransControl.Instance.Back();
				}, null, 0));
		};

		m_UserCardIndex = new int[dataContainer.UserCardList.Length];
		m_ElementIndex = new int[5];
		for (var i = 0; i < m_ElementIndex.Length; i++) {
			m_ElementIndex [0] = -1;
		}

		for (var i = 0; i < m_UserCardIndex.Length; i++) {
			m_UserCardIndex [i] = i;
		}
		Array.Sort (m_UserCardIndex, DPSSort);

		for (var i = 0; i < m_Partys.Count; i++) {
			const int deck_identifier = 0;
			int deck_index = deck_identifier;

			QuestPartyManager control = m_Partys[i];
			control.m_DeckIndex = deck_index;
			control.ViewAction = act;
			control.Initialize(QuestPartyManager.Mode.FriendBattle, null);
		}
	}


	/// <summary>
	/// The first call creates the button, lays it out and updates the view. Every call then
	/// refreshes it with Set, so the first call runs Set twice.
	/// </summary>
	private void SetDuelPoint()
	{
		if (m_DPButton == null) {
			m_DPButton = DuelDPButton.GetInstance (transform);
			m_DPButton.transform.localPosition = new Vector3 (209f, 290f, 0f);

			m_DPButton.Set (dataContainer.DuelTopSelf, m_Atlas, dataContainer.DPLastGetTime);
			m_DPButton.DPFreeRestPosScale (new Vector3 (41f, 18f, 0f), Vector3.one * 0.8f, 10);
			m_DPButton.NextFreeFramePosScale (new Vector3(-9f, 21f, 0f));
			m_DPButton.InfoFramePos (new Vector3(-12f, -32f, 0f));
			m_DPButton.UpdateView (false);
		}
		m_DPButton.Set (dataContainer.DuelTopSelf, m_Atlas, dataContainer.DPLastGetTime);
	}

	private void SetQuestButton()
	{
		SetQuestButtonDuel ();
	}

	/// <summary>
	/// Indexes both start-button keys and RecommendButton directly, so it must run only after both
	/// bundles are registered, which the CreateButton chain ensures. It then calls
	/// SetFriendBattleButton, which repeats the toggle and also updates the DP label and the
	/// recommend button.
	/// </summary>
	private void SetQuestButtonDuel()
	{
		if (dataContainer.IsSparring) {
			m_Clicks[DuelStartAtlas].gameObject.SetActive(false);
			m_Clicks[DuelStartAtlas02].gameObject.SetActive(true);
			m_Clicks[DuelStartAtlas02].m_Action = delegate {
				FriendBattleStart ();
			};
		} else {
			m_Clicks[DuelStartAtlas02].gameObject.SetActive(false);
			m_Clicks[DuelStartAtlas].gameObject.SetActive(true);


			m_Clicks[DuelStartAtlas].m_Action = delegate {
				DuelStart ();
			};
		}

		SetFriendBattleButton ();


		// Asks the server for a deck against the selected opponent. Result code 0 replaces the
		// four slots and rebuilds the parties, and any other code shows a message. A network error
		// retries through rest.
		m_Clicks["RecommendButton"].m_Action = delegate() {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("push recommend button");

			System.Action rest = null;
			System.Action<string> check_mes = delegate(string mes) {
				new PopupMessage.Builder()
					.setTitle("確認")
					.setText(mes)
					.addButton(PopupButton.typeOk, null)
					.open();
			};

			rest = delegate() {
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask (dataContainer.Con.DuelSetDeckAttack (dataContainer.DuelSelectUser.user_id, delegate (CalreTo.LordeNo.DuelSetDeckAttackResponse Res) {
					WaitIcon.Stop ();
					if (Res.Rescode == 0) {
						for(var i = 0; i < 4; ++i)
						{
							// Slot i takes reply entry i directly, unlike Begin, which matches on
							// deck_pos. BattleCardList must therefore hold at least four entries.
							dataContainer.DuelTopSelf.card_param[i] = Res.BattleCardList[i];
						}
						ResetDeck();
					} else {
						check_mes("エラーが発生したため、\nキャンセルされました。");
					};
				}, PopupError.GetHandler(delegate() {
					rest();
				}), delegate() {
				}, WaitIcon.Progress));

			};
			rest();
		};
	}

	/// <summary>
	/// RaidTPObject is detached before this object is destroyed, since destroying a parent also
	/// destroys its children. The party nodes are destroyed first, then the menu itself.
	/// </summary>
	public override void End()
	{
		// TP 情報の更新
		if(dataContainer.RaidTPObject != null)
		{
			dataContainer.RaidTPObject.transform.parent = null;
			dataContainer.RaidTPObject.SetActive(false);
		}
		for(int i = 0; i < m_Partys.Count; i++) {
			UnityEngine.Object.Destroy (m_Partys [i].gameObject);
			m_Partys [i] = null;
		}
		m_Partys.Clear ();

		gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Refuses to go back while the alert window or any popup is open. Returns true only when it
	/// navigated back.
	/// </summary>
	public override bool Prev()
	{
		if(QuestMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}
		if(PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// Sends the duel deck as four id strings, with "-1" for empty slots. Slots [A, null, B, null]
	/// become ["A's id", "-1", "B's id", "-1"]. A leader in slot 0 is required before any request
	/// is sent.
	/// </summary>
	public void DuelStart()
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		System.Action start_quest = null;
		dataContainer.QuestActiveDeckID = (int)QuestPartyManager.QuestActiveDeckType.Duel;
		start_quest = delegate() {
			WaitIcon.Go(0.8f);
			var inputCardIdList = new List<string>();
			for(var i = 0; i < 4; ++i)
			{
				if(dataContainer.DuelTopSelf.card_param[i] != null)
				{
					inputCardIdList.Add(dataContainer.DuelTopSelf.card_param[i].card_param.user_card_id.ToString());
				}
				else
				{
					inputCardIdList.Add("-1");
				}
			}
			// On success several fields take element [0] of reply lists, so those lists must be
			// non-empty.
			dataContainer.Cm.setTask (dataContainer.Con.DuelStartQuest (dataContainer.DuelSelectUser.user_id, dataContainer.DuelSelectUser.duel_rank, dataContainer.DuelTopSelf.rank, dataContainer.DuelSelectIdx, inputCardIdList.ToArray(), dataContainer.DuelEvent.is_event, delegate(CalreTo.LordeNo.DuelStartQuestResponse DuelStartQuestRes) {
				System.Action click = delegate() {
					MyPageTransControl.Instance.Trans("DuelMenu");
				};
				WaitIcon.Stop ();
				if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_NONE) {
					dataContainer.DuelParam = DuelStartQuestRes.DuelXml[0];
					dataContainer.QuestInfo = DuelStartQuestRes.Quest [0];
					dataContainer.QuestInfo.category = 103;
					dataContainer.MapXml = DuelStartQuestRes.MapXml;
					dataContainer.FormationXml = DuelStartQuestRes.FormationXml;


					dataContainer.QuestCardList = DuelStartQuestRes.QuestCardList.ToArray ();
					dataContainer.QuestDeckList = DuelStartQuestRes.QuestDeckList.ToArray ();
					dataContainer.ClanEquipBattle = DuelStartQuestRes.ClanEquipList [0];
					dataContainer.ClanEquipBattleEnemy = DuelStartQuestRes.EnemyClanEquipList [0];
					dataContainer.QuestEnemyList = DuelStartQuestRes.QuestEnemyList.ToArray ();
					dataContainer.QuestBossList = DuelStartQuestRes.QuestBossList.ToArray ();
					dataContainer.BattleMessage = DuelStartQuestRes.BattleMessage.ToArray ();

					dataContainer.CollaborationType = DuelStartQuestRes.CollaborationType;

					// ストーリークエスト記憶用ドロップ情報格納参照のクリア
					dataContainer.NewStoryQuestDrop = null;

					// ユーザ状況をセット
					dataContainer.SetUserBase (DuelStartQuestRes.UserBase [0]);


					// リザルト用取得物をクリア
					dataContainer.GetExp = 0;
					// The result-screen gains are zeroed here so the coming battle's result starts
					// from nothing.
					dataContainer.GetMoney = 0;
					dataContainer.GetAp = 0;
					dataContainer.GetJuel = 0;
					dataContainer.GetTicket = 0;

					dataContainer.QuestItemList = new LitJson.CalreTo.UserItemContainer[0];
					dataContainer.QuestBadgeList = new LitJson.CalreTo.UserBadgeContainer[0];
					dataContainer.QuestGetCardList = new LitJson.CalreTo.MasterCardContainer[0];

					// Records which menu to return to after the battle.
					MyPageData.m_LastPage = MyPageData.LastPage.Duel;

					MainMenu.GetInstance ().ChangeSceneFade ("BattleLoad");

					// Nulling the action leaves this start button inert while the scene fades out.
					m_Clicks [DuelStartAtlas].m_Action = null;
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_ERROR) {
					new PopupMessage.Builder ()
													.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_CLOSE) {
					new PopupMessage.Builder ()
													.setText ("現在デュエルは開催されていません。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_TIMEUP) {
					new PopupMessage.Builder ()
													.setText ("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
							click ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_NO_DP) {
					new PopupMessage.Builder ()
													.setText ("DPが不足しています。\n戦闘を開始する事ができません。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_PARAM_ERROR) {
					new PopupMessage.Builder ()
													.setText ("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
							click ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_MATCHING) {
					new PopupMessage.Builder ()
													.setText ("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
							click ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_BAD_STATUS) {
					new PopupMessage.Builder ()
													.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
						})
													.open ();
				} else if (DuelStartQuestRes.Rescode == ServerConst.DUEL_START_MATCHING_ENEMY) {
					new PopupMessage.Builder ()
													.setText ("対戦相手がバトル中のため、対戦相手を変更します。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
							click ();
						})
													.open ();
				} else {
					new PopupMessage.Builder ()
													.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
													.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
							popup.close ();
						})
													.open ();
				}
				// Cleared after every reply, whether success or error.
				dataContainer.SupportUserList = null;

			}, PopupError.GetHandler(start_quest)));

		};
		// Without a leader in slot 0 only a popup is shown and no request is made.
		if (dataContainer.DuelTopSelf.card_param[0] == null) {
			new PopupMessage.Builder ()
				.setText ("リーダーユニットが設定されていません。\nリーダーユニットは必ず設定してください。")
			.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
					popup.close ();
				
			})
				.open ();
		} else {
			start_quest();
		}
	}

	/// <summary>
	/// Follows the same flow as DuelStart but sends the sparring deck along with the sparring user
	/// and chat ids. Every error popup returns to GuildChatMenu.
	/// </summary>
	public void FriendBattleStart()
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		System.Action start_quest = null;
		dataContainer.QuestActiveDeckID = (int)QuestPartyManager.QuestActiveDeckType.FriendBattle;
		start_quest = delegate() {
			WaitIcon.Go(0.8f);
			var inputCardIdList = new List<string>();
			for(var i = 0; i < 4; ++i)
			{
				if(dataContainer.SparringDeck[i] != null)
				{
					inputCardIdList.Add(dataContainer.SparringDeck[i].card_param.user_card_id.ToString());
				}
				else
				{
					inputCardIdList.Add("-1");
				}
			}
			dataContainer.Cm.setTask (dataContainer.Con.SparringStartQuest(dataContainer.SparringUserId, dataContainer.SparringChatId, inputCardIdList.ToArray(), 
				delegate(CalreTo.LordeNo.SparringStartQuestResponse DuelStartQuestRes) {
				System.Action click = delegate() {
					MyPageTransControl.Instance.Trans("GuildChatMenu");
				};
			WaitIcon.Stop ();
			if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_NONE) {
				dataContainer.DuelParam = DuelStartQuestRes.DuelXml[0];
				dataContainer.QuestInfo = DuelStartQuestRes.Quest [0];
				dataContainer.QuestInfo.category = 103;
				dataContainer.MapXml = DuelStartQuestRes.MapXml;
				dataContainer.FormationXml = DuelStartQuestRes.FormationXml;


				dataContainer.QuestCardList = DuelStartQuestRes.QuestCardList.ToArray ();
				dataContainer.QuestDeckList = DuelStartQuestRes.QuestDeckList.ToArray ();
				dataContainer.ClanEquipBattle = DuelStartQuestRes.ClanEquipList [0];
				dataContainer.ClanEquipBattleEnemy = DuelStartQuestRes.EnemyClanEquipList [0];
				dataContainer.QuestEnemyList = DuelStartQuestRes.QuestEnemyList.ToArray ();
				dataContainer.QuestBossList = DuelStartQuestRes.QuestBossList.ToArray ();
				dataContainer.BattleMessage = DuelStartQuestRes.BattleMessage.ToArray ();

				dataContainer.CollaborationType = DuelStartQuestRes.CollaborationType;

				// ストーリークエスト記憶用ドロップ情報格納参照のクリア
				dataContainer.NewStoryQuestDrop = null;

				// ユーザ状況をセット
				dataContainer.SetUserBase (DuelStartQuestRes.UserBase [0]);


				// リザルト用取得物をクリア
				dataContainer.GetExp = 0;
				dataContainer.GetMoney = 0;
				dataContainer.GetAp = 0;
				dataContainer.GetJuel = 0;
				dataContainer.GetTicket = 0;

				dataContainer.QuestItemList = new LitJson.CalreTo.UserItemContainer[0];
				dataContainer.QuestBadgeList = new LitJson.CalreTo.UserBadgeContainer[0];
				dataContainer.QuestGetCardList = new LitJson.CalreTo.MasterCardContainer[0];

				MyPageData.m_LastPage = MyPageData.LastPage.GuildChat;

				MainMenu.GetInstance ().ChangeSceneFade ("BattleLoad");

				// Clears the sparring start action so that a second tap during the scene fade
				// cannot send another start request.
				m_Clicks [DuelStartAtlas02].m_Action = null;
			} else if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_ERROR) {
				new PopupMessage.Builder ()
					.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			} else if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_TIMEUP) {
				new PopupMessage.Builder ()
					.setText ("このルームの有効時間が終了しました。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			} else if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_MATCHING) {
				new PopupMessage.Builder ()
					.setText ("すでに他のユーザーと戦闘中です。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			} else if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_CANCEL) {
				new PopupMessage.Builder ()
					.setText ("このルームは削除されました。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			} else if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_BAD_STATUS) {
				new PopupMessage.Builder ()
					.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			} else if (DuelStartQuestRes.Rescode == ServerConst.SPARRING_START_BAD_STATUS_DECK) {
				new PopupMessage.Builder ()
					.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			} else {
				new PopupMessage.Builder ()
					.setText ("エラー" + DuelStartQuestRes.Rescode.ToString () + "\n予期せぬエラーが発生しました。")
					.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
						popup.close ();
						click();
					})
					.open ();
			}

			dataContainer.SupportUserList = null;
		}, PopupError.GetHandler(start_quest)));
	};
	// The leader check uses sparring slot 0.
	if (dataContainer.SparringDeck[0] == null) {
		new PopupMessage.Builder ()
			.setText ("リーダーユニットが設定されていません。\nリーダーユニットは必ず設定してください。")
			.addButton (PopupButton.typeOk, delegate(PopupMessage popup) {
				popup.close ();

			})
			.open ();
	} else {
		start_quest();
	}
}

		
	#region ソート
	/// <summary>
	/// Orders by elementType ascending and breaks ties with DPSSort.
	/// </summary>
	private int ElementSort(int l, int r) 
	{
		if (dataContainer.UserCardList [l].elementType == 
			dataContainer.UserCardList [r].elementType) {
			return DPSSort (l, r);
		}
		if (dataContainer.UserCardList [l].elementType < 
			dataContainer.UserCardList [r].elementType) {
			return -1;
		}
		return 1;
	}
	/// <summary>
	/// Orders by user_card_id ascending. It never returns 0, so equal ids compare as 1.
	/// </summary>
	private int UserCardIDSort(int l, int r)
	{
		if (dataContainer.UserCardList [l].user_card_id <
			dataContainer.UserCardList [r].user_card_id) {
			return -1;
		}
		return 1;
	}
	/// <summary>
	/// Orders by descending attack per attack interval, with ties going to the lower card id.
	/// Attack 300 at speed 1.5 gives 200, and 240 at speed 1.0 gives 240, so the second card sorts
	/// first.
	/// </summary>
	private int DPSSort(int l, int r) 
	{
		var lDPS = CalcDPS (dataContainer.UserCardList [l].attackSpeed,
			dataContainer.UserCardList [l].last_atk);
		var rDPS = CalcDPS (dataContainer.UserCardList [r].attackSpeed,
			dataContainer.UserCardList [r].last_atk);

		if(lDPS == rDPS) {
			return UserCardIDSort(l, r);
		}
		if(lDPS < rDPS) {
			return 1;
		}
		return -1;
	}
	/// <summary>
	/// Returns ATK / ASP. With ASP 0, float division yields infinity, or NaN when ATK is also 0.
	/// </summary>
	private float CalcDPS(float ASP, int ATK)
	{
		var spd = 1.0f / ASP;
		return ((ATK) * spd);
	}
	/// <summary>
	/// Treats CRI as a percentage. ATK 200, ASP 2 and CRI 150 give 100 × 1.5 = 150.
	/// </summary>
	private float CalcDPS(float ASP, int ATK, int CRI)
	{
		var spd = 1.0f / ASP;
		return ((ATK) * spd) * (CRI / 100.0f);
	}
	#endregion

	/// <summary>
	/// Fills slot DeckPos with the first card, in sorted order, whose element equals
	/// WEAK_POINT[EnemyElement] and which no other slot already holds. The card is copied through a
	/// JSON round-trip into a deck-card container.
	/// </summary>
	private void ChangeForm (int EnemyElement, int DeckPos)
	{
		int i = 0;
		for(var j = 0; j < m_UserCardIndex.Length; j++) {
			if(dataContainer.UserCardList[m_UserCardIndex[j]].elementType != WEAK_POINT[EnemyElement]) {
				continue;
			}
			// In the inner loop, a break means another slot already holds this card. Reaching
			// DECK_CARD_MAX means no other slot holds it.
			i = 0;
			for(; i < dataContainer.DECK_CARD_MAX; i++) {
				if (DeckPos == i) {
					continue;
				}
				if(dataContainer.DuelTopSelf.card_param[i].card_param.user_card_id == dataContainer.UserCardList[m_UserCardIndex[j]].user_card_id) {
					break;
				}
			}
			if(i == dataContainer.DECK_CARD_MAX) {
				dataContainer.DuelTopSelf.card_param[DeckPos].card_param = LitJson.JsonMapper.ToObject<UserDeckCardContainer>(dataContainer.UserCardList[m_UserCardIndex[j]].ToJson());
				break;
			}
		}

		// When the examined slot holds id -1, a second scan runs over all cards regardless of
		// element.
		if(dataContainer.DuelTopSelf.card_param[i].card_param.user_card_id == -1) {
			for(var j = 0; j < m_UserCardIndex.Length; j++) {
				i = 0;
				for(; i < dataContainer.DECK_CARD_MAX; i++) {
					if (DeckPos == i) {
						continue;
					}
					if(dataContainer.DuelTopSelf.card_param[i].card_param.user_card_id == dataContainer.UserCardList[m_UserCardIndex[j]].user_card_id) {
						break;
					}
				}
				if(i == dataContainer.DECK_CARD_MAX) {
					dataContainer.DuelTopSelf.card_param[DeckPos].card_param = LitJson.JsonMapper.ToObject<UserDeckCardContainer>(dataContainer.UserCardList[m_UserCardIndex[j]].ToJson());
				}
			}
		}
	}

	// デッキを変更したら実行する必要がある
	private void ResetDeck()
	{
		// Rebuilds each party node in Duel mode with the same status-screen action used in Begin.
		System.Action<long> act = delegate(long user_card_id) {

			var param = dataContainer.getUserCardContainer(user_card_id);

			// ユニット情報のセット
			// ユニットステータス一覧画面に遷移
			int t = 1;
			if(param == null) {
				t = 0;
			}
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(t, user_card_id, 
				delegate() {
					MyPageTransControl.Instance.Back();
				}, null, 0));
		};

		for (var i = 0; i < m_Partys.Count; i++) {
			const int deck_identifier = 0;
			int deck_index = deck_identifier;

			QuestPartyManager control = m_Partys[i];
			control.m_DeckIndex = deck_index;
			control.ViewAction = act;
			control.Initialize(QuestPartyManager.Mode.Duel, null);
		}
	}



}

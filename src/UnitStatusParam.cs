/*
 * Shows one unit card on a menu screen: its stats, skills, badges, lock and support state, two
 * voice clips and an animated model, for one of six list types. The caller sets the list type,
 * index and return action with SetParam, then Initialize chooses where the card data comes from (a
 * server request, local containers or a converted master record) and fetches ability data, and
 * IsInitializeEnd reports ready once both are present. Begin binds every button either to a real
 * action or to a cancel sound, depending on whether the card may be modified, fills labels through
 * UpdateParameter and starts the model and voice loads. Update polls the model load every frame
 * and caches models by bundle id, counts down the tap cooldown and keeps the page arrows in step
 * with the centred page. Terminate and OnDestroy stop the voice coroutine and release the loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// The singleton base supplies dataContainer and the Initialize, Begin, Terminate and End hooks
/// that this class overrides.
/// </summary>
public class UnitStatusParam : MenuBaseSingleton<UnitStatusParam>
{
	#region 定数配列

	/// <summary>
	/// List type codes passed to SetParam. Initialize branches on them, and the is...() helpers
	/// compare m_ListType against them to decide which buttons work.
	/// </summary>
	public const int ListType_GetLeader = 0;
	public const int ListType_GetMyUnit = 1;
	public const int ListType_GetLibrary = 2;
	public const int ListType_GetDummy = 3;
	public const int ListType_GetDuelEnemy = 4;
	public const int ListType_GetGachaMax = 5;
	/// <summary>
	/// Skill summaries longer than this are cut to their first 47 characters plus an ellipsis, so
	/// the shown text is 48 characters long. For example, a 60-character summary becomes 47
	/// characters followed by "…".
	/// </summary>
	private const int INFO_LIMIT = 48;
	
	#endregion

	/// <summary>
	/// Index of the open skill detail: 0 leader, 1 unit, 2 auto, 3 extra, or -1 when none is open.
	/// SetSkill uses it to reopen the same detail after a gacha view swap, and OkButton and End
	/// reset it to -1.
	/// </summary>
	private int skillTypeIndex = -1;
	/// <summary>
	/// Component lookups filled in Awake and indexed by string names in the rest of the class.
	/// Indexing a name that is not present throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string,UISprite> m_Sprites;
	private Dictionary<string,UILabel> m_Labels;
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, ButtonCollider> m_ButtonCollider;
	private Dictionary<string, UIButtonScale> m_ButtonScale;
	
	[SerializeField] private LeaderCardImage m_Card;
	[SerializeField] private GridItemList m_GridItemList;
	[SerializeField] private ScrollButton m_ScrollButton;
	[SerializeField] private UIPanel m_SkillPanel;
	[SerializeField] private Transform m_UnitModelPivot;
	[SerializeField] private Camera m_UnitModelCamera;
	[SerializeField] private UIGrid m_StarGrid;
	[SerializeField] private AtlasNumber m_LevelValue;
	[SerializeField] private UILabel[] m_ElementValue;
	[SerializeField] private RadarChart m_RadarChart;
	[SerializeField] private UISprite[] m_FavoSprite;
	[SerializeField] private UILabel m_FavoExp;
	[SerializeField] private UILabel m_FavoLv;
	[SerializeField] private UILabel m_FavoLvMax;
	[SerializeField] private GameObject evoButton;
	[SerializeField] private GameObject upgradeButton;
	[SerializeField] private GameObject warningText;

	/// <summary>
	/// Which gacha view is shown: 0 base, 1 evolved, 2 upgraded. ConvertGachaToDetail toggles it.
	/// </summary>
	private int statusViewType = 0;
	private int m_ListType = 0;
	/// <summary>
	/// Its meaning depends on the list type. It is the argument of the leader detail request, the
	/// key for getUserCardContainer, or an index into the library or gacha arrays.
	/// </summary>
	private long m_ListIndex;
	/// <summary>
	/// Invoked by Prev and handed to the status bar's return control in Begin.
	/// </summary>
	private Action m_ReturnAct = null;
	/// <summary>
	/// Last centred page seen by Update. The arrow state is recomputed only when the page changes.
	/// </summary>
	private int m_Index = 0;
	
	private UserDetailCardContainer m_CardData = null;

	private AssetBundleObjects m_UnitModel = null;
	private Dictionary<int, VoiceContainer> voiceList = new Dictionary<int, VoiceContainer>();
	
	/// <summary>
	/// Forwarded as-is to the leader card detail request.
	/// </summary>
	private int status = 0;
	/// <summary>
	/// Frames left before the evolution or upgrade button accepts another tap. Update decrements it
	/// once per frame.
	/// </summary>
	private int waitTime = 0;
	
	private GameObject m_Model;
	private AudioSource m_AudioSource;
	private List<Voice> m_Voices;
	/// <summary>
	/// Next voice slot to try when the voice button is tapped. With both clips loaded it cycles 0,
	/// 1, 0, …
	/// </summary>
	private int m_PlayVoiceIndex;
	/// <summary>
	/// Handle of the running LoadingVoice coroutine, or null. It is stopped before a new list is
	/// built and in Terminate and OnDestroy.
	/// </summary>
	private Coroutine m_LoadingVoice;

	#region ユニットモデル保持用変数
	
	private Dictionary<int, GameObject> modelDictionary = new Dictionary<int, GameObject>(); // ユニットのモデルを一時保持するためのディクショナリ
	private List<int> assetBundleIdList = new List<int>();
	/// <summary>
	/// Handle returned by assetBundleManager.Load for the pending model. It is used to fetch,
	/// unload or retry the load.
	/// </summary>
	private int m_UnitLoadNo = Global.LoadInitialValue;
	/// <summary>
	/// Bundle id of the model that should be visible. It is the key under which Update caches the
	/// instantiated model.
	/// </summary>
	private int modelDictionaryIndex = -1;
	
	#endregion
	
	/// <summary>
	/// Mirrors the card's protect flag (1 means locked). It picks the lock icon and the request
	/// sent by the lock button.
	/// </summary>
	private bool m_IsLock = false;

	/// <summary>
	/// Set to true once ability data for the current card has arrived. Together with m_CardData it
	/// gates IsInitializeEnd.
	/// </summary>
	private bool m_isAbilityGet = false;
	/// <summary>
	/// Ability shown in the auto skill slot. A card_ability_id of -1 means the card has no ability,
	/// and that slot is hidden.
	/// </summary>
	private AbilityContainer m_UserAbility = null;
	/// <summary>
	/// Card shown when the list type is ListType_GetDummy. It must be assigned before Initialize
	/// runs.
	/// </summary>
	public UserDetailCardContainer m_DummyUser = null;

	[SerializeField] private GameObject m_Story;
	/// <summary>
	/// Index into ZukanCardQuestList of the entry whose card_root_id matches the current card, or
	/// -1 when none matches. The two conversion methods set it, and the story buttons read it.
	/// </summary>
	private int m_QuestListIndex;
	/// <summary>
	/// Half the gap between the two story buttons. When both are shown they sit at x = -55 and x =
	/// +55, and a lone Part1 sits at 0.
	/// </summary>
	private readonly int STORY_BUTTON_X = 55;

	public UnitStatusParam()
	{
	}
	
	public static UnitStatusParam GetInstance()
	{
		// Returns the shared instance, using the given prefab path for the menu.
		return MenuBaseSingleton<UnitStatusParam>.GetInstance("Prefabs/MyPage/UnitStatus/UnitParamMenu");
	}

	/// <summary>
	/// Runs once. It builds the name lookups, adds a silent-on-awake AudioSource for voices, and
	/// binds the buttons whose behaviour does not depend on the card, then hides the menu until
	/// Begin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		m_ButtonCollider = MyPageUtility.ListupComponent<ButtonCollider>(gameObject);
		m_ButtonScale = MyPageUtility.ListupComponent<UIButtonScale>(gameObject);
		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;

		// Toggles a gacha card between its base and evolved views. ConvertGachaToDetail returns to
		// view 0 if view 1 is already shown, then every dependent part is rebuilt from the new
		// m_CardData.
		m_Clicks["EvoButton"].m_Action = () =>
		{
			// Ignores the tap while the cooldown set by a previous evolution or upgrade tap is
			// still counting down.
			if (waitTime > 0)return;
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Global.GarbageCollection(true, true);
			//進化一覧タップ
			m_CardData = ConvertGachaToDetail(dataContainer.GachaUnitParamContainer[m_ListIndex], 1);
			//UIを操作
			UpdateParameter();
			//モデルをロード
			m_UnitModelPivot.gameObject.SetActive(false);
			// The pivot is hidden first on purpose. Update only attaches a freshly loaded model
			// while the pivot is inactive, and a cached model makes LoadModel show the pivot again
			// at once.
			LoadModel();
			//画像を変更
			m_Card.Reload(Global.GetMImageUrl(m_CardData.cardno, m_CardData.upgrade_level));
			SetClickCardViewButton();
			SetArtifacts();
			SetVoice();
			SetRareStar();
			SetSkill();
			// Blocks further evolution and upgrade taps for 5 frames while the new model and
			// voices start loading.
			waitTime = 5;
		};
		
		// Same as the evolution button but for the upgraded view (type 2). Tapping it while the
		// upgraded view is shown returns to the base view.
		m_Clicks["UpgradeButton"].m_Action = () =>
		{
			if (waitTime > 0)return;
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Global.GarbageCollection(true, true);
			//強化一覧タップ
			m_CardData = ConvertGachaToDetail(dataContainer.GachaUnitParamContainer[m_ListIndex], 2);
			//UIを操作
			UpdateParameter();
			//モデルをロード
			m_UnitModelPivot.gameObject.SetActive(false);
			LoadModel();
			//画像を変更
			m_Card.Reload(Global.GetMImageUrl(m_CardData.cardno, m_CardData.upgrade_level));
			SetClickCardViewButton();
			SetArtifacts();
			SetVoice();
			SetRareStar();
			SetSkill();
			// The upgrade path waits 10 frames, twice the evolution cooldown.
			waitTime = 10;
		};

		// 左スライド
		m_Clicks["LeftArrow"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Only moves the grid. Update notices the new centred page and refreshes the arrows.
			m_GridItemList.Prev();
		};
		// 右スライド
		m_Clicks["RightArrow"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next();
		};

		// スキル詳細
		m_Clicks["SkillDetail"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_Sprites["SkillDetail"].gameObject.SetActive(false);
			m_Clicks["LeftArrow"].gameObject.SetActive(true);
			m_Clicks["RightArrow"].gameObject.SetActive(true);
			m_SkillPanel.gameObject.SetActive(true);
			m_ScrollButton.gameObject.SetActive(true);
			// Reads the first Animator found under the pivot, so a model must already be attached
			// when the detail is closed.
			Animator animator = m_UnitModelPivot.GetComponentInChildren<Animator>();
			UnitUrAura ur_aura = animator.GetComponent<UnitUrAura>();
			// Models carrying a UnitUrAura component use the Wait_R2 state instead of Wait_R.
			if (ur_aura == null)
			{
				animator.Play("Wait_R");
			}
			else
			{
				animator.Play("Wait_R2");
			}
		};
		
		// OKボタン
		m_Clicks["OkButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_Sprites["SkillDetail"].gameObject.SetActive(false);
			m_Clicks["LeftArrow"].gameObject.SetActive(true);
			m_Clicks["RightArrow"].gameObject.SetActive(true);
			m_SkillPanel.gameObject.SetActive(true);
			m_ScrollButton.gameObject.SetActive(true);
            skillTypeIndex	= -1;
			Animator animator = m_UnitModelPivot.GetComponentInChildren<Animator>();
			UnitUrAura ur_aura = animator.GetComponent<UnitUrAura>();
			if (ur_aura == null)
			{
				animator.Play("Wait_R");
			}
			else
			{
				animator.Play("Wait_R2");
			}
		};
		
		// ユニット簡易表示ボタン
		m_Clicks["p_btn_true"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			//簡易
			MyPageTransControl.Instance.Trans("SublimationMemberMenuID", m_CardData.user_card_id);
		};
		
		// Starts with the detail overlay closed. The whole menu is deactivated until Begin
		// activates it.
		m_Sprites["SkillDetail"].gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Must be called before Initialize, because Initialize and every is...() helper read these
	/// fields. status defaults to 0 and only affects the leader request.
	/// </summary>
	public void SetParam(int type, long index, Action ret, int status = 0)
	{
		m_ListType = type;
		m_ListIndex = index;
		m_ReturnAct = ret;
		this.status = status;
	}

	public override void Initialize()
	{
		//アビリティ
		m_isAbilityGet = false;
		// The action is declared before it is assigned so it can pass itself to
		// PopupError.GetHandler as the retry after a failed request.
		Action get_user_ability_list = null;
		get_user_ability_list = () =>
		{
			Debug.Log("get ability list start");
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetAbilityList(
				(GetUserAbillityListRes) => {
					Debug.Log("get user ability list complete");
					// When m_CardData is null in the callback, m_isAbilityGet stays false and
					// IsInitializeEnd stays false. In the non-leader branches m_CardData is
					// assigned before this request is issued.
					if(m_CardData != null)
					{
						dataContainer.UserAbilityList = GetUserAbillityListRes.AbilityList.ToArray ();
						var ability_id = dataContainer.GetEquipUserAbillityID(m_CardData);
						// For the gacha view, ConvertGachaToDetail has already built m_UserAbility
						// from master data, so the fetched list does not replace it.
						if(!isGachaMaxUnit()) m_UserAbility = dataContainer.GetUserAbility (ability_id);
						m_isAbilityGet = true;
					}
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				},
				PopupError.GetHandler(get_user_ability_list),
				() => {},
				WaitIcon.Progress
			));
		};
		
		//献上
		m_Clicks["p_btn_true"].gameObject.SetActive(false);
		
		// Another player's leader card arrives from the server. m_CardData is cleared so
		// IsInitializeEnd stays false until the response is stored.
		if (m_ListType == ListType_GetLeader)
		{
			Debug.Log("listtype :getlerder");
			m_CardData = null;
			Action get_leader_card_detail = null;
			get_leader_card_detail = () =>
			{
				WaitIcon.Go(0f);
				dataContainer.Cm.setTask(dataContainer.Con.GetLeaderCardDetail
					(
						this.m_ListIndex,
						this.status,
						(GetLeaderCardDetailRes) => {
							Debug.Log("GetLeaderCardDetail Complete.\n");
							this.m_CardData = GetLeaderCardDetailRes.LeaderCardDetail[0];
                            // Ability order of precedence: the stored FriendAbility when the flag
                            // is set and its id is not -1; then Ability[0] from the response when
                            // it is non-null, which overrides; finally a placeholder with id -1,
                            // so later code can read card_ability_id without a null check.
                            if (dataContainer.IsGetAbility) {
                                if (dataContainer.FriendAbility.card_ability_id != (-1)) {
                                    this.m_UserAbility = dataContainer.FriendAbility;
                                } else {
                                    this.m_UserAbility = null;
                                }
                                // The flag is consumed by this read, so a later leader view starts
                                // without the friend ability.
                                dataContainer.IsGetAbility = false;
                            } else {
                                m_UserAbility = null;
                            }
						if(GetLeaderCardDetailRes.Ability[0] != null)
						{
							this.m_UserAbility = GetLeaderCardDetailRes.Ability[0];
						}
						if(m_UserAbility == null)
						{
							m_UserAbility = new AbilityContainer();
							m_UserAbility.card_ability_id = -1;
							m_UserAbility.user_card_id = -1;
						}
							m_isAbilityGet = true;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
					},
					PopupError.GetHandler(get_leader_card_detail),
					() => {},
					WaitIcon.Progress
				));
			};
			get_leader_card_detail();
		}
		else if (m_ListType == ListType_GetMyUnit)
		{
			Debug.Log("listtype :getmyunit");
			m_CardData = dataContainer.getUserCardContainer(this.m_ListIndex);
			// The sublimation button appears only for rarity 6 cards that can still be upgraded.
			// For example, max_upgrade_level 3 with upgrade_level 1 shows it, while upgrade_level
			// 3 or max_upgrade_level 0 hides it.
			if(m_CardData.max_upgrade_level > 0 && m_CardData.upgrade_level < m_CardData.max_upgrade_level && m_CardData.rarity == 6)
			{
				m_Clicks["p_btn_true"].gameObject.SetActive(true);
			}
			get_user_ability_list();
		}
		else if (m_ListType == ListType_GetLibrary)
		{
			Debug.Log("listtype :getlibrary");
			m_CardData = ConvertZukanToDetail(dataContainer.ZukanCardList[this.m_ListIndex]);
			get_user_ability_list();
		}
		else if (m_ListType == ListType_GetDummy)
		{
			Debug.Log("listtype :getdummy");
			m_CardData = m_DummyUser;
			get_user_ability_list();
		}
		else if(m_ListType == ListType_GetDuelEnemy)
		{
			Debug.Log("listtype :getduelenemy");
			m_CardData = dataContainer.DuelEnemyUnitInfo;
			get_user_ability_list();
		}
		else if(m_ListType == ListType_GetGachaMax)
		{
			Debug.Log("listtype :GetGachaMax");
			m_CardData = ConvertGachaToDetail(dataContainer.GachaUnitParamContainer[m_ListIndex], 0);
			get_user_ability_list();
		}

        // Destroys the previous model and every cached model so that each Initialize starts with
        // an empty cache. Begin then loads the current card's model again.
        if (m_Model != null)
        {
            Destroy(m_Model);
        }
        foreach (KeyValuePair<int, GameObject> pair in modelDictionary)
        {
            Destroy(pair.Value);
        }
        modelDictionary.Clear();
        
        // The voice button stays disabled and inert until LoadingVoice has a clip and Begin binds
        // the play action.
        m_ButtonCollider["VoiceButton"].Set(false);
        m_Clicks["VoiceButton"].m_Action = () => {};
        
        // Returns the skill panel to its starting scroll position by moving the panel and its clip
        // offset by opposite amounts (-59 and +59). This keeps the clipped area on screen in
        // place.
        Vector3 pos = m_SkillPanel.transform.localPosition;
        m_SkillPanel.transform.localPosition = new Vector3(-59, pos.y, pos.z);
        m_SkillPanel.clipOffset = new Vector2(59, m_SkillPanel.clipOffset.y);
		
		// Power-up and support make no sense for a library entry, so those buttons are hidden
		// there rather than disabled.
		m_ButtonCollider["PowerUpButton"].gameObject.SetActive(!isLibrary());
		m_ButtonCollider["SupportButton"].gameObject.SetActive(!isLibrary());
		
		m_Story.gameObject.SetActive(isLibrary());
		if (isLibrary())
		{
			// Story states, with card_story_id compared against card_story_id_max. For example,
			// with max 3: id 4 means all parts are cleared and both part buttons are enabled, and
			// id 2 shows the not-cleared label with the buttons disabled. When both are 0, the
			// no-story label is shown.
			m_Labels["Story"].gameObject.SetActive(m_CardData.card_story_id_max > 0);
			m_Labels["NoStory"].gameObject.SetActive(m_CardData.card_story_id == 0 && m_CardData.card_story_id_max == 0);
			m_Labels["NoClearStory"].gameObject.SetActive(m_CardData.card_story_id <= m_CardData.card_story_id_max && m_CardData.card_story_id_max > 0);
			m_ButtonCollider["Part1Button"].Set(m_CardData.card_story_id > m_CardData.card_story_id_max && m_CardData.card_story_id_max > 0);
			m_ButtonCollider["Part2Button"].Set(m_CardData.card_story_id > m_CardData.card_story_id_max && m_CardData.card_story_id_max > 0);
			// m_QuestListIndex of -1 short-circuits before the array is indexed. Otherwise it is
			// true only when the quest entry has a non-empty novel_part2 whose first id is not
			// null.
			bool is_last = m_QuestListIndex != -1 && (dataContainer.ZukanCardQuestList[m_QuestListIndex].novel_part2 != null
			                                          && dataContainer.ZukanCardQuestList[m_QuestListIndex].novel_part2.Length > 0
			                                          && dataContainer.ZukanCardQuestList[m_QuestListIndex].novel_part2[0] != null);
			// When Part2 is shown, the pair is spread to -55 and +55. Otherwise Part1 alone is
			// centred at x = 0.
			m_ButtonCollider["Part2Button"].gameObject.SetActive(is_last || m_CardData.card_story_id_max == 0);
			if (is_last || m_CardData.card_story_id_max == 0)
			{
				m_ButtonCollider["Part1Button"].transform.localPosition = new Vector3(-STORY_BUTTON_X, m_ButtonCollider["Part1Button"].transform.localPosition.y, m_ButtonCollider["Part1Button"].transform.localPosition.z);
				m_ButtonCollider["Part2Button"].transform.localPosition = new Vector3(STORY_BUTTON_X, m_ButtonCollider["Part2Button"].transform.localPosition.y, m_ButtonCollider["Part2Button"].transform.localPosition.z);
			}
			else
			{
				m_ButtonCollider["Part1Button"].transform.localPosition = new Vector3(0, m_ButtonCollider["Part1Button"].transform.localPosition.y, m_ButtonCollider["Part1Button"].transform.localPosition.z);
			}

			// Both story buttons record the current quest entry before StartNovel changes scene,
			// and both index with m_QuestListIndex.
			m_Clicks["Part1Button"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.CurrentCardQuest = dataContainer.ZukanCardQuestList[m_QuestListIndex];
				StartNovel(dataContainer.ZukanCardQuestList[m_QuestListIndex].novel_part1);
			};
			
			m_Clicks["Part2Button"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.CurrentCardQuest = dataContainer.ZukanCardQuestList[m_QuestListIndex];
				StartNovel(dataContainer.ZukanCardQuestList[m_QuestListIndex].novel_part2);
			};
		}
	}

	public override bool IsInitializeEnd()
	{
		// Both the card data and the ability data must be present. Either one can arrive
		// asynchronously from a server callback.
		return m_CardData != null && m_isAbilityGet;
	}

	/// <summary>
	/// Runs after initialization. It binds the card-dependent buttons, fills every visible field
	/// and starts the model and voice loads, reading m_CardData and m_UserAbility throughout.
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.UnitStatus);
		MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
		// Three pages. Update disables the left arrow on page 0 and the right arrow on page 2.
		m_ScrollButton.Initialize(3);
		m_UnitModelPivot.transform.localScale = Vector3.one;
		
		SetClickServantButton();
		SetClickSupportButton();
		// Power-up is offered only for the player's own unit that is below its max level. In every
		// other case the button plays a cancel sound.
		if (isModification() && m_CardData.level < m_CardData.max_level)
		{
			m_Clicks["PowerUpButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("UnitPowerUpMenuID", m_CardData.user_card_id);
			};
			m_ButtonCollider["PowerUpButton"].Set(true);
		}
		else
		{
			m_Clicks["PowerUpButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
			m_ButtonCollider["PowerUpButton"].Set(false);
		}
		
		if(isModification())
		{
			m_Clicks["BadgeSlotButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("UnitStatusBadge", m_CardData);
			};
			m_ButtonCollider["BadgeSlotButton"].Set(true);
		}
		else
		{
			m_Clicks["BadgeSlotButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
		}
		if(isModification())
		{
			m_Clicks["AbilityFrame"].m_Action = () =>
			{
                Debug.Log("ability Frane tap");
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("UnitStatusAbillity", m_CardData);
			};
			m_ButtonCollider["AbilityFrame"].Set(true);
		}
		else
		{
			m_Clicks["AbilityFrame"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
		}
		
		// Resets the current model, if any, to its wait animation. The UnitUrAura variant uses the
		// second wait animation.
		if (m_Model != null)
		{
			UnitBaseAnim unit_base_anim = m_Model.GetComponent<UnitBaseAnim>();
			UnitUrAura ur_aura = m_Model.GetComponent<UnitUrAura>();
			if (ur_aura == null)
			{
				unit_base_anim.ChangeAnim(BattleUnitAnimeTbl.Wait_R_Anim, 0.0f);
			}
			else
			{
				unit_base_anim.ChangeAnim(BattleUnitAnimeTbl.Wait_R2_Anim, 0.0f);												
			}
		}
		SetClickCardViewButton();
		
		UpdateParameter();

		// Lock state is taken from the card before the lock button is bound, because that button's
		// request depends on it.
		m_IsLock = m_CardData.protect == 1;
		SetClickLockButton();
		
		// Hides the pivot so that Update shows it once the model load completes, or LoadModel
		// shows it at once for a cached model.
		m_UnitModelPivot.gameObject.SetActive(false);
		LoadModel();

		// Hero quest is available when the card has story parts and is either the player's own
		// card (matching user_id) or a library entry.
		if (m_CardData.card_story_id_max > 0 && (dataContainer.UserBase.user_id == m_CardData.user_id || isLibrary()))
		{
			m_ButtonCollider["HeroQuestButton"].Set(true);
			m_Clicks["HeroQuestButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("HeroQuestMenuID", m_CardData.root_id);
			};
		}
		else
		{
			m_ButtonCollider["HeroQuestButton"].Set(false);
			m_Clicks["HeroQuestButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
		}

		// The not-cleared marker shows while some story remains: card_story_id is at least 1 and
		// not beyond card_story_id_max.
		if (m_CardData.card_story_id > 0 && m_CardData.card_story_id <= m_CardData.card_story_id_max && (dataContainer.UserBase.user_id == m_CardData.user_id || isLibrary()))
		{
			m_Sprites["NotClearHeroQuestIcon"].gameObject.SetActive(true);
		}
		else
		{
			m_Sprites["NotClearHeroQuestIcon"].gameObject.SetActive(false);
		}
		
		m_Card.Reload(Global.GetMImageUrl(m_CardData.cardno, m_CardData.upgrade_level));
		MiddleCard.attachEffect(m_CardData.cardno, m_CardData.upgrade_level);

		// Two voice slots are always created. Their paths come from voice_id when it is positive,
		// from cardno when the card is at its last evolution (evo_lv == evo_max), and from root_id
		// otherwise. The second call of each pair passes true.
		m_Voices = new List<Voice>();
		m_Voices.Add(new Voice());
		m_Voices.Add(new Voice());
		if(m_CardData.voice_id > 0)
		{
			m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.voice_id);
			m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.voice_id, true);
		}	
		else if(m_CardData.evo_max == m_CardData.evo_lv)
		{
			m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.cardno);
			m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.cardno, true);
		}
		else
		{
			m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.root_id);
			m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.root_id, true);
		}
		// Starts both loads, then starts the coroutine that turns finished loads into clips.
		m_Voices.ForEach((x) => { LoadVoice(x); });
		m_LoadingVoice = StartCoroutine(LoadingVoice());

		m_PlayVoiceIndex = 0;
		// Same playback rule as in SetVoice. A tap while audio plays is ignored. Otherwise it
		// plays the first loaded clip at or after m_PlayVoiceIndex, wrapping to 0, then advances
		// the index modulo the slot count. With only slot 1 loaded, every tap plays slot 1.
		m_Clicks["VoiceButton"].m_Action = () =>
		{
			if (m_AudioSource.isPlaying == false)
			{
				if (m_PlayVoiceIndex < 0 || m_PlayVoiceIndex >= m_Voices.Count)return;
				m_PlayVoiceIndex = m_Voices.FindIndex(m_PlayVoiceIndex, (x) => { return x.m_VoiceClip != null;});
				if (m_PlayVoiceIndex == -1)
				{
					m_PlayVoiceIndex = m_Voices.FindIndex(0, (x) => { return x.m_VoiceClip != null;});
				}
				if (m_PlayVoiceIndex == -1)return;
				
				m_AudioSource.clip = m_Voices[m_PlayVoiceIndex].m_VoiceClip;
				m_AudioSource.volume = MyPageData.m_VoiceVolume;
				m_AudioSource.Play();
				m_PlayVoiceIndex += 1;
				m_PlayVoiceIndex %= m_Voices.Count;
				
			}
		};

		// A library entry shows the slot count for its full awake level (awake_max). Other cards
		// use their current awake level.
		int num = m_CardData.awake;
		if (isLibrary())
		{
			num = m_CardData.awake_max;
		}
		int maxNum = MyPageData.GetEquipBadgeNum(m_CardData.rarity, num);
		int[] badgeId =
		{
			m_CardData.badge_pos0_id,
			m_CardData.badge_pos1_id,
			m_CardData.badge_pos2_id,
			m_CardData.badge_pos3_id,
			m_CardData.badge_pos4_id
		};
		int[] badgeRarity =
		{
			m_CardData.badge_pos0_rarity,
			m_CardData.badge_pos1_rarity,
			m_CardData.badge_pos2_rarity,
			m_CardData.badge_pos3_rarity,
			m_CardData.badge_pos4_rarity
		};
		var badgeSpr = new UISprite[5]
		{
			m_Sprites["Badge1"],
			m_Sprites["Badge2"],
			m_Sprites["Badge3"],
			m_Sprites["Badge4"],
			m_Sprites["Badge5"]
		};
		var frameSpr = new UISprite[5]
		{
			m_Sprites["BadgeFrame1"],
			m_Sprites["BadgeFrame2"],
			m_Sprites["BadgeFrame3"],
			m_Sprites["BadgeFrame4"],
			m_Sprites["BadgeFrame5"]
		};
		// Slots at or beyond maxNum are hidden entirely. For a gacha view the icon name is
		// prepared but only the empty frame is shown. An equipped slot (id not -1) outside the
		// library shows its icon at 0.4 scale. Everything else shows an empty frame.
		for (int i = 0; i < badgeSpr.Length; i++)
		{
			var spr = badgeSpr[i];
			var frameImage = frameSpr[i];
			if (i < maxNum) 
			{
            		if(isGachaMaxUnit())
                    {
                        spr.spriteName = GameConst.ArtifactCollectionDictionary[badgeId[i]].IconTextureNames[_ArtifactRarity(badgeRarity[i])];
                        spr.MakePixelPerfect();
                        spr.transform.localScale = Vector3.one * 0.4f;
                        spr.gameObject.SetActive(false);
                        frameImage.gameObject.SetActive(true);
                    }
					else if (badgeId[i] != -1 && !isLibrary())
					{
						spr.gameObject.SetActive(true);
						frameImage.gameObject.SetActive(true);
						spr.spriteName = GameConst.ArtifactCollectionDictionary[badgeId[i]].IconTextureNames[_ArtifactRarity(badgeRarity[i])];
						spr.MakePixelPerfect();
						spr.transform.localScale = Vector3.one * 0.4f;
					}
					else  {
						spr.gameObject.SetActive(false);
						frameImage.gameObject.SetActive(true);
					}

					// Badges are drawn grey whenever the card cannot be modified, which matches
					// the disabled badge slot button below.
					if (isModification())
					{
						spr.color = Color.white;
					}
                else
                {
						spr.color = Color.gray;
                    }
			}
			else
			{
				spr.gameObject.SetActive(false);
				frameImage.gameObject.SetActive(false);
			}
		}

		if (isModification())
		{
			m_Sprites["BadgeSlotButton"].color = Color.white;
			m_ButtonScale["BadgeSlotButton"].enabled = true;
		}
		else
		{
			m_Sprites["BadgeSlotButton"].color = Color.gray;
			m_ButtonScale["BadgeSlotButton"].enabled = false;
		}
		
		// A card of rarity r shows r + 1 stars. Rarity 0 shows one star and rarity 6 shows all
		// seven.
		UISprite[] starImage =
		{
			m_Sprites["Rare1"],
			m_Sprites["Rare2"],
			m_Sprites["Rare3"],
			m_Sprites["Rare4"],
			m_Sprites["Rare5"],
			m_Sprites["Rare6"],
			m_Sprites["Rare7"],
		};
		for (int i = 0; i < starImage.Length; i++)
		{
			starImage[i].gameObject.SetActive(i < (m_CardData.rarity + 1));
		}
		m_StarGrid.Reposition();

		// The army icon sprite name is built by appending army_type to a fixed prefix.
		m_Sprites["ArmyIcon"].spriteName = "tx_p_status_job_" + m_CardData.army_type;

		// An ability of type 0 shows its level sprite and a 1-based level number, so ability_level
		// 0 is displayed as 1. Type 1 uses the level sprite for -1 and hides the number.
		if (m_UserAbility.card_ability_id != -1)
		{
			//アビリティの詳細情報
			if (m_UserAbility.ability_type == 0)
			{
				m_Sprites["Ability"].gameObject.SetActive(true);
				m_Sprites["Ability"].spriteName = MyPageData.GetAbilityLvName(m_UserAbility.ability_level);
				m_Labels["NumLabel"].transform.parent.gameObject.SetActive(true);
				m_Labels["NumLabel"].text = "" + (m_UserAbility.ability_level + 1);
			}
			else if (m_UserAbility.ability_type == 1)
			{
				m_Sprites["Ability"].gameObject.SetActive(true);
				m_Sprites["Ability"].spriteName = MyPageData.GetAbilityLvName(-1);
				m_Labels["NumLabel"].transform.parent.gameObject.SetActive(false);
			}
		}
		else
		{
			m_Sprites["Ability"].gameObject.SetActive(false);
		}
		if (isModification())
		{
			m_Sprites["AbilityFrame"].color = Color.white;
			m_ButtonScale["AbilityFrame"].enabled = true;
			if(m_UserAbility.card_ability_id != -1)
			{
				m_Sprites["Ability"].color = Color.white;
				m_Labels["NumLabel"].color = Color.white;
				m_Labels["LvLabel"].color = Color.white;
			}
		}
		else
		{
			m_Sprites["AbilityFrame"].color = Color.gray;
			m_ButtonScale["AbilityFrame"].enabled = false;
			if(m_UserAbility.card_ability_id != -1)
			{
				m_Sprites["Ability"].color = Color.gray;
				m_Labels["NumLabel"].color = Color.gray;
				m_Labels["LvLabel"].color = Color.gray;
			}
		}
		
		//EXPゲージ
		if (isModification())
		{
			m_Sprites["ExpGaugeFrame"].gameObject.SetActive(true);
			int ExpGaugeWidth = 187;
			int currentMinExp = 0;
			// When the level runs past the table, the defaults (minimum 0, span 1) keep the
			// division below from dividing by zero.
			if (m_CardData.level - 1 < dataContainer.ExpTbl.Length)
			{
				currentMinExp = dataContainer.ExpTbl[m_CardData.level - 1].total;
			}
			int nextDiffExp = 1;
			if (m_CardData.level < dataContainer.ExpTbl.Length)
			{
				nextDiffExp = dataContainer.ExpTbl[m_CardData.level].total - currentMinExp;
			}
			int diffExp = m_CardData.exp - currentMinExp;
			// At max level the progress and remaining values are forced to 0, so the gauge is
			// hidden whenever 0 is below the sprite's minimum width.
			if (m_CardData.level >= m_CardData.max_level)
			{
				diffExp = 0;
			}
			int width = ExpGaugeWidth * diffExp / nextDiffExp;
			if (width < m_Sprites["ExpGauge"].minWidth)
			{
				m_Sprites["ExpGauge"].gameObject.SetActive(false);
			}
			else
			{
				m_Sprites["ExpGauge"].gameObject.SetActive(true);
				m_Sprites["ExpGauge"].width = ExpGaugeWidth * diffExp / nextDiffExp;
			}
			int nextDif = nextDiffExp - diffExp;
			if (m_CardData.level >= m_CardData.max_level)
			{
				nextDif = 0;
			}
			m_Labels["NextLevel"].text = "次のレベルまで " + nextDif;
		}
		else
		{
			m_Sprites["ExpGaugeFrame"].gameObject.SetActive(false);
		}
		
		// When the PartyTop tutorial flag is not set, the Party tutorial is moved forward.
		var tutorialdata = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop);
		if (!tutorialdata)
		{
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
		}
		
		//スキル詳細
		//リーダースキル詳細
		m_Clicks["LeaderSkill"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			skillTypeIndex	= 0;
			SetSkillDetail(0);
		};
		
		//ユニットスキル詳細
		m_Clicks["UnitSkill"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			skillTypeIndex = 1;
			SetSkillDetail(1);
		};
		
		//自動スキル詳細
		m_Clicks["AutoSkill"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			skillTypeIndex = 2;
			SetSkillDetail(2);
		};
		
		//追加スキル詳細
		m_Clicks["ExSkillFrame"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			skillTypeIndex = 3;
			SetSkillDetail(3);
		};
		
		// Begin always ends with the paged skill list visible and the detail overlay closed.
		m_Sprites["SkillDetail"].gameObject.SetActive(false);
		m_Clicks["LeftArrow"].gameObject.SetActive(true);
		m_Clicks["RightArrow"].gameObject.SetActive(true);
		m_SkillPanel.gameObject.SetActive(true);
		m_ScrollButton.gameObject.SetActive(true);
		
		// Gacha views offer the evolution and upgrade toggles only when the card has an evolution
		// (evo_max > 0) or an upgrade (max_upgrade_level > 0). They also show the warning text,
		// which other list types hide.
		if(isGachaMaxUnit())
		{
			if(m_CardData.evo_max <= 0)evoButton.SetActive(false);
			else evoButton.SetActive(true);
			if(m_CardData.max_upgrade_level <= 0)upgradeButton.SetActive(false);
			else upgradeButton.SetActive(true);
			warningText.SetActive(true);
		}
		else
		{
			evoButton.SetActive(false);
			upgradeButton.SetActive(false);
			warningText.SetActive(false);
		}
		
		GetPointTradePopup.Open ();
	}

	private void LoadModel()
	{
		// The model bundle is bundle_id only for an upgraded card that has one. Otherwise it is
		// cardno. For example, cardno 1200 with upgrade_level 2 and bundle_id 1300 loads 1300, and
		// upgrade_level 0 loads 1200.
		int bundleId =
			(m_CardData.upgrade_level > 0 && m_CardData.bundle_id != -1) ? m_CardData.bundle_id : m_CardData.cardno;
		modelDictionaryIndex = bundleId;
		// An uncached model only starts loading here, and Update instantiates it when done. A
		// cached model is shown at once while every other cached model is hidden.
		if (!modelDictionary.ContainsKey(modelDictionaryIndex))
		{
			m_UnitLoadNo = Global.assetBundleManager.Load(Global.GetUnitImageUrl(bundleId));
            m_UnitModel = Global.assetBundleManager.Get(m_UnitLoadNo);
        }
        else
        {
            foreach (KeyValuePair<int, GameObject> pair in modelDictionary)
            {
                if (pair.Key == modelDictionaryIndex)
                {
                    pair.Value.SetActive(true);
                }
                else
                {
                    pair.Value.SetActive(false);
                }
            }
            m_UnitModelPivot.gameObject.SetActive(true);
        }
	}

	private void SetSkill()
	{
		// Does nothing when no detail is open. Otherwise it refills the open detail from the new
		// card data.
		if (skillTypeIndex == -1)return;
		SetSkillDetail(skillTypeIndex);
	}
	
	private void LoadVoice(Voice voice_param)
	{
		var path = voice_param.m_Path;
		// Stores the load handle and its progress object on the voice. LoadingVoice polls the
		// object, and the same call serves as the retry after an error.
		voice_param.m_VoiceLoadNo = Global.assetBundleManager.Load(path);
		voice_param.m_LoadObj = Global.assetBundleManager.Get(voice_param.m_VoiceLoadNo);
	}

	private IEnumerator LoadingVoice()
	{
		// Keeps polling once per frame until every slot has a clip. It ends only when every load
		// succeeds or when the coroutine is stopped.
		while (m_Voices.Exists((x) => { return x.m_VoiceClip == null; }))
		{
			m_Voices.ForEach((x) =>
			{
				// A null load object means the slot failed and is waiting for the user to accept
				// the retry in the error popup.
				if (x.m_LoadObj == null) return;
				if (x.m_LoadObj.isError)
				{
					Global.assetBundleManager.Unload(x.m_VoiceLoadNo);

					WaitIcon.Stop();
					PopupError.Open(x.m_LoadObj, () =>
					{
						WaitIcon.Go(0.8f);
						LoadVoice(x);
					});

					// Clearing the object stops the same error from opening a new popup on every
					// frame.
					x.m_LoadObj = null;
				}
				else if (x.m_VoiceClip == null && x.m_LoadObj.isDone)
				{
					Debug.Log("Set Voice");
					WaitIcon.Stop();
					m_ButtonCollider["VoiceButton"].Set(true);
					// The clip is read from the AudioSource on the first asset of the bundle. The
					// voice button becomes usable as soon as any one slot succeeds.
					GameObject obj = (GameObject) x.m_LoadObj.Object[0].asset;
					Global.assetBundleManager.Unload(x.m_VoiceLoadNo);
					x.m_VoiceClip = obj.GetComponent<AudioSource>().clip;
				}
			});
			yield return null;
		}

		m_LoadingVoice = null;
	}

	private void SetClickServantButton()
	{
		// Setting the icon is refused for another player's unit, a dummy or a gacha view, and also
		// when this card is already the icon card.
		if ((isOtherPlayerUnit() || isDummyUnit() || isGachaMaxUnit()) && !isLibrary())
		{
			m_ButtonCollider["ServantButton"].Set(false);
			m_Clicks["ServantButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
		}
		else
		{
			if (m_CardData.cardno == dataContainer.UserBase.leader_card_id)
			{
				m_ButtonCollider["ServantButton"].Set(false);
				m_Clicks["ServantButton"].m_Action = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				};
			}
			else
			{
				m_ButtonCollider["ServantButton"].Set(true);
				m_Clicks["ServantButton"].m_Action = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					new PopupMessage.Builder()
						.setText("[000000]ユニットをアイコンに設定しますか？")
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes, (x) =>
						{
							// Confirming sends SetIconCardId. func passes itself to the error
							// handler so a failed request can be retried with the same call.
							x.delayClose();
							Action func = null;
							func = () =>
							{
								WaitIcon.Go(0.8f);
								dataContainer.Cm.setTask(dataContainer.Con.SetIconCardId(m_CardData.card_id,
									(res) =>
									{
										WaitIcon.Stop();
										dataContainer.Cm.finish();
										// Rescode 0 means success. The new icon id and upgrade
										// level are then stored on UserBase.
										if (res.Rescode == 0)
										{
											dataContainer.UserBase.leader_card_id = res.IconCardId;
											dataContainer.UserBase.upgrade_level = m_CardData.upgrade_level;
											Debug.Log("setLeaderUserCardIdRes Complete.\n");
											new PopupMessage.Builder()
												.setTitle("完了")
												.setText("[000000]ユニットをアイコンに設定しました。")
												.addButton(PopupButton.typeClose, (x2) =>
												{
													x2.close();
													// Re-evaluating the button after closing makes it
													// disabled, because this card is now the icon card.
													SetClickServantButton();
												})
												.open();
										}
										else
										{
											Debug.Log("setLeaderUserCardIdRes Failed.\n");
											new PopupMessage.Builder()
												.setText("通信に失敗しました。")
												.addButton(PopupButton.typeOk, (x2) => { x2.close(); })
												.setErrorPop(true)
												.open();
										}
									}, PopupError.GetHandler(func)));
							};
							func();
						})
						.open();
				};
			}
		}
	}

	private void SetClickSupportButton()
	{
		ButtonCollider buttonCollider = m_ButtonCollider["SupportButton"];
		OnClickCallAction button = m_Clicks["SupportButton"];
		// Disabled when the card cannot be modified, or when it is already both the normal support
		// card and the guild-battle support card.
		if (!isModification() ||
		    (m_CardData.cardno == dataContainer.UserBase.support_card_id
             && m_CardData.cardno == dataContainer.UserBase.gvg_support_card_id))
		{
			buttonCollider.Set(false);
			button.m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.CANCEL); };
		}
		else
		{
			buttonCollider.Set(true);
			button.m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// The popup offers No, Friend and Gvg buttons. Each of the last two sends its own
				// request and disables itself below when the card already fills that role.
				PopupMessage popup = new PopupMessage.Builder()
										.setText("[000000]ユニットを救援者に設定しますか？")
										.addButton(PopupButton.typeNo, null)
										.addButton(PopupButton.typeFriend, (x) =>
										{
											x.delayClose();
											Action func = null;
											func = () =>
											{
												WaitIcon.Go(0.8f);
												dataContainer.Cm.setTask(dataContainer.Con.SetSupportUserCardId(m_CardData.user_card_id,
													(res) =>
													{
														WaitIcon.Stop();
														dataContainer.Cm.finish();
														// On success only support_card_id is updated. The
														// button is then re-evaluated once the completion
														// popup closes.
														if (res.Rescode == 0)
														{
															dataContainer.UserBase.support_card_id = res.SupportCardId;
															Debug.Log("結果" + res.SupportCardId);
															new PopupMessage.Builder()
																.setTitle("完了")
																.setText("[000000]ユニットを救援者に設定しました。")
																.addButton(PopupButton.typeClose, (x2) =>
																{
																	x2.close();
																	SetClickSupportButton();
																})
																.open();
														}
														else
														{
															new PopupMessage.Builder()
																.setTitle("確認")
																.setText("[000000]通信に失敗しました。")
																.addButton(PopupButton.typeClose, (x2) =>
																{
																	x2.close();
																	SetClickSupportButton();
																})
																.open();
														}
													}, PopupError.GetHandler(func),
													() => {},
													WaitIcon.Progress));
											};
											func();
										})
                                        .addButton(PopupButton.typeGvg, (x) =>
                                        {
                                            x.delayClose();
                                            Action func = null;
                                            func = () =>
                                            {
                                                WaitIcon.Go(0.8f);
                                                dataContainer.Cm.setTask(dataContainer.Con.SetGvgSupportUserCardId(m_CardData.user_card_id,
                                                    (res) =>
                                                    {
                                                        WaitIcon.Stop();
                                                        dataContainer.Cm.finish();
                                                        if (res.Rescode == 0)
                                                        {
                                                            dataContainer.UserBase.gvg_support_card_id = res.SupportCardId;
                                                            Debug.Log("結果" + res.SupportCardId);
                                                            new PopupMessage.Builder()
                                                                .setTitle("完了")
                                                                .setText("[000000]ユニットを救援者に設定しました。")
                                                                .addButton(PopupButton.typeClose, (x2) =>
                                                                {
                                                                    x2.close();
                                                                    SetClickSupportButton();
                                                                })
                                                                .open();
                                                        }
                                                        else if(res.Rescode == ServerConst.RES_CLAN_IN_BATTLE){
                                                            new PopupMessage.Builder()
                                                                .setTitle("確認")
                                                                .setText("[000000]ギルドバトル中のため変更できません。")
                                                                .addButton(PopupButton.typeClose, (x2) =>
                                                                {
                                                                    x2.close();
                                                                    SetClickSupportButton();
                                                                })
                                                                .open();
                                                        }
                                                        else
                                                        {
                                                            new PopupMessage.Builder()
                                                                .setTitle("確認")
                                                                .setText("[000000]通信に失敗しました。")
                                                                .addButton(PopupButton.typeClose, (x2) =>
                                                                {
                                                                    x2.close();
                                                                    SetClickSupportButton();
                                                                })
                                                                .open();
                                                        }
                                                    }, PopupError.GetHandler(func),
                                                    () => {},
                                                    WaitIcon.Progress));
                                            };
                                            func();
                                        })
                                        .open(); 
                                        // Button states are set after open() on the built popup. A
                                        // role the card already fills cannot be chosen again.
                                        popup.setButtonEnabled(PopupButton.typeFriend,
                                                               !(m_CardData.cardno == dataContainer.UserBase.support_card_id));
                                        popup.setButtonEnabled(PopupButton.typeGvg,
                                                               !(m_CardData.cardno == dataContainer.UserBase.gvg_support_card_id));
			};
		}
	}

	/// <summary>
	/// Same star rule as in Begin, rarity + 1 stars, repeated after a gacha view swap changes the
	/// rarity.
	/// </summary>
	private void SetRareStar() {
        UISprite[] starImage = {
            m_Sprites["Rare1"],
            m_Sprites["Rare2"],
            m_Sprites["Rare3"],
            m_Sprites["Rare4"],
            m_Sprites["Rare5"],
            m_Sprites["Rare6"],
            m_Sprites["Rare7"],
        };
        for (int i = 0; i < starImage.Length; i++) {
            starImage[i].gameObject.SetActive(i < (m_CardData.rarity + 1));
        }
        m_StarGrid.Reposition();
    }
    
    /// <summary>
    /// Same badge layout as in Begin for a gacha view swap, except that the slot count always uses
    /// the current awake level.
    /// </summary>
    private void SetArtifacts() {
        int num = MyPageData.GetEquipBadgeNum(m_CardData.rarity, m_CardData.awake);
        int[] badgeId = {
            m_CardData.badge_pos0_id,
            m_CardData.badge_pos1_id,
            m_CardData.badge_pos2_id,
            m_CardData.badge_pos3_id,
            m_CardData.badge_pos4_id
        };
        int[] badgeRarity = {
            m_CardData.badge_pos0_rarity,
            m_CardData.badge_pos1_rarity,
            m_CardData.badge_pos2_rarity,
            m_CardData.badge_pos3_rarity,
            m_CardData.badge_pos4_rarity
        };
        var badgeSpr = new UISprite[5] {
            m_Sprites["Badge1"],
            m_Sprites["Badge2"],
            m_Sprites["Badge3"],
            m_Sprites["Badge4"],
            m_Sprites["Badge5"]
        };
        var frameSpr = new UISprite[5] {
            m_Sprites["BadgeFrame1"],
            m_Sprites["BadgeFrame2"],
            m_Sprites["BadgeFrame3"],
            m_Sprites["BadgeFrame4"],
            m_Sprites["BadgeFrame5"]
        };
        for (int i = 0; i < badgeSpr.Length; i++)
        {
            var spr = badgeSpr[i];
            var frameImage = frameSpr[i];
            if (i < num) 
            {
            		if(isGachaMaxUnit())
                    {
                        spr.spriteName = GameConst.ArtifactCollectionDictionary[badgeId[i]].IconTextureNames[_ArtifactRarity(badgeRarity[i])];
                        spr.MakePixelPerfect();
                        spr.transform.localScale = Vector3.one * 0.4f;
                        spr.gameObject.SetActive(false);
                        frameImage.gameObject.SetActive(true);
                    }
					else if (badgeId[i] != -1 && !isLibrary())
					{
						spr.gameObject.SetActive(true);
						frameImage.gameObject.SetActive(true);
						spr.spriteName = GameConst.ArtifactCollectionDictionary[badgeId[i]].IconTextureNames[_ArtifactRarity(badgeRarity[i])];
						spr.MakePixelPerfect();
						spr.transform.localScale = Vector3.one * 0.4f;
					}
					else  {
						spr.gameObject.SetActive(false);
						frameImage.gameObject.SetActive(true);
					}

					if (isModification())
					{
						spr.color = Color.white;
					}
                else
                {
						spr.color = Color.gray;
                    }
			}
			else
			{
				spr.gameObject.SetActive(false);
				frameImage.gameObject.SetActive(false);
			}
		}

		if (isModification())
		{
			m_Sprites["BadgeSlotButton"].color = Color.white;
			m_ButtonScale["BadgeSlotButton"].enabled = true;
		}
		else
		{
			m_Sprites["BadgeSlotButton"].color = Color.gray;
			m_ButtonScale["BadgeSlotButton"].enabled = false;
		}
	}
    
    private void SetVoice() {
		// Stops the running poller first, because it belongs to the list about to be replaced.
		if (m_LoadingVoice != null)
		{
			StopCoroutine(m_LoadingVoice);
			m_LoadingVoice = null;
		}

		m_Voices = new List<Voice>();
		m_Voices.Add(new Voice());
		m_Voices.Add(new Voice());
		if(m_CardData.voice_id > 0)
		{
			m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.voice_id);
			m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.voice_id, true);
		}	
		else if(m_CardData.evo_max == m_CardData.evo_lv)
		{
			m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.cardno);
			m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.cardno, true);
		}
		else
		{
			m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.root_id);
			m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.root_id, true);
		}
		// Same path choice and playback rule as in Begin, rebuilt for the swapped card data.
		m_Voices.ForEach((x) => { LoadVoice(x); });
		m_LoadingVoice = StartCoroutine(LoadingVoice());

		m_PlayVoiceIndex = 0;
		m_Clicks["VoiceButton"].m_Action = () =>
		{
			if (m_AudioSource.isPlaying == false)
			{
				if (m_PlayVoiceIndex < 0 || m_PlayVoiceIndex >= m_Voices.Count)return;
				m_PlayVoiceIndex = m_Voices.FindIndex(m_PlayVoiceIndex, (x) => { return x.m_VoiceClip != null;});
				if (m_PlayVoiceIndex == -1)
				{
					m_PlayVoiceIndex = m_Voices.FindIndex(0, (x) => { return x.m_VoiceClip != null;});
				}
				if (m_PlayVoiceIndex == -1)return;
				
				m_AudioSource.clip = m_Voices[m_PlayVoiceIndex].m_VoiceClip;
				m_AudioSource.volume = MyPageData.m_VoiceVolume;
				m_AudioSource.Play();
				m_PlayVoiceIndex += 1;
				m_PlayVoiceIndex %= m_Voices.Count;
				
			}
		};
    }
    
    private void SetClickCardViewButton() {
		// LargeCard reads these static fields when its layout loads, so they are refreshed every
		// time the card data changes.
		LargeCard.card_id = m_CardData.card_id;
        LargeCard.upgrade = m_CardData.upgrade_level;
		LargeCard.summary = m_CardData.card_summary;
		LargeCard.name = m_CardData.card_name;
		m_Clicks["ZoomButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Current voice playback stops before the zoomed card layout loads. Prev closes the
			// zoom first while LargeCard.isActive is true.
			m_AudioSource.Stop();
			XUIManager.getInstance().loadXml("XUI/large_card/LargeCard.xml");
		};
    }
    
    private void SetClickLockButton() {
		// The icon reflects the stored state even when the card cannot be modified. In that case
		// UpdateLockIcon hides it and the button keeps its previous action.
		UpdateLockIcon(m_IsLock);
		if (isModification())
		{
			m_Clicks["LockButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// The request inverts the current state: a locked card sends 0 to unlock, an
				// unlocked card sends 1 to lock.
				int request = m_IsLock ? 0 : 1;
				Action request_update_card_lock = null;
				request_update_card_lock = () =>
				{
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.UpdateCardLock(m_CardData.user_card_id.ToString(), request,
						(res) =>
						{
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log("UpdateCardLock Complete.\n");
							Debug.Log("Rescode\t : " + res.Rescode);

							// Only a success result updates protect and m_IsLock from the server's
							// IsLock. The icon changes when the completion popup is closed.
							if (res.Rescode == 0)
							{
								m_CardData.protect = res.IsLock;
								m_IsLock = (res.IsLock == 1) ? true : false;
								new PopupMessage.Builder()
									.setTitle("完了")
									.setText(request == 1
										? "[000000]ユニットを保護しました。"
										: "[000000]ユニットの保護を解除しました。")
									.addButton(PopupButton.typeClose, x2 =>
									{
										x2.close();
										UpdateLockIcon(m_IsLock);
									})
									.open();
							}
						}, PopupError.GetHandler(request_update_card_lock),
						() => {},
						WaitIcon.Progress));
				};
				// The question asks the user to confirm whichever way the request goes. Confirming
				// runs the request, which can be retried through PopupError.
				new PopupMessage.Builder()
					.setText(request == 1 ? "[000000]ユニットを保護しますか？" : "[000000]ユニットの保護を解除しますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (PopupMessage x) =>
					{
						x.delayClose();
						request_update_card_lock();
					})
					.open();
			};
		}
    }
    
    private void UpdateLockIcon(bool isLock) {
		UISprite lockIcon = m_Sprites["LockButton"];
		if (isModification())
		{
			lockIcon.gameObject.SetActive(true);
			// Shows the lock or unlock sprite for the modifiable case. The icon is hidden for
			// every other list type.
			lockIcon.spriteName = isLock ? "tx_c_lock" : "tx_c_unlock";
		}
		else
		{
			lockIcon.gameObject.SetActive(false);
		}
	}

	/**
     *	パラメータの更新
     */
    private void UpdateParameter()
    {
        //UnderBar情報
        if (m_CardData == null)
        {
            return;
        }
        // Fills every stat, skill, detail, element and favorite field from m_CardData and
        // m_UserAbility. It returns early when no card is loaded.
        m_Labels["CostValue"].text = m_CardData.cost.ToString();
        m_Labels["Cost2Value"].text = m_CardData.cost.ToString();
		// The level shown is at least 1. The Lv sprite is placed half the number's width to the
		// left of the number's x position, so a number at x 100 with width 40 puts Lv at x 80.
		m_LevelValue.m_Value = Math.Max(m_CardData.level, 1);
		float posX = m_LevelValue.Width / 2;
		var pos = m_Sprites["Lv"].transform.localPosition;
		pos.x = m_LevelValue.transform.localPosition.x - posX;
		m_Sprites["Lv"].transform.localPosition = pos;
		m_Labels["SPBonusValue"].text = m_CardData.sp.ToString();
        // Bonus values appear as "(+n)" only when positive.
        m_Labels["EXSPBonusValue"].gameObject.SetActive(m_CardData.ex_sp > 0);
        if (m_CardData.ex_sp > 0)
        {
            m_Labels["EXSPBonusValue"].text = "(+" + m_CardData.ex_sp + ")";
        }

        m_Labels["HPValue"].text = m_CardData.last_hp.ToString();
        m_Labels["EXHPValue"].gameObject.SetActive(m_CardData.ex_base_hp> 0);
        if (m_CardData.ex_base_hp > 0)
        {
            m_Labels["EXHPValue"].text = "(+" + m_CardData.ex_base_hp + ")";
        }
        
        m_Labels["AtkValue"].text = m_CardData.last_atk.ToString();
        m_Labels["EXAtkValue"].gameObject.SetActive(m_CardData.ex_base_attack > 0);
        if (m_CardData.ex_base_attack > 0)
        {
            m_Labels["EXAtkValue"].text = "(+" + m_CardData.ex_base_attack + ")";
        }
        
        m_Labels["DefValue"].text = m_CardData.last_def.ToString();
        m_Labels["EXDefValue"].gameObject.SetActive(m_CardData.ex_base_defense > 0);
        if (m_CardData.ex_base_defense > 0)
        {
            m_Labels["EXDefValue"].text = "(+" + m_CardData.ex_base_defense + ")";
        }
        
		// Attack speed is shown as at least 0.25. Its bonus appears only when negative and is
		// printed with its own sign inside parentheses, so -0.1 shows as (-0.1).
		float aspdBase = Math.Max(m_CardData.attackSpeed, 0.25f);
        m_Labels["AspValue"].text = aspdBase.ToString();
        m_Labels["EXAspValue"].gameObject.SetActive(m_CardData.ex_attackSpeed < 0.0f);
        if (m_CardData.ex_attackSpeed < 0.0f)
        {
            m_Labels["EXAspValue"].text = "(" + m_CardData.ex_attackSpeed + ")";
        }
        
        m_Labels["CriValue"].text = m_CardData.critical.ToString();
        m_Labels["EXCriValue"].gameObject.SetActive(m_CardData.ex_critical > 0);
        if (m_CardData.ex_critical > 0)
        {
            m_Labels["EXCriValue"].text = "(+" + m_CardData.ex_critical + ")";
        }

        m_Labels["EvoValue"].text = Math.Max(m_CardData.awake, 0).ToString();
		m_Labels["Evo2Value"].text = Math.Max(m_CardData.awake, 0).ToString();

        //スキル情報
        string leaderSkillName = m_CardData.leader_skill_name;
        if (leaderSkillName != null)
        {
            leaderSkillName = leaderSkillName.Replace("\r", string.Empty);
            leaderSkillName = leaderSkillName.Replace("\n", string.Empty);
        }
        
        m_Labels["LeaderSkillName"].text = leaderSkillName;
        m_Labels["LeaderSkillName"].color = Color.white;
        m_Labels["LeaderSkillInfo"].text = m_CardData.leader_skill_summary;
        m_Labels["LeaderSkillInfo"].color = Color.white;
        // INFO_LIMIT is 48, so only text longer than 48 characters is cut, to 47 characters plus
        // an ellipsis.
        if (m_Labels["LeaderSkillInfo"].text.Length > INFO_LIMIT)
        {
            string tmpStr = m_Labels["LeaderSkillInfo"].text.Substring(0, 47);
            tmpStr += "…";
            m_Labels["LeaderSkillInfo"].text = tmpStr;
        }
        // An active label gets a 1.5 second ping-pong tween toward a green colour. An inactive one
        // loses any tween, so a highlight from a previous card does not carry over.
        Action<UILabel, bool> setColor = (label, active) =>
        {
            if (active)
            {
                TweenColor tween = TweenColor.Begin(label.gameObject, 1.5f,
                    new Color32(60, 255, 125, 255));
                tween.style = UITweener.Style.PingPong;
            }
            else
            {
                TweenColor tween = label.GetComponent<TweenColor>();
                if (tween != null)
                {
                    Destroy(tween);
                }
            }
        };
        setColor(m_Labels["LeaderSkillName"], m_CardData.ex_leader_skill_id > 0);
        setColor(m_Labels["LeaderSkillInfo"], m_CardData.ex_leader_skill_id > 0);
        
        string unitSkillName = m_CardData.skill_name;
        if (unitSkillName != null)
        {
            unitSkillName = unitSkillName.Replace("\r", string.Empty);
            unitSkillName = unitSkillName.Replace("\n", string.Empty);
        }
        
        m_Labels["UnitSkillName"].text = unitSkillName;
        m_Labels["UnitSkillName"].color = Color.white;
        m_Labels["UnitSkillInfo"].text = m_CardData.skill_summary;
        m_Labels["UnitSkillInfo"].color = Color.white;
        if (m_Labels["UnitSkillInfo"].text.Length > INFO_LIMIT)
        {
            string tmpStr = m_Labels["UnitSkillInfo"].text.Substring(0, 47);
            tmpStr += "…";
            m_Labels["UnitSkillInfo"].text = tmpStr;
        }
        setColor(m_Labels["UnitSkillName"], m_CardData.ex_skill_id > 0);
        setColor(m_Labels["UnitSkillInfo"], m_CardData.ex_skill_id > 0);

        // The auto skill entry is hidden when there is no ability or the ability id is -1.
        if (m_UserAbility == null || m_UserAbility.card_ability_id == -1)
        {
            m_Clicks["AutoSkill"].gameObject.SetActive(false);
        }
        else
        {
            m_Clicks["AutoSkill"].gameObject.SetActive(true);
            string autoSkillName = m_UserAbility.name;
            if (autoSkillName != null)
            {
                autoSkillName = autoSkillName.Replace("\r", string.Empty);
                autoSkillName = autoSkillName.Replace("\n", string.Empty);
            }
            
            m_Labels["AutoSkillName"].text = autoSkillName;
            m_Labels["AutoSkillName"].color = Color.white;
            m_Labels["AutoSkillInfo"].text = m_UserAbility.summary;
            m_Labels["AutoSkillInfo"].color = Color.white;
            m_Labels["AutoSkillLv"].gameObject.SetActive(m_UserAbility.ability_type == 0);
            // The level text uses the 1-based ability level and is visible only for type 0
            // abilities.
            m_Labels["AutoSkillLv"].text = "[f9f593]Lv." + (m_UserAbility.ability_level + 1) + "[-]";
            
            if (m_Labels["AutoSkillInfo"].text.Length > INFO_LIMIT)
            {
                string tmpStr = m_Labels["AutoSkillInfo"].text.Substring(0, 47);
                tmpStr += "…";
                m_Labels["AutoSkillInfo"].text = tmpStr;
            }
        }
		
		//詳細画面
        m_Labels["NickName"].text = m_CardData.name_f;
        m_Labels["NameLabel"].text = m_CardData.card_name;
        m_Labels["VoiceActor"].text = m_CardData.cv;
		// The illustrator frame is shown only when a name is present.
		if (!string.IsNullOrEmpty(m_CardData.illustrator))
		{
			m_Labels["Illustrator"].text = m_CardData.illustrator;
			m_Sprites["IllustFrame"].gameObject.SetActive(true);
		}
		else
		{
			m_Sprites["IllustFrame"].gameObject.SetActive(false);
		}

        m_Sprites["Attribute"].spriteName = MyPageData.GetElementMissionIconName(m_CardData.elementType);
        m_Labels["UpgradeValue"].text = m_CardData.upgrade_level.ToString();

        // The five element percentages are shown as labels and drawn on the radar chart in the
        // same red, blue, green, yellow, purple order.
        m_ElementValue[0].text = string.Format("{0}%", m_CardData.elementRed);
        m_ElementValue[1].text = string.Format("{0}%", m_CardData.elementBlue);
        m_ElementValue[2].text = string.Format("{0}%", m_CardData.elementGreen);
        m_ElementValue[3].text = string.Format("{0}%", m_CardData.elementYellow);
        m_ElementValue[4].text = string.Format("{0}%", m_CardData.elementPurple);

        int[] element = {m_CardData.elementRed, m_CardData.elementBlue, m_CardData.elementGreen, m_CardData.elementYellow, m_CardData.elementPurple};
        m_RadarChart.DrawPolygon(m_CardData.elementType, element);
		
		// Cards that cannot be upgraded show the rarity frame. Upgradable cards show the upgrade
		// frame.
		if (m_CardData.max_upgrade_level <= 0)
		{
			m_Sprites["RarityFrame"].gameObject.SetActive(true);
			m_Sprites["UpgradeFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["RarityFrame"].gameObject.SetActive(false);
			m_Sprites["UpgradeFrame"].gameObject.SetActive(true);
		}

		m_Labels["ExSkillLabel"].text = "";
		if (m_CardData.upgrade_skill != null)
		{
			// Each upgrade skill summary goes on its own line, joined by CRLF, with no leading
			// break.
			foreach (UpgradeSkillContainer summary in m_CardData.upgrade_skill)
			{
				if (m_Labels["ExSkillLabel"].text != "")
				{
					m_Labels["ExSkillLabel"].text += "\r\n";
				}

				m_Labels["ExSkillLabel"].text += string.Format("{0}", summary.summary);
			}
		}

		// Clears all favorite fills, fills one per full level, then partially fills the next one.
		// For example, exp_min 100, exp_max 200 and exp 150 give 0.5. At favorite_lv_max no
		// partial fill is drawn.
		for (int i = 0; i < m_FavoSprite.Length; i++)
		{
			m_FavoSprite[i].fillAmount = 0;
		}
		for (int i = 0; i < m_CardData.favorite_lv; i++)
		{
			m_FavoSprite[i].fillAmount = 1;
		}
		if (m_CardData.favorite_lv < m_CardData.favorite_lv_max)
		{
			m_FavoSprite[m_CardData.favorite_lv].fillAmount = (m_CardData.favorite_exp - m_CardData.favorite_exp_min) / (float)(m_CardData.favorite_exp_max - m_CardData.favorite_exp_min);
		}
		// Shows the experience left to the next favorite level (exp_max - exp), and the current
		// and maximum favorite level.
		m_FavoExp.text = "" + (m_CardData.favorite_exp_max - m_CardData.favorite_exp);
		m_FavoLv.text = "" + m_CardData.favorite_lv;
		m_FavoLvMax.text = "/" + m_CardData.favorite_lv_max;
    }

	public override bool IsBeginEnd()
	{
		// Begin does all its work synchronously, so the menu framework can proceed at once.
		return true;
	}

	public override void Terminate()
	{
		// Releases voice references and stops the poller, so no clip keeps playing or loading
		// after the menu closes.
		m_AudioSource.clip = null;
		if (m_LoadingVoice != null)
		{
			StopCoroutine(m_LoadingVoice);
			m_LoadingVoice = null;
		}
		if (m_Voices != null)
		{
			m_Voices.ForEach((x) =>
			{
				x.m_LoadObj = null;
				x.m_VoiceClip = null;
			});
			m_Voices.Clear();
		}
	}

	public override bool IsTerminateEnd()
	{
		return true;
	}

	public override void End()
	{
		// Clears the open skill detail and hides the menu. The cached models stay in place until
		// the next Initialize destroys them.
		skillTypeIndex = -1;
        voiceList.Clear();
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		// A non-null m_UnitModel means a model load handle is still held, so it is released here.
		if (m_UnitModel != null)
		{
			Global.assetBundleManager.Unload(m_UnitLoadNo);
		}

		if (m_LoadingVoice != null)
		{
			StopCoroutine(m_LoadingVoice);
			m_LoadingVoice = null;
		}
		if (m_Voices != null)
		{
			// Each voice slot's load handle is released when the object is destroyed.
			m_Voices.ForEach((x) =>
			{
				Global.assetBundleManager.Unload(x.m_VoiceLoadNo);
			});
		}
		voiceList.Clear();
	}

	void Update()
	{
		// Counts down the evolution and upgrade tap cooldown, one step per frame.
		if (waitTime > 0)waitTime--;
		
		if (m_UnitModel != null)
		{
			// A failed load opens an error popup whose retry calls LoadModel again. The load
			// object is cleared so the popup opens only once.
			if (m_UnitModel.isError)
			{
				PopupError.Open(m_UnitModel, () =>
				{
					//再ロード
					LoadModel();
				});

				m_UnitModel = null;
			}
			else if (m_UnitModelPivot.gameObject.activeSelf == false && m_UnitModel.isDone)
			{
				Debug.Log("Set Unit Model");
                if (!modelDictionary.ContainsKey(modelDictionaryIndex))
                {
                    // The model is instantiated under the pivot at 1.1 scale with sorting order 1,
                    // set to its wait animation, and cached under its bundle id so a later swap
                    // back reuses it.
                    var efObj = Instantiate(m_UnitModel.Object[0].asset, Vector3.zero, Quaternion.identity) as GameObject;
                    Global.assetBundleManager.Unload(m_UnitLoadNo);
                    efObj.transform.SetParent(m_UnitModelPivot, false);
                    efObj.transform.localScale = Vector3.one * 1.1f;
                    efObj.SetActive(true);
                    m_UnitModelPivot.gameObject.SetActive(true);
                    efObj.GetComponent<SpriteRenderer>().sortingOrder = 1;
                    Animator animator = efObj.GetComponent<Animator>();
                    UnitUrAura ur_aura = efObj.GetComponent<UnitUrAura>();
                    if (ur_aura == null)
                    {
                        animator.Play("Wait_R");
                    }
                    else
                    {
                        animator.Play("Wait_R2");
                    }
                    modelDictionary.Add(modelDictionaryIndex, efObj);
                    Global.assetBundleManager.Unload(m_UnitLoadNo);
                }
                //パフォーマンス調整
                foreach (KeyValuePair<int, GameObject> pair in modelDictionary)
                {
                    if (pair.Key == modelDictionaryIndex)
                    {
                        pair.Value.SetActive(true);
                    }
                    else
                    {
                        pair.Value.SetActive(false);
                    }
                }
            }
        }

		// The scroll indicator follows the centred page every frame. The arrows are updated only
		// when the page changes.
		int index = m_GridItemList.GetCenterObjectIndex();
		m_ScrollButton.Update(index);
		if (index != m_Index)
		{
			// Pages run 0 to 2. The left arrow and its tween are disabled on page 0 and the right
			// arrow on page 2, and both tweens restart from the beginning.
			m_ButtonCollider["LeftArrow"].Set(index != 0);
			m_ButtonCollider["RightArrow"].Set(index != 2);
			m_ButtonCollider["LeftArrow"].GetComponent<TweenPosition>().Play(true);
			m_ButtonCollider["RightArrow"].GetComponent<TweenPosition>().Play(true);
			m_ButtonCollider["LeftArrow"].GetComponent<TweenPosition>().ResetToBeginning();
			m_ButtonCollider["RightArrow"].GetComponent<TweenPosition>().ResetToBeginning();
			m_ButtonCollider["LeftArrow"].GetComponent<TweenPosition>().enabled = index != 0;
			m_ButtonCollider["RightArrow"].GetComponent<TweenPosition>().enabled = index != 2;
			m_Index = index;
		}
    }
    
    private UserDetailCardContainer ConvertZukanToDetail(ZukanDetailCardContainer master_data) {
        // Copies a library master record into the detail container used by every view.
        UserDetailCardContainer zukan_data = new UserDetailCardContainer();
        zukan_data.level = master_data.level;
        zukan_data.card_id = master_data.card_id;
        zukan_data.root_id = master_data.root_id;
        zukan_data.cardno = master_data.cardno;
        zukan_data.evo_lv = master_data.evo_lv;
        zukan_data.evo_max = master_data.evo_max;
        zukan_data.name_f = master_data.name_f;
        zukan_data.card_name = master_data.card_name;
        zukan_data.card_summary = master_data.card_summary;
        zukan_data.cv = master_data.cv;
        zukan_data.illustrator = master_data.illustrator;
        zukan_data.rarity = master_data.rarity;
        zukan_data.army_type = master_data.army_type;
        zukan_data.critical = master_data.critical;

        zukan_data.base_hp = master_data.base_hp;
        // Shown stats (last_*) are set to the base values, so a library entry displays base HP,
        // attack and defense.
        zukan_data.last_hp = master_data.base_hp;
        zukan_data.base_attack = master_data.base_attack;
        zukan_data.last_atk = master_data.base_attack;
        zukan_data.base_defense = master_data.base_defense;
        zukan_data.last_def = master_data.base_defense;
        zukan_data.growth_type = master_data.growth_type;

        zukan_data.leader_skill_id = master_data.leader_skill_id;
        zukan_data.skill_id = master_data.skill_id;
        zukan_data.elementType = master_data.elementType;

        zukan_data.attackSpeed = master_data.attackSpeed;
        zukan_data.evoOffsetX = master_data.evoOffsetX;
        zukan_data.evoOffsetY = master_data.evoOffsetY;

        zukan_data.card_sub = master_data.card_sub;
        zukan_data.skill_name = master_data.skill_name;
        zukan_data.skill_summary = master_data.skill_summary;
        zukan_data.leader_skill_name = master_data.leader_skill_name;
        zukan_data.leader_skill_summary = master_data.leader_skill_summary;
        zukan_data.ability_summary = master_data.ability_summary;

        zukan_data.rarity_name = master_data.rarity_name;
        zukan_data.sell_price = master_data.sell_price;
        zukan_data.cost = master_data.cost;
        zukan_data.sp = master_data.sp;
        zukan_data.max_level = master_data.max_level;
        zukan_data.awake_max = master_data.awake_max;
        zukan_data.awake = master_data.awake;
        zukan_data.g_state = master_data.g_state;
        zukan_data.g_message = master_data.g_message;
        zukan_data.max_hp = master_data.max_hp;
        zukan_data.max_attack = master_data.max_attack;
        zukan_data.max_defense = master_data.max_defense;
		zukan_data.voice_id = master_data.voice_id;
		// Stores the story progress of the first quest entry whose card_root_id matches the card,
		// and remembers its index for the story buttons. When none matches, the index stays -1 and
		// the story ids keep their defaults.
		m_QuestListIndex = -1;
		if (dataContainer.ZukanCardQuestList != null)
		{
			for (int i = 0; i < dataContainer.ZukanCardQuestList.Length; i++)
			{
				if (dataContainer.ZukanCardQuestList[i].card_root_id == zukan_data.root_id)
				{
					zukan_data.card_story_id = dataContainer.ZukanCardQuestList[i].card_story_id;
					zukan_data.card_story_id_max = dataContainer.ZukanCardQuestList[i].card_story_id_max;
					m_QuestListIndex = i;
					break;
				}
			}
		}
		zukan_data.upgrade_level = master_data.upgrade_level;
		zukan_data.max_upgrade_level = master_data.max_upgrade_level;
		zukan_data.bundle_id = master_data.bundle_id;
		zukan_data.upgrade_skill = master_data.upgrade_skill;
		zukan_data.elementRed = master_data.elementRed;
		zukan_data.elementBlue = master_data.elementBlue;
		zukan_data.elementGreen = master_data.elementGreen;
		zukan_data.elementYellow = master_data.elementYellow;
		zukan_data.elementPurple = master_data.elementPurple;
		
		zukan_data.favorite_exp = master_data.favorite_exp;
		zukan_data.favorite_exp_max = master_data.favorite_exp_max;
		zukan_data.favorite_lv = master_data.favorite_lv;
		zukan_data.favorite_lv_max = master_data.favorite_lv_max;
        return zukan_data;
    }
    
    private UserDetailCardContainer ConvertGachaToDetail(GachaDetailCardContainer master_data, int type) {

        // Toggles the view. Asking for the view already shown returns to 0. For example, from 0,
        // an evolution tap (1) shows 1 and a second evolution tap shows 0, while an upgrade tap
        // (2) from 1 shows 2. Initialize passes 0, which always ends on 0.
        if(statusViewType == type) {
          statusViewType = 0;
        } else {
          statusViewType = type;
        }
        UserDetailCardContainer zukan_data = new UserDetailCardContainer();

        switch(statusViewType) {
          // View 0 shows the base card with its max stats at its own level.
          case 0:
        zukan_data.level = master_data.level;
        zukan_data.last_hp = master_data.max_hp;
        zukan_data.last_atk = master_data.max_attack;
        zukan_data.last_def = master_data.max_defense;
        zukan_data.attackSpeed = master_data.attackSpeed;
        zukan_data.critical = master_data.critical;
        zukan_data.sp = master_data.sp;
        zukan_data.card_id = master_data.card_id;
        zukan_data.cardno = master_data.cardno;
        zukan_data.card_summary = master_data.card_summary;
		zukan_data.upgrade_level = master_data.upgrade_level;
		zukan_data.voice_id = master_data.voice_id;
		zukan_data.upgrade_skill = master_data.upgrade_skill;
        zukan_data.evoOffsetX = master_data.evoOffsetX;
        zukan_data.evoOffsetY = master_data.evoOffsetY;
        zukan_data.cost = master_data.cost;
        zukan_data.elementRed = master_data.elementRed;
        zukan_data.elementBlue = master_data.elementBlue;
        zukan_data.elementGreen = master_data.elementGreen;
        zukan_data.elementYellow = master_data.elementYellow;
        zukan_data.elementPurple = master_data.elementPurple;
        zukan_data.rarity = master_data.rarity;
        zukan_data.gacha_rarity = master_data.gacha_rarity;
        zukan_data.leader_skill_id = master_data.leader_skill_id;
        zukan_data.leader_skill_name = master_data.leader_skill_name;
        zukan_data.leader_skill_summary = master_data.leader_skill_summary;
        zukan_data.skill_id = master_data.skill_id;
        zukan_data.skill_name = master_data.skill_name;
        zukan_data.skill_summary = master_data.skill_summary;
        zukan_data.awake = master_data.awake_max;
        zukan_data.awake_max = master_data.awake_max;
          break;
          // View 1 shows the evolved card, taking every last_* field including the level.
          case 1:
        zukan_data.level = master_data.last_lv;
        zukan_data.last_hp = master_data.last_hp;
        zukan_data.last_atk = master_data.last_atk;
        zukan_data.last_def = master_data.last_def;
        zukan_data.attackSpeed = master_data.last_attackSpeed;
        zukan_data.critical = master_data.last_critical;
        zukan_data.sp = master_data.last_sp;
        zukan_data.card_id = master_data.last_card_id;
        zukan_data.cardno = master_data.last_cardno;
        zukan_data.card_summary = master_data.last_card_summary;
		zukan_data.upgrade_level = master_data.upgrade_level;
		zukan_data.voice_id = master_data.last_voice_id;
		zukan_data.upgrade_skill = master_data.upgrade_skill;
        zukan_data.evoOffsetX = master_data.last_evoOffsetX;
        zukan_data.evoOffsetY = master_data.last_evoOffsetY;
        zukan_data.cost = master_data.last_cost;
        zukan_data.elementRed = master_data.last_elementRed;
        zukan_data.elementBlue = master_data.last_elementBlue;
        zukan_data.elementGreen = master_data.last_elementGreen;
        zukan_data.elementYellow = master_data.last_elementYellow;
        zukan_data.elementPurple = master_data.last_elementPurple;
        zukan_data.rarity = master_data.last_rarity;
        zukan_data.gacha_rarity = master_data.last_gacha_rarity;
        zukan_data.leader_skill_id = master_data.last_leader_skill_id;
        zukan_data.leader_skill_name = master_data.last_leader_skill_name;
        zukan_data.leader_skill_summary = master_data.last_leader_skill_summary;
        zukan_data.skill_id = master_data.last_skill_id;
        zukan_data.skill_name = master_data.last_skill_name;
        zukan_data.skill_summary = master_data.last_skill_summary;
        zukan_data.awake = master_data.last_awake_max;
        zukan_data.awake_max = master_data.last_awake_max;
          break;
          // View 2 is the evolved card at its max upgrade level. It uses that level's skills and
          // element values and keeps the remaining evolved fields.
          case 2:
        zukan_data.level = master_data.last_lv;
        zukan_data.last_hp = master_data.last_hp;
        zukan_data.last_atk = master_data.last_atk;
        zukan_data.last_def = master_data.last_def;
        zukan_data.attackSpeed = master_data.last_attackSpeed;
        zukan_data.critical = master_data.last_critical;
        zukan_data.sp = master_data.last_sp;
        zukan_data.card_id = master_data.last_card_id;
        zukan_data.cardno = master_data.last_cardno;
        zukan_data.card_summary = master_data.last_card_summary;
		zukan_data.upgrade_level = master_data.max_upgrade_level;
		zukan_data.voice_id = master_data.last_voice_id;
		zukan_data.upgrade_skill = master_data.max_upgrade_skill;
        zukan_data.evoOffsetX = master_data.last_evoOffsetX;
        zukan_data.evoOffsetY = master_data.last_evoOffsetY;
        zukan_data.cost = master_data.last_cost;
        zukan_data.elementRed = master_data.upgrade_elementRed;
        zukan_data.elementBlue = master_data.upgrade_elementBlue;
        zukan_data.elementGreen = master_data.upgrade_elementGreen;
        zukan_data.elementYellow = master_data.upgrade_elementYellow;
        zukan_data.elementPurple = master_data.upgrade_elementPurple;
        zukan_data.rarity = master_data.last_rarity;
        zukan_data.gacha_rarity = master_data.last_gacha_rarity;
        zukan_data.leader_skill_id = master_data.last_leader_skill_id;
        zukan_data.leader_skill_name = master_data.last_leader_skill_name;
        zukan_data.leader_skill_summary = master_data.last_leader_skill_summary;
        zukan_data.skill_id = master_data.last_skill_id;
        zukan_data.skill_name = master_data.last_skill_name;
        zukan_data.skill_summary = master_data.last_skill_summary;
        zukan_data.awake = master_data.last_awake_max;
        zukan_data.awake_max = master_data.last_awake_max;
          break;
          default:
          break;
        }
		// These fields are shared by all three views. bundle_id always comes from max_bundle_id,
		// but LoadModel uses it only when the view has upgrade_level > 0.
		zukan_data.bundle_id = master_data.max_bundle_id;
        zukan_data.max_level = master_data.last_max_level;
        zukan_data.base_hp = master_data.last_base_hp;
        zukan_data.base_attack = master_data.last_base_attack;
        zukan_data.base_defense = master_data.last_base_defense;
        zukan_data.growth_type = master_data.last_growth_type;
        zukan_data.rarity_name = master_data.last_rarity_name;
        zukan_data.sell_price = master_data.last_sell_price;
        zukan_data.elementType = master_data.last_elementType;
        zukan_data.root_id = master_data.root_id;
		zukan_data.evo_max = master_data.evo_max;
		zukan_data.evo_lv = master_data.evo_lv;
		zukan_data.max_upgrade_level = master_data.max_upgrade_level;
		zukan_data.name_f = master_data.name_f;
		zukan_data.card_name = master_data.card_name;
		zukan_data.cv = master_data.cv;
		zukan_data.illustrator = master_data.illustrator;
		zukan_data.army_type = master_data.army_type;
		zukan_data.card_sub = master_data.card_sub;
		zukan_data.ability_summary = master_data.ability_summary;
		zukan_data.rarity_name = master_data.rarity_name;
		zukan_data.sell_price = master_data.sell_price;
        zukan_data.g_state = master_data.g_state;
        zukan_data.g_message = master_data.g_message;

		// Replaces the shown ability with the master record's card ability. Type 1 makes the level
		// sprite and number stay hidden.
		m_UserAbility = new AbilityContainer();
		m_UserAbility.card_ability_id = master_data.card_ability_id;
		m_UserAbility.name = master_data.card_ability_name;
		m_UserAbility.ability_type = 1;
		m_UserAbility.summary = master_data.card_ability_summary;
		
		// Same quest lookup as for a library entry: first match by root id, or -1 when none
		// matches.
		m_QuestListIndex = -1;
		if (dataContainer.ZukanCardQuestList != null)
		{
			for (int i = 0; i < dataContainer.ZukanCardQuestList.Length; i++)
			{
				if (dataContainer.ZukanCardQuestList[i].card_root_id == zukan_data.root_id)
				{
					zukan_data.card_story_id = dataContainer.ZukanCardQuestList[i].card_story_id;
					zukan_data.card_story_id_max = dataContainer.ZukanCardQuestList[i].card_story_id_max;
					m_QuestListIndex = i;
					break;
				}
			}
		}
		// Gacha views show favorite at level 10 of 10 with 0 experience left, so UpdateParameter
		// fills ten favorite sprites and draws no partial fill.
		zukan_data.favorite_lv = 10;
		zukan_data.favorite_lv_max = 10;
		zukan_data.favorite_exp = 0;
		zukan_data.favorite_exp_max = 0;

        return zukan_data;
    }

	private bool isOtherPlayerUnit()
	{
		// The leader list type is treated as another player's unit.
		return m_ListType == ListType_GetLeader;
	}

	private bool isLibrary()
	{
		return m_ListType == ListType_GetLibrary;
	}

	private bool isDummyUnit()
	{
		return m_ListType == ListType_GetDummy;
	}
	
	private bool isDuelEnemy()
	{
		return m_ListType == ListType_GetDuelEnemy;
	}
	
	private bool isGachaMaxUnit()
	{
		return m_ListType == ListType_GetGachaMax;
	}

	private bool isModification()
	{
		// Among the six list types only ListType_GetMyUnit passes. This one check enables the
		// power-up, badge, ability, lock and support actions.
		return !isOtherPlayerUnit() && !isLibrary() && !isDummyUnit() && !isDuelEnemy() && !isGachaMaxUnit();
	}

	private bool PopupCheck()
	{
		// Returns true while any popup is open. Prev then refuses to leave the menu.
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}

	/**
     *	メニューを戻る前に必ず呼んでください
     */
	public override bool Prev()
	{
		//カードの拡大表示中の場合は、カードを縮小表示する。
		if (LargeCard.isActive)
		{
			// While the card is zoomed, the back action only zooms out and keeps the menu open.
			LargeCard.zoomOut();
			return true;
		}
        else if (PopupCheck()) {
          // Returning false with a popup open keeps the menu where it is.
          return false;
        }
		else
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			// Otherwise it plays the cancel sound and runs the return action given to SetParam.
			m_ReturnAct.Invoke();
			return true;
		}
	}

	/// <summary>
	/// スキルの詳細表示
	/// </summary>
	/// <param name="nType">nType.</param>
	private void SetSkillDetail(int nType)
	{
		// The level label is hidden first, and only the auto skill case may show it again. Each
		// case fills the title sprite, the name with line breaks removed, and the full summary.
		m_Labels["SkillLv"].gameObject.SetActive(false);
		switch (nType)
		{
			case 0:		//リーダースキル
				m_Sprites["DetailTitle"].spriteName = "tx_p_label_skillleader";
				string leaderSkillName = m_CardData.leader_skill_name;
				if (leaderSkillName != null)
				{
					leaderSkillName = leaderSkillName.Replace("\r", string.Empty);
					leaderSkillName = leaderSkillName.Replace("\n", string.Empty);
				}
				m_Labels["SkillDetailName"].text = leaderSkillName;
				m_Labels["SkillDetailName"].color = Color.white;
				m_Labels["SkillDetailInfo"].text = m_CardData.leader_skill_summary;
				m_Labels["SkillDetailInfo"].color = Color.white;
			break;
			case 1:		//ユニットスキル
				m_Sprites["DetailTitle"].spriteName = "tx_p_label_skillunit";
				string unitSkillName = m_CardData.skill_name;
				if (unitSkillName != null)
				{
					unitSkillName = unitSkillName.Replace("\r", string.Empty);
					unitSkillName = unitSkillName.Replace("\n", string.Empty);
				}
				m_Labels["SkillDetailName"].text = unitSkillName;
				m_Labels["SkillDetailName"].color = Color.white;
				m_Labels["SkillDetailInfo"].text = m_CardData.skill_summary;
				m_Labels["SkillDetailInfo"].color = Color.white;
				break;
			case 2:		//自動スキル
				m_Labels["SkillLv"].gameObject.SetActive(true);
				m_Sprites["DetailTitle"].spriteName = "tx_p_label_ability";
				string autoSkillName = m_UserAbility.name;
				if (autoSkillName != null)
				{
					autoSkillName = autoSkillName.Replace("\r", string.Empty);
					autoSkillName = autoSkillName.Replace("\n", string.Empty);
				}
				m_Labels["SkillDetailName"].text = autoSkillName;
				m_Labels["SkillDetailName"].color = Color.white;
				m_Labels["SkillDetailInfo"].text = m_UserAbility.summary;
				m_Labels["SkillDetailInfo"].color = Color.white;
				m_Labels["SkillLv"].gameObject.SetActive(m_UserAbility.ability_type == 0);
				m_Labels["SkillLv"].text = "[f9f593]Lv." + (m_UserAbility.ability_level + 1) + "[-]";
				break;
			case 3:		// 追加スキル
				m_Sprites["DetailTitle"].spriteName = "tx_p_label_exskill";
				m_Labels["SkillDetailName"].text = "";
				m_Labels["SkillDetailName"].color = Color.white;
				m_Labels["SkillDetailInfo"].text = "";
				// The extra skill detail has no name. Its info lists every upgrade skill summary,
				// one per line.
				if (m_CardData.upgrade_skill != null)
				{
					foreach (UpgradeSkillContainer summary in m_CardData.upgrade_skill)
					{
						if (m_Labels["SkillDetailInfo"].text != "")
						{
							m_Labels["SkillDetailInfo"].text += "\r\n";
						}
						m_Labels["SkillDetailInfo"].text += string.Format("{0}", summary.summary);
					}
				}
				m_Labels["SkillDetailInfo"].color = Color.white;
				break;
			default:
				break;
		}

		// Hides the paged list and arrows and shows the overlay. Tapping the overlay or the OK
		// button reverses this.
		m_Clicks["LeftArrow"].gameObject.SetActive(false);
		m_Clicks["RightArrow"].gameObject.SetActive(false);
		m_SkillPanel.gameObject.SetActive(false);
		m_ScrollButton.gameObject.SetActive(false);
		m_Sprites["SkillDetail"].gameObject.SetActive(true);
	}
    
    private int _ArtifactRarity(int rarity)
    {
        // Maps a badge rarity to an index into the icon names: rarity 2 or lower gives 0, 3 gives
        // 1 and 4 gives 2.
        return rarity <= 2 ? 0 : rarity - 2;
    }
    
	private void StartNovel(string[] novel_ids)
	{
		// Does nothing when there are no novel ids, so the scene is changed only when there is
		// something to play.
		if (novel_ids == null)return;
		if (novel_ids.Length == 0)return;
		
		MyPageData.m_LastPage = MyPageData.LastPage.Library;
		BattleData.StoryOnlyFlag = true;
		int prev_index = 0;
		int after_index = 0;

		// Even positions fill StoryPrevList and odd positions fill StoryAfterList, with "0.0"
		// stored in place of a null id. For example, five ids put positions 0, 2 and 4 in the prev
		// list and 1 and 3 in the after list.
		for (int i = 0; i < novel_ids.Length; i++)
		{
			if (i % 2 == 0)
			{
				if (novel_ids[i] == null)
				{
					BattleData.StoryPrevList[prev_index] = "0.0";
				}
				else
				{
					BattleData.StoryPrevList[prev_index] = novel_ids[i];
				}

				prev_index++;
			}
			else
			{
				if (novel_ids[i] == null)
				{
					BattleData.StoryAfterList[after_index] = "0.0";
				}
				else
				{
					BattleData.StoryAfterList[after_index] = novel_ids[i];
				}

				after_index++;
			}
		}

		// The count is half the id count, rounded down. Five ids give 2.
		BattleData.StoryLoadMax = novel_ids.Length / 2;

		MainMenu.GetInstance().ChangeSceneFade("Story");
	}
    
	/// <summary>
	/// Holds a pair of voices. It is the value type of voiceList, which End and OnDestroy clear.
	/// </summary>
	private class VoiceContainer
	{
		public Voice voice1;
		public Voice voice2;
	}

	private class Voice
	{
		/// <summary>
		/// One voice slot: its bundle path, the load handle and progress object, and the clip,
		/// which stays null until LoadingVoice extracts it.
		/// </summary>
		public string m_Path;
		public AssetBundleObjects m_LoadObj;
		public AudioClip m_VoiceClip;
		public int m_VoiceLoadNo;
	}
}

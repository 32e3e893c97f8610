/*
 * Builds the row of small unit cards for one quest party and keeps a cost total for it.
 * GetInstance creates the node from its prefab, and Awake prepares the empty slot list. Initialize
 * then lays out the slots and fills the four own-unit slots from the deck source the mode selects.
 * For every mode except Duel, Tower and FriendBattle it also puts the helper in slot 4, and it
 * writes the party number and cost. Each card's tap handlers pass the card id to ViewAction, which
 * is read at tap time. The two SetCard overloads also show GVG and duel-event element bonuses.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using UnityEngine;

public class QuestPartyManager : MonoBehaviour
{
    /// <summary>
    /// Called with a card id when any of the three tap handlers given to a card fires. The handlers
    /// read it only when they run, so it can be set before or after Initialize, and a null value
    /// makes taps do nothing.
    /// </summary>
    public Action<long> ViewAction
    {
        get
        {
            return this.m_ViewAction;
        }
        set
        {
            this.m_ViewAction = value;
        }
    }

    /// <summary>
    /// Must run before Initialize, since SetCardNode appends to this list. Unity calls Awake during
    /// the Instantiate in GetInstance when the prefab is active.
    /// </summary>
    private void Awake()
    {
        this.m_Items = new List<CardSmall>();
    }

    public static QuestPartyManager GetInstance(Transform parent = null)
    {
        // Loads the prefab on each call and returns a new copy. With worldPositionStays false the
        // copy keeps its local layout under the parent, and a null parent leaves it at the scene
        // root.
        QuestPartyManager prefab = Resources.Load<QuestPartyManager>(QuestPartyManager.PrefabPath);
        QuestPartyManager instance = UnityEngine.Object.Instantiate<QuestPartyManager>(prefab);
        instance.transform.SetParent(parent, false);
        return instance;
    }

    /// <summary>
    /// Duel, Tower and FriendBattle fill only the four own-unit slots and skip the helper; every
    /// other mode also fills slot 4 from the support user.
    /// </summary>
    /// <summary>
    /// dataContainer.QuestActiveDeckID of the battles that use their own deck (the deck numbers
    /// GetUserDeckCard reads: 100 duel, 102 friend battle).
    /// </summary>
    public enum QuestActiveDeckType
    {
        Duel = 100,
        FriendBattle = 102,
    }

    /// <summary>
    /// Call after m_DeckIndex is set, because it chooses the deck read and the party number shown.
    /// act goes to each own-unit slot's SetAction together with the slot index and mode. The helper
    /// slot gets no SetAction call here.
    /// </summary>
    public void Initialize(QuestPartyManager.Mode mode = QuestPartyManager.Mode.Normal, Action<int> act = null)
    {
        this.m_Mode = mode;
        this.SetCardNode();
        // Killer icons show only in Raid and Musou. The story killer flag is set only in Story,
        // and for the helper only when the story quest is new.
        bool showKillerIcon = mode == QuestPartyManager.Mode.Raid || mode == QuestPartyManager.Mode.Musou;
        bool is_story_killer = mode == QuestPartyManager.Mode.Story;
        // Sum of sp over every card shown, helper included; empty slots add nothing.
        int totalCost = 0;
        // Slots 0 to 3 hold own units, and SetCardNode has made at least four slots in every mode.
        for (int i = 0; i < 4; i++)
        {
            CardSmall cardSmall = this.m_Items[i];
            cardSmall.gameObject.SafeGetComponent<UIDragScrollView>();
            UserDetailCardContainer userDetailCardContainer;
            if (mode == QuestPartyManager.Mode.Duel)
            {
                // A null entry or a user_card_id of 0 or less marks an empty duel slot, which is
                // hidden below.
                if (dataContainer.DuelTopSelf.card_param[i] != null && dataContainer.DuelTopSelf.card_param[i].card_param.user_card_id > 0L)
                {
                    userDetailCardContainer = dataContainer.DuelTopSelf.card_param[i].card_param;
                }
                else
                {
                    userDetailCardContainer = null;
                }
            }
            else if (mode == QuestPartyManager.Mode.Tower)
            {
                // Tower entries are read without a null or id check, so deck_list must have
                // entries 0 to 3.
                userDetailCardContainer = dataContainer.TowerSelf.deck_list[i].card_param;
            }
            else if (mode == QuestPartyManager.Mode.FriendBattle)
            {
                // Same empty-slot rule as the duel deck.
                if (dataContainer.SparringDeck[i] != null && dataContainer.SparringDeck[i].card_param.user_card_id > 0L)
                {
                    userDetailCardContainer = dataContainer.SparringDeck[i].card_param;
                }
                else
                {
                    userDetailCardContainer = null;
                }
            }
            else if (mode == QuestPartyManager.Mode.Round1)
            {
                // The event's own party (its special cards, the extra deck -1), not a support deck.
                userDetailCardContainer = dataContainer.GetUserDeckCard(this.m_DeckIndex, i);
            }
            else
            {
                // Normal, Raid, GVG, Story and Musou read the support deck for m_DeckIndex, and a
                // null entry leaves the slot empty.
                SupportDeckContainer userSupportDeckCard = dataContainer.GetUserSupportDeckCard(this.m_DeckIndex, i);
                if (userSupportDeckCard == null)
                {
                    userDetailCardContainer = null;
                }
                else
                {
                    userDetailCardContainer = userSupportDeckCard.card_param;
                }
            }
            if (userDetailCardContainer != null)
            {
                cardSmall.enabled = true;
                // Round1 cards go through ViewPartyDummy, which takes the plain deck index and
                // gets no killer flags.
                if (this.m_Mode == QuestPartyManager.Mode.Round1)
                {
                    this.SetDummyCard(cardSmall, userDetailCardContainer);
                }
                else
                {
                    this.SetCard(cardSmall, userDetailCardContainer, showKillerIcon, is_story_killer);
                }
                totalCost += userDetailCardContainer.sp;
                // In Tower a filled slot has its empty-slot text cleared and an empty slot gets a
                // tap prompt, so a reused slot never keeps the old text.
                if (mode == QuestPartyManager.Mode.Tower)
                {
                    cardSmall.NotSelectStr = string.Empty;
                }
            }
            else
            {
                // Hidden slots still get SetAction below, so an empty slot keeps its index and
                // stays tappable.
                cardSmall.Hide(null);
                if (mode == QuestPartyManager.Mode.Tower)
                {
                    cardSmall.NotSelectStr = "タップで\nユニット編成";
                }
            }
            cardSmall.SetAction(act, i, mode);
        }
        // Round1 also reaches this branch, so its slot 4 shows the support user.
        // dataContainer.SupportUser must be set, because its sp is read without a null check.
        if (mode != QuestPartyManager.Mode.Duel && mode != QuestPartyManager.Mode.Tower && mode != QuestPartyManager.Mode.FriendBattle)
        {
            SupportUserListContainer supportUser = dataContainer.SupportUser;
            if (is_story_killer && !dataContainer.IsNewStoryQuest)
            {
                is_story_killer = false;
            }
            this.SetCard(this.m_Items[4], supportUser, showKillerIcon, is_story_killer);
            totalCost += supportUser.sp;
        }
        // m_DeckIndex is zero-based, so deck 0 shows as party 1. AtlasNumber entries 0 and 1 hold
        // the party number and the cost, so the list needs at least two entries.
        int partyIndex = this.m_DeckIndex + 1;
        this.m_AtlasNumber[0].m_Value = partyIndex;
        this.m_AtlasNumber[1].m_Value = totalCost;
        // Exactly one header is active: Round1, duel attack for Duel and FriendBattle, Tower, or
        // the party number for every other mode.
        this.m_Round1.gameObject.SetActive(this.m_Mode == QuestPartyManager.Mode.Round1);
        this.m_DuelAttack.gameObject.SetActive(this.m_Mode == QuestPartyManager.Mode.Duel || this.m_Mode == QuestPartyManager.Mode.FriendBattle);
        this.m_Tower.gameObject.SetActive(this.m_Mode == QuestPartyManager.Mode.Tower);
        this.m_NodeNo.gameObject.SetActive(this.m_Mode != QuestPartyManager.Mode.Round1 && this.m_Mode != QuestPartyManager.Mode.Duel && this.m_Mode != QuestPartyManager.Mode.Tower && this.m_Mode != QuestPartyManager.Mode.FriendBattle);
    }

    /// <summary>
    /// Creates missing card slots at fixed positions along one row: five slots with the helper, or
    /// four for Duel, Tower and FriendBattle. It starts from the current count, so repeated calls
    /// add no duplicates. A first Normal call on an empty list makes slots at x -321, -159, 3, 164
    /// and 328, and a later Duel call adds none. Slots are never removed, so a fifth slot made
    /// earlier stays in place when the mode changes to one of those three.
    /// </summary>
    private void SetCardNode()
    {
        Vector2[] slotPositions = new Vector2[]
        {
            new Vector2(-321f, -5f),
            new Vector2(-159f, -5f),
            new Vector2(3f, -5f),
            new Vector2(164f, -5f),
            new Vector2(328f, -5f)
        };
        int cardCount = slotPositions.Length;
        if (this.m_Mode == QuestPartyManager.Mode.Duel || this.m_Mode == QuestPartyManager.Mode.Tower || this.m_Mode == QuestPartyManager.Mode.FriendBattle)
        {
            cardCount--;
        }
        for (int i = this.m_Items.Count; i < cardCount; i++)
        {
            CardSmall instance = CardSmall.GetInstance(this.m_ItemPivot);
            instance.transform.localPosition = new Vector3(slotPositions[i].x, slotPositions[i].y);
            this.m_Items.Add(instance);
        }
    }

    /// <summary>
    /// Shows a Round1 unit with the plain deck index and routes all three tap handlers to
    /// ViewAction.
    /// </summary>
    private void SetDummyCard(CardSmall card_s, UserDetailCardContainer user_card)
    {
        Action<long> act = delegate(long card_id)
        {
            if (this.ViewAction != null)
            {
                this.ViewAction(card_id);
            }
        };
        card_s.gameObject.SafeGetComponent<UIDragScrollView>();
        card_s.ViewPartyDummy(user_card, this.m_DeckIndex, act, act, act);
    }

    /// <summary>
    /// Shows one own unit through ViewParty and, in GVG or during a duel event, overlays its
    /// element stat change.
    /// </summary>
    private void SetCard(CardSmall card_s, UserDetailCardContainer user_card, bool is_kille_icon = false, bool is_story_killer = false)
    {
        Action<long> act = delegate(long card_id)
        {
            if (this.ViewAction != null)
            {
                this.ViewAction(card_id);
            }
        };
        card_s.gameObject.SafeGetComponent<UIDragScrollView>();
        // For the special modes ViewParty gets a deck number instead of the index: 100 for Duel,
        // 101 for Tower, 102 for FriendBattle, and index plus 200 for GVG when gvg_type is 1, so
        // index 2 becomes 202. Every other case passes the plain index.
        int deckNo = this.m_DeckIndex;
        if (this.m_Mode == QuestPartyManager.Mode.Duel)
        {
            deckNo = 100;
        }
        else if (this.m_Mode == QuestPartyManager.Mode.Tower)
        {
            deckNo = 101;
        }
        else if (this.m_Mode == QuestPartyManager.Mode.FriendBattle)
        {
            deckNo = 102;
        }
        else if (this.m_Mode == QuestPartyManager.Mode.GVG && dataContainer.GvgStateInfo.gvg_type == 1)
        {
            deckNo = this.m_DeckIndex + 200;
        }
        card_s.ViewParty(user_card, deckNo, act, act, act, is_kille_icon, is_story_killer, 0);
        // GVG bonuses apply unless GvgQuestTargetId is 1 or 11. up_unit_percent and
        // down_unit_percent are used as direct factors, so last_hp 2000 with a factor of 0.1 gives
        // +200. When the element matches both, the down branch runs last and wins. SetAddParams is
        // still called with zeros when no element matches.
        if (this.m_Mode == QuestPartyManager.Mode.GVG && dataContainer.GvgQuestTargetId != 1L && dataContainer.GvgQuestTargetId != 11L)
        {
            float addHp = 0f;
            float addAtk = 0f;
            float addDef = 0f;
            if (user_card.elementType == dataContainer.up_unit_element)
            {
                addHp = user_card.last_hp * dataContainer.up_unit_percent;
                addAtk = user_card.last_atk * dataContainer.up_unit_percent;
                addDef = user_card.last_def * dataContainer.up_unit_percent;
            }
            if (user_card.elementType == dataContainer.down_unit_element)
            {
                addHp = -(user_card.last_hp * dataContainer.down_unit_percent);
                addAtk = -(user_card.last_atk * dataContainer.down_unit_percent);
                addDef = -(user_card.last_def * dataContainer.down_unit_percent);
            }
            // The int casts drop the fraction toward zero, so -185.1 becomes -185.
            card_s.SetAddParams(new int[]
            {
                (int)addHp,
                (int)addAtk,
                (int)addDef
            });
        }
        // Runs only in Duel while is_event is set. Event values are whole percents scaled by 0.01:
        // up_element_value 20 on last_atk 1500 gives +300, and down_element_value 15 on last_def
        // 1234 gives -185.
        if (this.m_Mode == QuestPartyManager.Mode.Duel && dataContainer.DuelEvent.is_event)
        {
            float addHp = 0f;
            float addAtk = 0f;
            float addDef = 0f;
            if (user_card.elementType == dataContainer.DuelEvent.up_element_type)
            {
                addHp = user_card.last_hp * (dataContainer.DuelEvent.up_element_value * 0.01f);
                addAtk = user_card.last_atk * (dataContainer.DuelEvent.up_element_value * 0.01f);
                addDef = user_card.last_def * (dataContainer.DuelEvent.up_element_value * 0.01f);
            }
            if (user_card.elementType == dataContainer.DuelEvent.down_element_type)
            {
                addHp = -(user_card.last_hp * (dataContainer.DuelEvent.down_element_value * 0.01f));
                addAtk = -(user_card.last_atk * (dataContainer.DuelEvent.down_element_value * 0.01f));
                addDef = -(user_card.last_def * (dataContainer.DuelEvent.down_element_value * 0.01f));
            }
            card_s.SetAddParams(new int[]
            {
                (int)addHp,
                (int)addAtk,
                (int)addDef
            });
        }
    }

    /// <summary>
    /// Shows the helper through ViewSupport, which takes no deck number, then applies the same GVG
    /// and duel-event element changes as the own-unit overload.
    /// </summary>
    private void SetCard(CardSmall card_s, SupportUserListContainer support_card, bool is_kille_icon = false, bool is_story_killer = false)
    {
        Action<long> act = delegate(long card_id)
        {
            if (this.ViewAction != null)
            {
                this.ViewAction(card_id);
            }
        };
        card_s.gameObject.SafeGetComponent<UIDragScrollView>();
        card_s.ViewSupport(support_card, act, act, act, is_kille_icon, is_story_killer);
        if (this.m_Mode == QuestPartyManager.Mode.GVG && dataContainer.GvgQuestTargetId != 1L && dataContainer.GvgQuestTargetId != 11L)
        {
            float addHp = 0f;
            float addAtk = 0f;
            float addDef = 0f;
            if (support_card.elementType == dataContainer.up_unit_element)
            {
                addHp = support_card.last_hp * dataContainer.up_unit_percent;
                addAtk = support_card.last_atk * dataContainer.up_unit_percent;
                addDef = support_card.last_def * dataContainer.up_unit_percent;
            }
            if (support_card.elementType == dataContainer.down_unit_element)
            {
                addHp = -(support_card.last_hp * dataContainer.down_unit_percent);
                addAtk = -(support_card.last_atk * dataContainer.down_unit_percent);
                addDef = -(support_card.last_def * dataContainer.down_unit_percent);
            }
            card_s.SetAddParams(new int[]
            {
                (int)addHp,
                (int)addAtk,
                (int)addDef
            });
        }
        if (this.m_Mode == QuestPartyManager.Mode.Duel && dataContainer.DuelEvent.is_event)
        {
            float addHp = 0f;
            float addAtk = 0f;
            float addDef = 0f;
            if (support_card.elementType == dataContainer.DuelEvent.up_element_type)
            {
                addHp = support_card.last_hp * (dataContainer.DuelEvent.up_element_value * 0.01f);
                addAtk = support_card.last_atk * (dataContainer.DuelEvent.up_element_value * 0.01f);
                addDef = support_card.last_def * (dataContainer.DuelEvent.up_element_value * 0.01f);
            }
            if (support_card.elementType == dataContainer.DuelEvent.down_element_type)
            {
                addHp = -(support_card.last_hp * (dataContainer.DuelEvent.down_element_value * 0.01f));
                addAtk = -(support_card.last_atk * (dataContainer.DuelEvent.down_element_value * 0.01f));
                addDef = -(support_card.last_def * (dataContainer.DuelEvent.down_element_value * 0.01f));
            }
            card_s.SetAddParams(new int[]
            {
                (int)addHp,
                (int)addAtk,
                (int)addDef
            });
        }
    }

    /// <summary>
    /// Resources path of the prefab that GetInstance loads.
    /// </summary>
    public const string PrefabPath = "Prefabs/MyPage/Quest/QuestPartyNode";

    /// <summary>
    /// Set by the caller before Initialize; zero-based.
    /// </summary>
    public int m_DeckIndex;

    private QuestPartyManager.Mode m_Mode;

    /// <summary>
    /// Card slots in row order: 0 to 3 for own units, 4 for the helper when present.
    /// </summary>
    private List<CardSmall> m_Items;

    [SerializeField]
    private Transform m_ItemPivot;

    [SerializeField]
    private Transform m_NodeNo;

    [SerializeField]
    private Transform m_Round1;

    [SerializeField]
    private Transform m_DuelAttack;

    [SerializeField]
    private Transform m_Tower;

    [SerializeField]
    private List<AtlasNumber> m_AtlasNumber = new List<AtlasNumber>();

    private Action<long> m_ViewAction;

    /// <summary>
    /// Chooses the data source, slot count, header and stat overlays in Initialize and SetCard;
    /// Normal is the default.
    /// </summary>
    public enum Mode
    {
        Normal,
        Raid,
        GVG,
        Round1,
        Story,
        Musou,
        Duel,
        Tower,
        FriendBattle
    }
}

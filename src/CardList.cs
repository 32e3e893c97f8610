/*
 * Shows the user's cards as a horizontally scrolling strip for one of several selection modes,
 * using a pool of 20 reusable card nodes instead of one node per card. Set filters and sorts
 * positions of dataContainer.UserCardList into m_LocalCardIndex, sets up layout, labels and menu
 * bars for the mode, and frees every pool slot. Each frame Update calls UpdateNodes, which gives
 * free slots to the unloaded list positions nearest the scroll centre. Slider changes call
 * NodeActiveManager, which releases nodes far from the centre. m_CardSmallToListIndex links pool
 * slots to list positions, with -1 for a free slot. Awake must run before Load or Set, because it
 * allocates the pool arrays and collects the sprite, label and click lookups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;

/// <summary>
/// A MonoBehaviour that owns the list UI. It stays inactive from Awake until Set turns it on. The
/// side-menu buttons, the sort window and the sale selection all rebuild or update it through the
/// public methods below.
/// </summary>
public class CardList : MonoBehaviour {
  /// <summary>
  /// Only the first eight values are numbered explicitly, so DUEL_MEMBER through GVG_ROUND_MEMBER
  /// take 8 to 13 in order. Inserting a value above them shifts every later number.
  /// </summary>
  public enum MODE
  {
    NON = 0,           //!< none.
    SUMMARY = 1,       //!< 図鑑.
    PARTY_MEMBER = 2,  //!< パーティ編成.
    POWER_UP = 3,      //!< 強化.
    EVOLUTION = 4,     //!< 進化.
    SALE = 5,          //!< 売却.
    AROUSAL = 6,       //!< アイテム使用(ユニット覚醒)
    SALE_TUTORIAL = 7, //!< チュートリアル用売却
    DUEL_MEMBER,       //!< 対人戦パーティ編成
    TOWER_MEMBER,      //!< 究極の間パーティ編成
    POWER_SEED,        // Seed強化
    FRIENDBATTLE_MEMBER, // 予行演習
    SUBLIMATION,          // 真化
    GVG_ROUND_MEMBER,    // 王国戦パーティ編成
  }

  /// <summary>
  /// Horizontal distance between neighbouring nodes. A card at list position p is placed at x = p *
  /// 162, and the panel offset divided by this value gives the centre position.
  /// </summary>
  private const float CardWidth = 162.0f;
  /// <summary>
  /// Size of the node pool and of the slot-to-position map. Together with the load and release
  /// windows, it bounds how many cards exist as GameObjects at once.
  /// </summary>
  private const int m_NodeCount = 20;  //!< 生成するノード数.

  [SerializeField]
  private Transform m_RejectCard;
  [SerializeField]
  private Transform m_CardPivot;            //!< ノード生成位置.
  [SerializeField]
  private UIScrollView m_ScrollView;
  [SerializeField]
  private GameObject m_NormalBar;           //!< 通常メニューバー.
  [SerializeField]
  private GameObject m_SaleBar;             //!< 売却メニューバー.
  [SerializeField]
  private UIPanel m_Panel;
  [SerializeField]
  private UIWidget m_PanelWidth;
  [SerializeField]
  private UISlider m_Slider;
  [SerializeField]
  private UIScrollView m_PanelScroll;
  [SerializeField]
  private UIWidget m_SliderWidget;
  [SerializeField]
  private BoxCollider m_SliderBGCollider;
  [SerializeField]
  private AtlasNumber_v2 MyUnitOwnerShipNum;
  [SerializeField]
  private UISprite[] m_TowerNumber;
  [SerializeField]
  private UILabel MyWarningLabel;           //!< ユニット不足警告.

  /// <summary>
  /// Node template, loaded from Resources in Awake and instantiated lazily by UpdateNodes.
  /// </summary>
  private CardSmall m_Prefab;

  /// <summary>
  /// The three lookups are filled in Awake by MyPageUtility.ListupComponent and read by string keys
  /// such as "Background", "InfoText" and "SortTypeImage". Unguarded indexer reads throw
  /// KeyNotFoundException if a key is absent, so only the label reads in UpdateSaleLabel and the
  /// help text are checked first.
  /// </summary>
  private Dictionary<string, UISprite> m_Sprites;
  private Dictionary<string, UILabel> m_Labels;
  private Dictionary<string, OnClickCallAction> m_Clicks;

  private MODE m_Mode;
  private bool m_IsLoadEnd;
  /// <summary>
  /// Number of cards currently marked for sale. It moves together with TotalPrise, which is the sum
  /// of their sell_price values.
  /// </summary>
  private int m_PriseCount;
  /// <summary>
  /// Which parameter view the nodes show, flipped between 0 and 1 by ChangeView. UpdateNode copies
  /// it into every node it fills.
  /// </summary>
  private int m_IsViewLvHpAtkDef;
  /// <summary>
  /// Node pool. A slot stays null until UpdateNodes first needs it, so loops over this array check
  /// for null.
  /// </summary>
  private CardSmall[] m_CardSmalls;
  /// <summary>
  /// For each pool slot, the index into m_LocalCardIndex it is showing, or -1 when the slot is
  /// free.
  /// </summary>
  private int[] m_CardSmallToListIndex;
  /// <summary>
  /// Filtered and sorted indices into dataContainer.UserCardList, in on-screen order. A list
  /// position p refers to dataContainer.UserCardList[m_LocalCardIndex[p]].
  /// </summary>
  private int[] m_LocalCardIndex;
  /// <summary>
  /// Sale marks indexed by list position, not by card id. Set allocates it again, so any re-sort or
  /// re-filter drops every mark.
  /// </summary>
  private bool[] m_IsSale;
  /// <summary>
  /// When true, the next Set moves the scroll view back to its start and then clears the flag. Load
  /// sets it, while a re-Set from the sort window leaves the scroll position alone.
  /// </summary>
  private bool m_ResetPosition;

  private int m_TotalPrise;
  private int m_SelectDeckIndex;
  private int m_SelectMemberIndex;
  private int m_SelectItemID;
  private bool m_IsTutorialMode;

  /// <summary>
  /// Callbacks given to Set. Each receives a user_card_id, except the reject card, which passes -1
  /// to the click callback.
  /// </summary>
  private Action<long> m_Click;
  private Action<long> m_Zoom;
  private Action<long> m_Press;
  private Action<long> m_LongPress;

  public MODE Mode { get { return m_Mode; } }
  public bool ResetPosition { get { return m_ResetPosition; } set { m_ResetPosition = value; } }
  public int TotalPrise { get { return m_TotalPrise; } set { m_TotalPrise = value; } }
  public int SelectDeckIndex { get { return m_SelectDeckIndex; } set { m_SelectDeckIndex = value; } }
  public int SelectMemberIndex { get { return m_SelectMemberIndex; } set { m_SelectMemberIndex = value; } }
  public int SelectItemID { get { return m_SelectItemID; } set { m_SelectItemID = value; } }
  public bool IsTutorialMode { get { return m_IsTutorialMode; } set { m_IsTutorialMode = value; } }

  /// <summary>
  /// Puts the list back to its first state before a screen uses it. It must follow Awake, because
  /// it walks the slot map Awake allocates. When a reload is requested it starts a server request
  /// and IsLoadEnd stays false until the response arrives; otherwise loading counts as finished at
  /// once.
  /// </summary>
  public void Load()
  {
    m_CardPivot.gameObject.SetActive(false);
    m_ResetPosition = true;

    m_Mode = MODE.NON;
    m_IsViewLvHpAtkDef = 0;
    // Marks every pool slot free without hiding the nodes. Set later hides the nodes and frees the
    // slots again.
    for (int i = 0; i < m_CardSmallToListIndex.Length; ++i)
    {
      m_CardSmallToListIndex[i] = -1;
    }
    if (dataContainer.IsReloadUserCardList)
    {
      GetUserCardList();
    }
    else
    {
      m_IsLoadEnd = true;
    }
  }

  /// <summary>
  /// Rebuilds the whole list for a mode: filter, sort, labels, layout and the tower counter. Nodes
  /// are not filled here; Update fills them over the following frames. The press callback is stored
  /// both as m_Press and m_LongPress, so a later re-Set from SortAction can pass back the same
  /// three callbacks.
  /// </summary>
  public void Set(MODE mode, Action<long> zoom = null, Action<long> click = null, Action<long> press = null)
  {
    // Frees assets no longer referenced, for example textures held by nodes from the previous
    // list, before new ones load.
    Resources.UnloadUnusedAssets();
    gameObject.SetActive(true);
    m_CardPivot.gameObject.SetActive(true);
    m_Slider.gameObject.SetActive(true);
    MyWarningLabel.gameObject.SetActive(false);
    m_Mode = mode;
    m_Click = click;
    m_Zoom = zoom;
    m_Press = press;
    m_LongPress = press;
    m_PriseCount = 0;
    TotalPrise = 0;

    // Only SALE clears the shared sale selection; SALE_TUTORIAL keeps whatever SelectSaleManager
    // holds.
    if (m_Mode == MODE.SALE)
    {
      SelectSaleManager.GetInstance().ClearSaleList();
    }
    UpdateSaleLabel();

    // Filtering, sorting and the sort title run only when the user owns at least one card.
    int index_num = dataContainer.UserCardList.Length;
    if (index_num != 0)
    {
      // Starts with every position of dataContainer.UserCardList, then removes those that fail the
      // mode and saved filters.
      List<int> list = new List<int>();

      for (int i = 0; i < index_num; ++i)
      {
        list.Add(i);
      }
      // Awakening item filter. If an item target cardno is set, only cards with that cardno stay.
      // Otherwise an EvolutionPiece item keeps only its matching rarity; for example,
      // EvolutionPiece3 keeps rarity 3 cards only. Any other item id removes nothing here.
      if (m_Mode == MODE.AROUSAL)
      {
        list.RemoveAll(index => {
          if (dataContainer.AwakeItemTargetId != -1 && dataContainer.AwakeItemTargetId != dataContainer.UserCardList[index].cardno)
            return true;

          int rarity = dataContainer.UserCardList[index].rarity;
          if (SelectItemID == (int)ItemList.Id.EvolutionPiece1 && rarity != 1) return true;
          if (SelectItemID == (int)ItemList.Id.EvolutionPiece2 && rarity != 2) return true;
          if (SelectItemID == (int)ItemList.Id.EvolutionPiece3 && rarity != 3) return true;
          if (SelectItemID == (int)ItemList.Id.EvolutionPiece4 && rarity != 4) return true;
          if (SelectItemID == (int)ItemList.Id.EvolutionPiece5 && rarity != 5) return true;
          if (SelectItemID == (int)ItemList.Id.EvolutionPiece6 && rarity != 6) return true;

          return false;
        });
      }
      // Filters shared by all modes. SUBLIMATION also drops cards whose max_upgrade_level is 0 or
      // less. Army and element are bit flags; for example, army_type 3 becomes 1 << 3 = 8, and the
      // card is dropped when bit 8 is clear in the saved army filter mask.
      list.RemoveAll(x => {
        if( MODE.SUBLIMATION == m_Mode && dataContainer.UserCardList[x].max_upgrade_level <= 0 ) {
          return true;
        }
        MyPageData.FilterArmy army = (MyPageData.FilterArmy)(1 << dataContainer.UserCardList[x].army_type);
        if( 0 == (MyPageData.m_UserCardListArmyFilter & army) ) {
          return true;
        }
        MyPageData.FilterElement element = (MyPageData.FilterElement)(1 << dataContainer.UserCardList[x].elementType);
        if( 0 == (MyPageData.m_UserCardListElementFilter & element) ) {
          return true;
        }
        return false;
      });
      // The array is sorted in place by ListSort below, so its order is set before any node reads
      // it.
      m_LocalCardIndex = list.ToArray();
      
      // An empty result shows a warning and hides the slider only in SUBLIMATION; other modes just
      // show an empty strip.
      if (list.Count <= 0 && m_Mode == MODE.SUBLIMATION) {
        MyWarningLabel.gameObject.SetActive(true);
        m_Slider.gameObject.SetActive(false);
        MyWarningLabel.text = "真化できるユニットがいません";
      }

      // Sale marks start cleared for the new list, matching the zero count and total set above.
      m_IsSale = new bool[m_LocalCardIndex.Length];
      for (int i = 0; i < m_IsSale.Length; ++i)
      {
        m_IsSale[i] = false;
      }

      // ソート設定を見て不正な値があれば初期値を設定.
      MyPageData.m_UserCardListSortType = CheckSortSetting(MyPageData.m_UserCardListSortType);
      ListSort();
      SetSortBarTitle();
    }

    // 描画するモードにより、色々と変更.
    MenuBar(m_Mode);

    // 全カードを再生成する必要があるので、リストのインデックス値をリセット.
    for (int i = 0; i < m_CardSmallToListIndex.Length; ++i)
    {
      m_CardSmallToListIndex[i] = -1;
    }

    Array.ForEach(m_CardSmalls, x => {
      if (x != null)
      {
        x.gameObject.SetActive(false);
      }
    });


    {
      // Help text chosen by mode. NON and GVG_ROUND_MEMBER fall through to the empty string.
      string help_message = string.Empty;
      if (m_Mode == MODE.SUMMARY)
      {
        help_message = dataContainer.MyHelpMessageContainer.UnitList;
      }
      else if (m_Mode == MODE.PARTY_MEMBER || m_Mode == MODE.DUEL_MEMBER || m_Mode == MODE.TOWER_MEMBER
        || m_Mode == MODE.FRIENDBATTLE_MEMBER || m_Mode == MODE.SUBLIMATION)
      {
        help_message = dataContainer.MyHelpMessageContainer.PartyUnitSelect;
      }
      else if (m_Mode == MODE.POWER_UP)
      {
        help_message = dataContainer.MyHelpMessageContainer.UnitPowerUp;
      }
      else if (m_Mode == MODE.EVOLUTION)
      {
        help_message = dataContainer.MyHelpMessageContainer.UnitEvolution;
      }
      else if (m_Mode == MODE.SALE)
      {
        help_message = dataContainer.MyHelpMessageContainer.UnitSell;
      }
      else if (m_Mode == MODE.AROUSAL || m_Mode == MODE.POWER_SEED)
      {
        help_message = dataContainer.MyHelpMessageContainer.ItemUse;
      }
      else if (m_Mode == MODE.SALE_TUTORIAL)
      {
        help_message = dataContainer.MyHelpMessageContainer.UnitSell;
      }
      else
      {
        help_message = string.Empty;
      }

      if (m_Labels.ContainsKey("InfoText"))
      {
        m_Labels["InfoText"].text = help_message;
      }
    }

    for (int i = 0; i < m_CardSmallToListIndex.Length; ++i)
    {
      if (m_CardSmallToListIndex[i] == -1)
      {
        continue;
      }
      UpdateNode(i);
    }

    // Wide layout for the selection modes: a wider panel, slider and background, centred at x 0.
    // All other modes use the narrower layout in the else branch, shifted left.
    if (m_Mode == MODE.PARTY_MEMBER || m_Mode == MODE.AROUSAL || m_Mode == MODE.DUEL_MEMBER || m_Mode == MODE.TOWER_MEMBER || m_Mode == MODE.POWER_SEED
        || m_Mode == MODE.FRIENDBATTLE_MEMBER || m_Mode == MODE.SUBLIMATION || m_Mode == MODE.GVG_ROUND_MEMBER)
    {
      //Make New UIPanel positions
      m_Slider.transform.localPosition = new Vector3(0, -173, 0);
      m_SliderWidget.width = 817;
      m_Sprites["Background"].height = 890;
      m_SliderBGCollider.size = new Vector3(890, 45, 1);
      
      m_Panel.SetRect(10, 9, 898, 400);
      m_Labels["InfoText"].transform.localPosition = new Vector3(0, -1, 0);

      // Content width is one CardWidth per filtered card; for example, 10 cards give 1620.
      float w = m_LocalCardIndex.Length * CardWidth;

      if (m_Mode == MODE.PARTY_MEMBER || m_Mode == MODE.DUEL_MEMBER || m_Mode == MODE.TOWER_MEMBER
        || m_Mode == MODE.FRIENDBATTLE_MEMBER || m_Mode == MODE.GVG_ROUND_MEMBER)
      {
        // Index 0 is the leader. For other members the reject card takes list slot 0, so the width
        // grows by one card: 10 cards become 1782. UpdateNode shifts cards by the same amount in
        // these modes.
        if (SelectMemberIndex != 0) // リーダー以外.
        {
          m_RejectCard.gameObject.SetActive(true);
          // Captures the click parameter of this call, and reports -1 instead of a user_card_id so
          // the caller can tell that the member is being removed.
          m_Clicks["RejectPartyCard"].m_Action = () => {
            click(-1);
          };
          w += CardWidth;
        }
        else
        {
          m_RejectCard.gameObject.SetActive(false);
        }
      }
      else
      {
        m_RejectCard.gameObject.SetActive(false);
      }

      // Centring the width widget at w/2 - 81 makes it span from -81 to w - 81, the outer edges of
      // the first and last card. With 10 cards plus the reject card, that is -81 to 1701, and the
      // last card sits at 1620.
      m_PanelWidth.transform.localPosition = new Vector3(w / 2 - CardWidth / 2, 0, 0);
      m_PanelWidth.width = (int)w;

      // The slider and the scroll view are told about the new content size at once, instead of
      // waiting for their own update.
      m_Slider.ForceUpdate();
      m_PanelScroll.UpdatePosition();
    }
    else
    {
      //Make New UIPanel positions
      m_Slider.transform.localPosition = new Vector3(-46, -173, 0);
      m_SliderWidget.width = 712;
      m_Sprites["Background"].height = 782;
      m_SliderBGCollider.size = new Vector3(782, 45, 1);
      
      m_Panel.SetRect(-37, 0, 810, 378);
      m_Labels["InfoText"].transform.localPosition = new Vector3(-51, -1, 0);

      m_RejectCard.gameObject.SetActive(false);

      float w = m_LocalCardIndex.Length * CardWidth;
      m_PanelWidth.transform.localPosition = new Vector3(w / 2 - CardWidth / 2, 0, 0);
      m_PanelWidth.width = (int)w;

      m_Slider.ForceUpdate();
      m_PanelScroll.UpdatePosition();
    }
    // Scroll offset resets only once after Load or after a caller sets ResetPosition; otherwise
    // the strip stays where the user left it.
    if (m_ResetPosition)
    {
      m_ScrollView.ResetPosition();
      m_ResetPosition = false;
    }

    // Bound again on every Set; the view toggle affects only nodes, not the list order.
    m_Clicks["ChangeViewButton"].m_Action = () => {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      ChangeView();
    };

    // ユニット管理数を更新
    SetUnitMax(dataContainer.UnitMax);

    // Tower mode replaces the ownership counter with the number of units still alive, drawn with
    // up to three digit sprites. The digit sprite name ends in the digit's character.
    if (mode == MODE.TOWER_MEMBER)
    {
      m_TowerNumber[0].transform.parent.parent.gameObject.SetActive(true);
      MyUnitOwnerShipNum.transform.parent.gameObject.SetActive(false);

      int num = dataContainer.TowerSelf.alive_card_num;

      // Three digits sit at x 106, 123 and 140, each 17 apart, and each digit comes from the
      // decimal string; for example, 125 shows "1", "2" and "5".
      if (100 <= num)
      {
        m_TowerNumber[0].gameObject.SetActive(true);
        m_TowerNumber[1].gameObject.SetActive(true);
        Vector3 pos = m_TowerNumber[0].transform.localPosition;
        pos.x = 106;
        m_TowerNumber[0].transform.localPosition = pos;
        pos = m_TowerNumber[1].transform.localPosition;
        pos.x = 123;
        m_TowerNumber[1].transform.localPosition = pos;
        pos = m_TowerNumber[2].transform.localPosition;
        pos.x = 140;
        m_TowerNumber[2].transform.localPosition = pos;

        m_TowerNumber[0].spriteName = "tx_c_num20_" + num.ToString().Substring(0, 1);
        m_TowerNumber[1].spriteName = "tx_c_num20_" + num.ToString().Substring(1, 1);
        m_TowerNumber[2].spriteName = "tx_c_num20_" + num.ToString().Substring(2, 1);
      }
      else if (10 <= num)
      {
        // Digit 0 is hidden for counts below 100.
        m_TowerNumber[0].gameObject.SetActive(false);
        // Two digits move to 114 and 131 so the pair stays centred where three digits would be;
        // for example, 57 shows "5" in sprite 1 and "7" in sprite 2.
        m_TowerNumber[1].gameObject.SetActive(true);
        Vector3 pos = m_TowerNumber[1].transform.localPosition;
        pos.x = 114;
        m_TowerNumber[1].transform.localPosition = pos;
        pos = m_TowerNumber[2].transform.localPosition;
        pos.x = 131;
        m_TowerNumber[2].transform.localPosition = pos;

        m_TowerNumber[1].spriteName = "tx_c_num20_" + num.ToString().Substring(0, 1);
        m_TowerNumber[2].spriteName = "tx_c_num20_" + num.ToString().Substring(1, 1);
      }
      else
      {
        // A single digit sits alone at 123, the middle position of the three-digit layout.
        m_TowerNumber[0].gameObject.SetActive(false);
        m_TowerNumber[1].gameObject.SetActive(false);
        Vector3 pos = m_TowerNumber[2].transform.localPosition;
        pos.x = 123;
        m_TowerNumber[2].transform.localPosition = pos;

        m_TowerNumber[2].spriteName = "tx_c_num20_" + num.ToString().Substring(0, 1);
      }
    }
    else
    {
      // All other modes hide the tower counter and show the ownership counter.
      m_TowerNumber[0].transform.parent.parent.gameObject.SetActive(false);
      MyUnitOwnerShipNum.transform.parent.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Toggles the sale mark of the card with this user_card_id and returns its new state. Only cards
  /// shown by a loaded node are found; for any other id it changes nothing and returns false, the
  /// same result as unmarking. The count, total, labels and the node's Reject overlay are updated
  /// together.
  /// </summary>
  public bool SetSaleFlag(long user_card_id)
  {
    for (int i = 0; i < m_CardSmalls.Length; ++i)
    {
      if (m_CardSmallToListIndex[i] == -1)
      {
        continue;
      }
      CardSmall card_small = m_CardSmalls[i];
      if (card_small == null)
      {
        continue;
      }
      int card_index = m_CardSmallToListIndex[i];
      UserDetailCardContainer card_data = dataContainer.UserCardList[m_LocalCardIndex[card_index]];

      if (card_data.user_card_id != user_card_id)
      {
        continue;
      }

      // The mark is stored by list position, so it survives the node being released and later
      // reused.
      m_IsSale[card_index] = !m_IsSale[card_index];
      if (m_IsSale[card_index])
      {
        m_PriseCount++;
        TotalPrise += card_data.sell_price;
      }
      else
      {
        m_PriseCount--;
        TotalPrise -= card_data.sell_price;
      }
      UpdateSaleLabel();
      card_small.Reject = m_IsSale[card_index];
      return m_IsSale[card_index];
    }

    return false;
  }

  /// <summary>
  /// Drops every sale mark, resets count and total, and removes the Reject overlay from every node
  /// created so far.
  /// </summary>
  public void ClearSaleFlag()
  {
    m_PriseCount = 0;
    TotalPrise = 0;
    UpdateSaleLabel();
    for (int i = 0; i < m_IsSale.Length; ++i)
    {
      m_IsSale[i] = false;
    }

    for (int i = 0; i < m_CardSmalls.Length; ++i)
    {
      if (m_CardSmalls[i] != null)
      {
        m_CardSmalls[i].Reject = false;
      }
    }
  }

  /// <summary>
  /// Polled after Load; false only while the request started by GetUserCardList has not answered.
  /// </summary>
  public bool IsLoadEnd()
  {
    return m_IsLoadEnd;
  }

  /// <summary>
  /// Opens the grouping window with the current filter and sort settings. When it closes, the
  /// chosen settings are saved, the list is rebuilt with the same callbacks, and then the window is
  /// closed.
  /// </summary>
  public void SortAction()
  {
    UnitGroupingWindow.SortParam param = new UnitGroupingWindow.SortParam();
    param.m_Army = MyPageData.m_UserCardListArmyFilter;
    param.m_Element = MyPageData.m_UserCardListElementFilter;
    param.m_Type = MyPageData.m_UserCardListSortType;
    param.m_Mode = MyPageData.m_UserCardListSortDir;

    Action<UnitGroupingWindow.SortParam> on_close = (UnitGroupingWindow.SortParam x) =>
    {
      MyPageData.m_UserCardListArmyFilter = x.m_Army;
      MyPageData.m_UserCardListElementFilter = x.m_Element;
      MyPageData.m_UserCardListSortType = x.m_Type;
      MyPageData.m_UserCardListSortDir = x.m_Mode;
      dataContainer.save();

      Set(m_Mode, m_Zoom, m_Click, m_LongPress);
      // Set refreshes the title only when the user owns cards, so this call keeps the sort image
      // and filter marker up to date even with an empty list.
      SetSortBarTitle();

      UnitGroupingWindow.Close();
    };

    UnitGroupingWindow.Open(param, on_close);
  }

  /// <summary>
  /// Flips the parameter view between 0 and 1 and applies it to every created node. Nodes filled
  /// later pick it up in UpdateNode.
  /// </summary>
  public void ChangeView()
  {
    ++m_IsViewLvHpAtkDef;
    m_IsViewLvHpAtkDef %= 2;
    for (int i = 0; i < m_CardSmalls.Length; ++i)
    {
      if (m_CardSmalls[i] != null)
      {
        m_CardSmalls[i].ViewParamLvHpAtkDef = m_IsViewLvHpAtkDef;
      }
    }
  }

  /// <summary>
  /// Acts like a tap on the card at list position index by passing its user_card_id to the click
  /// callback. Nothing happens when there is no click callback, no list yet, or index is past the
  /// end.
  /// </summary>
  public void ClickTragetCard(int index)
  {
    if (m_Click == null)
    {
      return;
    }
    if (m_LocalCardIndex == null)
    {
      return;
    }
    if (index >= m_LocalCardIndex.Length)
    {
      return;
    }

    UserDetailCardContainer card_data = dataContainer.UserCardList[m_LocalCardIndex[index]];
    if (card_data == null)
    {
      return;
    }

    m_Click(card_data.user_card_id);
  }

  /// <summary>
  /// Non is -1; the other values count up from 0 in order.
  /// </summary>
  public enum SideButtonType
  {
    Non = -1,
    PartyMod = 0,
    Evolution,
    PowerUp,
    Summary,
    Sale,
    Summary2,
    SaleConfine,
  }
  /// <summary>
  /// Replaces the default navigation action that Awake set for the chosen side button; Non and
  /// unknown values are ignored.
  /// </summary>
  public void SetSideMenuClickAction(SideButtonType type, Action click)
  {
    switch (type)
    {
    case SideButtonType.PartyMod:
      m_Clicks["PartyMod"].m_Action = click;
      break;
    case SideButtonType.Evolution:
      m_Clicks["Evolution"].m_Action = click;
      break;
    case SideButtonType.PowerUp:
      m_Clicks["PowerUp"].m_Action = click;
      break;
    case SideButtonType.Summary:
      m_Clicks["Summary"].m_Action = click;
      break;
    case SideButtonType.Sale:
      m_Clicks["Sale"].m_Action = click;
      break;
    case SideButtonType.Summary2:
      m_Clicks["Summary2"].m_Action = click;
      break;
    case SideButtonType.SaleConfine:
      m_Clicks["SaleConfine"].m_Action = click;
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Picks sprite variant 2 when active and variant 1 otherwise. Evolution, PowerUp and Summary
  /// pass !active to their ButtonCollider, SaleConfine passes active, Sale changes only its sprite,
  /// and PartyMod and Summary2 change nothing.
  /// </summary>
  public void SetSideMenuSprite(SideButtonType type, bool active)
  {
    switch (type)
    {
    case SideButtonType.PartyMod:
      break;
    case SideButtonType.Evolution:
      m_Sprites["Evolution"].spriteName = active ? "tx_p_btn_evo2" : "tx_p_btn_evo1";
      m_Sprites["Evolution"].gameObject.GetComponent<ButtonCollider>().Set(!active);
      break;
    case SideButtonType.PowerUp:
      m_Sprites["PowerUp"].spriteName = active ? "tx_p_btn_strong2" : "tx_p_btn_strong1";
      m_Sprites["PowerUp"].gameObject.GetComponent<ButtonCollider>().Set(!active);
      break;
    case SideButtonType.Summary:
      m_Sprites["Summary"].spriteName = active ? "tx_p_btn_sum2" : "tx_p_btn_sum1";
      m_Sprites["Summary"].gameObject.GetComponent<ButtonCollider>().Set(!active);
      break;
    case SideButtonType.Sale:
      m_Sprites["Sale"].spriteName = active ? "tx_p_btn_sale2" : "tx_p_btn_sale1";
      break;
    case SideButtonType.Summary2:
      break;
    case SideButtonType.SaleConfine:
      m_Sprites["SaleConfine"].spriteName = active ? "tx_p_btn_ok2" : "tx_p_btn_ok1";
      m_Sprites["SaleConfine"].gameObject.GetComponent<ButtonCollider>().Set(active);
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Starts the card list request and keeps IsLoadEnd false until its callback runs. The callback
  /// only stops the wait icon and sets the flag; Set must still be called to show the result.
  /// </summary>
  private void GetUserCardList()
  {
    m_IsLoadEnd = false;

    Debug.Log("GetUserCardList Start.\n");
    System.DateTime start = System.DateTime.Now;
    MyPageConnectAPI.UserCardList.Request((GetUserCardListRes) => {
      WaitIcon.Stop();
      m_IsLoadEnd = true;
    });

  }

  /// <summary>
  /// Writes "shown/limit" to the ownership number; for example, 37 filtered cards and a limit of
  /// 200 give "37/200".
  /// </summary>
  private void SetUnitMax(int unit_max_value)
  {
    MyUnitOwnerShipNum.hasValue = string.Format("{0}/{1}",
        m_LocalCardIndex.Length,
        unit_max_value);
  }

  /// <summary>
  /// Refreshes the sale count, total price and current money. Each label is written only if it
  /// exists in this prefab.
  /// </summary>
  private void UpdateSaleLabel()
  {
    if (m_Labels.ContainsKey("TargetCount"))
    {
      m_Labels["TargetCount"].text = m_PriseCount.ToString();
    }
    if (m_Labels.ContainsKey("TotalPrise"))
    {
      m_Labels["TotalPrise"].text = TotalPrise.ToString();
    }
    if (m_Labels.ContainsKey("Money"))
    {
      m_Labels["Money"].text = dataContainer.UserBase.money.ToString();
    }
  }

  /// <summary>
  /// The normal bar shows in SUMMARY, POWER_UP and EVOLUTION, the sale bar in SALE and
  /// SALE_TUTORIAL, and neither in the selection modes. NON leaves both as they were.
  /// </summary>
  private void MenuBar(MODE mode)
  {
    switch (mode)
    {
      case MODE.SUMMARY:
        m_NormalBar.SetActive(true);
        m_SaleBar.SetActive(false);
        break;
      case MODE.PARTY_MEMBER:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.POWER_UP:
        m_NormalBar.SetActive(true);
        m_SaleBar.SetActive(false);
        break;
      case MODE.EVOLUTION:
        m_NormalBar.SetActive(true);
        m_SaleBar.SetActive(false);
        break;
      case MODE.SALE:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(true);
        break;
      case MODE.AROUSAL:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.SALE_TUTORIAL:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(true);
        break;
      case MODE.DUEL_MEMBER:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.TOWER_MEMBER:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.POWER_SEED:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.FRIENDBATTLE_MEMBER:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.SUBLIMATION:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      case MODE.GVG_ROUND_MEMBER:
        m_NormalBar.SetActive(false);
        m_SaleBar.SetActive(false);
        break;
      default:break;
    }
  }

  /// <summary>
  /// Picks the sort-bar image from the sort type and direction; each type has two variants, chosen
  /// by whether the direction is 0. An unknown type leaves the current image. The filtering marker
  /// shows whenever either the army or the element filter is not All.
  /// </summary>
  private void SetSortBarTitle()
  {
    string sprite_name = string.Empty;
    switch (MyPageData.m_UserCardListSortType)
    {
    case 0: // got_rare.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_rale2";
      }
      else
      {
        sprite_name = "tx_c_search_rale1";
      }
      break;
    case 1: // lv.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_lv2";
      }
      else
      {
        sprite_name = "tx_c_search_lv1";
      }
      break;

      case 4: // hp.
          if (MyPageData.m_UserCardListSortDir == 0)
          {
              sprite_name = "tx_c_search_hp2";
          }
          else
          {
              sprite_name = "tx_c_search_hp1";
          }
      break;
    case 5: // atk.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_atk2";
      }
      else
      {
        sprite_name = "tx_c_search_atk1";
      }
      break;
    case 6: // def.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_def2";
      }
      else
      {
        sprite_name = "tx_c_search_def1";
      }
      break;
    case 7: // cri.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_cri2";
      }
      else
      {
        sprite_name = "tx_c_search_cri1";
      }
      break;
    case 9: // move.
            if (MyPageData.m_UserCardListSortDir == 0)
            {
                sprite_name = "tx_c_search_sokudo1";
            }
            else
            {
                sprite_name = "tx_c_search_sokudo2";
            }
      break;
    case 10: // grow_rate.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_kakuseisuu2";
      }
      else
      {
        sprite_name = "tx_c_search_kakuseisuu1";
      }
      break;
    case 11: // sp.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_sp2";
      }
      else
      {
        sprite_name = "tx_c_search_sp1";
      }
      break;
    case 24: // got_date.
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        sprite_name = "tx_c_search_get2";
      }
      else
      {
        sprite_name = "tx_c_search_get1";
      }
      break;
    default:
      break;
    }

    if (sprite_name != string.Empty)
    {
      m_Sprites["SortTypeImage"].spriteName = sprite_name;
    }
    m_Sprites["SortTypeImage"].MakePixelPerfect();

    if( MyPageData.m_UserCardListArmyFilter == MyPageData.FilterArmy.All &&
      MyPageData.m_UserCardListElementFilter == MyPageData.FilterElement.All)
    {
      m_Sprites["IsFiltering"].gameObject.SetActive(false);
    }
    else
    {
      m_Sprites["IsFiltering"].gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Called on every slider change and releases far nodes so UpdateNodes has free slots near the
  /// new position. The centre is the panel offset divided by CardWidth; for example, x -1000 gives
  /// -6, made 6 by Math.Abs and capped at the last list position.
  /// </summary>
  private void NodeActiveManager()
  {
    int center_index = (int)m_Panel.transform.localPosition.x/(int)CardWidth;
    center_index = Math.Abs(center_index);
    center_index = Math.Min(center_index, m_LocalCardIndex.Length-1);

    for (int i = 0; i < m_CardSmallToListIndex.Length; ++i)
    {
      if (m_CardSmallToListIndex[i] == -1)
      {
        continue;
      }

      // Nodes within 9 positions of the centre stay. With centre 6, positions 0 through 15 stay
      // loaded and 16 or more are disposed, hidden and freed.
      int dif = center_index - m_CardSmallToListIndex[i];
      if (dif > -10 && dif < 10)
      {
        continue;
      }
      m_CardSmallToListIndex[i] = -1;
      m_CardSmalls[i].Dispose();
      m_CardSmalls[i].gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Returns the list position closest to centre_index that no slot shows yet, trying the centre,
  /// then +1, -1, +2, -2 and so on out to 4. Candidates are clamped into the list, so near an edge
  /// several clamp to the same position. It returns -1 when all of them are loaded.
  /// </summary>
  private int GetLoadCardIndex(int center_index)
  {
    int[] search = new int[9] {center_index, center_index+1, center_index-1, center_index+2, center_index-2,
                               center_index+3, center_index-3, center_index+4, center_index-4};
    foreach (int check in search)
    {
      int calced = check;
      calced = Math.Max(calced, 0);
      // With an empty list the upper bound is -1, so every candidate becomes -1. That matches the
      // free slots, so nothing is ever returned for loading.
      calced = Math.Min(calced, m_LocalCardIndex.Length-1);

      if (Array.Exists(m_CardSmallToListIndex, y => y == calced) == false)
      {
        return calced;
      }
    }

    return -1;
  }

  /// <summary>
  /// Fills one pool node from its list position: the not-selectable text for the mode, its x
  /// position, the sale overlay, the card view and the parameter view. It returns early when the
  /// slot is free or any index is out of range, so callers may pass any slot.
  /// </summary>
  private void UpdateNode(int node_index)
  {
    if (node_index < 0 || node_index >= m_CardSmallToListIndex.Length)
    {
      return;
    }

    int card_smalls_index = m_CardSmallToListIndex[node_index];
    if (card_smalls_index < 0 || card_smalls_index >= m_LocalCardIndex.Length)
    {
      return;
    }

    int card_index = m_LocalCardIndex[card_smalls_index];
    if (card_index < 0 || card_index >= dataContainer.UserCardList.Length)
    {
      return;
    }

    CardSmall card_small = m_CardSmalls[node_index];
    UserDetailCardContainer card_data = dataContainer.UserCardList[card_index];

    // Cleared first because nodes are reused, so text from the card they showed before must not
    // remain.
    card_small.NotSelectStr = string.Empty;
    // Base x from the list position; party-style modes add one CardWidth below when the reject
    // card occupies slot 0.
    float position_x = m_CardSmallToListIndex[node_index] * CardWidth;
    if (m_Mode == MODE.POWER_UP)
    {
      if (card_data.level >= card_data.max_level)
      {
        card_small.NotSelectStr = "Lv MAX";
      }
    }
    else if (m_Mode == MODE.AROUSAL)
    {
      if (card_data.awake >= card_data.awake_max)
      {
        card_small.NotSelectStr = "覚醒MAX";
      }
      else if (dataContainer.AwakeItemTargetId != card_data.cardno)
      {
        if( 0 == card_data.is_awake) {
          card_small.NotSelectStr = "覚醒のカケラが\n使えない\nユニットです";
        }
        else if (SelectItemID == (int)ItemList.Id.EvolutionPiece1 && card_data.rarity == 1 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece2 && card_data.rarity == 2 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece3 && card_data.rarity == 3 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece4 && card_data.rarity == 4 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece5 && card_data.rarity == 5 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece6 && card_data.rarity == 6)
        {
        }
        else
        {
          card_small.NotSelectStr = "選択できません";
        }
      }
    }
    else if (m_Mode == MODE.POWER_SEED)
    {
      int seed = 0, seed_max = 0;
      if (SelectItemID == (int)ItemList.Id.CharacterSeed1)
      {
        seed = card_data.seed_hp;
        seed_max = card_data.seed_max;
      }
      else if (SelectItemID == (int)ItemList.Id.CharacterSeed2)
      {
        seed = card_data.seed_atk;
        seed_max = card_data.seed_max;
      }
      else if (SelectItemID == (int)ItemList.Id.CharacterSeed3)
      {
        seed = card_data.seed_def;
        seed_max = card_data.seed_max;
      }

      if (seed >= seed_max)
      {
        card_small.NotSelectStr = "強化MAX";
      }
      else if (card_data.is_awake != 0)
      {
        if (SelectItemID == (int)ItemList.Id.EvolutionPiece1 && card_data.rarity == 1 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece2 && card_data.rarity == 2 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece3 && card_data.rarity == 3 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece4 && card_data.rarity == 4 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece5 && card_data.rarity == 5 ||
          SelectItemID == (int)ItemList.Id.EvolutionPiece6 && card_data.rarity == 6)
        {
        }
      }
    }
    else if (m_Mode == MODE.SALE)
    {
      if (card_data.protect == 1)
      {
        card_small.NotSelectStr = "保護ユニット";
      }
      else if (dataContainer.UserBase.support_card_id == card_data.card_id ||
        dataContainer.UserBase.gvg_support_card_id == card_data.card_id)
      {
        card_small.NotSelectStr = "救援者設定中";
      }
      else if (dataContainer.UserBase.leader_card_id == card_data.card_id)
      {
        card_small.NotSelectStr = "アイコン設定中";
      }
      else
      {
        for (int i = 0; i < 9; ++i)
        {
          UserDetailCardContainer deck_card_data = dataContainer.GetUserDeckCard(i, 0);
          if (deck_card_data == null)
          {
            continue;
          }

          if (deck_card_data.user_card_id == card_data.user_card_id)
          {
            card_small.NotSelectStr = "リーダー設定中";
            break;
          }
        }
      }
    }
    else if (m_Mode == MODE.EVOLUTION)
    {
      if (card_data.evo_lv >= card_data.evo_max)
      {
        card_small.NotSelectStr = "進化できません";
      }
    } else if( m_Mode == MODE.PARTY_MEMBER ) 
    {
      if (SelectMemberIndex != 0)
          {
              position_x += CardWidth;
          }
          UserDetailCardContainer deck_card_data = dataContainer.GetUserDeckCard(SelectDeckIndex, SelectMemberIndex);
          if (deck_card_data != null)
          {
              if (card_data.user_card_id == deck_card_data.user_card_id)
              {
                  card_small.NotSelectStr = "選択中";
              }
          }
          else
          {
              UserDetailCardContainer deck_card_data_leader = dataContainer.GetUserDeckCard(SelectDeckIndex, 0);
              if (deck_card_data_leader != null)
              {
                  if (card_data.user_card_id == deck_card_data_leader.user_card_id)
                  {
                      card_small.NotSelectStr = "選択できません";
                  }
              }
          }
          {   // デッキに入っているサポートはRejectカード
              var support_decks = SupportUnitTop.GetSupportDeck(SelectDeckIndex);
              if (support_decks != null)
              {
                  for (int i = 0; i < support_decks.Length; ++i)
                  {
                      if (support_decks[i] == null || support_decks[i].support_card_list == null)
                          continue;

                      for (int j = 0; j < support_decks[i].support_card_list.Length; ++j)
                      {
                          if (card_data.user_card_id == support_decks[i].support_card_list[j].user_card_id)
                          {
                              card_small.NotSelectStr = "サポート選択中";
                              break;
                          }
                      }
                  }
              }
          }
      } else if( m_Mode == MODE.DUEL_MEMBER ) 
      {
          if (SelectMemberIndex != 0)
          {
              position_x += CardWidth;
          }
          UserDetailCardContainer deck_card_data = null;
          if (dataContainer.DuelTopSelf.card_param[SelectMemberIndex] != null)
          {
              deck_card_data = dataContainer.DuelTopSelf.card_param[SelectMemberIndex].card_param;
          }
          if (deck_card_data != null)
          {
              if (card_data.user_card_id == deck_card_data.user_card_id)
              {
                  card_small.NotSelectStr = "選択中";
              }
          }
          else
          {
              if (dataContainer.DuelTopSelf.card_param[0] != null)
              {
                  UserDetailCardContainer deck_card_data_leader = dataContainer.DuelTopSelf.card_param[0].card_param;
                  if (deck_card_data_leader != null)
                  {
                      if (card_data.user_card_id == deck_card_data_leader.user_card_id)
                      {
                          card_small.NotSelectStr = "選択できません";
                      }
                  }
              }
          }
          {   // デッキに入っているサポートはRejectカード
              var support_decks = SupportUnitTop.GetSupportDeck(SelectDeckIndex);
              if (support_decks != null)
              {
                  for (int i = 0; i < support_decks.Length; ++i)
                  {
                      if (support_decks[i] == null || support_decks[i].support_card_list == null)
                          continue;

                      for (int j = 0; j < support_decks[i].support_card_list.Length; ++j)
                      {
                          if (card_data.user_card_id == support_decks[i].support_card_list[j].user_card_id)
                          {
                              card_small.NotSelectStr = "サポート選択中";
                              break;
                          }
                      }
                  }
              }
          }
      }
      else if (m_Mode == MODE.GVG_ROUND_MEMBER)
      {
          if (SelectMemberIndex != 0)
          {
              position_x += CardWidth;
          }
          UserDetailCardContainer deck_card_data = dataContainer.GetUserDeckCard(SelectDeckIndex + (int)GVGBase.eDECK.ROUND_1, SelectMemberIndex);
          if (deck_card_data != null)
          {
              if (card_data.user_card_id == deck_card_data.user_card_id)
              {
                  card_small.NotSelectStr = "選択中";
              }
          }
          else
          {
              UserDetailCardContainer deck_card_data_leader = dataContainer.GetUserDeckCard(SelectDeckIndex + (int)GVGBase.eDECK.ROUND_1, 0);
              if (deck_card_data_leader != null)
              {
                  if (card_data.user_card_id == deck_card_data_leader.user_card_id)
                  {
                      card_small.NotSelectStr = "選択できません";
                  }
              }
          }
          {   // デッキに入っているサポートはRejectカード
              var support_decks = SupportUnitTop.GetSupportDeck(SelectDeckIndex);
              if (support_decks != null)
              {
                  for (int i = 0; i < support_decks.Length; ++i)
                  {
                      if (support_decks[i] == null || support_decks[i].support_card_list == null)
                          continue;

                      for (int j = 0; j < support_decks[i].support_card_list.Length; ++j)
                      {
                          if (card_data.user_card_id == support_decks[i].support_card_list[j].user_card_id)
                          {
                              card_small.NotSelectStr = "サポート選択中";
                              break;
                          }
                      }
                  }
              }
          }
          }
      else if (m_Mode == MODE.TOWER_MEMBER)
          {
              if (SelectMemberIndex != 0)
              {
                  position_x += CardWidth;
              }
              for (int i = 0; i < dataContainer.TowerSelf.dead_card_list.Length; ++i)
              {
                  if (dataContainer.TowerSelf.dead_card_list[i].user_card_id == card_data.user_card_id)
                  {
                      if (card_data != null)
                      {
                          card_small.NotSelectStr = "使用済み";
                      }
                      break;
                  }
              }
              UserDetailCardContainer deck_card_data = dataContainer.TowerSelf.deck_list[SelectMemberIndex].card_param;
              if (deck_card_data != null)
              {
                  if (card_data.user_card_id == deck_card_data.user_card_id)
                  {
                      card_small.NotSelectStr = "選択中";
                  }
              }
              else
              {
                  UserDetailCardContainer deck_card_data_leader = dataContainer.TowerSelf.deck_list[0].card_param;
                  if (deck_card_data_leader != null)
                  {
                      if (card_data.user_card_id == deck_card_data_leader.user_card_id)
                      {
                          card_small.NotSelectStr = "選択できません";
                      }
                  }
              }
          }
          else if (m_Mode == MODE.FRIENDBATTLE_MEMBER)
          {
              if (SelectMemberIndex != 0)
              {
                  position_x += CardWidth;
              }
              UserDetailCardContainer deck_card_data = null;
              if (dataContainer.SparringDeck[SelectMemberIndex] != null)
              {
                  deck_card_data = dataContainer.SparringDeck[SelectMemberIndex].card_param;
              }
              if (deck_card_data != null)
              {
                  if (card_data.user_card_id == deck_card_data.user_card_id)
                  {
                      card_small.NotSelectStr = "選択中";
                  }
              }
              else
              {
                  if (dataContainer.SparringDeck[0] != null)
                  {
                      UserDetailCardContainer deck_card_data_leader = dataContainer.SparringDeck[0].card_param;
                      if (deck_card_data_leader != null)
                      {
                          if (card_data.user_card_id == deck_card_data_leader.user_card_id)
                          {
                              card_small.NotSelectStr = "選択できません";
                          }
                      }
                  }
              }
              {   // デッキに入っているサポートはRejectカード
                  var support_decks = SupportUnitTop.GetSupportDeck(SelectDeckIndex);
                  if (support_decks != null)
                  {
                      for (int i = 0; i < support_decks.Length; ++i)
                      {
                          if (support_decks[i] == null || support_decks[i].support_card_list == null)
                              continue;

                          for (int j = 0; j < support_decks[i].support_card_list.Length; ++j)
                          {
                              if (card_data.user_card_id == support_decks[i].support_card_list[j].user_card_id)
                              {
                                  card_small.NotSelectStr = "サポート選択中";
                                  break;
                              }
                          }
                      }
                  }
              }
          }
          else if (m_Mode == MODE.SUBLIMATION) {
            if (card_data.rarity != 6 ) 
            {
              card_small.NotSelectStr = "真化できません";
            }
            else if( card_data.upgrade_level == card_data.max_upgrade_level ) 
            {
              card_small.NotSelectStr = "真化できません";
            }
          }

      // In tutorial mode every card stays selectable, whatever the mode rules set above.
      if (m_IsTutorialMode)
      {
        card_small.NotSelectStr = string.Empty;
      }
      // The sale overlay is read by list position, so a reused node shows the mark of the card it
      // now holds.
      card_small.Reject = m_IsSale[m_CardSmallToListIndex[node_index]];
      card_small.transform.localPosition = new Vector3(position_x, 0, 0);
      card_small.gameObject.SetActive(true);
      card_small.ViewUnit(card_data, m_Zoom, m_Click, m_Press, true, true, true);
      card_small.ViewParamLvHpAtkDef = m_IsViewLvHpAtkDef;
    }

    /// <summary>
    /// Called every frame. It loads up to 7 cards, each time choosing the nearest unloaded list
    /// position and the first free slot, and stops early when either runs out. For example, right
    /// after Set at centre 0 with 10 cards, one frame loads positions 0 to 4, and then
    /// GetLoadCardIndex returns -1.
    /// </summary>
    private void UpdateNodes()
    {
      int center_index = (int)m_Panel.transform.localPosition.x / (int)CardWidth;
      center_index = Math.Abs(center_index);
      for (int i = 0; i < 7; ++i)
      {
        int index = GetLoadCardIndex(center_index);
        if (index == -1)
        {
          return;
        }

        int card_index = Array.FindIndex(m_CardSmallToListIndex, x => x == -1);
        if (card_index == -1)
        {
          return;
        }

        m_CardSmallToListIndex[card_index] = index;
        if (m_CardSmalls[card_index] == null)
        {
          // Nodes are created only when a slot is first used. Their drag events are passed to the
          // panel's scroll view so dragging a card scrolls the strip.
          CardSmall card = Instantiate(m_Prefab, Vector3.zero, Quaternion.identity);
          card.transform.SetParent(m_CardPivot, false);
          UIDragScrollView sc = card.gameObject.SafeGetComponent<UIDragScrollView>();
          sc.scrollView = m_PanelScroll;
          m_CardSmalls[card_index] = card;
        }
        UpdateNode(card_index);
      }
    }

    // 不正なソート設定なら、得取り順で表示.
    private int CheckSortSetting(int sort_type)
    {
      switch (sort_type)
      {
      case 0:
      case 1:
      case 4:
      case 5:
      case 6:
      case 7:
      case 9:
      case 10:
      case 11:
      case 24:
        return sort_type;
      default:
        return 24;
      }
    }

    /// <summary>
    /// Sorts the list positions with the comparer for the saved sort type. Tower mode then moves
    /// used-up cards to the end while keeping the rest in order.
    /// </summary>
    private void ListSort()
    {
      switch (MyPageData.m_UserCardListSortType)
      {
      case 0: // got_rare.
        Array.Sort(m_LocalCardIndex, RareSort);
        break;
      case 1: // lv.
        Array.Sort(m_LocalCardIndex, LevelSort);
        break;

      case 4: // hp.
        Array.Sort(m_LocalCardIndex, HPSort);
        break;
      case 5: // atk.
        Array.Sort(m_LocalCardIndex, AtkSort);
        break;
      case 6: // def.
        Array.Sort(m_LocalCardIndex, DefSort);
        break;
      case 7: // cri.
        Array.Sort(m_LocalCardIndex, CriSort);
        break;
      case 10: // grow_rate.
        Array.Sort(m_LocalCardIndex, EvoSort);
        break;
      case 11: // sp.
        Array.Sort(m_LocalCardIndex, SpSort);
        break;
      case 9: // move.
        Array.Sort(m_LocalCardIndex, AttackSpeedSort);
        break;
      case 24: // got_date.
        Array.Sort(m_LocalCardIndex, GetDateSort);
        break;
      default:
        break;
      }

      if (m_Mode == MODE.TOWER_MEMBER)
      {
        GetTowerSort();
      }
    }

    /// <summary>
    /// Tie-breaker used when the primary key is equal: higher rarity first, then higher cardno,
    /// whatever the sort direction. For example, rarity 5 against 4 returns 4 - 5 = -1, so the
    /// rarity 5 card comes first.
    /// </summary>
    private int BasicSort(int l, int r)
    {
      var dataL = dataContainer.UserCardList[l];
      var dataR = dataContainer.UserCardList[r];
      if (dataL.rarity == dataR.rarity)
      {
        return dataR.cardno - dataL.cardno;
      }
      else
      {
        return dataR.rarity - dataL.rarity;
      }
    }

    /// <summary>
    /// Orders by cardno, ascending when the direction is 0 and descending otherwise, with no
    /// tie-breaker.
    /// </summary>
    private int CardIdSort(int l, int r)
    {
      int rare_l = dataContainer.UserCardList[l].cardno;
      int rare_r = dataContainer.UserCardList[r].cardno;
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return rare_l - rare_r;
      }
      else
      {
        return rare_r - rare_l;
      }
    }

    /// <summary>
    /// Direction 0 sorts rarity ascending by returning l - r; any other direction reverses it.
    /// Equal rarity goes to BasicSort, which then orders by cardno.
    /// </summary>
    private int RareSort(int l, int r)
    {
      int rare_l = dataContainer.UserCardList[l].rarity;
      int rare_r = dataContainer.UserCardList[r].rarity;
      if (rare_l == rare_r)
      {
        return BasicSort(l, r);
      }

      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return rare_l - rare_r;
      }
      else
      {
        return rare_r - rare_l;
      }
    }

    /// <summary>
    /// Level order, with the same direction rule and the same tie handling as RareSort.
    /// </summary>
    private int LevelSort(int l, int r)
    {
      int level_l = dataContainer.UserCardList[l].level;
      int level_r = dataContainer.UserCardList[r].level;
      if (level_l == level_r)
      {
        return BasicSort(l, r);
      }

      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return level_l - level_r;
      }
      else
      {
        return level_r - level_l;
      }
    }

    /// <summary>
    /// Orders by last_hp, using the same direction rule and tie-breaker as the other stat
    /// comparers.
    /// </summary>
    private int HPSort(int l, int r)
    {
      int value_l = dataContainer.UserCardList[l].last_hp;
      int value_r = dataContainer.UserCardList[r].last_hp;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }

      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return value_l - value_r;
      }
      else
      {
        return value_r - value_l;
      }
    }

    /// <summary>
    /// Orders by last_atk, direction and ties as in HPSort.
    /// </summary>
    private int AtkSort(int l, int r)
    {
      int value_l = dataContainer.UserCardList[l].last_atk;
      int value_r = dataContainer.UserCardList[r].last_atk;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }

      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return value_l - value_r;
      }
      else
      {
        return value_r - value_l;
      }
    }

    /// <summary>
    /// Orders by last_def, direction and ties as in HPSort.
    /// </summary>
    private int DefSort(int l, int r)
    {
      int value_l = dataContainer.UserCardList[l].last_def;
      int value_r = dataContainer.UserCardList[r].last_def;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }

      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return value_l - value_r;
      }
      else
      {
        return value_r - value_l;
      }
    }

    /// <summary>
    /// Orders by the critical value, direction and ties as in HPSort.
    /// </summary>
    private int CriSort(int l, int r)
    {
      int value_l = dataContainer.UserCardList[l].critical;
      int value_r = dataContainer.UserCardList[r].critical;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }

      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return value_l - value_r;
      }
      else
      {
        return value_r - value_l;
      }
    }

    /// <summary>
    /// Orders by awakening count, direction and ties as in HPSort.
    /// </summary>
    private int EvoSort(int l, int r)
    {
      int value_l = dataContainer.UserCardList[l].awake;
      int value_r = dataContainer.UserCardList[r].awake;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return (value_l - value_r);
      }
      else
      {
        return (value_r - value_l);
      }
    }

    /// <summary>
    /// Orders by sp, direction and ties as in HPSort.
    /// </summary>
    private int SpSort(int l, int r)
    {
      int value_l = dataContainer.UserCardList[l].sp;
      int value_r = dataContainer.UserCardList[r].sp;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return (value_l - value_r);
      }
      else
      {
        return (value_r - value_l);
      }
    }

    /// <summary>
    /// Attack speed is scaled by 1000 and truncated so it can be compared as an int. Values within
    /// the same thousandth tie; for example, 1.2345 and 1.2349 both become 1234 and go to
    /// BasicSort.
    /// </summary>
    private int AttackSpeedSort(int l, int r)
    {
      int value_l = (int)(dataContainer.UserCardList[l].attackSpeed * 1000);
      int value_r = (int)(dataContainer.UserCardList[r].attackSpeed * 1000);
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return (value_l - value_r);
      }
      else
      {
        return (value_r - value_l);
      }
    }

    /// <summary>
    /// Dates are longs, so the comparer returns 1 or -1 instead of a difference, which could not be
    /// returned as an int. Direction 0 puts older dates first.
    /// </summary>
    private int GetDateSort(int l, int r)
    {
      long value_l = dataContainer.UserCardList[l].get_date;
      long value_r = dataContainer.UserCardList[r].get_date;
      if (value_l == value_r)
      {
        return BasicSort(l, r);
      }
      if (MyPageData.m_UserCardListSortDir == 0)
      {
        return (value_l > value_r) ? 1 : -1;
      }
      else
      {
        return (value_r > value_l) ? 1 : -1;
      }
    }

    /// <summary>
    /// Moves every card found in the tower's dead list to the end of the list, keeping the others
    /// in order; for example, [a, b, c, d] with b dead becomes [a, c, d, b]. After each move the
    /// scan restarts from the front (i = -1), and it stops once the number of moves reaches the
    /// dead list's length.
    /// </summary>
    private void GetTowerSort()
    {
      int sortct = 0;
      for (int i = 0; i < m_LocalCardIndex.Length; ++i)
      {
        for (int j = 0; j < dataContainer.TowerSelf.dead_card_list.Length; ++j)
        {
          if (dataContainer.UserCardList[m_LocalCardIndex[i]].user_card_id == dataContainer.TowerSelf.dead_card_list[j].user_card_id)
          {
            List<int> tempsort = new List<int>(m_LocalCardIndex);
            tempsort.Remove(m_LocalCardIndex[i]);
            tempsort.Add(m_LocalCardIndex[i]);
            m_LocalCardIndex = tempsort.ToArray();
            i = -1;
            sortct++;
            break;
          }
        }
        if (dataContainer.TowerSelf.dead_card_list.Length <= sortct)
        {
          break;
        }
      }
    }

    /// <summary>
    /// One-time setup. It wires the reject card's drag to the scroll view, loads the node prefab,
    /// collects the named components, and binds the default side-menu navigation. It also hooks the
    /// slider to node release, hides the list until Set, and allocates the pool arrays that Load
    /// and Set rely on.
    /// </summary>
    private void Awake()
    {
      UIDragScrollView sc = m_RejectCard.gameObject.SafeGetComponent<UIDragScrollView>();
      sc.scrollView = m_PanelScroll;

      m_Prefab = Resources.Load<CardSmall>("Prefabs/MyPage/Common/CardSmall");

      m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
      m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
      m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);

      Action action;
      // Each default side button plays the tap sound and moves to a named screen. Party editing
      // passes the active quest deck; the others pass false. Summary2 leads to the same screen as
      // Summary.
      action = new Action(()=>{
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        MyPageTransControl.Instance.Trans("PartyFormationMenu", dataContainer.QuestActiveDeckID);
      });
      m_Clicks["PartyMod"].m_Action = action;

      action = new Action(() => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        MyPageTransControl.Instance.Trans("PartyEvolutionMenu", false);
      });
      m_Clicks["Evolution"].m_Action = action;

      action = new Action(() => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        MyPageTransControl.Instance.Trans("PartyPowerUpMenu", false);
      });
      m_Clicks["PowerUp"].m_Action = action;

      action = new Action(() => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        MyPageTransControl.Instance.Trans("PartySummaryMenu", false);
      });
      m_Clicks["Summary"].m_Action = action;

      action = new Action(() => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        MyPageTransControl.Instance.Trans("PartySaleMenu", false);
      });
      m_Clicks["Sale"].m_Action = action;

      action = new Action(() => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        MyPageTransControl.Instance.Trans("PartySummaryMenu", false);
      });
      m_Clicks["Summary2"].m_Action = action;

      action = new Action(() => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        SortAction();
      });
      m_Clicks["SortFrame"].m_Action = action;

      // Only releasing is tied to the slider; loading happens in Update, so both follow the scroll
      // position.
      EventDelegate.Add(m_Slider.onChange, NodeActiveManager);

      // The list stays hidden until Set activates it.
      gameObject.SetActive(false);

      m_CardSmalls = new CardSmall[m_NodeCount];
      m_CardSmallToListIndex = new int[m_NodeCount];
    }

    /// <summary>
    /// Runs only while the list is active, so nodes load only after Set.
    /// </summary>
    private void Update()
    {
      UpdateNodes();
    }

    //! チュートリアル用ステータス表示.
    //! index : ユニットインデックス
    public void TutorialUnitStatus(int index)
    {
      if (m_LongPress == null)
      {
        return;
      }
      if (m_LocalCardIndex == null)
      {
        return;
      }
      if (index >= m_LocalCardIndex.Length)
      {
        return;
      }

      UserDetailCardContainer card_data = dataContainer.UserCardList[m_LocalCardIndex[index]];
      if (card_data == null)
      {
        return;
      }
      m_LongPress(card_data.user_card_id);
    }
  }

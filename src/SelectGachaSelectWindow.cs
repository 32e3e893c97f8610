/*
 * Popup where the player picks which units a select gacha can hand out, filling a fixed row of
 * slots that has one range for rarity value 5 and one for rarity value 4. Set must run after Awake
 * and before anything else, because it copies the caller's slot list and splits the caller's
 * lineup into rarity and army lists. Every change to the slots goes through RenewMySelect, which
 * redraws the slot icons and then calls RenewSelectList to rebuild the scrolling card list with
 * the current filters. Buttons reach PressCall_Click by name, and the Enter and Default buttons
 * send the whole slot row to the server, whose reply replaces the local copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

public class SelectGachaSelectWindow : PopupBase {

  public enum ARMY { FENCER, SORCERER, LANCER, BERSERKER, TROOPER, ARCHER }

  /// <summary>
  /// R6 lists cards whose rarity value is 5, and R5 lists cards whose rarity value is 4.
  /// </summary>
  enum FILTER_RARITY { R6, R5 }

  /// <summary>
  /// The integer values match the army_type numbers used in Set, and RenewSelectList uses them as
  /// indexes into the army On/Off object arrays, so those arrays must follow this order.
  /// </summary>
  enum FILTER_ARMY { FENCER, LANCER, ARCHER, TROOPER, SORCERER, BERSERKER }

  FILTER_RARITY MyFilterRarity;
  FILTER_ARMY MyFilterArmy;

  [SerializeField] FaceIconBase_v2[] MyUnitFaceIcons;
  [SerializeField] OnEventSendMessage[] MyUnitFaceIconOnEvent;

  [SerializeField] GameObject MyRarity6OnObject;
  [SerializeField] GameObject MyRarity6OffObject;
  [SerializeField] GameObject MyRarity5OnObject;
  [SerializeField] GameObject MyRarity5OffObject;
  [SerializeField] GameObject MyArmyAreaObject;

  [SerializeField] GameObject[] MyFilterArmyOnObjects;
  [SerializeField] GameObject[] MyFilterArmyOffObjects;

  ARMY MySelectArmy;

  [SerializeField] NodeListBase MyNodeList;
  [SerializeField] SelectGachaUnitInfoWindow MySelectGachaUnitInfoWindow;

  LotoSelectPrefab MyLotoSelectPrefab;

  /// <summary>
  /// Card ids currently in MySelectList, rebuilt by RenewMySelect and used to mark list cards as
  /// already set.
  /// </summary>
  List<int> MySelectIDList = new List<int>();

  int My1GachaID;

  [SerializeField] Transform MyLockPanelTransform;
  [SerializeField] GameObject MyEmptyUnitParent;
  List<GameObject> MyEmptyUnitList = new List<GameObject>();
  [SerializeField] GameObject MyLockIconParent;
  [SerializeField] UIWidget MyLockIconWidget;
  List<GameObject> MyLockIconList = new List<GameObject>();

  /// <summary>
  /// Both maps go from a button name to a card id; face icons use the GameObject name and list
  /// cards use "unitcard_" followed by the id.
  /// </summary>
  Dictionary<string, int> MyFaceIconButtonDictionary = new Dictionary<string, int>();
  Dictionary<string, int> MyUnitCardButtonDictionary = new Dictionary<string, int>();

  /// <summary>
  /// One entry per slot, with null for an empty slot. Indexes below hasR6SelectValue hold rarity
  /// value 5 cards and the rest hold rarity value 4 cards.
  /// </summary>
  List<MasterCardContainer> MySelectList;

  List<GachaDetailCardContainer> MyR6LineupList;
  List<GachaDetailCardContainer> MyR5FencerLineupList;
  List<GachaDetailCardContainer> MyR5SorcererLineupList;
  List<GachaDetailCardContainer> MyR5LancerLineupList;
  List<GachaDetailCardContainer> MyR5BarserkerLineupList;
  List<GachaDetailCardContainer> MyR5TrooperLineupList;
  List<GachaDetailCardContainer> MyR5ArcherLineupList;

  /// <summary>
  /// ボタン
  /// </summary>
  /// <param name="code"></param>
  public void PressCall_Click(string code) {
    // カードの情報表示
    if (MyFaceIconButtonDictionary.ContainsKey(code)) {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      MyNodeList.SaveBarPosition();
      GetCardEvoInfo(MyFaceIconButtonDictionary[code]);
    }
    // This check is separate from the one above, so a code found in both maps would request card
    // info twice.
    if (MyUnitCardButtonDictionary.ContainsKey(code)) {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      MyNodeList.SaveBarPosition();
      GetCardEvoInfo(MyUnitCardButtonDictionary[code]);
    }

    if (code == "CloseButton") {   // もどる
      CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
      MyNodeList.SaveBarPosition();
      MyLotoSelectPrefab.RenewMySelect();
      gameObject.SetActive(false);
    }
    else if (code == "ResetButton") {   // 排出セットリストのリセットボタン
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      new PopupMessage.Builder().
        setText("選択したユニットを全てリセットします。\r\nよろしいですか？").
        addButton(PopupButton.typeBack, null).
        addButton(PopupButton.typeOk, (x) => {
          MyNodeList.SaveBarPosition();
          // Locked cards stay in their slots and every other slot becomes empty, so a row where
          // every card is locked is left unchanged.
          for (int i = 0; i < MySelectList.Count; i++) {
            if (MySelectList[i] != null && MyLotoSelectPrefab.hasLockIDList.Contains(MySelectList[i].card_id)) continue;
            MySelectList[i] = null;
          }
          RenewMySelect();
          x.close();
        }).
        setErrorPop(true).
        open();
    }
    else if (code == "DefultButton") {   // 排出セットリストのスタンダードボタン
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      MyNodeList.SaveBarPosition();
      // Sends the current row with save set to false and keeps the window open; the server's
      // returned list then replaces the slots.
      SelectGachaSetUnitList(false);
    }
    else if (code == "EnterButton") {   // 決定
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

      // Both ranges are checked, so one empty slot in either range blocks the request.
      if (CheckEmpty(5) || CheckEmpty(4)) {
        new PopupMessage.Builder().
          setText("排出ユニットが未設定です。\r\n全ての排出ユニットを設定してください。").
          addButton(PopupButton.typeOk, null).
          setErrorPop(true).
          open();
      }
      else {
        // The window closes and the caller redraws only after the server returns result code 0; on
        // failure it stays open.
        SelectGachaSetUnitList(true, () => {
          MyLotoSelectPrefab.RenewMySelect();
          gameObject.SetActive(false);
        });
        MyNodeList.SaveBarPosition();
      }
    }
    // ユニットのカードの★フィルタ
    else if (code == "R6FilterButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterRarity != FILTER_RARITY.R6) {
        MyFilterRarity = FILTER_RARITY.R6;
        // The scroll bar goes back to the top only when the filter really changes, so pressing the
        // active filter again keeps the current position.
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    else if (code == "R5FilterButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterRarity != FILTER_RARITY.R5) {
        MyFilterRarity = FILTER_RARITY.R5;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    // ユニットのカードの兵科フィルタ
    else if (code == "FencerArmyButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterArmy != FILTER_ARMY.FENCER) {
        MyFilterArmy = FILTER_ARMY.FENCER;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    else if (code == "SorcererArmyButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterArmy != FILTER_ARMY.SORCERER) {
        MyFilterArmy = FILTER_ARMY.SORCERER;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    else if (code == "LancerArmyButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterArmy != FILTER_ARMY.LANCER) {
        MyFilterArmy = FILTER_ARMY.LANCER;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    else if (code == "BerserkerArmyButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterArmy != FILTER_ARMY.BERSERKER) {
        MyFilterArmy = FILTER_ARMY.BERSERKER;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    else if (code == "TrooperArmyButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterArmy != FILTER_ARMY.TROOPER) {
        MyFilterArmy = FILTER_ARMY.TROOPER;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
    else if (code == "ArcherArmyButton") {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      if (MyFilterArmy != FILTER_ARMY.ARCHER) {
        MyFilterArmy = FILTER_ARMY.ARCHER;
        MyNodeList.ResetBarPosition(0f);
        RenewSelectList();
      }
    }
  }

  /// <summary>
  /// 呼び出し元を渡して初期化する
  /// </summary>
  /// <param name="lotoSelect"></param>
  public void Set(LotoSelectPrefab lotoSelect)
  {
    // The caller supplies the gacha id, the slot list, the lineup, the lock list and the slot
    // split, and this window reads them again later.
    MyLotoSelectPrefab = lotoSelect;
    My1GachaID = MyLotoSelectPrefab.has1GachaID;
    // A separate list, so slot edits stay local until the server confirms them and
    // SelectGachaSetUnitList writes the reply back to the caller.
    MySelectList = new List<MasterCardContainer>(MyLotoSelectPrefab.hasSelectList);
    MyLockIconWidget.depth = 30;
    MySelectGachaUnitInfoWindow.hasDepth = 50;

    base.appear();

    List<GachaDetailCardContainer> _hasSelectLineupList = MyLotoSelectPrefab.hasSelectLineupList;

    // Rarity value 5 goes to the R6 list and rarity value 4 to the R5 lists; cards with any other
    // rarity are never shown.
    MyR6LineupList = _hasSelectLineupList.FindAll(x => x.rarity == 5);
    List<GachaDetailCardContainer> _r5LineupList= _hasSelectLineupList.FindAll(x => x.rarity == 4);
    // The army_type numbers 0 to 5 match the FILTER_ARMY values, for example army_type 4 is
    // SORCERER in both.
    MyR5FencerLineupList = _r5LineupList.FindAll(x => x.army_type == 0);
    MyR5SorcererLineupList = _r5LineupList.FindAll(x => x.army_type == 4);
    MyR5LancerLineupList = _r5LineupList.FindAll(x => x.army_type == 1);
    MyR5BarserkerLineupList = _r5LineupList.FindAll(x => x.army_type == 5);
    MyR5TrooperLineupList = _r5LineupList.FindAll(x => x.army_type == 3);
    MyR5ArcherLineupList = _r5LineupList.FindAll(x => x.army_type == 2);
    RenewMySelect();
  }

    /// <summary>
  /// MyLineupの要素を採用する
  /// </summary>
  /// <param name="id"></param>
  public void UnitSelect(int id)
  {
    // Each lineup entry with this id is placed in the first empty slot of its range; if that range
    // is full, nothing changes for that entry.
    foreach (MasterCardContainer c in MyLotoSelectPrefab.hasSelectLineupList) {
      if (c.card_id != id) continue;
      if (c.rarity == 5) {
        // For example, with hasR6SelectValue 2 and five slots, a rarity value 5 card may take slot
        // 0 or 1 and any other card slots 2 to 4.
        for (int i = 0; i < MyLotoSelectPrefab.hasR6SelectValue; i++) {
          if (MySelectList[i] != null) continue;
            MySelectList[i] = c;
            break;
        }
      }
      else {
        for (int i = MyLotoSelectPrefab.hasR6SelectValue; i < MySelectList.Count; i++) {
          if (MySelectList[i] != null) continue;
            MySelectList[i] = c;
            break;
          }
        }
    }
    
    RenewMySelect();
  }

  /// <summary>
  /// MyLineupの要素を除外する
  /// </summary>
  /// <param name="id"></param>
  public void UnitReject(int id)
  {
    // Only the first slot that holds this id is cleared.
    for (int i = 0; i < MySelectList.Count; i++) {
      if (MySelectList[i] == null) continue;
      if (MySelectList[i].card_id == id) {
        MySelectList[i] = null;
        break;
      }
    }
    
    RenewMySelect();
  }

  /// <summary>
  /// 指定レアリティが空欄かチェック
  /// </summary>
  /// <param name="rarity"></param>
  public bool CheckEmpty(int rarity)
  {
    // A rarity of 5 checks the lower slot range, and any other value checks the upper range.
    if (rarity == 5) {
      for (int i = 0; i < MyLotoSelectPrefab.hasR6SelectValue; i++) {
        if (MySelectList[i] == null) return true;
      }
    }
    else {
      for (int i = MyLotoSelectPrefab.hasR6SelectValue; i < MySelectList.Count; i++) {
        if (MySelectList[i] == null) return true;
      }
    }
     return false;
  }

  private void SelectGachaSetUnitList(bool save, Action complete = null) {
    LoadingIcon.Instance.ON();
    // One id string per slot in slot order, with "-1" for an empty slot, so the server sees each
    // slot's position.
    List<string> ids = new List<string>();
    for (int i = 0; i < MySelectList.Count; i++) {
      if (MySelectList[i] != null) {
        ids.Add(MySelectList[i].card_id.ToString());
        continue;
      }
      ids.Add("-1");
    }

    Action act = null;
    // The action refers to itself so that the error handler from PopupError.GetHandler can run the
    // same request again.
    act = () => {
      dataContainer.Cm.setTask(
        dataContainer.Con.SelectGachaSetUnitList(My1GachaID, ids, save,
          (CalreTo.LordeNo.SelectGachaSetUnitListResponse res) => {
          LoadingIcon.Instance.OFF();
          dataContainer.Cm.finish();

          if (res.Rescode == 0) {
            // The server's list replaces both the caller's list and the local copy, so the slots
            // show what the server stored.
            MyLotoSelectPrefab.hasSelectList = res.SelectCardList;
            MySelectList = new List<MasterCardContainer>(MyLotoSelectPrefab.hasSelectList);
            RenewMySelect();
            if (complete != null) complete();
          }
          else {
            PopupError.Open();
          }
        }, PopupError.GetHandler(act)));
    };

    act();
  }

  private void GetCardEvoInfo(int id)
  {
    Action act = null;
    act = () => {
      LoadingIcon.Instance.ON();
      dataContainer.Cm.setTask(
          dataContainer.Con.GetCardEvoInfo(id,
          (CalreTo.LordeNo.GetCardEvoInfoResponse res) => {
            LoadingIcon.Instance.OFF();
            dataContainer.Cm.finish();
      
            if (res.Rescode == 0) {
              // ユニットカード詳細を開く
              MySelectGachaUnitInfoWindow.gameObject.SetActive(true);
              // Only the first base and evolution entries are used, and the window is told whether
              // that card is already in a slot.
              MySelectGachaUnitInfoWindow.Set(this, res.BaseInfo.First(), res.EvoInfo.First(), MySelectIDList.Contains(res.BaseInfo.First().card_id));
            }
            else {
              PopupError.Open();
            }
          }, PopupError.GetHandler(act)));
      };

    act();
  }

  /// <summary>
  /// Destroys the clones made on the last pass and clears the face-icon map before anything is
  /// rebuilt, so repeated calls do not pile up overlays or throw on duplicate keys.
  /// </summary>
  private void RenewMySelect() {
    // クローンしておいたものを削除
    foreach (var lock_icon in MyEmptyUnitList) {
      Destroy(lock_icon);
    }
    MyEmptyUnitList.Clear();
    foreach (var lock_icon in MyLockIconList) {
      Destroy(lock_icon);
    }
    MyLockIconList.Clear();
    MyFaceIconButtonDictionary.Clear();

    MySelectIDList.Clear();
    foreach (MasterCardContainer c in MySelectList) {
      if (c != null) MySelectIDList.Add(c.card_id);
    }

    // Goes by the number of face icons, so MySelectList needs at least that many entries.
    for (int i = 0; i < MyUnitFaceIcons.Length; i++) {
      if (MySelectList[i] != null) {
        Global.SetActiveCompletion(MyUnitFaceIcons[i].gameObject, true);
        MyUnitFaceIconOnEvent[i].hasActive = true;
        MyUnitFaceIcons[i].Set(MySelectList[i]);
        // A locked card is drawn but cannot be tapped and is left out of the face-icon map, so it
        // cannot open card info from its slot.
        if (MyLotoSelectPrefab.hasLockIDList.Contains(MySelectList[i].card_id)) {
          MyUnitFaceIconOnEvent[i].hasActive = false;
          _CreateLockIcon(MyUnitFaceIconOnEvent[i].transform);
          continue;
        }
        MyFaceIconButtonDictionary.Add(MyUnitFaceIconOnEvent[i].gameObject.name, MySelectList[i].card_id);
      }
      else {
        Global.SetActiveCompletion(MyUnitFaceIcons[i].gameObject, false);
        MyUnitFaceIconOnEvent[i].hasActive = false;
        // An empty slot hides its icon and gets a placeholder clone at the slot's position.
        _CreateEmptyUnit(MyUnitFaceIconOnEvent[i].transform);
      }
    }

    RenewSelectList();
  }

  private void _CreateLockIcon(Transform to) {
    var _lock_icon = Instantiate(MyLockIconParent);
    _lock_icon.transform.SetParent(MyLockPanelTransform);
    // Only the local position is copied, so the overlay lines up only when the lock panel and the
    // slot share the same local space.
    _lock_icon.transform.localPosition = to.localPosition;
    _lock_icon.transform.localScale = Vector3.one;
    // The template was hidden in Awake, so each clone has to be turned on.
    _lock_icon.SetActive(true);
    MyLockIconList.Add(_lock_icon);
  }

  private void _CreateEmptyUnit(Transform to) {
    var _empty_unit = Instantiate(MyEmptyUnitParent);
    _empty_unit.transform.SetParent(MyLockPanelTransform);
    _empty_unit.transform.localPosition = to.localPosition;
    _empty_unit.transform.localScale = Vector3.one;
    _empty_unit.SetActive(true);
    MyEmptyUnitList.Add(_empty_unit);
  }

  /// <summary>
  /// Clears the list-card map and the node list before adding cards, and calls Renew after every
  /// card has been added.
  /// </summary>
  private void RenewSelectList() {
    MyUnitCardButtonDictionary.Clear();
    MyNodeList.Reset();

    // ★フィルタ
    if (MyFilterRarity == FILTER_RARITY.R6) {
      Global.SetActiveCompletion(MyRarity6OnObject, true);
      Global.SetActiveCompletion(MyRarity6OffObject, false);
      Global.SetActiveCompletion(MyRarity5OnObject, false);
      Global.SetActiveCompletion(MyRarity5OffObject, true);
      // The army buttons are shown only under the R5 filter, since the R6 list is not split by
      // army.
      Global.SetActiveCompletion(MyArmyAreaObject, false);

      for (int i = 0; i < MyR6LineupList.Count; i++) {
        _CreateUnitCard(MyR6LineupList[i]);
      }
    }
    else if (MyFilterRarity == FILTER_RARITY.R5) {
      Global.SetActiveCompletion(MyRarity6OnObject, false);
      Global.SetActiveCompletion(MyRarity6OffObject, true);
      Global.SetActiveCompletion(MyRarity5OnObject, true);
      Global.SetActiveCompletion(MyRarity5OffObject, false);
      Global.SetActiveCompletion(MyArmyAreaObject, true);

      // 兵科フィルタ
      for (int i = 0; i < MyFilterArmyOnObjects.Length; i++) {
        // Only the button for the current army shows its On object, and every other button shows
        // its Off object.
        if (i == (int)MyFilterArmy)
          Global.SetActiveCompletion(MyFilterArmyOnObjects[i], true);
        else
          Global.SetActiveCompletion(MyFilterArmyOnObjects[i], false);
      }
      for (int i = 0; i < MyFilterArmyOffObjects.Length; i++) {
        if (i == (int)MyFilterArmy)
          Global.SetActiveCompletion(MyFilterArmyOffObjects[i], false);
        else
          Global.SetActiveCompletion(MyFilterArmyOffObjects[i], true);
      }

      // Picks the army list that matches the filter; each list was built in Set.
      switch (MyFilterArmy) {
        case FILTER_ARMY.FENCER:
          for (int i = 0; i < MyR5FencerLineupList.Count; i++) {
            _CreateUnitCard(MyR5FencerLineupList[i]);
          }
          break;
        case FILTER_ARMY.LANCER:
          for (int i = 0; i < MyR5LancerLineupList.Count; i++) {
            _CreateUnitCard(MyR5LancerLineupList[i]);
          }
          break;
        case FILTER_ARMY.ARCHER:
          for (int i = 0; i < MyR5ArcherLineupList.Count; i++) {
            _CreateUnitCard(MyR5ArcherLineupList[i]);
          }
          break;
        case FILTER_ARMY.TROOPER:
          for (int i = 0; i < MyR5TrooperLineupList.Count; i++) {
            _CreateUnitCard(MyR5TrooperLineupList[i]);
          }
          break;
        case FILTER_ARMY.SORCERER:
          for (int i = 0; i < MyR5SorcererLineupList.Count; i++) {
            _CreateUnitCard(MyR5SorcererLineupList[i]);
          }
          break;
        case FILTER_ARMY.BERSERKER:
          for (int i = 0; i < MyR5BarserkerLineupList.Count; i++) {
            _CreateUnitCard(MyR5BarserkerLineupList[i]);
          }
          break; 
      }
    }
    MyNodeList.Renew();
  }

  /// <summary>
  /// Cards already in a slot show the "設定済み" label and get no click event, so they cannot be picked
  /// a second time from the list.
  /// </summary>
  private void _CreateUnitCard(MasterCardContainer container) {
    var _card = MasterCardSmall.GetInstance(MyNodeList.transform);
    if (MySelectIDList.Contains(container.card_id)) {
      _card.Set(container);
      _card.hasConfigured = "設定済み";
    }
    else {
      _card.Set(container);
      // This name is the key that PressCall_Click looks up to open card info.
      string _button_id = string.Format("unitcard_{0}", container.card_id);
      _card.SetClickEvent(_button_id, gameObject);
      MyUnitCardButtonDictionary.Add(_button_id, container.card_id);
    }
    
    // A card counts as owned when any user card has the same root_id, not only the same card id.
    for (int i = 0; i < dataContainer.UserCardList.Length; i++) {
      if (dataContainer.UserCardList[i].root_id == container.root_id) {
        _card.isPossess = true;
           break;
      }
    }
    _card.hasDepth = 50;
    _card.hasSortingOrder = 2;
    MyNodeList.Add(_card.gameObject);
  }

  /// <summary>
  /// Hides the info window and both clone templates so that only the clones made later are visible.
  /// </summary>
  public void Awake() {
    base.init();
    MySelectGachaUnitInfoWindow.gameObject.SetActive(false);
    MyEmptyUnitParent.SetActive(false);
    MyLockIconParent.SetActive(false);
  }

}

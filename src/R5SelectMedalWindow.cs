/*
 * Shows a popup where the player picks one card for a select-medal gacha. Set stores the gacha ID
 * and a follow-up action, then starts _Load. _Load requests the lineup, waits for the reply,
 * splits the rarity-4 cards into six lists by army_type and builds the grid for the current army
 * filter. Tapping an army button rebuilds the grid, and tapping a card fetches its evolution info
 * for the info window. UnitSelect sends the choice to the server, then closes the popup and runs
 * the follow-up action once the server returns the same card.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using CalreTo;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class R5SelectMedalWindow : PopupBase
{
	/// <summary>
	/// Ordinals 0 to 5 are used as indexes into the filter on/off object arrays and also equal the
	/// army_type value each list in _Load is built from.
	/// </summary>
	private enum FILTER_ARMY{
		FENCER,
		LANCER,
		ARCHER,
		TROOPER,
		SORCERER,
		BERSERKER,
	}


	[SerializeField]
	private UISprite[] MyMedalAtlasSprites;
	[SerializeField]
	private UISprite MyArmyInfoSprite;
	[SerializeField]
	private GameObject[] MyFilterArmyOnObjects;
	[SerializeField]
	private GameObject[] MyFilterArmyOffObjects;
	[SerializeField]
	private NodeListBase MyNodeList;
	[SerializeField]
	private R5SelectMedalUnitInfoWindow MyR5SelectMedalUnitInfoWindow;

	/// <summary>
	/// Starts at the enum default, FENCER, so the first grid shows the cards with army_type 0.
	/// </summary>
	private FILTER_ARMY MyFilterArmy;

	/// <summary>
	/// Null means the lineup reply has not arrived yet, and _Load keeps waiting until it is
	/// non-null.
	/// </summary>
	private List<MasterCardContainer> MySelectLineupList;

	private List<MasterCardContainer> MyR5FencerLineupList;
	private List<MasterCardContainer> MyR5SorcererLineupList;
	private List<MasterCardContainer> MyR5LancerLineupList;
	private List<MasterCardContainer> MyR5BarserkerLineupList;
	private List<MasterCardContainer> MyR5TrooperLineupList;
	private List<MasterCardContainer> MyR5ArcherLineupList;

	/// <summary>
	/// Maps each clickable card's button code to its card_id, for example unitcard_123 to 123. The
	/// map is cleared and refilled every time the grid is rebuilt.
	/// </summary>
	private Dictionary<string, int> MyUnitCardButtonDictionary = new Dictionary<string, int>();

	private int MyGachaID;
	private Action MyGachaAction;
	
	public void PressCall_Click(string code){
		// Card codes are checked before the switch. A card tap saves the scroll position and then
		// requests that card's info, and its unitcard_ code matches none of the switch cases.
		if(MyUnitCardButtonDictionary.ContainsKey(code)){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			MyNodeList.SaveBarPosition();

			GetCardEvoInfo(MyUnitCardButtonDictionary[code]);
		}

		switch(code){
		case "CloseButton":
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			Destroy(gameObject);
			break;
		case "FencerArmyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			if(MyFilterArmy != FILTER_ARMY.FENCER){
				MyFilterArmy = FILTER_ARMY.FENCER;

				MyNodeList.ResetBarPosition(0f);

				RenewSelectList();
			}
			break;
		case "SorcererArmyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			if(MyFilterArmy != FILTER_ARMY.SORCERER){
				MyFilterArmy = FILTER_ARMY.SORCERER;
				
				MyNodeList.ResetBarPosition(0f);
				
				RenewSelectList();
			}
			break;
		case "LancerArmyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			if(MyFilterArmy != FILTER_ARMY.LANCER){
				MyFilterArmy = FILTER_ARMY.LANCER;
				
				MyNodeList.ResetBarPosition(0f);
				
				RenewSelectList();
			}
			break;
		case "BerserkerArmyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			if(MyFilterArmy != FILTER_ARMY.BERSERKER){
				MyFilterArmy = FILTER_ARMY.BERSERKER;
				
				MyNodeList.ResetBarPosition(0f);
				
				RenewSelectList();
			}
			break;
		case "TrooperArmyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			if(MyFilterArmy != FILTER_ARMY.TROOPER){
				MyFilterArmy = FILTER_ARMY.TROOPER;
				
				MyNodeList.ResetBarPosition(0f);
				
				RenewSelectList();
			}
			break;
		case "ArcherArmyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			if(MyFilterArmy != FILTER_ARMY.ARCHER){
				MyFilterArmy = FILTER_ARMY.ARCHER;
				
				MyNodeList.ResetBarPosition(0f);
				
				RenewSelectList();
			}
			break;
		default:
			break;
		}
	}

	public void Set(int gachaID, Action act){
		MyGachaID = gachaID;
		MyGachaAction = act;

		// The coroutine runs on the main menu object because Awake has made this popup inactive,
		// and Unity cannot start a coroutine on an inactive object.
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	public void UnitSelect(int cardID){
		List<string> idList = new List<string>();
		idList.Add(cardID.ToString());

		// act is assigned after it is declared so that the lambda can pass itself to
		// PopupError.GetHandler.
		Action act = null;
		act = () =>
		{
			dataContainer.Cm.setTask(
				dataContainer.Con.SelectMedalGachaSetUnitList(
				              MyGachaID, 
				              idList, 
				              true,
				              res => {
						dataContainer.Cm.finish();
						
						if (res.Rescode == 0) {
							// Only the first returned card is compared. The popup closes and
							// MyGachaAction runs only when that card's card_id equals the
							// requested one, and otherwise an error popup opens.
							MasterCardContainer card = res.SelectCardList.First();

							if(card.card_id == cardID){
								Destroy(gameObject);

								MyGachaAction();
							}else{
								PopupError.Open();
							}
						} else {
							PopupError.Open();
						}
				}, 
				PopupError.GetHandler(act)));
		};
		
		act();
	}

	private void GetSelectMedalGachaLineup(){
		// Cleared first so that _Load's wait loop blocks until this request's callback sets the
		// new list.
		MySelectLineupList = null;

		dataContainer.Cm.setTask(
			dataContainer.Con.GetSelectMedalGachaLineup(MyGachaID,
			                                            res => {
						dataContainer.Cm.finish();
						MySelectLineupList = res.GachaList;
				},
			                                            PopupError.GetHandler(GetSelectMedalGachaLineup)));
	}

	private IEnumerator _Load(){
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject));
		
		GetSelectMedalGachaLineup();
		
		do {
			yield return null;
		} while (MySelectLineupList == null);

		// Only rarity 4 entries are kept, and each army list takes the entries with its army_type
		// code, which matches the FILTER_ARMY ordinals.
		List<MasterCardContainer> _r5List = MySelectLineupList.FindAll((x) => x.rarity == 4);
		MyR5FencerLineupList  = _r5List.FindAll((x) => x.army_type == 0);
		MyR5SorcererLineupList = _r5List.FindAll((x) => x.army_type == 4);
		MyR5LancerLineupList   = _r5List.FindAll((x) => x.army_type == 1);
		MyR5BarserkerLineupList = _r5List.FindAll((x) => x.army_type == 5);
		MyR5TrooperLineupList  = _r5List.FindAll((x) => x.army_type == 3);
		MyR5ArcherLineupList  = _r5List.FindAll((x) => x.army_type == 2);

		RenewSelectList();

		// The bar is set to 1, one frame passes, and then it is set to 0 and another frame passes,
		// so the list rests at position 0 before the popup is shown.
		MyNodeList.ResetBarPosition(1f);
		yield return null;
		MyNodeList.ResetBarPosition(0f);
		yield return null;

		UIAtlas medal_atlas = LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_medal");
		foreach (UISprite sprite in MyMedalAtlasSprites) {
			sprite.atlas = medal_atlas;
		}
		
		// The popup becomes active only after the grid and the atlases are ready, and then the
		// loading icon under it is turned off.
		gameObject.SetActive(true);
		appear();
		LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(gameObject));
	}

	private void RenewSelectList(){
		MyNodeList.Reset();
		MyUnitCardButtonDictionary.Clear();

		// The index equal to the filter's ordinal gets its on object shown and its off object
		// hidden, and every other index gets the reverse. For example, ARCHER (2) shows on[2] and
		// off[0], off[1], off[3], off[4] and off[5].
		for(int i = 0; i < MyFilterArmyOnObjects.Length; i++){
			if(i == (int)MyFilterArmy){
				Global.SetActiveCompletion(MyFilterArmyOnObjects[i], true);
			}else{
				Global.SetActiveCompletion(MyFilterArmyOnObjects[i], false);
			}
		}
		
		for(int i = 0; i < MyFilterArmyOffObjects.Length; i++){
			if(i == (int)MyFilterArmy){
				Global.SetActiveCompletion(MyFilterArmyOffObjects[i], false);
			}else{
				Global.SetActiveCompletion(MyFilterArmyOffObjects[i], true);
			}
		}

		switch(MyFilterArmy){
		case FILTER_ARMY.FENCER:
			MyArmyInfoSprite.spriteName = "tx_tuto_mozi01";
			
			for(int i = 0; i < MyR5FencerLineupList.Count; i++){
				_CreateUnitCard(MyR5FencerLineupList[i]);
			}
			
			break;
		case FILTER_ARMY.LANCER:
			MyArmyInfoSprite.spriteName = "tx_tuto_mozi03";
			
			for(int i = 0; i < MyR5LancerLineupList.Count; i++){
				_CreateUnitCard(MyR5LancerLineupList[i]);
			}
			break;
		case FILTER_ARMY.ARCHER:
			MyArmyInfoSprite.spriteName = "tx_tuto_mozi06";
			
			for(int i = 0; i < MyR5ArcherLineupList.Count; i++){
				_CreateUnitCard(MyR5ArcherLineupList[i]);
			}
			break;
		case FILTER_ARMY.TROOPER:
			MyArmyInfoSprite.spriteName = "tx_tuto_mozi05";
			
			for(int i = 0; i < MyR5TrooperLineupList.Count; i++){
				_CreateUnitCard(MyR5TrooperLineupList[i]);
			}
			break;
		case FILTER_ARMY.SORCERER:
			MyArmyInfoSprite.spriteName = "tx_tuto_mozi02";
			
			for(int i = 0; i < MyR5SorcererLineupList.Count; i++){
				_CreateUnitCard(MyR5SorcererLineupList[i]);
			}
			break;
		case FILTER_ARMY.BERSERKER:
			MyArmyInfoSprite.spriteName = "tx_tuto_mozi04";
			
			for(int i = 0; i < MyR5BarserkerLineupList.Count; i++){
				_CreateUnitCard(MyR5BarserkerLineupList[i]);
			}
			break;
		}

		MyNodeList.Renew();
	}

	private void _CreateUnitCard(MasterCardContainer container){
		bool flag = true;
		MasterCardSmall _MasterCardSmall = MasterCardSmall.GetInstance(MyNodeList.transform);
		_MasterCardSmall.Set(container);

		// Every owned card is scanned. Any match on root_id marks the entry as possessed, and only
		// a match that also has the same rarity and awake equal to awake_max clears flag. Such a
		// card gets the label and no click code, so it cannot be chosen.
		for (int l = 0; l < dataContainer.UserCardList.Length; l++) {
			if (dataContainer.UserCardList[l].root_id == container.root_id) {
				_MasterCardSmall.isPossess = true;
				if (dataContainer.UserCardList[l].rarity == container.rarity && dataContainer.UserCardList[l].awake == container.awake_max) {
					_MasterCardSmall.hasConfigured = "覚醒MAX";
					flag = false;
				}
			}
		}

		if(flag){
			string _code = string.Format("unitcard_{0}", container.card_id);
			
			_MasterCardSmall.SetClickEvent(_code, gameObject);
			// A card_id that appears twice in one list would produce the same code again, and Add
			// throws on a repeated key.
			MyUnitCardButtonDictionary.Add(_code, container.card_id);
		}
		
		_MasterCardSmall.hasDepth = 50;
		_MasterCardSmall.hasSortingOrder = 2;
		MyNodeList.Add(_MasterCardSmall.gameObject);
	}

	private void GetCardEvoInfo(int id){
		Action act = null;
		// This uses the same self-referencing pattern as UnitSelect. The success callback turns
		// the loading icon off before it checks the result code.
		act = () =>
		{
			LoadingIcon.Instance.ON();
			dataContainer.Cm.setTask(
				dataContainer.Con.GetCardEvoInfo(id, 
				                                 res => {
					LoadingIcon.Instance.OFF();
					dataContainer.Cm.finish();
					
					if (res.Rescode == 0) {
						MyR5SelectMedalUnitInfoWindow.gameObject.SetActive(true);
						// Only the first base entry and the first evolution entry are passed to
						// the info window, together with this popup.
						MyR5SelectMedalUnitInfoWindow.Set(this, res.BaseInfo.First(), res.EvoInfo.First());
					} else {
						PopupError.Open();
					}
				}, 
				                                 PopupError.GetHandler(act)));
		};
		act();
	}

	/// <summary>
	/// init runs before the object is hidden. The popup stays inactive until _Load finishes, and
	/// the info window stays hidden until a card is tapped.
	/// </summary>
	private void Awake(){
		init ();

		gameObject.SetActive(false);

		MyR5SelectMedalUnitInfoWindow.gameObject.SetActive(false);
	}
}

/*
 * Shows a base unit card on a tile, together with the support cards in its slots, and previews how
 * its stats change. ViewUnit passes a deck entry to _Set, which draws the card visuals, builds
 * m_Support with one entry per support slot, and then calls SetStatus to show element and
 * hp/atk/def values with the summed support bonuses. SetSupportIcon places a card in a slot or
 * clears it, swapping out a card that already sits elsewhere, and ChangeSupportStatus shows the
 * effect of a candidate card before it is placed. m_Support must be built by ViewUnit before the
 * other public methods run, since they read its length. When SetStatus gets _flag true, it stores
 * base and bonus texts that ShowChangeStatus alternates between with fades.
 */
using UnityEngine;
using System.Collections;
using CalreTo;
using System.Collections.Generic;

public class SupportBaseUnitNode : CardSmall {
	[SerializeField] private UILabel[]		 	m_ElementLabels;
	[SerializeField] private UILabel[]		 	m_StatusLabels;
	[SerializeField] private GameObject[] 		m_SupportIcon;
	[SerializeField] private SupportUnitTop 	m_SupportTop;

	/// <summary>
	/// One entry per support slot, sized from card_param.support_num and indexed by sp_support_pos;
	/// a null entry is an empty slot.
	/// </summary>
	private LitJson.CalreTo.UserDetailCardContainer[] m_Support = null;
	public int Id { get; private set; }
	/// <summary>
	/// Tap callback for OnClick; only Hide sets it, and ViewUnit leaves it as it was.
	/// </summary>
	private System.Action m_Click = null;

	/// <summary>
	/// Turns the tile into an empty placeholder by hiding the art, icons, stars and evolution
	/// marks, and stores click for taps. m_Param is not cleared.
	/// </summary>
	public void Hide(System.Action click = null) {
		m_Click = click;
		m_CardImage.gameObject.SetActive(false);
		m_JobSprite.gameObject.SetActive(false);
		m_TypeIconSprite.gameObject.SetActive(false);
		for(int i = 0; i < m_StarSprites.Length; i++) {
			m_StarSprites[i].gameObject.SetActive(false);
		}
		m_EvoFrameSprite.gameObject.SetActive(false);
		for(int i = 0; i < m_EvoIconSprites.Length; i++) {
			m_EvoIconSprites[i].gameObject.SetActive(false);
		}
		MySublimationObject.SetActive(false);
	}

	/// <summary>
	/// A user_card_id of -1 marks an empty deck entry and leaves the tile unchanged.
	/// </summary>
	public void ViewUnit(LitJson.CalreTo.SupportDeckContainer param, int id) {
		if(param == null) return;
		if(param.card_param.user_card_id == -1) return;

		_Set(param, id);
	}

	private void _Set(LitJson.CalreTo.SupportDeckContainer param, int id) {
		if(param == null) return;
		if(param.card_param.user_card_id == -1) return;

		Id = id;

		// The cache manager is created on first use with a capacity of 100; later calls reuse it.
		if(m_CacheManager == null)
		{
			var resource = Resources.Load<ResourceCacheManager>("Prefabs/MyPage/Utility/ResourceCacheManager");
			m_CacheManager = Instantiate(resource);
			m_CacheManager.CacheCapacity = 100;
		}
		m_Param = param.card_param;

		m_CardImage.gameObject.SetActive(true);
		
		UnitStatsuID = m_Param.user_card_id;

		Debug.Log("card user id " +m_Param.user_id);

		// On a new card number the previous art is dropped and the last-loaded id reset to -1;
		// Update then calls LoadImage with the new cardno.
		if(m_LastLoadImageID != m_Param.cardno)
		{
			m_LastLoadImageID				= -1;
			m_CardImage.mainTexture			= null;
		}



		m_JobSprite.gameObject.SetActive(true);
		m_JobSprite.spriteName = MyPageData.GetElementIconName(m_Param.elementType);

		m_TypeIconSprite.gameObject.SetActive(true);
		m_TypeIconSprite.spriteName = MyPageData.GetArmyIconName(m_Param.army_type);

		Debug.Log(" mypagedata last page " + dataContainer.QuestTypeID);
		Debug.Log(" data container isStory " + dataContainer.IsStoryQuest);

		SetStarIcon(m_Param.rarity);

		SetEvoIcon(m_Param.evo_lv, m_Param.evo_max);

		// support_num may exceed the cards actually sent, so copying stops at
		// support_card_list.Length; e.g. support_num 3 with 2 cards copies 2 and leaves one slot
		// null.
		int _supportNum=param.card_param.support_num;

		if(_supportNum>param.support_card_list.Length){
			_supportNum=param.support_card_list.Length;		  
		}

		// Sized by support_num rather than by the list, so slots without a card stay null; each
		// sp_support_pos must be below support_num.
		m_Support = new LitJson.CalreTo.UserDetailCardContainer[param.card_param.support_num];
		
		for(int i = 0; i < _supportNum; i++) {
			m_Support[param.support_card_list[i].sp_support_pos] = param.support_card_list[i];
		}

		// Runs after m_Support is filled because SetStatus sums the bonuses of the filled slots.
		SetStatus();

		// Under each icon's first child, child 0 is the face and child 1 the background. Slots
		// below support_num are open: a filled one shows the face, an empty one the bg1
		// background, and both take taps. Slots at or beyond support_num show bg2 with its marker
		// and have their colliders off.
		for(int i = 0; i < m_SupportIcon.Length; i++) {
			Transform _supp = m_SupportIcon[i].transform.GetChild(0);
			if(param.card_param.support_num > i) {
				if(m_Support[i] != null) {
					_supp.GetChild(0).gameObject.SetActive(true);
					_supp.GetChild(1).gameObject.SetActive(false);
					_supp.GetChild(0).GetComponent<FaceIconPrefab_v2>().Set(m_Support[i]);
				}
				else {
					_supp.GetChild(0).gameObject.SetActive(false);
					_supp.GetChild(1).gameObject.SetActive(true);
					_supp.GetChild(0).GetComponent<FaceIconPrefab_v2>().ResetFaceIcon();
				}
				_supp.GetChild(1).GetComponent<UISprite>().spriteName = "tx_support_card_bg1";
				_supp.GetChild(1).GetChild(0).gameObject.SetActive(false);
				m_SupportIcon[i].GetComponent<ButtonCollider>().enabled = true;
				m_SupportIcon[i].GetComponent<BoxCollider>().enabled=true;
			}
			else {
				_supp.GetChild(0).gameObject.SetActive(false);
				_supp.GetChild(1).gameObject.SetActive(true);
				_supp.GetChild(1).GetComponent<UISprite>().spriteName = "tx_support_card_bg2";
				_supp.GetChild(1).GetChild(0).gameObject.SetActive(true);
				m_SupportIcon[i].GetComponent<ButtonCollider>().enabled = false;
				m_SupportIcon[i].GetComponent<BoxCollider>().enabled=false;
			}
		}
	}

	
	/// <summary>
	/// Shows rarity + 1 stars and places each one 15 units per step left of the last; e.g. rarity 2
	/// shows stars 0 to 2 at x -30, -15 and 0.
	/// </summary>
	private void SetStarIcon(int rarity){
		for(int i = 0; i < m_StarSprites.Length; i++)
		{
			UISprite starSpr = m_StarSprites[i];
			
			if(i < rarity + 1)
			{
				starSpr.gameObject.SetActive(true);
				
				Vector3 lp = starSpr.transform.localPosition;
				
				float offsetX = (rarity - i) * 15f;
				starSpr.transform.localPosition = new Vector3(-offsetX, lp.y, lp.z);
			}
			else
			{
				starSpr.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the slot array itself, so a caller that changes it changes this tile's state.
	/// </summary>
	public LitJson.CalreTo.UserDetailCardContainer[] GetSupportUnit() {
		return m_Support;
	}

	/// <summary>
	/// Loads as the base class does, then scales the card art to 90%.
	/// </summary>
	protected override void LoadImage(int card_no, int upgrade_level) {
		base.LoadImage(card_no, upgrade_level);
		m_CardImage.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
	}

	/// <summary>
	/// Plays the tap sound and runs the callback only when Hide has stored one.
	/// </summary>
	private void OnClick() {
		if(m_Click != null) {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_Click();
		}
	}
	
	/// <summary>
	/// Puts _card, or nothing when it is null, into slot _idx; an index at or past the slot count
	/// is ignored. For a non-null card, a true result from SupportUnitTop.CheckSupport leaves
	/// everything unchanged here and _act is not run.
	/// </summary>
	public void SetSupportIcon(LitJson.CalreTo.UserDetailCardContainer _card = null,int _idx = 0, System.Action _act = null) {
		if(m_Support.Length <= _idx) {
			return;
		}

		if(_card != null && m_SupportTop.CheckSupport(_card,_idx,_act)) {
			return;
		}

		Transform _supp = m_SupportIcon[_idx].transform.GetChild(0);

		if(_card == null) {
			_supp.GetChild(0).gameObject.SetActive(false);
			_supp.GetChild(1).gameObject.SetActive(true);
		}
		else {
			_supp.GetChild(0).gameObject.SetActive(true);
			_supp.GetChild(1).gameObject.SetActive(false);
			_supp.GetChild(0).GetComponent<FaceIconPrefab_v2>().Set(_card);
		}

		// A slot already holding this card takes over whatever _idx held, which swaps the two;
		// e.g. A in slot 0 and B in slot 2, placing A in slot 2 moves B to slot 0. If _idx itself
		// holds the card, it is simply set again below.
		if(_card != null) {
			for(int i = 0;i < m_Support.Length;i++) {
				if(m_Support[i] == null) continue;
				if(m_Support[i].card_id == _card.card_id) {
					m_Support[i] = m_Support[_idx];
					_supp = m_SupportIcon[i].transform.GetChild(0);
					
					if(m_Support[i] == null) {
						_supp.GetChild(0).gameObject.SetActive(false);
						_supp.GetChild(1).gameObject.SetActive(true);
					}
					else {
						_supp.GetChild(0).gameObject.SetActive(true);
						_supp.GetChild(1).gameObject.SetActive(false);
						_supp.GetChild(0).GetComponent<FaceIconPrefab_v2>().Set(m_Support[i]);
					}
				}
			}
		}

		// Written only after the loop, because the loop needs the old value of this slot for the
		// swap.
		m_Support[_idx] = _card;

		if(_act != null) _act();
	}

	/// <summary>
	/// Previews the stats if _card went into slot _idx. Each value shows its change in brackets,
	/// red with an up arrow for a rise and blue with a down arrow for a drop. A null card is
	/// replaced with a new empty container so that its fields can be read below.
	/// </summary>
	public void ChangeSupportStatus(LitJson.CalreTo.UserDetailCardContainer _card, int _idx, bool _flag = false) {
		if(_card == null) _card = new LitJson.CalreTo.UserDetailCardContainer();

		int[] _stat = new int[5];
		int[] _hpatkdef = new int[3];
		
		// Maps label order (red, blue, green, yellow, purple, as in _eleVal) to _stat entries 1,
		// 2, 0, 4 and 3.
		int[] _changeIdx = new int[] { 1, 2, 0, 4, 3 };
		
		bool _isSupportCard = false;

		// True when the card already fills some slot of this unit.
		for(int i = 0;i < m_Support.Length;i++) {
			if(m_Support[i] != null && m_Support[i].card_id == _card.card_id) {
				_isSupportCard = true;
				break;
			}
		}
		
		for(int i = 0; i < m_ElementLabels.Length; i++) {
			m_ElementLabels[i].alpha = 1;
		}
		for(int i = 0; i < m_StatusLabels.Length; i++) {
			m_StatusLabels[i].alpha = 1;
		}
		
		// For a card not yet on the unit, the change is its bonus minus the bonus of the card now
		// in slot _idx. The army_ values apply when the card's element or army type matches the
		// base unit's, and the normal_ values apply otherwise; element and army are checked
		// separately.
		if(!_isSupportCard) {
			if(m_Param.elementType == _card.elementType) {
				_stat[_card.elementType] += _card.sp_add_army_element;
			}
			else {
				_stat[_card.elementType] += _card.sp_add_normal_element;
			}
			if(m_Param.army_type == _card.army_type) {
				_hpatkdef[0] += _card.sp_add_army_hp;
				_hpatkdef[1] += _card.sp_add_army_atk;
				_hpatkdef[2] += _card.sp_add_army_def;
			}
			else {
				_hpatkdef[0] += _card.sp_add_normal_hp;
				_hpatkdef[1] += _card.sp_add_normal_atk;
				_hpatkdef[2] += _card.sp_add_normal_def;
			}
			
			if(m_Support[_idx] != null) {
				if(m_Param.elementType == m_Support[_idx].elementType) {
					_stat[m_Support[_idx].elementType] -= m_Support[_idx].sp_add_army_element;
				}
				else {
					_stat[m_Support[_idx].elementType] -= m_Support[_idx].sp_add_normal_element;
				}
				if(m_Param.army_type == m_Support[_idx].army_type) {
					_hpatkdef[0] -= m_Support[_idx].sp_add_army_hp;
					_hpatkdef[1] -= m_Support[_idx].sp_add_army_atk;
					_hpatkdef[2] -= m_Support[_idx].sp_add_army_def;
				}
				else {
					_hpatkdef[0] -= m_Support[_idx].sp_add_normal_hp;
					_hpatkdef[1] -= m_Support[_idx].sp_add_normal_atk;
					_hpatkdef[2] -= m_Support[_idx].sp_add_normal_def;
				}
			}
		}
		else if(_flag) {
			if(m_Param.elementType == _card.elementType) {
				_stat[_card.elementType] += _card.sp_add_army_element;
			}
			else {
				_stat[_card.elementType] += _card.sp_add_normal_element;
			}
			if(m_Param.army_type == _card.army_type) {
				_hpatkdef[0] += _card.sp_add_army_hp;
				_hpatkdef[1] += _card.sp_add_army_atk;
				_hpatkdef[2] += _card.sp_add_army_def;
			}
			else {
				_hpatkdef[0] += _card.sp_add_normal_hp;
				_hpatkdef[1] += _card.sp_add_normal_atk;
				_hpatkdef[2] += _card.sp_add_normal_def;
			}
		}
		
		// When the card is already on the unit and _flag is set, the change is subtracted and
		// added back, so only the bracket shows it. E.g. elementRed 20 with +5 shows 20%(+5%) in
		// that case and 25%(+5%) for a new card.
		string[] _eleVal = new string[] {
			(m_Param.elementRed - ((_isSupportCard && _flag) ? _stat[1] : 0) + _stat[1]).ToString(),
				(m_Param.elementBlue - ((_isSupportCard && _flag) ? _stat[2] : 0) + _stat[2]).ToString(),
				(m_Param.elementGreen - ((_isSupportCard && _flag) ? _stat[0] : 0) + _stat[0]).ToString(),
				(m_Param.elementYellow - ((_isSupportCard && _flag) ? _stat[4] : 0) + _stat[4]).ToString(),
				(m_Param.elementPurple - ((_isSupportCard && _flag) ? _stat[3] : 0) + _stat[3]).ToString()
				};
		
		// NGUI colour tags picked by _type: 0 is white for no change, 1 red for a rise, 2 blue for
		// a drop.
		string[] _typeColor = new string[] {
			"[FFFFFF]",
			"[FF3131]",
			"[2D95FF]"
				};
		int _type = 0;
		for(int i = 0; i < m_ElementLabels.Length; i++) {
			UISprite _up = m_ElementLabels[i].transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
			_type = 0;
			string _addStat = "+";
			_up.spriteName = string.Empty;
			// A negative value carries its own minus sign, so the plus is dropped; zero keeps it
			// and shows (+0%) in white.
			if(_stat[_changeIdx[i]] > 0) {
				_type = 1;
				_addStat = "+";
				_up.spriteName = "tx_q_icon_statusup";
			}
			else if(_stat[_changeIdx[i]] < 0) {
				_type = 2;
				_up.spriteName = "tx_q_icon_statusdown";
				_addStat = string.Empty;
			}
			m_ElementLabels[i].text = _eleVal[i] + "%" + _typeColor[_type] + "(" + _addStat + _stat[_changeIdx[i]] + "%)";
			
			m_ElementLabels[i].alignment = NGUIText.Alignment.Left;
		}
		
		// The same rule as for elements, applied to hp, atk and def.
		string[] _statVal = new string[] {
			(m_Param.last_hp - ((_isSupportCard && _flag) ? _hpatkdef[0] : 0) + _hpatkdef[0]).ToString(),
				(m_Param.last_atk - ((_isSupportCard && _flag) ? _hpatkdef[1] : 0) + _hpatkdef[1]).ToString(),
				(m_Param.last_def - ((_isSupportCard && _flag) ? _hpatkdef[2] : 0) + _hpatkdef[2]).ToString()
				};
		
		for(int i = 0; i < m_StatusLabels.Length; i++) {
			UISprite _up = m_StatusLabels[i].transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
			_type = 0;
			string _addStat = "+";
			_up.spriteName = string.Empty;
			if(_hpatkdef[i] > 0) {
				_type = 1;
				_addStat = "+";
				_up.spriteName = "tx_q_icon_statusup";
			}
			else if(_hpatkdef[i] < 0) {
				_type = 2;
				_up.spriteName = "tx_q_icon_statusdown";
				_addStat = string.Empty;
			}
			m_StatusLabels[i].text = _statVal[i] + _typeColor[_type] + "(" + _addStat + _hpatkdef[i] + ")";
			m_StatusLabels[i].alignment = NGUIText.Alignment.Left;
		}
	}
	
	/// <summary>
	/// Adds up the bonuses of all filled slots by the matching rule in ChangeSupportStatus and
	/// shows each base value with the total in brackets, e.g. 1200(+150). With _flag set, labels
	/// show only the centred base value, and the base and bonus texts are stored in m_StatusBase
	/// and m_StatusUp instead.
	/// </summary>
	public void SetStatus(bool _flag = false) {
		int[] _stat = new int[5];
		int[] _hpatkdef = new int[3];
		
		int[] _changeIdx = new int[] { 1, 2, 0, 4, 3 };
		
		for(int i = 0;i < m_Support.Length;i++) {
			if(m_Support[i] == null) continue;
			if(m_Param.elementType == m_Support[i].elementType) {
				_stat[m_Support[i].elementType] += m_Support[i].sp_add_army_element;
			}
			else {
				_stat[m_Support[i].elementType] += m_Support[i].sp_add_normal_element;
			}
			if(m_Param.army_type == m_Support[i].army_type) {
				_hpatkdef[0] += m_Support[i].sp_add_army_hp;
				_hpatkdef[1] += m_Support[i].sp_add_army_atk;
				_hpatkdef[2] += m_Support[i].sp_add_army_def;
			}
			else {
				_hpatkdef[0] += m_Support[i].sp_add_normal_hp;
				_hpatkdef[1] += m_Support[i].sp_add_normal_atk;
				_hpatkdef[2] += m_Support[i].sp_add_normal_def;
			}
		}

		string[] _eleVal = new string[] {
			m_Param.elementRed.ToString(),
			m_Param.elementBlue.ToString(),
			m_Param.elementGreen.ToString(),
			m_Param.elementYellow.ToString(),
			m_Param.elementPurple.ToString()
		};

		for(int i = 0; i < m_ElementLabels.Length; i++) {
			UISprite _up = m_ElementLabels[i].transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
			// Clears any up or down arrow left by ChangeSupportStatus.
			_up.spriteName = string.Empty;
			string _addStat = "+";
			if(_stat[_changeIdx[i]] > 0) {
				_addStat = "+";
            }
			if(!_flag) {
				m_ElementLabels[i].text = _eleVal[i] + "%(" + _addStat + _stat[_changeIdx[i]] + "%)";
			}
			else {
				m_ElementLabels[i].text = _eleVal[i] + "%";
				m_ElementLabels[i].alignment = NGUIText.Alignment.Center;

				// Element texts use entries 0 to 4 of the stored arrays; hp, atk and def use 5 to
				// 7 below.
				m_StatusBase[i] = "[FFFFFF]" + _eleVal[i] + "%";
				m_StatusUp[i] = "[FF3131]+" + _stat[_changeIdx[i]] + "%";
			}
		}
		
		string[] _statVal = new string[] {
			m_Param.last_hp.ToString(),
			m_Param.last_atk.ToString(),
			m_Param.last_def.ToString()
		};

		for(int i = 0; i < m_StatusLabels.Length; i++) {
			UISprite _up = m_StatusLabels[i].transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
			_up.spriteName = string.Empty;
			string _addStat = "+";
			if(_hpatkdef[i] > 0) {
				_addStat = "+";
            }
			if(!_flag) {
				m_StatusLabels[i].text = _statVal[i] + "(" + _addStat + _hpatkdef[i] + ")";
			}
			else {
				m_StatusLabels[i].text = _statVal[i];
				m_StatusLabels[i].alignment = NGUIText.Alignment.Center;

				m_StatusBase[i + 5] = "[FFFFFF]" + _statVal[i];
				m_StatusUp[i + 5] = "[FF3131]+" + _hpatkdef[i].ToString();
			}
		}
	}

	/// <summary>
	/// Gives one entry per slot in order, with -1 for an empty slot; a unit with no slots yields
	/// the single entry -1.
	/// </summary>
	public string[] GetSupportCardId() {
		List<string> cardId = new List<string>();

		for(int i = 0; i < m_Support.Length; i++) {
			if(m_Support[i] == null)
                cardId.Add("-1");
            else
			    cardId.Add(m_Support[i].user_card_id.ToString());
		}

		if(cardId.Count == 0) {
			return new string[] { "-1" };
		}

		return cardId.ToArray();
	}

	/// <summary>
	/// Entries 0 to 4 hold element texts and 5 to 7 hold hp, atk and def; SetStatus(true) fills
	/// them.
	/// </summary>
	private string[] m_StatusBase = new string[8];
	private string[] m_StatusUp = new string[8];

	/// <summary>
	/// Loops for as long as it runs: waits one second, fades all labels out by 0.12 alpha per frame
	/// (about nine frames from 1), swaps the texts, fades back in, then flips which set comes next.
	/// The fades are judged by the first status label alone, so m_StatusLabels must not be empty.
	/// </summary>
	private IEnumerator ShowChangeStatus() {
		bool _flag = false;

		for(int i = 0; i < m_ElementLabels.Length; i++) {
			m_ElementLabels[i].alpha = 1;
		}
		for(int i = 0; i < m_StatusLabels.Length; i++) {
			m_StatusLabels[i].alpha = 1;
		}

		while(true) {
			yield return new WaitForSeconds(1f);

			while(true) {
				for(int i = 0; i < m_ElementLabels.Length; i++) {
					m_ElementLabels[i].alpha -= 0.12f;
				}
				for(int i = 0; i < m_StatusLabels.Length; i++) {
					m_StatusLabels[i].alpha -= 0.12f;
				}

				yield return null;
				if(m_StatusLabels[0].alpha <= 0) break;
			}

			for(int i = 0; i < m_ElementLabels.Length; i++) {
				// _flag starts false, so the first swap shows the bonus texts.
				m_ElementLabels[i].text = _flag ? m_StatusBase[i] : m_StatusUp[i];
			}
			for(int i = 0; i < m_StatusLabels.Length; i++) {
				m_StatusLabels[i].text = _flag ? m_StatusBase[i + 5] : m_StatusUp[i + 5];
			}

			while(true) {
				for(int i = 0; i < m_ElementLabels.Length; i++) {
					m_ElementLabels[i].alpha += 0.12f;
				}
				for(int i = 0; i < m_StatusLabels.Length; i++) {
					m_StatusLabels[i].alpha += 0.12f;
				}

				yield return null;
				if(m_StatusLabels[0].alpha >= 1) break;
			}

            _flag = !_flag;
		}
	}

	/// <summary>
	/// Creates the loading list if it does not exist yet and looks up the OnLongPress component.
	/// </summary>
	private void Awake() {
		if(m_LoadingList == null) {
			m_LoadingList = new List<GameObject>();
		}
		
		m_LongPress	= gameObject.SafeGetComponent<OnLongPress>();
	}

	// Update is called once per frame
	private void Update () {
		// LoadImage is called on every frame while a card is set, not only once after _Set.
		if(m_Param != null)
		{
			LoadImage(m_Param.cardno, m_Param.upgrade_level);
		}
	}

	private void OnEnable()
	{

	}

	private void OnDisable()
	{
		
	}
}

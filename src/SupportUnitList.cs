/*
 * Builds a scrollable grid of face icons for the cards that can be chosen as support, filtered by
 * army, element and deck use, sorted, and marked when already in a support deck. SetCardList
 * rebuilds m_CardList and starts LoadCardList, which instantiates one icon per card over several
 * frames. Tapping an icon or the off button moves the selection frame onto it and passes that
 * card, or null, to m_Base.SetSupportCard. ChangeSetting re-marks icons after a deck changes and
 * pairs grid children with m_CardList by position. The frame is moved under the off button before
 * icons are destroyed, so that it is not destroyed along with them.
 */
using CalreTo;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;



public class SupportUnitList : MonoBehaviour
{
    [SerializeField] private GameObject m_BaseFace = null;
    [SerializeField] private UIGrid m_Grid = null;
    [SerializeField] private UIScrollView m_ScrollView = null;
    [SerializeField] private Transform m_IconSelectFrame = null;
    [SerializeField] private Transform m_OffButton = null;
    [SerializeField] private SupportUnitTop m_Base = null;
    
    /// <summary>
    /// Cards in display order; icon n in m_CopyObject is made from m_CardList[n].
    /// </summary>
    private List<LitJson.CalreTo.UserDetailCardContainer> m_CardList = new List<LitJson.CalreTo.UserDetailCardContainer>();
    private List<GameObject> m_CopyObject = new List<GameObject>();
    /// <summary>
    /// Icons whose in-deck marker is currently shown.
    /// </summary>
    private List<GameObject> m_SettingObject = new List<GameObject>();

	/// <summary>
	/// Keeps the icons when their count matches the list; otherwise a load cut short by disabling,
	/// or a stale grid, is torn down and rebuilt.
	/// </summary>
	private void OnEnable() {
        if(m_CopyObject.Count > 0) {
            if(m_CopyObject.Count == m_CardList.Count) return;
            m_IconSelectFrame.parent = m_OffButton.transform;
            for(int i = 0;i < m_CopyObject.Count;i++) {
                m_CopyObject[i].transform.parent = null;
                Destroy(m_CopyObject[i]);
            }
            m_CopyObject.Clear();
            m_SettingObject.Clear();
        }
		StartCoroutine(LoadCardList());
	}

    /// <summary>
    /// Stops any load in progress so it cannot add icons after the clear, then rebuilds the list
    /// from dataContainer.UserCardList.
    /// </summary>
    public void SetCardList(int _army) {
        StopAllCoroutines();
        m_SettingObject.Clear();

        m_IconSelectFrame.parent = m_OffButton.transform;
        m_IconSelectFrame.gameObject.SetActive(false);

        if(m_CopyObject.Count > 0) {
            for(int i = 0;i < m_CopyObject.Count;i++) {
                m_CopyObject[i].transform.parent = null;
                Destroy(m_CopyObject[i]);
            }
        }

        m_CopyObject.Clear();

        m_CardList.Clear();
        m_CardList.AddRange(dataContainer.UserCardList);
        // Drops cards of another army and cards for which m_Base.CheckDeckCard returns true.
        m_CardList.RemoveAll(x => x.army_type != _army || m_Base.CheckDeckCard(x.card_id));
        
        SetFilter(m_Base.FilterType);
        Sort();

        // The off button clears the slot: it moves the frame onto itself and passes null to
        // SetSupportCard.
        m_OffButton.GetComponent<OnClickCallAction>().m_Action = () => {
		    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_IconSelectFrame.gameObject.SetActive(true);
            m_IconSelectFrame.parent = m_OffButton.transform;
            m_IconSelectFrame.localPosition = Vector3.zero;
            m_IconSelectFrame.localScale = Vector3.one;
            
            m_Base.SetSupportCard(null);
        };

		// While inactive, loading waits for OnEnable, which finds no icons and starts it.
		if(gameObject.activeInHierarchy) {
			StartCoroutine(LoadCardList());
		}
    }

    /// <summary>
    /// Yields after icons 0, 5, 10 and so on to spread a large list over frames; the wait icon
    /// shows until the grid has been laid out.
    /// </summary>
    private IEnumerator LoadCardList() {
		WaitIcon.Go(0.8f);

		Global.GarbageCollection(true, true);

        var deck = new List<LitJson.CalreTo.SupportDeckContainer>();
        deck.AddRange(SupportUnitTop.GetSupportDeck(m_Base.DeckIdx));

		for(int i = 0; i < m_CardList.Count; i++) {
            var obj = GameObject.Instantiate(m_BaseFace);
			obj.transform.parent = m_Grid.transform;
			obj.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
            var card = m_CardList[i];
			obj.GetComponent<FaceIconPrefab_v2>().Set(card);
			obj.GetComponent<BoxCollider>().enabled = true;

            // True when the card is in any slot of any support deck returned for m_Base.DeckIdx;
            // null decks are skipped.
            var flag = false;
            for(int t = 0;t < deck.Count;t++) {
                if(deck[t] == null) continue;
                for(int c = 0;c < deck[t].support_card_list.Length;c++) {
                    if(deck[t].support_card_list[c].card_id == card.card_id) {
                        flag = true;
                        break;
                    }
                }
                if(flag) break;
            }

            SetSettingIcon(obj, flag);

            // obj and card are declared inside the loop, so each callback reports its own card.
            obj.GetComponentInChildren<OnClickCallAction>(true).m_Action = () => {
		        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_IconSelectFrame.gameObject.SetActive(true);
				m_IconSelectFrame.parent = obj.transform;
				m_IconSelectFrame.localPosition = Vector3.zero;

                m_Base.SetSupportCard(card);
            };

            m_CopyObject.Add(obj);

            if(i % 5 == 0) yield return null;
		}
		
		m_Grid.hideInactive = false;
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
		
		WaitIcon.Stop();
    }

    /// <summary>
    /// Child 1 of the icon's first child is the in-deck marker; m_SettingObject follows which icons
    /// show it.
    /// </summary>
    private void SetSettingIcon(GameObject _obj, bool _flag) {
        _obj.transform.GetChild(0).GetChild(1).gameObject.SetActive(_flag);
        if(_flag) m_SettingObject.Add(_obj);
        else m_SettingObject.Remove(_obj);
    }

     /// <summary>
     /// Clears every marker, then checks each face-icon child of the grid against the decks,
     /// pairing the n-th one with m_CardList[n], so the grid must hold those icons in list order.
     /// </summary>
     public void ChangeSetting() {
        // Each call removes entry 0, so the loop ends.
        while(m_SettingObject.Count > 0) {
            SetSettingIcon(m_SettingObject[0], false);
        }
        var deck = new List<LitJson.CalreTo.SupportDeckContainer>();
        deck.AddRange(SupportUnitTop.GetSupportDeck(m_Base.DeckIdx));
        var num = 0;
        for(int i = 0;i < m_Grid.transform.childCount;i++) {
            var _obj = m_Grid.transform.GetChild(i).GetComponent<FaceIconPrefab_v2>();
            if(_obj == null) continue;

            var card = m_CardList[num];
            var flag = false;
            for(int t = 0;t < deck.Count;t++) {
                if(deck[t] == null) continue;
                for(int c = 0;c < deck[t].support_card_list.Length;c++) {
                    if(deck[t].support_card_list[c].card_id == card.card_id) {
                        flag = true;
                        break;
                    }
                }
                if(flag) break;
            }

            SetSettingIcon(_obj.gameObject, flag);

            num++;
        }
    }

    public void RePosition() {
        m_IconSelectFrame.gameObject.SetActive(false);
        m_IconSelectFrame.parent = m_OffButton.transform;
        m_IconSelectFrame.localPosition = Vector3.zero;
        m_IconSelectFrame.localScale = Vector3.one;
    }

    /// <summary>
    /// _element is a bit mask over element types, and a card stays when bit elementType is set;
    /// e.g. mask 5 keeps types 0 and 2. It only removes cards, so the list must be refilled before
    /// a wider filter is applied.
    /// </summary>
    public void SetFilter(int _element) {
        m_CardList.RemoveAll(x => (((1 << x.elementType) & _element) == 0));
    }

    /// <summary>
    /// Only sort types 4, 5 and 6 reorder the list, by normal hp, atk or def bonus; any other value
    /// keeps the order from dataContainer.
    /// </summary>
    public void Sort() {
        switch(m_Base.SortType) {
        case 4:
            m_CardList.Sort(SortSupportHp);
            break;
        case 5:
            m_CardList.Sort(SortSupportAtk);
            break;
        case 6:
            m_CardList.Sort(SortSupportDef);
            break;
        }
    }

    /// <summary>
    /// Used for ties: a higher cardno comes first.
    /// </summary>
    private int SortId(LitJson.CalreTo.UserDetailCardContainer x, LitJson.CalreTo.UserDetailCardContainer y) {
        return y.cardno - x.cardno;
    }

	/// <summary>
	/// SortOption 0 sorts the bonus in ascending order and any other value in descending order;
	/// e.g. bonuses 30 and 10 with option 0 put 10 first.
	/// </summary>
	private int SortSupportHp(LitJson.CalreTo.UserDetailCardContainer x, LitJson.CalreTo.UserDetailCardContainer y) {
        if(x.sp_add_normal_hp == y.sp_add_normal_hp) return SortId(x, y);
        else if(m_Base.SortOption == 0) return x.sp_add_normal_hp - y.sp_add_normal_hp;
        else return y.sp_add_normal_hp - x.sp_add_normal_hp;
	}

    private int SortSupportAtk(LitJson.CalreTo.UserDetailCardContainer x, LitJson.CalreTo.UserDetailCardContainer y) {
        if(x.sp_add_normal_atk == y.sp_add_normal_atk) return SortId(x, y);
        else if(m_Base.SortOption == 0) return x.sp_add_normal_atk - y.sp_add_normal_atk;
        else return y.sp_add_normal_atk - x.sp_add_normal_atk;
	}

    private int SortSupportDef(LitJson.CalreTo.UserDetailCardContainer x, LitJson.CalreTo.UserDetailCardContainer y) {
        if(x.sp_add_normal_def == y.sp_add_normal_def) return SortId(x, y);
        else if(m_Base.SortOption == 0) return x.sp_add_normal_def - y.sp_add_normal_def;
        else return y.sp_add_normal_def - x.sp_add_normal_def;
    }

    /// <summary>
    /// Shows the frame on the off button, the same as tapping it but without clearing the slot.
    /// </summary>
    public void ResetSelectToOffButton() {
        m_IconSelectFrame.parent = m_OffButton.transform;
        m_IconSelectFrame.gameObject.SetActive(true);
        m_IconSelectFrame.localPosition = Vector3.zero;
        m_IconSelectFrame.localScale = Vector3.one;
    }

    /// <summary>
    /// Moves the frame under the off button and hides it.
    /// </summary>
    public void ResetSelect() {
        m_IconSelectFrame.parent = m_OffButton.transform;
        m_IconSelectFrame.gameObject.SetActive(false);
    }

    /// <summary>
    /// True while the selection frame is shown, for example after a tap on an icon or the off
    /// button.
    /// </summary>
    public bool GetIconFrame() {
        return m_IconSelectFrame.gameObject.activeSelf;
    }
}

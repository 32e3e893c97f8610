/*
 * Menu that shows the player's decks as a row of nine centered nodes, each able to open member
 * selection or unit status. Begin fetches the support deck list from the server, and only once it
 * arrives, with the menu still active, fills the nodes and shows the menu. The top deck index is
 * the shared state: InitDeckList lays the nodes out starting from it, and Terminate stores the
 * centered node's deck back into it and into the quest's active deck ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;

public class PartyMenuSelectParty : MenuBaseSingleton<PartyMenuSelectParty>
{
    public System.Action m_ReturnAct;
	[SerializeField]
	private ListScrollButton m_Left;
	[SerializeField]
	private ListScrollButton m_Right;
	[SerializeField]
	private ScrollButton m_ScrollButton;
	[SerializeField]
	private UICenterOnChild m_Center;
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private OnClickCallAction m_ChangeViewButton;
    [SerializeField]
    private OnClickCallAction m_SupportButton;
    [SerializeField]
    private UILabel MyHelpMessage;

	private List<DeckOrderManager> m_Nodes = new List<DeckOrderManager>();

    public int TopDeckIndex { get { return m_TopDeckIndex; } set { m_TopDeckIndex = value; } }
    private int m_TopDeckIndex;

	/// <summary>
	/// Which stat view the nodes show, toggled between 0 and 1 by the change-view button.
	/// </summary>
	private int m_IsViewLvHpAtkDef;
	/// <summary>
	/// Set in Begin and cleared in End; the server callback checks it so a late reply does not show
	/// a menu that was already left.
	/// </summary>
	private bool m_IsActive;

    public static PartyMenuSelectParty GetInstance()
    {
        return MenuBaseSingleton<PartyMenuSelectParty>.GetInstance("Prefabs/MyPage/Party/SelectPartyMenu");
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.SetActive(false);
    }

    public override void Initialize()
    {
        // Only creates the missing nodes, so calling Initialize again keeps the existing nine and
        // their order.
        if (m_Nodes.Count < 9)
        {
			DeckOrderManager prefab = Resources.Load<DeckOrderManager>("Prefabs/MyPage/Party/DeckOrderNode");
			for (int i = m_Nodes.Count; i < 9; i++)
			{
    			DeckOrderManager script = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
				script.transform.SetParent(m_Center.transform, false);
				script.name = "DeckNode" + i.ToString();
				m_Nodes.Add(script);
			}
        }

		// Resets the panel's horizontal scroll to the start while keeping the vertical offset and
		// position.
		m_Panel.clipOffset = new Vector2(0f, m_Panel.clipOffset.y);
		m_Panel.transform.localPosition = new Vector3(0f, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);

        dataContainer.SupportEditType = 0;
        dataContainer.SupportEditIndex = 0;
    }

    public override bool IsInitializeEnd()
    {
        return true;
    }

    public override void Begin()
    {
        m_IsActive = true;
        // Kept hidden until the support decks arrive; the server callback turns it on.
        this.gameObject.SetActive(false);
        MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

        MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SelectParty);

        int count = m_Nodes.Count;
        m_ScrollButton.Initialize(count);
        m_ScrollButton.Update(this.TopDeckIndex);

		// Keeps the scroll indicator in step with whichever node the centering snaps to; objects
		// without a DeckOrderManager are ignored.
		m_Center.onCenter = (center_obj) =>
            {
                // デッキインデックスの更新
                if (center_obj != null)
                {
                    DeckOrderManager deck_element = center_obj.GetComponent<DeckOrderManager>();
                    if (deck_element != null)
                    {
                        m_ScrollButton.Update(deck_element.DeckIndex);
                    }
                }
            };

        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.PartyEdit;

		// Declared before assignment so the lambda can pass itself to the error handlers as the
		// retry action.
		System.Action act = null;
		act = () => {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask( dataContainer.Con.GetSupportDeck((Res) => { // 受け取りに成功したら
                WaitIcon.Stop();

                // A non-zero result code opens the error popup, which retries the whole fetch
                // through act.
                if (Res.Rescode == 0) {
                    dataContainer.SupportDeckList = Res.UserDeckList;

                if (m_IsActive) {
                    // Nodeの初期化のためのアクセス
                    InitDeckList();

                    this.gameObject.SetActive(true);
                }
                } else {
                    PopupError.GetHandler(act)(string.Empty, string.Empty, string.Empty, null);
                }
           }, PopupError.GetHandler(act), () => {
                // キャンセル
           }, WaitIcon.Progress));
        };
		act();

        // サポートユニット設定ボタン
        m_SupportButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            MyPageTransControl.Instance.Trans("SupportUnitTop", null);
        };
    }

    public override bool IsBeginEnd() { return true; }

    public override void Terminate()
    {
		// With no node centered, the saved deck index is left as it was.
		DeckOrderManager current_deck_script = m_Center.centeredObject != null ? m_Center.centeredObject.GetComponent<DeckOrderManager>() : null;
		if (current_deck_script != null) {
		this.TopDeckIndex = current_deck_script.DeckIndex;
        dataContainer.QuestActiveDeckID = current_deck_script.DeckIndex;
		}

		// Unhooks the centering callback so it cannot update the scroll indicator while the menu
		// is away; Begin sets it again.
		m_Center.onCenter = null;
    }

    public override bool IsTerminateEnd() { return true; }

    public override void End()
    {
        m_IsActive = false;
        this.gameObject.SetActive(false);
    }

    private bool PopupCheck()
    {
        //ポップアップ処理中か
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false while any popup is open so the back press is left to the popup; otherwise
    /// plays the cancel sound and runs the return action.
    /// </summary>
    public override bool Prev()
    {
        if (PopupCheck() == false)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            m_ReturnAct.Invoke();
            return true;
        }

        return false;
    }

    /// <summary>
    /// デッキリストを初期化します。
    /// </summary>
    private void InitDeckList()
    {
        int count = m_Nodes.Count;
		for (int i = 0; i < count; i++)
        {
			bool round_gvg = false;
			// Nodes start at the top deck and wrap: with 9 nodes and a top index of 7, nodes 0, 1
			// and 2 show decks 7, 8 and 0.
			int view_deck_no = (m_TopDeckIndex + i) % count;
			// For a top index from 200 up, every node shows the same round deck, e.g. 201 puts
			// deck 1 on each node, replacing the wrapped number.
			if (m_TopDeckIndex >= 200) { // デッキ200,201,202番をGVG　Roundのデッキを見ている場合
				round_gvg = true;
				view_deck_no = m_TopDeckIndex - 200;
			}
	
			LitJson.CalreTo.SupportDeckContainer [] ucon = SupportUnitTop.GetSupportDeck(view_deck_no);

            DeckOrderManager script = m_Nodes[i];
			Action<int> member_select = (card_index) => {
				int select_deck_no = view_deck_no;
				if (round_gvg) {
					// Adds 200 back so the member menu gets the round deck number; it goes on a
					// copy, so each further tap opens the same deck.
					select_deck_no += 200;
				}

				MyPageTransControl.Instance.Trans(
                    "PartySelectMemberMenu",
                    new MyPageTransControl.PARTY_SELECT_INFO(select_deck_no, card_index));
            };

            System.Action<long> status_param = (card_id) => {
                MyPageTransControl.Instance.Trans("UnitStatusParam",
                                                  new MyPageTransControl.UNIT_STATUS_INFO(1, card_id, 
                                                                                                () => {
                                                            MyPageTransControl.Instance.Back();
                                                          },
                                                          null,
                                                          0));
            };
				
			script.Set(view_deck_no, ucon, member_select, status_param);//デッキのindex番号,カードの情報、デッキ編成

			// Any node can trigger a refresh of all nodes; every node updates its guild-battle
			// deck before any use value is recomputed.
			script.m_UpdateGVGDeckAll = () => {
				m_Nodes.ForEach(x => x.UpdateGVGDeck());
				m_Nodes.ForEach(x => x.UpdateUseValue());
			};

			// Same pattern for duel decks: all duel decks are refreshed first, then every use
			// value.
			script.m_UpdateDuelDeckAll = () => {
				m_Nodes.ForEach(x => x.UpdateDuelDeck());
				m_Nodes.ForEach(x => x.UpdateUseValue());
			};
        }

        // 前へに進むボタン・・・・1
		m_Left.Initialize(count);
		m_Right.Initialize(count);

		// The counter restarts at 0 on each rebuild; taps then step it 0, 1, 0 and push the new
		// value to every node.
		m_IsViewLvHpAtkDef = 0;
		m_ChangeViewButton.m_Action = () => {
			m_IsViewLvHpAtkDef++;
			m_IsViewLvHpAtkDef %= 2;

			m_Nodes.ForEach(x => {
				// まだ他のタブのメニューにいったら実行しない。
				if (x != null)
				{
					x.SetViewLvHpAtkDef(m_IsViewLvHpAtkDef);
				}
			});
        };
    }
}

/*
 * Guild search screen that keeps a policy choice (m_Plan, 0 to 2), a join-approval choice
 * (m_AddLimit, 0 to 1) and a name typed through a popup, then hands them to the search result
 * menu. Initialize wires eight click actions by their position in the list and resets the choices
 * unless m_IsResultReturn is set. Begin shows the screen and installs m_ReturnAction on the status
 * bar; End restores the default back action.
 */
using UnityEngine;
using CalreTo;
using CalreTo.LordeNo;
using LitJson;
using System;
using System.Collections.Generic;

public class GuildMenuSearchGuild : MenuBaseSingleton<GuildMenuSearchGuild>
{
	/// <summary>
	/// Used by position: 0 to 2 pick the policy, 3 and 4 pick approval, 5 opens the name popup, 6
	/// searches by conditions and 7 searches at random. At least eight entries are needed.
	/// </summary>
	[SerializeField]
	private List<OnClickCallAction> m_ClickActions = new List<OnClickCallAction>();
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private List<ButtonCollider> m_PolicyButtons = new List<ButtonCollider>();		// ギルド方針
	[SerializeField]
	private List<ButtonCollider> m_ApprovalButtons = new List<ButtonCollider>();	// 加入申請処理
	[SerializeField]
	private UIInput m_NameInput;							// 検索ラベル

	private int m_Plan;
	private int m_AddLimit;

	/// <summary>
	/// Public and replaceable. Prev runs it, and End restores the default Back action.
	/// </summary>
	public Action m_ReturnAction;		// 戻るボタンアクション
	/// <summary>
	/// Read once by Initialize and then cleared there.
	/// </summary>
	public bool m_IsResultReturn;		// 条件戻ってきたか

	public static GuildMenuSearchGuild GetInstance()
	{
		return MenuBaseSingleton<GuildMenuSearchGuild>.GetInstance("Prefabs/MyPage/Guild/SearchGuildMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_ReturnAction = () => {
			// 「戻る」ボタン
			MyPageTransControl.Instance.Back();
		};

		gameObject.SetActive(false);
	}

	public override void Initialize ()
	{
		// Keeps the previous choices, although the name input is still cleared at the end of
		// Initialize.
		if (m_IsResultReturn)
		{	// 結果から戻ってきた場合はリセットしない
			m_IsResultReturn = false;
		}
		else
		{	// リセット
			PolicyChange(0);
			ApprovalChange(0);
		}

		m_ClickActions[0].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); PolicyChange(0); };
		m_ClickActions[1].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); PolicyChange(1); };
		m_ClickActions[2].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); PolicyChange(2); };

		m_ClickActions[3].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); ApprovalChange(0); };
		m_ClickActions[4].m_Action = () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); ApprovalChange(1); };

		m_ClickActions[5].m_Action = () => {

			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// 名前入力ポップアップ
			new PopupNameChange.Builder()
				.setTitle("ギルド名")
					.setDesc("検索するギルド名を入力して下さい。")
					.setText(m_NameInput.value)
					.addButton(PopupButton.typeCancel, null)
					.addButton(PopupButton.typeDecide, (x) => {
					x.close();
					// Decide copies the popup text into the name input.
					m_NameInput.value = x.text; })
					.setOnChange((x) => {
					// Decide is enabled only while the typed text differs from the current name.
					x.setButtonEnabled(PopupButton.typeDecide, x.text != m_NameInput.value);	})
					.open();
		};

		m_ClickActions[6].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			GuildMenuSearchResult.GetInstance ().m_NotResetList = false;
			// Passes the current name, m_Plan and m_AddLimit in Conditions mode.
			MyPageTransControl.Instance.Trans ("GuildSearchResultMenu", new MyPageTransControl.GUILD_SEARCH_INFO (GuildMenuSearchResult.Mode.Conditions, m_NameInput.value, m_Plan, m_AddLimit));
		};

		m_ClickActions[7].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			GuildMenuSearchResult.GetInstance ().m_NotResetList = false;
			// Random mode sends an empty name and zeros, ignoring the current choices.
			MyPageTransControl.Instance.Trans ("GuildSearchResultMenu", new MyPageTransControl.GUILD_SEARCH_INFO (GuildMenuSearchResult.Mode.AtRandom, string.Empty, 0, 0));
		};

		// キーボード情報クリア
		m_NameInput.value = string.Empty;
	}

	/// <summary>
	/// MENUSTATE_BEGIN 時に Manager から呼ばれる
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SearchGuild);
		
		// The title is set before base.Begin runs.
		base.Begin();

		MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAction);
	}

	public override void End()
	{
		base.End();

		// クリア
		m_ReturnAction = () => {

			// 「戻る」ボタン
			MyPageTransControl.Instance.Back();
		};

		gameObject.SetActive(false);
	}

	/// <summary>
	/// ギルド方針ボタン切り替え
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void PolicyChange(int id)
	{
		// For id 1, entries 1 and 4 turn on and the rest turn off. An id outside 0 to 2 turns
		// every entry off but is still stored in m_Plan.
		for (int i = 0; i < 3; ++i)
		{
			if (i == id)
			{
				m_PolicyButtons[i].Set(true);
				m_PolicyButtons[3 + i].Set(true);
			}
			else
			{
				m_PolicyButtons[i].Set(false);
				m_PolicyButtons[3 + i].Set(false);
			}
		}

		m_Plan = id;
	}

	/// <summary>
	/// 加入申請ボタン切り替え
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void ApprovalChange(int id)
	{
		// For id 0, entries 0 and 2 turn on and entries 1 and 3 turn off.
		for (int i = 0; i < 2; ++i)
		{
			if (i == id)
			{
				m_ApprovalButtons[i].Set(true);
				m_ApprovalButtons[2 + i].Set(true);
			}
			else
			{
				m_ApprovalButtons[i].Set(false);
				m_ApprovalButtons[2 + i].Set(false);
			}
		}

		m_AddLimit = id;
	}

	//----------------------------------------------------------------------
	/// <summary>
	///  ポップアップ有無チェック
	/// </summary>
	//----------------------------------------------------------------------
	private bool PopupCheck()
	{	
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		
		return false;
	}

	public override bool Prev()
	{
		if (!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			// Falls back to Back when m_ReturnAction has been set to null.
			if (m_ReturnAction != null)
			{
				m_ReturnAction();
			}
			else
			{
				// 「戻る」ボタン
				MyPageTransControl.Instance.Back();
			}

			return true;
		}
		return false;
	}
}

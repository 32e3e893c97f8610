/*
 * Drives the guild creation menu. The player picks one of three policies and one of two approval
 * modes, enters a name and a description through popups, and sends them to the server. Initialize
 * must run before use, because it binds every click action and resets the choices and inputs.
 * Begin and End show and hide the object around the base menu flow. Update re-evaluates the create
 * button every frame. A successful creation refreshes my-page data through GetMyPage.Request
 * before moving to the guild top menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CalreTo.LordeNo;

public class GuildMenuMakeGuild : MenuBaseSingleton<GuildMenuMakeGuild>
{
	[SerializeField]
	private UILabel m_GuildName;

	[SerializeField]
	private UILabel m_GuildInfo;

	[SerializeField]
	private UIInput m_inputGuildName;

	[SerializeField]
	private UIInput m_inputGuildInfo;

	// メニューロード
	public static GuildMenuMakeGuild GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Guild/MakeGuildMenu");
	}

	[SerializeField]
	private List<OnClickCallAction> m_ClickActions = new List<OnClickCallAction>(); 

	[SerializeField]
	private List<ButtonCollider> m_PolicyButtons = new List<ButtonCollider>();

	[SerializeField]
	private List<ButtonCollider> m_ApprovalButtons = new List<ButtonCollider>();

	[SerializeField]
	private ButtonCollider m_MakeButton;

	private const int InputWindowWidth = 750;
	private const int InputWindowHeight = 300;

	/// <summary>
	/// Selected option indices, sent as the policy and approval arguments of CreateClan; only
	/// PolicyChange and ApprovalChange assign them.
	/// </summary>
	private int m_Policy;
	private int m_Approval;

	protected override void Awake()
	{
		base.Awake();

		// Starts hidden, so the menu appears only once Begin activates it.
		gameObject.SetActive(false);
	}

	void Update()
	{
		UpdateMakeButton();
	}

	// とりあえず一回呼んで！
	public override void Initialize()
	{
		// Both selections are reset to their first option so the buttons and the sent values agree
		// from the start. Click slots 0 to 2 pick a policy, 3 and 4 an approval mode, 5 and 6 edit
		// the name and description, and 7 creates the guild, so the list needs at least eight
		// entries.
		PolicyChange(0);
		ApprovalChange(0);

		// ギルドポリシー押下時の処理
		m_ClickActions[0].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PolicyChange(0);
		};

		m_ClickActions[1].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PolicyChange(1);
		};

		m_ClickActions[2].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PolicyChange(2);
		};
		
		m_ClickActions[3].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ApprovalChange(0);
		};
		
		m_ClickActions[4].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ApprovalChange(1);
		};

		m_ClickActions[5].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The name popup keeps its builder default limit of 8 characters, since
			// setCharacterLimit is not called here.
			new PopupNameChange.Builder()
				.setTitle("ギルド名")
					.setDesc("作成するギルド名を入力して下さい。")
					.setText(m_inputGuildName.value)
						.addButton(PopupButton.typeCancel)
						.addButton(PopupButton.typeDecide, (PopupNameChange x)=>
										   	{
												x.close();
												m_inputGuildName.value = x.text;
											})
						.setOnChange((PopupNameChange x)=>
										   	{
												// Decide is enabled only for a name that has changed
												// and is not whitespace-only. PopupNameChange runs
												// this once while opening, with the current name
												// already filled in, so Decide starts disabled.
												x.setButtonEnabled(PopupButton.typeDecide, x.text != m_inputGuildName.value && x.text.Trim().Length != 0);
											})
						.open();
		};

		m_ClickActions[6].m_Action = ()=>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The description popup uses InputWindowHeight, 300, as its character limit and a 750
			// by 300 text area. Return inserts a new line instead of submitting.
			new PopupInput.Builder()
				.setTitle("説明入力")
					.setText(m_inputGuildInfo.value)
						.setCharacterLimit(InputWindowHeight)
						.setOnReturnKey(UIInput.OnReturnKey.NewLine)
						.setTextSize(InputWindowWidth, InputWindowHeight)
						.addButton(PopupButton.typeCancel)
						.addButton(PopupButton.typeDecide, (PopupInput x)=>
										   	{
											x.close();
											m_inputGuildInfo.value = x.text;
										})
						.open();
		};

		// 押下時の処理
		m_ClickActions[7].m_Action = ()=>
		{
			// Only the exact empty string is rejected here; whitespace-only names are blocked
			// earlier by the name popup's Decide rule.
			if(m_inputGuildName.value == string.Empty)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				new PopupMessage.Builder()
					.setText("ギルド名を入力して下さい。")
						.addButton(PopupButton.typeOk, null)
						.open();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Declared before it is assigned so the lambda can pass itself to
				// PopupError.GetHandler, which lets an error retry rerun the whole request. The
				// name, description and choices are read again on each run, so a retry sends the
				// current values.
				Action create_clan = null;
				create_clan = ()=>
				{
					WaitIcon.Go(0.8f);

					dataContainer.Cm.setTask(dataContainer.Con.CreateClan(m_inputGuildName.value,
					                                           		m_inputGuildInfo.value,
					                                           		m_Policy,
					                                           		m_Approval ,
					                                           		(res) => 
					                                           		{
					                                           			Debug.Log("CreateClan Complete.\n");
					                                           			Debug.Log("Rescode\t : "+res.Rescode+"\n");
					
					                                           			WaitIcon.Stop();
					                                           			// The task is finished before the switch, so every
					                                           			// result code releases it.
					                                           			dataContainer.Cm.finish();

					                                           			switch(res.Rescode)
					                                           			{
											                                            case 0:

												                                            // Sets is_clan_master to 2 locally, then refreshes
												                                            // my-page data; the move to GuildTopMenu waits until
												                                            // that refresh succeeds.
												                                            dataContainer.UserBase.is_clan_master = 2;

												                                            MyPageConnectAPI.GetMyPage.Request(
													                                            (getMyPageRes)=> 
													                                            {
														                                            MyPageTransControl.Instance.Trans("GuildTopMenu");
													                                            }
												                                            );
												                                            break;
											                                            case 6:   // ランク不足

												                                            // Rank shortage message; the required rank is fixed
												                                            // at 10 in the text.
												                                            string desc = "ランク" + 10.ToString() + "に達していないため、\nギルドを作成する事ができません。";
												                                            new PopupMessage.Builder()
													                                            .setText(desc)
														                                            .addButton(PopupButton.typeOk, null)
														                                            .open();
												                                            break;
											                                            case ServerConst.NGWORD_ERROR:
												                                            // NGワードが含まれている
												
												                                            string text = "不正なワードが含まれているため、\nギルドの作成に失敗しました。";
												                                            
												                                            new PopupMessage.Builder()
													                                            .setText(text)
														                                            .addButton(PopupButton.typeOk, null)
														                                            .open();
												
												                                            break;
											                                            // The filter error falls through to the generic
											                                            // error popup, like any unlisted code.
											                                            case ServerConst.NGWORD_ERROR_FILTER:
											                                            default:
												                                            PopupError.Open();
												                                            break;
					                                           			}
					                                           		},
					                                           		PopupError.GetHandler(create_clan)
					));
				};
				create_clan();
			}
		};

		// Clears both inputs so each Initialize starts with an empty form, which also disables the
		// create button on the next Update.
		m_inputGuildName.value = string.Empty;
		m_inputGuildInfo.value = string.Empty;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.MakeGuild);

		base.Begin();

		// The status bar return button goes back through the same transition control as Prev.
		MenuStatusBar.GetInstance().SetReturnBar(()=>
		{
			MyPageTransControl.Instance.Back();
		});
	}

	public override void End()
	{
		base.End();
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// m_PolicyButtons holds two buttons per option, at index i and i+3, so six entries are needed.
	/// For id 1, buttons 1 and 4 turn on, buttons 0, 2, 3 and 5 turn off, and m_Policy becomes 1.
	/// An id outside 0 to 2 turns every button off and leaves m_Policy unchanged.
	/// </summary>
	private void PolicyChange(int id)
	{
		// それ以外のボタンのselection_(type)をfalseにする
		for(int i=0; i<3; i++)
		{
			if(i == id)
			{
				m_Policy = i;

				m_PolicyButtons[i].Set(true);
				m_PolicyButtons[i+3].Set(true);
			}
			else
			{
				m_PolicyButtons[i].Set(false);
				m_PolicyButtons[i+3].Set(false);
			}
		}
	}

	/// <summary>
	/// Uses the same pairing with four approval buttons at i and i+2; for example, id 0 lights
	/// buttons 0 and 2.
	/// </summary>
	private void ApprovalChange(int id)
	{
		// それ以外のボタンのselection_(type)をfalseにする
		for(int i=0; i<2; i++)
		{
			if(i == id)
			{
				m_Approval = i;

				m_ApprovalButtons[i].Set(true);
				m_ApprovalButtons[i+2].Set(true);
			}
			else
			{
				m_ApprovalButtons[i].Set(false);
				m_ApprovalButtons[i+2].Set(false);
			}
		}
	}

	private void UpdateMakeButton()
	{
		if(m_inputGuildName.value == string.Empty)
		{
			m_MakeButton.Set(false);
		}
		else
		{
			m_MakeButton.Set(true);
		}
	}

	private bool PopupCheck()
	{
		// True while any popup is counted as open.
		if(PopupBase.PopupBaseTotal() > 0)	return true;

		return false;
	}

	/// <summary>
	/// Handles back only when no popup is open, playing the cancel sound and returning true.
	/// Otherwise it returns false and does nothing.
	/// </summary>
	public override bool Prev()
	{
		if(!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			MyPageTransControl.Instance.Back();
			return true;
		}
		
		return false;
	}
}

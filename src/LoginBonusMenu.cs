/*
 * Shows the login-time bonus pages one after another, driven frame by frame from Update on a
 * singleton menu. Initialize and each finished page call TransState, which tests the
 * FirstLoginData checks in a fixed order and jumps to the first page still due: tutorial break,
 * comeback, each campaign entry, the three limited bonuses, total, then daily. Update runs that
 * page through its INIT, LOAD, WAIT and END steps. Each Open method builds a prefab under the NGUI
 * root and gives it a close callback that sets the END step and starts a fade-out. Update destroys
 * the page after the fade ends, and once no page is left it waits for Manager.isBegan, fires
 * m_ReturnAction once and idles.
 */
using UnityEngine;
using System;

/// <summary>
/// Singleton menu whose progress is held in MyState; Unity's Update advances it every frame, and
/// page closing comes back through the callbacks handed to the page prefabs.
/// </summary>
public class LoginBonusMenu : MenuBaseSingleton<LoginBonusMenu>
{
	///ステート
	private enum STATE
	{
		/// <summary>
		/// Every page follows the same four steps. INIT builds the page. LOAD polls the page's
		/// isOpen flag and starts the fade-in. WAIT idles until the page's close callback switches
		/// to END. END waits for the fade-out, destroys the page and calls TransState.
		/// </summary>
		INIT,//初期化
		
		TUTORIAL_BREAK_INIT,//チュートリアル中断
		TUTORIAL_BREAK_LOAD,
		TUTORIAL_BREAK_WAIT,
		TUTORIAL_BREAK_END,
		
		COMEBACK_INIT,//カムバック
		COMEBACK_LOAD,
		COMEBACK_WAIT,
		COMEBACK_END,
		
		CAMPAIGN_INIT,//キャンペーン
		CAMPAIGN_LOAD,
		CAMPAIGN_WAIT,
		CAMPAIGN_END,
		
		SP1_LOGIN_INIT,//コラボログインボーナス1
		SP1_LOGIN_LOAD,
		SP1_LOGIN_WAIT,
		SP1_LOGIN_END,
		
		SP2_LOGIN_INIT,//コラボログインボーナス2
		SP2_LOGIN_LOAD,
		SP2_LOGIN_WAIT,
		SP2_LOGIN_END,
		
		SP3_LOGIN_INIT,//コラボログインボーナス3
		SP3_LOGIN_LOAD,
		SP3_LOGIN_WAIT,
		SP3_LOGIN_END,
		
		TOTAL_LOGIN_INIT,//トータルログインボーナス
		TOTAL_LOGIN_LOAD,
		TOTAL_LOGIN_WAIT,
		TOTAL_LOGIN_END,

		LOGIN_INIT,//デイリーログインボーナス
		LOGIN_LOAD,
		LOGIN_WAIT,
		LOGIN_END,

		/// <summary>
		/// END waits for Manager.isBegan before firing m_ReturnAction; END_WAIT then does nothing,
		/// so the action runs at most once per pass.
		/// </summary>
		END,//終了
		END_WAIT
	}
	
	/// <summary>
	/// Assigned in the inspector; SP1, SP2, SP3 and the daily page all build their own copy of
	/// MyLoginBonusPrefab.
	/// </summary>
	[SerializeField] private GameObject MyTutorialBreakBonusPrefab;//チュートリアル中断ボーナスのプレハブ
	[SerializeField] private GameObject MyComeBackBonusPrefab;//カムバックボーナスのプレハブ
	[SerializeField] private GameObject MyCampaignBonusPrefab;//キャンペーンボーナスのプレハブ
	[SerializeField] private GameObject MyTotalLoginBonusPrefab;//トータルログインボーナスのプレハブ
	[SerializeField] private GameObject MyLoginBonusPrefab;//ログインボーナスのプレハブ
	
	/// <summary>
	/// Only one page exists at a time: each Open method overwrites this reference, and the END step
	/// destroys the object before TransState picks the next page.
	/// </summary>
	private GameObject MyBonusObject;//表示用オブジェクト
	/// <summary>
	/// Index into limited_campaign of the campaign page being shown; passed to
	/// CampaignBonusPrefab.SetState and incremented by TransState each time a campaign page ends.
	/// </summary>
	private int MyCampaignCount;//キャンペーンのカウント
	/// <summary>
	/// Chosen in OpenLoginBonus before the navi voice is loaded, so the close callback plays the
	/// same voice ID that was loaded.
	/// </summary>
	private int m_VoiceID;//通常ログインボーナスのボイスID
	/// <summary>
	/// Set by the caller; invoked from Update once the END state is reached and Manager.isBegan is
	/// true.
	/// </summary>
	public Action m_ReturnAction;//終了時の返すアクション
	/// <summary>
	/// Written by TransState, by Update, and by the close callbacks given to the page prefabs.
	/// </summary>
	private STATE MyState;//ステート
	
	///取得
	public static LoginBonusMenu GetInstance()
	{
		// Hands the base class getter the resource path of this menu's prefab.
		return MenuBaseSingleton<LoginBonusMenu>.GetInstance("Prefabs/MyPage/Home/LoginBonusMenu");
	}

	///カムバックログインページがあるか
	private bool isComeBack
	{
		get
		{
			// True only when the first entry has a non-empty bonus_list and current_day is a valid
			// index into it. For example, with 7 entries current_day 0 to 6 passes, while 7 or -1
			// fails.
			return (dataContainer.FirstLoginData.cb_login_bonus != null
			        && dataContainer.FirstLoginData.cb_login_bonus.Length > 0
			        && dataContainer.FirstLoginData.cb_login_bonus[0].current_day >= 0
			        && dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list != null
			        && dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list.Length > 0
					&& dataContainer.FirstLoginData.cb_login_bonus[0].current_day < dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list.Length);
		}
	}
	
	///キャンペーンページがあるか
	private bool isCampaign
	{
		get
		{
			// Any campaign entry at all makes this true; TransState then shows one page per entry,
			// counting with MyCampaignCount.
			return (dataContainer.FirstLoginData.limited_campaign != null
					&& dataContainer.FirstLoginData.limited_campaign.Length > 0);
		}
	}
	
	///SP1ページがあるか
	private bool isSP1
	{
		get
		{
			// Same bounds check as isComeBack, on limited_login_bonus[0]; it lets
			// OpenSP1LoginBonus index bonus_list with current_day without going out of range.
			return (dataContainer.FirstLoginData.limited_login_bonus != null
			        && dataContainer.FirstLoginData.limited_login_bonus.Length > 0
			        && dataContainer.FirstLoginData.limited_login_bonus[0].current_day >= 0
			        && dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list != null
			        && dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list.Length > 0
					&& dataContainer.FirstLoginData.limited_login_bonus[0].current_day < dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list.Length);
		}
	}
	
	///SP2ページがあるか
	private bool isSP2
	{
		get
		{
			// Requires at least two entries so index 1 exists, then applies the same day check to
			// it; SP2 is judged on its own, so it can show even when SP1 does not.
			return (dataContainer.FirstLoginData.limited_login_bonus != null
			        && dataContainer.FirstLoginData.limited_login_bonus.Length > 1
			        && dataContainer.FirstLoginData.limited_login_bonus[1].current_day >= 0
			        && dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list != null
			        && dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list.Length > 0
					&& dataContainer.FirstLoginData.limited_login_bonus[1].current_day < dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list.Length);
		}
	}
	
	///SP3ページがあるか
	private bool isSP3
	{
		get
		{
			// Needs a third entry (Length > 2) and the same day check on index 2.
			return (dataContainer.FirstLoginData.limited_login_bonus != null
			        && dataContainer.FirstLoginData.limited_login_bonus.Length > 2
			        && dataContainer.FirstLoginData.limited_login_bonus[2].current_day >= 0
			        && dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list != null
			        && dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list.Length > 0
					&& dataContainer.FirstLoginData.limited_login_bonus[2].current_day < dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list.Length);
		}
	}
	
	///トータルログインボーナスページがあるか
	private bool isTotal
	{
		get
		{
			// Only day is checked; the other fields OpenTotalLoginBonus passes on are used as they
			// come.
			return (dataContainer.FirstLoginData.total_login_bonus != null
					&& dataContainer.FirstLoginData.total_login_bonus.day >= 0);
		}
	}
	
	///ノーマルページがあるか
	private bool isNormal
	{
		get
		{
			// Same bounds check on normal_login_bonus, so the daily page is skipped when its list
			// is empty or current_day falls outside it.
			return (dataContainer.FirstLoginData.normal_login_bonus != null
			        && dataContainer.FirstLoginData.normal_login_bonus.current_day >= 0
			        && dataContainer.FirstLoginData.normal_login_bonus.bonus_list != null
			        && dataContainer.FirstLoginData.normal_login_bonus.bonus_list.Length > 0
					&& dataContainer.FirstLoginData.normal_login_bonus.current_day < dataContainer.FirstLoginData.normal_login_bonus.bonus_list.Length);
		}
	}
	
	///ステート変更
	private void TransState()
	{
		// Each case resumes the fixed page order just after the page that ended, testing the later
		// checks in turn and falling to END when none hold. TransState is called only from
		// Initialize and from the END steps in Update.
		switch(MyState)
		{
		case STATE.INIT:
		// Any state without its own case, including the LOAD states, is handled like INIT and
		// starts the order again from the tutorial-break check.
		default:
			// Reading the tutorial-break flag also clears it and the panel missions' first-visit flag,
			// so this page shows at most once, even if the menu opens again.
			if(Global.Get_TutorialBreak())//チュートリアル中断データが入っていたら
			{
				Global.Delete_TutorialBreak();
				Global.Delete_PanelMissionIsFirst();
				MyState = STATE.TUTORIAL_BREAK_INIT;
			}
			else if(isComeBack)//カムバックログインページがあるとき
			{
				MyState = STATE.COMEBACK_INIT;
			}
			else if(isCampaign)//キャンペーンページがあるとき
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)//SP1ページがあるとき
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)//SP2ページがあるとき
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)//SP3ページがあるとき
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
			
		case STATE.TUTORIAL_BREAK_INIT:
		case STATE.TUTORIAL_BREAK_WAIT:
		case STATE.TUTORIAL_BREAK_END:
			if(isComeBack)//カムバックログインページがあるとき
			{
				MyState = STATE.COMEBACK_INIT;
			}
			else if(isCampaign)//キャンペーンページがあるとき
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)//SP1ページがあるとき
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)//SP2ページがあるとき
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)//SP3ページがあるとき
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		
		case STATE.COMEBACK_INIT:
		case STATE.COMEBACK_WAIT:
		case STATE.COMEBACK_END:
			if(isCampaign)//キャンペーンページがあるとき
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)//SP1ページがあるとき
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)//SP2ページがあるとき
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)//SP3ページがあるとき
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		
		case STATE.CAMPAIGN_INIT:
		case STATE.CAMPAIGN_WAIT:
		case STATE.CAMPAIGN_END:
			// Moves to the next campaign entry before testing whether any remain. With two
			// entries, the first page shows index 0, then the count becomes 1, which is below 2,
			// so CAMPAIGN_INIT shows index 1; after that the count becomes 2 and the order moves
			// on to SP1.
			++MyCampaignCount;
			
			if(MyCampaignCount < dataContainer.FirstLoginData.limited_campaign.Length)//キャンペーンのページが残ってるとき
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)//SP1ページがあるとき
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)//SP2ページがあるとき
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)//SP3ページがあるとき
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		
		case STATE.SP1_LOGIN_INIT:
		case STATE.SP1_LOGIN_WAIT:
		case STATE.SP1_LOGIN_END:
			if(isSP2)//SP2ページがあるとき
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)//SP3ページがあるとき
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		
		case STATE.SP2_LOGIN_INIT:
		case STATE.SP2_LOGIN_WAIT:
		case STATE.SP2_LOGIN_END:
			if(isSP3)//SP3ページがあるとき
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		
		case STATE.SP3_LOGIN_INIT:
		case STATE.SP3_LOGIN_WAIT:
		case STATE.SP3_LOGIN_END:
			if(isTotal)//トータルログインボーナスページがあるとき
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
			
		case STATE.TOTAL_LOGIN_INIT:
		case STATE.TOTAL_LOGIN_WAIT:
		case STATE.TOTAL_LOGIN_END:
			if(isNormal)//ノーマルページがあるとき
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		
		case STATE.LOGIN_INIT:
		case STATE.LOGIN_WAIT:
		case STATE.LOGIN_END:
			// The daily page is always last in the order.
			MyState = STATE.END;
			break;
		
		// Terminal states leave MyState unchanged.
		case STATE.END:
		case STATE.END_WAIT:
			break;
		}
	}
	
	///チュートリアル中断ボーナスページを開く
	private void OpenTutorialBreakBonus()
	{
		// Sends a Partytrack event before the tutorial-break page is built; the other pages send
		// none here.
		Partytrack.sendEvent (31010);
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyTutorialBreakBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		// The callback is the page's only way back: it switches to TUTORIAL_BREAK_END and starts
		// the fade-out, and Update waits on that fade before destroying the page.
		MyBonusObject.GetComponent<TutorialBreakBonus>().SetState(()=>
		{
			//ステート変更
			MyState = STATE.TUTORIAL_BREAK_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///カムバックボーナスページを開く
	private void OpenComeBackBonus()
	{
		// Built the same way as the tutorial-break page; no bonus data is passed to it here, only
		// the close callback.
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyComeBackBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		MyBonusObject.GetComponent<ComeBackPrefab>().SetState(()=>
		{
			//ステート変更
			MyState = STATE.COMEBACK_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///キャンペーンページを開く
	private void OpenCampaignBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyCampaignBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		// MyCampaignCount tells the prefab which limited_campaign entry to show; unlike the two
		// pages above, closing also plays the tap sound.
		MyBonusObject.GetComponent<CampaignBonusPrefab>().SetState(MyCampaignCount, ()=>
		{
			//効果音
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//ステート変更
			MyState = STATE.CAMPAIGN_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///SP1ページを開く
	private void OpenSP1LoginBonus()
	{
		// The period text stays empty unless start_date is set; otherwise it is start_date and
		// end_date joined by ～, with end_date used as given.
		string SP1_DateString = string.Empty;
		if(!string.IsNullOrEmpty(dataContainer.FirstLoginData.limited_login_bonus[0].start_date))
		{
			SP1_DateString = string.Format("{0}～{1}", 
			                               dataContainer.FirstLoginData.limited_login_bonus[0].start_date,
			                               dataContainer.FirstLoginData.limited_login_bonus[0].end_date);
		}
		
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		// The texts and images come from the bonus_list entry at current_day, which isSP1 has
		// already bounds-checked; the whole list and the day index are passed as well.
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(new LoginBonusPrefab.LoginBonusCollection(-1,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list,
			dataContainer.FirstLoginData.limited_login_bonus[0].current_day,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[0].current_day].message1,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[0].current_day].message2,
			SP1_DateString,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[0].current_day].image_title,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[0].current_day].image_bg,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[0].current_day].image_char,
			dataContainer.FirstLoginData.limited_login_bonus[0].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[0].current_day].image_eff), ()=>
		{
			//効果音
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//ステート変更
			MyState = STATE.SP1_LOGIN_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///SP2ページを開く
	private void OpenSP2LoginBonus()
	{
		// Same steps as OpenSP1LoginBonus, but it reads limited_login_bonus[1] and ends in
		// SP2_LOGIN_END.
		string SP2_DateString = string.Empty;
		if(!string.IsNullOrEmpty(dataContainer.FirstLoginData.limited_login_bonus[1].start_date))
		{
			SP2_DateString = string.Format("{0}～{1}",
			                               dataContainer.FirstLoginData.limited_login_bonus[1].start_date,
			                               dataContainer.FirstLoginData.limited_login_bonus[1].end_date);
		}
		
		
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(new LoginBonusPrefab.LoginBonusCollection(-1,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list,
			dataContainer.FirstLoginData.limited_login_bonus[1].current_day,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[1].current_day].message1,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[1].current_day].message2,
			SP2_DateString,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[1].current_day].image_title,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[1].current_day].image_bg,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[1].current_day].image_char,
			dataContainer.FirstLoginData.limited_login_bonus[1].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[1].current_day].image_eff), ()=>
		{
			//効果音
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//ステート変更
			MyState = STATE.SP2_LOGIN_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///SP3ページを開く
	private void OpenSP3LoginBonus()
	{
		// Same steps as OpenSP1LoginBonus, but it reads limited_login_bonus[2], whose presence
		// isSP3 has checked.
		string SP3_DateString = string.Empty;
		if(!string.IsNullOrEmpty(dataContainer.FirstLoginData.limited_login_bonus[2].start_date))
		{
			SP3_DateString = string.Format("{0}～{1}", 
			                               dataContainer.FirstLoginData.limited_login_bonus[2].start_date,
			                               dataContainer.FirstLoginData.limited_login_bonus[2].end_date);
		}
		
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(new LoginBonusPrefab.LoginBonusCollection(-1,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list,
			dataContainer.FirstLoginData.limited_login_bonus[2].current_day,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[2].current_day].message1,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[2].current_day].message2,
			SP3_DateString,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[2].current_day].image_title,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[2].current_day].image_bg,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[2].current_day].image_char,
			dataContainer.FirstLoginData.limited_login_bonus[2].bonus_list[dataContainer.FirstLoginData.limited_login_bonus[2].current_day].image_eff), ()=>
		{
			//効果音
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//ステート変更
			MyState = STATE.SP3_LOGIN_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///トータルログインボーナスページを開く
	private void OpenTotalLoginBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyTotalLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		// Every value comes straight from total_login_bonus, which isTotal has checked is not
		// null; the object itself is passed along with its separate fields.
		MyBonusObject.GetComponent<TotalLoginBonusPrefab>().SetState(new TotalLoginBonusPrefab.TotalLoginBonusCollection(
																		dataContainer.FirstLoginData.total_login_bonus,
																		dataContainer.FirstLoginData.total_login_bonus.day,
																		dataContainer.FirstLoginData.total_login_bonus.msg,
																		dataContainer.FirstLoginData.total_login_bonus.image_title,
																		dataContainer.FirstLoginData.total_login_bonus.image_bg,
																		dataContainer.FirstLoginData.total_login_bonus.image_eff,
																		dataContainer.FirstLoginData.total_login_bonus.image_l_char,
																		dataContainer.FirstLoginData.total_login_bonus.image_l_char_num,
																		dataContainer.FirstLoginData.total_login_bonus.image_r_char,
																		dataContainer.FirstLoginData.total_login_bonus.image_r_char_num), ()=>
		{
			//効果音
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//ステート変更
			MyState = STATE.TOTAL_LOGIN_END;
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///ログインボーナスページを開く
	private void OpenLoginBonus()
	{
		//ナビ挨拶
		if(MyPageData.m_Navi != 0)//ナビ指定しているとき
		{
			//使用ボイスID
			m_VoiceID = UnityEngine.Random.Range(1, 4);
			
			//ボイスロード
			NaviChrAudio.LoadVoice(m_VoiceID, MyPageData.m_Navi, (CommonAudio.VOICE)m_VoiceID, ()=>
			{
				// Random.Range with int bounds excludes the maximum, so m_VoiceID above is 1, 2 or
				// 3 and serves both as the load ID and as the VOICE value. This load callback does
				// nothing, because the voice is played later from the close callback.
				return;
			});
		}
		
		
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000f, 0f, 0f);//見えない位置にする
		// Unlike the limited bonuses, the texts and images come from normal_login_bonus itself
		// rather than from the day's list entry, and the period text is left empty.
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(new LoginBonusPrefab.LoginBonusCollection(-1,
			dataContainer.FirstLoginData.normal_login_bonus.bonus_list,
			dataContainer.FirstLoginData.normal_login_bonus.current_day,
			dataContainer.FirstLoginData.normal_login_bonus.message1,
			dataContainer.FirstLoginData.normal_login_bonus.message2,
			string.Empty,
			dataContainer.FirstLoginData.normal_login_bonus.image_title,
			dataContainer.FirstLoginData.normal_login_bonus.image_bg,
			dataContainer.FirstLoginData.normal_login_bonus.image_char,
			dataContainer.FirstLoginData.normal_login_bonus.image_eff), ()=>
		{
			//音声
			if(MyPageData.m_Navi == 0)
			{
				// Without a navi, VOICE value 1 or 2 is picked at random, since the int overload
				// of Random.Range excludes 3; with a navi, the voice chosen and loaded earlier in
				// this method is played instead.
				CommonAudio.VOICE Voice = (CommonAudio.VOICE)(UnityEngine.Random.Range(1, 3));
				CommonAudio.PlayVOICE(Voice);
				MyState = STATE.LOGIN_END;
			}//通常
			else
			{
				NaviChrAudio.PlayVOICE(MyPageData.m_Navi, (CommonAudio.VOICE)m_VoiceID);
				MyState = STATE.LOGIN_END;
			}
			
			//フェードアウト
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	
	///初期化
	public override void Initialize()
	{
		// TransState runs right away, so by the first Update MyState is already some page's INIT
		// state or END.
		FadeManager.Instance.Wait(true);
		MyState = STATE.INIT;
		TransState();
	}
	
	///開始
	public override void Begin()
	{
		// Hides the menu title plate and the status bar while bonus pages are shown; End turns the
		// title plate back on.
		MenuFrame.SetTitlePlateActive(false);
		MenuStatusBar.GetInstance().DisableBar();
	}
	
	///終了条件
	public override bool IsTerminateEnd()
	{
		// The menu counts as finished once FadeManager reports that its fade has ended.
		return FadeManager.Instance.isEnd;
	}
	
	///終了
	public override void End()
	{
		// Destroys any page still alive and then this menu's own GameObject.
		MenuFrame.SetTitlePlateActive(true);

		//容器破棄
		if(MyBonusObject != null)
		{
			Destroy(MyBonusObject);
			MyBonusObject = null;
		}

		Destroy(gameObject);
	}
	
	///起動時1回呼ばれる
	protected override void Awake()
	{
		// Only forwards to the base class.
		base.Awake();
	}
	
	///更新
	private void Update()
	{
		// Called once per frame. The INIT, LOAD and END steps move a page on, while the WAIT
		// states only wait for the close callback to change MyState.
		switch(MyState)
		{
		case STATE.INIT:
		default:
			break;
		
		case STATE.TUTORIAL_BREAK_INIT:
			///チュートリアル中断のボーナスページを開く
			OpenTutorialBreakBonus();
			// LOAD is set right after building, so the page is built only once and later frames
			// poll isOpen instead.
			MyState = STATE.TUTORIAL_BREAK_LOAD;
			break;
		// GetComponent and the isOpen check repeat every frame until the page reports it is open;
		// only then does the fade-in start.
		case STATE.TUTORIAL_BREAK_LOAD:
			///チュートリアル中断のボーナスページが開いたら
			if(MyBonusObject.GetComponent<TutorialBreakBonus>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyState = STATE.TUTORIAL_BREAK_WAIT;
			}
			break;
		case STATE.TUTORIAL_BREAK_WAIT:
			break;
		// The page is destroyed only after the fade-out has finished, and TransState runs in the
		// same frame, so the next page is built on the following frame.
		case STATE.TUTORIAL_BREAK_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		case STATE.COMEBACK_INIT:
			///カムバックのボーナスページを開く
			OpenComeBackBonus();
			MyState = STATE.COMEBACK_LOAD;
			break;
		case STATE.COMEBACK_LOAD:
			///カムバックのボーナスページが開いたら
			if(MyBonusObject.GetComponent<ComeBackPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyState = STATE.COMEBACK_WAIT;
			}
			break;
		case STATE.COMEBACK_WAIT:
			break;
		case STATE.COMEBACK_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		case STATE.CAMPAIGN_INIT:
			///キャンペーンのボーナスページを開く
			OpenCampaignBonus();
			MyState = STATE.CAMPAIGN_LOAD;
			break;
		case STATE.CAMPAIGN_LOAD:
			///キャンペーンのボーナスページが開いたら
			if(MyBonusObject.GetComponent<CampaignBonusPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyState = STATE.CAMPAIGN_WAIT;
			}
			break;
		case STATE.CAMPAIGN_WAIT:
			break;
		// After each campaign page, TransState increments MyCampaignCount and may loop back to
		// CAMPAIGN_INIT for the next entry.
		case STATE.CAMPAIGN_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		case STATE.SP1_LOGIN_INIT:
			///SP1のボーナスページを開く
			OpenSP1LoginBonus();
			MyState = STATE.SP1_LOGIN_LOAD;
			break;
		// Opening is called on the page only after isOpen is true, at the same moment the fade-in
		// starts.
		case STATE.SP1_LOGIN_LOAD:
			///SP1のボーナスページが開いたら
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.SP1_LOGIN_WAIT;
			}
			break;
		case STATE.SP1_LOGIN_WAIT:
			break;
		case STATE.SP1_LOGIN_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		case STATE.SP2_LOGIN_INIT:
			///SP2のボーナスページを開く
			OpenSP2LoginBonus();
			MyState = STATE.SP2_LOGIN_LOAD;
			break;
		case STATE.SP2_LOGIN_LOAD:
			///SP2のボーナスページが開いたら
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.SP2_LOGIN_WAIT;
			}
			break;
		case STATE.SP2_LOGIN_WAIT:
			break;
		case STATE.SP2_LOGIN_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		case STATE.SP3_LOGIN_INIT:
			///SP3のボーナスページを開く
			OpenSP3LoginBonus();
			MyState = STATE.SP3_LOGIN_LOAD;
			break;
		case STATE.SP3_LOGIN_LOAD:
			///SP3のボーナスページが開いたら
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.SP3_LOGIN_WAIT;
			}
			break;
		case STATE.SP3_LOGIN_WAIT:
			break;
		case STATE.SP3_LOGIN_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		case STATE.TOTAL_LOGIN_INIT:
			///トータルログインボーナスのボーナスページを開く
			OpenTotalLoginBonus();
			MyState = STATE.TOTAL_LOGIN_LOAD;
			break;
		// The total page also gets Opening once it is open, while the tutorial-break, comeback and
		// campaign pages do not.
		case STATE.TOTAL_LOGIN_LOAD:
			///トータルログインボーナスのボーナスページが開いたら
			if(MyBonusObject.GetComponent<TotalLoginBonusPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<TotalLoginBonusPrefab>().Opening();
				MyState = STATE.TOTAL_LOGIN_WAIT;
			}
			break;
		case STATE.TOTAL_LOGIN_WAIT:
			break;
		case STATE.TOTAL_LOGIN_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
			
		
		
		case STATE.LOGIN_INIT:
			///ログインボーナスページを開く
			OpenLoginBonus();
			MyState = STATE.LOGIN_LOAD;
			break;
		case STATE.LOGIN_LOAD:
			///ログインボーナスページが開いたら
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				//フェードイン
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.LOGIN_WAIT;
			}
			break;
		case STATE.LOGIN_WAIT:
			break;
		// After the daily page, TransState always goes to END.
		case STATE.LOGIN_END:
			//フェードが終わったら
			if(FadeManager.Instance.isEnd == true)
			{
				//このウインドウを破棄する
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		
		
		
		case STATE.END:
			// Checked every frame; until Manager.isBegan is true, the return action is held back
			// and MyState stays at END.
			if(Manager.isBegan)
			{
				//返すアクションがあるとき処理
				if(m_ReturnAction != null)
				{
					m_ReturnAction();
				}
				MyState = STATE.END_WAIT;
			}
			break;
		case STATE.END_WAIT:
			break;
		}
	}
	
	//破棄した時に使う
	protected override void _OnDestroy()
	{
		// Clears the prefab references and destroys any page still alive when the menu is
		// destroyed partway through the sequence.
		MyTutorialBreakBonusPrefab = null;
		MyComeBackBonusPrefab = null;
		MyCampaignBonusPrefab = null;
		MyTotalLoginBonusPrefab = null;
		MyLoginBonusPrefab = null;

		if(MyBonusObject != null)
		{
			Destroy(MyBonusObject);
		}
		MyBonusObject = null;
	}
}

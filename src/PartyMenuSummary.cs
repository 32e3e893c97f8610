/*
 * Drives the party summary screen that shares the main card list. Begin opens the list in summary
 * mode and picks a navigator or common voice, IsBeginEnd holds the opening transition until that
 * voice is loaded and then starts it, and End stops it if it is still playing. m_VoiceID,
 * m_isNaviVoice and m_CheckID carry the voice from Begin through IsBeginEnd to End. Selecting a
 * card hides the list and moves to its status screen, whose back action returns here.
 */
using UnityEngine;

public class PartyMenuSummary : MenuBaseSingleton<PartyMenuSummary>
{
	private TweenAlpha m_TweenAlpha;
    private CommonAudio.VOICE m_VoiceID;
    private bool m_isNaviVoice;

    /// <summary>
    /// Handle of the voice last started, or -1 when none; End uses it to stop playback and then
    /// resets it to -1.
    /// </summary>
    private int m_CheckID = -1;

    private bool m_SetCardList = true;
    public bool isSetCardList
    {
        set
        {
            m_SetCardList = value;
        }
        get
        {
            return m_SetCardList;
        }
    }

	public static PartyMenuSummary GetInstance(){
		return MenuBaseSingleton<PartyMenuSummary>.GetInstance("Prefabs/MyPage/Party/SummaryMenu");
	}

	protected override void Awake() {
		base.Awake();
        gameObject.SetActive(false);
	}

	public override void Initialize () {
    }
	
	public override void Begin () {
        gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Summary);
        BackGroundManager.SetBG(0);

        MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
        // One handler is passed for all three card list callbacks, so every kind of selection
        // leads to the same status screen.
        System.Action<long> cardListSelectAct = (long id) =>
            {
                MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
                MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(1, id, () =>
                {
                    MyPageTransControl.Instance.Back();
                }, null, 0));
            };

        // A random summary voice is picked only when the flag is already set and the voice scene
        // is not yet the unit list. Otherwise TITLE_CALL means no voice for IsBeginEnd, and the
        // flag is set for later entries.
        if (dataContainer.m_VoiceScene != GameConst.UNIT_LIST &&
            dataContainer.m_isPanelMissionTurtrial)
        {
            dataContainer.m_VoiceScene = GameConst.UNIT_LIST;
            // The int overload of Random.Range excludes its upper bound, hence the +1 so that
            // SUMMARY2 itself can be chosen.
            m_VoiceID = (CommonAudio.VOICE)Random.Range((int)CommonAudio.VOICE.SUMMARY1, (int)CommonAudio.VOICE.SUMMARY2+1);

            if (MyPageData.m_Navi != 0)
            {
                // With a navigator the voice must load first; m_isNaviVoice turns true only in the
                // load callback, which is what IsBeginEnd waits for.
                NaviChrAudio.LoadVoice((int)m_VoiceID, MyPageData.m_Navi, m_VoiceID, () => { m_isNaviVoice = true; });
            }
            else
            {
                m_isNaviVoice = true;
            }
        }
        else
        {
            m_VoiceID = CommonAudio.VOICE.TITLE_CALL;
            m_isNaviVoice = true;
            dataContainer.m_isPanelMissionTurtrial = true;
        }

        MenuStatusBar.GetInstance().DisableBar();
        MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;       //再設定する
        MainMenu.GetInstance().hasCardList.Set(CardList.MODE.SUMMARY, cardListSelectAct, cardListSelectAct, cardListSelectAct);
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.Summary, true);

        MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
    }
	public override bool IsBeginEnd () {
        if (m_isNaviVoice)
        {
            if (m_VoiceID != CommonAudio.VOICE.TITLE_CALL)
            {
                if (MyPageData.m_Navi != 0)
                {
                    // A new voice starts only when none was started before or the last one has
                    // finished, so repeated calls don't overlap.
                    if (m_CheckID == -1 || !NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID))
                    {
                        m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, m_VoiceID);
                    }
                }
                else
                {
                    if (m_CheckID == -1 || !CommonAudio.isPlayVOICE(m_CheckID))
                    {
                        m_CheckID = CommonAudio.PlayVOICE(m_VoiceID);
                    }
                }
            }

            // Clearing the flag makes the voice play once per Begin; later calls return false
            // again.
            m_isNaviVoice = false;

            return true;
        }

        return false;
	}
	
	public override void Terminate () {
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.Summary, false);
	}
	
	public override bool IsTerminateEnd () {
		return true;
	}
	
	public override void End () {

        if (MyPageData.m_Navi == 0)
        {
            if (m_CheckID != -1 &&
                CommonAudio.isPlayVOICE(m_CheckID))
            {
                CommonAudio.StopVOICE(m_CheckID);

                m_CheckID = -1;
            }
        }
        else
        {
            if (m_CheckID != -1 &&
                NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID))
            {
                NaviChrAudio.StopVOICE(MyPageData.m_Navi);

                m_CheckID = -1;
            }
        }

		gameObject.SetActive(false);
	}

	public override bool Prev () {
		if (PopupBase.PopupBaseTotal() > 0){
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}

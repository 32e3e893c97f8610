/*
 * Plays a two-part prologue as a per-frame state machine. It loads an asset bundle that lists two
 * prefabs, creates both under the main panel, plays the first, fades to the second, and then loads
 * the Tutorial or MyPage scene. A part ends when its animator's normalizedTime reaches 1. Each
 * part's MecanimEvent holds pending BGM and SE indices, which Update plays and then clears.
 * SetSkip jumps from a playing part to its end state. A load error opens a retry popup whose retry
 * path resets the flags so that loading starts over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrologueRoot : MonoBehaviour
{
    [SerializeField]
    private GameObject mMainPanel;
    [SerializeField]
    private AudioManager mAudioManager;
    [SerializeField]
    private GameObject mTutorialSkip;


    private GameObject mPr1Obj;
    private GameObject mPr2Obj;

    private Animator mPr1Animator;
    private Animator mPr2Animator;
    private MecanimEvent mPr1Event;
    private MecanimEvent mPr2Event;

    private bool mBundleErrorFlag = false;
    private bool mLoadFlag = false;

    /// <summary>
    /// States advance in the order declared: load, init, part one, part one fading out, part two,
    /// all done.
    /// </summary>
    enum ePROLOGUE_STATE
    {
        eLOAD_STATE = 0,
        eINIT_STATE,
        ePR1_STATE,
        ePR1_END,
        ePR2_STATE,
        eALL_END,
    };

    private AssetBundleObjects m_AssetBundleObjects;
    private int mAssetBundleID;
    private bool IsDebug;
    private ePROLOGUE_STATE mPrState;

	public void PressCall_Click(string code)
	{
		switch(code)
		{
		case "BtnPrologueSkip":
			SetSkip();
			break;
		}
	}

	/// <summary>
	/// Acts only while a part is playing; a skip during loading or during a fade does nothing. It
	/// starts the same fade-out that natural completion uses and moves to the matching end state,
	/// which waits for the fade before switching.
	/// </summary>
	public void SetSkip()
	{
	    if (mPrState == ePROLOGUE_STATE.ePR1_STATE)
	    {
	        FadeManager.Instance.FadeOut(0.4f);
	        if (mAudioManager.IsFadeBgm() == false)
	        {
	            mAudioManager.StopFadeBgm();
	        }
	        mPrState = ePROLOGUE_STATE.ePR1_END;
	        mAudioManager.PlaySe(0);
	    }
	    else if (mPrState == ePROLOGUE_STATE.ePR2_STATE)
	    {
	        FadeManager.Instance.FadeOut(0.4f);
	        if (mAudioManager.IsFadeBgm() == false)
	        {
				mAudioManager.StopFadeBgm();
	        }
	        mPrState = ePROLOGUE_STATE.eALL_END;
	        mAudioManager.PlaySe(0);
	    }
	}


    /// <summary>
    /// unity::Awake()overwrite
    /// </summary>
    void Awake()
    {
		Application.targetFrameRate = Global.DefaultFPS;

        //設定畫面からの遷移を防ぐためDataContainerの値で判断
        if (dataContainer.Connecting == false && IsDebug == false) {
			SceneManager.LoadScene ("Title");
		}

		mPrState = ePROLOGUE_STATE.eLOAD_STATE;

		mBundleErrorFlag = false;
		mLoadFlag = false;

        //create Tutorialoverlay

        mTutorialSkip.SetActive(true);

    }
    /// <summary>
    /// unity::Start() overwrite
    /// </summary>
    void Start()
    {
        FadeManager.Instance.Wait(true);

    }
    /// <summary>
    /// unity::Update() overwrite
    /// </summary>
    void Update()
    {
        switch (mPrState)
        {
            case ePROLOGUE_STATE.eLOAD_STATE:

                // While the error flag is set this state stays idle; only BundleParamReset,
                // reached through the retry button, clears the flag.
                if (mBundleErrorFlag == false)
                {
                    // The error check comes before the progress check, so a failed load shows the
                    // popup instead of being read as finished.
                    if (m_AssetBundleObjects != null && m_AssetBundleObjects.isError == true)
                    {
                        mBundleErrorFlag = true;
                        CreateErrorBundleWindow(BundleParamReset);
                        break;
                    }

                    // The first pass starts the load and keeps its handle; later frames poll that
                    // handle until isDone.
                    if (mLoadFlag == false)
                    {
						string assetName = "Prologue/PrList";
						mAssetBundleID = Global.assetBundleManager.Load(assetName, null);
                        m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
                        mLoadFlag = true;
                    }
                    else
                    {
                        if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone == true)
                        {
                            // The bundle's first asset must carry a GameObjectList; entry 0 is
                            // part one and entry 1 is part two.
                            GameObject objAsset = (GameObject)m_AssetBundleObjects.Object[0].asset;
                            GameObjectList prologueList = objAsset.GetComponent<GameObjectList>();

                            mPr1Obj = Instantiate(prologueList.ListData[0]);
                            mPr2Obj = Instantiate(prologueList.ListData[1]);

                            mPr1Obj.SetActive(true);
                            mPr2Obj.SetActive(true);

                            // Setting transform.parent keeps the world transform, so local scale
                            // and position are reset afterward to place both parts at the panel's
                            // origin.
                            mPr1Obj.transform.parent = mMainPanel.transform;
                            mPr2Obj.transform.parent = mMainPanel.transform;
                            mPr1Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            mPr1Obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                            mPr2Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            mPr2Obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                            mPr1Animator = mPr1Obj.GetComponent<Animator>();
                            mPr2Animator = mPr2Obj.GetComponent<Animator>();

                            mPr1Event = mPr1Obj.GetComponent<MecanimEvent>();
                            mPr2Event = mPr2Obj.GetComponent<MecanimEvent>();

							// Both parts are hidden once their components are cached; part one is
							// shown in eINIT_STATE and part two in ePR1_END.
							mPr1Obj.SetActive(false);
							mPr2Obj.SetActive(false);

                            // The bundle is unloaded and released once the instances exist; the
                            // instances stay in the scene after that.
                            m_AssetBundleObjects = null;

                            Global.assetBundleManager.Unload(mAssetBundleID);
                            mAssetBundleID = -1;
                            Global.assetBundleManager.Release();

                            Resources.UnloadUnusedAssets();

                            mLoadFlag = false;
                            mPrState = ePROLOGUE_STATE.eINIT_STATE;
                        }
                    }
                }

                break;
            // Runs for one frame: fades in, shows part one and starts looping BGM index 0.
            case ePROLOGUE_STATE.eINIT_STATE:
                FadeManager.Instance.FadeIn(0.4f);
                mPr1Obj.SetActive(true);
                mPrState = ePROLOGUE_STATE.ePR1_STATE;
                mAudioManager.PlayBgm(0);
                mAudioManager.SetLoopBgm(true);
                break;
            case ePROLOGUE_STATE.ePR1_STATE:
                Debug.Log(mPr1Event.GetEventBgm());
                // normalizedTime on layer 0 is 0.5 halfway through the current state and reaches
                // 1.0 when its first pass is done, which ends the part.
                if (mPr1Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    FadeManager.Instance.FadeOut(0.4f);
                    if (mAudioManager.IsFadeBgm() == false)
                    {
						mAudioManager.StopFadeBgm();
                    }
                    mPrState = ePROLOGUE_STATE.ePR1_END;
                }
                else
                {
                    //BGM
                    if (mPr1Event.GetEventBgm() > -1)
                    {
                        mAudioManager.PlayBgm(mPr1Event.GetEventBgm());
                        mAudioManager.SetLoopBgm(true);
                        mPr1Event.OffEventBgm();
                    }
                    else if (mPr1Event.GetEventBgm() == -2)
                    {
						mAudioManager.StopFadeBgm();
                        mPr1Event.OffEventBgm();
                    }

                    //SE
                    if (mPr1Event.GetEventSe() > -1)
                    {
                        mAudioManager.PlaySe(mPr1Event.GetEventSe());
                        mPr1Event.OffEventSe();
                    }
                }
                break;
            // The switch to part two waits for the fade-out to finish, so the swap is hidden
            // behind a dark screen.
            case ePROLOGUE_STATE.ePR1_END:
                if (FadeManager.Instance.isEnd)
                {
                    mPr1Obj.SetActive(false);
                    mPr2Obj.SetActive(true);
                    FadeManager.Instance.FadeIn(0.4f);
                    mPrState = ePROLOGUE_STATE.ePR2_STATE;
                }
                break;
            case ePROLOGUE_STATE.ePR2_STATE:
                if (mPr2Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    FadeManager.Instance.FadeOut(0.4f);
                    if (mAudioManager.IsFadeBgm() == false)
                    {
						mAudioManager.StopFadeBgm();
                    }

                    mPrState = ePROLOGUE_STATE.eALL_END;
                }
                else
                {
                    //BGM
                    if (mPr2Event.GetEventBgm() > -1)
                    {
                        mAudioManager.PlayBgm(mPr2Event.GetEventBgm());
                        mAudioManager.SetLoopBgm(true);
                        mPr2Event.OffEventBgm();
                    }
                    else if (mPr2Event.GetEventBgm() == -2)
                    {
						mAudioManager.StopFadeBgm();
                        mPr2Event.OffEventBgm();
                    }

                    //SE
                    if (mPr2Event.GetEventSe() > -1)
                    {
                        mAudioManager.PlaySe(mPr2Event.GetEventSe());
                        mPr2Event.OffEventSe();
                    }
                }
                break;
            // Waits for the last fade-out, then stops the music and hides both parts before
            // leaving the scene.
            case ePROLOGUE_STATE.eALL_END:
                if (FadeManager.Instance.isEnd)
                {
                    mAudioManager.StopBgm();
                    mPr1Obj.SetActive(false);
                    mPr2Obj.SetActive(false);

                    // If the tutorial phase is anything other than NONE, the Tutorial scene is
                    // next and the phase is saved as PROLOGUE_END; otherwise the player goes to
                    // MyPage.
                    if(Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.NONE)
                    {
                        SceneManager.LoadScene("Tutorial");
                        Global.Save_TutorialPhase(Global.TUTORIAL_STATE.PROLOGUE_END);
                    }
                    else
                    {
                        SceneManager.LoadScene("MyPage");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Declining the retry opens a second popup that leads to Title. Accepting closes the popup and
    /// calls _retry. The message includes the failure cause read from the current bundle handle.
    /// </summary>
    private void CreateErrorBundleWindow(System.Action _retry)
    {
        System.Action _goHome = () =>
        {
            System.Action _loadHome = () =>
            {
                SceneManager.LoadScene("Title");
            };

            new PopupMessage.Builder()
            .setText("タイトルへ戻ります。")
            .addButton(PopupButton.typeOk, (_popup) => { _popup.close(); _loadHome(); })
            .open();
        };

        string mes = "通信に失敗しました。" +
               Global.getErrorCauseString(m_AssetBundleObjects) +
               "\nリトライしますか？";

        new PopupMessage.Builder()
        .setText(mes)
        .addButton(PopupButton.typeNo, (x1) => { x1.close(); _goHome(); })
        .addButton(PopupButton.typeYes, (x1) => { x1.close(); _retry(); })
        .setErrorPop(true)
        .open();

    }

    /// <summary>
    /// Clears the error flag, the load flag and the handle, so the next Update in eLOAD_STATE
    /// starts a new Load.
    /// </summary>
    private void BundleParamReset()
    {
        mBundleErrorFlag = false;
        mLoadFlag = false;
        m_AssetBundleObjects = null;
        mAssetBundleID = -1;

        Global.assetBundleManager.Release();
    }
}

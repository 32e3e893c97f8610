/*
 * Plays the new raid boss appearance effect and then moves to the raid main menu. Initialize hides
 * the effect area and requests the raid boss config layout from the server. Begin starts a
 * coroutine that waits for the config, loads the effect and sound bundles, shows the effect on the
 * frontmost popup layer and plays the sound. Update then runs a small state machine: a tap, back,
 * or a 15-second timeout switches to TRANS, which restores the BGM, stops the sound, moves to
 * RaidMainMenu and destroys the effect.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class RaidBossPop : MenuBaseSingleton<RaidBossPop>
{
    /// <summary>
    /// Update acts on WAIT and TRANS; INIT and END do nothing.
    /// </summary>
    private enum STATE
    {
        INIT = 0,
        WAIT = 1,
        TRANS = 2,
        TRANS_WAIT = 3,
        END = 4
    }

    [SerializeField]
    private GameObject MyInAreaPopMovie;

    [SerializeField]
    private AssetBundleLoadObject MyPopMovieLoad;

    [SerializeField]
    private AssetBundleLoadSound MyPopSELoad;

    private STATE MyState;

    private RaidBossConfigContainer MyRaidBossConfigContainer;

    private bool MyConfigLoaded;

    private bool MyBeginEnd;

    /// <summary>
    /// A real-time deadline 15 seconds after the effect starts; realtimeSinceStartup ignores time
    /// scale.
    /// </summary>
    private float MyTimeOut;

    public bool isPopMovieLoaded => MyPopMovieLoad.isLoadDone && MyPopSELoad.isLoadDone;

    public static RaidBossPop GetInstance()
    {
        return MenuBaseSingleton<RaidBossPop>.GetInstance("Prefabs/MyPage/Raid/RaidBossPop");
    }

    /// <summary>
    /// Only the PopMovie code counts, and only once the effect is showing.
    /// </summary>
    public void PressCall_Click(string code)
    {
        if (code == "PopMovie" && MyBeginEnd)
        {
            MyState = STATE.TRANS;
        }
    }

    private void GetRaidBossConfig()
    {
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Raid/RaidBossConfig.txt", delegate(CalreTo.LordeNo.GetLayoutXmlResponse res)
        {
            // A non-zero Rescode yields an empty config, so the default paths get used; on success
            // the first element of the JSON list is taken. Request errors retry this method.
            MyRaidBossConfigContainer = (res.Rescode != 0) ? new RaidBossConfigContainer() : LitJson.JsonMapper.ToObject<System.Collections.Generic.List<RaidBossConfigContainer>>(res.XmlData).First();
            MyConfigLoaded = true;
        }, PopupError.GetHandler(GetRaidBossConfig), null, null));
    }

    private IEnumerator _Loading()
    {
        // Begin can come before the config's answer (the quest menu opens this page while it opens its own): it waits.
        while (!MyConfigLoaded)
        {
            yield return null;
        }
        // Empty paths fall back to the default bundle paths, which are written back into the
        // config.
        if (string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathPopMovie))
        {
            MyRaidBossConfigContainer.AssetPathPopMovie = "Event/Raid/EntryNewRaidBossEffect";
        }
        MyPopMovieLoad.Load(MyRaidBossConfigContainer.AssetPathPopMovie, null, false);
        if (string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathPopSE))
        {
            MyRaidBossConfigContainer.AssetPathPopSE = "Event/Raid/EntryNewRaidBossSE";
        }
        MyPopSELoad.Load(MyRaidBossConfigContainer.AssetPathPopSE, null, true);
        do
        {
            yield return null;
        }
        while (!isPopMovieLoaded);
        // Moving the effect under the frontmost popup root shows it above other pages, at its
        // origin.
        MyInAreaPopMovie.transform.parent = FrontmostCamera.instance.popupRoot;
        MyInAreaPopMovie.transform.localPosition = Vector3.zero;
        MyInAreaPopMovie.SetActive(value: true);
        CommonAudio.Manager.PauseBgm();
        MyPopSELoad.Play();
        MyBeginEnd = true;
        MyState = STATE.WAIT;
        MyTimeOut = Time.realtimeSinceStartup + 15f;
    }

    public override void Initialize()
    {
        MyConfigLoaded = false;
        MyBeginEnd = false;
        MyInAreaPopMovie.SetActive(value: false);
        GetRaidBossConfig();
    }

    /// <summary>
    /// Also false once initialization has been canceled.
    /// </summary>
    public override bool IsInitializeEnd()
    {
        return !IsInitializeCancel() && MyConfigLoaded && base.IsInitializeEnd();
    }

    public override void Begin()
    {
        StartCoroutine(_Loading());
    }

    public override bool IsBeginEnd()
    {
        return MyBeginEnd && base.IsBeginEnd();
    }

    public override void End()
    {
        base.End();
        StopCoroutine(_Loading());
        Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Refused while any popup is open. Before the effect shows, back is accepted but leaves the
    /// state unchanged.
    /// </summary>
    public override bool Prev()
    {
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return false;
        }
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        if (MyBeginEnd)
        {
            MyState = STATE.TRANS;
        }
        return true;
    }

    private void Update()
    {
        switch (MyState)
        {
            case STATE.INIT:
                break;
            case STATE.WAIT:
                if (Time.realtimeSinceStartup > MyTimeOut && MyBeginEnd)
                {
                    MyState = STATE.TRANS;
                }
                break;
            // TRANS runs only once, because it sets END before the next frame.
            case STATE.TRANS:
                CommonAudio.Manager.StartBgm();
                MyPopSELoad.Stop();
                MyPageTransControl.Instance.Trans("RaidMainMenu", true);
                Object.Destroy(MyInAreaPopMovie);
                MyState = STATE.END;
                break;
            case STATE.END:
                break;
        }
    }
}

/*
 * Runs the first asset download as a per-frame state machine. OPEN fades in and requests the URL
 * list, whose callback moves LOAD to START; START waits for the loading atlas, then starts the
 * Loading coroutine, which adds one AssetBundleLoadOnly per URL to a shared linked list that WAIT
 * polls. A load error sets PAUSE until the retry window's callback returns to WAIT. Once the
 * success count reaches the URL count, END loads the tutorial scene and TRANS activates it after
 * the fade-out.
 */
using LitJson.CalreTo;
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Collections;
using System.Collections.Generic;

/**
* 初回のダウンロードをさせる
*/
public class FirstDownloadRoot : MonoBehaviour
{
    private enum STATE
    {
        OPEN,
        LOAD,
        START,
        WAIT,
        PAUSE,
        END,
        TRANS
    }

    [SerializeField]
    private CharacterIntroduce      MyCharacterIntroduce         = null;
    [SerializeField]
    private DownloadManager         MyDownloadManager            = null;
    [SerializeField]
    private AssetBundleLoadAtlas    MyAssetBundleLoadAtlas       = null;
    [SerializeField]
    private AssetBundleLoadObject   MyAssetBundleLoadObject          = null;

    /// <summary>
    /// Holds loaders still running or failed; WAIT removes each one that ends without error.
    /// </summary>
    private LinkedList<AssetBundleLoadOnly> MyAssetBundleLoadOnlyList = new LinkedList<AssetBundleLoadOnly>();

    private List<UrlContainer>  MyUrlContainerList  = null;
    /// <summary>
    /// Counts successful loads; WAIT compares it with MyUrlContainerList.Count to decide END.
    /// </summary>
    private int                 MyLoadingCount      = 0;
    private STATE               MyState             = STATE.OPEN;
    /// <summary>
    /// -1 means no voice has been played yet.
    /// </summary>
    private int                 MyPlayingVoiceNo    = -1;

    /*---------------------------------------
     * 非公開メソッド
     ----------------------------------------*/
    /// <summary>
    /// 初回ダウンロードのURLリストを取得する
    /// </summary>
    private void _GetFirstDownloadUrlList()
    {
        // ManagerからAPIを実行する
        dataContainer.Cm.setTask(
            dataContainer.Con.GetFirstDownloadUrlList(
                dataContainer.ClientVer,
                dataContainer.ResourceVer,
                dataContainer.Devicetype,
                (CalreTo.LordeNo.GetFirstDownloadUrlListResponse res) =>
                {
                    dataContainer.Cm.finish();
                    MyUrlContainerList = res.UrlList;
                    MyState = STATE.START;
                },
                PopupError.GetHandler(_GetFirstDownloadUrlList)
            )
        );
    }

    private IEnumerator Loading()
    {
        foreach(UrlContainer container in MyUrlContainerList)
        {
            AssetBundleLoadOnly loader = gameObject.AddComponent<AssetBundleLoadOnly>();
            loader.Load(container.url, CreateErrorAssetBundleWindow);
            MyAssetBundleLoadOnlyList.AddLast(loader);
            // Holds off the next loader while the manager's hasLoadList is at or above
            // MyAssetBundleLoadLimit, or while an error has paused the download.
            while(Global.assetBundleManager.hasLoadList >= Global.assetBundleManager.MyAssetBundleLoadLimit || MyState == STATE.PAUSE)
            {
                yield return null;
            }
        }
    }

    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        // PAUSE has no case in Update, so list polling and voice taps stop until the retry
        // window's callback sets WAIT.
        MyState = STATE.PAUSE;
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.TITLE, () => 
        {
            MyState = STATE.WAIT;
        });
    }

    private bool GetTouchDown(int no)
    {
        // Checking touchCount first keeps GetTouch from being called with an index that has no
        // touch.
        if (Input.touchCount > no)
        {
            return (Input.GetTouch(no).phase == TouchPhase.Began) ? true : false;
        }
        else
        {
            return false;
        }
    }

    /*---------------------------------------
     * MonoBehaviourメソッド
     ----------------------------------------*/
    void Awake()
    {
        // -1 leaves the frame rate at the platform default.
        Application.targetFrameRate = -1;

        if (!dataContainer.Connecting)
        {
            // 通信終了フラグが立ってないならタイトルに戻す
            SceneManager.LoadScene("Title");
        }

        // This still runs after the title scene is requested, because LoadScene does not end
        // Awake.
        MyCharacterIntroduce.gameObject.SetActive(false);
    }


    void Start()
    {
        // Loading情報（アトラス、画像）のロード
        MyAssetBundleLoadAtlas.Load("Loading/Loading");
        MyAssetBundleLoadObject.Load("Loading/Loading_bg");
        MyState = STATE.OPEN;
    }

    void Update()
    {
        dataContainer.Cm.update();

        switch (MyState)
        {
            case STATE.OPEN:
                FadeManager.Instance.FadeIn(0.4f);
                _GetFirstDownloadUrlList();     // URLリストを取りに行く
                MyState = STATE.LOAD;
                break;

            case STATE.LOAD:
                // 通信
                break;

            case STATE.START:
                // アトラスの読み込みが終わったら
                if (MyAssetBundleLoadAtlas.isEnd)
                {
                    MyCharacterIntroduce.gameObject.SetActive(true);
                    // The bar's total is the URL count, and progress starts from MyLoadingCount,
                    // still 0 here.
                    MyDownloadManager.MaxValue(MyUrlContainerList.Count);
                    MyDownloadManager.NowValue(MyLoadingCount);
                    // StartCoroutine runs Loading up to its first yield, so the first loader is
                    // already listed before WAIT polls.
                    StartCoroutine(Loading());
                    MyState = STATE.WAIT;
                }
                break;

            case STATE.WAIT:
                LinkedListNode<AssetBundleLoadOnly> node = MyAssetBundleLoadOnlyList.First;

                // 終わったリストを確認
                if(node == null)
                {
                    // An empty list, as with no URLs, ends the download.
                    MyState = STATE.END;
                }else
                {
                    // 終了確認え終わったら消去する
                    do
                    {
                        // Next is read before Remove, because a removed node's Next is null and
                        // the walk would stop.
                        LinkedListNode<AssetBundleLoadOnly> next = node.Next;
                        // Failed loaders are left in the list; only loads that end without error
                        // advance the count.
                        if(node.Value.isEnd && !node.Value.isError)
                        {
                            MyDownloadManager.NowValue(++MyLoadingCount);
                            Destroy(node.Value);
                            MyAssetBundleLoadOnlyList.Remove(node);
                        }
                        node = next;
                    }while(node != null);

                    // 終わったならEND
                    if (MyLoadingCount >= MyUrlContainerList.Count)
                    {
                        // E.g. with 10 URLs, the tenth successful removal raises the count to 10
                        // and ends the download.
                        MyState = STATE.END;
                    }

                    // ボイス
                    if (GetTouchDown(0))
                    {
                        if (MyPlayingVoiceNo == -1 || !CommonAudio.isPlayVOICE(MyPlayingVoiceNo))
                        {
                            // Range with int bounds excludes the maximum, so the voice id is 30,
                            // 31 or 32.
                            CommonAudio.VOICE voice = (CommonAudio.VOICE)UnityEngine.Random.Range(30, 33);
                            Debug.Log("voice id :" + voice);
                            MyPlayingVoiceNo = CommonAudio.PlayVOICE(voice);
                        }
                    }
                }
                break;

            case STATE.END:
                {
                    // The tutorial scene loads here but is only activated in TRANS, after the
                    // fade-out.
                    SceneController.LoadSceneAsync("Tutorial", false);
                    // チュートリアルの進行度をセーブ
                    Global.Save_TutorialPhase(Global.TUTORIAL_STATE.FIRST_DL_END);
                    FadeManager.Instance.FadeOut(0.4f);
                    MyState = STATE.TRANS;
                }
                break;

            case STATE.TRANS:
                if (FadeManager.Instance.isEnd)
                {
                    Global.assetBundleManager.Release();
                    SceneController.SetActivation(true);
                }
                break;
        }
    }
}

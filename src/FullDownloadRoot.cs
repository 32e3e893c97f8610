/*
 * Drives a full-download screen as a per-frame state machine. OPEN fades in and may first load
 * three navi voice clips, then requests the URL list. The server callback records each bundle's
 * CRC, sets the progress totals and starts the Loading coroutine, which adds one loader per URL
 * while staying within the manager's concurrent-load limit. In WAIT, Update sweeps finished
 * loaders into the progress count until every URL is counted; END starts loading MyPage and TRANS
 * activates it once the fade ends. A load error sets PAUSE, which halts both the sweep and the
 * coroutine until the retry window returns to WAIT.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フルダウンロード画面のターム処理
/// </summary>
public class FullDownloadRoot : MonoBehaviour
{
	/// <summary>
	/// CSによるステート管理
	/// </summary>
	private enum STATE
	{
		/// <summary>
		/// OPEN runs once; CONNECT idles until the URL list arrives; WAIT tracks downloads; PAUSE
		/// holds during a retry window; STOP waits before leaving; END and TRANS handle the scene
		/// change.
		/// </summary>
		OPEN = 0,
		CONNECT,
		WAIT,
		PAUSE,
		STOP,
		END,
		TRANS
	}
	private STATE MyState = STATE.OPEN;
	/// <summary>
	/// Progress display: it gets the file total from the URL list and the finished count after each
	/// file.
	/// </summary>
	[SerializeField] private DLManager MyDLManager;

	/// <summary>
	/// バックキー処理
	/// </summary>
	private enum BACKKEY_ACTION
	{
		NONE = 0,
		EXIT,
	}
	/// <summary>
	/// Starts as NONE, so the back key does nothing until OPEN sets EXIT; END resets it.
	/// </summary>
	private BACKKEY_ACTION MyBackKeyAction = BACKKEY_ACTION.NONE;

	/// <summary>
	/// ロード中のアセットバンドルのリスト
	/// </summary>
	private LinkedList<AssetBundleLoadOnly> MyAssetBundleLoadOnlyList = new LinkedList<AssetBundleLoadOnly>();

	/// <summary>
	/// 終了時間の保存
	/// </summary>
	private float MyExitTime;

	[SerializeField]
	private AudioManager m_Audio;
	[SerializeField]
	private OnClickCallAction m_Screen;
	[SerializeField]
	private OnClickCallAction m_Cancel;
	private AssetBundleObjects m_NaviVoiceObject;
	private int m_AssetBundleID;
	/// <summary>
	/// -1 means no voice has been started from a screen tap yet; otherwise it holds the handle from
	/// the play call, which is checked so voices do not overlap.
	/// </summary>
	private int MyPlayingVoiceNo = -1;
	private int m_VoiceID = -1;

	/// <summary>
	/// 毎インスタンスがアクティブになったときに実行
	/// </summary>
	private void Awake()
	{
		// アセットバンドルのロードを妨げないため
		LoadingIcon.Instance.OFF();

		// この処理が動くときは、最低でも、Nubool, Versionは取得できていること
		// もし取得できていない場合は、タイトル画面へ強制ジャンプ
		if(!dataContainer.Connecting)
		{
			// LoadScene does not take effect immediately, so the rest of Awake still runs after
			// it.
			SceneManager.LoadScene("Title");
		}

		Global.assetBundleManager.CacheRelease();
	}
	
	/// <summary>
	/// 初回フレーム前に実行
	/// </summary>
	private void Start()
	{
		// FPS値の設定
		Application.targetFrameRate = -1;

		// 初期ステートの設定
		MyState = STATE.OPEN;

		// バックキー処理
		MyBackKeyAction = BACKKEY_ACTION.NONE;
	}
	
	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	private void Update()
	{
		// Ticks the connection manager that owns the URL-list task queued by _GetDownloadUrlList,
		// in every state.
		dataContainer.Cm.update();

		switch(MyState)
		{
		case STATE.OPEN:
			
			// Fade In
			FadeManager.Instance.FadeIn(0.4f);

			// With a navi set, the coroutine loads its voices first and only then calls
			// _GetDownloadUrlList, so the state stays CONNECT meanwhile.
			if (MyPageData.m_Navi != 0)
            {
				StartCoroutine(NaviVoiceload());
            }
            else
            {
				// 先にリストを取ってしまうと、DLに時間がかかる人が大継続しはじめて、
				// そのあと、途中再開とかしたら、404になって次に進めなくなる。
				_GetDownloadUrlList();
			}

			// 「キャンセルする」処理
			m_Cancel.m_Action = () => {
				// Cancel only works while downloading. STOP then waits 3 seconds of real time,
				// unaffected by time scale, before END; Loading stops queuing at its next STOP
				// check.
				if(MyState == STATE.WAIT)
				{
					// SEの再生
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
	
					// ステートの変更
					MyState = STATE.STOP;
	
					MyExitTime = Time.realtimeSinceStartup + 3.0f;
				}
			};

			m_Screen.m_Action = () =>
			{
				// With no navi set, a tap plays common voice 30, 31 or 32 (integer Random.Range
				// excludes the maximum) unless the last one is still playing. Every other case,
				// including a navi-less tap while that voice plays, goes to this screen's audio
				// manager.
				if ((MyPageData.m_Navi == 0) && (MyPlayingVoiceNo == -1 || !CommonAudio.isPlayVOICE(MyPlayingVoiceNo)))
                {
					if(MyPageData.m_Navi == 0)
					{
						// ボイスの再生(はい / ハンターどうしたい？)
						var id = (CommonAudio.VOICE)Random.Range(30, 33);
						MyPlayingVoiceNo = CommonAudio.PlayVOICE(id);
					}
				}
				else
				{
					if (MyPlayingVoiceNo == -1 || !m_Audio.IsPlayVoice(MyPlayingVoiceNo))
					{
						// Random.Range(0, 3) yields 0, 1 or 2, the three slots NaviVoiceload
						// fills; a slot left null by a failed load makes the tap silent.
						m_VoiceID = Random.Range(0, 2 + 1);
						if (m_Audio.mVoiceClip[m_VoiceID] != null)
						{
							MyPlayingVoiceNo = m_Audio.PlayVoice(m_VoiceID);
						}
					}
				}
			};

			// ステートの変更
			MyState = STATE.CONNECT;
			// The back key now maps to the same cancel path, which only acts in WAIT.
			MyBackKeyAction = BACKKEY_ACTION.EXIT;
			break;
			
		case STATE.CONNECT:

			break;

		case STATE.WAIT:
			// Walks the list with next saved before any removal, so removing the current node does
			// not break the walk. Only loaders that ended without error are counted, destroyed and
			// removed; failed ones stay in the list.
			if(MyAssetBundleLoadOnlyList.First != null)
			{
				LinkedListNode<AssetBundleLoadOnly> node = MyAssetBundleLoadOnlyList.First;
				LinkedListNode<AssetBundleLoadOnly> next;
				do
				{
					next = node.Next;
					if(node.Value.isEnd && !node.Value.isError)
					{
						MyDLManager.SetNowFile(++MyLoadingCount);
						MyDLManager.SetLoadPercent();
						Destroy(node.Value);
						MyAssetBundleLoadOnlyList.Remove(node);
					}
					node = next;
				}while(node != null);
			}

			// The count includes URLs skipped in Loading. For example, 10 URLs with 2 skipped
			// reach END after 8 downloads, and an empty list reaches END on the first WAIT frame.
			if(MyLoadingCount >= MyUrlContainers.Length)
			{
				MyState = STATE.END;
			}

			// バックキー処理
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				BackKeyAction();
			}

			break;
		
		case STATE.STOP:
			// Compares real time against the deadline set by cancel or the back key.
			if(MyExitTime <= Time.realtimeSinceStartup)
			{
				MyState = STATE.END;
			}
			break;
			
		case STATE.END:

			// シーンのロード
			SceneController.LoadSceneAsync("MyPage", false);

			// Fade Out
			FadeManager.Instance.FadeOut(0.4f);

			// ステートの変更
			MyState = STATE.TRANS;

			// バックキー処理
			MyBackKeyAction = BACKKEY_ACTION.NONE;
			break;
		
		// Runs every frame after END; once the fade has ended it releases bundles and lets the
		// loaded scene activate.
		case STATE.TRANS:

			// シーン遷移終了待ち
			if(FadeManager.Instance.isEnd)
			{
				// アセットバンドルの開放
				Global.assetBundleManager.Release();

				// シーン遷移終了
				SceneController.SetActivation(true);
			}
			break;
		
		default:
			break;
		
		}
		
	}

	/// <summary>
	/// バックキー処理
	/// </summary>
	private void BackKeyAction()
	{
		// Same cancel as the button set in OPEN: it has an effect only in WAIT.
		switch(MyBackKeyAction)
		{
		case BACKKEY_ACTION.NONE:
			// 何もしない
			break;
			
		case BACKKEY_ACTION.EXIT:
			if(MyState == STATE.WAIT)
			{
				// SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				
				// ステートの変更
				MyState = STATE.STOP;
				
				MyExitTime = Time.realtimeSinceStartup + 3.0f;
			}
			break;
		}
	}

	#region SERVER_ACCESS

	/// <summary>
	/// ダウンロードURLリストの取得
	/// </summary>
	private void _GetDownloadUrlList()
	{
		// Queues the request with the connection manager. The error handler is built from this
		// same method, and the success callback fills the CRC table, the progress display and the
		// state.
		dataContainer.Cm.setTask(dataContainer.Con.GetDownloadUrlListEx(dataContainer.ClientVer, dataContainer.ResourceVer, dataContainer.Devicetype, (res) => {

			dataContainer.Cm.finish();

			// The table is rebuilt on each successful response, mapping each URL to its CRC parsed
			// as an unsigned integer; uint.Parse throws on a non-numeric CRC.
			AssetBundleData.BundleHashTbl.Clear();
			foreach (var item in res.UrlList)
			{
				AssetBundleData.BundleHashTbl.Add(item.url, uint.Parse(item.crc));
			}

			// アクセスの結果を取得
			MyUrlContainers = res.UrlList.ToArray();
			
			// マックスファイル数の更新
			MyDLManager.SetMaxFile(MyUrlContainers.Length);
			
			// ロード数の更新
			MyDLManager.SetNowFile(MyLoadingCount);

			// StartCoroutine runs Loading up to its first yield right here, so several loaders may
			// be queued before the state becomes WAIT.
			StartCoroutine(Loading());

			// ステートの変更
			MyState = STATE.WAIT;

		}, PopupError.GetHandler(_GetDownloadUrlList), null, null));
	}

#endregion

	/// <summary>
	/// URLのリスト
	/// </summary>
	private LitJson.CalreTo.UrlContainer[] MyUrlContainers;
	
	/// <summary>
	/// ロードが終わったコンテナの数
	/// </summary>
	private int MyLoadingCount = 0;
	
	/// <summary>
	/// ロード順制御
	/// </summary>
	/// <returns>The load queue.</returns>
	private IEnumerator Loading()
	{
		// アクセスが無事に終わった場合は、URLのリストだけもらっているので、実体をロードする
		foreach(var container in MyUrlContainers)
		{
			// Only one variant of the enemy bundles is fetched. With the cut-effect flag set, URLs
			// containing "Enemy/Enemy" are skipped; otherwise those containing "Enemy_s/Enemy"
			// are. Each skip still counts as loaded so the WAIT total can be reached.
			if (MyPageData.m_CutEffect)
			{
				if (container.url.IndexOf("Enemy/Enemy") != -1)
				{
					++MyLoadingCount;
					continue;
				}
			}
			else
			{
				if (container.url.IndexOf("Enemy_s/Enemy") != -1)
				{
					++MyLoadingCount;
					continue;
				}
			}

			// Each URL gets its own loader component on this object, with
			// CreateErrorAssetBundleWindow as its error callback; the WAIT sweep destroys the
			// loader once it has finished.
			AssetBundleLoadOnly loader = this.gameObject.AddComponent<AssetBundleLoadOnly>();
			
			loader.Load(container.url, CreateErrorAssetBundleWindow, false);
			MyAssetBundleLoadOnlyList.AddLast(loader);

			// A STOP seen here ends the coroutine and goes straight to END without waiting out the
			// 3-second delay.
			if(MyState == STATE.STOP)
			{
				MyState = STATE.END;
				yield break;
			}
			
			// Yields while the manager's active load count is at its limit or a retry window has
			// paused downloading.
			while(Global.assetBundleManager.hasLoadList >= Global.assetBundleManager.MyAssetBundleLoadLimit || MyState == STATE.PAUSE)
			{
				// 同時ロード数を超えていた場合は、空くのを待つ
				yield return null;
			}
		}
	}


	/// <summary>
	/// エラーウィンドウの作成
	/// </summary>
	/// <param name="assetBundleLoad">Asset bundle load.</param>
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		// ステートの変更
		MyState = FullDownloadRoot.STATE.PAUSE;

		// リトライ用リストへの追加
		Global.assetBundleManager.AddRetryList(assetBundleLoad);

		// エラーウィンドウの生成
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {

			// ステートの変更
			MyState = FullDownloadRoot.STATE.WAIT;
		});
	}

	#region Nabi Voice

	/// <summary>
	/// ナビボイス取得
	/// </summary>
	/// <returns></returns>
	private IEnumerator NaviVoiceload()
    {
		// アセットバンドルのロード
		LoadBundle(GameConst.GetNaviVoicePath(MyPageData.m_Navi, CommonAudio.VOICE.DOWN_LOAD_1));

		// アセットバンドルのロード待ち
		while (!m_NaviVoiceObject.isDone)
		{
			// On error the wait stops, and the bundle object is not read below.
			if (m_NaviVoiceObject.isError)
			{
				break;
			}

			yield return null;
		}

		// On success, the first asset is a GameObject whose AudioSource clip fills slot 0. On
		// error, the slot keeps its previous value and the object is overwritten by the next
		// LoadBundle.
		if (m_NaviVoiceObject != null && !m_NaviVoiceObject.isError)
		{
			var gameobject = (GameObject)m_NaviVoiceObject.Object[0].asset;
			m_Audio.mVoiceClip[0] = gameobject.GetComponent<AudioSource>().clip;

			// Drops the reference to the finished bundle before the next load.
			m_AssetBundleID = -1;
			m_NaviVoiceObject = null;
		}

		// アセットバンドルのロード
		LoadBundle(GameConst.GetNaviVoicePath(MyPageData.m_Navi, CommonAudio.VOICE.DOWN_LOAD_2));

		// アセットバンドルのロード待ち
		while (!m_NaviVoiceObject.isDone)
		{
			if (m_NaviVoiceObject.isError)
			{
				break;
			}

			yield return null;
		}

		if (m_NaviVoiceObject != null && !m_NaviVoiceObject.isError)
		{
			var gameobject = (GameObject)m_NaviVoiceObject.Object[0].asset;
			m_Audio.mVoiceClip[1] = gameobject.GetComponent<AudioSource>().clip;

			m_AssetBundleID = -1;
			m_NaviVoiceObject = null;
		}

		// アセットバンドルのロード
		LoadBundle(GameConst.GetNaviVoicePath(MyPageData.m_Navi, CommonAudio.VOICE.DOWN_LOAD_3));

		// アセットバンドルのロード待ち
		while (!m_NaviVoiceObject.isDone)
		{
			if (m_NaviVoiceObject.isError)
			{
				break;
			}

			yield return null;
		}

		// Slot 2 is the last. Afterwards the voice volume is applied and the URL list is
		// requested, whether or not any clip loaded.
		if (m_NaviVoiceObject != null && !m_NaviVoiceObject.isError)
		{
			var gameobject = (GameObject)m_NaviVoiceObject.Object[0].asset;
			m_Audio.mVoiceClip[2] = gameobject.GetComponent<AudioSource>().clip;

			m_AssetBundleID = -1;
			m_NaviVoiceObject = null;
		}

		// ボイスボリューム設定
		m_Audio.SetVoiceVolume(MyPageData.m_VoiceVolume);

		// 先にリストを取ってしまうと、DLに時間がかかる人が大継続しはじめて、
		// そのあと、途中再開とかしたら、404になって次に進めなくなる。
		_GetDownloadUrlList();
	}

	/// <summary>
	/// アセットバンドルのロード
	/// </summary>
	/// <param name="path"></param>
	private void LoadBundle(string path)
	{
		// アセットバンドルのロード
		m_AssetBundleID = Global.assetBundleManager.Load(path, null, true, false);

		// ロード中のオブジェクトの取得
		m_NaviVoiceObject = Global.assetBundleManager.Get(m_AssetBundleID);
	}

	#endregion

	/// <summary>
	/// True only on the frame the touch at index no began; false when fewer than no+1 touches
	/// exist.
	/// </summary>
	private bool GetTouchDown(int no)
	{
		if(Input.touchCount > no && Input.GetTouch(no).phase == TouchPhase.Began)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}

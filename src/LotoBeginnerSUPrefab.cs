/*
 * Drives a beginner step-up gacha screen. StartUp stores the single and ten-pull gacha IDs, hides
 * the content object and runs _Load, which moves MyState through CONNECT, GET, LOAD and WAIT.
 * Along the way it fetches step-up info, then layout data, then waits for the atlas, background
 * and per-step images, and shows or hides the per-step objects by MyBeforeContainer.step. Button
 * handlers act only once MyState is WAIT. Separately, Start picks a user limit record and
 * LimitTimeUpdate shows its remaining time each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using CalreTo.LordeNo;
using System.Linq;

public class LotoBeginnerSUPrefab : MonoBehaviour
{
	/// <summary>
	/// True only when both the atlas loader and the background loader report isEnd.
	/// </summary>
	public bool isAssetLoad { get { return MyStepUpAtlasLoad.isEnd && MyStepUpBGLoad.isEnd; } }

	public bool isWait { get { return MyState == STATE.WAIT; } }

	[SerializeField]
	private GameObject MyHideObject;

	[SerializeField]
	private LoaderManager MyLoaderManager;

	[SerializeField]
	private AssetBundleLoadAtlas MyStepUpAtlasLoad;

	[SerializeField]
	private AssetBundleLoadObject MyStepUpBGLoad;

	[SerializeField]
	private UILabel[] MyUILabels;

	[SerializeField]
	private AssetBundleLoadObject[] MyStage1StepOnLoads;

	[SerializeField]
	private GameObject[] MyStage1StepOffObjects;

	[SerializeField]
	private GameObject[] MyGacha10UseValueObjects;

	[SerializeField]
	private GameObject MyGacha10MessageFrameObjects;

	[SerializeField]
	private GameObject[] MyGacha10MessageObjects;

	[SerializeField]
	private UILabel MyLimitLabel;

	/// <summary>
	/// Layout entry matching My1GachaID, or the KeyID -1 entry when none matches; it supplies
	/// HelpURL.
	/// </summary>
	private BeginnerSUGachaInfoContainer MyBegionnerSUGachaInfoContainer;

	private STATE MyState;
	private int My1GachaID;
	private int My10GachaID;
	private GameObject MyWebViewObject;
	/// <summary>
	/// First step-up entry from GetStepUp; its step value selects which per-step object is shown.
	/// </summary>
	private LitJson.CalreTo.StepUpGachaContainer MyBeforeContainer;
	private LitJson.CalreTo.StepUpGachaContainer MyAfterContainer;
	private UserLimitData m_UserLimitData;

	/// <summary>
	/// _Load moves through these states in this order, and its polling loops rely on each network
	/// callback moving the state forward.
	/// </summary>
	public enum STATE
	{
		STARTUP,
		CONNECT,
		GET,
		LOAD,
		WAIT,
	}

	public void StartUp(int gacha1, int gacha10)
	{
		My1GachaID = gacha1;
		My10GachaID = gacha10;

		Global.SetActiveCompletion(MyHideObject, false);

		// The coroutine runs on MainMenu, so it does not depend on this object's active state.
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	public void PressCall_Click(string code)
	{
		switch (code)
		{
			case "BeginnerSU10Button":
				{
					if (MyState == STATE.WAIT)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

						// Array.Find returns null when no entry has My10GachaID.
						var summon10 = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == My10GachaID);
						// The first callback runs the gacha with amount 1. The second moves to
						// ShopMenu.
						LotoMenu.GetInstance().ClickGachaButton(summon10, () => RunGacha(summon10, 1), () => MyPageTransControl.Instance.Trans("ShopMenu", null));
					}
				}
				break;

			case "UnitListButton":
				{
					if (MyState == STATE.WAIT)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MyPageTransControl.Instance.Trans("LotoProductListMenuID", My1GachaID);
					}
				}
				break;

			case "HelpWebViewButton":
				{
					PressCall_ClickWebView(MyBegionnerSUGachaInfoContainer.HelpURL);
				}
				break;
		}
	}

	public void PressCall_ClickWebView(string url)
	{
		if (MyState == STATE.WAIT)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// A registered local help page opens with a key built from the single gacha ID, e.g.
			// My1GachaID 101 gives "BeginnerSULoto101". Otherwise a web view opens.
			if (HelpPagePopup.isHelpPage("BeginnerSULoto"))
			{
				var component = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();

				component.Open(HelpPagePopup.GetHelpPageFile("BeginnerSULoto"), string.Format("BeginnerSULoto{0}", this.My1GachaID));
			}
			else
			{
				MyWebViewObject = Global.CreateWebViewObject();
				// URLs starting with "http" are used as-is, and others are appended to
				// dataContainer.InfoURL. Closing clears MyWebViewObject. A tapped link closes the
				// popup only when ChangeMenu returns true. The close button is 90% of screen
				// width, e.g. 1080 gives 972.
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState().
						Set("詳細", (url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url)), () => MyWebViewObject = null).
						SetReceiver((string link) =>
						{
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

							if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()))
							{
								MyWebViewObject.GetComponent<WebViewPopup>().Close();
							}
						}).
						SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
				);
			}
		}
	}

	public void _ReturnAction()
	{
		MyPageTransControl.Instance.Back();
	}

	public void _ReturnActionGachaListRenew()
	{
		MyPageTransControl.Instance.Back();
	}

	private void GetBeginnerSU()
	{
		LoadingIcon.Instance.ON(null);

		// A non-zero Rescode shows an error but still sets GET, so _Load continues. The failure
		// handler calls GetBeginnerSU again, leaving the state at CONNECT.
		dataContainer.Cm.setTask(dataContainer.Con.GetStepUp(My1GachaID,
			(CalreTo.LordeNo.GetStepUpResponse res) =>
			{
				dataContainer.Cm.finish();

				switch (res.Rescode)
				{
					case 0:
						{
							MyBeforeContainer = res.StepupInfo.First();
						}
						break;

					default:
						{
							PopupError.Open(null, null);
						}
						break;
				}
				MyState = STATE.GET;
			},
			PopupError.GetHandler(() => GetBeginnerSU()),
			null, null));
	}

	private void GetBeginnerSUGachaInfo()
	{
		WaitIcon.Go(0.8f);

		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/BeginnerSUGacha.txt",
			(GetLayoutXmlResponse res) =>
			{
				WaitIcon.Stop();

				switch (res.Rescode)
				{
					case 0:
						{
							// Both success and error paths set LOAD afterwards, releasing _Load's
							// second wait.
							MyBegionnerSUGachaInfoContainer = JsonMapper.ToObject<List<BeginnerSUGachaInfoContainer>>(res.XmlData).Find(x => x.KeyID == My1GachaID);

							if (MyBegionnerSUGachaInfoContainer == null)
							{
								MyBegionnerSUGachaInfoContainer = JsonMapper.ToObject<List<BeginnerSUGachaInfoContainer>>(res.XmlData).Find(x => x.KeyID == -1);
							}
						}
						break;

					default:
						{
							PopupError.Open(null, null);
						}
						break;
				}
				MyState = STATE.LOAD;
            },
			PopupError.GetHandler(() => GetBeginnerSUGachaInfo()),
			null, null));
	}

	private void RunGacha(LitJson.CalreTo.GachaListContainer container, int amount)
	{
		// The animation info is built only when fune is invoked, so GetRarest reads
		// GachaResultList at that time. Its callback returns to the previous page.
		System.Func<object> fune = () =>
		{
			return new MyPageTransControl.LOTO_ANIM_INFO(
				() => MyPageTransControl.Instance.Back(),
				LotoMenuResultList.ResultType.BeginnerSU,
				LotoAnimMenu.LOTO_STONE.Rare,
				dataContainer.GetRarest(dataContainer.GachaResultList),
				null);
		};

		// Stores the first step-up entry returned by the gacha response.
		System.Action<CalreTo.LordeNo.RunGachaExResponse> addf = (CalreTo.LordeNo.RunGachaExResponse res) =>
		{
			MyAfterContainer = res.StepupInfo.First<LitJson.CalreTo.StepUpGachaContainer>();
		};

		CommonRunGacha.SetEx(container, amount, fune, addf);
	}

	private IEnumerator _Load()
	{
		MyState = STATE.CONNECT;

		// ★ステップアップガチャ情報をロード
		GetBeginnerSU();
		// Polls once per frame until the GetStepUp callback moves the state off CONNECT.
		do
		{
			yield return null;
		}
		while (MyState == STATE.CONNECT);

		GetBeginnerSUGachaInfo();

		do
		{
			yield return null;
		}
		while (MyState == STATE.GET);

		// Paired with ComeBack at the end of loading.
		MyLoaderManager.Move();

		MyStepUpAtlasLoad.Load(null, false);
		MyStepUpBGLoad.Load(null, false);

		// ★画像が出てからじゃないと、アニメーションが始まっちゃうから。。
		while (!isAssetLoad)
		{
			yield return null;
		}

		// ★画像の差し込み等は、画像が読み終わってから。。
		do
		{
			yield return null;
		}
		while (!MyStepUpAtlasLoad.isEnd || MyStepUpAtlasLoad.hasAtlas == null);

		var objectLoadList = new List<AssetBundleLoadObject>();

		// Only the loader whose index equals step is activated and loaded. E.g. step 2 with four
		// loaders shows and loads index 2 and hides 0, 1 and 3. If step is out of range, none load
		// and objectLoadList stays empty.
		for (int i = 0; i < MyStage1StepOnLoads.Length; ++i)
		{
			if (MyBeforeContainer.step == i)
			{
				Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, true);
				MyStage1StepOnLoads[i].Load(null, false);
				objectLoadList.Add(MyStage1StepOnLoads[i]);
			}
			else
			{
				Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, false);
			}
		}

		for (int i = 0; i < MyStage1StepOffObjects.Length; ++i)
		{
			// This is the inverse of the loaders above: every object is shown except the one at
			// index step.
			Global.SetActiveCompletion(MyStage1StepOffObjects[i], MyBeforeContainer.step == i ? false : true);
		}

		foreach (var i in MyUILabels)
		{
			i.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}
		
		for (int i = 0; i < MyGacha10UseValueObjects.Length; ++i)
		{
			Global.SetActiveCompletion(MyGacha10UseValueObjects[i], MyBeforeContainer.step == i ? true : false);
		}
		// The frame is hidden first and reshown only if some message index matches step.
		Global.SetActiveCompletion(MyGacha10MessageFrameObjects, false);
		for (int i = 0; i < MyGacha10MessageObjects.Length; ++i)
		{
			if (MyBeforeContainer.step == i)
			{
				Global.SetActiveCompletion(MyGacha10MessageFrameObjects, true);
				Global.SetActiveCompletion(MyGacha10MessageObjects[i], true);
			}
			else
			{
				Global.SetActiveCompletion(MyGacha10MessageObjects[i], false);
			}
		}

		bool loop;
		// Yields at least one frame, then repeats while any queued loader has not reached isEnd.
		do
		{
			yield return null;
			loop = false;
			foreach (var i in objectLoadList)
			{
				if (!i.isEnd)
				{
					loop = true;
					break;
				}
			}
		}
		while (loop);
		
		LoadingIcon.Instance.OFF(null);

		// From here the button handlers respond.
		MyState = STATE.WAIT;

		Global.SetActiveCompletion(MyHideObject, true);

		MyLoaderManager.ComeBack();
	}
	IEnumerator LimitTimeUpdate()
	{
		// Without a limit record the label is left unchanged.
		if (m_UserLimitData == null)
		{
			yield break;
		}

		while (true)
		{
			System.TimeSpan limit = m_UserLimitData.GetElapsedTime();
			string limit_text = string.Empty;

			// Over a day shows days and hours, e.g. 1 day 5 h 30 m shows "1日5時間". Under a day
			// shows hours if positive, then minutes, with negative minutes shown as 0. Zero hours
			// turns the label red.
			if (limit.Days > 0)
			{
				limit_text += limit.Days.ToString() + "日";
				limit_text += limit.Hours.ToString() + "時間";
			}
			else
			{
				if (limit.Hours > 0)
				{
					limit_text += limit.Hours.ToString() + "時間";
				}
				else
				{
					MyLimitLabel.color = new Color32(255, 120, 120, 255);
                }

				if (limit.Minutes < 0)
				{
					limit_text += "0分";
				}
				else
				{
					limit_text += limit.Minutes.ToString() + "分";
				}
			}

			MyLimitLabel.text = limit_text;

			// Stops after writing the final text once the limit is over.
			if (m_UserLimitData.IsLimitOver())
			{
				yield break;
			}

			yield return null;
		}

	}
	// Use this for initialization
	public void Start()
	{
		// Prefers limit_id 3 and falls back to limit_id 6.
		m_UserLimitData = dataContainer.UserLimitList.Find(x => x.userLimit.limit_id == 3);
		if (m_UserLimitData == null)
		{
			m_UserLimitData = dataContainer.UserLimitList.Find(x => x.userLimit.limit_id == 6);
		}

		// This coroutine runs on this component, unlike _Load.
		StartCoroutine(LimitTimeUpdate());
	}

	// Update is called once per frame
	public void Update()
	{
		switch (MyState)
		{
			case STATE.WAIT:
				break;
		}
	}
}

/*
 * Runs the scratch card screen. Awake builds twelve card nodes, wires the buttons and hides the
 * object. Initialize picks the scratch gacha entry and loads its background, and IsInitializeEnd
 * reports when that load finishes. Begin lays the cards out from the user's scratched panels. A
 * reset goes from a confirm popup, through the ResetScratch API, to a three-stage card animation
 * that Update drives through State, while a blocking collider swallows taps. MyWebViewObject
 * tracks the open item-list web view so Prev can close it instead of going back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreTo.LordeNo;

/// <summary>
/// 処理をまとめる
/// </summary>
public class ScratchCardMenu : MenuBaseSingleton<ScratchCardMenu>
{
	/// <summary>
	/// Update only acts in the three ResetAnim stages, which advance from ResetAnim1 to ResetAnim2
	/// to ResetAnim3 and then back to Run; the other values are idle.
	/// </summary>
	enum State
	{
		Non = 0,
		Init,
		Run,
		Reset,
		ResetAnim1,
		ResetAnim2,
		ResetAnim3,
	}
	private State m_State;

	private LitJson.CalreTo.GachaListContainer m_ScratchData;
	/// <summary>
	/// The twelve card nodes created in Awake, in grid order; Begin indexes them by scratched_pos,
	/// so positions must lie in 0 to 11.
	/// </summary>
	private List<ScratchCardNode> m_ScratchNode;
	/// <summary>
	/// Local positions recorded when a reset starts, so ResetAnim2 can send each card back to where
	/// it was.
	/// </summary>
	private List<Vector3> m_ScratchNodePos;
	/// <summary>
	/// Components under this object keyed by name, for example "ResetCardButton"; looking up a name
	/// that is not present throws.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;

	//背景の子要素となっているオブジェクト
	[SerializeField] Transform m_BGPivot;
	// 背景本体
	private GameObject m_BGObj;
	// 背景アセットバンドル
	private AssetBundleObjects	m_BGAssetBundle;
	// 背景Load完了フラグ
	private	bool	m_IsBGLoaded;
	// WebView化に伴って追加
	private GameObject MyWebViewObject = null;

	public static ScratchCardMenu GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Loto/ScratchCardMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		// Opens the item list web view. The URL parameter is "&page=2", followed by "&scratch="
		// and the gacha id when a scratch entry was found; gacha 5 gives "&page=2&scratch=5".
		m_Clicks["ItemListButton"].m_Action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Kept until the close callback clears it; Prev relies on it to close the web view
			// first.
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState()
			                                                     .Set("アイテム一覧を見る",
			     dataContainer.InfoURL + "webview_html/event/scratch.php",
			     delegate (){ MyWebViewObject = null; })
			                                                     .SetURLParameter(
				string.Format("&page=2{0}", (m_ScratchData!=null)?string.Format("&scratch={0}", m_ScratchData.gacha_id):string.Empty))
			                                                     .SetReceiver(delegate(string link)
			     {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// A link tapped in the page is handed to ChangeMenu; the web view closes only when
				// that menu change succeeds.
				if(MainMenu.GetInstance().ChangeMenu(link, Manager))
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			}).
				SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60)).
					SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
				delegate()
				{
					// Full mode hides the main menu root while the web view is open and shows it
					// again when full mode ends.
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
				},
				delegate()
				{
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
				})));
		};

		// Active only during the reset animation; it catches taps and just plays the cancel sound.
		m_Clicks["BlockCollider"].m_Action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		};
		m_Clicks["BlockCollider"].gameObject.SetActive (false);

		m_ScratchNode = new List<ScratchCardNode>();
		UIGrid grid = GetComponentInChildren<UIGrid>();
		ScratchCardNode scratchNode = Resources.Load<ScratchCardNode>("Prefabs/MyPage/Loto/ScratchCardNode");
		// The nodes are made once here and reused every time the menu begins.
		for (int i = 0; i < 12; i++)
		{
			ScratchCardNode obj = Instantiate(scratchNode);
			obj.name += i.ToString();
			obj.transform.parent = grid.transform;
			obj.transform.localScale = Vector3.one;
			m_ScratchNode.Add(obj);
		}
		grid.Reposition();

		// Stays hidden until Begin activates it.
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		string bg = string.Empty;

		for (int i = 0; i < dataContainer.GachaList.Length; i++)
		{
			// The first entry with gacha_type 14 becomes the scratch data. Without such an entry,
			// bg stays empty and m_ScratchData keeps its previous value.
			if (dataContainer.GachaList[i].gacha_type == 14)
			{
				m_ScratchData = dataContainer.GachaList[i];
				bg = m_ScratchData.bg_path;
				break;
			}
		}

		BGLoadStart(bg);
	}

	public override bool IsInitializeEnd()
	{
		// Ready only after the background callback sets m_IsBGLoaded; an error leaves it false
		// until a retry succeeds.
		if (!IsBGLoadStart()) return false;

		return true;
	}

	//カードリセットボタン非活性
	private void ResetButtonActive(bool active)
	{
		// Swaps both the tint and the click handler; when inactive, a tap only plays the cancel
		// sound instead of opening the confirmation.
		if (active)
		{
			m_Sprites["ResetCardButton"].color = Color.white;
			m_Clicks["ResetCardButton"].m_Action = delegate{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				ResetCheckWindow();
			};
		}
		else
		{
			m_Sprites["ResetCardButton"].color = Color.gray;
			m_Clicks["ResetCardButton"].m_Action = delegate{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};

		}
	}

	#region 背景用
	// 背景ロード開始
	private	void	BGLoadStart(string path)
	{
		// 背景Load完了フラグ
		m_IsBGLoaded = false;

		WaitIcon.Go(0.8f);

		// 背景本体
		AssetBundleLoadAuto auto = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		// Replaces any existing background with the new instance under m_BGPivot, and only then
		// marks the load complete.
		System.Action<Object> callback =
			delegate(Object asset)
			{
				WaitIcon.Stop();

				GameObject obj = (GameObject)Instantiate(asset);
				// アセットバンドル参照を削除
				m_BGAssetBundle = null;
				// 破棄前のガチャに紐づく背景を削除
				if (m_BGObj != null)
				{
					GameObject.Destroy(m_BGObj);
				}
				// 正式な背景を表示
				if (obj != null)
				{
					obj.transform.parent = m_BGPivot;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					m_BGObj = obj;
				}
				m_IsBGLoaded = true;
			};
		System.Action errorCallback =
			delegate()
			{
				WaitIcon.Stop();

				// The failing handle is passed to the popup before it is cleared; a retry restarts
				// the whole load with the same path.
				PopupError.Open(m_BGAssetBundle,
				                delegate()
				                {
					BGLoadStart(path);
				});
				m_BGAssetBundle = null;
			};
		m_BGAssetBundle = auto.LoadStart(path, callback, errorCallback);

	}

	// 背景ロード待ち（ロード完了フラグの状態から判断）
	private	bool	IsBGLoadStart()
	{
		return	m_IsBGLoaded;
	}
	#endregion

	public override void Begin()
	{
		gameObject.SetActive(true);
		m_State = State.Run;
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

		UIAtlas atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();
		SetAtlas(atlas);

		float time = 0.6f;
		// Every node is first reset with id -1 and a last argument of 5. Each scratched panel then
		// overrides its node with its panel id and a last argument that starts at 7 and grows by
		// 2, so three panels get 7, 9 and 11.
		for (int i = 0; i < m_ScratchNode.Count; i++)
		{
			m_ScratchNode[i].SetItem(atlas, -1, time, 5);
		}

		int num = 7;
		if (dataContainer.ScratchPannelList != null)
		{
			foreach (LitJson.CalreTo.ScratchPannelContainer data in dataContainer.ScratchPannelList)
			{
				// Null entries are skipped and do not advance num.
				if (data == null) continue;
				m_ScratchNode[data.scratched_pos].SetItem(atlas, data.scratch_pannel_id, time, num);
				num += 2;
			}
		}

		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(delegate()
		{
			MyPageTransControl.Instance.Back();
		});

		// リセットボタン
		if (dataContainer.ScratchPannelList == null || dataContainer.ScratchPannelList.Count == 0)
		{
			// Reset is offered only when at least one panel has been scratched.
			ResetButtonActive(false);
		}
		else
		{
			ResetButtonActive(true);
		}
	}

	private void SetAtlas(UIAtlas atlas)
	{
		m_Sprites["Banner"].atlas = atlas;
		m_Sprites["ScratchCard"].atlas = atlas;
		m_Sprites["ItemListButton"].atlas = atlas;
		m_Sprites["ResetCardButton"].atlas = atlas;
		m_Sprites["Title"].atlas = atlas;
		m_Sprites["Banner"].atlas = atlas;
	}

	public override void End()
	{
		base.End();
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// While an alert window is open, back is refused without a sound.
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow() == true)
			return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		// An open web view consumes the back action by closing itself.
		if(MyWebViewObject != null)
		{
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return false;
		}

		MyPageTransControl.Instance.Back();
		return true;
	}

	private	bool IsEndResetAnim()
	{
		// True only when every node reports its animation ended; an empty list counts as ended.
		foreach (ScratchCardNode node in m_ScratchNode)
		{
			if (node.IsEndAnim() == false) return false;
		}
		return true;
	}

	private void Update()
	{
		switch (m_State)
		{
			case State.Non:
				break;
			case State.Init:
				break;
			case State.Run:
				break;
			case State.Reset:
				break;
			// Stage 1 waits for the gather moves started by StartResetAnim to stop, then starts
			// each card's close animation.
			case State.ResetAnim1:
			{
				//カードのiTweenプロパティが全て削除された
				bool isEndAnim = IsEndiTweenAnimScratchNode();
				if (isEndAnim)
				{
					m_State = State.ResetAnim2;
					//カードがスクラッチ前に戻る
					foreach (ScratchCardNode node in m_ScratchNode)
					{
						node.StartCloseAnim();
					}
				}
			}
				break;
			case State.ResetAnim2:
			{
				//スクラッチがiTweenを終了した
				if (IsEndResetAnim())
				{
					m_State = State.ResetAnim3;
					for (int i = 0; i < m_ScratchNode.Count; i++)
					{
						//カードが一つに集まる
						Hashtable ht = new Hashtable();
						ht.Add("position", m_ScratchNodePos[i]);
						ht.Add("islocal", true);
						ht.Add("time", 1.0f);
						iTween.MoveTo(m_ScratchNode[i].gameObject, ht);
					}
				}
			}
				break;
			case State.ResetAnim3:
			{
				bool isEndAnim = IsEndiTweenAnimScratchNode();
				// Stage 3, once the cards arrive, stops the wait icon left up by ResetScratch,
				// returns to Run, disables the reset button, hides the blocker and confirms the
				// reset.
				if (isEndAnim)
				{
					WaitIcon.Stop();
					m_State = State.Run;
					ResetButtonActive(false);
					m_Clicks["BlockCollider"].gameObject.SetActive (false);
					new PopupMessage.Builder()
						.setTitle("確認")
							.setText("スクラッチカードをリセットしました。")
							.addButton(PopupButton.typeOk, null)
							.open();
				}
			}
				break;
			default:
				break;
		}
    }

	//スクラッチカードが1つでもiTweenしているか
	private bool IsEndiTweenAnimScratchNode()
	{
		// Returns false as soon as any node has an enabled iTween component; nodes without one
		// count as finished.
		foreach (ScratchCardNode node in m_ScratchNode)
		{
			iTween iTweenAnim = node.GetComponent<iTween>();
			if (iTweenAnim == null) continue;
			if (iTweenAnim.enabled) return false;
		}
		return true;
	}

	// リセット
	private void ResetScratch()
	{
		// With no scratched panels there is nothing to reset and the state is left unchanged.
		if (dataContainer.ScratchPannelList == null || dataContainer.ScratchPannelList.Count == 0)
		{
			return;
		}

		//ScratchガチャIDを探す
		int gacha_id = -1;
		// There is no break, so the last matching entry's id is used.
		foreach(LitJson.CalreTo.GachaListContainer data in dataContainer.GachaList)
		{
			if (data.gacha_type == 14)
			{
				gacha_id = data.gacha_id;
			}
		}

		if (gacha_id == -1) 
		{
			return;
		}

		// The Reset state keeps Update idle while the request is in flight.
		m_State = State.Reset;

		// Declared first so the request can pass itself to PopupError.GetHandler, letting a retry
		// resend it.
		System.Action resetScratch = null;
		resetScratch = delegate()
		{
			WaitIcon.Go(0.8f);
			// APIに問い合わせる
			dataContainer.Cm.setTask(dataContainer.Con.ResetScratch(gacha_id, delegate(CalreTo.LordeNo.ResetScratchResponse resetScratchRes)
			{
				WaitIcon.Stop();
				// Only success clears the local panel list and starts the animation;
				// WaitIcon.Go(0.0f) keeps the icon up until ResetAnim3 stops it. finish runs
				// whatever the result code.
				if (resetScratchRes.Rescode == 0)
				{
					dataContainer.ScratchPannelList = null;
					WaitIcon.Go(0.0f);
					StartResetAnim();
				}

				dataContainer.Cm.finish();
			}, PopupError.GetHandler(resetScratch), delegate(){}, (x) => WaitIcon.Progress(x)));
		};
		resetScratch();
	}

	//スクラッチカードリセットアニメ開始
	private void StartResetAnim()
	{
		// Positions are recorded before each move, and one shared Hashtable moves every card to
		// the local origin over one second.
		m_State = State.ResetAnim1;
		m_Clicks["BlockCollider"].gameObject.SetActive (true);
		m_ScratchNodePos = new List<Vector3>();
		Hashtable ht = new Hashtable();
		ht.Add("position", Vector3.zero);
		ht.Add("islocal", true);
		ht.Add("time", 1.0f);
		foreach (ScratchCardNode node in m_ScratchNode)
		{
			m_ScratchNodePos.Add(node.transform.localPosition);
			iTween.MoveTo(node.gameObject, ht);
		}
	} 

	private void ResetCheckWindow()
	{
		// Nothing can be reset before Awake has built the nodes.
		if (m_ScratchNode == null)
			return;

		string message = "[000000]スクラッチカードをリセットしますか？\n[-]\n[FF0000]※元に戻すことはできません。[-]";

		new PopupMessage.Builder()
			.setTitle("確認")
				.setText(message)
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (x) => {ResetScratch(); x.close();})
				.open();
	}
}

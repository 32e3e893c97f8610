/*
 * Builds the duel history menu. Initialize starts a coroutine on MainMenu that loads the UI atlas,
 * requests the history from the server, builds one node per entry and sets the state to LOADED,
 * which IsInitializeEnd reports. dataContainer.DuelEvent.is_event chooses between the normal and
 * event atlas, request and container type. Begin shows the menu, End saves the scroll position and
 * hides it, and Prev goes back unless a popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuelHistoryMenu : MenuBaseSingleton<DuelHistoryMenu>
{
	[SerializeField]
	private GameObject MyHideObject;
	[SerializeField]
	private LoaderManager MyLoaderManager;
	[SerializeField]
	private AssetBundleLoadAtlas MyAtlasLoader;
	[SerializeField]
	private NodeListBase MyNodeList;
	[SerializeField]
	private DuelHistoryNode MyDuelHistoryNode;
	[SerializeField]
	private BattleMVPManager m_MvpWindow;
	/// <summary>
	/// INIT while loading, LOADED once the nodes are built, WAIT after Begin; IsInitializeEnd is
	/// true only in LOADED.
	/// </summary>
	private enum STATE
	{
		INIT,
		LOADED,
		WAIT,
	}
	private STATE MyState;

	public static DuelHistoryMenu GetInstance()
	{
		return DuelHistoryMenu.GetInstance("Prefabs/MyPage/Duel/DuelHistoryMenu");
	}

	/// <summary>
	/// Ready only when the loader has finished and produced an atlas.
	/// </summary>
	private bool isAssetLoaded
	{
		get
		{
			return MyAtlasLoader.isEnd && MyAtlasLoader.hasAtlas != null;
		}
	}
	private List<LitJson.CalreTo.DuelHistoryContainer> MyDuelHistoryContainerList;

	/// <summary>
	/// The list is assigned only on success. On failure it stays null and _Load keeps waiting; the
	/// error handler reruns this request.
	/// </summary>
	private void DuelGetHistory()
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState()
		   .SetParent(gameObject));
		dataContainer.Cm.setTask(dataContainer.Con.DuelGetHistory((CalreTo.LordeNo.DuelGetHistoryResponse res) =>
		{
			LoadingIcon.Instance.OFF(new LoadingIcon.OFFState()
			   .SetParent(gameObject));
			if (res.Rescode == 0)
			{
				MyDuelHistoryContainerList = res.DuelHistoryList;
			}
			else
			{
				PopupError.Open();
			}
		}, PopupError.GetHandler(DuelGetHistory)));
	}

	private List<LitJson.CalreTo.EventDuelHistoryContainer> MyEventDuelHistoryContainerList;

	/// <summary>
	/// Same as DuelGetHistory, for the event history list.
	/// </summary>
	private void DuelEventGetHistory()
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState()
		   .SetParent(gameObject));
		dataContainer.Cm.setTask(dataContainer.Con.DuelGetEventHistory((CalreTo.LordeNo.DuelGetEventHistoryResponse res) =>
		{
			LoadingIcon.Instance.OFF(new LoadingIcon.OFFState()
			   .SetParent(gameObject));
			if (res.Rescode == 0)
			{
				MyEventDuelHistoryContainerList = res.DuelHistoryList;
			}
			else
			{
				PopupError.Open();
			}
		}, PopupError.GetHandler(DuelEventGetHistory)));
	}

	/// <summary>
	/// Each wait loop yields one frame at a time. Each list is set to null before its request, so
	/// the loop waits for this response and not an older one.
	/// </summary>
	private IEnumerator _Load()
	{
		if (!dataContainer.DuelEvent.is_event)
		{
			MyAtlasLoader.Load("Duel/Duel_UI", null, false);
			do
			{
				yield return null;
			} while (!isAssetLoaded);

			MyDuelHistoryContainerList = null;
			DuelGetHistory();
			do
			{
				yield return null;
			} while (MyDuelHistoryContainerList == null);

			MyNodeList.Reset();

			foreach (var container in MyDuelHistoryContainerList)
			{
				var node = Instantiate(MyDuelHistoryNode);
				node.gameObject.SetActive(true);
				node.Set(container, MyAtlasLoader.hasAtlas, null);
				MyNodeList.Add(node.gameObject);
			}
			MyNodeList.Renew();
		}
		else
		{
			MyAtlasLoader.Load("Duel/Duel_eve_UI", null, false);
			do
			{
				yield return null;
			} while (!isAssetLoaded);

			MyEventDuelHistoryContainerList = null;
			DuelEventGetHistory();
			do
			{
				yield return null;
			} while (MyEventDuelHistoryContainerList == null);

			MyNodeList.Reset();

			foreach (var container in MyEventDuelHistoryContainerList)
			{
				var node = Instantiate(MyDuelHistoryNode);
				node.gameObject.SetActive(true);
				// Event nodes get an action that opens the MVP window for their own entry; normal
				// nodes get null.
				System.Action action = () => {
					m_MvpWindow.gameObject.SetActive(true);
					m_MvpWindow.Set(container, FrontmostCamera.instance.popupRoot);
				};
				node.Set(container, MyAtlasLoader.hasAtlas, action);
				MyNodeList.Add(node.gameObject);
			}
			MyNodeList.Renew();
		}
		MyState = STATE.LOADED;
	}

	/// <summary>
	/// Hides the template node so only instantiated copies show. The coroutine runs on MainMenu's
	/// instance rather than on this object.
	/// </summary>
	public override void Initialize()
	{
		MyState = STATE.INIT;
		gameObject.SetActive(true);
		MyHideObject.SetActive(false);
		MyDuelHistoryNode.gameObject.SetActive(false);
		MyLoaderManager.Move();
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	public override bool IsInitializeEnd()
	{
		if (MyState != STATE.LOADED)
		{
			return false;
		}
		return true;
	}

	public override void Begin()
	{
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.DuelHistory);
		BackGroundManager.SetBG(3);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(()=> MyPageTransControl.Instance.Back());
		gameObject.SetActive(true);
		MyHideObject.SetActive(true);
		MyLoaderManager.ComeBack();
		MyState = STATE.WAIT;
	}

	public override void End()
	{
		MyNodeList.SaveBarPosition();
		gameObject.SetActive(false);
		MyHideObject.SetActive(false);
	}

	/// <summary>
	/// Returns false and does nothing while any popup is open.
	/// </summary>
	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) return false;
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}

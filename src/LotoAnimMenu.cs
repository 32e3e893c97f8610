using UnityEngine;
using System;

/// <summary>
/// ガチャ演出画面
/// Plays the jewel pull (GachaSceneManager), then the card reveal (GachaEffectWindow) for each drawn
/// card of dataContainer.GachaResultList, and opens the result list when the reveal completes.
/// </summary>
public class LotoAnimMenu : MenuBaseSingleton<LotoAnimMenu>
{
	// 召喚石の種類
	public enum LOTO_STONE
	{
		Normal,		// 友情・チャンス召喚の石
		Rare,		// レア召喚の石
	}

	// 宝玉演出
	[SerializeField]
	private GachaSceneManager m_GachaSceneManager = null;

	private Action m_ReturnAct = null;		// 結果一覧の戻るボタンアクション
	private LotoMenuResultList.ResultType m_ResultType;
	private LOTO_STONE m_StoneType;
	private int m_TopRarity;				// 引いた中の最高レアリティ
	private Action m_Retry = null;			// もう一度引く
	private bool m_IsTutorialWait = false;

	public static LotoAnimMenu GetInstance()
	{
		return MenuBaseSingleton<LotoAnimMenu>.GetInstance("Prefabs/MyPage/Loto/LotoAnimMenu");
	}

	public void SetParam(Action ret, LotoMenuResultList.ResultType result, LOTO_STONE type, int rarity, Action retry)
	{
		m_ReturnAct = ret;
		m_ResultType = result;
		m_StoneType = type;
		m_TopRarity = rarity;
		m_Retry = retry;
	}

	/// <summary>
	/// チュートリアルの待機: the jewel waits for no touch while set.
	/// </summary>
	public void SetTutorialWait(bool isActive)
	{
		m_IsTutorialWait = isActive;
		m_GachaSceneManager.SetTutorialWait(isActive);
	}

	// 宝玉演出の終了、または複数召喚の1体分の演出終了
	private void OpenEffectWindow()
	{
		GachaEffectWindow.OnComplete = EndAnim;
		// A friend draw reveals every card in the window (-1); otherwise the window starts at the
		// card the jewel scene has reached, and OnNextGachaAnim hands the next one back to it.
		int no = -1;
		if(m_StoneType != LOTO_STONE.Normal)
		{
			no = m_GachaSceneManager.GetListNo();
		}
		GachaEffectWindow.Open(dataContainer.GachaResultList, no);
	}

	// 全ての演出終了
	private void EndAnim()
	{
		GachaEffectWindow.Close();

		// 演出が終わったので召喚後のジュエル・ゴールドを反映
		dataContainer.UserBase.juel = dataContainer.GachaNewJuel;
		dataContainer.UserBase.money = dataContainer.GachaNewMoney;

		MyPageTransControl.Instance.Trans("LotoResultListMenu", new MyPageTransControl.LOTO_RESULTLIST_INFO(m_ResultType, m_Retry));
		if(m_ReturnAct != null)
		{
			LotoMenuResultList.GetInstance().ReturnAction = m_ReturnAct;
		}
	}

	public override void Begin()
	{
		gameObject.SetActive(true);

		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		MenuStatusBar.GetInstance().DisableBar();
		BackGroundManager.DisableBG();

		GachaEffectWindow.OnNextGachaAnim = m_GachaSceneManager.NextGachaAnim;
		// スキップ: the window completes by itself, so the jewel scene is only torn down.
		GachaEffectWindow.OnForceRelease = m_GachaSceneManager.ForceReleaseOnly;

		GachaSceneManager.GachaType type = GachaSceneManager.GachaType.Rare;
		if(m_StoneType == LOTO_STONE.Normal)
		{
			type = GachaSceneManager.GachaType.Friend;
		}
		m_GachaSceneManager.Initilaize(OpenEffectWindow, m_TopRarity, type);
		m_GachaSceneManager.SetTutorialWait(m_IsTutorialWait);
		m_GachaSceneManager.Begin();
	}

	public override void End()
	{
		BackGroundManager.EnableBG();
		gameObject.SetActive(false);
	}

	// 演出中は戻れない
	public override bool Prev()
	{
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}
}

/*
 * Runs a prefab-loaded menu singleton. Initialize starts a background load, hides the pivot and
 * shows the loading icon. IsInitializeEnd reports ready once that load and the base setup finish.
 * Begin then activates the object, fades in with the event title plate and hides the icon. Awake
 * and End keep the object inactive outside that window.
 */
using UnityEngine;

public class QuestMenuEvent : MenuBaseSingleton<QuestMenuEvent>
{
	[SerializeField]
	AssetBundleLoadObject	MyEventBGLoader;
	[SerializeField]
	UIWidget				m_Pivot;

	enum MenuState
	{
		Non,
		Run,
		AppReview,
	}
	
	MenuState m_MenuState;
	
	OnClickCallAction m_EventButton;

	bool m_IsStartView;
	public bool isStartView {
		set { m_IsStartView = value; }
		get { return m_IsStartView; }
	}

	public static QuestMenuEvent GetInstance()
	{
		return MenuBaseSingleton<QuestMenuEvent>.GetInstance("Prefabs/MyPage/Quest/SelectEventMenu");
	}

	public void FadeIn()
	{
		// Fades to full alpha over 0.4 seconds, starting from the zero that Initialize set.
		TweenAlpha.Begin(m_Pivot.gameObject, 0.4f, 1f);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
	}

	public void FadeOut()
	{
		TweenAlpha.Begin(m_Pivot.gameObject, 0.4f, 0.0f );
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.World);
	}

	protected override void Awake()
	{
		base.Awake();
		isStartView = false;
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		m_MenuState = MenuState.Non;
		MyEventBGLoader.Load("BackGround/asset_i_bg0", null, false);
		m_Pivot.alpha = 0f;
		LoadingIcon.Instance.ON(null);
	}

	public override bool IsInitializeEnd()
	{
		// Both the background load and the base initialization must finish before Begin may run.
		return ( MyEventBGLoader.isEnd && base.IsInitializeEnd() );
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		m_MenuState = MenuState.Run;
		FadeIn();
		if (isStartView)
		{
			MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
		}
		LoadingIcon.Instance.OFF(null);
	}
	
	public override void End()
	{
		gameObject.SetActive(false);
	}
}

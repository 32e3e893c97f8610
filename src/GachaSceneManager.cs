/*
 * Owns a single reusable GachaScene instance and configures it before each draw. Initilaize
 * creates the instance on first use and records its default jewel texture and effects. On every
 * call it restores those defaults, applies the friend visuals for Friend and Chance types, and
 * maps the incoming rarity onto GachaScene's Rarity values. Begin then starts playback, and the
 * remaining methods forward to the scene, mostly after a null check.
 */
using UnityEngine;

public class GachaSceneManager : MonoBehaviour {

	/// <summary>
	/// Only Friend and Chance change anything here; both get the same friend texture, effects and
	/// flag.
	/// </summary>
	public enum GachaType
	{
		Non = 0,
		Friend = 1,
		Chance = 2,
		Rare = 3,
		Event = 4,
	}

	private Camera m_MainCamera;
	[SerializeField] private GachaScene m_Prefab;
	private GachaScene m_GachaScene;
	private Texture m_DefaultJewelImage;
	private GameObject m_DefaultEffWait;
	private GameObject m_DefaultEffPull;

	public Texture friendImage;
	public GameObject friendEffWait;
	public GameObject friendEffPull;

	// Use this for initialization
	void Awake ()
	{
		// Cached once so every scene created later is given the same camera.
		m_MainCamera = Camera.main;
	}

	/**
	 * GachaSceneの初期化
	 */
	public void Initilaize(System.Action effectComplete = null, 
	                       int rarity = 0, 
	                       GachaType gacha_type = GachaType.Non )
	{
		// After GachaScene.release destroys the instance, Unity's null comparison treats it as
		// null. The next call therefore creates a new one and records its defaults again.
		if(m_GachaScene == null) 
		{
			m_GachaScene = Instantiate(m_Prefab);
			m_DefaultJewelImage = m_GachaScene.jewelModel.GetComponent<Renderer> ().material.mainTexture;
			m_DefaultEffWait = m_GachaScene.effectJewelWait;
			m_DefaultEffPull = m_GachaScene.effectJewelPull;
		}
		m_GachaScene.gameObject.SetActive( true );

		// Maps onto GachaScene's Rarity numbering (1 Blue, 2 Gold, 3 Rainbow, 4 New): ≤1→1, 2 and
		// 3→2, 4→3, ≥5→4.
		if (rarity <= 1) 
		{
			rarity = 1;
		}
		else if (rarity >= 5) 
		{
			rarity = 4;
		}
		else 
		{
			switch (rarity) {
			case 2:
				rarity = 2;
				break;
			case 3:
				rarity = 2;
				break;
			case 4:
				rarity = 3;
				break;
			default:
				break;
			}
		}
		// Reset first, since the scene object is reused across calls and a previous friend draw
		// would otherwise leave the flag, texture and effects on.
		m_GachaScene.friendFlag = false;
		m_GachaScene.jewelModel.GetComponent<Renderer> ().material.mainTexture = m_DefaultJewelImage;
		m_GachaScene.effectJewelWait = m_DefaultEffWait;
		m_GachaScene.effectJewelPull = m_DefaultEffPull;
		switch ( gacha_type ) {
			case GachaType.Friend:
			case GachaType.Chance:
				m_GachaScene.jewelModel.GetComponent<Renderer> ().material.mainTexture = friendImage;
				m_GachaScene.effectJewelWait = friendEffWait;
				m_GachaScene.effectJewelPull = friendEffPull;
				m_GachaScene.friendFlag = true;
				break;
			default:
				break;
		}
		
		// Passing the camera lets ready skip its lookup. releaseGacha is set in advance, so the
		// scene does not stall in End waiting for a release.
		m_GachaScene.setRarity( rarity );
		m_GachaScene.setCamera( m_MainCamera );
		m_GachaScene.releaseGacha();	// リリースガチャ

		// パン演出タッチ量の判定基準
		m_GachaScene.movement = Screen.height / 3;

		m_GachaScene.effectComplete = effectComplete;
	}

	/// <summary>
	/// Requires a prior Initilaize, because m_GachaScene is used here without a null check.
	/// </summary>
	public void Begin()
	{
		m_GachaScene.playGacha();
	}

	/**
	 * チュートリアルの待機
	 */
	public void SetTutorialWait( bool isActive )
	{
		if( m_GachaScene != null ) {
			m_GachaScene.isTutorialWait = isActive;
		}
	}

	public void ForceRelease()
	{
		if( m_GachaScene != null ) {
			m_GachaScene.ForceRelease(true);
		}
	}

	public void ForceReleaseOnly()
	{
		if (m_GachaScene != null)
		{
			m_GachaScene.ForceReleaseOnly();
		}
	}

	public void NextGachaAnim()
	{
		m_GachaScene.NextGachaAnim();
	}

	/// <summary>
	/// Returns -1 when there is no live scene, which includes after it has destroyed itself.
	/// </summary>
	public int GetListNo()
	{
		if(m_GachaScene != null ) {
			return m_GachaScene.GetListNo();
		}
		return -1;
	}

	public void SetSkipDraw( System.Action SkipDraw = null )
	{
		m_GachaScene.OnSkipDraw = SkipDraw;
	}
}

/*
 * Shows a result popup for a smelting action: it loads a character, then an asset bundle of item
 * templates, and builds one grid entry per reward. Control runs from Open to _Open, then the
 * CharaLoad coroutine waits for the character, then LoadBundle's callback runs SetItem and starts
 * ItemAnimation. SetItem and ItemAnimation share m_ListMax and m_IsSuccess through fields.
 * ItemAnimation reveals the entries one at a time, picks a pose and a random line by outcome, and
 * only then enables the return button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class SmeltingResultWindow : PopupStackable
{
	[SerializeField] private UIGrid m_ItemGrid;					// 獲得アイテムグリッド

	[SerializeField] private UIAtlas m_ItemAtlas;
	[SerializeField] private UIAtlas m_Item2Atlas;
	[SerializeField] private UIAtlas m_NumberAtlas;

	[SerializeField] private UILabel		m_SerifText;		// セリフText

	[SerializeField] private ButtonCollider m_ReturnButton;	// もどるボタン

	// キャラ表示用のトランスフォーム
	[SerializeField] private Transform m_CharaParent;

	/// <summary>
	/// Set by SetItem when any reward id falls in 38–42, then read by ItemAnimation to pick the
	/// pose and the line.
	/// </summary>
	private bool m_IsSuccess;

	private GameObject m_BaseGetItem;
	private AssetBundleLoadStoryChr m_CharaLoader;

	private List<PresentContainer>	    m_Reward;                       // 獲得アイテム
	private int						    m_ListMax		= 0;			// 配列数

	// セリフセレクト
	private GameObject m_SerifObject;

	/// <summary>
	/// SerifSelect uses indices 0–2 on success and 3–5 on failure, so this order and the count of
	/// six must be kept.
	/// </summary>
	private readonly string[] m_Serif = new string[] {
		"やりましたね♪\n精錬成功です！\n次も頑張りましょう。",						
		"おめでとうございます♪\n精錬に成功しましたよ！\n大事に使ってくださいね。",	
		"あっ！霊玉がありました！\nこの調子で次も入手できる\nといいですね♪",		
		"精錬失敗ですね……。\n気を落とさないでください\n次はきっと成功します。",	
		"……。\n今回は霊玉が見当たりま\nせんね。次に期待です。",						
		"精錬失敗……。\nまた宝玉を集めて、\n再チャレンジしましょう！",					
	};

	public static void Open( List<PresentContainer> _reward )
	{
		var obj = load<SmeltingResultWindow>( "Prefabs/Frontmost/SmeltingResultWindow" );
		obj._Open( _reward );
	}

	private void _Open( List<PresentContainer> _reward )
	{
		// The return button stays disabled until ItemAnimation ends, so the popup can't be closed
		// by button mid-animation.
		gameObject.SetActive ( false );
		m_ReturnButton.Set(false);
		m_ReturnButton.GetComponent<OnClickCallAction> ().m_Action = () => { close(); };

		m_Reward = _reward;

		m_SerifObject = m_SerifText.parent.gameObject;
		m_SerifObject.SetActive(false);

		gameObject.SetActive (true);

		// キャラクターのロード
		m_CharaLoader = m_CharaParent.GetComponent<AssetBundleLoadStoryChr>();
		// Loading runs asynchronously, and CharaLoad polls isDone before it touches the character.
		m_CharaLoader.Load("Story/Chr/chr006", null, false);

		StartCoroutine(CharaLoad());
	}
	
	/// <summary>
	/// On error, the error popup's callback calls LoadBundle again with the same url and callback,
	/// so each retry starts a fresh load.
	/// </summary>
	void LoadBundle( string url, Action<UnityEngine.Object> act )
	{
		AssetBundleObjects ab_obj = null;
		
		AssetBundleLoadAuto auto = AssetBundleLoadAuto.GetInstance();
		
		Action<UnityEngine.Object> loaded = (asset) => {
			// Unity's overloaded null check skips the callback if this window was destroyed while
			// loading.
			if(this != null && gameObject != null)
			{
				act(asset);
				ab_obj = null;
			}
		};

		Action error = () => {
			if(this != null && gameObject != null)
			{
				WaitIcon.Stop();

				PopupError.Open(ab_obj, ()=>{
					LoadBundle(url, act);
				});
			}
		};

		ab_obj = auto.LoadStart(url, loaded, error);
	}

	/// <summary>
	/// 獲得アイテムの表示設定
	/// </summary>
	private void SetItem()
	{
		m_IsSuccess = false;
		m_ListMax = m_Reward.Count;

		for ( int i = 0; i < m_ListMax; i++ )
		{						
			int i_type = 0;

			// For example, rewards with ids 12 and 40 use template children 0 and 1, and
			// m_IsSuccess becomes true because one id is in range.
			if ( m_Reward[i].item_id >= 38 && m_Reward[i].item_id <= 42 )
			{
				i_type = 1;
				m_IsSuccess = true;
			}

			GameObject obj = UnityEngine.Object.Instantiate(m_BaseGetItem.transform.GetChild(i_type).gameObject);

			AudioSource[] sources = obj.GetComponentsInChildren<AudioSource>(true);
			foreach(AudioSource source in sources){
				source.volume = CommonAudio.GetSeVolume();
			}

			ItemIconPrefab_v2 item_icon = ItemIconPrefab_v2.GetInstance(obj.transform.GetChild(0).GetChild(0));

			item_icon.Set(m_Reward[i]);

			obj.transform.parent = m_ItemGrid.transform;

			item_icon.transform.parent = obj.transform.Find("tx_11/Panel");

			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;

			// This hides the entry at index i, which is the one just added only if the grid
			// started empty. Entries start hidden so that ItemAnimation can reveal them.
			m_ItemGrid.transform.GetChild(i).gameObject.SetActive(false);
		}

		// The templates are destroyed after all copies are made, so SetItem can run only once per
		// loaded bundle.
		UnityEngine.Object.Destroy(m_BaseGetItem);

		m_ItemGrid.Reposition ();
	}

	private IEnumerator ItemAnimation()
	{
		StoryChr chr = m_CharaLoader.GetComponentInChildren<StoryChr> ();
		chr.SetActive (2);

		// With 3 rewards, the waits are 0.2 + 3×0.1 + 0.5 = 1.0 s before the line and button
		// appear.
		yield return new WaitForSeconds (0.2f);

		for (int i = 0; i < m_ListMax; i++) {
			m_ItemGrid.transform.GetChild(i).gameObject.SetActive ( true );
			m_ItemGrid.Reposition ();
			yield return new WaitForSeconds (0.1f);
		}

		yield return new WaitForSeconds (0.5f);

		m_CharaLoader.gameObject.SetActive (true);

		if (!m_IsSuccess) {
			chr.SetActive (0);
		} else {
			chr.SetActive (3);
		}

		m_SerifText.text = SerifSelect (m_IsSuccess);
		m_SerifObject.SetActive (true);

		m_ReturnButton.Set(true);
	}
	
	private string SerifSelect( bool _success )
	{
		string mojiText = string.Empty;
		// The integer Range gives 0–2, and failure adds 3 to give 3–5.
		int rand = UnityEngine.Random.Range (0,3) + (_success ? 0 : 3);

		mojiText = "[000000]" + m_Serif [rand];
		
		return mojiText;
	}

	private IEnumerator CharaLoad()
	{
		while (!m_CharaLoader.isDone) {
			yield return null;
		}

		// The body sorts at 2, below the other parts at 3.
		StoryChr chr = m_CharaLoader.GetComponentInChildren<StoryChr> ();

		// 体
		chr.mBodySp.sortingOrder = 2;
		// 体以外
		for(int i = 0; i < chr.mChrSp.Length; ++i)
		{
			chr.mChrSp[i].sortingOrder = 3;
		}

		Action<UnityEngine.Object> act = null;

		act = (UnityEngine.Object obj) => {
			m_BaseGetItem = Instantiate(obj) as GameObject;
			SetItem();

			StartCoroutine(ItemAnimation());

			// The character is hidden while the items appear, and ItemAnimation shows it again
			// afterward.
			m_CharaLoader.gameObject.SetActive(false);

			appear(null);
		};
		
		LoadBundle("Refinery/Refinery_get_item", act);
	}

	void Awake()
	{
		gameObject.SetActive(false);
	}

	void EscapeKeyAction()
	{
		// Escape closes the popup only on Android and in the editors, and not while the wait icon
		// is moving.
		if(Application.platform != RuntimePlatform.Android
		   && Application.platform != RuntimePlatform.WindowsEditor
		   && Application.platform != RuntimePlatform.OSXEditor)
		{
			return;
		}
		
		if(WaitIcon.IsMoving())
		{
			return;
		}

		if(!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		
		close();
	}

	void Update()
	{
		EscapeKeyAction();
	}

	public override void close()
	{
		base.close();
	}

}

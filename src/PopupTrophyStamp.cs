/*
 * Shows a paged popup of trophy stamp cards. Open loads the prefab, and _Open builds one page of
 * up to 20 reward slots per card from the stamp data, stamps every step already reached, then
 * plays the stamp animation for the current step. While that animation runs, m_Block stays active
 * and the close button stays gray, and CheckStampAnimator clears both once the animation finishes.
 * Each frame, Update handles Escape, toggles the arrows at the first and last page and syncs the
 * page indicator, while the click and drag callbacks move the node list one page at a time. Two
 * static helpers look up help-page data by a substring of a key.
 */
using UnityEngine;
using System.Collections;

public class PopupTrophyStamp : PopupBase
{
	[SerializeField]
	private GameObject MyWindowObject;

	[SerializeField]
	private UILabel MyTitleLabel;

	[SerializeField]
	private NodeListBase MyNodeListBase;

	[SerializeField]
	private ArrowButtonPrefab MyRArrowButtonPrefab;

	[SerializeField]
	private ArrowButtonPrefab MyLArrowButtonPrefab;

	[SerializeField]
	private PageManager MyPageManager;

	//追加
	[SerializeField]
	private	GameObject	m_BaseStampList;
	[SerializeField]
	private	GameObject	m_BaseIcon;
	[SerializeField]
	private	GameObject	m_BaseStamp;
	[SerializeField]
	private	GameObject	m_Block;

	[SerializeField]
	private	AssetBundleLoadAtlas	m_AtlasLoad;

	[SerializeField]
	private	UISprite	m_NaviChar;

	[SerializeField]
	private	UILabel		m_NaviCharLabel;

	/// <summary>
	/// Slots per page; the page count, slot indices and starting page all derive from it.
	/// </summary>
	private readonly int MAX_STAMP_COUNT = 20;


	/// <summary>
	/// Set by the first drag event of a press and cleared on release in PressCall_Up.
	/// </summary>
	private bool MyDragFlg = false;

	/// <summary>
	/// Once true, the rest of the press turns no more pages, so one swipe moves at most one page.
	/// </summary>
	private bool MyDragOnceFlg = false;

	/// <summary>
	/// Horizontal drag distance summed over the current press.
	/// </summary>
	private float MyDragValue = 0.0f;

	private	LitJson.CalreTo.TrophyStampInfoContainer	m_StampData;
	/// <summary>
	/// Number of pages built, max_step / 20 rounded up; the arrow and swipe bounds use it.
	/// </summary>
	private	int				m_ListCount;
	/// <summary>
	/// Animator of the stamp on the current step, which CheckStampAnimator waits on.
	/// </summary>
	private	Animator		m_StampAnimator;

	[SerializeField]
	private GameObject	MyCloseButton;

	// -------------------------------------------------------

	// 開く
	public static void Open( LitJson.CalreTo.TrophyStampInfoContainer _data )
	{
		var inst = PopupBase.load<PopupTrophyStamp> ("Prefabs/Frontmost/PopupTrophyStamp");
		inst._Open(_data);
	}
	
	private	void	_Open( LitJson.CalreTo.TrophyStampInfoContainer _data )
	{
		// Shown before the list is made: the close button's sprite is looked up among the active objects.
		gameObject.SetActive(true);

		// スタンプ一覧の作成
		CreateStampList( _data );

		m_Block.SetActive( true );	// 最前面表示中は最前面にブロックを配置します。
		
		appear(null);
		

		StartCoroutine( CheckStampAnimator() );
	}

	private void Awake ()
	{
		// Starts hidden; _Open activates it once the data is supplied.
		gameObject.SetActive(false);
	}

	
	// Escapeキーを押した時のアクション
	private void EscapeKeyAction()
	{
		// Escape acts only on Android and in the editors; other platforms return here.
		if( Application.platform != RuntimePlatform.Android &&
		   Application.platform != RuntimePlatform.WindowsEditor &&
		   Application.platform != RuntimePlatform.OSXEditor )
		{
			return;
		}
		
		// 表示移動中はタッチ出来ない
		if( WaitIcon.IsMoving() )
		{
			// 表示中はタッチ出来ない
			return;
		}
		
		
		if( !Input.GetKeyUp(KeyCode.Escape) )
		{
			return;
		}
		
		// 閉じる
		close();
	}
	
	
	private void Update ()
	{
		EscapeKeyAction();
		
		if (!gameObject.activeSelf) return;
		
		// The left arrow stops on the first page and the right arrow on the last, e.g. on index 2
		// when there are 3 pages.
		if (MyNodeListBase.GetCenterIndex() <= 0)
		{
			MyLArrowButtonPrefab.Stop();
		}
		else
		{
			MyLArrowButtonPrefab.Play();
		}
		
		if (MyNodeListBase.GetCenterIndex() == m_ListCount - 1)
		{
			MyRArrowButtonPrefab.Stop();
		}
		else
		{
			MyRArrowButtonPrefab.Play();
		}
		
		MyPageManager.NowPage(MyNodeListBase.GetCenterIndex());
	}

	public static bool isHelpPage(string key)
	{
		Debug.Log(string.Format("{0}", key));
		// Matching is by substring: the first entry whose KeyCode occurs anywhere in key wins, and
		// a null container means no page.
		if (dataContainer.MyHelpPageListContainer == null) return false;
		for (int i = 0; i < dataContainer.MyHelpPageListContainer.PageInfo.Length; i++)
		{
			if (key.Contains(dataContainer.MyHelpPageListContainer.PageInfo[i].KeyCode)) return true;
		}
		return false;
	}

	public static string GetHelpPageFile(string key)
	{
		if (dataContainer.MyHelpPageListContainer == null) return string.Empty;
		for (int i = 0; i < dataContainer.MyHelpPageListContainer.PageInfo.Length; i++)
		{
			if (key.Contains(dataContainer.MyHelpPageListContainer.PageInfo[i].KeyCode))
				return dataContainer.MyHelpPageListContainer.PageInfo[i].FileName;
		}
		return string.Empty;
	}
	
	public void PressCall_Click(string code)
	{
		switch (code)
		{
		case "RightArrowButton":
			// The arrow buttons check bounds before the sound, so a press at either end is silent.
			if (MyNodeListBase.GetCenterIndex() < m_ListCount - 1)
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				NextPage();
			}
			break;
			
		case "LeftArrowButton":
			if (MyNodeListBase.GetCenterIndex() > 0)
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				PrevPage();
			}
			break;
			
		case "CloseButton":
			// 音を流す
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

			if( Global.Get_PanelMissionTutorialIsFirst() )
			{
				MyPageTutorialManager.Forward( MyPageTutorialManager.Type.Mission );
			}
			// Closes by destroying the object directly instead of through close().
			Destroy(gameObject);

			break;	
		}
	}
	
	public void PressCall_Up(string code)
	{
		switch (code)
		{
		case "SwipeArea":
			MyDragFlg = false;
			break;
		}
	}
	
	public void PressCall_Drag(OnEventSendMessage.DragData data)
	{
		switch (data.name)
		{
		case "SwipeArea":
			if (!MyDragFlg)
			{
				MyDragValue = data.delta.x;
				
				MyDragFlg = true;
				
				MyDragOnceFlg = false;
			}
			else if (!MyDragOnceFlg)
			{
				// A positive total goes back a page and a negative one goes forward. Example:
				// deltas 100, 90, 10. The first event stores 100, the second adds 90 for 190, and
				// only the third sees 190 > 180 and calls PrevPage.
				if (MyDragValue > 180)
				{
					if (MyNodeListBase.GetCenterIndex() > 0)
					{
						PrevPage();
					}
					
					MyDragValue = data.delta.x;
					
					MyDragOnceFlg = true;
				}
				else if (MyDragValue < -180)
				{
					if (MyNodeListBase.GetCenterIndex() < m_ListCount - 1)
					{
						NextPage();
					}
					
					MyDragValue = data.delta.x;
					
					MyDragOnceFlg = true;
				}
				else
				{
					MyDragValue += data.delta.x;
				}
			}
			break;
		}
	}
	public void SetCloseButton(bool _flag)
	{
		// まだで演出が終わっていない状態
		MyCloseButton.GetComponent<BoxCollider>().enabled = _flag;
		MyCloseButton.GetComponentInChildren<UISprite>().color =_flag ? Color.white : Color.gray;
	}

	public void NextPage()
	{
		MyNodeListBase.Next(true);
	}

	public void PrevPage()
	{
		MyNodeListBase.Prev(true);
	}

	private	void	CreateStampList( LitJson.CalreTo.TrophyStampInfoContainer _data )
	{
		int	interval = 0;
		int rewardstep = 0;
		// Page count is max_step / 20 rounded up: 45 gives 2 + 1 = 3 pages, while 40 gives 3, then
		// drops to 2 because the remainder is 0.
		m_ListCount = ( _data.max_step / MAX_STAMP_COUNT ) + 1;
		if( _data.max_step % MAX_STAMP_COUNT == 0 )
		{
			m_ListCount -= 1;
		}
		// スタンプリスト作成
		for( int ii = 0; ii < m_ListCount; ii += 1 )
		{
			GameObject stapmlist = GameObject.Instantiate( m_BaseStampList );
			stapmlist.transform.parent = MyNodeListBase.transform;
			stapmlist.transform.localPosition = Vector3.zero;
			stapmlist.transform.localScale = Vector3.one;

			// Icons go into the UIGrid two levels below each page root.
			Transform parent = stapmlist.transform.GetChild(0).GetChild(0);
			UIGrid	grid = parent.GetComponent<UIGrid>();

			for( int jj = 0; jj < MAX_STAMP_COUNT; jj += 1 )
			{
				GameObject icon = GameObject.Instantiate( m_BaseIcon );
				ItemIconBase_v2	item = icon.GetComponent<ItemIconBase_v2>();
				icon.transform.parent = grid.transform;
                icon.transform.localScale = new Vector3( 0.75f, 0.75f, 1f );

				// reward_list is consumed in order and matched against the slot index, so it must
				// be sorted ascending by step; an entry whose step never matches blocks every
				// entry after it.
				if( rewardstep < _data.reward_list.Length &&
				   _data.reward_list[rewardstep].step == interval )
				{
					item.Set( _data.reward_list[rewardstep].contents_type,
					         _data.reward_list[rewardstep].item_id,
					         _data.reward_list[rewardstep].amount
					         );
					rewardstep += 1;
				}
				else
				{
					item.Set(-1);
				}


				// スタンプが無い時は表示しない
				if( interval <= _data.step )
				{
					GameObject stamp = GameObject.Instantiate( m_BaseStamp );
					stamp.transform.parent = icon.transform;
					stamp.transform.localPosition = Vector3.zero;
					stamp.transform.localScale = Vector3.one;

					Animator animator = stamp.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
					// 過去に獲得済みなら何もしない
					if( interval < _data.step )
					{
						animator.enabled = false;
						animator.GetComponent<SpriteRenderer>().enabled = false;
						animator.transform.GetChild(0).gameObject.SetActive(true);
					}
					else
					{
						m_StampAnimator = animator;
					}

				}


				interval += 1;
				// Stops at max_step, so the last page holds max_step % 20 slots (45 gives 5), or a
				// full 20.
				if( interval >= _data.max_step )
				{
					break;
				}
			}
			if( interval >= _data.max_step )
			{
				break;
			}

		}
		// Starts on the page holding the current step: step 23 gives page 1, offsetting the list
		// by 540 units.
		int		tempInt = _data.step / MAX_STAMP_COUNT;
		MyNodeListBase.SetPosition( new Vector2( 540 * tempInt, 0 ), new Vector2( -540 * tempInt, 0 ) );
		MyNodeListBase.Renew( MyNodeListBase.transform.GetChild(tempInt).gameObject );
		MyPageManager.Create( m_ListCount );


		MyCloseButton.GetComponentInChildren<UISprite>().color = Color.gray;
		// ナビちゃん表示
		m_AtlasLoad.Load( null, false );
		// The sprite name uses m_Navi + 1 padded to two digits, while the text array is indexed by
		// m_Navi itself, so m_Navi must be 0 to 2.
		m_NaviChar.spriteName = "tx_t_login_navi" + ( MyPageData.m_Navi + 1 ).ToString( "00" );
		string[]	NaviText = { "[000000]デイリートロフィーコンプリート\nおめでとう！[-]",
			"[000000]デイリートロフィーコンプリート\nおめでとうございます！[-]",
			"[000000]デイリートロフィーコンプリート\nおめでとう！[-]"};
		m_NaviCharLabel.text = NaviText[ MyPageData.m_Navi ];
	}
	private	IEnumerator	CheckStampAnimator()
	{
		// アニメーションが終わるのを待つ
		while( ( m_StampAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime ) < 1f )
		{
			yield return null;
		}

		m_StampAnimator.enabled = false;
		m_StampAnimator.transform.GetChild(0).gameObject.SetActive(true);


		// The stamped child is shown first and the animated sprite is hidden a frame later, so for
		// one frame both are visible.
		yield	return null;
		m_StampAnimator.GetComponent<SpriteRenderer>().enabled = false;
		
		
		// Only now is the block lifted and the close button brightened; its collider is left as it
		// was.
		m_Block.SetActive( false );
		MyCloseButton.GetComponentInChildren<UISprite>().color = Color.white;


		yield break;
	}
}

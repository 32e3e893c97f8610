/*
 * Presents a regular login bonus board of 3, 5, 7, 14 or 25 days from a LoginBonusCollection given
 * by SetState before Start runs. Start selects the matching frame and stamp set, fills item frames
 * and freezes earlier stamps. It also places the cursor on the next day and loads the background,
 * title, character and effect, using defaults for empty paths. FixedUpdate waits for today's stamp
 * animation, which Start hides until Opening shows it, and then opens a thanks popup once. The
 * popup's callback reveals the end collider and next-day hints, and an "EndCollider" click closes
 * at most once.
 */
using System;
using LitJson.CalreTo;
using UnityEngine;
using Object = UnityEngine.Object;

public class LoginBonusPrefab : MonoBehaviour
{
	/// <summary>
	/// Input for one board: the per-day present list, whose length selects the layout, plus the
	/// zero-based current day, two message lines, a limit text and optional asset paths. The
	/// constructor assigns arguments a to j in field order.
	/// </summary>
	public struct LoginBonusCollection
	{
		public int type;

		public PresentContainer[] container;

		public int day;

		public string msg1;

		public string msg2;

		public string limit;

		public string titlePath;

		public string bgPath;

		public string charPath;

		public string effPath;

		public LoginBonusCollection(int a, PresentContainer[] b, int c, string d, string e, string f, string g, string h, string i, string j)
		{
			type = a;
			container = b;
			day = c;
			msg1 = d;
			msg2 = e;
			limit = f;
			titlePath = g;
			bgPath = h;
			charPath = i;
			effPath = j;
		}
	}

	[SerializeField]
	private AssetBundleLoadObject MyBGLoader;

	[SerializeField]
	private AssetBundleLoadUITexture MyTitleLoader;

	[SerializeField]
	private AssetBundleLoadUITexture MyCharactorLoader;

	[SerializeField]
	private AssetBundleLoadStoryChr MyStoryChrLoader;

	[SerializeField]
	private AssetBundleLoadObject MyEffectLoader;

	[SerializeField]
	private GameObject MyEffectDummy;

	[SerializeField]
	private GameObject MyItemFrameObject_3Day;

	[SerializeField]
	private GameObject MyItemFrameObject_5Day;

	[SerializeField]
	private GameObject MyItemFrameObject_7Day;

	[SerializeField]
	private GameObject MyItemFrameObject_14Day;

	[SerializeField]
	private GameObject MyItemFrameObject_25Day;

	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_3Day;

	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_5Day;

	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_7Day;

	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_14Day;

	[SerializeField]
	private AssetBundleLoadAtlas MyLoadAtlas_25Day;

	[SerializeField]
	private AssetBundleLoadObject MyNextAnim_25Day;

	[SerializeField]
	private GameObject MyTalkWindow;

	[SerializeField]
	private UILabel MyMessageLabel;

	[SerializeField]
	private UILabel MyNextLabel;

	[SerializeField]
	private UILabel MyMessageLabel_25Day;

	[SerializeField]
	private UILabel MyNextLabel_25Day;

	[SerializeField]
	private BoxCollider MyEndCollider;

	[SerializeField]
	private GameObject MyStampObject_3Day;

	[SerializeField]
	private GameObject MyStampObject_5Day;

	[SerializeField]
	private GameObject MyStampObject_7Day;

	[SerializeField]
	private GameObject MyStampObject_14Day;

	[SerializeField]
	private GameObject MyStampObject_25Day;

	[SerializeField]
	private Animator[] MyStampAnimators_3Day;

	[SerializeField]
	private Animator[] MyStampAnimators_5Day;

	[SerializeField]
	private Animator[] MyStampAnimators_7Day;

	[SerializeField]
	private Animator[] MyStampAnimators_14Day;

	[SerializeField]
	private Animator[] MyStampAnimators_25Day;

	[SerializeField]
	private GameObject MyCursorObject;

	[SerializeField]
	private GameObject MyLoginBonusThanksPopupPrefab;

	[SerializeField]
	private GameObject MyLimitedFrameObject;

	[SerializeField]
	private UILabel MyLimitedDayLabel;

	[SerializeField]
	private GameObject MyUICamera51Object;

	[SerializeField]
	private GameObject My25DayLogoPlate;

	[SerializeField]
	private UISprite m_NaviChar;

	private const string TITLE_BEGINNER = "tx_t_login_title_bgn";

	private const string TITLE_LOGIN = "tx_t_login_title";

	private LoginBonusCollection MyLoginBonusCollection;

	private Action MyCloseAction;

	private bool MyCloseFlg;

	private string MyTitle;

	/// <summary>
	/// Today's zero-based slot, copied from the collection in Start. It indexes stamps, presents
	/// and the cursor position.
	/// </summary>
	private int MyDay;

	private PresentContainer MyItemContainer;

	/// <summary>
	/// Set when the thanks popup opens, so FixedUpdate opens it only once per board.
	/// </summary>
	private bool MyTanksFlg;

	/// <summary>
	/// Holds the frame array of the chosen layout, or null for the 25-day layout, which fills no
	/// item frames.
	/// </summary>
	private PresentItemFrameBase_v2[] MyItemFrameBases;

	private Animator[] MyStampAnimators;

	private GameObject MyLoginBonusThanksPopupObject;

	public bool isOpen
	{
		get
		{
			// A loader whose object Start deactivated counts as done, so an unused character or
			// effect loader never holds back readiness.
			if (MyBGLoader.gameObject.activeSelf && !MyBGLoader.isEnd)
			{
				return false;
			}
			if (MyTitleLoader.gameObject.activeSelf && !MyTitleLoader.isEnd)
			{
				return false;
			}
			if (MyCharactorLoader.gameObject.activeSelf && !MyCharactorLoader.isEnd)
			{
				return false;
			}
			if (MyStoryChrLoader.gameObject.activeSelf && !MyStoryChrLoader.isEnd)
			{
				return false;
			}
			if (MyEffectLoader.gameObject.activeSelf && !MyEffectLoader.isEnd)
			{
				return false;
			}
			return true;
		}
	}

	public void SetState(LoginBonusCollection collection, Action act)
	{
		MyLoginBonusCollection = collection;
		MyCloseAction = act;
	}

	public void PressCall_Click(string code)
	{
		if (code == "EndCollider")
		{
			_CloseAction();
		}
	}

	public void Opening()
	{
		// Start hid today's stamp. Activating it plays the animation that FixedUpdate watches.
		MyStampAnimators[MyDay].gameObject.SetActive(value: true);
	}

	private void _CloseAction()
	{
		if (!MyCloseFlg)
		{
			MyCloseAction();
			MyCloseFlg = true;
		}
	}

	/// <summary>
	/// Hides every layout and stamp group so that Start activates only the one matching the present
	/// count.
	/// </summary>
	private void Awake()
	{
		MyCloseFlg = false;
		MyEndCollider.gameObject.SetActive(value: false);
		MyNextLabel.gameObject.SetActive(value: false);
		MyTanksFlg = false;
		MyItemFrameObject_3Day.SetActive(value: false);
		MyItemFrameObject_5Day.SetActive(value: false);
		MyItemFrameObject_7Day.SetActive(value: false);
		MyItemFrameObject_14Day.SetActive(value: false);
		MyItemFrameObject_25Day.SetActive(value: false);
		MyStampObject_3Day.SetActive(value: false);
		MyStampObject_5Day.SetActive(value: false);
		MyStampObject_7Day.SetActive(value: false);
		MyStampObject_14Day.SetActive(value: false);
		MyStampObject_25Day.SetActive(value: false);
	}

	private void Start()
	{
		MyDay = MyLoginBonusCollection.day;
		// The number of presents picks the layout. Any other count calls the close callback at
		// once and skips the rest of setup.
		switch (MyLoginBonusCollection.container.Length)
		{
		case 3:
			MyItemFrameObject_3Day.SetActive(value: true);
			MyStampObject_3Day.SetActive(value: true);
			MyItemFrameBases = MyItemFrameBases_3Day;
			MyStampAnimators = MyStampAnimators_3Day;
			break;
		case 5:
			MyItemFrameObject_5Day.SetActive(value: true);
			MyStampObject_5Day.SetActive(value: true);
			MyItemFrameBases = MyItemFrameBases_5Day;
			MyStampAnimators = MyStampAnimators_5Day;
			break;
		case 7:
			MyItemFrameObject_7Day.SetActive(value: true);
			MyStampObject_7Day.SetActive(value: true);
			MyItemFrameBases = MyItemFrameBases_7Day;
			MyStampAnimators = MyStampAnimators_7Day;
			break;
		case 14:
			MyItemFrameObject_14Day.SetActive(value: true);
			MyStampObject_14Day.SetActive(value: true);
			MyItemFrameBases = MyItemFrameBases_14Day;
			MyStampAnimators = MyStampAnimators_14Day;
			break;
		case 25:
			// The 25-day layout turns off MyUICamera51Object and loads its own atlas. It also
			// names the navigator sprite from m_Navi, for example m_Navi 0 gives
			// tx_t_login_navi01.
			MyUICamera51Object.SetActive(value: false);
			MyItemFrameObject_25Day.SetActive(value: true);
			MyStampObject_25Day.SetActive(value: true);
			MyLoadAtlas_25Day.Load();
			m_NaviChar.spriteName = "tx_t_login_navi" + (MyPageData.m_Navi + 1).ToString("00");
			// The next-day animation is loaded only when today is index 23, the day before the
			// last of 25. It stays hidden until the popup closes.
			if (MyDay == 23)
			{
				MyNextAnim_25Day.Load();
			}
			MyNextAnim_25Day.gameObject.SetActive(value: false);
			MyTalkWindow.SetActive(value: false);
			MyMessageLabel.gameObject.SetActive(value: false);
			MyNextLabel_25Day.gameObject.SetActive(value: false);
			MyItemFrameBases = null;
			MyStampAnimators = MyStampAnimators_25Day;
			break;
		default:
			MyCloseAction();
			return;
		}
		MyTitle = "プレゼント";
		// The 25-day layout has its own pair of message labels. The next-day label stays hidden
		// until the popup closes.
		if (MyLoginBonusCollection.container.Length == 25)
		{
			MyMessageLabel_25Day.text = MyLoginBonusCollection.msg1;
			MyNextLabel_25Day.text = MyLoginBonusCollection.msg2;
		}
		else
		{
			MyMessageLabel.text = MyLoginBonusCollection.msg1;
			MyNextLabel.text = MyLoginBonusCollection.msg2;
		}
		// The 25-day layout has no frame array, so it skips filling item frames. Null entries are
		// left unfilled.
		if (MyItemFrameBases != null)
		{
			for (int i = 0; i < MyLoginBonusCollection.container.Length; i++)
			{
				if (MyLoginBonusCollection.container != null && MyLoginBonusCollection.container[i] != null)
				{
					MyItemFrameBases[i].Set(MyLoginBonusCollection.container[i]);
				}
			}
		}
		// Each stamp's sorting order equals its index, so later days draw above earlier ones.
		// Stamps before today stay visible with the Animator disabled. Today's stamp and later
		// ones are hidden, and today's waits for Opening.
		for (int j = 0; j < MyLoginBonusCollection.container.Length; j++)
		{
			MyStampAnimators[j].GetComponent<SpriteRenderer>().sortingOrder = j;
			if (j < MyDay)
			{
				MyStampAnimators[j].enabled = false;
			}
			else if (j == MyDay)
			{
				MyStampAnimators[j].gameObject.SetActive(value: false);
			}
			else
			{
				MyStampAnimators[j].gameObject.SetActive(value: false);
			}
		}
		MyCursorObject.SetActive(value: false);
		// The cursor is reparented to the grandparent of the next day's stamp and centred, but
		// only if a next day exists. For example, index 4 of 5 gets no cursor. The small layouts
		// enlarge it to 1.12.
		if (MyDay + 1 < MyLoginBonusCollection.container.Length)
		{
			MyCursorObject.transform.parent = MyStampAnimators[MyDay + 1].transform.parent.transform.parent;
			MyCursorObject.transform.localPosition = Vector3.zero;
			switch (MyLoginBonusCollection.container.Length)
			{
			case 3:
			case 5:
			case 7:
				MyCursorObject.transform.localScale = new Vector3(1.12f, 1.12f, 1f);
				break;
			case 14:
				MyCursorObject.transform.localScale = Vector3.one;
				break;
			case 25:
				MyCursorObject.transform.localScale = Vector3.one;
				break;
			}
		}
		// Today's present is handed to the thanks popup.
		MyItemContainer = MyLoginBonusCollection.container[MyDay];
		// A non-empty limit text shows the limited frame with that text. Otherwise the frame is
		// hidden.
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.limit))
		{
			MyLimitedFrameObject.SetActive(value: true);
			MyLimitedDayLabel.text = MyLoginBonusCollection.limit;
		}
		else
		{
			MyLimitedFrameObject.SetActive(value: false);
			MyLimitedDayLabel.text = string.Empty;
		}
		// Empty paths fall back to the default background and title textures.
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.bgPath))
		{
			MyBGLoader.Load(MyLoginBonusCollection.bgPath);
		}
		else
		{
			MyBGLoader.Load("BackGround/asset_c_bg0");
		}
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.titlePath))
		{
			MyTitleLoader.Load(MyLoginBonusCollection.titlePath);
		}
		else
		{
			MyTitleLoader.Load("Campaign/tx_t_login_title");
		}
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.charPath))
		{
			// A charPath containing a slash is loaded as a full texture path. Otherwise it is
			// appended to Story/Chr/chr, so "005" loads Story/Chr/chr005. The unused loader is
			// deactivated so that isOpen skips it.
			if (MyLoginBonusCollection.charPath.IndexOf("/") >= 0)
			{
				MyCharactorLoader.Load(MyLoginBonusCollection.charPath);
				MyStoryChrLoader.gameObject.SetActive(value: false);
			}
			else
			{
				MyCharactorLoader.gameObject.SetActive(value: false);
				MyStoryChrLoader.Load(string.Format("Story/Chr/chr{0}", MyLoginBonusCollection.charPath));
			}
		}
		else
		{
			MyCharactorLoader.gameObject.SetActive(value: false);
			// With no charPath, m_Navi indexes this three-entry array to choose a story character.
			// For example, m_Navi 1 loads Story/Chr/chr006 and sets face 3.
			int[] array = new int[3] { 1, 6, 40 };
			MyStoryChrLoader.Load("Story/Chr/chr" + array[MyPageData.m_Navi].ToString("000"));
			if (array[MyPageData.m_Navi] == 6)
			{
				MyStoryChrLoader.hasFaceNo = 3;
			}
		}
		// The dummy effect object is hidden in both branches. Without a path the effect loader is
		// deactivated so that isOpen ignores it.
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.effPath))
		{
			MyEffectLoader.Load(MyLoginBonusCollection.effPath);
			MyEffectDummy.SetActive(value: false);
		}
		else
		{
			MyEffectLoader.gameObject.SetActive(value: false);
			MyEffectDummy.SetActive(value: false);
		}
	}

	private void FixedUpdate()
	{
		// Does nothing before Start has chosen a stamp set, or after the popup has opened.
		if (MyStampAnimators == null || MyTanksFlg)
		{
			return;
		}
		// normalizedTime reaches 1 when the first pass of today's stamp animation on layer 0
		// finishes.
		if (MyStampAnimators[MyDay].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
		{
			MyLoginBonusThanksPopupObject = LoginBonusThanksPopup.Instance;
			// The popup receives the title, the one-based day (index 2 shows "3"), today's
			// present, a close callback and whether this is the 25-day layout. On close, the
			// callback enables the end collider and, when a next day exists, shows either the
			// index-23 next-day animation in place of the logo plate or the cursor. It then swaps
			// the message for the next-day line and destroys the popup.
			MyLoginBonusThanksPopupObject.GetComponent<LoginBonusThanksPopup>().Opening(new LoginBonusThanksPopup.InitialState().Set(MyTitle, (MyDay + 1).ToString(), MyItemContainer, delegate
			{
				MyEndCollider.gameObject.SetActive(value: true);
				if (MyDay + 1 < MyStampAnimators.Length)
				{
					if (MyDay == 23)
					{
						MyNextAnim_25Day.gameObject.SetActive(value: true);
						My25DayLogoPlate.SetActive(value: false);
					}
					else
					{
						MyCursorObject.SetActive(value: true);
					}
				}
				if (MyLoginBonusCollection.container.Length == 25)
				{
					MyMessageLabel_25Day.gameObject.SetActive(value: false);
					MyNextLabel_25Day.gameObject.SetActive(value: true);
				}
				else
				{
					MyMessageLabel.gameObject.SetActive(value: false);
					MyNextLabel.gameObject.SetActive(value: true);
				}
				Object.Destroy(MyLoginBonusThanksPopupObject);
			}, MyLoginBonusCollection.container.Length == 25));
			MyTanksFlg = true;
		}
	}

	/// <summary>
	/// Destroys the popup if it is still open when the board is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		MyItemFrameBases = null;
		MyStampAnimators = null;
		MyLoginBonusThanksPopupPrefab = null;
		Object.Destroy(MyLoginBonusThanksPopupObject);
		MyLoginBonusThanksPopupObject = null;
	}
}

/*
 * Shows a popup with one sort button for each supplied action, and reuses one weakly held window.
 * Open loads the prefab only when no live instance remains, then _Open grows the button pool,
 * fills and stacks the buttons, hides the extras and shows the window. Close shuts the window and
 * clears the shared reference, while Update lets Escape close it on some platforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSortWindow : PopupStackable
{
	/// <summary>
	/// Holds the shared window without keeping it alive, so Open reloads the prefab once the target
	/// is gone.
	/// </summary>
	private static System.WeakReference m_Instance = new System.WeakReference(null);
	//=====================================
	//カードの並び替えモード
	//=====================================

	//閉じるボタンのクリック
	[SerializeField] OnClickCallAction m_Close;
	[SerializeField] Transform m_WindowFrame;

	[SerializeField] UISlider m_Slider;
	[SerializeField] Transform m_Pivot;
	[SerializeField] SortButtonNode m_Prefab;

	List<SortButtonNode> m_Click = new List<SortButtonNode>();

	/// <summary>
	/// ソートウィンドウ
	/// </summary>
	/// <param name="default_type">カード情報の種類</param>
	/// <param name="default_mode">デフォルトの並びモード</param>
	/// <param name="orders">各並び替えボタンの処理</param>
	/// <param name="names">各並び替えボタンの名前</param>
	/// <returns></returns>
	public static CardSortWindow Open(int default_type, int default_mode, System.Action[] orders, string[] names)
	{
		CardSortWindow it = m_Instance.Target as CardSortWindow;
		
		if (it == null)
		{
			it = PopupBase.load<CardSortWindow>("Prefabs/Frontmost/SortWindow");
			m_Instance.Target = it;
		}
		
		return it._Open(default_type, default_mode, orders, names);
	}


	public static CardSortWindow Open(System.Action[] orders, string[] names)
	{
		// Uses the binder sort type and direction stored in MyPageData as the defaults.
		return Open(MyPageData.m_BinderSortType, MyPageData.m_BinderSortDir, orders, names);
	}
	
	public static void Close()
	{
		CardSortWindow it = m_Instance.Target as CardSortWindow;
		if (it != null)
		{
			it.close();
			m_Instance.Target=null;
		}
	}
	
	CardSortWindow _Open(int default_type, int default_mode, System.Action[] orders, string[] names)
	{
		gameObject.SetActive(true);
		
		m_Slider.value = 0;
		
		//--------
		if (orders.Length > m_Click.Count)
		{
			// Creates only the shortfall: with 3 pooled buttons and 5 orders, i is 2 and two
			// buttons are added.
			for (int i = orders.Length - m_Click.Count, n = 0; n < i; n++)
			{
				SortButtonNode newbtn = GameObject.Instantiate(m_Prefab);
				newbtn.transform.parent = m_Pivot;
				newbtn.transform.localPosition = Vector3.zero;
				newbtn.transform.localScale = Vector3.one;
				m_Click.Add(newbtn);
			}
		}
		
		for (int i = 0; i < m_Click.Count; i++)
		{
			if (i < orders.Length)
			{
				m_Click[i].gameObject.SetActive(true);
				// names must have at least as many entries as orders, because it is indexed by the
				// same i.
				m_Click[i].Set(names[i], orders[i]);
				// Each button sits 110 units below the previous one, so index 2 lands at y = -220.
				m_Click[i].transform.localPosition = new Vector3(0, i * -110, 0);
			}
			else
			{
				// Buttons left over from an earlier, longer call are hidden, not removed.
				m_Click[i].gameObject.SetActive(false);
			}
		}
		
		//最後に書く
		appear(null);

		//ポップアップ自体
		m_Close.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();
		};
		
		return this;
	}


	void ClickSortType(int id, System.Action act)
	{
		if (act != null)
		{
			act();
		}
		
	}
	
	void ClickSortMode(int id, System.Action act)
	{
		if (act != null)
		{
			act();
		}
		
	}

	void Awake()
	{
		// The window stays hidden until _Open activates it.
		gameObject.SetActive(false);
	}
	
	//===================================
	//イベント
	//===================================
	void EscapeKeyAction()
	{
		//制約プラットフォームのみ監視する
		if (Application.platform != RuntimePlatform.Android
		    && Application.platform != RuntimePlatform.WindowsEditor
		    && Application.platform != RuntimePlatform.OSXEditor)
		{
			return;
		}
		
		// Escape is ignored while the wait icon is moving.
		if (WaitIcon.IsMoving())
		{
			//ウエイト中はできない
			return;
		}
		
		// Reacts on key release, so Update's per-frame polling closes the window only once per
		// press.
		if (Input.GetKeyUp(KeyCode.Escape) == false)
		{
			return;
		}

		close();
	}
	
	
	void Update()
	{
		EscapeKeyAction();
	}
	
	public override	void	close()
	{
		//オーバーライド
		base.close();
	}
}

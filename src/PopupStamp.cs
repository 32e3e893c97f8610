/*
 * Stamp picker popup for chat. Open loads the prefab, and _Open stores the stamp list and the chat
 * table, wires the close and tab buttons, builds the owned tab and shows the popup. Each tab
 * change filters the list into m_SortStampList and, on the owned tab, sorts it. SetStampData then
 * lays the list out in m_NodeBase as pages of 12 stamp items. Every frame, Update closes the popup
 * on the back key and uses the centered page to enable or stop the left and right arrows and to
 * move the page indicator.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;
using CalreTo;

// チャットで使用するスタンプ選択のポップアップ
public class PopupStamp : PopupStackable
{
	// ステートの設定
	private enum eStampListType
	{
		/// <summary>
		/// eTake shows only stamps whose exp has reached norm; eAll shows every stamp that was
		/// passed in.
		/// </summary>
		eTake,		// 所持のみ
    eAll,			// 全て
    Max
	}

	// ノードリストのベース
	[SerializeField] private NodeListBase m_NodeBase;
	
	// スタンプアイテムのベース
	[SerializeField] private GameObject m_StampItemBase;
	
	// スタンプ枠のベース
	[SerializeField] private GameObject m_StampListBase;
	
	// ページ管理クラス
	[SerializeField] private PageManager m_PageManager;
	
	// 矢印ボタン（左右）
	[SerializeField] private ArrowButtonPrefab[] m_ArrowButton;
	
	// タブ画像の配列
	[SerializeField] private UISprite[] m_TabSprite;
	
	// 自身が所持しているスタンプリスト
	private List<UserStampContainer> m_StampList;
	
	// 表示用に絞り込み・並び替えたスタンプリスト
	private List<UserStampContainer> m_SortStampList;
	
	// 1ページに表示可能なスタンプリストの個数
  private readonly int STAMP_LIST_MAX = 12;
	
	// ページ数
	private int m_StampListCount;
	
	// チャットのロゴバーを制御するため、クラスの保持
	private ChatTableView m_Chat;
	
	// ボタンクリック時の処理まとめ
	private Dictionary<string, OnClickCallAction> m_Clicks;
	
	// 現在の状態保持
	private eStampListType m_Type;

	// ポップアップの生成
	public static void Open(List<UserStampContainer> _stamp, ChatTableView _chat)
	{
    // The stamps and the chat table are handed on to each StampItem created for the pages.
    PopupBase.load<PopupStamp>("Prefabs/Frontmost/PopupStampWindow")._Open(_stamp, _chat);
	}
	
	// ポップアップの中身を生成
	private void _Open(List<UserStampContainer> _stamp, ChatTableView _chat)
	{
		// Relies on m_Clicks being filled in Awake. SetButtonAction looks buttons up by name, and
		// the Dictionary indexer throws when a name is missing.
		SetButtonAction();
		
		m_StampList = _stamp;										// スタンプ情報
		m_Chat = _chat;													// チャットクラス
		
		// init is true because m_Type starts as eTake, the enum's first value. Without it, the
		// same-tab check would return before anything is built.
		ChangeTab(eStampListType.eTake, true);	// 所持タブを開く
		
		// ポップアップを開く
		appear(null);
		gameObject.SetActive(true);
	}
	
	private void Awake()
	{
		// アクションの連想
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		// The popup stays hidden until _Open activates it.
		gameObject.SetActive(false);
	}

	// エスケープキーが押された時のアクションを作成
	private void EscapeKeyAction()
	{
		// The back key is handled only on Android and in the Windows and macOS editors.
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor &&
			Application.platform != RuntimePlatform.OSXEditor)
		{
			return;
		}
		
		// Ignored while the wait icon is moving.
		if (WaitIcon.IsMoving())
		{
			return;
		}
		
		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		
		close();
	}
	
	private void Update()
	{
		// バックキー制御
		EscapeKeyAction();
		
		// ポップアップ表示中かどうか
		if (!gameObject.activeSelf) return;
		
		//----------------------
		//矢印ボタン、ページ数
		//----------------------
		
		// 真ん中の番号（見た目上の現在の番号）
		if (m_NodeBase.GetCenterIndex() <= 0) {
			// Index 0 is the first page, so the left arrow stops there.
			m_ArrowButton[0].Stop();
		}
		else {
			m_ArrowButton[0].Play();
		}
		
		// 総ページ数以上は移動不可
		if (m_NodeBase.GetCenterIndex() == m_StampListCount - 1) {
			// The right arrow stops on the last page, index m_StampListCount - 1.
			m_ArrowButton[1].Stop();
		}
		else {
			m_ArrowButton[1].Play();
		}
		
		// ページ
		m_PageManager.NowPage(m_NodeBase.GetCenterIndex());
	}

	// 閉じる処理
	public override void close()
	{
		base.close();
	}

	// 押された時の処理
	public void PressCall_Click(string code)
	{
		switch (code)
		{
		case "RightArrowButton":
			// Taps past either end do nothing and play no sound.
			if (m_NodeBase.GetCenterIndex() < m_StampListCount - 1)
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				NextPage();
			}
			break;
		case "LeftArrowButton":
			if (m_NodeBase.GetCenterIndex() > 0)
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				PrevPage();
			}
			break;
		}
	}
	
	// 次のページへ
	private void NextPage()
	{
		m_NodeBase.Next(true);
	}
	
	// 前のページへ
	private void PrevPage()
	{
		m_NodeBase.Prev(true);
	}

	// スタンプのリストを12個毎に保持して、TableViewのようなクラスで生成
	private void SetStampData()
	{
		// Splits m_SortStampList into pages of STAMP_LIST_MAX items. The page count is the
		// quotient plus one when there is a remainder: 25 stamps give 25/12 = 2, plus 1, so 3
		// pages with one item on the last; 24 give exactly 2; 0 give 0 pages. Every page gets a
		// new instance of m_StampListBase filled with new StampItem instances.
		m_NodeBase.ResetToImmediate();
		m_NodeBase.ResetPosition();
		
		// スタンプリストの全体数
		int num = 0;
		
		// スタンプリスト最大ページ数
		m_StampListCount = (m_SortStampList.Count / STAMP_LIST_MAX) + ((m_SortStampList.Count % STAMP_LIST_MAX == 0) ? 0 : 1);
    
    // 配列数 ＜ スタンプ数
    for (int i = 0; i < m_StampListCount; ++i)
    {
      // ノードリスト（SVの要素）の生成
      GameObject obj = Instantiate(m_StampListBase);
      
      // ノードの子クラス
      UIGrid uig = obj.transform.GetChild(0).GetChild(0).GetComponent<UIGrid>();
      
      // 所持スタンプの個数分Tableに表示する
      for (int j = 0; j < STAMP_LIST_MAX; ++j)
      {
        // 個数を超えた場合は処理終了
        if (num >= m_SortStampList.Count)
        {
          // Ends the last, partial page. With 25 stamps, num reaches 25 after the third page's
          // first item.
          break;
        }

        // スタンプリストのGameObject生成
        GameObject stampItem = Instantiate(m_StampItemBase);
        // Items go under the page's UIGrid, found as the first child of the page's first child, so
        // that Reposition arranges them.
        stampItem.transform.parent = uig.transform;
        // Items are drawn at half scale inside the page.
        stampItem.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        stampItem.SetActive(true);

        // スタンプリストにスタンプ情報を設定
        StampItem si = stampItem.GetComponent<StampItem>();
        // SetStamp receives the chat table and this popup together with the stamp data.
        si.SetStamp(m_SortStampList[num], m_Chat, this);
  
        // スタンプ数を進めるだけのインクリメント
        num++;
      }
      
	  // スタンプに対し、再度スクリプト上からリポジショニングを掛ける
	  uig.Reposition();
      
      // 所持配列数に対し、レイアウトを新規で生成する（TableViewと同じ手法）
      m_NodeBase.Add(obj);
    }
	
	// ノードリストを再度リポジショニング
	m_NodeBase.Renew(null);
	
	// レイアウトクラスのリポジショニング
	m_NodeBase.GetComponent<UIGrid>().Reposition();
	
	// プレハブの中にある不要なスタンプ情報は不可視へ
	m_StampItemBase.SetActive(false);
	
	// ページ数を番号化するため、Prefabを生成
	m_PageManager.Create(m_StampListCount);
	
	// 初回は左矢印をブロックするために使用
	m_ArrowButton[0].Stop();
	}
	
	// ボタンの開閉アクション
	private void SetButtonAction()
	{
		// バツボタン
		m_Clicks["CloseButton"].m_Action = () =>
		{
			close();
		};
		
		// 所持タブ
		m_Clicks["Tab1"].m_Action = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			ChangeTab(eStampListType.eTake);
		};
		
		// ストアタブ
		m_Clicks["Tab2"].m_Action = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			ChangeTab(eStampListType.eAll);
		};
	}

	// タブ切り替え時の挙動
	private void ChangeTab(eStampListType _type, bool init = false)
	{
		// 前と同じボタンなら処理しない
		if (m_Type == _type && !init) return;
		
		// The filter and sort below read m_Type, so it must be stored first.
		m_Type = _type;
		
		// 「所持」状態
		if (m_Type == eStampListType.eTake)
		{
			// The selected tab gets its _on sprite and the other tab its _off sprite.
			m_TabSprite[0].spriteName = "tx_c_ch_stamp_tab1_on";
			m_TabSprite[1].spriteName = "tx_c_ch_stamp_tab2_off";
		}
		// 「全て」状態
		else
		{
			m_TabSprite[0].spriteName = "tx_c_ch_stamp_tab1_off";
			m_TabSprite[1].spriteName = "tx_c_ch_stamp_tab2_on";
		}
		
		// 所持タブでは取得済みのスタンプのみに絞り込む
		m_SortStampList = m_StampList.FindAll(x => {
			// eAll keeps everything. eTake keeps a stamp once exp reaches norm: exp 5 with norm 5
			// passes, exp 4 does not.
			return (m_Type == eStampListType.eAll || x.exp >= x.norm);
		});
		
		// 所持タブでは使用順に並び替え
		if (m_Type == eStampListType.eTake) m_SortStampList.Sort(StampSort);

		// スタンプ一覧作成
		SetStampData();
	}

	/// <summary>
	/// Comparator for the owned tab. Stamps that both have counts go in ascending used_num order; a
	/// counted stamp comes before a -1 one; ties go by ascending stamp_id. Example: (used 2, id 5),
	/// (used 0, id 9), (used -1, id 1) sort as id 9, id 5, id 1.
	/// </summary>
	private int StampSort(UserStampContainer x, UserStampContainer y)
	{
    if (x.used_num != -1 && y.used_num != -1)
    {
      if (x.used_num < y.used_num)
      {
        return -1;
      }
      else if (x.used_num > y.used_num)
      {
        return 1;
      }
    }
    else
    {
      // At least one side is -1 here. A side with used_num of 0 or more sorts first; when both are
      // -1, neither check passes and stamp_id decides.
      if (x.used_num >= 0)
      {
        return -1;
      }
      else if (y.used_num >= 0)
      {
        return 1;
      }
    }

    // Equal counts, or two stamps without counts, fall back to ascending stamp_id, so distinct ids
    // always get a definite order.
    if (x.stamp_id < y.stamp_id)
    {
      return -1;
    }
    else if (x.stamp_id > y.stamp_id)
    {
      return 1;
    }

    return 0;
	}
}

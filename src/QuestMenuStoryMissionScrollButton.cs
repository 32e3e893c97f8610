/*
 * Builds a row of page-indicator dots under a paged scroll view and highlights the dot that
 * matches the page currently centered by UICenterOnChild. Initialize clones button nodes until
 * there is one per page, shows only the first area_num dots, collects the pages, then repaints the
 * dots. Update polls the centered object each frame and repaints only when it changes. The
 * highlighted dot comes from dataContainer's story selection id plus the page's Index, wrapped by
 * the story list length and then by area_num. Update does nothing until Initialize has set
 * m_CenterItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMenuStoryMissionScrollButton : MonoBehaviour {
	[SerializeField]
	private UIGrid m_ScrollButtonGrid;
	[SerializeField]
	private Transform m_ButtonNode;
	[SerializeField]
	private GameObject m_PageGrid;
	private UICenterOnChild m_CenterItem = null;

	private List<QuestStoryMissionPage2> m_Pages = new List<QuestStoryMissionPage2>();
	private List<UISprite> m_Sprites = new List<UISprite>();
	private int m_AreaNum = 0;
	private GameObject m_PrevItem = null;
	public void Initialize( int area_num ) {
		m_AreaNum = area_num;
		m_CenterItem = m_PageGrid.SafeGetComponent<UICenterOnChild>();

		// ボタンの数をページ数から生成する
		int num = m_ScrollButtonGrid.transform.childCount;
		// Starts at the existing child count, so a repeated call adds only the dots still missing;
		// surplus dots are never removed.
		for(int i = num; i < m_CenterItem.transform.childCount; ++i) {
			Transform child = Transform.Instantiate( m_ButtonNode );
			child.parent = m_ScrollButtonGrid.transform;
			child.localScale = Vector3.one;
		}

		// スプライトを取得。エリア数までスプライトをON　それ以外はOFF
		m_Sprites.Clear();
		num = m_ScrollButtonGrid.transform.childCount;
		for( int i=0; i<num; i++ ) {
			Transform child = m_ScrollButtonGrid.transform.GetChild( i );
			if( child == null ) { continue; }
			UISprite sp = child.GetComponent<UISprite>();
			if( sp == null ) { continue; }
			m_Sprites.Add( sp );

			// Dots past area_num are hidden but still kept in m_Sprites, so ButtonUpdate keeps
			// renaming them.
			if( i < area_num ) {
				m_Sprites[i].gameObject.SetActive( true );
			} else {
				m_Sprites[i].gameObject.SetActive( false );
			}
		}

		// ページの取得
		m_Pages.Clear();

		num = m_CenterItem.transform.childCount;
		for( int i=0; i<num; ++i ) {
			Transform child = m_CenterItem.transform.GetChild( i );
			if( child == null ){ continue; }
			QuestStoryMissionPage2 page = child.gameObject.GetComponent<QuestStoryMissionPage2>();
			if( page == null ) { continue; }
			m_Pages.Add( page );
		}

		// リポジション
		m_ScrollButtonGrid.Reposition();
		AllButtonUpdate();
	}

	void Update() {
		if( m_CenterItem == null ) { return; }
		// Remembering the last centered object means the dots are repainted only when the centered
		// page changes, not every frame.
		if( m_PrevItem == m_CenterItem.centeredObject ) { return; }
		AllButtonUpdate();
		m_PrevItem = m_CenterItem.centeredObject;
	}

	private void AllButtonUpdate() {
		for( int i=0; i<m_Pages.Count; i++ ) {
			if( m_Pages[i].gameObject == m_CenterItem.centeredObject ) {
				int center_index = dataContainer.EventQuestSelectId + m_Pages[i].Index;
				// Example: EventQuestSelectId 3, page Index 2 and 4 stories give (3+2)%4 = 1.
				center_index = center_index % dataContainer.Storylist.Length;
				ButtonUpdate( center_index );
				break;
			}
		}
	}

	private void ButtonUpdate( int center_index ) {
		for( int i=0; i<m_Sprites.Count; i++ ) {
			UISprite sp = m_Sprites[i];
			// Maps the story index onto the visible dots, e.g. 1 % 2 = 1 highlights the second
			// dot; area_num must be nonzero here or the modulo throws.
			center_index = center_index % m_AreaNum;	// 要素数が２の時に必要
			if( center_index == i ) {
				sp.spriteName = "tx_c_page1";
			} else {
				sp.spriteName = "tx_c_page2";
			}
		}
	}

}

/*
 * Manages a row of page indicator buttons with optional left and right arrows. Initialize removes
 * earlier clones, clones the template child up to the requested count, and repositions the grid.
 * It then places the arrows beside the grid and shifts everything for the chosen pivot.
 * Update(int) gives one visible button the first sprite and the rest the second.
 */
using UnityEngine;

public class ScrollButton : MonoBehaviour {
	public enum Pivot {
		Left,
		Right,
		Center
	}

	[SerializeField]
	private UIGrid m_ScrollButtonGrid = null;
	[SerializeField]
	private Transform m_ScrollButtonChild = null;

	[SerializeField]
	private UISprite m_LeftArrow = null;
	[SerializeField]
	private UISprite m_RightArrow = null;

	//ボタンの数
	int m_ViewCount = 0;

	public Pivot m_Pivot = Pivot.Center;

	/// <summary>
	/// Index 0 is always the template child, and later entries are clones.
	/// </summary>
	private System.Collections.Generic.List<Transform> m_ButtonChild = new System.Collections.Generic.List<Transform>();

	void OnEnable() {
		m_ScrollButtonGrid.Reposition();
	}

	/// <summary>
	/// 初期化
	/// count: ボタンの数
	/// </summary>
	/// <param name="count">Count.</param>
	public void Initialize(int count) {
		m_ViewCount = count;

		// Destroys every clone after the template, then the list is rebuilt starting from the
		// template alone.
		for (int i = 1; i < m_ButtonChild.Count; i++) {//元にするボタンだけ残します
			m_ButtonChild[i].parent = null;
			DestroyImmediate(m_ButtonChild[i].gameObject);
		}
		m_ButtonChild.Clear();

		if (m_ButtonChild.Count == 0) {
			m_ButtonChild.Add(m_ScrollButtonChild);
		}

		// A count of 0 or 1 creates no clones.
		for (int i = m_ButtonChild.Count; i < count; i++) {
			Transform sBannerChild = Instantiate(m_ScrollButtonChild);

			sBannerChild.parent = m_ScrollButtonGrid.transform;
			sBannerChild.localScale = Vector3.one;
			m_ButtonChild.Add(sBannerChild);
		}

		// Buttons past m_ViewCount are hidden, which after the rebuild can only be the template
		// when count is 0.
		for(int i = 0; i < m_ButtonChild.Count; i++) {
			if (i < m_ViewCount) {
				m_ButtonChild[i].gameObject.SetActive(true);
			} else {
			m_ButtonChild[i].gameObject.SetActive(false);
			}
		}

		m_ScrollButtonGrid.Reposition();

		Vector3 parentpos = m_ScrollButtonGrid.transform.parent.localPosition;
		// Half the grid width: 4 children at cellWidth 30 give 60, so a 40-wide left arrow sits at
		// parent x - 60 - 20.
		float size = m_ScrollButtonGrid.GetChildList().size * m_ScrollButtonGrid.cellWidth / 2;
		if (m_LeftArrow != null && m_RightArrow != null) {
			Vector3 leftPos = new Vector3(parentpos.x - size - (m_LeftArrow.width / 2), parentpos.y, parentpos.z);
			Vector3 rightPos = new Vector3(parentpos.x + size + (m_RightArrow.width / 2), parentpos.y, parentpos.z);

			m_LeftArrow.transform.localPosition = leftPos;
			m_RightArrow.transform.localPosition = rightPos;
		}

		AdjustmentPivot();
	}

	/// <summary>
	/// ピボットの値を調整
	/// </summary>
	void AdjustmentPivot() {
		// Total width is the grid plus both arrow widths, halved, and Left and Right pivots shift
		// everything by that half.
		float size = m_ScrollButtonGrid.GetChildList().size * m_ScrollButtonGrid.cellWidth;
		if (m_LeftArrow != null) {
			size += m_LeftArrow.width;
		}
		if (m_RightArrow != null) {
			size += m_RightArrow.width;
		}

		size /= 2;

		if (m_Pivot == Pivot.Center) {
			return;
		} else if (m_Pivot == Pivot.Left) {
			m_ScrollButtonGrid.transform.localPosition = new Vector3(size, 0, 0);
			if (m_LeftArrow != null) {
				m_LeftArrow.transform.localPosition += new Vector3(size, 0, 0);
			}
			if (m_RightArrow != null) {
				m_RightArrow.transform.localPosition += new Vector3(size, 0, 0);
			}
		} else if (m_Pivot == Pivot.Right) {
			m_ScrollButtonGrid.transform.localPosition = new Vector3(-size, 0, 0);
			if (m_LeftArrow != null) {
				m_LeftArrow.transform.localPosition += new Vector3(-size, 0, 0);
			}
			if (m_RightArrow != null) {
				m_RightArrow.transform.localPosition += new Vector3(-size, 0, 0);
			}
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update() {
	}

	/// <summary>
	/// 更新
	/// white_index:白塗りにするボタンの番号
	/// </summary>
	/// <param name="white_index">White index.</param>
	public void Update(int white_index) {
		// Only the first m_ViewCount buttons change, so a white_index outside that range leaves
		// them all on the second sprite.
		for (int i = 0; i < m_ButtonChild.Count; i++) {
			UISprite button = m_ButtonChild[i].GetComponent<UISprite>();
			if (i < m_ViewCount) {
				if (white_index == i) {
					button.spriteName = "tx_c_page1";
				}
				else {
					button.spriteName = "tx_c_page2";
				}
			}
		}
	}
}

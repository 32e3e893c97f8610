/*
 * Turns an NGUI scroll view into a table of cells and keeps instances only for the cells that
 * intersect the visible region. A subclass sets mIndexTableTail and mIndexTableHead, supplies
 * sizes through getCellSize and cells through createCell, and calls initTable before
 * updateTableExtent, which it runs again whenever the range or the sizes change. updateTableExtent
 * rebuilds the cumulative cell bounds and resizes a spacer widget so the scroll extent matches the
 * table. LateUpdate compares the panel's edges with those bounds and creates, reuses or releases
 * cells. After releaseTable both updates do nothing until initTable runs again.
 */
using UnityEngine;

/// <summary>
/// テーブルビュークラス
///
/// スクロールビューを用いたテーブルビューの基底クラス
/// </summary>
public abstract class TableView : MenuBase{
	
	// ---------------------------------------------------------------------
	
	/// <summary>
	/// スクロール方向。
	/// </summary>
	public enum Direction {
		
		/// <summary>
		/// 縦方向スクロール。
		/// </summary>
		Vertical,
		
		/// <summary>
		/// 横方向スクロール。
		/// </summary>
		Horizontal,
	}
	/// <summary>
	/// スクロール方向。
	/// </summary>
	public abstract Direction cDirection { get; }
	
	[SerializeField] protected UIScrollView m_ScrollView;
	
	/// <summary>
	/// セルのサイズの取得
	/// <param name="index">セルの番号</param>
	/// <returns>セルのサイズを返却</returns>
	/// </summary>
	protected abstract float getCellSize(int index);
	
	/// <summary>
	/// セルの生成
	/// <param name="index">セルの番号</param>
	/// <param name="cell">再利用可能なセル</param>
	/// <returns>生成したセルを返却</returns>
	/// </summary>
	protected abstract MonoBehaviour createCell(int index, MonoBehaviour cell);
	
	// ---------------------------------------------------------------------
	
	private MonoBehaviour[] mCells;
	/// <summary>
	/// Cumulative positions along the scroll axis. Entry k is the start of cell mCellBoundsTail +
	/// k, and the final entry is the end of the last cell, so there is one more entry than cells.
	/// Three cells of size 100 anchored at 0 give 0, 100, 200, 300.
	/// </summary>
	private float[] mCellBounds;
	/// <summary>
	/// Table index of mCellBounds[0]; it can be negative.
	/// </summary>
	private int mCellBoundsTail;
	
	/// <summary>
	/// Table range set by subclasses: cells exist from mIndexTableTail up to but not including
	/// mIndexTableHead. updateTableExtent must run after these change.
	/// </summary>
	protected int mIndexTableHead;
	protected int mIndexTableTail;
	
	/// <summary>
	/// Makes LateUpdate rebuild the cells even when the view has not moved; cleared at the end of
	/// every LateUpdate.
	/// </summary>
	private bool mInvalidateCells;
	
	/// <summary>
	/// Widget sized to the table so the scroll view's bounds follow the table length. A non-null
	/// spacer is what isTableInit checks.
	/// </summary>
	private UIWidget mSpacer;
	
	// ---------------------------------------------------------------------
	
	/// <summary>
	/// スリング力の取得
	/// <summary>
	public virtual float cSpringPanelStrength { get { return 10.0f; } }
	
	/// <summary>
	/// テーブル開始位置の取得
	/// <summary>
	protected float mPosTableHead { get; private set; }
	
	/// <summary>
	/// テーブル終了位置の取得
	/// <summary>
	protected float mPosTableTail { get; private set; }
	
	/// <summary>
	/// スクロールビュー開始位置の取得
	/// <summary>
	protected float mPosViewHead { get; private set; }
	
	/// <summary>
	/// スクロールビュー終了位置の取得
	/// <summary>
	protected float mPosViewTail { get; private set; }
	
	/// <summary>
	/// スクロールビュー中央位置の取得
	/// <summary>
	protected float mPosViewCenter { get; private set; }
	
	/// <summary>
	/// スクロールビュー開始位置のセル番号の取得
	/// <summary>
	protected int mIndexViewHead { get; private set; }
	
	/// <summary>
	/// スクロールビュー終了位置のセル番号の取得
	/// <summary>
	protected int mIndexViewTail { get; private set; }
	
	// ---------------------------------------------------------------------
	
	protected void initTable() {
	    Debug.Log("initTable");
		// Dropping the bounds makes the next updateTableExtent anchor the table at position 0
		// instead of keeping the old visible position.
		mCellBounds = null;
		mInvalidateCells = true;
		
		if (mSpacer != null) Destroy(mSpacer.gameObject);
		mSpacer = NGUITools.AddWidget<UIWidget>(m_ScrollView.gameObject);
		// The spacer pivots on its tail side, so its position is its lower or left edge and its
		// size grows toward the head.
		mSpacer.pivot = cDirection == Direction.Horizontal ? UIWidget.Pivot.Left : UIWidget.Pivot.Bottom;
		mSpacer.width = 8;
		mSpacer.height = 8;
		mSpacer.gameObject.SetActive(true);
	}
	
	protected bool isTableInit() {
		return mSpacer != null;
	}
	
	/// <summary>
	/// 対象のセルの取得
	/// <param name="index">取得したいセルの番号</param>
	/// <returns>取得したセルを返却</returns>
	/// </summary>
	protected MonoBehaviour getCell(int index) {
		// Only cells in the current view range exist. Any other index returns null, and so do view
		// slots outside the table range.
		if (mCells != null && mIndexViewTail <= index && index < mIndexViewHead) {
			return mCells[index - mIndexViewTail];
		}
		return null;
	}
	
	/// <summary>
	/// セル境界をビューポート座標から配列の添字へ変換
	/// <param name="index">取得したい配列の添字</param>
	/// <returns>セルの境界値を返却</returns>
	/// </summary>
	protected float getCellBound(int index) {
		// index is a table index, and mIndexTableHead gives the end of the last cell. An index
		// outside the bounds array, or no bounds yet, gives 0.
		if (mCellBounds != null) {
			index -= mCellBoundsTail;
			if (0 <= index && index < mCellBounds.Length) {
				return mCellBounds[index];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 現在の表示座標を配列の添字へ変換
	/// <param name="pos">現在の表示座標</param>
	/// <returns>配列の添字を返却</returns>"
	/// </summary>
	protected int getCellIndexFromPos(float pos) {
		if (mCellBounds != null) {
			// Passing Length - 1 as end keeps the result a cell index, never the final end bound.
			// Without bounds the result is int.MinValue.
			return mCellBoundsTail + searchCellBounds(pos, 0, mCellBounds.Length - 1);
		}
		return int.MinValue;
	}
	
	/// <summary>
	/// Binary search for the last bound at or below pos within [index, end - 1], clamped at both
	/// ends. With bounds 0, 100, 200, 300 and end 3: pos 150 gives 1, pos 350 gives 2 and pos -10
	/// gives 0.
	/// </summary>
	private int searchCellBounds(float pos, int index, int end) {
		while (index < end - 1) {
			int center = (index + end) / 2;
			if (pos < mCellBounds[center]) {
				end = center;
			} else {
				index = center;
			}
		}
		return index;
	}

	/// <summary>
	/// スクロールビューのアップデート
	/// </summary>
	protected virtual void updateTableExtent() {
		// Does nothing before initTable or after releaseTable.
		if (!isTableInit()) return;
		
		// crean cells.
		if (mCells != null) {
			// Cells in view that now fall outside the new table range are released. The rest stay
			// for LateUpdate to reuse or refresh.
			int head = System.Math.Max(mIndexViewTail, mIndexTableTail);
			int tail = System.Math.Min(mIndexViewHead, mIndexTableHead);
			for (int i = mIndexViewTail; i < mIndexViewHead; i++) {
				if ((i < head || tail <= i) && mCells[i - mIndexViewTail] != null) {
					releaseCell(mCells[i - mIndexViewTail]);
					mCells[i - mIndexViewTail] = null;
				}
			}
		}
		
		// setup cells.
		if (mIndexTableTail < mIndexTableHead) {
			int index;
			float pos;
			// When the old bounds overlap the new range, the bound nearest the view center keeps
			// its old position. This way content already on screen doesn't jump when cells are
			// added or removed at either end.
			if (mCellBounds != null) {
				int head = System.Math.Max(mIndexTableTail, mCellBoundsTail);
				int tail = System.Math.Min(mIndexTableHead, mCellBoundsTail + mCellBounds.Length - 1);
				if (head < tail) {
					index = mCellBoundsTail + searchCellBounds(mPosViewCenter, head - mCellBoundsTail, tail - mCellBoundsTail);
					// Steps to the next bound when the center is past the midpoint of the two,
					// which picks the nearer bound: with bounds 100 and 200 and center 160, it
					// picks 200.
					if ((getCellBound(index) + getCellBound(index + 1)) * 0.5f < mPosViewCenter) {
						index++;
					}
					pos = getCellBound(index);
				} else {
					// With no overlap, the anchor at position 0 is index 0 clamped into the range.
					// A range of 3 to 8 anchors 3; a range of -5 to -2 anchors its head, -2, so
					// the table ends at 0.
					if (0 < mIndexTableTail) {
						index = mIndexTableTail;
					} else if (mIndexTableHead < 0) {
						index = mIndexTableHead;
					} else {
						index = 0;
					}
					pos = 0.0f;
				}
			} else {
				// Same anchoring as above when no bounds exist yet.
				if (0 < mIndexTableTail) {
					index = mIndexTableTail;
				} else if (mIndexTableHead < 0) {
					index = mIndexTableHead;
				} else {
					index = 0;
				}
				pos = 0.0f;
			}
			
			// One more entry than cells, to hold the end bound of the last cell.
			mCellBounds = new float[mIndexTableHead + 1 - mIndexTableTail];
			mCellBoundsTail = mIndexTableTail;
			
			int currentIndex = index;
			float currentPos = pos;
			mCellBounds[currentIndex - mCellBoundsTail] = currentPos;
			// Fills forward from the anchor by adding each cell's size, then backward by
			// subtracting, so every bound is relative to the anchor position.
			while (currentIndex < mIndexTableHead) {
				currentPos += getCellSize(currentIndex++);
				mCellBounds[currentIndex - mCellBoundsTail] = currentPos;
			}
			currentIndex = index;
			currentPos = pos;
			while (mIndexTableTail < currentIndex) {
				currentPos -= getCellSize(--currentIndex);
				mCellBounds[currentIndex - mCellBoundsTail] = currentPos;
			}
		} else {
			mCellBounds = null;
			mCellBoundsTail = 0;
		}
		
		// With an empty range both positions read 0.
		mPosTableTail = getCellBound(mIndexTableTail);
		mPosTableHead = getCellBound(mIndexTableHead);
		
		float clipSize = cDirection == Direction.Horizontal ? m_ScrollView.panel.baseClipRegion.z : m_ScrollView.panel.baseClipRegion.w;
		float spacerPos;
		float spacerSize = mPosTableHead - mPosTableTail;
		// A table longer than the view is covered exactly. A shorter table gets a spacer as long
		// as the view, ending at the table head: with a table from 0 to 300 and a clip of 500, the
		// spacer starts at -200 and is 500 long.
		if (clipSize < spacerSize) {
			spacerPos = mPosTableTail;
		} else {
			spacerPos = mPosTableHead - clipSize;
			spacerSize = clipSize;
		}
		if (cDirection == Direction.Horizontal) {
			Vector3 localPosition = mSpacer.transform.localPosition;
			localPosition.x = spacerPos;
			mSpacer.transform.localPosition = localPosition;
			
			mSpacer.width = (int)spacerSize;
		} else {
			Vector3 localPosition = mSpacer.transform.localPosition;
			localPosition.y = spacerPos;
			mSpacer.transform.localPosition = localPosition;
			
			mSpacer.height = (int)spacerSize;
		}
		
		m_ScrollView.UpdateScrollbars();
		// Not clamped while the user is dragging, so an ongoing drag isn't pulled back.
		if (!m_ScrollView.isDragging) {
			m_ScrollView.RestrictWithinBounds(false);
		}
		
		// invalify cells.
		mInvalidateCells = true;
	}

	protected void LateUpdate() {
		if (!isTableInit()) return;
		
		// The panel corners give the view's tail and head edges along the scroll axis, in the
		// scroll view's local space.
		float viewTailPos = cDirection == Direction.Horizontal ? m_ScrollView.panel.localCorners[0].x : m_ScrollView.panel.localCorners[0].y;
		float viewHeadPos = cDirection == Direction.Horizontal ? m_ScrollView.panel.localCorners[1].x : m_ScrollView.panel.localCorners[1].y;
		// Cells are recomputed only when an edge moved or the cells were invalidated.
		if (viewTailPos != mPosViewTail || viewHeadPos != mPosViewHead || mInvalidateCells) {
			mPosViewTail = viewTailPos;
			mPosViewHead = viewHeadPos;
			mPosViewCenter = (mPosViewTail + mPosViewHead) * 0.5f;
			
			int preIndexViewHead = mIndexViewHead;
			int preIndexViewTail = mIndexViewTail;
			if (mCellBounds != null) {
				// The view covers the cell containing its tail edge through the cell containing
				// its head edge, hence the + 1. The search clamps both ends into the bounds array.
				mIndexViewTail = mCellBoundsTail + searchCellBounds(mPosViewTail, 0, mCellBounds.Length - 1);
				mIndexViewHead = mCellBoundsTail + searchCellBounds(mPosViewHead, 0, mCellBounds.Length - 1) + 1;
			} else {
				mIndexViewTail = 0;
				mIndexViewHead = 0;
			}
			
			if (mIndexViewHead != preIndexViewHead || mIndexViewTail != preIndexViewTail || mInvalidateCells) {
				// remove cells that have become out of sight.
				MonoBehaviour[]	preCells = mCells;
				// Cells that were visible and are now out of view are collected so newly visible
				// indices can reuse them.
				int preHead, preTail;
				MonoBehaviour[] collectCells;
				int collectCellsCount = 0;
				int collectCellsReadIndex = 0;
				if (preCells != null) {
					preHead = System.Math.Max(preIndexViewTail, mIndexViewTail);
					preTail = System.Math.Min(preIndexViewHead, mIndexViewHead);
					collectCells = new MonoBehaviour[preIndexViewHead - preIndexViewTail];
					for (int i = preIndexViewTail; i < preIndexViewHead; i++) {
						if (i < preHead || preTail <= i) {
							if (preCells[i - preIndexViewTail] != null) {
								collectCells[collectCellsCount++] = preCells[i - preIndexViewTail];
							}
						}
					}
				} else {
					// With no previous cells the kept range is empty and nothing can be reused.
					preHead = int.MaxValue;
					preTail = int.MinValue;
					collectCells = null;
				}
				
				// setup cells.
				if (mIndexViewTail < mIndexViewHead) {
					mCells = new MonoBehaviour[mIndexViewHead - mIndexViewTail];
					int viewTail = System.Math.Max(mIndexViewTail, mIndexTableTail);
					int viewHead = System.Math.Min(mIndexViewHead, mIndexTableHead);
					for (int i = viewTail; i < viewHead; i++) {
						MonoBehaviour cell;
						bool isUpdate;
						// Cells still in view are kept, and are passed to createCell again only
						// when the cells were invalidated. Newly visible indices take a collected
						// cell, or null, and always go through createCell.
						if (preHead <= i && i < preTail && preCells[i - preIndexViewTail] != null) {
							cell = preCells[i - preIndexViewTail];
							isUpdate = mInvalidateCells;
						} else {
							cell = collectCellsReadIndex < collectCellsCount ? collectCells[collectCellsReadIndex++] : null;
							isUpdate = true;
						}
						if (isUpdate) {
							cell = createCell(i, cell);
							if (cell != null) {
								// A cell returned inactive, such as a fresh or pooled one, is
								// parented to the scroll view with its rotation and scale reset
								// before it is activated.
								if (!cell.gameObject.activeSelf) {
									cell.transform.parent = m_ScrollView.transform;
									cell.transform.localRotation = Quaternion.identity;
									cell.transform.localScale = Vector3.one;
									cell.gameObject.SetActive(true);
								}
								
								if (cDirection == Direction.Horizontal) {
									// Each cell sits at its tail bound on the scroll axis.
									cell.transform.localPosition = new Vector3(getCellBound(i), 0.0f, 0.0f);
								} else {
									cell.transform.localPosition = new Vector3(0.0f, getCellBound(i), 0.0f);
								}
							}
						}
						// The slot stays null when createCell returns null.
						mCells[i - mIndexViewTail] = cell;
					}
				} else {
					mCells = null;
				}
				
				// recycle cells.
				while (collectCellsReadIndex < collectCellsCount) {
					// Collected cells not reused in this pass go to releaseCell.
					releaseCell(collectCells[collectCellsReadIndex++]);
				}
			}
		}
		// Cleared even when nothing changed, so one invalidation causes exactly one rebuild.
		mInvalidateCells = false;
	}
	
	/// <summary>
	/// セルの破棄
	/// <param name="cell">破棄したいセル</param>
	/// </summary>
	protected virtual void releaseCell(MonoBehaviour cell) {
		// Destroys the cell by default; subclasses can override this virtual method.
		Destroy(cell.gameObject);
	}
	
	/// <summary>
	/// セルの無効化
	/// </summary>
	protected void invalidateCells() {
		// The next LateUpdate passes every visible cell to createCell again.
		mInvalidateCells = true;
	}
	
	/// <summary>
	/// スクロール位置のリミット処理
	///
	/// 開始位置のスクロール
	/// <param name="pos">スクロールしたい位置。</param>
	/// </summary>
	protected void moveToHeadPos(float pos) {
		if (!isTableInit()) return;
		
		// Stops any running spring, then moves at once so the view's head edge lands on pos, and
		// clamps the result to the bounds.
		m_ScrollView.DisableSpring();
		if (cDirection == Direction.Horizontal) {
			m_ScrollView.MoveRelative(new Vector3(m_ScrollView.panel.localCorners[1].x - pos, 0.0f, 0.0f));
		} else {
			m_ScrollView.MoveRelative(new Vector3(0.0f, m_ScrollView.panel.localCorners[1].y - pos, 0.0f));
		}
		m_ScrollView.RestrictWithinBounds(false);
	}
	
	/// <summary>
	/// スクロール位置のリミット処理
	///
	/// 中間地点へのスクロール
	/// <param name="pos">スクロールしたい位置。</param>
	/// </summary>
	protected void scrollToHeadPos(float pos) {
		if (!isTableInit()) return;
		
		Vector3 localPosition = m_ScrollView.transform.localPosition;
		if (cDirection == Direction.Horizontal) {
			// The target offset puts the view's head edge at pos, and SpringPanel animates toward
			// it with cSpringPanelStrength.
			localPosition.x += m_ScrollView.panel.localCorners[1].x - pos;
		} else {
			localPosition.y += m_ScrollView.panel.localCorners[1].y - pos;
		}
		
		SpringPanel.Begin(m_ScrollView.panel.gameObject, localPosition, cSpringPanelStrength);
	}
	
	/// <summary>
	/// スクロール位置のリミット処理
	///
	/// 終了地点へのスクロール
	/// <param name="index">スクロールしたい番号。</param>
	/// <param name="onFinished">スクロールが終了した時に処理する関数。</param>
	/// </summary>
	protected void exclusiveScrollToTailIndex(int index, SpringPanelExclusive.OnFinished onFinished) {
		if (!isTableInit()) return;
		
		Vector3 localPosition = m_ScrollView.transform.localPosition;
		if (cDirection == Direction.Horizontal) {
			// The target puts the view's tail edge on the tail bound of cell index; onFinished is
			// attached to the spring that SpringPanelExclusive.Begin returns.
			localPosition.x += m_ScrollView.panel.localCorners[0].x - getCellBound(index);
		} else {
			localPosition.y += m_ScrollView.panel.localCorners[0].y - getCellBound(index);
		}
		
		SpringPanelExclusive.Begin(m_ScrollView.panel.gameObject, localPosition, cSpringPanelStrength).onFinished = onFinished;
	}
	
	/// <summary>
	/// 排他制御状態の確認
	/// </summary>
	protected bool isExclusiveScroll() {
		return SpringPanelExclusive.isEnableSpring(m_ScrollView.gameObject);
	}
	
	/// <summary>
	/// テーブルの破棄
	/// </summary>
	protected void releaseTable() {
	    Debug.Log("releaseTable");
		if (mCells != null) {
			foreach (MonoBehaviour cell in mCells) {
				// releaseCell is passed every non-null slot; null ones outside the table range are skipped.
				if (cell != null) releaseCell(cell);
			}
			mCells = null;
		}
		
		// Stops any exclusive scroll that is still running.
		SpringPanelExclusive.DisableSpring(m_ScrollView.gameObject);
		
		// Destroying the spacer makes isTableInit false, so LateUpdate and updateTableExtent stop
		// until initTable is called again.
		if (mSpacer != null) {
			Destroy(mSpacer.gameObject);
			mSpacer = null;
		}
	}
}

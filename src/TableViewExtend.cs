/*
 * Feeds a vertical TableView from a ring buffer of items addressed by signed indices, with ids
 * rising toward the head (higher indices) and falling toward the tail. Subclasses supply the
 * buffer sizes, the item ids and the actual fetchDatas request. Each fetch asks for cFetchCount +
 * 1 items, stores at most cFetchCount, and treats a short reply as the end in that direction. Head
 * and tail fetches grow one side and trim the other to cDataCount entries. prepareResume records
 * an anchor item and a view offset, which fetchDatasResume later uses to rebuild the buffer and
 * restore the scroll position.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public abstract class TableViewExtend : TableView
{
	/// 表示に使用するプレハブ.
	[SerializeField] protected CellBase m_PrefabCell = null;
	/// 非表示時の演出に使用するプレハブ.
	[SerializeField] protected CellBase m_PrefabExtendCell = null;
	/// チャットメニュー.
	[SerializeField] protected ChatMenu m_ChatMenu = null;

	/// プレハブのキャッシュ.
	protected PrefabCache mPrefabCache = new PrefabCache();
	/// データバッファ.
	private object[] mDatas;
	/// バッファの登録済先頭インデックス.
	protected int mIndexDatasHead = 0;
	/// バッファの登録済末尾インデックス.
	protected int mIndexDatasTail = 0;
	/// バッファの最大数.
	protected abstract int cDataReserved { get; }
	/// 表示域の最大数.
	protected abstract int cDataCount { get; }
	/// バッファに入れる際の一回辺りの取得数.
	protected abstract int cFetchCount { get; }
	/// フェッチ開始時のID(dataId).
	protected long mLatestId = long.MaxValue;
	/// フェッチ終了時のID(dataId).
	protected long mOldestId { get; private set; }
	/// tableの向き.
	public override TableView.Direction cDirection { get { return TableView.Direction.Vertical; } }

	/// テーブル初期化中か.
	protected bool mFirstFetch { get; private set; }
	/// 再開処理時のフェッチ先頭ID(dataId).
	private long mResumeFetchId;
	/// 再開処理時のフェッチ末尾ID(dataId).
	private long mResumeOldestId;
	/// 再開処理時の表示位置ID(dataId).
	private long mResumeReposId;
	/// 再開処理時の表示位置オフセット(before).
	private float mResumeReposOffsetA;
	/// 再開処理時の表示位置オフセット(after).
	private float mResumeReposOffsetB;
	/// データ更新時刻のバッファ.
	protected DateTime mFetchDate;
	/// データ最終更新時刻.
	protected DateTime mUpdateTimeDate { get; private set; }
	/// テーブルが初期化されているか.
	protected bool mIsTableInitialized { get; private set; }

	/// データバッファのクリア.
	protected void clearTable() {
		Debug.Log("clearTable");
		// Head equal to tail means an empty range. getHeadId then returns MaxValue and getTailId
		// returns MinValue, which the fetch methods treat as nothing to extend from.
		mIndexDatasHead = 0;
		mIndexDatasTail = 0;
		mFirstFetch = true;
		mLatestId = long.MaxValue;
		mOldestId = long.MinValue;
		initGlyphCache();
		updateTableExtent();
		moveToHeadPos(mPosTableHead);
	}
	/// データの取得.
	protected object getData(int index) {
		// Only indices in [Tail, Head) are readable. The modulo is corrected for negatives: with
		// length 50, index -1 gives -1 % 50 = -1, which maps to slot 49.
		if(mDatas != null && mIndexDatasTail <= index && index < mIndexDatasHead) {
			int mod = index % mDatas.Length;
			return mDatas[mod < 0 ? mod + mDatas.Length : mod];
		}
		return null;
	}
	/// データのセット.
	protected void setData(int index, object value) {
		if(mDatas != null) {
			// Writes without a range check; callers move Tail or Head around the index themselves.
			// Slots wrap, so entries stay distinct only while Head - Tail does not exceed
			// mDatas.Length.
			int mod = index % mDatas.Length;
			mDatas[mod < 0 ? mod + mDatas.Length : mod] = value;
		}
		invalidateCells();
	}
	/// IDの取得.
	protected virtual long getDataId(object data) {
		// MinValue doubles as the no-id value that the fetch and resume methods check for.
		return long.MinValue;
	}
	/// IDの取得.
	protected long getDataId(int index) {
		return getDataId(getData(index));
	}
	/// バッファに登録されている先頭のIDを返す.
	protected long getHeadId() {
		// Head is exclusive, so the highest entry sits at Head - 1. MaxValue is returned when the
		// buffer is empty.
		object data = getData(mIndexDatasHead - 1);
		return data != null ? getDataId(data) : long.MaxValue;
	}
	/// バッファに登録されている末尾のIDを返す.
	protected long getTailId() {
		object data = getData(mIndexDatasTail);
		return data != null ? getDataId(data) : long.MinValue;
	}
	/// 先頭に追加処理可能か.
	protected bool isHeadContinued() {
		// True when the head entry's id is below mLatestId, for example after fetchDatasTail
		// trimmed the head.
		return getHeadId() < mLatestId;
	}
	/// 末尾に追加処理可能か.
	protected bool isTailContinued() {
		return mOldestId < getTailId();
	}

	/// データ取得処理.
	protected virtual void fetchDatas(int getType, long id, int count, Action<object[]> complete) {}
	/// データ取得開始処理.
	protected void startConnection() {
		// MaxValue marks a request in flight. initTable lowers it to the current time.
		mFetchDate = DateTime.MaxValue;
	}
	/// データ取得終了処理.
	protected void endConnection() {
		mFetchDate = DateTime.Now;
	}
	/// データ取得エラー処理.
	protected RpcoderErrorHandler getConnectionError(Action retry) {
		return PopupError.GetHandler(retry);
	}
	/// テーブルが初期化されていなければキャンセル.
	protected bool isConnectionCancelled { get { return !mIsTableInitialized; } }

	/// 初回データを入れる.
	protected void fetchDatasFirst() {
		Debug.Log("fetchDatasFirst");
		clearTable();
		// The one item beyond cFetchCount is never stored. It only shows whether more data exists
		// past the last stored item.
		fetchDatas(0, -1, cFetchCount + 1, datas => {
			if(datas != null) {
				mUpdateTimeDate = DateTime.Now;
				mFirstFetch = false;
				int count = Math.Min(datas.Length, cFetchCount);
				for(int i = 0 ; i < count ; i++) {
					setGlyphCache(datas[i]);
					// Items are written at falling indices starting from 0, so datas[0] lands at
					// -1, the head, and later items go toward the tail.
					setData(--mIndexDatasTail, datas[i]);
				}
				mLatestId = getHeadId();
				// A short reply means the tail holds the last item, so isTailContinued turns
				// false.
				if(datas.Length < cFetchCount + 1) {
					mOldestId = getTailId();
				}
				updateGlyphCache();
				updateTableExtent();
				moveToHeadPos(mPosTableHead);
			}
		});
	}
	/// 先頭にデータを足す.
	protected void fetchDatasHead() {
		Debug.Log("fetchDatasHead");
		long id = getHeadId();
		// MaxValue means the buffer is empty, so there is no head id to continue from.
		if(id != long.MaxValue) {
			fetchDatas(2, id, cFetchCount + 1, datas => {
				if(datas != null) {
					updateTime(0);
					// Decided before the new items are added: the view scrolls to the head only if
					// the buffer had reached mLatestId and the user is not dragging.
					bool scrollToHead = 0 < datas.Length && !isHeadContinued() && !m_ScrollView.isDragging;
					int count = Math.Min(datas.Length, cFetchCount);
					for(int i = 0 ; i < count ; i++) {
						setGlyphCache(datas[i]);
						setData(mIndexDatasHead++, datas[i]);
					}
					// Advances the tail so at most cDataCount entries remain. For example,
					// cDataCount 100, Head 30 and Tail -80 give Tail -70.
					int indexTail = mIndexDatasHead - cDataCount;
					if(mIndexDatasTail < indexTail) {
						mIndexDatasTail = indexTail;
					}
					if(datas.Length < cFetchCount + 1) {
						mLatestId = getHeadId();
					}
					updateGlyphCache();
					updateTableExtent();
					if(scrollToHead) {
						scrollToHeadPos(mPosTableHead);
					}
				}
			});
		}
	}
	/// 末尾にデータを足す.
	protected void fetchDatasTail() {
		Debug.Log("fetchDatasTail");
		long id = getTailId();
		if(id != long.MinValue) {
			fetchDatas(1, id, cFetchCount + 1, datas => {
				if(datas != null) {
					updateTime(0);
					int count = Math.Min(datas.Length, cFetchCount);
					for(int i = 0 ; i < count ; i++) {
						setGlyphCache(datas[i]);
						setData(--mIndexDatasTail, datas[i]);
					}
					// Mirror of the head case: trims the head so at most cDataCount entries
					// remain, with no scrolling.
					int indexHead = mIndexDatasTail + cDataCount;
					if(indexHead < mIndexDatasHead) {
						mIndexDatasHead = indexHead;
					}
					if(datas.Length < cFetchCount + 1) {
						mOldestId = getTailId();
					}
					updateGlyphCache();
					updateTableExtent();
				}
			});
		}
	}
	/// 指定範囲のデータ情報を更新する.
	protected void fetchDatasUpdate() {
		if(mIndexDatasTail < mIndexDatasHead) {
			// Centers a cFetchCount-wide window on the visible cells, then clamps it into [Tail,
			// Head). With view 10..20 and cFetchCount 8, the window is 11..19. With Head 17 it
			// becomes 9..17, starting at Tail instead if Tail is higher.
			int indexTail = (mIndexViewHead + mIndexViewTail - cFetchCount) / 2;
			int indexHead;
			if(indexTail < mIndexDatasTail) {
				indexTail = mIndexDatasTail;
				indexHead = indexTail + cFetchCount;
				if(mIndexDatasHead < indexHead) {
					indexHead = mIndexDatasHead;
				}
			}
			else {
				indexHead = indexTail + cFetchCount;
				if(mIndexDatasHead < indexHead) {
					indexHead = mIndexDatasHead;
					indexTail = indexHead - cFetchCount;
					if(indexTail < mIndexDatasTail) {
						indexTail = mIndexDatasTail;
					}
				}
			}

			long id = getDataId(indexTail);
			if(id != long.MinValue) {
				Debug.Log("fetchDatasUpdate");
				fetchDatas(4, id, indexHead - indexTail, datas => {
					if(datas != null) {
						updateTime(0);
						int index = 0;
						// Walks the buffer from the window start and replaces an entry only when
						// its id equals the next reply item's id. Unmatched buffered entries are
						// skipped, and reply items are consumed in order.
						while(index < datas.Length && indexTail < mIndexDatasHead) {
							if(getDataId(datas[index]) == getDataId(indexTail)) {
								setGlyphCache(datas[index]);
								setData(indexTail, datas[index++]);
							}
							indexTail++;
						}
						updateGlyphCache();
						updateTableExtent();
					}
				});
			}
		}
	}

	/// 再開の下準備をする.
	protected void prepareResume() {
		if(mIndexDatasTail < mIndexDatasHead) {
			// Same window as fetchDatasUpdate. Its first id is where fetchDatasResume will request
			// from.
			int indexTail = (mIndexViewHead + mIndexViewTail - cFetchCount) / 2;
			if(indexTail < mIndexDatasTail) {
				indexTail = mIndexDatasTail;
			}
			else if(mIndexDatasHead < indexTail + cFetchCount) {
				indexTail = mIndexDatasHead - cFetchCount;
				if(indexTail < mIndexDatasTail) {
					indexTail = mIndexDatasTail;
				}
			}
			mResumeFetchId = getDataId(indexTail);
			mResumeOldestId = mOldestId;

			float centerPos = mPosViewCenter;
			// Anchors on the cell under the view center, clamped into the buffered range.
			int index = getCellIndexFromPos(centerPos);
			if(index < mIndexDatasTail) {
				index = mIndexDatasTail;
			}
			else if(mIndexDatasHead <= index) {
				index = mIndexDatasHead - 1;
			}
			mResumeReposId = getDataId(index);
			float boundBefore = getCellBound(index);
			float boundAfter = getCellBound(index + 1);
			// Offset A is the center's fraction inside the anchor cell, and B is the distance when
			// the center falls outside it. Bounds 100..140 with center 110 give A 0.25 and B 0.
			if(boundAfter <= boundBefore) {
				mResumeReposOffsetA = 0.0f;
				mResumeReposOffsetB = 0.0f;
			}
			else if(centerPos < boundBefore) {
				mResumeReposOffsetA = 0.0f;
				mResumeReposOffsetB = boundBefore - centerPos;
			}
			else if(boundAfter < centerPos) {
				mResumeReposOffsetA = 1.0f;
				mResumeReposOffsetB = boundAfter - centerPos;
			}
			else {
				mResumeReposOffsetA = (centerPos - boundBefore) / (boundAfter - boundBefore);
				mResumeReposOffsetB = 0.0f;
			}
		}
	}
	/// 再開の下準備をキャンセルする.
	protected void removeResume() {
		// MinValue means not prepared; the constructor sets it too. prepareResume on an empty
		// buffer leaves it unchanged.
		mResumeFetchId = long.MinValue;
	}
	/// 再開の下準備ができているか.
	protected bool isResumePrepared() {
		return mResumeFetchId != long.MinValue;
	}
	/// 再開のデータ更新処理.
	protected void fetchDatasResume() {
		Debug.Log("fetchDatasResume");
		clearTable();
		fetchDatas(4, mResumeFetchId, cFetchCount + 1, datas => {
			if(datas != null) {
				mUpdateTimeDate = DateTime.Now;
				mFirstFetch = false;
				int count = Math.Min(datas.Length, cFetchCount);
				// Items go in at rising indices starting from -count, the reverse of
				// fetchDatasFirst, so Head ends at 0. For example, count 5 fills -5..-1.
				mIndexDatasHead = -count;
				mIndexDatasTail = -count;
				for(int i = 0 ; i < count ; i++) {
					setGlyphCache(datas[i]);
					setData(mIndexDatasHead++, datas[i]);
				}
				if(datas.Length < cFetchCount + 1) {
					mLatestId = getHeadId();
				}
				// Restores the tail limit saved by prepareResume, which clearTable had reset.
				mOldestId = mResumeOldestId;
				updateGlyphCache();
				updateTableExtent();

				float centerPos = mPosViewCenter;
				int index = mIndexDatasTail;
				// Finds the first entry whose id is not below the saved anchor id, or else the
				// last entry. It then shifts the view so the point given by offsets A and B sits
				// at the view center again.
				while(index < mIndexDatasHead - 1 && getDataId(index) < mResumeReposId) {
					index++;
				}
				float boundBefore = getCellBound(index);
				float boundAfter = getCellBound(index + 1);
				moveToHeadPos(mPosViewHead - centerPos + boundBefore + (boundAfter - boundBefore) * mResumeReposOffsetA - mResumeReposOffsetB);
			}
		});
	}

	/// グリフキャッシュの初期化.
	protected virtual void initGlyphCache() {}
	/// グリフキャッシュへの読み込み.
	protected virtual void setGlyphCache(object data) {}
	/// グリフキャッシュ書き込み処理.
	protected void updateGlyphCache() {
		GlyphCache.instance.update();
	}

	/// 時刻表示更新処理.
	protected void updateTime(double interval) {
		DateTime currDate = DateTime.Now;

		double elapsed = (currDate - mUpdateTimeDate).TotalMilliseconds;
		// Runs only when more than interval milliseconds have passed since the last update, so 0
		// lets any elapsed time through. Every buffered index then gets onUpdateTime.
		if(interval < elapsed) {
			mUpdateTimeDate = currDate;
			for(int index = mIndexDatasTail ; index < mIndexDatasHead; index++) {
				onUpdateTime(index, elapsed);
			}
			invalidateCells();
		}
	}
	/// 時刻表示更新処理(子クラスで処理を記述).
	protected virtual void onUpdateTime(int index, double elapsed) {}

	/// 初期化処理.
	protected void initTable() {
		base.initTable();
		DateTime date = DateTime.Now;
		// Lowers mFetchDate to now if it is later, including the MaxValue set by startConnection.
		// Marking the table initialized makes isConnectionCancelled false.
		if(date < mFetchDate) {
			mFetchDate = date;
		}
		mIsTableInitialized = true;
	}
	/// サイズの取得処理.
	protected override float getCellSize(int index) {
		// Indices outside [Tail, Head) use the extend prefab's height, and buffered ones use the
		// normal cell height.
		if(index < mIndexDatasTail || mIndexDatasHead <= index) {
			return m_PrefabExtendCell.m_Pivot.height;
		}
		return m_PrefabCell.m_Pivot.height;
	}
	/// セルの表示処理.
	protected override MonoBehaviour createCell(int index, MonoBehaviour cell) {
		// Only out-of-range cells are built here; buffered indices get null.
		if(index < mIndexDatasTail || mIndexDatasHead <= index) {
			return mPrefabCache.instantinate(m_PrefabExtendCell, cell) as CellBase;
		}
		return null;
	}
	/// セルの格納処理.
	protected override void releaseCell(MonoBehaviour cell) {
		mPrefabCache.recycle(cell);
	}
	/// セルの削除処理.
	protected void releaseTable() {
		GlyphCache.instance.clear();
		// Every slot is nulled and the table is marked uninitialized before the base release, so
		// isConnectionCancelled is true afterwards.
		for(int i = 0 ; i < cDataReserved ; i++) {
			mDatas[i] = null;
		}
		mIsTableInitialized = false;
		base.releaseTable();
		System.GC.Collect();
	}

	/// 親クラス.
	public class CellBase : MonoBehaviour {
		/// ピボット.
		[SerializeField] internal UIWidget m_Pivot = null;
	}

	protected TableViewExtend() {
		// cDataReserved is read in the base constructor, before any subclass constructor body
		// runs, so its override must not rely on subclass fields set there.
		mDatas = new object[cDataReserved];
		mResumeFetchId = long.MinValue;
	}
}

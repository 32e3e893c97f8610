/*
 * Keeps a short clan log list refreshed from the server, holding at most 40 entries. LateUpdate
 * polls every 10 seconds, refetching from scratch when the list is empty and otherwise asking
 * fetchDatasHead for entries newer than the head; it pauses polling during an exclusive scroll or
 * while m_IsHelping is set. fetchDatasHead adds the new entries at the head, then trims the tail
 * with clipDatasHead, scrolling first when the view still shows rows that would be cut.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;

//--------------------------------
//クランログ一覧
//--------------------------------
public abstract class LogTableView : ChatTableViewBase
{
	protected override int cDataReserved
	{
		get { return cDataCount * 2; }
	}

	protected override int cDataCount
	{
		get { return cFetchCount; }
	}

	protected override int cFetchCount
	{
		get { return 40; }
	}

	protected virtual double cFetchFirstInterval
	{
		get { return 3.0; }
	}

	protected virtual double cFetchUpdateInterval
	{
		get { return 10.0; }
	}

	protected virtual float cFetchScrollDetection
	{
		get { return -150.0f; }
	}

	protected virtual long cUpdateTimeInterval
	{
		get { return 10000; }
	}

	protected void fetchDatasHead()
	{
        Debug.Log("fetchDatasHead");

        long headId = getHeadId();

		// Nothing is requested when getHeadId returns long.MaxValue.
		if( headId == long.MaxValue )
		{
			return;
		}

		fetchDatas( 2, headId, cFetchCount, ( datas ) =>
		{
			if( datas != null && 0 < datas.Length )
			{
				updateTime( 0.0 );

				foreach( var data in datas )
				{
					setData( mIndexDatasHead ++, data );
				}

				if( cFetchScrollDetection < mPosViewHead - mPosTableHead && !m_ScrollView.isDragging )
				{
					clipDatasHead();

					updateTableExtent();

					scrollToHeadPos( mPosTableHead );
				}
				else
				{
					// If the view still shows rows below the new limit, it scrolls there first and
					// trims in the callback: with head 130 and tail 50 the limit is 90, so a view
					// tail at 70 moves to 90 before the tail becomes 90.
					int limitIndex = Math.Max( mIndexDatasTail, mIndexDatasHead - cDataCount );

					if( mIndexViewTail < limitIndex )
					{
						updateTableExtent();

						exclusiveScrollToTailIndex( limitIndex, () =>
						{
							clipDatasHead();

							updateTableExtent();
						} );
					}
					else
					{
						clipDatasHead();

						updateTableExtent();
					}
				}
			}
		} );
	}

	void clipDatasHead()
	{
		int limitIndex = mIndexDatasHead - cDataCount;

		if( mIndexDatasTail < limitIndex )
		{
			mIndexDatasTail = limitIndex;
		}

		mLatestId = getHeadId();
	}

	protected override void updateTableExtent()
	{
		mIndexTableHead = mIndexDatasHead;
		// Only during the first fetch is the last tail index left out of the table.
		mIndexTableTail = mFirstFetch ? mIndexDatasTail - 1 : mIndexDatasTail;

		base.updateTableExtent();
	}

	protected void LateUpdate()
	{
		if( mIsTableInitialized )
		{
			if( !isExclusiveScroll() && !m_IsHelping )
			{
				DateTime now = DateTime.Now;

				double fetchInterval = ( now - mFetchDate ).TotalSeconds;
	
				if( mFirstFetch )
				{
					if( cFetchFirstInterval < fetchInterval )
					{
						fetchDatasFirst();
					}
				}
				else if( mIndexDatasHead == mIndexDatasTail )
				{
					if( cFetchUpdateInterval < fetchInterval )
					{
						fetchDatasFirst();
					}
				}
				else
				{
					if( cFetchUpdateInterval < fetchInterval )
					{
						fetchDatasHead();
					}
				}
			}

			updateTime( cUpdateTimeInterval );

			base.LateUpdate();
		}
	}
}

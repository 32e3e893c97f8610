/*
 * Keeps a scrolling chat log in step with the server and posts the player's messages and stamps.
 * LateUpdate acts as a per-frame scheduler, choosing a first fetch, a pending send, a refresh, or
 * an older or newer page fetch from timers and scroll offsets. sendChat and sendChatFriendBattle
 * post through different server calls but merge the returned newest messages into the head of the
 * same data range and trim it to cDataCount entries. mSendDate also works as a lock: it is set to
 * DateTime.MaxValue while a post is in flight, which makes the send interval negative and holds
 * back every fetch until the reply arrives.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;

//--------------------------------
//クラン・フレンドバトル会話ログ一覧
//--------------------------------
public abstract class ChatTableView : ChatTableViewBase
{
	[SerializeField] protected UIInput m_inputChat;

	/// <summary>
	/// A non-null mSendText, or an mStampId other than -1, marks a post as pending for LateUpdate.
	/// </summary>
	protected string mSendText;
	protected System.DateTime mSendDate;
	protected bool mFriendBattle;

	protected int mStampId;

	protected override int cDataReserved
	{
		get { return cDataCount; }
	}
	
	protected override int cDataCount
	{
		get { return 1000; }
	}
	
	protected override int cFetchCount
	{
		get { return 100; }
	}

	protected virtual double cFetchFirstInterval
	{
		get { return 3.0; }
	}
	
	protected virtual double cFetchExpandInterval
	{
		get { return 3.0; }
	}
	
	protected virtual double cFetchUpdateInterval
	{
		get { return 10.0; }
	}
	
	protected virtual float cFetchExpandDetection
	{
		get { return -450.0f; }
	}
	
	protected virtual float cFetchUpdateDetection
	{
		get { return -150.0f; }
	}
	
	protected virtual long cUpdateTimeInterval
	{
		get { return 10000; }
	}
	
	protected virtual int cSendCount
	{
		get { return 100; }
	}
	
	protected virtual double cSendInterval
	{
		get { return 5.0; }
	}
	
	protected virtual float cSendScrollDetection
	{
		get { return -150.0f; }
	}
	
	protected void clearTable()
	{
		// Clearing drops any pending post before the base table is reset.
		mSendText = null;
        
		mStampId = -1;
		
		base.clearTable();
	}
	
	protected override void updateTableExtent()
	{
		// During the first fetch the table covers head to tail minus one; afterwards one index is
		// dropped from each end whose data continues beyond what is loaded.
		if( mFirstFetch )
		{
			mIndexTableHead = mIndexDatasHead;
			mIndexTableTail = mIndexDatasTail - 1;
		}
		else
		{
			mIndexTableHead = isHeadContinued() ? mIndexDatasHead + 1 : mIndexDatasHead;
			mIndexTableTail = isTailContinued() ? mIndexDatasTail - 1 : mIndexDatasTail;
		}
		
		base.updateTableExtent();
	}
	
	protected void sendChat()
	{
		Action func = null;
		func = delegate
		{
			mSendDate = System.DateTime.MaxValue;
			
			WaitIcon.Go( 0.8f );
            
            
            dataContainer.Cm.setTask(
            dataContainer.Con.SendChat( cGetChatType, cPlaceId.ToString(), 0, cSendCount + 1, mSendText ,mStampId ,( res ) =>
			{
                dataContainer.Cm.finish();
                    
                WaitIcon.Stop();
                
                mSendDate = System.DateTime.Now;
                
                mSendText = null;
                
                mStampId = -1;
                
                m_inputChat.value = string.Empty;
                
                if( res.Rescode == 5 )
                {
                    roomIsDeleted();
                    
                    return;
                }

                if (res.Rescode == ServerConst.NGWORD_ERROR && res.ErrorMsg != string.Empty)
                {
                    new PopupMessage.Builder().setText(res.ErrorMsg)
                    .addButton(PopupButton.typeOk)
                    .open();

                    return;
                }

                // NGWORD_ERROR_FILTER is not treated as a failure and falls through to merge the
                // returned list as on success.
                if ( res.Rescode != 0 && res.Rescode != ServerConst.NGWORD_ERROR_FILTER )
				{
					PopupError.Open( null, null );
					
					return;
				}
                    
                ChatContainer[] datas = res.ChatList.ToArray();
                    
                if( datas != null && !isHeadContinued() )
                {
                    updateTime( 0.0 );
                    
                    // The view returns to the head afterwards only if it was within 150 units of
                    // the table head and the user is not dragging.
                    bool isScroll = cSendScrollDetection < mPosViewHead - mPosTableHead && !m_ScrollView.isDragging;
                    
                    // Fewer than 101 returned entries means the reply reaches back to known data,
                    // so all are used; a full reply is cut to 100 and mLatestId is not advanced.
                    bool isValidTopOfTable = datas.Length < cSendCount + 1;
                    
                    int count = isValidTopOfTable? datas.Length: cSendCount;

                    long topId = long.MinValue;
                    var topData = getData(mIndexDatasHead - 1) as ChatContainer;
                    if (topData != null) 
                    {
                        topId = topData.chat_id;
                    }
                    int datasIndex = 0;
                    // The loop treats datas as newest first and counts entries newer than the
                    // current head. For head id 50 and ids 53, 52, 51, 50, 49 it stops at 3, and
                    // the next loop stores 51, 52, 53 in that order.
                    while (datasIndex < count && topId < datas[datasIndex].chat_id) 
                    {
                        ++datasIndex;
                    }
                    for (; 0 < datasIndex; ) 
                    {
                        setData( mIndexDatasHead ++, datas[--datasIndex] );
                    }

                    // Keeps at most cDataCount entries: with head at 1205 and tail at 100, the
                    // tail moves up to 205.
                    int limitIndex = mIndexDatasHead - cDataCount;
                    
                    if( mIndexDatasTail < limitIndex )
                    {
                        mIndexDatasTail = limitIndex;
                    }
                    
                    if( isValidTopOfTable )
                    {
                        mLatestId = getHeadId();
                    }
                    
                    updateTableExtent();
                    
                    if( isScroll )
                    {
                        scrollToHeadPos( mPosTableHead );
                    }
                }
            },
            PopupError.GetHandler( func ),
            () =>
            {
			},
			WaitIcon.Progress
            ));
        };
        func();
	}

	protected void sendChatFriendBattle()
	{
		Action func = null;
		func = delegate
		{
			mSendDate = System.DateTime.MaxValue;
			
			WaitIcon.Go( 0.8f );

			dataContainer.Cm.setTask(
			dataContainer.Con.SendSparringChat( 0, cSendCount + 1, mSendText ,( res ) =>
			{
                dataContainer.Cm.finish();
                    
                WaitIcon.Stop();
                
                mSendDate = System.DateTime.Now;
                
                mSendText = null;
                
                m_inputChat.value = string.Empty;
                
                if( res.Rescode == 5 )
                {
                    roomIsDeleted();
                    
                    return;
                }

				// Code 2 is specific to the friend battle post and goes to AlreadyFriendBattle.
				if( res.Rescode == 2 )
				{
					AlreadyFriendBattle();

					return;
				}
				
				if( res.Rescode != 0 && res.Rescode != ServerConst.NGWORD_ERROR_FILTER )
				{
					PopupError.Open( null, null );
					
					return;
				}
				
				// The merge below follows sendChat step for step.
				ChatContainer[] datas = res.ChatList.ToArray();
				
				if( datas != null && !isHeadContinued() )
				{
					updateTime( 0.0 );
					
					bool isScroll = cSendScrollDetection < mPosViewHead - mPosTableHead && !m_ScrollView.isDragging;
					
					bool isValidTopOfTable = datas.Length < cSendCount + 1;
					
					int count = isValidTopOfTable? datas.Length: cSendCount;

                    long topId = long.MinValue;
                    var topData = getData(mIndexDatasHead - 1) as ChatContainer;
                    if (topData != null) 
                    {
                        topId = topData.chat_id;
                    }
                    int datasIndex = 0;
                    while (datasIndex < count && topId < datas[datasIndex].chat_id) 
                    {
                        ++datasIndex;
                    }
                    for (; 0 < datasIndex; ) 
                    {
                        setData( mIndexDatasHead ++, datas[--datasIndex] );
                    }
                    
                    int limitIndex = mIndexDatasHead - cDataCount;
                    
                    if( mIndexDatasTail < limitIndex )
                    {
                        mIndexDatasTail = limitIndex;
                    }
                    
                    if( isValidTopOfTable )
                    {
                        mLatestId = getHeadId();
                    }
                    
                    updateTableExtent();
                    
                    if( isScroll )
                    {
                        scrollToHeadPos( mPosTableHead );
                    }
                }
            },
            PopupError.GetHandler( func ),
            () =>
            {
			},
			WaitIcon.Progress
            ));
		};

		func();
    }
	
	protected void LateUpdate()
	{
		if( mIsTableInitialized )
		{
			DateTime now = DateTime.Now;
			
			double fetchInterval = ( now - mFetchDate ).TotalSeconds;
			double sendInterval = ( now - mSendDate ).TotalSeconds;
			
			float tailOffset = mPosTableTail - mPosViewTail;
			float headOffset = mPosViewHead - mPosTableHead;
			
			if( mFirstFetch )
			{
                
				// Every fetch requires 0.0 < sendInterval, which fails while mSendDate is MaxValue
				// during a post. The first fetch runs 3 seconds after the last fetch and resumes
				// saved state when it was prepared.
				if( cFetchFirstInterval < fetchInterval && 0.0 < sendInterval )
				{
                    if( isResumePrepared() )
                    {
                        fetchDatasResume();
                    }
                    else
                    {
                        fetchDatasFirst();
                    }
				}
			}
			else if( mSendText != null || mStampId != -1 )
			{
				// A pending post goes out only once the last fetch date has passed and more than 5
				// seconds have gone since the last send; mFriendBattle is cleared once the friend
				// battle post is started.
				if( 0.0 < fetchInterval && cSendInterval < sendInterval )
				{
					if( mFriendBattle )
					{
						sendChatFriendBattle();
						mFriendBattle = false;
					}
					else
					{
						sendChat();
					}
				}
			}
			else if( mIndexDatasHead == mIndexDatasTail )
			{
				// An empty data range is refetched from scratch every 10 seconds.
				if( cFetchUpdateInterval < fetchInterval && 0.0 < sendInterval )
				{
					fetchDatasFirst();
				}
			}
			else if( isTailContinued() && cFetchExpandDetection < tailOffset && cFetchExpandInterval < fetchInterval && 0.0 < sendInterval )
			{
				// Older messages load once the view comes within 450 units of the table tail and 3
				// seconds have passed since the last fetch.
				fetchDatasTail();
			}
			else if( isHeadContinued() )
			{
				if( cFetchExpandDetection < headOffset && cFetchExpandInterval < fetchInterval && 0.0 < sendInterval )
				{
					// While the head is continued, newer pages load under the same 450-unit and
					// 3-second rule as the tail.
					fetchDatasHead();
				}
			}
			else
			{
				// With nothing more beyond the head, new messages are polled every 10 seconds, but
				// only while the view is within 150 units of the head.
				if( cFetchUpdateDetection < headOffset && cFetchUpdateInterval < fetchInterval && 0.0 < sendInterval )
				{
					fetchDatasHead();
				}
			}
			
			updateTime( cUpdateTimeInterval );
			
			base.LateUpdate();
		}
    }
    
    public void SetSendStamp( int _id )
    {
		// An empty string rather than null makes the stamp count as a pending post; sendChat
		// resets mStampId to -1 after the reply.
		mSendText = string.Empty;
        mStampId = _id;
    }
}

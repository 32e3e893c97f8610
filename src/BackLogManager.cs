/*
 * Keeps a history of up to MAX_LOG three-part text entries and shows them through a fixed pool of
 * LogMessage rows that are recycled as the list scrolls. SetLogData appends entries. OnEnable
 * rebuilds the layout with the newest entry lowest and older entries stacked above it. Update
 * watches this transform's local y to detect scrolling. CheckScrollMoveY then checks whether that
 * direction still has unseen entries, and ChengeUpLog or ChengeDownLog moves one off-screen row to
 * the opposite end and refills it, while mDrawList records which entry each pooled row shows.
 */
using UnityEngine;

public class BackLogManager : MonoBehaviour
{
    /// <summary>
    /// Row spacing in local units: each row sits this far above the previous one, and the scroll
    /// widget is this tall per entry.
    /// </summary>
    private const float HEI_SIZE = 160f;
    private const float LIST_BOTTOM_Y = -170.0f;
    /// <summary>
    /// Local y of the oldest row when every entry fits on one page; the newer rows are laid out
    /// downward from here.
    /// </summary>
    private const float SINGLE_TOP_Y = 310;
	private const float VIEW_BASE_Y = -80f;
	private const float MOVE_MIN = 0.1f;
	/// <summary>
	/// This limit is compared with world-space y (transform.position), not local y.
	/// </summary>
	private const float GR_LIMIT_POS_Y = 1.28f;
	private const float CLIP_X = -40f;
	private const float CLIP_Y = 80f;
    /// <summary>
    /// Once full, SetLogData drops the oldest entry to make room for the new one.
    /// </summary>
    private const int MAX_LOG = 200;
    /// <summary>
    /// More entries than this switches OnEnable to the scrolling layout.
    /// </summary>
    private const int ONE_PAGE_MSG = 4;
    
    public UIWidget mWidget;
    public UIPanel mPanel;
    public LogMessage[] mLogMsg;

    /// <summary>
    /// Entries are held oldest first, so index mLogCount-1 is the newest.
    /// </summary>
    private LogParam[] mLogParam;
    /// <summary>
    /// mDrawList[i] is the mLogParam index shown by pooled row i, or -1 when that row is unused.
    /// </summary>
    private int[] mDrawList;
    private int mLogCount;
    private int mDrawCount;
    /// <summary>
    /// The last local y at which a scroll was handled.
    /// </summary>
    private float mCheckPosY;

    void Awake()
    {
        mLogParam = new LogParam[MAX_LOG];
        // mLogMsg must be filled in before Awake runs, because its length fixes the size of
        // mDrawList.
        mDrawList = new int[mLogMsg.Length];
        mLogCount = 0;
        mCheckPosY = VIEW_BASE_Y;
        // Hides the parent, so the backlog starts closed; OnEnable rebuilds the rows each time it
        // is shown.
        transform.parent.gameObject.SetActive(false);
    }
    
    void Update()
    {
        float PosY = System.Math.Abs(mCheckPosY - transform.localPosition.y);
        // Movement under MOVE_MIN is ignored, and mCheckPosY is left unchanged, so small drags
        // build up until they pass the threshold.
        if( PosY > MOVE_MIN )
        {
            // A drop in local y counts as an upward scroll, which reveals older entries above.
            if( mCheckPosY > transform.localPosition.y )
            {
                CheckScrollMoveY( true );
            }
            else
            {
                CheckScrollMoveY( false );
            }
            mCheckPosY = transform.localPosition.y;
        }
    }
    
    public void SetLogData( string Name, string Top, string Bottom )
    {
        if( mLogCount >= MAX_LOG )
        {
            // Array.Copy handles the overlapping source and target ranges. Example: at 200
            // entries, entry 1 moves to 0 and entry 199 to 198, and the new entry goes in slot
            // 199.
            System.Array.Copy( mLogParam, 1, mLogParam, 0, MAX_LOG - 1 );
            mLogCount = MAX_LOG - 1;
        }
        // LogParam is a struct, so these assignments write straight into the array slot.
        mLogParam[ mLogCount ].mName = Name;
        mLogParam[ mLogCount ].mTop = Top;
        mLogParam[ mLogCount ].mBottom = Bottom;
        
        mLogCount++;
    }
    
    void OnEnable()
    {
		Vector3 Vec = this.transform.localPosition;
		Vec.y = VIEW_BASE_Y;
		this.transform.localPosition = Vec;

        // Matching mCheckPosY to the reset position keeps Update from treating the reset as a
        // scroll.
        mCheckPosY = this.transform.localPosition.y;

        /// ログ
        mWidget.height = (int)HEI_SIZE * mLogCount;
        // Every row is hidden and unassigned first, so rows past mLogCount stay inactive with -1.
        for( int i = 0; i < mLogMsg.Length; i++ )
        {
            mLogMsg[ i ].gameObject.SetActive( false );
            mDrawList[i] = -1;
        }

        if (mLogCount > ONE_PAGE_MSG)
        {
            mWidget.gameObject.SetActive(true);
            for (int i = 0; i < mLogMsg.Length; i++)
            {
                if (mLogCount > i)
                {
                    // Row 0 gets the newest entry at LIST_BOTTOM_Y. With 10 entries, row 0 shows
                    // entry 9 at -170, row 1 shows entry 8 at -10, and so on upward.
                    mDrawList[i] = (mLogCount - 1) - i;
                    mLogMsg[i].SetLog(mLogParam[mDrawList[i]].mName, mLogParam[mDrawList[i]].mTop, mLogParam[mDrawList[i]].mBottom);
                    mLogMsg[i].gameObject.transform.localPosition = new Vector3(0.0f, LIST_BOTTOM_Y + (HEI_SIZE * i), 0.0f);
                    mLogMsg[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            mWidget.gameObject.SetActive(false);
            for (int i = 0; i < mLogCount; i++)
            {
                // With 3 entries the rows land at -10, 150 and 310, which puts the oldest entry at
                // SINGLE_TOP_Y.
                float PosY = SINGLE_TOP_Y - ((mLogCount - 1) * HEI_SIZE);
                PosY += HEI_SIZE * i;

                mDrawList[i] = (mLogCount - 1) - i;
                mLogMsg[i].SetLog(mLogParam[mDrawList[i]].mName, mLogParam[mDrawList[i]].mTop, mLogParam[mDrawList[i]].mBottom);
                mLogMsg[i].gameObject.transform.localPosition = new Vector3(0.0f, PosY, 0.0f);
                mLogMsg[i].gameObject.SetActive(true);    
            }
        }
        mPanel.clipOffset = new Vector2(CLIP_X, CLIP_Y);
    }
    
    private void CheckScrollMoveY( bool bUp )
    {
       bool bLogTopEnd = false;
       bool bLogBtmEnd = false;

       for( int i = 0; i < mLogMsg.Length; i++ )
       {
            // A row showing entry 0 means the oldest entry is already on screen, and a row showing
            // mLogCount-1 means the newest is.
            if( mDrawList[i] == 0 )
            {
                bLogTopEnd = true;
            }
            
            if( mDrawList[i] == mLogCount-1 )
            {
                bLogBtmEnd = true;
            }
        }
      
       if( bUp == true )
       {
            ///ログ上移動
            if( bLogTopEnd == false )
            {
                ChengeUpLog();
            }
       }
       else
       {
            if( bLogBtmEnd == false )
            {
                ChengeDownLog();
            }
        }
    }
    
    /// <summary>
    /// 上へスクロール
    /// </summary>
    private void ChengeUpLog()
    {
      // Finds the lowest row, which will be recycled, and the entry shown by the highest row.
      float maxY = mLogMsg[0].gameObject.transform.localPosition.y;
      float minY = mLogMsg[0].gameObject.transform.localPosition.y;
      int minObj = 0;
      int maxDrawID = mDrawList[0];
        for( int i = 1; i < mLogMsg.Length; i++ )
        {
            if( minY > mLogMsg[i].gameObject.transform.localPosition.y )
            {
               minY = mLogMsg[i].gameObject.transform.localPosition.y;
               minObj = i;
            }
            
            if( maxY < mLogMsg[i].gameObject.transform.localPosition.y )
            {
                maxDrawID = mDrawList[i];
                maxY = mLogMsg[i].gameObject.transform.localPosition.y;
            }
        }
        
        // Stops once the highest row already shows entry 0.
        if (maxDrawID - 1 >= 0)
        {
            float posY = mLogMsg[minObj].gameObject.transform.position.y;
            // Only one row moves per call: once the lowest row drops below the world-space limit,
            // it jumps one row height above the top row and takes the next older entry.
            if (posY < -GR_LIMIT_POS_Y)
            {
                Vector3 MovePos = mLogMsg[minObj].gameObject.transform.localPosition;
                MovePos.y = maxY + HEI_SIZE;
                mDrawList[minObj] = maxDrawID - 1;

                mLogMsg[minObj].gameObject.transform.localPosition = MovePos;
                mLogMsg[minObj].SetLog(mLogParam[mDrawList[minObj]].mName, mLogParam[mDrawList[minObj]].mTop, mLogParam[mDrawList[minObj]].mBottom);
            }
        }
    }

    /// <summary>
    /// 下へスクロール
    /// </summary>
    private void ChengeDownLog()
    {
      float maxY = mLogMsg[0].gameObject.transform.localPosition.y;
      float minY = mLogMsg[0].gameObject.transform.localPosition.y;
      int maxObj = 0;
      // Mirror of ChengeUpLog: it finds the highest row to recycle and the entry shown by the
      // lowest row.
      int minDrawID = mDrawList[0];
        for( int i = 1; i < mLogMsg.Length; i++ )
        {
            if( maxY < mLogMsg[i].gameObject.transform.localPosition.y )
            {
               maxY = mLogMsg[i].gameObject.transform.localPosition.y;
               maxObj = i;
            }
            
            if( minY > mLogMsg[i].gameObject.transform.localPosition.y )
            {
                minDrawID = mDrawList[i];
                minY = mLogMsg[i].gameObject.transform.localPosition.y;
            }
        }

        if (minDrawID + 1 <= mLogCount - 1)
        {
            float posY = mLogMsg[maxObj].gameObject.transform.position.y;
            // Once the highest row passes the world-space limit, it moves one row height below the
            // bottom row and takes the next newer entry, stopping at mLogCount-1.
            if (posY > GR_LIMIT_POS_Y)
            {
                Vector3 MovePos = mLogMsg[maxObj].gameObject.transform.localPosition;
                MovePos.y = minY - HEI_SIZE;
                mDrawList[maxObj] = minDrawID + 1;

                mLogMsg[maxObj].gameObject.transform.localPosition = MovePos;
                mLogMsg[maxObj].SetLog(mLogParam[mDrawList[maxObj]].mName, mLogParam[mDrawList[maxObj]].mTop, mLogParam[mDrawList[maxObj]].mBottom);
            }
        }
    }
    
    private struct LogParam
    {
        public string mName;
        public string mTop;
        public string mBottom;
    }
}

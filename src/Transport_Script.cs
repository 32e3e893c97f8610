/*
 * Moves one transport unit across the battle map toward a selected point, steering around
 * obstacles supplied by BattleManager. SetSelectPoint fixes the goal and calls PeakMove. PeakMove
 * either targets the goal directly, possibly nudged off nearby obstacle edges, or picks the
 * nearest blocking obstacle plus a start point and a direction along its outline. Once moving,
 * PointMove steps toward the current waypoint and reruns PeakMove at each outline point it
 * reaches, so the straight path is re-tested at every corner. In every unpaused frame the unit is
 * then clamped inside the map, its tile and tile speed are looked up, and its z is recomputed from
 * y.
 */
using UnityEngine;
using System.Collections;


//================================================================================
/*!
	@brief		輸送
*///==============================================================================
public class Transport_Script : MonoBehaviour
{

    //==============================
    //定数定義
    //==============================
    private const int MAX_CHECK_BLOCK	    = 9;				// アンティノック判定で処理するブロックの最大値
    private const int SELECT_MOVE_WAIT_TIME = 75;				// 移動
    private const int RECALC_NUM		    = 6;				/// 再計算を行う個数


	//! 輸送状態
	private enum eTRANSPORT_STATE
	{
		eSTATE_NONE = 0,
		eSTATE_CONTINUE,
		eSTATE_WAIT,
		eSTATE_MOVE,
		eSTATE_GOAL,
		eSTATE_RESET,
	}

	//==============================
	//クラス内変数
	//==============================
    BattleManager_Script mBattleManager;

	/// <summary>
	/// Unit direction of the most recent step; PointMove recomputes it from the current position to
	/// the waypoint before every step.
	/// </summary>
	Vector2 mPosVec;                             //!< 起動ベクトル
	/// <summary>
	/// Map corners are read in Start. LU holds the smallest x and the largest y, so y grows upward
	/// here, as the limit checks assume.
	/// </summary>
	Vector2 mMapLimitLU;                         //!< マップの最も左上の座標
	Vector2 mMapLimitRD;                         //!< マップの最も右下の座標

    /// <summary>
    /// Working goal used by PeakMove. It starts equal to the selected point but is replaced
    /// whenever obstacle edges push the end point outward.
    /// </summary>
    float mPosInstantiateX;                    /// 起動位置X
	float mPosInstantiateY;                    /// 起動位置Y

	/// <summary>
	/// Current waypoint PointMove heads for: either the working goal or one outline point of the
	/// obstacle being walked around.
	/// </summary>
	float mPosPointX;						   /// 目標位置X
	float mPosPointY;						   /// 目標位置Y

	/// <summary>
	/// The selected point as given, left unshifted by PeakMove; IsGoalPos tests arrival against it
	/// rather than against the working goal.
	/// </summary>
	float mPosGoalX;						   /// ゴール位置X
	float mPosGoalY;						   /// ゴール位置Y

	float mHitRadius;			   /// 半径
    float mMoveSpeed;			   /// 移動スピード
    /// <summary>
    /// Baseline speed captured in Start; normal tiles restore mMoveSpeed to it and slow tiles halve
    /// it.
    /// </summary>
    float mMoveSpeedMax;           /// 最大スピード


	int mTransportId;                            //!< 個体ID
	/// <summary>
	/// Index of the obstacle whose outline is being followed; -1 makes the next PeakMove treat any
	/// blocking obstacle as new and plan a fresh route.
	/// </summary>
	int mBridgeNo;								//!< 橋番号
	/// <summary>
	/// Index into that obstacle's outline point list; it is stepped by mPeakMoveVal with
	/// wrap-around.
	/// </summary>
	int mPeakNo;								//!< 現在向かっている座標番号
	/// <summary>
	/// +1 walks toward higher outline indices and -1 toward lower ones, wrapping at both ends.
	/// </summary>
	int mPeakMoveVal;							//!< 移動方向		+ = 左向き回転 - = 右向き回転
    int mTileMapNo;                             //!< 現在のタイルマップ番号
    int mUnitMapAttr;                           //!< 現在立っているタイルの属性

    /// <summary>
    /// Set when the waypoint is an outline point, so reaching it reruns PeakMove. mEndPeak marks
    /// the final direct target, whose arrival ends the route through PeakMoveEnd.
    /// </summary>
    bool mNextPeak;                              		/// 次のピークへ
	bool mEndPeak;                              		/// ピークの最後
	eTRANSPORT_STATE mTransportState;                   //!< 輸送状態 

    // ========================================

    public void SetID(int set) { mTransportId = set; }                           //!< IDの設定
    public int GetID() { return mTransportId; }                                   //!< IDの取得

    //================================================================================
    /*!
	    @brief		选择座位的设置
    */
	//==============================================================================
	public void SetSelectPoint( float fSetPosX, float fSetPosY ) {

        // Both the working goal and the fixed arrival goal start at the selected point. Planning
        // reads BattleManager and the map limits, so Start must have run before this is called.
        mPosInstantiateX = fSetPosX;
		mPosInstantiateY = fSetPosY;
        
        mPosGoalX = mPosInstantiateX;
		mPosGoalY = mPosInstantiateY;

        PeakMoveSetting();
	}

    //================================================================================
    /*!
	    @brief		目标设定
    */
	//==============================================================================
	private void PeakMoveSetting() {

		// Clearing the route indices forces PeakMove to plan from scratch instead of continuing
		// along a previous outline.
		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = -1;

		PeakMove();
    }

    /// <summary>
    /// 半径指定
    /// </summary>
    /// <param name="rad"></param>
	public void SetHitRadius( float rad ) { mHitRadius = rad; }
	
	/// <summary>
	/// 半径取得
	/// </summary>
	/// <returns></returns>
	public float GetHitRadius() { return mHitRadius; }
	
	/// <summary>
	/// 移動スピード指定
	/// </summary>
	/// <param name="speed"></param>
	public void SetMoveSpeed( float speed ) { mMoveSpeed = speed; }
	
	/// <summary>
	/// 移動スピード取得
	/// </summary>
	/// <returns></returns>
	public float GetMoveSpeed() { return mMoveSpeed; }



    //================================================================================
    /*!
	    @brief		現在位置の取得
    */
	//==============================================================================
	public Vector2 GetNowPosition()
	{
        // Only x and y are returned; z is rewritten every frame by CalcPriority and carries no map
        // position.
        return new Vector2(transform.localPosition.x, transform.localPosition.y);
	}



    //================================================================================
    /*!
	    @brief		配置待ち状態か
    */
	//==============================================================================
	public bool IsWait()
	{
		bool retFlag = false;

		//待機状態かリセット状態の時trueに
		if( mTransportState == eTRANSPORT_STATE.eSTATE_WAIT ||
			mTransportState == eTRANSPORT_STATE.eSTATE_RESET 
			)
		{
			retFlag = true;
		}

		return retFlag;
	}



    void Awake()
	{
		// Fields start neutral here; the map limits, speed and radius get real values only in
		// Start, once BattleManager can be found.
		mPosVec = new Vector2 ( 0.0f ,1.0f );
		mMapLimitLU = new Vector2();
		mMapLimitRD = new Vector2();

		mPosInstantiateX       = 0f;
		mPosInstantiateY       = 0f;
		
		mPosPointX = 0f;
		mPosPointY = 0f;

		mPosGoalX = 0f;
		mPosGoalY = 0f;
		
		mHitRadius = 0f;

		mMoveSpeed = 0f;
		mMoveSpeedMax = 0f;

		mTransportId = -1;
		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = 0;

		mTileMapNo = 0;
		mUnitMapAttr = 0;

		mNextPeak = false;								
		mEndPeak  = false;

		mTransportState = eTRANSPORT_STATE.eSTATE_NONE;
	}

    void Start() {

        // Looked up by scene object name; every later Update and PeakMove call goes through this
        // reference.
        mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>();

        // マップサイズの取得
		TileMap map = mBattleManager.GetTileMap();
		mMapLimitLU = map.GetPostRaceLimited(TileMap.MAP_POSITION.MAP_P_LEFT_UP);
		mMapLimitRD = map.GetPostRaceLimited(TileMap.MAP_POSITION.MAP_P_RIGHT_DOWN);

        // These defaults overwrite any SetHitRadius or SetMoveSpeed call made before Start.
        // mMoveSpeedMax copies the speed so tile effects can restore it.
        mHitRadius = 30f;
		mMoveSpeed = 1.5f;
		mMoveSpeedMax = mMoveSpeed;
		
        mTransportState = eTRANSPORT_STATE.eSTATE_WAIT;
    }

    void Update()
    {
        // While the game is paused nothing runs, including map clamping and depth updates.
        if( mBattleManager.GetGamePauseFlag() )
			return ;

        switch( mTransportState )
        {
			case eTRANSPORT_STATE.eSTATE_NONE:
            
				// NONE is held until the battle has started; ContinueReset returns a halted unit
				// to this state.
				if( mBattleManager.GetGameStartFlag() )
				{
					mTransportState = eTRANSPORT_STATE.eSTATE_MOVE;
				}

				break;
	    
			case eTRANSPORT_STATE.eSTATE_WAIT:
            
				// WAIT lasts only one unpaused frame before movement begins.
				mTransportState = eTRANSPORT_STATE.eSTATE_MOVE;

				break;

			case eTRANSPORT_STATE.eSTATE_MOVE:
            
				// Arrival is measured against the fixed goal. Once the unit is within the hit
				// radius, the object is deactivated instead of stepping further.
				if( !IsGoalPos() )
				{
					this.PointMove();
				}
                else
                {
                    this.gameObject.SetActive( false );
                }

				break;
        }


        // Clamping runs after the step so that the tile lookup and the depth below use the
        // corrected position. It also runs in states that do not move.
        this.CheckOutFrameHit();

        // タイルマップ番号の設定
		mTileMapNo = mBattleManager.CalcMapNo( this.transform.localPosition.x, this.transform.localPosition.y );

        // タイルマップに対する属性
        this.CheckUnitMapAttr();

        // プライオリティの計算
        this.CalcPriority();

        
    }

    // ========================================

    /// <summary>
    /// 輸送処理
    /// </summary>
    private void PeakMove() {

        // ピークポイントを取得
		ArrayList peakBase = mBattleManager.GetListPoint();
		// These are three parallel lists indexed by obstacle. peakBase holds outline vertices as
		// comma-separated strings, with the point in fields 1-2 and a push vector in fields 3-4,
		// and consecutive vertices (wrapping) form edges. peakPoint holds the outline points to
		// walk, with the point in fields 1-2. Each hit_circle entry is an ArrayList of radius, x
		// and y.
		ArrayList peakPoint = mBattleManager.GetListPointPeak();

		ArrayList hit_circle = mBattleManager.GetListCircle();

		Vector2 pos = new Vector2( this.transform.localPosition.x, this.transform.localPosition.y );
		// Every test below checks against the segment from the current position to the working
		// goal.
		Vector2 goal = new Vector2( mPosInstantiateX, mPosInstantiateY );

		// 探索用配列
		int[] list = new int[hit_circle.Count];
		// list receives the indices of obstacles whose bounding circle touches that segment;
		// listNum counts them.
		int listNum = 0;

		// 蛇玉との当たり判定
		for( int base_index = 0 ; base_index < hit_circle.Count ; base_index++ ) {

			ArrayList peak_list = (ArrayList)hit_circle[base_index];
			Vector2 circle = new Vector2( (float)peak_list[1], (float)peak_list[2] );

			if( CollisionUtil.LineCircleIntersect( pos, goal, circle, (float)peak_list[0] ) ) {

				list[listNum] = base_index;
				listNum++;
			}
		}


		// 当たらなかった時
		if( listNum == 0 ) {
			
			// 接触した蛇玉の計算
			bool iseffect = false;
			// No obstacle lies near the path, so the only concern is whether the goal, widened by
			// the hit radius, overlaps an obstacle's edges.
			float distance = 0.0f;
			float moveX = 0.0f;
			float moveY = 0.0f;

			for( int base_index = 0 ; base_index < hit_circle.Count ; base_index++ ) {

				ArrayList peak_list = (ArrayList)hit_circle[base_index];
						
				Vector2 circle = new Vector2((float)peak_list[1],(float)peak_list[2]);

				// 円と円の当たり判定
				if( CollisionUtil.FastCircleCircleIntersect( goal, mHitRadius, circle, (float)peak_list[0], out distance ) ) {

					// 輸送に影響するブロックへの接触処理
					ArrayList peak_base_list = (ArrayList)peakBase[base_index];
			
					for( int peak_shift_index = 0 ; peak_shift_index < peak_base_list.Count ; peak_shift_index++ ) {

						string[] split = peak_base_list[peak_shift_index].ToString().Split(new char[]{','});
						string[] split_next = peak_base_list[ ( peak_shift_index + 1 ) % peak_base_list.Count ].ToString().Split(new char[]{','});

						Vector2 vec_point = new Vector2( float.Parse(split[1]), float.Parse(split[2]) );
						Vector2 vec_point_next = new Vector2( float.Parse(split_next[1]), float.Parse(split_next[2]) );
										
						// 線分と円の当たり判定
						if( CollisionUtil.LineCircleIntersect( vec_point, vec_point_next, goal, mHitRadius ) ) {

							// The push vectors of every edge within the hit radius of the goal are
							// summed across all touching obstacles.
							iseffect = true;
							moveX += float.Parse( split[3] );
							moveY += float.Parse( split[4] );
						}
					}
				}
			}

			// 影響を受けなかった時
			if( !iseffect ) {
				
				mPosPointX = mPosInstantiateX;
				mPosPointY = mPosInstantiateY;
			}
			else {

				// 算出結果を納品ポイントに設定
				Vector2 vec = new Vector2( moveX, moveY );
				// The summed push is scaled to exactly one hit radius. Example: pushes (1,0) and
				// (0,1) with radius 30 give (21.2, 21.2), so a goal at (100,100) moves to (121.2,
				// 121.2).
				vec.Normalize();
				vec *= mHitRadius;

				mPosPointX = mPosInstantiateX + vec.x;
				mPosPointY = mPosInstantiateY + vec.y;

				// The working goal keeps the shifted position, so later replans aim at the pushed
				// point rather than the original selection.
				mPosInstantiateX = mPosPointX;
				mPosInstantiateY = mPosPointY;
			}

			// The route ends at this waypoint: reaching it calls PeakMoveEnd, not PeakMove.
			mNextPeak = false;
			mEndPeak = true;

			return ;
		}


		// From here on, at least one bounding circle touches the path. For each such obstacle, the
		// edges the segment actually crosses are found. calc_point keeps the crossing nearest the
		// unit (the entry) and goal_calc_point keeps the one nearest the goal (the exit).
		Vector2 temp = new Vector2( 0.0f, 0.0f );
		Vector2[] calc_point = new Vector2[listNum];
		Vector2[] goal_calc_point = new Vector2[listNum];
		float[] distance_count = new float[listNum];
		float[] goal_distance_count = new float[listNum];
		bool isLine = false;
		int[] peak_list_index = new int[listNum];
		int[] peak_point_index = new int[listNum];
		int checkNum = 0;

		for( int index = 0; index < listNum; index++ ) {
						
			ArrayList peak_list = (ArrayList)peakBase[list[index]];

			// MaxValue means no crossing has been found yet, so the first crossing always replaces
			// it.
			distance_count[index] = float.MaxValue;
			goal_distance_count[index] = float.MaxValue;

			bool isLineChk = false;

			// 線分と円の当たり判定
			for( int shift_num = 0 ; shift_num < peak_list.Count ; shift_num++ ) {

				string[] split = peak_list[shift_num].ToString().Split(new char[]{','});
				string[] split_next = peak_list[ ( shift_num + 1 ) % peak_list.Count ].ToString().Split(new char[]{','});

				Vector2 vec_point = new Vector2( float.Parse(split[1]), float.Parse(split[2]) );
				Vector2 vec_point_next = new Vector2( float.Parse(split_next[1]), float.Parse(split_next[2]) );

				// 線分と線分の当たり判定
				if( CollisionUtil.LineLineIntersect( pos, goal, vec_point, vec_point_next, out temp ) ) {

					// 線分上の座標を保存
					float distance = CollisionUtil.FastDistance( pos, temp );
					float goal_distance = CollisionUtil.FastDistance( goal, temp );
					
					if( distance_count[index] > distance ) {

						distance_count[index] = distance;
						calc_point[index] = temp;
					}
					
					if( goal_distance_count[index] > goal_distance ) {

						goal_distance_count[index] = goal_distance;
						goal_calc_point[index] = temp;
					}
					
					isLine = true;
					isLineChk = true;
				}
			}


			// Only obstacles with at least one crossed edge become candidates. checkNum counts
			// them, peak_list_index holds their obstacle index, and peak_point_index holds their
			// slot in the per-obstacle arrays above.
			if( isLineChk ) {

				peak_list_index[checkNum] = list[index];
				peak_point_index[checkNum] = index;
				checkNum ++;
			}

		}

		// 明らかに接触してない時
		if( !isLine ) {

			// Bounding circles were touched but no edge was crossed, so the path is open. As in
			// the empty case, only the goal is nudged, but the push now comes only from the
			// obstacles in list.
			bool iseffect = false;
			float moveX = 0.0f;
			float moveY = 0.0f;

			for( int index = 0 ; index < listNum ; index++ ) {
				
				ArrayList peak_list = (ArrayList)peakBase[list[index]];

				// 対象の蛇玉に当たった輸送の次か先のピークまでの距離を足し算
				for( int shift_num = 0 ; shift_num < peak_list.Count ; shift_num++ ) {

						
					string[] split = peak_list[shift_num].ToString().Split(new char[]{','});
					string[] split_next = peak_list[ ( shift_num + 1 ) % peak_list.Count ].ToString().Split(new char[]{','});
					
					Vector2 vec_point = new Vector2( float.Parse(split[1]), float.Parse(split[2]) );
					Vector2 vec_point_next = new Vector2( float.Parse(split_next[1]), float.Parse(split_next[2]) );

					// 線分と円の当たり判定
					if( CollisionUtil.LineCircleIntersect( vec_point, vec_point_next, goal, mHitRadius ) ) {
						
						iseffect = true;
						moveX += float.Parse(split[3]);
						moveY += float.Parse(split[4]);
					}
				}
			}
			
			// 影響を受けなかった時
			if( !iseffect ) {
						
				mPosPointX = mPosInstantiateX;
				mPosPointY = mPosInstantiateY;
			}
			else {
						
				// 算出結果を納品ポイントに設定
				Vector2 vec = new Vector2( moveX, moveY );
				vec.Normalize();
				vec *= mHitRadius;

				mPosPointX = mPosInstantiateX + vec.x;
				mPosPointY = mPosInstantiateY + vec.y;

				mPosInstantiateX = mPosPointX;
				mPosInstantiateY = mPosPointY;
			}
					
			mNextPeak = false;
			mEndPeak = true;

			return ;
		}
				

		// 当たった直線があるときはピークで再計算
		bool nextpeakFlag = false;
		// Among the crossed obstacles, the one whose entry crossing is closest to the unit blocks
		// first and is the one to walk around.
		float near_distance = float.MaxValue;
		int nextpeakNum = 0;
		Vector2 crosspeak = new Vector2(0.0f,0.0f);
		Vector2 goal_crosspeak = new Vector2( 0.0f, 0.0f );

		for( int index = 0 ; index < checkNum ; index++ )
		{
			if( near_distance > distance_count[peak_point_index[index]] )
			{
				nextpeakNum = peak_list_index[index];
				near_distance = distance_count[peak_point_index[index]];
				crosspeak = calc_point[peak_point_index[index]];
				goal_crosspeak = goal_calc_point[peak_point_index[index]];
			}
		}

		// 今回とは違う位置ならば移動処理
		if( nextpeakNum != mBridgeNo )
		{
			// An obstacle different from the one being followed (or -1 after a reset) triggers a
			// full route plan; the same obstacle just advances one outline point.
			mBridgeNo = nextpeakNum;
			nextpeakFlag = true;
		}
		
		// 今向かってるピークまでの配列
		ArrayList temp_list = (ArrayList)peakPoint[nextpeakNum];

		if( nextpeakFlag ) {

			// 目標座標リスト設定
			Vector2[] vec_point = new Vector2[temp_list.Count];

			// ピーク間の距離
			float[] distance_point = new float[temp_list.Count];

			// 分散
			float vec_distance_min       = float.MaxValue;
			// This holds the smallest distance to the exit crossing, so vec_distance_max_index
			// ends as the outline point nearest where the path leaves the obstacle.
			float vec_distance_max       = float.MaxValue;
			int vec_distance_min_index = 0;
			int vec_distance_max_index = 0;

			// 距離の計算
			for( int calc_point_index = 0 ; calc_point_index < temp_list.Count ; calc_point_index++ ) {
						
				string[] split = temp_list[calc_point_index].ToString().Split(new char[]{','});

				// 座標計算
				Vector2 temp_vec = new Vector2( float.Parse( split[1] ), float.Parse( split[2] ) );
				vec_point[calc_point_index] = temp_vec;

				float distance = CollisionUtil.FastDistance( crosspeak, temp_vec );
				float goal_distance = CollisionUtil.FastDistance( goal_crosspeak, temp_vec );

				// Raw distances are kept for the fallback search below. Off-map points are then
				// overwritten with MaxValue so neither search can choose them.
				distance_point[calc_point_index] = distance;

				// マップ外ならば検索対象外
				if( CheckLimitMapPos( temp_vec.x, temp_vec.y ) ) {
					distance_point[calc_point_index] = float.MaxValue;
					continue;
				}
						
				if( vec_distance_min > distance )
				{
					vec_distance_min	 = distance;
					vec_distance_min_index = calc_point_index;
				}
						
				if( vec_distance_max > goal_distance )
				{
					vec_distance_max	 = goal_distance;
					vec_distance_max_index = calc_point_index;
				}
			}

			// 線分を跨いでないか確認
			bool isPreCross = false;

			// The straight move from the unit to the chosen start point must not cross any edge of
			// the obstacles near the path; the first crossing found stops the scan.
			for( int check_line_num = 0 ; check_line_num < listNum ; check_line_num++ ) {

				ArrayList peak_list_check = (ArrayList)peakBase[list[check_line_num]];

				Vector2 tempcheck = new Vector2();

				for( int check_peak_num = 0 ; check_peak_num < peak_list_check.Count ; check_peak_num++ ) {

					string[] split = peak_list_check[check_peak_num].ToString().Split(new char[]{','});
					string[] split_next = peak_list_check[ ( check_peak_num + 1 ) % peak_list_check.Count ].ToString().Split(new char[]{','});
								
					Vector2 vec_line = new Vector2( float.Parse(split[1]), float.Parse(split[2]) );
					Vector2 vec_line_next = new Vector2( float.Parse(split_next[1]), float.Parse(split_next[2]) );
								
					if( CollisionUtil.LineLineIntersect( pos, vec_point[vec_distance_min_index], vec_line, vec_line_next, out tempcheck ) ) {
						
						isPreCross = true;
						break;
					}
				}
				
				if( isPreCross )
					break;
			}

			// 線分を越えているならば再計算
			if( isPreCross )
			{
				// Falls back to the next-nearest outline point to the entry crossing, excluding
				// the rejected one; this second choice is not re-checked for crossings. If every
				// other point is off-map, the rejected index stays.
				int checkNum2 = vec_distance_min_index;
				vec_distance_min = float.MaxValue;

				// 近い物を検出
				for( int calc_point_index = 0 ; calc_point_index < temp_list.Count ; calc_point_index++ )
				{
					if( checkNum2 == calc_point_index )
						continue;

					if( vec_distance_min > distance_point[calc_point_index] )
					{
						vec_distance_min = distance_point[calc_point_index];
						vec_distance_min_index = calc_point_index;
					}
				}
			}

			// 戻りポイントが進行ポイントと等しい場合が存在
			if( vec_distance_min_index == vec_distance_max_index ) {
				
				// 戻り側の調整のみ再計算
				vec_distance_max = float.MaxValue;

				// 蛇玉の座標から近い物を検出
				for( int calc_point_index = 0 ; calc_point_index < temp_list.Count ; calc_point_index++ ) {

					// When the start and exit points coincide, the exit is re-chosen as the
					// outline point nearest the goal itself. This search does not skip off-map
					// points and may pick the start again.
					float checkVec = CollisionUtil.FastDistance( goal, vec_point[calc_point_index] );

					if( vec_distance_max > checkVec ) {

						vec_distance_max		= checkVec;
						vec_distance_max_index	= calc_point_index;
					}
				}
			}

			// 遠回り過ぎる時対処
			float distanceRoundTrip = CollisionUtil.FastDistance( pos, vec_point[vec_distance_min_index] );
			// Both directions around the outline are walked from the start point toward the exit,
			// summing edge lengths. Each walk advances at most once per loop pass and stops on its
			// own once it reaches the exit.
			float distanceReversal  = distanceRoundTrip;
			int distanceRoundTripPoint = vec_distance_min_index;
			int distanceReversalPoint = vec_distance_min_index;

			for( int countUp = 0 ; countUp < temp_list.Count ; countUp++ ) {

				if( distanceRoundTripPoint != vec_distance_max_index ) {

					int after = distanceRoundTripPoint - 1;

					if( after < 0 ) {
						after = temp_list.Count - 1;
					}

					// An off-map point on the decreasing-index walk ends the comparison with
					// values that force the increasing direction.
					if( CheckLimitMapPos( vec_point[distanceRoundTripPoint].x, vec_point[distanceRoundTripPoint].y ) ) {
						
						distanceRoundTrip = 1.0f;
						distanceReversal  = 0.0f;
						break;
					}
                            
					distanceRoundTrip += CollisionUtil.FastDistance( vec_point[distanceRoundTripPoint], vec_point[after] );
					distanceRoundTripPoint = after;
				}
                    
				if( distanceReversalPoint != vec_distance_max_index ) {

					int after = distanceReversalPoint + 1;
					after %= temp_list.Count;

					// Likewise, an off-map point on the increasing walk forces the decreasing
					// direction.
					if( CheckLimitMapPos( vec_point[distanceReversalPoint].x, vec_point[distanceReversalPoint].y ) ) {

						distanceRoundTrip = 0.0f;
						distanceReversal = 1.0f;
						break;
					}

					distanceReversal += CollisionUtil.FastDistance( vec_point[distanceReversalPoint], vec_point[after] );
					distanceReversalPoint = after;
				}
                                
			}

			// 進行方向の確認		輸送の向き取得
			mPeakNo = vec_distance_min_index;

			// 反時計回りか時計回りかの確認
			if( distanceRoundTrip < distanceReversal ) {
				
				// Decreasing indices are chosen when that walk is shorter. Example: if walking
				// down costs 120 and walking up costs 200, mPeakMoveVal is -1; equal costs pick
				// +1.
				mPeakMoveVal = -1;
			}
			else {
				
				mPeakMoveVal = 1;
			}

			// 次のピークまでの座標を計算
			mPosPointX = vec_point[mPeakNo].x;
			mPosPointY = vec_point[mPeakNo].y;

			// The start point is only an outline waypoint, so arrival reruns PeakMove, which
			// either heads straight for the goal or steps along this outline.
			mNextPeak = true;
			mEndPeak = false;
		}
		else {

			// 目的座標を次に回す
			if( mPeakMoveVal > 0 ) {

				// The same obstacle still blocks, so the unit steps one outline point in the
				// chosen direction, wrapping from the last index to 0 or from 0 to the last.
				mPeakNo++;
				mPeakNo %= temp_list.Count;
			}
			else {

				mPeakNo--;
				
				if( mPeakNo < 0 ) {
					
					mPeakNo = temp_list.Count - 1;
				}
			}

			// 今向かってるピークまでの座標を計算
			string[] split = temp_list[mPeakNo].ToString().Split(new char[]{','});

			Vector2 work = new Vector2( float.Parse(split[1]),float.Parse(split[2]) );

			mPosPointX = work.x;
			mPosPointY = work.y;

			mNextPeak = true;
			mEndPeak = false;

		}
    }

    /// <summary>
    /// 目標地点への移動
    /// </summary>
    private void PointMove()
	{
		// temp holds the waypoint. z is kept so that snapping onto the waypoint does not change
		// depth before CalcPriority recomputes it.
		Vector2 temp = new Vector2( mPosPointX, mPosPointY );
		float vec_z	 = transform.localPosition.z;

		mPosVec.x = mPosPointX - this.transform.localPosition.x;
		mPosVec.y = mPosPointY - this.transform.localPosition.y;
		// Unity's Normalize yields a zero vector when the waypoint equals the position, so the
		// step below then moves nothing.
		mPosVec.Normalize();

		float distance = 0.0f;

		// 移動処理
        Vector3 work_pos = new Vector3( mPosVec.x * mMoveSpeed, mPosVec.y * mMoveSpeed, 0.0f );
        // Each frame covers exactly mMoveSpeed units, so a tile speed change takes effect on the
        // next step.
        this.gameObject.transform.localPosition += work_pos;


		// The circle test uses the step length as the radius around the unit and zero for the
		// waypoint, so the arrival tolerance scales with speed; on arrival the unit is snapped
		// onto the waypoint.
		Vector2 pos = new Vector2(this.transform.localPosition.x,this.transform.localPosition.y);

		// 円と円との当たり判定でピークポイントまで進んだか判定
		if( CollisionUtil.FastCircleCircleIntersect( pos, mMoveSpeed, temp, 0.0f, out distance ) ) {

			// ピークポイントまで進んだ　ならすべての値を補正
			transform.localPosition = new Vector3( mPosPointX, mPosPointY, vec_z );
			pos.x = mPosPointX;
			pos.y = mPosPointY;

			// Outline waypoints chain into the next PeakMove and the final direct waypoint clears
			// the route. With neither flag set, the unit simply stays on the waypoint.
			if( mNextPeak ) {

				// 次のピーク
				PeakMove();
			}
			else if( mEndPeak ) {

				// ピークの最後
				PeakMoveEnd();
			}
		}
	}

    /// <summary>
    /// 動けなくなったとき最後のピークに止める
    /// </summary>
    private void PeakMoveEnd()
	{
		// Clears the flags and route indices so that PointMove stops replanning at the current
		// waypoint and the next PeakMove plans afresh.
		mNextPeak = false;
		mEndPeak = false;
		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = -1;
	}

    /// <summary>
    /// ゴール位置か判定
    /// </summary>
    /// <returns></returns>
    private bool IsGoalPos()
	{
		// The hit radius is tested against a zero-radius goal, so arrival counts from up to one
		// radius away rather than at the exact point.
		bool retFlag = false;

		Vector2 pos = new Vector2( transform.localPosition.x, transform.localPosition.y );
		Vector2 circle = new Vector2( mPosGoalX, mPosGoalY );

		float rad = mHitRadius;
		float circle_rad = 0.0f;

		// 円と円の当たり判定
		if( CollisionUtil.FastCircleCircleIntersect( pos, rad, circle, 0.0f, out circle_rad ) )
		{
			retFlag = true;
		}

		return retFlag;
	}

    /// <summary>
    /// 座標を基に描画優先度変更
    /// </summary>
    private void CalcPriority()
	{
		// Zを計算
		Vector3 pos	= new Vector3( transform.localPosition.x, transform.localPosition.y, -mMapLimitRD.y + transform.localPosition.y );
		// z is derived from y as -mMapLimitRD.y + y + 300. Example: a bottom limit of -480 and y =
		// 0 give z = 780, and a unit on the bottom edge gets 300, so higher units get larger z.
		pos.z += 300.0f;

		// 設定
		transform.localPosition = pos;
	}


    /// <summary>
    /// タイルマップ番号の取得
    /// </summary>
    /// <returns></returns>
    public int GetMapNo()
    {
        return mTileMapNo;
    }

    /// <summary>
    /// 立っているタイルの属性チェック
    /// </summary>
    private void CheckUnitMapAttr() {
		
        // 属性を取得
        mUnitMapAttr = mBattleManager.GetUnitMapAttribute( mTileMapNo );

        // A tile attribute that matches none of these cases leaves the speed as it was.
        switch( mUnitMapAttr ) {
	    
		    //通常
	    case (int)eTILE_MAP_CHIP_KIND.M_ATTR_NONE :
		    mMoveSpeed = mMoveSpeedMax;
		    break;
	    
		    // 移動可能（加速）
	    case (int)eTILE_MAP_CHIP_KIND.M_ATTR_MOVABLE_FAST :
		    // The fast attribute keeps whatever speed the previous tile set.
		    break;
	    
		    // 移動可能（減速）
	    case (int)eTILE_MAP_CHIP_KIND.M_ATTR_MOVABLE_SLOW :
		    // The speed is halved from the baseline, not from the current speed: 1.5 becomes 0.75
		    // however many slow tiles are crossed.
		    mMoveSpeed = mMoveSpeedMax * 0.5f;
		    break;

        }
    }


    /// <summary>
    /// マップ外に出たかの判定
    /// </summary>
    private void CheckOutFrameHit() {
		
        // Touching the map edge abandons the current outline walk; a new target is then planned
        // from the clamped position.
        if( OutFrameHitCheck() ) {

            // 輸送違反での移動
            PeakMoveEnd();
            // mBridgeNo is -1 at this point, so even the obstacle that was just being followed is
            // treated as new.
            PeakMove();
        }
    }

    /// <summary>
    /// マップ外に出たかの判定
    /// </summary>
    /// <returns></returns>
    private bool OutFrameHitCheck()
	{
		// The four extreme points of the hit circle are tested against the limits, and the
		// position is shifted by the overlap. Example: a left limit of -320, x = -300 and radius
		// 30 put the left extreme at -330, so x moves by 10 to -290 and the circle just touches
		// the edge.
		bool outflg = false;
				
        Vector2[] temp_pos = new Vector2[4];
		
        temp_pos[0].x = this.transform.localPosition.x;
		temp_pos[0].y = this.transform.localPosition.y + mHitRadius;
		temp_pos[1].x = this.transform.localPosition.x;
		temp_pos[1].y = this.transform.localPosition.y - mHitRadius;
		temp_pos[2].x = this.transform.localPosition.x - mHitRadius;
		temp_pos[2].y = this.transform.localPosition.y;
		temp_pos[3].x = this.transform.localPosition.x + mHitRadius;
		temp_pos[3].y = this.transform.localPosition.y;

        Vector3 pos = this.transform.localPosition;

        // Left is tested before right and top before bottom, so at most one correction per axis is
        // applied, even if the map is narrower than the circle.
        if( mMapLimitLU.x > temp_pos[2].x)
		{
			pos.x += mMapLimitLU.x - temp_pos[2].x ;
			outflg = true;
		}	//左移動制限
		else if( mMapLimitRD.x < temp_pos[3].x)
		{
			pos.x -= temp_pos[3].x - mMapLimitRD.x ;
			outflg = true;
		}	//右移動制限

		if( mMapLimitLU.y < temp_pos[0].y )
		{
			pos.y -= temp_pos[0].y - mMapLimitLU.y ;
			outflg = true;
		}	//上移動制限
		else if( mMapLimitRD.y > temp_pos[1].y )
		{
			pos.y += mMapLimitRD.y - temp_pos[1].y ;
			outflg = true;
		}	//下移動制限

        this.transform.localPosition = pos;
		return outflg;
    }

    /// <summary>
    /// マップ内かの確認
    /// </summary>
    /// <returns></returns>
    private bool CheckLimitMapPos( float posX, float posY )
    {
        // マップよりも左か
        if( mMapLimitLU.x > posX )
            return true;

        // マップよりも右か
        if( mMapLimitRD.x < posX )
            return true;

        // マップよりも上か
        if( mMapLimitLU.y < posY )
            return true;

        // マップよりも下か
        if( mMapLimitRD.y > posY )
            return true;

        // Points exactly on a limit count as inside; a true result means outside.
        return false;
    }


    /// <summary>
    /// 進行処理の中断
    /// </summary>
    public void ContinueSelectWait()
    {
		// With both flags cleared, reaching the current waypoint no longer triggers replanning.
		// Only a moving unit is halted, and Update has no case for CONTINUE.
		mNextPeak = false;
		mEndPeak  = false;

		if( mTransportState == eTRANSPORT_STATE.eSTATE_MOVE )
		{
			mTransportState = eTRANSPORT_STATE.eSTATE_CONTINUE; 
		}
    }
	
	/// <summary>
	/// 進行処理のリセット
	/// </summary>
	public void ContinueReset()
	{
		// Only a halted unit is affected; NONE then waits for the game start flag before moving
		// again.
		if( mTransportState == eTRANSPORT_STATE.eSTATE_CONTINUE )
		{
			mTransportState = eTRANSPORT_STATE.eSTATE_NONE; 
		}
    }
}

/*
 * Animates one pooled reward drop in a battle: it hops sideways from a base point twice, pauses,
 * then flies along a curve to the counter for its kind, where it credits the score, plays an
 * effect and a sound, and hides itself. FirstInit must run first, because it stores the manager
 * and panel that every later step reads and caches the five counter positions. SetPointParam
 * starts a run by resetting state, choosing the visible body and placing the object. FixedUpdate
 * then steps the state through bound, wait, move and end, and LateUpdate copies the shared
 * mPositon into the transform. Both updates do nothing while the manager reports a pause, and
 * IsEnd reports when a run has finished.
 */
using UnityEngine;

using System;

//----------------------------------------------------------
// バトル演出のポイントアイテム
//----------------------------------------------------------
public class BattlePointItem : MonoBehaviour
{
	//-------------------------------------------
	// 共通
	//-------------------------------------------

	// アイテムの種類
	public enum ePOINT_TYPE
	{
		TYPE_YUNI,					// ユニ
		TYPE_GJ,					// 双
		TYPE_BADGE,					// バッジ
		TYPE_ITEM,					// アイテム
		TYPE_SP,					// SP

		/// <summary>
		/// Count of the kinds above rather than a kind itself.
		/// </summary>
		TYPE_NUM,					// 数
	};

	// アイテムステート
	public enum ePOINT_STATE
	{
		/// <summary>
		/// FixedUpdate moves through these states in the listed order, at most one transition per
		/// fixed step; END is also the state FirstInit leaves, so IsEnd is true before the first
		/// run.
		/// </summary>
		eSTATE_BOUND,			// 跳ねてるとき
		eSTATE_WAIT,			// 跳ねた後待機しているとき
		eSTATE_MOVE,			// 移動しているとき
		eSTATE_END,				// 移動し終わったとき
	};


	// ユニ
	public GameObject mYuniObject;
	// 双
	public GameObject mGjObject;
	// バッジ
	public GameObject[] mBadgeObject;
	// アイテム
	public GameObject[] mItemObject;
	// SP
	public GameObject mSpObject;

	//Obi
	// ユニ
	public GameObject mYuniObiObject;
	// 双
	public GameObject mGjObiObject;
	// バッジ
	public GameObject[] mBadgeObiObject;
	// アイテム
	public GameObject[] mItemObiObject;
	// SP
	public GameObject mSpObiObject;

	//パーティクルObi
	public ParticleSystem mYuniObiParticleSystem;
	public ParticleSystem mGjObiParticleSystem;
	/// <summary>
	/// Indexed by mRarity like the badge objects; DeleteBadgeObj sets an entry to null, and
	/// SetPointEnd checks for that before clearing it.
	/// </summary>
	public ParticleSystem[] mBadgeObiParticleSystem;
	public ParticleSystem[] mItemObiParticleSystem;
	public ParticleSystem mSpObiParticleSystem;

	// バトルマネージャー
	private BattleManager_Script mBattleManager = null;

	// メインパネル
	private Transform mPanelMain = null;

	/// <summary>
	/// Counter positions read once in FirstInit from the score managers; SetPointEnd fires its
	/// particle burst at these unscaled positions.
	/// </summary>
	private Vector2 mTargetScreenYuniPos;
	private Vector2 mTargetScreenGjPos;
	private Vector2 mTargetScreenBadgePos;
	private Vector2 mTargetScreenItemPos;
	private Vector2 mTargetScreenSpPos;
	/// <summary>
	/// The counter positions scaled by 0.86 in FirstInit; flight targets are built from these, not
	/// from the unscaled ones.
	/// </summary>
	private Vector2 mTargetGameYuniPos;
	private Vector2 mTargetGameGjPos;
	private Vector2 mTargetGameBadgePos;
	private Vector2 mTargetGameItemPos;
	private Vector2 mTargetGameSpPos;
	/// <summary>
	/// Flight target for the current step, rebuilt on every step by UpdateTargetMove from the panel
	/// offset and the scaled position for the kind.
	/// </summary>
	private Vector2 mTargetScreenPos;
	/// <summary>
	/// Start point of a run and the ground line for bouncing: UpdateBound snaps y back to it
	/// whenever the item falls below it.
	/// </summary>
	private Vector2 mBasePos;

	// 方向
	private Vector2 mDir;
	// 右への方向ベクトル
	private Vector2 mRightDir;
	// 上への方向ベクトル
	private Vector2 mUpDir;

	// 位置
	private Vector3 mPositon;
	// 角度
	private Vector3 mRotateAngle;
	// 基本角度
	private Vector3 mRotateDef;

	// ポイント
	private int mPoint;
	// 待つ時間
	private int mWaitCount;

	// レアリティ
	private int mRarity;

	// 横の弾む速さ
	private float mBoundSideSpeed;
	// 弾む力
	private float mBoundPow;

	// 最後に弾む場合
	private bool mLastBound;

	// アイテムのタイプ
	private ePOINT_TYPE mPointType;
	// アイテムのステート
	private ePOINT_STATE mPointState;

	// スピード
	private const float MOVE_SPEED = 35.0f;
	// 弾性
	private const float BOUND_SPEED = 10.0f;
	// 縦の弾み具合
	private const float SUB_BOUND_SPEED = 1.0f;
	// 横のスピード
	private const float BOUND_SIDE_SPEED = 2.5f;
	// 2度目のスピード
	private const float BOUND_SECOUND_POW = 0.75f;
	// 基本角度
	private const float DEF_ANGLE = 90.0f;
	// 待つカウント
	private const int WAIT_COUNT = 20;
	// 開始角度調整値
	private const float START_ADJUSTMENT_VAL = 1.25f;
	// 終了角度調整値
	private const float END_ADJUSTMENT_VAL = 0.75f;

	// ベジェ初期化フラグ
	private bool mBezierInit = false;
	// ベジェ終了フラグ
	private bool mBezierEnd = false;
	// 現在の距離
	private float mNowDist;
	// 目的の距離
	private float mTargetDist;
	// ベジェ
	private Bezier mBezier;
	// ベジェのT
	private float mBezierT;

	//-------------------------------------------
	// バッジ
	//-------------------------------------------
	// 個数
	public int GetBadgeNum()
	{
		// Counts slots, including ones emptied by DeleteBadgeObj, since the array itself never
		// shrinks.
		return mBadgeObject.Length;
	}

	public void DeleteBadgeObj(int no)
	{
		// Only indices below Length are acted on. Once Destroy has taken effect, Unity's
		// overloaded null comparison treats the body and trail slots as null, and the null checks
		// in SetPointParam, UpdateTargetMove and SetPointEnd then skip this rarity.
		if (mBadgeObject.Length > no)
		{
			Destroy(mBadgeObject[no].gameObject);
			Destroy(mBadgeObiObject[no].gameObject);
			mBadgeObiParticleSystem[no] = null;
		}
	}

	//-------------------------------------------
	// アイテム
	//-------------------------------------------
	// 個数
	public int GetItemNum()
	{
		return mItemObject.Length;
	}

	public void DeleteItemObj(int no)
	{
		// Same rule as DeleteBadgeObj, applied to the item body, trail and particle arrays.
		if (mItemObject.Length > no)
		{
			Destroy(mItemObject[no].gameObject);
			Destroy(mItemObiObject[no].gameObject);
			mItemObiParticleSystem[no] = null;
		}
	}

	//-------------------------------------------
	// 初期化
	//-------------------------------------------
	public void FirstInit( BattleManager_Script cBattleManager, Transform tTrans )
	{
		// FixedUpdate and LateUpdate read mBattleManager on every step, so this must run before
		// the object is active.
		mBattleManager			= cBattleManager;
		mPanelMain				= tTrans;

		mTargetScreenYuniPos	= new Vector2();
		mTargetScreenGjPos		= new Vector2();
		mTargetScreenBadgePos	= new Vector2();
		mTargetScreenItemPos	= new Vector2();
		mTargetScreenSpPos		= new Vector2();
		mTargetScreenPos		= new Vector2();
		mTargetGameYuniPos		= new Vector2();
		mTargetGameGjPos		= new Vector2();
		mTargetGameBadgePos		= new Vector2();
		mTargetGameItemPos		= new Vector2();
		mTargetGameSpPos		= new Vector2();
		mDir					= new Vector2();
		mBasePos				= new Vector2();

		// Normalized below to about (0.707, 0.707), so a hop starts diagonally up and to the
		// right, with x mirrored for a leftward hop; mUpDir is the reference for the flight
		// rotation.
		mRightDir = new Vector2( 1.0f, 1.0f );
		mUpDir = new Vector2( 0.0f, 1.0f );

		mPositon = new Vector3();
		mRotateAngle = new Vector3();
		mRotateDef = new Vector3();
		// mRotateDef becomes (90, 90, 0); SetPointParam copies it into mRotateAngle at the start
		// of each run, and only x changes during flight.
		mRotateDef.x = DEF_ANGLE;
		mRotateDef.y = DEF_ANGLE;
		mPoint = 0;
		mWaitCount = 0;
		mRarity = 0;

		mBoundSideSpeed = 0.0f;
		mBoundPow = 0.0f;
		mLastBound = false;

		mPointType = ePOINT_TYPE.TYPE_YUNI;
		// Starting in END makes IsEnd true, so the instance counts as idle before its first
		// SetPointParam.
		mPointState = ePOINT_STATE.eSTATE_END;

		mRightDir.Normalize();

		mBezierInit = false;
		mBezierEnd = false;
		mNowDist = 0.0f;
		mTargetDist = 0.0f;
		mBezier = new Bezier();
		mBezierT = 0.0f;

		// ユニの目的地取得
		mTargetScreenYuniPos = mBattleManager.GetYuniScoreManager().GetPos();
		// 双の目的地取得
		mTargetScreenGjPos = mBattleManager.GetGjScoreManager().GetPos();
		// バッジの目的地取得
		mTargetScreenBadgePos = mBattleManager.GetBadgeScoreManager().GetPos();
		// アイテムの目的地取得
		mTargetScreenItemPos = mBattleManager.GetItemScoreManager().GetPos();
		// SPの目的地取得
		mTargetScreenSpPos = mBattleManager.GetSpScoreManager().GetPos();

		// Example: a counter at (500, 300) gives (430, 258), to which UpdateTargetMove adds the
		// negated panel position.
		mTargetGameYuniPos = mTargetScreenYuniPos * 0.86f;
		mTargetGameGjPos = mTargetScreenGjPos * 0.86f;
		mTargetGameBadgePos = mTargetScreenBadgePos * 0.86f;
		mTargetGameItemPos = mTargetScreenItemPos * 0.86f;
		mTargetGameSpPos = mTargetScreenSpPos * 0.86f;

		// ユニ
		mYuniObject.SetActive( false );
		// 双
		mGjObject.SetActive( false );
		// バッジ
		for (int i = 0; i < mBadgeObject.Length; ++i)
		{
			if (mBadgeObject[i] != null)
			{
				mBadgeObject[i].SetActive( false );
			}
		}
		// アイテム
		for (int i = 0; i < mItemObject.Length; ++i)
		{
			if (mItemObject[i] != null)
			{
				mItemObject[i].SetActive( false );
			}
		}
		// SP
		mSpObject.SetActive( false );

		//Obi
		// ユニ
		mYuniObiObject.SetActive( false );
		// 双
		mGjObiObject.SetActive( false );
		// バッジ
		for (int i = 0; i < mBadgeObiObject.Length; ++i)
		{
			if (mBadgeObiObject[i] != null)
			{
				mBadgeObiObject[i].SetActive( false );
			}
		}
		// アイテム
		for (int i = 0; i < mItemObiObject.Length; ++i)
		{
			if (mItemObiObject[i] != null)
			{
				mItemObiObject[i].SetActive( false );
			}
		}
		// SP
		mSpObiObject.SetActive( false );

		// Hidden until SetPointParam activates it, so no update runs before a run has been set up.
		gameObject.SetActive( false );
	}

	//-------------------------------------------
	// 更新処理
	//-------------------------------------------
	void FixedUpdate()
	{
		// ポーズ中は更新させない
		if (mBattleManager.GetGamePauseFlag() == true)
		{
			// Returning early freezes the state machine, so bounce, wait and flight all stop in
			// place while paused.
			return;
		}
		// Each step runs only the handler for the current state; when that handler reports done,
		// the state changes, and the next handler first runs on the following step.
		switch (mPointState)
		{
			case ePOINT_STATE.eSTATE_BOUND:
				if (UpdateBound() == true)
				{
					mPointState = ePOINT_STATE.eSTATE_WAIT;
				}
				break;
			case ePOINT_STATE.eSTATE_WAIT:
				if (UpdateWait() == true)
				{
					mPointState = ePOINT_STATE.eSTATE_MOVE;
				}
				break;
			case ePOINT_STATE.eSTATE_MOVE:
				if (UpdateTargetMove() == true)
				{
					mPointState = ePOINT_STATE.eSTATE_END;
				}
				break;
			// SetPointEnd deactivates the whole object, so Unity stops calling FixedUpdate on it
			// until it is activated again.
			case ePOINT_STATE.eSTATE_END:
				this.SetPointEnd();
				break;
		}
	}
	void LateUpdate()
	{
		// ポーズ中は更新させない
		if (mBattleManager.GetGamePauseFlag() == true)
		{
			return;
		}

		// mPositon is the position the state handlers write; copying it here puts each step's
		// final value on the transform, including the z of 15 set in SetPointParam.
		transform.localPosition = mPositon;
	}

	//-------------------------------------------
	// 状態管理
	//-------------------------------------------
	// アクティブ
	public void SetActive( bool bSet )
	{
		// Only toggles the GameObject and does not reset state, so activating an instance that is
		// still in END makes the next FixedUpdate run SetPointEnd.
		gameObject.SetActive( bSet );
	}
	public int GetPoint()
	{
		// Meaning depends on the kind: an amount for TYPE_YUNI, TYPE_GJ and TYPE_SP, but a drop
		// index for badges and items, as SetPointEnd shows.
		return mPoint;
	}
	// 終了しているか
	public bool IsEnd()
	{
		if (mPointState == ePOINT_STATE.eSTATE_END)
		{
			return true;
		}
		return false;
	}

	//-------------------------------------------
	// ポイント設定
	//-------------------------------------------
	public void SetPointParam( ePOINT_TYPE eType, int nPoint, Vector2 vBasePos, int nRarity = 0)
	{
		// Starts a run: every per-run field is reset here, so the same instance can be reused once
		// IsEnd turns true.
		mPointType			= eType;
		mPoint				= nPoint;
		mPointState			= ePOINT_STATE.eSTATE_BOUND;
		mBasePos			= vBasePos;
		mLastBound			= false;
		mWaitCount			= 0;
		// nRarity is also the index into the badge and item arrays, for the body here and for the
		// trail and particles later, so for those kinds it must be below those arrays' lengths.
		mRarity				= nRarity;
		mBezierInit			= false;
		// Clearing both Bezier flags makes UpdateTargetMove build a new curve from wherever the
		// bounce ends.
		mBezierEnd			= false;

		// Obi
		// ユニ
		mYuniObiObject.SetActive( false );
		// 双
		mGjObiObject.SetActive( false );
		// SP
		mSpObiObject.SetActive( false );

		//　種類ごとに初期化
		switch (mPointType)
		{
			// ユニ
			case ePOINT_TYPE.TYPE_YUNI:
				mYuniObject.SetActive( true );
				mGjObject.SetActive( false );
				for (int i = 0; i < mBadgeObject.Length; ++i)
				{
					if (mBadgeObject[i] != null)
					{
						mBadgeObject[i].SetActive( false );
					}
				}
				for (int i = 0; i < mItemObject.Length; ++i)
				{
					if (mItemObject[i] != null)
					{
						mItemObject[i].SetActive( false );
					}
				}
				mSpObject.SetActive( false );
				break;
			// 双
			case ePOINT_TYPE.TYPE_GJ:
				mYuniObject.SetActive( false );
				mGjObject.SetActive( true );
				for (int i = 0; i < mBadgeObject.Length; ++i)
				{
					if (mBadgeObject[i] != null)
					{
						mBadgeObject[i].SetActive( false );
					}
				}
				for (int i = 0; i < mItemObject.Length; ++i)
				{
					if (mItemObject[i] != null)
					{
						mItemObject[i].SetActive( false );
					}
				}
				mSpObject.SetActive( false );
				break;
			// バッジ
			case ePOINT_TYPE.TYPE_BADGE:
				mYuniObject.SetActive( false );
				mGjObject.SetActive( false );
				for (int i = 0; i < mBadgeObject.Length; ++i)
				{
					if (mBadgeObject[i] != null)
					{
						mBadgeObject[i].SetActive( false );
					}
				}
				for (int i = 0; i < mItemObject.Length; ++i)
				{
					if (mItemObject[i] != null)
					{
						mItemObject[i].SetActive( false );
					}
				}
				// Only the body for this rarity is shown, after every slot was hidden above.
				if (mBadgeObject[mRarity] != null)
				{
					mBadgeObject[mRarity].SetActive( true );
				}
				mSpObject.SetActive( false );
				break;
			// アイテム
			case ePOINT_TYPE.TYPE_ITEM:
				mYuniObject.SetActive( false );
				mGjObject.SetActive( false );
				for (int i = 0; i < mBadgeObject.Length; ++i)
				{
					if (mBadgeObject[i] != null)
					{
						mBadgeObject[i].SetActive( false );
					}
				}
				for (int i = 0; i < mItemObject.Length; ++i)
				{
					if (mItemObject[i] != null)
					{
						mItemObject[i].SetActive( false );
					}
				}
				if (mItemObject[mRarity] != null)
				{
					mItemObject[mRarity].SetActive( true );
				}
				mSpObject.SetActive( false );
				break;
			// SP
			case ePOINT_TYPE.TYPE_SP:
				mYuniObject.SetActive( false );
				mGjObject.SetActive( false );
				for (int i = 0; i < mBadgeObject.Length; ++i)
				{
					if (mBadgeObject[i] != null)
					{
						mBadgeObject[i].SetActive( false );
					}
				}
				for (int i = 0; i < mItemObject.Length; ++i)
				{
					if (mItemObject[i] != null)
					{
						mItemObject[i].SetActive( false );
					}
				}
				mSpObject.SetActive( true );
				break;
		}
		// 回転
		mRotateAngle = mRotateDef;

		// バウンド
		float rand = mBattleManager.GetRandom( 1, 101 ) / 100.0f;
		// rand is the random integer divided by 100. For example, 50 gives 0.5 and a side speed of
		// 2.5 + 2.5 × 0.5 = 3.75 per step, before the 0.707 direction factor.
		mBoundSideSpeed = BOUND_SIDE_SPEED + ( BOUND_SIDE_SPEED * rand );
		// Each bounce step first lowers this by 1 and then moves, so the first arc rises for nine
		// steps.
		mBoundPow = BOUND_SPEED;

		// 方向
		int side = mBattleManager.GetRandom( 0, 2 );
		// Vector2 is a struct, so mDir gets a copy, and flipping its x leaves mRightDir unchanged
		// for later runs.
		mDir = mRightDir;
		// 左
		if (side != 0)
		{
			mDir.x *= -1.0f;
		}
		// 位置
		mPositon.x = mBasePos.x;
		mPositon.y = mBasePos.y;
		// No movement step touches z, so it stays at 15 for the whole run.
		mPositon.z = 15.0f;

		gameObject.SetActive( true );
	}

	//-------------------------------------------
	// 通常移動
	//-------------------------------------------
	private bool UpdateBound()
	{
		// Trace of the first arc: the power runs 9, 8, …, 0, −1, …, so y rises to 45 × 0.707 ≈
		// 31.8 above the base, is level again on step 19 and drops below it on step 20. That
		// starts one more hop at power 10 × 1.5 × 0.5 = 7.5 with 75% of the side speed; the hop
		// peaks near 17.3 and lands on its 15th step.
		bool bBouned = false;

		// 力を弱める
		mBoundPow -= 1.0f;

		// 横へ移動
		mPositon.x += ( mDir.x * mBoundSideSpeed );
		// 上下へ移動
		mPositon.y += ( mDir.y * mBoundPow );

		// 跳ねてる時
		if (mBasePos.y > mPositon.y)
		{
			// まだバウンドしていないか
			if (!mLastBound)
			{
				// 最後にもう一バウンド
				mLastBound = true;
				
				// 最後にもう一バウンド
				mBoundPow = ( BOUND_SPEED * ( SUB_BOUND_SPEED * 1.5f ) ) * 0.5f;
				// 最後にもう一バウンド
				mBoundSideSpeed = mBoundSideSpeed * BOUND_SECOUND_POW;
				// 最後にもう一バウンド
				mPositon.y = mBasePos.y;
			}
			else
			{
				// 基準位置に調整
				mPositon.y = mBasePos.y;
				// バウンド終了
				bBouned = true;
			}
		}

		// True only on the step the second hop lands, with y snapped to the base so the wait
		// starts on the ground line.
		return bBouned;
	}

	// 跳ねた後の待機
	private bool UpdateWait()
	{
		bool bWait = false;

		// mWaitCount starts at 0 from SetPointParam, so this returns true on the 20th fixed step
		// of waiting.
		++mWaitCount;

		// 待機終了カウント
		if (mWaitCount >= WAIT_COUNT)
		{
			bWait = true;
		}

		return bWait;
	}

	//-------------------------------------------
	// 目的地移動
	//-------------------------------------------
	// 指定の数値地点まで移動
	private bool UpdateTargetMove()
	{
		// The target is rebuilt on every step from the panel's current localPosition, so the
		// straight-line phase follows the panel if it moves, while the curve keeps the end point
		// taken when it was built.
		switch (mPointType)
		{
			// ユニ
			case ePOINT_TYPE.TYPE_YUNI:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameYuniPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameYuniPos.y;
				break;
			// 双
			case ePOINT_TYPE.TYPE_GJ:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameGjPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameGjPos.y;
				break;
			// バッジ
			case ePOINT_TYPE.TYPE_BADGE:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameBadgePos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameBadgePos.y;
				break;
			// アイテム
			case ePOINT_TYPE.TYPE_ITEM:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameItemPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameItemPos.y;
				break;
			// SP
			case ePOINT_TYPE.TYPE_SP:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameSpPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameSpPos.y;
				break;
		}

		// ベジェ初期化
		if (!mBezierInit)
		{
			// Runs on the first flight step only: mDir becomes the unit vector toward the target,
			// and mTargetDist becomes the start distance, which also sets how fast T advances.
			this.mNowDist		= 0.0f;
			this.mDir.x			= this.mTargetScreenPos.x - this.mPositon.x;
			this.mDir.y			= this.mTargetScreenPos.y - this.mPositon.y;
			this.mDir.Normalize();
			this.mTargetDist	= Vector2.Distance( this.mPositon, this.mTargetScreenPos );

			// Each handle passed to SetData is a unit vector scaled to half the start distance.
			float fAdd			= this.mTargetDist * 0.5f;

			Vector2 p0;
			p0					= new Vector2();
			Vector2 p1;
			p1					= new Vector2();

			float fAngle		= 0.0f;
			// A random sign and magnitude choose which way the curve bows. The start handle turns
			// by 1.25 times the angle and the end handle by −0.75 times it, so 20° gives 25° and
			// −15°.
			if (mBattleManager.GetRandom( 0, 2 ) == 0)
			{
				fAngle			= mBattleManager.GetRandom( 1, 45 );
			}
			else
			{
				fAngle			= -(float)mBattleManager.GetRandom( 1, 45 );
			}
			fAngle *= Mathf.Deg2Rad;
			float fWork0 = fAngle * START_ADJUSTMENT_VAL;
			float fWork1 = -fAngle * END_ADJUSTMENT_VAL;


			// p0 is mDir rotated by fWork0 with the standard 2D rotation; p1 is −mDir rotated by
			// fWork1, so both stay unit length.
			p0.x = mDir.x * Mathf.Cos( fWork0 ) - mDir.y * Mathf.Sin( fWork0 );
			p0.y = mDir.x * Mathf.Sin( fWork0 ) + mDir.y * Mathf.Cos( fWork0 );
			p1.x = -mDir.x * Mathf.Cos( fWork1 ) + mDir.y * Mathf.Sin( fWork1 );
			p1.y = -mDir.x * Mathf.Sin( fWork1 ) - mDir.y * Mathf.Cos( fWork1 );

			// 制御点設定
			mBezier.SetData( mPositon, p0 * fAdd, p1 * fAdd, mTargetScreenPos );
			
			// T初期化
			mBezierT = 0.0f;

			// 先も線対象なのでそのまま進む
			Vector2 vCur = mBezier.GetPointAtTime( 0.1f );
			this.mDir.x = vCur.x - this.mPositon.x;
			this.mDir.y = vCur.y - this.mPositon.y;
			this.mDir.Normalize();

			mBezierInit = true;
		}

		// ベジェ移動
		if (!mBezierEnd)
		{
			// T is travelled distance over start distance. With a start distance of 700, T grows
			// by 0.05 a step, is exactly 0.8 on step 16 and stays on the curve, then reaches 0.85
			// on step 17, which switches to straight flight. A zero start distance makes T
			// infinite and switches at once.
			mNowDist	+= BattlePointItem.MOVE_SPEED;
			mBezierT	= mNowDist / this.mTargetDist;
			if (mBezierT > 0.8f)
			{
				mBezierT		= 0.8f;
				mBezierEnd		= true;
			}
		}

		// ベジェ移動
		if (!mBezierEnd)
		{
			// The heading is taken from the old point to the new one before moving, so the
			// rotation below matches the direction of travel.
			Vector2 vPosWork = mBezier.GetPointAtTime( mBezierT );
			this.mDir.x = vPosWork.x - this.mPositon.x;
			this.mDir.y = vPosWork.y - this.mPositon.y;
			this.mDir.Normalize();
			this.mPositon.x	= vPosWork.x;
			this.mPositon.y	= vPosWork.y;
		}
		// 直線移動
		else
		{
			// The last stretch aims straight at the current target on each step and moves a fixed
			// 35 units.
			this.mDir.x = this.mTargetScreenPos.x - this.mPositon.x;
			this.mDir.y = this.mTargetScreenPos.y - this.mPositon.y;
			this.mDir.Normalize();
			this.mPositon.x += this.mDir.x * BattlePointItem.MOVE_SPEED;
			this.mPositon.y += this.mDir.y * BattlePointItem.MOVE_SPEED;
		}

		// 回転処理
		float fAngleWork = Vector2.Angle( mUpDir, mDir );
		// Vector2.Angle is unsigned (0 to 180), so the sign comes from x; with the 90° offset,
		// heading right gives 180, straight up gives 90 and left gives 0.
		if (mDir.x < 0.0f)
		{
			mRotateAngle.x = -fAngleWork + DEF_ANGLE;
		}
		else
		{
			mRotateAngle.x = fAngleWork + DEF_ANGLE;
		}

		//　種類ごとに回転
		switch (mPointType)
		{
			// ユニ
			case ePOINT_TYPE.TYPE_YUNI:
				// Each trail object is switched on at its first flight step and then turned to the
				// heading; badges and items use the trail for mRarity and skip it when
				// DeleteBadgeObj or DeleteItemObj has removed it.
				if (!mYuniObiObject.activeSelf)
				{
					mYuniObiObject.SetActive(true);
				}
				mYuniObiObject.transform.localEulerAngles = mRotateAngle;
				break;
			// 双
			case ePOINT_TYPE.TYPE_GJ:
				if (!mGjObiObject.activeSelf)
				{
					mGjObiObject.SetActive(true);
				}
				mGjObiObject.transform.localEulerAngles = mRotateAngle;
				break;
			// バッジ
			case ePOINT_TYPE.TYPE_BADGE:
				if (mBadgeObiObject[mRarity] != null)
				{
					if (!mBadgeObiObject[mRarity].activeSelf)
					{
						mBadgeObiObject[mRarity].SetActive(true);
					}
					mBadgeObiObject[mRarity].transform.localEulerAngles = mRotateAngle;
				}
				break;
			// アイテム
			case ePOINT_TYPE.TYPE_ITEM:
				if (mItemObiObject[mRarity] != null)
				{
					if (!mItemObiObject[mRarity].activeSelf)
					{
						mItemObiObject[mRarity].SetActive(true);
					}
					mItemObiObject[mRarity].transform.localEulerAngles = mRotateAngle;
				}
				break;
			// SP
			case ePOINT_TYPE.TYPE_SP:
				if (!mSpObiObject.activeSelf)
				{
					mSpObiObject.SetActive(true);
				}
				mSpObiObject.transform.localEulerAngles = mRotateAngle;
				break;
		}

		// 目的地に前に着いたら終了
		if (CollisionUtil.FastDistance( new Vector2(mPositon.x, mPositon.y), mTargetScreenPos) <= 1225)
		{
			// 1225 is MOVE_SPEED squared (35 × 35); once the check passes, the item snaps onto the
			// target, so LateUpdate shows it exactly there before the END step.
			this.mPositon.x = this.mTargetScreenPos.x;
			this.mPositon.y = this.mTargetScreenPos.y;
			return true;
		}

		return false;
	}

	//-------------------------------------------
	// 終了処理
	//-------------------------------------------
	public void SetPointEnd()
	{
		// The particle burst is skipped when the manager reports the skill flag, the continue flag
		// or a successful quest result; the score is added either way.
		bool		bEffect	= true;

		if (mBattleManager.GetGameSkillFlag() ||
			mBattleManager.GetContinueFlag() ||
			mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
		{
			bEffect = false;
		}

		//　種類ごとにスコア計算
		switch (mPointType)
		{
			// ユニ
			case ePOINT_TYPE.TYPE_YUNI:
				// TYPE_YUNI and TYPE_GJ add mPoint to their own counter.
				mBattleManager.GetYuniScoreManager().AddScore( mPoint );
				if (bEffect == true)
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( (int)EffectManager_Script.eParticleList.eEfcItemKona, mTargetScreenYuniPos.x, mTargetScreenYuniPos.y, false );
				}
				//Obi
				mYuniObiParticleSystem.Clear();
				break;
			// 双
			case ePOINT_TYPE.TYPE_GJ:
				mBattleManager.GetGjScoreManager().AddScore( mPoint );
				if (bEffect == true)
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( (int)EffectManager_Script.eParticleList.eEfcItemKona,mTargetScreenGjPos.x, mTargetScreenGjPos.y, false );
				}
				//Obi
				mGjObiParticleSystem.Clear();
				break;
			// バッジ
			case ePOINT_TYPE.TYPE_BADGE:
				// Badges and items always count one, and mPoint is passed as the index of the drop
				// to mark.
				mBattleManager.GetBadgeScoreManager().AddScore( 1 );
				mBattleManager.SetDropBadgeIndex( mPoint, true );
				if (bEffect == true)
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( (int)EffectManager_Script.eParticleList.eEfcItemKona, mTargetScreenBadgePos.x, mTargetScreenBadgePos.y, false );
				}

				//Obi
				if(mBadgeObiParticleSystem[mRarity] != null)
				{
					// Clear removes the trail's live particles before the trail object is hidden
					// below.
					mBadgeObiParticleSystem[mRarity].Clear();
				}
				break;
			// アイテム
			case ePOINT_TYPE.TYPE_ITEM:
				mBattleManager.GetItemScoreManager().AddScore( 1 );
				mBattleManager.SetDropItemIndex( mPoint, true );
				if (bEffect == true)
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( (int)EffectManager_Script.eParticleList.eEfcItemKona, mTargetScreenItemPos.x, mTargetScreenItemPos.y, false );
				}
				//Obi
				if(mItemObiParticleSystem[mRarity] != null)
				{
					mItemObiParticleSystem[mRarity].Clear();
				}
				break;
			// SP
			case ePOINT_TYPE.TYPE_SP:

				// SP goes to AddCostCount instead of a score manager, with mPoint as the amount.
				mBattleManager.AddCostCount(mPoint);

				if (bEffect == true)
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( (int)EffectManager_Script.eParticleList.eEfcItemKona, mTargetScreenSpPos.x, mTargetScreenSpPos.y, false );
				}
				//Obi
				mSpObiParticleSystem.Clear();
				break;
		}
		// The sound plays on every finish, even when the burst is skipped.
		mBattleManager.GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_SCORE_UP1 );

		// オブジェクト非アクティブに
		this.mYuniObject.SetActive( false );
		// Hides every body and trail regardless of kind, the same set FirstInit hides.
		mGjObject.SetActive( false );
		for (int i = 0; i < mBadgeObject.Length; ++i)
		{
			if (mBadgeObject[i] != null)
			{
				mBadgeObject[i].SetActive( false );
			}
		}
		for (int i = 0; i < mItemObject.Length; ++i)
		{
			if (mItemObject[i] != null)
			{
				mItemObject[i].SetActive( false );
			}
		}
		mSpObject.SetActive( false );

		//Obi
		mYuniObiObject.SetActive( false );
		mGjObiObject.SetActive( false );
		for (int i = 0; i < mBadgeObiObject.Length; ++i)
		{
			if (mBadgeObiObject[i] != null)
			{
				mBadgeObiObject[i].SetActive( false );
			}
		}
		for (int i = 0; i < mItemObiObject.Length; ++i)
		{
			if (mItemObiObject[i] != null)
			{
				mItemObiObject[i].SetActive( false );
			}
		}
		mSpObiObject.SetActive( false );

		// Deactivating the object ends its updates; mPointState stays END, so IsEnd reports the
		// instance free and SetPointParam can start the next run.
		gameObject.SetActive( false );
	}
}

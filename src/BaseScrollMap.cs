/*
 * Draws a three-layer background that scrolls with the battle camera and can pulse its tint. Start
 * makes two clones of each layer prefab (A and B) under the main panel, and InitBgPos places each
 * pair as 1280-wide tiles side by side around the camera. Each LateUpdate outside arena, tower and
 * GvG boss modes, CalcBgPos leapfrogs whichever tile of a pair is out of view to the far side of
 * the one in view, and shifts the back layers by a share of the camera's movement. CalcBgColor
 * then fades the tint from white to a set color, back to white, and waits. The color and count
 * setters must be called before Start, which derives the per-frame step from them.
 */
using UnityEngine;
using System;

public class BaseScrollMap : MonoBehaviour {

	const float		BG_WIDTH_SIZE = 1280f;		//BGのサイドサイズ.
	const float		BG_WIDTH_HALF_SIZE = 640f;	//BGのサイドサイズ半分.
	const float		BG_TOP_POS_Y = 350.0f;		//BG上部YPOS.
	const float		BG_BOTTOM_POS_Y = -350.0f;	//BG下部YPOS.

	const float		BG_NEAR_PRIO = 0f;			//プライオリティ手前.
	const float		BG_MIDDLE_PRIO = 1f;		//プライオリティ中間.
	const float		BG_FAR_PRIO = 2f;			//プライオリティ奥.

	const float		CHECK_MIN_VAL = 0.25f;		//BGを動かす最小値.

	//! バトルの親.
	public BattleManager_Script mBattleManager;

	private UnityEngine.GameObject[]		mBaseBgA;		//!< BGマップA.
	private UnityEngine.GameObject[]		mBaseBgB;		//!< BGマップB.
	private UnityEngine.SpriteRenderer[]	mSpRendererA;	//!< SpriteRendererA.
	private UnityEngine.SpriteRenderer[]	mSpRendererB;	//!< SpriteRendererB.

	private Transform		mPanelMain;		//!< パネルメイン.

	//! BG YPOS.
	private float[]	BG_POS_Y_TBL = new float[]
	{
		BG_BOTTOM_POS_Y,BG_TOP_POS_Y,BG_TOP_POS_Y
	};

	//! BG フロントプライオリティ.
	private float[]	PRIO_TBL = new float[]
	{
		BG_NEAR_PRIO,BG_MIDDLE_PRIO,BG_FAR_PRIO
	};

	//! BG　スクロールスピード.
	private float[]	SPEED_TBL = new float[]
	{
		0f, 0.2f, 0.3f
	};

	private Color		mChangeColor;	//!< 最大まで変更する数値.
	private Color		mSubColor;		//!< 差分.
	private Color		mNowColor;		//!< 現在の数値.

	private Vector3[]	mBaseBgPosA;	//!< A座標.
	private Vector3[]	mBaseBgPosB;	//!< B座標.

	private float		mLimitLeftX;	//!< 左端X座標.
	private float		mBeforeCameraPosX;	//!< 前回のカメラ座標.
	private float		mMoveY;			//!< Ｙ軸移動量.

	private int			mBgID;						//!< 使用しているBGの番号.
	private int			mColorChangeCount;			//!< カラーが切り替わる時間.
	private int			mColorWaitCount;			//!< 次に切り替わるまでの待機時間.
	private int			mNowChangeCount;			//!< 現在の切り替わるまでの経過時間.
	private int			mNowWaitCount;				//!< 現在の待機経過時間.
	private bool		mColorChange;				//!< カラーが切り替わっているか.

	//! BGID設定.
	public void SetBGID( int ID )
	{
		mBgID = ID;
	}
	//! BGID取得.
	public int GetBGID()
	{
		return mBgID;
	}
	//! カラー切り替わり時間を設定.
	public void SetColorChangeCount( int count )
	{
		mColorChangeCount = count;
	}
	//! カラー切り替わりまでの間隔時間を取得.
	public int GetColorChangeCount()
	{
		return mColorChangeCount;
	}
	//! 次に切り替わるまでの待機時間設定.
	public void SetColorWaitCount( int count )
	{
		mColorWaitCount = count;
	}
	//! 次に切り替わるまでの待機時間を取得.
	public int GetColorWaitCount()
	{
		return mColorWaitCount;
	}
	//! カラーナンバー設定.
	public void SetChangeColor(float r,float b,float g,float a)
	{
		mChangeColor.r = r;
		mChangeColor.g = g;
		mChangeColor.b = b;
		mChangeColor.a = a;
	}

	//! 初期化関数.
	void Start () {
		mPanelMain = mBattleManager.GetPanelMainTransform();
		mNowColor = Color.white;

		mBaseBgA = new GameObject[3];
		mBaseBgB = new GameObject[3];

		mSpRendererA = new SpriteRenderer[3];
		mSpRendererB = new SpriteRenderer[3];

		mBaseBgPosA = new Vector3[3];
		mBaseBgPosB = new Vector3[3];

		mBeforeCameraPosX = 0;
		mMoveY = 0;
		//渡されたカラー数値から経過時間差分を採取.
		if ( mColorChangeCount > 0 )
		{
			// Per-frame step from white (1) toward the target. For example, a red target of 0.4
			// over 30 counts gives a step of 0.02. With a count of zero, no step is set and the
			// tint never runs.
			mSubColor.r =  ( 1f - mChangeColor.r ) / mColorChangeCount;
			mSubColor.g =  ( 1f - mChangeColor.g ) / mColorChangeCount;
			mSubColor.b =  ( 1f - mChangeColor.b ) / mColorChangeCount;
			mSubColor.a =  ( 1f - mChangeColor.a ) / mColorChangeCount;
		}
		for ( int i = 0; i < 3; i++ )
		{
			//BgA実体化.
			mBaseBgA[i] = Instantiate( mBattleManager.mBattleRoot.mBgAObj[i] );
			//描画をキャッシュする.
			mSpRendererA[i] = mBaseBgA[i].GetComponent<SpriteRenderer>();
			//BgAのトランスフォーム設定.
			mBaseBgA[i].transform.parent = mPanelMain;

			//BgB実体化.
			mBaseBgB[i] = Instantiate( mBattleManager.mBattleRoot.mBgAObj[i] );
			//描画をキャッシュする.
			mSpRendererB[i] = mBaseBgB[i].GetComponent<SpriteRenderer>();
			//BgBのトランスフォーム設定.
			mBaseBgB[i].transform.parent = mPanelMain;	
		}
		
		mLimitLeftX = mBattleManager.GetLimitLeftX();
		mNowChangeCount = 0;
		mNowWaitCount = 0;
		mColorChange = false;

		InitBgPos();
	}

	//! 毎フレーム処理.
	void LateUpdate () {
		//! アリーナ・タワー・GvGボス以外は移動.
		if ( !mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag() && !mBattleManager.GetGvgBossModeFlag())
		{
			CalcBgPos();
		}
		
		CalcBgColor();
	}
	
	//! 初期化時のBG座標設定.
	public void InitBgPos()
	{
		// Camera x in the panel's local space.
		float camera_pos_x = mBattleManager.scaleCal() - mPanelMain.localPosition.x;

		mBeforeCameraPosX = camera_pos_x;

		float sub = camera_pos_x - mLimitLeftX;

		// Counts the whole tiles between the left limit and the camera, truncated. For example, a
		// sub of 3000 gives 2, so A starts at the left limit plus 2560.
		int limit_pos = (int)( sub / BG_WIDTH_SIZE );

		for ( int i = 0; i < 3; i++ )
		{
			//! BGAx座標.
			mBaseBgPosA[i].x = mLimitLeftX + (limit_pos * BG_WIDTH_SIZE);
			//! BGAy座標.
			mBaseBgPosA[i].y = BG_POS_Y_TBL[i] + mMoveY;
			//! BGAz座標.
			mBaseBgPosA[i].z = 990f + PRIO_TBL[i];
			//! BGBx座標.
			if ( mBaseBgPosA[i].x > camera_pos_x )
			{
				mBaseBgPosB[i].x = mBaseBgPosA[i].x - BG_WIDTH_SIZE;
			}
			else
			{
				mBaseBgPosB[i].x = mBaseBgPosA[i].x + BG_WIDTH_SIZE;
			}
			//! BGBy座標.
			mBaseBgPosB[i].y = BG_POS_Y_TBL[i] + mMoveY;
			//! BGBz座標.
			mBaseBgPosB[i].z = 990f + PRIO_TBL[i];

			//! BGAのポジションを設定.
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			//! BGBのポジションを設定.
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
		}	
	}

	//! BGの座標を更新.
	private void CalcBgPos()
	{
		float camera_pos_x = mBattleManager.scaleCal() - mPanelMain.localPosition.x;

		float cam_sub = Math.Abs( camera_pos_x - mBaseBgPosA[0].x );
		float dir_sub = Math.Abs( camera_pos_x - mBaseBgPosB[0].x );
		 
		// Camera movement since last frame, later scaled for the back layers.
		float return_sub = camera_pos_x - mBeforeCameraPosX;

		mBeforeCameraPosX = camera_pos_x;

		//派手にはずれた場合座標初期化.
		if ( Math.Abs( return_sub ) >= BG_WIDTH_HALF_SIZE )
		{
			InitBgPos();
			return ;
		}

		//! BGAが画面内にあれば.
		if ( cam_sub < BG_WIDTH_HALF_SIZE )
		{
			//! BGBのX座標を更新.
			if ( mBaseBgPosA[0].x > camera_pos_x )
			{
				mBaseBgPosB[0].x = mBaseBgPosA[0].x - BG_WIDTH_SIZE;
			}
			else
			{
				mBaseBgPosB[0].x = mBaseBgPosA[0].x + BG_WIDTH_SIZE;
			}
		}
		//! BGBが画面内にあれば.
		if ( dir_sub < BG_WIDTH_HALF_SIZE )
		{
			//! BGAのX座標を更新.
			if ( mBaseBgPosB[0].x > camera_pos_x )
			{
				mBaseBgPosA[0].x = mBaseBgPosB[0].x - BG_WIDTH_SIZE;
			}
			else
			{
				mBaseBgPosA[0].x = mBaseBgPosB[0].x + BG_WIDTH_SIZE;
			}
		}
 
		//! BGAのポジションを設定.
		mBaseBgA[0].transform.localPosition = mBaseBgPosA[0];
		//! BGBのポジションを設定.
		mBaseBgB[0].transform.localPosition = mBaseBgPosB[0];

		// The back layers move only for steps over 0.25 units, so tiny camera jitter leaves them
		// still.
		if ( Math.Abs( return_sub ) > CHECK_MIN_VAL )	
		{
			//! 後ろの2枚のスクロール速度上昇加工.
			for( int i = 1; i < 3; i++ )
			{
				// For example, a camera step of 10 moves layer 1 by 2 and layer 2 by 3 with the
				// camera, so layer 2 appears to scroll slowest.
				mBaseBgPosA[i].x += ( return_sub * SPEED_TBL[i] );
				mBaseBgPosB[i].x += ( return_sub * SPEED_TBL[i] );

				cam_sub = Math.Abs( camera_pos_x - mBaseBgPosA[i].x );
				dir_sub = Math.Abs( camera_pos_x - mBaseBgPosB[i].x );
				//! BGAが画面内にあれば.
				if ( cam_sub < BG_WIDTH_HALF_SIZE )
				{
					//! BGBのX座標を更新.
					if ( mBaseBgPosA[i].x > camera_pos_x )
					{
						mBaseBgPosB[i].x = mBaseBgPosA[i].x - BG_WIDTH_SIZE;
					}
					else
					{
						mBaseBgPosB[i].x = mBaseBgPosA[i].x + BG_WIDTH_SIZE;
					}
				}
				//! BGBが画面内にあれば.
				if ( dir_sub < BG_WIDTH_HALF_SIZE )
				{
					//! BGAのX座標を更新.
					if ( mBaseBgPosB[i].x > camera_pos_x )
					{
						mBaseBgPosA[i].x = mBaseBgPosB[i].x - BG_WIDTH_SIZE;
					}
					else
					{
						mBaseBgPosA[i].x = mBaseBgPosB[i].x + BG_WIDTH_SIZE;
					}
				}

				//! BGAのポジションを設定.
				mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
				//! BGBのポジションを設定.
				mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
			}
		}
	}
	//! BGのカラーを更新関数.
	private void CalcBgColor()
	{
		// A count of zero or less turns the tint off. Otherwise mNowChangeCount of 0 or more means
		// fading and -1 means waiting.
		if ( mColorChangeCount > 0 )
		{
			//! 待機時間じゃなかったら.
			if ( mNowChangeCount >= 0 )
			{
				//! カラーが切り替わっていなかったら.
				if ( !mColorChange )
				{
					//! カラーを減算する.
					mNowColor -= mSubColor;
				}
				else
				{
					//! カラーを加算する.
					mNowColor += mSubColor;
				}

				//! 経過時間更新.
				mNowChangeCount++;

				// At the end of each half, the color snaps to the exact target or to white, so
				// rounding from the repeated steps does not build up. For example, a count of 30
				// and a wait of 60 give roughly 30 frames out, 30 frames back and 60 frames of
				// waiting.
				if ( mNowChangeCount >= mColorChangeCount )
				{
					//! カラーが切り替わっていなかったら.
					if ( !mColorChange )
					{
						//! 現在のカラーを設定カラーにする.
						mNowColor = mChangeColor;
						//! 現在の経過時間を初期化.
						mNowChangeCount = 0;
						//! カラーを切り替わっているのでオンにしておく.
						mColorChange = true;
					}
					else
					{
						//! 現在のカラーを白に戻す.
						mNowColor = Color.white;
						//! 現在の経過時間を待機状態にしておく.
						mNowChangeCount = -1;
						//! カラーを切り替わっているのでオフにしておく.
						mColorChange = false;
					}
				}

				// The renderers are updated only while fading. During the wait they stay white
				// from the last snap.
				for ( int i = 0; i < 3; i++ )
				{
					//! カラーを設定する.
					mSpRendererA[i].color = mNowColor;
					mSpRendererB[i].color = mNowColor;
				}	
			}
			else
			{
				mNowWaitCount++;
				
				if ( mNowWaitCount >= mColorWaitCount )
				{
					//! 現在の時間を初期化しておく.
					mNowWaitCount = 0;
					//! 次の行動に備える.
					mNowChangeCount = 0;
				}
			}
		}
	}

	//! BGのY座標の移動値を設定.
	public void SetMoveBgPosY( float fMoveY )
	{
		// The arrays are created in Start, so this must run after it. InitBgPos keeps the offset
		// stored here.
		mMoveY = fMoveY;

		for ( int i = 0; i < 3; i++ )
		{
			//! BGAy座標.
			mBaseBgPosA[i].y = BG_POS_Y_TBL[i] + mMoveY;
			//! BGBy座標.
			mBaseBgPosB[i].y = BG_POS_Y_TBL[i] + mMoveY;

			//! BGAのポジションを設定.
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			//! BGBのポジションを設定.
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
		}	
	}

	//! Y軸座標移動していたら、初期位置に戻す.
	public void SetBaseBgPosY()
	{
		// Clears the offset, so later InitBgPos calls place the tiles at the base height as well.
		mMoveY = 0;

		for ( int i = 0; i < 3; i++ )
		{
			//! BGAy座標.
			mBaseBgPosA[i].y = BG_POS_Y_TBL[i];
			//! BGBy座標.
			mBaseBgPosB[i].y = BG_POS_Y_TBL[i];
			
			//! BGAのポジションを設定.
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			//! BGBのポジションを設定.
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
		}
	}

	//! 決闘場専用初期ポジション補正.
	public void SetDuelInitPos()
	{
		//! 決闘場該当BGだけ初期化.
		for ( int i = 0; i < 3; i++ )
		{

			//! BGAx座標.
			mBaseBgPosA[i].x += 286f;
			//! BGBx座標.
			mBaseBgPosB[i].x += 286f;

			//! BGAのポジションを設定.
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			//! BGBのポジションを設定.
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];

			//! まずは非表示.
			mBaseBgA[i].SetActive(false);
		}
	}
	//! GvGボス専用初期ポジション補正.
	public void SetGvgBossInitPos()
	{
		//! GvGボス該当BGだけ初期化.
		for ( int i = 0; i < 3; i++ )
		{
			//! BGAx座標.
			mBaseBgPosA[i].x = 575f;
			//! BGBx座標.
			mBaseBgPosB[i].x = 575f;
			
			//! BGAのポジションを設定.
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			//! BGBのポジションを設定.
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
			
			//! まずは非表示.
			mBaseBgA[i].SetActive(false);
		}
	}
}

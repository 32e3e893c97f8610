/*
 * Runs three sprite backgrounds under the battle's main panel, each fading in, holding, fading out
 * and then respawning with a random sprite and start position. Start reads the ID, sprite count
 * and alpha length given through the setters, so those must be set before Start. The scroll speed,
 * side speed and hold length are read every frame and can change at any time. Each Update drives
 * one countdown per image that decides both its movement and its alpha.
 */
using UnityEngine;

//------------------------------------------------------------------------
//アルファでフェードする演出用背景を管理するスクリプト
//------------------------------------------------------------------------
public class AlphaEffectMap : MonoBehaviour 
{
	//===================================================
	// 定数
	//===================================================
	const float BG_HEIGHT_SIZE =	256.0f;		//背景画像の高さ分
	const float BG_POS_START =		160.0f;		//背景画像の開始位置ライン
	/// <summary>
	/// Spacing between the images' start lines, and also the limit of the random vertical shift
	/// added on each respawn.
	/// </summary>
	const int   BG_POS_RANGE_VAL =	160;									//背景画像の位置間隔
	/// <summary>
	/// Size of every per-image array, which Start and CalcAplhaPos walk in full.
	/// </summary>
	const int	BG_MAX =			3;			//背景画像の個数

	//===================================================
	// オブジェクト
	//===================================================
	BattleManager_Script mBattleManager;
	Transform	mPanelMain;
	GameObject	[]mAlphaBg;			//演出用の背景
	SpriteRenderer []mSpRenderer;

	//===================================================
	// 変数
	//===================================================
	Sprite		[]mAlphaSprite;		//背景画像
	Color		[]mColor;
	Vector3		[]mAlphaBgPos;		//背景画像の初期位置
	float		mScrollSpeed;		//背景画像の移動スピード(Y座標上限定)
	float		mSideSpeed;		//背景画像のサイドの移動スピード
	/// <summary>
	/// Counts down by one per frame from mAlphaMaxCount: above mAlphaHalfCount the image fades in,
	/// at or below it holds and then fades out, and at zero it respawns.
	/// </summary>
	int		[]mAlphaCount;		//背景画像のアルファによるフェードイン、フェードアウトの判定カウンタ
	/// <summary>
	/// Frames already spent holding at the end of the fade-in; cleared on respawn and during
	/// fade-in.
	/// </summary>
	int		[]mAlphaWaitCount;		//背景画像のフェードアウト後に待機するときに使用する
	int			mAlphaMaxCount;		//背景画像のアルファを上記のmAlphaCountにセットする数値
	int			mAlphaHalfCount;	//背景画像のアルファが1.0になるまでの判定
	int			mAlphaWait;		//背景画像のアルファが0.0から1.0になるまでの待機数値
	int			mBgID;			//背景画像ID
	int 		mAlphaBgMax;		//背景画像の種類

	//===================================================
	// mBgID変数のセッター
	//===================================================
	public void SetBGID( int ID )
	{
		mBgID = ID;
	}
	//===================================================
	// mBgID変数のゲッター
	//===================================================
	public int GetBGID()
	{
		return mBgID;
	}
	//===================================================
	// mAlphaBgMax変数のセッター
	//===================================================
	public void SetAlphaBGMax( int max )
	{
		mAlphaBgMax = max;
	}
	//===================================================
	// mAlphaBgMax変数のゲッター
	//===================================================
	public int GetAlphaBGMax()
	{
		return mAlphaBgMax;
	}
	//===================================================
	// mScrollSpeed変数のセッター
	//===================================================
	public void SetScrollSpeed( float speed )
	{
		mScrollSpeed = speed;
	}
	//===================================================
	// mScrollSpeed変数のゲッター
	//===================================================
	public float GetScrollSpeed()
	{
		return mScrollSpeed;
	}
	//===================================================
	// mSideSpeed変数のセッター
	//===================================================
	public void SetSideSpeed( float speed )
	{
		mSideSpeed = speed;
	}
	//===================================================
	// mSideSpeed変数のゲッター
	//===================================================
	public float GetSideSpeed()
	{
		return mSideSpeed;
	}
	//-------------------------------------------------------------
	// アルファ最大量の設定
	//-------------------------------------------------------------
	public void SetAlphaMaxCount( int count )
	{
		mAlphaMaxCount = count;
		// Integer division, so an odd count rounds down: 121 gives 60.
		mAlphaHalfCount = mAlphaMaxCount/2;
	}
	//-------------------------------------------------------------
	// アルファ最大量の取得
	//-------------------------------------------------------------
	public float GetAlphaMaxCount()
	{
		return mAlphaMaxCount;
	}
	//-------------------------------------------------------------
	// アルファ待機カウントの設定
	//-------------------------------------------------------------
	public void SetAlphaWait( int wait )
	{
		mAlphaWait = wait;
	}
	//-------------------------------------------------------------
	// アルファ待機カウントの取得
	//-------------------------------------------------------------
	public float GetAlphaWait()
	{
		return mAlphaWait;
	}
	//===================================================
	// Use this for initialization
	//===================================================
	void Start () 
	{
		mBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager_Script>();
		mPanelMain = mBattleManager.GetPanelMainTransform();
		mAlphaBg = new GameObject[BG_MAX];
		mSpRenderer = new SpriteRenderer[BG_MAX];
		mColor = new Color[BG_MAX];
		mAlphaBgPos = new Vector3[BG_MAX];
		mAlphaCount = new int[BG_MAX];
		mAlphaWaitCount = new int[BG_MAX];
		// Sized by mAlphaBgMax, so SetAlphaBGMax must run before Start.
		mAlphaSprite = new Sprite[mAlphaBgMax];

		GameObject alphaBgPre = Resources.Load("OnRom/BattleData/Bg/BattleBg" + mBgID + "/BattleBg" + mBgID + "b") as GameObject;
		Sprite []sprites = Resources.LoadAll<Sprite>("OnRom/BattleData/Bg/BattleBg" + mBgID + "/Texture/tx_BattleBg" + mBgID + "b");

		for( int i = 0 ; i < mAlphaBgMax ; ++i )
		{
			// Takes the sprite whose name ends in _Alpha_ plus the index; Array.Find leaves the
			// slot null when nothing matches.
			mAlphaSprite[i] = System.Array.Find(sprites, (sprite) => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Alpha_" + i));
		}

		//背景を生成
		for( int i = 0 ; i < BG_MAX ; ++i )
		{
			mAlphaCount[i] = mAlphaMaxCount;
			mAlphaWaitCount[i] = 0;
			mColor[i] = Color.white;
			// Images start fully transparent, and the first fade-in frames raise alpha from the
			// countdown.
			mColor[i].a = 0.0f;
			mAlphaBg[i] = Instantiate( alphaBgPre );
			mSpRenderer[i] = mAlphaBg[i].GetComponent<SpriteRenderer>();
			mSpRenderer[i].sprite = mAlphaSprite[mBattleManager.GetRandom(0,mAlphaBgMax)];
			mAlphaBg[i].transform.parent = mPanelMain;
			mAlphaBgPos[i].x = 0.0f;
			mAlphaBgPos[i].y = BG_POS_START;
			mAlphaBgPos[i].y -= BG_POS_RANGE_VAL*i;
			// Subtracting the panel's current local y means that, once the panel's own offset is
			// added back, images 0, 1 and 2 begin at 160, 0 and -160 however far the panel has
			// moved.
			mAlphaBgPos[i].y -= mPanelMain.transform.localPosition.y;
			mAlphaBgPos[i].z = 5.0f;
			mAlphaBg[i].transform.localPosition = mAlphaBgPos[i];
		}
	}

	//===================================================
	// Update is called once per frame
	//===================================================
	void Update () 
	{
		CalcAplhaPos();
	}

	//===================================================
	// アルファ背景座標の計算
	//===================================================
	void CalcAplhaPos()
	{
		for( int i = 0 ; i < BG_MAX ; ++i )
		{
			--mAlphaCount[i];
			// The white color's alpha of 1 does not show, because the count is reset to max and
			// the fade-in formula below gives 0 in this same frame.
			if( mAlphaCount[i] <= 0 )	//画像をランダムで選択
			{
				mColor[i] = Color.white;
				mAlphaCount[i] = mAlphaMaxCount;
				mSpRenderer[i].sprite = mAlphaSprite[mBattleManager.GetRandom(0,mAlphaBgMax)];
				mAlphaWaitCount[i] = 0;
				mAlphaBgPos[i].x = 0.0f;
				mAlphaBgPos[i].y = BG_POS_START;
				mAlphaBgPos[i].y -= BG_POS_RANGE_VAL*i;
				mAlphaBgPos[i].y -= mPanelMain.transform.localPosition.y;
				// Shifts the start line by a random value from GetRandom between -160 and 160, so
				// successive respawns do not land on the same line.
				mAlphaBgPos[i].y -= mBattleManager.GetRandom(-BG_POS_RANGE_VAL,BG_POS_RANGE_VAL);
			}
			else
			{
				// The image moves only on frames where it does not respawn.
				mAlphaBgPos[i].x += mSideSpeed;
				mAlphaBgPos[i].y += mScrollSpeed;
			}
			mAlphaBg[i].transform.localPosition = mAlphaBgPos[i];

			float alpha = 0.0f;
			if( mAlphaCount[i] > mAlphaHalfCount )	//透明アルファ→不透明アルファ
			{
				int count = mAlphaCount[i] - mAlphaHalfCount;
				float count2 = count;
				float count3 = mAlphaHalfCount;
				// With max 120 and half 60, count 119 gives 1 - 59/60, about 0.02, and count 61
				// gives about 0.98.
				alpha = 1.0f - count2/count3;
				mColor[i].a = alpha;
				mAlphaWaitCount[i] = 0;
			}
			else if( mAlphaWaitCount[i] < mAlphaWait )	//ちょっと待機
			{
				// The count is pinned at half, so next frame's decrement comes back here; alpha
				// keeps its last fade-in value for mAlphaWait frames.
				++mAlphaWaitCount[i];
				mAlphaCount[i] = mAlphaHalfCount;
			}
			else									//不透明アルファ→透明アルファ
			{
				// Count 59 of half 60 gives about 0.98, falling to 1/60 just before the respawn at
				// zero.
				alpha = mAlphaCount[i]/(float)mAlphaHalfCount;
				mColor[i].a = alpha;
			}
			mSpRenderer[i].color = mColor[i];
		}
	}
}

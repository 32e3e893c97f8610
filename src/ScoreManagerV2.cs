/*
 * Shows a score as up to seven digit sprites, mVal0Obj for the millions down to mVal6Obj for the
 * ones, and any of them may be left unassigned. Awake records which digit objects exist, their
 * starting positions, the right, left and middle of the row, and the gap between the ones and tens
 * digits. SetScore and AddScore clamp the value, rename each digit sprite to VAL_NAME plus its
 * digit, then call CalcPosUpdate. When mZeroInvisible is set, CalcPosUpdate hides leading zero
 * digits through CalcVisible and shifts the rest with CalcLeftPos or CalcCenterPos. OffVisible and
 * OnVisible hide or show every digit at once.
 */
using UnityEngine;

public class ScoreManagerV2 : MonoBehaviour
{
	/// <summary>スコア最大値　xxxxxxx</summary>
	const int MAX_VAL0 = 9999999;
	/// <summary>スコア最大値　xxxxxx</summary>
	const int MAX_VAL1 = 999999;
	/// <summary>スコア最大値　xxxxx</summary>
	const int MAX_VAL2 = 99999;
	/// <summary>スコア最大値　xxxx</summary>
	const int MAX_VAL3 = 9999;
	/// <summary>スコア最大値　xxx</summary>
	const int MAX_VAL4 = 999;
	/// <summary>スコア最大値　xx</summary>
	const int MAX_VAL5 = 99;
	/// <summary>スコア最大値　x</summary>
	const int MAX_VAL6 = 9;

	/// <summary>計算値　1000000 = 10^6</summary>
	const int CHECK_VAL0 = 1000000;
	/// <summary>計算値　100000 = 10^5</summary>
	const int CHECK_VAL1 = 100000;
	/// <summary>計算値　10000 = 10^4</summary>
	const int CHECK_VAL2 = 10000;
	/// <summary>計算値　1000 = 10^3</summary>
	const int CHECK_VAL3 = 1000;
	/// <summary>計算値　100 = 10^2</summary>
	const int CHECK_VAL4 = 100;
	/// <summary>計算値　10 = 10^1</summary>
	const int CHECK_VAL5 = 10;

	// 数字のスプライト　'0'～'9'までの数字をコピーすること
	public string VAL_NAME;

	// スコア表示用オブジェクト
	public GameObject mVal0Obj;
	public GameObject mVal1Obj;
	public GameObject mVal2Obj;
	public GameObject mVal3Obj;
	public GameObject mVal4Obj;
	public GameObject mVal5Obj;
	public GameObject mVal6Obj;

	/// <summary>
	/// Only when this is true does CalcPosUpdate hide digits or move them.
	/// </summary>
	public bool mZeroInvisible;						// ゼロ点のスプライト表示を消すかどうか
	/// <summary>
	/// mLeft is checked before mCenter, so with both set the row is left aligned.
	/// </summary>
	public bool mLeft;                              // スコア表示を左詰めで表示するかどうか（頭ゼロは非表示）
	public bool mCenter;                            // スコア表示を中詰めで表示するかどうか（頭ゼロは非表示）
	UISprite mVal0;									// スコアスプライトコンポーネント
	UISprite mVal1;									// スコアスプライトコンポーネント
	UISprite mVal2;									// スコアスプライトコンポーネント
	UISprite mVal3;									// スコアスプライトコンポーネント
	UISprite mVal4;									// スコアスプライトコンポーネント
	UISprite mVal5;									// スコアスプライトコンポーネント
	UISprite mVal6;									// スコアスプライトコンポーネント

	Vector3 mVal0Pos;								// スコアスプライト座標
	Vector3 mVal1Pos;								// スコアスプライト座標
	Vector3 mVal2Pos;								// スコアスプライト座標
	Vector3 mVal3Pos;								// スコアスプライト座標
	Vector3 mVal4Pos;								// スコアスプライト座標
	Vector3 mVal5Pos;								// スコアスプライト座標
	Vector3 mVal6Pos;								// スコアスプライト座標
	/// <summary>
	/// Ends as the starting position of the highest assigned digit, the left end of the row.
	/// </summary>
	Vector3 mValLeft;								// 左座標
	Vector3 mValCenter;								// 中央座標
	/// <summary>
	/// Always the starting position of the ones digit.
	/// </summary>
	Vector3 mValRight;								// 右座標
	/// <summary>
	/// Gap in x from the tens to the ones digit, used as one slot width in both alignment modes; it
	/// stays 0 unless mVal5Obj is assigned.
	/// </summary>
	float mPosDistX;                                // 座標離れている値
	/// <summary>
	/// Set in Awake to the number of assigned digit objects and not changed afterwards;
	/// CalcPosUpdate compares it with the count from CalcVisible to tell whether any digit is
	/// hidden.
	/// </summary>
	private int mVisibleCount;                      // 表示されているゼロ点を数える
	/// <summary>
	/// Becomes -1 after OffVisible, so the next SetScore or AddScore always differs from it and
	/// redraws.
	/// </summary>
	int mScoreVal;									// SetScore された値
	int mScoreMax;									// SetScore 最大値

	bool mInit;										// 初期化済みのチェック

//============================================================================
	private void Awake()
	{
		// チェック
		if(mInit == false)
		{
			// 初期化
			mScoreVal			= 0;
			mScoreMax			= 0;
			mVal0Pos			= new Vector3();
			mVal1Pos			= new Vector3();
			mVal2Pos			= new Vector3();
			mVal3Pos			= new Vector3();
			mVal4Pos			= new Vector3();
			mVal5Pos			= new Vector3();
			mVal6Pos			= new Vector3();
			mValLeft			= new Vector3();
			mValCenter			= new Vector3();
			mValRight			= new Vector3();
			mPosDistX            = 0f;
            mVisibleCount        = 0;

			// オブジェクトチェック
			if(mVal6Obj)
			{
				// 取得
				mVal6				= mVal6Obj.GetComponent<UISprite>();
				// Digits are checked from the ones upward, and each present one overwrites
				// mScoreMax and mValLeft, so both end up describing the highest assigned digit;
				// e.g. with only mVal4Obj to mVal6Obj assigned the cap is 999.
				mScoreMax			= MAX_VAL6;
				mVal6Pos			= mVal6Obj.transform.localPosition;
				mValRight			= mVal6Pos;
                mVisibleCount++;
			}
			if(mVal5Obj)
			{
				// 取得
				mVal5				= mVal5Obj.GetComponent<UISprite>();
				mScoreMax			= MAX_VAL5;
				mVal5Pos			= mVal5Obj.transform.localPosition;
				mValLeft			= mVal5Pos;
                mVisibleCount++;

                // Slot width example: ones at x 40 and tens at x 10 give 30.
                mPosDistX = mVal6Pos.x - mVal5Pos.x;

            }
			if(mVal4Obj)
			{
				// 取得
				mVal4				= mVal4Obj.GetComponent<UISprite>();
				mScoreMax			= MAX_VAL4;
				mVal4Pos			= mVal4Obj.transform.localPosition;
				mValLeft			= mVal4Pos;
                mVisibleCount++;
            }
			if(mVal3Obj)
			{
				// 取得
				mVal3				= mVal3Obj.GetComponent<UISprite>();
				mScoreMax			= MAX_VAL3;
				mVal3Pos			= mVal3Obj.transform.localPosition;
				mValLeft			= mVal3Pos;
                mVisibleCount++;
            }
			if(mVal2Obj)
			{
				// 取得
				mVal2				= mVal2Obj.GetComponent<UISprite>();
				mScoreMax			= MAX_VAL2;
				mVal2Pos			= mVal2Obj.transform.localPosition;
				mValLeft			= mVal2Pos;
                mVisibleCount++;
            }
			if(mVal1Obj)
			{
				// 取得
				mVal1				= mVal1Obj.GetComponent<UISprite>();
				mScoreMax			= MAX_VAL1;
				mVal1Pos			= mVal1Obj.transform.localPosition;
				mValLeft			= mVal1Pos;
                mVisibleCount++;
            }
			if(mVal0Obj)
			{
				// 取得
				mVal0				= mVal0Obj.GetComponent<UISprite>();
				mScoreMax			= MAX_VAL0;
				mVal0Pos			= mVal0Obj.transform.localPosition;
				mValLeft			= mVal0Pos;
                mVisibleCount++;
            }

			// Midpoint of the full row, e.g. left x -80 and right x 40 give -20; y and z come from
			// the ones digit.
			mValCenter.x = ((mValRight.x - mValLeft.x) * 0.5f) + mValLeft.x;
			mValCenter.y = mValRight.y;
			mValCenter.z = mValRight.z;

			// 中央表示の場合にゼロ点の見た目調整
			CalcPosUpdate();

			//「初期化完了」フラグをセット
			mInit				= true;
		}
	}

	private void Update()
	{
		
	}

	/// <summary>
	/// スコアの設定
	/// </summary>
	public void SetScore(int nScore)
	{
		// チェック
		if(!mInit)Awake();

		// チェック
		if(nScore > mScoreMax)
		{
			// 最大値にする
			nScore = mScoreMax;
		}

		// スコアを数え上げる機能を追加しようと思ったので
		// とりあえずAddScoreは合算で設定出来るように
		if(mScoreVal != nScore)
		{
			// 値を保存
			mScoreVal = nScore;

			// 数字を格納する変数
			int nVal = 0;

			// オブジェクトチェック
			if(mVal0)
			{
				// The top digit is not reduced modulo 10 because the clamp to at most 9999999
				// keeps it at 9 or less. For 1234567 this slot gets 1.
				nVal = nScore / CHECK_VAL0;
				mVal0.spriteName = VAL_NAME + nVal;
				mVal0.MakePixelPerfect();
			}
			if(mVal1)
			{
				// Each middle digit is the score divided by its place value, then taken modulo 10
				// (CHECK_VAL5); for 1234567 this slot shows 12 % 10 = 2 and the next shows 3.
				nVal = (nScore / CHECK_VAL1) % CHECK_VAL5;
				mVal1.spriteName = VAL_NAME + nVal;
				mVal1.MakePixelPerfect();
			}
			if(mVal2)
			{
				nVal = (nScore / CHECK_VAL2) % CHECK_VAL5;
				mVal2.spriteName = VAL_NAME + nVal;
				mVal2.MakePixelPerfect();
			}
			if(mVal3)
			{
				nVal = (nScore / CHECK_VAL3) % CHECK_VAL5;
				mVal3.spriteName = VAL_NAME + nVal;
				mVal3.MakePixelPerfect();
			}
			if(mVal4)
			{
				nVal = (nScore / CHECK_VAL4) % CHECK_VAL5;
				mVal4.spriteName = VAL_NAME + nVal;
				mVal4.MakePixelPerfect();
			}
			if(mVal5)
			{
				nVal = (nScore / CHECK_VAL5) % CHECK_VAL5;
				mVal5.spriteName = VAL_NAME + nVal;
				mVal5.MakePixelPerfect();
			}
			if(mVal6)
			{
				nVal = nScore % CHECK_VAL5;
				mVal6.spriteName = VAL_NAME + nVal;
				mVal6.MakePixelPerfect();
			}

			// 座標チェック
			CalcPosUpdate();
		}
	}

	/// <summary>
	/// スコアの加算
	/// </summary>
	public void AddScore(int nScore)
	{
		// チェック
		if(!mInit)Awake();
		// The stored value is floored at 0 before adding, so after OffVisible (value -1)
		// AddScore(5) gives 5, not 4.
		nScore += Mathf.Max(mScoreVal, 0);

		// チェック
		if(nScore > mScoreMax)
		{
			// 最大値にする
			nScore = mScoreMax;
		}

		// スコアを数え上げる機能を追加しようと思ったので
		// とりあえずAddScoreはSetScoreと大差なく設定出来るように
		if(mScoreVal != nScore)
		{
			// 値を保存
			mScoreVal = nScore;

			// 数字を格納する変数
			int nVal = 0;

			// オブジェクトチェック
			if(mVal0)
			{
				nVal = nScore / CHECK_VAL0;
				mVal0.spriteName = VAL_NAME + nVal;
				mVal0.MakePixelPerfect();
			}
			if(mVal1)
			{
				nVal = (nScore / CHECK_VAL1) % CHECK_VAL5;
				mVal1.spriteName = VAL_NAME + nVal;
				mVal1.MakePixelPerfect();
			}
			if(mVal2)
			{
				nVal = (nScore / CHECK_VAL2) % CHECK_VAL5;
				mVal2.spriteName = VAL_NAME + nVal;
				mVal2.MakePixelPerfect();
			}
			if(mVal3)
			{
				nVal = (nScore / CHECK_VAL3) % CHECK_VAL5;
				mVal3.spriteName = VAL_NAME + nVal;
				mVal3.MakePixelPerfect();
			}
			if(mVal4)
			{
				nVal = (nScore / CHECK_VAL4) % CHECK_VAL5;
				mVal4.spriteName = VAL_NAME + nVal;
				mVal4.MakePixelPerfect();
			}
			if(mVal5)
			{
				nVal = (nScore / CHECK_VAL5) % CHECK_VAL5;
				mVal5.spriteName = VAL_NAME + nVal;
				mVal5.MakePixelPerfect();
			}
			if(mVal6)
			{
				nVal = nScore % CHECK_VAL5;
				mVal6.spriteName = VAL_NAME + nVal;
				mVal6.MakePixelPerfect();
			}

			// 座標チェック
			CalcPosUpdate();
		}
	}

	/// <summary>
	/// スコアの取得
	/// </summary>
	/// <returns>スコア.</returns>
	public int GetScore()
	{
		// Returns -1 after OffVisible until the next SetScore or AddScore.
		return mScoreVal;
	}

	/// <summary>
	/// 位置取得
	/// </summary>
	/// <returns>The position.</returns>
	public Vector2 GetPos()
	{
		// Position of this component's own transform, not of any digit.
		return new Vector2(transform.localPosition.x, transform.localPosition.y);
	}

	/// <summary>
	/// 座標更新計算処理
	/// </summary>
	void CalcPosUpdate()
	{
		// チェック
		if(mZeroInvisible == true)
		{
			// 表示する数を取得
			int nNowVisibleCount = CalcVisible();
			// Fewer visible digits than assigned ones means at least one leading zero is hidden,
			// so the row is repacked; e.g. three assigned digits with score 7 give 1 against 3.
			if(mVisibleCount != nNowVisibleCount)
			{
				// 位置更新
				if(mLeft)
				{
					CalcLeftPos();
				}else if(mCenter){
					CalcCenterPos(nNowVisibleCount);
				}
			}
			else
			{
				// Every assigned digit is visible, so the positions recorded in Awake are
				// restored, undoing any earlier shift.
				if (mLeft || mCenter)
                {
					// オブジェクトチェック
					if(mVal6Obj)
					{
						mVal6Obj.transform.localPosition = mVal6Pos;
					}
					if(mVal5Obj)
					{
						mVal5Obj.transform.localPosition = mVal5Pos;
					}
					if(mVal4Obj)
					{
						mVal4Obj.transform.localPosition = mVal4Pos;
					}
					if(mVal3Obj)
					{
						mVal3Obj.transform.localPosition = mVal3Pos;
					}
					if(mVal2Obj)
					{
						mVal2Obj.transform.localPosition = mVal2Pos;
					}
					if(mVal1Obj)
					{
						mVal1Obj.transform.localPosition = mVal1Pos;
					}
					if(mVal0Obj)
					{
						mVal0Obj.transform.localPosition = mVal0Pos;
					}
				}
			}
		}
	}

	// ゼロ点表示調整 戻り値は真の値に対して表示させる数
	public int CalcVisible()
	{
		// Starts at 1 for the ones digit, which this method always shows.
		int nVisibleCount = 1;

		// オブジェクトチェック
		if(mVal0Obj)
		{
			// A digit is shown only when the score reaches its place value. Since the thresholds
			// grow with the place, the shown digits always form an unbroken run ending at the
			// ones, and a score of -1 hides every digit but the ones.
			if (mScoreVal < CHECK_VAL0)
			{
				mVal0Obj.SetActive(false);
			}
			else
			{
				mVal0Obj.SetActive(true);
				nVisibleCount++;
			}
		}
		if(mVal1Obj)
		{
			if (mScoreVal < CHECK_VAL1)
			{
				mVal1Obj.SetActive(false);
			}
			else
			{
				mVal1Obj.SetActive(true);
				nVisibleCount++;
			}
		}
		if(mVal2Obj)
		{
			if (mScoreVal < CHECK_VAL2)
			{
				mVal2Obj.SetActive(false);
			}
			else
			{
				mVal2Obj.SetActive(true);
				nVisibleCount++;
			}
		}
		if(mVal3Obj)
		{
			if (mScoreVal < CHECK_VAL3)
			{
				mVal3Obj.SetActive(false);
			}
			else
			{
				mVal3Obj.SetActive(true);
				nVisibleCount++;
			}
		}
		if(mVal4Obj)
		{
			if (mScoreVal < CHECK_VAL4)
			{
				mVal4Obj.SetActive(false);
			}
			else
			{
				mVal4Obj.SetActive(true);
				nVisibleCount++;
			}
		}
		if(mVal5Obj)
		{
			if (mScoreVal < CHECK_VAL5)
			{
				mVal5Obj.SetActive(false);
			}
			else
			{
				mVal5Obj.SetActive(true);
				nVisibleCount++;
			}
		}
		if(mVal6Obj)
		{
			// Reactivates the ones digit whenever CalcVisible runs, which also undoes OffVisible
			// for it.
			mVal6Obj.SetActive(true);
		}

		return nVisibleCount;
	}

	/// <summary>
	/// Packs the visible digits so the leftmost one starts at the highest assigned slot and each
	/// next one sits one slot width further right. Example with mVal4Obj to mVal6Obj and score 42:
	/// the tens goes to mVal4Pos and the ones to mVal4Pos plus mPosDistX. mVal0Obj needs no move
	/// here: it is only visible when every digit is, and CalcPosUpdate handles that case by
	/// restoring positions.
	/// </summary>
	void CalcLeftPos()
	{
		// 調整用
		Vector3 Val = new Vector3();

		// オブジェクトチェック
		if(mVal0Obj)
		{
			// 表示されているゼロ点の位置
			Val = mVal0Pos;
		}else if(mVal1Obj){
			// 表示されているゼロ点の位置
			Val = mVal1Pos;
		}else if(mVal2Obj){
			// 表示されているゼロ点の位置
			Val = mVal2Pos;
		}else if(mVal3Obj){
			// 表示されているゼロ点の位置
			Val = mVal3Pos;
		}else if(mVal4Obj){
			// 表示されているゼロ点の位置
			Val = mVal4Pos;
		}else if(mVal5Obj){
			// 表示されているゼロ点の位置
			Val = mVal5Pos;
		}

		// オブジェクトチェック
		if(mVal1Obj && mVal1Obj.activeSelf == true)
		{
			// 座標反映
			mVal1Obj.transform.localPosition = Val;
			// 次の座標へ
			Val.x += mPosDistX;
		}
		if(mVal2Obj && mVal2Obj.activeSelf == true)
		{
			// 座標反映
			mVal2Obj.transform.localPosition = Val;
			// 次の座標へ
			Val.x += mPosDistX;
		}
		if(mVal3Obj && mVal3Obj.activeSelf == true)
		{
			// 座標反映
			mVal3Obj.transform.localPosition = Val;
			// 次の座標へ
			Val.x += mPosDistX;
		}
		if(mVal4Obj && mVal4Obj.activeSelf == true)
		{
			// 座標反映
			mVal4Obj.transform.localPosition = Val;
			// 次の座標へ
			Val.x += mPosDistX;
		}
		if(mVal5Obj && mVal5Obj.activeSelf == true)
		{
			// 座標反映
			mVal5Obj.transform.localPosition = Val;
			// 次の座標へ
			Val.x += mPosDistX;
		}
		if(mVal6Obj && mVal6Obj.activeSelf == true)
		{
			// 座標反映
			mVal6Obj.transform.localPosition = Val;
			// 次の座標へ
			Val.x += mPosDistX;
		}
	}

	/// <summary>
	/// Lays out nCount visible digits symmetrically about mValCenter. With an odd count the middle
	/// digit sits on the centre; with an even count the two middle digits sit half a slot to either
	/// side. It reads the lowest nCount digit objects directly, so they must be assigned. Example:
	/// two digits with a 30 unit gap put the ones at centre plus 15 and the tens at centre minus
	/// 15.
	/// </summary>
	void CalcCenterPos(int nCount)
	{
		// 表示されているゼロ点数の偶数or奇数判定
		int nCheck = (nCount % 2);

		// 条件分岐
		if (nCheck != 0)
		{
            // オブジェクトチェック
			if (nCount == 1)
			{
				// With a single digit, the ones sits exactly on the centre.
				mVal6Obj.transform.localPosition = mValCenter;
			}
			else if (nCount == 3)
			{
				mVal6Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX, mValCenter.y, mValCenter.z);
				mVal5Obj.transform.localPosition = mValCenter;
				mVal4Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX, mValCenter.y, mValCenter.z);
			}
			else if (nCount == 5)
			{
				mVal6Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX + mPosDistX, mValCenter.y, mValCenter.z);
				mVal5Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX, mValCenter.y, mValCenter.z);
				mVal4Obj.transform.localPosition = mValCenter;
				mVal3Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX, mValCenter.y, mValCenter.z);
				mVal2Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX - mPosDistX, mValCenter.y, mValCenter.z);
			}
			else if (nCount == 7)
			{
				mVal6Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX + mPosDistX + mPosDistX, mValCenter.y, mValCenter.z);
				mVal5Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX + mPosDistX, mValCenter.y, mValCenter.z);
				mVal4Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX, mValCenter.y, mValCenter.z);
				mVal3Obj.transform.localPosition = mValCenter;
				mVal2Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX, mValCenter.y, mValCenter.z);
				mVal1Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX - mPosDistX, mValCenter.y, mValCenter.z);
				mVal0Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX - mPosDistX - mPosDistX, mValCenter.y, mValCenter.z);
			}
		}
		else
		{
			// オブジェクトチェック
			if(nCount == 2)
			{
				mVal6Obj.transform.localPosition = new Vector3(mValCenter.x + (mPosDistX * 0.5f), mValCenter.y, mValCenter.z);
				mVal5Obj.transform.localPosition = new Vector3(mValCenter.x - (mPosDistX * 0.5f), mValCenter.y, mValCenter.z);
			}
			else if(nCount == 4)
			{
				mVal6Obj.transform.localPosition = new Vector3(mValCenter.x + (mPosDistX * 0.5f) + mPosDistX, mValCenter.y, mValCenter.z);
				mVal5Obj.transform.localPosition = new Vector3(mValCenter.x + (mPosDistX * 0.5f), mValCenter.y, mValCenter.z);
				mVal4Obj.transform.localPosition = new Vector3(mValCenter.x - (mPosDistX * 0.5f), mValCenter.y, mValCenter.z);
				mVal3Obj.transform.localPosition = new Vector3(mValCenter.x - (mPosDistX * 0.5f) - mPosDistX, mValCenter.y, mValCenter.z);
			}
			else if(nCount == 6)
			{
				mVal6Obj.transform.localPosition = new Vector3(mValCenter.x + (mPosDistX * 0.5f) + mPosDistX + mPosDistX, mValCenter.y, mValCenter.z);
				mVal5Obj.transform.localPosition = new Vector3(mValCenter.x + (mPosDistX * 0.5f) + mPosDistX, mValCenter.y, mValCenter.z);
				mVal4Obj.transform.localPosition = new Vector3(mValCenter.x + (mPosDistX * 0.5f), mValCenter.y, mValCenter.z);
				mVal3Obj.transform.localPosition = new Vector3(mValCenter.x - (mPosDistX * 0.5f), mValCenter.y, mValCenter.z);
				mVal2Obj.transform.localPosition = new Vector3(mValCenter.x - (mPosDistX * 0.5f) - mPosDistX, mValCenter.y, mValCenter.z);
				mVal1Obj.transform.localPosition = new Vector3(mValCenter.x - (mPosDistX * 0.5f) - mPosDistX - mPosDistX, mValCenter.y, mValCenter.z);
			}
		}
	}

	/// <summary>
	/// ゼロ点表示しない
	/// </summary>
	public void OffVisible()
	{
		// 表示値クリア
		mScoreVal = -1;

		// オブジェクトチェック
		if(mVal0Obj)
		{
			// Hides every digit, the ones included. With mZeroInvisible set, the next score update
			// brings back the ones digit and any needed higher digits; otherwise OnVisible must be
			// called to show them again.
			mVal0Obj.SetActive(false);
		}
		if(mVal1Obj)
		{
			mVal1Obj.SetActive(false);
		}
		if(mVal2Obj)
		{
			mVal2Obj.SetActive(false);
		}
		if(mVal3Obj)
		{
			mVal3Obj.SetActive(false);
		}
		if(mVal4Obj)
		{
			mVal4Obj.SetActive(false);
		}
		if(mVal5Obj)
		{
			mVal5Obj.SetActive(false);
		}
		if(mVal6Obj)
		{
			mVal6Obj.SetActive(false);
		}
	}

	public void OnVisible()
	{
        // Activates every assigned digit whatever the current value, so leading zeros stay visible
        // until CalcVisible next runs.
        if (mVal0Obj)
        {
            mVal0Obj.SetActive(true);
        }
        if (mVal1Obj)
        {
            mVal1Obj.SetActive(true);
        }
        if (mVal2Obj)
        {
            mVal2Obj.SetActive(true);
        }
        if (mVal3Obj)
        {
            mVal3Obj.SetActive(true);
        }
        if (mVal4Obj)
        {
            mVal4Obj.SetActive(true);
        }
        if (mVal5Obj)
        {
            mVal5Obj.SetActive(true);
        }
        if (mVal6Obj)
        {
            mVal6Obj.SetActive(true);
        }
	}
}

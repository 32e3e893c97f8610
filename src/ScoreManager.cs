/*
 * Shows a number of up to five digits using one UISprite per digit, choosing each sprite by name
 * as VAL_NAME plus the digit. Awake records which digit objects are assigned, their original
 * positions, the spacing between them and the largest value they can show. SetScore and AddScore
 * clamp the value, redraw only when it changes, and then call CalcPosUpdate. With mZeroInvisible
 * set, CalcVisible hides leading digits, and the rest are moved left or to the centre, or restored
 * to their original places.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
	// 各桁の最大値(サイズの都合上)
	const int MAX_VAL0		= 99999;	// 5桁
	const int MAX_VAL1		= 9999;		// 4桁
	const int MAX_VAL2		= 999;		// 3桁
	const int MAX_VAL3		= 99;		// 2桁
	const int MAX_VAL4		= 9;		// 1桁

	// 各桁の上限値
	const int CHECK_VAL0	= 10000;
	const int CHECK_VAL1	= 1000;
	const int CHECK_VAL2	= 100;
	const int CHECK_VAL3	= 10;

	public string	VAL_NAME;		// 使用するスプライト名

	public GameObject	mVal0Obj;	// 5桁目
	public GameObject	mVal1Obj;	// 4桁目
	public GameObject	mVal2Obj;	// 3桁目
	public GameObject	mVal3Obj;	// 2桁目
	public GameObject	mVal4Obj;	// 1桁目

	public bool		mZeroInvisible;	// 桁が0の場合に表示しない

	/// <summary>
	/// mLeft is checked before mCenter in CalcPosUpdate; either has an effect only when
	/// mZeroInvisible is set.
	/// </summary>
	public bool		mLeft;
	public bool		mCenter;

	private UISprite	mVal0;
	private UISprite	mVal1;
	private UISprite	mVal2;
	private UISprite	mVal3;
	private UISprite	mVal4;

	private Vector3		mVal0Pos;
	private Vector3		mVal1Pos;
	private Vector3		mVal2Pos;
	private Vector3		mVal3Pos;
	private Vector3		mVal4Pos;

	private Vector3		mValLeft;
	private Vector3		mValCenter;
	private Vector3		mValRight;

	/// <summary>
	/// Horizontal step between neighbouring digits, taken in Awake as mVal4Pos.x minus mVal3Pos.x
	/// when mVal3Obj is assigned.
	/// </summary>
	private float		mPosDistX;
	/// <summary>
	/// Count of assigned digit objects, compared with CalcVisible's result to tell whether any
	/// leading digit is hidden.
	/// </summary>
	private int			mVisibleCount;
	private int			mScoreVal;			// 数値
	private int			mScoreMax;			// 最大数値
	private bool		mInit;

	// Use this for initialization
	void Awake(){
		// The mInit guard means initialisation runs once, whether Unity's Awake or an explicit
		// call from SetScore or AddScore comes first.
		if(mInit == false){
			mScoreVal			= 0;
			mScoreMax			= 0;

			mVal0Pos			= new Vector3();
			mVal1Pos			= new Vector3();
			mVal2Pos			= new Vector3();
			mVal3Pos			= new Vector3();
			mVal4Pos			= new Vector3();
			
			mValLeft			= new Vector3();
			mValCenter			= new Vector3();
			mValRight			= new Vector3();
			
			mPosDistX			= 0.0f;
			mVisibleCount		= 0;

			// Slots are checked from lowest to highest, so mScoreMax and mValLeft end up taken
			// from the highest assigned slot. For example, only mVal4Obj to mVal2Obj assigned
			// gives mScoreMax 999 and mValLeft at mVal2Pos.
			if(mVal4Obj){
				mVal4 = mVal4Obj.GetComponent<UISprite>();
                mScoreMax = MAX_VAL4;

				mVal4Pos = mVal4Obj.transform.localPosition;
				mValRight = mVal4Pos;

                mVisibleCount++;
			}

			if(mVal3Obj){
				mVal3 = mVal3Obj.GetComponent<UISprite>();
				mScoreMax = MAX_VAL3;

				mVal3Pos = mVal3Obj.transform.localPosition;
				mValLeft = mVal3Pos;

				mVisibleCount++;

				mPosDistX = mVal4Pos.x - mVal3Pos.x;
			}
			
			if(mVal2Obj){
				mVal2 = mVal2Obj.GetComponent<UISprite>();
				mScoreMax = MAX_VAL2;
				
				mVal2Pos = mVal2Obj.transform.localPosition;
				mValLeft = mVal2Pos;
				
				mVisibleCount++;
			}
			
			if(mVal1Obj){
				mVal1 = mVal1Obj.GetComponent<UISprite>();
				mScoreMax = MAX_VAL1;
				
				mVal1Pos = mVal1Obj.transform.localPosition;
				mValLeft = mVal1Pos;
			
				mVisibleCount++;
			}
			
			if(mVal0Obj){
				mVal0 = mVal0Obj.GetComponent<UISprite>();
				mScoreMax = MAX_VAL0;
				
				mVal0Pos = mVal0Obj.transform.localPosition;
				mValLeft = mVal0Pos;
				
				mVisibleCount++;
			}
			
			// Midpoint of the outermost slots; for example left x = -40 and right x = 40 give a
			// centre x of 0.
			mValCenter.x = ((mValRight.x - mValLeft.x) * 0.5f) + mValLeft.x;
			mValCenter.y = mValRight.y;
			mValCenter.z = mValRight.z;

			CalcPosUpdate();

			// 初期化完了
			mInit = true;
		}
	}
	
	// Update is called once per frame
	void Update (){
	}

	// スコアセット
	public void SetScore(int nScore){
		if(mInit == false){
			Awake();
		}

		// Only the upper end is clamped. The value is stored and drawn only when it differs from
		// the current one.
		if(nScore > mScoreMax){
			nScore = mScoreMax;
		}

		if(mScoreVal != nScore){
        	mScoreVal = nScore;
        	int	val = 0;

	        if(mVal0){
        		// Each slot takes one decimal digit. For 12345 the slots get 1, (12345/1000)%10 =
        		// 2, (12345/100)%10 = 3, (12345/10)%10 = 4 and 12345%10 = 5.
        		val = nScore / CHECK_VAL0;
                mVal0.spriteName = VAL_NAME + val;
                mVal0.MakePixelPerfect();
			}

	        if(mVal1){
 				val = (nScore / CHECK_VAL1) % CHECK_VAL3;
                mVal1.spriteName = VAL_NAME + val;
                mVal1.MakePixelPerfect();
			}

	        if(mVal2){
 				val = (nScore / CHECK_VAL2) % CHECK_VAL3;
                mVal2.spriteName = VAL_NAME + val;
                mVal2.MakePixelPerfect();
			}

	        if(mVal3){
 				val = (nScore / CHECK_VAL3) % CHECK_VAL3;
                mVal3.spriteName = VAL_NAME + val;
                mVal3.MakePixelPerfect();
			}

	        if(mVal4){
 				val = nScore % CHECK_VAL3;
                mVal4.spriteName = VAL_NAME + val;
				mVal4.MakePixelPerfect();
			}
			
			CalcPosUpdate();
		}
	}

	// スコア加算
	public void AddScore(int nScore){
		if(mInit == false){
			Awake();
		}

		// mScoreVal is -1 after OffVisible, so it counts as 0 here; for example AddScore(7) right
		// after OffVisible shows 7.
		nScore += Mathf.Max(mScoreVal, 0);

		if(nScore > mScoreMax){
			nScore = mScoreMax;
		}
		
		if(mScoreVal != nScore){
        	mScoreVal = nScore;
        	int	val = 0;

	        if(mVal0){
        		val = nScore / CHECK_VAL0;
                mVal0.spriteName = VAL_NAME + val;
                mVal0.MakePixelPerfect();
			}

	        if(mVal1){
 				val = (nScore / CHECK_VAL1) % CHECK_VAL3;
                mVal1.spriteName = VAL_NAME + val;
                mVal1.MakePixelPerfect();
			}

	        if(mVal2){
 				val = (nScore / CHECK_VAL2) % CHECK_VAL3;
                mVal2.spriteName = VAL_NAME + val;
                mVal2.MakePixelPerfect();
			}

	        if(mVal3){
 				val = (nScore / CHECK_VAL3) % CHECK_VAL3;
                mVal3.spriteName = VAL_NAME + val;
                mVal3.MakePixelPerfect();
			}

	        if(mVal4){
 				val = nScore % CHECK_VAL3;
                mVal4.spriteName = VAL_NAME + val;
                mVal4.MakePixelPerfect();
			}
			
			CalcPosUpdate();
		}
	}

	public int GetScore(){
		return mScoreVal;
	}

	// 位置取得
	public Vector2 GetPos(){
		return new Vector2(transform.localPosition.x, transform.localPosition.y);
	}

	// 桁揃え調整
	void CalcPosUpdate(){
		// Nothing moves unless mZeroInvisible is set. When fewer digits are visible than are
		// assigned, the visible ones are realigned; otherwise each slot with left or centre
		// alignment goes back to its Awake position.
		if(mZeroInvisible){
        	int visibleCount = CalcVisible();
        	
        	if(mVisibleCount != visibleCount){
				if(mLeft){
					CalcLeftPos();
				} else if(mCenter){
					CalcCenterPos(visibleCount);	// 中央位置
				}
			} else {
				if(mLeft || mCenter){
					if(mVal4Obj){
						mVal4Obj.transform.localPosition = mVal4Pos;
					}
					if(mVal3Obj){
						mVal3Obj.transform.localPosition = mVal3Pos;
					}
					if(mVal2Obj){
						mVal2Obj.transform.localPosition = mVal2Pos;
					}
					if(mVal1Obj){
						mVal1Obj.transform.localPosition = mVal1Pos;
					}
					if(mVal0Obj){
						mVal0Obj.transform.localPosition = mVal0Pos;
					}
				}
			}
		}
	}

	// 表示数を取得
	public int CalcVisible(){
        // The ones digit is always shown, so the count starts at 1. A higher slot is shown only
        // when the score reaches its threshold; for example 42 with five slots hides three slots
        // and returns 2.
        int visible = 1;
		// 各桁の表示非表示決定
		if(mVal0Obj){
	        if(mScoreVal < CHECK_VAL0){
				mVal0Obj.SetActive(false);
	        } else {
				mVal0Obj.SetActive(true);
				visible++;
			}
		}

		if(mVal1Obj){
	        if(mScoreVal < CHECK_VAL1){
				mVal1Obj.SetActive(false);
	        } else {
				mVal1Obj.SetActive(true);
				visible++;
			}
		}

		if(mVal2Obj){
	        if(mScoreVal < CHECK_VAL2){
				mVal2Obj.SetActive(false);
	        } else {
				mVal2Obj.SetActive(true);
				visible++;
			}
		}

		if(mVal3Obj){
	        if(mScoreVal < CHECK_VAL3){
				mVal3Obj.SetActive(false);
	        } else {
				mVal3Obj.SetActive(true);
				visible++;
			}
		}

		if(mVal4Obj){
			mVal4Obj.SetActive(true);
		}

		return visible;
	}

	// 左揃え位置
	void CalcLeftPos(){
		// Starts at the leftmost assigned slot and places each active digit from mVal1Obj
		// rightward, one mPosDistX apart. mVal0Obj itself is not moved.
		Vector3 pos = new Vector3();

		if(mVal0Obj){
			pos = mVal0Pos;
		} else if(mVal1Obj){
			pos = mVal1Pos;
		} else if(mVal2Obj){
			pos = mVal2Pos;
		} else if(mVal3Obj){
			pos = mVal3Pos;
		}
		
		if(mVal1Obj){
			if(mVal1Obj.activeSelf){
				mVal1Obj.transform.localPosition = pos;
				pos.x += mPosDistX;
			}
		}
		if(mVal2Obj){
			if(mVal2Obj.activeSelf){
				mVal2Obj.transform.localPosition = pos;
				pos.x += mPosDistX;
			}
		}
		if(mVal3Obj){
			if(mVal3Obj.activeSelf){
				mVal3Obj.transform.localPosition = pos;
				pos.x += mPosDistX;
			}
		}
		if(mVal4Obj){
			if(mVal4Obj.activeSelf){
				mVal4Obj.transform.localPosition = pos;
				pos.x += mPosDistX;
			}
		}
	}

	// 中央位置
	void CalcCenterPos(int nCount){
		// Only counts 1 to 4 are placed, spread evenly about mValCenter. For example, count 2 puts
		// the ones digit at centre + 0.5·mPosDistX and the tens digit at centre − 0.5·mPosDistX.
		int visible = nCount % 2;
		if(visible != 0){
			if(nCount == 1){
				mVal4Obj.transform.localPosition = mValCenter;
			} else if(nCount == 3){
				mVal4Obj.transform.localPosition = new Vector3(mValCenter.x + mPosDistX, mValCenter.y, mValCenter.z);
				mVal3Obj.transform.localPosition = mValCenter;
				mVal2Obj.transform.localPosition = new Vector3(mValCenter.x - mPosDistX, mValCenter.y, mValCenter.z);
			}
		} else {
			if(nCount == 2){
				mVal4Obj.transform.localPosition = new Vector3((mValCenter.x + (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
				mVal3Obj.transform.localPosition = new Vector3((mValCenter.x - (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
			} else if(nCount == 4){
				mVal4Obj.transform.localPosition = new Vector3((mValCenter.x + (mPosDistX * 1.5f)), mValCenter.y, mValCenter.z);
				mVal3Obj.transform.localPosition = new Vector3((mValCenter.x + (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
				mVal2Obj.transform.localPosition = new Vector3((mValCenter.x - (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
				mVal1Obj.transform.localPosition = new Vector3((mValCenter.x - (mPosDistX * 1.5f)), mValCenter.y, mValCenter.z);
			}
		}
	}

	// 非表示
	public void OffVisible(){
		// -1 differs from any value stored from non-negative input, so the next SetScore or
		// AddScore redraws the digits.
		mScoreVal = -1;
		if(mVal0Obj){
			mVal0Obj.SetActive(false);
		}

		if(mVal1Obj){
			mVal1Obj.SetActive(false);
		}

		if(mVal2Obj){
			mVal2Obj.SetActive(false);
		}

		if(mVal3Obj){
			mVal3Obj.SetActive(false);
		}

		if(mVal4Obj){
			mVal4Obj.SetActive(false);
		}
	}
	
	// 表示
	public void OnVisible(){
		// Shows every assigned digit without changing mScoreVal or hiding leading zeros again.
		if(mVal0Obj){
			mVal0Obj.SetActive(true);
		}
		
		if(mVal1Obj){
			mVal1Obj.SetActive(true);
		}
		
		if(mVal2Obj){
			mVal2Obj.SetActive(true);
		}
		
		if(mVal3Obj){
			mVal3Obj.SetActive(true);
		}
		
		if(mVal4Obj){
			mVal4Obj.SetActive(true);
		}
	}
}

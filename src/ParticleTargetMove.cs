/*
 * Moves the object in a straight line from mStartPos toward mEndPos by a fixed step on each
 * physics update, after a start delay. On arrival it can spawn an end particle, schedule its own
 * destruction and shake a target with iTween. FixedUpdate runs this as a state machine: 0 waits
 * for the start time, 10 moves, 20 pauses at the end point until mEndDelay passes, and 30 does
 * nothing more.
 */
using UnityEngine;

//particleの移動時に開始点から終了点に移動するスクリプト.
public class ParticleTargetMove : MonoBehaviour {
	//通常起動
	//開始座標
	public Vector3	mStartPos;
	//終了座標
	public Vector3	mEndPos;
	//移動速度
	public float	mSpeed;
	//開始遅延
	public float	mStartDelay;
	//終了遅延
	public float	mEndDelay;
	//終了時に開始ポイントに生成するパーティクル
	public GameObject mEndParticle;
	//開始パーティクルを破棄するかどうか
	public bool		mDeleteStartParticle;
	//開始パーティクルを破棄する時間
	public float	mDeleteStartParticleDelay;
	//到着時に画面を揺らす
	public bool		mShake;
	//揺らす対象(カメラだったり何か適当なもの)
	public GameObject	mShakeTarget;
	//xを移動する
	public float	mShakeMoveX;
	//yを移動する
	public float	mShakeMoveY;
	//揺らす時間
	public float	mShakeTime;

	Vector3			mNowPos;
	Vector3			mVecSpeed;
	float			mEndDist;
	int				mState;
	
	void Awake () {
		mState = 0;
	}
	
	void Start () {
		// Turns the relative delay into an absolute Time.time deadline. For example, a delay of
		// 0.5 set at time 3.0 becomes 3.5, and state 0 compares against it.
		mStartDelay += Time.time;
		// The normalised direction times mSpeed gives a fixed displacement per physics step, so
		// speed is measured in units per step, not per second.
		mVecSpeed = new Vector3 (mEndPos.x-mStartPos.x,mEndPos.y-mStartPos.y,mEndPos.z-mStartPos.z);
		mVecSpeed.Normalize ();
		mVecSpeed *= mSpeed;
		mNowPos = new Vector3 (mStartPos.x, mStartPos.y, mStartPos.z);
		// The arrival threshold is mSpeed squared and is compared with CollisionUtil.FastDistance.
		// For example, a speed of 0.2 gives 0.04.
		mEndDist = mSpeed * mSpeed;
		gameObject.transform.localPosition = mStartPos;
	}
	
	void FixedUpdate () {
		switch (mState) {
		case 0:
			if (mStartDelay < Time.time) mState = 10;
			break;
		case 10:
			//移動中、終了点に着いたかどうか？
			mNowPos += mVecSpeed;
			if (CollisionUtil.FastDistance (mNowPos, mEndPos) < mEndDist) {
				//終了
				if (mEndDelay < 0.0f) {
					//終了エフェクト
					if (null != mEndParticle) {
					// The prefab's own local rotation is read before spawning, so the copy keeps
					// it after being reparented into this object's parent at the same local
					// position with unit scale.
					Vector3 temp_end_angle = mEndParticle.transform.localEulerAngles;
						GameObject temp_end_p = UnityEngine.Object.Instantiate (mEndParticle, gameObject.transform.localPosition, Quaternion.identity);
						temp_end_p.transform.parent = gameObject.transform.parent;
						temp_end_p.transform.localPosition = gameObject.transform.localPosition;
						temp_end_p.transform.localEulerAngles = temp_end_angle;
						temp_end_p.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
						temp_end_p.SetActive (true);
					}
					//自分のパーティクルを消す？
					if (mDeleteStartParticle) {
						// This object stays alive in state 30 until the delayed Destroy runs.
						Destroy(this.gameObject, mDeleteStartParticleDelay);
					}
					//揺らす.
					if (mShake) {
						//揺らすのが指定されていなければ、シーンからそれっぽい名前のヤツを見つけて揺らす
						if (mShakeTarget == null) mShakeTarget = GameObject.Find("ShakeObject");
						//あった場合揺らす
						if (null != mShakeTarget) {
							// The target is reset to its local origin before shaking, so every
							// shake starts from zero.
							mShakeTarget.transform.localPosition = new Vector3(0,0,0);
							iTween.ShakePosition(mShakeTarget, iTween.Hash("x", mShakeMoveX, "y", mShakeMoveY, "time", mShakeTime));
						}
					}
					mState = 30;
				} else {
					//終了ポイントでしばらく停止
					mEndDelay += Time.time;
					gameObject.transform.localPosition = mEndPos;
					mState = 20;
				}
				
			} else {
				//終了点ついてない場合
				gameObject.transform.localPosition = mNowPos;
			}
			break;
		case 20:
			// Once the deadline passes, this repeats the same finishing steps as the immediate
			// branch, then stops in state 30.
			if (mEndDelay < Time.time) {
				//終了エフェクト
				if (null != mEndParticle) {
					Vector3 temp_end_angle = mEndParticle.transform.localEulerAngles;
					GameObject temp_end_p = UnityEngine.Object.Instantiate (mEndParticle, gameObject.transform.localPosition, Quaternion.identity);
					temp_end_p.transform.parent = gameObject.transform.parent;
					temp_end_p.transform.localPosition = gameObject.transform.localPosition;
					temp_end_p.transform.localEulerAngles = temp_end_angle;
					temp_end_p.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					temp_end_p.SetActive (true);
				}
				//自分のパーティクルを消す？
				if (mDeleteStartParticle) {
					Destroy(this.gameObject, mDeleteStartParticleDelay);
				}
				//揺らす
				if (mShake) {
					//揺らすのが指定されていなければ、シーンからそれっぽい名前のヤツを見つけて揺らす
					if (mShakeTarget == null) mShakeTarget = GameObject.Find("ShakeObject");
					//あった場合揺らす
					if (null != mShakeTarget) {
						mShakeTarget.transform.localPosition = new Vector3(0,0,0);
						iTween.ShakePosition(mShakeTarget, iTween.Hash("x", mShakeMoveX, "y", mShakeMoveY, "time", mShakeTime));
					}
				}
				mState = 30;
			}
			break;
		default:
			break;
		}
	}

}

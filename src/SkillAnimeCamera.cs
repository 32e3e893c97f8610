/*
 * Drives the skill preview camera from a unit's AnimCamera child. LateUpdate shifts mPanelTrans
 * opposite that child's position, sets the orthographic size from its z scale, and applies the
 * unit's time event to Time.timeScale. FixedUpdate plays the unit's event sound effects and counts
 * hit-effect events until the animation's normalized time reaches 1, then logs the count once.
 * ResetUnit points it at a named clone, while ResetCamera stops the following.
 */
using UnityEngine;

public class SkillAnimeCamera : MonoBehaviour {
	private Transform mCameraTrans;
	public Transform mPanelTrans;
	public AudioManager mAudio;
	private UnitBaseAnim mUnitBase;
	private int mAttackCount;
	private bool mCountEnd;

	// Use this for initialization
	void Awake () {
		for( int i=0; i<9999; i++ ){
			string Name = "Unit";
			Name += i.ToString("0000");
			GameObject o = GameObject.Find( Name );
			if( o ){
				mUnitBase = o.GetComponent<UnitBaseAnim>();
				mCameraTrans = o.transform.FindChild("AnimCamera");
				break;
			}
		}
		mAttackCount = 0;
		mCountEnd = false;
	}

	public bool ResetUnit( int nID ){
		mUnitBase = null;
		mCameraTrans = null;
		string Name = "Unit";
		Name += nID.ToString("0000") + "(Clone)";
		GameObject o = GameObject.Find( Name );
		if( o ){
			mUnitBase = o.GetComponent<UnitBaseAnim>();
			mCameraTrans = o.transform.FindChild("AnimCamera");
			mPanelTrans.localPosition = new Vector3( -mCameraTrans.localPosition.x, -mCameraTrans.localPosition.y, 0.0f );
			return true;
		}
		return false;
	}

	public void ResetCamera(){
		mCameraTrans = null;
		GetComponent<Camera>().orthographicSize = 276.0f;
	}

	void FixedUpdate(){
		if(mUnitBase){
			int nNo = mUnitBase.GetEventSe();
			//正数かつ0以上
			if( nNo >= 0 ){
				mAudio.PlaySe( nNo );
				mUnitBase.OffEventSe();
			}
			if(!mCountEnd){
				if( mUnitBase.GetEventHitEffect() ){
					mAttackCount++;
					mUnitBase.OffEventHitEffect();
				}
				if( mUnitBase.GetAnimNormalizedTime() >= 1.0f ){
					Debug.Log("============EventHitCount=================");
					Debug.Log("EventHitEffect = " + mAttackCount.ToString());
					Debug.Log("=============================");
					mCountEnd = true;
				}
			}
		}
	}

	// カメラ演出
	void LateUpdate () {
		if(mUnitBase)
		if( mUnitBase.GetTimeEvent() > 0.0f ){
			// Only positive values are applied, so timeScale keeps the last positive value set
			// here.
			UnityEngine.Time.timeScale = mUnitBase.GetTimeEvent();
		}
		if( mCameraTrans ){
			mPanelTrans.localPosition = new Vector3( -mCameraTrans.localPosition.x, -mCameraTrans.localPosition.y, 0.0f );
			// The size is 320 divided by the z scale: z 2 gives 160, a closer view, and z 0.5
			// gives 640.
			GetComponent<Camera>().orthographicSize = 320.0f / mCameraTrans.localScale.z;
		}
	}
}

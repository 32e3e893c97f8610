/*
 * Plays the sound effects requested by animation events on the first boss and the first unit found
 * by name. Each FixedUpdate reads the pending SE number, plays it through mAudio when it is 0 or
 * more, and clears it with OffEventSe so it plays once.
 */
using UnityEngine;

public class BossSeManager : MonoBehaviour {
	public AudioManager mAudio;
	private BossBaseAnim mBossBase;
	private UnitBaseAnim mUnitBase;
	// Use this for initialization
	void Awake () {
		for( int i=0; i<9999; i++ ){
			string Name = "Boss";
			Name += i.ToString("0000");
			GameObject o = GameObject.Find( Name );
			if( o ){
				mBossBase = o.GetComponent<BossBaseAnim>();
				break;
			}
		}
		for( int i=0; i<9999; i++ ){
			string Name = "Unit";
			Name += i.ToString("0000");
			GameObject o = GameObject.Find( Name );
			if( o ){
				mUnitBase = o.GetComponent<UnitBaseAnim>();
				break;
			}
		}
	}

	void FixedUpdate(){
		if(mBossBase){
			int nNo = mBossBase.GetEventSe();
			//正数かつ0以上
			if( nNo >= 0 ){
				mAudio.PlaySe( nNo );
				mBossBase.OffEventSe();
			}
		}
		if(mUnitBase){
			int nNo = mUnitBase.GetEventSe();
			//正数かつ0以上
			if( nNo >= 0 ){
				mAudio.PlaySe( nNo );
				mUnitBase.OffEventSe();
			}
		}
	}
}

/*
 * Places a skill effect holder in local space and turns on chosen child effects. FirstInit clears
 * the stored position and hides every child and the holder. SetMapLimitY must come before
 * SetPosition, which derives depth from it, and FixedUpdate keeps writing the stored position.
 */
using UnityEngine;

public class UnitSkillMaxEffect : MonoBehaviour {

	const float EFFECT_MAX_PRIO = 10f;

	//!< スキル（対人）発動時エフェクト
	public GameObject[] mMaxEffect;

    Vector3 mPosition;
	float mMapLimitY;

	//!< SetActive
	public void SetActive( bool set )
	{
		if( set == true )
		{
			// The stored position is applied only when the object is being turned on from
			// inactive.
			if( gameObject.activeSelf == false )
			{
				this.transform.localPosition = mPosition;
			}
		}
		
		gameObject.SetActive(set);
	}

	//!< 初期化
	public void FirstInit()
	{
	    mPosition = new Vector3(0,0,0);
		mMapLimitY = 0;
		for( int nLcv=0; nLcv<mMaxEffect.Length; nLcv++ )
		{
			mMaxEffect[nLcv].SetActive(false);
		}
		this.gameObject.SetActive(false);
	}

	public void SetMapLimitY(float fSet)
	{
		mMapLimitY = fSet;
	}
	
	public void SetEffectElement(int nNo) {
		mMaxEffect[nNo].SetActive(true);
	}

	//!< 位置設定
	public void SetPosition( float pos_x,float pos_y ) {
	
		mPosition.x = pos_x;
		mPosition.y = pos_y;
		// Depth uses the current local y, not pos_y: with a limit of 100 and y of 40, z is -100 +
		// 40 + 290 = 230.
		mPosition.z = -mMapLimitY + this.transform.localPosition.y;
		mPosition.z += 290f;
	}

	//!< FixedUpdate
    private void FixedUpdate()
	{
        this.transform.localPosition = mPosition;
	}
}

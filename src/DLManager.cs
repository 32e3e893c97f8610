/*
 * Drives a download gauge and percent label from file counts set by callers through SetMaxFile and
 * SetNowFile. SetLoadPercent shows the exact ratio. SetLoadPercentEffect, called repeatedly, eases
 * a separate displayed rate toward that ratio in small steps.
 */
using UnityEngine;
using LitJson.CalreTo;

//パーセント表示
public class DLManager : MonoBehaviour {
	public DLGauge mGauge;
	public LoadPercent mPercent;
	
	int mNowFile;
	int mMaxFile;
	float mRateEffect;

	void Awake()
	{
		mNowFile = 0;
		mMaxFile = 0;
		mRateEffect = 0.0f;
	}

	// Use this for initialization
	void Start () {
		//数値初期化=0
		mGauge.SetScaleVal( 0.0f );
		mPercent.SetVal( 0.0f );
	}
	
	//最大件数
	public void SetMaxFile(	int nSet )
	{
		mMaxFile = nSet;
	}
	//現在件数
	public void SetNowFile( int nSet )
	{
		mNowFile = nSet;
	}
	//件数から割合を計算セット
	public void SetLoadPercent()
	{
		// A zero or negative maximum shows 0 instead of dividing by it.
		if( mMaxFile > 0 )
		{
			if( mNowFile == mMaxFile )
			{
				mGauge.SetScaleVal( 1.0f );
				mPercent.SetVal( 1.0f );
			}else{
				float rate = mNowFile/(float)mMaxFile;
				mGauge.SetScaleVal( rate );
				mPercent.SetVal( rate );
			}
		}else{
			mGauge.SetScaleVal( 0.0f );
			mPercent.SetVal( 0.0f );
		}
	}

	//演出から呼び出す
	public void SetLoadPercentEffect( bool bFinish = true )
	{
		if( mMaxFile > 0 )
		{
			if( mNowFile == mMaxFile )
			{
				if( bFinish )
				{
					mGauge.SetScaleVal( 1.0f );
					mPercent.SetVal( 1.0f );
				}else{
					// Holds at 99% until a call passes true.
					mGauge.SetScaleVal( 0.99f );
					mPercent.SetVal( 0.99f );
				}
			}else{
				float rate = mNowFile/(float)mMaxFile;
				float dif = (rate-mRateEffect);

				// Example: an actual rate of 0.5 against a displayed 0.3 gives dif 0.2, so the
				// display steps 0.01 per call; within 0.1 it steps 0.001.
				if( dif >= 0.1f )
					mRateEffect+=0.01f;
				else
					mRateEffect+=0.001f;

				//上限キープ
				if( mRateEffect > rate )	mRateEffect = rate;

				mGauge.SetScaleVal( mRateEffect );
				mPercent.SetVal( mRateEffect );
			}
		}else{
			mGauge.SetScaleVal( 0 );
			mPercent.SetVal( 0 );
		}
	}
}

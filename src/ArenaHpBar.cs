/*
 * Shows the summed HP of the player side and the enemy side as a gauge bar scaled on X, plus a
 * number and a name label for each side. SetPlayerMaxHp and SetEnemyMaxHp fill each gauge. Once
 * the battle manager's game-start flag is true, Update calls SetGage every frame, which redraws
 * only a side whose total has changed.
 */
using UnityEngine;

public class ArenaHpBar : MonoBehaviour {
	
	[SerializeField] UILabel				mPlayerNameLabel;

	[SerializeField] UILabel				mEnemyNameLabel;

	[SerializeField] GameObject				mPlayerGageObj;

	[SerializeField] GameObject				mEnemyGageObj;

	[SerializeField] AtlasNumber			mPlayerPoint;

	[SerializeField] AtlasNumber			mEnemyPoint;

	[SerializeField] BattleManager_Script	mBattleManager;

	/// <summary>
	/// The maximums are the divisors of the gauge ratio, so set them through SetPlayerMaxHp and
	/// SetEnemyMaxHp before the game-start flag turns on.
	/// </summary>
	int mPlayerMaxHp  = 0;

	int mEnemyMaxHp   = 0;

	int mPlayerNowHp  = 0;

	int mEnemyNowHp   = 0;

	float mPlayerGage = 1.0f;

	float mEnemyGage = 1.0f;

	public void SetPlayerName( string sName )
	{
		mPlayerNameLabel.text = sName;
	}


	public void SetEnemyName( string sName )
	{
		mEnemyNameLabel.text = sName;
	}


	public void SetPlayerMaxHp( int nHp )
	{
		// The current HP is reset to the new maximum too, so the next SetGage redraws only if the
		// live total differs from it.
		mPlayerMaxHp        = nHp;
		mPlayerNowHp        = mPlayerMaxHp;
		mPlayerPoint.m_Value = mPlayerMaxHp;
		mPlayerGage         = 1.0f;
		mPlayerGageObj.transform.localScale = new Vector3( mPlayerGage, 1.0f, 1.0f );
	}


	public void SetEnemyMaxHp( int nHp )
	{
		mEnemyMaxHp         = nHp;
		mEnemyNowHp         = mEnemyMaxHp;
		mEnemyPoint.m_Value = mEnemyMaxHp;
		mEnemyGage          = 1.0f;
		mEnemyGageObj.transform.localScale = new Vector3( mEnemyGage, 1.0f, 1.0f );
	}


	public void SetGage()
	{
		int nTotalPlayerHp = 0;
		int nTotalEnemyHp = 0;

		// Player units are read at the fixed indices 0 to 3, and enemies up to the manager's enemy
		// count; a unit with HP of zero or below adds nothing.
		for( int i = 0; i < 4; i++ )
		{
			if( mBattleManager.GetPlayerUnit( i ).GetHp() > 0 )
			{
				nTotalPlayerHp += mBattleManager.GetPlayerUnit( i ).GetHp();
			}
		}

		for( int i = 0; i < mBattleManager.GetEnemyCount(); i++ )
		{
			if( mBattleManager.GetEnemyUnit( i ).GetHp() > 0 )
			{
				nTotalEnemyHp += mBattleManager.GetEnemyUnit( i ).GetHp();
			}
		}
	
		if( nTotalPlayerHp != mPlayerNowHp )
		{
			mPlayerNowHp = nTotalPlayerHp;

			if( mPlayerNowHp > 0 )
			{
				// The gauge is the X scale of the bar; for example, 250 of 1000 HP gives 0.25.
				mPlayerGage = mPlayerNowHp / (float)mPlayerMaxHp;
			}
			else
			{
				mPlayerNowHp = 0;
				mPlayerGage  = 0.0f;
			}

			mPlayerGageObj.transform.localScale = new Vector3( mPlayerGage, 1.0f, 1.0f );
			mPlayerPoint.m_Value = mPlayerNowHp;
		}

		if( nTotalEnemyHp != mEnemyNowHp )
		{
			mEnemyNowHp = nTotalEnemyHp;
			if( mEnemyNowHp > 0 )
			{
				mEnemyGage = mEnemyNowHp / (float)mEnemyMaxHp;
			}
			else
			{
				mEnemyNowHp = 0;
				mEnemyGage  = 0.0f;
			}

			mEnemyGageObj.transform.localScale = new Vector3( mEnemyGage, 1.0f, 1.0f );
			mEnemyPoint.m_Value = mEnemyNowHp;
		}
	}


	// Update is called once per frame
	void Update () {
		if( mBattleManager.GetGameStartFlag() == true )
		{
			SetGage();
		}
	}
}

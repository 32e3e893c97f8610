using UnityEngine;

/// <summary>
/// The side banner shown when a clan battle, arena or tower battle starts (prefab
/// Prefabs/Battle/StartComment/StartComment, one copy per side). SetPlayerComment or
/// SetEnemyComment picks the side and hides it; SetStartComment shows it for DRAW_TIME seconds
/// of battle time.
/// </summary>
public class StartComment : MonoBehaviour
{
	private const float DRAW_TIME = 3.0f;

	public BattleManager_Script mBattleManager;
	public GameObject mPlayerObj;
	public GameObject mEnemyObj;

	private bool mDraw;
	private float mEndTime;

	public void SetPlayerComment()
	{
		mPlayerObj.SetActive( true );
		mEnemyObj.SetActive( false );
		gameObject.SetActive( false );
	}

	public void SetEnemyComment()
	{
		mPlayerObj.SetActive( false );
		mEnemyObj.SetActive( true );
		gameObject.SetActive( false );
	}

	public void SetStartComment()
	{
		gameObject.SetActive( true );
		mEndTime = mBattleManager.GetTimerManager().GetFloatTime() + DRAW_TIME;
		mDraw = true;
	}

	private void Update()
	{
		if( mDraw && mBattleManager.GetTimerManager().GetFloatTime() > mEndTime )
		{
			mDraw = false;
			gameObject.SetActive( false );
		}
	}
}

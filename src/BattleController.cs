/*
 * On Start, hands battle setup from the scene's BattleRoot object to the assigned
 * BattleManager_Script. It copies the six mode flags and runs SetBattleInitData. It then gives
 * BattleRoot this scene's camera and UI root, activates the game through SetGameActive, and
 * destroys its own GameObject.
 */
using UnityEngine;

public class BattleController : MonoBehaviour
{
	public	GameObject		mCamera;
	public	GameObject		mUIRoot;
	public	BattleManager_Script	mBattleManager;

	GameObject	mBattleRootObj;
	BattleRoot	mBattleRoot;
	
	void Start()
	{
		Resources.UnloadUnusedAssets();

		// GameObject.Find returns null when no active object named BattleRoot exists, and the
		// GetComponent call then throws.
		mBattleRootObj = GameObject.Find("BattleRoot");
		mBattleRoot = mBattleRootObj.GetComponent<BattleRoot>();

		mBattleManager.mBattleRoot = mBattleRoot;
		mBattleManager.SetGvGModeFlag(mBattleRoot.mGvGModeFlag);
		mBattleManager.SetSubjugationFlag(mBattleRoot.mSubjugationFlag);
		mBattleManager.SetMatchlessModeFlag(mBattleRoot.mMatchlessModeFlag);
		mBattleManager.SetArenaModeFlag(mBattleRoot.mArenaModeFlag);
		mBattleManager.SetTowerModeFlag(mBattleRoot.mTowerModeFlag);
		mBattleManager.SetGvgBossModeFlag(mBattleRoot.mGvgBossModeFlag);
		// All six mode flags are copied into the manager before this init call.
		mBattleManager.SetBattleInitData();
		
		mBattleRoot.mCamera = mCamera;
		mBattleRoot.mUIRoot = mUIRoot;

		// Camera and UI root are assigned before SetGameActive is called.
		mBattleRoot.SetGameActive();

		// BattleControllerを破棄
		Destroy(gameObject);
	}
}

/*
 * Calls the bundle manager's Release, unloads unused assets, then loads BattleData.NextSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleEndScene : MonoBehaviour
{
	void Start()
	{
		//所持アセットバンドルを開放
		Global.assetBundleManager.Release();
		
		// 未使用アセットの開放
		Resources.UnloadUnusedAssets();
		
		//勝敗画面シーンへ
		SceneManager.LoadScene(BattleData.NextSceneName);
		
	}

}

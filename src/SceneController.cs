/*
 * Keeps the AsyncOperation from the latest LoadSceneAsync so other code can change its activation
 * or check if it is done. Before any load, SetActivation does nothing and IsDone returns false.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public static class SceneController {
	static AsyncOperation Async = null;

	// シーンの非同期処理開始
	public static void LoadSceneAsync( string scene, bool activation = false ) {
		Async = SceneManager.LoadSceneAsync( scene );
		SetActivation( activation );
	}

	// シーンを有効にする
	public static void SetActivation( bool activation ) {
		if( Async == null ) {
			return;
		}
		Async.allowSceneActivation = activation;
	}
	
	// シーンの非同期処理が完了済みか
	public static bool IsDone() {
		if( Async == null ) {
			return false;
		}
		return Async.isDone;
	}
}

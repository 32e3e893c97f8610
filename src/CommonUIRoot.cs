/*
 * Keeps one persistent UI root across scene loads and sets its fade, front, loading, error and
 * tap-effect objects for each scene. The first instance to wake becomes the static Instance and
 * survives scene loading. Each frame, Update compares the active scene name with the last one seen
 * and acts only when it changes: it moves the root and switches the five objects for that scene.
 * The write-only is* properties let other code toggle a single object between scene changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//
// UIROOTへのアクセサ
//
public class CommonUIRoot : MonoBehaviour
{
	//
	// シングルトン
	//
	public static CommonUIRoot Instance { get { return MyInstance; } }
	private static CommonUIRoot MyInstance = null;


	[SerializeField] private GameObject MyFadeObject;
	[SerializeField] private GameObject MyFrontObject;
	[SerializeField] private GameObject MyLoadingObject;
	[SerializeField] private GameObject MyErrorObject;
	[SerializeField] private GameObject MyTapEffect;

	public bool isFade { set { Global.SetActiveCompletion( MyFadeObject, value ); } }
	public bool isFront { set { Global.SetActiveCompletion( MyFrontObject, value ); } }
	public bool isLoading { set { Global.SetActiveCompletion( MyLoadingObject, value ); } }
	public bool isError { set { Global.SetActiveCompletion( MyErrorObject, value ); } }
	public bool isTap { set { Global.SetActiveCompletion( MyTapEffect, value ); } }


	//
	// WebViewオブジェクトを生成
	//
	public static GameObject CreateWebViewObject()
	{
		return (GameObject)Instantiate(Resources.Load("Prefabs/Frontmost/WebViewPopup"));
	}


	// 初期化
	private void Awake()
	{
		// Any later copy removes its own GameObject and returns before registering, so Instance
		// keeps pointing at the first one.
		if (MyInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		MyInstance = this;
		DontDestroyOnLoad (gameObject);
	}


	//
	// Update
	//
	private string MySceneName;
	private void Update()
	{
		// 変更がなければこんな処理は行わない
		if (MySceneName == SceneManager.GetActiveScene().name)
		{
			return;
		}
		// Because the name is stored here, the switch below runs once per scene change. Settings
		// made through the is* properties in between stay until the next change.
		MySceneName = SceneManager.GetActiveScene().name;


		// シーン別状態設定
		switch (MySceneName)
		{
			// Battle, Story, BattleEndScene and BattleLoad all move the root to the same far-off
			// position. Scenes not listed use a different position and turn every object on.
			case "Battle":
				transform.position = new Vector3( 0, 100000, 0 );
				Global.SetActiveCompletion( MyFadeObject, false );
				Global.SetActiveCompletion( MyFrontObject, false );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyErrorObject, false );
				Global.SetActiveCompletion( MyTapEffect, false );
				break;
			case "Story":
			case "BattleEndScene":
				transform.position = new Vector3( 0, 100000, 0 );
				Global.SetActiveCompletion( MyFadeObject, false );
				Global.SetActiveCompletion( MyFrontObject, true );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyErrorObject, true );
				Global.SetActiveCompletion( MyTapEffect, false );
				break;
			// バトルロード時はフェード表示する
			case "BattleLoad":
				transform.position = new Vector3( 0, 100000, 0 );
				Global.SetActiveCompletion( MyFadeObject, true );
				Global.SetActiveCompletion( MyFrontObject, true );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyErrorObject, true );
				Global.SetActiveCompletion( MyTapEffect, false );
				break;
			default:
				transform.position = new Vector3( -20000, 20000, 0 );
				Global.SetActiveCompletion( MyFadeObject, true );
				Global.SetActiveCompletion( MyFrontObject, true );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyErrorObject, true );
				Global.SetActiveCompletion( MyTapEffect, true );
				break;
		}
	}
}

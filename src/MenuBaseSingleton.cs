/*
 * Gives each MenuBase subclass T one shared instance held in a static field. GetInstance
 * instantiates a Resources prefab the first time it gets a path. Awake registers the first
 * component of type T and destroys the GameObjects of any later duplicates. OnDestroy clears the
 * field when the registered instance goes away.
 */
using UnityEngine;
using System;


public abstract class MenuBaseSingleton<T> : MenuBase where T : MenuBase
{
	//=============================================================================
	// メンバ
	//=============================================================================
	private static T _instance = null;


	//=============================================================================
	// メソッド
	//=============================================================================
	// シングルトンだかナニだか
	public static T hasInstance{
		get{
			return _instance;
		}
	}

	// ローカルのアドレスを求め、GameObjectを生成しインスタンスを取得する関数
	public static T GetInstance(string path = ""){
		// With an empty path nothing is created, and the current instance, possibly null, is
		// returned.
		if ( _instance == null && !String.IsNullOrEmpty(path) ){
			var obj = (GameObject)Instantiate(Resources.Load(path));
			if (obj == null) {
				return null;
			}
			var singleton = obj.GetComponent<T>();
			if ( singleton == null){
				return null;
			}
			_instance = singleton;
		}

		return _instance;
	}

	// 起動時の初期化
	protected virtual void Awake(){
		// 現在のインスタンスがどのファイルのものか分からないので
		// どちらかもしくは両方のAwakeに設置してください。
		if (_instance != null) {
			if( _instance != this ){
				Destroy(gameObject);
			}
			return;
		}

		_instance = gameObject.GetComponent<T>();
	}

	// オブジェクトが破棄される時
	protected virtual void _OnDestroy(){
	}

	// メニューの終了時
	private void OnDestroy()
	{
		Debug.Log("Singleton OnDestory: " + gameObject.name);

		_OnDestroy();

		// Only the registered instance clears the field, so destroying a duplicate in Awake leaves
		// the original registered.
		if( _instance == this ){
			_instance = null;
		}
	}
}

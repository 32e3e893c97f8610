/*
 * Once Init(true) turns it on, calls an inspector-chosen EventDelegate each time callInterval
 * seconds of wall-clock time pass since the last call or Init. Calling Init again restarts the
 * interval.
 */
using System;
using UnityEngine;

public class TimeFunctionCall : MonoBehaviour
{
	//インスペクタでメソッドを選択
	[SerializeField] EventDelegate callFunction;
	//インスペクタで呼び出し時間を設定
	[SerializeField] double callInterval;
	// 計測時間初期化
	DateTime BeforeTime;
	// true:有効
	bool bActive;

	// 時刻を更新
	public void _UpdateBeforeTime()
	{
		BeforeTime = DateTime.Now;
	}

	void Awake() {
		bActive = false;
	}

	public void Init( bool act ) {
		_UpdateBeforeTime();
		bActive = act;
	}

	void Update()
	{
		if( ! bActive ) {
			return;
		}
		// The check uses DateTime.Now, so time scale and paused frames do not slow it.
		if ((DateTime.Now - BeforeTime).TotalSeconds >= callInterval)
		{
			//時間が指定の間隔を越えていたら呼ぶ関数を呼ぶ関数を指定したオブジェクト
			callFunction.Execute();
			//時刻を更新
			_UpdateBeforeTime();
		}
	}
}

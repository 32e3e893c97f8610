/*
 * From 3 seconds after Start, calls Global.GarbageCollection(true, true) every 3 seconds of real
 * time.
 */
using UnityEngine;

public class EmptyRoot : MonoBehaviour
{
	float MyCleanTime;

	void Start() {
		MyCleanTime = Time.realtimeSinceStartup + 3f;
	}

	void Update() {
		if( MyCleanTime <= Time.realtimeSinceStartup ) {
			MyCleanTime = Time.realtimeSinceStartup + 3f;
			// 不要なアセットバンドルを破棄
			Global.GarbageCollection( true, true );
		}
	}
}

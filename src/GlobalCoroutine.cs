/*
 * Runs an IEnumerator on a new GameObject that destroys itself afterwards, so callers need no
 * MonoBehaviour of their own.
 */
using UnityEngine; 
using System.Collections;

public class GlobalCoroutine : MonoBehaviour {
	
	public static void GoCoroutine(IEnumerator coroutine) { 
		GameObject _gameObject = new GameObject(); 
		_gameObject.name = "GlobalCoroutine"; 
		GlobalCoroutine tmpCoroutine = _gameObject.AddComponent<GlobalCoroutine>(); 
		if (tmpCoroutine != null) {
			tmpCoroutine.StartCoroutine (tmpCoroutine.DoCoroutine (coroutine));
		}
	} 
	
	private IEnumerator DoCoroutine(IEnumerator src) { 
		// Advances the source once per frame; values it yields, such as WaitForSeconds, are not
		// awaited and count as a single frame.
		while (src.MoveNext()) { 
			yield return null; 
		} 
		
		//コルーチン完了後、自インスタンスを削除します 
		Destroy (this.gameObject); 
	} 
}

using UnityEngine;

public static class GameObjectExtensions {

	public static T SafeGetComponent<T>(this GameObject gameObject) where T : Component {
		var inst = gameObject.GetComponent<T>() ;
		// Unity's overloaded equality treats destroyed components and placeholder null objects
		// as null as well.
		if (inst == null) {
			inst = gameObject.AddComponent<T>() ;
		}
		return inst ;
	}
	/// <summary>
	/// Returns the existing component of the given type, or adds and returns a new one.
	/// </summary>
	public static Component SafeGetComponent(this GameObject gameObject, System.Type type) {
		var inst = gameObject.GetComponent(type) ;
		if (inst == null) {
			inst = gameObject.AddComponent(type) ;
		}
		return inst ;
	}

}

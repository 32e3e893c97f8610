/*
 * Removes its own GameObject as soon as Awake runs.
 */
using UnityEngine;

public class DevelopObject : MonoBehaviour {

	void Awake()
	{
		Destroy(gameObject);
	}
}

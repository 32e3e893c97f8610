/*
 * Destroys its object once its particle system's duration has elapsed.
 */
using UnityEngine;

public class AutoDestructParticleSystem : MonoBehaviour
{
	private void Start()
	{
		Object.Destroy(base.gameObject, base.GetComponent<ParticleSystem>().duration);
	}
}

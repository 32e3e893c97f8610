/*
 * Destroys its own GameObject once the attached ParticleSystem is no longer alive.
 */
using UnityEngine;

public class AutoDestructActiveParticle : MonoBehaviour {

	private void LateUpdate() {
		if (!GetComponent<ParticleSystem>().IsAlive()) {
			Destroy(gameObject);
		}
	}
}

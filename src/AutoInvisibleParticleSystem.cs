/*
 * Deactivates, rather than destroys, its GameObject once the ParticleSystem is no longer alive.
 */
using UnityEngine;

public class AutoInvisibleParticleSystem : MonoBehaviour {

	private void LateUpdate() {
		if (!GetComponent<ParticleSystem>().IsAlive()) {
			gameObject.SetActive(false);
		}
	}
}

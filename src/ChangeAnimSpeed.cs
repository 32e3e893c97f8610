/*
 * Applies one speed multiplier to every listed Animator and, through each particle system's main
 * module, to its simulation speed. 1 keeps normal speed and 0 freezes them.
 */
using UnityEngine;

public class ChangeAnimSpeed : MonoBehaviour {
	
	[SerializeField]
	private Animator[] m_Animator;	
	[SerializeField]
	private ParticleSystem[] m_Particle;

	public void SetAnimSpeed ( float fRate ) {

		int nAnimSize = m_Animator.Length;
		for ( int i = 0; i < nAnimSize; i++ ) {
			m_Animator[i].speed = fRate;
		}

		nAnimSize = m_Particle.Length;
		for ( int i = 0; i < nAnimSize; i++ ) {
			ParticleSystem.MainModule main = m_Particle[i].main;
			main.simulationSpeed = fRate;
		}
	}

}

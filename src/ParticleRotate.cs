using UnityEngine;

/// <summary>
/// Offsets the particle system's start rotation by the parent's local z rotation. It is recomputed
/// in Start, in ParticleStart and in every FixedUpdate, but only while a parent transform has been
/// set through SetParentTransform.
/// </summary>
public class ParticleRotate : MonoBehaviour {

	Transform mParentTransform;
	float mParticleStartRotation;


	void Awake () {
		// Cached once, so every recomputation subtracts from the original start rotation instead
		// of accumulating.
		mParticleStartRotation = this.GetComponent<ParticleSystem>().startRotation;
	}
	
	public void SetParentTransform( Transform set ){
		mParentTransform = set;
	}

	public void ParticleStart () {
		if( mParentTransform ){
			// startRotation is in radians, so the eulerAngles.z degrees are converted: a base of 0
			// with the parent at 90 degrees gives about -1.571.
			float set = mParticleStartRotation - ( mParentTransform.localRotation.eulerAngles.z * Mathf.Deg2Rad );
			this.GetComponent<ParticleSystem>().startRotation = set;
		}
	}

	public void ParticleClear () {
		this.GetComponent<ParticleSystem>().Stop();
		this.GetComponent<ParticleSystem>().Clear();
	}
	
	public void Start () {
		if( mParentTransform ){
			float set = mParticleStartRotation - ( mParentTransform.localRotation.eulerAngles.z * Mathf.Deg2Rad );
			this.GetComponent<ParticleSystem>().startRotation = set;
		}
	}
	
	public void FixedUpdate () {
		if( mParentTransform ){
			float set = mParticleStartRotation - ( mParentTransform.localRotation.eulerAngles.z * Mathf.Deg2Rad );
			this.GetComponent<ParticleSystem>().startRotation = set;
		}
	}
}

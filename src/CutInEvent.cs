using UnityEngine;

/// <summary>
/// Flag store for a cut-in sequence. Setters record that the animation ended, a fade value arrived,
/// the skill started or the effect is on, and getters report these without clearing them. The flags
/// persist until AllReset restores the state Awake sets, so one instance can be reused across
/// cut-ins.
/// </summary>
public class CutInEvent : MonoBehaviour {
	
	private float mFadeAlpha;
	private bool mFadeFlag;
	private bool mAnimEndFlag;
	private bool mSkillStartFlag;
	private bool mEffectFlag;
	
	void Awake () {
		mFadeAlpha = 0.0f;
		mFadeFlag = false;
		mAnimEndFlag = false;
		mSkillStartFlag = false;
		mEffectFlag = false;
	}
	
	public void AllReset () {
		mFadeAlpha = 0.0f;
		mFadeFlag = false;
		mAnimEndFlag = false;
		mSkillStartFlag = false;
		mEffectFlag = false;
	}

	public void SetAnimEnd (){
		mAnimEndFlag = true;
	}

	public void SetFade ( float fVal ) {
		mFadeFlag = true;
		mFadeAlpha = fVal;
	}

	public void SetSkillStart () {
		mSkillStartFlag = true;
	}

	public void OnEffect () {
		mEffectFlag = true;
	}

	public void OffEffect () {
		mEffectFlag = false;
	}

	public bool GetAnimEnd() {
		return mAnimEndFlag;
	}

	public bool GetFade() {
		return mFadeFlag;
	}

	/// <summary>
	/// Stays 0 until SetFade is called, so it is meaningful only once GetFade is true.
	/// </summary>
	public float GetFadeAlpha() {
		return mFadeAlpha;
	}

	public bool GetSkillStart() {
		return mSkillStartFlag;
	}

	public bool GetEffect() {
		return mEffectFlag;
	}
}

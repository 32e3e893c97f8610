/*
 * On button release, plays the skill attack animation on Anim and shows SkillObj; DebugSkillView
 * fills both fields.
 */
using UnityEngine;

public class DebugSkillPlay : MonoBehaviour {
	public UnitBaseAnim Anim;
	public GameObject SkillObj;

	void OnPress(bool pressed){
		if( !pressed ){
			Anim.PlayAnim(eANIMATION_STATE.eSTATE_SKILL_ATK, new Vector2(1.0f, 0.0f));
			SkillObj.SetActive(true);
		}
	}
}

/*
 * After each frame's updates, hides this object's renderer while the battle manager's skill flag
 * is set and shows it otherwise, writing enabled only when it differs.
 */
using UnityEngine;

public class Goal : MonoBehaviour {

	public BattleManager_Script mBattleManager;

	//!< LateUpdate
    private void LateUpdate ()
	{
		if( mBattleManager.GetGameSkillFlag() ) {
			if( gameObject.GetComponent<Renderer>().enabled == true ) {
				gameObject.GetComponent<Renderer>().enabled = false;
			}
		} else {
			if( gameObject.GetComponent<Renderer>().enabled == false ) {
				gameObject.GetComponent<Renderer>().enabled = true;
			}
		}
	}
}

/*
 * Activates only the job object whose index equals the army type's value and hides the rest.
 */
using UnityEngine;

public class CardSkillMax : MonoBehaviour {

	public GameObject[] mJobObj;

	public void SetArmyType(eARMY_TYPE eType){
		
		// A value outside the array's range hides every entry.
		int eSelect = (int)eType;
		
		for( int i = 0; i < this.mJobObj.Length; ++i ){
			
			if( i != eSelect ) mJobObj[i].SetActive( false );
			
			else mJobObj[i].SetActive( true );
		}
	}

	public void SetActive(bool bSet)
	{
		this.gameObject.SetActive(bSet);
	}

	public bool IsActive()
	{
		return this.gameObject.activeSelf;
	}
}

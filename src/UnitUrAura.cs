/*
 * Each LateUpdate, while draw_aura is false, deactivates every aura object; setting the flag back
 * to true reactivates none of them.
 */
using UnityEngine;

/// <summary>
/// ユニットをタッチしたときの演出
/// </summary>
public class UnitUrAura : MonoBehaviour
{
	public GameObject [] aura_obj;
	
	[HideInInspector]
	public bool draw_aura = true;

	void LateUpdate()
	{
		if( draw_aura == false && aura_obj != null ){
			for( int i = 0; i < aura_obj.Length; i ++ ){
				aura_obj[i].SetActive( false );
			}
		}
	}
}

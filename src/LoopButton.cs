/*
 * Toggle button that, while on, restarts every found unit's animation when it ends. Start checks
 * each index from 0 to 9998 for an object named Unit plus the padded index, and failing that Enemy
 * plus the index, storing at most one per index. AnimFlag marks the filled entries so Update skips
 * the rest.
 */
using UnityEngine;

public class LoopButton : MonoBehaviour {
	private bool Loop;
	private GameObject Unit;
	private UnitBaseAnim[] Anim;
	private bool[] AnimFlag;
	// Use this for initialization
	void Start () {
		Loop = false;
		Anim = new UnitBaseAnim[9999];
		AnimFlag = new bool[9999];
		for( int i=0; i<9999; i++ ){
			AnimFlag[i] = false;
			string Name = "Unit";
			Name += i.ToString("0000");
			Unit = GameObject.Find( Name );
			if( Unit ){
				AnimFlag[i] = true;
				Anim[i] = Unit.GetComponent<UnitBaseAnim>();
			}
			if( !Unit ){
				Name = "Enemy";
				Name += i.ToString("0000");
				Unit = GameObject.Find( Name );
				if( Unit ){
					AnimFlag[i] = true;
					Anim[i] = Unit.GetComponent<UnitBaseAnim>();
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( Loop ){
			for( int i=0; i<9999; i++ ){
				if( AnimFlag[i] && Anim[i].IsAnimEnd() ){
					Anim[i].ChangeAnim( Anim[i].GetAnimHashName(), 0.0f );
				}
			}
		}
	}

	void OnPress(bool isDown){
		if( isDown ){
			if( Loop ){
				Loop = false;
			}
			else{
				Loop = true;
			}
		}
	}
}

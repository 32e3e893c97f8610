/*
 * Toggle button that, while on, restarts the first boss's current animation whenever it ends, so
 * it plays in a loop. OnPress flips the flag on the press-down event only.
 */
using UnityEngine;

public class BossLoopButton : MonoBehaviour {
	private bool Loop;
	private GameObject Unit;
	private BossBaseAnim Anim;

	// Use this for initialization
	void Start () {
		Loop = false;
		for( int i=0; i<50; i++ ){
			string Name = "Boss";
			Name += i.ToString("0000");
			Unit = GameObject.Find( Name );
			if( Unit ){
				Anim = Unit.GetComponent<BossBaseAnim>();
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( Loop && Anim.IsAnimEnd() ){
			Anim.ChangeAnim( Anim.GetAnimHashName(), 0.0f );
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

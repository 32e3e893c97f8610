/*
 * Moves this object as a boss projectile. Start finds the first object named Boss0000 to Boss0049
 * and parks this object at x and z 100 at that boss's height, and Update then waits for a nonzero
 * animation event value from the boss. That value sets the launch offset from the boss, and from
 * then on Update moves the object each frame along mDir by Speed times 0.01.
 */
using UnityEngine;

public class BossBulletPosCheck : MonoBehaviour {
	private GameObject	Unit;
	private BossBaseAnim	Anim;
	public Vector3	mDir;
	private Vector3	mPos;
	public float	Speed;
	public bool		Shot;
	private const int ANIM_EVENT_X_CHECK = 10000000;
	private const int ANIM_EVENT_Y_SET = 10000;
	private const int ANIM_EVENT_Y_CHECK = 1000;
	private const int ANIM_EVENT_X_VAL   = 10000;

	// Use this for initialization
	void Start () {
		for( int i=0; i<50; i++ ){
			string Name = "Boss";
			Name += i.ToString("0000");
			Unit = GameObject.Find( Name );
			if( Unit ){
				Anim = Unit.GetComponent<BossBaseAnim>();
				break;
			}
		}

		if( Unit ){
			mDir = new Vector3(0.0f, 1.0f, 0.0f);
			mPos = new Vector3();
			mPos = Unit.transform.localPosition;
			Speed = 0.0f;
			mPos.x = 100.0f;
			mPos.z = 100.0f;
			transform.localPosition = mPos;
			Shot = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( Unit ){
			if( Shot ){
				mPos += mDir * (Speed * 0.01f);
				transform.localPosition = mPos;
				if(Anim.GetEventAVal() != 0){
			
					mPos.x = 100.0f;
					mPos.z = 100.0f;
				}
			}else{
				if(Anim.GetEventAVal() != 0){
					int Event = Anim.GetEventAVal();
					mPos = Unit.transform.localPosition;
					float x = 0;
					float y = 0;

					// The event value is split into digit fields. For example, 20351250 gives
					// t_single 2 and xVal 35, negated to -35 because t_single exceeds 1, and
					// y_single 1, so yVal 250 stays positive. The offsets are then scaled by the
					// boss's local scale and by 0.01.
					int t_single = Event / ANIM_EVENT_X_CHECK;
					int t_rest = Event % ANIM_EVENT_X_VAL;
					int y_single = t_rest / ANIM_EVENT_Y_CHECK;
					int xVal = (Event%ANIM_EVENT_X_CHECK) / ANIM_EVENT_X_VAL;
					int yVal = t_rest % ANIM_EVENT_Y_CHECK;
					Debug.Log(y_single);
					if(t_single > 1){
						xVal *= -1;
					}
					if(y_single > 1){
						yVal *= -1;
					}
					x = xVal;
					y = yVal;



					x *= Unit.transform.localScale.x;
					y *= Unit.transform.localScale.y;
					mPos.x += x * 0.01f;
					mPos.y += y * 0.01f;
					transform.localPosition = mPos;
					
					transform.localScale = new Vector3( 0.05f * Unit.transform.localScale.x, 0.05f * Unit.transform.localScale.y, 0.1f );
					Shot = true;
				}
			}
		}

	}
}

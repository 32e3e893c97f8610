/*
 * Places an arrow marker at the end of a start-to-end drag and keeps turning it. Awake tilts it 60
 * degrees about x. Each SetStartEnd call moves it to the end point and turns it one more step
 * about z.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	// 角度
	const float ARROW_ROT_X = 60f;
	// 回転スピード
	const float ARROW_ROTATE_SPEED = 5.5f;
	// 向いている方向
	Vector3 mRotate;
	// 比べるベクトル
	Vector2 mUpVec = new Vector2( 0, 1 );

	// オブジェクトが生成されたとき
	void Awake () {
		mRotate = new Vector3();
		mRotate.x = ARROW_ROT_X;

		this.transform.localEulerAngles = mRotate;
	}

	//! 開始ポイントと終了ポイントを指定することで、矢印をその間に移動させる。
	public void SetStartEnd(Vector2 vStart, Vector2 vEnd)
	{
		Vector2 set_par;
		set_par = new Vector2( vEnd.x - vStart.x, vEnd.y - vStart.y ); 

		// Vector2.Angle gives an unsigned 0 to 180 angle, so the sign comes from x. For example,
		// start (0,0) and end (1,1) give 45, which becomes a z of -45.
		float angle = Vector2.Angle( mUpVec, set_par );
		if ( set_par.x < 0 )
		{
			this.transform.localEulerAngles = new Vector3( 0, 0, angle );
		}
		else
		{
			this.transform.localEulerAngles = new Vector3( 0, 0, -angle );
		}

		// Each call adds 5.5 degrees of spin about z, and the 60-degree x tilt set in Awake stays
		// in place.
		mRotate.z += ARROW_ROTATE_SPEED;

		// Moves the arrow to the end point and keeps its current z depth.
		transform.localPosition = new Vector3(vEnd.x, vEnd.y, transform.localPosition.z);
		this.transform.localEulerAngles = mRotate;
	}
	

	//! 表示・非表示
	public void SetActive( bool set )
	{
		gameObject.SetActive( set );
	}
}

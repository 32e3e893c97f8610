/*
 * Moves a bullet driven by the Event A values of the first Unit or Enemy object found. Start parks
 * the bullet at x and z 100. While Shot is false, Update waits for a nonzero value, decodes it
 * into an offset from the unit, places the bullet there and sets Shot. While Shot is true, the
 * bullet moves along mDir each frame.
 */
using UnityEngine;

///////////////////////////////////////////////////
// バレットクラス.
///////////////////////////////////////////////////
public class BulletPosCheck : MonoBehaviour {
	// オブジェクト変数
	private GameObject Unit;					//ユニットオブジェクト
	private UnitBaseAnim Anim;					//アニメクラス
	public Vector3 mDir;								//座標の向き
	Vector3 mPos;								//座標
	public float Speed;							//移動速度
	public bool Shot;							//弾発射フラグ

	//アニメイベント
	private const int ANIM_EVENT_X_CHECK = 10000000;
	private const int ANIM_EVENT_Y_SET	= 10000;			//XYの値当て分ける
	private const int ANIM_EVENT_Y_CHECK = 1000;
	private const int ANIM_EVENT_X_VAL = 10000;

	//==============================
	// 「非公開」関数群.
	//==============================

	void Start () {
		for (int i = 0; i < 9999; i++)
		{
			string unitName = "Unit";
			unitName += i.ToString("0000");
			Unit = GameObject.Find(unitName);					//ユニットを取得
			if (Unit)
			{
				Anim = Unit.GetComponent(typeof(UnitBaseAnim)) as UnitBaseAnim;
				break;
			}

			if (!Unit)
			{
				string enemyName = "Enemy";
				enemyName += i.ToString("0000");
				Unit = GameObject.Find(enemyName);					//敵ユニットを取得
				if (Unit)
				{
					Anim = Unit.GetComponent(typeof(UnitBaseAnim)) as UnitBaseAnim;
					break;
				}
			}
		}

		mDir = new Vector3(0,1.0f,0);						//初期は上へ向ける
		mPos = new Vector3();
		mPos = Unit.transform.localPosition;					//ユニットの位置と同じにする
		Speed = 0;											//速度は0
		mPos.x = 100;										//初期位置は画面外
		mPos.z = 100;
		transform.localPosition = mPos;
		Shot = false;										//発射しない
	}
	
	void Update () {
		if(Shot)
		{
			// The step is Speed times 0.01 per frame, with no frame-time factor. Speed is 0 after
			// Start, so the bullet stays put until something sets it.
			mPos += mDir * (Speed * 0.01f);						//移動する
			transform.localPosition = mPos;

			//アニメイベントの値が入った時
			if (Anim.GetEventAVal() != 0)
			{
				// A nonzero value during flight moves the bullet off screen. The new position is
				// applied by the next frame's assignment.
				mPos.x = 100;			//画面外へ出す
				mPos.z = 100;
			}
		}
		else
		{
			//アニメイベントの値が入った時
			if (Anim.GetEventAVal() != 0)
			{
				// Worked example with a = 10502200: ex = 1, xVal = 50, remX = 2200, ey = 2, so
				// remY = 200 becomes -200. The offset is (50, -200) before scaling. A value of ex
				// or ey above 1 negates the matching axis.
				int a = Anim.GetEventAVal();

				mPos = Unit.transform.localPosition;						//ユニットの位置からスタートとする

				float x = 0;
				float y = 0;

				int ex = a/ANIM_EVENT_X_CHECK;
				int remX = a%ANIM_EVENT_Y_SET;

				int ey = remX/ANIM_EVENT_Y_CHECK;
				int xVal = a%ANIM_EVENT_X_CHECK/ANIM_EVENT_X_VAL;
				int remY = remX%ANIM_EVENT_Y_CHECK;

				Debug.Log( ey );

				if( ex > 1 ) {
					xVal *= -1;
				}
				if( ey > 1 ) {
					remY *= -1;
				}

				x = xVal;
				y = remY;

				x *= Unit.transform.localScale.x;
				y *= Unit.transform.localScale.y;

				mPos.x += x;
				mPos.y += y;
				transform.localPosition = mPos;

				transform.localScale = new Vector3(10,10,1);		//サイズ初期化
				Shot = true;										//発射へ
			}
		}

	}
}

/*
 * Awake finds the first existing object named Unit0000 upward and keeps its AnimCamera child; each
 * LateUpdate copies that child's local position here, pushed 1000 back on z.
 */
using UnityEngine;

public class SkillCamera : MonoBehaviour {

	Transform mCameraTrans;
	// Use this for initialization
	void Awake () {
		for ( int i = 0 ; i < 9999 ; i++ )
		{
			string objName = "Unit";
			objName += i.ToString("0000");
			GameObject obj = GameObject.Find( objName );
			if( obj )
			{
				mCameraTrans = obj.transform.FindChild("AnimCamera");
				break;
			}
		}
	}

	// Update is called once per frame
	void LateUpdate () {

		if( mCameraTrans )
		{
			Vector3 pos = mCameraTrans.localPosition;
			pos.z -= 1000;
			transform.localPosition = pos;
		}

	}

}

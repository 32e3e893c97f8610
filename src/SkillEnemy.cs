using UnityEngine;

public class SkillEnemy : MonoBehaviour {

	Transform mEnemyTrans;
	// Use this for initialization
	void Awake () {
		// This scans Unit0000 onward and uses the EnemyTrans of the first unit found.
		for ( int i = 0 ; i < 9999 ; i++ )
		{
			string objName = "Unit";
			objName += i.ToString("0000");
			GameObject obj = GameObject.Find( objName );
			if( obj )
			{
				mEnemyTrans = obj.transform.FindChild("EnemyTrans");
				break;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if( mEnemyTrans )
		{
			// Only the local position is copied, so both transforms need matching parent spaces
			// for the marker to line up.
			transform.localPosition = mEnemyTrans.localPosition;
		}
	}

}

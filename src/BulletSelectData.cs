/*
 * Component whose only member is a private int array, mBulletID.
 */
using UnityEngine;

public class BulletSelectData : MonoBehaviour 
{		
	int[] mBulletID;										
}

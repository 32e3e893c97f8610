/*
 * Static wrappers over Unity touch input that pick touches by index. They return false, zero or a
 * zero vector when fewer touches exist than the index asks for. The constructor holds no state,
 * and every member is static.
 */
using UnityEngine;

public class BattleInput {

	public BattleInput(){}
	//! 触った瞬間か？
	public static bool GetTouchDown( int no )
	{
		// Input.GetTouch fails for an index at or above touchCount, so each accessor checks the
		// count first.
		if ( Input.touchCount > no)
		{
			return (Input.GetTouch(no).phase == TouchPhase.Began) ? true : false;
		}
		return false;
	}
	
	//! 離した瞬間か？
	public static bool GetTouchUp( int no )
	{
		if ( Input.touchCount > no)
		{
			return (Input.GetTouch(no).phase == TouchPhase.Ended) ? true : false;
		}
		return false;
	}
	
	//! 触っているか？
	public static bool GetTouch( int no )
	{
		// True for any phase, so it includes the frames where a touch begins and ends.
		if ( Input.touchCount > no)
		{
			return true;
		}
		return false;
	}
	
	//! タッチの位置を返す.X
	public static float GetPositionX( int no = 0 )
	{
		if ( Input.touchCount > no)
		{
			return Input.GetTouch( no ).position.x;
		}
		return 0;
	}
	
	//! タッチの位置を返す.Y
	public static float GetPositionY( int no = 0 )
	{
		if ( Input.touchCount > no)
		{
			return Input.GetTouch( no ).position.y;
		}
		return 0;
	}

	//! タッチの位置を返す.Vector3
	public static Vector3 GetPosition( int no = 0 )
	{
		if ( Input.touchCount > no)
		{
			// The Vector2 position widens to a Vector3 with z set to 0.
			return Input.GetTouch( no ).position;
		}
		return new Vector3(0,0,0);
	}
	
	//! 画面に触れている数を返す.
	public static int GetTouchCount()
	{
		return Input.touchCount;
	}
	
}

/*
 * Turns a limit's seconds count into a local-clock deadline when it is set, then compares that
 * deadline with the current time to report the time left and whether the limit has passed.
 */
using UnityEngine;
using LitJson.CalreTo;
using System;

public class UserLimitData {
	public UserLimitContainer userLimit;
	public DateTime dataLimitTime;

	public UserLimitData() {

	}

	public void SetUserLimitContainer( UserLimitContainer user_limit )
	{
		userLimit = user_limit;
		dataLimitTime = System.DateTime.Now;
		dataLimitTime = dataLimitTime.AddSeconds( userLimit.limit_time );
	}

	public void SetUserLimitContainer( int limit_id, long limit_second )
	{
		userLimit = new UserLimitContainer();
		userLimit.limit_id = limit_id;
		userLimit.limit_time = limit_second;
		dataLimitTime = System.DateTime.Now;
		dataLimitTime = dataLimitTime.AddSeconds( userLimit.limit_time );
	}

	public TimeSpan GetElapsedTime()
	{
		DateTime now_time = System.DateTime.Now;
		// This is the time left, not the time elapsed: it is positive before the deadline and
		// negative after it.
		return dataLimitTime - now_time;
	}

	public bool IsLimitOver()
	{
		return GetElapsedTime().Ticks < 0;
	}
}

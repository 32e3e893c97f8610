/*
 * Turns an elapsed time into a short Japanese "ago" string using the largest nonzero unit among
 * days, hours and minutes. GetLastLoginTime measures from a given DateTime to now, and GetLastTime
 * takes a millisecond count.
 */
using System;

public class SummonUtil
{
	//!< 最終ログインからの経過時間の文字列生成
    public static string GetLastLoginTime ( DateTime last_time )
    {
	    DateTime now_time = DateTime.Now;
	    System.TimeSpan sa = now_time - last_time;
	    
	    bool bFirst = false;
	    int nTime = 0;
	    
		string str = null;

	    // Days are capped at 99, so a span of 150 days gives 99日前.
	    if ( sa.Days > 0 ) {
		    bFirst = true;
		    nTime = sa.Days;
			if( nTime > 99 ) { nTime = 99; }
		    str = nTime.ToString() + "日前";
		}

	    if (!bFirst && (sa.Hours > 0)) {
		    bFirst = true;
		    nTime = sa.Hours;
		    str = nTime.ToString() + "時間前";
		}

	    if (!bFirst && (sa.Minutes > 0)) {
		    bFirst = true;
		    nTime = sa.Minutes;
		    str = nTime.ToString() + "分前";
		}
		
		// Under one minute, or a last time in the future, nTime is still 0 and the result is 0分前.
		if ( ! bFirst ) {
		    str = nTime.ToString() + "分前";
		}
		
		return str;
	}

	//!< 最終ログインからの経過時間の文字列生成
    public static string GetLastTime ( long last_time_mill_second )
    {
		// The sign is dropped, so -5400000 and 5400000 give the same text: times 10000 is ticks, 1
		// h 30 min, and the result is 1時間前.
		if( last_time_mill_second < 0 ) {
			last_time_mill_second = -last_time_mill_second;
		}
		
		long last_time_ticks = last_time_mill_second * 10000;
		
	    TimeSpan sa = new TimeSpan(last_time_ticks);
	    bool bFirst = false;
		int nTime = 0;
		
		string str = null;

	    if ( sa.Days > 0 ) {
		    bFirst = true;
		    nTime = sa.Days;
			if( nTime > 99 ) { nTime = 99; }
		    str = nTime.ToString() + "日前";
		}

	    if (!bFirst && (sa.Hours > 0)) {
		    bFirst = true;
		    nTime = sa.Hours;
		    str = nTime.ToString() + "時間前";
		}

	    if (!bFirst && (sa.Minutes > 0)) {
		    bFirst = true;
		    nTime = sa.Minutes;
		    str = nTime.ToString() + "分前";
		}
		
		if ( ! bFirst ) {
		    str = nTime.ToString() + "分前";
		}
		
		return str;
	}
}

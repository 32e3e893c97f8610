using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications of the device (stamina recovered, free gacha, come-back reminders). Global
/// schedules one with a title, a text and a delay in seconds, keeps the returned id in
/// PlayerPrefs and cancels it by that id. Stands in for the platform's notification service:
/// the pending notifications are kept here, by id, until they are cancelled.
/// </summary>
public static class NativePluginLocalNotification
{
	private struct Notification
	{
		public string title;
		public string message;
		public System.DateTime fireTime;
	}

	private static readonly Dictionary<int, Notification> mPending = new Dictionary<int, Notification>();
	private static int mNextID = 1;

	public static int Schedule( string title, string message, int seconds )
	{
		int id = mNextID++;
		mPending[id] = new Notification { title = title, message = message, fireTime = System.DateTime.Now.AddSeconds( seconds ) };
		Debug.Log( "LocalNotification " + id + " at " + mPending[id].fireTime + ": " + title + " / " + message );
		return id;
	}

	public static void Cancel( int id )
	{
		mPending.Remove( id );
	}
}

/*
 * Holds one dispatch slot's state, its duration split into hours, minutes and seconds, area, deck,
 * icon name and start time. Callers compare startTime with server time as tick counts, and only
 * the area ID is fixed after construction.
 */
using System;

public class DispatchInfo
{
	public enum STATE
	{
		READY = 0,
		NOW,
		END,
		LOCK,
		WAIT
	}
	
	public STATE eState{get;set;}
	public int nHours{get;set;}
	public int nMinuts{get;set;}
	public int nSeconds{get;set;}
	public int nAreaID {get; private set;}
	public int nDeck{get;set;}
	public string strTexPath{get;set;}
	public TimeSpan startTime{get;set;}
	
	public const int nLeader = 0;
	
	public DispatchInfo(STATE _eState, int _nHours, int _nMinuts, int _nSeconds, int _nAreaID, string _strTexPath, int _nDeck, TimeSpan _startTime)
	{
		nHours = _nHours;
		nMinuts = _nMinuts;
		nSeconds = _nSeconds;
		nAreaID = _nAreaID;
		eState = _eState;
		strTexPath = _strTexPath;
		nDeck = _nDeck;
		startTime = _startTime;
	}
};

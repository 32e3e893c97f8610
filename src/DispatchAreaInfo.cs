/*
 * Read-only description of one dispatch area: id, lock flag, unlock text, name, reward and detail
 * text, icon bundle path, and cost and time for the short and long dispatches.
 */
using UnityEngine;

public class DispatchAreaInfo {

	/// <summary>
	/// Parameters alternate short cost, short time, long cost, long time, so callers must match
	/// them by position.
	/// </summary>
	public DispatchAreaInfo (int _id, int _lock, string _unlock, string _name, string _reward, string _detail, string _area, int _scost, int _stime, int _lcost, int _ltime)
	{
		AreaID = _id;
		Lock = _lock;
		Unlock = _unlock;
		AreaName = _name;
		RewardDetail = _reward;
		Detail = _detail;
		AreaIcon = _area;
		ShortCost = _scost;
		LongCost = _lcost;
		ShortTime = _stime;
		LongTime = _ltime;
	}

	public int AreaID
	{
		get;
		private set;
	}

	public int Lock
	{
		get;
		private set;
	}

	public string AreaName
	{
		get;
		private set;
	}

	public string Unlock
	{
		get;
		private set;
	}

	public string RewardDetail
	{
		get;
		private set;
	}

	public string Detail
	{
		get;
		private set;
	}

	public string AreaIcon
	{
		get;
		private set;
	}

	public int ShortCost
	{
		get;
		private set;
	}

	public int LongCost
	{
		get;
		private set;
	}

	public int ShortTime
	{
		get;
		private set;
	}

	public int LongTime
	{
		get;
		private set;
	}
}

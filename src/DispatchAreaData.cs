/*
 * Holds dispatch areas, copied from the given array into a new list, together with the initial
 * reward and detail text.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispatchAreaData {

	public DispatchAreaData(DispatchAreaInfo[] _info, string _reward, string _detail){
		AreaInfo = new List<DispatchAreaInfo>();
		AreaInfo.AddRange(_info);
		InitDetail = _detail;
		InitReward = _reward;
	}

	public List<DispatchAreaInfo> AreaInfo{
		get;
		private set;
	}

	public string InitReward{
		get;
		private set;
	}

	public string InitDetail{
		get;
		private set;
	}
}

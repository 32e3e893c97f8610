/*
 * Serializable event gacha settings: atlas and background paths, title and button labels, rare
 * entries with a path and detail text, and help data.
 */
using System;
using UnityEngine;


[Serializable] public class EventGachaContainer
{
	[Serializable] public class _RareInfos
	{
		public int ID;
		public string Path;			//D/TexAtlasからの相対パス
		public string Detail;
	}

	public int KeyID;
	public string AtlasPath;
	public string BGPath;
	public string TitleName;
	public string Button1Name;
	public string Button10Name;
	public _RareInfos[] RareInfos;
	public string HelpURL;
	public int HelpPage;
	public bool LimitShow;
}

/*
 * Serializable box gacha settings: key number, atlas and background paths, locked unit IDs, help
 * link and page, and a limit-display flag.
 */
using System;
using UnityEngine;


[Serializable]
public class BoxGachaContainer
{
	[Serializable]
	public class _LockID
	{
		public int UnitID;
	}

	public int KeyID;
	public string AtlasPath;
	public string BGPath;
	public _LockID[] LockID;
	public string HelpURL;
	public int HelpPage;
	public bool LimitShow;
}

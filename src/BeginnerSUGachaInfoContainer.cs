/*
 * Serializable settings record holding a key number and a help URL string.
 */
using System;
using UnityEngine;


[Serializable]
public class BeginnerSUGachaInfoContainer
{
	public int KeyID;
	public string HelpURL;
}

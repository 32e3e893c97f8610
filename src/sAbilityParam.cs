/*
 * One ability entry: its type, a probability, a use time and a wait time.
 */
using UnityEngine;

public struct sAbilityParam
{
	public eABILITY_TYPE mAbilityType;
	public int mProbability;
	public int mUseTime;
	public int mWaitTime;
}

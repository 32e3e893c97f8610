/*
 * Eight layout floats: body P and S pairs, then clip O and S pairs.
 */
using UnityEngine;

public struct sStoryTexParam
{
	public float mBodyPx;
	public float mBodyPy;

	public float mBodySx;

	public float mBodySy;
	

	public float mClipOx;

	public float mClipOy;

	public float mClipSx;

	public float mClipSy;
}

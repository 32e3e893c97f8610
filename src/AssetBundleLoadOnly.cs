/*
 * Runs the base loader's Awake and then sets MyLoadOnly to true.
 */
using UnityEngine;

public class AssetBundleLoadOnly : AssetBundleLoadBase
{
	protected override void Awake()
	{
		base.Awake();
		MyLoadOnly = true;
	}
}

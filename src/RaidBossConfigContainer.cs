/*
 * Holds raid boss asset paths, filled from JSON by RaidBossPop.
 */
using LitJson;
using UnityEngine;

public class RaidBossConfigContainer
{
	public string AssetPathAtlas;

	public string AssetPathBG;

	public string AssetPathPopMovie;

	public string AssetPathPopSE;

	public string AssetPathGachaButton;
}

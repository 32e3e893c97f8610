/*
 * Battle drops: sp, money and gj amounts, plus item and badge ids with their rarities.
 */
using UnityEngine;

public struct sBattleDropItemParam
{
	public int paramDropSp;
	public int paramDropMoney;
	public int paramDropGj;
	public int paramDropItemID;
	public int paramDropBadgeID;
	public int paramDropItemRarity;
	public int paramDropBadgeRarity;
}

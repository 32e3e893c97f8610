/*
 * Static store for screen metrics and experience tables shared by every scene, plus lookups for
 * card level experience and artifact badge slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// ゲームデータを保持するクラス
/// </summary>
public static class GameData
{
	public static float		MyScreenRateH;
	public static	Vector2	MyScreenSize;

	public static int GetCardExp( int lv )
	{
		// Levels start at 1, so level 1 reads index 0. A missing table or a level past its end
		// returns -1.
		int idx = lv - 1;
		if( MyCardExpTable != null && MyCardExpTable.Count > idx )
		{
			return MyCardExpTable[idx].total;
		}
		return -1;
	}

	public static List<DbResUserExpTable> MyUserExpTable;
	public static List<DbResCardExpTable> MyCardExpTable;

	public static int GetArtifactEquipLimit( short rarity, int awake )
	{
		return GetArtifactEquipLimit( (int)rarity, awake );
	}

	public static int GetArtifactEquipLimit( int rarity, int awake )
	{
		// The table is indexed [awake, rarity]: MAX_A is its row count and MAX_B its column count.
		int MAX_A = ServerConst.BADGE_EQUIP_MAX_TABLE.GetLength(0);
		int MAX_B = ServerConst.BADGE_EQUIP_MAX_TABLE.Length / MAX_A;
		if( rarity < 0 || rarity >= MAX_B ) { return 0; }
		if( awake < 0 ) { return 0; }
		// Awake values past the last row use that row. Out-of-range rarity or negative awake gives
		// 0 slots.
		return ServerConst.BADGE_EQUIP_MAX_TABLE[
			awake >= MAX_A ? MAX_A - 1 : awake,
			rarity ];
	}

	public static int GetArtifactEquipValue( UserDetailCardContainer container )
	{
		// Counts occupied badge slots, where a negative id marks an empty one.
		int cnt = 0;
		if( container.badge_pos0_id >= 0 ) { cnt++; }
		if( container.badge_pos1_id >= 0 ) { cnt++; }
		if( container.badge_pos2_id >= 0 ) { cnt++; }
		if( container.badge_pos3_id >= 0 ) { cnt++; }
		if( container.badge_pos4_id >= 0 ) { cnt++; }
		return cnt;
	}

	public static string DebugLog
	{
		get 
		{ 
			// Reads always give an empty string, and writes are dropped.
			return String.Empty;
		}
		set 
		{
		}
	}

}

/*
 * Sizes a debug hit-range marker to its parent unit when it starts. The parent is checked for a
 * player, general, enemy and boss unit in that order, and the first match is used. The marker is
 * centred and scaled to twice the unit's hit range, as a diameter. For raid enemies it also
 * attaches a marker prefab under each raid skill and lock-on skill object.
 */
using UnityEngine;

public class DebugBattleHitDraw : MonoBehaviour
{
	private void Start()
	{
		PlayerUnit playerUnit = base.transform.parent.GetComponent<PlayerUnit>();
		if ((bool)playerUnit)
		{
			float objHitRange = playerUnit.GetObjHitRange();
			// A hit range of 1.5 gives a scale of 3 on each axis.
			float x = objHitRange * 2f;
			float y = objHitRange * 2f;
			float z = objHitRange * 2f;
			base.transform.localPosition = new Vector3(0f, 0f, 0f);
			base.transform.localScale = new Vector3(x, y, z);
			return;
		}
		GeneralUnit generalUnit = base.transform.parent.GetComponent<GeneralUnit>();
		if ((bool)generalUnit)
		{
			float objHitRange2 = generalUnit.GetObjHitRange();
			float x2 = objHitRange2 * 2f;
			float y2 = objHitRange2 * 2f;
			float z2 = objHitRange2 * 2f;
			base.transform.localPosition = new Vector3(0f, 0f, 0f);
			base.transform.localScale = new Vector3(x2, y2, z2);
			return;
		}
		EnemyUnit enemyUnit = base.transform.parent.GetComponent<EnemyUnit>();
		if ((bool)enemyUnit)
		{
			float objHitRange3 = enemyUnit.GetObjHitRange();
			float x3 = objHitRange3 * 2f;
			float y3 = objHitRange3 * 2f;
			float z3 = objHitRange3 * 2f;
			base.transform.localPosition = new Vector3(0f, 0f, 0f);
			base.transform.localScale = new Vector3(x3, y3, z3);
			if (enemyUnit.GetRaidFlag())
			{
				// The marker prefab is loaded once and instantiated for each skill object found.
				GameObject hitObjPrefab = Resources.Load("OnRom/BattleData/Debug/DebugHitObj") as GameObject;
				// Range and offset for index 0 are read once and reused for every index.
				float raidAtkRangeW = enemyUnit.GetRaidAtkRangeW(0);
				float raidAtkRangeH = enemyUnit.GetRaidAtkRangeH(0);
				float raidOffsetY = enemyUnit.GetRaidOffsetY(0);
				int index = 0;
				// Walks indices until neither a skill object nor a lock-on object exists for that
				// index.
				while (true)
				{
					GameObject raidSkillObj = enemyUnit.GetRaidSkillObj(index);
					GameObject raidLockSkillObj = enemyUnit.GetRaidLockSkillObj(index);
					float rangeW = raidAtkRangeW * 1f;
					float rangeH = raidAtkRangeH * 1f;
					if (raidSkillObj != null)
					{
						GameObject skillHitObj = Object.Instantiate(hitObjPrefab);
						skillHitObj.transform.parent = raidSkillObj.transform;
						skillHitObj.transform.localPosition = new Vector3(0f, raidOffsetY, 0f);
						skillHitObj.transform.localScale = new Vector3(rangeW, rangeH, 1f);
						// Attack type 7 sets the height to 0.45 of the width, so a width of 4
						// gives a height of 1.8.
						if (enemyUnit.GetRaidAtkType(0) == 7)
						{
							skillHitObj.transform.localScale = new Vector3(rangeW, rangeW * 0.45f, 1f);
						}
					}
					if (raidLockSkillObj != null)
					{
						GameObject lockHitObj = Object.Instantiate(hitObjPrefab);
						lockHitObj.transform.parent = raidLockSkillObj.transform;
						lockHitObj.transform.localPosition = new Vector3(0f, raidOffsetY, 0f);
						lockHitObj.transform.localScale = new Vector3(rangeW, rangeH, 1f);
					}
					if (raidSkillObj == null && raidLockSkillObj == null)
					{
						break;
					}
					index++;
				}
			}
			return;
		}
		BossUnit bossUnit = base.transform.parent.GetComponent<BossUnit>();
		if ((bool)bossUnit)
		{
			float objHitRange4 = bossUnit.GetObjHitRange();
			float x4 = objHitRange4 * 2f;
			float y4 = objHitRange4 * 2f;
			float z4 = objHitRange4 * 2f;
			// Bosses lift the marker by their Y offset instead of centring it.
			base.transform.localPosition = new Vector3(0f, bossUnit.GetOffsetY(), 0f);
			base.transform.localScale = new Vector3(x4, y4, z4);
		}
	}
}

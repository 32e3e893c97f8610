/*
 * Unity components that hold per-skill SE number lists for battle and raid, and an array of
 * RaidSkillData entries.
 */
using UnityEngine;

public class BattleSeData : MonoBehaviour
{
    //	スキル発動時に呼ばれるSEのリスト
    public int[] mSkillSeList;
}
public class RaidSeData : MonoBehaviour
{
    //	スキル発動時に呼ばれるSEのリスト
    public int[] mSkillSeList;
}
[System.Serializable]
public class RaidDataList : MonoBehaviour
{
    public RaidSkillData[] ListData;
}

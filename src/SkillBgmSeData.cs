/*
 * Component holding a single public integer, mSkillBgmSe, set per object.
 */
using UnityEngine;

public class SkillBgmSeData : MonoBehaviour
{
	public int mSkillBgmSe;
}

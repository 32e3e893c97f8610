/*
 * Adds per-user fields to MasterCardContainer: level, awake, five badge powers, a set of ex_ stat
 * overrides, last attack, defence and HP, and upgrade level. ToJson serializes the object through
 * JsonMapper, and Clone returns a copy of the same concrete type.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DuelTopDetailCardContainer : MasterCardContainer
	{
		public int level;
		public int awake;
		public float badge_id0_power;
		public float badge_id1_power;
		public float badge_id2_power;
		public float badge_id3_power;
		public float badge_id4_power;
		public int ex_critical;
		public int ex_base_hp;
		public int ex_base_attack;
		public int ex_base_defense;
		public int ex_leader_skill_id;
		public int ex_skill_id;
		public int ex_elementRed;
		public int ex_elementBlue;
		public int ex_elementGreen;
		public int ex_elementYellow;
		public int ex_elementPurple;
		public float ex_moveSpeed;
		public float ex_attackSpeed;
		public float ex_attackRange;
		public float ex_searchRange;
		public int ex_sp;
		public int ex_cost;
		public int last_atk;
		public int last_def;
		public int last_hp;
		public int upgrade_level;
		public DuelTopDetailCardContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
		/// <summary>
		/// MemberwiseClone copies every field, inherited ones too, into a new object. Any
		/// reference-type field (such as a string or array) is shared by both copies rather than
		/// duplicated.
		/// </summary>
		public object Clone()
		{
            return MemberwiseClone();
		}
	}
}

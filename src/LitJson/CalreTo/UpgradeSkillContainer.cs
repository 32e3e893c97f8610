/*
 * Plain data holder for an upgrade skill, whose public fields LitJson maps by name; ToJson
 * serializes the whole object and Clone makes a shallow copy.
 */
namespace LitJson.CalreTo
{
	public class UpgradeSkillContainer
	{
		public int upgrade_skill_id;
		public int c_type;
		public int e_type;
		public int e_sub;
		public int eff_type;
		public int value;
		public string name;
		public string summary;
		public int get_flg;
		public int base_id;
		public int upgrade_level;
		public int target_element;
		public int target_army_type;
		
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}

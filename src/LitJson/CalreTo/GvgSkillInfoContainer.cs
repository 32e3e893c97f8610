/*
 * No fields are declared, so ToJson produces an empty JSON object.
 */
namespace LitJson.CalreTo
{
	public class GvgSkillInfoContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

/*
 * Declares no fields, so ToJson yields an empty JSON object.
 */
namespace LitJson.CalreTo
{
	public class EvolutionContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

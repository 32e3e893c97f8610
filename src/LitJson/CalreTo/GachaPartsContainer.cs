/*
 * Holds one url string; ToJson writes it as a one-field JSON object.
 */
namespace LitJson.CalreTo
{
	public class GachaPartsContainer
	{
		public string url;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

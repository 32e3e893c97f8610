/*
 * Map background id plus its GvgMapElementContainer list, serialized together by JsonMapper.
 */
namespace LitJson.CalreTo
{
	public class GvgMapContainer
	{
		public int map_bg_id;
		public GvgMapElementContainer[] element_list;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
